namespace AppLib.lib
{
    /// <summary>The columns of a stored cloud login (Function.GetWebsterInfo_login) that sign in to a cloud service.</summary>
    public static class clsCloudSystems
    {
        public const string sUserName = "username";
        public const string sPassword = "password";
        public const string sCompanyID = "CompanyName";
    }
}

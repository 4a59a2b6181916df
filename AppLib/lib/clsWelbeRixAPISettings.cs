namespace AppLib.lib
{
    /// <summary>The columns of a stored cloud login (Function.GetWebsterInfo_login) that the cloud upload reads.</summary>
    public static class clsWelbeRixAPISettings
    {
        public const string Website = "Email";
        public const string Password = "password";
        public const string CloudUserReference = "CompanyName";
        public const string Login = "token";
    }
}

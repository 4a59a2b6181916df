namespace Ingress.User
{
    /// <summary>
    /// Columns of the users' rows that the upload screen reads into ObjUserInfo (the users table,
    /// with the name of the user's access group and verify type beside it).
    /// </summary>
    internal static class UserTable
    {
        public const string sUserID = "UserID";
        public const string sUsername = "Name";
        public const string sPassword = "Password";
        public const string iPrivilege = "Privilege";
        public const string isEnabled = "Enabled";
        public const string sCardNo = "CardNo";
        public const string name = "FirstName";
        public const string lastName = "LastName";
        public const string sIdADMS = "IdAdms";
        public const string picture = "Photo";
        public const string AccGroupName = "AccGroupName";
        public const string UserVerifyType = "UserVerifyType";
    }
}

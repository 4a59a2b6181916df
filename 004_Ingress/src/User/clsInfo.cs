namespace Ingress.User
{
    /// <summary>The column names of the users table that winAddRead fills and its grid shows.</summary>
    public static class clsInfo
    {
        public const string AccessLevel = "AccessLevel";
        public const string Address = "Address";
        public const string CardNo = "CardNo";
        public const string Check = "Check";
        public const string DOB = "DOB";
        public const string Department = "Department";
        public const string Designation = "Designation";
        public const string Email = "Email";
        public const string EmergencyContact = "EmergencyContact";
        public const string EmergencyName = "EmergencyName";
        public const string EmergencyRelation = "EmergencyRelation";
        public const string EmployeeID = "EmployeeID";
        public const string Enabled = "Enabled";
        public const string ExpiryDate = "ExpiryDate";
        public const string Gender = "Gender";
        public const string GroupRoster = "GroupRoster";
        public const string IssueDate = "IssueDate";
        public const string LastName = "LastName";
        public const string MaritalStatus = "MaritalStatus";
        public const string NRIC = "NRIC";
        public const string Name = "Name";
        public const string Nationality = "Nationality";
        public const string No = "No";
        public const string Password = "Password";
        public const string PayClass = "PayClass";
        public const string PayRate = "PayRate";
        public const string PayType = "PayType";
        public const string PhoneNo = "PhoneNo";
        public const string Privilege = "Privilege";
        public const string Race = "Race";
        public const string Religion = "Religion";
        public const string Remark = "Remark";
        public const string Suspended = "Suspended";
        public const string UserID = "UserID";
        public const string UserVerifyType = "UserVerifyType";
        public const string Username = "Username";
    }
}

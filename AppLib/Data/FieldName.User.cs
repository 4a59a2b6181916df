namespace AppLib.Data
{
    public static partial class FieldName
    {
        // Columns of the user and department rows (users, department) that the user screens read.
        public const string USER_ID = "UserID";
        public const string USER_FIRST_NAME = "FirstName";
        public const string USER_LAST_NAME = "LastName";
        public const string USER_EMPLOYEE_CODE = "EmployeeID";
        public const string DEPT_ID = "DepartmentID";
        public const string DEPT_NAME = "DepartmentName";
    }
}

/*
 * Holds the fixed column names that the user, schedule and access code use for the tables they
 * share, so each side refers to one constant rather than typing the text. Each value is the same
 * as its name.
 */
namespace AppLib.IngressLib
{
    /// <summary>
    /// The column names of the data tables that the user, schedule and access screens pass
    /// between them, grouped by table.
    /// </summary>
    public static class Enum
    {
        /// <summary>
        /// Inside AppLib.IngressLib, the simple name Enum means this class and not System.Enum, so
        /// code there that needs the framework type must write System.Enum.
        /// </summary>
        public static class eCostCenter
        {
            public const string CostName = "CostName";
        }

        public static class eDef_Field
        {
            public const string IngressAttGrp = "IngressAttGrp";
            public const string User = "User";
            public const string intLeaveTypeID = "intLeaveTypeID";
            public const string intScheduleCodeID = "intScheduleCodeID";
            public const string strDayType = "strDayType";
            public const string strDescription = "strDescription";
            public const string strGender = "strGender";
            public const string strScheduleCode = "strScheduleCode";
            public const string strScheduleName = "strScheduleName";
        }

        /// <summary>
        /// Changing a value changes which column every user of the constant reads or writes, so a
        /// value must stay equal to the column name of the table.
        /// </summary>
        public static class eIngressUserFields
        {
            public const string Department = "Department";
            public const string EmpCode = "EmpCode";
            public const string EndDate = "EndDate";
            public const string EnrollNumber = "EnrollNumber";
            public const string Position = "Position";
            public const string SortName = "SortName";
            public const string StartDate = "StartDate";
            public const string UserID = "UserID";
        }

        public static class eLevelAccess
        {
            public const string LevelName = "LevelName";
        }
    }
}

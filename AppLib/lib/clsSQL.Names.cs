/*
 * Holds string constants that map names the screens use onto the columns the department and user
 * SQL reads, plus the labels the logs use. Some values are real column names, so a screen that
 * asks for a "user group" or a "memo" actually reads DepartmentID, ParentID, Color or Description.
 * The date format and the gSqlGetDate property work as a pair: the format fixes how times are
 * written into SQL text, and the property formats the current time with it.
 */
namespace AppLib.lib
{
    public static partial class clsSQL
    {
        // Names that the screens use with this SQL: the columns it reads and writes, and the
        // texts that the logs use; the rest hold their own name.

        public const string const_UserTable_UserID = "Name";
        /// <summary>
        /// Four constants here resolve to the same column, Name, so a screen's user ID, first name
        /// and full name all point at one column.
        /// </summary>
        public const string const_UserTable_FirstName = "Name";
        public const string const_UserTable_UserGroup = "DepartmentID";
        public const string const_UserInfoTable_UserID = "Name";
        public const string const_UserInfoTable_Fullname = "Name";
        /// <summary>
        /// Memo0 of a user group is the department's ParentID, which is 0 for a top department in
        /// Department_Get.
        /// </summary>
        public const string const_UserGroupTable_Memo0 = "ParentID";
        public const string const_UserGroupTable_ColorCode = "Color";
        public const string const_ReportingServerParent_Level = "ID";
        public const string const_ChildRows_Memo0 = "Memo0";
        public const string const_Memo0 = "DepartmentID";
        public const string const_Memo1 = "Memo1";
        public const string const_Memo2 = "const_Memo2";
        /// <summary>
        /// Description is where Department_Create and Department_Update keep a department's
        /// hierarchy path.
        /// </summary>
        public const string const_Memo3 = "Description";

        /// <summary>The department ID that stands for all users (as SystemSettings.UserRoleDepartment "0").</summary>
        public const string const_UserGroup_AllUsers = "0";

        public const string const_UserType_User = "0";
        public const string const_Object_Department = "Department";
        public const string const_Object_Role = "const_Object_Role";
        public const string const_Object_User = "User";
        public const string const_Log_Info = "const_Log_Info";
        public const string const_Log_Audit = "const_Log_Audit";
        public const string const_Log_SoftwareMessage = "const_Log_SoftwareMessage";
        public const string const_Log_AddDepartment = "const_Log_AddDepartment";
        public const string const_Log_RemoveDepartment = "const_Log_RemoveDepartment";
        public const string const_Log_UpdateDepartment_Name = "const_Log_UpdateDepartment_Name";
        public const string const_Log_UpdateDepartment_MoveDepartment = "const_Log_UpdateDepartment_MoveDepartment";
        public const string const_Log_UpdateDepartment_MovedToTopDepartment = "const_Log_UpdateDepartment_MovedToTopDepartment";
        public const string const_Log_UpdateDepartment_SystemAdminRemovedDepartment = "const_Log_UpdateDepartment_SystemAdminRemovedDepartment";
        public const string const_Log_UpdateUser_Name = "const_Log_UpdateUser_Name";
        public const string const_Log_UpdateUser_MoveLocation = "const_Log_UpdateUser_MoveLocation";
        public const string const_MSG_SPACE = " ";
        public const string const_MSG_COMMA = ",";
        public const string const_MSG_DepartmentName = "const_MSG_DepartmentName";
        public const string const_MSG_USER_EDITED = "const_MSG_USER_EDITED";
        public const string Templates_PayExport = "Templates_PayExport";
        public const string Templates_PayExport_Check = "Templates_PayExport_Check";

        /// <summary>The date-time format of values written into SQL text.</summary>
        public const string DATABASE_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

        /// <summary>Now, in DATABASE_DATE_FORMAT, for SQL text that records when a row was written.</summary>
        public static string gSqlGetDate
        {
            // Uses local time, with HH as a 24-hour hour, so 3:05 pm is written as 15:05:00. No
            // fraction of a second or time zone is kept, so two reads within the same second give
            // the same text.
            get { return System.DateTime.Now.ToString(DATABASE_DATE_FORMAT); }
        }
    }
}

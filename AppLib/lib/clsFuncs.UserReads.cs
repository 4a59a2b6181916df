using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Every user (the user row with its department's name as Department and its ID as NodeID), by user ID.</summary>
        public static DataTable GetAllUserOrderByUserID()
        {
            return clsCommon.SQLDataTable("SELECT u.*, d.DepartmentName AS Department FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID ORDER BY u.UserID");
        }

        /// <summary>A user's photo (Base64 text) as the employee card shows it: V_IsHasBioPhoto "Y" when there is one, V_BioPhotoInString.</summary>
        public static DataTable GetUserPhotoByUserID(string sUserID)
        {
            return clsCommon.SQLDataTable("SELECT CASE WHEN COALESCE(Photo, '') <> '' THEN 'Y' ELSE 'N' END AS V_IsHasBioPhoto, COALESCE(Photo, '') AS V_BioPhotoInString FROM users WHERE UserID = @user",
                Params("@user", sUserID ?? string.Empty));
        }

        /// <summary>A user's photo, status ("Active", or "Terminated") and department name.</summary>
        public static DataTable GetUserPhotoAndDepartmentByUserID(string sUserID)
        {
            return clsCommon.SQLDataTable("SELECT COALESCE(u.Photo, '') AS Photo, CASE WHEN u.IsTerminated = '1' THEN 'Terminated' ELSE 'Active' END AS Status, COALESCE(d.DepartmentName, '') AS DepartmentName" +
                                          " FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID WHERE u.UserID = @user", Params("@user", sUserID ?? string.Empty));
        }

        /// <summary>How many departments there are.</summary>
        public static int GetTotalDepartmentCount()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM department"));
        }

        /// <summary>The ID of the department of the name at the top of the department tree; empty when there is none.</summary>
        public static string GetDepartmentIDUnderMainNodeByName(string sName)
        {
            return clsCommon.SQLGetSingleRecord("SELECT MIN(DepartmentID) FROM department WHERE DepartmentName = @name AND ParentID = 0", Params("@name", (sName ?? string.Empty).Trim()));
        }

        /// <summary>The users in no department (UserID, UserName), for the setup wizard to place.</summary>
        public static DataTable GetAllUserNoDepartment()
        {
            return clsCommon.SQLDataTable("SELECT UserID, Name AS UserName FROM users WHERE DepartmentID = 0 ORDER BY UserID");
        }
    }
}

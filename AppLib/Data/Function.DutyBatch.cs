using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The users for the duty batch: No, UserID, EmployeeID, FirstName, LastName, Department,
        /// IssueDate and ExpiryDate (yyyyMMdd), UserGroup, DutyGroup (the roster's name), Designation.
        /// An empty department or user ID takes all.
        /// </summary>
        public static DataTable Attendance_GetUsers(string departmentName, string userID)
        {
            return clsCommon.SQLDataTable("SELECT ROW_NUMBER() OVER (ORDER BY t.UserID) AS No, t.* FROM (SELECT u.UserID, u.EmployeeID, u.FirstName, u.LastName," +
                " IFNULL(d.DepartmentName, '') AS Department, IFNULL(DATE_FORMAT(u.IssueDate, '%Y%m%d'), '0') AS IssueDate," +
                " IFNULL(DATE_FORMAT(u.SuspendedDate, '%Y%m%d'), '0') AS ExpiryDate, '' AS UserGroup, IFNULL(r.RosterName, u.DutyGroup) AS DutyGroup, u.Designation" +
                " FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID LEFT JOIN roster r ON r.RosterID = u.DutyGroup" +
                " WHERE u.IsTerminated = '0' AND (@dept = '' OR d.DepartmentName = @dept) AND (@userid = '' OR u.UserID = @userid) ORDER BY u.UserID) t ORDER BY t.UserID",
                new System.Collections.Generic.Dictionary<string, object> { { "@dept", departmentName ?? string.Empty }, { "@userid", userID ?? string.Empty } });
        }
    }
}

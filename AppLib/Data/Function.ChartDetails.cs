using System.Data;
using System.Linq;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        // The users of the chart details: UserID, FullName, LastName, Department, Password, CardNo,
        // Gender, Status (enabled 1/0), Fingerprint1/2 (their version 9/10 templates), Designation,
        // EmployeeID, GroupID (department ID), GroupDutyRosterID (duty roster) and IssueDate.
        private const string ChartUsersSql =
            "SELECT u.UserID, u.Name AS FullName, u.LastName, COALESCE(d.DepartmentName, '') AS Department, u.Password, u.CardNo, u.Gender, " +
            "u.Enabled AS Status, (SELECT COUNT(*) FROM usertemplate t WHERE t.UserID = u.UserID AND t.Version = 9) AS Fingerprint1, " +
            "(SELECT COUNT(*) FROM usertemplate t WHERE t.UserID = u.UserID AND t.Version = 10) AS Fingerprint2, u.Designation, u.EmployeeID, " +
            "u.DepartmentID AS GroupID, u.DutyGroup AS GroupDutyRosterID, u.IssueDate FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID";

        /// <summary>The users of one department (by name), for its chart slice.</summary>
        public static DataTable DepartmentUsersList(string departmentName)
        {
            return clsCommon.SQLDataTable(ChartUsersSql + " WHERE d.DepartmentName = @name ORDER BY u.UserID", P("@name", departmentName));
        }

        /// <summary>The users of one designation, for its chart slice.</summary>
        public static DataTable DesignationUsersList(string designation)
        {
            return clsCommon.SQLDataTable(ChartUsersSql + " WHERE u.Designation = @name ORDER BY u.UserID", P("@name", designation));
        }

        /// <summary>The users of one duty roster (by name), for its chart slice.</summary>
        public static DataTable RosterUsersList(string rosterName)
        {
            return clsCommon.SQLDataTable(ChartUsersSql + " INNER JOIN roster r ON r.RosterID = u.DutyGroup WHERE r.RosterName = @name ORDER BY u.UserID", P("@name", rosterName));
        }

        /// <summary>
        /// The users issued in the period a registration bar shows: a year ("yyyy") for the yearly
        /// chart, else a month ("yyyy-MM", or the month's name in the chosen language and the year).
        /// </summary>
        public static DataTable YearMonthUsersList(ChartSeriesTitle seriesTitle, string period)
        {
            DataTable dt = clsCommon.SQLDataTable(ChartUsersSql + " WHERE u.IssueDate IS NOT NULL ORDER BY u.UserID");
            foreach (DataRow row in dt.Rows.Cast<DataRow>().ToList())
            {
                System.DateTime date = clsCommon.ToDateTime(row["IssueDate"]);
                bool inPeriod = seriesTitle == ChartSeriesTitle.Yearly || seriesTitle == ChartSeriesTitle.YearlyUsers
                    ? date.Year.ToString() == period
                    : date.ToString("yyyy-MM") == period || clsFuncs.GetMultilangualMonth(date.Month, SystemSettings.LanguageCode) + " " + date.Year == period;
                if (!inPeriod) row.Delete();
            }
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>The users a slice of the user chart counts (all users for a series with no condition).</summary>
        public static DataTable TotalUsersList(int chartID, ChartSeriesTitle seriesTitle)
        {
            string where;
            switch (seriesTitle)
            {
                case ChartSeriesTitle.TotalActiveUsers: where = " WHERE u.Enabled = 1 AND u.IsTerminated <> '1'"; break;
                case ChartSeriesTitle.TotalUserWithDept: where = " WHERE u.DepartmentID <> 0"; break;
                case ChartSeriesTitle.TotalUserWithDesignation: where = " WHERE u.Designation <> ''"; break;
                case ChartSeriesTitle.TotalFaceUsers: where = " WHERE EXISTS (SELECT 1 FROM userface f WHERE f.UserID = u.UserID)"; break;
                case ChartSeriesTitle.TotalFp9Users: where = " WHERE EXISTS (SELECT 1 FROM usertemplate t WHERE t.UserID = u.UserID AND t.Version = 9)"; break;
                case ChartSeriesTitle.TotalFp10Users: where = " WHERE EXISTS (SELECT 1 FROM usertemplate t WHERE t.UserID = u.UserID AND t.Version = 10)"; break;
                case ChartSeriesTitle.TotalPwdUsers: where = " WHERE u.Password <> ''"; break;
                case ChartSeriesTitle.TotalCardNoUsers: where = " WHERE u.CardNo <> ''"; break;
                default: where = string.Empty; break;
            }
            return clsCommon.SQLDataTable(ChartUsersSql + where + " ORDER BY u.UserID");
        }

        /// <summary>The number of users in each department (Name, Count, Color), for the pie chart.</summary>
        public static DataTable DepartmentCount()
        {
            return clsCommon.SQLDataTable("SELECT d.DepartmentName AS Name, COUNT(u.UserID) AS Count, d.Color AS Color FROM department d " +
                "INNER JOIN users u ON u.DepartmentID = d.DepartmentID GROUP BY d.DepartmentID, d.DepartmentName, d.Color ORDER BY d.DepartmentName");
        }

        /// <summary>The number of users of each designation (Name, Count, Color), for the pie chart.</summary>
        public static DataTable DesignationCount()
        {
            return clsCommon.SQLDataTable("SELECT u.Designation AS Name, COUNT(*) AS Count, '' AS Color FROM users u WHERE u.Designation <> '' " +
                "GROUP BY u.Designation ORDER BY u.Designation");
        }

        /// <summary>The number of users of each duty roster (Name, Count), for the pie chart.</summary>
        public static DataTable GroupDutyRosterCount()
        {
            return clsCommon.SQLDataTable("SELECT r.RosterName AS Name, COUNT(*) AS Count FROM users u INNER JOIN roster r ON r.RosterID = u.DutyGroup " +
                "GROUP BY r.RosterID, r.RosterName ORDER BY r.RosterName");
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The holidays that fall in a year of the system's calendar (every column of the holiday table).</summary>
        public static DataTable Attendance_GetHoliday(string sYear)
        {
            DateTime dtStart = DateTime.MinValue, dtEnd = DateTime.MinValue;
            bool isLeapYear = false;
            clsFuncs.Get_CurrentYearStartEnd(clsCommon.ToInt(sYear), ref dtStart, ref dtEnd, ref isLeapYear);
            return clsCommon.SQLDataTable("SELECT * FROM holiday WHERE StartDate <= @to AND EndDate >= @from ORDER BY StartDate",
                new Dictionary<string, object> { { "@from", dtStart }, { "@to", dtEnd } });
        }

        /// <summary>
        /// The users of a roster (their duty group) with the employee ID, name, last name,
        /// department name and group name (the duty group) that the roster screens list; the user
        /// ID, employee ID and duty group also as ENROLLNUMBER, ENROLLCODE and USERGROUP_ID, the
        /// names the shift roster's user list (pnlRosterShift.RosterShift_GetUserDisplay) reads.
        /// </summary>
        public static DataTable Roster_GetUser(string sRosterID)
        {
            return Roster_GetUsers("WHERE u.DutyGroup = @id", sRosterID);
        }

        /// <summary>Every user, in the same columns as Roster_GetUser (for picking users to put on a roster).</summary>
        public static DataTable Roster_GetUserAll()
        {
            return Roster_GetUsers(string.Empty, string.Empty);
        }

        private static DataTable Roster_GetUsers(string sWhere, string sRosterID)
        {
            return clsCommon.SQLDataTable("SELECT u.UserID, u.EmployeeID, u.Name, u.LastName, COALESCE(d.DepartmentName, '') AS DepartmentName, u.DutyGroup AS GroupName, " +
                "u.UserID AS ENROLLNUMBER, u.EmployeeID AS ENROLLCODE, u.DutyGroup AS USERGROUP_ID " +
                "FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID " + sWhere + " ORDER BY u.UserID",
                new Dictionary<string, object> { { "@id", sRosterID ?? string.Empty } });
        }

        /// <summary>The numbers of shifts a roster day can have (one to three), for the shift roster's shift list.</summary>
        public static List<AppLib.model.ShiftCollection> List_ShiftCollection()
        {
            List<AppLib.model.ShiftCollection> lstShift = new List<AppLib.model.ShiftCollection>();
            for (int i = 1; i <= 3; i++)
                lstShift.Add(new AppLib.model.ShiftCollection { Id = i, ShiftType = i.ToString() + " " + clsFuncs.PopulateMultilangual("Shift") });
            return lstShift;
        }
    }
}

using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The users that have a duty group (roster): DUTYGROUPID, and POST 1 for a terminated user.</summary>
        public static DataTable User_GetDutyRosterOnly()
        {
            return clsCommon.SQLDataTable("SELECT UserID, Name, DutyGroup AS DUTYGROUPID, IsTerminated AS POST FROM users WHERE DutyGroup <> '' ORDER BY UserID");
        }

        /// <summary>The duty groups (rosters): DUTYGROUPID and its name DUTYGROUP.</summary>
        public static DataTable GetGroupDutyRoster()
        {
            return clsCommon.SQLDataTable("SELECT RosterID AS DUTYGROUPID, RosterName AS DUTYGROUP FROM roster ORDER BY RosterName");
        }

        /// <summary>The users in a roster that exists, with the roster's name.</summary>
        public static DataTable User_GetRoster()
        {
            return clsCommon.SQLDataTable("SELECT u.UserID, u.Name, u.DutyGroup, r.RosterName FROM users u INNER JOIN roster r ON r.RosterID = u.DutyGroup ORDER BY u.UserID");
        }
    }
}

using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The schedules for a report's selection tree (ScheduleID, ScheduleName), by name; every schedule whatever the flag.</summary>
        public static DataTable GetAllSchedule_TreeView(bool isFlag)
        {
            return clsCommon.SQLDataTable("SELECT ScheduleID, ScheduleName FROM schedule ORDER BY ScheduleName");
        }

        /// <summary>The rosters for a report's selection tree (Type the roster's ID, RosterType its name), by name.</summary>
        public static DataTable GetAllRoster_TreeView()
        {
            return clsCommon.SQLDataTable("SELECT RosterID AS Type, RosterName AS RosterType FROM roster ORDER BY RosterName");
        }

        /// <summary>The pay classes for a report's selection tree (PayClassID, PayClassName), by name.</summary>
        public static DataTable GetAllPayClass_TreeView()
        {
            return clsCommon.SQLDataTable("SELECT ScheduleID AS PayClassID, ScheduleName AS PayClassName FROM schedule WHERE ScheduleType = 3 ORDER BY ScheduleName");
        }
    }
}

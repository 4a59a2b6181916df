using AppLib.lib;

namespace AppLib
{
    /// <summary>
    /// The database scan of the database screen: each scan mends the records of one area that
    /// point at records which no longer exist (they are set back to "none" or removed).
    /// </summary>
    public static class DatabaseDiagnostic
    {
        /// <summary>Users of a department that no longer exists go to no department.</summary>
        public static void Scan_User()
        {
            clsCommon.SQLUpdateCommand("UPDATE users SET DepartmentID = 0 WHERE DepartmentID <> 0 AND DepartmentID NOT IN (SELECT DepartmentID FROM department)");
        }

        /// <summary>Departments under a department that no longer exists go to the top.</summary>
        public static void Scan_UserGroup()
        {
            clsCommon.SQLUpdateCommand("UPDATE department SET ParentID = 0 WHERE ParentID <> 0 AND ParentID NOT IN (SELECT DepartmentID FROM (SELECT DepartmentID FROM department) d)");
        }

        /// <summary>Lost-card records of cards that no user holds are removed.</summary>
        public static void Scan_CardLog()
        {
            clsCommon.SQLUpdateCommand("DELETE FROM cardloss WHERE CardNo NOT IN (SELECT CardNo FROM users)");
        }

        /// <summary>Settings without a code are removed.</summary>
        public static void Scan_SystemSettings()
        {
            clsCommon.SQLUpdateCommand("DELETE FROM systemsettings WHERE Code = ''");
        }

        /// <summary>Access group members that are no user, or of a group that no longer exists, are removed.</summary>
        public static void Scan_AccessGroup()
        {
            clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE UserID NOT IN (SELECT UserID FROM users) OR AccessGroupID NOT IN (SELECT AccessGroupID FROM accessgroup)");
        }

        /// <summary>Day types without a name are removed.</summary>
        public static void Scan_DayType()
        {
            clsCommon.SQLUpdateCommand("DELETE FROM daytype WHERE Name = ''");
        }

        /// <summary>Cleaning entries without an activity are removed.</summary>
        public static void Scan_DBCleaning()
        {
            clsCommon.SQLUpdateCommand("DELETE FROM dbcleaning WHERE Activity = ''");
        }

        /// <summary>Devices of a group that no longer exists, and groups under one, go to the top.</summary>
        public static void Scan_DeviceGroup()
        {
            clsCommon.SQLUpdateCommand("UPDATE device SET DeviceGroupID = 0 WHERE DeviceGroupID <> 0 AND DeviceGroupID NOT IN (SELECT ID FROM devicegroup)");
            clsCommon.SQLUpdateCommand("UPDATE devicegroup SET ParentID = 0 WHERE ParentID <> 0 AND ParentID NOT IN (SELECT ID FROM (SELECT ID FROM devicegroup) g)");
        }

        /// <summary>Weekday settings of schedules that no longer exist are removed.</summary>
        public static void Scan_Schedule()
        {
            clsCommon.SQLUpdateCommand("DELETE FROM scheduleweekday WHERE ScheduleID NOT IN (SELECT ScheduleID FROM schedule)");
        }

        /// <summary>Calendar days of rosters that no longer exist are removed; their users go to no roster.</summary>
        public static void Scan_Roster()
        {
            clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID NOT IN (SELECT RosterID FROM roster)");
            clsCommon.SQLUpdateCommand("UPDATE users SET DutyGroup = '' WHERE DutyGroup <> '' AND DutyGroup NOT IN (SELECT RosterID FROM roster)");
        }

        /// <summary>Doors of a group that no longer exists, and groups under one, go to the top.</summary>
        public static void Scan_DoorGroup()
        {
            clsCommon.SQLUpdateCommand("UPDATE door SET DoorGroupID = 0 WHERE DoorGroupID <> 0 AND DoorGroupID NOT IN (SELECT DoorGroupID FROM doorgroup)");
            clsCommon.SQLUpdateCommand("UPDATE doorgroup SET ParentID = 0 WHERE ParentID <> 0 AND ParentID NOT IN (SELECT DoorGroupID FROM (SELECT DoorGroupID FROM doorgroup) g)");
        }
    }
}

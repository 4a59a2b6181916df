namespace Ingress.Attendance.PC
{
    /// <summary>
    /// Names the schedule panel writes to the system log and the settings; each member's name is
    /// the text written.
    /// </summary>
    public static class Common
    {
        public enum ACS_SYSTEMLOG_TABLE { ATT_SCHEDULE }

        public enum ACS_SYSTEMLOG_EVENTS { Schedule_Name, Schedule_Description, Auto_Update }

        public enum ACS_Settings { Auto_Fill_Schedule }

        public enum TreeViewItemType { Schedule }

        public static class ACS_Role
        {
            public enum Department { Super_Administrator }
        }
    }
}

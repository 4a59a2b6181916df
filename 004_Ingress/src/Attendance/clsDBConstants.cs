namespace Ingress.Attendance
{
    /// <summary>
    /// Columns of the schedule settings table that the flexible schedule panel reads and writes.
    /// </summary>
    internal static class clsDBConstants
    {
        public const string Fld_Schedule_Settings_Double = "Double";
        public const string Fld_Schedule_Settings_FILO = "FILO";
        public const string Fld_Schedule_Settings_First_Round = "First_Round";
        public const string Fld_Schedule_Settings_First_Round_From = "First_Round_From";
        public const string Fld_Schedule_Settings_First_Round_To = "First_Round_To";
        public const string Fld_Schedule_Settings_InOut = "InOut";
        public const string Fld_Schedule_Settings_LastOut = "LastOut";
        public const string Fld_Schedule_Settings_Last_Round = "Last_Round";
        public const string Fld_Schedule_Settings_Last_Round_From = "Last_Round_From";
        public const string Fld_Schedule_Settings_Last_Round_To = "Last_Round_To";
        public const string Fld_Schedule_Settings_Max_Work_Hours = "Max_Work_Hours";
        public const string Fld_Schedule_Settings_Round_Overtime = "Round_Overtime";
        public const string Fld_Schedule_Settings_Round_Overtime_From = "Round_Overtime_From";
        public const string Fld_Schedule_Settings_Round_Short = "Round_Short";
        public const string Fld_Schedule_Settings_Round_Short_From = "Round_Short_From";
        public const string Fld_Schedule_Settings_Round_Work = "Round_Work";
        public const string Fld_Schedule_Settings_Round_Work_From = "Round_Work_From";
        public const string Fld_Schedule_Settings_Separation_Hours = "Separation_Hours";
        public const string Fld_Schedule_Settings_WPID = "WPID";
        public const string Fld_Schedule_Settings_WorkCode = "WorkCode";
    }
}

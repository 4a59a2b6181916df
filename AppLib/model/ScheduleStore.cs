namespace AppLib.model
{
    /// <summary>Column names of the schedule list (clsSQL.Schedule_Get) that the schedule pickers read.</summary>
    public static class ScheduleStore
    {
        public const string COL_SCHEDULE = "ScheduleID";
        public const string COL_INTIME = "COL_INTIME";
        public const string COL_OUTTIME = "COL_OUTTIME";
    }
}

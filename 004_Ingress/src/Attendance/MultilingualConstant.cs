namespace Ingress.Attendance
{
    /// <summary>
    /// The message keys that the pay class screens show (each its own name as text).
    /// </summary>
    public static class MultilingualConstant
    {
        public const string ATTENDANCE_SAVE_CONFIRMATION = "ATTENDANCE_SAVE_CONFIRMATION";
        public const string ATTENDANCE_SCHEDULE_EXISTED_ID = "ATTENDANCE_SCHEDULE_EXISTED_ID";
        public const string ATTENDANCE_SCHEDULE_SCHEDULE_ID_VALIDATION = "ATTENDANCE_SCHEDULE_SCHEDULE_ID_VALIDATION";
        public const string ATTENDANCE_SCHEDULE_SCHEDULE_NAME_VALIDATION = "ATTENDANCE_SCHEDULE_SCHEDULE_NAME_VALIDATION";
        public const string ATTENDANCE_SCHEDULE_SET_WORK_WILL_EXCEED_FIRST = "ATTENDANCE_SCHEDULE_SET_WORK_WILL_EXCEED_FIRST";
        public const string FUNCTION_ATTENDANCE_SCHEDULE = "FUNCTION_ATTENDANCE_SCHEDULE";
        public const string REMINDER_NAME_EXSITED = "REMINDER_NAME_EXSITED";
    }
}

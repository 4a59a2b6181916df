namespace AppLib.Constants.Database
{
    /// <summary>The door controller event types and categories that the zone screens use, and the column of their descriptions.</summary>
    public static class ControllerEventType
    {
        public const string CATEGORY_GLOBAL = "CATEGORY_GLOBAL";
        public const string CODE_NONE = "0";
        public const string EVENT_REQUEST_TO_EXIT = "EVENT_REQUEST_TO_EXIT";
        public const string EVENT_REQUEST_TO_EXIT_AUX = "EVENT_REQUEST_TO_EXIT_AUX";
        public const string POSTFIX_ANTIPASSBACK = "POSTFIX_ANTIPASSBACK";
        public const string POSTFIX_INTERLOCKING = "POSTFIX_INTERLOCKING";
        public const string POSTFIX_INTRUSION = "POSTFIX_INTRUSION";
        public const string column_Description = "Description";
    }
}

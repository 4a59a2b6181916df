/*
 * Holds the texts that the client log records for a change: a door subtype, plus child types for a
 * triggered action, an activated lock selection and updates to a door's enable status and alarm
 * settings. Because these are const, callers compile the values in, so changing one means
 * rebuilding every caller.
 */
namespace AppLib.Constants
{
    /// <summary>The kinds and parts of changes that the client log records, each its own name.</summary>
    public static class ClientLog
    {
        /// <summary>
        /// Writing any of these means recording its own name, so changing a value changes the text
        /// of every new log entry.
        /// </summary>
        public const string CHILD_TYPE_ACTION_TRIGGERED = "CHILD_TYPE_ACTION_TRIGGERED";
        public const string CHILD_TYPE_SELECT_LOCK_ACTIVATED = "CHILD_TYPE_SELECT_LOCK_ACTIVATED";
        public const string CHILD_TYPE_UPDATE_ENABLE_STATUS = "CHILD_TYPE_UPDATE_ENABLE_STATUS";
        public const string CHILD_TYPE_UPDATE_UP_ACTIVE_CONFIRMATION = "CHILD_TYPE_UPDATE_UP_ACTIVE_CONFIRMATION";
        public const string CHILD_TYPE_UPDATE_UP_ALLDAY_STATUS = "CHILD_TYPE_UPDATE_UP_ALLDAY_STATUS";
        public const string CHILD_TYPE_UPDATE_UP_EVENT_TYPE = "CHILD_TYPE_UPDATE_UP_EVENT_TYPE";
        public const string CHILD_TYPE_UPDATE_UP_INPUT_ADDR = "CHILD_TYPE_UPDATE_UP_INPUT_ADDR";
        public const string CHILD_TYPE_UPDATE_UP_OUT_ADDR = "CHILD_TYPE_UPDATE_UP_OUT_ADDR";
        public const string CHILD_TYPE_UPDATE_UP_OUT_TIME = "CHILD_TYPE_UPDATE_UP_OUT_TIME";
        public const string CHILD_TYPE_UPDATE_UP_TIMEZONE = "CHILD_TYPE_UPDATE_UP_TIMEZONE";
        public const string CHILD_TYPE_UPDATE_UP_WEB_CLOUD_SYNC = "CHILD_TYPE_UPDATE_UP_WEB_CLOUD_SYNC";
        public const string SUBTYPE_DOOR = "SUBTYPE_DOOR";
    }
}

/*
 * Language keys for the device transfer screens, kept as string constants whose values repeat
 * their own names, so a caller passes the key by identifier and gets the exact text the lookup
 * expects.
 */
namespace Framework
{
    /// <summary>
    /// The language keys of the transfer screens (clsFuncs.PopulateMultilangual looks each key up
    /// in the language texts).
    /// </summary>
    public static class MULTILANG
    {
        /// <summary>
        /// The value, not the constant name, is what is looked up, so changing a value silently
        /// points that key at different text while every caller still compiles.
        /// </summary>
        public const string ADMS_LOGIN_FAILED = "ADMS_LOGIN_FAILED";
        public const string CANCEL = "CANCEL";
        public const string COMMAND_FAILED = "COMMAND_FAILED";
        public const string COMMAND_SENT_TO_SERVER = "COMMAND_SENT_TO_SERVER";
        public const string COMPLETED = "COMPLETED";
        /// <summary>
        /// Ordinal order puts COMPLETED before COMPLETE_WITH_ERROR, because 'D' sorts below '_';
        /// the list follows that order.
        /// </summary>
        public const string COMPLETE_WITH_ERROR = "COMPLETE_WITH_ERROR";
        public const string COMPLETE_WITH_ERROR_MSSG = "COMPLETE_WITH_ERROR_MSSG";
        public const string CONNECTING_TO_DEVICE = "CONNECTING_TO_DEVICE";
        public const string COUNT = "COUNT";
        public const string DEVICE_ACTIVATION_INVALID = "DEVICE_ACTIVATION_INVALID";
        public const string DISCONNECTED_FROM_DEVICE = "DISCONNECTED_FROM_DEVICE";
        public const string DOWNLOADED_TO_DEVICE_OVER_COUNT_DEVICE = "DOWNLOADED_TO_DEVICE_OVER_COUNT_DEVICE";
        public const string DOWNLOADING_TO_DEVICE = "DOWNLOADING_TO_DEVICE";
        public const string FAILED_OF_COUNT_DEVICE = "FAILED_OF_COUNT_DEVICE";
        public const string INVALID_DEVICE = "INVALID_DEVICE";
        public const string OK = "OK";
        public const string PLEASE_SELECT_DEVICE = "PLEASE_SELECT_DEVICE";
        public const string SEARCH = "SEARCH";
        public const string STATUS = "STATUS";
        public const string SYNCHRONIZE_TIMEZONE = "SYNCHRONIZE_TIMEZONE";
        public const string SYNC_HOLIDAY_SETTINGS_FAILED = "SYNC_HOLIDAY_SETTINGS_FAILED";
        public const string TIMEZONE = "TIMEZONE";
        public const string TRANSFER_TIME_ZONE = "TRANSFER_TIME_ZONE";
        public const string UNABLE_TO_CONNECT_DEVICE = "UNABLE_TO_CONNECT_DEVICE";
    }
}

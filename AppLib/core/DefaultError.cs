/*
 * Lists the language keys for the failures reported while users are removed from a terminal,
 * covering service and activation checks, connection and each delete step. Each value repeats its
 * name.
 */
namespace AppLib.core
{
    /// <summary>Language keys of the failures reported while users are removed from a terminal.</summary>
    public static class DefaultError
    {
        public const string Str_Service_not_valid = "Str_Service_not_valid";
        public const string Str_Device_activation_not_valid = "Str_Device_activation_not_valid";
        public const string Str_connect_device_failed = "Str_connect_device_failed";
        public const string Str_delete_userinfo_failed = "Str_delete_userinfo_failed";
        public const string Str_delete_thumbprints_failed = "Str_delete_thumbprints_failed";
        public const string Str_delete_card_failed = "Str_delete_card_failed";
        public const string Str_delete_access_failed = "Str_delete_access_failed";
        /// <summary>
        /// Str_task_failed is the general failure key, beside the step-specific ones above it.
        /// </summary>
        public const string Str_task_failed = "Str_task_failed";
    }
}

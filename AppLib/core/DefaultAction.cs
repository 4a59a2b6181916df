/*
 * Lists the language keys for the progress steps reported while users are removed from a terminal.
 * The steps run from connecting and importing, through deleting each kind of user data, to
 * completion. As in the other key classes, each value repeats its constant's name.
 */
namespace AppLib.core
{
    /// <summary>Language keys of the steps reported while users are removed from a terminal.</summary>
    public static class DefaultAction
    {
        public const string Str_connect_device = "Str_connect_device";
        public const string Str_import_employee = "Str_import_employee";
        public const string Str_delete_userinfo = "Str_delete_userinfo";
        public const string Str_delete_thumbprints = "Str_delete_thumbprints";
        public const string Str_delete_face = "Str_delete_face";
        public const string Str_delete_card = "Str_delete_card";
        public const string Str_delete_access = "Str_delete_access";
        /// <summary>
        /// The TFT keys are separate entries from the plain delete keys, so each can carry its own
        /// text.
        /// </summary>
        public const string Str_delete_TFT_userinfo = "Str_delete_TFT_userinfo";
        public const string Str_delete_TFT_face = "Str_delete_TFT_face";
        public const string Str_delete_TFT_card = "Str_delete_TFT_card";
        public const string Str_delete_TFT_access = "Str_delete_TFT_access";
        public const string Str_task_completed = "Str_task_completed";
    }
}

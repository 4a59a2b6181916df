/*
 * Holds text keys for the report scheduler's import window: button captions, column captions and
 * file prompts. Each constant's value is exactly its own name, so code can pass the constant
 * wherever a text key is expected and get a compile-time check instead of a loose literal.
 */
namespace AppLib.MenuResource
{
    /// <summary>The text keys of the report scheduler's import window, each its own name as text.</summary>
    public static class Message
    {
        public const string browse_file = "browse_file";
        public const string btnbrowse = "btnbrowse";
        public const string btncancel = "btncancel";
        public const string btnimport = "btnimport";
        public const string btnviewsample = "btnviewsample";
        /// <summary>
        /// Each caption_ value keeps the mixed case of its name letter for letter. Editing the name
        /// or the value alone makes the two drift apart, which breaks the name-equals-value rule
        /// the class keeps.
        /// </summary>
        public const string caption_Action_Time = "caption_Action_Time";
        public const string caption_Data = "caption_Data";
        public const string caption_Description_Email = "caption_Description_Email";
        public const string caption_Email = "caption_Email";
        public const string caption_Email_Selected_User = "caption_Email_Selected_User";
        public const string caption_Enable = "caption_Enable";
        public const string caption_Every = "caption_Every";
        public const string caption_Export_Language = "caption_Export_Language";
        public const string caption_No = "caption_No";
        public const string caption_Report_Format = "caption_Report_Format";
        public const string caption_Report_Name = "caption_Report_Name";
        public const string caption_Start_Run = "caption_Start_Run";
        public const string select_file = "select_file";
    }
}

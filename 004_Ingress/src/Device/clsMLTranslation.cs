/*
 * Holds the string keys for wAddDevice's progress messages. Every value equals its constant's
 * name, so the name is the key itself.
 */
namespace Ingress
{
    /// <summary>
    /// The text keys of wAddDevice's progress messages, each named by itself.
    /// </summary>
    public static class clsMLTranslation
    {
        /// <summary>
        /// Changing a value here changes the key that gets looked up, even though the constant name
        /// stays the same.
        /// </summary>
        public const string TranslationStart = "TranslationStart";
        public const string TranslateAWDMS = "TranslateAWDMS";
        public const string TranslateAWDSuccess = "TranslateAWDSuccess";
        public const string TranslateOnline = "TranslateOnline";
        public const string TranslateFinish = "TranslateFinish";
        public const string TranslationFailURL = "TranslationFailURL";
        public const string TranslateInvalidDevice = "TranslateInvalidDevice";
        public const string TranslateConfigureFinish = "TranslateConfigureFinish";
    }
}

/*
 * Collects the door listing report's caption keys as constants. Several come in pairs of a full
 * key and a Short one, such as DoorName and DoorNameShort, and each is a separate key.
 */
namespace Ingress.reports
{
    // The captions the door listing report names, each its own name as text.
    internal static class clsLanguageCommon
    {
        public const string AddScheduler = "AddScheduler";
        public const string AllText = "AllText";
        public const string CarTag = "CarTag";
        public const string CarTagShort = "CarTagShort";
        /// <summary>
        /// Inside this class the name DateTime means this string constant, not System.DateTime;
        /// outside, code reaches it as clsLanguageCommon.DateTime.
        /// </summary>
        public const string DateTime = "DateTime";
        public const string DoorName = "DoorName";
        public const string DoorNameShort = "DoorNameShort";
        public const string EntryName = "EntryName";
        public const string EntryNameShort = "EntryNameShort";
        public const string ExitName = "ExitName";
        public const string ExitNameShort = "ExitNameShort";
        /// <summary>
        /// Generate and Title also exist in clsString in the same namespace, so code using both
        /// classes must name the class.
        /// </summary>
        public const string Generate = "Generate";
        public const string GroupBy = "GroupBy";
        public const string InCharge = "InCharge";
        public const string OperatorName = "OperatorName";
        public const string ReportWindowName = "ReportWindowName";
        public const string Status = "Status";
        public const string StatusShort = "StatusShort";
        public const string Title = "Title";
        public const string TitleShort = "TitleShort";
    }
}

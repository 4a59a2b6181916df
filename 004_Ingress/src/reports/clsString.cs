/*
 * Gives the device activity report fixed keys for its captions, messages and sort list, as
 * constants, so code refers to the keys by name.
 */
namespace Ingress.reports
{
    // The texts the device activity report names: keys of its sort list and captions, each its own name as text.
    internal static class clsString
    {
        public const string AddToScheduler = "AddToScheduler";
        public const string Any = "Any";
        /// <summary>
        /// The Function and Location keys come in matching sets of four, one for each of BWDoWork,
        /// BWRunWorkerCompleted, BtnGenerateClicked and LoadSortList.
        /// </summary>
        public const string FunctionBWDoWork = "FunctionBWDoWork";
        public const string FunctionBWRunWorkerCompleted = "FunctionBWRunWorkerCompleted";
        public const string FunctionBtnGenerateClicked = "FunctionBtnGenerateClicked";
        public const string FunctionLoadSortList = "FunctionLoadSortList";
        public const string Generate = "Generate";
        public const string LocationBWDoWork = "LocationBWDoWork";
        public const string LocationBWRunWorkerCompleted = "LocationBWRunWorkerCompleted";
        public const string LocationBtnGenerateClicked = "LocationBtnGenerateClicked";
        public const string LocationLoadSortList = "LocationLoadSortList";
        public const string Msg_AddScheduler = "Msg_AddScheduler";
        public const string PTADReportNo = "PTADReportNo";
        public const string PreviewReport = "PreviewReport";
        /// <summary>
        /// Two runs of eight keys each, Sort0 to Sort7 and SortOrder0 to SortOrder7, are numbered
        /// from 0; a number outside 0 to 7 has no constant here.
        /// </summary>
        public const string Sort0 = "Sort0";
        public const string Sort1 = "Sort1";
        public const string Sort2 = "Sort2";
        public const string Sort3 = "Sort3";
        public const string Sort4 = "Sort4";
        public const string Sort5 = "Sort5";
        public const string Sort6 = "Sort6";
        public const string Sort7 = "Sort7";
        public const string SortOrder0 = "SortOrder0";
        public const string SortOrder1 = "SortOrder1";
        public const string SortOrder2 = "SortOrder2";
        public const string SortOrder3 = "SortOrder3";
        public const string SortOrder4 = "SortOrder4";
        public const string SortOrder5 = "SortOrder5";
        public const string SortOrder6 = "SortOrder6";
        public const string SortOrder7 = "SortOrder7";
        /// <summary>
        /// Title and Generate also exist in clsLanguageCommon in this namespace with the same text,
        /// so each is reached through its class name.
        /// </summary>
        public const string Title = "Title";
    }
}

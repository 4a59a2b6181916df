/*
 * Gives one constant for each text key that the screens pass when they look up language text, so
 * each key is spelled in one place. Each value equals its name. Renaming a constant while keeping
 * its value still finds the same text, but a changed value must match a key in the language files.
 */
namespace AppLib.IngressLib
{
    /// <summary>
    /// The keys of the texts in the language files that the screens look up
    /// (clsFuncs.PopulateMultilangual).
    /// </summary>
    public static class LanguageFile
    {
        /// <summary>
        /// Only the key lives here; the text shown for it comes from the language files, so editing
        /// this list alone changes no wording on a screen.
        /// </summary>
        public const string strBlackTerminal = "strBlackTerminal";
        public const string strCardNumber = "strCardNumber";
        public const string strColorTerminal = "strColorTerminal";
        public const string strDepartment = "strDepartment";
        public const string strDeviceType = "strDeviceType";
        public const string strExport = "strExport";
        public const string strFP = "strFP";
        public const string strFP10 = "strFP10";
        public const string strFace = "strFace";
        public const string strGroupofDutyRoster = "strGroupofDutyRoster";
        public const string strIssueDate = "strIssueDate";
        public const string strName = "strName";
        public const string strNo = "strNo";
        public const string strOverrideExistingData = "strOverrideExistingData";
        public const string strPalm = "strPalm";
        public const string strPassword = "strPassword";
        public const string strPhoto1 = "strPhoto1";
        public const string strPrivilege = "strPrivilege";
        public const string strRefresh = "strRefresh";
        public const string strSelectPath = "strSelectPath";
        public const string strTreeViewData = "strTreeViewData";
        public const string strUSBSelectDrive = "strUSBSelectDrive";
        public const string strUserID = "strUserID";
    }
}

/*
 * Declares the settings panel's fields. One set holds the values read when the panel loads, and
 * the other holds the working state. Read-only properties expose the loaded values under the o_
 * and ori names that the store methods compare against. Those properties are worked out on each
 * read and store nothing, so they reflect the loaded values only while the underlying fields are
 * left alone until the save ends. dtAttendance is the one property that does real work: it returns
 * a converted copy of the day-type table.
 */
using System.Data;
using AppLib;

namespace Ingress.systemsetting
{
    // The panel's state that its pieces read and write and that no piece declares: the values
    // loaded from the settings (compared on saving to see what changed) and the working values.
    public partial class pnlSettingsVer2
    {
        /// <summary>
        /// The colour indexes start at 0 until the panel sets them.
        /// </summary>
        private int intHolidayColorIndex;
        private int intLeaveTypeColorIndex;
        private bool blnUseStandardColor;
        private bool boolChange;
        private bool bPayrollStartDateChanged;
        private int currentTabIndex;
        private string displayTemperatureLevel;
        private string displayTimezone;
        private string downloadAttendancePhoto;
        /// <summary>
        /// The day type wages that LoadUI loaded, which Store_Attendance compares with: its
        /// include flag (column 3) as the 1/0 that the save compares, where LoadUI reads Y/N.
        /// </summary>
        private DataTable dtAttendance
        {
            // Every read builds and converts a new copy, so the table is never cached;
            // Store_Attendance reads it sixteen times per save.
            get
            {
                // Copy clones both schema and rows, so the conversion below never touches
                // dtDayTypeWage. A null dtDayTypeWage throws here.
                DataTable dt = dtDayTypeWage.Copy();
                // Only an exact "Y" becomes "1"; "N", "y", an empty cell or anything else becomes
                // "0". So a row loaded with "Y" compares against a checked box as 1.
                foreach (DataRow row in dt.Rows) row[3] = row[3].ToString() == "Y" ? "1" : "0";
                return dt;
            }
        }
        private string s_FirstPageOnly;
        private string s_LastPageOnly;
        private string s_PrintingAllPages;
        private DataTable dtCompanyInfo;
        private DataTable dtDayTypeWage;
        private string enableDisplayTimezone;
        private string enableUserEditable;
        private int encodingCsv;
        private string endCreateUser;
        private bool bRestartServices;
        private string fdAcceptEditData;
        private string fdAutoSyncTime;
        private string fdAutoUpdate;
        private string fdCheckUpdate;
        private string fdClassSetting;
        private string fdCreateUser;
        private string fdCurrency;
        private string fdDeleteAtt;
        private string fdDeleteAttPhoto;
        private string fdDisableOffline;
        private string fdDisableRealTime;
        private string fdDisableRealTimeADMS;
        private string fdDuplicatedPassword;
        private string fdEmpSel;
        private string fdGenerate;
        private string fdPayrate3dp;
        private string fdPayrollStartDate;
        private string fdRemoveOffline;
        private string fdShowSuspend;
        private string fdSpecifyTimeFirst;
        private string fdSpecifyTimeSecond;
        private string fdSyncUser;
        private string fdTroubleshoot;
        private string fdWiegand;
        private string fdWorkStatus;
        private bool finishUpdate;
        private int FirstDayOfWorkTmp;
        private DateTimeFormat_HourFormat HourDisplayOption;
        /// <summary>
        /// These two intervals are read-only names for the timing fields, not separate values.
        /// </summary>
        private int iAutoDownloadLogInterval => intStartTimingSetting;
        private int iAutoGenerateAuditInterval => intEndTimingSetting;
        private int intCalendarType;
        private int intClientLogOff;
        private int intColorHolidayID;
        private int intColorLeaveTypeID;
        private int intColorOffdayID;
        private int intColorRestingID;
        private int intColorWorkingID;
        private int intDisableDownload;
        private int intEndTimingSetting;
        private int intExpDay;
        private int intFilterUser;
        private int intMiniMapCount;
        private int intSpecify;
        private int intStartTimingSetting;
        private int intTimeOutValue;
        private string isConvertPhoto;
        private string IsDuplicated;
        private int iSelTabIndex;
        private bool isLoading;
        private int intRestdayColorIndex;
        private string m_LangCode;
        private string m_LangCodeVMS;
        private int PayrollCycleTmp;
        private string strWatermarkFileName;
        private bool isRefreshingColors;
        private string showLastNameFirst;
        private string showWorkCode;
        private bool bFormatChanged;
        private string startCreateUser;
        private string strAttendanceStatus;
        private string strConnectionStatus;
        private string strEnabled;
        private string strfdtotal;
        private string strUserSyncStatus;
        /// <summary>
        /// Returns an empty string instead of null, so callers need no null check.
        /// </summary>
        private string strWatermarkImagePath => strWatermarkFileName ?? string.Empty;
        private string strWatermarkMoveInstance;
        private string strWatermarkSingleInstance;
        private string strWatermarkTileInstance;
        private string tmpDateFormat;
        private string txtDefaultPayroll;
        private string txtNameAbsent;
        private int UserIDFormatTmp;
        private int visitorStartPhoto;
        private int intWorkingColorIndex;
        private int intOffdayColorIndex;

        // The loaded values under the names that the saves compare them by.
        private string oriAutoSyncTime => AppLib.lib.clsFuncs.ProcessDateTimeFormat(fdAutoSyncTime);
        private string oriSpecifyTimeFirst => AppLib.lib.clsFuncs.ProcessDateTimeFormat(fdSpecifyTimeFirst);
        private string oriSpecifyTimeSecond => AppLib.lib.clsFuncs.ProcessDateTimeFormat(fdSpecifyTimeSecond);
        /// <summary>
        /// Each o_ and ori property is a read-only alias of the loaded field named on its line; for
        /// example, o_PayrollCycle returns PayrollCycleTmp.
        /// </summary>
        private string o_ContentAbsent => txtNameAbsent;
        private int o_PayrollCycle => PayrollCycleTmp;
        private string o_PayrollStartDate => fdPayrollStartDate;
        private string o_ShowPayClassControl => fdClassSetting;
        private string o_AcceptEditedData => fdAcceptEditData;
        private string o_DefaultPayroll => txtDefaultPayroll;
        private string oriStartUser => startCreateUser;
        private string oriEndUser => endCreateUser;
        private int oriVisitorPhoto => visitorStartPhoto;
        private string oriVMSLanguage => m_LangCodeVMS;
    }
}

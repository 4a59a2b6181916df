/*
 * Loads system settings from the database into the static SystemSettings and MainWindow fields,
 * then refreshes the main window's title, date and time masks, and optional controls.
 * UpdateSettings reads the settings table once and calls the Apply helpers. It then pulls company
 * details, clears the payroll choice outside Malaysia, reads list limits from the app config, and
 * finally awaits the two login helpers. InitWdmsSetting builds the WDMS address from the stored
 * row and its token field, logs in only when no token is stored, and saves a new token back.
 * InitAdmsSetting rebuilds the ADMS address and port into shared static fields. Each helper
 * returns whether the import menu item should show, and returns false if an exception is thrown.
 */
using System;
using FarsiLibrary.FX.Utils;
using DevExpress.XtraPrinting.Native;
using System.Windows;
using AppLib;
using System.Configuration;
using DevExpress.Xpf.Bars;
using System.Windows.Controls;
using System.Net.Sockets;
using AppLib.IngressLib;
using System.Threading.Tasks;
using System.Data;
using AppLib.lib;
using System.Data.SqlClient;
using AppLib.Data;
using AppLib.Data.api;
using DevExpress.Xpf.Grid;
using DevExpress.XtraEditors;
using System.Linq;
using DevExpress.Xpf.Core;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow 
    {
        /// <summary>
        /// Init settings
        /// </summary>
        private static async void UpdateSettings(bool getCamera = false)
        {
            #region [Get from database]

            // Get system settings
            using (DataTable dtm_Setting = clsFuncs.GetAllSystemSettings())
            {
                // DST - Start
                isHourAdjustmentForDST = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "DST") == "1";

                // The hour adjustment is read whether or not the DST flag is set, so it keeps a
                // value even when DST is off.
                dst_HourAdjustment = clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "DST_HourAdjustment"));
                string content_Absent = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "ContentAbsent");
                // If the stored label is empty, the localized "Absent" text is used, so a cleared
                // setting never shows blank text.
                SystemSettings.ContentAbsent = (content_Absent == string.Empty) ?
                    clsFuncs.PopulateMultilangual("Absent") : content_Absent;
                SetMasterCode(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "MasterCode"));
                SystemSettings.AppLastUpdatedTime = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "AppLastUpdatedTime").ToString();
                SystemSettings.DateFormat = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "DateFormat");
                SystemSettings.DateTimeFormat = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "DateTimeFormat");
                SystemSettings.TimeFormat = clsFuncs.GetEnum_TimeFormat(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "TimeFormat"));
                SystemSettings.HourFormat = clsFuncs.GetEnum_HourFormat(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "HourFormat"));
                SystemSettings.DeviceConnectionTimeout = clsFuncs.GetDeviceConnectionTimeout(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "DeviceConnectionTimeout"));
                SystemSettings.PayrollDate = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "PayrollDate");
                SystemSettings.FirstDayOfWeek = clsFuncs.GetEnum_DayOfWeek(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "FirstDayOfWeek"));
                SystemSettings.PayrollCycle = clsFuncs.GetEnum_PayrollCycle(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "PayrollCycle"));
                SystemSettings.CurrencySymbol = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "CurrencySymbol");
                // The property is filled from the key "ShowSuspendUser", not a key matching its
                // own name, so search by the key when tracing this value.
                SystemSettings.ShowTerminatedUser = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "ShowSuspendUser");
                SystemSettings.ShowPayClass = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "ShowPayClass");
                SystemSettings.IsVerifyAllFP = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "VerifyAllFP") == "1";
                SystemSettings.IsEditedDataAsOriginalClocking = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "AcceptEditData") == "1";
                SystemSettings.IsShowWorkCode = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "ShowWorkCode") == "Yes";
                SystemSettings.IsWriteDebugLog = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "WriteDebugLog") == "1";
                SystemSettings.DisableRealTimeEvents = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "DisableRTEvents") == "1";
                SystemSettings.UserIDFormat = clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "UserIDFormat"));
                SystemSettings.SystemUserIDMode = clsFuncs.GetEnum_SystemUserIDMode(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "EmployeeIDSel"));
                // Flags are compared case-sensitively against the form the settings page saves
                // ("1", "Y" or "Yes", depending on the setting), so any other spelling reads as false.
                SystemSettings.IsEnableTimezone = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "EnableDisplayTimezone") == "1";
                SystemSettings.IsEnableDeviceWorkingStatus = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "isEnableDeviceWorkingStatus") == "1";
                SystemSettings.IsUserIDEditable = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "EnableUserIDEditable") == "Y";
                SystemSettings.IsLastNameFirst = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "ShowLastNameFirst") == "Y";
                SystemSettings.DefaultPayroll = clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "DefaultPayroll"));
                SystemSettings.CSVFormat = clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "CSVFormat"));
                SystemSettings.IsPasswordChecking = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "DuplicatedPassword") == "Y";
                SystemSettings.DefaultExportFormat = clsFuncs.GetEnum_ExporFormat(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "DefaultExportFormat"));
                // These integer-to-enum casts have no range check, so an unknown stored number
                // becomes an undefined enum value instead of throwing.
                SystemSettings.UserFilterBy = (AppLib.UserSelection)clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "FilterUser"));
                SystemSettings.WorkingDay = (WorkdaySelection)clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "WorkingDay"));
                SystemSettings.RestingDay = (RestdaySelection)clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "RestingDay"));
                SystemSettings.IsEmpIdChecking = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "IsDuplicatedEmpID") == "Y";
                SystemSettings.IsDisplayCountTreeView = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "isDisplayCountTreeView") == "Yes";
                SystemSettings.IsPayRate3DecimalPlaces = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "Payrate3Dp") == "Y";
                SystemSettings.TemperatureThreshold = clsCommon.ToDouble(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "TemperatureThreshold"));
                // This key only reads as true with the exact spelling "True"; "true" or "1" give
                // false.
                SystemSettings.IsAutoFill = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "Auto_Fill_Schedule") == "True";
                SystemSettings.IsConvertPhotoToFace = clsFuncs.GetDataTableValue_Settings(dtm_Setting, "EmployeePhotoConvert") == "Y";
                int rowDelete = clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "RowDeleteCount"));
                int rowTotalDelete = clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtm_Setting, "TotalRowDeleteCount"));

                // Only positive counts overwrite the delete limits. Zero or a negative value
                // leaves whatever SystemSettings already holds.
                if (rowDelete > 0)
                {
                    SystemSettings.RowDeleteCount = rowDelete;
                }

                if (rowTotalDelete > 0)
                {
                    SystemSettings.TotalRowDeleteCount = rowTotalDelete;
                }

            }
            #endregion

            // These run after the settings block, so every SystemSettings field assigned above
            // already holds this load's value when they start.
            ApplyDisplaySettings();
            ApplyDeviceSettings();
            ApplyPayrollSettings();
            ApplyUserSettings();

            #region [Getting data from INI file (temporary)]
            // Getting data from INI file
            SystemSettings.DateTimeFormat_SQL = clsCommon.GetSQLDateTimeFormat(SystemSettings.DateTimeFormat);
            SystemSettings.CompanyName = clsFuncs.GetCompanyName();
            SystemSettings.CountryName = clsFuncs.GetCountryName();
            SystemSettings.CompanyTimeZone = clsFuncs.GetCompanyTimezone();

            // uncheck pay class
            if (!SystemSettings.CountryName.Equals("Malaysia", StringComparison.InvariantCultureIgnoreCase))
                if (SystemSettings.DefaultPayroll == 1)
                {
                    // Outside Malaysia (compared case-insensitively), a DefaultPayroll of 1 is
                    // reset to 0 in memory and in the database, so it stays off on later loads.
                    // For example, "malaysia" keeps 1, while "Singapore" with 1 becomes 0.
                    SystemSettings.DefaultPayroll = 0;
                    clsFuncs.UpdateSystemSettings("DefaultPayroll", "0");
                }

            // Right-to-left languages get a title with a different suffix before the company name.
            // All other languages get "for" followed by the company name.
            objMainWindow.SoftwareTitle = (clsFuncs.IsRightToLeftLanguage()) ?
                clsConst.Application_Name + " ingress " + clsConst.Application_Version_Display + "     >برنامج< " + SystemSettings.CompanyName :
                clsConst.Application_Name + " ingress " + clsConst.Application_Version_Display + " for " + SystemSettings.CompanyName;

            #endregion

            #region [Others]

            // Stores the current highest event and transaction log IDs in static fields on every
            // settings load.
            MainWindow.lastIngressusEventLogID = clsFuncs.GetMaxIngressusEventLogID();
            MainWindow.lastStandAloneTransactionLogID = clsFuncs.GetMaxStandAloneTransactionLogID();

            // Camera settings load only when the caller passes true; the default is false.
            if (getCamera) InitCameraSettings();

            // FirstDayOfWeek must already be loaded above before it is copied into CultureHelper.
            CultureHelper.DayOfWeek = SystemSettings.FirstDayOfWeek;

            objMainWindow.DateMaskType = GetSystemDateFormatType();
            objMainWindow.SystemDateFormat = clsFuncs.GetSystemDateFormat_Regex();
            objMainWindow.SystemTimeFormat = clsFuncs.GetSystemTimeFormat();

            ShowPayClassControl();
            ShowPayrollControl();
            ShowMonitoringCentreControl();

            gDataAuditList_DisplayCount = clsCommon.ToInt(ConfigurationManager.AppSettings["DataAuditListDisplayCount"]);
            gAttendanceSheet_DisplayCount = clsCommon.ToInt(ConfigurationManager.AppSettings["AttendanceSheetDisplayCount"]);
            // Any nonzero configured value shows short minutes, for example "2" gives true.
            gShortMin_Visible = (clsCommon.ToInt(ConfigurationManager.AppSettings["ShortMinVisible"]) == 0) ? false : true;

            // A zero count is replaced with a default. For example, AttendanceSheetDisplayCount of
            // 0 becomes 50000, while 2000 stays 2000.
            gDataAuditList_DisplayCount = gDataAuditList_DisplayCount == 0 ? 100000 : gDataAuditList_DisplayCount;
            gAttendanceSheet_DisplayCount = gAttendanceSheet_DisplayCount == 0 ? 50000 : gAttendanceSheet_DisplayCount;

            // UpdateSettings is async void, so its caller cannot await it. The lines from here run
            // after these awaits finish, possibly after the caller has moved on. WDMS is checked
            // before ADMS.
            bool isAppWdmsVisible = await InitWdmsSetting();
            bool isAppAdmsVisible = await InitAdmsSetting();

            // The import item shows if either helper returned true.
            barImportFromWDMS.IsVisible = isAppWdmsVisible | isAppAdmsVisible;
            #endregion
        }

        /// <summary>
        /// Get WDMS setting value
        /// </summary>
        private static async Task<bool> InitWdmsSetting()
        {
            try
            {
                // These defaults apply when the token field holds fewer than three parts: http and
                // port 8088.
                string wdmsDomainUrl = string.Empty;
                string wdmsUsername = string.Empty;
                string wdmsPassword = string.Empty;
                string wdmsProtocol = "http://";
                string wdmsServerport = "8088";

                using (DataTable dt = Function.GetWDMSLogin())
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        wdmsDomainUrl = dt.Rows[0]["adminUrl"].ToString();

                        wdmsUsername = dt.Rows[0]["username"].ToString();
                        wdmsPassword = dt.Rows[0]["password"].ToString();

                        if (wdmsUsername != "" && wdmsPassword != "" && wdmsDomainUrl != "")
                        {
                            // The token column is split on ';' into token, port and protocol flag.
                            // For example, "abc;8443;1" gives token "abc", port "8443" and https.
                            // With only two parts, the defaults stay and gWdmsToken is not
                            // changed.
                            string[] wdmsServerInfo = dt.Rows[0]["token"].ToString().Split(';');
                            if (wdmsServerInfo.Length > 2)
                            {
                                wdmsServerport = wdmsServerInfo[1];
                                wdmsProtocol = wdmsServerInfo[2].Equals("1") ? "https://" : "http://";
                                gWdmsToken = wdmsServerInfo[0];
                            }

                            wdmsDomainUrl = wdmsProtocol + wdmsDomainUrl + ":" + wdmsServerport;
                            gWdmsDomainUrl = wdmsDomainUrl;
                            gWdmsUsername = wdmsUsername;
                            gWdmsPassword = wdmsPassword;

                            // only login at the first time
                            if (wdmsDomainUrl != "" && wdmsUsername != "" && wdmsPassword != "")
                            {
                                // An empty token triggers a login, and the new token is saved with
                                // the address and credentials. A non-empty token is pushed into
                                // WDMSapi with the address, with no login call.
                                if (gWdmsToken.Equals(string.Empty))
                                {
                                    if (await WDMSapi.LoginAsync(wdmsUsername, wdmsPassword, wdmsDomainUrl))
                                    {
                                        gWdmsToken = WDMSapi.Token;

                                        Function.WDMSUpdateToken(gWdmsDomainUrl, gWdmsUsername, gWdmsPassword, gWdmsToken);
                                    }
                                }
                                else
                                {
                                    WDMSapi.Token = gWdmsToken;
                                    WDMSapi.WDMSdomainUrl = gWdmsDomainUrl;
                                }
                                // Returns true whenever the credentials and address are complete,
                                // whether or not the login succeeded.
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // Reached when there is no row, when a credential or address is blank, or after any
            // exception.
            return false;
        }

        /// <summary>
        /// Get ADMS setting value
        /// </summary>
        private static async Task<bool> InitAdmsSetting()
        {
            try
            {
                // The ADMS query runs on a thread-pool thread through Task.Run, so the awaiting
                // caller does not block on it.
                using (DataTable dt = await Task.Run(() => Function.GetADMSLogin()))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        gAdmsDomainUrl = dt.Rows[0]["adminUrl"].ToString();
                        gAdmsUsername = dt.Rows[0]["username"].ToString();
                        gAdmsPassword = dt.Rows[0]["password"].ToString();
                        gAdmsServerPort = dt.Rows[0]["port"].ToString();

                        if (gAdmsDomainUrl.Contains("http"))
                        {
                            int index = gAdmsDomainUrl.IndexOf(":");
                            gAdmsDomainUrl = gAdmsDomainUrl.Substring(index + 3);
                            gAdmsDomainUrl = "http://" + gAdmsDomainUrl + ":" + gAdmsServerPort;
                        }
                        else
                        {
                            gAdmsDomainUrl = "http://" + gAdmsDomainUrl + ":" + gAdmsServerPort;
                        }
                    }
                }

                // Returns true whenever nothing threw, including when no row was found. So ADMS
                // alone can make the import item visible.
                return true;
            }
            catch
            {
            }

            return false;
        }
    }
}

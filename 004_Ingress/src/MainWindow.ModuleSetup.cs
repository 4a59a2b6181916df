/*
 * Runs during main window startup: it gives the designer's ribbon groups and buttons their working
 * field names, shows only the ribbon pages the signed-in user has privileges for, and picks the
 * module the window opens on. InitializeModules first hides every page through InitRibbonPage,
 * then reveals pages module by module, and the first revealed module fills
 * SystemSettings.ModuleName when it is still empty. It then overrides that choice, either with a
 * fixed fallback when no device exists or with the user's default home page when that page is
 * visible. InitSyncControl builds a static alert control only for users allowed to synchronise
 * data. ShowAlertControl shows that alert, and clicking it opens the synchronisation window, which
 * can reload device details on the device page.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Ribbon;
using System.Data.SqlClient;
using System.Windows.Media;
using System.Diagnostics.PerformanceData;
using System.Windows.Documents;
using AppLib.Data;
using DevExpress.XtraPrinting.Drawing;
using System.Windows.Threading;
using DevExpress.XtraBars.Alerter;
using System.Diagnostics.Eventing.Reader;
using Newtonsoft.Json;
using Ingress.SplashScreen;
using IngressLib = AppLib.IngressLib;

namespace Ingress
{
    public partial class MainWindow : DXRibbonWindow
    {
        /// <summary>
        /// Copies each designer-created ribbon group, layout panel and bar item into a second field
        /// of the window, so code can reach these controls through those field names. The empty
        /// catch means an exception ends the copying silently, and every field after the failing
        /// assignment keeps whatever value it held before.
        /// </summary>
        protected void InitBarButtonItem()
        {
            try
            {
                
                #region ***** Main menu and RibbonPageGroup ID *****
                // The inner and outer layout panels come first, then the ribbon page groups for
                // settings, devices, zones, the visual map, export and pay classes.
                layoutPanel_Inner = Tool1;
                layoutPanel_Outer = Tool;
                group_System_Settings = pSystemSettings_Settings;
                group_System_VMS = pSystemSettings_VMS;
                rpgDevice_Device = pDevice_Device;
                rpgDevice_Settings = pDevice_Settings;
                rpgDevice_USBManagement = pDevice_USBManagement;
                this.rpgDevice_Enabled = pDevice_Enabled;
                this.rpgDevice_Update = pDeviceUpdate;
                this.rpgDevice_CommandQueue = pDevice_CommandQueue;
                this.rpgDevice_Search = pDevice_Search;
                this.rpgDeviceZone_Zone = pDeviceZone_Zone;
                this.rpgDeviceZone_Device = pDeviceZone_Device;
                this.rpgDeviceZone_UserGroup = pDeviceZone_UserGroup;
                this.rpgDeviceZone_Combination = pDeviceZone_Combination;
                this.rpgReal_VisualMap = pReal_VisualMap;
                rpgDevice_Export = pDevice_ExportDevice;
                this.rpgAttendance_PayClass = pAttendance_PayClass;
                #endregion
                #region ***** Ribbon Pages Button Item ID *****
                // From here on only bar button items and sub-items are copied, grouped roughly by
                // ribbon page: users, access levels, attendance, devices, doors, maps, zones,
                // monitoring, system settings and reports.
                this.barQuickSetupWizard = bbiQuickSetupWizard;
                _bbiAddDepartment = bbiAddDepartment;
                _bbiRemoveDepartment = bbiRemoveDepartment;
                _bbiAddUser1 = bbiAddUser1;
                _bbiAddUser2 = bbiAddUser2;
                _bbiAddUser3 = bbiAddUser3;
                _bbiAddUser4 = bbiAddUser4;
                _bbiAddUser5 = bbiAddUser5;
                _bbiAddUser6 = bbiAddUser6;
                _bbiAddUser7 = bbiAddUser7;
                _bbiRemoveUser1 = bbiRemoveUser1;
                _bbiRemoveUser2 = bbiRemoveUser2;
                _bbiUploadUser = bbiUploadUser;
                _bbiExportUser = bbiExportUser;
                _bbiExportUser2 = bbiExportUser2;
                _bbiSearchUser = bbiSearchUser;
                _bbiUserScheduler = bbiUserScheduler;
                _bbiUserInformation = bbiUserInformation;
                _bbiBatchUpdateUser = bbiBatchUpdateUser;
                _bbiRegisterUser = bbiRegisterUser;
                _bbiVerifyUser = bbiVerifyUser;
                barUserUploadUserCloud = bbiUploadCloudUser;
                this.barUser_BRASARIX = sbUser_BRASARIX;
                this.barUser_USBManagement = sbUser_USBManagement;
                _bbiALAddAccessLevel = bbiALAddAccessLevel;
                _bbiALRemoveAccessLevel = bbiALRemoveAccessLevel;
                _bbiALAddTimeset = bbiALAddTimeset;
                _bbiALRemoveTimeset = bbiALRemoveTimeset;
                _bbiALAddHolidayTimezone = bbiALAddHolidayTimezone;
                _bbiALRemoveHolidayTimezone = bbiALRemoveHolidayTimezone;
                _bbiALAddHoliday = bbiALAddHoliday;
                _bbiALRemoveHoliday = bbiALRemoveHoliday;
                _bbiALAddVerifyType = bbiALAddVerifyType;
                _bbiALRemoveVerifyType = bbiALRemoveVerifyType;
                _bbiALTransferAccessLevel = bbiALTransferAccessLevel;
                _bbiALTransferTimeSet = bbiALTransferTimeSet;
                _bbiALTransferHoliday = bbiALTransferHoliday;
                _bbiALTransferVerify = bbiALTransferVerify;
                _bbiALSyncAllAccess = bbiALSyncAllAccess;
                _bbiALSearchAccess = bbiALSearchAccess;
                _bbiAttendanceExportAttendance = bbiAttendanceExportAttendance;
                _bbiAttendanceExportPayroll = bbiAttendanceExportPayroll;
                _bbiAttendanceTemplateConfiguration = bbiAttendanceTemplateConfiguration;
                _bbiAttendanceImportTransactionLog = bbiAttendanceImportTransactionLog;
                _bbiAttendanceAddPayClass = bbiAttendanceAddPayClass;
                _bbiAttendanceRemovePayClass = bbiAttendanceRemovePayClass;
                _bbiAttendanceAddSchedule = bbiAttendanceAddSchedule;
                _bbiAttendanceRemoveSchedule = bbiAttendanceRemoveSchedule;
                _bbiAttendanceAddRoster = bbiAttendanceAddRoster;
                _bbiAttendanceRemoveRoster = bbiAttendanceRemoveRoster;
                _bbiAttendanceBatchUpdateRoster = bbiAttendanceBatchUpdateRoster;
                _bbiAttendanceBatchUpdatePlanner = bbiAttendanceBatchUpdatePlanner;
                _bbiAttendancePurgeDataAudit = bbiAttendancePurgeDataAudit;
                _bbiAttendanceExportDataAudit = bbiAttendanceExportDataAudit;
                _bbiDeviceAddDevice = bbiDeviceAddDevice;
                barImportFromWDMS = bbiImportFromWDMS;
                _bbiDeviceRemoveDevice = bbiDeviceRemoveDevice;
                _bbiDeviceSearchDevice = bbiDeviceSearchDevice;
                _bbiDeviceActivate = bbiDeviceActivate;
                _bbiDeviceUploadInfo = bbiDeviceUploadInfo;
                _bbiDeviceDownloadInfo = bbiDeviceDownloadInfo;
                barDeviceDisable = bbiDeviceDisable;
                barDeviceEnable = bbiDeviceEnable;
                barDeviceExportDeviceInfo = bbiDeviceExportDeviceInfo;
                barDeviceBatchUpdateDevice = bbiDeviceBatchUpdate;
                barDeviceCommandQueue = bbiDeviceCommandQueue;
                barDeviceSearch = bbiDeviceSearch;
                barDeviceUploadTA = bbiDeviceUploadTA;
                this.barDoorAddDoorGroup = bbiDoorAddDoorGroup;
                this.barDoorRemoveDoorGroup = bbiDoorRemoveDoorGroup;
                _bbiDoorAddDoor = bbiDoorAddDoor;
                _bbiDoorRemoveDoor = bbiDoorRemoveDoor;
                _bbiDoorAddDevice = bbiDoorAddDevice;
                _bbiDoorAddCCTV = bbiDoorAddCCTV;
                _bbiDoorRemoveCCTV = bbiDoorRemoveCCTV;
                _bbiDoorRemoveDevice = bbiDoorRemoveDevice;
                _bbiDoorAddTimezone = bbiDoorAddTimezone;
                _bbiDoorRemoveTimezone = bbiDoorRemoveTimezone;
                this.barDoorAddTimezoneHoliday = bbiDoorAddTimezoneHoliday;
                this.barDoorRemoveTimezoneHoliday = bbiDoorRemoveTimezoneHoliday;
                _bbiMapAddMap = bbiMapAddMap;
                _bbiMapRemoveMap = bbiMapRemoveMap;
                _bbiZoneAddZone = bbiZoneAddZone;
                _bbiZoneRemoveZone = bbiZoneRemoveZone;
                _bbiZoneAddDevice = bbiZoneAddDevice;
                _bbiZoneRemoveDevice = bbiZoneRemoveDevice;
                this.barZoneMulticard_AddUserGroup = bbiZoneMulticard_AddUserGroup;
                this.barZoneMulticard_RemoveUserGroup = bbiZoneMulticard_RemoveUserGroup;
                this.barZoneMulticard_AddCombinationGroup = bbiZoneMulticard_AddCombinationGroup;
                this.barZoneMulticard_RemoveCombinationGroup = bbiZoneMulticard_RemoveCombinationGroup;
                _bbiMonitorOpenDoor = bbiMonitorOpenDoor;
                _bbiMonitorCloseDoor = bbiMonitorCloseDoor;
                _bbiMonitorStopAlarm = bbiMonitorStopAlarm;
                barMonitorStart = bbiMonitorStart;
                barMonitorPause = bbiMonitorPause;
                _bbiMonitorStopAlarmSound = bbiMonitorStopAlarmSound;
                _bbiMonitorShowLiveView = bbiMonitorShowLiveView;
                _bbiMonitorBRASARIX = bbiMonitorBRASARIX;
                _bbiMonitorMonitoringCentre = bbiMonitorMonitoringCentre;
                _bbiMonitorHealthScreening = bbiMonitorHealthScreening;
                _bbiSystemSetting_Events_Alarm = bbiSystemSetting_Events_Alarm;
                _bbiSystemSetting_Database = bbiSystemSetting_Database;
                _bbiSystemSetting_CustomFieldsManagement = bbiSystemSetting_CustomFieldsManagement;
                _bbiSystemSetting_Events_Email = bbiSystemSetting_Events_Email;
                _bbiSystemSetting_Events_Activity = bbiSystemSetting_Events_Activity;
                _bbiSystemSetting_Company = bbiSystemSetting_Company;
                _bbiSystemSetting_LicenseInfo = bbiSystemSetting_LicenseInfo;
                _bbiSystemSetting_Events_Sound = bbiSystemSetting_Events_Sound;
                _bbiSystemSetting_Settings = bbiSystemSetting_Settings;
                _bbiSystemSetting_Account = bbiSystemSetting_Account;
                _bbiSystemSetting_Roles = bbiSystemSetting_Roles;
                _bbiSystemMilestone = bbiSystemMilestone;
                _bbiSystemVisitorRole = bbiSystemVisitorRole;
                _bbiSystemVisitorVehicle = bbiSystemVisitorVehicle;
                _bbiWDMSconfiguration = bbiWDMSconfiguration;
                this.barTAconfiguration = bbiTAconfiguration;
                this.barVMSconfiguration = bbiVMSconfiguration;
                barReports_MonthlyPayClasss = bbiReport_MonthlyPayClass;
                payrollReportItem = barAttendanceReportPayroll;
                #endregion
            }
            catch
            { }
        }
       
        /// <summary>
        /// Hides all eight ribbon pages so InitializeModules only has to reveal the ones the user
        /// is allowed to see. Any page left unrevealed stays hidden.
        /// </summary>
        protected void InitRibbonPage()
        {
            this.pReal.IsVisible = false;
            this.pDevice.IsVisible = false;
            this.pDoor.IsVisible = false;
            this.pUser.IsVisible = false;
            this.pAccess.IsVisible = false;
            this.pTime.IsVisible = false;
            this.pReport.IsVisible = false;
            this.pSystemSetting.IsVisible = false;
        }

        /// <summary>
        /// The splash screen is used only to report failures and to close itself when the roles
        /// cannot be assigned or an exception occurs. On success it is left open for the caller.
        /// </summary>
        protected void InitializeModules(StartupSplash sp)
        {
            try
            {
                // Hiding every page first means a page appears only when a privilege check below
                // turns it on.
                InitRibbonPage();
                // When AssignSystemUserRoles returns false, all pages stay hidden, the splash
                // shows a no-privilege message and closes, and the user ID is written to the error
                // debug file. Execution still continues to the quick setup wizard step and the
                // device check below.
                if (clsFuncs.AssignSystemUserRoles())
                {
                    #region ************** System Setting Module **************
                    // The module checks run in a fixed order: system settings, user, device, door,
                    // access level, monitoring, attendance, report. Because each one writes
                    // ModuleName only while it is empty, the first granted module in that order
                    // wins. For example, a user who may view only doors and attendance ends with
                    // "pDoor", provided ModuleName was empty on entry.
                    if (IngressLib.UserPrivilege.SystemSettings.View)
                    {
                        // The "== \"\"" test keeps an earlier choice.
                        SystemSettings.ModuleName = (SystemSettings.ModuleName == "") ? "pSystemSettings" : SystemSettings.ModuleName;
                        this.pSystemSetting.IsVisible = true;
                    }
                    else
                    {
                        this.pSystemSetting.IsVisible = false;
                        // Without view rights the module's management object is set to null. Any
                        // later use of it has to allow for null.
                        this.objSystemManagement = null;
                    }
                    #endregion

                    #region ************** User Module **************
                    if (IngressLib.UserPrivilege.User.View)
                    {
                        SystemSettings.ModuleName = (SystemSettings.ModuleName == "") ? "pUser" : SystemSettings.ModuleName;
                        this.pUser.IsVisible = true;
                    }
                    else
                    {
                        this.pUser.IsVisible = false;
                        objUserManagement = null;
                    }
                    #endregion

                    #region ************** Device Module **************
                    if (IngressLib.UserPrivilege.Device.View)
                    {
                        SystemSettings.ModuleName = (SystemSettings.ModuleName == "") ? "pDevice" : SystemSettings.ModuleName;
                        this.pDevice.IsVisible = true;
                    }
                    else
                    {
                        this.pDevice.IsVisible = false;
                        this.objDeviceManagement = null;
                    }
                    #endregion

                    #region ************** Door Module **************
                    if (IngressLib.UserPrivilege.Door.View)
                    {
                        SystemSettings.ModuleName = (SystemSettings.ModuleName == "") ? "pDoor" : SystemSettings.ModuleName;
                        this.pDoor.IsVisible = true;
                    }
                    else
                    {
                        this.pDoor.IsVisible = false;
                        this.objDoorManagement = null;
                    }
                    #endregion

                    #region ************** AccessLevel Module **************
                    if (IngressLib.UserPrivilege.AccessLevel.View)
                    {
                        SystemSettings.ModuleName = (SystemSettings.ModuleName == "") ? "pAccess" : SystemSettings.ModuleName;
                        this.pAccess.IsVisible = true;
                    }
                    else
                    {
                        this.pAccess.IsVisible = false;
                        this.objAccessManagement = null;
                    }
                    #endregion

                    #region ************** Monitoring Module **************
                    if (IngressLib.UserPrivilege.Monitoring.View)
                    {
                        // The module name recorded here is "pMonitoring", while the page made
                        // visible is pReal. The home page switch below tests for "pReal".
                        SystemSettings.ModuleName = (SystemSettings.ModuleName == "") ? "pMonitoring" : SystemSettings.ModuleName;
                        this.pReal.IsVisible = true;

                        // The map monitoring panel is only created when the user may view
                        // monitoring.
                        pnlMonitoring = new Monitoring.pnlMonitor();
                    }
                    else
                    {
                        this.pReal.IsVisible = false;
                        objMonitorManagement = null;
                    }
                    #endregion

                    #region ************** Attendance Module **************
                    if (IngressLib.UserPrivilege.Attendance.View)
                    {
                        SystemSettings.ModuleName = (SystemSettings.ModuleName == "") ? "pTime" : SystemSettings.ModuleName;
                        this.pTime.IsVisible = true;                    
                    }
                    else
                    {
                        this.pTime.IsVisible = false;
                        this.objAttendanceManagement = null;
                    }
                    #endregion

                    #region ************** Report Module **************
                    // Unlike the other modules, the report page has no View flag. It appears if
                    // any one of the three report privileges is granted, and its else branch
                    // clears no management object.
                    if (IngressLib.UserPrivilege.Report.GenerateReport || IngressLib.UserPrivilege.Report.ReportSchedular || IngressLib.UserPrivilege.Report.RunScheduledReportJob)
                    {
                        SystemSettings.ModuleName = (SystemSettings.ModuleName == "") ? "pReport" : SystemSettings.ModuleName;
                        this.pReport.IsVisible = true;
                    }
                    else
                    {
                        this.pReport.IsVisible = false;
                    }
                    #endregion
                }
                else
                {
                    sp.Status(clsFuncs.PopulateMultilangual_Original("(REPL000466)", "No Privilege Found For This Account"));
                    clsFuncs.WriteErrorDebugFile("No Privilege Found For This Account: " + SystemSettings.SystemUserID.ToString());
                    sp.Close();
                }

                // ===============================================================
                // 17 Sep 2021 - Enable Application Quick Setup Wizard Process Flow
                // ===============================================================
                this.EnableApplicationMenu_QuickSetupWizard();

                // With no device at all, device activation is marked false and the landing page is
                // forced unconditionally, in the priority user, device, system settings. The
                // chosen page is also selected on the ribbon. If the user has none of those three
                // view rights, ModuleName keeps whatever the privilege checks above set.
                if (!clsFuncs.HasAtLeastOneDevice())
                {
                    IngressLib.SystemSettings.IsDeviceActivated = false;
                    if (IngressLib.UserPrivilege.User.View)
                    {
                        SystemSettings.ModuleName = "pUser";
                        this.pUser.IsSelected = true;
                    }
                    else if (IngressLib.UserPrivilege.Device.View)
                    {
                        SystemSettings.ModuleName = "pDevice";
                        this.pDevice.IsSelected = true;
                    }
                    else if (IngressLib.UserPrivilege.SystemSettings.View)
                    {
                        SystemSettings.ModuleName = "pSystemSetting";
                        this.pSystemSetting.IsSelected = true;
                    }
                }
                else
                {
                    // With at least one device, the user's default home page replaces ModuleName
                    // only when that page is visible. No page is selected here. For example, a
                    // default of "pTime" for a user without attendance view leaves ModuleName at
                    // the first granted module, such as "pUser". A value matching none of the
                    // cases changes nothing.
                    switch (SystemSettings.SystemUserDefaultHomePage)
                    {
                        case "pReal":
                            if (this.pReal.IsVisible)
                                SystemSettings.ModuleName = SystemSettings.SystemUserDefaultHomePage;
                            break;
                        case "pSystemSetting":
                            if (this.pSystemSetting.IsVisible)
                                SystemSettings.ModuleName = SystemSettings.SystemUserDefaultHomePage;
                            break;
                        case "pDevice":
                            if (this.pDevice.IsVisible)
                                SystemSettings.ModuleName = "pDevice";
                            break;
                        case "pDoor":
                            if (this.pDoor.IsVisible)
                                SystemSettings.ModuleName = "pDoor";
                            break;
                        case "pUser":
                            if (this.pUser.IsVisible)
                                SystemSettings.ModuleName = "pUser";
                            break;
                        case "pAccess":
                            if (this.pAccess.IsVisible)
                                SystemSettings.ModuleName = "pAccess";
                            break;
                        case "pTime":
                            if (this.pTime.IsVisible)
                                SystemSettings.ModuleName = "pTime";
                            break;
                        case "pReport":
                            if (this.pReport.IsVisible)
                                SystemSettings.ModuleName = "pReport";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the message goes to the error log, the splash shows the generic
                // load-error text, and the splash closes. Pages already revealed before the
                // failure stay visible.
                clsFuncs.WriteErrorLog("InitializeModules", "Ingress.MainWindow", "Status", ex.Message);
                sp.Status(clsFuncs.PopulateMultilangual_Original(AppLib.lib.clsConst.MESSAGEBOX_LOADERROR, AppLib.lib.clsConst.MESSAGEBOX_TRYAGAIN));
                sp.Close();
            }
        }
        /// <summary>
        /// Builds the static synchronisation alert only for users with the DataSynchronize
        /// privilege. For anyone else ahdcns is never assigned here, so it stays null unless set
        /// elsewhere, and ShowAlertControl then does nothing. Any failure while building the alert
        /// is swallowed.
        /// </summary>
        protected void InitSyncControl()
        {
            if (AppLib.IngressLib.UserPrivilege.DataSynchronize)
            {
                try
                {
                    ahdcns = new AlertControl();
                    // Allowing at most one alert form at a time works together with the open-form
                    // count check in ShowAlertControl.
                    ahdcns.FormMaxCount = 1;
                    ahdcns.FormShowingEffect = AlertFormShowingEffect.FadeIn;
                    // Right-to-left languages place the alert in the top-right corner; all other
                    // languages place it in the top-left.
                    ahdcns.FormLocation = (AppLib.lib.clsFuncs.IsRightToLeftLanguage()) ? AlertFormLocation.TopRight : AlertFormLocation.TopLeft;
                
                    // The setting is in seconds and AutoFormDelay expects milliseconds. For
                    // example, a setting of 5 gives 5000 ms before the alert closes by itself.
                    ahdcns.AutoFormDelay = Ingress.Properties.Settings.Default.SyncAlertDisplayTimeGap * 1000;
                    // Each font only takes effect because its matching UseFont option is switched
                    // on next to it. The caption is also kept to one line through the NoWrap text
                    // option.
                    ahdcns.AppearanceCaption.Font = new System.Drawing.Font("Segoe UI", 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    ahdcns.AppearanceCaption.Options.UseFont = true;
                    ahdcns.AppearanceCaption.Options.UseTextOptions = true;
                    ahdcns.AppearanceCaption.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
                
                    ahdcns.AppearanceHotTrackedText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    ahdcns.AppearanceHotTrackedText.Options.UseFont = true;
                    ahdcns.AppearanceText.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    ahdcns.AppearanceText.Options.UseFont = true;
                
                    // Clicking the alert opens the synchronisation window. FormLoad hides the pin
                    // button on every alert form.
                    ahdcns.AlertClick += (s, e) => ShowSynchronizeWindow();
                    ahdcns.FormLoad += Ahdcns_FormLoad;
                
                    // The alert content is built once, with the application name as caption and
                    // nlmsg as text, and every later ShowAlertControl call reuses it. Because the
                    // string value is captured here, assigning a new value to nlmsg afterwards
                    // does not change the text of this AlertInfo.
                    ahcf = new AlertInfo(AppLib.lib.clsConst.Application_Name, nlmsg);
                }
                catch
                { }
            }
        }
        /// <summary>
        /// Static, so it can be called without a window instance. It shows the alert only if the
        /// control exists, no alert form is currently open, and no synchronisation is running.
        /// Calls in any other state do nothing, and exceptions are swallowed.
        /// </summary>
        public static void ShowAlertControl()
        {
            try
            {
                if (ahdcns != null)
                {
                    if (ahdcns.AlertFormList.Count < 1 && !IngressLib.SystemSettings.IsSynchronizing)
                    {
                        // The null owner argument means the alert is not attached to any
                        // particular form.
                        ahdcns.Show(null, ahcf);
                    }
                }
            }
            catch
            { }
        }


        /// <summary>
        /// Opens the modal synchronisation detail window, unless IsServerConfigurationChange
        /// reports true, in which case it returns at once. Errors raised while showing the window
        /// or refreshing are swallowed.
        /// </summary>
        protected void ShowSynchronizeWindow()
        {
            if (IsServerConfigurationChange())
            {
                return;
            }
            try
            {
                wSyncDetail wSyncDetail_Window = new wSyncDetail();
                wSyncDetail_Window.ShowDialog();

                // The device details are reloaded only after the dialog closes with OpenSync set,
                // the device module is active, the activation state is non-zero, and the device
                // panel is on tab 1. Because && short-circuits, objDeviceManagement is touched
                // only after the first two checks pass. If it is null at that point, the resulting
                // exception is caught by the empty catch.
                if (wSyncDetail_Window.OpenSync)
                {
                    if (IngressLib.SystemSettings.ModuleName == "pDevice" && deviceActivationState != 0 && objDeviceManagement.pnlDv.CurrentTab == 1)
                    {
                        objDeviceManagement.pnlDv.LoadDefaultDeviceDetails();
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Opens the modal service activity log, returning first if IsServerConfigurationChange
        /// reports true. When it is opened from an alert click, the newest service event ID is
        /// stored as the last viewed one before the window appears. Any error is written to the
        /// error log.
        /// </summary>
        protected void ShowActivityLog(bool IsAlertClick)
        {
            if (IsServerConfigurationChange())
            {
                return;
            }
            try
            {
                if (IsAlertClick)
                {
                    // The ID is fetched and then stored, so events up to that ID count as viewed
                    // from this point on.
                    var LastID = AppLib.Data.Function.GetServicesEvent_LastID();
                    AppLib.Data.Function.EventLastView_UpdateLastID(LastID);
                }
                systemsetting.wServiceLog wServiceLog_Detail = new systemsetting.wServiceLog();
                wServiceLog_Detail.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("MainWindow", "ShowActivityLog", "Show", ex.Message);
            }
        }

        /// <summary>
        /// Runs for each alert form as it loads. Hiding the pin button keeps users from pinning the
        /// alert, so it always closes after AutoFormDelay.
        /// </summary>
        private void Ahdcns_FormLoad(object sender, AlertFormLoadEventArgs e)
        {
            e.Buttons.PinButton.Visible = false;
        }
    }
}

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
using Ingress.Attendance.Dialogs;
using Ingress.Attendance.Overrides;
using Ingress.Config;
using DevExpress.Xpf.Ribbon;
using System.Data.SqlClient;
using System.Windows.Media;
using System.Diagnostics.PerformanceData;
using System.Windows.Documents;
using AppLib.Data;
using Ingress.QuickSetup.torraNia.Dialogs;
using AppLib.IngressLib.PushData;
using Ingress.Report.Dialogs;
using DevExpress.XtraPrinting.Export.Pdf;
using Ingress.ReportViewer;
using DevExpress.Data.IntervalFormat;
using DevExpress.XtraPrinting.Drawing;
using System.Windows.Threading;
using Ingress.Map;
using DevExpress.XtraBars.Alerter;
using System.Diagnostics.Eventing.Reader;
using Newtonsoft.Json;
using Ingress.Cctv;
using Ingress.Monitoring.Windows;
using Ingress.SplashScreen;

namespace Ingress
{
    public partial class MainWindow : DXRibbonWindow
    {
        /// <summary>
        /// Copies the designer-generated ribbon groups and buttons into the fields that the rest of
        /// the window works through. Any exception stops the copying at that point and is ignored,
        /// so fields after the failing line stay unset.
        /// </summary>
        protected void InitBarButtonItem()
        {
            try
            {
                
                #region ***** Main menu and RibbonPageGroup ID *****
                this.rpgTool1 = Tool1;
                this.rpgTool = Tool;
                this.rpgSystemSettings_Settings = pSystemSettings_Settings;
                this.rpgSystemSettings_VMS = pSystemSettings_VMS;
                this.rpgDevice_Device = pDevice_Device;
                this.rpgDevice_Settings = pDevice_Settings;
                this.rpgDevice_USBManagement = pDevice_USBManagement;
                this.rpgDevice_Enabled = pDevice_Enabled;
                this.rpgDevice_Update = pDeviceUpdate;
                this.rpgDevice_CommandQueue = pDevice_CommandQueue;
                this.rpgDevice_Search = pDevice_Search;
                this.rpgDeviceZone_Zone = pDeviceZone_Zone;
                this.rpgDeviceZone_Device = pDeviceZone_Device;
                this.rpgDeviceZone_UserGroup = pDeviceZone_UserGroup;
                this.rpgDeviceZone_Combination = pDeviceZone_Combination;
                this.rpgReal_VisualMap = pReal_VisualMap;
                this.rpgDevice_Export = pDevice_ExportDevice;
                this.rpgAttendance_PayClass = pAttendance_PayClass;
                #endregion
                #region ***** Ribbon Pages Button Item ID *****
                this.barQuickSetupWizard = bbiQuickSetupWizard;
                this.barUserAddDepartment = bbiAddDepartment;
                this.barUserRemoveDepartment = bbiRemoveDepartment;
                this.barUserAddUser1 = bbiAddUser1;
                this.barUserAddUser2 = bbiAddUser2;
                this.barUserAddUser3 = bbiAddUser3;
                this.barUserAddUser4 = bbiAddUser4;
                this.barUserAddUser5 = bbiAddUser5;
                this.barUserAddUser6 = bbiAddUser6;
                this.barUserAddUser7 = bbiAddUser7;
                this.barUserRemoveUser1 = bbiRemoveUser1;
                this.barUserRemoveUser2 = bbiRemoveUser2;
                this.barUserUploadUser = bbiUploadUser;
                this.barUserExportUser = bbiExportUser;
                this.barUserExportUser2 = bbiExportUser2;
                this.barUserSearchUser = bbiSearchUser;
                this.barUserScheduler = bbiUserScheduler;
                this.barUserInformation = bbiUserInformation;
                this.barUserBatchUpdateUser = bbiBatchUpdateUser;
                this.barUserRegisterUser = bbiRegisterUser;
                this.barUserVerifyUser = bbiVerifyUser;
                this.barUserUploadUserCloud = bbiUploadCloudUser;
                this.barUser_BRASARIX = sbUser_BRASARIX;
                this.barUser_USBManagement = sbUser_USBManagement;
                this.barALAddAccessLevel = bbiALAddAccessLevel;
                this.barALRemoveAccessLevel = bbiALRemoveAccessLevel;
                this.barALAddTimeset = bbiALAddTimeset;
                this.barALRemoveTimeset = bbiALRemoveTimeset;
                this.barALAddHolidayTimezone = bbiALAddHolidayTimezone;
                this.barALRemoveHolidayTimezone = bbiALRemoveHolidayTimezone;
                this.barALAddHoliday = bbiALAddHoliday;
                this.barALRemoveHoliday = bbiALRemoveHoliday;
                this.barALAddVerifyType = bbiALAddVerifyType;
                this.barALRemoveVerifyType = bbiALRemoveVerifyType;
                this.barALTransferAccessLevel = bbiALTransferAccessLevel;
                this.barALTransferTimeSet = bbiALTransferTimeSet;
                this.barALTransferHoliday = bbiALTransferHoliday;
                this.barALTransferVerify = bbiALTransferVerify;
                this.barALSyncAllAccess = bbiALSyncAllAccess;
                this.barALSearchAccess = bbiALSearchAccess;
                this.barAttendanceExportAttendance = bbiAttendanceExportAttendance;
                this.barAttendanceExportPayroll = bbiAttendanceExportPayroll;
                this.barAttendanceTemplateConfiguration = bbiAttendanceTemplateConfiguration;
                this.barAttendanceImportTransactionLog = bbiAttendanceImportTransactionLog;
                this.barAttendanceAddPayClass = bbiAttendanceAddPayClass;
                this.barAttendanceRemovePayClass = bbiAttendanceRemovePayClass;
                this.barAttendanceAddSchedule = bbiAttendanceAddSchedule;
                this.barAttendanceRemoveSchedule = bbiAttendanceRemoveSchedule;
                this.barAttendanceAddRoster = bbiAttendanceAddRoster;
                this.barAttendanceRemoveRoster = bbiAttendanceRemoveRoster;
                this.barAttendanceBatchUpdateRoster = bbiAttendanceBatchUpdateRoster;
                this.barAttendanceBatchUpdatePlanner = bbiAttendanceBatchUpdatePlanner;
                this.barAttendancePurgeDataAudit = bbiAttendancePurgeDataAudit;
                this.barAttendanceExportDataAudit = bbiAttendanceExportDataAudit;
                this.barDeviceAddDevice = bbiDeviceAddDevice;
                this.barImportFromWDMS = bbiImportFromWDMS;
                this.barDeviceRemoveDevice = bbiDeviceRemoveDevice;
                this.barDeviceSearchDevice = bbiDeviceSearchDevice;
                this.barDeviceActivate = bbiDeviceActivate;
                this.barDeviceUploadInfo = bbiDeviceUploadInfo;
                this.barDeviceDownloadInfo = bbiDeviceDownloadInfo;
                this.barDeviceDisable = bbiDeviceDisable;
                this.barDeviceEnable = bbiDeviceEnable;
                this.barDeviceExportDeviceInfo = bbiDeviceExportDeviceInfo;
                this.barDeviceBatchUpdateDevice = bbiDeviceBatchUpdate;
                this.barDeviceCommandQueue = bbiDeviceCommandQueue;
                this.barDeviceSearch = bbiDeviceSearch;
                this.barDeviceUploadTA = bbiDeviceUploadTA;
                this.barDoorAddDoorGroup = bbiDoorAddDoorGroup;
                this.barDoorRemoveDoorGroup = bbiDoorRemoveDoorGroup;
                this.barDoorAddDoor = bbiDoorAddDoor;
                this.barDoorRemoveDoor = bbiDoorRemoveDoor;
                this.barDoorAddDevice = bbiDoorAddDevice;
                this.barDoorAddCCTV = bbiDoorAddCCTV;
                this.barDoorRemoveCCTV = bbiDoorRemoveCCTV;
                this.barDoorRemoveDevice = bbiDoorRemoveDevice;
                this.barDoorAddTimezone = bbiDoorAddTimezone;
                this.barDoorRemoveTimezone = bbiDoorRemoveTimezone;
                this.barDoorAddTimezoneHoliday = bbiDoorAddTimezoneHoliday;
                this.barDoorRemoveTimezoneHoliday = bbiDoorRemoveTimezoneHoliday;
                this.barMapAddMap = bbiMapAddMap;
                this.barMapRemoveMap = bbiMapRemoveMap;
                this.barZoneAddZone = bbiZoneAddZone;
                this.barZoneRemoveZone = bbiZoneRemoveZone;
                this.barZoneAddDevice = bbiZoneAddDevice;
                this.barZoneRemoveDevice = bbiZoneRemoveDevice;
                this.barZoneMulticard_AddUserGroup = bbiZoneMulticard_AddUserGroup;
                this.barZoneMulticard_RemoveUserGroup = bbiZoneMulticard_RemoveUserGroup;
                this.barZoneMulticard_AddCombinationGroup = bbiZoneMulticard_AddCombinationGroup;
                this.barZoneMulticard_RemoveCombinationGroup = bbiZoneMulticard_RemoveCombinationGroup;
                this.barMonitorOpenDoor = bbiMonitorOpenDoor;
                this.barMonitorCloseDoor = bbiMonitorCloseDoor;
                this.barMonitorStopAlarm = bbiMonitorStopAlarm;
                this.barMonitorStart = bbiMonitorStart;
                this.barMonitorPause = bbiMonitorPause;
                this.barMonitorStopAlarmSound = bbiMonitorStopAlarmSound;
                this.barMonitorShowLiveView = bbiMonitorShowLiveView;
                this.barMonitorBRASARIX = bbiMonitorBRASARIX;
                this.barMonitorMonitoringCentre = bbiMonitorMonitoringCentre;
                this.barMonitorHealthScreening = bbiMonitorHealthScreening;
                this.barSystemSetting_Events_Alarm = bbiSystemSetting_Events_Alarm;
                this.barSystemSetting_Database = bbiSystemSetting_Database;
                this.barSystemSetting_CustomFieldsManagement = bbiSystemSetting_CustomFieldsManagement;
                this.barSystemSetting_Events_Email = bbiSystemSetting_Events_Email;
                this.barSystemSetting_Events_Activity = bbiSystemSetting_Events_Activity;
                this.barSystemSetting_Company = bbiSystemSetting_Company;
                this.barSystemSetting_LicenseInfo = bbiSystemSetting_LicenseInfo;
                this.barSystemSetting_Events_Sound = bbiSystemSetting_Events_Sound;
                this.barSystemSetting_Settings = bbiSystemSetting_Settings;
                this.barSystemSetting_Account = bbiSystemSetting_Account;
                this.barSystemSetting_Roles = bbiSystemSetting_Roles;
                this.barSystemMilestone = bbiSystemMilestone;
                this.barSystemVisitorRole = bbiSystemVisitorRole;
                this.barSystemVisitorVehicle = bbiSystemVisitorVehicle;
                this.barWDMSconfiguration = bbiWDMSconfiguration;
                this.barTAconfiguration = bbiTAconfiguration;
                this.barVMSconfiguration = bbiVMSconfiguration;
                this.barReports_MonthlyPayClasss = bbiReport_MonthlyPayClass;
                #endregion
            }
            catch
            { }
        }
       
        /// <summary>
        /// Hides every top-level ribbon page. InitializeModules calls this first and then re-shows
        /// each page the user may view.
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
        /// Applies the signed-in user's privileges to the ribbon and picks the start module. Every
        /// page is hidden first, then each page the user may view is shown again.
        /// SystemSettings.ModuleName is filled only while it is still empty, so the first visible
        /// module in this order (system settings, user, device, door, access level, monitoring,
        /// attendance, report) becomes the fallback start page. Any exception is logged, shown on
        /// the splash screen, and the splash is closed.
        /// </summary>
        protected void InitializeModules(StartupSplash sp)
        {
            try
            {
                // Hiding every page first means a module with no View privilege stays hidden even
                // if this runs again for another objUserManagement.
                InitRibbonPage();
                if (clsFuncs.AssignSystemUserRoles())
                {
                    #region ************** System Setting Module **************
                    if (IngressLib.UserPrivilege.SystemSettings.View)
                    {
                        // The "== \"\"" test keeps an earlier choice. If the user may view both
                        // system settings and users, ModuleName stays "pSystemSettings". Note that
                        // this value differs from the "pSystemSetting" used for the start page
                        // further down.
                        SystemSettings.ModuleName = (SystemSettings.ModuleName == "") ? "pSystemSettings" : SystemSettings.ModuleName;
                        this.pSystemSetting.IsVisible = true;
                    }
                    else
                    {
                        this.pSystemSetting.IsVisible = false;
                        // The panel reference is dropped along with the hidden page, so code
                        // reaching pnlSystemSetting afterwards must expect null.
                        this.pnlSystemSetting = null;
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
                        this.pnlUser = null;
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
                        this.pnlDevice = null;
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
                        this.pnlDoors = null;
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
                        this.pnlAccessLevel = null;
                    }
                    #endregion

                    #region ************** Monitoring Module **************
                    if (IngressLib.UserPrivilege.Monitoring.View)
                    {
                        SystemSettings.ModuleName = (SystemSettings.ModuleName == "") ? "pMonitoring" : SystemSettings.ModuleName;
                        this.pReal.IsVisible = true;

                        // The map monitoring panel is only created when the user may view
                        // monitoring. The fallback name here is "pMonitoring", while the ribbon
                        // page and the home-page case use "pReal".
                        pMapMonitoring = new Monitoring.pnlMonitor();
                    }
                    else
                    {
                        this.pReal.IsVisible = false;
                        this.pnlMonitor = null;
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
                        this.pnlTime = null;
                    }
                    #endregion

                    #region ************** Report Module **************
                    // Reports have no single View flag. The page shows if the user may generate
                    // reports, schedule them, or run scheduled jobs.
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
                    // When no role can be assigned, every page stays hidden and the splash is
                    // closed. Execution still continues with the quick setup and start-page steps
                    // below.
                    sp.Status(clsFuncs.PopulateMultilangual_Original("(REPL000466)", "No Privilege Found For This Account"));
                    clsFuncs.WriteErrorDebugFile("No Privilege Found For This Account: " + SystemSettings.SystemUserID.ToString());
                    sp.Close();
                }

                // ===============================================================
                // 17 Sep 2021 - Enable Application Quick Setup Wizard Process Flow
                // ===============================================================
                this.EnableApplicationMenu_QuickSetupWizard();

                // With no device registered, the device-activated flag is cleared and the start
                // page is forced to users, then devices, then system settings, whichever the user
                // may view first. This overrides both the fallback chosen above and the user's
                // saved home page.
                if (!clsFuncs.HasAtLeastOneDevice())
                {
                    IngressLib.IsDeviceActivated = false;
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
                    // With at least one device, the user's saved home page is used only if that
                    // page was made visible above. Otherwise ModuleName keeps the fallback set
                    // earlier. An unknown value matches no case and also keeps the fallback.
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
                clsFuncs.WriteErrorLog("InitializeModules", "Ingress.MainWindow", "Status", ex.Message);
                sp.Status(clsFuncs.PopulateMultilangual_Original(AppLib.lib.clsConst.MESSAGEBOX_LOADERROR, AppLib.lib.clsConst.MESSAGEBOX_TRYAGAIN));
                sp.Close();
            }
        }
        /// <summary>
        /// Builds the synchronisation alert only for users with the DataSynchronize privilege. For
        /// everyone else ahdcns stays null, and ShowAlertControl then does nothing.
        /// </summary>
        protected void InitSyncControl()
        {
            if (AppLib.IngressLib.UserPrivilege.DataSynchronize)
            {
                try
                {
                    ahdcns = new AlertControl();
                    // One alert form at a time. ShowAlertControl also checks the open-form count
                    // before showing another.
                    ahdcns.FormMaxCount = 1;
                    ahdcns.FormShowingEffect = AlertFormShowingEffect.FadeIn;
                    // For right-to-left languages the alert is placed top-right instead of
                    // top-left.
                    ahdcns.FormLocation = (AppLib.lib.clsFuncs.IsRightToLeftLanguage()) ? AlertFormLocation.TopRight : AlertFormLocation.TopLeft;
                
                    // The setting is in seconds and AutoFormDelay takes milliseconds. A setting of
                    // 5 gives 5000.
                    ahdcns.AutoFormDelay = Ingress.Properties.Settings.Default.SyncAlertDisplayTimeGap * 1000;
                    ahdcns.AppearanceCaption.Font = new System.Drawing.Font("Segoe UI", 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    ahdcns.AppearanceCaption.Options.UseFont = true;
                    ahdcns.AppearanceCaption.Options.UseTextOptions = true;
                    ahdcns.AppearanceCaption.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
                
                    ahdcns.AppearanceHotTrackedText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    ahdcns.AppearanceHotTrackedText.Options.UseFont = true;
                    ahdcns.AppearanceText.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    ahdcns.AppearanceText.Options.UseFont = true;
                
                    // Clicking the alert is handled by Ahdcns_AlertClick. FormLoad hides the pin
                    // button on every alert form.
                    ahdcns.AlertClick += Ahdcns_AlertClick;
                    ahdcns.FormLoad += Ahdcns_FormLoad;
                
                    // The alert content is built once here and reused by every ShowAlertControl
                    // call.
                    ahcf = new AlertInfo(AppLib.lib.clsConst.Application_Name, nlmsg, AppLib.lib.clsConst.Application_Logo);
                }
                catch
                { }
            }
        }
        /// <summary>
        /// Shows the sync alert only if the control exists, no alert form is open yet, and no
        /// synchronisation is running. Any exception is ignored.
        /// </summary>
        public static void ShowAlertControl()
        {
            try
            {
                if (ahdcns != null)
                {
                    if (ahdcns.AlertFormList.Count < 1 && !IngressLib.SystemSettings.IsSynchronizing)
                    {
                        ahdcns.Show(null, ahcf);
                    }
                }
            }
            catch
            { }
        }


        /// <summary>
        /// Does nothing if IsServerConfigurationChange returns true. Otherwise it opens the sync
        /// detail dialog modally.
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

                // After the dialog requests a sync, the default device details are reloaded only
                // when the device module is current, deviceActivationState is non-zero, and device
                // tab 1 is showing.
                if (wSyncDetail_Window.OpenSync)
                {
                    if (IngressLib.SystemSettings.ModuleName == "pDevice" && deviceActivationState != 0 && pnlDevice.pnlDv.CurrentTab == 1)
                    {
                        pnlDevice.pnlDv.LoadDefaultDeviceDetails();
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Enables the WDMS push server only when a device is activated, the company has WDMS, and
        /// the stored settings mark this machine as the server. It returns false in every other
        /// case, including on any exception. The work runs synchronously, and the Task comes back
        /// already completed.
        /// </summary>
        protected static Task<bool> InitWdmsSetting()
        {
            var result = false;
            try
            {
                if (IngressLib.IsDeviceActivated && IngressLib.CompanyInformation.WDMS)
                {
                    clsVarConfig data = lib.clsConfig_BioDevice.LoadData_BioDeviceWDMSInformation();
                    if (data.isServer)
                    {
                        AppLib.IngressLib.PushData.WDMS.HttpApi wdms = AppLib.IngressLib.PushData.WDMS.HttpApi.Create(data);
                        result = wdms.EnableServer();
                    }
                }
            }
            catch
            { }
            return Task.FromResult(result);
        }

        /// <summary>
        /// The same steps as InitWdmsSetting, but with the ADMS settings and the ADMS API. The gate
        /// is still the company's WDMS flag.
        /// </summary>
        protected static Task<bool> InitAdmsSetting()
        {
            var result = false;
            try
            {
                if (IngressLib.IsDeviceActivated && IngressLib.CompanyInformation.WDMS)
                {
                    clsVarConfig data = lib.clsConfig_BioDevice.LoadData_BioDeviceADMSInformation();
                    if (data.isServer)
                    {
                        AppLib.IngressLib.PushData.ADMS.HttpApi wdms = AppLib.IngressLib.PushData.ADMS.HttpApi.Create(data);
                        result = wdms.EnableServer();
                    }
                }
            }
            catch
            { }
            return Task.FromResult(result);
        }

        /// <summary>
        /// Does nothing if IsServerConfigurationChange returns true. When the dialog is opened from
        /// the alert, the last-viewed event ID is first moved to the newest service event, so those
        /// events count as seen before the log dialog shows.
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
        /// Hides the pin button so the alert cannot be pinned open. This keeps it closing after
        /// AutoFormDelay.
        /// </summary>
        private void Ahdcns_FormLoad(object sender, AlertFormLoadEventArgs e)
        {
            e.Buttons.PinButton.Visible = false;
        }
    }
}

/*
 * Holds the main ribbon window's state as fields only, split between per-window instance fields
 * and static fields that the whole process shares. Instance fields keep this window's module
 * managers, report panels, timers, stopwatches and current selection. Static fields keep the
 * ribbon groups and buttons, alert controls, the socket connection, sounds, colours, login and
 * idle data, and the selections that the modules read and write through MainWindow's name.
 * Reference fields without an initializer start null, and value fields start at zero or false,
 * until assigned. The lists, alert objects, sound player and several strings are created or set
 * when the type is initialized, and the caption properties recompute their text on every read.
 */
using AppLib;
using AppLib.model;
using DevExpress.XtraBars.Alerter;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Media;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Media;
using Ingress.Access;
using Ingress.Device;
using Ingress.Door;
using Ingress.Monitoring;
using Ingress.reports;
using Ingress.SplashScreen;
using Ingress.systemsetting;
using Ingress.User;
using System.Data;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Bars;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using Ingress.Attendance;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DXRibbonWindow
    {
        #region Main Panel

        /// <summary>
        /// Public instance field, so any code holding the window can read or replace this panel
        /// directly; it is null until assigned.
        /// </summary>
        public User.pnlUser newUser;
        /// <summary>
        /// Per-window module objects with no initializer, so each stays null until assigned and
        /// must be checked or created before use.
        /// </summary>
        private DeviceManagement objDeviceManagement;
        private DoorManagement objDoorManagement;
        /// <summary>
        /// Unlike their neighbours these two are internal static, so any class in the assembly can
        /// reach them as MainWindow.objMonitorManagement without a window reference, and every
        /// MainWindow shares the one value.
        /// </summary>
        internal static Monitoring.MonitoringManagement objMonitorManagement;
        private systemsetting.SystemManagement objSystemManagement;
        internal static User.UserManagement objUserManagement;
        private AccessManagement objAccessManagement;
        private AttendanceManagement objAttendanceManagement;

        /// <summary>
        /// The two fields have different types, winAddNew and winAddUser, despite their similar
        /// names; both start null.
        /// </summary>
        private winAddNew winAddNewUser;
        private winAddUser winBatchAddUser;

        /// <summary>
        /// One private panel field per report type; none is created here, so each is null until
        /// assigned and belongs to this window only.
        /// </summary>
        private pnlReport_Device objReport_Device;
        private pnlReport_User objReport_User;
        private pnlReport_QRUser objReport_QRUser;
        private pnlReport_Door objReport_Door;
        private pnlReport_Zone objReport_Zone;
        private pnlReport_AccessLevel objReport_AccessLevel;
        private pnlReport_Holiday objReport_Holiday;
        private pnlReport_Timeset objReport_Timeset;
        private pnlReport_AccessControl_Event objReport_AccessControlEvent;
        private pnlReport_DeviceActivity objReport_DeviceActivity;
        private pnlReport_TransactionListing objReport_TransactionListing;
        private pnlReport_UserMovement objReport_UserMovement;

        private pnlReport_AttendanceSheet objReport_AttendanceSheet;
        private pnlReport_Tardiness objReport_Tardiness;
        private pnlReport_OnLeaveListing objReport_OnLeaveListing;
        private pnlReport_Log_Client objReport_Log_Client;
        private pnlReport_Log_Error objReport_Log_Error;
        private pnlReport_ClockingSchedule objReport_ClockingSchedule;
        private pnlReport_DutyCalendar objReport_DutyCalendar;
        private pnlReport_AttendanceSummary objReport_AttendanceSummary;
        private pnlReport_DepartmentListing objReport_DepartmentListing;
        private pnlReport_RemarkListing objReport_RemarkListing;
        private pnlReport_JobCostAnalysis objReport_JobCostAnalysis;
        private pnlReport_DetailedETC objReport_DetailedETC;
        private pnlReport_WeeklyStaffRoster objReport_WeeklyStaffRoster;
        private pnlReport_MonthlyStaffRoster objReport_MonthlyStaffRoster;
        private pnlReport_MonthlyPayClass objReport_MonthlyPayClass;
        private pnlReport_FireRollCall objReport_FireRollCall;
       
        private pnlReportScheduler objReport_Scheduller;
        private pnlReport_VMS objReport_VMS;
        private pnlReport_VMS_Statistical objReport_VMS_Statistical;
        private pnlReport_GrossWages objReport_GrossWages;
        private pnlReport_DeviceUserListing objReport_DeviceUserListing;
        private pnlReport_EntryExit objReport_DeviceEntryExit;
        private pnlReport_DeviceConnectivity objReport_DeviceConnectivity;
        private pnlExportScheduler objExportScheduler;

        private pnlReport_HealthScreenListing objReport_HealthScreenListing;
        private pnlReport_HealthScreenSummary objReport_HealthScreenSummary;
        private pnlReport_HealthScreenVisitor objReport_HealthScreenVisitor;

        // ribbon grouping in tab
        private static RibbonPageGroup group_System_Settings;
        /// <summary>
        /// These groups are static, so the process holds one set shared by every MainWindow
        /// instance, and assigning one from any instance changes what all instances see.
        /// </summary>
        private static RibbonPageGroup group_System_Users;
        private static RibbonPageGroup group_Systme_Events;
        private static RibbonPageGroup group_System_NetworkCamera;
        private static RibbonPageGroup group_System_VMS;
        private static RibbonPageGroup group_System_WDMS;
        private static RibbonPageGroup group_System_Cloud;

        private static RibbonPageGroup rpgUser_Department;
        private static RibbonPageGroup rpgUser_AddUser;
        private static RibbonPageGroup rpgUser_RemoveUser;
        private static RibbonPageGroup rpgUser_ExportUser;
        private static RibbonPageGroup rpgUser_USBManagement;

        private static RibbonPageGroup rpgDevice_Device;
        private static RibbonPageGroup rpgDevice_Settings;
        /// <summary>
        /// rpgDevice_Export is the only public group in this set, so code outside the assembly can
        /// also read or replace it.
        /// </summary>
        public static RibbonPageGroup rpgDevice_Export;
        private static RibbonPageGroup rpgDevice_USBManagement;

        // Barmanager item


        private static BarButtonItem _bbiDeviceSearch;
        /// <summary>
        /// The _bbi items are private static: one item per name for the whole process, null until
        /// assigned.
        /// </summary>
        private static BarButtonItem _bbiDeviceEnable;
        private static BarButtonItem _bbiDeviceDisable;
        private static BarButtonItem _bbiDeviceExportDeviceInfo;
        private static BarButtonItem _bbiDeviceBatchUpdate;
        private static BarButtonItem _bbiDeviceCommandQueue;
        private static BarButtonItem _bbiDeviceSearchDevice;
        private static BarButtonItem _bbiDeviceAddDevice;
        private static BarButtonItem _bbiDeviceRemoveDevice;
        private static BarButtonItem _bbiZoneAddZone;
        private static BarButtonItem _bbiZoneRemoveZone;
        private static BarButtonItem _bbiZoneAddDevice;
        private static BarButtonItem _bbiZoneRemoveDevice;
        private static BarButtonItem _bbiDoorAddDoor;
        private static BarButtonItem _bbiDoorRemoveDoor;
        private static BarButtonItem _bbiDoorAddDevice;
        private static BarButtonItem _bbiDoorRemoveDevice;
        private static BarButtonItem _bbiDoorAddCCTV;
        private static BarButtonItem _bbiDoorRemoveCCTV;
        private static BarButtonItem _bbiDoorAddTimezone;
        private static BarButtonItem _bbiDoorRemoveTimezone;
        /// <summary>
        /// These two are split buttons (BarSplitButtonItem), a different item type from the plain
        /// buttons around them.
        /// </summary>
        private static BarSplitButtonItem _sbSystemSettings_NetworkCamera;
        private static BarSplitButtonItem _sbSystemSettings_VMS;

        /// <summary>
        /// A separate field from _bbiUploadCloudUser; nothing here links the two, so assigning one
        /// leaves the other unchanged.
        /// </summary>
        public static BarButtonItem barUserUploadUserCloud;

        private static BarButtonItem _bbiAddUser1;
        private static BarButtonItem _bbiAddUser2;
        private static BarButtonItem _bbiAddUser3;
        private static BarButtonItem _bbiAddUser4;
        private static BarButtonItem _bbiAddUser5;
        private static BarButtonItem _bbiAddUser6;
        private static BarButtonItem _bbiAddUser7;
        private static BarButtonItem _bbiRemoveUser1;
        private static BarButtonItem _bbiRemoveUser2;
        private static BarButtonItem _bbiAddDepartment;
        private static BarButtonItem _bbiRemoveDepartment;
        private static BarButtonItem _bbiUploadUser;
        private static BarButtonItem _bbiExportUser;
        private static BarButtonItem _bbiUploadCloudUser;
        private static BarButtonItem _bbiSearchUser;
        private static BarButtonItem _bbiUserScheduler;
        private static BarButtonItem _bbiExportUser2;
        private static BarButtonItem _bbiBatchUpdateUser;
        private static BarButtonItem _bbiRegisterUser;
        private static BarButtonItem _bbiVerifyUser;
        private static BarButtonItem _bbiUserInformation;
        private static BarButtonItem _bbiMonitorOpenDoor;
        private static BarButtonItem _bbiMonitorCloseDoor;
        private static BarButtonItem _bbiMonitorStopAlarm;
        private static BarButtonItem _bbiMonitorStopAlarmSound;
        private static BarButtonItem _bbiMonitorShowLiveView;
        private static BarButtonItem _bbiMonitorBRASARIX;
        private static BarButtonItem _bbiMonitorMonitoringCentre;
        private static BarButtonItem _bbiMonitorHealthScreening;
        private static BarButtonItem _bbiMapAddMap;
        private static BarButtonItem _bbiMapRemoveMap;

        /// <summary>
        /// Distinct from the private _bbiImportFromWDMS declared below; a caller must use whichever
        /// field actually holds the item it means to change.
        /// </summary>
        public static BarButtonItem barImportFromWDMS;

        private static BarButtonItem _bbiDeviceActivate;
        private static BarButtonItem _bbiDeviceUploadInfo;
        private static BarButtonItem _bbiDeviceDownloadInfo;
        private static BarButtonItem _bbiImportFromWDMS;
        private static BarButtonItem _bbiDeviceUploadTA;

        /// <summary>
        /// These public static bar fields sit beside private _bbi fields with similar names, such
        /// as barDeviceEnable and _bbiDeviceEnable; they are independent fields, not aliases.
        /// </summary>
        public static BarButtonItem barDeviceEnable;
        public static BarButtonItem barDeviceDisable;
        public static BarButtonItem barDeviceExportDeviceInfo;
        public static BarButtonItem barDeviceBatchUpdateDevice;
        public static BarButtonItem barDeviceCommandQueue;
        public static BarButtonItem barDeviceSearch;
        public static BarButtonItem barDeviceUploadTA;

        private static BarButtonItem _bbiALAddAccessLevel;
        private static BarButtonItem _bbiALRemoveAccessLevel;
        private static BarButtonItem _bbiALAddTimeset;
        private static BarButtonItem _bbiALRemoveTimeset;
        private static BarButtonItem _bbiALAddHolidayTimezone;
        private static BarButtonItem _bbiALRemoveHolidayTimezone;
        private static BarButtonItem _bbiALAddHoliday;
        private static BarButtonItem _bbiALRemoveHoliday;
        private static BarButtonItem _bbiALAddVerifyType;
        private static BarButtonItem _bbiALRemoveVerifyType;
        private static BarButtonItem _bbiALTransferAccessLevel;
        private static BarButtonItem _bbiALTransferTimeSet;
        private static BarButtonItem _bbiALTransferHoliday;
        private static BarButtonItem _bbiALTransferVerify;
        private static BarButtonItem _bbiALSyncAllAccess;
        private static BarButtonItem _bbiALSearchAccess;
        private static BarButtonItem _bbiAL_Help;

        /// <summary>
        /// Public static, so classes outside this window can read or set the monitoring start and
        /// pause buttons directly.
        /// </summary>
        public static BarButtonItem barMonitorStart;
        public static BarButtonItem barMonitorPause;

        private static BarButtonItem _bbiAttendanceExportAttendance;
        private static BarButtonItem _bbiAttendanceExportPayroll;
        private static BarButtonItem _bbiAttendanceTemplateConfiguration;
        private static BarButtonItem _bbiAttendanceImportTransactionLog;
        private static BarButtonItem _bbiAttendanceAddPayClass;
        private static BarButtonItem _bbiAttendanceRemovePayClass;
        private static BarButtonItem _bbiAttendanceAddSchedule;
        private static BarButtonItem _bbiAttendanceRemoveSchedule;
        private static BarButtonItem _bbiAttendanceAddRoster;
        private static BarButtonItem _bbiAttendanceRemoveRoster;
        private static BarButtonItem _bbiAttendanceBatchUpdateRoster;
        private static BarButtonItem _bbiAttendanceBatchUpdatePlanner;
        private static BarButtonItem _bbiAttendancePurgeDataAudit;
        private static BarButtonItem _bbiAttendanceExportDataAudit;
        private static BarButtonItem _bbiSystemSetting_Events_Alarm;
        private static BarButtonItem _bbiSystemSetting_Database;
        private static BarButtonItem _bbiSystemSetting_CustomFieldsManagement;
        private static BarButtonItem _bbiSystemSetting_Events_Email;
        private static BarButtonItem _bbiSystemSetting_Events_Activity;
        private static BarButtonItem _bbiSystemSetting_Company;
        private static BarButtonItem _bbiSystemSetting_Events_Sound;
        private static BarButtonItem _bbiSystemSetting_Settings;
        private static BarButtonItem _bbiSystemSetting_Roles;
        private static BarButtonItem _bbiSystemSetting_Account;
        private static BarButtonItem _bbiSystemMilestone;
        private static BarButtonItem _bbiSystemEpiCamera;
        private static BarButtonItem _bbiSystemVisitorRole;
        private static BarButtonItem _bbiSystemVisitorVehicle;
        private static BarButtonItem _bbiSystemSetting_LicenseInfo;
        private static BarButtonItem _bbiWDMSconfiguration;

        /// <summary>
        /// The name ends in three s's; any reference must use that exact spelling.
        /// </summary>
        public static BarButtonItem barReports_MonthlyPayClasss;

        // Ribbon groups and items that InitBarButtonItem keeps and that are declared nowhere else.
        private RibbonPageGroup rpgDevice_Enabled;
        /// <summary>
        /// Unlike the static groups above, these are instance fields, so each MainWindow keeps its
        /// own references.
        /// </summary>
        private RibbonPageGroup rpgDevice_Update;
        private RibbonPageGroup rpgDevice_CommandQueue;
        private RibbonPageGroup rpgDevice_Search;
        private RibbonPageGroup rpgDeviceZone_Zone;
        private RibbonPageGroup rpgDeviceZone_Device;
        private RibbonPageGroup rpgDeviceZone_UserGroup;
        private RibbonPageGroup rpgDeviceZone_Combination;
        private RibbonPageGroup rpgReal_VisualMap;
        private RibbonPageGroup rpgAttendance_PayClass;
        /// <summary>
        /// Instance items; barUser_BRASARIX and barUser_USBManagement are split buttons, and the
        /// rest are plain buttons.
        /// </summary>
        private BarButtonItem barQuickSetupWizard;
        private BarSplitButtonItem barUser_BRASARIX;
        private BarSplitButtonItem barUser_USBManagement;
        private BarButtonItem barDoorAddDoorGroup;
        private BarButtonItem barDoorRemoveDoorGroup;
        private BarButtonItem barDoorAddTimezoneHoliday;
        private BarButtonItem barDoorRemoveTimezoneHoliday;
        private BarButtonItem barZoneMulticard_AddUserGroup;
        private BarButtonItem barZoneMulticard_RemoveUserGroup;
        private BarButtonItem barZoneMulticard_AddCombinationGroup;
        private BarButtonItem barZoneMulticard_RemoveCombinationGroup;
        private BarButtonItem barTAconfiguration;
        private BarButtonItem barVMSconfiguration;

        /// <summary>
        /// The static lists and dictionary are created when the type is initialized, so they are
        /// not null unless reassigned. Being internal, any class in the assembly can add or remove
        /// entries, and their contents outlive any one window.
        /// </summary>
        internal static List<EventSoundInfo> gUserAlarmSoundList = new List<EventSoundInfo>();
        internal static List<EventAlarm> gUserStopAlarmCommandList = new List<EventAlarm>();
        internal static List<PopupVisualMap> gTempListOfVisualMapForm = new List<PopupVisualMap>();
        internal static List<wCamera_Playback> gTempListOfFloatingWindow_CP = new List<wCamera_Playback>();
        internal static List<wCamera_live> gTempListOfFloatingWindow = new List<wCamera_live>();
        /// <summary>
        /// Storing a Thread here keeps its reference reachable; it does not start, stop or join the
        /// thread.
        /// </summary>
        internal static List<Thread> gTempThreadListOfFloatingWindow = new List<Thread>();
        /// <summary>
        /// A Dictionary indexer throws KeyNotFoundException for a missing key, and Add throws
        /// ArgumentException for a duplicate, so a name not yet stored needs TryGetValue or
        /// ContainsKey first.
        /// </summary>
        internal static Dictionary<string, SolidColorBrush> gTempSolidColorBrushList = new Dictionary<string, SolidColorBrush>();

        /// <summary>
        /// Process-wide public flags that start false; any code with access can set them, and every
        /// window sees the change.
        /// </summary>
        public static bool bChangeCountry = false;
        public static bool bBatchUpdateUserCancel = false;
        public static bool bIsClosingWinMonitoringCentre = false;

        #endregion Main Panel

        #region Public(Global) Variables, Controls

        /// <summary>
        /// Created stopped, with Elapsed at zero; it counts only after Start, and Reset returns it
        /// to zero.
        /// </summary>
        private Stopwatch stopWatchIdleTime = new Stopwatch();
        /// <summary>
        /// No initializer, so this is null until assigned, and calling Start or Elapsed on it
        /// before then throws NullReferenceException.
        /// </summary>
        private Stopwatch stopWatchIdleNow;

        //Declare alert windows.
        internal static AlertControl alertFloatingAlarm = new AlertControl();
        /// <summary>
        /// Two alert control and info pairs, one for floating alarms and one for live view, created
        /// at type initialization and shared by every window.
        /// </summary>
        internal static AlertInfo alertInfoFloatingAlarm = new AlertInfo();
        internal static AlertControl alertFloatingLiveView = new AlertControl();
        internal static AlertInfo alertInfoFloatingLiveView = new AlertInfo();

        //Declare dockpanels
        internal static LayoutPanel layoutPanel_Outer;
        /// <summary>
        /// Static dock panels, null until assigned, reachable from any class in the assembly.
        /// </summary>
        internal static LayoutPanel layoutPanel_Inner;

        /// <summary>
        /// The client, stream and reading thread are static, so the process holds at most one of
        /// each, shared by all windows and null until assigned.
        /// </summary>
        internal static TcpClient tcpClient;
        internal static NetworkStream networkStream;
        internal static Thread tcpReadingThread;

        /// <summary>
        /// One SoundPlayer for the process, created with no sound location or stream set.
        /// </summary>
        internal static SoundPlayer gAlertSound_Current = new SoundPlayer();

        //Monitoring Default.
        internal static pnlMonitor pnlMonitoring;

        #region INDICATION
        /// <summary>
        /// These start as empty strings rather than null, so string members such as Length or Trim
        /// can be called on them before they are set.
        /// </summary>
        public static string gContentInName = "";
        public static string gContentBreakName = "";
        public static string gContentResumeName = "";
        public static string gContentOutName = "";
        public static string gContentOTName = "";
        public static string gContentDoneName = "";

        public static string gContentWorkday = "";
        public static string gContentRestday = "";
        public static string gContentOffday = "";
        public static string gContentHoliday = "";

        /// <summary>
        /// The brushes have no initializer and stay null until assigned.
        /// </summary>
        public static SolidColorBrush gColorWorkday;
        public static SolidColorBrush gColorRestday;
        public static SolidColorBrush gColorOffday;
        public static SolidColorBrush gColorHoliday;

        public static SolidColorBrush gColorLeaveType;
        public static SolidColorBrush gColorFalseLog;

        public static SolidColorBrush gColorOnHold;
        public static SolidColorBrush gColorPending;
        public static SolidColorBrush gColorOverdue;
        public static SolidColorBrush gColorFailed;
        public static SolidColorBrush gColorComplete;

        /// <summary>
        /// Each day type has three int values (work hour, OT hour, differential OT hour), and all
        /// twelve start at 0.
        /// </summary>
        public static int gWorkday_Wages_WorkHour;
        public static int gWorkday_Wages_OTHour;
        public static int gWorkday_Wages_DiffOTHour;

        public static int gRestday_Wages_WorkHour;
        public static int gRestday_Wages_OTHour;
        public static int gRestday_Wages_DiffOTHour;

        public static int gOffday_Wages_WorkHour;
        public static int gOffday_Wages_OTHour;
        public static int gOffday_Wages_DiffOTHour;

        public static int gHoliday_Wages_WorkHour;
        public static int gHoliday_Wages_OTHour;
        public static int gHoliday_Wages_DiffOTHour;
        #endregion

        #region Attendance
        internal const string imagePath = "pack://application:,,,/Images";
        /// <summary>
        /// Both counts start at 0 until assigned.
        /// </summary>
        public static int gDataAuditList_DisplayCount;
        public static int gAttendanceSheet_DisplayCount;

        public static bool gShortMin_Visible = false;
        #endregion

        #region Current Selected Menu
        /// <summary>
        /// These selection flags are static and shared by every window, while the
        /// _bCurrentSelectedMenu_ flags below are instance fields kept per window.
        /// </summary>
        private static bool _bCurrent_Visual_Map;
        private static bool _bCurrent_Monitoring_Center;
        private static bool _bCurrent_Offline_Monte;
        private static bool _bCurrent_Online_Monte;
        private static bool _bCurrent_Off_Line_Transaction_List;
        #endregion

        private bool _bCurrentSelectedMenu_SystemSetting;
        private bool _bCurrentSelectedMenu_User;
        private bool _bCurrentSelectedMenu_Monitoring;
        /// <summary>
        /// The tree view name and header are strings that start null, so they need a null check
        /// before string methods are called on them.
        /// </summary>
        private string _currentSelectedTreeView;
        private string _currentSelectedTreeViewHeader;

        /// <summary>
        /// Starts empty, not null, so comparing it with a report type name works before any report
        /// has been chosen.
        /// </summary>
        public static string gCurrentSelectedReportType = "";

        public static bool isCloseReconnectServerWindow = false;
        #endregion Public(Global) Variables, Controls

        #region IDLE LOGOUT
        /// <summary>
        /// All idle and logout values start at false or 0; the counters are private, while the flag
        /// and the two minute settings are internal so that other classes can set them.
        /// </summary>
        internal static bool isLogOut = false;
        internal static int gIdleWarnMin = 0;
        internal static int gIdleLogoutMin = 0;
        private static int windowIdleWarningCount = 0;
        private static int timerTickingCount = 0;

        /// <summary>
        /// A public static double that starts at 0.5; nothing here limits the values that other
        /// code may assign.
        /// </summary>
        public static double gTempThreshold = 0.5;
        #endregion


        /// <summary>
        /// The connection strings start empty and are public static, so any code with access can
        /// read or replace them for the whole process.
        /// </summary>
        public static string gWdmsToken = "";
        public static string gWdmsDomainUrl = "";
        public static string gWdmsUsername = "";
        public static string gWdmsPassword = "";

        public static string gAdmsDomainUrl = "";
        public static string gAdmsUsername = "";
        public static string gAdmsPassword = "";

        /// <summary>
        /// Both objects are created at type initialization, giving one instance each for the
        /// process.
        /// </summary>
        internal static LanguageReload language = new LanguageReload();

        internal static CameraSettings cameraSettings = new CameraSettings();

        /// <summary>
        /// The tree view and its device item are static references, null until assigned.
        /// </summary>
        internal static TreeView _treeViewObj;
        internal static TreeViewItem _DeviceTreeView;

        //HSN
        internal static int gHSN = 1;
        /// <summary>
        /// formID is static and shared, while maskedIC is a private instance field kept per window.
        /// </summary>
        internal static string formID;
        private string maskedIC;

        /// <summary>
        /// txtUsername is a plain string field that starts as "", not a control; Employee_ID starts
        /// at 0.
        /// </summary>
        internal static string txtUsername = "";
        internal static int Employee_ID;

        internal static string gCompanyLogoPath;
        /// <summary>
        /// Has no initializer, so the dictionary is null until created, and adding to it before
        /// then throws NullReferenceException.
        /// </summary>
        internal static Dictionary<int, DataTable> _listOfSelectedSchedule;

        /// <summary>
        /// Public static strings with no initializer, null until assigned.
        /// </summary>
        public static string strTreeViewChangeNodeBeforeSave;
        public static string strLoading;

        /// <summary>
        /// Private static message strings, each null until set, so showing one before it is
        /// assigned passes null to the display call.
        /// </summary>
        private static string strMessage01;
        private static string strMessage02;
        private static string strMessage03;
        private static string strMessage04;
        private static string strMessage05;
        private static string strMessage06;
        private static string strMessage07;
        private static string strMessage08;
        private static string strMessage09;
        private static string strMessage10;
        private static string strMessage11;
        private static string strMessage12;
        private static string strMessage13;
        private static string strMessage14;
        private static string strMessage15;
        private static string strMessage16;
        private static string strMessage17;
        private static string strMessage18;
        private static string strMessage19;
        private static string strMessage20;

        /// <summary>
        /// Public static, null until assigned; every window shares the one stored culture.
        /// </summary>
        public static CultureInfo gCulture_Ori;
        public static ObjMainWindow objMainWindow;
        public static string sPasswordExpiryDay;

        private static LoadingSplash loadingSplash;

        /// <summary>
        /// These three fields have no access modifier, so C# makes them private. A
        /// System.Timers.Timer raises Elapsed on a thread-pool thread unless SynchronizingObject is
        /// set, so a handler that touches WPF controls must go through the Dispatcher.
        /// </summary>
        System.Timers.Timer batteryCheckTimer;
        System.Timers.Timer batteryStatusSocketTimer;
        winMonitor winmonitor;

        #region Start-up
        // Used by the pieces under these names and declared nowhere else.
        private static bool isStartingUp;               // the start-up (StartMainWindow) is running
        /// <summary>
        /// Not readonly, so any member of the class can overwrite the message; until then it holds
        /// this English text.
        /// </summary>
        private static string strDatabaseUnavailable = "Database server is currently unavailable.";
        private bool isNetworkAvailable;                // ping the server before connecting (ConnectServer)
        private bool isLogoutRecorded;                  // the logout has been recorded
        private bool B3nBhUv3gf;
        private bool EYaB3exIB0;
        private string frBBdfycDY;
        private string selectedPageName;                // name of the selected ribbon page
        private string currentScreenName;               // name of the open screen or report
        /// <summary>
        /// Also System.Timers.Timer instances, so the same thread-pool rule applies to their
        /// Elapsed handlers.
        /// </summary>
        private System.Timers.Timer ingressusTimer;
        private System.Timers.Timer standAloneTimer;
        internal static TreeViewItem selectedNode;      // the selected node of the module's tree
        internal static int selectedNodeID;             // the ID of the selected node
        private AlertControl eventActivityAlert;        // the alert of new events and activities
        private AlertInfo eventActivityAlertInfo;
        private string eventActivityAlertText;
        private bool isLoggedOff;                       // logged off: the status bar shows the short caption
        private string OTRBvVB3CF;
        internal static AlertControl ahdcns;            // the alert of a data synchronisation (InitSyncControl)
        private static AlertInfo ahcf;
        private static string nlmsg;
        // The texts of the language in use (PopulateMultilangual_Basic): the ribbon pages' captions,
        // which the module caption panel shows too, and the labels of the messages.
        private string strOutputType, strGroupLocation, strGateType, strSchedule, strAlarmOutput, strBtnTest, strBtnVisible;
        private string strPageReal, strPageDevice, strPageDoor, strPageUser, strPageAlarm, strPageAccess, strPageTime, strPageSystemSetting, strPageExtra, strPageReport;
        private string strInfoText, strWarningText, strConfirmText;
        /// <summary>
        /// An int state that starts at 0 until assigned.
        /// </summary>
        private int deviceActivationState;
        private Stopwatch ClockRunningTimer;            // time since the window's start (LoadDefaultUIProperties)
        /// <summary>
        /// No initializer, so this Stopwatch is null until created, unlike stopWatchIdleTime above.
        /// </summary>
        private Stopwatch UpdatTitleBarIconTimeRunningTimer;
        private int ClockRunningTimer_ClickCount;       // seconds counted by the clock timer
        private int AutoLoginClickCounts;               // seconds after which closing asks for a login again; 0 never
        private bool IsAutoLogoutClicked;
        private object SelectedANo;
        private int vpbCount;
        private string selectedItemText;
        internal static string selectedNodeKey;         // the key of the selected node of the module's tree
        private bool blIsNotLogin;                      // no user is logged in (IsClientLogOff shows the login)
        private int iClientIdleSec;                     // seconds without activity
        private int icLogoffTime;                       // idle seconds before the user is logged off; 0 never
        /// <summary>
        /// Static, so one value for the process; it starts false.
        /// </summary>
        private static bool isInBackupRestoreProcess;
        private bool isReconnectingServer;              // a reconnection to the server is running (ReconnectIngressServer)
        private bool ingressusTimerReady;               // the server is ready: the notification timer may poll
        internal static int lastIngressusEventLogID;    // the newest event of the server already shown
        /// <summary>
        /// Static int that starts at 0 until assigned.
        /// </summary>
        internal static int lastStandAloneTransactionLogID;
        internal const string ServerSplitChar = ";";     // between the commands of one message to the server (as the access transfer batches them)
        // What the modules keep of their selection between their screens (each set and read by one module).
        internal static List<Thread> lstThreadListGroup = new List<Thread>();   // Monitoring: the map groups' threads
        internal static int lCurrentGroupID;                 // Attendance: the selected pay class or schedule
        internal static int intSystemSettingID;              // systemsetting: the selected settings page
        internal static string m_iSelectedIndex;             // Access: the selected item's ID
        internal static TreeViewItem intTreeCtrID;           // Access: the node found in the access tree
        internal static TreeView m_trvStructure;             // Access, Monitoring: the module's tree
        /// <summary>
        /// Static tree items that are null until assigned and shared by every class in the assembly
        /// that uses them.
        /// </summary>
        internal static TreeViewItem _selTV;
        internal static TreeViewItem itemSelected;
        internal static TreeViewItem tvwSystemParent;
        internal static TreeViewItem tvSettings;
        internal static TreeViewItem TreeViewParentItem;
        internal static TreeViewItem TreeViewNavigation;
        internal static TreeView GroupTreeView;              // Attendance: the module's tree
        internal static int iScheduleGroup_WPFUserControl_TreeView;  // Attendance: the schedule, roster and person IDs being edited
        internal static int int_ID_TV_Left;
        internal static int PersonID;
        private static bool isHourAdjustmentForDST;     // the clock moves an hour for daylight saving time (system setting DST)
        private static int dst_HourAdjustment;
        /// <summary>
        /// Held as object, so it must be cast to a concrete panel type before use;
        /// currentSelectedReportGUID is an int that starts at 0.
        /// </summary>
        private object g_currentSelectedReportParameterPanelControl;
        private int currentSelectedReportGUID;
        // The captions of the status bar's server items.
        private string strIngressServerCaption => AppLib.lib.clsFuncs.PopulateMultilangual("Application Server");
        /// <summary>
        /// Expression-bodied properties call PopulateMultilangual on every read, so nothing is
        /// cached here and each read reflects what that call returns at that moment.
        /// </summary>
        private string strDatabaseServerCaption => AppLib.lib.clsFuncs.PopulateMultilangual("Database Server");
        // The captions of the ribbon groups that hold a module's objects (PopulateMultilangual_Module).
        private string VisualMapCaption => AppLib.lib.clsFuncs.PopulateMultilangual("Visual Map");
        /// <summary>
        /// Each caption is recomputed on read, in the same way as the server captions above.
        /// </summary>
        private string DeviceCaption => AppLib.lib.clsFuncs.PopulateMultilangual("Device");
        private string ZoneCaption => AppLib.lib.clsFuncs.PopulateMultilangual("Zone");
        private string DoorCaption => AppLib.lib.clsFuncs.PopulateMultilangual("Door");
        private string AccessLevelCaption => AppLib.lib.clsFuncs.PopulateMultilangual("Access Level");
        private string SettingsCaption => AppLib.lib.clsFuncs.PopulateMultilangual("Settings");
        /// <summary>
        /// Static, unlike the other captions, so static members can read it without a window
        /// instance.
        /// </summary>
        private static string UserDataCountCaption => AppLib.lib.clsFuncs.PopulateMultilangual("User Data Count");
        #endregion

        // Used by the pieces under these names and declared nowhere else.
        public static string gAdmsServerPort = "";
        public static string sADMSDisableRealTimeEvents = "DisableRealTimeADMS";   // the setting pnlSettingsVer2 reads back
        private static bool _mapwait;                   // a map refresh is running
        private static bool _standalonewait;            // a stand-alone refresh is running
        /// <summary>
        /// Static int that starts at 0 until assigned.
        /// </summary>
        private static int UserTotalCount;              // users when the user module last loaded
        private static string frmName = "MainWindow";   // the module name of this window's error log lines
        /// <summary>
        /// Static string with no initializer, null until assigned.
        /// </summary>
        private static string currentMonitorView;
    }
}

/*
 * Holds the program-wide state as mutable static fields. The start code fills the database, path,
 * format and signed-in user fields, and the screens then read them without passing them along.
 * Nothing here enforces that order, so a field read before it is set gives its initial value, such
 * as an empty string, 0 or false. UserPrivilege.Has reads UserRolesID from here to choose the role
 * whose privileges it loads. The SMTP properties differ: they query the stored system settings on
 * every read.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text;

namespace AppLib.IngressLib
{
    /// <summary>
    /// The state that a program sets at start (database, paths, formats, the signed-in user,
    /// the system settings it read) and every screen reads.
    /// </summary>
    public static partial class SystemSettings
    {
        // Database
        public static DatabaseType Database = DatabaseType.None;
        /// <summary>
        /// Database starts as DatabaseType.None and ConnectionString as empty, so either one shows
        /// that no database has been set yet.
        /// </summary>
        public static string ConnectionString = string.Empty;
        public static string DataBaseName = string.Empty;
        public static bool IsEnableDAO = false;
        public static bool IsServerConfigChange = false;
        public static bool IsServerDBChange = false;
        public static bool IsRestoreDatabase = false;
        public static string DomainPc = string.Empty;

        // Program
        public static string SoftwareName = string.Empty;
        public static string SystemName = string.Empty;
        public static string AppVersion = string.Empty;
        /// <summary>
        /// The module shown, by the name of its ribbon page (the module constants, the home pages
        /// and MainWindow.GetSelectedPageByModuleName use these); the start's fallbacks name the
        /// system settings and monitoring modules "pSystemSettings" and "pMonitoring", kept under
        /// their pages' names.
        /// </summary>
        public static string ModuleName
        {
            get { return moduleName; }
            // Example: setting "pMonitoring" stores "pReal" and setting "pSystemSettings" stores
            // "pSystemSetting". Any other value, including null, is stored unchanged, so reads
            // never return the two fallback names but can return null.
            set { moduleName = value == "pSystemSettings" ? "pSystemSetting" : value == "pMonitoring" ? "pReal" : value; }
        }
        /// <summary>
        /// This is the backing field for ModuleName; writing it directly skips the mapping in the
        /// setter.
        /// </summary>
        private static string moduleName = string.Empty;
        /// <summary>
        /// This is a static field, not a constant, so any code can change it; it starts as
        /// "UserManagement".
        /// </summary>
        public static string ModuleName_UserManagement = "UserManagement";
        public static string StartupPath = string.Empty;
        public static string ServerPath = string.Empty;
        public static string SourcePath = string.Empty;
        public static string PhotoPath = string.Empty;
        public static string ExportMillionReportingFolder = string.Empty;
        public static TypeOfSoftware SoftwareType = TypeOfSoftware.Ingress;
        public static bool IsWindowServices = false;
        public static string AppLastUpdatedTime = string.Empty;
        public static bool IsWriteDebugLog = false;
        public static string LanguageCode = string.Empty;
        public static string ThemeName = string.Empty;
        /// <summary>
        /// CultureInfo and CulturePC both take the culture that is current when the class is first
        /// used. Later changes to the thread's culture do not update them.
        /// </summary>
        public static CultureInfo CultureInfo = CultureInfo.CurrentCulture;
        public static CultureInfo CulturePC = CultureInfo.CurrentCulture;
        /// <summary>
        /// This calendar is always a GregorianCalendar object, whatever the Calendar field below
        /// says; that field starts as CalendarType.Gregorian, and nothing here keeps the two in
        /// step.
        /// </summary>
        public static Calendar CurrentCalendar = new GregorianCalendar();
        /// <summary>
        /// Encoding.UTF8 returns a byte order mark from GetPreamble, so writers that emit the
        /// preamble start their output with one.
        /// </summary>
        public static Encoding Encoding = Encoding.UTF8;
        public static bool IsMonitoring = false;
        public static bool IsAllowCloseWindow = false;
        public static bool IsSynchronizing = false;
        public static bool IsRensaBexThreadReady = false;
        /// <summary>
        /// This is null until some code assigns a worker, so readers must check it before use.
        /// </summary>
        public static BackgroundWorker runBackgroundWorker;
        /// <summary>
        /// These start as 5 concurrent SDK connections, a device connection timeout of 5000, a
        /// monitoring check delay of 1000, a maximum upload size of 100, a file size of 0 and port
        /// 8081; nothing in this class changes them.
        /// </summary>
        public static int ConcurrentConnectSDK = 5;
        public static int DeviceConnectionTimeout = 5000;
        public static int MonitoringCheckDelay = 1000;
        public static int MaximumUploadSize = 100;
        public static int FileSize = 0;
        public static int ADMS_PORT = 8081;
        public static string LogonServerAddress = string.Empty;
        public static string VMSBuyUrl = string.Empty;
        public static string strHlsBaseUrl = string.Empty;
        public static string strEstreamOrgId = string.Empty;
        public static string strEstreamBaseUrl = string.Empty;
        /// <summary>
        /// Each read calls clsFuncs.GetSystemSettingsValue again, so a changed SMTP setting shows
        /// at once and every read costs a lookup; nothing is cached.
        /// </summary>
        public static string SMTP_Host => AppLib.lib.clsFuncs.GetSystemSettingsValue("SMTPServer");
        public static string SMTP_Service => AppLib.lib.clsFuncs.GetSystemSettingsValue("SMTPPort");
        public static string SMTP_SenderEmail => AppLib.lib.clsFuncs.GetSystemSettingsValue("SMTPUsername");

        // Signed-in user
        public static int SystemUserID = 0;
        public static string SystemUserName = string.Empty;
        public static string UserName = string.Empty;
        /// <summary>
        /// UserPrivilege.Has compares this text with the role it last loaded. Assigning a different
        /// ID makes the next privilege check reload, and Has treats null as an empty ID.
        /// </summary>
        public static string UserRolesID = string.Empty;
        public static string UserRoleDepartment = string.Empty;
        public static string UserRoleDoorGroup = string.Empty;
        public static string SystemUserDefaultHomePage = string.Empty;
        public static int LastSystemLoginID = 0;
        public static string ServiceLoginID = string.Empty;
        public static int UserTimeoutValue = 0;
        public static int iAccessIDKey = 0;
        /// <summary>
        /// Users and SupplementaryTable start as empty tables with no columns rather than null, so
        /// they can be read before anything fills them.
        /// </summary>
        public static DataTable Users = new DataTable();
        public static DataTable SupplementaryTable = new DataTable();

        // Values of the system settings
        public static string DateFormat = string.Empty;
        public static string DateTimeFormat = string.Empty;
        public static string DateTimeFormat_SQL = string.Empty;
        /// <summary>
        /// ShortDateTime is the only date format with a starting value. "yyyy-MM-dd HH:mm" uses a
        /// 24-hour clock, so five past two in the afternoon shows as 14:05 after the date.
        /// </summary>
        public static string ShortDateTime = "yyyy-MM-dd HH:mm";
        public static string DateFormatInText = string.Empty;
        public static DateTimeFormat_TimeFormat TimeFormat = DateTimeFormat_TimeFormat.Hour24;
        public static DateTimeFormat_HourFormat HourFormat = DateTimeFormat_HourFormat.HourMinute;
        public static string PayrollDate = string.Empty;
        public static DayOfWeek FirstDayOfWeek = DayOfWeek.Monday;
        public static PayrollCycle PayrollCycle = PayrollCycle.Monthly;
        public static CalendarType Calendar = CalendarType.Gregorian;
        public static bool IsShowWorkCode = false;
        public static string CurrencySymbol = string.Empty;
        public static string ShowTerminatedUser = string.Empty;
        public static string ShowPayClass = string.Empty;
        public static bool IsVerifyAllFP = false;
        public static bool IsEditedDataAsOriginalClocking = false;
        public static bool DisableRealTimeEvents = false;
        public static int UserIDFormat = 0;
        public static SystemUserIDMode SystemUserIDMode = SystemUserIDMode.UserID;
        public static bool IsEnableTimezone = false;
        public static bool IsEnableDeviceWorkingStatus = false;
        public static bool IsUserIDEditable = false;
        public static bool IsUserIDMoreThan5digits = false;
        public static bool IsLastNameFirst = false;
        public static int DefaultPayroll = 0;
        public static int CSVFormat = 0;
        public static bool IsPasswordChecking = false;
        public static TAExportFormat SystemExportFormat = TAExportFormat.Excel;
        public static ExportFormat DefaultExportFormat = ExportFormat.XLSX;
        public static UserSelection UserFilterBy = UserSelection.All;
        public static WorkdaySelection WorkingDay = WorkdaySelection.Monday;
        public static RestdaySelection RestingDay = RestdaySelection.Sunday;
        public static bool IsEmpIdChecking = false;
        public static bool IsDisplayCountTreeView = false;
        public static bool IsPayRate3DecimalPlaces = false;
        public static double TemperatureThreshold = 0;
        public static bool IsAutoFill = false;
        public static bool AutoSave = false;
        public static bool IsConvertPhotoToFace = false;
        public static int RowDeleteCount = 0;
        public static int TotalRowDeleteCount = 0;
        public static bool IsEnableLoginScreen = true;
        public static bool IsTAFeatureOnly = false;
        public static bool IsAllowWiegand = false;
        public static bool IsEnableNewAutoGen = false;
        public static bool ExceptionDayOff = false;
        public static string DefaultDepartmentDelimiter = "/";
        public static string DefaultTeam = string.Empty;
        public static string CompanyName = string.Empty;
        public static string CountryName = string.Empty;
        public static string CompanyTimeZone = string.Empty;
        public static int SoundPriority = 0;
        public static int DayType_Holiday = 2;

        // Texts of the day types and clocking types, as the settings name them
        public static string ContentAbsent = string.Empty;
        /// <summary>
        /// All the Content texts start empty, so anything that shows one before it is set shows
        /// nothing.
        /// </summary>
        public static string ContentWorkday = string.Empty;
        public static string ContentRestday = string.Empty;
        public static string ContentOffday = string.Empty;
        public static string ContentHoliday = string.Empty;
        public static string ContentInName = string.Empty;
        public static string ContentOutName = string.Empty;
        public static string ContentBreakName = string.Empty;
        public static string ContentResumeName = string.Empty;
        public static string ContentOTName = string.Empty;
        public static string ContentDoneName = string.Empty;

        // Screen state
        public static bool IsEditState = false;
        /// <summary>
        /// These are static, so one screen's setting is seen by every other screen until something
        /// resets it.
        /// </summary>
        public static bool IsGenerateReport = false;

        // Names that the screens share (columns, panels, log entries)
        public const string _Code = "Code";
        public const string _Employee_Name = "Employee_Name";
        public const string _Active_Status = "Active_Status";
        /// <summary>
        /// ZERO is the int 0, while ShiftPerDay_1 is the text "1"; the two differ in type as well
        /// as value.
        /// </summary>
        public const int ZERO = 0;
        public const string TB_USERSTAMP_1 = "TB_USERSTAMP_1";
        public const string imUserInfo = "imUserInfo";
        public const string imDepartment = "imDepartment";
        public const string ShiftPerDay_1 = "1";
        public const string SelTimecode = "SelTimecode";
        public const string OLS = "OLS";
        public const string UserIDNumber_Name = "UserID";
        public const string FunctionName_SaveSchedule = "SaveSchedule";
        public const string LogUpdate = "Update";
        public const string LogScheduleID = "ScheduleID";
        public const string Name_SynchronizeTerminalUser = "SyncUserTerminal";

        /// <summary>
        /// A system message by its number, handed out like the program's other numbered texts: the
        /// number as text (the messages themselves are not part of the library).
        /// </summary>
        public static string GetMessageSystem(int id)
        {
            // It only formats the number, using the current culture: GetMessageSystem(42) returns
            // "42" and GetMessageSystem(-3) returns "-3" under cultures with the usual minus sign.
            return id.ToString();
        }

        /// <summary>Where a real-time event is shown on the map.</summary>
        public enum ShowMapMode
        {
            /// <summary>
            /// default(ShowMapMode) is INGRESSUS_EVENT, the first member, with value 0.
            /// </summary>
            INGRESSUS_EVENT,
            STANDALONE_TRANSACTION_EVENT
        }

        /// <summary>Where the rows of a real-time refresh of the monitoring grid come from.</summary>
        public enum GridRefreshMode
        {
            /// <summary>
            /// INGRESSUS is the default value; reordering the members would change the numbers they
            /// compare as.
            /// </summary>
            INGRESSUS,
            STANDALONE
        }

        /// <summary>The attendance functions that the attendance log names.</summary>
        public enum AttendanceFunction
        {
            /// <summary>
            /// Schedule is the only member and is therefore also the default value.
            /// </summary>
            Schedule
        }

        /// <summary>Names of the methods that the error log names.</summary>
        public static class EventCollection
        {
            /// <summary>
            /// These names are fixed texts; changing one changes what the error log records for
            /// that method.
            /// </summary>
            public const string Method_CallTMSView = "CallTMSView";
            public const string Method_Rename = "Rename";
        }
    }
}

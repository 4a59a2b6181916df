using System;

namespace AppLib.IngressLib
{
    /// <summary>
    /// The state that a program sets at start (database, paths, formats, the signed-in user)
    /// and every screen reads.
    /// </summary>
    public static class SystemSettings
    {
        // Database
        public static DatabaseType Database = DatabaseType.None;
        public static string ConnectionString = string.Empty;
        public static bool IsEnableDAO = false;

        // Program
        public static string SoftwareName = string.Empty;
        public static string AppVersion = string.Empty;
        public static string ModuleName = string.Empty;
        public static string StartupPath = string.Empty;
        public static string ServerPath = string.Empty;
        public static TypeOfSoftware SoftwareType = TypeOfSoftware.Ingress;
        public static bool IsWindowServices = false;
        public static string AppLastUpdatedTime = string.Empty;
        public static bool IsWriteDebugLog = false;
        public static string LanguageCode = string.Empty;

        // Signed-in user
        public static int SystemUserID = 0;
        public static string SystemUserName = string.Empty;

        // Formats read from the system settings
        public static string DateFormat = string.Empty;
        public static string DateTimeFormat = string.Empty;
        public static DateTimeFormat_TimeFormat TimeFormat = DateTimeFormat_TimeFormat.Hour24;
        public static string PayrollDate = string.Empty;
        public static DayOfWeek FirstDayOfWeek = DayOfWeek.Monday;
        public static PayrollCycle PayrollCycle = PayrollCycle.Monthly;
        public static CalendarType Calendar = CalendarType.Gregorian;
        public static bool IsShowWorkCode = false;

        // Screen state
        public static bool IsEditState = false;
        public static bool IsGenerateReport = false;
    }
}

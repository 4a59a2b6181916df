using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Settings the roster and user screens read under other names: the day-type code of an off
    /// day (the "OFF" that the roster grid shows) and the system's date and time patterns.
    /// </summary>
    public static class clsSystemSettings
    {
        public const string DayOffText = "OFF";
        public static string SysFormatDate { get { return SystemSettings.DateFormat; } }
        public static string SysFormatDateTime { get { return SystemSettings.DateTimeFormat; } }
        public static string SysFormatTime { get { return AppLib.lib.clsFuncs.Schedule_GetQueryTimeFormat(SystemSettings.TimeFormat); } }
    }
}

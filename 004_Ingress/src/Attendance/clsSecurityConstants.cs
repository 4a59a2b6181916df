namespace Ingress.Attendance
{
    /// <summary>
    /// The stored forms of "no hours" and of yes and no in the schedule settings (yes "1", as the flexible
    /// schedule panel's load checks its FILO, in/out and work code boxes by).
    /// </summary>
    internal static class clsSecurityConstants
    {
        public const string Zero_Hours = "00:00";
        public const string Bool_Yes = "1";
        public const string Bool_No = "0";
    }
}

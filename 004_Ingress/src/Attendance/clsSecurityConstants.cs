namespace Ingress.Attendance
{
    /// <summary>
    /// The stored forms of "no hours" and of yes and no in the schedule settings.
    /// </summary>
    internal static class clsSecurityConstants
    {
        public const string Zero_Hours = "00:00";
        public const string Bool_Yes = "Bool_Yes";
        public const string Bool_No = "Bool_No";
    }
}

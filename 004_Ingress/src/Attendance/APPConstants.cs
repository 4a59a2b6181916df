namespace Ingress.Attendance
{
    /// <summary>
    /// The values of the schedule panel's pair-type box.
    /// </summary>
    internal static class APPConstants
    {
        internal static class PNLSCHEDULE
        {
            public const string PAIRS_SIMPLE = "PAIRS_SIMPLE";
            public const string PAIRS_SINGLE = "PAIRS_SINGLE";
            public const string PAIRS_FLEXI = "PAIRS_FLEXI";
        }
    }
}

namespace Ingress.reports
{
    // The severities the device user listing writes to the error log with, each its own name as text.
    internal static class ErrorLog
    {
        public static class LOG_SEVERITY
        {
            public const string CRITICAL = "CRITICAL";
            public const string INFO = "INFO";
            public const string CASUAL = "CASUAL";
        }
    }
}

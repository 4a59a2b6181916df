namespace Ingress.Monitoring
{
    /// <summary>The modules an error log line names.</summary>
    public static class MODULE
    {
        public const string MODULE_COMMON = "MODULE_COMMON";
        public const string MODULE_MONITORING = "MODULE_MONITORING";
    }
}

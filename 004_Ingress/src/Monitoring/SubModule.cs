namespace Ingress.Monitoring
{
    /// <summary>The parts of a module an error log line names.</summary>
    public static class SubModule
    {
        public const string EVENT_LOG = "EVENT_LOG";
        public const string ACCESS_MONITORING = "ACCESS_MONITORING";
    }
}

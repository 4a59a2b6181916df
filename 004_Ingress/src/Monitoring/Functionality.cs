namespace Ingress.Monitoring
{
    /// <summary>What was being done when an error log line was written.</summary>
    public static class Functionality
    {
        public const string NOTIFY = "NOTIFY";
        public const string LOAD = "LOAD";
    }
}

namespace Ingress
{
    /// <summary>The caption the import of a scheduler file writes its error log entries under.</summary>
    internal static class clsCabinet_Camera_Setup
    {
        public const string ErrorLog = "ErrorLog";
    }
}

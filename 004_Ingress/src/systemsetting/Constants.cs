namespace Ingress.systemsetting
{
    /// <summary>
    /// The keys of the service log's texts that wServiceLog names (each its own name as text), and the line break.
    /// </summary>
    public static class Constants
    {
        public const string ServiceEvent_AlarmRecord_kw_Traffic = "ServiceEvent_AlarmRecord_kw_Traffic";
        public const string ServiceEvent_CamsIPAddress = "ServiceEvent_CamsIPAddress";
        public const string ServiceEvent_DataBaseChanges_kw = "ServiceEvent_DataBaseChanges_kw";
        public const string ServiceEvent_LockCams_kw = "ServiceEvent_LockCams_kw";
        public const string ServiceEvent_OnlinedCams_kw = "ServiceEvent_OnlinedCams_kw";
        public const string ServiceEvent_ProvidedCams_kw = "ServiceEvent_ProvidedCams_kw";
        public const string ServiceEvent_SendSMS_kwOne = "ServiceEvent_SendSMS_kwOne";
        public const string ServiceEvent_StartingService_kw = "ServiceEvent_StartingService_kw";
        public const string vbNewLine = "\r\n";
    }
}

namespace Ingress.Attendance
{
    /// <summary>How a terminal is reached for its logs: through the SDK server, ADMS or the cloud.</summary>
    public enum enDeviceType
    {
        SRV_SDK = 1,
        ADMS,
        CLOUD
    }
}

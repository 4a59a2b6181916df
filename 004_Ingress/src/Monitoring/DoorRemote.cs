namespace Ingress.Monitoring
{
    /// <summary>The event types of the remote commands the monitoring centre sends to a door.</summary>
    public enum DoorRemote
    {
        REMOTE_OPEN = 7,
        REMOTE_CLOSE = 8
    }
}

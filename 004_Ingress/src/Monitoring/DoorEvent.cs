namespace Ingress.Monitoring
{
    /// <summary>The door events the monitoring centre logs itself (the terminal's door-closed reason).</summary>
    public enum DoorEvent
    {
        EF_CLOSE = 2
    }
}

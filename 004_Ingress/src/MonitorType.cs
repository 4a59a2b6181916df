namespace Ingress
{
    /// <summary>
    /// The kind of a real-time event as the monitoring grid and the maps take it
    /// (RealTimeRefreshGrid): 0 an event of a door controller, 1 a transaction of a terminal.
    /// </summary>
    internal enum MonitorType
    {
        DoorEvent = 0,
        EventIn = 0,
        NotResponding = 0,
        RemoteOpenClose = 0,
        Transaction = 1
    }
}

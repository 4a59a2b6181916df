namespace Ingress.systemsetting
{
    /// <summary>The kinds of events whose newest one the events screen marks as seen: each the source its events are logged under (eventlog.source).</summary>
    internal static class EventTable
    {
        public const string TableEventAlarmProcessing = "remote";
        public const string TableEventIngress = "controller";
        public const string TableEventStand = "door";
        public const string TableEventPerimeter = "status";
        public const string TableEventFunctionKey = "functionkey";
    }
}

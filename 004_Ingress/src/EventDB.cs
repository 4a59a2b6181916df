namespace Ingress
{
    /// <summary>
    /// The alarm events of the doors as the real-time alarm list names them (its event type
    /// column), and the columns of that list (clsFuncs.GetAllAlarmVisualMapAndDoor).
    /// </summary>
    internal static class EventDB
    {
        internal static class EventCategories
        {
            public const string DOOR_FORCED = "DOOR_FORCED";
            public const string DOOR_LEFT_OPEN = "DOOR_LEFT_OPEN";
            public const string ALARM_ZONE_START = "ALARM_ZONE_START";
            public const string MANUAL_ALARM = "MANUAL_ALARM";
        }
    }
}

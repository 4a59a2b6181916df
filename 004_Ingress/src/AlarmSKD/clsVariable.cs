namespace Ingress.AlarmSKD
{
    /// <summary>
    /// The kinds of zone the zone tree's nodes carry (element 4 of a node's Tag) for the
    /// scheduled, resource, scheduling and output zones.
    /// </summary>
    internal static class clsVariable
    {
        public const string sBtnScheduledZone = "sBtnScheduledZone";
        public const string sBtnResourceZone = "sBtnResourceZone";
        public const string sBtnSchedulingZone = "sBtnSchedulingZone";
        public const string sBtnOutputZone = "sBtnOutputZone";
    }
}

namespace AppLib.Constants
{
    /// <summary>The zone types that a zone tree item carries.</summary>
    public static class PROPERTY
    {
        public const string ZONE_TYPE_ANTIPASSBACK = "ZONE_TYPE_ANTIPASSBACK";
        public const string ZONE_TYPE_FIRE_ALARM = "ZONE_TYPE_FIRE_ALARM";
        public const string ZONE_TYPE_FIRST_CARD_UNLOCK = "ZONE_TYPE_FIRST_CARD_UNLOCK";
        public const string ZONE_TYPE_INTERLOCKING = "ZONE_TYPE_INTERLOCKING";
    }
}

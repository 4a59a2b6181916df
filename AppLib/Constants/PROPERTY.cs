namespace AppLib.Constants
{
    /// <summary>The zone types that a zone tree item carries (their zonetype IDs, as clsConst.ZONE_TYPE holds them).</summary>
    public static class PROPERTY
    {
        public const string ZONE_TYPE_ANTIPASSBACK = lib.clsConst.ZONE_TYPE.AP;
        public const string ZONE_TYPE_FIRE_ALARM = lib.clsConst.ZONE_TYPE.FireAlarm;
        public const string ZONE_TYPE_FIRST_CARD_UNLOCK = lib.clsConst.ZONE_TYPE.FirstCardUnlock;
        public const string ZONE_TYPE_INTERLOCKING = lib.clsConst.ZONE_TYPE.Interlocking;
    }
}

namespace AppLib.Constants.Database
{
    /// <summary>The reserved out times of a fire alarm (its action type) and the default delay.</summary>
    public static class ZFireAlarmSettingMode
    {
        public const string OUT_TIME_INTRUSION_MODE = "OUT_TIME_INTRUSION_MODE";
        public const string OUT_TIME_LOCK_UNTIL_CLOSE = "OUT_TIME_LOCK_UNTIL_CLOSE";
        public const string OUT_TIME_RANGE = "0";
    }
}

namespace AppLib.Constants.Database
{
    /// <summary>The reserved out times of a burglar alarm (its action type) and the default delay.</summary>
    public static class ZBurglarAlarmSettingMode
    {
        public const string OUT_TIME_INTRUSION_MODE = "OUT_TIME_INTRUSION_MODE";
        public const string OUT_TIME_LOCK_UNTIL_CLOSE = "OUT_TIME_LOCK_UNTIL_CLOSE";
    }
}

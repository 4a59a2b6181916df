namespace AppLib.lib
{
    /// <summary>The fixed date and time formats that records written to files and logs use.</summary>
    public static class clsSystemSettings
    {
        public const string SysFormatDate = "yyyy-MM-dd";
        public const string SysFormatTime = "HH:mm:ss";
        public const string SysFormatDateTime = "yyyy-MM-dd HH:mm:ss";
    }
}

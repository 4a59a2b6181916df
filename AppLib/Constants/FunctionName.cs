namespace AppLib.Constants
{
    /// <summary>Names of the functions that the error log records.</summary>
    public static class FunctionName
    {
        public const string LOAD_DEFAULT_ZONE_DETAILS = "LOAD_DEFAULT_ZONE_DETAILS";
        public const string STORE_INFO = "STORE_INFO";
    }
}

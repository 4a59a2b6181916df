namespace AppLib.Constants
{
    /// <summary>The type and category that the error log records.</summary>
    public static class Logger
    {
        public const string CATEGORY_ERROR = "CATEGORY_ERROR";
        public const string TYPE_INGRESS = "TYPE_INGRESS";
    }
}

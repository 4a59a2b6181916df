namespace AppLib
{
    /// <summary>The operation a log entry records.</summary>
    public static class LogFunction
    {
        public const string ADD = "ADD";
        public const string EDIT = "EDIT";
        public const string DELETE = "DELETE";
    }
}

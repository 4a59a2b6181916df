namespace AppLib
{
    /// <summary>Where the program is when it logs an error.</summary>
    public static class Log
    {
        /// <summary>The calls that led to this one.</summary>
        public static string StackTrace()
        {
            return System.Environment.StackTrace;
        }
    }
}

namespace Ingress
{
    /// <summary>Captions and log kinds of the user and roster changes the program writes to its logs.</summary>
    public static class Comm
    {
        /// <summary>The caption of a pay class (WAGES_CLASS) change.</summary>
        public const string WAIT = "WAIT";

        /// <summary>The log a change is written to.</summary>
        public static class Log_Function
        {
            public const string USER_INFO = "USER_INFO";
            public const string USER_ROSTER = "USER_ROSTER";
        }
    }
}

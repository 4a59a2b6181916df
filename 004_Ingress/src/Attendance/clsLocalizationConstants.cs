/*
 * Seven string constants, each holding its own name as its value, grouped by first round, last out
 * and last round.
 */
namespace Ingress.Attendance
{
    /// <summary>
    /// The texts the flexible schedule panel's time boxes show when they are reset.
    /// </summary>
    internal static class clsLocalizationConstants
    {
        /// <summary>
        /// First round has a plain entry plus From and To entries; last round repeats this trio.
        /// </summary>
        public const string DateTime_DefaultFirstRound = "DateTime_DefaultFirstRound";
        public const string DateTime_DefaultFirstRoundFrom = "DateTime_DefaultFirstRoundFrom";
        public const string DateTime_DefaultFirstRoundTo = "DateTime_DefaultFirstRoundTo";
        /// <summary>
        /// Last out has one entry and no From or To pair.
        /// </summary>
        public const string DateTime_DefaultLastOut = "DateTime_DefaultLastOut";
        public const string DateTime_DefaultLastRound = "DateTime_DefaultLastRound";
        public const string DateTime_DefaultLastRoundFrom = "DateTime_DefaultLastRoundFrom";
        public const string DateTime_DefaultLastRoundTo = "DateTime_DefaultLastRoundTo";
    }
}

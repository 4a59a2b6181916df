namespace AppLib
{
    /// <summary>The stored answers of the yes/no options, and the door time zones' defaults.</summary>
    public static partial class Constant
    {
        public const string AnswerYes = "1";
        public const string AnswerNo = "0";

        /// <summary>A door time zone's day with no access (start 23:59, end 00:00, as the time zone panel reads it), the 7 days' default block of such days, and the 7 holiday flags off.</summary>
        public const string stringDefaultTZInTZString = "23590000";
        public const string stringDefaultTZ = stringDefaultTZInTZString + stringDefaultTZInTZString + stringDefaultTZInTZString + stringDefaultTZInTZString + stringDefaultTZInTZString + stringDefaultTZInTZString + stringDefaultTZInTZString;
        public const string stringDefaultTZHo = "0000000";
    }
}

/*
 * Gives the screens small whole numbers, plus the text forms of 0, 1 and 2.
 */
namespace AppLib.Constants
{
    /// <summary>Numbers, and numbers as text, that the screens use.</summary>
    public static class INTEGER
    {
        public const int INT_0 = 0;
        public const int INT_1 = 1;
        public const int INT_15 = 15;
        public const int INT_2 = 2;
        public const int INT_3 = 3;
        public const int INT_30 = 30;
        public const int INT_4 = 4;
        /// <summary>
        /// Use the text forms where values are held as strings, as the zone flags are.
        /// </summary>
        public const string INT_STR_0 = "0";
        public const string INT_STR_1 = "1";
        public const string INT_STR_2 = "2";
    }
}

namespace AppLib.Constants
{
    /// <summary>Characters and short texts that the screens join texts with.</summary>
    public static class SYMBOL
    {
        public const string BLANK = "";
        public const string BRACKET_CLOSE = ")";
        public const string BRACKET_OPEN = "(";
        public const string COMMA = ",";
        public const string HYPHEN = "-";
        public const string NAME = "Name";
        public const string SPACE = " ";
        public const char UNDERSCORE_CHAR = '_';
    }
}

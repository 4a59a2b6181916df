namespace AppLib
{
    /// <summary>The stored answers of the yes/no options.</summary>
    public static class Constant
    {
        public const string AnswerYes = "Yes";
        public const string AnswerNo = "No";
    }
}

namespace Framework
{
    /// <summary>The placeholders inside language texts that the screens replace with a value.</summary>
    public static class VARIABLES
    {
        public const string COUNT_DEVICE = "{COUNT_DEVICE}";
    }
}

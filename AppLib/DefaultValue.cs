namespace AppLib
{
    /// <summary>The stored texts that stand for "not set" in the roster and schedule cells.</summary>
    public static class DefaultValue
    {
        public const string NEG_1 = "-1";
        public const string NEG_2 = "-2";
    }
}

namespace AppLib
{
    /// <summary>
    /// How times of day are shown (system setting "TimeFormat").
    /// </summary>
    public enum DateTimeFormat_TimeFormat
    {
        Hour24,
        Hour12
    }
}

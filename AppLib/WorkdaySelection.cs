namespace AppLib
{
    /// <summary>
    /// The first working day of the week (system setting "WorkingDay").
    /// </summary>
    public enum WorkdaySelection
    {
        Sunday,
        Monday,
        Tuesday,
        Saturday
    }
}

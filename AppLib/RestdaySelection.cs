namespace AppLib
{
    /// <summary>
    /// The rest day of the week (system setting "RestingDay"), stored as its number.
    /// </summary>
    public enum RestdaySelection
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday
    }
}

namespace AppLib
{
    /// <summary>
    /// The length of a pay period, for finding the period that holds a date.
    /// </summary>
    public enum PaymentFrequency
    {
        Monthly,
        Weekly,
        Fortnightly
    }
}

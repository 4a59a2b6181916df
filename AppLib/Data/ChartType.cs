namespace AppLib.Data
{
    /// <summary>The periods of the user charts.</summary>
    public enum ChartType
    {
        Monthly,
        Yearly
    }
}

namespace Ingress.User
{
    /// <summary>The named date ranges of pnlUser's period combo, by their position in the list that Function.ComboBoxEdit_Selection_Date fills; None is no selection.</summary>
    public enum CommonRange
    {
        None = -1,
        Today = 1,
        CurrentMonth = 8,
        ThisWeek = 2,
        LastWeek = 3,
        LastMonth = 9,
        NextMonth = 10,
        Yesterday = 11,
        ThisYear = 12
    }
}

namespace AppLib
{
    /// <summary>
    /// Which field identifies a user in lists and imports (system setting "SystemUserIDMode").
    /// </summary>
    public enum SystemUserIDMode
    {
        UserID,
        EmployeeID,
        CardNumber,
        Username,
        Numeric
    }
}

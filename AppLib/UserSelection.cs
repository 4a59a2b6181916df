namespace AppLib
{
    /// <summary>
    /// Which users the user lists show (system setting "UserFilterBy").
    /// </summary>
    public enum UserSelection
    {
        All,
        Employee,
        Visitor
    }
}

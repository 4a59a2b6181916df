namespace AppLib
{
    /// <summary>Yes/no flags as the settings store them ("Y" / "N").</summary>
    public enum Flag
    {
        N,
        Y
    }
}

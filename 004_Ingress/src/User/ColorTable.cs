namespace Ingress.User
{
    /// <summary>The user scheduler's status colours, by the code that clsFuncs.getColorFrom takes (0 is the default colour).</summary>
    public enum ColorTable
    {
        Unknow,
        LightGray,
        Violet,
        Aqua,
        LightBlue,
        LightGreen,
        LightYellow,
        LightSalmon,
        LightCoral
    }
}

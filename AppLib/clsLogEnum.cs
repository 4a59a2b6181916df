namespace AppLib
{
    /// <summary>The levels of clsLoger's lines.</summary>
    public enum clsLogEnum
    {
        DEBUG,
        INFO,
        ERROR
    }
}

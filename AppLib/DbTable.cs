namespace AppLib
{
    /// <summary>The two kinds of the database's tables the backup options list: set-up records (Rule) and logs (Event).</summary>
    public enum DbTable
    {
        Rule = 0,
        Event = 1
    }
}

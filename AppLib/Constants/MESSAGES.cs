namespace AppLib.Constants
{
    /// <summary>The messages that the audit trail records, each its own name.</summary>
    public static class MESSAGES
    {
        public const string UPDATE = "UPDATE";
    }
}

namespace Framework
{
    /// <summary>The actions the transfer screens record, and the status line's closing target.</summary>
    public static class Audit_Trail
    {
        public const string COMPLETED = "COMPLETED";
        public const string SYNCHRONIZE_TIMEZONE = "SYNCHRONIZE_TIMEZONE";
        public const string TRANSFER_TIME_ZONE = "TRANSFER_TIME_ZONE";
    }
}

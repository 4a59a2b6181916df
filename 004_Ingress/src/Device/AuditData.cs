namespace Ingress
{
    /// <summary>
    /// The columns of the audit data rows pnlDevice reads.
    /// </summary>
    public static class AuditData
    {
        public static class Column
        {
            public const string UserID = "UserID";
            public const string Checktime = "Checktime";
        }
    }
}

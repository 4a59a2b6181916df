namespace Ingress.Attendance
{
    /// <summary>The columns of the WDMS server's false-log transactions, by name.</summary>
    public static class WDMS_FalseLogTransactionConst
    {
        public enum FalseLogTransactionColumn { id }
    }
}

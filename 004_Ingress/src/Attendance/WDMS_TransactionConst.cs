namespace Ingress.Attendance
{
    /// <summary>The columns of the WDMS server's transactions, by name.</summary>
    public static class WDMS_TransactionConst
    {
        public enum TransactionColumn { id }
    }
}

namespace Ingress
{
    /// <summary>
    /// The stored values that the SQL Server payroll template panel compares its settings with:
    /// winTemplate stores each export and identity choice as "1" when it is chosen.
    /// </summary>
    public static partial class Constants
    {
        public const string EXPORT_OT = "1";
        public const string EXPORT_LEAVE = "1";
        public const string EXPORT_SHORT = "1";
        public const string USERID = "1";
        public const string EMPLOYEMENTID = "1";
    }
}

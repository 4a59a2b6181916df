namespace Ingress.systemsetting
{
    /// <summary>
    /// The keys under which the database panel hands the backup its lists of tables: the log
    /// tables and the common tables that the user chose.
    /// </summary>
    internal static class GridFieldConstant
    {
        public const string DatabaseTableExport = "DatabaseTableExport";
        public const string CommonTableExport = "CommonTableExport";
    }
}

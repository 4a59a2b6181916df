namespace Ingress.reports
{
    // The scheduler columns the terminal employee listing fills, as GetAddReportScheduler's table names them.
    internal static class GlobalVar
    {
        public const string DBREPORTFIELDID = "ReportName";
        public const string DBREPORTFIELDDIRECTION = "cboOrderByIndex";
        public const string DBREPORTFIELDDIRECTION2 = "cboDirectionIndex";
        public const string DBREPORTDEVICESERIALNO = "SerialNo";
    }
}

namespace Ingress.reports
{
    // The device user listing's scheduler columns (as GetAddReportScheduler's table names them) and codes.
    internal static class CommonConst
    {
        public const string AS_REPORT_CODE = "sReportCode";
        public const string AS_REPORT_DEVICE_SERIAL = "SerialNo";
        public const string AS_REPORT_DIRECTION = "cboDirectionIndex";
        public const string AS_REPORT_ORDERBY = "cboOrderByIndex";
        public const string ALL_DEVICES = "ALL_DEVICES";
        public const string REPORT_DEVICE_USER_LIST = "REPORT_DEVICE_USER_LIST";
    }
}

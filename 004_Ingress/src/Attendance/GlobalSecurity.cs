namespace Ingress.Attendance
{
    /// <summary>Texts that the export window passes to the error log and the message box.</summary>
    internal static class GlobalSecurity
    {
        public const string OperationOK = "OperationOK";
        public const string NoDataToExport = "NoDataToExport";
    }
}

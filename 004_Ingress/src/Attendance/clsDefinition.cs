namespace Ingress.Attendance
{
    /// <summary>The names the Unipay payroll template panel reads its template and leave-type grid by.</summary>
    internal static class clsDefinition
    {
        public const string FORMAT_BANKTRANSFER_UNIPAY = "FORMAT_BANKTRANSFER_UNIPAY";

        // Columns of the leave-type grid (pnlTemplatePayrollUnipay.xaml).
        public const string FIELD_ROW_RECORDNO = "RecordNo";
        public const string FIELD_LEAVE_TYPE = "LeaveTypeHashed";
        public const string iFIELD_LEAVE_PAYCATEGORY = "sPayCategory";
        public const string iFIELD_LEAVE_PAYWORKDAY = "sPayWorkday";
        public const string iFIELD_LEAVE_PAYRESTDAY = "sPayRestday";

        /// <summary>Which ID identifies a user in the export; stored by name.</summary>
        public enum EnumIngressAttnTemplateID
        {
            UserID,
            EmploymentID
        }
    }
}

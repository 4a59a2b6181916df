namespace Ingress
{
    /// <summary>
    /// The tables and columns of the TCMS data the import reads (its own database, through
    /// OLE DB), each by its own name.
    /// </summary>
    public partial class wTCMSMigrationWizard
    {
        private static class cls_AuditData
        {
            public const string AssoDeviceID = "AssoDeviceID";
            public const string CheckSum = "CheckSum";
            public const string Flag = "Flag";
            public const string InOutMode = "InOutMode";
            public const string LogTime = "LogTime";
            public const string NormalState = "NormalState";
            public const string Remark = "Remark";
            public const string SerializedData = "SerializedData";
            public const string TableName = "TableName";
            public const string WorkCode = "WorkCode";
        }

        private static class cls_Device
        {
            public const string DeviceID = "DeviceID";
            public const string IP = "IP";
        }

        private static class cls_Remark
        {
            public const string AutoNumberGenerated = "AutoNumberGenerated";
            public const string RemarkDesc = "RemarkDesc";
            public const string RemarkID = "RemarkID";
        }

        private static class cls_RemarkRate
        {
            public const string AssoRemarkID = "AssoRemarkID";
            public const string AutoNumberGenerated = "AutoNumberGenerated";
            public const string RateName = "RateName";
            public const string RateValue = "RateValue";
        }

        private static class cls_ProcessedData
        {
            public const string LogDate = "LogDate";
            public const string PersonnelID = "PersonnelID";
        }
    }
}

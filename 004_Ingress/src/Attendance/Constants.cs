namespace Ingress.Attendance
{
    /// <summary>
    /// The names and codes that the Attendance screens compare with: the device table's columns
    /// that winDownloadAtt reads, else each its own name as text.
    /// </summary>
    public static class Constants
    {
        // Columns of clsSQL.Device_GetTransferList: FlagOff "0" for an enabled device, the face
        // flag "1" for a face terminal, the device type number that the tree compares.
        public const string LocationIDField = "DeviceGroupID";
        public const string SerialNumberField = "SerialNo";
        public const string ClassNumField = "ClassNum";
        public const string FlagOff = "Disable";
        public const string DeviceTypeField = "idDeviceType";
        public const string FaceField = "idFacePhotoAccEnable";
        public const string IsPalmField = "IsPalm";

        public const string CATEGORY_TIMECLOCK = "CATEGORY_TIMECLOCK";
        public const string CHECKBOX = "CHECKBOX";
        public const string IN = "IN";
        public const string OUT = "OUT";
        public const string PTYPE_IN = "PTYPE_IN";
        public const string PTYPE_OUT = "PTYPE_OUT";
        public const string PMODE_CRADLE_OUT = "PMODE_CRADLE_OUT";
        public const string GRACE_PERIOD_ROUND = "GRACE_PERIOD_ROUND";
        public const string EXCEPTION_GROUP_VALID = "EXCEPTION_GROUP_VALID";
        public const string OVERTIME_APPROVAL_APPROVED = "OVERTIME_APPROVAL_APPROVED";
        public const string OVERTIME_APPROVAL_PRE_APPROVED = "OVERTIME_APPROVAL_PRE_APPROVED";
        public const string OVERTIME_APPROVAL_AUTO_APPROVED = "OVERTIME_APPROVAL_AUTO_APPROVED";
        public const string COUNTRY_NAME_AU = "COUNTRY_NAME_AU";
        public const string COUNTRY_NAME_DE = "COUNTRY_NAME_DE";
        public const string COUNTRY_NAME_EU = "COUNTRY_NAME_EU";
        public const string COUNTRY_NAME_EXPORT = "COUNTRY_NAME_EXPORT";
        public const string COUNTRY_NAME_HK = "COUNTRY_NAME_HK";
        public const string COUNTRY_NAME_SG = "COUNTRY_NAME_SG";
        public const string COUNTRY_NAME_US = "COUNTRY_NAME_US";
    }
}

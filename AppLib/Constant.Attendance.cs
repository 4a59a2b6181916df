namespace AppLib
{
    /// <summary>
    /// The names the attendance download windows read: the device and device group columns, the
    /// tree tags' dividers, the log keys and the folders of the mobile terminals' photos.
    /// </summary>
    public static partial class Constant
    {
        /// <summary>Columns of the device table and of Function.GetAllDeviceGroup.</summary>
        public const string FieldDeviceName = "DeviceName";
        public const string FieldGroup_ID = "ID";
        public const string FieldGroup_Name = "Name";

        /// <summary>Appended to a device filter: the rows keep the query's order, so it adds nothing to the filter.</summary>
        public const string OrderByDevice = "";

        public const string DividerGroup = "DividerGroup";
        public const string DividerDevice = "DividerDevice";
        public const string FingerPrint = "FingerPrint";
        public const string OverLicense = "OverLicense";
        public const string TimeZone = "TimeZone";
        public const string TempFileMobile = "TempFileMobile";
        public const string Event = "Event";

        /// <summary>Columns of the attendance logs read from a terminal's USB files.</summary>
        public enum TableAttLogs { deviceserialno, issuetime }
    }
}

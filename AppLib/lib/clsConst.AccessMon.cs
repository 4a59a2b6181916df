namespace AppLib.lib
{
    public static partial class clsConst
    {
        // Columns of the device rows that the door's device tree reads.
        public const string Field_DeviceID = "DeviceID";
        public const string Field_DeviceName = "DeviceName";
        public const string Field_IsFace = "IsFace";
        public const string Field_IsIDLink = "IsIDLink";

        // Images of the device tree's nodes (names under Images/).
        public const string RES_DEVICE_ICON_EN = "Device";
        public const string RES_ENROLLMENT_STATION_ICON_EN = "EnrollmentStation";

    }
}

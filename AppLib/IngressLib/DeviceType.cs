namespace AppLib.IngressLib
{
    /// <summary>
    /// The device types that the remark download lists tell apart (values of a device row's
    /// device_type) and the icons of the remote readers, each its own name as text.
    /// </summary>
    public static class DeviceType
    {
        public const string Wired = "Wired";
        public const string Wireless = "Wireless";
        public const string RemoteIn = "RemoteIn";
        public const string RemoteInIcon = "RemoteInIcon";
        public const string RemoteOutIcon = "RemoteOutIcon";

        // The kinds of terminal that the user delete tells apart (clsDevice.GetDeviceType).
        public const string ACCESSCONTROL = "ACCESSCONTROL";
        public const string BIO_ENTRY_PRO = "BIO_ENTRY_PRO";
    }
}

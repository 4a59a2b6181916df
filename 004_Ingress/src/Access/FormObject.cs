namespace Ingress.Access
{
    /// <summary>
    /// Names the verify transfer screen uses: columns of the door, device and transfer-list
    /// tables it reads, the kinds of tree node, status texts and the terminal's option names.
    /// </summary>
    public static class FormObject
    {
        /// <summary>The kind of a node in the door tree (kept in its Tag).</summary>
        public enum NodeElements
        {
            Node,
            ParentConsole
        }

        public const string RootElement = "Root";
        public const string TreeViewTypeHighLight = "TreeViewTypeHighLight";
        public const string TreeNodeIndex4Image = "Index4Image";
        public const string TreeStatusIniState = "TreeStatusIniState";

        public const string TreeDeviceTypeReader = "Reader";
        public const string TreeDeviceTypeIComm = "iComm";
        public const string TreeDeviceTypePalm = "Palm";
        public const string OPTypeController = "Controller";

        public const string TableDoorID = "DoorID";
        public const string TableDoorName = "DoorName";
        public const string TableDoorAccessMode = "AccessMode";
        public const string TableDoorDeviceType = "DoorType";

        public const string TableDeviceID = "DeviceID";
        public const string TableDeviceDoorID = "DoorID";
        public const string TableDeviceName = "DeviceName";
        public const string TableDeviceIPAddr = "IPAddress";
        public const string TableDeviceModel = "Model";
        public const string TableDeviceSerialNo = "SerialNo";

        public const string TableVerDeviceDevice_ID = "DeviceID";
        public const string TableVerDeviceCode = "ConnectionStatus";
        public const string TableValidDeviceDeviceColumn = "DeviceID";
        public const string StatusError = "Error";
        public const string StatusUnknown = "Unknown";

        /// <summary>The terminal option that tells its time zone version.</summary>
        public const string SDK_Device_TimezoneVersion = "~TZVersion";
    }
}

namespace Ingress.Monitoring
{
    /// <summary>
    /// The monitoring centre's names: columns of its device rows (the real-time device list),
    /// the node kinds of its tree, the message keys it translates and the separator of its door
    /// filter (the door names that wDoor joins with commas).
    /// </summary>
    public static class modMonitoring
    {
        public const string DEVICE_COLUMN = "DeviceID";
        public const string DOOR_COLUMN = "DoorName";
        public const string CAMERA_COLUMN = "CAMERA_COLUMN";
        public const string DOORSTATUS_COLUMN = "DOORSTATUS_COLUMN";
        public const string DEVICESTATUS_COLUMN = "DEVICESTATUS_COLUMN";

        public const string CITY_KEY = "CITY_KEY";
        public const string AREA_KEY = "AREA_KEY";
        public const string DEVICE_KEY = "DEVICE_KEY";

        public const string TXTDEVICEIDFILTER_SPLIT = ",";
        public const string RESULTMSG_SPLIT = "RESULTMSG_SPLIT";
        public const string RESULTMSG_CANNOT_FIND_DEVICE = "RESULTMSG_CANNOT_FIND_DEVICE";
        public const string RESULTMSG_CANNOT_CONNECT_DEVICE = "RESULTMSG_CANNOT_CONNECT_DEVICE";
        public const string RESULTMSG_STATUS_DESC_NOT_EXISTING = "RESULTMSG_STATUS_DESC_NOT_EXISTING";
        public const string RESULTMSG_STATUS_DESC_CANNOT_CONNECT = "RESULTMSG_STATUS_DESC_CANNOT_CONNECT";
        public const string TREEVIEW_WARN_CONNECT_WARN_COUNT = "TREEVIEW_WARN_CONNECT_WARN_COUNT";
        public const string TREEVIEW_WARN_CONNECT_COUNT_KEY = "TREEVIEW_WARN_CONNECT_COUNT_KEY";
        public const string LOG_OPEN = "LOG_OPEN";
        public const string LOG_CLOSE = "LOG_CLOSE";
    }
}

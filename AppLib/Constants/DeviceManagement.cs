namespace AppLib.Constants
{
    /// <summary>Names used by the device management screens.</summary>
    public static class DeviceManagement
    {
        public const string COL_EVENT_TYPE = "sEventType";
        public const string OBJECT_RDO = "rdo_";
    }
}

namespace Ingress
{
    /// <summary>
    /// The system settings screens' shared names: the add and edit modes that the custom field
    /// window is opened in (pnlCustomFieldsManagement passes "ADD" and "EDIT"), and the codes
    /// of the settings that the general settings panel stores (those that the main window reads
    /// back carry the names it reads them under).
    /// </summary>
    internal partial class clsGlobal
    {
        public const string sAdd = "ADD";
        public const string sEdit = "EDIT";

        public const string TIMEOUTKEYNAME = "DeviceConnectionTimeout";
        public const string DEVICEWORKINGSTATUS = "isEnableDeviceWorkingStatus";
        public const string ENABLETIMEZONESKEYNAME = "isEnableTimezone";
        public const string TEMPERATURE_THRESHOLD = "TemperatureThreshold";
        public const string ALLOWSYNCTERMINALKEYNAME = "ALLOWSYNCTERMINALKEYNAME";
        public const string WIEGANDPROPERTYKEYNAME = "WIEGANDPROPERTYKEYNAME";
        public const string REMOVETERMINALSOFFLINEKEYNAME = "REMOVETERMINALSOFFLINEKEYNAME";
        public const string DISABLEOFFLINEEVENTS = "DISABLEOFFLINEEVENTS";
        public const string AUTOSYNCTIME = "AUTOSYNCTIME";
    }
}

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
        public const string ENABLETIMEZONESKEYNAME = "EnableDisplayTimezone";
        public const string TEMPERATURE_THRESHOLD = "TemperatureThreshold";
        public const string ALLOWSYNCTERMINALKEYNAME = "SyncUserTerminal";
        public const string WIEGANDPROPERTYKEYNAME = "WiegandSetup";
        public const string REMOVETERMINALSOFFLINEKEYNAME = "RemoveTerminalOffline";
        public const string DISABLEOFFLINEEVENTS = "DisableOffline";
        public const string AUTOSYNCTIME = "DeviceWorkingAutoSyncTime";
    }
}

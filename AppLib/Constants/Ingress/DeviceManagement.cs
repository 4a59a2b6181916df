/*
 * Holds the text keys that the zone and alarm screens of device management look up: error
 * messages, panel captions, action types and zone field labels. Each key's value is its own name.
 */
namespace AppLib.Constants.Ingress
{
    /// <summary>Text keys of the zone and alarm screens of device management.</summary>
    public static class DeviceManagement
    {
        /// <summary>
        /// Message keys for when a fire alarm has no output, for when a zone has neither option
        /// enabled, and for a wrong zone selection mode.
        /// </summary>
        public const string Message_ErrorNoFireAlarmOutput = "Message_ErrorNoFireAlarmOutput";
        public const string Message_ErrorZoneBothNotEnable = "Message_ErrorZoneBothNotEnable";
        public const string Message_ErrorZoneSelectionMode = "Message_ErrorZoneSelectionMode";
        /// <summary>
        /// Captions of the panels on the zone screens.
        /// </summary>
        public const string Panel_Action = "Panel_Action";
        public const string Panel_Aux = "Panel_Aux";
        public const string Panel_BasicInformation = "Panel_BasicInformation";
        public const string Panel_Conditions = "Panel_Conditions";
        public const string Panel_EventType = "Panel_EventType";
        public const string Panel_InputAddress = "Panel_InputAddress";
        public const string Panel_InputPnl = "Panel_InputPnl";
        public const string Panel_InputRdr = "Panel_InputRdr";
        public const string Panel_Lock = "Panel_Lock";
        public const string Panel_OutputAddress = "Panel_OutputAddress";
        /// <summary>
        /// By name, these three keys match the three out times of ZFireAlarmSettingMode: intrusion
        /// mode, lock until close and range.
        /// </summary>
        public const string ZoneActionType_IntrusionMode = "ZoneActionType_IntrusionMode";
        public const string ZoneActionType_LockUntilClose = "ZoneActionType_LockUntilClose";
        public const string ZoneActionType_Range = "ZoneActionType_Range";
        /// <summary>
        /// Inside the Ingress namespace, the name DeviceManagement resolves to this class, not to
        /// AppLib.Constants.DeviceManagement, so code that needs the other one must qualify it.
        /// </summary>
        public const string Zone_ActionType = "Zone_ActionType";
        public const string Zone_Antipassback = "Zone_Antipassback";
        public const string Zone_BurglarAlarm = "Zone_BurglarAlarm";
        public const string Zone_Default = "Zone_Default";
        public const string Zone_FireAlarm = "Zone_FireAlarm";
        public const string Zone_Interlocking = "Zone_Interlocking";
        public const string Zone_ManualSync = "Zone_ManualSync";
        public const string Zone_OutTime = "Zone_OutTime";
        public const string Zone_SelectDoorOnceAlarmTriggered = "Zone_SelectDoorOnceAlarmTriggered";
        public const string Zone_SelectDoorOnceAlarmTriggeredAction = "Zone_SelectDoorOnceAlarmTriggeredAction";
        public const string Zone_SelectDoorOnceAlarmTriggeredDelay = "Zone_SelectDoorOnceAlarmTriggeredDelay";
        public const string Zone_StopAlarm = "Zone_StopAlarm";
        public const string Zone_Timezone = "Zone_Timezone";
        public const string Zone_Type = "Zone_Type";
    }
}

/*
 * Gives the zone screens the column names, "1"/"0" flags, action codes and defaults for a zone's
 * fire alarm settings.
 */
namespace AppLib.Constants.Database
{
    /// <summary>The fire alarm settings of a zone: their columns, flag values and defaults.</summary>
    public static class ZFireAlarm
    {
        /// <summary>
        /// The same eight door flags as the burglar alarm: only the first for one door, and
        /// positions 1, 2, 5 and 6 for two to four doors.
        /// </summary>
        public const string DEFAULT_1_DOOR = "1,0,0,0,0,0,0,0";
        public const string DEFAULT_234_DOOR = "1,1,0,0,1,1,0,0";
        /// <summary>
        /// Action codes kept as text: "2" for intrusion mode and "0" for lock until close.
        /// </summary>
        public const string DEFAULT_ACTION_INTRUSION = "2";
        public const string DEFAULT_ACTION_LOCK_UNTIL_CLOSE = "0";
        public const string DEFAULT_EVENT_RTE_3 = "DEFAULT_EVENT_RTE_3";
        /// <summary>
        /// The default out time is the reserved mode name, so it equals
        /// ZFireAlarmSettingMode.OUT_TIME_LOCK_UNTIL_CLOSE.
        /// </summary>
        public const string DEFAULT_OUT_TIME = ZFireAlarmSettingMode.OUT_TIME_LOCK_UNTIL_CLOSE;
        public const string IS_ACTION_CONFIRMATION_DISABLED = "0";
        public const string IS_ACTION_CONFIRMATION_ENABLED = "1";
        public const string IS_DISABLED = "0";
        public const string IS_ENABLED = "1";
        public const string OUT_ADDRESS_NULL = "OUT_ADDRESS_NULL";
        /// <summary>
        /// The delay and type of the action taken on the selected doors once the alarm triggers.
        /// </summary>
        public const string column_ActionDoorOnceAlarmTriggeredDelay = "ActionDoorOnceAlarmTriggeredDelay";
        public const string column_ActionDoorOnceAlarmTriggeredType = "ActionDoorOnceAlarmTriggeredType";
        public const string column_EventType = "EventType";
        public const string column_InAddress = "InAddress";
        public const string column_IsActionConfirmationEnabled = "IsActionConfirmationEnabled";
        public const string column_IsEnabled = "IsEnabled";
        public const string column_OutAddress = "OutAddress";
        public const string column_OutTime = "OutTime";
        public const string column_OutType = "OutType";
        public const string column_QueryString = "QueryString";
    }
}

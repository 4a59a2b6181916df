using System.Collections.Generic;
using System.Data;
using AppLib.Constants.Database;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private static Dictionary<string, object> ZoneDeviceParams(string sDeviceID, string sZoneID)
        {
            return Params("@device", clsCommon.ToInt(sDeviceID), "@zone", clsCommon.ToInt(sZoneID));
        }

        /// <summary>The settings of a device in a zone: its anti-passback and interlocking modes and its fire alarm (ID).</summary>
        public static DataTable GetDeviceInfoFromZone(string sDeviceID, string sZoneID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM zonedevice WHERE DeviceID = @device AND ZoneID = @zone", ZoneDeviceParams(sDeviceID, sZoneID));
        }

        /// <summary>The settings of a device in a zone (as GetDeviceInfoFromZone).</summary>
        public static DataTable GetAllZoneDeviceInfo(string sDeviceID, string sZoneID)
        {
            return GetDeviceInfoFromZone(sDeviceID, sZoneID);
        }

        /// <summary>Stores the anti-passback mode of a device in a zone.</summary>
        public static bool UpdateZoneAntipassback(string sDeviceID, string sZoneID, string sMode)
        {
            Dictionary<string, object> dictParams = ZoneDeviceParams(sDeviceID, sZoneID);
            dictParams.Add("@value", sMode ?? string.Empty);
            return clsCommon.SQLUpdateCommand("UPDATE zonedevice SET " + ZoneDevice.column_ModeAntipassback + " = @value WHERE DeviceID = @device AND ZoneID = @zone", dictParams);
        }

        /// <summary>Stores the interlocking mode of a device in a zone.</summary>
        public static bool UpdateZoneInterlocking(string sDeviceID, string sZoneID, string sMode)
        {
            Dictionary<string, object> dictParams = ZoneDeviceParams(sDeviceID, sZoneID);
            dictParams.Add("@value", sMode ?? string.Empty);
            return clsCommon.SQLUpdateCommand("UPDATE zonedevice SET " + ZoneDevice.column_ModeInterlocking + " = @value WHERE DeviceID = @device AND ZoneID = @zone", dictParams);
        }

        /// <summary>Gives a device in a zone its fire alarm (the fire alarm's ID).</summary>
        public static bool UpdateZoneFireAlarm(string sZoneID, string sDeviceID, string sFireAlarmID)
        {
            Dictionary<string, object> dictParams = ZoneDeviceParams(sDeviceID, sZoneID);
            dictParams.Add("@value", sFireAlarmID ?? string.Empty);
            return clsCommon.SQLUpdateCommand("UPDATE zonedevice SET " + ZoneDevice.column_IsFireAlarMode + " = @value WHERE DeviceID = @device AND ZoneID = @zone", dictParams);
        }

        /// <summary>
        /// Adds a fire alarm (trigger event, input, outputs, out time, on or off, stop-alarm
        /// confirmation, the doors to act on with the action and its delay) and gives its new ID;
        /// 0 when it can't be added.
        /// </summary>
        public static long InsertNewFireAlarm(string sFireAlarmID, string sEventType, string sInAddress, string sOutType, string sOutAddress, string sOutTime, string sIsEnabled, string sIsActionConfirmationEnabled, string sQueryString, string sActionType, string sActionDelay)
        {
            Dictionary<string, object> dictParams = Params("@eventtype", sEventType ?? string.Empty, "@inaddress", sInAddress ?? string.Empty, "@outtype", sOutType ?? string.Empty,
                "@outaddress", sOutAddress ?? string.Empty, "@outtime", sOutTime ?? string.Empty, "@enabled", sIsEnabled ?? string.Empty,
                "@confirm", sIsActionConfirmationEnabled ?? string.Empty, "@query", sQueryString ?? string.Empty, "@actiontype", sActionType ?? string.Empty, "@delay", sActionDelay ?? string.Empty);
            if (!clsCommon.SQLUpdateCommand("INSERT INTO zonefirealarm (" + ZFireAlarm.column_EventType + ", " + ZFireAlarm.column_InAddress + ", " + ZFireAlarm.column_OutType + ", " +
                                            ZFireAlarm.column_OutAddress + ", " + ZFireAlarm.column_OutTime + ", " + ZFireAlarm.column_IsEnabled + ", " + ZFireAlarm.column_IsActionConfirmationEnabled + ", " +
                                            ZFireAlarm.column_QueryString + ", " + ZFireAlarm.column_ActionDoorOnceAlarmTriggeredType + ", " + ZFireAlarm.column_ActionDoorOnceAlarmTriggeredDelay + ")" +
                                            " VALUES (@eventtype, @inaddress, @outtype, @outaddress, @outtime, @enabled, @confirm, @query, @actiontype, @delay)", dictParams))
                return 0;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(FireAlarmID) FROM zonefirealarm"));
        }

        /// <summary>Adds the burglar alarm that goes with a fire alarm (same ID): trigger event, input, outputs, out time, on or off, schedule, all-day days, manual sync.</summary>
        public static bool InsertNewBurglarAlarm(string sFireAlarmID, string sBurglarAlarmID, string sEventType, string sInAddress, string sOutType, string sOutAddress, string sOutTime, string sIsEnabled, string sTimeZone, string sIsAllDay, string sIsManualSyncEnabled)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO zoneburglaralarm (BurglarAlarmID, " + ZBurglarAlarm.column_EventType + ", " + ZBurglarAlarm.column_InAddress + ", " + ZBurglarAlarm.column_OutType + ", " +
                                              ZBurglarAlarm.column_OutAddress + ", " + ZBurglarAlarm.column_OutTime + ", " + ZBurglarAlarm.column_IsEnabled + ", " + ZBurglarAlarm.column_TimeZone + ", " +
                                              ZBurglarAlarm.column_IsAllDay + ", " + ZBurglarAlarm.column_IsManualSyncEnabled + ")" +
                                              " VALUES (@id, @eventtype, @inaddress, @outtype, @outaddress, @outtime, @enabled, @timezone, @allday, @manualsync)",
                Params("@id", clsCommon.ToInt(sFireAlarmID), "@eventtype", sEventType ?? string.Empty, "@inaddress", sInAddress ?? string.Empty, "@outtype", sOutType ?? string.Empty,
                       "@outaddress", sOutAddress ?? string.Empty, "@outtime", sOutTime ?? string.Empty, "@enabled", sIsEnabled ?? string.Empty, "@timezone", sTimeZone ?? string.Empty,
                       "@allday", sIsAllDay ?? string.Empty, "@manualsync", sIsManualSyncEnabled ?? string.Empty));
        }

        /// <summary>The fire alarm's settings (one row).</summary>
        public static DataTable GetAllInfoFromZoneFireAlarm(string sFireAlarmID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM zonefirealarm WHERE FireAlarmID = @id", Params("@id", clsCommon.ToInt(sFireAlarmID)));
        }

        /// <summary>The burglar alarm's settings (one row; its ID is its fire alarm's).</summary>
        public static DataTable GetAllInfoFromZoneBurglarAlarm(string sBurglarAlarmID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM zoneburglaralarm WHERE BurglarAlarmID = @id", Params("@id", clsCommon.ToInt(sBurglarAlarmID)));
        }

        /// <summary>The trigger event of the burglar alarm; empty when there is no such alarm.</summary>
        public static string GetEventTypeFromZoneBurglarAlarm(string sBurglarAlarmID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT " + ZBurglarAlarm.column_EventType + " FROM zoneburglaralarm WHERE BurglarAlarmID = @id", Params("@id", clsCommon.ToInt(sBurglarAlarmID)));
        }

        /// <summary>Stores one setting (column) of the fire alarm.</summary>
        public static bool UpdateZoneFireAlarmSettings(string sFireAlarmID, string sColumnName, string sValue)
        {
            return UpdateColumnByKey("zonefirealarm", "FireAlarmID", clsCommon.ToInt(sFireAlarmID), sColumnName, sValue);
        }

        /// <summary>Stores one setting (column) of the burglar alarm.</summary>
        public static bool UpdateZoneBurglarAlarmSettings(string sBurglarAlarmID, string sColumnName, string sValue)
        {
            return UpdateColumnByKey("zoneburglaralarm", "BurglarAlarmID", clsCommon.ToInt(sBurglarAlarmID), sColumnName, sValue);
        }

        /// <summary>Removes the fire alarm and the burglar alarm that goes with it.</summary>
        public static bool RemoveZoneFireAlarm(string sFireAlarmID)
        {
            Dictionary<string, object> dictParams = Params("@id", clsCommon.ToInt(sFireAlarmID));
            clsCommon.SQLUpdateCommand("DELETE FROM zoneburglaralarm WHERE BurglarAlarmID = @id", dictParams);
            return clsCommon.SQLUpdateCommand("DELETE FROM zonefirealarm WHERE FireAlarmID = @id", dictParams);
        }

        /// <summary>Removes the fire and burglar alarms of the device in all its zones.</summary>
        public static bool RemoveZoneFireAndBurglarAlarm(string sDeviceID)
        {
            bool isRemoved = true;
            using (DataTable dt = clsCommon.SQLDataTable("SELECT " + ZoneDevice.column_IsFireAlarMode + " FROM zonedevice WHERE DeviceID = @device", Params("@device", clsCommon.ToInt(sDeviceID))))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (clsCommon.ToInt(dr[0]) > 0)
                        isRemoved &= RemoveZoneFireAlarm(dr[0].ToString());
                }
            }
            return isRemoved && clsCommon.SQLUpdateCommand("UPDATE zonedevice SET " + ZoneDevice.column_IsFireAlarMode + " = '' WHERE DeviceID = @device", Params("@device", clsCommon.ToInt(sDeviceID)));
        }
    }
}

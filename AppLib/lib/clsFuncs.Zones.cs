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
        public static DataTable GetDeviceInfoFromZone(string sZoneID, string sDeviceID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM zonedevice WHERE DeviceID = @device AND ZoneID = @zone", ZoneDeviceParams(sDeviceID, sZoneID));
        }

        /// <summary>The settings of a device in a zone (as GetDeviceInfoFromZone).</summary>
        public static DataTable GetAllZoneDeviceInfo(string sZoneID, string sDeviceID)
        {
            return GetDeviceInfoFromZone(sZoneID, sDeviceID);
        }

        /// <summary>Stores the anti-passback mode of a device in a zone.</summary>
        public static bool UpdateZoneAntipassback(string sZoneID, string sDeviceID, string sMode)
        {
            Dictionary<string, object> dictParams = ZoneDeviceParams(sDeviceID, sZoneID);
            dictParams.Add("@value", sMode ?? string.Empty);
            return clsCommon.SQLUpdateCommand("UPDATE zonedevice SET " + ZoneDevice.column_ModeAntipassback + " = @value WHERE DeviceID = @device AND ZoneID = @zone", dictParams);
        }

        /// <summary>Stores the interlocking mode of a device in a zone.</summary>
        public static bool UpdateZoneInterlocking(string sZoneID, string sDeviceID, string sMode)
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

        /// <summary>Adds the burglar alarm that goes with a fire alarm (same ID): trigger event, input, outputs, out time, on or off, schedule, all-day days, manual sync; its stop-alarm confirmation on, as the panel's unticked box saves it.</summary>
        public static bool InsertNewBurglarAlarm(string sFireAlarmID, string sBurglarAlarmID, string sEventType, string sInAddress, string sOutType, string sOutAddress, string sOutTime, string sIsEnabled, string sTimeZone, string sIsAllDay, string sIsManualSyncEnabled)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO zoneburglaralarm (BurglarAlarmID, " + ZBurglarAlarm.column_EventType + ", " + ZBurglarAlarm.column_InAddress + ", " + ZBurglarAlarm.column_OutType + ", " +
                                              ZBurglarAlarm.column_OutAddress + ", " + ZBurglarAlarm.column_OutTime + ", " + ZBurglarAlarm.column_IsEnabled + ", " + ZBurglarAlarm.column_TimeZone + ", " +
                                              ZBurglarAlarm.column_IsAllDay + ", " + ZBurglarAlarm.column_IsManualSyncEnabled + ", " + ZBurglarAlarm.column_IsActionConfirmationEnabled + ")" +
                                              " VALUES (@id, @eventtype, @inaddress, @outtype, @outaddress, @outtime, @enabled, @timezone, @allday, @manualsync, @confirm)",
                Params("@id", clsCommon.ToInt(sFireAlarmID), "@eventtype", sEventType ?? string.Empty, "@inaddress", sInAddress ?? string.Empty, "@outtype", sOutType ?? string.Empty,
                       "@outaddress", sOutAddress ?? string.Empty, "@outtime", sOutTime ?? string.Empty, "@enabled", sIsEnabled ?? string.Empty, "@timezone", sTimeZone ?? string.Empty,
                       "@allday", sIsAllDay ?? string.Empty, "@manualsync", sIsManualSyncEnabled ?? string.Empty, "@confirm", ZBurglarAlarm.IS_ACTION_CONFIRMATION_ENABLED));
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
        /// <summary>All zones (ID, name, type).</summary>
        public static DataTable GetAllZone()
        {
            return clsCommon.SQLDataTable("SELECT * FROM zone ORDER BY ZoneName");
        }

        /// <summary>All zone types: Name (the value the zone windows keep), Display (the text to translate for the list) and ID.</summary>
        public static DataTable GetAllZoneTypeName()
        {
            return clsCommon.SQLDataTable("SELECT ZoneTypeName AS Name, ZoneTypeName AS Display, ZoneTypeID AS ID FROM zonetype ORDER BY ZoneTypeID");
        }

        /// <summary>All zone types with their names in the chosen language.</summary>
        public static DataTable GetAllZoneType_Multilangual()
        {
            return PopulateMultilangual_DataTable(GetAllZoneTypeName(), "Name");
        }

        /// <summary>The zones of a type (given as its ID or its name): the name first, as the new zone's name check reads it, then the ID.</summary>
        public static DataTable GetAllZoneNameByZoneType(string sZoneType)
        {
            return clsCommon.SQLDataTable("SELECT z.ZoneName, z.ZoneID FROM zone z INNER JOIN zonetype t ON t.ZoneTypeID = z.ZoneTypeID" +
                                          " WHERE t.ZoneTypeID = @type OR t.ZoneTypeName = @type ORDER BY z.ZoneName", Params("@type", (sZoneType ?? string.Empty).Trim()));
        }

        /// <summary>The ID of the zone of that name (of the given type, by name or ID, when given); 0 when there is none.</summary>
        public static int GetZoneIDByZoneName(string sName, string sZoneTypeName = null)
        {
            if (sZoneTypeName == null)
                return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT ZoneID FROM zone WHERE ZoneName = @name", Params("@name", (sName ?? string.Empty).Trim())));
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT z.ZoneID FROM zone z INNER JOIN zonetype t ON t.ZoneTypeID = z.ZoneTypeID WHERE z.ZoneName = @name AND (t.ZoneTypeID = @type OR t.ZoneTypeName = @type)",
                Params("@name", (sName ?? string.Empty).Trim(), "@type", sZoneTypeName)));
        }

        /// <summary>The ID of the zone type of that name (or ID, as the zone tree's nodes carry it); empty when there is none.</summary>
        public static string GetZoneTypeIDByZoneTypeName(string sZoneTypeName)
        {
            return clsCommon.SQLGetSingleRecord("SELECT ZoneTypeID FROM zonetype WHERE ZoneTypeID = @name OR ZoneTypeName = @name", Params("@name", (sZoneTypeName ?? string.Empty).Trim()));
        }

        /// <summary>The type ID of the zone; empty when there is no such zone.</summary>
        public static string GetZoneTypeIDByZoneID(string sZoneID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT ZoneTypeID FROM zone WHERE ZoneID = @id", Params("@id", clsCommon.ToInt(sZoneID)));
        }

        /// <summary>The type of the zone by its ID, as its callers compare it (Zone_Type_ID, "1".."6"); empty when there is no such zone.</summary>
        public static string GetZoneTypeByZoneID(string sZoneID)
        {
            return GetZoneTypeIDByZoneID(sZoneID);
        }

        /// <summary>Adds a zone of the type under the name as given (the tree's node carries it so) and gives its new ID; 0 when it can't be added.</summary>
        public static long InsertNewZone(string sName, string sZoneTypeID)
        {
            Dictionary<string, object> dictParams = Params("@name", sName ?? string.Empty, "@type", clsCommon.ToInt(sZoneTypeID));
            if (!clsCommon.SQLUpdateCommand("INSERT INTO zone (ZoneName, ZoneTypeID) VALUES (@name, @type)", dictParams))
                return 0;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(ZoneID) FROM zone WHERE ZoneName = @name AND ZoneTypeID = @type", dictParams));
        }

        /// <summary>Renames the zone.</summary>
        public static bool UpdateZoneName(string sZoneID, string sName)
        {
            return UpdateColumnByKey("zone", "ZoneID", clsCommon.ToInt(sZoneID), "ZoneName", (sName ?? string.Empty).Trim());
        }

        /// <summary>Removes the zone with its devices' settings and fire alarms in it and its first-card doors, users and time set.</summary>
        public static bool RemoveZone(string sZoneID)
        {
            Dictionary<string, object> dictParams = Params("@id", clsCommon.ToInt(sZoneID));
            RemoveZoneDeviceFireAlarms("ZoneID = @id", dictParams);
            clsCommon.SQLUpdateCommand("DELETE FROM zonedevice WHERE ZoneID = @id", dictParams);
            RemoveAllZoneFirstCardUnclockDoor(sZoneID);
            RemoveAllZoneFirstCardUnclockUser(sZoneID);
            RemoveZoneFirstCardUnlock(sZoneID);
            return clsCommon.SQLUpdateCommand("DELETE FROM zone WHERE ZoneID = @id", dictParams);
        }

        /// <summary>All devices of all zones with their settings and the device's name.</summary>
        public static DataTable GetAllZoneDevice()
        {
            return clsCommon.SQLDataTable("SELECT zd.*, d." + clsConst.Column_Name + " FROM zonedevice zd LEFT JOIN device d ON d.DeviceID = zd.DeviceID");
        }

        /// <summary>Adds the device to the zone.</summary>
        public static bool AddDeviceToZone(string sZoneID, string sDeviceID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO zonedevice (ZoneID, DeviceID) VALUES (@zone, @device)", ZoneDeviceParams(sDeviceID, sZoneID));
        }

        /// <summary>Takes the device out of the zone, with its fire alarm there.</summary>
        public static bool RemoveDeviceFromZone(string sZoneID, string sDeviceID)
        {
            Dictionary<string, object> dictParams = ZoneDeviceParams(sDeviceID, sZoneID);
            RemoveZoneDeviceFireAlarms("ZoneID = @zone AND DeviceID = @device", dictParams);
            return clsCommon.SQLUpdateCommand("DELETE FROM zonedevice WHERE ZoneID = @zone AND DeviceID = @device", dictParams);
        }

        /// <summary>Removes the fire alarms (with their burglar alarms) that the zone device rows under the condition hold.</summary>
        private static void RemoveZoneDeviceFireAlarms(string sWhere, Dictionary<string, object> dictParams)
        {
            using (DataTable dt = clsCommon.SQLDataTable("SELECT " + ZoneDevice.column_IsFireAlarMode + " FROM zonedevice WHERE " + sWhere, dictParams))
                foreach (DataRow dr in dt.Rows)
                    if (clsCommon.ToInt(dr[0]) > 0)
                        RemoveZoneFireAlarm(dr[0].ToString());
        }

        /// <summary>The devices of the zone (device rows).</summary>
        public static DataTable GetAllDeviceUnderZone(string sZoneID)
        {
            return clsCommon.SQLDataTable("SELECT d.* FROM device d INNER JOIN zonedevice z ON z.DeviceID = d.DeviceID WHERE z.ZoneID = @zone ORDER BY d.DeviceName",
                Params("@zone", clsCommon.ToInt(sZoneID)));
        }

        /// <summary>Whether the device is in any zone.</summary>
        public static bool IsDeviceUsedInZone(int iDeviceID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM zonedevice WHERE DeviceID = @device", Params("@device", iDeviceID))) > 0;
        }

        /// <summary>Whether the device serves any door.</summary>
        public static bool IsDeviceUsedInDoor(int iDeviceID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door WHERE DeviceID = @device", Params("@device", iDeviceID))) > 0;
        }
    }
}

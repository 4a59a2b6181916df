using System;
using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Adds a holiday under the given ID, from its start day to its end day of the year (an end
        /// before the start falls in the next year), with the doors' holiday time zone.
        /// </summary>
        public static bool InsertHoliday(string sName, string sHolidayID, int iYear, int iStartMonth, int iStartDay, int iEndMonth, int iEndDay, int iTimeZoneID)
        {
            DateTime dtStart, dtEnd;
            try
            {
                dtStart = new DateTime(iYear, iStartMonth, iStartDay);
                dtEnd = new DateTime(iYear, iEndMonth, iEndDay);
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
            if (dtEnd < dtStart)
                dtEnd = dtEnd.AddYears(1);
            return clsCommon.SQLUpdateCommand("INSERT INTO holiday (HolidayID, Name, StartDate, EndDate, TimeZoneID) VALUES (@id, @name, @start, @end, @timezone)",
                Params("@id", clsCommon.ToInt(sHolidayID), "@name", (sName ?? string.Empty).Trim(), "@start", dtStart, "@end", dtEnd, "@timezone", iTimeZoneID));
        }

        /// <summary>Adds a schedule of the ID and name (its day type goes into its settings, InsertNewScheduleSettings).</summary>
        public static bool InsertSchedule(string sScheduleID, string sName, string sDayType)
        {
            return clsSQL.Schedule_Create(sScheduleID, sName, string.Empty, 0);
        }

        /// <summary>Gives a new schedule its settings, starting with its day type (Day_Type).</summary>
        public static bool InsertNewScheduleSettings(string sScheduleID, string sDayType)
        {
            return clsSQL.Schedule_Settings_UpdateMultiRecord(sScheduleID, new[] { "Day_Type" }, new[] { sDayType ?? string.Empty });
        }

        /// <summary>The first door a terminal serves; empty when it serves none.</summary>
        public static string GetDoorIDByDeviceID_Stand(string sDeviceID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT MIN(DoorID) FROM door WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID));
        }

        /// <summary>The doors (DoorID first) of the controller of the serial number.</summary>
        public static DataTable GetAllControllerDoorIDBySerialNo(string sSerialNo)
        {
            return clsCommon.SQLDataTable("SELECT r.DoorID, r.DoorName FROM door r INNER JOIN device d ON d.DeviceID = r.DeviceID WHERE d.SerialNo = @serial ORDER BY r.DoorNo",
                Params("@serial", (sSerialNo ?? string.Empty).Trim()));
        }

        /// <summary>Whether the doors (first column) are on no more than one visual map.</summary>
        public static bool IsControllerAddedToSameVisualMap(DataTable dtDoor)
        {
            if (dtDoor == null || dtDoor.Rows.Count == 0)
                return true;
            Dictionary<string, object> dictParams = new Dictionary<string, object>();
            List<string> lstNames = new List<string>();
            foreach (DataRow dr in dtDoor.Rows)
            {
                string sName = "@door" + lstNames.Count;
                lstNames.Add(sName);
                dictParams.Add(sName, clsCommon.ToInt(dr[0]));
            }
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(DISTINCT VisualMapID) FROM visualmapdoor WHERE iddoor IN (" + string.Join(", ", lstNames) + ")", dictParams)) <= 1;
        }

        /// <summary>Marks a device as down (not connected), as while it restarts.</summary>
        public static bool UpdateDeviceStatus_DownDevice(string sDeviceID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET ConnectionStatus = '0' WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID));
        }

        /// <summary>The offsets from GMT of the time zones that the PC knows ("GMT-05:00", "GMT+00:00", "GMT+08:00", ...), lowest first, for choosing the company's (the form the company page lists and stores, clsTimeZoneHelper).</summary>
        public static List<string> GetAllTimeZoneSelection()
        {
            SortedSet<TimeSpan> setOffsets = new SortedSet<TimeSpan>();
            foreach (TimeZoneInfo zone in TimeZoneInfo.GetSystemTimeZones())
                setOffsets.Add(zone.BaseUtcOffset);
            List<string> lstZones = new List<string>();
            foreach (TimeSpan tsOffset in setOffsets)
                lstZones.Add("GMT" + (tsOffset < TimeSpan.Zero ? "-" : "+") + tsOffset.Duration().ToString(@"hh\:mm"));
            return lstZones;
        }
    }
}

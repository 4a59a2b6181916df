using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The doors with their devices (DoorID, DoorName, DoorGroupID, DeviceID, DeviceName), as the sync window's tree lists them.</summary>
        public static DataTable GetSynchronizeDoorLog()
        {
            return clsCommon.SQLDataTable("SELECT r.DoorID, r.DoorName, r.DoorGroupID, d.DeviceID, d.DeviceName FROM door r INNER JOIN device d ON d.DeviceID = r.DeviceID ORDER BY r.DoorGroupID, r.DoorName");
        }

        /// <summary>The sync grid's row of a device (DeviceName, SN, Communication, CommunicationDesc, IPAddress, Port, ComPort, Baudrate, ControllerFlag).</summary>
        public static DataTable GetSynchronizeDeviceGridView(string sDeviceID)
        {
            return clsCommon.SQLDataTable("SELECT DeviceName, SerialNo AS SN, CommMode AS Communication, CASE CommMode WHEN 0 THEN 'TCP/IP' WHEN 4 THEN 'USB' ELSE 'RS232/RS485' END AS CommunicationDesc,"
                + " IPAddress, CASE WHEN CommMode = 0 THEN CAST(Port AS CHAR) ELSE '' END AS Port, SerialPort AS ComPort, Baudrate, CASE WHEN ControllerFlag = '1' OR ControllerFlag = 'True' THEN 'True' ELSE 'False' END AS ControllerFlag"
                + " FROM device WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID));
        }

        /// <summary>The active users of the access groups that hold the door, in the shape the terminal upload reads.</summary>
        public static DataTable GetSynchronizeUserByDoorID(string sDoorID)
        {
            return clsCommon.SQLDataTable("SELECT DISTINCT u.UserID, u.UserID AS PIN2, u.Name AS DeviceName, u.Password, u.CardNo, IFNULL(u.Photo, '') AS Pass, u.Privilege AS Level, u.Enabled FROM users u"
                + " INNER JOIN accessgroup_user au ON au.UserID = u.UserID INNER JOIN accessgroup_door ad ON ad.AccessGroupID = au.AccessGroupID WHERE ad.DoorID = @iddoor AND u.IsTerminated = '0'",
                new Dictionary<string, object> { { "@iddoor", clsCommon.ToInt(sDoorID) } });
        }

        /// <summary>Marks the zones' fire and burglar alarms as sent to the controllers.</summary>
        public static void UpdateZoneFireAndBurglarAlarmSyncFlag()
        {
            clsCommon.SQLUpdateCommand("UPDATE zonefirealarm SET SyncFlag = '1'");
            clsCommon.SQLUpdateCommand("UPDATE zoneburglaralarm SET SyncFlag = '1'");
        }

        /// <summary>The terminal's Wiegand output format option: "Wiegand" and the bit count for a stored count, else the stored format.</summary>
        public static string Zkem_GetWiegandOutputFormat(string sFormat)
        {
            string s = (sFormat ?? string.Empty).Trim();
            return s.Length > 0 && s.All(char.IsDigit) ? "Wiegand" + s : s;
        }

        /// <summary>The terminal's Wiegand input format option: the custom format when the type has one, else as the output format.</summary>
        public static string Zkem_GetWiegandInputFormat(string sFormatType, string sFormat)
        {
            return string.IsNullOrWhiteSpace(sFormat) ? Zkem_GetWiegandOutputFormat(sFormatType) : sFormat.Trim();
        }

        /// <summary>A power on/off time ("HH:mm") as the terminal's device info takes it (hour * 256 + minute); 0xFFFF (none) when blank or not a time.</summary>
        public static int Zkem_SetPowerOnOffTime(string sTime)
        {
            DateTime dt;
            if (!DateTime.TryParse(sTime, out dt)) return 0xFFFF;
            return dt.Hour * 256 + dt.Minute;
        }

        private static DataTable VerifyDays(int iVerifyID)
        {
            return clsCommon.SQLDataTable("SELECT Weekday, VerifyMode, TimeSpan FROM verifyday WHERE VerifyID = @idverify ORDER BY Weekday",
                new Dictionary<string, object> { { "@idverify", iVerifyID } });
        }

        private static string[] VerifyDayColumn(int iVerifyID, string sColumn, string sDefault)
        {
            string[] arr = Enumerable.Repeat(sDefault, 7).ToArray();
            using (DataTable dt = VerifyDays(iVerifyID))
                foreach (DataRow dr in dt.Rows)
                {
                    int day = clsCommon.ToInt(dr["Weekday"].ToString());
                    if (day >= 0 && day < 7 && dr[sColumn].ToString() != string.Empty) arr[day] = dr[sColumn].ToString();
                }
            return arr;
        }

        /// <summary>The time span of each week day (0-6) of the verify type; the whole day where none is stored.</summary>
        public static string[] Access_GetTimeZoneVerifyType(int iVerifyID)
        {
            return VerifyDayColumn(iVerifyID, "TimeSpan", Access_GetTimeZoneVerifyType_Default());
        }

        /// <summary>The verify mode of each week day (0-6) of the verify type; the default mode where none is stored.</summary>
        public static string[] Access_GetAllWeekVerifyType(int iVerifyID)
        {
            return VerifyDayColumn(iVerifyID, "VerifyMode", Access_GetAllWeekVerifyType_Default());
        }

        /// <summary>The whole day (00:00 to 23:59).</summary>
        public static string Access_GetTimeZoneVerifyType_Default()
        {
            return "00002359";
        }

        /// <summary>Verify mode 0: any verification the terminal accepts.</summary>
        public static string Access_GetAllWeekVerifyType_Default()
        {
            return "0";
        }
    }
}

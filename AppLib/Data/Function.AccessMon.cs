using System;
using System.Collections.Generic;
using System.Data;
using AppLib.Data.api;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The ADMS time segments of time sets: one a time set row, in their order, named as the
        /// set, with the start and end of its first time zone (the first HHmmHHmm of the zone's
        /// time spans) and the holiday time of the time zone rows' holiday zone.
        /// </summary>
        public static List<AdmsAccTimeSeg> ADMS_GetTimeZoneFromDataTable(DataTable dtTimeSet, DataTable dtTimeZone)
        {
            List<AdmsAccTimeSeg> list = new List<AdmsAccTimeSeg>();
            if (dtTimeSet == null)
                return list;
            foreach (DataRow set in dtTimeSet.Rows)
            {
                string spans = ZoneSpans(dtTimeZone, dtTimeSet.Columns.Contains("Zone1") ? set["Zone1"] : null);
                string holiday = ZoneSpans(dtTimeZone, null, true);
                list.Add(new AdmsAccTimeSeg
                {
                    name = dtTimeSet.Columns.Contains("Name") ? set["Name"].ToString() : string.Empty,
                    id = dtTimeSet.Columns.Contains("AdmsID") ? set["AdmsID"].ToString() : string.Empty,
                    starttime = SpanTime(spans, 0),
                    endtime = SpanTime(spans, 4),
                    holidayType1Start1 = SpanTime(holiday, 0),
                    holidayType1End1 = SpanTime(holiday, 4),
                    holidayType2Start1 = SpanTime(holiday, 0),
                    holidayType2End1 = SpanTime(holiday, 4),
                    holidayType3Start1 = SpanTime(holiday, 0),
                    holidayType3End1 = SpanTime(holiday, 4),
                    createdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                });
            }
            return list;
        }

        private static string ZoneSpans(DataTable dtTimeZone, object zoneID, bool holiday = false)
        {
            if (dtTimeZone == null || !dtTimeZone.Columns.Contains("TimeSpans"))
                return string.Empty;
            foreach (DataRow zone in dtTimeZone.Rows)
            {
                bool match = holiday
                    ? dtTimeZone.Columns.Contains("IsHoliday") && clsCommon.ToInt(zone["IsHoliday"]) == 1
                    : zoneID == null || !dtTimeZone.Columns.Contains("TimeZoneID") || zone["TimeZoneID"].ToString() == zoneID.ToString();
                if (match)
                    return zone["TimeSpans"].ToString();
            }
            return string.Empty;
        }

        private static string SpanTime(string spans, int start)
        {
            string digits = (spans ?? string.Empty).Replace(":", string.Empty);
            return digits.Length >= start + 4 ? digits.Substring(start, 2) + ":" + digits.Substring(start + 2, 2) : "00:00";
        }

        /// <summary>The terminals (not the door controllers) with their kind, for the door's device tree.</summary>
        public static DataTable GetAllStandAloneDevice()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID, DeviceName, IsFace, IsIDLink FROM device WHERE NOT (Model LIKE '%Ingressus%' OR Firmware LIKE '%Ingressus%') ORDER BY DeviceName");
        }

        /// <summary>
        /// Every device as a row of the device group grid (iddevice, devicename, iddevicegroup,
        /// ipaddress, ipport, serialno, modelno, version, last update; the counts and dates a
        /// terminal reports are empty until it is read).
        /// </summary>
        public static DataTable GetGridViewDeviceInfo_New()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID AS iddevice, DeviceName AS devicename, DeviceGroupID AS iddevicegroup, IPAddress AS ipaddress, Port AS ipport, " +
                "SerialNo AS serialno, SerialNo AS machinesn, Model AS modelno, Firmware AS version, Firmware AS IVersion, LastDownloadTime AS lastupdatedatetime, " +
                "'0' AS offsetTime, '0' AS offsetDay, '' AS imgActivate, '' AS imgActive, '0' AS UserNum, '0' AS FingerPrintNum, '' AS UserDate, '' AS FpDate, " +
                "'' AS FaceDate, '' AS OneTDate, '' AS SSRung, '0' AS cardsize, '0' AS oneidsize, '0' AS passwordsize, '0' AS totalpinsize FROM device ORDER BY DeviceName");
        }
    }
}

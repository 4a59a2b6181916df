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

        /// <summary>
        /// The terminals (not the door controllers) with their kind, for the door's device tree;
        /// IsIDLink is the door the terminal serves, empty when it serves none (the tree offers only those).
        /// </summary>
        public static DataTable GetAllStandAloneDevice()
        {
            return clsCommon.SQLDataTable("SELECT d.DeviceID, d.DeviceName, d.IsFace, COALESCE((SELECT CAST(MIN(r.DoorID) AS CHAR) FROM door r WHERE r.DeviceID = d.DeviceID), '') AS IsIDLink " +
                "FROM device d WHERE NOT (d.Model LIKE '%Ingressus%' OR d.Firmware LIKE '%Ingressus%') ORDER BY d.DeviceName");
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
                "'' AS FaceDate, '' AS OneTDate, '' AS SSRung, '0' AS cardsize, '0' AS oneidsize, '0' AS passwordsize, '0' AS totalpinsize, '0' AS facesize, " +
                "'' AS imgActivationVisible FROM device ORDER BY DeviceName");
        }

        #region Devices added through the ADMS server

        /// <summary>
        /// Adds a device as AppLib.core.Client.Client_AddDevice does and puts it in a device group;
        /// clsConst.NoCommError when it could not be stored.
        /// </summary>
        public static string Client_AddDevice_WithDeviceGroup(object ipAddress, object url, object port, object serialPort, object baudrate, object deviceName,
            object commMode, object commKey, object machineNo, int iDeviceGroupID, ref int idDevice)
        {
            string result = AppLib.core.Client.Client_AddDevice(ipAddress, url, port, serialPort, baudrate, deviceName, commMode, commKey, machineNo, ref idDevice);
            if (result != clsConst.NoCommError)
                clsCommon.SQLUpdateCommand("UPDATE device SET DeviceGroupID = @group WHERE DeviceID = @id",
                    new System.Collections.Generic.Dictionary<string, object> { { "@group", iDeviceGroupID }, { "@id", idDevice } });
            return result;
        }

        private static long InsertAdmsDevice(string sSerialNo, string sDeviceName, object objGroup, string sRemark)
        {
            var p = new System.Collections.Generic.Dictionary<string, object>
            {
                { "@serial", sSerialNo ?? string.Empty }, { "@name", sDeviceName ?? string.Empty }, { "@group", clsCommon.ToInt(objGroup) }, { "@remark", sRemark }
            };
            if (!clsCommon.SQLUpdateCommand("INSERT INTO device (SerialNo, DeviceName, DeviceGroupID, Remark) VALUES (@serial, @name, @group, @remark)", p))
                return 0;
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(DeviceID) FROM device WHERE SerialNo = @serial", p));
        }

        /// <summary>Adds a device that the ADMS server manages (serial number, name, device group); its new ID, 0 when it was not added.</summary>
        public static long InsertAwdmsDeviceIntoIngress(string sSerialNo, string sDeviceName, string sDeviceGroup)
        {
            return InsertAdmsDevice(sSerialNo, sDeviceName, sDeviceGroup, "ADMS");
        }

        /// <summary>
        /// Adds an access device of the ADMS server (serial number, name, type, its ADMS ID) in a
        /// device group, with a door for each of the server's doors of the device.
        /// </summary>
        public static bool InsertAwdmsDeviceIntoIngress(string sSerialNo, string sDeviceName, string sType, string sAdmsID, List<AdmsAccDoor> doors, string sDeviceGroup)
        {
            long lDeviceID = InsertAdmsDevice(sSerialNo, sDeviceName, sDeviceGroup, "ADMS " + sType);
            if (lDeviceID == 0)
                return false;
            int iDoorNo = 0;
            foreach (AdmsAccDoor door in doors ?? new List<AdmsAccDoor>())
            {
                if (door.deviceId != sAdmsID)
                    continue;
                iDoorNo++;
                clsCommon.SQLUpdateCommand("INSERT INTO door (DoorName, DoorNo, DeviceID, AdmsID) VALUES (@name, @no, @device, @adms)",
                    new System.Collections.Generic.Dictionary<string, object> { { "@name", sDeviceName + "-" + iDoorNo }, { "@no", iDoorNo }, { "@device", lDeviceID }, { "@adms", door.id ?? string.Empty } });
            }
            return true;
        }

        /// <summary>Renames a device that the ADMS server manages and moves it to a device group.</summary>
        public static bool UpdateAwdmsDeviceIngress(string sDeviceID, string sDeviceName, string sDeviceGroup)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET DeviceName = @name, DeviceGroupID = @group WHERE DeviceID = @id",
                new System.Collections.Generic.Dictionary<string, object> { { "@name", sDeviceName ?? string.Empty }, { "@group", clsCommon.ToInt(sDeviceGroup) }, { "@id", clsCommon.ToInt(sDeviceID) } });
        }

        /// <summary>Stores what the ADMS server reports of an access device (its serial number).</summary>
        public static bool UpdateAwdmsDeviceIntoIngress(string sDeviceID, AdmsAccDeviceInfo info, string sRemark)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET SerialNo = @serial, Remark = @remark WHERE DeviceID = @id",
                new System.Collections.Generic.Dictionary<string, object> { { "@serial", info?.sn ?? string.Empty }, { "@remark", sRemark ?? string.Empty }, { "@id", clsCommon.ToInt(sDeviceID) } });
        }

        /// <summary>Adds an attendance device of the ADMS server (serial number, name, company); its new ID, 0 when it was not added.</summary>
        public static long InsertAwdmsAttDeviceIntoIngress(string sSerialNo, string sDeviceName, string sCompany)
        {
            return InsertAdmsDevice(sSerialNo, sDeviceName, 0, "ADMS ATT " + sCompany);
        }

        /// <summary>Stores what the ADMS server reports of an attendance device (serial number, name, model).</summary>
        public static bool UpdateAwdmsAttDeviceIntoIngress(string sDeviceID, AdmsAttDeviceInfo info, string sRemark)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET SerialNo = @serial, DeviceName = @name, Model = @model, Remark = @remark WHERE DeviceID = @id",
                new System.Collections.Generic.Dictionary<string, object>
                {
                    { "@serial", info?.devSn ?? string.Empty }, { "@name", info?.devName ?? string.Empty }, { "@model", info?.devModel ?? string.Empty },
                    { "@remark", sRemark ?? string.Empty }, { "@id", clsCommon.ToInt(sDeviceID) }
                });
        }

        /// <summary>Removes the row made for an ADMS attendance device (with its doors).</summary>
        public static bool DeleteAwdmsAttDevice(string sDeviceID)
        {
            var p = new System.Collections.Generic.Dictionary<string, object> { { "@id", clsCommon.ToInt(sDeviceID) } };
            return clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DeviceID = @id", p) && clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @id", p);
        }

        #endregion

        /// <summary>A standalone terminal's states between two times (clsFuncs.GetStandAloneStatusByDevice).</summary>
        public static DataTable GetStandAloneStatusByDevice(string sDeviceID, string sFrom, string sTo)
        {
            return clsFuncs.GetStandAloneStatusByDevice(sDeviceID, sFrom, sTo);
        }

        // The picture columns, ImageId as text (pnlMultimediaManagement reads it as a string) and the stored picture (base64) also as the Thumbnail it shows;
        // the slot's key (SQT, ImageId) comes as expressions, so that DataTable.Load keys no column and keeps every slot.
        internal const string MultimediaColumns = "CAST(ImageId AS CHAR) AS ImageId, CAST(SQT AS SIGNED) AS SQT, FileId, ImageName, Content, Content AS Thumbnail";

        /// <summary>Every multimedia theme picture of the terminals' screens.</summary>
        public static DataTable GetAllMultimediaTheme()
        {
            return clsCommon.SQLDataTable("SELECT " + MultimediaColumns + " FROM pic_multimedia_theme p ORDER BY SQT, p.ImageId");
        }

        /// <summary>Every multimedia advertisement picture of the terminals' screens.</summary>
        public static DataTable GetAllMultimediaAdvertisement()
        {
            return clsCommon.SQLDataTable("SELECT " + MultimediaColumns + " FROM pic_multimedia_advertisement p ORDER BY SQT, p.ImageId");
        }

        #region Devices imported from the ADMS/WDMS servers (rows of the import list)

        private static string RowText(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) ? row[column].ToString() : string.Empty;
        }

        /// <summary>
        /// Adds (or, when replacing, renames) an access device of the import list (serialNo,
        /// deviceName, devId) with a door for each of the server's doors of the device; false
        /// when it is there already and is not to be replaced.
        /// </summary>
        public static bool InsertAwdmsDeviceIntoIngress(DataRow row, DataTable dtSecret, bool isReplace, DataTable dtDoor, List<AdmsAccDoor> doors, string sSchedule)
        {
            string sDeviceID = clsCommon.SQLGetSingleRecord("SELECT MIN(DeviceID) FROM device WHERE SerialNo = @serial",
                new Dictionary<string, object> { { "@serial", RowText(row, "serialNo") } });
            if (clsCommon.ToInt(sDeviceID) > 0)
                return isReplace && UpdateAwdmsDeviceIngress(sDeviceID, RowText(row, "deviceName"), "0");
            return InsertAwdmsDeviceIntoIngress(RowText(row, "serialNo"), RowText(row, "deviceName"), RowText(row, "deviceType"), RowText(row, "devId"), doors, "0");
        }

        /// <summary>Adds (or, when replacing, renames) an attendance device of the import list; its new ID in code.</summary>
        public static bool InsertAwdmsAttDeviceIntoIngress(DataRow row, DataTable dtSecret, bool isReplace, string sSchedule, ref long code)
        {
            string sDeviceID = clsCommon.SQLGetSingleRecord("SELECT MIN(DeviceID) FROM device WHERE SerialNo = @serial",
                new Dictionary<string, object> { { "@serial", RowText(row, "serialNo") } });
            if (clsCommon.ToInt(sDeviceID) > 0)
            {
                code = clsCommon.ToLong(sDeviceID);
                return isReplace && UpdateAwdmsDeviceIngress(sDeviceID, RowText(row, "deviceName"), "0");
            }
            code = InsertAwdmsAttDeviceIntoIngress(RowText(row, "serialNo"), RowText(row, "deviceName"), string.Empty);
            return code != 0;
        }

        /// <summary>Adds (or, when replacing, renames) a device of the WDMS server's import list.</summary>
        public static System.Threading.Tasks.Task<bool> InsertWDMSDeviceIntoIngressAsync(DataRow row, DataTable dtSecret, bool isReplace)
        {
            long code = 0;
            return System.Threading.Tasks.Task.FromResult(InsertAwdmsAttDeviceIntoIngress(row, dtSecret, isReplace, string.Empty, ref code));
        }

        #endregion

        /// <summary>The devices to send to the cloud: ID, name, group, serial number, model, firmware and state.</summary>
        public static DataTable GetDevice_ExportCloud()
        {
            return clsCommon.SQLDataTable("SELECT d.DeviceID, d.DeviceName, COALESCE(g.Name, '') AS DeviceGroup, d.SerialNo AS SerialNumber, d.Model AS DeviceModel, " +
                "d.Firmware, d.ConnectionStatus AS Status FROM device d LEFT JOIN devicegroup g ON g.ID = d.DeviceGroupID ORDER BY d.DeviceName");
        }
    }
}

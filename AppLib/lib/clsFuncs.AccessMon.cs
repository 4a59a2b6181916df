using System;
using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The time zone table of a door controller from time zone (or time set) rows: one line a
        /// row, "TimezoneId=" its ID, then each other column as Name=Value, tab-separated (the
        /// controller's table row format).
        /// </summary>
        public static string Controller_GetTimeZoneFromDataTable(DataTable dt)
        {
            List<string> lines = new List<string>();
            if (dt == null)
                return string.Empty;
            string idColumn = dt.Columns.Contains("TimeZoneID") ? "TimeZoneID" : dt.Columns.Contains("TimeSetID") ? "TimeSetID" : dt.Columns.Count > 0 ? dt.Columns[0].ColumnName : null;
            foreach (DataRow row in dt.Rows)
            {
                List<string> fields = new List<string> { "TimezoneId=" + row[idColumn] };
                foreach (DataColumn col in dt.Columns)
                {
                    if (col.ColumnName != idColumn)
                        fields.Add(col.ColumnName + "=" + row[col]);
                }
                lines.Add(string.Join("\t", fields));
            }
            return string.Join("\r\n", lines);
        }

        /// <summary>A verify type (a row with its VerifyID and Name) as the transfer screens use it.</summary>
        public static AppLib.model.PerDayVerType ConvertVerType(DataRow row)
        {
            return new AppLib.model.PerDayVerType
            {
                VerifyID = clsCommon.ToInt(row["VerifyID"]),
                VerTypeName = row.Table.Columns.Contains("Name") ? row["Name"].ToString() : string.Empty
            };
        }

        /// <summary>
        /// The week of a verify type, Sunday first: each day's time span (the whole day,
        /// "0000-2359", when it has none) and its verify mode.
        /// </summary>
        public static void Access_GetAllTZVerType(AppLib.model.PerDayVerType verType, ref string[] timeSpans, ref string[] verifyModes)
        {
            timeSpans = new string[7];
            verifyModes = new string[7];
            for (int i = 0; i < 7; i++)
            {
                timeSpans[i] = "0000-2359";
                verifyModes[i] = "0000-2359";
            }
            using (DataTable dt = clsSQL.Access_GetVerify_TimeZone(verType.VerifyID.ToString()))
            {
                foreach (DataRow row in dt.Rows)
                {
                    int day = clsCommon.ToInt(row["Weekday"]) - 1;
                    if (day < 0 || day > 6)
                        continue;
                    if (row["TimeSpan"].ToString() != string.Empty)
                        timeSpans[day] = row["TimeSpan"].ToString();
                    if (row["VerifyMode"].ToString() != string.Empty)
                        verifyModes[day] = row["VerifyMode"].ToString();
                }
            }
        }

        /// <summary>A device from its row of the device table.</summary>
        public static AppLib.model.DeviceInfo GetDeviceInfo(DataRow row)
        {
            return GetDeviceInfo(new[] { row });
        }

        #region Doors

        /// <summary>The stored name of a node of the door tree, from the table its node type (Tag[3]) renames: door group, reader, door time zone, else door.</summary>
        public static string GetTreeNodeOriginalName(string sID, string sNodeType)
        {
            string sql = sNodeType == clsConst.Rtree_DoorGroup ? "SELECT Name FROM doorgroup WHERE DoorGroupID = @id"
                : sNodeType == clsConst.Rtree_SlaveUnit ? "SELECT ReaderName FROM doorslavereader WHERE ReaderID = @id"
                : sNodeType == clsConst.Rtree_DoorTimezone || sNodeType == clsConst.Rtree_DoorTimezone_2 ? "SELECT Name FROM permenantdooropentimezone WHERE PermenantDoorOpenTimezone_ID = @id"
                : "SELECT DoorName FROM door WHERE DoorID = @id";
            return clsCommon.SQLGetSingleRecord(sql, Params("@id", clsCommon.ToInt(sID))) ?? string.Empty;
        }

        /// <summary>True when a door of the device is in an alarm state.</summary>
        public static bool IsDeviceOnAlarm(int iDeviceID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM doorstate s INNER JOIN door d ON d.DoorID = s.DoorID WHERE d.DeviceID = @id AND s.Status LIKE '%Alarm%'",
                Params("@id", iDeviceID))) > 0;
        }

        /// <summary>Fills a row of the monitor grid (Time, ID, Name, InOut, Event, UserID, User, CardNo, DoorID, RawDateTime, CCTV, EventType, CAMID) from an event.</summary>
        public static DataRow GetMonitoringDataRow(DataRow row, AppLib.model.EventLog log)
        {
            row["Time"] = clsCommon.ToDateTimeFormatByCalendarType(log.eventtime, AppLib.IngressLib.SystemSettings.DateTimeFormat);
            row["ID"] = log.DoorId;
            row["Name"] = string.IsNullOrEmpty(log.DoorName) ? log.doorname : log.DoorName;
            row["InOut"] = log.inoutstate;
            row["Event"] = log.description;
            row["UserID"] = log.userid;
            row["User"] = log.username;
            row["CardNo"] = string.IsNullOrEmpty(log.CardNumber) ? log.cardnum : log.CardNumber;
            row["DoorID"] = log.DoorId;
            row["RawDateTime"] = log.eventtime;
            row["CCTV"] = string.IsNullOrEmpty(log.CameraID) ? "False" : "True";
            row["EventType"] = log.eventType;
            row["CAMID"] = log.CameraID;
            return row;
        }

        /// <summary>
        /// The doors (and, when asked, the door groups as rows of DoorModel "DoorGroup") as the
        /// door grid reads them: id, name, device, FKIdDoorGroup, DoorModel, DoorStatusDelayID,
        /// strLockOpenDuration (also LockOpenDurationID), verifymode, sensorType, controllerDoorNo.
        /// </summary>
        public static DataTable GetGridViewDoor(bool isWithGroups)
        {
            string sql = "SELECT DoorID AS id, DoorName AS name, DoorID AS device, DoorGroupID AS FKIdDoorGroup, 'Door' AS DoorModel, DoorStatusDelay AS DoorStatusDelayID, " +
                "LockOpenDuration AS strLockOpenDuration, VerifyMode AS verifymode, DoorSensor AS sensorType, DoorNo AS controllerDoorNo, LockOpenDuration AS LockOpenDurationID FROM door";
            if (isWithGroups)
                sql += " UNION ALL SELECT DoorGroupID, Name, 0, ParentID, 'DoorGroup', '', '', '', '', 0, '' FROM doorgroup";
            return clsCommon.SQLDataTable(sql + " ORDER BY name");
        }

        /// <summary>The devices of a zone as the zone panel's grid reads them (DeviceId, Device), by name; the node type only picks the grid's columns.</summary>
        public static DataTable GetGridViewZone(string sID, string sNodeType)
        {
            return clsCommon.SQLDataTable("SELECT zd.DeviceID AS DeviceId, d.DeviceName AS Device FROM zonedevice zd LEFT JOIN device d ON d.DeviceID = zd.DeviceID WHERE zd.ZoneID = @zone ORDER BY d.DeviceName",
                Params("@zone", clsCommon.ToInt(sID)));
        }

        #endregion

        #region Ingressus controllers

        // The zones' controllers: the all-in-one controllers, by the model the device tree tests
        // (controller_module, DeviceManagement.LoadTree) when it builds the zone branch.
        private const string ALL_IN_ONE_CONTROLLER = "B-CU02 (All-in-one Controller)";
        private const string INGRESSUS_DEVICE = " FROM device WHERE Model = @model ORDER BY DeviceName";

        /// <summary>The all-in-one controllers for the device tree of a zone (DeviceID, DeviceName, ProductName: the name the zone's new node shows and the zone tree reads back, HardwareVersion).</summary>
        public static DataTable GetAllTreeViewDeviceInfo_Ingressus()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID, DeviceName, DeviceName AS ProductName, Firmware AS HardwareVersion" + INGRESSUS_DEVICE, Params("@model", ALL_IN_ONE_CONTROLLER));
        }

        /// <summary>The all-in-one controllers (_ID_, _Name_, _DeviceID_).</summary>
        public static DataTable GetAllIngressus()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID AS _ID_, DeviceName AS _Name_, DeviceID AS _DeviceID_" + INGRESSUS_DEVICE, Params("@model", ALL_IN_ONE_CONTROLLER));
        }

        #endregion

        /// <summary>Records in the client system log that a screen was opened (its type's name).</summary>
        public static void GetLogStatus(object screen)
        {
            WriteClientSystemLog("Open", screen?.GetType().Name ?? string.Empty, "Screen", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>True when the system setting says a terminal's offline events are cleared once they are read (RemoveTerminalOffline, as the settings page saves it).</summary>
        public static bool IsClearTerminalOffline()
        {
            return clsCommon.ToInt(GetSystemSettingsValue("RemoveTerminalOffline")) == 1;
        }

        /// <summary>Places a window in the middle of the primary screen, a little above the centre.</summary>
        public static void LoadWindowScreenPosition(System.Windows.Window window)
        {
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            window.Left = (System.Windows.SystemParameters.WorkArea.Width - window.Width) / 2;
            window.Top = (System.Windows.SystemParameters.WorkArea.Height - window.Height) / 3;
        }

        /// <summary>The names of the verify types of the doors that the time set's access groups open.</summary>
        public static List<string> Access_GetVerifyType(int iTimeSetID)
        {
            List<string> list = new List<string>();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT DISTINCT v.Name FROM accessgroup g INNER JOIN accessgroup_door ad ON ad.AccessGroupID = g.AccessGroupID " +
                "INNER JOIN door d ON d.DoorID = ad.DoorID INNER JOIN verify v ON v.VerifyID = d.VerifyID WHERE g.TimeSetID = @id ORDER BY v.Name", Params("@id", iTimeSetID)))
            {
                foreach (DataRow row in dt.Rows)
                    list.Add(row[0].ToString());
            }
            return list;
        }

        #region Adding devices

        /// <summary>Stores a USB key lock's maker and serial number as the device's model and serial number, with its name.</summary>
        public static bool StoreDeviceInfoToDB_keylock(int iDeviceID, string sDeviceName, AppLib.model.Keylock keylock)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET DeviceName = @name, SerialNo = @serial, Model = @model, KeyLock = @serial WHERE DeviceID = @id",
                Params("@name", sDeviceName ?? string.Empty, "@serial", keylock?.SerialNo ?? string.Empty, "@model", keylock?.Manufacturer ?? string.Empty, "@id", iDeviceID));
        }

        /// <summary>Stores a stand-alone (USB) terminal's name, serial number and model.</summary>
        public static bool StoreDeviceInfoToDB_Stand_USB(int iDeviceID, string sDeviceName, string sSerialNo, string sMachineSN, string sModel)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET DeviceName = @name, SerialNo = @serial, Model = @model WHERE DeviceID = @id",
                Params("@name", sDeviceName ?? string.Empty, "@serial", string.IsNullOrEmpty(sSerialNo) ? sMachineSN ?? string.Empty : sSerialNo, "@model", sModel ?? string.Empty, "@id", iDeviceID));
        }

        /// <summary>What a terminal (or an Ingressus controller) reports when it is reached over TCP/IP; no row when it can't be reached.</summary>
        public static DataTable ConnectDeviceToCheck(string sIPAddress, int iPort, string sSerialPort, string sBaudrate, string sCommKey, int iMachineNo, bool isPortForwarding, bool isIngressus)
        {
            return isIngressus ? GetIngressusInfo(sIPAddress, iPort, sSerialPort, sBaudrate, 0, sCommKey, iMachineNo)
                : GetDeviceInfoFromTerminal(sIPAddress, iPort, sSerialPort, sBaudrate, 0, sCommKey, iMachineNo, isPortForwarding, false, false);
        }

        /// <summary>Stores a door's settings that the ADMS server reports (verify mode, passwords, lock and sensor times, sensor type, alarm).</summary>
        public static bool UpdateDoorAC(long lDoorID, string sVerifyMode, string sForcePassword, string sSuperPassword, string sLockDelay, string sSensorDelay,
            string sSensorType, string sDisableAlarm, string sRemark)
        {
            return clsCommon.SQLUpdateCommand("UPDATE door SET VerifyMode = CASE WHEN @verify = '' THEN VerifyMode ELSE @verify END, DuressPassword = @force, EmergencyPassword = @super, " +
                "LockOpenDuration = @lock, DoorStatusDelay = @sensordelay, DoorSensor = @sensor, DisableAlarm = @alarm WHERE DoorID = @id",
                Params("@verify", sVerifyMode ?? string.Empty, "@force", sForcePassword ?? string.Empty, "@super", sSuperPassword ?? string.Empty, "@lock", sLockDelay ?? string.Empty,
                       "@sensordelay", sSensorDelay ?? string.Empty, "@sensor", sSensorType ?? string.Empty, "@alarm", sDisableAlarm ?? string.Empty, "@id", lDoorID));
        }

        /// <summary>Frees the activation of a device that is removed (its activation key and licence data).</summary>
        public static bool InsertDeviceActivation_RemoveDevice(int iDeviceID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET ActivationKey = '', LicenseKey = '' WHERE DeviceID = @id", Params("@id", iDeviceID));
        }

        /// <summary>The baud rate new devices are added with (system setting; 115200 when none is set).</summary>
        public static string GetBaudrateSelectValue()
        {
            string sValue = GetSystemSettingsValue("DeviceBaudrate");
            return string.IsNullOrEmpty(sValue) ? "115200" : sValue;
        }

        /// <summary>The communication mode new devices are added with (system setting; 0, TCP/IP, when none is set).</summary>
        public static int GetActiveCommunicationModeCode()
        {
            return clsCommon.ToInt(GetSystemSettingsValue("DeviceCommMode"));
        }

        /// <summary>The communication key new devices are added with (system setting; "0" when none is set).</summary>
        public static string GetActiveCommunicationModeKey()
        {
            string sValue = GetSystemSettingsValue("DeviceCommKey");
            return string.IsNullOrEmpty(sValue) ? "0" : sValue;
        }

        /// <summary>True when new devices are reached through port forwarding (system setting).</summary>
        public static bool IsPortForwarding()
        {
            return clsCommon.ToInt(GetSystemSettingsValue("DevicePortForwarding")) == 1;
        }

        #endregion

        #region Door and device logs and details

        private const string DEVICE_IS_INGRESSUS = "(d.Model LIKE '%Ingressus%' OR d.Firmware LIKE '%Ingressus%' OR d.DeviceName LIKE '%Ingressus%')";

        /// <summary>True when the device is an Ingressus controller.</summary>
        public static bool IsIngressus(string sDeviceID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM device d WHERE d.DeviceID = @id AND " + DEVICE_IS_INGRESSUS,
                Params("@id", clsCommon.ToInt(sDeviceID)))) > 0;
        }

        /// <summary>True when the door belongs to the ADMS server (it has an ADMS ID).</summary>
        public static bool IsAdmsDoor(string sDoorID)
        {
            return !string.IsNullOrEmpty(clsCommon.SQLGetSingleRecord("SELECT AdmsID FROM door WHERE DoorID = @id", Params("@id", clsCommon.ToInt(sDoorID))));
        }

        /// <summary>A door's name, number, device and remark (DoorName or name, DoorNo, DeviceID, Remark or description).</summary>
        public static DataTable GetDoorDetails(string sDoorID)
        {
            return clsCommon.SQLDataTable("SELECT DoorID, DoorName, DoorName AS name, DoorNo, DeviceID, DoorGroupID, Description AS Remark, Description AS description FROM door WHERE DoorID = @id", Params("@id", clsCommon.ToInt(sDoorID)));
        }

        /// <summary>
        /// A door's settings: its row of the door table (as pnlDoor's save reads and writes them by
        /// clsConst.Client_Door), each also under the names pnlDoor's controller, ADMS and
        /// standalone tabs read it; the sensor as each tab's loader reads it (a controller door's
        /// stored 1/2 as "0"/"1", a standalone door's 2/3 as "01"/"02", the ADMS tab's 1/2 as NO/NC);
        /// close-and-reverse, which the save stores as clsConst.NumMax when ticked, as "1"; the verify
        /// mode as SetVerifyMode's code of the item the save stored it from (the ADMS tab's index as
        /// doorInOutMode, the controller tab's GetVerifyMode text as VerifyModeCode; a code passes).
        /// </summary>
        public static DataTable GetDoorSettings(string sDoorID)
        {
            return clsCommon.SQLDataTable("SELECT d.*, d.DoorPsgHolidayTZ AS DoorPassageHolidayGrp, d.DuressPassword AS DoorDuressPwd, d.EmergencyPassword AS DoorEmergencyPwd," +
                " d.EmergencyPassword AS openDoorPassword, d.LockOpenDuration AS RelayLockOpenDuration, d.LockOpenDuration AS openDelay," +
                " CASE d.DoorSensor WHEN '1' THEN '0' WHEN '3' THEN '02' WHEN '2' THEN CASE WHEN EXISTS (SELECT 1 FROM device v WHERE v.DeviceID = d.DeviceID AND v.ControllerFlag = '1') THEN '1' ELSE '01' END ELSE '' END AS DoorSensorType," +
                " CASE d.DoorSensor WHEN '1' THEN 'NO' WHEN '2' THEN 'NC' ELSE '' END AS sensorSignal, d.IIDEntryDevice AS DoorSensorDevice, d.IIDEntryDevice AS IsVirtualDoor, d.IIDFullAccess AS NormalDevice," +
                " CASE WHEN d.CloseAndReverseAlarm IN ('', '0') THEN '0' ELSE '1' END AS DoorIfReverseLock, d.EmergencyDoor AS DoorIfTempEgress, d.EmergencyDoor AS isEmergency," +
                " CASE d.VerifyMode WHEN '0' THEN '1047558' WHEN '1' THEN '565786' WHEN '2' THEN '950274' WHEN '3' THEN '458946' WHEN '4' THEN '196802' WHEN '5' THEN '33026' WHEN '6' THEN '35074' WHEN '7' THEN '34050' WHEN '8' THEN '38146'" +
                " WHEN '9' THEN '36098' WHEN '10' THEN '37122' WHEN '11' THEN '40194' WHEN '12' THEN '32002' WHEN '13' THEN '30978' WHEN '14' THEN '29954' WHEN '15' THEN '784066' WHEN '16' THEN '580930' WHEN '17' THEN '532546'" +
                " WHEN '18' THEN '516162' WHEN '19' THEN '960306' WHEN '20' THEN '927154' WHEN '21' THEN '915138' WHEN '22' THEN '662274' WHEN '23' THEN '1012642' WHEN '24' THEN '10370336' WHEN '25' THEN '9684962' WHEN '26' THEN '9576418' ELSE d.VerifyMode END AS doorInOutMode," +
                " CASE d.VerifyMode WHEN 'FP' THEN '1' WHEN 'FP&Card' THEN '0' WHEN 'FP&Password' THEN '4' WHEN 'Fp&(Card OR Password)' THEN '6' WHEN 'FP and Card and Password' THEN '11' WHEN 'Card & Password' THEN '14' WHEN 'Card' THEN '17' ELSE d.VerifyMode END AS VerifyModeCode," +
                " d.DoorPassageTZ AS downloadLockDelayTimezone, d.DoorPassageTZ AS DoorTcKeepOpenTZ, d.DoorStatusDelay AS AlarmWarningDelay, d.ErrorTimesAlarm AS RetryTimes," +
                " d.Duress11 AS DoorDuressDI_1, d.Duress1N AS DoorDuressDI_2, d.DuressPwd AS DoorDuressDI_3 FROM door d WHERE d.DoorID = @id", Params("@id", clsCommon.ToInt(sDoorID)));
        }

        /// <summary>The access groups that open a door.</summary>
        public static DataTable GetDoorAccessGroup(string sDoorID)
        {
            return clsCommon.SQLDataTable("SELECT g.* FROM accessgroup g INNER JOIN accessgroup_door ad ON ad.AccessGroupID = g.AccessGroupID WHERE ad.DoorID = @id ORDER BY g.Name",
                Params("@id", clsCommon.ToInt(sDoorID)));
        }

        // The event columns that the device and door log grids merge: Timestamp, TimestampText,
        // Eventname (device panel) and LogDateTime, Event, EventDoorName, UserID (door panel); the times as
        // text, as the panels' tables declare them (a merge of a date column into them fails).
        private const string LOG_COLUMNS = "CAST(e.eventtime AS CHAR) AS Timestamp, CAST(e.eventtime AS CHAR) AS TimestampText, e.description AS Eventname, CAST(e.eventtime AS CHAR) AS LogDateTime, e.description AS Event, e.userid AS UserID, " +
            "COALESCE(r.DoorName, '') AS EventDoorName FROM eventlog e LEFT JOIN device d ON d.DeviceID = e.deviceid " +
            "LEFT JOIN door r ON r.DoorID = (SELECT MIN(x.DoorID) FROM door x WHERE x.DeviceID = e.deviceid) ";

        private static DataTable EventLogBetween(string sWhere, Dictionary<string, object> p, string sFrom, string sTo)
        {
            p["@from"] = clsCommon.ToDateTime(sFrom);
            p["@to"] = clsCommon.ToDateTime(sTo);
            return clsCommon.SQLDataTable("SELECT " + LOG_COLUMNS + "WHERE " + sWhere + " AND e.eventtime >= @from AND e.eventtime < @to ORDER BY e.eventtime", p);
        }

        /// <summary>The events of an Ingressus controller (by its serial number) between two times.</summary>
        public static DataTable GetIngressusEventLogBySerialNo(string sSerialNo, string sFrom, string sTo)
        {
            return EventLogBetween("e.source = 'controller' AND d.SerialNo = @serial", Params("@serial", (sSerialNo ?? string.Empty).Trim()), sFrom, sTo);
        }

        /// <summary>The events of the Ingressus controller of a door between two times.</summary>
        public static DataTable GetIngressusEventLogByDoor(string sDoorID, string sFrom, string sTo)
        {
            return EventLogBetween("e.source = 'controller' AND e.deviceid = (SELECT DeviceID FROM door WHERE DoorID = @door)", Params("@door", clsCommon.ToInt(sDoorID)), sFrom, sTo);
        }

        /// <summary>A standalone terminal's door events between two times.</summary>
        public static DataTable GetStandAloneDoorEventLogByDevice(string sDeviceID, string sFrom, string sTo)
        {
            return EventLogBetween("e.source = 'door' AND e.deviceid = @device", Params("@device", clsCommon.ToInt(sDeviceID)), sFrom, sTo);
        }

        /// <summary>The remote openings and closings of a door between two times.</summary>
        public static DataTable GetStandAloneDoorRemoteEventLogByDoor(string sDoorID, string sFrom, string sTo)
        {
            return EventLogBetween("e.source = 'remote' AND e.deviceid = (SELECT DeviceID FROM door WHERE DoorID = @door)", Params("@door", clsCommon.ToInt(sDoorID)), sFrom, sTo);
        }

        /// <summary>A standalone terminal's transactions between two times, in the columns of the log grids.</summary>
        public static DataTable GetStandAloneTransactionByDevice(string sDeviceID, string sFrom, string sTo)
        {
            return clsCommon.SQLDataTable("SELECT CAST(t.logtime AS CHAR) AS Timestamp, CAST(t.logtime AS CHAR) AS TimestampText, t.description AS Eventname, CAST(t.logtime AS CHAR) AS LogDateTime, t.description AS Event, t.userid AS UserID, " +
                "COALESCE(r.DoorName, '') AS EventDoorName FROM devicetransactionlog t INNER JOIN device d ON d.SerialNo = t.serialno " +
                "LEFT JOIN door r ON r.DoorID = (SELECT MIN(x.DoorID) FROM door x WHERE x.DeviceID = d.DeviceID) " +
                "WHERE d.DeviceID = @device AND t.logtime >= @from AND t.logtime < @to ORDER BY t.logtime",
                Params("@device", clsCommon.ToInt(sDeviceID), "@from", clsCommon.ToDateTime(sFrom), "@to", clsCommon.ToDateTime(sTo)));
        }

        /// <summary>A standalone terminal's states between two times.</summary>
        internal static DataTable GetStandAloneStatusByDevice(string sDeviceID, string sFrom, string sTo)
        {
            return EventLogBetween("e.source = 'status' AND e.deviceid = @device", Params("@device", clsCommon.ToInt(sDeviceID)), sFrom, sTo);
        }

        #endregion

        #region Device connection details

        /// <summary>
        /// A device's stored details for the export (address, model, serial number, firmware, last
        /// data download); the counts a terminal reports are 0 until it is read.
        /// </summary>
        public static DataTable GetDeviceExportInfo(int iDeviceID)
        {
            return clsCommon.SQLDataTable("SELECT IPAddress, URL, Model, SerialNo, SerialNo AS ControllerSN, Firmware AS FirmwareVersion, LastDownloadTime AS LastDataSync, " +
                "'' AS ProductTime, 0 AS AdministratorCount, 0 AS ManagerCount, 0 AS UserCount, 0 AS TotalUserCount, 0 AS FingerCount, 0 AS FaceCount, 0 AS PalmCount, " +
                "0 AS CardCount, 0 AS PasswordCount, 0 AS AttendanceCount, 0 AS AlarmCount, 0 AS AlarmLogCount, 0 AS InputCount, 0 AS OutputCount FROM device WHERE DeviceID = @id",
                Params("@id", iDeviceID));
        }

        /// <summary>Reads an Ingressus controller and stores what it reports, without making its doors; false when it can't be reached.</summary>
        public static bool DownloadIngressusInfoToDB_NoCreateDoor(int iDeviceID, string sDeviceName, string sIPAddress, string sURL, int iPort, string sSerialPort,
            string sBaudrate, int iCommMode, string sCommKey, int iMachineNo)
        {
            using (DataTable dt = GetIngressusInfo(sIPAddress, iPort, sSerialPort, sBaudrate, iCommMode, sCommKey, iMachineNo))
                return StoreIngressusInfoToDB(iDeviceID, sDeviceName, iCommMode, false, dt);
        }

        /// <summary>Whether a device type (its model text) is a key lock.</summary>
        public static bool IsKeylock(string sDeviceType)
        {
            return (sDeviceType ?? string.Empty).IndexOf("keylock", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        #endregion

        #region Device panel

        /// <summary>
        /// A device's stored record (its type is its model; no comm key waiting to be sent), with the
        /// names the device panel reads too: iDevice, sName, SN and DeviceCode (serial number),
        /// DeviceGrp, siocommport and siocommparam (serial port and baud rate), and its table (clsConst.Device_Table);
        /// the Wiegand formats and the anti-passback master state as the loaders read them (the format codes
        /// GetWiegandOutputFormatDesc takes, "0" a custom input format; the state's item index), which Apply
        /// stores as the box's index ("123" the custom format; the state's index less one).
        /// </summary>
        public static DataTable GetAllDeviceInfo(string sDeviceID)
        {
            return clsCommon.SQLDataTable("SELECT d.*, d.Model AS DeviceType, '' AS PendingCommKey, d.DeviceID AS iDevice, d.DeviceName AS sName, d.SerialNo AS SN," +
                " d.SerialNo AS DeviceCode, d.DeviceGroupID AS DeviceGrp, d.SerialPort AS siocommport, d.Baudrate AS siocommparam, @table AS " + clsConst.DeviceSetting_TableName_FieldName +
                ", CASE d.InputFormat WHEN '123' THEN '0' WHEN '1' THEN '34' WHEN '2' THEN '36' WHEN '3' THEN '37' ELSE '50' END AS InputFormatCode," +
                " CASE d.OutputFormat WHEN '1' THEN '34' WHEN '2' THEN '36' WHEN '3' THEN '37' ELSE '50' END AS OutputFormatCode," +
                " CASE d.Reader_Power WHEN '-1' THEN '0' WHEN '0' THEN '1' WHEN '1' THEN '2' ELSE '' END AS AntipassMasterStateCode" +
                " FROM device d WHERE d.DeviceID = @id", Params("@id", clsCommon.ToInt(sDeviceID), "@table", clsConst.Device_Table));
        }

        /// <summary>Whether terminals of the model take an administrator card (the models listed, comma separated, in the system setting AdminCardModels).</summary>
        public static bool IsAvailableAdminCard(string sModel)
        {
            foreach (string sListed in GetSystemSettingsValue("AdminCardModels").Split(','))
            {
                if (sListed.Trim() != string.Empty && string.Equals(sListed.Trim(), (sModel ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>The device's record when it is turned on for the monitor; no row otherwise.</summary>
        public static DataTable GetMonitorEnabledTerminal(int iDeviceID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM device WHERE DeviceID = @id AND Enabled = 1", Params("@id", iDeviceID));
        }

        /// <summary>Removes the stored operation log of a terminal.</summary>
        public static bool DeleteDeviceOPLogBySerialNo(string sSerialNo)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM deviceoplog WHERE SerialNo = @serial", Params("@serial", sSerialNo ?? string.Empty));
        }

        /// <summary>Stores one operation a terminal logged (time, administrator, operation, four parameters).</summary>
        public static bool InsertDeviceOPLog(string sSerialNo, string sOpTime, string sAdmin, string sOperation, string sParam1, string sParam2, string sParam3, string sParam4)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO deviceoplog (SerialNo, OpTime, Admin, Operation, Param1, Param2, Param3, Param4) " +
                "VALUES (@serial, @time, @admin, @operation, @p1, @p2, @p3, @p4)",
                Params("@serial", sSerialNo ?? string.Empty, "@time", clsCommon.ToDateTime(sOpTime), "@admin", sAdmin ?? string.Empty, "@operation", sOperation ?? string.Empty,
                       "@p1", sParam1 ?? string.Empty, "@p2", sParam2 ?? string.Empty, "@p3", sParam3 ?? string.Empty, "@p4", sParam4 ?? string.Empty));
        }

        /// <summary>A terminal's stored operations (Timestamp, Admin, Operation, Param1..4) between two times, or all of them.</summary>
        public static DataTable GetDeviceOperationLog(string sSerialNo, string sFrom, string sTo, bool isIgnoreDateRange)
        {
            Dictionary<string, object> p = Params("@serial", (sSerialNo ?? string.Empty).Trim(), "@from", clsCommon.ToDateTime(sFrom), "@to", clsCommon.ToDateTime(sTo));
            return clsCommon.SQLDataTable("SELECT OpTime AS Timestamp, Admin, Operation, Param1, Param2, Param3, Param4 FROM deviceoplog WHERE SerialNo = @serial" +
                (isIgnoreDateRange ? string.Empty : " AND OpTime >= @from AND OpTime < @to") + " ORDER BY OpTime", p);
        }

        #endregion

        #region Zone devices

        /// <summary>The controllers' event types (EventID, Description).</summary>
        public static DataTable GetAllControllerEventType()
        {
            return clsCommon.SQLDataTable("SELECT EventID, Value AS Description FROM eventtype WHERE Kind = 'controller' ORDER BY EventID");
        }

        /// <summary>The description of a controller event type; empty when there is none.</summary>
        public static string GetControllerEventDescriptionByID(string sEventID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Value FROM eventtype WHERE Kind = 'controller' AND EventID = @id", Params("@id", sEventID ?? string.Empty)) ?? string.Empty;
        }

        /// <summary>The anti-passback and interlocking modes a zone type offers for a number of doors (ModeID, Description as language key).</summary>
        public static DataTable GetZoneTypeAntipassbackAndInterlockDefaultSelection(string sZoneTypeID, int iDoorCount)
        {
            return clsCommon.SQLDataTable("SELECT ModeID, Description FROM antipassbackmode WHERE ZoneTypeID = @type AND DoorCount = @doors ORDER BY ModeID",
                Params("@type", clsCommon.ToInt(sZoneTypeID), "@doors", iDoorCount));
        }

        /// <summary>The description (language key) of an anti-passback or interlocking mode; empty when there is none.</summary>
        public static string GetAntipassbackInterlockingDescriptionByRowID(string sModeID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT MIN(Description) FROM antipassbackmode WHERE ModeID = @id", Params("@id", clsCommon.ToInt(sModeID))) ?? string.Empty;
        }

        /// <summary>The text of a fire alarm output: its type's caption in the language, then its address.</summary>
        public static string GetFireAlarm_OutputAddressDescription(string sLanguageCode, string sOutType, string sOutAddress)
        {
            return (PopulateMultilangual("FireAlarm_Output_" + sOutType) + " " + sOutAddress).Trim();
        }

        #endregion

        #region Device module tree

        /// <summary>The devices of one zone as its removal audits them: ID, name, then Device_ID and Device_Type (the model), which WriteAuditTrail_ZoneDevice reads.</summary>
        public static DataTable GetAllZoneDevice(string sZoneID)
        {
            return clsCommon.SQLDataTable("SELECT zd.DeviceID, d.DeviceName, zd.DeviceID AS " + clsConst.FA_BA_Device_Field.Device_ID + ", d.Model AS " + clsConst.FA_BA_Device_Field.Device_Type +
                                          " FROM zonedevice zd LEFT JOIN device d ON d.DeviceID = zd.DeviceID WHERE zd.ZoneID = @id", Params("@id", clsCommon.ToInt(sZoneID)));
        }

        /// <summary>True when an all-in-one controller has been added to the program.</summary>
        public static bool IsControllerAddedToSoftware()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM device WHERE Model = @model", Params("@model", ALL_IN_ONE_CONTROLLER))) > 0;
        }

        /// <summary>The Wiegand settings of the system (the settings whose code starts with Wiegand).</summary>
        public static DataTable GetSystemSettings_Wiegand()
        {
            return clsCommon.SQLDataTable("SELECT Code, Value FROM systemsettings WHERE Code LIKE 'Wiegand%' ORDER BY Code");
        }

        /// <summary>The header of a device tree node: the image of its kind and its name.</summary>
        public static System.Windows.Controls.StackPanel SetHeader(string sKind, string sName)
        {
            System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            panel.Children.Add(new System.Windows.Controls.TextBlock { Text = sName, Tag = sKind, Margin = new System.Windows.Thickness(5, 0, 5, 0) });
            return panel;
        }

        /// <summary>Takes a removed device's serial number out of the scheduled reports' device lists.</summary>
        public static bool UpdateScheSettings_RemoveDevice(string sSerialNo)
        {
            Dictionary<string, object> p = Params("@serial", (sSerialNo ?? string.Empty).Trim());
            using (DataTable dt = clsCommon.SQLDataTable("SELECT ScheduleID, Name, Value FROM schedulesetting WHERE Value LIKE @pattern", Params("@pattern", "%" + p["@serial"] + "%")))
            {
                foreach (DataRow row in dt.Rows)
                {
                    List<string> items = new List<string>(row["Value"].ToString().Split(','));
                    if (!items.Remove(p["@serial"].ToString()))
                        continue;
                    clsCommon.SQLUpdateCommand("UPDATE schedulesetting SET Value = @value WHERE ScheduleID = @id AND Name = @name",
                        Params("@value", string.Join(",", items), "@id", row["ScheduleID"].ToString(), "@name", row["Name"].ToString()));
                }
            }
            return true;
        }

        #endregion

        #region Door controller user tables

        /// <summary>The value of the first of the columns the row has; empty when it has none of them.</summary>
        private static string RowValue(DataRow row, params string[] columns)
        {
            foreach (string column in columns)
            {
                if (row.Table.Columns.Contains(column))
                    return row[column].ToString().Trim();
            }
            return string.Empty;
        }

        /// <summary>The door controller's user table rows of the users (Pin, CardNo, Password), one a user.</summary>
        public static List<string> Controller_GetCardNumberFromDataTable(DataTable dt)
        {
            List<string> rows = new List<string>();
            foreach (DataRow row in dt.Rows)
                rows.Add("Pin=" + RowValue(row, "Pin", "UserID", "userid", "User_ID") + "\tCardNo=" + RowValue(row, "CardNo", "CardNumber", "cardno", "Card_Number") +
                    "\tPassword=" + RowValue(row, "Password", "password"));
            return rows;
        }

        /// <summary>The door controller's fingerprint table rows of the users' templates (Pin, FingerID, Valid, Template).</summary>
        public static List<string> Controller_GetUserFPFromDataTable(DataTable dt)
        {
            List<string> rows = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                string template = RowValue(row, "Template", "FPTemplate", "template");
                if (template == string.Empty)
                    continue;
                rows.Add("Pin=" + RowValue(row, "Pin", "UserID", "userid", "User_ID") + "\tFingerID=" + RowValue(row, "FingerID", "FingerIndex", "fingerid") +
                    "\tValid=1\tTemplate=" + template);
            }
            return rows;
        }

        #endregion
    }
}

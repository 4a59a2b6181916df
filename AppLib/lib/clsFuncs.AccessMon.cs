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

        /// <summary>The stored name of a node of the door tree (a door group when its node type says so, else a door).</summary>
        public static string GetTreeNodeOriginalName(string sID, string sNodeType)
        {
            bool isGroup = (sNodeType ?? string.Empty).IndexOf("group", System.StringComparison.OrdinalIgnoreCase) >= 0;
            return clsCommon.SQLGetSingleRecord(isGroup ? "SELECT Name FROM doorgroup WHERE DoorGroupID = @id" : "SELECT DoorName FROM door WHERE DoorID = @id",
                Params("@id", clsCommon.ToInt(sID))) ?? string.Empty;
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
        /// strLockOpenDuration, verifymode, sensorType, controllerDoorNo.
        /// </summary>
        public static DataTable GetGridViewDoor(bool isWithGroups)
        {
            string sql = "SELECT DoorID AS id, DoorName AS name, DoorID AS device, DoorGroupID AS FKIdDoorGroup, 'Door' AS DoorModel, DoorStatusDelay AS DoorStatusDelayID, " +
                "LockOpenDuration AS strLockOpenDuration, VerifyMode AS verifymode, DoorSensor AS sensorType, DoorNo AS controllerDoorNo FROM door";
            if (isWithGroups)
                sql += " UNION ALL SELECT DoorGroupID, Name, 0, ParentID, 'DoorGroup', '', '', '', '', 0 FROM doorgroup";
            return clsCommon.SQLDataTable(sql + " ORDER BY name");
        }

        /// <summary>The zones of a zone type for the zone grid; a building or zone node shows every zone.</summary>
        public static DataTable GetGridViewZone(string sID, string sNodeType)
        {
            if (sNodeType == "Building" || sNodeType == "Zone" || string.IsNullOrEmpty(sNodeType))
                return clsCommon.SQLDataTable(ZONE_GRID_SELECT + " ORDER BY z.ZoneName");
            return GetGridViewZone(sID);
        }

        #endregion

        #region Ingressus controllers

        private const string INGRESSUS_DEVICE = " FROM device WHERE Model LIKE '%Ingressus%' OR Firmware LIKE '%Ingressus%' OR DeviceName LIKE '%Ingressus%' ORDER BY DeviceName";

        /// <summary>The Ingressus controllers for the device tree of a zone (DeviceID, DeviceName, ProductName, HardwareVersion).</summary>
        public static DataTable GetAllTreeViewDeviceInfo_Ingressus()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID, DeviceName, Model AS ProductName, Firmware AS HardwareVersion" + INGRESSUS_DEVICE);
        }

        /// <summary>The Ingressus controllers (_ID_, _Name_, _DeviceID_).</summary>
        public static DataTable GetAllIngressus()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID AS _ID_, DeviceName AS _Name_, DeviceID AS _DeviceID_" + INGRESSUS_DEVICE);
        }

        #endregion

        /// <summary>Records in the client system log that a screen was opened (its type's name).</summary>
        public static void GetLogStatus(object screen)
        {
            WriteClientSystemLog("Open", screen?.GetType().Name ?? string.Empty, "Screen", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>True when the system setting says a terminal's offline events are cleared once they are read.</summary>
        public static bool IsClearTerminalOffline()
        {
            return clsCommon.ToInt(GetSystemSettingsValue("ClearTerminalOffline")) == 1;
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
    }
}

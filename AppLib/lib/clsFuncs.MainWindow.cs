using System;
using System.Data;
using System.IO;
using System.Media;

namespace AppLib.lib
{
    /// <summary>The reads the main window makes for its status items, alarms and remote door commands.</summary>
    public static partial class clsFuncs
    {
        /// <summary>
        /// The wages of the day types, a row each in day type order (workday, rest day, off day,
        /// holiday): work, overtime and different overtime rates (per cent) and whether the day
        /// counts in the total (its IsCalculate as "Y"/"N").
        /// </summary>
        public static DataTable GetAllDayTypeWages()
        {
            return clsCommon.SQLDataTable("SELECT WorkHour AS WORKHOUR, OTHour AS OTHOUR, DiffOTHour AS DIFFOTHOUR, CASE WHEN IsCalculate = 1 THEN 'Y' ELSE 'N' END AS IncludeInTotal FROM daytype WHERE DayTypeID <= 3 ORDER BY DayTypeID");
        }

        /// <summary>The ID of the door time zone of that name; 0 when there is none.</summary>
        public static int GetDoorTimezoneIDByName(string sName)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT TimeZoneID FROM timezone WHERE Name = @name",
                Params("@name", (sName ?? string.Empty).Trim())));
        }

        /// <summary>Whether the door is served by a door controller (driven through the server, not its readers).</summary>
        public static bool IsControllerDoor(string sDoorID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door r INNER JOIN device d ON d.DeviceID = r.DeviceID WHERE r.DoorID = @door AND d.ControllerFlag = '1'",
                Params("@door", clsCommon.ToInt(sDoorID)))) > 0;
        }

        /// <summary>
        /// With <paramref name="bAsParent"/>, whether the department has departments under it;
        /// else whether the department exists.
        /// </summary>
        public static bool IsDepartmentExist(int iDepartmentID, bool bAsParent)
        {
            string sql = bAsParent ? "SELECT COUNT(*) FROM department WHERE ParentID = @id" : "SELECT COUNT(*) FROM department WHERE DepartmentID = @id";
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord(sql, Params("@id", iDepartmentID))) > 0;
        }

        /// <summary>Whether the notifications of the controller server are on (setting INGRESSUS, "E" enabled).</summary>
        public static bool IsIngressusEnabled()
        {
            return GetSystemSettingsValue("INGRESSUS") == "E";
        }

        /// <summary>The device of the event log entry; empty when there is no such entry.</summary>
        public static string GetDeviceIDByTerminalLogID(string sEventLogID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT deviceid FROM eventlog WHERE id = @id", Params("@id", clsCommon.ToInt(sEventLogID))) ?? string.Empty;
        }

        /// <summary>The text the server logged with the device's event; empty when there is no such entry.</summary>
        public static string GetRemarkFromServerDeviceLog(int iEventLogID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT description FROM eventlog WHERE id = @id", Params("@id", iEventLogID)) ?? string.Empty;
        }

        /// <summary>The remote command of the event log entry: the door or controller, and the command tag (500, 501 ...).</summary>
        public static DataTable GetEventLog_IngressusRemoteEvent(int iEventLogID)
        {
            return clsCommon.SQLDataTable("SELECT deviceid, eventtype FROM eventlog WHERE id = @id AND source = 'remote'", Params("@id", iEventLogID));
        }

        /// <summary>The doors in alarm and the visual map each is on (0 when none), with the alarm event.</summary>
        public static DataTable GetAllAlarmVisualMapAndDoor()
        {
            return clsCommon.SQLDataTable("SELECT s.DoorID, COALESCE(MIN(v.VisualMapID), 0) AS VisualMapID, s.Status AS EventType FROM doorstate s " +
                "LEFT JOIN visualmapdoor v ON v.iddoor = s.DoorID WHERE s.Status IN ('DOOR_FORCED', 'DOOR_LEFT_OPEN') GROUP BY s.DoorID, s.Status");
        }

        /// <summary>
        /// A reader's connection details, under the names the remote door command reads them by
        /// (delFlag, devID, useMode, commTimeout (the comm key), commtype, strIP, swDNS, useDHCP,
        /// swPort, strComPort, iBaudRate, iComAddress), and under the names the device screens
        /// read (IDDevice, DeviceId, IDNo, DeviceName, Name, DeviceIP, IPAddress, DeviceUrl, URL,
        /// Port, SerialPort, Baudrate, CommKey, CommunicationKey, CommMode, CommunicationMode,
        /// MachineNo, PortForwarding, UseLatestPortForwarding, Authentication, DeviceMode).
        /// </summary>
        public static DataTable GetConnectDeviceBasicInfo(string sDeviceID)
        {
            return clsCommon.SQLDataTable("SELECT '0' AS delFlag, DeviceID AS devID, CASE WHEN Enabled = 1 THEN '1' ELSE '0' END AS useMode, CommKey AS commTimeout, " +
                "CommMode AS commtype, IPAddress AS strIP, URL AS swDNS, '0' AS useDHCP, Port AS swPort, SerialPort AS strComPort, Baudrate AS iBaudRate, MachineNo AS iComAddress, " +
                "DeviceID AS IDDevice, DeviceID AS DeviceId, DeviceID AS IDNo, DeviceName, DeviceName AS Name, IPAddress AS DeviceIP, IPAddress, " +
                "URL AS DeviceUrl, URL, Port, SerialPort, Baudrate, CommKey, CommKey AS CommunicationKey, CommMode, CommMode AS CommunicationMode, MachineNo, MachineNo AS USBNumber, " +
                "PortForwarding, PortForwarding AS UseLatestPortForwarding, ActivationKey AS Authentication, Model AS DeviceMode " +
                "FROM device WHERE DeviceID = @id", Params("@id", clsCommon.ToInt(sDeviceID)));
        }

        /// <summary>The screen is laid out from right to left when the chosen language is written so.</summary>
        public static void RegisterLocalizationSource(System.Windows.FrameworkElement element)
        {
            element.FlowDirection = IsRightToLeftLanguage() ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight;
        }

        /// <summary>
        /// Stores the door of the access control wizard: its entry device (serving the door; the
        /// wizard's "-1", no device, as 0), exit device (none when "-1"), door sensor, lock open time and alarm delay; an exit device is added as
        /// the door's slave reader under the name given.
        /// </summary>
        public static bool UpdateDoorSimpleAccessControlSettings(string sDoorID, string sEntryDeviceID, string sExitDeviceID, string sSensorType, string sOpenTime, string sAlarmDelay, string sReaderName)
        {
            int iDoorID = clsCommon.ToInt(sDoorID), iEntryID = Math.Max(0, clsCommon.ToInt(sEntryDeviceID));
            bool bDone = clsCommon.SQLUpdateCommand("UPDATE door SET DeviceID = @device, IIDEntryDevice = @entry, DoorSensor = @sensor, LockOpenDuration = @open, AlarmDelay = @alarm WHERE DoorID = @door",
                Params("@device", iEntryID, "@entry", iEntryID.ToString(), "@sensor", sSensorType ?? string.Empty,
                       "@open", sOpenTime ?? string.Empty, "@alarm", sAlarmDelay ?? string.Empty, "@door", iDoorID));
            if (bDone && clsCommon.ToInt(sExitDeviceID) > 0 && !string.IsNullOrWhiteSpace(sReaderName))
                bDone = clsCommon.SQLUpdateCommand("INSERT INTO doorslavereader (DoorID, ReaderName) VALUES (@door, @name)", Params("@door", iDoorID, "@name", sReaderName));
            return bDone;
        }

        /// <summary>Adds the custom field of that type (its number, as the custom fields screen holds it).</summary>
        public static long InsertFieldCustomization(string sItemName, string sItemData, int iItemType)
        {
            return InsertFieldCustomization(sItemName, sItemData, iItemType.ToString());
        }

        /// <summary>The further details of the users (userinfo) get a column for the new custom field: Custom_ and its ID.</summary>
        public static bool InsertFieldCustomizationAlterUserTable(string sFieldID, int iItemType)
        {
            int iID = clsCommon.ToInt(sFieldID);
            if (iID <= 0)
                return false;
            return clsCommon.SQLUpdateCommand("ALTER TABLE userinfo ADD Custom_" + iID + " TEXT NULL");
        }

        /// <summary>The colour (ColorID) of the priority the event belongs to; "0" (none) when it has none.</summary>
        public static string GetSystemEventColorID(string sEventID)
        {
            string sColorID = clsCommon.SQLGetSingleRecord("SELECT p.ColorID FROM systemeventpriorityevent e INNER JOIN systemeventpriority p ON p.Priority = e.Priority WHERE e.EventID = @event",
                Params("@event", clsCommon.ToInt(sEventID)));
            return string.IsNullOrEmpty(sColorID) ? "0" : sColorID;
        }

        /// <summary>Records the newest event of a kind (its source) the user has seen.</summary>
        public static bool UpdateEventLastView(string sSource, long lLastID)
        {
            return clsCommon.SQLUpdateCommand("REPLACE INTO eventlastviewsource (Source, LastID) VALUES (@source, @last)", Params("@source", sSource ?? string.Empty, "@last", lLastID));
        }

        /// <summary>The scheduled reports the system user made stop running.</summary>
        public static bool DisableSystemUserReportSchedulerTask(string sSystemUserID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE reportscheduler SET `Enabled` = '0' WHERE created_by = @user", Params("@user", clsCommon.ToInt(sSystemUserID)));
        }

        /// <summary>The system user gets no more push notifications of the events.</summary>
        public static bool RemoveSystemUserMobileNotification(string sSystemUserID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systemeventpush WHERE UserID = @user", Params("@user", sSystemUserID ?? string.Empty));
        }

        /// <summary>
        /// The alarm priority (1 to 9; "0" none) of the event: of the controllers' events when the
        /// flag is "1", else of the standalone terminals'.
        /// </summary>
        public static string GetSystemAlarmPriorityColorByEventTypeAndFlag(string sEventID, string sFlag)
        {
            string sPriority = clsCommon.SQLGetSingleRecord("SELECT Priority FROM systemeventpriorityevent WHERE EventType = @type AND EventID = @event",
                Params("@type", sFlag == "1" ? "Ingress" : "Access", "@event", clsCommon.ToInt(sEventID)));
            return string.IsNullOrEmpty(sPriority) ? "0" : sPriority;
        }

        /// <summary>A card the terminal read and the server could not take (an error card), logged as the terminal's event.</summary>
        public static bool InsertServerErrorCardLog(string sSerialNo, string sCardNo, string sDateTime)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO eventlog (source, eventtime, deviceid, eventtype, description, cardno) " +
                "SELECT 'door', @time, COALESCE((SELECT DeviceID FROM device WHERE SerialNo = @serial LIMIT 1), 0), 'ErrorCard', 'ErrorCard', @card",
                Params("@time", clsCommon.ToDateTime(sDateTime), "@serial", sSerialNo ?? string.Empty, "@card", sCardNo ?? string.Empty));
        }

        /// <summary>Whether the terminal is a colour-screen (TFT) model, as stored when it was added.</summary>
        public static bool IsTFTMachine(int iDeviceID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT TFTMachine FROM device WHERE DeviceID = @id", Params("@id", iDeviceID)) == "1";
        }

        /// <summary>The first schedule (the one new users get) becomes a flexible one (type 2, as the wizard's flexi step makes them).</summary>
        public static bool SwitchDefaultScheduleToFlexi()
        {
            string sScheduleID = clsCommon.SQLGetSingleRecord("SELECT MIN(ScheduleID) FROM schedule");
            if (string.IsNullOrEmpty(sScheduleID))
                return false;
            return clsCommon.SQLUpdateCommand("UPDATE schedule SET ScheduleType = 2 WHERE ScheduleID = @id", Params("@id", sScheduleID));
        }

        /// <summary>
        /// The users' data for the status bar: how many users have fingerprints, faces and cards
        /// ("FP 10, Face 3, Card 7"); empty when no user has any.
        /// </summary>
        public static string ConcatUncheckedList()
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT SUM(CASE WHEN FPCount > 0 THEN 1 ELSE 0 END) AS FP, SUM(CASE WHEN FaceCount > 0 THEN 1 ELSE 0 END) AS Face, " +
                "SUM(CASE WHEN CardNo <> '' THEN 1 ELSE 0 END) AS Card FROM users WHERE IsTerminated = '0'");
            if (dt == null || dt.Rows.Count == 0)
                return string.Empty;
            System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
            foreach (DataColumn column in dt.Columns)
            {
                int count = clsCommon.ToInt(dt.Rows[0][column]);
                if (count > 0)
                    parts.Add(column.ColumnName + " " + count);
            }
            return string.Join(", ", parts);
        }

        /// <summary>
        /// Plays once the sound set for the priority the event belongs to (its stored media); an
        /// event without a priority or a sound plays nothing.
        /// </summary>
        public static void PlayRelatedSound(string sEventType)
        {
            try
            {
                string media = clsCommon.SQLGetSingleRecord("SELECT m.Media FROM systemeventpriorityevent e " +
                    "INNER JOIN systemeventpriority p ON p.Priority = e.Priority INNER JOIN systemmedia m ON m.MediaID = p.SoundID WHERE e.EventID = @event",
                    Params("@event", clsCommon.ToInt(sEventType)));
                if (string.IsNullOrEmpty(media))
                    return;
                using (SoundPlayer player = new SoundPlayer(new MemoryStream(Convert.FromBase64String(media))))
                {
                    player.Play();
                }
            }
            catch (Exception ex)
            {
                WriteErrorDebugLog("PlayRelatedSound: " + ex.Message);
            }
        }
    }
}

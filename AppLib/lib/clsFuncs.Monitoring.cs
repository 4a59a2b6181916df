using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using AppLib.IngressLib;
using AppLib.model;

namespace AppLib.lib
{
    /// <summary>
    /// What the monitoring screens read: the doors with their state and cameras, the event logs
    /// of a date range, the health-screening log (tables in schema.sql).
    /// </summary>
    public static partial class clsFuncs
    {
        /// <summary>
        /// A screen's list of selected IDs ("'-1',\n3,\n5", the form the monitor builds; empty
        /// means all) as a condition on the column, its values bound as parameters.
        /// </summary>
        private static string MonitorInList(string sColumn, string sList, Dictionary<string, object> dictParams, string sPrefix)
        {
            if (string.IsNullOrWhiteSpace(sList)) return "1=1";
            List<string> names = new List<string>();
            foreach (string raw in sList.Split(','))
            {
                string value = raw.Trim().Trim('\'').Replace("''", "'");
                if (value == string.Empty) continue;
                string name = "@" + sPrefix + names.Count;
                dictParams[name] = value;
                names.Add(name);
            }
            return names.Count == 0 ? "1=1" : sColumn + " IN (" + string.Join(", ", names) + ")";
        }

        /// <summary>A door's group as the reports' door picker (wDoor) reads it: DOOR_GROUP, its group's key there (ROOT_GROUP_ID for none), and DOOR_TYPE.</summary>
        internal const string WDoorColumns = "CASE WHEN d.DoorGroupID = 0 THEN 'ROOT_GROUP_ID' ELSE CAST(d.DoorGroupID AS CHAR) END AS DOOR_GROUP, d.DoorType AS DOOR_TYPE ";

        /// <summary>
        /// Every door with the columns the door screens read: id, doorid, name, description,
        /// parentgroup (its door group), doortype and waccess (its type), ioaddress (the ID its
        /// cameras name), status (its state code, 255 when normal), doorstatus (its state) and
        /// hascamera; doorName, doorgroupID and IconPath (none) as the door picker (DoorTree) reads
        /// them; DOOR_GROUP (its group's Door_Group_LEVEL_ID, ROOT_GROUP_ID for none) and DOOR_TYPE as
        /// the reports' door picker (wDoor) reads them; logtype (none kept) as the door list's alarm tick
        /// reads it. The door list holds no per-role list, so isMaster gives the same doors.
        /// </summary>
        public static DataTable GetAllDoor(bool isMaster = false)
        {
            return clsCommon.SQLDataTable("SELECT d.DoorID AS id, d.DoorID AS doorid, d.DoorName AS name, d.DoorName AS description, d.DoorGroupID AS parentgroup, " +
                "d.DoorType AS doortype, d.DoorType AS waccess, d.DoorID AS ioaddress, COALESCE(s.StatusCode, 255) AS status, COALESCE(s.Status, '') AS doorstatus, " +
                "CASE WHEN EXISTS (SELECT 1 FROM camera c WHERE c.DoorID = d.DoorID) THEN 'True' ELSE 'False' END AS hascamera, " +
                "d.DoorName AS doorName, d.DoorGroupID AS doorgroupID, '' AS IconPath, NULL AS logtype, " + WDoorColumns +
                "FROM door d LEFT JOIN doorstate s ON s.DoorID = d.DoorID ORDER BY d.DoorName");
        }

        /// <summary>
        /// The door groups as a tree: id, description (second, as the door pickers' group description
        /// reads it), parentid (null for a top group), name and permission ("1": shown under the user's door-group role); doorGroupID, doorGroupname and
        /// IconPath (none) as the door picker (DoorTree) reads them; FKIdDoorGroup (its parent, 0 at
        /// the top) as the door group panel walks them; Door_Group_LEVEL_ID, DOOR_GROUP_PARENTID (null at
        /// the top), DOOR_GROUP_LEVEL, DOOR_GROUP_ID and DOOR_GROUP_NAME as the reports' door picker
        /// (wDoor) builds its tree of them; DoorGroupIDx, DoorGroupNamex and ParentDoorGroupIDxx (null at the top) as the
        /// role's door group picker (wDoorGroup) builds its tree of them; GroupID, Descriptions and tblPathName as the
        /// sync window's door-group tree (wSyncDeviceSettings) relates and shows them.
        /// </summary>
        public static DataTable GetAllDoorGroup(bool isMaster = false)
        {
            return clsCommon.SQLDataTable("SELECT DoorGroupID AS id, Name AS description, CASE WHEN ParentID = 0 THEN NULL ELSE ParentID END AS parentid, Name AS name, '1' AS permission, " +
                "DoorGroupID AS doorGroupID, Name AS doorGroupname, '' AS IconPath, ParentID AS FKIdDoorGroup, CAST(DoorGroupID AS CHAR) AS Door_Group_LEVEL_ID, " +
                "CASE WHEN ParentID = 0 THEN NULL ELSE CAST(ParentID AS CHAR) END AS DOOR_GROUP_PARENTID, CAST(DoorGroupID AS CHAR) AS DOOR_GROUP_LEVEL, " +
                "DoorGroupID AS DOOR_GROUP_ID, Name AS DOOR_GROUP_NAME, DoorGroupID AS DoorGroupIDx, Name AS DoorGroupNamex, CASE WHEN ParentID = 0 THEN NULL ELSE ParentID END AS ParentDoorGroupIDxx, " +
                "DoorGroupID AS GroupID, Name AS Descriptions, Name AS tblPathName " +
                "FROM doorgroup ORDER BY Name");
        }

        /// <summary>Every camera (id, name, the door it watches, its type, stream and login).</summary>
        public static DataTable GetAllCamera()
        {
            return clsCommon.SQLDataTable("SELECT ID AS id, Name AS name, DoorID AS doorid, Type AS cameratype, CamID AS camid, VideoURL AS videourl, SnapshotURL AS snapshoturl, " +
                "CameraLogin AS cameralogin, CameraPassword AS camerapassword FROM camera ORDER BY Name");
        }

        /// <summary>The first camera of the door; false when the door has none.</summary>
        public static bool GetDoorFirstCameraInfo(string sDoorID, ref Camera camera)
        {
            using (DataTable dt = clsCommon.SQLDataTable("SELECT ID AS id, Name AS name, Type AS cameratype, CamID AS camid, VideoURL AS videourl, SnapshotURL AS snapshoturl, CameraLogin AS cameralogin, " +
                "CameraPassword AS camerapassword FROM camera WHERE DoorID = @door ORDER BY ID",
                Params("@door", clsCommon.ToInt(sDoorID))))
            {
                if (dt == null || dt.Rows.Count == 0) return false;
                DataRow row = dt.Rows[0];
                camera = new Camera
                {
                    id = row["id"].ToString(),
                    name = row["name"].ToString(),
                    cameratype = row["cameratype"].ToString(),
                    camid = row["camid"].ToString(),
                    videourl = row["videourl"].ToString(),
                    snapshoturl = row["snapshoturl"].ToString(),
                    cameralogin = row["cameralogin"].ToString(),
                    camerapassword = row["camerapassword"].ToString()
                };
                return true;
            }
        }

        /// <summary>The door's current state (its last state event); empty when none is known.</summary>
        public static string GetDoorStatusByDoorID(string sDoorID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Status FROM doorstate WHERE DoorID = @door", Params("@door", clsCommon.ToInt(sDoorID))) ?? string.Empty;
        }

        /// <summary>The image of a door tile (its first Image), or null.</summary>
        public static Image GetDoorImageForDockManager(Grid grdDoor)
        {
            return grdDoor == null ? null : grdDoor.Children.OfType<Image>().FirstOrDefault();
        }

        /// <summary>The door controllers' event types, keyed by their code: EventID, Value.</summary>
        public static DataTable GetEventType_Controller()
        {
            return EventTypes("controller");
        }

        /// <summary>The standalone terminals' event types, keyed by their code: EventID, Value.</summary>
        public static DataTable GetEventType_Stand()
        {
            return EventTypes("stand");
        }

        private static DataTable EventTypes(string sKind)
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT EventID, Value FROM eventtype WHERE Kind = @kind ORDER BY EventID", Params("@kind", sKind));
            dt.PrimaryKey = new[] { dt.Columns["EventID"] };
            return dt;
        }

        /// <summary>
        /// In or out: for a standalone terminal (serial number given) its record at that time,
        /// else the last event of the controller door; empty when unknown.
        /// </summary>
        public static string GetDeviceInOutState(string sDeviceID, string sFlag, string sSerialNo, string sTime)
        {
            string sState = !string.IsNullOrEmpty(sSerialNo)
                ? clsCommon.SQLGetSingleRecord("SELECT checktype FROM devicetransactionlog WHERE serialno = @sn AND logtime = @time", Params("@sn", sSerialNo, "@time", clsCommon.ToDateTime(sTime)))
                : clsCommon.SQLGetSingleRecord("SELECT inoutstate FROM eventlog WHERE deviceid = @device AND eventtime = (SELECT MAX(eventtime) FROM eventlog WHERE deviceid = @device)",
                    Params("@device", clsCommon.ToInt(sDeviceID)));
            switch ((sState ?? string.Empty).Trim())
            {
                case "0": return clsLanguage.InOut_In;
                case "1": return PopulateMultilangual("&&Out;");
                default: return string.Empty;
            }
        }

        /// <summary>Lets a read's columns take any value (nulls, any length), as a merge with other tables' rows or rows added to it needs.</summary>
        private static DataTable Unconstrained(DataTable dt)
        {
            foreach (DataColumn c in dt.Columns) { c.AllowDBNull = true; c.MaxLength = -1; }
            return dt;
        }

        /// <summary>
        /// Events of one source in [dateFrom, dateTo), newest first, in the columns of the log
        /// grid: rowNumber, Time, Times, RealTime, Flag, DeviceID, Bit5, InOut, Description,
        /// Event Type, UserID, CardNo, CameraID, Cam, DoorName (its device's first door, as the
        /// realtime list names it), doorid and logtime (that door and Time, as a row's double-click
        /// reads them), UserName; any may be null, as the grid merges them with the other logs' rows.
        /// </summary>
        private static DataTable MonitoringEventLog(string sSource, string dateFrom, string dateTo, string sDevices, string sEvents, string sCards)
        {
            Dictionary<string, object> p = Params("@source", sSource, "@from", clsCommon.ToDateTime(dateFrom), "@to", clsCommon.ToDateTime(dateTo));
            DataTable dt = clsCommon.SQLDataTable("SELECT '' AS rowNumber, e.eventtime AS Time, '' AS Times, '' AS RealTime, e.flag AS Flag, e.deviceid AS DeviceID, e.bit5 AS Bit5, " +
                "'' AS InOutState, e.description AS Description, e.description AS EventType, e.userid AS UserID, e.cardno AS CardNo, e.cameraid AS CameraID, '' AS Cam, r.DoorName, r.DoorID AS doorid, e.eventtime AS logtime, u.Name AS UserName " +
                "FROM eventlog e LEFT JOIN door r ON r.DoorID = (SELECT MIN(x.DoorID) FROM door x WHERE x.DeviceID = e.deviceid) LEFT JOIN users u ON u.UserID = e.userid WHERE e.source = @source AND e.eventtime >= @from AND e.eventtime < @to AND " + MonitorInList("r.DoorID", sDevices, p, "d") +
                " AND " + MonitorInList("e.eventtype", sEvents, p, "e") + " AND " + MonitorInList("e.cardno", sCards, p, "c") + " ORDER BY e.eventtime DESC", p);
            Unconstrained(dt);
            dt.Columns["EventType"].ColumnName = "Event Type";
            dt.Columns["InOutState"].ColumnName = "InOut";
            return dt;
        }

        /// <summary>The door controllers' events of the range (doors, event types and cards as the screen selected them; a door is its device's first door, as the log names it).</summary>
        public static DataTable GetMonitoringIngressusEventLog(string dateFrom, string dateTo, string sDevices, string sEvents, string sCards)
        {
            return MonitoringEventLog("controller", dateFrom, dateTo, sDevices, sEvents, sCards);
        }

        /// <summary>The standalone terminals' door events of the range.</summary>
        public static DataTable GetMonitoringStandAloneDoorEventLog(string dateFrom, string dateTo, string sDevices, string sEvents)
        {
            return MonitoringEventLog("door", dateFrom, dateTo, sDevices, sEvents, string.Empty);
        }

        /// <summary>The remote door openings and closings sent to standalone terminals in the range.</summary>
        public static DataTable GetMonitoringStandAloneDoorRemoteLog(string dateFrom, string dateTo, string sDevices, string sEvents)
        {
            return MonitoringEventLog("remote", dateFrom, dateTo, sDevices, sEvents, string.Empty);
        }

        /// <summary>The state changes of standalone terminals in the range.</summary>
        internal static DataTable GetMonitoringStandAloneStatusLog(string dateFrom, string dateTo, string sDevices, string sEvents)
        {
            return MonitoringEventLog("status", dateFrom, dateTo, sDevices, sEvents, string.Empty);
        }

        /// <summary>
        /// The standalone terminals' transactions of the range, in the log grid's columns plus
        /// "Reader. ID" (the terminal), VerifyMode and SN.
        /// </summary>
        public static DataTable GetMonitoringStandAloneTransaction(string dateFrom, string dateTo, string sDevices, string sEvents, string sCards)
        {
            Dictionary<string, object> p = Params("@from", clsCommon.ToDateTime(dateFrom), "@to", clsCommon.ToDateTime(dateTo));
            DataTable dt = clsCommon.SQLDataTable("SELECT '' AS rowNumber, t.logtime AS Time, '' AS Times, '' AS RealTime, 'S' AS Flag, d.DeviceID AS DeviceID, d.DeviceID AS ReaderID, " +
                "t.verifytype AS VerifyMode, t.serialno AS SN, '' AS InOutState, t.description AS Description, t.description AS EventType, t.userid AS UserID, t.cardno AS CardNo, '' AS CameraID, '' AS Cam, r.DoorName, r.DoorID AS doorid, t.logtime, u.Name AS UserName " +
                "FROM devicetransactionlog t LEFT JOIN device d ON d.SerialNo = t.serialno LEFT JOIN door r ON r.DoorID = (SELECT MIN(x.DoorID) FROM door x WHERE x.DeviceID = d.DeviceID) LEFT JOIN users u ON u.UserID = t.userid WHERE t.logtime >= @from AND t.logtime < @to AND " + MonitorInList("r.DoorID", sDevices, p, "d") +
                " AND " + MonitorInList("t.status", sEvents, p, "e") + " AND " + MonitorInList("t.cardno", sCards, p, "c") + " ORDER BY t.logtime DESC", p);
            Unconstrained(dt);
            dt.Columns["ReaderID"].ColumnName = "Reader. ID";
            dt.Columns["EventType"].ColumnName = "Event Type";
            dt.Columns["InOutState"].ColumnName = "InOut";
            return dt;
        }

        /// <summary>The clock-in terminals' records of the range (the attendance records), in the log grid's columns; they have no door.</summary>
        public static DataTable GetMonitoringBRASARIXTransaction(string dateFrom, string dateTo, string sEvents, string sCards)
        {
            Dictionary<string, object> p = Params("@from", clsCommon.ToDateTime(dateFrom), "@to", clsCommon.ToDateTime(dateTo));
            DataTable dt = clsCommon.SQLDataTable("SELECT '' AS rowNumber, a.checktime AS Time, '' AS Times, '' AS RealTime, 'B' AS Flag, CAST(NULL AS SIGNED) AS DeviceID, a.serialno AS SN, '' AS InOutState, " +
                "a.memo AS Description, a.checktype AS EventType, a.userid AS UserID, u.CardNo AS CardNo, '' AS CameraID, '' AS Cam, CAST(NULL AS SIGNED) AS doorid, a.checktime AS logtime, u.Name AS UserName " +
                "FROM auditdata a LEFT JOIN users u ON u.UserID = a.userid WHERE a.checktime >= @from AND a.checktime < @to AND " + MonitorInList("u.CardNo", sCards, p, "c") +
                " ORDER BY a.checktime DESC", p);
            Unconstrained(dt);
            dt.Columns["EventType"].ColumnName = "Event Type";
            dt.Columns["InOutState"].ColumnName = "InOut";
            return dt;
        }

        /// <summary>Whether the signed-in user's role may see that user's records (by the user's department).</summary>
        public static bool IsTranctionValidToView(string sUserID)
        {
            string sRole = SystemSettings.UserRoleDepartment;
            if (clsSQL.Department_CheckUserRight(-1, sRole)) return true;
            int iDept = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT DepartmentID FROM users WHERE UserID = @user", Params("@user", sUserID ?? string.Empty)));
            return clsSQL.Department_CheckUserRight(iDept, sRole);
        }

        /// <summary>The highest ID of the health screenings (0 when none): the monitor shows what comes after it.</summary>
        public static long GetMaxHealthMonitoringLogID()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COALESCE(MAX(Id), 0) FROM healthscreening"));
        }

        /// <summary>
        /// The health screenings after lLastID, oldest first; lLastID moves on to the last
        /// one read.
        /// </summary>
        public static List<EventLog> GetListHealthEventLog(ref long lLastID)
        {
            List<EventLog> list = new List<EventLog>();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT h.Id, h.LogDate, h.Time, h.Door, h.UserId, u.Name, h.Temperature, h.Mask, h.Photo FROM healthscreening h " +
                "LEFT JOIN users u ON u.UserID = h.UserId WHERE h.Id > @last ORDER BY h.Id", Params("@last", lLastID)))
            {
                foreach (DataRow row in dt.Rows)
                {
                    list.Add(new EventLog
                    {
                        ID = row["Id"].ToString(),
                        Time = clsCommon.ToDateTime(row["LogDate"]).ToString("yyyy-MM-dd") + " " + row["Time"],
                        DoorName = row["Door"].ToString(),
                        userid = row["UserId"].ToString(),
                        username = row["Name"].ToString(),
                        description = row["Temperature"].ToString(),
                        Flag = row["Mask"].ToString(),
                        PersonImagePath = row["Photo"].ToString()
                    });
                    lLastID = Math.Max(lLastID, clsCommon.ToInt(row["Id"]));
                }
            }
            return list;
        }

        /// <summary>Fills a row of the health monitor's table from one health-screening record.</summary>
        public static DataRow GetMonitoringHealthDataRow(DataRow row, EventLog log)
        {
            row["id"] = log.ID;
            row["checkin"] = clsCommon.ToDateTimeFormatByCalendarType(log.Time, SystemSettings.DateTimeFormat);
            row["doorid"] = log.DoorId;
            row["doorname"] = log.DoorName;
            row["userid"] = log.userid;
            row["username"] = log.username;
            row["temperature"] = log.description;
            double dTemperature;
            row["sensor"] = double.TryParse(log.description, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dTemperature) ? (object)dTemperature : DBNull.Value;
            row["mask"] = log.Flag;
            row["verification"] = clsCommon.ToInt(log.Flag);
            row["LOGPHOTOA15877BF4D4DAG5D02EG485BGA79E1B0F78"] = log.PersonImagePath;
            return row;
        }

        /// <summary>The device's name by its ID given as text.</summary>
        public static string GetDeviceNameByDeviceID(string sDeviceID)
        {
            return GetDeviceNameByDeviceID(clsCommon.ToInt(sDeviceID));
        }

        /// <summary>Adds a visual map of that name (no background yet) and gives its ID; 0 when it can't be added.</summary>
        public static int InsertNewVisualMap(string sName)
        {
            Dictionary<string, object> dictParams = Params("@name", (sName ?? string.Empty).Trim());
            if (!clsCommon.SQLUpdateCommand("INSERT INTO visualmap (VisualMapName) VALUES (@name)", dictParams))
                return 0;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(VisualMapID) FROM visualmap WHERE VisualMapName = @name", dictParams));
        }

        /// <summary>Removes the visual map and the doors placed on it.</summary>
        public static bool DeleteVisualMap(string sVisualMapID)
        {
            Dictionary<string, object> dictParams = Params("@map", clsCommon.ToInt(sVisualMapID));
            return clsCommon.SQLUpdateCommand("DELETE FROM visualmapdoor WHERE VisualMapID = @map", dictParams)
                && clsCommon.SQLUpdateCommand("DELETE FROM visualmap WHERE VisualMapID = @map", dictParams);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        #region Attendance photos and downloads

        /// <summary>The highest attendance photo ID; empty when there is none.</summary>
        public static string AttnPhoto_GetLatestID()
        {
            return clsCommon.SQLGetSingleRecord("SELECT MAX(id) FROM attnphoto");
        }

        /// <summary>
        /// The attendance photos of a device (its successful or failed captures), latest first: the
        /// photo ID (lastregid), its time (lastsavedttime, CaptureTime) and user (PIN).
        /// </summary>
        public static DataTable AttnPhoto_GetLatestID(string serialNo, bool isFailed)
        {
            return clsCommon.SQLDataTable("SELECT id AS lastregid, checktime AS lastsavedttime, userid AS PIN, checktime AS CaptureTime FROM attnphoto " +
                "WHERE serialno = @serial AND flag " + (isFailed ? "<>" : "=") + " 'photo' ORDER BY id DESC", P("@serial", serialNo));
        }

        /// <summary>The number of a device's attendance photos after an ID (the ones a download added).</summary>
        public static string AttnPhoto_GetCountLatestDownload(string lastID, string serialNo)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM attnphoto WHERE id > @id AND serialno = @serial",
                P("@id", clsCommon.ToLong(lastID), "@serial", serialNo));
        }

        /// <summary>One attendance photo (also as Photo1).</summary>
        public static DataTable AttnPhoto_GetById(string id)
        {
            return clsCommon.SQLDataTable("SELECT id, serialno, userid, checktime, flag, photo AS Photo, photo AS Photo1 FROM attnphoto WHERE id = @id",
                P("@id", clsCommon.ToLong(id)));
        }

        /// <summary>The INSERT of one attendance photo, values written in, for the batches that callers collect.</summary>
        public static string AuditDataPhoto_CreateQuery(string serialNo, string userID, string checkTime, string flag, string photo)
        {
            return "INSERT INTO attnphoto (serialno, userid, checktime, flag, photo) VALUES (" + Lit(serialNo) + ", " + Lit(userID) + ", " +
                Lit(clsCommon.ToDateTime(checkTime)) + ", " + Lit(flag) + ", " + Lit(photo) + ");";
        }

        /// <summary>Forgets when the device of this serial number was last downloaded.</summary>
        public static bool AuditData_ResetLastDownload(string serialNo)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET LastDownloadTime = NULL WHERE SerialNo = @serial", P("@serial", serialNo));
        }

        /// <summary>When the device of this serial number was last downloaded (empty when never).</summary>
        public static string AuditData_GetLastDownload(string serialNo)
        {
            return clsCommon.SQLGetSingleRecord("SELECT LastDownloadTime FROM device WHERE SerialNo = @serial", P("@serial", serialNo));
        }

        /// <summary>True when the user has an attendance record at this time.</summary>
        public static bool AuditData_CheckExisted(string userID, DateTime checkTime)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM auditdata WHERE userid = @userid AND checktime = @time",
                P("@userid", userID, "@time", checkTime)).ToInt() > 0;
        }

        /// <summary>The user's attendance records, newest first.</summary>
        public static DataTable User_GetAuditData(string userID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM auditdata WHERE userid = @userid ORDER BY checktime DESC", P("@userid", userID));
        }

        /// <summary>
        /// The user's device transactions from one time to another, with the log tab's Time (as
        /// text), DeviceName, DoorNo, DoorName (the device's first door), IC, EvDesc (the
        /// description) and EventDesc (which the tab sets).
        /// </summary>
        public static DataTable User_GetEventLog(string userID, object from, object to)
        {
            return clsCommon.SQLDataTable("SELECT l.*, CAST(l.logtime AS CHAR(100)) AS Time, COALESCE(v.DeviceName, '') AS DeviceName, " +
                "COALESCE((SELECT MIN(o.DoorNo) FROM door o WHERE o.DeviceID = v.DeviceID), '') AS DoorNo, COALESCE((SELECT MIN(o.DoorName) FROM door o WHERE o.DeviceID = v.DeviceID), '') AS DoorName, " +
                "'' AS IC, l.description AS EvDesc, l.description AS EventDesc FROM devicetransactionlog l LEFT JOIN device v ON v.SerialNo = l.serialno " +
                "WHERE l.userid = @userid AND l.logtime BETWEEN @from AND @to ORDER BY l.logtime",
                P("@userid", userID, "@from", clsCommon.ToDateTime(from), "@to", clsCommon.ToDateTime(to)));
        }

        /// <summary>
        /// The user's card log (the audit trail's CardLog entries that clsFuncs.SQLInsertCardLog
        /// writes), latest input first: CardID, CardNo, InputTime and Status ("1"/"0").
        /// </summary>
        public static DataTable User_GetCardLog(string userID)
        {
            return clsCommon.SQLDataTable("SELECT id AS CardID, newvalue AS CardNo, remark AS InputTime, description AS Status FROM audittrail " +
                "WHERE tablename = 'CardLog' AND userid = @userid ORDER BY remark DESC, id DESC", P("@userid", userID));
        }

        #endregion

        #region Access control (further)

        /// <summary>Sets the name or description of a time zone; true when it changed.</summary>
        public static bool Access_UpdateTimeZone(string timeZoneID, string column, string oldValue, string newValue, string changedBy, string action)
        {
            if (oldValue == newValue) return false;
            string old = null;
            return UpdateColumn("timezone", "TimeZoneID", timeZoneID, column.Equals("NAME", StringComparison.OrdinalIgnoreCase) ? "Name" : "Description", newValue, ref old);
        }

        /// <summary>Adds the three time zones of a new time set (named after it), as its Zone1..Zone3 (the access tree adds and removes three door time zone nodes with a time set).</summary>
        public static bool Access_CreateTimeZone(string timeSetID)
        {
            bool ok = true;
            for (int n = 1; n <= 3; n++)
            {
                int zone = InsertAndGetID("timezone", "TimeZoneID", "TS" + timeSetID);
                ok &= zone > 0 && clsCommon.SQLUpdateCommand("UPDATE timeset SET Zone" + n + " = @zone WHERE TimeSetID = @id", P("@zone", zone, "@id", timeSetID.ToInt()));
            }
            return ok;
        }

        /// <summary>The user group of an access group.</summary>
        public static int Access_GetUserGroup(int accessGroupID)
        {
            return GetColumn("accessgroup", "AccessGroupID", accessGroupID.ToString(), "UserGroup").ToInt();
        }

        /// <summary>The members of the access groups (AccessGroupID, also as access_id, and the user).</summary>
        public static DataTable Access_GetAccessGroup_User()
        {
            return clsCommon.SQLDataTable("SELECT g.AccessGroupID, g.AccessGroupID AS access_id, u.* FROM accessgroup_user g INNER JOIN users u ON u.UserID = g.UserID ORDER BY g.AccessGroupID, u.UserID");
        }

        /// <summary>The members of the access groups.</summary>
        public static DataTable Access_User()
        {
            return Access_GetAccess_User();
        }

        /// <summary>Each door with its verify type (DoorID, VerifyID: 0 for none), which pnlVerify's door save looks the doors up in.</summary>
        public static DataTable Access_VerifyType()
        {
            return clsCommon.SQLDataTable("SELECT DoorID, VerifyID FROM door ORDER BY DoorID");
        }

        /// <summary>Gives the door the verify type.</summary>
        public static bool Access_Verify_UpdateDoor(string verifyID, string doorID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE door SET VerifyID = @verify WHERE DoorID = @door", P("@verify", verifyID.ToInt(), "@door", doorID.ToInt()));
        }

        /// <summary>Takes the verify type from the door.</summary>
        public static bool Access_RemoveVerifyType_Door(string doorID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE door SET VerifyID = 0 WHERE DoorID = @door", P("@door", doorID.ToInt()));
        }

        /// <summary>The number of doors that use the verify type.</summary>
        public static int Access_GetVerifyType_DoorCount(string verifyID)
        {
            return Access_GetVerifyCount(verifyID);
        }

        /// <summary>The doors that use the verify type.</summary>
        public static DataTable Access_GetVerifyType_Door(string verifyID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM door WHERE VerifyID = @id ORDER BY DoorName", P("@id", verifyID.ToInt()));
        }

        /// <summary>The ID a new holiday takes (the TCMS migration adds its holidays under it).</summary>
        public static int Access_GetHolidayID()
        {
            return clsCommon.SQLGetSingleRecord("SELECT IFNULL(MAX(HolidayID), 0) + 1 FROM holiday").ToInt();
        }

        /// <summary>The first holiday time zone; 0 when there is none.</summary>
        public static int Access_GetFirstHolidayTZ()
        {
            return clsCommon.SQLGetSingleRecord("SELECT MIN(TimeZoneID) FROM timezone WHERE IsHoliday = 1").ToInt();
        }

        /// <summary>Takes every user out of every access group.</summary>
        public static bool Access_ResetAccessLevel()
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user");
        }

        #endregion

        #region Planner and rosters (further)

        /// <summary>True when the user has a planner day on the date.</summary>
        public static bool Planner_CheckExisted(string userID, DateTime date)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM ts_t_planner WHERE UserID = @userid AND WorkDate = @date",
                P("@userid", userID, "@date", date.Date)).ToInt() > 0;
        }

        /// <summary>
        /// The users that have planner days, as the duty planner's user list reads them: No, EmployeeID, Name,
        /// lName (the last name), Department (its name), GroupID (its ID), RosterGroupID/RosterGroupName (the
        /// user's roster), IssueDate and ExpiryDate; Username and RoleName, which no user row stores: empty.
        /// </summary>
        public static DataTable Planner_GetUser()
        {
            return clsCommon.SQLDataTable("SELECT ROW_NUMBER() OVER (ORDER BY u.UserID) AS No, u.UserID, u.EmployeeID, u.Name, u.LastName AS lName, '' AS Username, "
                + "COALESCE(d.DepartmentName, '') AS Department, '' AS RoleName, u.DepartmentID AS GroupID, NULLIF(u.DutyGroup, '') AS RosterGroupID, r.RosterName AS RosterGroupName, u.IssueDate, u.ExpiryDate "
                + "FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID LEFT JOIN roster r ON r.RosterID = u.DutyGroup "
                + "WHERE u.UserID IN (SELECT p.userid FROM ts_t_planner p) ORDER BY u.UserID");
        }

        /// <summary>All planner days of the user.</summary>
        public static DataTable Planner_GetUserAll(string userID)
        {
            return PlannerRows("WHERE p.UserID = @userid", P("@userid", userID));
        }

        /// <summary>The users' own (not public) planner days.</summary>
        public static DataTable Planner_GetPrivate()
        {
            return PlannerRows("WHERE p.UserID <> ''", P());
        }

        /// <summary>The users on a roster.</summary>
        public static DataTable Roster_GetUser(string rosterID)
        {
            return clsCommon.SQLDataTable("SELECT UserID, Name FROM users WHERE DutyGroup = @id ORDER BY UserID", P("@id", rosterID));
        }

        /// <summary>The number of users on a roster.</summary>
        public static int Roster_GetUserTotalCount(string rosterID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE DutyGroup = @id", P("@id", rosterID)).ToInt();
        }

        /// <summary>The rosters of a comma-separated list of IDs (RosterNo, RosterName).</summary>
        public static DataTable Roster_GetSelected(string rosterIDs)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLDataTable("SELECT RosterID AS RosterNo, RosterName FROM roster WHERE RosterID IN (" + InList(rosterIDs, p, "r") + ") ORDER BY RosterID", p);
        }

        /// <summary>Sets columns of a roster.</summary>
        public static bool Roster_UpdateMultiRecord(string rosterID, System.Collections.IList columns, System.Collections.IList values)
        {
            bool ok = true;
            for (int i = 0; i < columns.Count && i < values.Count; i++)
                ok &= Roster_UpdateSingleRecord(rosterID, columns[i]?.ToString(), values[i]?.ToString());
            return ok;
        }

        #endregion
        #region Access groups by door and device

        /// <summary>The doors of the access groups (AccessGroupID, also as access_id, door_id and the door).</summary>
        public static DataTable Access_GetAccessGroup_Door()
        {
            return clsCommon.SQLDataTable("SELECT g.AccessGroupID, g.AccessGroupID AS access_id, d.DoorID AS door_id, d.* FROM accessgroup_door g INNER JOIN door d ON d.DoorID = g.DoorID ORDER BY g.AccessGroupID, d.DoorID");
        }

        /// <summary>The access groups that hold doors of the device.</summary>
        public static DataTable Access_GetAccessGroup_Door(string deviceID)
        {
            return clsCommon.SQLDataTable("SELECT g.AccessGroupID, d.DoorID AS door_id, d.* FROM accessgroup_door g INNER JOIN door d ON d.DoorID = g.DoorID " +
                "WHERE d.DeviceID = @device ORDER BY g.AccessGroupID, d.DoorID", P("@device", deviceID.ToInt()));
        }

        /// <summary>The doors of an access group (door_id and the door).</summary>
        public static DataTable Access_GetDoorDisplay(string accessGroupID)
        {
            return clsCommon.SQLDataTable("SELECT d.DoorID AS door_id, d.* FROM accessgroup_door g INNER JOIN door d ON d.DoorID = g.DoorID WHERE g.AccessGroupID = @id ORDER BY d.DoorName",
                P("@id", accessGroupID.ToInt()));
        }

        /// <summary>
        /// The doors of the user's access group as the user's access tab shows them: door_id,
        /// dev_id, door_name, the group's time set in and out (inzone_map_id, inzone_map_name,
        /// outzone_map_id) and doorhh_flag (1 when the time set holds a holiday time zone).
        /// </summary>
        public static DataTable User_GetAllAccessInfo(string accessGroupID)
        {
            return clsCommon.SQLDataTable("SELECT d.DoorID AS door_id, d.DeviceID AS dev_id, d.DoorName AS door_name, g.TimeSetID AS inzone_map_id, COALESCE(t.Name, '') AS inzone_map_name, " +
                "g.TimeSetID AS outzone_map_id, CASE WHEN EXISTS (SELECT 1 FROM timezone z WHERE z.TimeZoneID IN (t.Zone1, t.Zone2, t.Zone3) AND z.IsHoliday = 1) THEN 1 ELSE 0 END AS doorhh_flag " +
                "FROM accessgroup_door ad INNER JOIN door d ON d.DoorID = ad.DoorID INNER JOIN accessgroup g ON g.AccessGroupID = ad.AccessGroupID LEFT JOIN timeset t ON t.TimeSetID = g.TimeSetID " +
                "WHERE ad.AccessGroupID = @id ORDER BY d.DoorName", P("@id", accessGroupID.ToInt()));
        }

        #endregion

        #region Job costing and further user reads

        /// <summary>
        /// The user's punches of a day, for choosing the job of each: the punch's device (DeviceID,
        /// 0 when the device has since been removed; DeviceName, MachineNo), its time of day as Clocking,
        /// its memo as Remark, and IsManual 0 (no screen marks a punch as manual; the list's query
        /// string ticks the devices it names).
        /// </summary>
        public static DataTable JobList_Get(string userID, DateTime day)
        {
            return clsCommon.SQLDataTable("SELECT a.*, COALESCE(v.DeviceID, 0) AS DeviceID, v.DeviceName, v.MachineNo, DATE_FORMAT(a.checktime, '%H:%i') AS Clocking, a.memo AS Remark, 0 AS IsManual FROM auditdata a LEFT JOIN device v ON v.SerialNo = a.serialno " +
                "WHERE a.userid = @userid AND a.checktime >= @from AND a.checktime < @to ORDER BY a.checktime",
                P("@userid", userID, "@from", day.Date, "@to", day.Date.AddDays(1)));
        }

        /// <summary>The user's planner days from one date to another.</summary>
        public static DataTable Roster_GetUserPlanner(string userID, DateTime from, DateTime to)
        {
            return Planner_Get(userID, from, to);
        }

        /// <summary>One column of a department (the users' group).</summary>
        public static string User_GetSingleRecord_ByUserGroup(string departmentID, string column)
        {
            return Department_GetSingleRecord(departmentID, column);
        }

        /// <summary>The number of face templates of the listed users.</summary>
        public static int User_GetFaceTotalCount(string userIDs)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM userface WHERE UserID IN (" + InList(userIDs, p, "u") + ")", p).ToInt();
        }

        #endregion
    }
}

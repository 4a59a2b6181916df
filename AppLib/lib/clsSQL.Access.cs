using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        // Access control: time zones (time spans), time sets (up to three time zones), holiday
        // time zones and holidays, verify types (the verify mode of each week day), and access
        // groups (a time set, their users and doors).

        private static int InsertAndGetID(string table, string idColumn, string name, string extraColumns = "", string extraValues = "", Dictionary<string, object> extra = null)
        {
            Dictionary<string, object> p = extra ?? P();
            p["@name"] = name;
            if (!clsCommon.SQLUpdateCommand("INSERT INTO " + table + " (Name" + extraColumns + ") VALUES (@name" + extraValues + ")", p)) return 0;
            return clsCommon.SQLGetSingleRecord("SELECT MAX(" + idColumn + ") FROM " + table + " WHERE Name = @name", p).ToInt();
        }

        /// <summary>
        /// A time zone's columns with its times as TimeZone and TMZ_Timezone, and as the door time
        /// zone list reads it: intDTZ_TimeZoneID, intTS_ID (its time set), strGRP_Description (its
        /// name), no door (intDTZ_DoorID, intGRP_ID 0, strDRPG_Description empty).
        /// </summary>
        private const string TimeZoneColumns = "z.*, z.TimeSpans AS TimeZone, z.TimeSpans AS TMZ_Timezone, z.TimeZoneID AS intDTZ_TimeZoneID, " +
            "COALESCE(s.TimeSetID, 0) AS intTS_ID, z.Name AS strGRP_Description, 0 AS intDTZ_DoorID, 0 AS intGRP_ID, '' AS strDRPG_Description";

        private static int Count(string sql, Dictionary<string, object> p)
        {
            return clsCommon.SQLGetSingleRecord(sql, p).ToInt();
        }

        /// <summary>
        /// Every time set; its ID and name also as TZ_ID, TZ_Name (the door panel's passage list),
        /// its name as TimeSetName, its time zones as StandardTimeZone ("z1:z2:z3") and no Group
        /// (the time set transfer's tree); row_num, time_id and time_str (the zones) for the access
        /// panel's list; its ID as TimeSet_ID (the keylock export); its ID and name as intTS_ID,
        /// strTS_Description (the access tree).
        /// </summary>
        public static DataTable Access_GetTimeSet()
        {
            return clsCommon.SQLDataTable("SELECT *, TimeSetID AS TZ_ID, Name AS TZ_Name, Name AS TimeSetName, CONCAT(Zone1, ':', Zone2, ':', Zone3) AS StandardTimeZone, '' AS " + Col("Group") +
                ", ROW_NUMBER() OVER (ORDER BY TimeSetID) AS row_num, TimeSetID AS time_id, CONCAT(Zone1, ':', Zone2, ':', Zone3) AS time_str, TimeSetID AS TimeSet_ID, TimeSetID AS intTS_ID, Name AS strTS_Description FROM timeset ORDER BY TimeSetID");
        }

        /// <summary>One time set.</summary>
        public static DataTable Access_GetTimeSet(string timeSetID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM timeset WHERE TimeSetID = @id", P("@id", timeSetID.ToInt()));
        }

        /// <summary>Adds a time set; its new ID, 0 when it was not added.</summary>
        public static int Access_CreateTimeSet(string name)
        {
            return InsertAndGetID("timeset", "TimeSetID", name);
        }

        /// <summary>Sets the times ("HHmmHHmm" a day, as the time set screen builds them) of a time set's first time zone.</summary>
        public static bool Access_TimeSet_UpdateTimeZone_1(string timeSetID, string timeZone)
        {
            return Access_TimeSet_SetZoneTimes(timeSetID, 1, timeZone);
        }

        /// <summary>Sets the times of a time set's second time zone.</summary>
        public static bool Access_TimeSet_UpdateTimeZone_2(string timeSetID, string timeZone)
        {
            return Access_TimeSet_SetZoneTimes(timeSetID, 2, timeZone);
        }

        /// <summary>Sets the times of a time set's third time zone.</summary>
        public static bool Access_TimeSet_UpdateTimeZone_3(string timeSetID, string timeZone)
        {
            return Access_TimeSet_SetZoneTimes(timeSetID, 3, timeZone);
        }

        /// <summary>
        /// Stores the times in the time zone that the time set links under Zone1..3 (TimeSpans,
        /// where the readers of a time set's time zones take them); a time set with none there
        /// gets a new time zone named after it, linked in that place.
        /// </summary>
        private static bool Access_TimeSet_SetZoneTimes(string timeSetID, int zone, string timeZone)
        {
            string column = "Zone" + zone;
            int zoneID = GetColumn("timeset", "TimeSetID", timeSetID.ToInt().ToString(), column).ToInt();
            if (zoneID == 0)
            {
                zoneID = InsertAndGetID("timezone", "TimeZoneID", "TS" + timeSetID);
                if (zoneID == 0 || !clsCommon.SQLUpdateCommand("UPDATE timeset SET " + column + " = @zone WHERE TimeSetID = @id", P("@zone", zoneID, "@id", timeSetID.ToInt())))
                    return false;
            }
            return Access_TimeZone_UpdateTimeZone(zoneID.ToString(), timeZone);
        }

        /// <summary>Removes a time set with its time zones.</summary>
        public static bool Access_RemoveTimeSet(string timeSetID)
        {
            Dictionary<string, object> p = P("@id", timeSetID.ToInt());
            return clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE IsHoliday = 0 AND EXISTS (SELECT 1 FROM timeset s WHERE s.TimeSetID = @id AND timezone.TimeZoneID IN (s.Zone1, s.Zone2, s.Zone3))", p)
                && clsCommon.SQLUpdateCommand("DELETE FROM timeset WHERE TimeSetID = @id", p);
        }

        /// <summary>True when an access group uses the time set.</summary>
        public static bool Access_CheckTimeSetUsed_AccessGroup(string timeSetID)
        {
            return Count("SELECT COUNT(*) FROM accessgroup WHERE TimeSetID = @id", P("@id", timeSetID.ToInt())) > 0;
        }

        /// <summary>True when a zone (a first-card zone's unlock time set) uses the time set.</summary>
        public static bool Access_CheckTimeSetUsed_Zone(string timeSetID)
        {
            return Count("SELECT COUNT(*) FROM zonefirstcardtimeset WHERE TimeSetID = @id", P("@id", timeSetID.ToInt())) > 0;
        }

        /// <summary>The number of time sets.</summary>
        public static int Access_GetTimeSetCount()
        {
            return Count("SELECT COUNT(*) FROM timeset", P());
        }

        /// <summary>Every time zone.</summary>
        public static DataTable Access_GetTimeZone()
        {
            return clsCommon.SQLDataTable("SELECT * FROM timezone ORDER BY TimeZoneID");
        }

        /// <summary>One time zone.</summary>
        public static DataTable Access_GetTimeZone(string timeZoneID)
        {
            return Access_GetTimeZone_ByTimeZoneID(timeZoneID);
        }

        /// <summary>One time zone (its ID also as TZID and TZIndex, its time spans also as WeekInfo and TimeZone, as the time zone panels and the single time set transfer read them).</summary>
        public static DataTable Access_GetTimeZone_ByTimeZoneID(string timeZoneID)
        {
            return clsCommon.SQLDataTable("SELECT *, TimeZoneID AS TZID, TimeZoneID AS TZIndex, TimeSpans AS WeekInfo, TimeSpans AS TimeZone FROM timezone WHERE TimeZoneID = @id", P("@id", timeZoneID.ToInt()));
        }

        /// <summary>One time zone.</summary>
        public static DataTable Access_GetTimeZone_ByTZIndex(string timeZoneID)
        {
            return Access_GetTimeZone_ByTimeZoneID(timeZoneID);
        }

        /// <summary>The time zones of a time set, in its order (the ID also as TimeSetID and the spans as StandardTZ: the slot and time zone the time set transfer gives a terminal).</summary>
        public static DataTable Access_GetTimeZone_ByTimeSetID(string timeSetID)
        {
            return clsCommon.SQLDataTable("SELECT " + TimeZoneColumns + ", z.TimeZoneID AS TZIndex, CONCAT('TZ', n.No) AS TMZ_Day, z.TimeZoneID AS TimeSetID, z.TimeSpans AS StandardTZ " +
                "FROM timeset s INNER JOIN (SELECT 1 AS No UNION ALL SELECT 2 UNION ALL SELECT 3) n " +
                "INNER JOIN timezone z ON z.TimeZoneID = CASE n.No WHEN 1 THEN s.Zone1 WHEN 2 THEN s.Zone2 ELSE s.Zone3 END " +
                "WHERE s.TimeSetID = @id ORDER BY n.No", P("@id", timeSetID.ToInt()));
        }

        /// <summary>The time zones that are not holiday time zones (with row_num, timezone_id and no timezone_type for the access panel's list).</summary>
        public static DataTable Access_GetTimeZone_WithoutHolidayTZ()
        {
            return clsCommon.SQLDataTable("SELECT " + TimeZoneColumns + ", ROW_NUMBER() OVER (ORDER BY z.TimeZoneID) AS row_num, z.TimeZoneID AS timezone_id, '' AS timezone_type FROM timezone z LEFT JOIN timeset s ON z.TimeZoneID IN (s.Zone1, s.Zone2, s.Zone3) " +
                "WHERE z.IsHoliday = 0 ORDER BY z.TimeZoneID");
        }

        /// <summary>
        /// The holiday time zones among the time zones (also HolidayTZID, HolidayTZName,
        /// HolidayTZSegID and no Group, as the time set transfer's tree reads them; row_num,
        /// holtimezone_id and time_str, the time spans, as the access panel's list does; the time
        /// spans as Holiday and its number among them as TMZ_Day, "TZ1".., as the keylock export does;
        /// its ID and name as intZone_ID, strZone_Description, as the access tree does).
        /// </summary>
        public static DataTable Access_GetTimeZone_Holiday()
        {
            return clsCommon.SQLDataTable("SELECT *, TimeZoneID AS HolidayTZID, Name AS HolidayTZName, TimeZoneID AS HolidayTZSegID, '' AS " + Col("Group") +
                ", ROW_NUMBER() OVER (ORDER BY TimeZoneID) AS row_num, TimeZoneID AS holtimezone_id, TimeSpans AS time_str, TimeSpans AS Holiday, " +
                "CONCAT('TZ', ROW_NUMBER() OVER (ORDER BY TimeZoneID)) AS TMZ_Day, TimeZoneID AS intZone_ID, Name AS strZone_Description FROM timezone WHERE IsHoliday = 1 ORDER BY TimeZoneID");
        }

        /// <summary>One holiday time zone (its time spans), with the columns Access_GetTimeZone_ByTimeSetID gives a time set's (the time set transfer merges the two).</summary>
        public static DataTable Access_GetHolidayTimeZone_TZ(string timeZoneID)
        {
            return clsCommon.SQLDataTable("SELECT " + TimeZoneColumns + ", z.TimeZoneID AS TZIndex, z.TimeZoneID AS TimeSetID, z.TimeSpans AS StandardTZ FROM timezone z " +
                "LEFT JOIN timeset s ON z.TimeZoneID IN (s.Zone1, s.Zone2, s.Zone3) WHERE z.TimeZoneID = @id AND z.IsHoliday = 1", P("@id", timeZoneID.ToInt()));
        }

        /// <summary>Sets the time spans of a time zone.</summary>
        public static bool Access_TimeZone_UpdateTimeZone(string timeZoneID, string timeSpans)
        {
            return clsCommon.SQLUpdateCommand("UPDATE timezone SET TimeSpans = @spans WHERE TimeZoneID = @id", P("@spans", timeSpans, "@id", timeZoneID.ToInt()));
        }

        /// <summary>Sets the time spans of a time zone.</summary>
        public static bool Access_TimeZone_UpdateTimeZone_ByTZIndex(string timeZoneID, string timeSpans)
        {
            return Access_TimeZone_UpdateTimeZone(timeZoneID, timeSpans);
        }

        /// <summary>Every holiday time zone.</summary>
        public static DataTable Access_GetHolidayTimeZone()
        {
            return Access_GetTimeZone_Holiday();
        }

        /// <summary>One holiday time zone, its name as Description and its description as Remarks (as pnlTimeZone reads them).</summary>
        public static DataTable Access_GetHolidayTimeZone(string timeZoneID)
        {
            return clsCommon.SQLDataTable("SELECT TimeZoneID, Name, TimeSpans, IsHoliday, Name AS Description, Description AS Remarks FROM timezone WHERE IsHoliday = 1 AND TimeZoneID = @id", P("@id", timeZoneID.ToInt()));
        }

        /// <summary>Adds a holiday time zone; its new ID, 0 when it was not added.</summary>
        public static int Access_CreateHolidayTimeSet(string name)
        {
            return InsertAndGetID("timezone", "TimeZoneID", name, ", IsHoliday", ", 1");
        }

        /// <summary>Removes a holiday time zone.</summary>
        public static bool Access_RemoveHolidayTimeZone(string timeZoneID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE TimeZoneID = @id AND IsHoliday = 1", P("@id", timeZoneID.ToInt()));
        }

        /// <summary>True when a holiday uses the holiday time zone.</summary>
        public static bool Access_CheckHolidayTimeZoneUsed(string timeZoneID)
        {
            return Count("SELECT COUNT(*) FROM holiday WHERE TimeZoneID = @id", P("@id", timeZoneID.ToInt())) > 0;
        }

        /// <summary>The number of holiday time zones.</summary>
        public static int Access_GetHolidayTZCount()
        {
            return Count("SELECT COUNT(*) FROM timezone WHERE IsHoliday = 1", P());
        }

        /// <summary>Every holiday; its ID and first day also as the TCMS migration reads them (h_HolidayID, h_Year, h_Month, h_Day).</summary>
        public static DataTable Access_GetHoliday()
        {
            return clsCommon.SQLDataTable("SELECT *, HolidayID AS h_HolidayID, YEAR(StartDate) AS h_Year, MONTH(StartDate) AS h_Month, DAY(StartDate) AS h_Day FROM holiday ORDER BY StartDate");
        }

        /// <summary>
        /// The holidays that fall in the years from one to another, also as pnlHolidayList's list reads them: the name as
        /// Description, the first day's year as idHolidayDay, the first and last days' month and day (startMonth, startDay,
        /// endMonth, endDay), idHolidayMonth (the ID) and HolidayLocale (none kept).
        /// </summary>
        public static DataTable Access_GetHoliday(int startYear, int endYear)
        {
            return clsCommon.SQLDataTable("SELECT HolidayID, Name, StartDate, EndDate, TimeZoneID, Name AS Description, HolidayID AS idHolidayMonth, YEAR(StartDate) AS idHolidayDay, " +
                "MONTH(StartDate) AS startMonth, DAY(StartDate) AS startDay, MONTH(EndDate) AS endMonth, DAY(EndDate) AS endDay, '' AS HolidayLocale FROM holiday WHERE StartDate <= @to AND EndDate >= @from ORDER BY StartDate",
                P("@from", new System.DateTime(startYear, 1, 1), "@to", new System.DateTime(endYear, 12, 31)));
        }

        /// <summary>Every verify type (with row_num, verifytype_id and no time_str for the access panel's list; VerType_No, VerType_Name and no VerType_Code for the transfer's tree; intType_ID, strType_Name for the access tree).</summary>
        public static DataTable Access_GetVerify()
        {
            return clsCommon.SQLDataTable("SELECT *, ROW_NUMBER() OVER (ORDER BY VerifyID) AS row_num, VerifyID AS verifytype_id, '' AS time_str, VerifyID AS VerType_No, Name AS VerType_Name, '' AS VerType_Code, VerifyID AS intType_ID, Name AS strType_Name FROM verify ORDER BY VerifyID");
        }

        /// <summary>One verify type.</summary>
        public static DataTable Access_GetVerify(string verifyID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM verify WHERE VerifyID = @id", P("@id", verifyID.ToInt()));
        }

        /// <summary>One verify type.</summary>
        public static DataTable Access_GetVerify_Single(string verifyID)
        {
            return Access_GetVerify(verifyID);
        }

        /// <summary>The verify modes of each week day of a verify type.</summary>
        public static DataTable Access_GetVerify_TimeZone(string verifyID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM verifyday WHERE VerifyID = @id ORDER BY Weekday", P("@id", verifyID.ToInt()));
        }

        /// <summary>The verify mode of one week day of a verify type.</summary>
        public static DataTable Access_GetVerify_TimeZone(string verifyID, string weekday)
        {
            return clsCommon.SQLDataTable("SELECT * FROM verifyday WHERE VerifyID = @id AND Weekday = @day", P("@id", verifyID.ToInt(), "@day", weekday.ToInt()));
        }

        /// <summary>
        /// Sets the verify modes (two digits a time zone) of one week day of a verify type and, when
        /// given as "TimeZone&lt;n&gt; = 'HHmmHHmm'", the start and end of one of its time zones.
        /// </summary>
        public static bool Access_Verify_UpdateVerifyType(string verifyID, string weekday, string timeZone, string verifyMode)
        {
            Match zone = Regex.Match(timeZone ?? string.Empty, @"^\s*(TimeZone\d+)\s*=\s*'(\d{8})'\s*$");
            return clsCommon.SQLUpdateCommand("UPDATE verifyday SET VerifyMode = @mode" + (zone.Success ? ", " + zone.Groups[1].Value + " = @zone" : string.Empty) +
                " WHERE VerifyID = @id AND Weekday = @day", P("@id", verifyID.ToInt(), "@day", weekday.ToInt(), "@mode", verifyMode, "@zone", zone.Groups[2].Value));
        }

        /// <summary>Adds a verify type; its new ID, 0 when it was not added.</summary>
        public static int Access_CreateVerify(string name)
        {
            return InsertAndGetID("verify", "VerifyID", name);
        }

        /// <summary>Removes a verify type with its week days.</summary>
        public static bool Access_RemoveVerifyType(string verifyID)
        {
            Dictionary<string, object> p = P("@id", verifyID.ToInt());
            return clsCommon.SQLUpdateCommand("DELETE FROM verifyday WHERE VerifyID = @id", p)
                && clsCommon.SQLUpdateCommand("DELETE FROM verify WHERE VerifyID = @id", p);
        }

        /// <summary>The number of doors that use the verify type.</summary>
        public static int Access_GetVerifyCount(string verifyID)
        {
            return Count("SELECT COUNT(*) FROM door WHERE VerifyID = @id", P("@id", verifyID.ToInt()));
        }

        /// <summary>Every access group (also Access_ID, Access_Name and no Remark or Rec_Status, as the transfer's tree reads them).</summary>
        public static DataTable Access_Get()
        {
            return clsCommon.SQLDataTable("SELECT *, AccessGroupID AS Access_ID, Name AS Access_Name, '' AS Remark, '' AS Rec_Status FROM accessgroup ORDER BY AccessGroupID");
        }

        /// <summary>ID and name of every access group.</summary>
        public static DataTable Access_All_Get_IDName()
        {
            return clsCommon.SQLDataTable("SELECT AccessGroupID, AccessGroupID AS ID, Name FROM accessgroup ORDER BY AccessGroupID");
        }

        /// <summary>One column of an access group (AccessGroup: its name, as the multiple change logs it).</summary>
        public static string Access_AccessGroup_GetSingleRecord(string accessGroupID, string column)
        {
            return GetColumn("accessgroup", "AccessGroupID", accessGroupID, column == "AccessGroup" ? "Name" : column);
        }

        /// <summary>The user group for a new access group: the one after the highest in use (1 for the first).</summary>
        public static int Access_GetUserGroup()
        {
            return Count("SELECT COALESCE(MAX(UserGroup), 0) + 1 FROM accessgroup", P());
        }

        /// <summary>Adds an access group for a user group; its new ID, 0 when it was not added.</summary>
        public static int Access_CreateAccessGroup(string name, int userGroup)
        {
            return InsertAndGetID("accessgroup", "AccessGroupID", name, ", UserGroup", ", @usergroup", P("@usergroup", userGroup));
        }

        /// <summary>Removes an access group with its users and doors.</summary>
        public static bool Access_RemoveAccessGroup(string accessGroupID)
        {
            Dictionary<string, object> p = P("@id", accessGroupID.ToInt());
            return clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE AccessGroupID = @id", p)
                && clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_door WHERE AccessGroupID = @id", p)
                && clsCommon.SQLUpdateCommand("DELETE FROM accessgroup WHERE AccessGroupID = @id", p);
        }

        /// <summary>The users of every access group.</summary>
        public static DataTable Access_GetAccess_User()
        {
            return clsCommon.SQLDataTable("SELECT g.AccessGroupID, u.* FROM accessgroup_user g INNER JOIN users u ON u.UserID = g.UserID ORDER BY g.AccessGroupID, u.UserID");
        }

        /// <summary>The users of an access group.</summary>
        public static DataTable Access_GetAccess_User(string accessGroupID)
        {
            return clsCommon.SQLDataTable("SELECT g.AccessGroupID, u.* FROM accessgroup_user g INNER JOIN users u ON u.UserID = g.UserID WHERE g.AccessGroupID = @id ORDER BY u.UserID",
                P("@id", accessGroupID.ToInt()));
        }

        /// <summary>Puts the user in the access group.</summary>
        public static bool Access_CreateAccessGroup_User(string accessGroupID, string groupName, string userID)
        {
            Dictionary<string, object> p = P("@id", accessGroupID.ToInt(), "@userid", userID);
            return clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE AccessGroupID = @id AND UserID = @userid", p)
                && clsCommon.SQLUpdateCommand("INSERT INTO accessgroup_user (AccessGroupID, UserID) VALUES (@id, @userid)", p);
        }

        /// <summary>Takes the user out of every access group.</summary>
        public static bool Access_RemoveAccessGroup_User(string userID)
        {
            return User_RemoveAccessGroup(userID);
        }

        /// <summary>True when an access group has a user.</summary>
        public static bool AccessUser_GetRowExisted()
        {
            return Count("SELECT COUNT(*) FROM accessgroup_user", P()) > 0;
        }

        /// <summary>The number of users in the access group.</summary>
        public static int Access_GetAccessGroup_UserCount(string accessGroupID)
        {
            return Count("SELECT COUNT(*) FROM accessgroup_user WHERE AccessGroupID = @id", P("@id", accessGroupID.ToInt()));
        }

        /// <summary>The number of doors in the access group.</summary>
        public static int Access_GetAccessGroup_DoorCount(string accessGroupID)
        {
            return Count("SELECT COUNT(*) FROM accessgroup_door WHERE AccessGroupID = @id", P("@id", accessGroupID.ToInt()));
        }
    }
}

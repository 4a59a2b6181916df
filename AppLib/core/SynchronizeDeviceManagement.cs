/*
 * Reads the device, door and access-group rows for the device IDs in ListDevice once, through
 * InitDeviceData, and keeps them as tables. The validity checks and command builders then read
 * those cached tables. Properties such as DBUser and the Get methods query the database again on
 * every call, and each call returns a new table. The Controller_ and Update methods append text
 * from Client calls to the caller's string, each followed by clsConst.b4NextDevice. Some of them
 * count their commands in TotalUserCommand. DisposeObject releases the cached tables and empties
 * ListDevice, so InitDeviceData must run again before the next use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib.lib;

namespace AppLib.core
{
    /// <summary>
    /// The data a device synchronisation sends (devices, doors, users, templates, time zones,
    /// holidays, work codes, access groups), read once for the chosen devices, its checks and the
    /// controller commands built from it.
    /// </summary>
    public class SynchronizeDeviceManagement
    {
        /// <summary>
        /// Device IDs as text; InitDeviceData passes each through clsCommon.ToInt, so only integer
        /// text reaches its SQL.
        /// </summary>
        public List<string> ListDevice = new List<string>();
        public bool HasIngressus { get; set; }
        public bool IsSynchronizeTerminalUser { get; set; }
        public bool IsRebootControllerAfterSync { get; set; }
        /// <summary>
        /// Only Controller_SetAccessLevel and Controller_GetUserInfoWithMulticard increment this,
        /// once per command, and nothing here resets it.
        /// </summary>
        public int TotalUserCommand { get; set; }

        /// <summary>
        /// These three tables are set only by InitDeviceData and set back to null by DisposeObject.
        /// </summary>
        public DataTable DBDeviceData { get; private set; }
        public DataTable DBDoorData { get; private set; }
        public DataTable DBAccessGroupDoorDevice { get; private set; }

        /// <summary>
        /// Every access runs the query again and returns a new table for the caller to dispose.
        /// Only users whose IsTerminated is '0' are included, and a null Photo becomes an empty
        /// Pass.
        /// </summary>
        public DataTable DBUser { get { return clsCommon.SQLDataTable("SELECT u.UserID, u.UserID AS PIN2, u.Name AS DeviceName, u.Password, u.CardNo, IFNULL(u.Photo, '') AS Pass, u.Privilege AS Level, u.Enabled FROM users u WHERE u.IsTerminated = '0' ORDER BY u.UserID"); } }
        /// <summary>
        /// Version 10 and version 9 fingerprint templates come from the same query and differ only
        /// by the version parameter.
        /// </summary>
        public DataTable DBUserFP10 { get { return Templates(10); } }
        public DataTable DBUserFP9 { get { return Templates(9); } }
        public DataTable DBUserFace { get { return clsCommon.SQLDataTable("SELECT UserID AS userCode, FaceIndex AS FID, Template, Length AS Size FROM userface ORDER BY UserID, FaceIndex"); } }
        public DataTable DBTimezone { get { return clsCommon.SQLDataTable("SELECT TimeZoneID AS tz_index, TimeSpans AS tz_value, Name FROM timezone ORDER BY TimeZoneID"); } }
        public DataTable DBHolidayGlobalization { get { return clsSQL.Access_GetHoliday(); } }
        public DataTable DBRemark { get { return clsCommon.SQLDataTable("SELECT WorkCode, Remark FROM remark WHERE WorkCode <> '' ORDER BY RemarkID"); } }

        private static DataTable Templates(int iVersion)
        {
            // Size is computed from the stored template's length, not read from a column.
            return clsCommon.SQLDataTable("SELECT UserID AS userCode, FingerIndex AS FID, Template, LENGTH(Template) AS Size FROM usertemplate WHERE Version = @version ORDER BY UserID, FingerIndex",
                new Dictionary<string, object> { { "@version", iVersion } });
        }

        /// <summary>Reads the devices of ListDevice, their doors and the access groups that use those doors.</summary>
        public void InitDeviceData()
        {
            // For example, ListDevice {"3","7"} gives "3,7". An empty list gives "0" through
            // DefaultIfEmpty, so the IN clauses below remain valid SQL.
            string sIDs = string.Join(",", ListDevice.Select(s => clsCommon.ToInt(s).ToString()).DefaultIfEmpty("0"));
            // The constant '' columns and the repeated aliases (id_device, communication_mode,
            // comm_key_new) give the table every column name its readers expect. DoorCount is
            // counted per device by a subquery.
            DBDeviceData = clsCommon.SQLDataTable("SELECT d.DeviceID AS tblDevice_ID, d.DeviceID AS id_device, d.IPAddress, d.IPAddress2 AS ipAddress2, d.URL AS domain, d.CommMode AS communicationMode, d.CommMode AS communication_mode, d.PortForwarding, '' AS NewIPAddress, '' AS new_ipaddress,"
                + " (SELECT COUNT(*) FROM door r WHERE r.DeviceID = d.DeviceID) AS DoorCount, d.Enabled AS EnabledFlag, d.ConnectionStatus AS StatusFlag, d.ActivationKey, d.LicenseKey AS AcInfo,"
                + " d.SerialNo AS serial, d.Port, d.SerialPort AS comport, d.Baudrate, d.CommKey AS comm_key, d.CommKey AS comm_key_new, '' AS gateway, '' AS subnet, d.MachineNo AS machine_no, '' AS algver,"
                + " '' AS wiegand_out_format, '' AS wiegand_out_plwdth, '' AS wiegand_out_plintrvl, '' AS wiegand_output, '' AS wiegand_in_format, '' AS wiegand_in, '' AS wiegand_in_plwdth, '' AS wiegand_in_plintrvl, '' AS wiegand_in_bits, '' AS wiegand_input,"
                + " '' AS fp_11match, '' AS fp_1nmatch, '' AS fp_only_11_verify, '' AS fp_cardonly, '' AS idle_action, '' AS idle_time, '' AS power_on_time, '' AS power_off_time, '' AS save_att_flag, '' AS save_falselog,"
                + " '' AS antipassback_state, '' AS master_state, '' AS face_flag, '' AS face_algvr, '' AS face_11match, '' AS face_1nmatch, d.Model, '' AS h2i_admin_cardno"
                + " FROM device d WHERE d.DeviceID IN (" + sIDs + ")");
            // Rows are ordered by device and then DoorNo, so each device's doors come back grouped
            // in door-number order.
            DBDoorData = clsCommon.SQLDataTable("SELECT r.DoorID, r.DeviceID AS id_device, r.DoorNo, r.VerifyID, r.DoorPassageTZ AS tz_keepgroup, r.DoorPsgHolidayTZ AS tz_passage_holiday, '' AS tz_activate_holiday, r.LockOpenDuration AS lock_on,"
                + " r.DoorSensor AS alarm, r.DoorSensor AS sensor_mode, r.DoorStatusDelay AS sensor_delay, r.ErrorTimesAlarm AS alarm_count_failverify, r.Duress11 AS door_alarm_1_1, r.Duress1N AS door_alarm_1_n,"
                + " r.DuressPwd AS door_alarm_pwd, r.DuressAlarmDelay AS door_alarm_delay, r.IIDFullAccess, r.VerifyMode FROM door r WHERE r.DeviceID IN (" + sIDs + ") ORDER BY r.DeviceID, r.DoorNo");
            // Returns one row for each pairing of an access group with a door on a chosen device;
            // job_type and holiday_valid are fixed values.
            DBAccessGroupDoorDevice = clsCommon.SQLDataTable("SELECT g.AccessGroupID AS id_access, g.TimeSetID AS id_timeset, 0 AS holiday_valid, r.VerifyID AS verify_style, r.DeviceID AS id_device, r.DoorID, '1' AS job_type"
                + " FROM accessgroup g INNER JOIN accessgroup_door ad ON ad.AccessGroupID = g.AccessGroupID INNER JOIN door r ON r.DoorID = ad.DoorID WHERE r.DeviceID IN (" + sIDs + ")");
        }

        public void DisposeObject()
        {
            // The null check lets this run even when InitDeviceData never ran.
            foreach (DataTable dt in new[] { DBDeviceData, DBDoorData, DBAccessGroupDoorDevice })
                if (dt != null) dt.Dispose();
            DBDeviceData = DBDoorData = DBAccessGroupDoorDevice = null;
            ListDevice.Clear();
        }

        private DataRow[] Doors(object oDeviceID)
        {
            // Returns an empty array before InitDeviceData, so callers such as IsFullAccessDevice
            // get false and GetDoorVerifyMode gets 0.
            return DBDoorData == null ? new DataRow[0] : DBDoorData.Select("id_device = " + clsCommon.ToInt(oDeviceID.ToString()));
        }

        /// <summary>Whether the device was found among the chosen devices and is enabled.</summary>
        public bool IsValidDevice(string sDeviceID)
        {
            if (DBDeviceData == null) return false;
            DataRow[] dr = DBDeviceData.Select("id_device = " + clsCommon.ToInt(sDeviceID));
            // The device must be among the loaded rows and have an EnabledFlag of exactly 1.
            return dr.Length != 0 && clsCommon.ToInt(dr[0]["EnabledFlag"].ToString()) == 1;
        }

        /// <summary>Whether the device answering has the serial number stored for the device.</summary>
        public bool IsValidDevice(string sDeviceID, string sSerialNo)
        {
            // An empty or null serial is never valid. The comparison trims both sides and ignores
            // case, so " ab12 " matches "AB12".
            if (DBDeviceData == null || string.IsNullOrEmpty(sSerialNo)) return false;
            DataRow[] dr = DBDeviceData.Select("id_device = " + clsCommon.ToInt(sDeviceID));
            return dr.Length != 0 && string.Equals(dr[0]["serial"].ToString().Trim(), sSerialNo.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        public bool IsDeviceEnabledAndConnected(int iEnabledFlag, int iStatusFlag)
        {
            // Both flags must equal 1; for example, (1, 0) gives false.
            return iEnabledFlag == 1 && iStatusFlag == 1;
        }

        public bool IsDeviceUsedInAccessGroup(string sDeviceID)
        {
            return DBAccessGroupDoorDevice != null && DBAccessGroupDoorDevice.Select("id_device = " + clsCommon.ToInt(sDeviceID)).Length != 0;
        }

        /// <summary>Whether the device's doors are in access groups none of which has a member.</summary>
        public bool IsDeviceUsedInAccessGroupAndEmptyUser(string sDeviceID)
        {
            // The cached table settles the first condition without a query. Only then is
            // accessgroup_user counted live, through the doors of this device.
            if (!IsDeviceUsedInAccessGroup(sDeviceID)) return false;
            string sCount = clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM accessgroup_user au INNER JOIN accessgroup_door ad ON ad.AccessGroupID = au.AccessGroupID INNER JOIN door r ON r.DoorID = ad.DoorID WHERE r.DeviceID = @iddevice",
                new Dictionary<string, object> { { "@iddevice", clsCommon.ToInt(sDeviceID) } });
            return clsCommon.ToInt(sCount) == 0;
        }

        /// <summary>Whether a door of the device is marked full access (every user may pass).</summary>
        public bool IsFullAccessDevice(string sDeviceID)
        {
            // Either "1" or clsConst.True marks a door as full access.
            return Doors(sDeviceID).Any(r => r["IIDFullAccess"].ToString() == "1" || r["IIDFullAccess"].ToString() == clsConst.True);
        }

        public DataTable GetAccessLevelUser(string sAccessGroupID)
        {
            // Returns the same columns as DBUser, filtered to members of the group who are not
            // terminated.
            return clsCommon.SQLDataTable("SELECT u.UserID, u.UserID AS PIN2, u.Name AS DeviceName, u.Password, u.CardNo, IFNULL(u.Photo, '') AS Pass, u.Privilege AS Level, u.Enabled FROM users u INNER JOIN accessgroup_user au ON au.UserID = u.UserID WHERE au.AccessGroupID = @idaccess AND u.IsTerminated = '0'",
                new Dictionary<string, object> { { "@idaccess", clsCommon.ToInt(sAccessGroupID) } });
        }

        public int GetUserGroupByAccessID(string sAccessGroupID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT UserGroup FROM accessgroup WHERE AccessGroupID = @idaccess",
                new Dictionary<string, object> { { "@idaccess", clsCommon.ToInt(sAccessGroupID) } }));
        }

        /// <summary>The time zone indexes of the time set, joined with ':'.</summary>
        public string GetTZIndexByTimesetID(string sTimeSetID)
        {
            // Zone1=2, Zone2=0, Zone3=5 gives "2:0:5". An unknown time set gives "0:0:0". The
            // table is disposed after it is read.
            using (DataTable dt = clsCommon.SQLDataTable("SELECT Zone1, Zone2, Zone3 FROM timeset WHERE TimeSetID = @idtimeset",
                new Dictionary<string, object> { { "@idtimeset", clsCommon.ToInt(sTimeSetID) } }))
                return dt.Rows.Count == 0 ? "0:0:0" : string.Join(":", dt.Rows[0].ItemArray.Select(o => o.ToString()));
        }

        /// <summary>The time spans (one a week day) of the time zone that holds the door open.</summary>
        public string[] GetPermenantDoorOpenTimezoneByID(string sTimeZoneID)
        {
            // A missing time zone gives an empty string, so the Split below returns one empty
            // element.
            string sSpans = clsCommon.SQLGetSingleRecord("SELECT TimeSpans FROM timezone WHERE TimeZoneID = @idtz",
                new Dictionary<string, object> { { "@idtz", clsCommon.ToInt(sTimeZoneID) } }) ?? string.Empty;
            // Empty entries are kept, so each span keeps its position: "a;;b" gives ["a", "",
            // "b"].
            return sSpans.Split(new[] { ';', ',' }, StringSplitOptions.None);
        }

        /// <summary>2 when the time zone is a holiday time zone (force open on holidays), else 1.</summary>
        public int GetPermenantDoorOpenTimezoneForceOpenOptByID(string sTimeZoneID)
        {
            // Only an IsHoliday of exactly "1" gives 2. A missing time zone or any other value
            // gives 1.
            return clsCommon.SQLGetSingleRecord("SELECT IsHoliday FROM timezone WHERE TimeZoneID = @idtz",
                new Dictionary<string, object> { { "@idtz", clsCommon.ToInt(sTimeZoneID) } }) == "1" ? 2 : 1;
        }

        public int GetDoorVerifyMode(int iDeviceID)
        {
            DataRow[] dr = Doors(iDeviceID);
            // Takes the VerifyID of the first door row, or 0 when the device has no door rows.
            return dr.Length == 0 ? 0 : clsCommon.ToInt(dr[0]["VerifyID"].ToString());
        }

        /// <summary>The anti-passback mode of the controller's zone (empty when it is in none).</summary>
        public string GetControllerAntipassbackState(int iDeviceID)
        {
            return ZoneMode("ModeAntipassback", iDeviceID);
        }

        /// <summary>The interlocking mode of the controller's zone (empty when it is in none).</summary>
        public string GetControllerInterlockingState(int iDeviceID)
        {
            return ZoneMode("ModeInterlocking", iDeviceID);
        }

        private static string ZoneMode(string sColumn, int iDeviceID)
        {
            // The column name is placed directly into the SQL; the two callers pass only fixed
            // names. The first non-empty value is returned, and null becomes "".
            return clsCommon.SQLGetSingleRecord("SELECT " + sColumn + " FROM zonedevice WHERE DeviceID = @iddevice AND " + sColumn + " <> '' LIMIT 1",
                new Dictionary<string, object> { { "@iddevice", iDeviceID } }) ?? string.Empty;
        }

        /// <summary>Appends the door settings of each door of the controller.</summary>
        public void UpdateDoorDetails(string sDeviceID, ref string sCommand)
        {
            // Appends one command per door, in the order of the cached door rows.
            foreach (DataRow dr in Doors(sDeviceID))
                sCommand += Client.Client_SetAccessControl(clsCommon.ToInt(sDeviceID), dr["DoorNo"], dr["lock_on"], dr["sensor_delay"], dr["tz_keepgroup"]) + clsConst.b4NextDevice;
        }

        public string Controller_SetTimezone(int iDeviceID)
        {
            using (DataTable dt = clsSQL.Access_GetTimeZone())
                return Client.Client_SetTimezone(iDeviceID, clsFuncs.Controller_GetTimeZoneFromDataTable(dt));
        }

        public string Controller_SetHoliday(int iDeviceID)
        {
            // Each holiday row becomes its fields joined by tabs, and the rows are joined by CRLF
            // lines.
            using (DataTable dt = clsSQL.Access_GetHoliday())
                return Client.Client_SetHoliday(iDeviceID, string.Join("\r\n", dt.Rows.Cast<DataRow>().Select(r => string.Join("\t", r.ItemArray))));
        }

        /// <summary>Appends the authorisation of the members of each access group on the controller's doors.</summary>
        public void Controller_SetAccessLevel(int iDeviceID, ref string sCommand)
        {
            // This uses DBAccessGroupDoorDevice without a null check, so InitDeviceData must run
            // first. Each group-and-door row queries its group's members again, so a user in two
            // groups, or on two doors, gets one command for each.
            foreach (DataRow level in DBAccessGroupDoorDevice.Select("id_device = " + iDeviceID))
                using (DataTable dtUser = GetAccessLevelUser(level["id_access"].ToString()))
                    foreach (DataRow user in dtUser.Rows)
                    {
                        sCommand += Client.Client_SetUserAuthorize(iDeviceID, clsFuncs.Controller_GetUserAuthorizeFromDataTable(user["UserID"].ToString(), level["DoorID"].ToString(), clsCommon.ToInt(level["id_timeset"].ToString()))) + clsConst.b4NextDevice;
                        TotalUserCommand++;
                    }
        }

        public void Controller_GetUserInfoWithMulticard(DataRow[] drUser, int iDeviceID, ref string sCommand)
        {
            foreach (DataRow dr in drUser)
            {
                // One command per user, built from tab-separated Pin, CardNo, Password and Name
                // fields.
                sCommand += Client.Client_SetUserInfo(iDeviceID, "Pin=" + dr["UserID"] + "\tCardNo=" + dr["CardNo"] + "\tPassword=" + dr["Password"] + "\tName=" + dr["DeviceName"]) + clsConst.b4NextDevice;
                TotalUserCommand++;
            }
        }

        public void Controller_GetUserFP10(DataRow[] drUser, int iDeviceID, ref string sCommand)
        {
            // All version 10 templates are fetched once and then filtered per user. Apostrophes
            // are doubled for the filter literal, so O'Neil becomes 'O''Neil'.
            using (DataTable dtFP = DBUserFP10)
                foreach (DataRow dr in drUser)
                    foreach (DataRow fp in dtFP.Select("userCode = '" + dr["UserID"].ToString().Replace("'", "''") + "'"))
                        sCommand += Client.Client_SetUserFP(iDeviceID, "Pin=" + dr["UserID"] + "\tFingerID=" + fp["FID"] + "\tSize=" + fp["Size"] + "\tValid=1\tTemplate=" + fp["Template"]) + clsConst.b4NextDevice;
        }

        /// <summary>Appends the authorisation of the users, iBatch users a command.</summary>
        public void Controller_GetUserAuthorize(DataRow[] drUser, int iDeviceID, string sDoors, int iBatch, ref string sCommand)
        {
            // iBatch is the loop step and must be at least 1. For example, 250 users with iBatch
            // 100 give three commands of 100, 100 and 50 rows. These commands do not add to
            // TotalUserCommand.
            for (int i = 0; i < drUser.Length; i += iBatch)
            {
                // Every row uses the same door list and a fixed time set of 1.
                string sRows = string.Join("\r\n", drUser.Skip(i).Take(iBatch).Select(dr => clsFuncs.Controller_GetUserAuthorizeFromDataTable(dr["UserID"].ToString(), sDoors, 1)));
                sCommand += Client.Client_SetUserAuthorize(iDeviceID, sRows) + clsConst.b4NextDevice;
            }
        }
    }
}

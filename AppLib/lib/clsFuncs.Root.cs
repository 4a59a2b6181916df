using System;
using System.Data;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The users not yet synchronised to the terminals after their group changed, of one
        /// kind of change (1 to 6), with their remark (a language key) and whether the change
        /// was acknowledged (Select1).
        /// </summary>
        public static DataTable GetSyncDetailGrid(int iSource)
        {
            return clsCommon.SQLDataTable("SELECT '' AS No, ID, UserID, Remark, CreatedTime, Flag, Flag = '1' AS Select1 FROM logusergroupsync WHERE Source = @source AND Flag <> '1' ORDER BY ID",
                Params("@source", iSource));
        }

        /// <summary>Every change waiting is acknowledged.</summary>
        public static bool UpdateAllLogUserGroupSynchronizeAcknowledge()
        {
            return clsCommon.SQLUpdateCommand("UPDATE logusergroupsync SET Flag = '1'");
        }

        /// <summary>The user's changes are acknowledged, or no longer.</summary>
        public static bool UpdateLogUserGroupSynchronizeFlag(string sUserID, bool isAcknowledged)
        {
            return clsCommon.SQLUpdateCommand("UPDATE logusergroupsync SET Flag = @flag WHERE UserID = @user", Params("@flag", isAcknowledged ? "1" : "0", "@user", sUserID ?? string.Empty));
        }

        /// <summary>A device's name and IP address become the given ones (a migration replacing the terminal).</summary>
        public static bool UpdateDeviceNetworkInfo(string sDeviceID, string sDeviceName, string sIPAddress)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET DeviceName = @name, IPAddress = @ip WHERE DeviceID = @id",
                Params("@name", sDeviceName ?? string.Empty, "@ip", sIPAddress ?? string.Empty, "@id", clsCommon.ToInt(sDeviceID)));
        }

        /// <summary>Stores on the device the activation key that the migrated system held for it (checked as any other key).</summary>
        public static bool InsertDeviceActivationKey(int iDeviceID, string sActivationKey)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET ActivationKey = @key WHERE DeviceID = @id",
                Params("@key", sActivationKey ?? string.Empty, "@id", iDeviceID));
        }


        /// <summary>
        /// A device's name and remark become the ones of the migrated terminal; its card-reader
        /// kind, reader relay, area and hardware group have no place in the device table.
        /// </summary>
        public static bool UpdateDeviceNetworkInfo(string sDeviceID, int iIsCardDevice, string sReaderRelay, string sDisplayName, string sAreaName, string sHWGroup, string sNote)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET DeviceName = @name, Remark = @note WHERE DeviceID = @id",
                Params("@name", sDisplayName ?? string.Empty, "@note", sNote ?? string.Empty, "@id", clsCommon.ToInt(sDeviceID)));
        }

        /// <summary>The value of one pay rate of a remark (by the rate's row number).</summary>
        public static bool UpdateRemarkRate(string sRemarkRateID, string sRateValue)
        {
            return clsCommon.SQLUpdateCommand("UPDATE remarkrate SET RateValue = @value WHERE AutoNumberGenerated = @id",
                Params("@value", sRateValue ?? string.Empty, "@id", clsCommon.ToInt(sRemarkRateID)));
        }

        /// <summary>
        /// Marks the holiday's days in every user's planner (the code is the holiday's name), or in
        /// the listed users' (comma-separated) when some are given; a day a user already has
        /// planned is replaced only when asked.
        /// </summary>
        public static void Planner_AddHoliday(DateTime dtStart, DateTime dtEnd, string sHolidayName, string sUserIDs, bool isReplace)
        {
            System.Collections.Generic.List<string> users = new System.Collections.Generic.List<string>();
            if (string.IsNullOrWhiteSpace(sUserIDs))
            {
                using (DataTable dt = clsCommon.SQLDataTable("SELECT UserID FROM users"))
                    foreach (DataRow row in dt.Rows) users.Add(row["UserID"].ToString());
            }
            else
                foreach (string id in sUserIDs.Split(',')) if (id.Trim().Length > 0) users.Add(id.Trim());

            for (DateTime day = dtStart.Date; day <= dtEnd.Date; day = day.AddDays(1))
                foreach (string user in users)
                {
                    if (clsSQL.Planner_CheckExisted(user, day))
                    {
                        if (!isReplace) continue;
                        clsSQL.Planner_Remove(user, day);
                    }
                    clsSQL.Planner_Create(user, day, sHolidayName ?? string.Empty);
                }
        }

        /// <summary>Stores what the terminals need of a migrated user (password, card, privilege, enabled) and its IC when given.</summary>
        public static bool Migration_InsertUserInfo(ObjUserInfo objUserInfo, string sIC)
        {
            if (objUserInfo == null) return false;
            return Migration_UpdateUserInfo(sIC, objUserInfo.sUsername, objUserInfo.sPassword, objUserInfo.sCardNo, objUserInfo.isEnabled ? "1" : "0",
                objUserInfo.iPrivilege.ToString(), objUserInfo.iUserGroup.ToString(), objUserInfo.sUserID);
        }

        /// <summary>
        /// Stores the IC and name (each when given), password, card number, enabled flag and
        /// privilege (when given) of a migrated user; the user table has no user group.
        /// </summary>
        public static bool Migration_UpdateUserInfo(string sIC, string sName, string sPassword, string sCardNo, string sEnabled, string sPrivilege, string sUserGroup, string sUserID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET IC = CASE WHEN @ic = '' THEN IC ELSE @ic END, Name = CASE WHEN @name = '' THEN Name ELSE @name END, " +
                "Password = @password, CardNo = @card, Enabled = @enabled, Privilege = CASE WHEN @privilege = '' THEN Privilege ELSE @privilegeValue END WHERE UserID = @user",
                Params("@ic", (sIC ?? string.Empty).Trim(), "@name", (sName ?? string.Empty).Trim(), "@password", sPassword ?? string.Empty,
                       "@card", (sCardNo ?? string.Empty).Trim(), "@enabled", clsCommon.ToBoolean(sEnabled) ? 1 : 0, "@privilege", sPrivilege ?? string.Empty,
                       "@privilegeValue", clsCommon.ToInt(sPrivilege), "@user", (sUserID ?? string.Empty).Trim()));
        }


        /// <summary>
        /// The doors as the cloud server's doors: DeviceID (the door's ID), DeviceName, PassModeTimeSetId
        /// (its passage time zone), MagneticTimeout (lock open duration), MeglockMode (sensor),
        /// MeglockTimeout (status delay), DevVMode (verify mode), DuressPIN, MasterPIN (emergency
        /// password) and AlarmOnSensor ("0" when its alarm is off).
        /// </summary>
        public static DataTable Door_GetAccess()
        {
            DataTable dt = new DataTable();
            foreach (string column in new[] { "DeviceID", "DeviceName", "PassModeTimeSetId", "MagneticTimeout", "MeglockMode", "MeglockTimeout", "DevVMode", "DuressPIN", "MasterPIN", "AlarmOnSensor" })
                dt.Columns.Add(column, typeof(string));
            using (DataTable doors = clsCommon.SQLDataTable("SELECT DoorID, DoorName, DoorPassageTZ, LockOpenDuration, DoorSensor, DoorStatusDelay, VerifyMode, " +
                "DuressPassword, EmergencyPassword, DisableAlarm FROM door ORDER BY DoorID"))
                foreach (DataRow r in doors.Rows)
                    dt.Rows.Add(r["DoorID"].ToString(), r["DoorName"].ToString(), clsCommon.ToInt(r["DoorPassageTZ"]).ToString(), clsCommon.ToInt(r["LockOpenDuration"]).ToString(),
                        clsCommon.ToInt(r["DoorSensor"]).ToString(), clsCommon.ToInt(r["DoorStatusDelay"]).ToString(), clsCommon.ToInt(r["VerifyMode"]).ToString(),
                        r["DuressPassword"].ToString(), r["EmergencyPassword"].ToString(), clsCommon.ToBoolean(r["DisableAlarm"]) ? "0" : "1");
            return dt;
        }
    }
}

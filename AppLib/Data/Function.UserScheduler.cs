using System;
using System.Collections.Generic;
using System.Data;
using AppLib.Data.model;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        private const string UserSchedulerColumns = "iUserSchedulerID, iUserSchedulerID AS ID, SystemUserID, Description, iAction, iEnabled, OptUser, OptDepartment, OptDevice, " +
            "OptUserInfo, OptFp, OptFace, OptCardNo, OptPhoto, OptAccess, StartRun, RunTime, CommandStart, CommandExecute";

        /// <summary>Every user scheduler task, newest first.</summary>
        public static List<ObjGridUserScheduler> GetAllListObjUserScheduler()
        {
            List<ObjGridUserScheduler> list = new List<ObjGridUserScheduler>();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT " + UserSchedulerColumns + " FROM userscheduler ORDER BY iUserSchedulerID DESC"))
            {
                foreach (DataRow row in dt.Rows)
                {
                    ObjGridUserScheduler obj = new ObjGridUserScheduler { SystemUserID = clsCommon.ToInt(row["SystemUserID"]) };
                    FillUserScheduler(obj, row);
                    list.Add(obj);
                }
            }
            return list;
        }

        /// <summary>The task with that ID (an empty task when there is none).</summary>
        public static objUserScheduler GetUserSchedulerByUserSchedulerID(int iUserSchedulerID)
        {
            objUserScheduler obj = new objUserScheduler();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT " + UserSchedulerColumns + " FROM userscheduler WHERE iUserSchedulerID = @id", P("@id", iUserSchedulerID)))
                if (dt.Rows.Count > 0)
                    FillUserScheduler(obj, dt.Rows[0]);
            return obj;
        }

        /// <summary>Stores a new task for the logged-in system user; its new ID, or 0 when it was not stored.</summary>
        public static long InsertUserScheduler(objUserScheduler obj)
        {
            Dictionary<string, object> p = UserSchedulerParameters(obj);
            p["@sysuser"] = IngressLib.SystemSettings.SystemUserID;
            if (!clsCommon.SQLUpdateCommand("INSERT INTO userscheduler (SystemUserID, Description, iAction, iEnabled, OptUser, OptDepartment, OptDevice, OptUserInfo, OptFp, OptFace, " +
                "OptCardNo, OptPhoto, OptAccess, StartRun, RunTime) VALUES (@sysuser, @desc, @action, @enabled, @user, @dept, @device, @userinfo, @fp, @face, @card, @photo, @access, " +
                "@start, @time)", p))
                return 0;
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(iUserSchedulerID) FROM userscheduler"));
        }

        /// <summary>Replaces a task's settings; its run stamps are cleared so that it runs again.</summary>
        public static bool UpdateUserScheduler(objUserScheduler obj, int iUserSchedulerID)
        {
            Dictionary<string, object> p = UserSchedulerParameters(obj);
            p["@id"] = iUserSchedulerID;
            return clsCommon.SQLUpdateCommand("UPDATE userscheduler SET Description = @desc, iAction = @action, iEnabled = @enabled, OptUser = @user, OptDepartment = @dept, " +
                "OptDevice = @device, OptUserInfo = @userinfo, OptFp = @fp, OptFace = @face, OptCardNo = @card, OptPhoto = @photo, OptAccess = @access, StartRun = @start, " +
                "RunTime = @time, CommandStart = '', CommandExecute = '' WHERE iUserSchedulerID = @id", p);
        }

        /// <summary>Deletes one task.</summary>
        public static bool RemoveUserScheduler(int iUserSchedulerID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM userscheduler WHERE iUserSchedulerID = @id", P("@id", iUserSchedulerID));
        }

        /// <summary>The tasks that have run to the end (both run stamps set).</summary>
        public static DataTable GetUserSchedulerAllCompleted()
        {
            return clsCommon.SQLDataTable("SELECT " + UserSchedulerColumns + " FROM userscheduler WHERE CommandStart <> '' AND CommandExecute <> ''");
        }

        /// <summary>Deletes the tasks whose IDs are listed, comma-separated.</summary>
        public static bool RemoveUserSchedulerAllCompleted(string sUserSchedulerIDs)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            string sIn = InParameters(sUserSchedulerIDs, p, true);
            return sIn.Length == 0 || clsCommon.SQLUpdateCommand("DELETE FROM userscheduler WHERE iUserSchedulerID IN (" + sIn + ")", p);
        }

        /// <summary>Sets one setting (the colour) of a scheduler status.</summary>
        public static bool UpdateUserSchedulerStatus(string sStatusID, string sField, string sValue)
        {
            if (!string.Equals(sField, "Color", StringComparison.OrdinalIgnoreCase))
                return false;
            return clsCommon.SQLUpdateCommand("REPLACE INTO userschedulerstatus (StatusID, Color) VALUES (@id, @value)", P("@id", clsCommon.ToInt(sStatusID), "@value", sValue));
        }

        /// <summary>
        /// The enabled task with that ID that is due on the date; sTimeCondition is the caller's
        /// extra condition on the run time (table alias SCH).
        /// </summary>
        public static DataTable GetUserSchedulerCurrentRow(int iUserSchedulerID, string sDate, string sTimeCondition, bool isExecuteOverdue)
        {
            return clsCommon.SQLDataTable("SELECT SCH.*, SCH.iUserSchedulerID AS ID FROM userscheduler SCH WHERE SCH.iUserSchedulerID = @id AND SCH.iEnabled = 1 AND " +
                (isExecuteOverdue ? "SCH.StartRun <= @date" : "SCH.StartRun = @date") + (sTimeCondition ?? string.Empty), P("@id", iUserSchedulerID, "@date", sDate));
        }

        /// <summary>The enabled tasks due on the date; sTimeCondition is the caller's extra condition on the run time (alias SCH).</summary>
        public static DataTable GetUserSchedulerTask(string sDate, string sTimeCondition, bool isExecuteOverdue)
        {
            return clsCommon.SQLDataTable("SELECT SCH.*, SCH.iUserSchedulerID AS ID FROM userscheduler SCH WHERE SCH.iEnabled = 1 AND " +
                (isExecuteOverdue ? "SCH.StartRun <= @date" : "SCH.StartRun = @date") + (sTimeCondition ?? string.Empty), P("@date", sDate));
        }

        /// <summary>True when a task may run now: it has not been started, or it was started and never finished before now.</summary>
        public static bool IsSchedulerValidTask_MDB(string sCommandStart, string sCommandExecute, DateTime dtNow)
        {
            if (!string.IsNullOrWhiteSpace(sCommandExecute))
                return false;
            return string.IsNullOrWhiteSpace(sCommandStart) || clsCommon.ToDateTime(sCommandStart) < dtNow;
        }

        /// <summary>
        /// The users (UserID, DeptID, GroupID, Name, Username) whose user IDs, or whose department
        /// IDs, are listed comma-separated; every user when the list is empty.
        /// </summary>
        public static DataTable GetUserNameByMultipleUserDeptID(string sIDs, bool isUserID, bool includeTerminated)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            string sIn = InParameters(sIDs, p, !isUserID);
            string sql = "SELECT UserID, CAST(DepartmentID AS CHAR) AS DeptID, CAST(DepartmentID AS CHAR) AS GroupID, TRIM(CONCAT(FirstName, ' ', LastName)) AS Name, " +
                "Name AS Username FROM users WHERE 1 = 1" + (includeTerminated ? string.Empty : " AND IsTerminated <> '1'");
            if (sIn.Length > 0)
                sql += (isUserID ? " AND UserID IN (" : " AND DepartmentID IN (") + sIn + ")";
            return clsCommon.SQLDataTable(sql + " ORDER BY UserID", p);
        }

        /// <summary>The devices (SerialNo, DeviceName) whose serial numbers are listed comma-separated; every device when the list is empty.</summary>
        public static DataTable GetDeviceNameByMultipleSerialNo(string sSerialNos)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            string sIn = InParameters(sSerialNos, p, false);
            return clsCommon.SQLDataTable("SELECT SerialNo, DeviceName, DeviceID FROM device" + (sIn.Length > 0 ? " WHERE SerialNo IN (" + sIn + ")" : string.Empty) + " ORDER BY DeviceName", p);
        }

        /// <summary>The names of the devices listed comma-separated by ID or serial number, joined with ", ".</summary>
        public static string GetReportSchedulerDetail_Device(string sDevices)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            string sIn = InParameters(sDevices, p, false);
            if (sIn.Length == 0) return string.Empty;
            List<string> names = new List<string>();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT DeviceName FROM device WHERE CAST(DeviceID AS CHAR) IN (" + sIn + ") OR SerialNo IN (" + sIn + ") ORDER BY DeviceName", p))
                foreach (DataRow row in dt.Rows)
                    names.Add(row[0].ToString());
            return string.Join(", ", names);
        }

        /// <summary>How a user or department ID that no longer exists is shown: the ID (and employee code) marked as not found.</summary>
        public static string GetDisplayForNonExistingUser(string sID, string sEmployeeCode)
        {
            string sWho = string.IsNullOrWhiteSpace(sEmployeeCode) ? sID : sID + " / " + sEmployeeCode;
            return sWho + " (" + clsFuncs.PopulateMultilangual("Not Found") + ")";
        }

        private static void FillUserScheduler(objUserScheduler obj, DataRow row)
        {
            obj.ID = clsCommon.ToInt(row["ID"]);
            obj.Description = row["Description"].ToString();
            obj.iAction = clsCommon.ToInt(row["iAction"]);
            obj.iEnabled = clsCommon.ToInt(row["iEnabled"]);
            obj.Enabled = obj.iEnabled.ToString();
            obj.OptUser = row["OptUser"].ToString();
            obj.OptDepartment = row["OptDepartment"].ToString();
            obj.OptDevice = row["OptDevice"].ToString();
            obj.OptUserInfo = clsCommon.ToInt(row["OptUserInfo"]);
            obj.OptFp = clsCommon.ToInt(row["OptFp"]);
            obj.OptFace = clsCommon.ToInt(row["OptFace"]);
            obj.OptCardNo = clsCommon.ToInt(row["OptCardNo"]);
            obj.OptPhoto = clsCommon.ToInt(row["OptPhoto"]);
            obj.OptAccess = clsCommon.ToInt(row["OptAccess"]);
            obj.StartRun = row["StartRun"].ToString();
            obj.RunTime = row["RunTime"].ToString();
            obj.CommandStart = row["CommandStart"].ToString();
            obj.CommandExecute = row["CommandExecute"].ToString();
        }

        private static Dictionary<string, object> UserSchedulerParameters(objUserScheduler obj)
        {
            return new Dictionary<string, object>
            {
                { "@desc", obj.Description ?? string.Empty }, { "@action", obj.iAction }, { "@enabled", obj.iEnabled },
                { "@user", obj.OptUser ?? string.Empty }, { "@dept", obj.OptDepartment ?? string.Empty }, { "@device", obj.OptDevice ?? string.Empty },
                { "@userinfo", obj.OptUserInfo }, { "@fp", obj.OptFp }, { "@face", obj.OptFace }, { "@card", obj.OptCardNo },
                { "@photo", obj.OptPhoto }, { "@access", obj.OptAccess }, { "@start", obj.StartRun ?? string.Empty }, { "@time", obj.RunTime ?? string.Empty }
            };
        }

        // One parameter for each comma-separated value (quotes dropped); the "@in0, @in1" list, empty when there is none.
        private static string InParameters(string sValues, Dictionary<string, object> p, bool asInt)
        {
            List<string> names = new List<string>();
            foreach (string sValue in (sValues ?? string.Empty).Replace("'", string.Empty).Split(','))
            {
                if (sValue.Trim().Length == 0) continue;
                string sName = "@in" + names.Count;
                p[sName] = asInt ? (object)clsCommon.ToInt(sValue.Trim()) : sValue.Trim();
                names.Add(sName);
            }
            return string.Join(", ", names);
        }
    }
}

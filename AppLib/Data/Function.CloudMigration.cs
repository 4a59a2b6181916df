using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        // The migration windows that bring terminals, users and punches over from another system
        // (the FCC web service, the Webster database, the WelbeRix cloud) into Ingress.

        /// <summary>The first non-empty value of the row under one of the names (the sources name their fields differently).</summary>
        private static string MigrationCell(DataRow row, params string[] names)
        {
            foreach (string name in names)
                if (row.Table.Columns.Contains(name) && row[name] != DBNull.Value && row[name].ToString().Trim() != string.Empty)
                    return row[name].ToString().Trim();
            return string.Empty;
        }

        /// <summary>The serial numbers of the devices in Ingress as a quoted list ("'SN1','SN2'"); empty when there are none.</summary>
        private static string IngressDeviceSerialList()
        {
            List<string> serials = new List<string>();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT SerialNo FROM device WHERE SerialNo <> '' ORDER BY SerialNo"))
                foreach (DataRow row in dt.Rows)
                    serials.Add("'" + row["SerialNo"].ToString().Replace("'", "''") + "'");
            return string.Join(",", serials);
        }

        public static string GetAllIngressWebsterDevice() { return IngressDeviceSerialList(); }

        public static string GetAllIngressWelbeRixDevice() { return IngressDeviceSerialList(); }

        /// <summary>
        /// Brings a terminal over by its serial number: a new one is added (deviceID becomes its
        /// ID, true); an existing one gets the source's name and address when replacing (true) and
        /// is skipped otherwise (false, deviceID its ID).
        /// </summary>
        private static bool SyncMigratedDevice(string serialNo, string name, string ip, string model, ref string deviceID, bool isReplace)
        {
            if (serialNo == string.Empty) return false;
            string existing = clsCommon.SQLGetSingleRecord("SELECT DeviceID FROM device WHERE SerialNo = @sn", P("@sn", serialNo));
            if (clsCommon.ToInt(existing) > 0)
            {
                deviceID = existing;
                if (!isReplace) return false;
                return clsCommon.SQLUpdateCommand("UPDATE device SET DeviceName = @name, IPAddress = CASE WHEN @ip = '' THEN IPAddress ELSE @ip END, " +
                    "Model = CASE WHEN @model = '' THEN Model ELSE @model END WHERE DeviceID = @id",
                    P("@name", name == string.Empty ? serialNo : name, "@ip", ip, "@model", model, "@id", clsCommon.ToInt(existing)));
            }
            long newID = clsFuncs.InsertDevice(ip, string.Empty, 4370, serialNo, "0", name == string.Empty ? serialNo : name, 0, "0", "1", 1, string.Empty);
            if (newID == 0) return false;
            clsFuncs.InsertDeviceStatus(newID, 0);
            if (model != string.Empty)
                clsCommon.SQLUpdateCommand("UPDATE device SET Model = @model WHERE DeviceID = @id", P("@model", model, "@id", (int)newID));
            deviceID = newID.ToString();
            return true;
        }

        public static bool SyncWebsterDeviceIntoIngress(DataRow dr, ref string deviceID, DataTable dtIngressDevice, bool isReplace)
        {
            return SyncMigratedDevice(MigrationCell(dr, "SerialNo", "DEVICE_SERIAL_NO"), MigrationCell(dr, "DEVICE_NAME", "ModuleName", "DeviceName"),
                MigrationCell(dr, "IP_ADDRESS", "IP", "IPAddress"), MigrationCell(dr, "ModuleName", "DeviceModel"), ref deviceID, isReplace);
        }

        public static bool InsertWelbeRixDeviceIntoIngress(DataRow dr, ref string deviceID, DataTable dtTree, bool isReplace, string serialNo)
        {
            string sn = MigrationCell(dr, "SerialNo", "DEVICE_SERIAL_NO");
            return SyncMigratedDevice(sn == string.Empty ? (serialNo ?? string.Empty).Trim() : sn, MigrationCell(dr, "DeviceName", "DEVICE_NAME"),
                MigrationCell(dr, "IPAddress", "IP_ADDRESS", "IP"), MigrationCell(dr, "DeviceModel"), ref deviceID, isReplace);
        }

        /// <summary>The migrated terminal is enabled (or disabled) once its activation is known.</summary>
        public static bool UpdateWebsterDeviceStatus(string deviceID, bool isEnabled)
        {
            return clsFuncs.EnableDevice(clsCommon.ToInt(deviceID), isEnabled);
        }

        /// <summary>
        /// Brings a user over: a new one is added; an existing one is updated only when replacing
        /// (else false). Name, card and password are stored (a password shown masked is kept as it is).
        /// </summary>
        private static bool SyncMigratedUser(string userID, string name, string cardNo, string password, string email, bool isReplace)
        {
            if (userID == string.Empty) return false;
            bool exists = User_CheckUserExisted_UserTableOnly(userID);
            if (exists && !isReplace) return false;
            if (!exists && !clsFuncs.FCCMigration_InsertUser(userID, name == string.Empty ? userID : name, DateTime.Now)) return false;
            bool masked = password.Length > 0 && password.Trim('*').Length == 0;
            return clsCommon.SQLUpdateCommand("UPDATE users SET Name = CASE WHEN @name = '' THEN Name ELSE @name END, CardNo = @card, " +
                "Password = CASE WHEN @masked = 1 THEN Password ELSE @pwd END, Email = CASE WHEN @email = '' THEN Email ELSE @email END WHERE UserID = @user",
                P("@name", name, "@card", cardNo, "@masked", masked ? 1 : 0, "@pwd", password, "@email", email, "@user", userID));
        }

        /// <summary>A user of the Webster/FCC source, with its faces (TemplateData, dwFaceIndex) and fingerprints (Finger, dwFingerIndex).</summary>
        public static bool SyncWebsterUserIntoIngress(DataRow dr, bool isReplace, DataTable dtFace, DataTable dtFinger)
        {
            string userID = MigrationCell(dr, "EmpNo", "EmployeeNo", "id_number");
            if (!SyncMigratedUser(userID, MigrationCell(dr, "EmpName", "user_name"), MigrationCell(dr, "CardNo", "hr_card_number"),
                    MigrationCell(dr, "Password", "password"), string.Empty, isReplace))
                return false;
            if (dtFace != null)
                foreach (DataRow face in dtFace.Rows)
                    if (MigrationCell(face, "TemplateData") != string.Empty)
                        clsSQL.User_InsertFaceTemplate(userID, MigrationCell(face, "TemplateData"), clsCommon.ToInt(MigrationCell(face, "dwFaceIndex")), MigrationCell(face, "TemplateData").Length);
            if (dtFinger != null)
                foreach (DataRow finger in dtFinger.Rows)
                    if (MigrationCell(finger, "Finger") != string.Empty)
                        clsFuncs.InsertUserFP10(userID, MigrationCell(finger, "Finger"), clsCommon.ToInt(MigrationCell(finger, "dwFingerIndex")));
            return true;
        }

        /// <summary>A user of the WelbeRix cloud (userid, name, email).</summary>
        public static bool SyncWelbeRixUserIntoIngress(DataRow dr, bool isReplace)
        {
            return SyncMigratedUser(MigrationCell(dr, "userid", "UserID"), MigrationCell(dr, "name", "Name"), MigrationCell(dr, "cardno", "CardNo"),
                string.Empty, MigrationCell(dr, "email", "Email"), isReplace);
        }

        /// <summary>Stores the source's punches as attendance records; a punch already stored (same user, time and device) is not added again.</summary>
        private static bool InsertMigratedTransactions(DataTable dt, string[] userCols, string[] timeCols, string[] serialCols, string[] typeCols, string[] workCodeCols)
        {
            if (dt == null) return false;
            bool ok = true;
            foreach (DataRow row in dt.Rows)
            {
                string userID = MigrationCell(row, userCols);
                DateTime time = clsCommon.ToDateTime(MigrationCell(row, timeCols));
                if (userID == string.Empty || time == DateTime.MinValue) continue;
                string serial = MigrationCell(row, serialCols);
                if (clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM auditdata WHERE userid = @user AND checktime = @time AND serialno = @sn",
                        P("@user", userID, "@time", time, "@sn", serial))) > 0)
                    continue;
                ok &= clsCommon.SQLUpdateCommand("INSERT INTO auditdata (serialno, userid, checktime, checktype, workcode) VALUES (@sn, @user, @time, @type, @work)",
                    P("@sn", serial, "@user", userID, "@time", time, "@type", MigrationCell(row, typeCols), "@work", MigrationCell(row, workCodeCols) == string.Empty ? "0" : MigrationCell(row, workCodeCols)));
            }
            return ok;
        }

        public static bool InsertWebsterTransactionIntoIngress(DataTable dtTransaction)
        {
            return InsertMigratedTransactions(dtTransaction, new[] { "EmpID", "EMPLOYEE_ID", "EmployeeNo" }, new[] { "LogTime", "LOG_TIME" },
                new[] { "SerialNo", "DEVICE_SERIAL_NO" }, new[] { "VerifyCode", "INOUT_MODE" }, new[] { "WorkCode", "CHECKIN" });
        }

        public static bool InsertWelbeRixTransactionIntoIngress(DataTable dtTransaction)
        {
            return InsertMigratedTransactions(dtTransaction, new[] { "userid", "UserID" }, new[] { "sDate", "LogTime" },
                new[] { "devsn", "SerialNo" }, new[] { "verifycode", "VerifyCode" }, new[] { "workcode", "WorkCode" });
        }

        /// <summary>Runs a query on the Webster database (SQL Server); null when it can't be read.</summary>
        private static DataTable WebsterQuery(string connectionString, string sql, Dictionary<string, object> parameters)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    foreach (KeyValuePair<string, object> p in parameters ?? new Dictionary<string, object>())
                        cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                    DataTable dt = new DataTable();
                    new SqlDataAdapter(cmd).Fill(dt);
                    return dt;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Function", "WebsterQuery", "", ex.Message);
                return null;
            }
        }

        /// <summary>The Webster database's terminals.</summary>
        public static DataTable GetWebsterTerminal(string connectionString)
        {
            return WebsterQuery(connectionString, "SELECT * FROM Terminal", null);
        }

        /// <summary>The Webster database's employees (EmpNo, EmpName, CardNo, Password), of one employee number and terminal when given.</summary>
        public static DataTable GetWebsterUserInfo(string connectionString, string empID, string serialNo)
        {
            return WebsterQuery(connectionString, "SELECT * FROM Employee WHERE (@emp = '' OR EmpNo = @emp) AND (@sn = '' OR SerialNo = @sn)",
                P("@emp", (empID ?? string.Empty).Trim(), "@sn", (serialNo ?? string.Empty).Trim()));
        }

        /// <summary>The fingerprints of a template table of the Webster database, of the listed employees (comma separated, quotes allowed; empty: all).</summary>
        public static DataTable GetWebsterUserFP(string connectionString, string templateTable, string userIDs)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            List<string> names = new List<string>();
            foreach (string id in (userIDs ?? string.Empty).Split(','))
            {
                string s = id.Trim().Trim('\'');
                if (s == string.Empty) continue;
                names.Add("@id" + names.Count);
                parameters[names[names.Count - 1]] = s;
            }
            string sql = "SELECT * FROM [" + (templateTable ?? string.Empty).Replace("]", "]]") + "]" + (names.Count > 0 ? " WHERE EmpNo IN (" + string.Join(", ", names) + ")" : string.Empty);
            return WebsterQuery(connectionString, sql, parameters);
        }

        /// <summary>The Webster database's punches (EmpID, LogTime) in a date range; with onlyNew those after the given transaction ID.</summary>
        public static DataTable GetWebsterTransactionLog(string connectionString, bool onlyNew, string lastTransactionID, string dateStart, string dateEnd)
        {
            return WebsterQuery(connectionString, "SELECT * FROM TransactionLog WHERE (@new = 0 OR TxnID > @txn) AND (@start = '' OR LogTime >= @start) AND (@end = '' OR LogTime <= @end) ORDER BY LogTime",
                P("@new", onlyNew ? 1 : 0, "@txn", clsCommon.ToInt(lastTransactionID), "@start", dateStart ?? string.Empty, "@end", dateEnd ?? string.Empty));
        }

        /// <summary>True when the Webster database answers at that connection string.</summary>
        public static bool WebsterTestConnection(string connectionString)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The FCC web service login: user name, password, whether the FCC database is converted too, and the last transaction read.</summary>
        public static DataTable GetFCCWebLogin()
        {
            return clsCommon.SQLDataTable("SELECT username AS FCC_WebService_Username, password AS FCC_WebService_Password, enabled AS Convert_FCC_DB, " +
                "txnId AS FCC_Last_Transaction_Pointer FROM cloudlogin WHERE Name = 'FCC'");
        }

        public static bool SaveFCCWebLogin(string server, string companyName, string username, string password, string remark)
        {
            return SaveCloudLogin("FCC", server, companyName, username, password, remark);
        }

        /// <summary>Stores one setting of the FCC login: ConvertFCCDB (whether the FCC database is converted) or TxnID (the last transaction read).</summary>
        public static bool UpdateFCCField(string field, string value)
        {
            string column = field == "ConvertFCCDB" ? "enabled" : field == "TxnID" ? "txnId" : field;
            return UpdateCloudLoginField("FCC", column, value);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AppLib.Data.model;
using AppLib.lib;
using AppLib.model;

namespace AppLib.Data
{
    public static partial class Function
    {
        // The export of attendance records (auditdata) to a file or an ODBC data source. The
        // fields that the export screen offers, by their number: column read, header, size.
        private static readonly string[][] AuditExportFields =
        {
            new[] { "1", "userid", "User ID", "10" },
            new[] { "2", "employeeid", "Employee ID", "10" },
            new[] { "3", "name", "Name", "30" },
            new[] { "4", "checkdate", "Date", "10" },
            new[] { "5", "checktimeofday", "Time", "8" },
            new[] { "6", "serialno", "Device ID", "20" },
            new[] { "7", "devicename", "Device Name", "30" },
            new[] { "8", "checktype", "In/Out", "5" },
            new[] { "9", "verifytype", "Verify Type", "10" },
            new[] { "10", "workcode", "Work Code", "10" },
            new[] { "11", "department", "Department", "30" },
        };

        private static string[] AuditExportField(string id)
        {
            return AuditExportFields.FirstOrDefault(f => f[0] == (id ?? string.Empty).Trim());
        }

        /// <summary>The header of an export field (by its number); empty when there is none.</summary>
        public static string export_auditdata_GetField(string id)
        {
            return AuditExportField(id)?[2] ?? string.Empty;
        }

        /// <summary>The column that an export field (by its number) is read from; empty when there is none.</summary>
        public static string export_auditdata_GetColumnName(string id)
        {
            return AuditExportField(id)?[1] ?? string.Empty;
        }

        /// <summary>The width that an export field (by its number) takes by default.</summary>
        public static int export_auditdata_GetSize(string fieldname)
        {
            return clsCommon.ToInt(AuditExportField(fieldname)?[3]);
        }

        /// <summary>The header of a column of the exported records (its own name when it is no export field).</summary>
        public static string GetColumnName(string columnName)
        {
            string[] field = AuditExportFields.FirstOrDefault(f => f[1] == columnName);
            return field != null ? clsFuncs.PopulateMultilangual(field[2]) : columnName;
        }

        /// <summary>Whether an export field (by its number) is in use, as the export screens flag it.</summary>
        private static bool AuditExportFieldInUse(ObjExportAuditData_Type1 inUse, string id)
        {
            switch (id)
            {
                case "1": return inUse.isFirst;
                case "2": return inUse.isSecond;
                case "3": return inUse.isThird;
                case "4": return inUse.isFourth;
                case "5": return inUse.isFifth;
                case "6": return inUse.isSixth;
                case "7": return inUse.isSeventh;
                case "8": return inUse.isNinth;
                case "9": return inUse.isEighth;
                case "10": return inUse.isTenth;
                default: return inUse.isEleventh;
            }
        }

        /// <summary>The export fields not in use yet: fieldname is the number, Header the header.</summary>
        public static ObservableCollection<DefaultColumnName> GetFields_Type1(ObjExportAuditData_Type1 inUse)
        {
            ObservableCollection<DefaultColumnName> fields = new ObservableCollection<DefaultColumnName>();
            foreach (string[] f in AuditExportFields)
                if (!AuditExportFieldInUse(inUse, f[0]))
                    fields.Add(new DefaultColumnName { fieldname = f[0], Header = clsFuncs.PopulateMultilangual(f[2]), ActualHeader = f[2] });
            return fields;
        }

        /// <summary>"col IN (@p0, @p1, ...)" for a comma-separated list (quoted or not); "1 = 1" when it is empty.</summary>
        private static string AuditInList(string column, string list, Dictionary<string, object> parameters, string prefix)
        {
            List<string> names = new List<string>();
            foreach (string item in (list ?? string.Empty).Split(','))
            {
                string v = item.Trim().Trim('\'');
                if (v == string.Empty) continue;
                string name = "@" + prefix + names.Count;
                parameters[name] = v;
                names.Add(name);
            }
            return names.Count == 0 ? "1 = 1" : column + " IN (" + string.Join(", ", names) + ")";
        }

        /// <summary>
        /// The records of a period (from inclusive, to exclusive) of the listed users and devices
        /// (all when a list is empty); bIsInvalid gives the records of IDs that are no user.
        /// </summary>
        private static DataTable AuditExportRecords(string sUserList, string sDeviceList, string sDateFrom, string sDateTo, bool bIsInvalid)
        {
            Dictionary<string, object> p = new Dictionary<string, object> { { "@from", clsCommon.ToDateTime(sDateFrom) }, { "@to", clsCommon.ToDateTime(sDateTo) } };
            string sql = "SELECT a.userid, IFNULL(u.EmployeeID, '') AS employeeid, IFNULL(u.Name, '') AS name, IFNULL(u.FirstName, '') AS firstname," +
                " IFNULL(u.LastName, '') AS lastname, DATE_FORMAT(a.checktime, '%Y-%m-%d') AS checkdate, DATE_FORMAT(a.checktime, '%H:%i:%s') AS checktimeofday," +
                " a.checktime, a.serialno, IFNULL(d.DeviceName, '') AS devicename, a.checktype, a.verifytype, a.workcode, IFNULL(u.DepartmentID, '') AS department" +
                " FROM auditdata a LEFT JOIN users u ON u.UserID = a.userid LEFT JOIN device d ON d.SerialNo = a.serialno" +
                " WHERE a.checktime >= @from AND a.checktime < @to AND " + AuditInList("a.userid", sUserList, p, "u") +
                " AND " + AuditInList("a.serialno", sDeviceList, p, "d") + (bIsInvalid ? " AND u.UserID IS NULL" : " AND u.UserID IS NOT NULL") +
                " ORDER BY a.checktime, a.userid";
            return clsCommon.SQLDataTable(sql, p);
        }

        /// <summary>
        /// The records of a period with the export fields in use, a column each (named as
        /// export_auditdata_GetColumnName names them), all as text; iTotalPageCount gets the
        /// number of records.
        /// </summary>
        public static DataTable ExportAuditData_GetTable_Type1(string sUserList, string sDeviceList, string sDateFrom, string sDateTo, ObjExportAuditData_Type1 inUse, bool bAsText, ref int iTotalPageCount, bool bIsInvalid)
        {
            DataTable result = new DataTable();
            string[][] fields = AuditExportFields.Where(f => AuditExportFieldInUse(inUse, f[0])).ToArray();
            foreach (string[] f in fields) result.Columns.Add(f[1], typeof(string));
            using (DataTable records = AuditExportRecords(sUserList, sDeviceList, sDateFrom, sDateTo, bIsInvalid))
                foreach (DataRow r in records.Rows)
                    result.Rows.Add(fields.Select(f => (object)r[f[1]].ToString()).ToArray());
            iTotalPageCount = result.Rows.Count;
            return result;
        }

        /// <summary>The records of a period, as read (auditdata with the user's and the device's names).</summary>
        public static DataTable AuditData_GetAuditDataType2(string sUserList, string sDeviceList, string sDateFrom, string sDateTo, bool bIsInvalid)
        {
            return AuditExportRecords(sUserList, sDeviceList, sDateFrom, sDateTo, bIsInvalid);
        }

        /// <summary>The listed users (all when the list is empty): UserID, EmployeeID, Name, FirstName, LastName.</summary>
        public static DataTable AuditData_GetExportUser(string sUserList)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            return clsCommon.SQLDataTable("SELECT UserID, EmployeeID, Name, FirstName, LastName FROM users WHERE " + AuditInList("UserID", sUserList, p, "u") + " ORDER BY UserID", p);
        }

        /// <summary>
        /// The devices: Device_ID (as the export scheduler filters them), Name, SerialNo (the ID that the records name),
        /// Ticked (the fourth column, which the device box MultiSelectComboBoxControl.GetDeviceID ticks by position) and
        /// InSNList, the serial again, which that box matches the export's saved device list against.
        /// </summary>
        public static DataTable DeviceID()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID AS Device_ID, DeviceName AS Name, SerialNo, 1 AS Ticked, SerialNo AS InSNList FROM device ORDER BY DeviceID");
        }

        /// <summary>
        /// One record written in an export format given as its tokens (runs of one letter): DD, MM,
        /// YY/YYYY, hh, mm, ss the date and time; T the device, U the user ID (zero-padded to the
        /// run's length), N the name, F the full name (space-padded or cut to it), C in/out, A the
        /// verify type, X the work code; anything else is written as it is.
        /// </summary>
        public static string ExportAuditData_GetRow(DataRow record, DataTable dtDevice, DataTable dtUser, List<string> format)
        {
            DateTime time = clsCommon.ToDateTime(record["checktime"]);
            string userID = record["userid"].ToString();
            DataRow user = dtUser?.Select("UserID = '" + userID.Replace("'", "''") + "'").FirstOrDefault();
            string name = user != null ? user["Name"].ToString() : record["name"].ToString();
            string fullName = user != null ? (user["FirstName"] + " " + user["LastName"]).Trim() : (record["firstname"] + " " + record["lastname"]).Trim();
            StringBuilder sb = new StringBuilder();
            foreach (string token in format ?? new List<string>())
            {
                int n = token.Length;
                switch (token[0])
                {
                    case 'D': sb.Append(time.ToString("dd")); break;
                    case 'M': sb.Append(time.ToString("MM")); break;
                    case 'Y': sb.Append(n == 2 ? time.ToString("yy") : time.ToString("yyyy")); break;
                    case 'h': sb.Append(time.ToString("HH")); break;
                    case 'm': sb.Append(time.ToString("mm")); break;
                    case 's': sb.Append(time.ToString("ss")); break;
                    case 'T': sb.Append(record["serialno"].ToString().PadLeft(n, '0')); break;
                    case 'U': sb.Append(userID.PadLeft(n, '0')); break;
                    case 'N': sb.Append(Fit(name, n)); break;
                    case 'F': sb.Append(Fit(fullName, n)); break;
                    case 'C': sb.Append(Fit(record["checktype"].ToString(), n)); break;
                    case 'A': sb.Append(Fit(record["verifytype"].ToString(), n)); break;
                    case 'X': sb.Append(Fit(record["workcode"].ToString(), n)); break;
                    default: sb.Append(token); break;
                }
            }
            return sb.ToString();
        }

        private static string Fit(string value, int width)
        {
            return value.Length > width ? value.Substring(0, width) : value.PadRight(width);
        }

        /// <summary>The ODBC export settings (Name, Value: DSN, UserName, Password, TableName, ColumnName).</summary>
        public static DataTable GetAuditData_ODBC()
        {
            return clsCommon.SQLDataTable("SELECT Name, Value FROM exportsetting WHERE Code = @code ORDER BY Name", new Dictionary<string, object> { { "@code", "ODBC" } });
        }

        /// <summary>Sets one ODBC export setting (DSN, UserName, Password encoded, TableName).</summary>
        public static bool UpdateAuditData_ODBC(string name, string value)
        {
            return clsSQL.Export_Settings_Create("ODBC", name, value);
        }

        /// <summary>
        /// Writes the exported records (column "Select") into the table (and column, when one is set) of the ODBC
        /// data source that the ODBC settings name (winODBCSetup stores them), after emptying the table unless bAppend; false
        /// when no data source is set.
        /// </summary>
        public static bool ExportAuditDataToOdbc(DataTable dTableExport, bool bAppend)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            using (DataTable dt = GetAuditData_ODBC())
                foreach (DataRow row in dt.Rows) settings[row["Name"].ToString()] = row["Value"].ToString();
            settings.TryGetValue("DSN", out string dsn);
            if (string.IsNullOrEmpty(dsn)) return false;
            settings.TryGetValue("TableName", out string table);
            settings.TryGetValue("ColumnName", out string column);
            if (!Regex.IsMatch(table ?? string.Empty, @"^\w+$") || !Regex.IsMatch(column ?? "Column", @"^\w*$"))
                throw new ArgumentException("Invalid ODBC table or column name");
            settings.TryGetValue("UserName", out string userName);
            settings.TryGetValue("Password", out string password);
            password = PowerBIEncryption.Decode(password);
            using (OdbcConnection conn = new OdbcConnection("DSN=" + dsn + (string.IsNullOrEmpty(userName) ? "" : ";UID=" + userName + ";PWD=" + password)))
            {
                conn.Open();
                if (!bAppend)
                    using (OdbcCommand del = new OdbcCommand("DELETE FROM " + table, conn)) del.ExecuteNonQuery();
                using (OdbcCommand ins = new OdbcCommand("INSERT INTO " + table + (string.IsNullOrEmpty(column) ? "" : " (" + column + ")") + " VALUES (?)", conn))
                {
                    OdbcParameter value = ins.Parameters.Add("@value", OdbcType.VarChar);
                    foreach (DataRow row in dTableExport.Rows)
                    {
                        value.Value = row["Select"].ToString();
                        ins.ExecuteNonQuery();
                    }
                }
            }
            return true;
        }

        /// <summary>The users with records in a month ("yyyyMM"): Person_ID, First_Name, Last_Name, Dept_ID, Dept_Name.</summary>
        public static DataTable ExportAuditData_GetUser_Type3(string period)
        {
            return clsCommon.SQLDataTable("SELECT u.UserID AS Person_ID, u.FirstName AS First_Name, u.LastName AS Last_Name, u.DepartmentID AS Dept_ID," +
                " IFNULL(d.DepartmentName, '') AS Dept_Name FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID" +
                " WHERE EXISTS (SELECT 1 FROM auditdata a WHERE a.userid = u.UserID AND DATE_FORMAT(a.checktime, '%Y%m') = @period) ORDER BY u.UserID",
                new Dictionary<string, object> { { "@period", period } });
        }

        /// <summary>The records of the listed users (all when empty) in a month and a date range: Pers_ID, Shift_Date (yyyyMMdd), Entry (HH:mm).</summary>
        public static DataTable ExportAttn_Type3(string period, string empIds, string cBegin, string cEnd)
        {
            Dictionary<string, object> p = new Dictionary<string, object> { { "@period", period }, { "@from", clsCommon.ToDateTime(cBegin).Date }, { "@to", clsCommon.ToDateTime(cEnd).Date.AddDays(1) } };
            return clsCommon.SQLDataTable("SELECT userid AS Pers_ID, DATE_FORMAT(checktime, '%Y%m%d') AS Shift_Date, DATE_FORMAT(checktime, '%H:%i') AS Entry FROM auditdata" +
                " WHERE DATE_FORMAT(checktime, '%Y%m') = @period AND checktime >= @from AND checktime < @to AND " + AuditInList("userid", empIds, p, "u") +
                " ORDER BY userid, checktime", p);
        }

        /// <summary>The number of levels of the department tree (Dept_ID, Parent_ID) down to the deepest of the selected departments.</summary>
        public static int GetDeepestNodeLevel(DataTable dtDepartments, DataTable dtSelected)
        {
            int deepest = 0;
            foreach (DataRow selected in dtSelected.Rows)
            {
                int level = 0;
                string id = selected["Dept_ID"].ToString();
                HashSet<string> seen = new HashSet<string>();
                while (!string.IsNullOrEmpty(id) && id != "0" && seen.Add(id))
                {
                    level++;
                    DataRow row = dtDepartments.Select("Dept_ID = " + clsCommon.ToInt(id)).FirstOrDefault();
                    id = row?["Parent_ID"].ToString();
                }
                deepest = Math.Max(deepest, level);
            }
            return deepest;
        }
    
        /// <summary>
        /// The export of records to an Excel file through NPOI. NPOI is not part of this build, so
        /// ExportToExcel writes nothing and answers false, and the callers export through the grid.
        /// </summary>
        public static class ExportWithNPOI
        {
            public static bool ExportToExcel(DataTable dt, string path)
            {
                return false;
            }
        }
    
        /// <summary>Writes records as text, a line each, the columns separated by tabs.</summary>
        public static bool ExportText_UBS(DataTable dt, string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return false;
            StringBuilder sb = new StringBuilder();
            foreach (DataRow row in dt.Rows)
                sb.AppendLine(string.Join("\t", row.ItemArray.Select(v => Convert.ToString(v))));
            System.IO.File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
            return true;
        }

        /// <summary>
        /// Writes the rows into a table of an ODBC data source (the database), its columns named
        /// as the rows' columns, after emptying it unless bAppend.
        /// </summary>
        public static bool ExportAttendanceSheetToAccessDB_Odbc(string dataSource, string username, string password, DataTable data, string tableName, bool bAppend)
        {
            if (!Regex.IsMatch(tableName ?? string.Empty, @"^\w+$") || data.Columns.Cast<DataColumn>().Any(c => !Regex.IsMatch(c.ColumnName, @"^\w+$")))
                throw new ArgumentException("Invalid table or column name");
            using (OdbcConnection conn = new OdbcConnection("DSN=" + dataSource + (string.IsNullOrEmpty(username) ? "" : ";UID=" + username + ";PWD=" + password)))
            {
                conn.Open();
                if (!bAppend)
                    using (OdbcCommand del = new OdbcCommand("DELETE FROM " + tableName, conn)) del.ExecuteNonQuery();
                string columns = string.Join(", ", data.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                string marks = string.Join(", ", data.Columns.Cast<DataColumn>().Select(c => "?"));
                using (OdbcCommand ins = new OdbcCommand("INSERT INTO " + tableName + " (" + columns + ") VALUES (" + marks + ")", conn))
                {
                    foreach (DataColumn c in data.Columns) ins.Parameters.Add("@" + c.ColumnName, OdbcType.VarChar);
                    foreach (DataRow row in data.Rows)
                    {
                        for (int i = 0; i < data.Columns.Count; i++) ins.Parameters[i].Value = Convert.ToString(row[i]);
                        ins.ExecuteNonQuery();
                    }
                }
            }
            return true;
        }
    }
}

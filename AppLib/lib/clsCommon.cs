using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using AppLib.IngressLib;
using MySqlConnector;

namespace AppLib.lib
{
    /// <summary>
    /// Conversions and the data access that the screens use. The ADO.NET provider is the one
    /// that SystemSettings.Database names, with SystemSettings.ConnectionString.
    /// </summary>
    public static class clsCommon
    {
        #region Conversions

        /// <summary>Any value as int; what does not parse (null, DBNull, text) gives 0.</summary>
        public static int ToInt(this object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            if (value is bool b) return b ? 1 : 0;
            string s = value.ToString().Trim();
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)
                && d >= int.MinValue && d <= int.MaxValue) return (int)d;
            return 0;
        }

        /// <summary>"1", "true", "yes", "y" (any case) and non-zero numbers are true; the rest false.</summary>
        public static bool ToBoolean(this object value)
        {
            if (value == null || value == DBNull.Value) return false;
            if (value is bool b) return b;
            string s = value.ToString().Trim().ToUpperInvariant();
            if (s == "TRUE" || s == "YES" || s == "Y" || s == "T") return true;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d != 0;
            return false;
        }

        /// <summary>Any value as DateTime, read in the current culture, then invariant; else DateTime.MinValue.</summary>
        public static DateTime ToDateTime(this object value)
        {
            if (value == null || value == DBNull.Value) return DateTime.MinValue;
            if (value is DateTime dt) return dt;
            string s = value.ToString().Trim();
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)) return dt;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) return dt;
            return DateTime.MinValue;
        }

        /// <summary>Drops the last <paramref name="count"/> characters; a shorter text becomes empty.</summary>
        public static string RemoveLastChar(string value, int count)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            return value.Length <= count ? string.Empty : value.Substring(0, value.Length - count);
        }

        /// <summary>True when the text is a literal IPv4 address (four numbers 0-255).</summary>
        public static bool IsIP(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return false;
            string[] parts = value.Trim().Split('.');
            if (parts.Length != 4) return false;
            foreach (string p in parts)
            {
                if (p.Length == 0 || p.Length > 3 || !int.TryParse(p, NumberStyles.None, CultureInfo.InvariantCulture, out int n) || n > 255)
                    return false;
            }
            return true;
        }

        /// <summary>Resolves a host name to its first IPv4 address; empty when it cannot be resolved.</summary>
        public static string GetIpAddressByURL(string url)
        {
            try
            {
                string host = url.Trim();
                if (Uri.TryCreate(host, UriKind.Absolute, out Uri uri) && !string.IsNullOrEmpty(uri.Host)) host = uri.Host;
                foreach (IPAddress ip in Dns.GetHostAddresses(host))
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork) return ip.ToString();
                }
            }
            catch { }
            return string.Empty;
        }

        /// <summary>The date/time in SystemSettings.DateTimeFormat and the chosen calendar.</summary>
        public static string ToDateTimeFormatByCalendarType(DateTime value)
        {
            return ToDateTimeFormatByCalendarType(value, SystemSettings.DateTimeFormat);
        }

        /// <summary>
        /// The date/time in <paramref name="format"/>, with year, month and day taken from the
        /// calendar that SystemSettings.Calendar names; time parts and the rest of the pattern are
        /// formatted as usual.
        /// </summary>
        public static string ToDateTimeFormatByCalendarType(DateTime value, string format)
        {
            if (string.IsNullOrEmpty(format)) format = "G";
            if (SystemSettings.Calendar != CalendarType.Ethiopian) return value.ToString(format);
            ToEthiopian(value, out int y, out int m, out int d);
            // Date tokens outside quotes become quoted literals of the calendar's numbers.
            string pattern = Regex.Replace(format, "'[^']*'|yyyy|yy|MM|M(?!M)|dd(?!d)|(?<!d)d(?!d)", t =>
            {
                switch (t.Value)
                {
                    case "yyyy": return "'" + y.ToString("0000") + "'";
                    case "yy": return "'" + (y % 100).ToString("00") + "'";
                    case "MM": return "'" + m.ToString("00") + "'";
                    case "M": return "'" + m + "'";
                    case "dd": return "'" + d.ToString("00") + "'";
                    case "d": return "'" + d + "'";
                    default: return t.Value;
                }
            });
            return value.ToString(pattern);
        }

        /// <summary>Ethiopian year, month (1-13) and day of a Gregorian date, by day numbers.</summary>
        private static void ToEthiopian(DateTime value, out int year, out int month, out int day)
        {
            // Julian day number of the date, then counted from the Ethiopian epoch (JDN 1723856).
            int a = (14 - value.Month) / 12, yy = value.Year + 4800 - a, mm = value.Month + 12 * a - 3;
            int jdn = value.Day + (153 * mm + 2) / 5 + 365 * yy + yy / 4 - yy / 100 + yy / 400 - 32045;
            int r = (jdn - 1723856) % 1461, n = (r % 365) + 365 * (r / 1460);
            year = 4 * ((jdn - 1723856) / 1461) + r / 365 - r / 1460;
            month = n / 30 + 1;
            day = n % 30 + 1;
        }

        #endregion

        #region Data access

        /// <summary>A new, closed connection of the provider that SystemSettings.Database names (to SystemSettings.ConnectionString unless given).</summary>
        internal static DbConnection CreateConnection(string connectionString = null)
        {
            connectionString = connectionString ?? SystemSettings.ConnectionString;
            switch (SystemSettings.Database)
            {
                case DatabaseType.MySQL: return new MySqlConnection(connectionString);
                case DatabaseType.MSSQLServer: return new SqlConnection(connectionString);
                case DatabaseType.MDB:
                case DatabaseType.OLEDB: return new OleDbConnection(connectionString);
                case DatabaseType.ODBC: return new System.Data.Odbc.OdbcConnection(connectionString);
                default: throw new NotSupportedException("Database type " + SystemSettings.Database + " is not supported.");
            }
        }

        private static DbCommand CreateCommand(DbConnection connection, string sql, IDictionary<string, object> parameters)
        {
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> p in parameters)
                {
                    DbParameter prm = cmd.CreateParameter();
                    prm.ParameterName = p.Key;
                    prm.Value = p.Value ?? DBNull.Value;
                    cmd.Parameters.Add(prm);
                }
            }
            return cmd;
        }

        /// <summary>Runs a query and returns its rows; an empty table when it fails.</summary>
        public static DataTable SQLDataTable(string sql)
        {
            return SQLDataTable(sql, null);
        }

        /// <summary>Runs a query with named parameters (@name) and returns its rows; an empty table when it fails.</summary>
        internal static DataTable SQLDataTable(string sql, IDictionary<string, object> parameters)
        {
            DataTable dt = new DataTable();
            try
            {
                using (DbConnection con = CreateConnection())
                {
                    con.Open();
                    using (DbCommand cmd = CreateCommand(con, sql, parameters))
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        dt.Load(reader);
                    }
                }
            }
            catch { }
            return dt;
        }

        /// <summary>The first column of the first row as text; empty when there is none or the query fails.</summary>
        public static string SQLGetSingleRecord(string sql)
        {
            return SQLGetSingleRecord(sql, null);
        }

        internal static string SQLGetSingleRecord(string sql, IDictionary<string, object> parameters)
        {
            try
            {
                using (DbConnection con = CreateConnection())
                {
                    con.Open();
                    using (DbCommand cmd = CreateCommand(con, sql, parameters))
                    {
                        object o = cmd.ExecuteScalar();
                        return o == null || o == DBNull.Value ? string.Empty : o.ToString();
                    }
                }
            }
            catch { }
            return string.Empty;
        }

        /// <summary>Runs a statement; true when it ran.</summary>
        public static bool SQLUpdateCommand(string sql)
        {
            return SQLUpdateCommand(sql, null);
        }

        /// <summary>Runs a statement with named parameters (@name); true when it ran.</summary>
        internal static bool SQLUpdateCommand(string sql, IDictionary<string, object> parameters)
        {
            try
            {
                using (DbConnection con = CreateConnection())
                {
                    con.Open();
                    using (DbCommand cmd = CreateCommand(con, sql, parameters))
                    {
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        #endregion
    }
}

using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.core
{
    /// <summary>
    /// Where the programs get their database connection, and the checks on it.
    /// </summary>
    public static class DatabaseManagement
    {
        // Key of the connection strings that the server hands out and the clients keep.
        private const string ConnectionKey = "AppLib.DatabaseManagement";

        /// <summary>Encrypts a connection string for sending to or keeping by the server.</summary>
        public static string Encrypt(string value)
        {
            return FTEncryption.Mobile_GetEncryptedRequestData(value, ConnectionKey);
        }

        /// <summary>Decrypts what Encrypt made; empty text when it is not such data.</summary>
        public static string Decrypt(string value)
        {
            try { return FTEncryption.Mobile_GetDecryptedRequestData(value.Trim(), ConnectionKey); }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Reads the connection of a program that runs without the application server from
        /// "Database.config" in <paramref name="startupPath"/> (appSettings "ConnectionString" and
        /// "DatabaseType", e.g. MySQL) into SystemSettings; leaves the connection empty when the
        /// file or a key is missing.
        /// </summary>
        public static void GetSoftwareConnection(string startupPath)
        {
            SystemSettings.ConnectionString = string.Empty;
            try
            {
                ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(startupPath, "Database.config") };
                if (!File.Exists(map.ExeConfigFilename)) return;
                Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                string connection = configuration.AppSettings.Settings["ConnectionString"]?.Value ?? string.Empty;
                string type = configuration.AppSettings.Settings["DatabaseType"]?.Value ?? string.Empty;
                if (System.Enum.TryParse(type, true, out DatabaseType database) && database != DatabaseType.None)
                {
                    SystemSettings.Database = database;
                    SystemSettings.ConnectionString = connection;
                }
            }
            catch { SystemSettings.ConnectionString = string.Empty; }
        }

        /// <summary>
        /// For an Access database, makes the connection's data source a full path: a relative
        /// file is taken from SystemSettings.ServerPath. Returns that path.
        /// </summary>
        public static string GetMDBPath()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = SystemSettings.ConnectionString };
            string path = builder.ContainsKey("Data Source") ? builder["Data Source"].ToString() : string.Empty;
            if (path != string.Empty && !Path.IsPathRooted(path))
            {
                path = Path.Combine(SystemSettings.ServerPath, path);
                builder["Data Source"] = path;
                SystemSettings.ConnectionString = builder.ConnectionString;
            }
            return path;
        }

        /// <summary>True when SystemSettings.ConnectionString opens.</summary>
        public static bool IsConnectionValid_ConnectionString()
        {
            return IsConnectionValid_ConnectionString(SystemSettings.ConnectionString);
        }

        /// <summary>True when the connection string opens with the provider of SystemSettings.Database.</summary>
        public static bool IsConnectionValid_ConnectionString(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString)) return false;
            try
            {
                using (DbConnection con = clsCommon.CreateConnection(connectionString))
                {
                    con.Open();
                    return true;
                }
            }
            catch { return false; }
        }

        /// <summary>Server, database, user, password and port of a MySQL connection string (empty where absent).</summary>
        public static string[] MYSQL_SplitConnectionStringDetails(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            try { builder.ConnectionString = connectionString; } catch { }
            string Get(params string[] keys)
            {
                foreach (string k in keys)
                    if (builder.TryGetValue(k, out object v)) return v.ToString();
                return string.Empty;
            }
            return new[]
            {
                Get("Server", "Data Source", "Host"),
                Get("Database", "Initial Catalog"),
                Get("User ID", "Uid", "User", "Username"),
                Get("Password", "Pwd"),
                Get("Port")
            };
        }
        /// <summary>The pattern of date-time literals in Access (Jet) SQL, e.g. #2024-01-31 08:00:00#.</summary>
        public const string c_JetDateTimeFormat = "#yyyy-MM-dd HH:mm:ss#";

        /// <summary>
        /// Runs a batch of ";"-separated statements (the programs collect many inserts or updates
        /// and write them at once); true when all ran.
        /// </summary>
        public static bool DAOBatchUpdate_Split(string sql)
        {
            return clsCommon.SQLUpdateCommand_Split(sql);
        }

        /// <summary>A table or column name quoted for the database in use: `name` for MySQL, [name] for the rest.</summary>
        public static string SQL_ReservedWord(string name)
        {
            return SystemSettings.Database == DatabaseType.MySQL ? "`" + name.Replace("`", "``") + "`" : "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>The last error that a query or statement met; null when none did.</summary>
        public static Exception GetLastExceptionInfo()
        {
            return clsCommon.LastException;
        }
    }
}

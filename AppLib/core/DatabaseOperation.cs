using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using AppLib.lib;

namespace AppLib.core
{
    /// <summary>
    /// Backup and restore of the database through SQL (no outside tool): a backup is a text file
    /// "&lt;name&gt;.ingress" that holds one SQL statement a line (each table dropped, created and
    /// filled), and a restore runs such a file a line at a time. Progress goes to the window's
    /// worker: 0 sets the bar's maximum (UserState), 1 says the work is done, any other value is
    /// one step.
    /// </summary>
    public class DatabaseOperation
    {
        /// <summary>The query that lists the tables to back up; "SHOW TABLES" when empty.</summary>
        public string ShowTablesQuery { get; set; }

        /// <summary>Whether a restore stops at the first statement that fails.</summary>
        public bool AbortOnError { get; set; }

        /// <summary>Set when a restore stopped on a failing statement.</summary>
        public bool IsFailRestoreDB { get; set; }

        /// <summary>Cleared to stop the running backup or restore.</summary>
        public bool Progress { get; set; }

        /// <summary>
        /// Writes every table of the database to folder\fileName.ingress and adds the rows
        /// written to numRowsAffected.
        /// </summary>
        public void BackupDatabase(BackgroundWorker worker, string folder, string fileName, ref long numRowsAffected, List<KeyValuePair<string, string>> selectedTables)
        {
            Directory.CreateDirectory(folder);
            using (DbConnection con = clsCommon.CreateConnection())
            {
                con.Open();
                List<string> tables = new List<string>();
                using (DbCommand cmd = con.CreateCommand())
                {
                    cmd.CommandText = string.IsNullOrEmpty(ShowTablesQuery) ? "SHOW TABLES" : ShowTablesQuery;
                    using (DbDataReader reader = cmd.ExecuteReader())
                        while (reader.Read()) tables.Add(reader.GetString(0));
                }
                worker?.ReportProgress(0, tables.Count);

                using (StreamWriter file = new StreamWriter(Path.Combine(folder, fileName + ".ingress"), false, new UTF8Encoding(false)))
                {
                    file.WriteLine("SET FOREIGN_KEY_CHECKS=0;");
                    file.WriteLine("SET SQL_MODE='NO_AUTO_VALUE_ON_ZERO';");
                    foreach (string table in tables)
                    {
                        if (!Progress) break;
                        numRowsAffected += BackupTable(con, file, table);
                        worker?.ReportProgress(2);
                    }
                    file.WriteLine("SET FOREIGN_KEY_CHECKS=1;");
                }
            }
            worker?.ReportProgress(1);
        }

        /// <summary>
        /// The backup of the push-device (ADMS) tables. AppLib keeps them in the main database
        /// (clsCommon.SQLDataTable_Awdms), so BackupDatabase has written them already and this
        /// adds nothing.
        /// </summary>
        public void BackupAwdms(BackgroundWorker worker, string folder, string fileName, ref long numRowsAffected, List<KeyValuePair<string, string>> selectedTables)
        {
        }

        /// <summary>
        /// Runs the statements of a backup file a line at a time and adds the rows they touch to
        /// numRowsAffected. A yearly file (not the main one) is run the same way: its lines fill
        /// the tables that the main file made.
        /// </summary>
        public void RestoreDatabase(BackgroundWorker worker, string file, bool isMainFile, ref long numRowsAffected)
        {
            IsFailRestoreDB = false;
            using (DbConnection con = clsCommon.CreateConnection())
            {
                con.Open();
                foreach (string line in File.ReadLines(file))
                {
                    if (!Progress) break;
                    if (line.Trim().Length > 0)
                    {
                        try
                        {
                            using (DbCommand cmd = con.CreateCommand())
                            {
                                cmd.CommandText = line;
                                int rows = cmd.ExecuteNonQuery();
                                if (rows > 0) numRowsAffected += rows;
                            }
                        }
                        catch (Exception ex)
                        {
                            clsFuncs.WriteErrorLog("DatabaseOperation", "RestoreDatabase", line, ex.ToString());
                            if (AbortOnError)
                            {
                                IsFailRestoreDB = true;
                                break;
                            }
                        }
                    }
                    worker?.ReportProgress(2);
                }
            }
            worker?.ReportProgress(1);
        }

        private long BackupTable(DbConnection con, StreamWriter file, string table)
        {
            string name = "`" + table.Replace("`", "``") + "`";
            using (DbCommand cmd = con.CreateCommand())
            {
                cmd.CommandText = "SHOW CREATE TABLE " + name;
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (!reader.Read()) return 0;
                    file.WriteLine("DROP TABLE IF EXISTS " + name + ";");
                    file.WriteLine(reader.GetString(1).Replace("\r", " ").Replace("\n", " ") + ";");
                }
            }
            long rows = 0;
            using (DbCommand cmd = con.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM " + name;
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read() && Progress)
                    {
                        reader.GetValues(values);
                        StringBuilder sql = new StringBuilder("INSERT INTO " + name + " VALUES (");
                        for (int i = 0; i < values.Length; i++)
                        {
                            if (i > 0) sql.Append(',');
                            sql.Append(ToSqlLiteral(values[i]));
                        }
                        file.WriteLine(sql.Append(");").ToString());
                        rows++;
                    }
                }
            }
            return rows;
        }

        /// <summary>A value as a MySQL literal that stays on one line.</summary>
        internal static string ToSqlLiteral(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return "NULL";
                case bool b:
                    return b ? "1" : "0";
                case DateTime d:
                    return "'" + d.ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "'";
                case TimeSpan t:
                    return "'" + t.ToString("c", CultureInfo.InvariantCulture) + "'";
                case byte[] bytes:
                    return bytes.Length == 0 ? "''" : "0x" + BitConverter.ToString(bytes).Replace("-", "");
                case IFormattable number when !(value is Enum):
                    return number.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return "'" + value.ToString().Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\0", "\\0") + "'";
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The log tables of the database; every other table holds set-up records.</summary>
        private static readonly string[] LogTables = { "auditdata", "attnphoto", "devicetransactionlog", "audittrail", "clientcmd" };

        /// <summary>The tables of the database of one kind (column description).</summary>
        public static DataTable GetAllTablesInDatabase(DbTable kind)
        {
            DataTable all = clsCommon.SQLDataTable("SELECT table_name AS description FROM information_schema.tables WHERE table_schema = DATABASE() ORDER BY table_name");
            DataTable result = all.Clone();
            foreach (DataRow row in all.Rows)
                if (LogTables.Contains(row["description"].ToString().ToLowerInvariant()) == (kind == DbTable.Event))
                    result.ImportRow(row);
            return result;
        }

        /// <summary>The tables chosen for backup (none stored: all): tablename, its group (Log_Data or Common_Files).</summary>
        public static DataTable GetSelectedBackupTables()
        {
            return clsCommon.SQLDataTable("SELECT tablename, tablegroup AS Buckup, tablegroup AS DbBuckup, tablename AS LowecBackup FROM backuptable ORDER BY tablename");
        }

        /// <summary>Forgets the tables chosen for backup.</summary>
        public static bool DeleteBackupTables()
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM backuptable");
        }

        /// <summary>Stores the tables chosen for backup (a list separated by commas, or each name followed by "$0#" as wDatabase_Option writes it).</summary>
        public static bool CreateBackupTables(string delimitedTables)
        {
            bool ok = true;
            foreach (string table in delimitedTables.Split(new[] { ",", "$0#" }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim()))
                ok &= clsCommon.SQLUpdateCommand("INSERT INTO backuptable (tablename, tablegroup) VALUES (@name, @group)",
                    P("@name", table, "@group", LogTables.Contains(table.ToLowerInvariant()) ? "Log_Data" : "Common_Files"));
            return ok;
        }

        /// <summary>The time of the newest backup file in the backup folder; empty when there is none.</summary>
        public static string GetDatabaseBackupHistory()
        {
            string folder = SystemSettings.ServerPath + clsConst.Application_BackupPath;
            if (!Directory.Exists(folder)) return string.Empty;
            FileInfo newest = new DirectoryInfo(folder).GetFiles().OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
            return newest == null ? string.Empty : newest.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>Starts the database installer beside the program; false when it is not there or does not start.</summary>
        public static bool OpenDbInstaller()
        {
            string installer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DbInstaller.exe");
            if (!File.Exists(installer)) return false;
            try
            {
                Process.Start(installer);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

/*
 * Tests the database window's backup and restore paths on a throwaway table. It covers the
 * built-in backup and restore, a restore script with a bad statement, the external dump tools, and
 * saving a table choice. Each test instance creates its own uniquely named probe table with
 * awkward values in the constructor. Dispose drops the table and deletes the temp folder, so tests
 * never share a table or files.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The database window's backup and restore through the MySQL path, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class DatabaseBackupTests : IDisposable
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        /// <summary>
        /// Eight hex characters of a new GUID give each test instance its own table name.
        /// </summary>
        private readonly string table = "probe_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public DatabaseBackupTests()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // The table mixes types a backup must round-trip: text, a datetime, a blob, and a
            // virtual column generated from note.
            Assert.True(clsCommon.SQLUpdateCommand("CREATE TABLE " + table + " (id INT PRIMARY KEY, note TEXT NULL, at DATETIME NULL, data BLOB NULL, gen TEXT AS (note) VIRTUAL)"));
            // Row 1 holds a quote, a backslash and a newline in note, and the bytes 00 FF in data.
            // Row 2 is all NULL apart from its key. MySQL accepts only DEFAULT as an inserted
            // value for a generated column.
            Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO " + table + " VALUES (1, 'it''s a \\\\ path\nnext line', '2026-01-02 03:04:05', 0x00FF, DEFAULT), (2, NULL, NULL, NULL, DEFAULT)"));
        }

        public void Dispose()
        {
            clsCommon.SQLUpdateCommand("DROP TABLE IF EXISTS " + table);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>
        /// Shared check that both rows came back with their values intact, used after either
        /// restore path.
        /// </summary>
        private void AssertRowsAreBack()
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT id, note, at, data FROM " + table + " ORDER BY id");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("it's a \\ path\nnext line", dt.Rows[0]["note"]);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), clsCommon.ToDateTime(dt.Rows[0]["at"]));
            Assert.Equal(new byte[] { 0x00, 0xFF }, (byte[])dt.Rows[0]["data"]);
            Assert.Equal(DBNull.Value, dt.Rows[1]["note"]);
        }

        [Fact]
        public void ABackupFileRestoresTheTablesItHolds()
        {
            // The SHOW TABLES filter narrows the backup to the probe table, so the count of two
            // covers only its rows.
            var op = new DatabaseOperation { ShowTablesQuery = "SHOW TABLES LIKE '" + table + "'", Progress = true };
            long rows = 0;
            // Writes backup.ingress into the folder and returns the number of rows written through
            // rows.
            op.BackupDatabase(new BackgroundWorker { WorkerReportsProgress = true }, folder, "backup", ref rows, null);
            Assert.Equal(2, rows);

            // Dropping the table first proves the restore recreates it rather than just refilling
            // it.
            Assert.True(clsCommon.SQLUpdateCommand("DROP TABLE " + table));
            long restored = 0;
            op.RestoreDatabase(new BackgroundWorker { WorkerReportsProgress = true }, Path.Combine(folder, "backup.ingress"), true, ref restored);
            Assert.False(op.IsFailRestoreDB);
            Assert.Equal(2, restored);
            AssertRowsAreBack();
        }

        [Fact]
        public void ARestoreStopsAtAFailingStatementOnlyWhenAskedTo()
        {
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "broken.ingress");
            // Three statements: delete row 2, a line that is not SQL, then delete row 1.
            File.WriteAllLines(file, new[] { "DELETE FROM " + table + " WHERE id = 2;", "NOT SQL AT ALL;", "DELETE FROM " + table + " WHERE id = 1;" });

            var op = new DatabaseOperation { AbortOnError = true, Progress = true };
            long rows = 0;
            // With AbortOnError set, the restore stops at the bad line. The first delete has run
            // and the last has not, so one row is left.
            op.RestoreDatabase(null, file, true, ref rows);
            Assert.True(op.IsFailRestoreDB);
            Assert.Equal("1", clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM " + table));

            op.AbortOnError = false;
            // Without AbortOnError, the bad line is passed over and the run continues. The last
            // delete removes row 1, the count drops to 0, and IsFailRestoreDB stays false.
            op.RestoreDatabase(null, file, true, ref rows);
            Assert.False(op.IsFailRestoreDB);
            Assert.Equal("0", clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM " + table));
        }

        [Fact]
        public void TheDumpToolsBackUpAndRestoreTheDatabase()
        {
            // Fails early if the mysqldump tool cannot be found.
            Assert.NotNull(DatabaseCmd.FindTool("mysqldump"));
            var cmd = new DatabaseCmd();
            // Dumps to dump.sql in the folder, which is the file the restore below reads.
            cmd.BackupDatabase(null, folder, "dump", false, null);
            Assert.True(clsCommon.SQLUpdateCommand("DROP TABLE " + table));

            cmd.RestoreDatabase(null, Path.Combine(folder, "dump.sql"), true);
            AssertRowsAreBack();
        }

        [Fact]
        public void TheBackupChoiceStoresEachTableOfTheOptionWindowsList()
        {
            try
            {
                // The list gives each table name followed by $0 and closes each entry with #,
                // which here yields the two entries _a and _b.
                Assert.True(AppLib.Data.Function.CreateBackupTables(table + "_a$0#" + table + "_b$0#"));
                Assert.Equal("2", clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM backuptable WHERE tablename IN ('" + table + "_a', '" + table + "_b')"));
            }
            finally
            {
                // The LIKE on the probe-table prefix removes both entries.
                clsCommon.SQLUpdateCommand("DELETE FROM backuptable WHERE tablename LIKE '" + table + "%'");
            }
        }
    }
}

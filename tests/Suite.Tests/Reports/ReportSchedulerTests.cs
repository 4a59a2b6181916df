/*
 * Drives the report and export scheduler data functions against a local MySQL database, pointing
 * the static SystemSettings at it in each test. A schedule and its recipient are created, updated,
 * read back through the calls the scheduler screens use, and removed. A random SystemUserID is
 * stamped on new rows as created_by, which lets the report listing be filtered to rows this run
 * made, and it is reset to 0 at the end. The device test seeds two devices and deletes them in
 * finally.
 */
using System;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>A scheduled report as wReportOptions stores it and pnlReportScheduler lists and removes it.</summary>
    [Collection("SystemSettings")]
    public class ReportSchedulerTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void AddedScheduleIsListedUpdatedAndRemoved()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            SystemSettings.SystemUserID = new Random().Next(100000, 999999);
            // Filter handed to GetAllReportScheduler: only rows with a non-negative list_order
            // created by this run's user, so other schedules in a shared database cannot break the
            // Single and Empty checks below.
            string own = " : list_order >= 0 AND ri.created_by = " + SystemSettings.SystemUserID;

            // Passing "new" as the second argument inserts and returns the new row's id. Passing
            // an existing id string instead updates that row, and the next call shows it then
            // returns the same id.
            long id = Function.AddUpdateReportScheduler(new objReportOptions { ReportName = "3", Desc = "Daily", Every = "1", Enabled = "1" }, "new");
            Assert.NotEqual(0, id);
            Assert.True(clsFuncs.InsertReportSchedulerEmail(id.ToString(), "a@x.com", 0));

            Assert.Equal(id, Function.AddUpdateReportScheduler(new objReportOptions { ReportName = "3", Desc = "Weekly", Every = "2" }, id.ToString()));
            // The read-back row carries the updated Desc and every values, not the ones first
            // inserted.
            DataRow row = Function.GetReportScheduler(id.ToString()).Rows[0];
            Assert.Equal("Weekly", row["Desc"].ToString());
            Assert.Equal("2", row["every"].ToString());

            DataRow listed = Function.GetAllReportScheduler(own).Rows.Cast<DataRow>().Single();
            Assert.Equal(id.ToString(), listed["list_order"].ToString());
            // Edit hands the list's id to wReportOptions.LoadUI, which opens and saves under it.
            Assert.Equal(id.ToString(), listed["id"].ToString());
            Assert.Equal("a@x.com", clsFuncs.GetReportSchedulerDetail_Email(listed["list_order"].ToString()).Rows[0]["email_address"]);

            // The history row holds only the scheduler id, yet the history query reports "Weekly",
            // so its description is taken from the scheduler's current row.
            clsCommon.SQLUpdateCommand("INSERT INTO reportschedulerhistory (reportscheduler_id) VALUES (" + id + ")");
            Assert.Equal("Weekly", Function.GetReportSchedulerHistory(DateTime.Today, DateTime.Today.AddDays(1), "").Rows.Cast<DataRow>()
                .Single(r => r["list_order"].ToString() == id.ToString())["description"].ToString());

            Assert.True(clsFuncs.RemoveReportSchedulerEmail(id.ToString()));
            // After this call the filtered listing is empty. The history and scheduler rows are
            // then deleted directly, by id and by created_by, so the test leaves no data behind.
            Assert.True(Function.UpdateReportScheduler(id.ToString()));
            Assert.Empty(Function.GetAllReportScheduler(own).Rows.Cast<DataRow>());
            clsCommon.SQLUpdateCommand("DELETE FROM reportschedulerhistory WHERE reportscheduler_id = " + id);
            clsCommon.SQLUpdateCommand("DELETE FROM reportscheduler WHERE created_by = " + SystemSettings.SystemUserID);
            SystemSettings.SystemUserID = 0;
        }
        [Fact]
        public void TheExportSchedulersDeviceFilterGivesThePickedDevicesSerials()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, DeviceName, SerialNo) VALUES (1270001, 's38 Gate A', 'S38SN01'), (1270002, 's38 Gate B', 'S38SN02')");
            try
            {
                // wExportOptions.AddDeviceFilterSelection: the picked IDs "1270002" as "Device_ID in (1270002)", then each row's dr[2] quoted
                DataRow dr = Assert.Single(Function.DeviceID().Select("Device_ID in (1270002)"));
                // The serial is read by column position, so the column order of DeviceID() is part
                // of what the export filter relies on.
                Assert.Equal("S38SN02", dr[2].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID IN (1270001, 1270002)");
            }
        }

            [Fact]
        public void ExportScheduleIsStoredWithItsRecipientsAndDeleted()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // A fresh random user for the export schedule, reset to 0 at the end like the report
            // test.
            SystemSettings.SystemUserID = new Random().Next(100000, 999999);

            long id = Function.InsertSchedulerExport(new objExportReport { ExportType = "2", Every = "1", Opt_user = "4,5", Append = "1" });
            Assert.NotEqual(0, id);
            Assert.True(Function.InsertExportSchedulerEmail(id.ToString(), "cc@x.com", 1));
            // The update sends Every "3" without Append, and the read below checks that Every
            // changed.
            Assert.True(Function.UpdateSchedulerExport(new objExportReport { ExportType = "2", Every = "3", Opt_user = "4,5" }, id.ToString()));

            Assert.Equal("3", Function.GetExportScheduler(id.ToString()).Rows[0]["Every"].ToString());
            // Single assumes this is the only export schedule in the database, since
            // GetAllExportScheduler takes no user filter.
            DataRow listed = Function.GetAllExportScheduler().Rows.Cast<DataRow>().Single();
            Assert.Equal("4,5", listed["userID"].ToString());
            // The recipient was stored with type 1, and that value comes back in the Type column.
            Assert.Equal("1", Function.GetExportSchedulerDetail_Email(id.ToString()).Rows[0]["Type"].ToString());

            Assert.True(Function.RemoveEmailExportScheduler(id.ToString()));
            Assert.True(Function.RemoveExportScheduler(id.ToString()));
            Assert.Empty(Function.GetAllExportScheduler().Rows.Cast<DataRow>());
            SystemSettings.SystemUserID = 0;
        }
    }
}

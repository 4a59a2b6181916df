/*
 * Checks the lists behind the event-type and leave-type pickers against a live MySQL database. The
 * standalone event list must carry each event's name and any alarm priority saved for it, and must
 * name every event type the door monitor logs. The leave-type list must hold each leave type under
 * its ID. Each test inserts its own rows and removes them afterwards.
 */
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>The lists of the report pickers: the event types wEventType lists (the event report's and the alarm page's picker), the leave types wOnLeaveLeaveType lists.</summary>
    [Collection("SystemSettings")]
    public class ReportPickerTests
    {
        [Fact]
        public void EachEventComesWithItsNameAndTheAlarmPriorityItHas()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            var p = new Dictionary<string, object> { ["@a"] = "99901", ["@b"] = "99902" };
            // Two standalone events, of which only 99901 gets a priority below, so the list must
            // show one event with a priority and one without.
            clsCommon.SQLUpdateCommand("INSERT INTO eventtype (Kind, EventID, Value) VALUES ('stand', @a, 'Door held'), ('stand', @b, 'Door forced')", p);
            // pnlEvents_Alarm's Apply of priority 3 with the first standalone event on its grid (EventType "Access")
            Assert.True(clsFuncs.InsertSystemEventPriorityEventType("3", "99901", "Access"));
            try
            {
                DataTable dt = clsFuncs.GetAllEventTypeStandAlone_Multilangual();

                // DisableGridCheckbox reads Priority (empty: a system event), the grid and ListAddItem Name
                Assert.Equal("Door held", dt.Select("EventID = '99901'")[0]["Name"]);
                // Priority comes back through ToString, so a DBNull for the event without a saved
                // priority reads as the empty string checked next.
                Assert.Equal("3", dt.Select("EventID = '99901'")[0]["Priority"].ToString());
                Assert.Equal("", dt.Select("EventID = '99902'")[0]["Priority"].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM eventtype WHERE Kind = 'stand' AND EventID IN (@a, @b)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM systemeventpriorityevent WHERE EventType = 'Access' AND EventID = @a", p);
            }
        }

        [Fact]
        public void TheStandaloneEventPickerListsTheDoorEventsTheProgramLogs()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // The device number comes from a range of its own, so the eventlog rows counted below
            // are only the two logged here.
            var p = new Dictionary<string, object> { ["@device"] = new System.Random().Next(800000, 899999) };
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorName, DeviceID) VALUES ('Picker', @device)", p);
            // MAX picks the door just inserted for the device; the remote-open log takes this door
            // ID.
            string door = clsCommon.SQLGetSingleRecord("SELECT MAX(DoorID) FROM door WHERE DeviceID = @device", p);
            try
            {
                // the monitor's remote open and door close (winMonitor.InsertDoorRemoteLog, InsertDoorEventLog)
                Assert.True(clsFuncs.InsertDoorRemoteEventLog(7, door));
                Assert.True(clsFuncs.InsertDoorEventLog(2, p["@device"].ToString(), 0));
                DataTable dt = clsFuncs.GetAllEventTypeStandAlone_Multilangual();
                using (DataTable logged = clsCommon.SQLDataTable("SELECT eventtype FROM eventlog WHERE deviceid = @device", p))
                {
                    // The remote open is logged by door ID yet still lands under the device, as
                    // the count of two shows. Each logged type must then appear exactly once in
                    // the standalone list.
                    Assert.Equal(2, logged.Rows.Count);
                    foreach (DataRow row in logged.Rows)
                        Assert.Single(dt.Select("EventID = '" + row["eventtype"] + "'"));
                }
                Assert.Equal("[l]$EventTypeRemoteOpenDoor[/l]", dt.Select("EventID = '7'")[0]["Name"]);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE deviceid = @device", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DeviceID = @device", p);
            }
        }

        [Fact]
        public void TheLeaveTypePickerTakesInEachLeaveTypeWithItsID()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string id = clsSQL.LeaveType_Create("ReportPickerTests leave", "").ToString();
            try
            {
                // wOnLeaveLeaveType.LoadDefault: ImportRow into its ID/Name/Description table, picks by ID
                DataTable dt = new DataTable();
                // Columns added by name alone are string columns, so the imported ID compares
                // equal to the ID string made from LeaveType_Create's result.
                foreach (string column in new[] { "ID", "Name", "Description" }) dt.Columns.Add(column);
                foreach (DataRow dr in clsFuncs.GetAllLeaveType().Rows) dt.ImportRow(dr);

                Assert.Equal(id, dt.Select("Name = 'ReportPickerTests leave'")[0]["ID"]);
            }
            finally
            {
                // Removes the leave type by the same ID string the assert used.
                clsSQL.LeaveType_Remove(id);
            }
        }
    }
}

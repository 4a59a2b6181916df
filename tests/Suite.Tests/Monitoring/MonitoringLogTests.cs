/*
 * Exercises, against the live database, the reads behind the monitoring screens. They cover the
 * event log filtered by range and chosen doors, and the merge of the controller, standalone and
 * terminal logs into one newest-first table. They also cover the time and door a log row gives for
 * camera playback, a user's valid-to date, and the health-screening feed. Tests insert rows under
 * random or high fixed IDs and users, call the read the screen calls, and rebuild the screen's
 * table the same way before asserting. The health feed is read from a position passed by ref,
 * which each call moves past what it returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using Xunit;

namespace Suite.Tests.Monitoring
{
    /// <summary>The reads under the monitoring screens: the event log of a range and the health-screening feed.</summary>
    [Collection("SystemSettings")]
    public class MonitoringLogTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void EventLogKeepsTheRangeAndTheSelectedDevices()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // Two rows go to a random device, one inside the range and one four days later. A
            // third row, inside the range, goes to the next device ID.
            int device = new Random().Next(100000, 999999);
            string insert = "INSERT INTO eventlog (source, eventtime, deviceid, eventtype, description) VALUES ('controller', @at, @device, '7', 'Opened')";
            clsCommon.SQLUpdateCommand(insert, new Dictionary<string, object> { ["@at"] = "2026-03-01 10:00:00", ["@device"] = device });
            clsCommon.SQLUpdateCommand(insert, new Dictionary<string, object> { ["@at"] = "2026-03-05 10:00:00", ["@device"] = device });
            clsCommon.SQLUpdateCommand(insert, new Dictionary<string, object> { ["@at"] = "2026-03-01 11:00:00", ["@device"] = device + 1 });
            // The door links the random device to ID 992001, the ID given in the selection, so the
            // selection reaches the event rows through the door.
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName, DeviceID) VALUES (992001, 'Log door', @device)", new Dictionary<string, object> { ["@device"] = device });

            // The screen's list of the doors picked in wDoor (their IDs): "'-1'," then one ID a line; empty means every door.
            string selected = "'-1'," + Environment.NewLine + "992001" + Environment.NewLine;
            // With that door selected, only its device's in-range row returns: the range cuts out
            // the later row, and the selection cuts out the other device's row.
            using (DataTable dt = clsFuncs.GetMonitoringIngressusEventLog("2026-03-01", "2026-03-02", selected, string.Empty, string.Empty))
            {
                Assert.Equal(1, dt.Rows.Count);
                Assert.Equal(device.ToString(), dt.Rows[0]["DeviceID"].ToString());
                // The Event Type column carries the description text, not the eventtype code 7.
                Assert.Equal("Opened", dt.Rows[0]["Event Type"].ToString());
            }
            // An empty selection means every door, so the row of the other device, which has no
            // door, is returned as well.
            using (DataTable dt = clsFuncs.GetMonitoringIngressusEventLog("2026-03-01", "2026-03-02", string.Empty, string.Empty, string.Empty))
                Assert.True(dt.Select("DeviceID = " + (device + 1)).Length == 1);

            clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE deviceid IN (@device, @next)", new Dictionary<string, object> { ["@device"] = device, ["@next"] = device + 1 });
            clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = 992001");
        }

        [Fact]
        public void LogMergesControllerStandaloneAndTerminalEvents()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // One user ID marks the rows in all three logs, so they can be picked out of the
            // merged table and deleted.
            var user = new Dictionary<string, object> { ["@user"] = "U958001" };
            // Rows at 8, 9 and 10 o'clock in the controller log, the terminal transaction log and
            // the audit data give the newest-first sort a known order.
            clsCommon.SQLUpdateCommand("INSERT INTO eventlog (eventtime, deviceid, eventtype, description, userid, cardno, bit5) VALUES ('2022-03-05 08:00:00', 958001, '7', 'Opened', @user, '958001', '1')", user);
            clsCommon.SQLUpdateCommand("INSERT INTO devicetransactionlog (serialno, userid, verifytype, logtime, description) VALUES ('SN958001', @user, 1, '2022-03-05 09:00:00', 'Granted')", user);
            clsCommon.SQLUpdateCommand("INSERT INTO auditdata (serialno, userid, checktime, checktype) VALUES ('SN958001', @user, '2022-03-05 10:00:00', 'I')", user);
            try
            {
                // pnlMonitor's log table as its constructor makes it, merged with each read that has rows, as BuildGridLog does.
                DataTable log = new DataTable();
                foreach (string c in "ID M_Type_ID MonitorDeviceID SerialNumber Name Is_Monitoring Advanced Warning_Count Error_Count OK_Count Check_Time Column12".Split(' '))
                    log.Columns.Add(c);
                // The range runs from the day to the next day, in clsCommon.ToDate's format, which
                // is the format the screen passes.
                string from = clsCommon.ToDate(new DateTime(2022, 3, 5)), to = clsCommon.ToDate(new DateTime(2022, 3, 5).AddDays(1));
                // Six reads are merged, one per log source. Tables without rows are skipped, as
                // the screen does, so they add neither rows nor columns.
                foreach (DataTable dt in new[] { clsFuncs.GetMonitoringIngressusEventLog(from, to, "", "", ""), clsFuncs.GetMonitoringStandAloneTransaction(from, to, "", "", ""),
                    clsFuncs.GetMonitoringStandAloneDoorEventLog(from, to, "", ""), AppLib.Data.Function.GetMonitoringStandAloneStatus(from, to, "", ""),
                    clsFuncs.GetMonitoringStandAloneDoorRemoteLog(from, to, "", ""), clsFuncs.GetMonitoringBRASARIXTransaction(from, to, "", "") })
                    if (dt.Rows.Count > 0) log.Merge(dt);

                // Sorted newest first into a new table, then numbered and stamped as BuildGridLog does.
                DataTable shown = new DataView(log) { Sort = "Time DESC" }.ToTable();
                // rowNumber is each row's position after the sort, counted from 1. Writing
                // rowNumber, Times and Cam works only because the merged reads supplied those
                // columns; the start table does not have them.
                foreach (DataRow r in shown.Rows) { r["rowNumber"] = (shown.Rows.IndexOf(r) + 1).ToString(); r["Times"] = r["Time"]; r["Cam"] = "FactoryMediaDisable"; }
                DataRow[] rows = shown.Select("UserID = 'U958001'");
                // Newest first gives the audit check type I, then the terminal's Granted, then the
                // controller's Opened.
                Assert.Equal(new[] { "I", "Granted", "Opened" }, rows.Select(r => r["Event Type"].ToString()));
                // Only the controller row carries a DeviceID; the two terminal rows have it empty.
                Assert.Equal(new[] { "", "", "958001" }, rows.Select(r => r["DeviceID"].ToString()));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE userid = @user", user);
                clsCommon.SQLUpdateCommand("DELETE FROM devicetransactionlog WHERE userid = @user", user);
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @user", user);
            }
        }

        [Fact]
        public void LogRowGivesTheTimeAndDoorThatFindTheDoorsCamera()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // One ID serves as the device, the door and the camera's door, so the serial SN974001
            // links the terminal log row to the camera.
            var p = new Dictionary<string, object> { ["@id"] = 974001, ["@sn"] = "SN974001" };
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, SerialNo) VALUES (@id, @sn)", p);
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName, DeviceID) VALUES (@id, 'Cam door', @id)", p);
            clsCommon.SQLUpdateCommand("INSERT INTO camera (name, doorid) VALUES ('Cam 974001', @id)", p);
            // The transaction row has a serial number and a time but no door, so the door the test
            // reads from the row must come through the device with that serial.
            clsCommon.SQLUpdateCommand("INSERT INTO devicetransactionlog (serialno, logtime, description) VALUES (@sn, '2021-09-14 09:30:15', 'Granted')", p);
            try
            {
                // BuildGridLog's merge of the range's reads into the log table, sorted into a new one.
                DataTable log = new DataTable();
                foreach (DataTable dt in new[] { clsFuncs.GetMonitoringIngressusEventLog("2021-09-14", "2021-09-15", "", "", ""), clsFuncs.GetMonitoringStandAloneTransaction("2021-09-14", "2021-09-15", "", "", "") })
                    if (dt.Rows.Count > 0) log.Merge(dt);
                // Single fails unless the range holds exactly one row for this serial, which the
                // transaction read returns under the SN column.
                DataRow row = new DataView(log) { Sort = "Time DESC" }.ToTable().Select("SN = 'SN974001'").Single();

                // grdLog_MouseDoubleClick's reads, then CameraPlayback's lookup and wCamera_Playback's time.
                string eventTime = row["logtime"].ToString(), doorID = row["doorid"].ToString();
                Camera camera = null;
                // GetDoorFirstCameraInfo returns true and fills camera through ref when the door
                // has a camera.
                Assert.True(clsFuncs.GetDoorFirstCameraInfo(doorID, ref camera));
                Assert.Equal("Cam 974001", camera.name);
                // The logtime text parses back to the stored time to the second, so playback
                // starts at the moment of the event.
                Assert.Equal(new DateTime(2021, 9, 14, 9, 30, 15), clsCommon.ToDateTime(eventTime));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM devicetransactionlog WHERE serialno = @sn", p);
                clsCommon.SQLUpdateCommand("DELETE FROM camera WHERE doorid = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @id", p);
            }
        }

        [Fact]
        public void TheMonitorsUserStatusReadsTheValidToDateThatTheUserScreenSaved()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // A fixed user ID, which finally deletes whether or not the asserts pass.
            const string user = "1400001";
            try
            {
                // winAddNew's User_AddNewUser, then pnlUser's Apply of the expiry date (sExpiryDate, yyyy-MM-dd).
                Assert.True(clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = user, sUsername = "s38u Ann" }, ""));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "sExpiryDate", "dtExpiryDate", "2031-05-20", DbType.String));
                // pnlMonitor's user row: ValidDate, read as a date, against which the user shows as valid or expired.
                Assert.Equal(new DateTime(2031, 5, 20), clsCommon.ToDateTime(clsSQL.User_GetSingleRecord(user, "ValidDate")));
            }
            finally { clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user", new Dictionary<string, object> { ["@user"] = user }); }
        }

        [Fact]
        public void HealthFeedGivesOnlyNewRecordsAndMovesOn()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "H" + new Random().Next(100000, 999999);
            // The highest log ID before the insert is the feed's starting position, so only rows
            // added after it count as new.
            long last = clsFuncs.GetMaxHealthMonitoringLogID();
            clsCommon.SQLUpdateCommand("INSERT INTO healthscreening (UserId, LogDate, Time, Temperature, Mask) VALUES (@user, '2026-03-01', '08:00:00', '36.6', '1')", new Dictionary<string, object> { ["@user"] = user });

            // GetListHealthEventLog returns the rows past last and moves last forward through ref.
            List<EventLog> logs = clsFuncs.GetListHealthEventLog(ref last);

            Assert.Single(logs);
            Assert.Equal(user, logs[0].userid);
            // After the call, last equals the table's highest ID, which is that of the row just
            // inserted.
            Assert.Equal(clsFuncs.GetMaxHealthMonitoringLogID(), last);
            // A second call from the moved position returns nothing, so no record is given twice.
            Assert.Empty(clsFuncs.GetListHealthEventLog(ref last));
            clsCommon.SQLUpdateCommand("DELETE FROM healthscreening WHERE UserId = @user", new Dictionary<string, object> { ["@user"] = user });
        }
    }
}

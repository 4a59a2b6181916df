/*
 * Inserts event rows directly into the database and checks how the main window's event readers
 * pick them up. The first test adds a device, its door and a remote event, then checks that the
 * remote-door reader returns the serial number and door name, the door-event reader rejects the
 * row, and the Ingressus list leaves it out. The second test adds a terminal transaction and
 * checks that the incremental list returns it once and moves its ref cursor past it.
 */
using System.Collections.Generic;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using Xunit;

namespace Suite.Tests.MainWindowStart
{
    /// <summary>The events that the main window announces as they come in, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class EventLogTests
    {
        public EventLogTests()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void ARemoteOpeningIsReadWithItsDeviceAndDoorAndNotAsAnotherKindOfEvent()
        {
            // wAddDevice's Add of the device; its door comes with the device from the controller, as the sync stores it.
            string device = AppLib.Data.Function.InsertDevice_WithDeviceGroup("10.0.0.11", "", 4370, "ELT-1", "0", "EventLogTests", 0, "0", "", 1, "", 0).ToString();
            Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO door (DoorName, DeviceID) VALUES ('ELT door', @device)", new Dictionary<string, object> { ["@device"] = device }));
            // Source 'remote' with event type '8' is the row that only GetEventLog_DoorRemote
            // should accept.
            Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO eventlog (source, eventtime, deviceid, eventtype) VALUES ('remote', NOW(), @device, '8')", new Dictionary<string, object> { ["@device"] = device }));
            try
            {
                // MAX(id) for this device picks the event row just inserted.
                int id = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(id) FROM eventlog WHERE deviceid = @device", new Dictionary<string, object> { ["@device"] = device }));

                var log = new EventLog();
                Assert.True(clsFuncs.GetEventLog_DoorRemote(id, log));
                Assert.Equal("8", log.eventType);
                Assert.Equal("ELT-1", log.serialno);
                Assert.Equal("ELT door", log.doorname);
                Assert.False(clsFuncs.GetEventLog_DoorEvent(id, new EventLog()));

                // The list reads rows after last, so id - 1 would include the new row if the query
                // accepted it.
                int last = id - 1;
                Assert.DoesNotContain(clsFuncs.GetListEventLog_IngressusEvent(ref last), e => e.ID == id.ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE deviceid = @device", new Dictionary<string, object> { ["@device"] = device });
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DeviceID = @device", new Dictionary<string, object> { ["@device"] = device });
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @device", new Dictionary<string, object> { ["@device"] = device });
            }
        }

        [Fact]
        public void ATerminalsTransactionsAreReadOnceEachAfterTheLastShown()
        {
            // Status 3 is expected back as eventType "3".
            Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO devicetransactionlog (serialno, userid, logtime, status) VALUES ('ELT-2', 'ELT-user', NOW(), 3)"));
            int id = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(id) FROM devicetransactionlog WHERE serialno = 'ELT-2'"));

            var log = new EventLog();
            Assert.True(clsFuncs.GetEventLog_Transaction(id, log));
            Assert.Equal("3", log.eventType);
            Assert.Equal("ELT-user", log.userid);

            int last = id - 1;
            Assert.Contains(clsFuncs.GetListEventLog_StandAloneTranasctionLogEvent(ref last), e => e.ID == id.ToString());
            // The call advances last through ref to at least the new row's ID.
            Assert.True(last >= id);
            // With last advanced, a second call must not return the row again.
            Assert.DoesNotContain(clsFuncs.GetListEventLog_StandAloneTranasctionLogEvent(ref last), e => e.ID == id.ToString());

            clsCommon.SQLUpdateCommand("DELETE FROM devicetransactionlog WHERE serialno = 'ELT-2'");
        }
    }
}

using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The events of an alarm priority, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class EventPriorityTests
    {
        public EventPriorityTests()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void AnEventBelongsToThePriorityItWasStoredUnderUntilThatIsCleared()
        {
            Assert.True(clsFuncs.RemoveSystemEventPriorityEventType("96"));
            Assert.True(clsCommon.SQLUpdateCommand("REPLACE INTO eventtype (Kind, EventID, Value) VALUES ('controller', '9601', 'Door forced')"));
            Assert.Equal(string.Empty, clsFuncs.GetEventPriority("Ingress", "9601"));

            Assert.True(clsFuncs.InsertSystemEventPriorityEventType("96", "9601", "Ingress"));
            Assert.Equal("96", clsFuncs.GetEventPriority("Ingress", "9601"));
            var controllerEvents = clsFuncs.GetSystemEventPriorityEventType("96", 1);
            Assert.Equal("Door forced", controllerEvents.Rows[0][1]);
            Assert.Equal(0, clsFuncs.GetSystemEventPriorityEventType("96", 0).Rows.Count);
            Assert.Equal("Ingress", clsFuncs.GetAllSystemAlarmEventType("96").Rows[0]["EventType"]);

            Assert.True(clsFuncs.RemoveSystemEventPriorityEventType("96"));
            Assert.Equal(string.Empty, clsFuncs.GetEventPriority("Ingress", "9601"));
            clsCommon.SQLUpdateCommand("DELETE FROM eventtype WHERE Kind = 'controller' AND EventID = '9601'");
        }
    }
}

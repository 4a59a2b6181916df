/*
 * Checks that the event types linked to an alarm priority come back from GetAllEventAlarmPriority
 * with that priority's loop count and flags.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.MainWindowStart
{
    /// <summary>What the main window loads at start to announce alarms, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class EventAlarmPriorityTests
    {
        public EventAlarmPriorityTests()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void AControllersEventCarriesItsPrioritysLoopCountAndEmailFlag()
        {
            // Clears any links left on priority 97 by an earlier failed run before adding new
            // ones.
            Assert.True(clsFuncs.RemoveSystemEventPriorityEventType("97"));
            Assert.True(clsFuncs.UpdateSystemEventPriority("97", "Loop", "3"));
            Assert.True(clsFuncs.InsertSystemEventPriorityEventType("97", "9701", "Ingress"));
            Assert.True(clsFuncs.InsertSystemEventPriorityEventType("97", "9702", "Access"));

            // Sorting by EventTypeID puts 9701 ("Ingress") first and 9702 ("Access") second.
            var rows = clsFuncs.GetAllEventAlarmPriority().Select("EventAlarmPriority = 97", "EventTypeID");
            Assert.Equal(2, rows.Length);
            // Only the "Ingress" link carries EventTypeFlag 1.
            Assert.Equal(1, rows[0]["EventTypeFlag"]);
            Assert.Equal(0, rows[1]["EventTypeFlag"]);
            // The Loop value of 3 is read back as PlayCount.
            Assert.Equal(3, rows[0]["PlayCount"]);
            Assert.Equal(0, rows[0]["SendEmailFlag"]);

            Assert.True(clsFuncs.RemoveSystemEventPriorityEventType("97"));
        }
    }
}

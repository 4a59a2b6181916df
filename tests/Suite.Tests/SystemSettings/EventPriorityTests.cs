/*
 * Exercises the alarm priority settings: which events belong to a priority, the sound list and its
 * removal, uploaded sounds stored as base64, and the e-mail and push flags of a new priority. The
 * constructor points SystemSettings at the test database before each test. Each test adds rows
 * under IDs or name prefixes of its own and removes them again.
 */
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The events of an alarm priority and how it is announced (sound, e-mail, push), against the MariaDB that .ci/db starts.</summary>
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
            // Clearing priority 96's events first means the lookup below starts with no priority
            // for event 9601.
            Assert.True(clsFuncs.RemoveSystemEventPriorityEventType("96"));
            // REPLACE keeps the insert repeatable if a previous run left this event row behind.
            Assert.True(clsCommon.SQLUpdateCommand("REPLACE INTO eventtype (Kind, EventID, Value) VALUES ('controller', '9601', 'Door forced')"));
            // An event with no priority stored gives an empty string.
            Assert.Equal(string.Empty, clsFuncs.GetEventPriority("Ingress", "9601"));

            Assert.True(clsFuncs.InsertSystemEventPriorityEventType("96", "9601", "Ingress"));
            Assert.Equal("96", clsFuncs.GetEventPriority("Ingress", "9601"));
            // The second argument selects which list is returned. 1 returns the stored event with
            // its name in column 1, while 0 returns no rows for it.
            var controllerEvents = clsFuncs.GetSystemEventPriorityEventType("96", 1);
            Assert.Equal("Door forced", controllerEvents.Rows[0][1]);
            Assert.Equal(0, clsFuncs.GetSystemEventPriorityEventType("96", 0).Rows.Count);
            // The priority's alarm event row records the event type it was stored with.
            Assert.Equal("Ingress", clsFuncs.GetAllSystemAlarmEventType("96").Rows[0]["EventType"]);

            // Once the priority's events are cleared, the event's lookup is empty again.
            Assert.True(clsFuncs.RemoveSystemEventPriorityEventType("96"));
            Assert.Equal(string.Empty, clsFuncs.GetEventPriority("Ingress", "9601"));
            clsCommon.SQLUpdateCommand("DELETE FROM eventtype WHERE Kind = 'controller' AND EventID = '9601'");
        }

        [Fact]
        public void ThePrioritysSoundListNamesTheSoundsAndTheSoundPagesApplyRemovesOnlyThoseTakenOffItsList()
        {
            // Two sounds with fixed IDs and an s37 name prefix: one stays on the list and one is
            // taken off.
            Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO systemmedia (MediaID, MediaName, Media) VALUES (1220001, 's37 kept.wav', ''), (1220002, 's37 taken off.wav', '')"));
            try
            {
                // pnlEvents_Alarm lists row[0] and selects the name GetSystemMediaNameByID gives for the stored SoundID
                Assert.Contains("s37 kept.wav", clsFuncs.GetAllSystemMediaName().Rows.Cast<DataRow>().Select(r => r[0].ToString()));

                // pnlEvents_Sound.StoreSound passes the IDs its list still holds, audits row[0] of GetSystemMediaName as removed, then removes
                string kept = string.Join(",", clsFuncs.GetAllSystemMedia().Rows.Cast<DataRow>().Select(r => r["MediaID"].ToString()).Where(id => id != "1220002"));
                // kept lists every media ID except 1220002. GetSystemMediaName returns the names
                // of media whose IDs are not in that list, which here is only the taken-off sound.
                Assert.Equal(new[] { "s37 taken off.wav" }, clsFuncs.GetSystemMediaName(kept).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
                // Removing by the kept list deletes the media not in it, so 1220002 goes and
                // 1220001 stays.
                Assert.True(clsFuncs.RemoveSystemMediaByID(kept));
                // The ?? operator turns a missing name into an empty string, so the removed ID
                // reads as empty.
                Assert.Equal(new[] { "s37 kept.wav", "" }, new[] { clsFuncs.GetSystemMediaNameByID("1220001") ?? "", clsFuncs.GetSystemMediaNameByID("1220002") ?? "" });
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM systemmedia WHERE MediaID IN (1220001, 1220002)");
            }
        }

        [Fact]
        public void TheSoundPageListsEachUploadedSoundByItsNameAndPlaysItsData()
        {
            // pnlEvents_Sound's upload stores the file as base64; its load reads row[0] as the ID, row["Media"] as the data and row[2] as the name
            Assert.True(clsFuncs.InsertSystemMedia("s38 bell.wav", System.Convert.ToBase64String(new byte[] { 1, 2, 3 })) && clsFuncs.InsertSystemMedia("s38 horn.wav", System.Convert.ToBase64String(new byte[] { 4, 5 })));
            try
            {
                // The s38 prefix picks out only this test's two rows among all stored media.
                DataRow[] rows = clsFuncs.GetAllSystemMedia().Rows.Cast<DataRow>().Where(r => r["MediaName"].ToString().StartsWith("s38 ")).ToArray();
                // Column 2 holds the name, and the rows come back in the order bell, then horn.
                Assert.Equal(new[] { "s38 bell.wav", "s38 horn.wav" }, rows.Select(r => r[2].ToString()));
                // Trim drops surrounding whitespace from the stored text before it is decoded back
                // to the bytes 4 and 5.
                Assert.Equal(new byte[] { 4, 5 }, System.Convert.FromBase64String(rows[1]["Media"].ToString().Trim()));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM systemmedia WHERE MediaName LIKE 's38 %'");
            }
        }

        [Fact]
        public void ANewPrioritysEmailAndPushBoxesHoldALiteralTheAlarmPageCanFlip()
        {
            // UpdateSystemEventPriority adds the priority's row the first time
            Assert.True(clsFuncs.UpdateSystemEventPriority("1220001", "Loop", "0"));
            try
            {
                // The new priority's details are read back by its number.
                DataRow row = clsFuncs.GetSystemEventPriorityDetails("1220001").Rows[0];
                // pnlEvents_Alarm.StoreEventDetails writes "1" only over "0" and "0" only over "1"
                Assert.Equal(new[] { "0", "0" }, new[] { row["EC2MailReceiver"].ToString(), row["PushNotification"].ToString() });
            }
            finally
            {
                // Removes the row the update added.
                clsCommon.SQLUpdateCommand("DELETE FROM systemeventpriority WHERE Priority = 1220001");
            }
        }
    }
}

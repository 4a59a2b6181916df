/*
 * Exercises the alarm notification settings of one event priority: its e-mail recipients, its
 * push-notification users and its e-mail template. The constructor points SystemSettings at the
 * test database before each test, and every test works on the single priority held in Priority.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>Who gets an event priority's alarm e-mails and pushes, and its e-mail template, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class AlarmNotificationTests
    {
        /// <summary>
        /// Every call in these tests uses this one priority value.
        /// </summary>
        private const string Priority = "97";

        public AlarmNotificationTests()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void SavingRecipientsReplacesThoseOfThePriority()
        {
            // Clearing first makes the single recipient added below the only row, so Rows[0] is
            // the one just inserted.
            Assert.True(clsFuncs.RemoveSystemEventAlarmEmail(Priority));
            Assert.True(clsFuncs.InsertSystemEventAlarmEmail(Priority, "3"));
            Assert.True(clsFuncs.InsertSystemEventAlarmPushNotification(Priority, "U7"));
            Assert.Equal("3", clsFuncs.GetSystemEventEmailRecipientByPriority(Priority).Rows[0][0].ToString());
            Assert.Equal("U7", clsFuncs.GetAllSystemUserByPriority(Priority).Rows[0]["UserID"]);

            // Clearing both the e-mail recipients and the push users must leave no rows for either
            // lookup.
            Assert.True(clsFuncs.RemoveSystemEventAlarmEmail(Priority));
            Assert.True(clsFuncs.RemoveSystemEventAlarmPushNotification(Priority));
            Assert.Equal(0, clsFuncs.GetSystemEventEmailRecipientByPriority(Priority).Rows.Count);
            Assert.Equal(0, clsFuncs.GetAllSystemUserByPriority(Priority).Rows.Count);
        }

        [Fact]
        public void TheTemplateKeepsItsMessageHtmlEncoded()
        {
            Assert.True(clsFuncs.UpdateSystemEventPriorityEmailDetails(Priority, "Door forced", "<b>Door 1</b> & more"));
            // Saving twice for the same priority must leave one row with the later title, so an
            // update replaces the template rather than adding another.
            Assert.True(clsFuncs.UpdateSystemEventPriorityEmailDetails(Priority, "Door forced open", "<b>Door 1</b> & more"));
            var dt = clsFuncs.GetSystemEventPriorityEmailDetails(Priority);
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal("Door forced open", dt.Rows[0]["EMAIL_TITLE"]);
            // The message comes back HTML-encoded: < becomes &lt;, > becomes &gt; and & becomes
            // &amp;.
            Assert.Equal("&lt;b&gt;Door 1&lt;/b&gt; &amp; more", dt.Rows[0]["EMAIL_MSG"]);
        }
    }
}

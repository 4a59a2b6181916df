/*
 * Stores an SMTP account through the settings calls the e-mail panel uses. It reads the account
 * back through GetSystemEventEmailSMTP and through the SystemSettings SMTP properties. The first
 * test saves the five current values beforehand and writes them back in finally. The second test
 * only reads the SSL flag.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The SMTP account that the e-mail settings panel stores and reads back, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class SmtpSettingsTests
    {
        [Fact]
        public void TheStoredSmtpAccountIsReadBack()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string user = "", password = "", server = "", port = "", ssl = "";
            // Fills the five ref strings with the stored values, which are captured in the order
            // user, password, server, port, SSL.
            clsFuncs.GetSystemEventEmailSMTP(ref user, ref password, ref server, ref port, ref ssl);
            string[] before = { user, password, server, port, ssl };
            try
            {
                Assert.True(clsFuncs.UpdateSystemSettings("SMTPServer", "127.0.0.1"));
                Assert.True(clsFuncs.UpdateSystemSettings("SMTPPort", "2525"));
                Assert.True(clsFuncs.UpdateSystemSettings("SMTPUsername", "alerts@localhost"));
                Assert.True(clsFuncs.UpdateSystemSettings("SMTPPassword", "secret"));
                Assert.True(clsFuncs.UpdateSystemSettings("SMTPSSLRequired", "0"));

                clsFuncs.GetSystemEventEmailSMTP(ref user, ref password, ref server, ref port, ref ssl);
                // The read returns user, password, server, port and SSL in that order, which
                // differs from the order they were written above.
                Assert.Equal(new[] { "alerts@localhost", "secret", "127.0.0.1", "2525", "0" }, new[] { user, password, server, port, ssl });
                // winGenerateQR offers its Send only when these read the saved account
                Assert.Equal(new[] { "127.0.0.1", "2525", "alerts@localhost" }, new[] { SystemSettings.SMTP_Host, SystemSettings.SMTP_Service, SystemSettings.SMTP_SenderEmail });
            }
            finally
            {
                // These names follow the same order as before, so each old value goes back to its
                // own setting.
                string[] names = { "SMTPUsername", "SMTPPassword", "SMTPServer", "SMTPPort", "SMTPSSLRequired" };
                for (int i = 0; i < names.Length; i++) clsFuncs.UpdateSystemSettings(names[i], before[i]);
            }
        }

        [Fact]
        public void TheSslSettingHoldsALiteralTheEmailPageCanFlip()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string user = "", password = "", server = "", port = "", ssl = "";
            // Whatever SSL flag is stored, it must be exactly the text 0 or 1.
            clsFuncs.GetSystemEventEmailSMTP(ref user, ref password, ref server, ref port, ref ssl);

            // pnlEvents_Email.StoreServerEmailInfo writes "1" only over "0" and "0" only over "1"
            Assert.Contains(ssl, new[] { "0", "1" });
        }
    }
}

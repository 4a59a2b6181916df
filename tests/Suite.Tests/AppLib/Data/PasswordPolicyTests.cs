/*
 * Checks the password rules against the MySQL test database through the static SystemSettings. The
 * letter-and-digit check needs no database. The reuse and expiry tests first point SystemSettings
 * at the database, then write rows under a random or GUID-based key and delete them in a finally
 * block. The SystemSettings collection keeps these tests from running alongside others that change
 * the same static settings.
 */
using System;
using System.Collections.Generic;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests.Data
{
    /// <summary>The password policy that the change-password screen and the start-up apply.</summary>
    [Collection("SystemSettings")]
    public class PasswordPolicyTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Theory]
        [InlineData("abcdefgh", false)]
        [InlineData("12345678", false)]
        [InlineData("abcd1234", true)]
        public void APasswordMustHoldLettersAndDigits(string password, bool expected)
        {
            Assert.Equal(expected, Function.IsPasswordContainsAlphanumeric(password));
        }

        [Fact]
        public void OnlyTheLastFivePasswordsCountAsReused()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = new Random().Next(100000, 999999).ToString();
            try
            {
                // Six hashes are stored in order, so with a window of 5 the newest five are hash2
                // to hash6 and hash1 has dropped out: hash2 counts as reused and hash1 does not.
                for (int i = 1; i <= 6; i++)
                    Assert.True(Function.AddPasswordHistory(user, "hash" + i));
                Assert.True(Function.IsPasswordReuse(user, "hash2", 5));
                Assert.False(Function.IsPasswordReuse(user, "hash1", 5));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM systemuserpasswordhistory WHERE SystemUserID = @user", new Dictionary<string, object> { ["@user"] = user });
            }
        }

        [Fact]
        public void APasswordExpiresWhenNeverOrLongAgoChanged()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string name = "pp" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO systemuser (Username) VALUES (@name)", new Dictionary<string, object> { ["@name"] = name }));
            string id = clsCommon.SQLGetSingleRecord("SELECT SystemUserID FROM systemuser WHERE Username = @name", new Dictionary<string, object> { ["@name"] = name });
            try
            {
                // The new user row has no PasswordUpdateOn, so with a 30-day period it reads as
                // expired, while the no-expiry constant never expires it.
                Assert.True(Function.IsSystemUserPasswordExpired(id, "30"));
                Assert.False(Function.IsSystemUserPasswordExpired(id, clsConst.FrequencyChangePassword_NoExpiry));
                Assert.True(Function.UpdateSystemUserPasswordUpdateOn(id, true));
                Assert.False(Function.IsSystemUserPasswordExpired(id, "30"));
                // Backdating the change by 31 days puts it one day past the 30-day period, so the
                // same check turns true again.
                Assert.True(clsCommon.SQLUpdateCommand("UPDATE systemuser SET PasswordUpdateOn = DATE_SUB(NOW(), INTERVAL 31 DAY) WHERE SystemUserID = @id", new Dictionary<string, object> { ["@id"] = id }));
                Assert.True(Function.IsSystemUserPasswordExpired(id, "30"));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM systemuser WHERE SystemUserID = @id", new Dictionary<string, object> { ["@id"] = id });
            }
        }
    }
}

/*
 * Tests the rules under two user dialogs: date-range presets, and adding, updating and deleting
 * family profile rows. It also checks which fingerprint templates each reader format reads. The
 * date test needs no database. The other tests point SystemSettings at a local MySQL server
 * themselves and use a "t" plus six-digit user ID. The shared collection keeps these settings
 * changes from overlapping with other tests in that collection.
 */
using System;
using System.Collections.Generic;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>The rules under the user module's screens (winCardError's dates, winProfileDetails' rows).</summary>
    [Collection("SystemSettings")]
    public class UserScreenRuleTests
    {
        /// <summary>
        /// A MySQL server on the local machine at the default port.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void DatePresetOfTheComboGivesItsRangeAndCustomKeepsTheDates()
        {
            DateTime from = new DateTime(2000, 1, 1), to = new DateTime(2000, 1, 2);
            // "Today" overwrites both ref dates with DateTime.Today, which is midnight of the
            // current day.
            Function.DateTime_Select("Today", ref from, ref to);
            Assert.Equal(DateTime.Today, from);
            Assert.Equal(DateTime.Today, to);

            from = new DateTime(2000, 1, 1); to = new DateTime(2000, 1, 2);
            // "Custom" leaves the dates passed in unchanged.
            Function.DateTime_Select("Custom", ref from, ref to);
            Assert.Equal(new DateTime(2000, 1, 1), from);
            Assert.Equal(new DateTime(2000, 1, 2), to);
        }

        [Fact]
        public void ProfileRowIsAddedUpdatedAndDeleted()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // Random.Next excludes its upper bound, so the suffix runs from 100000 to 999999.
            string user = "t" + new Random().Next(100000, 999999);

            // An Auto_no of 0 inserts a new row.
            Assert.True(Function.UpdateFamily(new ObjFamily { Auto_no = 0, UserId = user, Name = "A", Relation = "B" }));
            var rows = clsSQL.User_GetFamilyDetails(user);
            Assert.Equal(1, rows.Rows.Count);
            // The auto_no read back becomes the key for the update and the delete.
            int autoNo = clsCommon.ToInt(rows.Rows[0]["auto_no"]);

            // The same Auto_no with a new Name updates the existing row rather than adding a
            // second one.
            Assert.True(Function.UpdateFamily(new ObjFamily { Auto_no = autoNo, UserId = user, Name = "C", Relation = "B" }));
            Assert.Equal("C", clsSQL.User_GetFamilyDetails(user).Rows[0]["name"].ToString());

            // When isDelete is set, only the key and the user are given, with no Name or Relation.
            Assert.True(Function.UpdateFamily(new ObjFamily { Auto_no = autoNo, UserId = user, isDelete = true }));
            Assert.Equal(0, clsSQL.User_GetFamilyDetails(user).Rows.Count);
        }

        [Fact]
        public void ReaderTemplatesAreThoseOfTheFormatAndUser()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "t" + new Random().Next(100000, 999999);
            // Two templates for one user: finger 1 at version 9 and finger 2 at version 10.
            clsCommon.SQLUpdateCommand("INSERT INTO usertemplate (UserID, FingerIndex, Template, Version) VALUES (@user, 1, 'A9', 9), (@user, 2, 'B10', 10)", new Dictionary<string, object> { ["@user"] = user });

            // The plain read returns only the version-9 row, with its user in u_id.
            var v9 = Function.winOFIS_user_template(user);
            Assert.Equal(1, v9.Rows.Count);
            Assert.Equal("A9", v9.Rows[0]["template"].ToString());
            Assert.Equal(user, v9.Rows[0]["u_id"].ToString());
            Assert.Equal("B10", Function.winOFIS_user_template_fp10(user).Rows[0]["template"].ToString());
            // The overload with no arguments covers every user. Select() with no filter returns
            // all of its rows.
            Assert.Contains(Function.winOFIS_user_template_fp10().Select(), r => r["u_id"].ToString() == user);

            // Removes both templates this test inserted.
            clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @user", new Dictionary<string, object> { ["@user"] = user });
        }
    }
}

/*
 * Integration tests that point the library's static database settings at a local MySQL database,
 * write rows for throwaway users through the AppLib calls the user screens use, and read them back
 * through the calls those screens read with. Each test makes a user ID from a short prefix plus
 * eight hex digits of a new GUID, or uses a fixed numeric ID. It seeds rows with
 * clsCommon.SQLUpdateCommand and asserts on what the read calls return. Its rows are deleted in a
 * finally block, so a failed assertion still cleans up. Tests in the SystemSettings collection
 * don't run in parallel, since each rewrites the same static settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>
    /// The user screens' remaining jobs as they call AppLib: the user-defined fields' save and
    /// load, the export of the standard fields to a file, the card tab's save and load.
    /// </summary>
    [Collection("SystemSettings")]
    public class UserFieldTests
    {
        /// <summary>
        /// Connection string for the local test database. It is stored in the static
        /// SystemSettings, which every test in the collection shares.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        /// <summary>
        /// Every test calls this first, so its database does not depend on what another test left
        /// in the static settings.
        /// </summary>
        private static void UseDatabase()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
        }

        [Fact]
        public void UserDefinedFieldsSavedAsTheSaveNamesThemAreReadBackAsTheTabReadsThem()
        {
            UseDatabase();
            // The prefix plus the first eight hex digits of a new GUID gives an ID unlikely to
            // clash with other rows or other runs, e.g. "ud" followed by eight characters such as
            // 3f9a1c07.
            string user = "ud" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            // Kept in one string so the same delete clears field numbers 8, 9 and 10 before the
            // test, removing leftovers from an earlier run, and again in finally.
            string fields = "DELETE FROM userdefinedfield WHERE XTypeNo IN (8, 9, 10)";
            try
            {
                clsCommon.SQLUpdateCommand(fields);
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u, 'Ann')", p);
                // Defines three user-defined fields, numbered 8, 9 and 10, with XType '1', '2' and
                // '3'. The reads below use UD_ plus each Alias as the column name, and expect back
                // a text value, a boolean string and a date.
                clsCommon.SQLUpdateCommand("INSERT INTO userdefinedfield (XTypeNo, XTitle, XType, Alias) VALUES (8, 'Shoe', '1', 'Shoe'), (9, 'Driver', '2', 'Driver'), (10, 'Joined', '3', 'Joined')");
                clsCommon.SQLUpdateCommand("UPDATE userdefinedfield SET ListOfValue = 'S;M;L' WHERE XTypeNo = 8");
                // The list of values set on field 8 is expected under the store's FIELD_VALUE
                // column in the row that User_GetUserDefined returns for XTypeNo 8.
                Assert.Equal("S;M;L", clsSQL.User_GetUserDefined().Select("XTypeNo = 8")[0][AppLib.model.UserDefinedStore.FIELD_VALUE]);

                // pnlUser.Save_User_Class's writes, then Load_UserDefined's read.
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "CustomText8", "'", "2", DbType.String));
                // The column name is the field's kind plus its number, e.g. CustomBoolean9 for
                // field 9. Storing "1" there is expected to read back as the string "True".
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "CustomBoolean9", "'", "1", DbType.String));
                // The date goes in as yyyy-MM-dd text with DbType.String, and it must still read
                // back as a date.
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "CustomDate10", "'", "2024-05-06", DbType.String));
                // Reads all three fields for this user in one call, with the UD_ names as a
                // comma-separated list. The first row is this user's.
                using (DataTable dt = AppLib.Data.Function.User_GetOthers(user, "UD_Shoe, UD_Driver, UD_Joined"))
                {
                    Assert.Equal("2", dt.Rows[0]["UD_Shoe"]);
                    Assert.Equal("True", dt.Rows[0]["UD_Driver"]);
                    // The value is converted with clsCommon.ToDateTime rather than compared as
                    // text, so only the date itself is checked.
                    Assert.Equal(new DateTime(2024, 5, 6), clsCommon.ToDateTime(dt.Rows[0]["UD_Joined"]));
                }
                // Clearing the date with the ToNull update is expected to read back as an empty
                // string in the UD_ column.
                Assert.True(clsSQL.User_UpdateSingleRecord_ToNull(user, "CustomDate10"));
                Assert.Equal("", AppLib.Data.Function.User_GetOthers(user, "UD_Joined").Rows[0]["UD_Joined"]);
            }
            finally
            {
                // The user and the three field definitions are removed even when an assertion
                // above failed.
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand(fields);
            }
        }

        [Fact]
        public void StandardFieldsChosenForTheFileExportJoinItsFieldListAndAreReadUnderTheirHeaders()
        {
            UseDatabase();
            // Same GUID-based scheme as the other tests, with its own prefix.
            string user = "sx" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            try
            {
                // The email is stored here so that the export's E-Mail column can be checked
                // below.
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, Email) VALUES (@u, 'Ann', 'ann@example.com')", p);
                // winExportUser: clsSetMessageColumn names each chosen key, Export gathers the list's USR_ fields.
                DataTable list = clsSQL.User_GetUserDefined(), order = new DataTable();
                // A one-column table that collects the column name export_user_GetColumnName gives
                // for each chosen key.
                order.Columns.Add("ColField");
                // The two chosen keys, passed as strings. Each one adds exactly one row to order.
                foreach (string key in new[] { "26", "2" })
                    order.Rows.Add(AppLib.Data.Function.export_user_GetColumnName(key, list));
                // Builds the export's field list by appending each USR_ field name followed by a
                // comma.
                string header = string.Empty;
                // Only the standard fields, those whose Field starts with USR_, are taken from the
                // user-defined list.
                foreach (DataRow row in list.Select("Field LIKE 'USR_%'"))
                {
                    header += row["Field"] + ",";
                    // Takes the part of Field after the first underscore and before any space,
                    // e.g. USR_21 gives 21, and expects exactly one chosen name containing
                    // User_21. So every USR_ row in the list must match one of the two chosen
                    // names.
                    Assert.Single(order.Select("ColField LIKE '%User_" + row["Field"].ToString().Split('_')[1].Split(' ')[0] + "%'"));
                }
                // User_Export takes the quoted user IDs and the field list, and the first row it
                // returns is read below.
                using (DataTable source = clsSQL.User_Export("'" + user + "'", header.Remove(header.Length - 2, 2)))
                {
                    // The column is looked up by its translated header. Spaces become underscores
                    // and the User_ prefix is dropped, so an untranslated "User ID" becomes
                    // "User_ID" and then "ID".
                    Assert.Equal(user, source.Rows[0][clsFuncs.PopulateMultilangual("User ID").Replace(' ', '_').Replace("User_", "")]);
                    // The E-Mail column is looked up by its translated name as it stands, without
                    // the underscore rewrite used for the ID.
                    Assert.Equal("ann@example.com", source.Rows[0][clsFuncs.PopulateMultilangual("E-Mail")]);
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
            }
        }

        [Fact]
        public void CardAddedOnTheCardTabIsLoggedMadeTheUsersCardAndReloadedForEdit()
        {
            UseDatabase();
            // The card number is a random eight-digit value from 10000000 to 99999998, so repeated
            // runs rarely reuse one. owner is passed by ref to the card check below.
            string user = "cd" + Guid.NewGuid().ToString("N").Substring(0, 8), card = new Random().Next(10000000, 99999999).ToString(), owner = string.Empty;
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u, 'Ann')", p);
                // pnlUser.SaveCardLog: the added row (userCardId 0) is logged, the latest log entry becomes the user's card.
                DateTime input = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                // Logs the card with status 1 and an empty third argument. The card log is then
                // expected to hold this entry in its first row.
                Assert.True(clsFuncs.SQLInsertCardLog(user, card, "", input, 1));
                using (DataTable log = clsSQL.User_GetCardLog(user))
                {
                    Assert.Equal(card, log.Rows[0]["CardNo"].ToString());
                    // The card is new, so the existence check for this user and card is expected
                    // to return false.
                    Assert.False(clsSQL.User_CheckCardNoExisted(user, card, ref owner));
                    // The logged card number becomes the user's IDCard in userinfo, which is why
                    // the finally block also deletes from userinfo.
                    Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "IDCard", SystemSettings.TB_USERSTAMP_1, log.Rows[0]["CardNo"].ToString(), DbType.String));
                }
                // pnlUser.LoadCardLog (reload), then an edit of that row and SaveCardLog again: the entry is rewritten.
                int cardID;
                using (DataTable log = clsSQL.User_GetCardLog(user))
                {
                    // Status reads back as "1", the value given when the card was logged.
                    Assert.Equal("1", log.Rows[0]["Status"].ToString());
                    Assert.Equal(input.ToString("yyyy-MM-dd HH:mm:ss"), clsCommon.ToDateTime(log.Rows[0]["InputTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                    // The CardID of the logged row identifies which entry the update below
                    // rewrites.
                    cardID = clsCommon.ToInt(log.Rows[0]["CardID"]);
                }
                // Rewrites that same entry with the number plus a trailing 9, the next day and
                // status 0. The read after it expects a single row, so the update replaces the
                // entry rather than adding one.
                Assert.True(clsFuncs.SQLUpdateCardLog(cardID, user, card + "9", "", input.AddDays(1), 0));
                using (DataTable log = clsSQL.User_GetCardLog(user))
                {
                    Assert.Single(log.Rows);
                    Assert.Equal(card + "9", log.Rows[0]["CardNo"].ToString());
                    Assert.Equal("0", log.Rows[0]["Status"].ToString());
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @u", p);
                // Also clears any card log audit trail rows left for this user.
                clsCommon.SQLUpdateCommand("DELETE FROM audittrail WHERE tablename = 'CardLog' AND userid = @u", p);
            }
        }

        [Fact]
        public void PanelLoadReadsTheDepartmentAndTheAccessGroupTheSaveKept()
        {
            UseDatabase();
            string user = "ag" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            try
            {
                // winAddNew's Add, pnlUser.Save_User_Department with department 7; pnlUser.ShowPanelByDoubleClick; SaveAccessGroup, then LoadAccessGroup.
                Assert.True(clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = user, sUsername = "Ann" }, ""));
                // DepartmentID is stored as the text "7" and read back under the other name,
                // iDepartment.
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "DepartmentID", "'", "7", DbType.String));
                Assert.Equal("7", clsSQL.User_GetSingleRecord(user, "iDepartment"));
                // Save_User_Department with no department chosen.
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "DepartmentID", "'", "", DbType.String));
                // An empty department is expected to read back as "0", not as an empty string.
                Assert.Equal("0", clsSQL.User_GetSingleRecord(user, "iDepartment"));
                // The old access group is removed before group 5 with "Day" is stored. Because of
                // the && the update is skipped if the removal fails, and the assert then fails.
                Assert.True(clsSQL.User_RemoveAccessGroup(user) && clsSQL.User_UpdateAccessGroup(user, "5", "Day"));
                // The stored group is read back from userinfo under the name Access.
                Assert.Equal("5", clsSQL.UserInfo_GetSingleRecord(user, "Access"));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE UserID = @u", p);
            }
        }

        [Fact]
        public void NoneSavedFromTheUsersPanelStoresNoAccessGroup()
        {
            UseDatabase();
            // A fixed numeric ID is used here instead of a GUID-based one, and its
            // accessgroup_user rows are deleted in finally.
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = "972001" };
            try
            {
                // A real group, 5, is stored first so that the none save below has a row to
                // replace.
                Assert.True(clsSQL.User_UpdateAccessGroup("972001", "5", "Day"));
                // pnlUser.SaveAccessGroup (pnlUser.Apply.cs:421-430) with "(None)": its value and the name it falls back to.
                string none = AppLib.Data.Function.List_GetAllAccess()[0].accessLic.ToString();
                Assert.True(clsSQL.User_RemoveAccessGroup("972001") && clsSQL.User_UpdateAccessGroup("972001", none, "Access Day Group"));
                // After the removal, saving the none value is expected to leave no
                // accessgroup_user row for the user, so the count reads "0".
                Assert.Equal("0", clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM accessgroup_user WHERE UserID = @u", p));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE UserID = @u", p);
            }
        }

        [Fact]
        public void UploadListsTheUsersEachWithItsNumberAndDepartment()
        {
            UseDatabase();
            // Two GUID-based IDs with different prefixes, both passed as parameters to the insert
            // and to the delete.
            string a = "ua" + Guid.NewGuid().ToString("N").Substring(0, 8), b = "ub" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@a"] = a, ["@b"] = b };
            try
            {
                // Neither user gets a DepartmentID, which is why the upload list is expected to
                // show a null Department for the first one.
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@a, 'Ann'), (@b, 'Bob')", p);
                // ExportToDevice.Bind_Grid (an administrator), then Bind_Sel with the IDs as CreateTempUserIdScriptFrom joins them.
                using (DataTable dt = clsSQL.User_GetUploadList("1", true))
                    Assert.Single(dt.Select("UserID = '" + a + "' AND Department IS NULL AND No > 0"));
                // The transfer list returns rows in the order a then b, numbered from 1, so the
                // second row has No "2".
                using (DataTable dt = clsSQL.User_GetTransferList_New("'" + a + "'','" + b + "'"))
                {
                    Assert.Equal(new[] { a, b }, new[] { dt.Rows[0]["UserID"].ToString(), dt.Rows[1]["UserID"].ToString() });
                    Assert.Equal("2", dt.Rows[1]["No"].ToString());
                    // The Department column is expected to exist even though neither user has a
                    // department.
                    Assert.True(dt.Columns.Contains("Department"));
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID IN (@a, @b)", p);
            }
        }

        [Fact]
        public void VerifyTypeAndExpiryThePanelSavedReachTheUploadAndTheBatchChange()
        {
            UseDatabase();
            string user = "vt" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            try
            {
                // winAddNew's User_AddNewUser; pnlUser's expiry date save (pnlUser.SaveFields).
                Assert.True(clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = user, sUsername = "Ann" }, ""));
                // The expiry date is saved as yyyy-MM-dd text. The batch-change read returns it
                // under Expiry_Date, and it is compared as a date.
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "sExpiryDate", "dtExpiryDate", new DateTime(2030, 1, 2).ToString("yyyy-MM-dd"), DbType.String));
                // pnlUser.saveUserVerificationType, then winUploadUser's and winMultipleChange's reads.
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "iUserVerifyType", "iUserVerifyTypeNew", "3", DbType.String));
                // The upload read takes the quoted ID and returns the saved type, "3", under
                // UserVerifyType.
                Assert.Equal("3", AppLib.Data.Function.User_GetUserInfo_UserList("'" + user + "'").Rows[0]["UserVerifyType"].ToString());
                // The batch-change display is read for the same quoted ID, and its Expiry_Date
                // must equal the saved date.
                Assert.Equal(new DateTime(2030, 1, 2), clsCommon.ToDateTime(AppLib.Data.Function.User_GetMultipleChangeDisplay("'" + user + "'").Rows[0]["Expiry_Date"]));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @u", p);
            }
        }

        [Fact]
        public void SchedulePickersOfTheUserPanelGetTheScheduleTimes()
        {
            UseDatabase();
            // Schedule IDs get a one-letter prefix plus eight GUID hex digits.
            string sche = "s" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@s"] = sche };
            try
            {
                // winNewSchedule.CreateSchedule's Schedule_Create of a weekly schedule (type 0).
                Assert.True(clsSQL.Schedule_Create(sche, "Day", "", 0));
                // Sets day "1"'s MIN_IN and MIN_OUT to 08:00 and 17:00. The two arrays pair column
                // names with values by position.
                Assert.True(clsSQL.Schedule_Weekday_UpdateMultiRecord(sche, "1", new[] { "MIN_IN", "MIN_OUT" }, new[] { "08:00", "17:00" }));
                // pnlUser.PopulateTimeAttendanceComboBox
                DataRow row = clsSQL.Schedule_Get().Select("ScheduleID = '" + sche + "'")[0];
                // The picker's text joins the schedule's in and out time columns with " - ", which
                // gives "08:00 - 17:00".
                Assert.Equal("08:00 - 17:00", row[AppLib.model.ScheduleStore.COL_INTIME] + " - " + row[AppLib.model.ScheduleStore.COL_OUTTIME]);
            }
            finally
            {
                // The weekday rows are deleted before their schedule row.
                clsCommon.SQLUpdateCommand("DELETE FROM scheduleweekday WHERE ScheduleID = @s", p);
                clsCommon.SQLUpdateCommand("DELETE FROM schedule WHERE ScheduleID = @s", p);
            }
        }

        [Fact]
        public void NewUsersVerifyTypeAndPayClassAreTheOnesThePanelShowsAndThePanelsPayClassReadsBack()
        {
            UseDatabase();
            string user = "nu" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            try
            {
                // winAddNew's OK, then pnlUser's load.
                Assert.True(clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = user, sUsername = "Ann" }, ""));
                // Adds the userinfo row with verify type 4. The last argument, "1", is the pay
                // class the read below expects.
                Assert.True(AppLib.Data.Function.User_AddNewUserInfo(new AppLib.model.ObjUserInfo { sUserID = user, UserVerifyType = 4 }, "", "", "", "1"));
                Assert.Equal("4", clsFuncs.GetSingleUserInformation(user).Rows[0]["verifyType"].ToString());
                // pnlUser.UserDetails shows it as its verify list's value ("4", pnlUser.ComboLists's valueVerifyType).
                Assert.Equal("4", AppLib.Data.Function.Convert_DBToUserVerifyType(clsFuncs.GetSingleUserInformation(user).Rows[0]["verifyType"].ToString()));
                Assert.Equal("1", clsFuncs.GetSingleUserInformation(user).Rows[0]["PayClass"].ToString());
                // pnlUser.Save_User_PayClass, then the load again.
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "PayClassID", "", "2", DbType.String));
                Assert.Equal("2", clsFuncs.GetSingleUserInformation(user).Rows[0]["PayClass"].ToString());
                // The roster panels read it (pnlUserRoster.Planner, pnlUserRosterRTL.Planner) and pnlUserRoster.GridUpdate changes it under their names.
                Assert.Equal("2", clsSQL.UserInfo_GetSingleRecord(user, "PayClass"));
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "WAGES_CLASS", "", "3", DbType.String));
                Assert.Equal("3", clsFuncs.GetSingleUserInformation(user).Rows[0]["PayClass"].ToString());
                // winExportUser's Payment Rule (USR_21) exports it.
                Assert.Equal("3", clsSQL.User_Export(user, "USR_21").Rows[0][0].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @u", p);
            }
        }

        [Fact]
        public void NewUsersAreStoredWithThePayTypeAndTheAccessGroupPickedOrNone()
        {
            UseDatabase();
            Dictionary<string, object> p = new Dictionary<string, object> { ["@a"] = "956001", ["@b"] = "956002" };
            try
            {
                // Two access groups whose IDs equal the two user IDs, so a single @a/@b pair
                // clears both tables in finally.
                clsCommon.SQLUpdateCommand("INSERT INTO accessgroup (AccessGroupID, Name) VALUES (956001, 'G956001'), (956002, 'G956002')");
                // AddNewUser's combos (first items; then group G956002), winAddNew's Add, pnlUser's load.
                foreach (string user in new[] { "956001", "956002" })
                {
                    var access = AppLib.Data.Function.List_GetAllAccess();
                    // The first user takes the list's first item, and the second takes the group
                    // named G956002. sAccess stays "nil" unless a real group is picked.
                    string sAccess = "nil", picked = (user == "956001" ? access[0] : access.Find(a => a.NAME == "G956002")).Acc_Timezone_ID.ToString();
                    // Only a picked value other than "(None)" creates the group link, using the
                    // group's MonitorID, and the assignment inside the call replaces sAccess.
                    if (picked != "(None)")
                        clsSQL.Access_CreateAccessGroup_User(sAccess = picked, clsSQL.Access_AccessGroup_GetSingleRecord(picked, "MonitorID"), user);
                    // Each user gets the first pay type from List_GetPayType, which is expected to
                    // read back as isPayType "1".
                    Assert.True(clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = user, sPayType = clsFuncs.List_GetPayType()[0].PayTypeID.ToString() }, ""));
                    Assert.True(AppLib.Data.Function.User_AddNewUserInfo(new AppLib.model.ObjUserInfo { sUserID = user }, "", sAccess, "", ""));
                    Assert.Equal("1", clsFuncs.GetSingleUserInformation(user).Rows[0]["isPayType"].ToString());
                    // The stored Access value is matched back to the list by accessLic. The first
                    // user should land on the "(None)" item and the second on G956002.
                    Assert.Equal(user == "956001" ? "(None)" : "G956002", access.Find(a => a.accessLic == clsCommon.ToInt(clsSQL.UserInfo_GetSingleRecord(user, "Access"))).NAME);
                }
            }
            finally
            {
                // Clears both users from the three user tables, then removes the two groups.
                foreach (string table in new[] { "users", "userinfo", "accessgroup_user" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID IN (@a, @b)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup WHERE AccessGroupID IN (@a, @b)", p);
            }
        }

        [Fact]
        public void SuspensionTickedOnThePanelIsStoredAndClearedWhenUnticked()
        {
            UseDatabase();
            string user = "su" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u, 'Ann')", p);
                // pnlUser.saveIsSuspended: ticked, then cleared.
                Assert.True(clsSQL.User_UpdateSuspendedDate(user, false, new DateTime(2026, 3, 4)));
                Assert.Equal(new DateTime(2026, 3, 4), clsCommon.ToDateTime(clsFuncs.GetSingleUserInformation(user).Rows[0]["suspendedDate"]));
                Assert.True(clsSQL.User_UpdateSuspendedDate(user, true, DateTime.Now));
                // The cleared suspension reads back as an empty string.
                Assert.Equal("", clsFuncs.GetSingleUserInformation(user).Rows[0]["suspendedDate"].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
            }
        }

        [Fact]
        public void SuspendedUserIsTerminatedOnTheCardTabAndOutOfTheActiveListsTillReactivated()
        {
            UseDatabase();
            string user = "te" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            try
            {
                // The user is given a card number so the card tab has a card row to display.
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, CardNo) VALUES (@u, 'Ann', '986001')", p);
                // pnlUser.saveIsSuspended ticked: the card tab (pnlUser.Credentials) gives the card no access, the active listing drops the user.
                Assert.True(clsSQL.User_UpdateSuspendedDate(user, false, new DateTime(2026, 3, 4)));
                // While the user is suspended, the card display's Terminated column is expected to
                // hold something other than "No Terminate Date".
                Assert.NotEqual("No Terminate Date", clsSQL.User_GetCardDisplay(user).Rows[0]["Terminated"].ToString());
                // The active user listing for this ID is expected to return no rows while the user
                // is suspended.
                Assert.Empty(AppLib.Data.Function.Report_GetUserListing(user, "0", "", true).Rows);
                // Cleared: active again.
                Assert.True(clsSQL.User_UpdateSuspendedDate(user, true, DateTime.Now));
                // After the suspension is cleared, Terminated shows "No Terminate Date" again and
                // the listing finds the user once.
                Assert.Equal("No Terminate Date", clsSQL.User_GetCardDisplay(user).Rows[0]["Terminated"].ToString());
                Assert.Single(AppLib.Data.Function.Report_GetUserListing(user, "0", "", true).Rows);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
            }
        }
    }
}

/*
 * Integration tests for the user module's database work against the local MySQL database: the user
 * tree, the department panel, saves, terminal and USB imports, fingerprint enrolment, file and USB
 * export, ID changes, deletion and scheduled jobs. Each test seeds rows directly or through the
 * AppLib calls the screens use, reads them back through the screens' read calls, and deletes
 * everything in finally. Two helpers rebuild the scheduler screen's ID list and the stored job's
 * user lookup, so the last tests can store a job and then run its user selection. The static
 * settings are shared, so tests in the SystemSettings collection never run in parallel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using AppLib;
using AppLib.core;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using Ingress.User;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>
    /// The user module's jobs as their screens call AppLib: the user tree and its rename, the
    /// department panel's list, a user's save, import from a terminal and from USB, the PC
    /// reader's enrolment, export to a file and to USB, and a change of ID.
    /// </summary>
    [Collection("SystemSettings")]
    public class UserJobTests
    {
        /// <summary>
        /// Connection string stored into the static SystemSettings by UseDatabase.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        private static Dictionary<string, object> P(string name, object value) => new Dictionary<string, object> { [name] = value };

        /// <summary>
        /// Each test calls this first so it does not depend on what another test left in the static
        /// settings.
        /// </summary>
        private static void UseDatabase()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
        }

        [Fact]
        public void TreeRelatesSubdepartmentsAndFindsTheirUsersAndRenameSetsTheName()
        {
            UseDatabase();
            string user = "tr" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Both start at 0, so the finally delete can still run if a creation fails before the
            // IDs are set.
            int top = 0, sub = 0;
            try
            {
                // Department_Create is expected to return the new DepartmentID. top sits under the
                // all-users group and sub under top.
                top = clsSQL.Department_Create("TreeTop", clsSQL.const_UserGroup_AllUsers, "TreeTop");
                sub = clsSQL.Department_Create("TreeSub", top.ToString(), "TreeSub");
                // The user is placed in sub, so the tree must reach it through top's child row.
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, DepartmentID) VALUES (@u, 'Ann', @d)", new Dictionary<string, object> { ["@u"] = user, ["@d"] = sub });

                using (DataTable dtUsers = clsSQL.User_GetUser_TreeViewItem())
                using (DataTable dtChangeImage = Function.RearrangeDepartmentColor_Get())
                {
                    // The relation links each row's Level to rows whose Memo2 holds it, so
                    // GetChildRows on a department returns its subdepartments.
                    DataSet dataSet = new DataSet();
                    dataSet.Tables.Add(dtChangeImage);
                    dataSet.Relations.Add("UserChildRows", dataSet.Tables[0].Columns["Level"], dataSet.Tables[0].Columns["Memo2"]);
                    DataRow parentRow = dataSet.Tables[0].Select("Level=" + top)[0];
                    // A department created under the all-users group is expected to have a null
                    // ParentLevel.
                    Assert.True(parentRow.IsNull("ParentLevel"));
                    Assert.NotEqual(clsFuncs.const_UserGroup_AllUsers, parentRow[clsSQL.const_ChildRows_Memo0].ToString());

                    DataRow[] children = parentRow.GetChildRows(clsFuncs.const_UserChildRows);
                    // Only sub hangs under top, so exactly one child row is expected.
                    Assert.Single(children);
                    Assert.Equal("TreeSub", children[0][clsFuncs.const_ChildRows_DepartmentName]);
                    // Users are found in the user table by the child's Level and the user type
                    // constant.
                    DataRow[] users = dtUsers.Select("Level=" + children[0][clsFuncs.const_ChildRows_Level] + " and UserType=" + clsSQL.const_UserType_User);
                    Assert.Single(users);
                    // The same user is found again by sub's Memo0 with UserType 0. The constants
                    // then name the columns that hold its ID and its name.
                    DataRow[] loaded = dtUsers.Select("Memo0=" + clsCommon.ToInt(children[0][clsFuncs.const_Memo0]) + " and UserType=0");
                    Assert.Equal(user, loaded[0][clsSQL.const_ReportingServerParent_Level]);
                    Assert.Equal("Ann", loaded[0][clsFuncs.const_ChildRows_DepartmentName]);
                    Assert.Equal("Ann", loaded[0][clsSQL.const_Memo1]);
                }
                // The all-users group constant is expected to be "0".
                Assert.Equal("0", clsFuncs.const_UserGroup_AllUsers);
                // The ribbon's delete (MainWindow.CloudDeleteUser) opens for the nodes' kinds.
                Assert.Equal("Department", clsSQL.const_Object_Department);
                Assert.Equal("User", clsSQL.const_Object_User);

                // The rename writes the name to users and then to userinfo. Only the users Name is
                // read back.
                Assert.True(clsSQL.User_UpdateSingleRecord(user, clsSQL.const_UserTable_UserID, clsSQL.const_UserTable_FirstName, "Bob", DbType.String));
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, clsSQL.const_UserInfoTable_UserID, clsSQL.const_UserInfoTable_Fullname, "Bob", DbType.String));
                Assert.Equal("Bob", clsCommon.SQLGetSingleRecord("SELECT Name FROM users WHERE UserID = @u", P("@u", user)));

                // The department panel's colour (pnlDepartment.grdcomplete_Click) names the key column first.
                Assert.True(clsSQL.Department_UpdateSingleRecord(top.ToString(), "DepartmentNumber", "Color", "#FF0000", DbType.String));
                // The colour is read back from the DesColor column of the department's row in the
                // colour table.
                Assert.Equal("#FF0000", Function.RearrangeDepartmentColor_Get().Select("DepartmentNumber = " + top)[0]["DesColor"]);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @u", P("@u", user));
                // Departments are deleted by the IDs created above, or by 0 if a creation never
                // ran.
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID IN (@a, @b)", new Dictionary<string, object> { ["@a"] = top, ["@b"] = sub });
            }
        }
    

        [Fact]
        public void TreeOfARoleLimitedToSomeDepartmentsShowsThoseAndTheirSubdepartments()
        {
            UseDatabase();
            // The role's department list is saved here and restored in finally, because
            // SystemSettings is shared with other tests.
            string role = SystemSettings.UserRoleDepartment;
            int top = 0, other = 0, sub = 0;
            try
            {
                top = clsSQL.Department_Create("RoleTop", clsSQL.const_UserGroup_AllUsers, "RoleTop");
                other = clsSQL.Department_Create("RoleOther", clsSQL.const_UserGroup_AllUsers, "RoleOther");
                sub = clsSQL.Department_Create("RoleSub", top.ToString(), "RoleSub");
                // Limits the role to top and sub as a comma-separated ID list, leaving other out.
                SystemSettings.UserRoleDepartment = top + "," + sub;
                // UserManagement.GenerateTreeView's restricted branch, then RestrictedDepartmentUserModel.
                using (DataTable dtDepartment = clsFuncs.GetTable_Department())
                using (DataTable dtChangeImage = Function.RearrangeDepartmentColor_Get())
                {
                    // Each department's tree row is found by Level equal to its ID. That row's
                    // Level is then looked up in the restricted department table.
                    DataRow rowTop = dtChangeImage.Select("Level=" + top)[0], rowOther = dtChangeImage.Select("Level=" + other)[0];
                    Assert.Single(dtDepartment.Select("Level=" + rowTop[clsFuncs.const_ChildRows_Level]));
                    // other is outside the role, so the restricted table is expected to have no
                    // row for it.
                    Assert.Empty(dtDepartment.Select("Level=" + rowOther[clsFuncs.const_ChildRows_Level]));
                    // sub is checked through its ParentLevel, which must be a department in the
                    // restricted table.
                    Assert.Single(dtDepartment.Select("Level=" + dtChangeImage.Select("Level=" + sub)[0][clsFuncs.const_ChildRows_ParentLevel]));
                }
            }
            finally
            {
                // The setting is restored before the rows are deleted, so later tests see the
                // original value.
                SystemSettings.UserRoleDepartment = role;
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID IN (@a, @b, @c)", new Dictionary<string, object> { ["@a"] = top, ["@b"] = other, ["@c"] = sub });
            }
        }

        [Fact]
        public void DepartmentPanelReadsEveryColumnItShowsAndFindsTheUsersGroups()
        {
            UseDatabase();
            string user = "ul" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int group = 0;
            // A random roster ID from 900000 to 999998, so repeated runs rarely collide.
            string roster = new Random().Next(900000, 999999).ToString();
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO roster (RosterID, RosterName) VALUES (@r, 'PanelRoster')", P("@r", roster));
                // AccessManagement's CreateDefaultTimeSet; winAddNew.AddUser's User_AddNewUser, Access_CreateAccessGroup_User and
                // User_AddNewUserInfo (card, password, privilege, duty group); pnlUser.saveIsSuspended. The template comes from a terminal.
                group = clsSQL.Access_CreateAccessGroup("PanelGroup", clsSQL.Access_GetUserGroup());
                Assert.True(clsSQL.User_AddNewUser(new ObjUser { sUserID = user, sUsername = "Ann" }, ""));
                // Links the user to the new group, with an empty second argument.
                Assert.True(clsSQL.Access_CreateAccessGroup_User(group.ToString(), "", user));
                // Stores password "pw", card "77", enabled, privilege 2, the group and the roster.
                // The panel reads these back under CIPHCode, Card, Usertype, AccessGroup and
                // DutyRosterGroup.
                Assert.True(Function.User_AddNewUserInfo(new ObjUserInfo { sUserID = user, sPassword = "pw", sCardNo = "77", isEnabled = true, iPrivilege = 2 }, "", group.ToString(), roster, ""));
                // A suspension dated today is expected to show in the panel's Suspend column as
                // "Yes".
                Assert.True(clsSQL.User_UpdateSuspendedDate(user, false, DateTime.Today));
                // One template with FingerIndex 1 and Version 9 is inserted directly. The panel is
                // expected to count it under FP9, not under FP10 or PalmPrint.
                clsCommon.SQLUpdateCommand("INSERT INTO usertemplate (UserID, FingerIndex, Template, Version) VALUES (@u, 1, 'x', 9)", P("@u", user));

                using (DataTable allAccessGroup = clsSQL.Access_All_Get_IDName())
                using (DataTable allRoster = clsSQL.Roster_All_Get_IDName())
                using (DataTable tableUser = Function.User_GetPanel())
                {
                    // The panel row is found by OnlineID matching the user ID.
                    DataRow row = tableUser.Select("OnlineID = '" + user + "'")[0];
                    // Each name is passed as the assert message, so a missing column is reported
                    // by name.
                    foreach (string column in new[] { "GroupID", "Name", "LastName", "DepartmentNumber", "EmployeeID", "Gender", "FaceCount", "StartDate", "EndDate", "Citizen", "Status", "Religion", "WorkGroup" })
                        Assert.True(tableUser.Columns.Contains(column), column);
                    Assert.Equal("pw", row["CIPHCode"]);
                    Assert.Equal("Yes", row["Suspend"]);
                    Assert.Equal(1, clsCommon.ToInt(row["FP9"]));
                    Assert.Equal(0, clsCommon.ToInt(row["FP10"]));
                    Assert.Equal(0, clsCommon.ToInt(row["PalmPrint"]));
                    Assert.Equal("77", row["Card"]);
                    Assert.Equal(2, clsCommon.ToInt(row["Usertype"]));
                    // The group and roster columns hold IDs, which are turned into names through
                    // the two ID-name lists read above.
                    Assert.Equal("PanelGroup", allAccessGroup.Select("ID=" + clsCommon.ToInt(row["AccessGroup"]))[0]["Name"]);
                    Assert.Equal("PanelRoster", allRoster.Select("ID=" + clsCommon.ToInt(row["DutyRosterGroup"]))[0]["Name"]);
                }
            }
            finally
            {
                // Both deletes are sent in one statement and share the single @u parameter.
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u; DELETE FROM userinfo WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup WHERE AccessGroupID = @g", P("@g", group));
                clsCommon.SQLUpdateCommand("DELETE FROM roster WHERE RosterID = @r", P("@r", roster));
            }
        }

        [Fact]
        public void UserSaveWritesTheFieldsThePanelReadsBack()
        {
            UseDatabase();
            string user = "us" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u, 'Ann')", P("@u", user));
                // Each update names a column, a second name and the value. The panel read below
                // returns them under other names, such as email, employeeNo and Remark.
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "E-MailAddr", SystemSettings.TB_USERSTAMP_1, "a@b.c", DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "EmpCode", SystemSettings.TB_USERSTAMP_1, "E1", DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "Remarks", SystemSettings.TB_USERSTAMP_1, "R", DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "sUsername", "sUsernameNew", "Bea", DbType.String));
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "sUsername", "sUsername", "Bea", DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "iReligion", "iReligionNew", "2", DbType.Int32));
                // The three dates go in as yyyy-MM-dd with DbType.Date, as day plus the month name
                // in the current culture plus year, and as dd/MM/yyyy. Each must read back as the
                // same date.
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "sIssueDate", "dtIssueDate", "2024-03-01", DbType.Date));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "cValidTo", "dtValidTo", new DateTime(2025, 4, 2).ToString("dd MMMM yyyy"), DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "cDOB", "dtDOB", new DateTime(1990, 5, 6).ToString("dd/MM/yyyy"), DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "emergency_contact", "user_level", "555", DbType.String));
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "sPassword", "sPasswordNew", "9876", DbType.String));
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "iPrivilege", "sPrivilege", "3", DbType.String));
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "iUserVerifyType", "iUserVerifyTypeNew", "4", DbType.String));
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "RosterID", "", "R7", DbType.String));

                // One read of the user's information is checked against every value saved above.
                DataRow row = clsFuncs.GetSingleUserInformation(user).Rows[0];
                Assert.Equal("a@b.c", row["email"]);
                Assert.Equal("E1", row["employeeNo"]);
                Assert.Equal("R", row["Remark"]);
                Assert.Equal("Bea", row["userName"]);
                Assert.Equal(2, clsCommon.ToInt(row["Religion"]));
                // The dates are converted from their text with clsCommon.ToDateTime, so only the
                // date itself is compared.
                Assert.Equal(new DateTime(2024, 3, 1), clsCommon.ToDateTime(row["issueDate"].ToString()));
                Assert.Equal(new DateTime(2025, 4, 2), clsCommon.ToDateTime(row["expiryDate"].ToString()));
                Assert.Equal(new DateTime(1990, 5, 6), clsCommon.ToDateTime(row["DOB"].ToString()));
                Assert.Equal("555", row["EmergencyContact"]);
                Assert.Equal("9876", row["Password"]);
                Assert.Equal(3, clsCommon.ToInt(row["Privilege"]));
                Assert.Equal(4, clsCommon.ToInt(row["verifyType"]));
                Assert.Equal("R7", row["Roster"]);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @u", P("@u", user));
            }
        }
    

        [Fact]
        public void AFemaleUserReloadsAsFemaleAtThePositionTheUserPanelSelectsHerGenderBy()
        {
            UseDatabase();
            // The gender list the panel's picker is built from. The item positions it selects by
            // are used below.
            List<Gender> genders = Function.List_GetGender();
            // pnlUser.DisplayGender selects index 2 for a stored "F", index 0 for an unmatched value.
            Func<string> reloaded = () => genders[clsFuncs.GetSingleUserInformation("1040001").Rows[0]["Gender"].ToString() == "F" ? 2 : 0].id;
            try
            {
                // winAddNew stores the picked item's GenderID, pnlUser's save the EditValue of the picked index.
                Assert.True(clsSQL.User_AddNewUser(new ObjUser { sUserID = "1040001", sGender = genders.Find(g => g.GenderName == clsFuncs.PopulateMultilangual("Female")).GenderID }, ""));
                Assert.Equal("F", reloaded());
                // Stores item 0's id. The reload is then expected to give "M", so that id must be
                // stored as something other than "F".
                Assert.True(clsSQL.User_UpdateSingleRecord("1040001", "Gender", SystemSettings.TB_USERSTAMP_1, genders[0].id, DbType.String));
                Assert.Equal("M", reloaded());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = '1040001'");
            }
        }

        [Fact]
        public void TerminalCardAndFingerprintsReachTheUsersRecordAndCounts()
        {
            UseDatabase();
            string user = "im" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                // FromDeviceUsername turns the terminal's name into the name stored with the new
                // user.
                Assert.True(clsSQL.User_InsertUserInfo(user, Function.FromDeviceUsername("Ann"), "", 0, true, "0", string.Empty));
                string owner = string.Empty;
                // The card is new, so the check is expected to be false. owner is passed by ref.
                Assert.False(clsSQL.User_CheckCardNoExisted(user, "4455", ref owner));
                // Sets card 4455, with the user ID given as both the first and the second
                // argument.
                Assert.True(Function.User_UpdateCardNo(user, user, "4455", string.Empty));

                // ImportUserTempBySDK: the finger index, then the template and its length.
                Assert.False(clsSQL.User_CheckFPFingerIndexExisted(user, 6, true));
                // Inserts template "TPL" of length 3 for finger 6. The next check then finds index
                // 6.
                Assert.True(clsSQL.User_InsertFPTemplate(user, 6, "TPL", 3, 1, ""));
                Assert.True(clsSQL.User_CheckFPFingerIndexExisted(user, 6, true));
                // Replaces finger 6's template with "TPL2" of length 4. The count below stays at
                // one finger.
                Assert.True(clsSQL.User_UpdateFPTemplate(user, 6, "TPL2", 4, 1, ""));

                // pnlUser's load (cardNo) and winExportUser's version-10 templates (FP_Template).
                Assert.Equal("4455", clsFuncs.GetSingleUserInformation(user).Rows[0]["cardNo"]);
                DataRow row = clsSQL.User_GetBioMetric_UserList(user).Rows[0];
                // The update replaced the template rather than adding one, so FingerCount is 1.
                Assert.Equal(1, clsCommon.ToInt(row["FingerCount"]));
                // The stored template for finger 6 reads back under FP_Template as the updated
                // value.
                Assert.Equal("TPL2", clsSQL.User_GetFPTemplate(user, true).Select("FingerIndex = 6")[0]["FP_Template"]);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @u", P("@u", user));
            }
        }

        [Fact]
        public void UsbUserIsAddedWithNameIssueDateAndFingerprint()
        {
            UseDatabase();
            string user = "ub" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Assert.True(clsSQL.User_InsertUserInfo(user, "Ann", "", 0, true, "0", string.Empty));
                // Marks which parts were read, then passes first and last name and the issue date
                // as yyyy-MM-dd text.
                Assert.True(clsSQL.User_UpdateUserRead(user, true, true, true, false, false, false, "Ann", "Lee", "", "", new DateTime(2024, 2, 3).ToString("yyyy-MM-dd"), "", ""));
                // CheckFP_Existed looks a template up by its text and the version "10". It is
                // false before the insert and true after it.
                Assert.False(Function.CheckFP_Existed("USBTPL" + user, "10", false));
                // Stores the template for finger 2, with length 10 and version 10. The template
                // text includes the user ID, so it differs between runs.
                Assert.True(clsSQL.User_InsertFPTemplate(user, 2, "USBTPL" + user, 10, 1, 10));
                Assert.True(Function.CheckFP_Existed("USBTPL" + user, "10", false));

                DataRow row = clsFuncs.GetSingleUserInformation(user).Rows[0];
                // name and issueDate are read back from the single user read.
                Assert.Equal("Ann", row["name"]);
                Assert.Equal(new DateTime(2024, 2, 3), clsCommon.ToDateTime(row["issueDate"].ToString()));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @u", P("@u", user));
            }
        }
    

        [Fact]
        public void EnrolledFingerIsStoredWhereTheUserScreensCountIt()
        {
            UseDatabase();
            string user = "en" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u, 'Ann')", p);
                // Writes the same template into both fingerprint tables named by ColNames. The
                // count below expects 2, one per table.
                foreach (string table in new[] { ColNames.Table_HR_Employee_FingerPrint, ColNames.Table_HR_Employee_FingerPrint_fp10 })
                {
                    // The values are code = user ID, size 512, template, finger 3, device 0,
                    // fpVersion SN1 and source type 2, in the order of the column list.
                    string sql = "INSERT INTO " + table + "(" + ColNames.code + "," + ColNames.nFPSize + "," + ColNames.sTmpValue + "," + ColNames.nFP_No + "," +
                        ColNames.nDeviceID + "," + ColNames.fpVersion + "," + ColNames.nFPSourceType + ") VALUES ('" + user + "', '512', 'TPL', '3', '0', 'SN1', '2')";
                    Assert.True(Function.winOfis_user_template_Create(sql));
                }
                Assert.Equal(2, clsCommon.ToInt(clsSQL.User_GetBioMetric_UserList(user).Rows[0]["FingerCount"]));
                // The finger index written in both tables, 3, is expected to be found for the
                // user.
                Assert.True(clsSQL.User_CheckFPFingerIndexExisted(user, 3, true));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @u", p);
            }
        }
    

        [Fact]
        public void ChosenUserDefinedFieldIsReadUnderItsHeaderWithTheDatesTheExportReformats()
        {
            UseDatabase();
            string user = "ex" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Field number 10, which also makes the column CustomText10.
            int typeNo = 10;
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user, ["@t"] = typeNo, ["@title"] = "T" + typeNo };
            try
            {
                // winAddNew's User_AddNewUser; pnlUser's issue date save (pnlUser.SaveFields).
                Assert.True(clsSQL.User_AddNewUser(new ObjUser { sUserID = user, sUsername = "Ann" }, ""));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "sIssueDate", "dtIssueDate", new DateTime(2024, 5, 6).ToString("yyyy-MM-dd"), DbType.Date));
                // Removes any earlier definition of field 10 so the insert below does not clash.
                clsCommon.SQLUpdateCommand("DELETE FROM userdefinedfield WHERE XTypeNo = @t", p);
                // Field 10 gets text type '0' and the alias "Shoe Size". The export header turns
                // the space into an underscore, giving Shoe_Size.
                clsCommon.SQLUpdateCommand("INSERT INTO userdefinedfield (XTypeNo, XTitle, XType, Alias) VALUES (@t, @title, '0', 'Shoe Size')", p);
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "CustomText" + typeNo, "'", "42", DbType.String));

                // The field's export name comes from the Field column of its definition row.
                DataRow field = clsSQL.User_GetUserDefined().Select("XTypeNo = " + typeNo)[0];
                string header = field["Field"] + ",", users = "'" + user + "',";
                using (DataTable source = clsSQL.User_Export(users.Remove(users.Length - 2, 2), header.Remove(header.Length - 2, 2)))
                {
                    DataRow row = source.Rows[0];
                    // The value 42 stored in CustomText10 is exported under Shoe_Size.
                    Assert.Equal("42", row["Shoe_Size"]);
                    // The issue date saved above is exported under From_Date as yyyy-MM-dd text.
                    Assert.Equal("2024-05-06", row["From_Date"]);
                    // Each name is also the assert message, so a missing column is reported by
                    // name.
                    foreach (string column in new[] { "To_Date", "USR_CreateDate", "USR_LastEdit" })
                        Assert.True(source.Columns.Contains(column), column);
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM userdefinedfield WHERE XTypeNo = @t", p);
            }
        }

        [Fact]
        public void UsbExportWritesTheUserAndTheTemplatesTheScreenReads()
        {
            UseDatabase();
            // A numeric ID, because the USB calls below take the user number as an int parsed from
            // it.
            string user = new Random().Next(900000, 999999).ToString();
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            // A temp folder named after the ID, removed recursively in finally.
            string folder = Path.Combine(Path.GetTempPath(), "usbexport" + user);
            Directory.CreateDirectory(folder);
            try
            {
                // Stores a template for finger 4, with length 5 and version 10. The reader below
                // must return the same text and finger.
                Assert.True(clsSQL.User_InsertFPTemplate(user, 4, "VFBMMTA=", 5, 1, 10));
                // A face template is stored as well, so the face read below has a row to return.
                Assert.True(clsSQL.User_InsertFaceTemplate(user, "FACE", 50, 0));
                class_ZKUSB_Management clZK = new class_ZKUSB_Management();
                // ExportColorUser: the user's number and ID, then its templates and faces.
                Assert.Equal(0, clZK.SSR_PutUserFileDataCard(clsCommon.ToInt(user), user, "Ann", 0, 1, "", "FFFFFFFF", 1));
                // Each stored template is added to the finger file data under its FP_Index.
                foreach (DataRow fp in clsSQL.User_GetFPTemplate(user, true).Rows)
                    clZK.PutFinger10FileData(clsCommon.ToInt(user), clsCommon.ToInt(fp["FP_Index"]), fp["FP_Template"].ToString(), 1);
                Assert.Equal("FACE", clsSQL.User_GetFaceTemplate(user).Rows[0]["Face_Template"]);
                // Both files are written into the temp folder, and each write must return 0.
                Assert.Equal(0, clZK.SSR_WriteUserFile(Path.Combine(folder, "USERINFO.BIO")));
                Assert.Equal(0, clZK.WriteFinger10File(Path.Combine(folder, "FINGER10.BIO")));

                // A new instance reads the file back, so the check depends only on what was
                // written.
                class_ZKUSB_Management reader = new class_ZKUSB_Management();
                Assert.Equal(0, reader.ReadFinger10File(Path.Combine(folder, "FINGER10.BIO")));
                int pin = 0, finger = 0;
                string template = string.Empty;
                // The first record is expected to give finger 4 and the template text unchanged.
                Assert.Equal(0, reader.GetFinger10FileData(ref pin, ref finger, ref template));
                Assert.Equal(4, finger);
                Assert.Equal("VFBMMTA=", template);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM userface WHERE UserID = @u", p);
                // The folder and the files written into it are deleted recursively.
                Directory.Delete(folder, true);
            }
        }
    

        [Fact]
        public void NewIDTakesTheUserItsTemplatesAndItsAttendance()
        {
            UseDatabase();
            // The new ID keeps the old ID's GUID part with a different prefix, so both are unique
            // and related.
            string oldID = "co" + Guid.NewGuid().ToString("N").Substring(0, 8), newID = "cn" + oldID.Substring(2);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@o"] = oldID, ["@n"] = newID };
            // A fixed time, because the checksum is computed from it and must be recomputed
            // exactly for the check.
            DateTime time = new DateTime(2026, 3, 4, 9, 0, 0);
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@o, 'Ann')", p);
                Assert.True(clsSQL.User_InsertFPTemplate(oldID, 1, "TPL", 3, 1, 10));
                // The checksum is computed from the time, the old ID, device SN7 and "Insert".
                // After the ID change it must be valid for the new ID instead.
                Assert.True(clsSQL.AuditData_Create("SN7", oldID, "1", time.ToString("yyyy-MM-dd HH:mm:ss"), "0", "0", "t",
                    AttendanceAlgorithm.AuditData_GetCheckSum(time, oldID, "SN7", "Insert"), ""));

                Assert.False(clsSQL.User_CheckUserExisted(newID));
                // The audit rows are read under the old ID before the change, then each is
                // rewritten for the new ID.
                using (DataTable dt = clsSQL.User_GetAuditData(oldID))
                {
                    // The new ID comes first and the old ID second.
                    Assert.True(clsSQL.User_UpdateUserID(newID, oldID));
                    // Runs the SQL that AuditData_GetControlSum builds for each old row and the
                    // two IDs.
                    foreach (DataRow row in dt.Rows)
                        Assert.True(clsCommon.SQLUpdateCommand(clsSQL.AuditData_GetControlSum(row, newID, oldID)));
                }

                Assert.True(clsSQL.User_CheckUserExisted(newID));
                Assert.False(clsSQL.User_CheckUserExisted(oldID));
                Assert.True(clsSQL.User_CheckFPFingerIndexExisted(newID, 1, true));
                DataRow moved = clsSQL.User_GetAuditData(newID).Rows[0];
                // The moved row's checksum must validate against the new ID, which proves it was
                // recomputed.
                Assert.True(AttendanceAlgorithm.AuditData_IsValidCheckSum(time, moved["checksum"].ToString(), newID, "SN7", "Insert"));
                // No audit rows are left under the old ID.
                Assert.Equal(0, clsSQL.User_GetAuditData(oldID).Rows.Count);
            }
            finally
            {
                foreach (string table in new[] { "users", "usertemplate" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID IN (@o, @n)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid IN (@o, @n)", p);
            }
        }
    

        [Fact]
        public void ANewUserIDTakesTheUsersAttendanceJobsAndWorkCodeRates()
        {
            UseDatabase();
            // Fixed IDs for the old and the new user. The sheet read below filters on their shared
            // 14200 prefix.
            Dictionary<string, object> p = new Dictionary<string, object> { ["@o"] = "1420011", ["@n"] = "1420012" };
            DateTime day = new DateTime(2026, 3, 5);
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@o, 's38i Ann')", p);
                // Creates the day's attendance job for the old ID. A non-empty return means it was
                // stored.
                Assert.NotEqual(string.Empty, clsSQL.Attn_Sheet_Job_Create("1420011", day, "0", "09:00", "", "", "", "", "", "", "", "", "", "8", "1420011", "", "", "", "", "", "", "", "0"));
                // Rate 1.5 for the old ID, given as both the first and the second argument. It
                // must be found under the new ID after the change.
                Assert.True(Function.Remark_Rate_Create("1420011", "1420011", "1.5"));

                // pnlUser.Lost btnOK_Click's Store.
                Assert.True(clsSQL.User_UpdateUserID("1420012", "1420011"));

                // The sheet's jobs of the day and pnlRemark's rates of the user, under the new ID.
                Assert.Equal("1420012", Assert.Single(clsSQL.Attn_Sheet_Job_Get(false, day, day, "").Rows.Cast<DataRow>(), r => r["user_id"].ToString().StartsWith("14200"))["user_id"].ToString());
                // The rate is expected exactly once under the new ID, with its value unchanged.
                Assert.Equal("1.5", Assert.Single(Function.Remark_Rate_Get("1420012").Rows.Cast<DataRow>())["Rate"].ToString());
            }
            finally
            {
                // Job fields are deleted first, through their jobs' auto_id, before the jobs
                // themselves.
                clsCommon.SQLUpdateCommand("DELETE FROM attendancejobfield WHERE auto_id IN (SELECT auto_id FROM attendancejob WHERE UserID IN (@o, @n))", p);
                foreach (string table in new[] { "users", "attendancejob", "remarkuserrate" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID IN (@o, @n)", p);
            }
        }

        [Fact]
        public void TheIDOfARemovedUserGoesWholeToTheUserGivenIt()
        {
            UseDatabase();
            // @o is 1440002, the user that receives the ID, and @n is 1440001, the ID freed by the
            // removal.
            Dictionary<string, object> p = new Dictionary<string, object> { ["@o"] = "1440002", ["@n"] = "1440001" };
            try
            {
                // Both users exist before the removal.
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@n, 's38r4 Old'), (@o, 's38r4 Ann')", p);
                // Rates 1.5 for 1440001 and 2 for 1440002, both under the same first argument.
                Assert.True(Function.Remark_Rate_Create("1440009", "1440001", "1.5"));
                Assert.True(Function.Remark_Rate_Create("1440009", "1440002", "2"));
                // DeleteFromDevice.Lost UserInfoRemoveFromPulse removes user 1440001.
                Assert.True(clsFuncs.RemoveSingleUserAllInfo("1440001", "1440001"));

                // pnlUser.Buttons btnRestoreAttn_Click gives user 1440002 the freed ID.
                Assert.True(clsSQL.User_UpdateUserID("1440001", "1440002"));
                // After the ID is handed over, only rate 2 is found under 1440001, so removing the
                // old user took its rate with it.
                Assert.Equal("2", Assert.Single(Function.Remark_Rate_Get("1440001").Rows.Cast<DataRow>())["Rate"].ToString());
            }
            finally
            {
                foreach (string table in new[] { "users", "userinfo", "remarkuserrate" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID IN (@o, @n)", p);
            }
        }

        [Fact]
        public void AdmsImportAndDeleteFindTheUserUnderTheNamesTheyFilterOn()
        {
            UseDatabase();
            // A random six-digit ID, because the tree lookup below compares HIDDEN_ID as a number.
            string user = new Random().Next(900000, 999999).ToString();
            try
            {
                // winAddNew.AddUser: txtUsername, txtName and txtLName.
                Assert.True(clsSQL.User_AddNewUser(new ObjUser { sUserID = user, sUsername = "Ann Lee", sFirstName = "Ann", sLastName = "Lee" }, ""));
                using (DataTable fullNames = clsSQL.User_GetFullName())
                {
                    // The full-name table is searched under the column named by
                    // SystemSettings.UserIDNumber_Name, then under User_ID and under PIN, each for
                    // the same user.
                    Assert.Equal("Ann Lee", fullNames.Select(SystemSettings.UserIDNumber_Name + "='" + user + "'")[0]["FULL_NAME"]);
                    Assert.Equal("Lee", fullNames.Select("User_ID = '" + user + "'")[0]["Users_Last_Name"]);
                    Assert.Single(fullNames.Select("PIN = '" + user + "'"));
                }
                using (DataTable tree = clsSQL.User_GetUser_TreeViewItem())
                {
                    // HIDDEN_ID is matched as a number and admissionID as a quoted string.
                    Assert.Single(tree.Select("HIDDEN_ID=" + user));
                    Assert.Single(tree.Select("admissionID = '" + user + "'"));
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
            }
        }

        [Fact]
        public void DeleteFromDeviceNamesTheTerminalsUsersItFindsStored()
        {
            UseDatabase();
            // A fixed ID, looked up by the UserID column of the full-name table.
            const string user = "1335001";
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u, 'Ann Lee')", P("@u", user));
                // DeleteFromDevice2.GetUserInfoFromDevice: each terminal user found stored gets FullName and Visible_FullName.
                using (DataTable dtFullName = clsSQL.User_GetFullName())
                {
                    // Both FullName and Visible_FullName are expected to hold the stored name.
                    DataRow[] drName = dtFullName.Select("UserID = '" + user + "'");
                    Assert.Equal("Ann Lee", drName[0]["FullName"].ToString());
                    Assert.Equal("Ann Lee", drName[0]["Visible_FullName"].ToString());
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
            }
        }

        [Fact]
        public void DeletedUsersDetailsGoWithThemSoANewUserUnderTheIDStartsWithout()
        {
            UseDatabase();
            string user = "dl" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // 0 until the department is created, so the finally delete can still run.
            int dept = 0;
            try
            {
                dept = clsSQL.Department_Create("DelDept", clsSQL.const_UserGroup_AllUsers, "DelDept");
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, DepartmentID) VALUES (@u, 'Ann', @d)", new Dictionary<string, object> { ["@u"] = user, ["@d"] = dept });
                // A pay class is stored so the check after the removal can show it went with the
                // user.
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "PayClass", "PayClass", "PC9", DbType.String));

                Assert.Equal("PC9", clsSQL.UserInfo_GetSingleRecord(user, "PayClass"));
                // winProfileDetails' Apply on each tab
                DateTime day = new DateTime(2020, 1, 1);
                Assert.True(Function.UpdateEducation(new ObjEducation { UserId = user, DurationStart = day, DurationEnd = day, Institution = "Uni" }));
                Assert.True(Function.UpdateCert(new ObjCert { UserId = user, Certifications = "Cert", Year = 2020 }));
                Assert.True(Function.UpdateSkill(new ObjSkill { UserId = user, Skill = "Weld" }));
                Assert.True(Function.UpdateLanguage(new ObjLanguage { UserId = user, Language = 1 }));
                Assert.True(Function.UpdateJob(new ObjJob { UserId = user, JoinedDate = day, LeaveDate = day, CompanyName = "Co" }));
                Assert.True(Function.UpdateFamily(new ObjFamily { UserId = user, Name = "OldSpouse", Relation = "Spouse" }));
                // Readers for the six profile tabs. Each must return one row now and none after
                // the delete.
                Func<DataTable>[] profile = { () => clsSQL.User_GetEducationDisplay(user), () => clsSQL.User_GetCertifications(user), () => clsSQL.User_GetSkills(user),
                    () => clsSQL.User_GetLanguages(user), () => clsSQL.User_GetJobExperience(user), () => clsSQL.User_GetFamilyDetails(user) };
                foreach (Func<DataTable> tab in profile) Assert.Equal(1, tab().Rows.Count);

                // wInteractionBox's delete of a department's users: each row of User_GetUser_TreeViewItem(departments)
                DataRow row = clsSQL.User_GetUser_TreeViewItem(dept.ToString()).Rows[0];
                // The tree row for the department gives both UserIID and UserID, which are passed
                // to the remove.
                Assert.True(clsFuncs.RemoveSingleUserAllInfo(row["UserIID"].ToString(), row["UserID"].ToString()));
                // No userinfo row may remain for the ID after the remove.
                Assert.Equal("0", clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM userinfo WHERE UserID = @u", P("@u", user)));

                // Re-adding the same ID must find no pay class and no profile rows from the
                // removed user.
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u, 'Bob')", P("@u", user));
                Assert.Equal(string.Empty, clsSQL.UserInfo_GetSingleRecord(user, "PayClass"));
                foreach (Func<DataTable> tab in profile) Assert.Equal(0, tab().Rows.Count);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @u", P("@u", user));
                foreach (string table in new[] { "usereducation", "usercertification", "userskill", "userlanguage", "userjob", "userfamily" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE userid = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID = @d", P("@d", dept));
            }
        }

        // wUserSchedulerOptions.GetUser / GetDepartment: "'" + each row's DeptSchedulerDetailID + "'," joined, the last comma cut; any error gives "".
        private static string SchedulerOption(DataTable rows)
        {
            // e.g. rows with IDs 5 and 7 build "'5','7',", and the cut of the last character
            // leaves "'5','7'".
            try
            {
                string sMode = "";
                foreach (DataRow d in rows.Rows)
                    sMode = sMode + "'" + d["DeptSchedulerDetailID"].ToString() + "',";
                return clsCommon.RemoveLastChar(sMode, 1);
            }
            catch { return ""; }
        }

        // The stored job's run (UserSchedulerFunction.ExecuteUserScheduler): the users it reads from the due row.
        private static string RunUsers(int iSchedulerID)
        {
            // Reads the job's row for the date 2099-01-01.
            DataRow row = Function.GetUserSchedulerCurrentRow(iSchedulerID, "2099-01-01", "", true).Rows[0];
            // A blank OptDepartment means the job lists users. Otherwise its departments are used
            // to find the users.
            bool isUserIDs = string.IsNullOrWhiteSpace(row["OptDepartment"].ToString());
            // The chosen list and a flag for which kind it is are passed, and the matching users'
            // IDs are joined with commas.
            using (DataTable dtUsers = Function.GetUserNameByMultipleUserDeptID(isUserIDs ? row["OptUser"].ToString() : row["OptDepartment"].ToString(), isUserIDs, false))
                return string.Join(",", dtUsers.Rows.Cast<DataRow>().Select(r => r["UserID"].ToString()));
        }

        [Fact]
        public void DeleteFromDeviceJobForOneTickedUserStoresAndRunsOnlyThatUser()
        {
            UseDatabase();
            try
            {
                // Two users are inserted, so the run must pick out only the ticked one.
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, FirstName, LastName) VALUES ('1370001', 'Ann', 'Ann', 'Lee'), ('1370002', 'Bob', 'Bob', 'Tan')");
                // The job row exists before the update stores its options on it.
                clsCommon.SQLUpdateCommand("INSERT INTO userscheduler (iUserSchedulerID, StartRun) VALUES (1370001, '2000-01-01')");
                // DeleteFromDevice's Delete with 1370001 ticked: GetSelectUserID's "'1370001'", joined with ",".
                string optUser = string.Join(",", new List<string> { "'1370001'" });
                // wUserSchedulerOptions.LoadDefault's prefill from it, then OK's GetUser and GetDepartment (dtDept as built, no rows).
                DataTable dtUser = clsFuncs.GetReportSchedulerDetail_User(optUser);
                // An empty department table with the two columns the options screen builds, so it
                // gives no department IDs.
                DataTable dtDept = new DataTable();
                dtDept.Columns.Add("DepartmentID");
                dtDept.Columns.Add("DepartmentName");
                // Action 1, enabled, the users' quoted IDs and the departments' empty list are
                // stored on the existing job row.
                objUserScheduler obj = new objUserScheduler { iAction = 1, iEnabled = 1, StartRun = "2000-01-01", OptUser = SchedulerOption(dtUser), OptDepartment = SchedulerOption(dtDept), OptUserInfo = 1 };
                Assert.True(Function.UpdateUserScheduler(obj, 1370001));

                // The stored OptUser is the ticked user's quoted ID.
                Assert.Equal("'1370001'", Function.GetUserSchedulerByUserSchedulerID(1370001).OptUser);
                // Running the stored selection finds only 1370001, not 1370002.
                Assert.Equal("1370001", RunUsers(1370001));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID IN ('1370001', '1370002'); DELETE FROM userscheduler WHERE iUserSchedulerID = 1370001");
            }
        }

        [Fact]
        public void EditedDepartmentJobStoresAndRunsOnlyThatDepartmentsUsers()
        {
            UseDatabase();
            try
            {
                // The department's ID matches the first user's ID, which keeps the cleanup
                // statements short.
                clsCommon.SQLUpdateCommand("INSERT INTO department (DepartmentID, DepartmentName) VALUES (1370001, 'Sched Dept')");
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, DepartmentID) VALUES ('1370001', 'Ann', 1370001), ('1370002', 'Bob', 0)");
                // The doubled quotes inside the SQL literal store OptDepartment as the quoted ID
                // '1370001'.
                clsCommon.SQLUpdateCommand("INSERT INTO userscheduler (iUserSchedulerID, StartRun, OptUser, OptDepartment) VALUES (1370002, '2000-01-01', '', '''1370001''')");
                // pnlUserScheduler's edit: LoadDefault reads the job and fills dtDept from its departments; OK stores GetUser (dtUser as built, no rows) and GetDepartment.
                objUserScheduler obj = Function.GetUserSchedulerByUserSchedulerID(1370002);
                // The department table is filled from the job's stored quoted IDs, as the edit
                // screen fills it.
                DataTable dtDept = Function.GetDepartmentNameByDepartmentId(obj.OptDepartment);
                DataTable dtUser = new DataTable();
                // An empty user table with the screen's three columns, so OptUser gets no IDs.
                foreach (string c in new[] { "DeptSchedulerDetailID", "UserID", "EmployeeID" }) dtUser.Columns.Add(c);
                obj.OptUser = SchedulerOption(dtUser);
                obj.OptDepartment = SchedulerOption(dtDept);
                Assert.True(Function.UpdateUserScheduler(obj, 1370002));

                // The stored OptDepartment keeps the quoted department ID after the edit.
                Assert.Equal("'1370001'", Function.GetUserSchedulerByUserSchedulerID(1370002).OptDepartment);
                // The run resolves the department to its one user, 1370001. 1370002 is in
                // department 0 and is left out.
                Assert.Equal("1370001", RunUsers(1370002));
            }
            finally
            {
                // Users, the job and the department are removed in one statement.
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID IN ('1370001', '1370002'); DELETE FROM userscheduler WHERE iUserSchedulerID = 1370002; DELETE FROM department WHERE DepartmentID = 1370001");
            }
        }
    }
}

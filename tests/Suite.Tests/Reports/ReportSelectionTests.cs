/*
 * Checks the data that report screens and their pickers read: saved roster, schedule and user
 * selections, the department tree, a role's company-limited department list, and the door and door
 * group trees. Each test makes a system user through ReportSavedOptionsTests.NewSystemUser, seeds
 * rows, and rebuilds the tables or DataSet relations the screens build. It then asserts on the
 * column names and positions they read, and deletes its rows in finally. Rows are added to copies
 * of the reports' tables the way the pickers add them, so the report objects' own tables stay as
 * loaded.
 */
using System.Collections.Generic;
using System.Data;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>The chosen doors, users and rosters a report screen opens with (its saved options), which its selection control and the
    /// first-commit pickers then fill by position, read under the names the screens read.</summary>
    [Collection("SystemSettings")]
    public class ReportSelectionTests
    {
        [Fact]
        public void TheRosterAndScheduleReportsReadAPickedRosterUnderTheirNames()
        {
            // This user id owns the saved settings inserted next, and Forget in finally drops them
            // again.
            int user = ReportSavedOptionsTests.NewSystemUser();
            Assert.True(Function.InsertReportSettingSelectedField(user, "0;2026/01/02 08:00;2026/01/09 17:00;[5],;2;1;1", "DutyCalendar"));
            // pnlReport_MonthlyStaffRoster.SaveSettings: the roster IDs as fields of their own
            Assert.True(Function.InsertReportSettingSelectedField(user, "0,2026-01-02,2026-01-09,3,4,2,1,1, ", clsLanguage.MonthlyStaffRoster));
            try
            {
                // RosterSelection.dtGroupDutyRoster (a copy), then wAttendance adds (the roster's ID, its name)
                DataTable duty = new DutyCalendarReport(user).dtDuty.Copy();
                // Two values fill the table's first two columns in order, and the assertions below
                // pin the names those columns are read under in each report.
                duty.Rows.Add("7", "Night");
                DataTable weekly = new WeeklyStaffRosterReport(user).dtDuty.Copy();
                weekly.Rows.Add("7", "Night");
                MonthlyStaffRosterReport saved = new MonthlyStaffRosterReport(user);
                DataTable monthly = saved.dtDuty.Copy();
                monthly.Rows.Add("7", "Night");

                // GetRosterID and DisplayRoster read layer_code and name
                Assert.Equal("5", duty.Rows[0]["layer_code"]);
                // The added ID reads back under both DutyRosterID and RosterID, so either name
                // finds the same pick.
                Assert.Equal("7", duty.Rows[1]["DutyRosterID"]);
                Assert.Equal("7", duty.Rows[1]["RosterID"]);
                // In the weekly table the added roster's ID is read as DepartmentId.
                Assert.Equal("7", weekly.Rows[0]["DepartmentId"]);
                // The saved rosters 3 and 4 come first, in their saved order, followed by the
                // added 7.
                Assert.Equal(new[] { "3", "4", "7" }, new[] { monthly.Rows[0]["Roster_ID"], monthly.Rows[1]["Roster_ID"], monthly.Rows[2]["Roster_ID"] });
                Assert.Equal("Night", monthly.Rows[2]["Roster_Name"]);
                // CboOrderBy is also restored from the saved monthly string.
                Assert.Equal(2, saved.CboOrderBy);
                // wAttendance ticks the earlier picks it finds by Key1 and Type (a schedule's Key1 as a number)
                Assert.Single(duty.Select("Key1='7' and Type='roster'"));
                DataTable schedules = new ClockingScheduleReport(user).dtSchedule.Copy();
                schedules.Rows.Add("3", "Day");
                // Key1 compared as an unquoted number matches the added schedule "3", which reads
                // back as road_group_layer_code.
                Assert.Equal("3", schedules.Select("Type='schedule' and Key1=3")[0]["road_group_layer_code"]);
            }
            finally
            {
                ReportSavedOptionsTests.Forget(user);
            }
        }

        [Fact]
        public void SavedHealthScreenAndQRUsersComeBackAsTheUserSelectionReadsThem()
        {
            int user = ReportSavedOptionsTests.NewSystemUser();
            Assert.True(Function.InsertReportSettingSelectedField(user, "0(Split)2026/12/01(Split)2026/12/05(Split)EmployeeID:12(Mode)(Split)1(Split)0(Split)1(Split)0", "HealthScreenSummaryReport"));
            Assert.True(Function.InsertReportSettingSelectedField(user, "~15|&1&0&1", "QR Code User Listing"));
            try
            {
                // UserSelection.GetUser reads Badge_ID, DisplayUser Combine
                Assert.Equal("12", new HealthScreenSummary(user).dtUser.Rows[0]["Badge_ID"]);
                Assert.Equal("15", new QRUserListingReport(user).dtUser.Rows[0]["Badge_ID"]);
            }
            finally
            {
                ReportSavedOptionsTests.Forget(user);
            }
        }

        [Fact]
        public void TheUserPickersDepartmentTreeHangsEachDepartmentAndItsUsersUnderItsCompany()
        {
            ReportSavedOptionsTests.NewSystemUser();
            var p = new Dictionary<string, object> { ["@name"] = "ReportSelectionTests co", ["@user"] = "RST1" };
            // UserManagement.CreateDepartment (a top one, then one under it); winAddNew's User_AddNewUser and pnlUser.Save_User_Department.
            p["@co"] = clsSQL.Department_Create("ReportSelectionTests co", clsSQL.const_UserGroup_AllUsers, "ReportSelectionTests co").ToString();
            p["@dept"] = clsSQL.Department_Create("ReportSelectionTests dept", p["@co"].ToString(), "ReportSelectionTests co" + SystemSettings.DefaultDepartmentDelimiter + "ReportSelectionTests dept").ToString();
            clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = "RST1", sUsername = "Ann" }, "");
            // Moves the new user into the child department, so the tree lookup below finds this
            // user there.
            clsSQL.User_UpdateSingleRecord("RST1", "DepartmentID", "", p["@dept"].ToString(), DbType.String);
            try
            {
                // wUser.LoadDepartmentTreeView: the TABLERELATION of DEPTCODE to PARENTDEPT; a top row (no PARENTDEPT, IsCompany) is a company
                DataSet set = new DataSet();
                set.Tables.Add(clsSQL.Department_Get());
                // Adding a relation also adds constraints by default, so DEPTCODE must be unique
                // and every non-null PARENTDEPT must match some DEPTCODE, or Add throws. A null
                // PARENTDEPT is allowed and marks a top row.
                set.Relations.Add("TABLERELATION", set.Tables[0].Columns["DEPTCODE"], set.Tables[0].Columns["PARENTDEPT"]);
                DataRow company = set.Tables[0].Select("DEPTCODE = " + p["@co"])[0];
                // GetChildRows returns rows whose PARENTDEPT equals this company's DEPTCODE, and
                // since the company was just created, its first child is the new department.
                DataRow child = company.GetChildRows("TABLERELATION")[0];

                Assert.True(company.IsNull("PARENTDEPT"));
                Assert.NotEqual("0", company["IsCompany"].ToString());
                Assert.Equal("ReportSelectionTests dept", child["NAMEORIENT"]);
                // Exactly one tree item sits in the child department: the user moved there above.
                Assert.Single(clsSQL.User_GetUser_TreeViewItem().Select("DEPTCODEORG = " + child["DEPTCODE"]));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user", p);
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentName LIKE 'ReportSelectionTests%'", p);
            }
        }

        [Fact]
        public void TheUserPickerOfARoleLimitedToACompanyShowsItAndItsDepartmentsOnly()
        {
            ReportSavedOptionsTests.NewSystemUser();
            // The role's department list is static, so it is saved here and restored in finally.
            string role = SystemSettings.UserRoleDepartment;
            // UserManagement.CreateDepartment: two top ones, then one under the first.
            string co = clsSQL.Department_Create("RSL co", clsSQL.const_UserGroup_AllUsers, "RSL co").ToString();
            string other = clsSQL.Department_Create("RSL other", clsSQL.const_UserGroup_AllUsers, "RSL other").ToString();
            string dept = clsSQL.Department_Create("RSL dept", co, "RSL co" + SystemSettings.DefaultDepartmentDelimiter + "RSL dept").ToString();
            try
            {
                // wUser.LoadDepartmentTreeView's branch for a role that lists departments, then AddCompanyDepartments.
                SystemSettings.UserRoleDepartment = co + "," + dept;
                using (DataTable dtDepartment = clsFuncs.GetTable_Department())
                {
                    // A company comes back as a row with a null DEPTCODE and its id in COMPCODE,
                    // and only the listed company gets such a row.
                    Assert.Single(dtDepartment.Select("DEPTCODE IS NULL AND COMPCODE =" + co));
                    Assert.Empty(dtDepartment.Select("DEPTCODE IS NULL AND COMPCODE =" + other));
                    // The listed child department appears as its own row keyed by DEPTCODE.
                    Assert.Single(dtDepartment.Select("DEPTCODE = " + dept));
                }
            }
            finally
            {
                SystemSettings.UserRoleDepartment = role;
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentName LIKE 'RSL %'");
            }
        }

        [Fact]
        public void TheDoorPickerGivesEachPickedDoorItsGroupsName()
        {
            ReportSavedOptionsTests.NewSystemUser();
            // Group 1270002 sits under 1270001, and the door inserted next belongs to 1270002.
            clsCommon.SQLUpdateCommand("INSERT INTO doorgroup (DoorGroupID, Name, ParentID) VALUES (1270001, 's38 Lobby', 0), (1270002, 's38 Lobby East', 1270001)");
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName, DoorGroupID) VALUES (1270001, 's38 Front', 1270002)");
            try
            {
                // wDoor.btnOK_Click: GetDoorGroupDesc(the door's DOOR_GROUP, GetAllDoorGroup(false)) matches row[0] and gives row[1]
                string group = clsFuncs.GetAllDoor(true).Select("id = 1270001")[0]["DOOR_GROUP"].ToString();
                DataRow dr = clsFuncs.GetAllDoorGroup(false).Select("id = 1270002")[0];
                Assert.Equal(group, dr[0].ToString());
                // The name is also read by position, so wDoor depends on the column order of
                // GetAllDoorGroup.
                Assert.Equal("s38 Lobby East", dr[1].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = 1270001");
                clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE DoorGroupID IN (1270001, 1270002)");
            }
        }

        [Fact]
        public void TheDoorPickerHangsEachDoorUnderItsGroupAndTheUngroupedUnderTheRoot()
        {
            ReportSavedOptionsTests.NewSystemUser();
            var p = new Dictionary<string, object> { ["@name"] = "ReportSelectionTests group" };
            // DoorManagement's InsertNewDoorGroup (at the root, then under it) and InsertNewDoor (its door type a hidden string; the setup wizard's "1" here).
            p["@top"] = clsFuncs.InsertNewDoorGroup("ReportSelectionTests group", "0", 0);
            p["@sub"] = clsFuncs.InsertNewDoorGroup("ReportSelectionTests sub", p["@top"].ToString(), 1);
            clsFuncs.InsertNewDoor("ReportSelectionTests in", (long)p["@sub"], "1");
            // Group 0 leaves this door without a group.
            clsFuncs.InsertNewDoor("ReportSelectionTests out", 0, "1");
            try
            {
                // wDoor.LoadDefaultCreateDoorGroupNode: the relation of Door_Group_LEVEL_ID to DOOR_GROUP_PARENTID, doors by DOOR_GROUP
                DataSet set = new DataSet();
                set.Tables.Add(clsFuncs.GetAllDoorGroup(false));
                // Groups are chained by Door_Group_LEVEL_ID rather than DOOR_GROUP_ID. The
                // relation's default constraints need those values to be unique and every non-null
                // parent to be present.
                set.Relations.Add("Door_Group_LEVEL_ID", set.Tables[0].Columns["Door_Group_LEVEL_ID"], set.Tables[0].Columns["DOOR_GROUP_PARENTID"]);
                DataRow top = set.Tables[0].Select("DOOR_GROUP_ID = " + p["@top"])[0];
                DataRow sub = top.GetChildRows("Door_Group_LEVEL_ID")[0];
                DataTable doors = clsFuncs.GetAllDoor(true);

                Assert.True(top.IsNull("DOOR_GROUP_PARENTID"));
                Assert.Equal("ReportSelectionTests sub", sub["DOOR_GROUP_NAME"]);
                // Doors are matched to a group through its Door_Group_LEVEL_ID value held in
                // DOOR_GROUP, compared as a string.
                Assert.Equal("ReportSelectionTests in", doors.Select("DOOR_GROUP = '" + sub["Door_Group_LEVEL_ID"] + "'")[0]["NAME"]);
                // A door with no group reports the literal 'ROOT_GROUP_ID' as its group. Contains
                // still passes when other ungrouped doors exist.
                Assert.Contains(doors.Select("DOOR_GROUP = 'ROOT_GROUP_ID'"), r => r["NAME"].ToString() == "ReportSelectionTests out");
                // the role check's lookup of a top group's parent finds none and does not throw
                Assert.Empty(clsFuncs.GetTable_DoorGroup().Select("Door_Group_LEVEL_ID = ''"));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorName LIKE 'ReportSelectionTests%'", p);
                clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE Name LIKE 'ReportSelectionTests%'", p);
            }
        }

        [Fact]
        public void TheRolesDoorGroupPickerHangsEachGroupUnderItsParentAndCountsItsDoors()
        {
            ReportSavedOptionsTests.NewSystemUser();
            // DoorManagement's InsertNewDoorGroup (at the root, then under it) and InsertNewDoor.
            long top = clsFuncs.InsertNewDoorGroup("S38 exatt top", "0", 0), sub = clsFuncs.InsertNewDoorGroup("S38 exatt sub", top.ToString(), 1);
            clsFuncs.InsertNewDoor("S38 exatt door", sub, "1");
            try
            {
                // wDoorGroup.GenerateTreeView (wDoorGroup.xaml.cs:44-69) and Load_Childrens (:129-133), all groups ticked (Role's "All").
                using (DataTable _dtDeprtment = clsSQL.Door_Get())
                using (DataTable dt1 = clsFuncs.GetAllDoorGroup(false))
                {
                    DataSet ds1 = new DataSet();
                    ds1.Tables.Add(dt1);
                    // In this table DoorGroupIDx is the key and ParentDoorGroupIDxx the parent
                    // column, so the top group's null parent is allowed by the relation.
                    ds1.Relations.Add("DoorGroupID", ds1.Tables[0].Columns["DoorGroupIDx"], ds1.Tables[0].Columns["ParentDoorGroupIDxx"]);
                    DataRow dr1 = ds1.Tables[0].Select("DoorGroupIDx = " + top)[0];
                    Assert.True(dr1.IsNull("ParentDoorGroupIDxx"));
                    // The top group holds no door directly; its only door sits in the sub group,
                    // which the next checks reach.
                    Assert.Empty(_dtDeprtment.Select("DoorGroupIDx = '" + dr1["DoorGroupIDx"].ToString() + "'"));
                    DataRow[] children = dr1.GetChildRows("DoorGroupID");
                    // Only the sub group hangs under the top group.
                    Assert.Single(children);
                    DataRow dr2 = children[0];
                    Assert.Equal("S38 exatt sub", dr2["DoorGroupNamex"]);
                    // Door_Get's own DoorGroupIDx column, compared as a quoted string, finds
                    // exactly one door in the sub group.
                    Assert.Single(_dtDeprtment.Select("DoorGroupIDx = '" + dr2["DoorGroupIDx"].ToString() + "'"));
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorName = 'S38 exatt door'");
                clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE Name LIKE 'S38 exatt %'");
            }
        }
    }
}

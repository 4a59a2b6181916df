using System.Data;
using System.Linq;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.lib;
using Suite.Tests.Access;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>
    /// The users, departments, events and doors picked in wReportOptions: the option values its GetUser,
    /// GetDepartment, GetEvent_Stand and GetDoor build from the pickers' results, saved as its StoreReport
    /// saves them and read back by the detail calls its LoadUI makes; what the scheduler screens read back of
    /// a stored choice: wReportOptions' zone types, the scheduler list's count of "all", wExportOptions' departments.
    /// </summary>
    [Collection("SystemSettings")]
    public class ReportSchedulerPicksTests
    {
        private static DataRow Store(objReportOptions options)
        {
            clsCommon.SQLUpdateCommand("INSERT IGNORE INTO reportscheduler (id, list_order) VALUES (34300, 34300)");
            Assert.Equal(34300, Function.AddUpdateReportScheduler(options, "34300"));
            return Function.GetReportScheduler("34300").Rows[0];
        }

        // GetUser / GetDepartment: "|X|" of each row's GetMultiLanguageDataColumn() column, comma-joined.
        private static string Joined(DataTable rows) => string.Join(",", rows.Rows.Cast<DataRow>().Select(r => "|" + r[clsFuncs.GetMultiLanguageDataColumn()] + "|"));

        [Fact]
        public void PickedUsersAndDepartmentAreStoredAndReadBack()
        {
            AccessListTests.UseDatabase();
            string id = "";
            try
            {
                // winAddNew's User_AddNewUser (txtUsername) and UserManagement.CreateDepartment (a top one).
                Assert.True(clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = "973001", sUsername = "Ann" }, "") && clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = "973002", sUsername = "Bob" }, ""));
                id = clsSQL.Department_Create("S21 Sales", clsSQL.const_UserGroup_AllUsers, "S21 Sales").ToString();
                // wUserDept hands back each ticked row of its list with the list's row[0] (the ID) under GetMultiLanguageDataColumn().
                string users = string.Join(",", clsSQL.User_GetUser_light().Rows.Cast<DataRow>().Where(r => r[0].ToString().StartsWith("97300")).Select(r => "|" + r[0] + "|"));
                string dept = string.Join(",", clsSQL.Department_Get().Rows.Cast<DataRow>().Where(r => r[0].ToString() == id).Select(r => "|" + r[0] + "|"));
                DataRow stored = Store(new objReportOptions { ReportName = "3", Opt_user = users, Opt_department = dept });

                Assert.Equal("|973001|,|973002|", stored["Opt_user"]);
                DataTable read = clsFuncs.GetReportSchedulerDetail_User(stored["Opt_user"].ToString());
                Assert.Equal("Ann,Bob", clsCommon.GetQueryString(read, 1));
                Assert.Equal(users, Joined(read));
                DataTable depts = Function.GetDepartmentNameByDepartmentId(stored["Opt_department"].ToString());
                Assert.Equal("S21 Sales", depts.Rows.Cast<DataRow>().Single()["DepartmentName"]);
                Assert.Equal("|" + id + "|", Joined(depts));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID IN ('973001', '973002'); DELETE FROM department WHERE DepartmentID = @id; DELETE FROM reportscheduler WHERE id = 34300", new System.Collections.Generic.Dictionary<string, object> { ["@id"] = id });
            }
        }

        [Fact]
        public void PickedEventsAreStoredAndReadBack()
        {
            AccessListTests.UseDatabase();
            try
            {
                // wEventType's ListStandAlone (EventID, Name) with two events ticked and no controller event: neither all flag is set.
                var stand = clsFuncs.GetAllEventTypeStandAlone_Multilangual().Rows.Cast<DataRow>().Where(r => "5,22".Split(',').Contains(r["EventID"].ToString()))
                    .ToDictionary(r => r["EventID"].ToString(), r => r["Name"].ToString());
                DataRow stored = Store(new objReportOptions { ReportName = "3", Opt_event = clsCommon.GetQueryString(stand), Opt_event_ingressus = "A_L_L" });

                Assert.Equal("22,5", stored["Opt_event"]);
                Assert.Equal(stand, clsFuncs.GerReportSchedulerDetail_StandAloneEvent(stored["Opt_event"].ToString()));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM reportscheduler WHERE id = 34300");
            }
        }

        [Fact]
        public void PickedDoorsAreStoredAndReadBack()
        {
            AccessListTests.UseDatabase();
            long front = 0, back = 0;
            try
            {
                // DoorManagement's InsertNewDoor at the root (its door type a hidden string; the setup wizard's "1" here).
                front = clsFuncs.InsertNewDoor("S21 Front", 0, "1");
                back = clsFuncs.InsertNewDoor("S21 Back", 0, "1");
                // wReportOptions' dtDoor, to which wDoor's OK adds (id, name, group) rows.
                DataTable dtDoor = new DataTable { Columns = { "DoorID", "DoorName", "DoorGroup" } };
                dtDoor.Rows.Add(front.ToString(), "S21 Front", "");
                dtDoor.Rows.Add(back.ToString(), "S21 Back", "");
                DataRow stored = Store(new objReportOptions { ReportName = "3", Opt_door = clsCommon.GetQueryString(dtDoor) });

                Assert.Equal(front + "," + back, stored["Opt_door"]);
                DataTable read = clsFuncs.GetReportSchedulerDetail_Door(stored["Opt_door"].ToString());
                Assert.Equal("S21 Back,S21 Front", clsCommon.GetQueryString(read, 1));
                // Picking again on the loaded schedule: wDoor's OK writes its (id, name, group) rows into that table.
                read.Clear();
                read.Rows.Add(back.ToString(), "S21 Back", "");
                Assert.Equal(back.ToString(), clsCommon.GetQueryString(read));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID IN (@a, @b); DELETE FROM reportscheduler WHERE id = 34300", new System.Collections.Generic.Dictionary<string, object> { ["@a"] = front, ["@b"] = back });
            }
        }

        [Fact]
        public void PickedZoneTypesAreReadBackUnderTheirIDs()
        {
            AccessListTests.UseDatabase();
            try
            {
                // wZoneZoneType's DictionaryZone (ID, Name) with two types ticked; GetZone stores its keys.
                var zones = clsFuncs.GetAllZoneType_Multilangual().Rows.Cast<DataRow>().Where(r => "1,3".Split(',').Contains(r["ID"].ToString()))
                    .ToDictionary(r => r["ID"].ToString(), r => r["Name"].ToString());
                DataRow stored = Store(new objReportOptions { ReportName = "9", Opt_zone_type = clsCommon.GetQueryString(zones) });

                // LoadDefault shows column 1 and hands the (column 0, column 1) rows back to GetZone.
                DataTable read = clsFuncs.GetReportSchedulerDetail_Zone(stored["Opt_zone_type"].ToString());
                Assert.Equal("Antipassback,Interlocking", clsCommon.GetQueryString(read, 1));
                Assert.Equal("1,3", clsCommon.GetQueryString(read));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM reportscheduler WHERE id = 34300");
            }
        }

        [Fact]
        public void ListCountsAllUsersAndAllDepartmentsAsAll()
        {
            AccessListTests.UseDatabase();
            try
            {
                // GetUser / GetDepartment with every user, then every department, chosen.
                Store(new objReportOptions { ReportName = "3", Opt_user = "A_L_L", Opt_department = "" });
                DataRow users = Function.GetAllReportScheduler(" : list_order >= 0 ").Rows.Cast<DataRow>().Single(r => r["id"].ToString() == "34300");
                Store(new objReportOptions { ReportName = "3", Opt_user = "", Opt_department = "A_L_L" });
                DataRow depts = Function.GetAllReportScheduler(" : list_order >= 0 ").Rows.Cast<DataRow>().Single(r => r["id"].ToString() == "34300");

                // pnlReportScheduler counts userbyip for "All", departmentids for "Department", and shows "All" for "ALL".
                Assert.Equal(new[] { "All", "ALL" }, new[] { users["userselection"], users["userbyip"] });
                Assert.Equal(new[] { "Department", "ALL" }, new[] { depts["userselection"], depts["departmentids"] });
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM reportscheduler WHERE id = 34300");
            }
        }

        [Fact]
        public void ExportOptionsDepartmentsAreReadBackUnderTheNamesItReads()
        {
            AccessListTests.UseDatabase();
            int sales = 0, stores = 0;
            try
            {
                // UserManagement.CreateDepartment (two top ones).
                sales = clsSQL.Department_Create("S22 Sales", clsSQL.const_UserGroup_AllUsers, "S22 Sales");
                stores = clsSQL.Department_Create("S22 Stores", clsSQL.const_UserGroup_AllUsers, "S22 Stores");
                // wExportOptions.GetDepartment: ",'" + Display_ID + "'" per picked row, less its last character.
                // (LoadDefault reads Dep_FullName by Field<string>: a string column.)
                DataTable read = Function.GetDepartmentNameByDepartmentId(",'" + sales + "','" + stores);

                Assert.Equal(new[] { "S22 Sales", "S22 Stores" }, read.Rows.Cast<DataRow>().Select(m => (string)m["Dep_FullName"]));
                Assert.Equal(sales + "," + stores, string.Join(",", read.Rows.Cast<DataRow>().Select(r => r["Display_ID"])));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID IN (@a, @b)", new System.Collections.Generic.Dictionary<string, object> { ["@a"] = sales, ["@b"] = stores });
            }
        }
    }
}

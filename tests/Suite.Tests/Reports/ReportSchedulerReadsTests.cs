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
    /// What the scheduler screens read back of a stored choice: wReportOptions' zone types, the
    /// scheduler list's count of "all", wExportOptions' departments.
    /// </summary>
    [Collection("SystemSettings")]
    public class ReportSchedulerReadsTests
    {
        private static DataRow Store(objReportOptions options)
        {
            clsCommon.SQLUpdateCommand("INSERT IGNORE INTO reportscheduler (id, list_order) VALUES (34700, 34700)");
            Assert.Equal(34700, Function.AddUpdateReportScheduler(options, "34700"));
            return Function.GetReportScheduler("34700").Rows[0];
        }

        [Fact]
        public void PickedZoneTypesAreReadBackUnderTheirIDs()
        {
            AccessLeftoverTests.UseDatabase();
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
                clsCommon.SQLUpdateCommand("DELETE FROM reportscheduler WHERE id = 34700");
            }
        }

        [Fact]
        public void ListCountsAllUsersAndAllDepartmentsAsAll()
        {
            AccessLeftoverTests.UseDatabase();
            try
            {
                // GetUser / GetDepartment with every user, then every department, chosen.
                Store(new objReportOptions { ReportName = "3", Opt_user = "A_L_L", Opt_department = "" });
                DataRow users = Function.GetAllReportScheduler(" : list_order >= 0 ").Rows.Cast<DataRow>().Single(r => r["id"].ToString() == "34700");
                Store(new objReportOptions { ReportName = "3", Opt_user = "", Opt_department = "A_L_L" });
                DataRow depts = Function.GetAllReportScheduler(" : list_order >= 0 ").Rows.Cast<DataRow>().Single(r => r["id"].ToString() == "34700");

                // pnlReportScheduler counts userbyip for "All", departmentids for "Department", and shows "All" for "ALL".
                Assert.Equal(new[] { "All", "ALL" }, new[] { users["userselection"], users["userbyip"] });
                Assert.Equal(new[] { "Department", "ALL" }, new[] { depts["userselection"], depts["departmentids"] });
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM reportscheduler WHERE id = 34700");
            }
        }

        [Fact]
        public void ExportOptionsDepartmentsAreReadBackUnderTheNamesItReads()
        {
            AccessLeftoverTests.UseDatabase();
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO department (DepartmentID, DepartmentName) VALUES (977001, 'S22 Sales'), (977002, 'S22 Stores')");
                // wExportOptions.GetDepartment: ",'" + Display_ID + "'" per picked row, less its last character.
                // (LoadDefault reads Dep_FullName by Field<string>: a string column.)
                DataTable read = Function.GetDepartmentNameByDepartmentId(",'977001','977002");

                Assert.Equal(new[] { "S22 Sales", "S22 Stores" }, read.Rows.Cast<DataRow>().Select(m => (string)m["Dep_FullName"]));
                Assert.Equal("977001,977002", string.Join(",", read.Rows.Cast<DataRow>().Select(r => r["Display_ID"])));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID IN (977001, 977002)");
            }
        }
    }
}

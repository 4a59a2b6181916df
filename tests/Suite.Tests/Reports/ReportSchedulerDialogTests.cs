using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.reports;
using Suite.Tests.Access;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>wReportOptions as the scheduler list opens it: a schedule's edit, and the reports its box offers.</summary>
    [Collection("SystemSettings")]
    public class ReportSchedulerDialogTests
    {
        [Fact]
        public void EditOfAListedScheduleSavesThatSchedule()
        {
            AccessLeftoverTests.UseDatabase();
            SystemSettings.SystemUserID = 954003;
            string own = " : list_order >= 0 AND ri.created_by = 954003";
            try
            {
                long made = Function.AddUpdateReportScheduler(new objReportOptions { ReportName = "4", Desc = "RS sched", Every = "1" }, "");
                // Edit hands the list's id to LoadUI; LoadDefault opens it, StoreReport saves under it.
                string id = Function.GetAllReportScheduler(own).Rows[0]["id"].ToString();
                Assert.Equal("RS sched", Function.GetReportScheduler(id).Rows[0]["Desc"].ToString());
                Assert.Equal(made, Function.AddUpdateReportScheduler(new objReportOptions { ReportName = "4", Desc = "RS edited", Every = "1" }, id));
                Assert.Equal("RS edited", Function.GetAllReportScheduler(own).Rows.Cast<DataRow>().Single()["description"]);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM reportscheduler WHERE created_by = 954003");
                SystemSettings.SystemUserID = 0;
            }
        }

        [Fact]
        public void TheBoxOffersAnAdministratorEveryReportAndARoleThoseItMayView()
        {
            AccessLeftoverTests.UseDatabase();
            string role = SystemSettings.UserRolesID;
            Dictionary<string, object> p = AccessLeftoverTests.P("@r", 954004);
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO systemrole (SystemRoleID, RoleName) VALUES (@r, 'R954004')", p);
                clsCommon.SQLUpdateCommand("INSERT INTO systemrolemodule (SystemRoleID, ModuleID, Status) VALUES (@r, '4', 1), (@r, '13', 1), (@r, '7', 0)", p);
                List<ReportModel> all = Function.GetAllReportObject();
                Assert.Equal("rptCardholder", all.Single(r => r.ReportID == 4).ReportName);
                // The list's Type column, and whether it counts users or departments.
                Assert.True(Function.Report_HasUserDeptSelection(Function.GetSchedulerReportTypeName("4")));
                Assert.False(Function.Report_HasUserDeptSelection(Function.GetSchedulerReportTypeName("3")));
                // The box keeps the reports the role may view (wReportOptions.2.cs:71-101).
                ReportNavigationService nav = ViewModelBase.NavigationService;
                SystemSettings.UserRolesID = "1";
                Assert.Equal(46, all.Count(r => nav.IsValidFormType(r.ReportID.ToString(), "view_report") || nav.IsAdmin == true));
                SystemSettings.UserRolesID = "954004";
                Assert.Equal("4,13", string.Join(",", all.Where(r => nav.IsValidFormType(r.ReportID.ToString(), "view_report") || nav.IsAdmin == true).Select(r => r.ReportID)));
            }
            finally
            {
                SystemSettings.UserRolesID = role;
                clsCommon.SQLUpdateCommand("DELETE FROM systemrolemodule WHERE SystemRoleID = @r", p);
                clsCommon.SQLUpdateCommand("DELETE FROM systemrole WHERE SystemRoleID = @r", p);
            }
        }
    }
}

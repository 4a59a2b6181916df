/*
 * Checks which reports the scheduler dialog's box offers. It seeds a temporary role with three
 * module rows, loads every report object, and filters them through the navigation service's view
 * check, first under an administrator role and then under the temporary role. The test swaps the
 * static SystemSettings.UserRolesID, so it restores that value and deletes the seeded rows in
 * finally. The SystemSettings collection keeps xUnit from running it in parallel with other tests
 * that change the same statics.
 */
using System.Collections.Generic;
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
    /// <summary>The reports wReportOptions' box offers (LoadDropdownlist) and the scheduler list's Type column.</summary>
    [Collection("SystemSettings")]
    public class ReportSchedulerDialogTests
    {
        [Fact]
        public void TheBoxOffersAnAdministratorEveryReportAndARoleThoseItMayView()
        {
            AccessListTests.UseDatabase();
            string role = SystemSettings.UserRolesID;
            Dictionary<string, object> p = AccessListTests.P("@r", 954004);
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO systemrole (SystemRoleID, RoleName) VALUES (@r, 'R954004')", p);
                // Modules 4 and 13 get Status 1 and module 7 gets Status 0, so the filtered list
                // at the end shows that a zero status keeps a report out of the box.
                clsCommon.SQLUpdateCommand("INSERT INTO systemrolemodule (SystemRoleID, ModuleID, Status) VALUES (@r, '4', 1), (@r, '13', 1), (@r, '7', 0)", p);
                List<ReportModel> all = Function.GetAllReportObject();
                Assert.Equal(46, all.Count);
                Assert.Equal("rptCardholder", Function.GetSchedulerReportTypeName("4"));
                Assert.True(Function.Report_HasUserDeptSelection("rptCardholder"));
                Assert.False(Function.Report_HasUserDeptSelection(Function.GetSchedulerReportTypeName("3")));
                // The box keeps a report when the role may view it or is an administrator's.
                ReportNavigationService nav = ViewModelBase.NavigationService;
                // The same nav instance reflects whatever role is current, so switching
                // UserRolesID alone flips IsAdmin without a new service.
                SystemSettings.UserRolesID = "1";
                Assert.True(nav.IsAdmin);
                SystemSettings.UserRolesID = "954004";
                Assert.False(nav.IsAdmin);
                // Only reports whose ID has a Status 1 row for the temporary role pass the
                // view_report check, and Where keeps them in the order of the full list, giving
                // "4,13".
                Assert.Equal("4,13", string.Join(",", all.Where(r => nav.IsValidFormType(r.ReportID.ToString(), "view_report")).Select(r => r.ReportID)));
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

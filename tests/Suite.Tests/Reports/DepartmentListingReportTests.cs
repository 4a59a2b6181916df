/*
 * Checks the Department Listing report against a live MySQL database. It creates a company, a
 * department under that company and two users in the department, then suspends one of the users.
 * It then reads the report's "Department" table and expects the department's parent name, plus a
 * user count that leaves the suspended user out. Every name the test creates carries a random tag,
 * and the finally block deletes the users and both departments even when an assert fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>The Department Listing report's rows, as pnlReport_DepartmentListing reads them.</summary>
    [Collection("SystemSettings")]
    public class DepartmentListingReportTests
    {
        [Fact]
        public void EachDepartmentComesWithItsParentAndItsActiveUsers()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string tag = "DLR" + new Random().Next(100000, 999999);
            var p = new Dictionary<string, object> { ["@u1"] = tag + "a", ["@u2"] = tag + "b" };
            // Both IDs start at 0 so that the finally block can compile and run even when creation
            // throws before they are set.
            int co = 0, dept = 0;
            try
            {
                // UserManagement.CreateDepartment of a company and a department under it; winAddNew's Add and pnlUser's
                // Save_User_Department of Ann and Bob there, then saveIsSuspended ticked for Bob.
                co = clsSQL.Department_Create(tag + " co", clsSQL.const_UserGroup_AllUsers, tag + " co");
                dept = clsSQL.Department_Create(tag + " dept", co.ToString(), tag + " co/" + tag + " dept");
                foreach (string user in new[] { tag + "a", tag + "b" })
                {
                    Assert.True(clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = user, sUsername = "Ann" }, ""));
                    Assert.True(clsSQL.User_UpdateSingleRecord(user, "DepartmentID", "'", dept.ToString(), DbType.String));
                }
                // Only the second user is suspended, which is why the count checked below is 1 and
                // not 2.
                Assert.True(clsSQL.User_UpdateSuspendedDate(tag + "b", false, new DateTime(2026, 3, 4)));

                // pnlReport_DepartmentListing binds DataMember "Department"
                DataRow row = Function.Report_GetDepartmentListing("0").Tables["Department"].Select("DepartmentName = '" + tag + " dept'")[0];
                Assert.Equal(tag + " co", row["ParentName"]);
                Assert.Equal(1L, Convert.ToInt64(row["UserCount"]));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID IN (@u1, @u2); DELETE FROM userinfo WHERE UserID IN (@u1, @u2)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID IN (@co, @dept)", new Dictionary<string, object> { ["@co"] = co, ["@dept"] = dept });
            }
        }
    }
}

/*
 * Checks how a role's department scope is loaded and edited. Each test saves a role and a system
 * user in it through clsFuncs, makes that user current through SystemSettings.SystemUserID, and
 * lets AssignSystemUserRoles copy the role's scope into the static UserRole settings. Rows are
 * removed by name and role ID in finally, and SystemUserID is reset to 0 so later tests do not run
 * as the deleted user.
 */
using System;
using System.Collections.Generic;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    /// <summary>The departments a role may see follow the department tree (against the MariaDB that .ci/db starts).</summary>
    [Collection("SystemSettings")]
    public class RoleScopeTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void ARoleGetsTheDepartmentsAddedUnderItsOwnAndLosesRemovedOnes()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string name = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Role.xaml.cs's save of a role with department 5 and no door group, then wSystem_Account's of a user in it.
            string role = clsFuncs.InsertSystemUserRoles(name, "", "5", "", 2).ToString();
            try
            {
                SystemSettings.SystemUserID = (int)clsFuncs.InsertSystemUser(name, "pw", role, "Y", "");

                // AssignSystemUserRoles reads the role of the current SystemUserID, so it must
                // come after the user is inserted; the empty door group loads as 0.
                Assert.True(clsFuncs.AssignSystemUserRoles());
                Assert.Equal("5", clsFuncs.Get_UserRoles_FirstDepartment());
                Assert.Equal("0", SystemSettings.UserRoleDoorGroup);

                // Adding 9 under 5 extends the role, which holds 5, while adding 12 under 7 does
                // not; removing 5 then leaves only 9 in Departments.
                Assert.True(clsFuncs.Update_UserRoles_Department("9", "5"));
                Assert.True(clsFuncs.Update_UserRoles_Department("12", "7"));
                Assert.True(clsFuncs.Remove_UserRoles_Department("5"));
                Assert.Equal("9", clsCommon.SQLGetSingleRecord("SELECT Departments FROM systemrole WHERE SystemRoleID = @role", new Dictionary<string, object> { ["@role"] = role }));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM systemuser WHERE Username = @name", new Dictionary<string, object> { ["@name"] = name });
                clsCommon.SQLUpdateCommand("DELETE FROM systemrole WHERE SystemRoleID = @role", new Dictionary<string, object> { ["@role"] = role });
                SystemSettings.SystemUserID = 0;
            }
        }

        [Fact]
        public void ARoleSavedWithAllDepartmentsSeesEveryUser()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string name = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Role.xaml.cs saves "All" as "-1", then wSystem_Account a user in the role.
            string role = clsFuncs.InsertSystemUserRoles(name, "", "-1", "-1", 2).ToString();
            Dictionary<string, object> p = new Dictionary<string, object> { ["@role"] = role, ["@name"] = name };
            try
            {
                SystemSettings.SystemUserID = (int)clsFuncs.InsertSystemUser(name, "pw", role, "Y", "");
                // The user is inserted under the same name as the system user, and User_Search
                // then finds it by that name.
                Assert.True(clsSQL.User_InsertUserInfo(name, "N", "", 0, true, "5", ""));

                // MainWindow.InitializeModules; then the Users items (MainWindow.TreeNodeBar), the tree's add
                // items (UserManagement) and the department panel's rows (pnlDepartment) take "0" as all.
                Assert.True(clsFuncs.AssignSystemUserRoles());
                // The -1 saved for all departments and door groups loads as 0, and searching with
                // that 0 still returns the new user.
                Assert.Equal("0", SystemSettings.UserRoleDepartment);
                Assert.Equal("0", SystemSettings.UserRoleDoorGroup);
                Assert.Single(AppLib.Data.Function.User_Search(name, SystemSettings.UserRoleDepartment).Rows);
            }
            finally
            {
                // The users row goes first, then the system user, then the role it refers to.
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @name", p);
                clsCommon.SQLUpdateCommand("DELETE FROM systemuser WHERE Username = @name", p);
                clsCommon.SQLUpdateCommand("DELETE FROM systemrole WHERE SystemRoleID = @role", p);
                SystemSettings.SystemUserID = 0;
            }
        }
    }
}

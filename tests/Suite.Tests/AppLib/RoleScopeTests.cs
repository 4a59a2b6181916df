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
            string role = clsCommon.SQLGetSingleRecord("SELECT COALESCE(MAX(SystemRoleID), 0) + 1 FROM systemrole");
            string name = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO systemrole (SystemRoleID, RoleName, Departments, DoorGroups) VALUES (@role, @name, '5', '')", new Dictionary<string, object> { ["@role"] = role, ["@name"] = name }));
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO systemuser (Username, SystemRoleID) VALUES (@name, @role)", new Dictionary<string, object> { ["@name"] = name, ["@role"] = role }));
                SystemSettings.SystemUserID = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT SystemUserID FROM systemuser WHERE Username = @name", new Dictionary<string, object> { ["@name"] = name }));

                Assert.True(clsFuncs.AssignSystemUserRoles());
                Assert.Equal("5", clsFuncs.Get_UserRoles_FirstDepartment());
                Assert.Equal("0", SystemSettings.UserRoleDoorGroup);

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
            string role = clsCommon.SQLGetSingleRecord("SELECT COALESCE(MAX(SystemRoleID), 0) + 1 FROM systemrole");
            string name = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@role"] = role, ["@name"] = name };
            try
            {
                // Role.xaml.cs saves "All" as "-1".
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO systemrole (SystemRoleID, RoleName, Departments, DoorGroups) VALUES (@role, @name, '-1', '-1')", p));
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO systemuser (Username, SystemRoleID) VALUES (@name, @role)", p));
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, DepartmentID) VALUES (@name, 'N', 5)", p));
                SystemSettings.SystemUserID = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT SystemUserID FROM systemuser WHERE Username = @name", p));

                // MainWindow.InitializeModules; then the Users items (MainWindow.8), the tree's add
                // items (UserManagement) and the department panel's rows (pnlDepartment) take "0" as all.
                Assert.True(clsFuncs.AssignSystemUserRoles());
                Assert.Equal("0", SystemSettings.UserRoleDepartment);
                Assert.Equal("0", SystemSettings.UserRoleDoorGroup);
                Assert.Single(AppLib.Data.Function.User_Search(name, SystemSettings.UserRoleDepartment).Rows);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @name", p);
                clsCommon.SQLUpdateCommand("DELETE FROM systemuser WHERE Username = @name", p);
                clsCommon.SQLUpdateCommand("DELETE FROM systemrole WHERE SystemRoleID = @role", p);
                SystemSettings.SystemUserID = 0;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>The user module's rules in AppLib: the favourite export type and a department moved in the tree.</summary>
    [Collection("SystemSettings")]
    public class UserDepartmentTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void ChosenFileTypeBecomesTheFavouriteExportFormatOnlyWhenItChanges()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            ExportFormat before = SystemSettings.DefaultExportFormat;
            try
            {
                SystemSettings.DefaultExportFormat = ExportFormat.XLSX;
                ExportFormat format = ExportFormat.NONE;
                Assert.True(Function.SaveFavouriteExportExtension(".csv", ref format));
                Assert.Equal(ExportFormat.CSV, format);
                Assert.Equal(ExportFormat.CSV, clsFuncs.GetEnum_ExporFormat(clsFuncs.GetSystemSettingsValue("DefaultExportFormat")));

                SystemSettings.DefaultExportFormat = format;
                format = ExportFormat.NONE;
                Assert.False(Function.SaveFavouriteExportExtension(".CSV", ref format));
                Assert.False(Function.SaveFavouriteExportExtension(".zip", ref format));
                Assert.Equal(ExportFormat.NONE, format);
                Assert.StartsWith("CSV", Function.GetExtensionFilterOrder());
            }
            finally
            {
                SystemSettings.DefaultExportFormat = before;
            }
        }

        [Fact]
        public void DepartmentMovedAwayLeavesOnlyTheRolesOfItsOldParentAndItsUsersGoToTheTop()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string role = clsCommon.SQLGetSingleRecord("SELECT COALESCE(MAX(SystemRoleID), 0) + 1 FROM systemrole");
            string user = "d" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO systemrole (SystemRoleID, RoleName, Departments, DoorGroups) VALUES (@role, @name, '5,9,4', '')", new Dictionary<string, object> { ["@role"] = role, ["@name"] = "R" + role }));
                Assert.True(clsFuncs.Remove_UserRoles_Department("9", "7"));
                Assert.Equal("5,9,4", clsCommon.SQLGetSingleRecord("SELECT Departments FROM systemrole WHERE SystemRoleID = @role", new Dictionary<string, object> { ["@role"] = role }));
                Assert.True(clsFuncs.Remove_UserRoles_Department("9", "5"));
                Assert.Equal("5,4", clsCommon.SQLGetSingleRecord("SELECT Departments FROM systemrole WHERE SystemRoleID = @role", new Dictionary<string, object> { ["@role"] = role }));

                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, DepartmentID) VALUES (@user, 'N', 9)", new Dictionary<string, object> { ["@user"] = user }));
                Assert.True(Function.User_ResetDepartment("9"));
                Assert.Equal("0", clsCommon.SQLGetSingleRecord("SELECT DepartmentID FROM users WHERE UserID = @user", new Dictionary<string, object> { ["@user"] = user }));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user", new Dictionary<string, object> { ["@user"] = user });
                clsCommon.SQLUpdateCommand("DELETE FROM systemrole WHERE SystemRoleID = @role", new Dictionary<string, object> { ["@role"] = role });
            }
        }
    }
}

/*
 * Exercises AppLib rules for the favourite export format and for departments against the MySQL
 * database, through the static SystemSettings and the clsFuncs, clsSQL and Function helpers. Each
 * test sets the database type and connection string first, because the static settings are shared
 * with the SystemSettings collection. Each test then creates its own rows and deletes them, or
 * restores the setting, in finally. A department row holds a name, a parent link and a full path
 * joined by the default delimiter, and the tests check that renames, moves and resets keep these
 * in step.
 */
using System;
using System.Collections.Generic;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>The user module's rules in AppLib: the favourite export type and a department renamed or moved in the tree.</summary>
    [Collection("SystemSettings")]
    public class UserDepartmentTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void ChosenFileTypeBecomesTheFavouriteExportFormatOnlyWhenItChanges()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // DefaultExportFormat is static, so it is saved here and restored in finally, so other
            // tests in the collection never see the change.
            ExportFormat before = SystemSettings.DefaultExportFormat;
            try
            {
                SystemSettings.DefaultExportFormat = ExportFormat.XLSX;
                ExportFormat format = ExportFormat.NONE;
                // With XLSX current, .csv is a change, so the call stores CSV, sets format and
                // returns true. The stored value is then read back from the system settings table.
                Assert.True(Function.SaveFavouriteExportExtension(".csv", ref format));
                Assert.Equal(ExportFormat.CSV, format);
                Assert.Equal(ExportFormat.CSV, clsFuncs.GetEnum_ExporFormat(clsFuncs.GetSystemSettingsValue("DefaultExportFormat")));

                // Once the in-memory setting is CSV, .CSV counts as unchanged despite its case,
                // and .zip maps to no format; both calls return false and leave format at NONE.
                SystemSettings.DefaultExportFormat = format;
                format = ExportFormat.NONE;
                Assert.False(Function.SaveFavouriteExportExtension(".CSV", ref format));
                Assert.False(Function.SaveFavouriteExportExtension(".zip", ref format));
                Assert.Equal(ExportFormat.NONE, format);
                // The file filter order then begins with the favourite, CSV.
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
            string role = "", user = "d" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                // The role editor's add (departments 5, 9 and 4), winAddNew's Add and pnlUser's Save_User_Department (department 9).
                role = clsFuncs.InsertSystemUserRoles("R" + user, "", "5,9,4", "", 1).ToString();
                // The call returns true even when nothing changes: with 7, which the list lacks,
                // the list stays 5,9,4, and with 5, which it holds, 9 is removed, leaving 5,4.
                Assert.True(clsFuncs.Remove_UserRoles_Department("9", "7"));
                Assert.Equal("5,9,4", clsFuncs.GetSystemUserRoles(role).Rows[0][2].ToString());
                Assert.True(clsFuncs.Remove_UserRoles_Department("9", "5"));
                Assert.Equal("5,4", clsFuncs.GetSystemUserRoles(role).Rows[0][2].ToString());

                Assert.True(clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = user, sUsername = "N" }, ""));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "DepartmentID", "'", "9", System.Data.DbType.String));
                // Resetting department 9 moves its users to department 0, the top, as read back
                // from iDepartment.
                Assert.True(Function.User_ResetDepartment("9"));
                Assert.Equal("0", clsSQL.User_GetSingleRecord(user, "iDepartment"));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user; DELETE FROM userinfo WHERE UserID = @user", new Dictionary<string, object> { ["@user"] = user });
                clsFuncs.RemoveSystemUserRole(role);
            }
        }

        [Fact]
        public void RenamedDepartmentTakesItsNewNameAsItsPathAndAMovedOneTakesItsNewParent()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string name = "Rn" + Guid.NewGuid().ToString("N").Substring(0, 6);
            int top = 0, mid = 0, leaf = 0;
            // Reads the Description column, which holds the department's full path, not its name.
            Func<int, string> path = id => clsCommon.SQLGetSingleRecord("SELECT Description FROM department WHERE DepartmentID = @id", new Dictionary<string, object> { ["@id"] = id });
            try
            {
                // UserManagement.CreateDepartment: the top's path is its name, a sub-department's its parent's path, "/" and its name
                top = clsSQL.Department_Create(name, clsSQL.const_UserGroup_AllUsers, name);
                // The paths mix DefaultDepartmentDelimiter with a literal "/", and later the
                // leaf's path is expected to contain "/", so this test relies on the delimiter
                // being "/", giving name/Mid/Leaf.
                mid = clsSQL.Department_Create("Mid", top.ToString(), name + SystemSettings.DefaultDepartmentDelimiter + "Mid");
                leaf = clsSQL.Department_Create("Leaf", mid.ToString(), name + "/Mid" + SystemSettings.DefaultDepartmentDelimiter + "Leaf");

                // UpdateDepartmentName on a top department: its hierarchy is the new name
                string renamed = name + "X";
                // The arguments are the id, the new name, the old name and the new path; for a top
                // department the new path is simply the new name.
                Assert.True(clsSQL.Department_Update(top.ToString(), renamed, name, renamed));
                Assert.Equal(renamed, clsSQL.Department_GetSingleRecord(top.ToString(), "DepartmentName"));
                Assert.Equal(renamed, path(top));

                // A drag onto another department (UserManagement's drop): Department_Update(id, destination, its path there) moves it, keeping its name.
                Assert.True(clsSQL.Department_Update(leaf.ToString(), top.ToString(), renamed + SystemSettings.DefaultDepartmentDelimiter + "Leaf"));
                // Find user walks the parent links up (GetDepartmentLevel) to expand the tree down to the department.
                Assert.Equal(top.ToString(), clsSQL.Department_GetSingleRecord(leaf.ToString(), clsSQL.const_UserGroupTable_Memo0));
                // Now the leaf's parent link is the top, skipping Mid, and the top's parent is 0.
                Assert.Equal("0", clsSQL.Department_GetSingleRecord(top.ToString(), clsSQL.const_UserGroupTable_Memo0));
                // The moved leaf's path is rebuilt under the renamed top, with Mid no longer in
                // it.
                Assert.Equal(renamed + "/Leaf", path(leaf));
                Assert.Equal("Leaf", clsSQL.Department_GetSingleRecord(leaf.ToString(), "DepartmentName"));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID IN (@a, @b, @c)", new Dictionary<string, object> { ["@a"] = top, ["@b"] = mid, ["@c"] = leaf });
            }
        }

        [Fact]
        public void ARenameIsRefusedForTheNameOfASiblingNotOfASubDepartment()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            int top = 0, sales = 0, support = 0, desk = 0;
            try
            {
                // UserManagement.CreateDepartment: a top department, then sub-departments under the selected one with its path.
                top = clsSQL.Department_Create("s37 Top", clsSQL.const_UserGroup_AllUsers, "s37 Top");
                sales = clsSQL.Department_Create("s37 Sales", top.ToString(), "s37 Top" + SystemSettings.DefaultDepartmentDelimiter + "s37 Sales");
                support = clsSQL.Department_Create("s37 Support", top.ToString(), "s37 Top" + SystemSettings.DefaultDepartmentDelimiter + "s37 Support");
                desk = clsSQL.Department_Create("s37 Desk", support.ToString(), "s37 Top/s37 Support" + SystemSettings.DefaultDepartmentDelimiter + "s37 Desk");
                // UserManagement.UpdateDepartmentName checks the renamed department (MainWindow.sGroup_Default) before Department_Update
                Assert.True(clsSQL.Department_CheckDepartmentExisted_SameLevel("s37 Sales", support.ToString()));
                Assert.False(clsSQL.Department_CheckDepartmentExisted_SameLevel("s37 Desk", support.ToString()));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID IN (@a, @b, @c, @d)", new Dictionary<string, object> { ["@a"] = top, ["@b"] = sales, ["@c"] = support, ["@d"] = desk });
            }
        }
    }
}

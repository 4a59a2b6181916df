using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>The user tree (UserManagement.GenerateTreeView) and its rename, as the screen reads and writes them.</summary>
    [Collection("SystemSettings")]
    public class UserTreeJobTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        private static Dictionary<string, object> P(string name, object value) => new Dictionary<string, object> { [name] = value };

        [Fact]
        public void TreeRelatesSubdepartmentsAndFindsTheirUsersAndRenameSetsTheName()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "tr" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int top = 0, sub = 0;
            try
            {
                top = clsSQL.Department_Create("TreeTop", clsSQL.const_UserGroup_AllUsers, "TreeTop");
                sub = clsSQL.Department_Create("TreeSub", top.ToString(), "TreeSub");
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, DepartmentID) VALUES (@u, 'Ann', @d)", new Dictionary<string, object> { ["@u"] = user, ["@d"] = sub });

                using (DataTable dtUsers = clsSQL.User_GetUser_TreeViewItem())
                using (DataTable dtChangeImage = Function.RearrangeDepartmentColor_Get())
                {
                    DataSet dataSet = new DataSet();
                    dataSet.Tables.Add(dtChangeImage);
                    dataSet.Relations.Add("UserChildRows", dataSet.Tables[0].Columns["Level"], dataSet.Tables[0].Columns["Memo2"]);
                    DataRow parentRow = dataSet.Tables[0].Select("Level=" + top)[0];
                    Assert.True(parentRow.IsNull("ParentLevel"));
                    Assert.NotEqual(clsFuncs.const_UserGroup_AllUsers, parentRow[clsSQL.const_ChildRows_Memo0].ToString());

                    DataRow[] children = parentRow.GetChildRows(clsFuncs.const_UserChildRows);
                    Assert.Single(children);
                    Assert.Equal("TreeSub", children[0][clsFuncs.const_ChildRows_DepartmentName]);
                    DataRow[] users = dtUsers.Select("Level=" + children[0][clsFuncs.const_ChildRows_Level] + " and UserType=" + clsSQL.const_UserType_User);
                    Assert.Single(users);
                    DataRow[] loaded = dtUsers.Select("Memo0=" + clsCommon.ToInt(children[0][clsFuncs.const_Memo0]) + " and UserType=0");
                    Assert.Equal(user, loaded[0][clsSQL.const_ReportingServerParent_Level]);
                    Assert.Equal("Ann", loaded[0][clsFuncs.const_ChildRows_DepartmentName]);
                    Assert.Equal("Ann", loaded[0][clsSQL.const_Memo1]);
                }
                Assert.Equal("0", clsFuncs.const_UserGroup_AllUsers);
                // The ribbon's delete (MainWindow.CloudDeleteUser) opens for the nodes' kinds.
                Assert.Equal("Department", clsSQL.const_Object_Department);
                Assert.Equal("User", clsSQL.const_Object_User);

                Assert.True(clsSQL.User_UpdateSingleRecord(user, clsSQL.const_UserTable_UserID, clsSQL.const_UserTable_FirstName, "Bob", DbType.String));
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, clsSQL.const_UserInfoTable_UserID, clsSQL.const_UserInfoTable_Fullname, "Bob", DbType.String));
                Assert.Equal("Bob", clsCommon.SQLGetSingleRecord("SELECT Name FROM users WHERE UserID = @u", P("@u", user)));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID IN (@a, @b)", new Dictionary<string, object> { ["@a"] = top, ["@b"] = sub });
            }
        }
    }
}

/*
 * Tests the removal of users' access by door, and the user list that the remove window ticks. The
 * first test links two access groups to two doors and puts users in them, then checks that
 * removing a user by door deletes only the memberships of the group holding that door. The second
 * test adds two users to one group through AppLib and repeats the window's ticking on a copy of
 * the display table. It then checks the joined ids and the name column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Access
{
    /// <summary>Removing users' access to doors (winRemoveAccessUser): only the access controls of those doors lose them.</summary>
    [Collection("SystemSettings")]
    public class RemoveAccessTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void UsersLeaveOnlyTheAccessControlsOfTheDoors()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // Group and door ids share one random number, so g1 holds door d1 and g2 holds d2.
            int group = new Random().Next(100000, 999999), door = group;
            var p = new Dictionary<string, object> { ["@g1"] = group, ["@g2"] = group + 1, ["@d1"] = door, ["@d2"] = door + 1 };
            clsCommon.SQLUpdateCommand("INSERT INTO accessgroup_door (AccessGroupID, DoorID) VALUES (@g1, @d1), (@g2, @d2)", p);
            // u1 belongs to both groups and u2 only to g1.
            clsCommon.SQLUpdateCommand("INSERT INTO accessgroup_user (AccessGroupID, UserID) VALUES (@g1, 'u1'), (@g1, 'u2'), (@g2, 'u1')", p);

            // An empty user string deletes nothing and returns 0.
            Assert.Equal(0, clsSQL.Access_DeleteAccessProfile(door.ToString(), string.Empty));
            // Removing u1 from door d1 deletes one row, its membership of g1, the only group
            // holding that door; its g2 membership stays.
            Assert.Equal(1, clsSQL.Access_DeleteAccessProfile(door.ToString(), "u1"));

            // GROUP_CONCAT shows what each group keeps: g1 only u2, g2 still u1.
            Assert.Equal("u2", clsCommon.SQLGetSingleRecord("SELECT GROUP_CONCAT(UserID) FROM accessgroup_user WHERE AccessGroupID = @g1", p));
            Assert.Equal("u1", clsCommon.SQLGetSingleRecord("SELECT GROUP_CONCAT(UserID) FROM accessgroup_user WHERE AccessGroupID = @g2", p));
            clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE AccessGroupID IN (@g1, @g2)", p);
            clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_door WHERE AccessGroupID IN (@g1, @g2)", p);
        }

        [Fact]
        public void TheRemoveWindowListsTheGroupsUsersTickedAndPassesThemOnAsSelected()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            const int group = 1320001;
            try
            {
                foreach (string user in new[] { "1320001", "1320002" })
                {
                    // Each user is added and then put into the group, whose id is passed as text.
                    Assert.True(clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = user, sUsername = "s38r " + user }, ""));
                    Assert.True(clsSQL.Access_CreateAccessGroup_User(group.ToString(), "s38r group", user));
                }
                // MainWindow's Remove Access (MainWindow.cs:216) passes Access_GetUserDisplay to winRemoveAccessUser; its
                // PopulateGridControl ticks every user's selItem on a copy and GetSelectedUser joins the ticked UserIDs.
                using (DataTable userTable = clsFuncs.Access_GetUserDisplay(group))
                using (DataTable dTab = userTable.Copy())
                {
                    // Every row's selItem is set, so the join below must list both users in table
                    // order.
                    for (int i = 0; i < dTab.Rows.Count; i++)
                        dTab.Rows[i]["selItem"] = true;
                    Assert.Equal("1320001,1320002", string.Join(",", dTab.Rows.Cast<DataRow>().Where(r => clsCommon.ToBoolean(r["selItem"])).Select(r => r["UserID"].ToString())));
                    // its grid's Full Name column (FieldName UserName)
                    Assert.Equal("s38r 1320001", dTab.Rows[0]["UserName"].ToString());
                }
            }
            finally
            {
                var p = new Dictionary<string, object> { ["@g"] = group };
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE AccessGroupID = @g", p);
                // Two DELETE statements run in one command.
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID IN ('1320001', '1320002'); DELETE FROM userinfo WHERE UserID IN ('1320001', '1320002')", p);
            }
        }
    }
}

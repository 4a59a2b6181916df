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
    /// <summary>The user list (pnlDepartment.FillDataFromSQL) and a user's save (pnlUser, winAddNew) as the screens read and write them.</summary>
    [Collection("SystemSettings")]
    public class UserListSaveJobTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        private static Dictionary<string, object> P(string name, object value) => new Dictionary<string, object> { [name] = value };

        [Fact]
        public void DepartmentPanelReadsEveryColumnItShowsAndFindsTheUsersGroups()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "ul" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int group = 0;
            string roster = new Random().Next(900000, 999999).ToString();
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO roster (RosterID, RosterName) VALUES (@r, 'PanelRoster')", P("@r", roster));
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, CardNo, Password, IsSuspended, Privilege, DutyGroup) VALUES (@u, 'Ann', '77', 'pw', 1, 2, @r)", new Dictionary<string, object> { ["@u"] = user, ["@r"] = roster });
                clsCommon.SQLUpdateCommand("INSERT INTO usertemplate (UserID, FingerIndex, Template, Version) VALUES (@u, 1, 'x', 9)", P("@u", user));
                clsCommon.SQLUpdateCommand("INSERT INTO accessgroup (Name) VALUES ('PanelGroup')");
                group = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(AccessGroupID) FROM accessgroup"));
                clsCommon.SQLUpdateCommand("INSERT INTO accessgroup_user (AccessGroupID, UserID) VALUES (@g, @u)", new Dictionary<string, object> { ["@g"] = group, ["@u"] = user });

                using (DataTable allAccessGroup = clsSQL.Access_All_Get_IDName())
                using (DataTable allRoster = clsSQL.Roster_All_Get_IDName())
                using (DataTable tableUser = Function.User_GetPanel())
                {
                    DataRow row = tableUser.Select("OnlineID = '" + user + "'")[0];
                    foreach (string column in new[] { "GroupID", "Name", "LastName", "DepartmentNumber", "EmployeeID", "Gender", "FaceCount", "StartDate", "EndDate", "Citizen", "Status", "Religion", "WorkGroup" })
                        Assert.True(tableUser.Columns.Contains(column), column);
                    Assert.Equal("pw", row["CIPHCode"]);
                    Assert.Equal("Yes", row["Suspend"]);
                    Assert.Equal(1, clsCommon.ToInt(row["FP9"]));
                    Assert.Equal(0, clsCommon.ToInt(row["FP10"]));
                    Assert.Equal(0, clsCommon.ToInt(row["PalmPrint"]));
                    Assert.Equal("77", row["Card"]);
                    Assert.Equal(2, clsCommon.ToInt(row["Usertype"]));
                    Assert.Equal("PanelGroup", allAccessGroup.Select("ID=" + clsCommon.ToInt(row["AccessGroup"]))[0]["Name"]);
                    Assert.Equal("PanelRoster", allRoster.Select("ID=" + clsCommon.ToInt(row["DutyRosterGroup"]))[0]["Name"]);
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup WHERE AccessGroupID = @g", P("@g", group));
                clsCommon.SQLUpdateCommand("DELETE FROM roster WHERE RosterID = @r", P("@r", roster));
            }
        }

        [Fact]
        public void UserSaveWritesTheFieldsThePanelReadsBack()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "us" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u, 'Ann')", P("@u", user));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "E-MailAddr", SystemSettings.TB_USERSTAMP_1, "a@b.c", DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "EmpCode", SystemSettings.TB_USERSTAMP_1, "E1", DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "Remarks", SystemSettings.TB_USERSTAMP_1, "R", DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "sUsername", "sUsernameNew", "Bea", DbType.String));
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "sUsername", "sUsername", "Bea", DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "iReligion", "iReligionNew", "2", DbType.Int32));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "sIssueDate", "dtIssueDate", "2024-03-01", DbType.Date));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "cValidTo", "dtValidTo", new DateTime(2025, 4, 2).ToString("dd MMMM yyyy"), DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "cDOB", "dtDOB", new DateTime(1990, 5, 6).ToString("dd/MM/yyyy"), DbType.String));
                Assert.True(clsSQL.User_UpdateSingleRecord(user, "emergency_contact", "user_level", "555", DbType.String));

                DataRow row = clsFuncs.GetSingleUserInformation(user).Rows[0];
                Assert.Equal("a@b.c", row["email"]);
                Assert.Equal("E1", row["employeeNo"]);
                Assert.Equal("R", row["Remark"]);
                Assert.Equal("Bea", row["userName"]);
                Assert.Equal(2, clsCommon.ToInt(row["Religion"]));
                Assert.Equal(new DateTime(2024, 3, 1), clsCommon.ToDateTime(row["issueDate"].ToString()));
                Assert.Equal(new DateTime(2025, 4, 2), clsCommon.ToDateTime(row["expiryDate"].ToString()));
                Assert.Equal(new DateTime(1990, 5, 6), clsCommon.ToDateTime(row["DOB"].ToString()));
                Assert.Equal("555", row["EmergencyContact"]);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @u", P("@u", user));
            }
        }
    }
}

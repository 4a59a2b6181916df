using System.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Access
{
    /// <summary>Each access folder's Add (AccessManagement.AddNewAccess on "0", "TimeZone", "Verify_Type") as the tree then lists and counts it.</summary>
    [Collection("SystemSettings")]
    public class AccessFolderAddTests
    {
        [Fact]
        public void EachFoldersAddGivesTheFolderOneMoreItem()
        {
            AccessLeftoverTests.UseDatabase();
            string name = "AF954002";
            int groups = clsSQL.Access_GetTreeView(SystemSettings.UserRoleDepartment).Rows.Count;
            int sets = clsSQL.Access_GetTimeSet().Rows.Count + clsSQL.Access_GetHolidayTimeZone().Rows.Count, verifies = clsSQL.Access_GetVerify().Rows.Count;
            // CreateDefaultTimeSet, CreateTimeSet and CreateVerifyType.
            int group = clsSQL.Access_CreateAccessGroup(name, clsSQL.Access_GetUserGroup());
            int timeSet = clsSQL.Access_CreateTimeSet(name), verify = clsSQL.Access_CreateVerify(name);
            try
            {
                Assert.True(clsSQL.Access_CreateTimeZone(timeSet.ToString()) && clsSQL.Access_CreateVerify_TZ(verify.ToString()));
                DataTable g = clsSQL.Access_GetTreeView(SystemSettings.UserRoleDepartment), t = clsSQL.Access_GetTimeSet(), v = clsSQL.Access_GetVerify();
                Assert.Equal(groups + 1, g.Rows.Count);
                Assert.Equal(sets + 1, t.Rows.Count + clsSQL.Access_GetHolidayTimeZone().Rows.Count);
                Assert.Equal(verifies + 1, v.Rows.Count);
                Assert.Equal(name, g.Select("intGRP_ID = " + group)[0]["strGRP_Description"]);
                Assert.Equal(name, t.Select("intTS_ID = " + timeSet)[0]["strTS_Description"]);
                Assert.Equal(name, v.Select("intType_ID = " + verify)[0]["strType_Name"]);
            }
            finally
            {
                clsSQL.Access_RemoveAccessGroup(group.ToString());
                clsSQL.Access_RemoveVerifyType(verify.ToString());
                clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE Name = @n", AccessLeftoverTests.P("@n", "TS" + timeSet));
                clsSQL.Access_RemoveTimeSet(timeSet.ToString());
            }
        }
    }
}

/*
 * Creates an access group, a time set with its time zones and a verify type, all under one fixed
 * name, as the access folders' Add does. It then checks that the tree, time-set and verify reads
 * each list the new row under that name, as the folders show them on their next load. The finally
 * block removes all of these rows again.
 */
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Access
{
    /// <summary>Each access folder's Add (AccessManagement.AddNewAccess on "0", "TimeZone", "Verify_Type") as the tree then lists it.</summary>
    [Collection("SystemSettings")]
    public class AccessFolderAddTests
    {
        [Fact]
        public void EachFoldersAddMakesTheRowItsFolderLists()
        {
            AccessListTests.UseDatabase();
            string name = "AF954002";
            // The cases' CreateDefaultTimeSet, CreateTimeSet and CreateVerifyType.
            int group = clsSQL.Access_CreateAccessGroup(name, clsSQL.Access_GetUserGroup());
            int timeSet = clsSQL.Access_CreateTimeSet(name), verify = clsSQL.Access_CreateVerify(name);
            try
            {
                // Both calls must succeed: time zones for the time set and the verify type's time
                // zones.
                Assert.True(clsSQL.Access_CreateTimeZone(timeSet.ToString()) && clsSQL.Access_CreateVerify_TZ(verify.ToString()));
                // GenerateAccessItems, GenerateTimeItems and GenerateVerifyItems on the next load.
                Assert.Equal(name, clsSQL.Access_GetTreeView(SystemSettings.UserRoleDepartment).Select("intGRP_ID = " + group)[0]["strGRP_Description"]);
                Assert.Equal(name, clsSQL.Access_GetTimeSet().Select("intTS_ID = " + timeSet)[0]["strTS_Description"]);
                Assert.Equal(name, clsSQL.Access_GetVerify().Select("intType_ID = " + verify)[0]["strType_Name"]);
            }
            finally
            {
                clsSQL.Access_RemoveAccessGroup(group.ToString());
                clsSQL.Access_RemoveVerifyType(verify.ToString());
                // The time zone rows go before their time set, found by the name "TS" plus the
                // time set's id.
                clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE Name = @n", AccessListTests.P("@n", "TS" + timeSet));
                clsSQL.Access_RemoveTimeSet(timeSet.ToString());
            }
        }
    }
}

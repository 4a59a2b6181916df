/*
 * Tests that a web-service user row, laid out like the migration window's grid, becomes an Ingress
 * user through Function.SyncWebsterUserIntoIngress, and that a second sync of the same row does
 * not write it again. The grid gets one string column per property of Ingress.UserInfo, found
 * through TypeDescriptor, so the row has every column the sync reads even where the test leaves it
 * empty.
 */
using System;
using System.ComponentModel;
using System.Data;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>The FCC web service migration's user download: a ticked user's grid row (the service's UserInfo, as the window lays it out) becomes an Ingress user.</summary>
    [Collection("SystemSettings")]
    public class FccWebserviceMigrationTests
    {
        [Fact]
        public void ATickedUsersRowBecomesAUserAndIsSkippedUnlessReplaced()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // A GUID-based EmpNo becomes the new UserID, so each run makes a user that does not
            // exist yet.
            string empNo = "W" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DataTable grid = new DataTable();
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(typeof(global::Ingress.UserInfo)))
                grid.Columns.Add(prop.Name, typeof(string));
            DataRow row = grid.Rows.Add();
            row["EmpID"] = "7";
            row["EmpName"] = "Ann Lee";
            row["EmployeeNo"] = "";
            row["EmpNo"] = empNo;
            row["Password"] = "****";
            row["CardNo"] = "445566";
            var p = new System.Collections.Generic.Dictionary<string, object> { ["@id"] = empNo };
            try
            {
                // The first call inserts the user and returns true; the same call again finds the
                // user already there and returns false.
                Assert.True(Function.SyncWebsterUserIntoIngress(row, false, null, null));
                Assert.False(Function.SyncWebsterUserIntoIngress(row, false, null, null));

                DataTable user = clsCommon.SQLDataTable("SELECT Name, CardNo, Password FROM users WHERE UserID = @id", p);
                Assert.Equal("Ann Lee", user.Rows[0]["Name"].ToString());
                Assert.Equal("445566", user.Rows[0]["CardNo"].ToString());
                // The masked grid password is not carried over: the stored password is empty.
                Assert.Equal("", user.Rows[0]["Password"].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @id", p);
            }
        }
    }
}

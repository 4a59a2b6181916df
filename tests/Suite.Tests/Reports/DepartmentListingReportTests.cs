using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>The Department Listing report's rows, as pnlReport_DepartmentListing reads them.</summary>
    [Collection("SystemSettings")]
    public class DepartmentListingReportTests
    {
        [Fact]
        public void EachDepartmentComesWithItsParentAndItsActiveUsers()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string tag = "DLR" + new Random().Next(100000, 999999);
            var p = new Dictionary<string, object> { ["@co"] = tag + " co", ["@dept"] = tag + " dept", ["@u1"] = tag + "a", ["@u2"] = tag + "b" };
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO department (DepartmentName, ParentID) VALUES (@co, 0)", p);
                p["@parent"] = clsCommon.SQLGetSingleRecord("SELECT DepartmentID FROM department WHERE DepartmentName = @co", p);
                clsCommon.SQLUpdateCommand("INSERT INTO department (DepartmentName, ParentID) VALUES (@dept, @parent)", p);
                p["@id"] = clsCommon.SQLGetSingleRecord("SELECT DepartmentID FROM department WHERE DepartmentName = @dept", p);
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, DepartmentID) VALUES (@u1, 'Ann', @id), (@u2, 'Bob', @id)", p);
                clsCommon.SQLUpdateCommand("UPDATE users SET IsTerminated = '1' WHERE UserID = @u2", p);

                // pnlReport_DepartmentListing binds DataMember "Department"
                DataRow row = Function.Report_GetDepartmentListing("0").Tables["Department"].Select("DepartmentName = '" + tag + " dept'")[0];
                Assert.Equal(tag + " co", row["ParentName"]);
                Assert.Equal(1L, Convert.ToInt64(row["UserCount"]));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID IN (@u1, @u2)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentName IN (@co, @dept)", p);
            }
        }
    }
}

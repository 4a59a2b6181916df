using System;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>The TCMS migration's leave types against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class LeaveTypeMigrationTests
    {
        [Fact]
        public void AMigratedLeaveNameFindsTheLeaveTypeOfThatNameAndRespellsIt()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string name = "l" + Guid.NewGuid().ToString("N").Substring(0, 8);
            long id = clsSQL.LeaveType_Create(name, "");
            try
            {
                // wTCMSMigrationWizard.ProcessLeaveType (replace ticked): the name is matched case-blind under LeaveTypeName.
                DataRow row = clsSQL.LeaveType_Get().Rows.Cast<DataRow>().First(r => r["LeaveTypeName"].ToString().Equals(name.ToUpper(), StringComparison.InvariantCultureIgnoreCase));
                Assert.True(clsFuncs.UpdateLeaveTypeName(row["LeaveTypeID"].ToString(), name.ToUpper()));
                Assert.Equal(name.ToUpper(), clsSQL.LeaveType_GetSingleRecord(id.ToString(), "Name"));
            }
            finally { clsSQL.LeaveType_Remove(id.ToString()); }
        }
    }
}

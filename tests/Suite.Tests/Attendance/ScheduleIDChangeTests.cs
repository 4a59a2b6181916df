using System;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>A schedule's new ID as the pay and daily schedule panels save it, read back, against MariaDB.</summary>
    [Collection("SystemSettings")]
    public class ScheduleIDChangeTests
    {
        [Fact]
        public void TheNewIDCarriesTheScheduleAndItsSettings()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            int n = new Random().Next(100000, 899999);
            string a = n.ToString(), b = (n + 1).ToString(), c = (n + 2).ToString();
            Assert.True(clsSQL.Schedule_Create(a, "S" + a, "", 3));
            Assert.True(clsSQL.Schedule_Settings_UpdateSingleRecord(a, "MaxWorkHour = '9'"));
            try
            {
                // pnlPay.Update_ScheduleSingleRecord (pnlPay.xaml.cs:291) then StoreID_ToDPT_ID (:327).
                Assert.True(clsSQL.Schedule_UpdateSingleRecord(a, "Schedule", b));
                clsSQL.Schedule_UpdateScheduleID(b, a);
                // pnlScheduleDaily.Schedule_UpdateScheduleID (pnlScheduleDaily.4.xaml.cs:150) then UpdateScheduleIDInRoster (:175).
                Assert.True(clsSQL.Schedule_UpdateSingleRecord(b, "sch_id", c));
                clsSQL.Schedule_UpdateScheduleID(c, b);

                Assert.False(clsSQL.Schedule_CheckExisted(a) || clsSQL.Schedule_CheckExisted(b));
                Assert.Equal("S" + a, clsSQL.Sche_Get(c).Rows[0]["Name"].ToString());
                Assert.Equal("9", clsSQL.Schedule_Settings_GetSingleRecord(c, "MaxWorkHour"));
            }
            finally
            {
                foreach (string id in new[] { a, b, c }) clsSQL.Schedule_Remove(id);
            }
        }
    }
}

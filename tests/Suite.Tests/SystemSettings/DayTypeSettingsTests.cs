/*
 * Writes rest-day and false-log settings through UpdateSystemDayType, then checks that the
 * start-up, tab and sheet readers return them. Rows 1 and 5 of daytype are captured first, and
 * finally writes their five columns back.
 */
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The day type tab's save (pnlSettingsVer2.StoreAttendance/.VmsAndDayTypes) is read back by its load and by the sheet and start-up readers.</summary>
    [Collection("SystemSettings")]
    public class DayTypeSettingsTests
    {
        [Fact]
        public void TheDayTypeTabsSaveIsReadBackByItsLoadAndTheSheet()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // The snapshot is taken before try, so finally always has the earlier values to
            // restore.
            DataTable before = clsCommon.SQLDataTable("SELECT * FROM daytype WHERE DayTypeID IN (1, 5) ORDER BY DayTypeID");
            try
            {
                // As Store_Attendance calls it: colour, name, OT rate and include flag of the rest day, the false-log colour.
                Assert.True(clsFuncs.UpdateSystemDayType(clsConst.SingleDayType_Restday, clsConst.strColor_ID, "3"));
                // These first two calls pass the day type first and then the column constant.
                Assert.True(clsFuncs.UpdateSystemDayType(clsConst.SingleDayType_Restday, clsConst.strDescription, "Weekend"));
                // These next two calls reverse that order, passing a setting key and then the day
                // type.
                Assert.True(clsFuncs.UpdateSystemDayType("SetRestdayOTHour", clsConst.SingleDayType_Restday, "150"));
                Assert.True(clsFuncs.UpdateSystemDayType("AttendanceRestDayIncludeInTotalWorkingDays", clsConst.SingleDayType_Restday, "0"));
                // This call writes the false-log colour on its own day type. The restore also
                // covers that row.
                Assert.True(clsFuncs.UpdateSystemDayType(clsConst.SingleDayType_FalseLog, "false_log_color", "4"));

                // Start-up (PopulateContentAndColorWorkdayRestdayOffdayHoliday, UpdateColorForFalseLog).
                DataTable names = clsFuncs.GetAllDayTypeNameAndColor();
                // Rows are read by position, 1 for the rest day and 5 for the false log, so these
                // checks depend on the readers' row order.
                Assert.Equal(new object[] { "Weekend", "3", "4" }, new object[] { names.Rows[1]["NAME"].ToString(), names.Rows[1]["COLOR"].ToString(), names.Rows[5]["sColor"].ToString() });
                // The tab's LoadUI and the sheet's day types that count.
                DataTable wages = clsFuncs.GetAllDayTypeWages();
                // Column 1 holds the OT rate 150, and column 3 shows "N" for the include flag
                // written as "0".
                Assert.Equal(new object[] { 150, "N" }, new object[] { clsCommon.ToInt(wages.Rows[1][1]), wages.Rows[1][3].ToString() });
                // IsCalculate carries the same "0" include flag.
                Assert.Equal("0", clsSQL.DayType_Get().Rows[1]["IsCalculate"].ToString());
            }
            finally
            {
                // Only the column name is concatenated, and it comes from this fixed list. The
                // values and IDs are passed as parameters.
                foreach (DataRow row in before.Rows)
                    foreach (string column in new[] { "Color", "Description", "OTHour", "IsCalculate", "false_log_color" })
                        clsCommon.SQLUpdateCommand("UPDATE daytype SET " + column + " = @v WHERE DayTypeID = @id", new Dictionary<string, object> { ["@v"] = row[column], ["@id"] = row["DayTypeID"] });
            }
        }
    }
}

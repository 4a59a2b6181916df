using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>The attendance jobs as their screens call AppLib, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class AttendanceJobTests
    {
        private static void Connect()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        private static Dictionary<string, object> P(string name, object value)
        {
            return new Dictionary<string, object> { { name, value } };
        }

        [Fact]
        public void APunchImportedFromUSBPassesTheChecksumOfTheProcessingStep()
        {
            Connect();
            string user = "U" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string time = "2026-03-05 08:02:00";
            // winDownloadAttUSB writes the record (its checksum under "AuditData_Insert") and then checks it under "Insert".
            string sum = AttendanceAlgorithm.AuditData_GetCheckSum(clsCommon.ToDateTime(time), user, "USB1", "AuditData_Insert");
            try
            {
                Assert.True(clsCommon.SQLUpdateCommand(clsSQL.AuditData_CreateQuery("USB1", user, "0", time, "1", "0", "1900-01-01 00:00:00", sum, "AuditData_Insert")));
                DataRow row = clsSQL.AuditData_Get_WithoutProcess().Select("userid = '" + user + "'")[0];
                Assert.True(AttendanceAlgorithm.AuditData_IsValidCheckSum(clsCommon.ToDateTime(row["issuetime"].ToString()), row["checksum"].ToString(), row["userid"].ToString(), row["deviceserialno"].ToString(), "Insert"));
            }
            finally { clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @u", P("@u", user)); }
        }

        [Fact]
        public void AMillionTemplatesSavedLeaveTypesAreReadBackByItsPanelAndTheLeaveScreen()
        {
            Connect();
            long id = AppLib.Data.MillionPayroll.ExportAttn_Template_CreateMillionPayroll("T" + Guid.NewGuid().ToString("N").Substring(0, 8), "1");
            try
            {
                Assert.True(AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_Create(id.ToString(), "1"));
                // winTemplate's save of the MILLION template's leave grid.
                Assert.True(AppLib.Data.Function.ExportAttn_Payroll_Leave("UPDATE tblattnexporttemplate SET Import_Leave='5,Annual|7,Sick|' where TemplateID = " + id));

                Assert.Equal("5,Annual|7,Sick|", AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_Get(id.ToString(), "ESP").Rows[0]["ExportTemplate"]);
                Assert.Equal("5,Annual|7,Sick|", AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_GetAll().Select("rowid = '" + id + "'")[0]["data_objMatch"]);
            }
            finally
            {
                clsSQL.ExportAttn_Template_Remove(id.ToString());
                clsCommon.SQLUpdateCommand("DELETE FROM tblattnexporttemplate WHERE TemplateID = @id", P("@id", id));
            }
        }

        [Fact]
        public void AnImportedRosterDayIsWrittenAndUpdated()
        {
            Connect();
            string user = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                // winImportRosterFile's insert of a new day, then its update of that day.
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO ts_t_planner (userid, remark, sche_id, day_type, code, change_date) VALUES ('" + user + "', 'night', '3', 'R', '05/03/2026', '" + clsSQL.gSqlGetDate + "');"));
                Assert.True(clsCommon.SQLUpdateCommand("UPDATE ts_t_planner SET remark = 'day' , sche_id = '4' WHERE userid ='" + user + "' and code = '05/03/2026';"));
                Assert.Equal("4", clsCommon.SQLGetSingleRecord("SELECT sche_id FROM ts_t_planner WHERE userid = '" + user + "'"));
            }
            finally { clsCommon.SQLUpdateCommand("DELETE FROM ts_t_planner WHERE userid = @u", P("@u", user)); }
        }
    }
}

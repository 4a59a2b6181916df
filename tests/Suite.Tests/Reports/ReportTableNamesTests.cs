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
    /// <summary>The tables that the report panels bind by name, read as the panels read them, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class ReportTableNamesTests
    {
        [Fact]
        public void TheAuditTrailReportReadsItsEntriesUnderTheTableItsPanelBindsAndThePickedModule()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string id = "A" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                // as pnlDoor_Save writes a door's change
                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Door.ToString(), clsLanguage.AuditTrail_MsgSource_Door, id, "1", clsLanguage.AuditTrail_PassageTimezone, "TZ1", "TZ2", clsLanguage.AuditTrail_Edit);
                // pnlReport_Log_Client's picker: the blank "all" entry, then a row per module; the report gets the picked position
                List<string> picker = new List<string> { "" };
                foreach (DataRow r in clsFuncs.GetAllModules().Rows) picker.Add(r["Menu_Code"].ToString());
                string today = clsCommon.ToDate(DateTime.Today);
                Func<string, DataTable> run = m => Function.Report_GetAuditTrail(today, today, m, "", 0, "0", "0", "EN").Tables["dtResult"]; // the panel's DataMember
                Assert.Contains(run("0").Select(), r => r["userid"].ToString() == id);
                Assert.Contains(run(picker.IndexOf("Door").ToString()).Select(), r => r["userid"].ToString() == id);
                Assert.DoesNotContain(run(picker.IndexOf("Zone").ToString()).Select(), r => r["userid"].ToString() == id);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM audittrail WHERE userid = @u", new Dictionary<string, object> { ["@u"] = id });
            }
        }
    }
}

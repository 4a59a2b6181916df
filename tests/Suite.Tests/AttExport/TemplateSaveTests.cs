/*
 * Checks that what the export template window saves for each payroll type is read back under the
 * names its panel loads. Each test creates a template with a random name, saves settings through
 * that type's update methods, and reads them back through the matching Get call. A finally block
 * always removes the template. The last two tests cover the export scheduler's saved field
 * sequence and the device selection box. The constructor sets the shared database settings that
 * every call here relies on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AttExport
{
    /// <summary>The export template window's saves read back by the template panels, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class TemplateSaveTests
    {
        public TemplateSaveTests()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void AWc7TemplatesSavedOptionsAndPathAreLoadedBackByItsPanel()
        {
            // The random suffix keeps template names unique across runs; the returned ID keys
            // every later call.
            long id = clsSQL.ExportAttn_Template_Create("Wc7 Payroll", "T" + Guid.NewGuid().ToString("N").Substring(0, 8));
            try
            {
                // winTemplate.btnUpdate_Click and UpdateExportTemplate, as they save.
                Assert.True(Wc7Payroll.ExportAttn_Wc7Payroll_UpdateMultiRecord(id.ToString(), new List<string> { "sUserID", "sWorkHour", "sHour", "sWd" }, new List<string> { "1", "1", "7.50", "W1" }));
                // The empty second argument and the path write the template's file path on its
                // own.
                Assert.True(Wc7Payroll.ExportAttn_Wc7Payroll_UpdateSingleRecord(id.ToString(), "", @"C:\out\wc7.csv"));

                // pnlTemplatePayrollWc7's load: the template's header, then its fields.
                DataRow header = clsSQL.ExportAttn_Template_Get(id.ToString(), "1").Rows[0];
                // The header keeps the template ID in RowID, and LastUpdateUser and LastUpdateBy
                // come back equal.
                Assert.Equal(id.ToString(), header["RowID"].ToString());
                Assert.Equal(header["LastUpdateUser"], header["LastUpdateBy"]);
                DataRow row = Wc7Payroll.ExportAttn_Wc7Payroll_Get(id.ToString()).Rows[0];
                // Each saved key comes back under a different column name: sWorkHour as
                // WorkingHours, sHour as Hour and sWd as WD, with the path under FilePath.
                Assert.Equal(new[] { @"C:\out\wc7.csv", "1", "1", "7.50", "W1" },
                    new[] { row["FilePath"].ToString(), row["UserID"].ToString(), row["WorkingHours"].ToString(), row["Hour"].ToString(), row["WD"].ToString() });
            }
            finally { clsSQL.ExportAttn_Template_Remove(id.ToString()); }
        }

        [Fact]
        public void AMillionTemplatesPathIsLoadedBackUnderItsPanelsHeader()
        {
            long id = clsSQL.ExportAttn_Template_Create("Million ePayroll", "M" + Guid.NewGuid().ToString("N").Substring(0, 8));
            try
            {
                // The Million settings row has to be created before the file path can be written
                // to it.
                Assert.True(MillionPayroll.ExportAttn_MillionPayroll_Create(id.ToString(), "2"));
                Assert.True(MillionPayroll.ExportAttn_MillionPayroll_UpdateSingleRecord(id.ToString(), "", @"C:\out\million"));

                // pnlTemplatePayrollMillion's load reads CalendarType, AppModuleID and ModuleID before the fields.
                DataRow header = clsSQL.ExportAttn_Template_Get(id.ToString(), "MILLION_PAYROLL").Rows[0];
                // With "MILLION_PAYROLL" the header returns the template ID as ModuleID and the
                // type name as AppModuleID, and its CalendarType matches LastUpdateUser.
                Assert.Equal(new object[] { id.ToString(), "Million ePayroll", header["LastUpdateUser"] }, new object[] { header["ModuleID"].ToString(), header["AppModuleID"], header["CalendarType"] });
                Assert.Equal(@"C:\out\million", MillionPayroll.ExportAttn_MillionPayroll_Get(id.ToString(), "ESP").Rows[0]["FilePath"]);
            }
            finally
            {
                clsSQL.ExportAttn_Template_Remove(id.ToString());
                // Also deletes the tblattnexporttemplate rows for this template ID, so the test
                // leaves none behind.
                clsCommon.SQLUpdateCommand("DELETE FROM tblattnexporttemplate WHERE TemplateID = @id", new Dictionary<string, object> { ["@id"] = id });
            }
        }
    
        [Fact]
        public void AnSqlTemplatesSavedOptionsAreLoadedBackByItsPanel()
        {
            string name = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            long id = clsSQL.ExportAttn_Template_Create("SQL Payroll", name);
            try
            {
                // winTemplate.btnUpdate_Click_SQL, as it saves; pnlTemplatePayrollSQL's load picks the unit by Hour/Minute.
                Assert.True(SqlPayroll.ExportAttn_SQLPayroll_UpdateMultiRecord(id.ToString(), new List<string> { "sExportOT", "sWdw", "sAb_code", "sExportOTWorkUnit" }, new List<string> { "1", "W", "AB1", "0" }));
                DataRow row = SqlPayroll.ExportAttn_SQLPayroll_Get(id.ToString()).Rows[0];
                // The stored "0" comes back as "Minute", while the other options come back as they
                // were saved.
                Assert.Equal(new[] { "1", "W", "AB1", "Minute" }, new[] { row["ExportOT"].ToString(), row["WdW"].ToString(), row["AB"].ToString(), row["ExportOTWorkUnit"].ToString() });
                // Reading the header with "Ref" returns the template's name under ExportName.
                Assert.Equal(name, clsSQL.ExportAttn_Template_Get(id.ToString(), "Ref").Rows[0]["ExportName"]);
            }
            finally { clsSQL.ExportAttn_Template_Remove(id.ToString()); }
        }
    
        [Fact]
        public void AMyobTemplatesSavedBoxesAndIDChoiceAreLoadedBackByItsPanel()
        {
            long id = clsSQL.ExportAttn_Template_Create("MYOB Payroll", "Y" + Guid.NewGuid().ToString("N").Substring(0, 8));
            try
            {
                // winTemplate.SaveMyobTemplate's fields, as it saves them with the employment ID chosen.
                Assert.True(MyobPayroll.ExportAttn_MyobPayroll_UpdateMultiRecord(id.ToString(), new List<string> { "pidentificationID", "pemploymentid", "pHolidaysDayOT", "pAbsentDayDOT" },
                    new List<string> { "pEmploymentCode", "pEmploymentID", "H2", "A3" }));
                DataRow row = MyobPayroll.ExportAttn_MyobPayroll_Get(id.ToString()).Rows[0];
                // With the employment ID chosen, UserID reads back empty and EmploymentID reads
                // back as "E", while H2 and A3 pass through to Hdo and Addo.
                Assert.Equal(new[] { "", "E", "H2", "A3" }, new[] { row["UserID"].ToString(), row["EmploymentID"].ToString(), row["Hdo"].ToString(), row["Addo"].ToString() });
            }
            finally { clsSQL.ExportAttn_Template_Remove(id.ToString()); }
        }

        [Fact]
        public void AUnipayTemplatesSavedBoxesAndIDChoiceAreLoadedBackByItsPanel()
        {
            long id = clsSQL.ExportAttn_Template_Create("Unipay Payroll", "U" + Guid.NewGuid().ToString("N").Substring(0, 8));
            try
            {
                // winTemplate.SaveUnipayTemplate's fields, as it saves them with the user ID chosen.
                Assert.True(UnipayPayroll.ExportAttn_UnipayPayroll_UpdateMultiRecord(id.ToString(), new List<string> { "pidentificationID", "pemploymentid", "pRestDay", "pOrdinaryDayOT" },
                    new List<string> { "pUserID", "pEmploymentCode", "R1", "O2" }));
                DataRow row = UnipayPayroll.ExportAttn_UnipayPayroll_Get(id.ToString()).Rows[0];
                // The choice comes back as "UserID" in UserOrEmployeeID and LeaveType reads back
                // empty; R1 and O2 come back under OvertimeNormal and DiffDayoff.
                Assert.Equal(new[] { "UserID", "", "R1", "O2" }, new[] { row["UserOrEmployeeID"].ToString(), row["LeaveType"].ToString(), row["OvertimeNormal"].ToString(), row["DiffDayoff"].ToString() });
            }
            finally { clsSQL.ExportAttn_Template_Remove(id.ToString()); }
        }
    
        [Fact]
        public void AReckonTemplatesIDChoiceIsLoadedBackByItsPanel()
        {
            long id = clsSQL.ExportAttn_Template_Create("Reckon Payroll", "K" + Guid.NewGuid().ToString("N").Substring(0, 8));
            try
            {
                // winTemplate.SaveReckonTemplate with the employment number chosen; pnlTemplatePayrollReckon checks it on "T".
                Assert.True(ReckonPayroll.ExportAttn_ReckonPayroll_UpdateMultiRecord(id.ToString(), new List<string> { "pidentificationID", "pemploymentid" }, new List<string> { "pEmploymentCode", "pEmploymentID" }));
                // That choice reads back as IdentityType "T".
                Assert.Equal("T", ReckonPayroll.ExportAttn_ReckonPayroll_Get(id.ToString()).Rows[0]["IdentityType"]);
            }
            finally { clsSQL.ExportAttn_Template_Remove(id.ToString()); }
        }

        [Fact]
        public void TheExportSchedulersSavedFieldSequenceIsReadBackWithTheSettingsItsLoadReads()
        {
            var p = new Dictionary<string, object> { ["@n"] = "csv_configuration" };
            // Whether a record already exists, and its old value, are read first so the finally
            // block can put the table back as it was.
            bool had = clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM exportsetting WHERE Code = '1' AND Name = @n", p).ToInt() > 0;
            string old = clsCommon.SQLGetSingleRecord("SELECT Value FROM exportsetting WHERE Code = '1' AND Name = @n", p);
            try
            {
                // winExportAttScheduler.Window_Closed saves the sequence (tab 0); LoadSettings reads record 1 back.
                Assert.True(clsSQL.Export_Settings_UpdateMultiRecord(1, new List<string> { "csv_configuration" }, new List<string> { "userid:10,day:2" }));
                DataRow row = clsSQL.Export_Settings_Get(1).Rows[0];
                // The other settings the load reads come back as empty text and zero.
                Assert.Equal(new object[] { "userid:10,day:2", "", 0 }, new object[] { row["csv_configuration"].ToString(), row["templatetype"].ToString(), clsCommon.ToInt(row["secondday"]) });
            }
            finally
            {
                // An existing value is written back, and a record the test created is deleted.
                if (had) clsSQL.Export_Settings_UpdateMultiRecord(1, new List<string> { "csv_configuration" }, new List<string> { old });
                else clsCommon.SQLUpdateCommand("DELETE FROM exportsetting WHERE Code = '1' AND Name = @n", p);
            }
        }

        [Fact]
        public void TheExportWindowsDeviceBoxReopensWithTheSavedSerialsTicked()
        {
            // Three devices with fixed IDs and serials are inserted so that a known set can be
            // picked by serial.
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, DeviceName, SerialNo) VALUES (1315001, 's38ms Gate A', 'S38MS01'), (1315002, 's38ms Gate B', 'S38MS02'), (1315003, 's38ms Gate C', 'S38MS03')");
            try
            {
                // winExportAtt saves Device_List as the picked serials (GetDeviceIds(.., false)) and reopens the box with
                // GetDeviceID(list): Column4 added, columns 0-2 renamed, [3] cleared, "InSNList in (...)" ticked at [3], text dr[0].
                DataTable dt = Function.DeviceID();
                // The new boolean column defaults to true; the loop below clears index 3 for every
                // row before the saved serials are ticked.
                DataColumn dc = new DataColumn("Column4") { DataType = typeof(bool), DefaultValue = true };
                dt.Columns.Add(dc);
                dt.Columns[0].ColumnName = "Column1";
                dt.Columns[1].ColumnName = "Column2";
                dt.Columns[2].ColumnName = "Column3";
                foreach (DataRow dr in dt.Rows) dr[3] = false;
                // The filter matches the saved serials against InSNList, so only Gate A and Gate C
                // are picked.
                DataRow[] ticked = dt.Select("InSNList in ('S38MS01','S38MS03')");
                foreach (DataRow dr in ticked) dr[3] = true;
                Assert.Equal("1315001,1315003", string.Join(",", Array.ConvertAll(ticked, dr => dr[0].ToString())));
                // Sorting the three seeded rows by Column1 shows A and C ticked and B cleared.
                Assert.Equal(new[] { true, false, true }, Array.ConvertAll(dt.Select("Column1 >= 1315001 AND Column1 <= 1315003", "Column1"), dr => clsCommon.ToBoolean(dr[3])));
            }
            finally
            {
                // The cleanup deletes by the fixed IDs, so the inserted rows are gone even when an
                // assertion fails.
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID IN (1315001, 1315002, 1315003)");
            }
        }
    }
}

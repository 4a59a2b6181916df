/*
 * Tests, against a live MySQL database, what the device download window reads: the device transfer
 * list grouped by location, and an attendance punch written through the audit-data query builders.
 * Connect points the shared SystemSettings at the test database and returns a parameter bag. A
 * random id in that bag keys a throwaway device group, two device ids and a serial number, so each
 * run writes rows that are unlikely to meet earlier ones. Each test inserts its fixtures, asserts
 * through the AppLib helpers, and deletes the fixtures in a finally block, so a failed assertion
 * still cleans up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.Attendance;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>winDownloadAtt's device tree and its terminal download's records, as the window calls AppLib, against MariaDB.</summary>
    [Collection("SystemSettings")]
    public class DownloadAttTests
    {
        private static Dictionary<string, object> Connect()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            int id = new Random().Next(100000, 999999);
            return new Dictionary<string, object> { ["@grp"] = id, ["@a"] = id, ["@b"] = id + 1, ["@sn"] = "DL" + id };
        }

        [Fact]
        public void TheTreeFindsEachEnabledDeviceUnderItsGroupAsActive()
        {
            var p = Connect();
            clsCommon.SQLUpdateCommand("INSERT INTO devicegroup (ID, Name) VALUES (@grp, 'dlg')", p);
            // Device a sits in the new group as a face device. Device b has group 0, so it lands
            // among the ungrouped devices, where other rows in the database may also sit.
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, DeviceName, SerialNo, DeviceGroupID, IsFace, Enabled) VALUES (@a, 'dla', @sn, @grp, 1, 1), (@b, 'dlb', 'X', 0, 0, 1)", p);
            try
            {
                // winDownloadAtt._InitTree and CreateTreeNode (winDownloadAtt.xaml.cs:79-117, 161-245).
                using (DataTable dt = clsSQL.Device_GetTransferList())
                {
                    DataRow a = dt.Select(Constants.LocationIDField + "=" + p["@grp"] + Constant.OrderByDevice)[0];
                    // Group 0 may hold other devices, so b is found by its DeviceID rather than by
                    // position.
                    DataRow b = Array.Find(dt.Select(Constants.LocationIDField + "=0" + Constant.OrderByDevice), r => r["DeviceID"].ToString() == p["@b"].ToString());
                    // One joined string checks name, FlagOff, face flag and device type together:
                    // the enabled face device a must read 0, 1 and 0.
                    Assert.Equal("dla 0 1 0", a[Constant.FieldDeviceName] + " " + a[Constants.FlagOff] + " " + a[Constants.FaceField] + " " + clsCommon.ToInt(a[Constants.DeviceTypeField]));
                    Assert.Equal("dlb 0 0", b[Constant.FieldDeviceName] + " " + b[Constants.FlagOff] + " " + b[Constants.FaceField]);
                    Assert.NotEqual(Constant.FingerPrint, b[Constants.IsPalmField].ToString());
                    Assert.Equal(0, clsCommon.ToInt(b[Constants.ClassNumField]));
                }
            }
            finally
            {
                // Devices are deleted before the group they point at.
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID IN (@a, @b)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM devicegroup WHERE ID = @grp", p);
            }
        }

        [Fact]
        public void ATerminalsPunchIsStoredCountedAndPassesItsChecksum()
        {
            var p = Connect();
            string sn = p["@sn"].ToString();
            var time = new DateTime(2026, 3, 6, 8, 1, 0);
            try
            {
                // DownloadAttendanceLogs (winDownloadAtt.TerminalLogs.cs:74, 127, 195-197, 324-341).
                long seq = clsCommon.ToLong(clsSQL.AuditData_GetLatestID());
                // The checksum covers the punch time, user 77, the serial and the T argument, and
                // it must match what the validity check recomputes later.
                string sum = AttendanceAlgorithm.AuditData_GetCheckSum(time, "77", sn, "T");
                var sbAD = new StringBuilder(clsSQL.AuditData_CreateQuery(sn, "77", "1", time.ToString("yyyy-MM-dd HH:mm:ss"), "0", "0", "1", sum, "T"));
                // ProcessQuery turns the built insert into the statement SQLUpdateCommand runs,
                // and the insert must succeed before the count can be one.
                Assert.True(clsCommon.SQLUpdateCommand(AppLib.Data.Function.ProcessQuery(sbAD.ToString())));
                Assert.Equal(1, clsCommon.ToInt(clsSQL.AuditData_GetCountLatestDownload(seq.ToString(), sn)));

                DataRow row = clsSQL.AuditData_GetBySerialNo(sn).Rows[0];
                // The checksum is recomputed from the stored row's own fields, so checktime has to
                // come back from the database as the same time that was hashed.
                Assert.True(AttendanceAlgorithm.AuditData_IsValidCheckSum(clsCommon.ToDateTime(row["checktime"].ToString()), row["checksum"].ToString(), row["userid"].ToString(), row["serialno"].ToString(), "Insert"));
            }
            finally { clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE serialno = @sn", p); }
        }
    }
}

/*
 * Inserts one device, sets its model and link state, reads the transfer list once and finds that
 * same row under the column names each of three screens uses, then deletes the device. The
 * dictionary p holds the new DeviceID as "@dev"; it is the lookup key for every Select and the
 * parameter map for both the UPDATE and the DELETE.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>The device transfer list read under the names of the remark download, the terminal import and the change of user ID, against MariaDB.</summary>
    [Collection("SystemSettings")]
    public class TransferListNamesTests
    {
        /// <summary>
        /// The test sets the static SystemSettings, so its class shares the "SystemSettings"
        /// collection, whose tests xUnit does not run in parallel.
        /// </summary>
        [Fact]
        public void EachScreenFindsTheDeviceUnderItsOwnNames()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            // Every later AppLib call uses these static settings, so they must be set before the
            // insert.
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // A random six-character suffix gives a device name of "tl" plus six hex digits, which
            // the name checks below expect back.
            string tl = "tl" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // wAddDevice's Add (address, port, serial number, machine 3, a terminal), then what the terminal reports: its model and link.
            var p = new Dictionary<string, object> { ["@dev"] = AppLib.Data.Function.InsertDevice_WithDeviceGroup("10.0.0.7", "", 4370, "SN7", "0", tl, 0, "0", "3", 1, "", 0) };
            // Without this update the ProductName check ("iClock") and the connection_status check
            // ("1") would fail.
            clsCommon.SQLUpdateCommand("UPDATE device SET Model = 'iClock', ConnectionStatus = '1' WHERE DeviceID = @dev", p);
            try
            {
                // The table is read once and disposed after the three checks.
                using (DataTable dt = clsSQL.Device_GetTransferList())
                {
                    // downloadRemark.LoadDevice (downloadRemark.xaml.cs:81-100).
                    DataRow a = dt.Select("id_device = " + p["@dev"])[0];
                    // device_type is compared as a string with DeviceType.Wired.
                    Assert.NotEqual(DeviceType.Wired, a["device_type"].ToString());
                    Assert.Equal("1", a["connection_status"].ToString());
                    // device_lastsync_time is appended with no space, so this passes only if it
                    // reads as empty for a device that has never synced.
                    Assert.Equal("10.0.0.7 " + tl + " SN7", a["device_ipaddress"] + " " + a["device_name"] + " " + a["device_sn"] + a["device_lastsync_time"]);

                    // ImportFromDevice's device list (ImportFromDevice.xaml.cs:187-224).
                    DataRow b = dt.Select("idDevice = " + p["@dev"])[0];
                    // clsCommon.ToInt converts the string form, and 0 is expected.
                    Assert.Equal(0, clsCommon.ToInt(b["idDeviceType"].ToString()));
                    // The four flags are joined with "|", so a wrong value shows its position,
                    // e.g. "0|0|1|0".
                    Assert.Equal("0|0|1|0", b["idFacePhotoAccEnable"] + "|" + b["isSpecialFun"] + "|" + b["isActive"] + "|" + b["isSerialComm"]);
                    // sComportNo is appended directly to port 4370, so it too must be empty.
                    Assert.Equal("10.0.0.7 " + tl + " 4370", b["sIPAddress"] + " " + b["sDeviceName"] + " " + b["sCommPort"] + b["sComportNo"]);

                    // winChangeUserID.ProcessData (winChangeUserID.xaml.cs:106-121).
                    DataRow dr = dt.Select("DeviceID = " + p["@dev"])[0];
                    // (DeviceInfo needs WPF, which Mono lacks here: the same conversions, one by one.)
                    Assert.True(Convert.ToBoolean(dr["Enabled"].ToString()));
                    // MachineNo is 3 from the "3" argument of the insert and PortNo is 4370.
                    // CommunicationMode is converted from the raw object, not its string.
                    Assert.Equal(new[] { 3, 0, 4370, 0, 0, 0, 0 }, new[] { Convert.ToInt32(dr["MachineNo"].ToString()), Convert.ToInt32(dr["CommunicationMode"]),
                        Convert.ToInt32(dr["PortNo"].ToString()), Convert.ToInt32(dr["COMPort"].ToString()), Convert.ToInt32(dr["Baudrate"].ToString()),
                        Convert.ToInt32(dr["PIN"].ToString()), dr["VerifyDefaultID"].ToInt() });
                    // ControllerType reads "0" for this device.
                    Assert.Equal(tl + " 10.0.0.7 SN7 iClock 0", dr["DeviceName"] + " " + dr["TCPIPAddress"] + " " + dr["SerialNumber"] + " " + dr["ProductName"] + " " + dr["ControllerType"]);
                }
            }
            finally
            {
                // The device is deleted in finally, so it is removed even when an assertion fails.
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @dev", p);
            }
        }
    }
}

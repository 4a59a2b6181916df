using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The serial numbers of the devices of a list of device IDs, quoted and comma-separated ('sn1','sn2').</summary>
        public static string GetSerialNo(string[] deviceIDs)
        {
            List<string> serials = new List<string>();
            using (DataTable dt = clsSQL.Device_GetSerialNo())
                foreach (DataRow row in dt.Rows)
                    if (Array.IndexOf(deviceIDs, row["DeviceID"].ToString()) >= 0)
                        serials.Add("'" + row["SerialNo"].ToString().Replace("'", "''") + "'");
            return serials.Count == 0 ? "''" : string.Join(",", serials);
        }

        /// <summary>
        /// The punches of a timing file (tab-separated text whose first line names the columns:
        /// SerialNo, machine_no, userid, checktime, workcode, checksum, verify, checktype). Only the
        /// punches of registered, activated devices are kept: serial numbers of unknown devices go
        /// to devMissing, of devices whose activation fails to devActFailed; the kept devices' IDs
        /// are added to selected ("id,"), and isActivate tells whether any device was kept.
        /// </summary>
        public static DataTable TIMING_ToDataTable(string fileName, DataTable devices, ref bool isActivate, ref string selected, ref List<string> devMissing, ref List<string> devActFailed)
        {
            DataTable result = new DataTable();
            string[] lines = File.Exists(fileName) ? File.ReadAllLines(fileName) : new string[0];
            if (lines.Length == 0) return result;
            string[] columns = lines[0].Trim().Split('\t');
            foreach (string column in columns) result.Columns.Add(column.Trim(), typeof(string));
            foreach (string column in new[] { "SerialNo", "machine_no", "userid", "checktime", "workcode", "checksum", "verify", "checktype" })
                if (!result.Columns.Contains(column)) result.Columns.Add(column, typeof(string));

            Dictionary<string, bool> checkedSerials = new Dictionary<string, bool>();
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0) continue;
                string[] fields = lines[i].Split('\t');
                DataRow row = result.NewRow();
                for (int c = 0; c < columns.Length && c < fields.Length; c++) row[c] = fields[c].Trim();
                string serial = row["SerialNo"].ToString();
                if (!checkedSerials.ContainsKey(serial))
                {
                    DataRow[] device = devices.Select("SerialNo = '" + serial.Replace("'", "''") + "'");
                    bool ok = false;
                    if (device.Length == 0) devMissing.Add(serial);
                    else if (!clsFuncs.IsDeviceActivationValid(clsCommon.ToInt(device[0]["DeviceID"]), serial)) devActFailed.Add(serial);
                    else
                    {
                        ok = true;
                        isActivate = true;
                        selected += device[0]["DeviceID"].ToString() + ",";
                    }
                    checkedSerials[serial] = ok;
                }
                if (checkedSerials[serial]) result.Rows.Add(row);
            }
            return result;
        }
    }
}

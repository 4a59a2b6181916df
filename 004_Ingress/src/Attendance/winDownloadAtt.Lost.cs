using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using AppLib.core;
using AppLib.Data.api;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using zkemkeeper;

namespace Ingress.Attendance
{
    // The download passes of the window: the licence check of the live-photo models, the network
    // terminals read through the terminal SDK, and the punches and photos that the device servers
    // (WDMS and ADMS) hand out, stored as attendance records and attendance photos.
    public partial class winDownloadAtt
    {
        // The columns of the WDMS server's transactions.
        private const string WdmsUser = "emp_code", WdmsTime = "punch_time", WdmsState = "punch_state", WdmsVerify = "verify_type", WdmsWorkCode = "work_code", WdmsPhoto = "photo";

        /// <summary>
        /// The licence state of a live-photo model (an entry "deviceID_model"): the licences the
        /// licence service granted and activated for it, and its devices on this system.
        /// </summary>
        private void GetLicenseDeviceInfo(string licenseItem, out string needLicense, out int totalLicense, out int totalDevice, out int activate, out string flag,
            out int rqFRMobile, out int rqFRPhotoMobile, out int rqFRDesktop)
        {
            string model = licenseItem.Contains("_") ? licenseItem.Substring(licenseItem.IndexOf('_') + 1) : licenseItem;
            needLicense = model;
            totalLicense = 0;
            foreach (KeyValuePair<string, string> licence in Lic_Service.LoadLicense())
                if (licence.Key.IndexOf(model, StringComparison.OrdinalIgnoreCase) >= 0) totalLicense++;
            activate = totalLicense;
            totalDevice = 0;
            using (DataTable devices = clsSQL.Device_GetModelDevice())
                if (devices != null)
                    foreach (DataRow row in devices.Rows)
                        if (row["device_model_name"].ToString() == model) totalDevice++;
            flag = totalDevice > activate ? "Over" : string.Empty;
            rqFRMobile = rqFRPhotoMobile = rqFRDesktop = 0;
        }

        /// <summary>Reads a network attendance terminal's log through the terminal SDK.</summary>
        private void DISP_TNA_SDK_NET(TransferDeviceInfo objDevice, DataTable dtUser, DataTable dtDone, StringBuilder sbResult, StringBuilder sbLog, DownloadOptions options)
        {
            CZKEMClass axCZKEM = new CZKEMClass();
            if (!axCZKEM.Connect_Net(objDevice.drDevice["IP_ADDRESS"].ToString(), clsCommon.ToInt(objDevice.drDevice["PORT"])))
            {
                sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + objDevice.objTag[1] + clsFuncs.PopulateMultilangual(" - Unable to connect to device. Please check device connection setup."));
                return;
            }
            DownloadAttendanceLogs(objDevice, axCZKEM, dtUser, dtDone, sbResult, sbLog, options);
            axCZKEM.Disconnect();
        }

        /// <summary>Clears a network attendance terminal's log through the terminal SDK.</summary>
        private void ClearSDK_NetworkTNA(int deviceID)
        {
            CZKEMClass axCZKEM = new CZKEMClass();
            AppLib.model.DeviceInfo device = clsFuncs.GetDeviceInfo(deviceID);
            if (device == null || !clsFuncs.ConnectDevice(axCZKEM, device)) return;
            axCZKEM.ClearGLog(device.MachineNo);
            axCZKEM.Disconnect();
        }

        /// <summary>
        /// Stores the attendance photos that a connected terminal holds (named "yyyyMMddHHmmss-user.jpg"),
        /// and clears them from the terminal when asked.
        /// </summary>
        private void GetAttendancePhotos(CZKEMClass axCZKEM1, int machineNo, string deviceDescription, string strDevice, StringBuilder sbResult, bool isDelete)
        {
            string serialNo, names;
            axCZKEM1.GetSerialNumber(machineNo, out serialNo);
            if (!axCZKEM1.GetPhotoNamesByTime(machineNo, 0, string.Empty, string.Empty, out names) || string.IsNullOrEmpty(names))
            {
                sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - No attendance photos found."));
                return;
            }
            int count = 0;
            foreach (string name in names.Split(new[] { '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                byte[] data;
                int length;
                if (!axCZKEM1.GetPhotoByName(machineNo, name, out data, out length) || data == null) continue;
                string[] parts = System.IO.Path.GetFileNameWithoutExtension(name).Split('-');
                DateTime time;
                if (!DateTime.TryParseExact(parts[0], "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out time)) continue;
                if (clsSQL.Hep_CreatePhoto(Convert.ToBase64String(data, 0, Math.Min(length, data.Length)), parts.Length > 1 ? parts[1] : "0", time.ToString("yyyy-MM-dd HH:mm:ss"), serialNo)) count++;
            }
            if (isDelete) axCZKEM1.ClearPhotoByTime(machineNo, 0, string.Empty, string.Empty);
            sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + " - " + count + " " + clsFuncs.PopulateMultilangual("photos get succesfully."));
        }

        /// <summary>Stores the punches of a device server (one a row) that the attendance records don't hold yet; logs each in sbLog.</summary>
        private static int StoreServerPunches(string serialNo, DataTable punches, string userCol, string timeCol, string stateCol, string verifyCol, string workCodeCol, string memo, StringBuilder sbLog)
        {
            int stored = 0;
            if (punches == null) return 0;
            foreach (DataRow row in punches.Rows)
            {
                string userID = Column(row, userCol);
                DateTime time = clsCommon.ToDateTime(Column(row, timeCol));
                if (userID == string.Empty) userID = "0";
                if (time == DateTime.MinValue || clsSQL.AuditData_CheckExisted(userID, time)) continue;
                string checkSum = AttendanceAlgorithm.AuditData_GetCheckSum(time, userID, serialNo, memo);
                if (clsSQL.AuditData_Create(serialNo, userID, Column(row, verifyCol), time.ToString("yyyy-MM-dd HH:mm:ss"), Column(row, stateCol), Column(row, workCodeCol) == string.Empty ? "0" : Column(row, workCodeCol), userID == "0" ? "0" : "1", checkSum, memo))
                {
                    stored++;
                    sbLog.AppendLine(serialNo + "\t" + userID + "\t" + time.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + Column(row, stateCol));
                }
            }
            return stored;
        }

        private static string Column(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? row[column].ToString().Trim() : string.Empty;
        }

        /// <summary>Stores the photos of a device server's punches after the last stored one (user, time); counts the punches with no photo.</summary>
        private static void StoreServerPhotos(string serialNo, DataTable punches, string userCol, string timeCol, string lastUser, DateTime lastTime, Func<DataRow, string> photo, string flag, ref int missing)
        {
            if (punches == null) return;
            foreach (DataRow row in punches.Rows)
            {
                string userID = Column(row, userCol);
                DateTime time = clsCommon.ToDateTime(Column(row, timeCol));
                if (lastUser != string.Empty && (time < lastTime || (time == lastTime && userID == lastUser))) continue;
                string picture = photo(row);
                if (userID == string.Empty || string.IsNullOrEmpty(picture)) { missing++; continue; }
                clsCommon.SQLUpdateCommand_Split(clsSQL.AuditDataPhoto_CreateQuery(serialNo, userID, time.ToString("yyyy-MM-dd HH:mm:ss"), flag, picture));
            }
        }

        /// <summary>Stores a WDMS device's punches.</summary>
        private void UpdateDictInfo(TransferDeviceInfo objDevice, DataTable transactions, DataTable dTableUser, DataTable deviceUsers, DataTable dTableDone, StringBuilder sbStatus, StringBuilder sbLog, DownloadOptions options)
        {
            string serialNo = objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString();
            int stored = StoreServerPunches(serialNo, transactions, WdmsUser, WdmsTime, WdmsState, WdmsVerify, WdmsWorkCode, "WDMS", sbLog);
            sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + stored + " " + clsFuncs.PopulateMultilangual("log(s) downloaded."));
        }

        /// <summary>Stores a WDMS device's refused punches (no user) as records of user 0.</summary>
        private void UpdateDictFalseLogInfo(TransferDeviceInfo objDevice, DataTable falseLogs, StringBuilder sbStatus, StringBuilder sbLog, DownloadOptions options, long lastAuditID)
        {
            string serialNo = objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString();
            int stored = StoreServerPunches(serialNo, falseLogs, "none", WdmsTime, WdmsState, WdmsVerify, WdmsWorkCode, "WDMS-F", sbLog);
            sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + stored + " " + clsFuncs.PopulateMultilangual("Total user empty"));
        }

        /// <summary>Stores the photos of a WDMS device's punches (named "yyyyMMddHHmmss-user.jpg" on the server).</summary>
        private void DownloadAttPhotoFromTransaction(DataTable transactions, string serialNo, string deviceName, StringBuilder sbStatus, DataTable deviceUsers, string lastUser, DateTime lastTime, ref int missing)
        {
            StoreServerPhotos(serialNo, transactions, WdmsUser, WdmsTime, lastUser, lastTime,
                row => AppLib.Data.api.WDMSapi.GetUserAttendancePhoto(Column(row, WdmsUser), clsCommon.ToDateTime(Column(row, WdmsTime)).ToString("yyyyMMddHHmmss") + "-" + Column(row, WdmsUser) + ".jpg", serialNo),
                "photo", ref missing);
        }

        /// <summary>Stores the photos of a WDMS device's refused punches.</summary>
        private void DownloadFalseLogAttPhoto(DataTable falseLogs, string serialNo, string deviceName, StringBuilder sbStatus, long lastPhotoID, int missing, string lastUser, DateTime lastTime)
        {
            StoreServerPhotos(serialNo, falseLogs, "none", WdmsTime, lastUser, lastTime, row => AppLib.Data.api.WDMSapi.GetFalseAttendancePhoto(Column(row, WdmsPhoto)), "false", ref missing);
        }

        /// <summary>Stores an ADMS device's punches.</summary>
        private void UpdateDictInfoAdms(TransferDeviceInfo objDevice, DataTable transactions, DataTable dTableUser, DataTable deviceUsers, DataTable dTableDone, StringBuilder sbStatus, StringBuilder sbLog, DownloadOptions options)
        {
            string serialNo = objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString();
            int stored = StoreServerPunches(serialNo, transactions, "pin", "checkTime", "state", "verifyType", "workCode", "ADMS", sbLog);
            sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + stored + " " + clsFuncs.PopulateMultilangual("log(s) downloaded."));
        }

        /// <summary>Stores the photos of an ADMS device's punches.</summary>
        private void adms_GetAttnPhotoFromLogInfo(DataTable transactions, TransferDeviceInfo objDevice, string lastUser, DateTime lastTime, ref int missing)
        {
            StoreServerPhotos(objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString(), transactions, "pin", "checkTime", lastUser, lastTime,
                row => ADMSapi.GetPhoto(Column(row, "photoPath")), "photo", ref missing);
        }

        /// <summary>Stores the punches of a cloud (ADMS) device that its storage holds.</summary>
        private async Task RecurseTransactionAsync(TransferDeviceInfo objDevice, DataTable transactions, DataTable dTableUser, DataTable admsUsers, DataTable dTableDone, StringBuilder sbStatus, StringBuilder sbLog, DownloadOptions options)
        {
            string storage = objDevice.drDevice[DBField.TB_DEVICE.STORAGE_NAME].ToString();
            await Task.Run(() => StoreServerPunches(storage, transactions, "pin", "checkTime", "state", "verifyType", "workCode", "ADMS", sbLog));
        }

        /// <summary>Stores the photos of a cloud (ADMS) device's punches after the last stored one.</summary>
        private void CaptureAttnPhoto(DataTable transactions, TransferDeviceInfo objDevice, string lastUser, DateTime lastTime, ref int missing)
        {
            StoreServerPhotos(objDevice.drDevice[DBField.TB_DEVICE.STORAGE_NAME].ToString(), transactions, "pin", "checkTime", lastUser, lastTime,
                row => ADMSapi.GetPhoto(Column(row, "photoPath")), "photo", ref missing);
        }
    }
}

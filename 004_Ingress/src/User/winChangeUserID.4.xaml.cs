using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AppLib.lib;
using AppLib;
using AppLib.IngressLib;
using AppLib.Data;
using AppLib.model;
using zkemkeeper;

namespace Ingress.User
{
    public partial class winChangeUserID : DevExpress.Xpf.Core.DXWindow
    {
        #region --- Process Change User ID using Many Thread ---

        /// <summary>
        /// Pushes the selected user to each device in list order, awaiting one device before
        /// starting the next. Any exception ends the loop quietly, and the audit entries gathered
        /// so far are returned.
        /// </summary>
        private async Task<List<StringBuilder>> ChangeUserID_Thread1(List<DeviceInfo> _device, bool isADMS = false)
        {
            List<StringBuilder> output = new List<StringBuilder>();
            StringBuilder strAudit = new StringBuilder();
            bool isDownloadAttnPhoto = false;
            int dlgIndex = 1;
            DlgBatteryConsumption objDLG = null;
            try
            {
                // The checkbox is read once here, so every device gets the same value even if it
                // is toggled while the loop runs.
                isDownloadAttnPhoto = (chkAttnPhoto.IsChecked == true);
                // The templates are loaded once and shared by all devices, which avoids a database
                // query per device.
                DataTable dtUserTemplateFP9 = clsSQL.User_GetFPTemplate(UserInfo_Existing.sUserID, false);
                DataTable dtUserTemplateFP10 = clsSQL.User_GetFPTemplate(UserInfo_Existing.sUserID, true);
                DataTable dtUserFace = clsSQL.User_GetFaceTemplate(UserInfo_Existing.sUserID);
                foreach (DeviceInfo newDevice in _device)
                {
                    strAudit = await ChangeUserID_Thread2(newDevice, UserInfo_Existing, dtUserTemplateFP9, dtUserTemplateFP10, dtUserFace, isDownloadAttnPhoto);
                    // The first device moves the counter to 2 because it starts at 1 and is
                    // pre-incremented. objDLG is still null at this point.
                    DLG_UpdateConsumption(objDLG, ++dlgIndex);
                    output.Add(strAudit);
                }

                // The cloud-linked update runs after all direct devices and uses only the FP10
                // template table.
                if (isADMS)
                {
                    strAudit = await ChangeUserID_Thread2_ADMS(dtUserTemplateFP10);
                    output.Add(strAudit);
                }

                dtUserTemplateFP9 = null;
                dtUserTemplateFP10 = null;
                dtUserFace = null;
            }
            catch
            {
            }
            return output;
        }

        /// <summary>
        /// Concurrent variant. At most SystemSettings.ConcurrentConnectSDK device updates hold a
        /// semaphore slot at once. For example, with a limit of 3 and 10 devices, seven tasks wait
        /// in WaitOne until a slot is released.
        /// </summary>
        private async Task<List<StringBuilder>> ChangeUserID_Thread0(List<DeviceInfo> _device, bool isADMS = false)
        {
            List<StringBuilder> output = new List<StringBuilder>();
            StringBuilder strAudit = new StringBuilder();
            bool isDownloadAttnPhoto = false;
            List<Task> _task = new List<Task>();
            try
            {
                // The flag is cleared after the catch, so it returns to false whether the work
                // succeeds or throws.
                isChangeInProgress = true;
                isDownloadAttnPhoto = (chkAttnPhoto.IsChecked == true);
                DataTable dtUserTemplateFP9 = clsSQL.User_GetFPTemplate(UserInfo_Existing.sUserID, false);
                DataTable dtUserTemplateFP10 = clsSQL.User_GetFPTemplate(UserInfo_Existing.sUserID, true);
                DataTable dtUserFace = clsSQL.User_GetFaceTemplate(UserInfo_Existing.sUserID);
                // The wait loop runs on a pool thread so the UI thread is not blocked. The
                // semaphore must stay undisposed until every task has released it, which is why
                // the loop sits inside the using block.
                await Task.Run(() =>
                {
                    using (Semaphore concurrencySemaphore = new Semaphore(SystemSettings.ConcurrentConnectSDK, SystemSettings.ConcurrentConnectSDK))
                    {
                        foreach (DeviceInfo newDevice in _device)
                        {
                            Task t = Task.Run(async () =>
                            {
                                // WaitOne blocks a pool thread rather than awaiting, so each task
                                // waiting for a slot holds a thread.
                                concurrencySemaphore.WaitOne();
                                try
                                {
                                    strAudit = await ChangeUserID_Thread2(newDevice, UserInfo_Existing, dtUserTemplateFP9, dtUserTemplateFP10, dtUserFace, isDownloadAttnPhoto);
                                    output.Add(strAudit);
                                }
                                finally
                                {
                                    // Releasing in finally frees the slot even when a device
                                    // update throws. Without it the remaining tasks would wait
                                    // forever.
                                    concurrencySemaphore.Release();
                                }
                            });
                            _task.Add(t);
                        }

                        if (isADMS)
                        {
                            Task t = Task.Run(async () =>
                            {
                                concurrencySemaphore.WaitOne();
                                try
                                {
                                    strAudit = await ChangeUserID_Thread2_ADMS(dtUserTemplateFP10);
                                    output.Add(strAudit);
                                }
                                finally
                                {
                                    concurrencySemaphore.Release();
                                }
                            });
                            _task.Add(t);
                        }

                        // This loop polls without sleeping until every task has completed. It
                        // removes one finished task per pass and breaks out of the foreach right
                        // after, because changing the list while enumerating it would throw.
                        while (true)
                        {
                            foreach (Task _t in _task)
                            {
                                if (_t.IsCompleted)
                                {
                                    _task.Remove(_t);
                                    break;
                                }
                            }
                            if (_task.Count == 0) break;
                        }
                    }
                });
            }
            catch
            {
            }
            isChangeInProgress = false;
            return output;
        }

        #endregion

        /// <summary>
        /// Updates one device and returns its audit text. Invalid devices, and devices whose
        /// activation does not match their serial number, return an empty builder. Mode 12 devices
        /// are left unchanged.
        /// </summary>
        private async Task<StringBuilder> ChangeUserID_Thread2(DeviceInfo objDevice, ObjUserInfo obj, DataTable dtUserTemplateFP9, DataTable dtUserTemplateFP10, DataTable dtUserFace, bool isDownloadAttnPhoto)
        {
            StringBuilder contextAudit = new StringBuilder();
            clsCommon.SetLocale();
            try
            {
                if (!clsFuncs.IsValidDevice(objDevice.DeviceID)) return contextAudit;

                // Devices with ControllerFlag "4" are handled through the ADMS path and never open
                // an SDK connection.
                if (objDevice.ControllerFlag == "4")
                {
                    ChangeUserID_ThreadADMSDataIP(objDevice, contextAudit);
                    ChangeUserID_DownloadUserID_ADMS(objDevice.DeviceID);
                    UpdateInDB_ADMS(UserInfo_Existing, objDevice.DeviceID);
                    return contextAudit;
                }

                bool IsConnected = false;

                if (objDevice.CommunicationMode == 10)
                {
                    #region --- For SAC Controller ---

                    #region --- Connect to SAC Controller ---
                    await ChangeUserID_ConnectSAC(objDevice, contextAudit);
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), "ChangeUserID_SAC", auditUser, "", "", "", objDevice.SerialNo, "Comminication In Progress");
                    #endregion

                    #region --- Transfer User ---
                    await UpdateUserIDInSAC(UserInfo_Existing, dtUserTemplateFP9, dtUserTemplateFP10, dtUserFace, objDevice.SerialNo);
                    #endregion

                    #endregion
                }
                else if (objDevice.CommunicationMode != 12)
                {
                    CZKEMClass axCZKEM1 = new CZKEMClass();
                    IsConnected = clsFuncs.ConnectDevice(axCZKEM1, objDevice);
                    if (IsConnected)
                    {
                        string serialnumber = "";
                        axCZKEM1.GetSerialNumber(objDevice.MachineNo, out serialnumber);
                        // The connection is closed before returning so the session is not left
                        // open on an unactivated device.
                        if (!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, serialnumber)) { axCZKEM1.Disconnect(); return contextAudit; }
                        // The device is disabled during the update and re-enabled after
                        // RefreshData. If an exception occurs between these calls, the catch below
                        // does not re-enable or disconnect the device.
                        axCZKEM1.EnableDevice(objDevice.MachineNo, false);
                        ChangeUserID_ThreadZKTecoDataIP(objDevice, axCZKEM1, contextAudit);
                        ChangeUserID_DownloadUserID(axCZKEM1, objDevice.MachineNo);
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), "ChangeUserID_", auditUser, "", "", "", objDevice.SerialNo, "Comminication In Progress");
                        UpdateInDevice(UserInfo_Existing, dtUserTemplateFP9, dtUserTemplateFP10, dtUserFace, objDevice.DeviceID, axCZKEM1, objDevice.MachineNo);
                        axCZKEM1.RefreshData(objDevice.MachineNo);
                        axCZKEM1.EnableDevice(objDevice.MachineNo, true);
                        axCZKEM1.Disconnect();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so one failing device does not stop the other
                // devices.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winChange1", "ChangeUserIDInProgress", ex.ToString());
            }
            return contextAudit;
        }

        private async Task UploadUserToController(ObjUserInfo obj, DataTable dt9, DataTable dt10, DataTable dtFace, string sSerialno)
        {
            #region Controller
            // Only serial numbers with at least one controller receive fingerprints; only dt10
            // templates are sent, and dt9 and faces are not.
            if (clsSQL.Controller_GetControllerBySerialNo(sSerialno) > 0)
            {
                await UploadFingerprintToController(obj, dt10);
            }
            #endregion
        }

        private async Task UploadFingerprintToController(ObjUserInfo obj, DataTable dt10)
        {
            #region Fingerprint

            foreach (DataRow drrd in dt10.Rows)
            {
                // Each template is sent to the controller ten times in a row.
                for (int i = 0; i < 10; i++)
                {
                    DataAccess2021.Controller.Device_AddFingerprint(obj.sUserID, drrd["FingerID"].ToString(), ref obj.sFingerPrint, Client.Finger_GetDataViaDrv.AC, drrd["Template"].ToString());
                }
            }

            #endregion
        }
    }
}

/*
 * Copies an existing user's fingerprint and face templates to a list of devices and returns one
 * audit StringBuilder per device. ChangeUserID_Thread1 handles the devices one after another.
 * ChangeUserID_Thread0 runs them in parallel, with a semaphore capping how many run at once. Both
 * load the templates from the database once and share those tables with every transfer. When
 * isADMS is set, both also add a CleanupADMSTransaction audit. Any exception stops the work, and
 * the list gathered so far is returned.
 */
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

        private async Task<List<StringBuilder>> ChangeUserID_Thread1(List<DeviceInfo> _device, bool isADMS = false)
        {
            List<StringBuilder> output = new List<StringBuilder>();
            StringBuilder strAudit = new StringBuilder();
            bool isDownloadAttnPhoto = false;
            // Starts at 1 and is pre-incremented, so the first device reports step 2 and the third
            // reports step 4.
            int dlgIndex = 1;
            DlgBatteryConsumption objDLG = null;
            try
            {
                isDownloadAttnPhoto = (chkAttnPhoto.IsChecked == true);
                DataTable dtUserTemplateFP9 = clsSQL.User_GetFPTemplate(UserInfo_Existing.sUserID, false);
                // The true flag selects the template set held in dtUserTemplateFP10, which is the
                // one later passed to the ADMS cleanup.
                DataTable dtUserTemplateFP10 = clsSQL.User_GetFPTemplate(UserInfo_Existing.sUserID, true);
                DataTable dtUserFace = clsSQL.User_GetFaceTemplate(UserInfo_Existing.sUserID);
                foreach (DeviceInfo newDevice in _device)
                {
                    // Each transfer is awaited before the next begins, so audits appear in device
                    // order.
                    strAudit = await TransferToDeviceAsync(newDevice, UserInfo_Existing, dtUserTemplateFP9, dtUserTemplateFP10, dtUserFace, isDownloadAttnPhoto);
                    DLG_UpdateConsumption(objDLG, ++dlgIndex);
                    output.Add(strAudit);
                }

                if (isADMS)
                {
                    // Runs only after every device transfer has finished, so its audit is always
                    // the last entry.
                    strAudit = await CleanupADMSTransaction(dtUserTemplateFP10);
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

        private async Task<List<StringBuilder>> ChangeUserID_Thread0(List<DeviceInfo> _device, bool isADMS = false)
        {
            List<StringBuilder> output = new List<StringBuilder>();
            StringBuilder strAudit = new StringBuilder();
            bool isDownloadAttnPhoto = false;
            List<Task> _task = new List<Task>();
            try
            {
                // Set before the templates load and cleared after the catch, so it is reset even
                // when a step throws.
                isChangeInProgress = true;
                isDownloadAttnPhoto = (chkAttnPhoto.IsChecked == true);
                DataTable dtUserTemplateFP9 = clsSQL.User_GetFPTemplate(UserInfo_Existing.sUserID, false);
                DataTable dtUserTemplateFP10 = clsSQL.User_GetFPTemplate(UserInfo_Existing.sUserID, true);
                DataTable dtUserFace = clsSQL.User_GetFaceTemplate(UserInfo_Existing.sUserID);
                // The outer Task.Run keeps the blocking semaphore waits and the polling loop off
                // the calling thread.
                await Task.Run(() =>
                {
                    // The initial and maximum counts are equal. For example, 3 lets three
                    // transfers run while a fourth blocks in WaitOne until one releases.
                    using (Semaphore concurrencySemaphore = new Semaphore(SystemSettings.ConcurrentConnectSDK, SystemSettings.ConcurrentConnectSDK))
                    {
                        foreach (DeviceInfo newDevice in _device)
                        {
                            Task t = Task.Run(async () =>
                            {
                                // WaitOne blocks a thread-pool thread rather than awaiting a slot.
                                concurrencySemaphore.WaitOne();
                                try
                                {
                                    StringBuilder audit = await TransferToDeviceAsync(newDevice, UserInfo_Existing, dtUserTemplateFP9, dtUserTemplateFP10, dtUserFace, isDownloadAttnPhoto);
                                    // Tasks finish in any order, so the lock guards the shared
                                    // list and entries follow completion order rather than device
                                    // order.
                                    lock (output) output.Add(audit);
                                }
                                finally
                                {
                                    // Releasing in finally frees the slot even when the transfer
                                    // throws.
                                    concurrencySemaphore.Release();
                                }
                            });
                            _task.Add(t);
                        }

                        if (isADMS)
                        {
                            // This cleanup competes for a slot, so it may run before or alongside
                            // the device transfers, unlike in the sequential version.
                            Task t = Task.Run(async () =>
                            {
                                concurrencySemaphore.WaitOne();
                                try
                                {
                                    StringBuilder audit = await CleanupADMSTransaction(dtUserTemplateFP10);
                                    lock (output) output.Add(audit);
                                }
                                finally
                                {
                                    concurrencySemaphore.Release();
                                }
                            });
                            _task.Add(t);
                        }

                        // Spins, removing one completed task per pass and breaking before the list
                        // changes during enumeration. It holds the using block open so the
                        // semaphore is not disposed while tasks still use it.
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
    }
}

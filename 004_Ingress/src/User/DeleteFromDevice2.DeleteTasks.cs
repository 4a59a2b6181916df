/*
 * Lists a device's users in a selectable table and deletes the chosen users' data from one or more
 * devices. load_data looks up the device's area, fetches that area's users, and adds one row per
 * user with a running index, a corrected user ID and a full name matched from a local table.
 * DeleteDataFromDeviceAsync reads the option checkboxes once and sizes the progress bar. It then
 * picks a sequential or a semaphore-limited concurrent path. Both paths call DeleteOnDevice per
 * device and, for ADMS, SyncRemoveUserInfoToDevice as one extra step. The window fields sb,
 * iProgressCount and IsInvalidFormat_users are shared across these calls.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for DeleteFromDevice2
    /// </summary>
    public partial class DeleteFromDevice2 : DXWindow
    {
        private async Task load_data(DataTable dt, DeviceInfo objDevice)
        {
            DataRow newRow;
            // areaName stays empty when the device lookup returns no rows, and GetUserByAreaAsync
            // is then called with the empty string.
            string areaName = string.Empty;
            string departmentName = string.Empty;
            int rowIndex = 1;

            try
            {
                using (DataTable tblFullName = clsSQL.User_GetFullName())
                {
                    using (var tblDevice = await WDMSapi.GetDevice(objDevice.SerialNo))
                    {
                        if (tblDevice != null && tblDevice.Rows.Count > 0)
                        {
                            // Only the first returned row supplies the area name.
                            areaName = tblDevice.Rows[0]["areaName"].ToString();

                        }
                    }

                    using (var detail = await WDMSapi.GetUserByAreaAsync(areaName, 100))
                    {
                        if (detail != null && detail.Rows.Count > 0)
                        {
                            foreach (DataRow row in detail.Rows)
                            {
                                // The DepartmentName column supplies the value used as this row's
                                // user ID, both for the corrected UserID and for matching f_userid
                                // below.
                                departmentName = row["DepartmentName"].ToString();
                                newRow = dt.NewRow();
                                newRow["IsChecked"] = false;
                                newRow["RowIndex"] = rowIndex;
                                newRow["UserID"] = clsFuncs.UserID_AutoCorrection(departmentName);

                                // Single quotes are doubled so the ID cannot break the
                                // DataTable.Select filter expression; for example O'Neil becomes
                                // f_userid = 'O''Neil'.
                                DataRow[] filteredRows = tblFullName.Select("f_userid = '" + departmentName.Replace("'", "''") + "'");
                                if (filteredRows.Length > 0)
                                {
                                    newRow["FullName"] = filteredRows[0]["f_realname"].ToString();
                                    // IsUserExist holds the matched local f_userid, or an empty
                                    // string when the user has no local record.
                                    newRow["IsUserExist"] = filteredRows[0]["f_userid"].ToString();
                                }
                                else
                                {
                                    newRow["FullName"] = "";
                                    newRow["IsUserExist"] = "";
                                }

                                // With UserIDFormat 1 every row is kept. Otherwise only all-digit
                                // IDs are added, and any other ID is dropped and sets
                                // IsInvalidFormat_users.
                                if (SystemSettings.UserIDFormat == 1)
                                    dt.Rows.Add(newRow);
                                else
                                {
                                    if (clsCommon.String_IsDigitsOnly(departmentName))
                                        dt.Rows.Add(newRow);
                                    else
                                        IsInvalidFormat_users = true;
                                }

                                // The index advances for skipped rows too, so RowIndex can have
                                // gaps; with a non-numeric second user, the kept rows are numbered
                                // 1 and 3.
                                rowIndex++;
                            }

                            // The success status is shown once after the loop, and only when the
                            // area returned at least one user.
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("AppLib.lib.Strings.UsersImportedSuccessfully"), false, sb);
                        }
                    }
                }
            }
            catch { }
        }

        private async Task<bool> DeleteDataFromDeviceAsync(List<DeviceInfo> _device, DataTable dtUserRemove, bool isADMS)
        {
            // The counter is reset before a run because ShowBarProgressDeviceMessage reports it
            // after either path finishes.
            iProgressCount = 0;
            try
            {

                bool IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access;
                // IsChecked is a nullable bool, so null counts as unchecked. The values are copied
                // into locals here so the worker tasks of the concurrent path never read the WPF
                // controls.
                IsChecked_userinfo = chkUserInfo.IsChecked == true ? true : false;
                IsChecked_face = chkFaceID.IsChecked == true ? true : false;
                IsChecked_fingerprint = chkFingerprint.IsChecked == true ? true : false;
                IsChecked_card = chkCardID.IsChecked == true ? true : false;
                isChecked_access = chkAccessGroup.IsChecked == true ? true : false;

                sb = new StringBuilder();
                barProgressDevice.Visibility = Visibility.Visible;

                SetValueDelegate updatePbDelegate = null;
                // There is one progress step per device plus one for the ADMS sync step; for
                // example, three devices with ADMS give a maximum of 4.
                barProgressDevice.Maximum = _device.Count + (isADMS == true ? 1 : 0);
                clsCommon.KillProcess();

                //THREAD HERE
                var iPercentCount = 1;

                // A ConcurrentConnectSDK value of 0 or 1 selects the one-device-at-a-time path.
                if (SystemSettings.ConcurrentConnectSDK <= 1)
                {
                    await DeleteData_sequencit(_device, dtUserRemove, isADMS, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access, iPercentCount, updatePbDelegate);
                    ShowBarProgressDeviceMessage(iProgressCount);
                }
                else
                {
                    await DeleteData_concurrency(_device, dtUserRemove, isADMS, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access, iPercentCount, updatePbDelegate);
                    ShowBarProgressDeviceMessage(iProgressCount);
                }
                //END OF THREAD

                updatePbDelegate = null;

            }
            catch (Exception ex)
            {

                // Any exception, including the first task fault rethrown by the concurrent path,
                // is logged and turns into a false result.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                return false;
            }

            return true;
        }

        private async Task DeleteData_sequencit(List<DeviceInfo> _device, DataTable dtUserRemove, bool isADMS, bool IsChecked_userinfo, bool IsChecked_fingerprint, bool IsChecked_face, bool IsChecked_card, bool isChecked_access, int iPercentCount, SetValueDelegate updatePbDelegate)
        {
            try
            {
                // Devices are handled in list order; an exception from one device stops the
                // remaining devices and the ADMS sync.
                foreach (var newDevice in _device)
                {
                    await DeleteOnDevice(newDevice, dtUserRemove, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access);
                    UpdateProgressValue_DM(updatePbDelegate, iPercentCount);
                    UpdateWinProgressDM();

                    iPercentCount += 1;
                }
                // In this path the ADMS sync runs only after every device has been processed.
                if (isADMS)
                {
                    await SyncRemoveUserInfoToDevice(dtUserRemove, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access);
                    UpdateProgressValue_DM(updatePbDelegate, iPercentCount);
                    iPercentCount += 1;
                }
            }
            catch { throw; }
        }

        private async Task DeleteData_concurrency(List<DeviceInfo> _device, DataTable dtUserRemove, bool isADMS, bool IsChecked_userinfo, bool IsChecked_fingerprint, bool IsChecked_face, bool IsChecked_card, bool isChecked_access, int iPercentCount, SetValueDelegate updatePbDelegate)
        {
            // This list is shrunk by the polling loop below as tasks complete.
            var _task = new List<Task>();
            Exception firstError = null;

            // All scheduling and waiting run on a thread-pool thread, and the outer await resumes
            // only after every task has finished.
            await Task.Run(() =>
            {
                // The semaphore caps simultaneous device operations at ConcurrentConnectSDK. It is
                // disposed only after the loop below sees every task complete, so no task releases
                // a disposed semaphore.
                using (var concurrencySemaphore = new SemaphoreSlim(SystemSettings.ConcurrentConnectSDK))
                {
                    foreach (var newDevice in _device)
                    {
                        var t = Task.Run(async () =>
                        {
                            await concurrencySemaphore.WaitAsync().ConfigureAwait(false);
                            try
                            {
                                await DeleteOnDevice(newDevice, dtUserRemove, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access);
                            }
                            finally
                            {
                                // Releasing in finally frees the slot even when a device fails, so
                                // queued devices still get to run.
                                concurrencySemaphore.Release();
                            }
                        });
                        _task.Add(t);
                    }

                    if (isADMS)
                    {
                        // The ADMS sync competes for the same slots, so unlike the sequential path
                        // it may run alongside the device deletions.
                        var _task2 = Task.Run(async () =>
                        {
                            await concurrencySemaphore.WaitAsync().ConfigureAwait(false);
                            try
                            {
                                await SyncRemoveUserInfoToDevice(dtUserRemove, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access);
                            }
                            finally
                            {
                                concurrencySemaphore.Release();
                            }
                        });

                        _task.Add(_task2);
                    }

                    // This loop polls without waiting between passes. Each pass removes at most
                    // one finished task and then restarts the foreach, because removing an item
                    // mid-enumeration would invalidate the enumerator.
                    while (true)
                    {
                        foreach (var task in _task)
                        {
                            if (task.IsCompleted)
                            {
                                // Only the first fault is kept, as Task.Exception, which is an
                                // AggregateException wrapping the error; later faults are
                                // discarded.
                                if (task.IsFaulted && firstError == null)
                                    firstError = task.Exception;
                                _task.Remove(task);
                                // Progress advances once per finished task, in completion order
                                // rather than list order.
                                UpdateProgressValue_DM(updatePbDelegate, iPercentCount);
                                UpdateWinProgressDM();
                                iPercentCount += 1;
                                break;
                            }
                        }
                        if (_task.Count == 0)
                        {
                            break;
                        }
                    }
                    // The failure is rethrown only after all tasks have finished, so one failing
                    // device does not stop the others.
                    if (firstError != null)
                        throw firstError;
                }
            });
        }
    }
}

/*
 * Removes the selected users' data from the devices chosen in a tree view, then passes the same
 * user table to DoDelete. RemoveFrmDevice reads the device list and five data-type check boxes,
 * resets the shared StringBuilder and the progress bar, and then picks a worker. It uses
 * RemoveSequentialAsync when SystemSettings.ConcurrentConnectSDK is 1 or less, otherwise
 * RemoveConcurrentAsync. Both workers call AsyncDeleteFromDevice once per device and, when the
 * tree reports all devices, call UserInfoRemoveFromDevice once more, advancing the progress bar
 * after each step. Errors from either worker propagate back to RemoveFrmDevice, which logs them
 * and returns false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Data;
using System.Windows.Forms.Integration;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using zkemkeeper;
using DevExpress.Xpf.Grid;
using System.Threading;
using System.Threading.Tasks;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for DeleteFromDevice.xaml
    /// </summary>
    public partial class DeleteFromDevice : DXWindow
    {
        /// <summary>
        /// Returns true only when the removal and DoDelete both finish without an exception; any
        /// exception is written to the error log and becomes false.
        /// </summary>
        async Task<bool> RemoveFrmDevice(System.Data.DataTable dTableUser)
        {
            try
            {
                List<AppLib.model.DeviceInfo> _device = new List<AppLib.model.DeviceInfo>();
                bool _is_All = false;
                // _is_All is filled through the ref argument and is passed to the workers as
                // isADMS, which decides whether the extra UserInfoRemoveFromDevice step runs.
                _device = TreeViewHelpers.ControlInvoker.GetListOfDevicesFromDataGridTreeView(DeviceTreeView, ref _is_All);
                // IsChecked is a nullable bool; Convert.ToBoolean turns a null state into false,
                // so an indeterminate box counts as unchecked.
                bool IsChecked_userinfo = Convert.ToBoolean(chkUserInfo.IsChecked);
                bool IsChecked_card = Convert.ToBoolean(chkCardID.IsChecked);
                bool IsChecked_face = Convert.ToBoolean(chkFaceID.IsChecked);
                bool IsChecked_fingerprint = Convert.ToBoolean(chkFingerprint.IsChecked);
                bool IsChecked_access = Convert.ToBoolean(chkAccessGroup.IsChecked);

                // sb is recreated on every run and handed to the workers as str, so text left from
                // an earlier run is dropped.
                sb = new StringBuilder();
                SetPropertyCallback updatePbDelegate = null;
                // One unit per device; the workers count positions from 1, so the last device
                // moves the bar to its maximum.
                barProgressDevice.Maximum = _device.Count;
                dfd_SetProgressPos(updatePbDelegate, 0);

                barProgressDevice.Visibility = _device.Count > 0 ? Visibility.Visible : Visibility.Hidden;
                TreeViewHelpers.ControlInvoker.PrepareTransfer();

                // A value of 0, 1 or any negative number selects one-at-a-time removal; a value of
                // 4 lets up to four device calls run at once.
                if (AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK <= 1)
                {
                    await RemoveSequentialAsync(_device, dTableUser, _is_All, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, IsChecked_access, 1, updatePbDelegate, sb);
                    // Runs only after every device step has finished; if the worker throws, this
                    // call is skipped and control goes to the catch.
                    DoDelete(deletedCount, dTableUser);
                }
                else
                {
                    await RemoveConcurrentAsync(_device, dTableUser, _is_All, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, IsChecked_access, 1, updatePbDelegate, sb);
                    DoDelete(deletedCount, dTableUser);
                }

                updatePbDelegate = null;
               
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DeleteFromDevice.xaml.cs", "RemoveFrmDevice", ex.ToString());
                // Exceptions raised in this method or rethrown by RemoveSequentialAsync or
                // RemoveConcurrentAsync are caught here.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Devices are awaited in list order, so only one device call is in flight at a time; with
        /// three devices, progress moves to positions 1, 2 and 3.
        /// </summary>
        private async Task RemoveSequentialAsync(List<AppLib.model.DeviceInfo> _device, DataTable dtUserRemove, bool isADMS, bool IsChecked_userinfo, bool IsChecked_fingerprint, bool IsChecked_face, bool IsChecked_card, bool isChecked_access, int iPercentCount, SetPropertyCallback updatePbDelegate, System.Text.StringBuilder str)
        {
            try
            {
                foreach (var newDevice in _device)
                {
                    await AsyncDeleteFromDevice(newDevice, dtUserRemove, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access, str);
                    dfd_SetProgressPos(updatePbDelegate, iPercentCount);
                    DoForceRefresh();
                    iPercentCount++;
                }

                // The extra step runs after all device calls and takes the next progress position.
                if (isADMS)
                {
                    await UserInfoRemoveFromDevice(dtUserRemove, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access, str);
                    dfd_SetProgressPos(updatePbDelegate, iPercentCount);
                    iPercentCount++;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The scheduling runs inside Task.Run, so the caller resumes only when every task has
        /// completed, and a failure faults that outer task.
        /// </summary>
        async Task RemoveConcurrentAsync(List<AppLib.model.DeviceInfo> _device, DataTable dtUserRemove, bool isADMS, bool IsChecked_userinfo, bool IsChecked_fingerprint, bool IsChecked_face, bool IsChecked_card, bool isChecked_access, int iPercentCount, SetPropertyCallback updatePbDelegate, System.Text.StringBuilder str)
        {
            List<Task> _task = new List<Task>();
            Exception firstError = null;
            await Task.Run(() =>
            {
                // The semaphore count caps how many tasks run a device call at once. With a value
                // of 3 and five devices plus the extra step, six tasks start but only three
                // proceed while the rest wait in WaitAsync.
                using (SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK))
                {

                    foreach (var newDevice in _device)
                    {
                        Task task = Task.Run(async () =>
                        {
                            await concurrencySemaphore.WaitAsync().ConfigureAwait(false);
                            try
                            {
                                await AsyncDeleteFromDevice(newDevice, dtUserRemove, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access, str);
                            }
                            finally
                            {
                                // Released in finally so a failing device still frees its slot;
                                // otherwise waiting tasks would never start and the polling loop
                                // would never end.
                                concurrencySemaphore.Release();
                            }
                        });
                        _task.Add(task);
                    }

                    if (isADMS)
                    {
                        // The extra step competes for the same semaphore slots as the device
                        // tasks.
                        var task = Task.Run(async () =>
                        {
                            await concurrencySemaphore.WaitAsync().ConfigureAwait(false);
                            try
                            {
                                await UserInfoRemoveFromDevice(dtUserRemove, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access, str);
                            }
                            finally
                            {
                                concurrencySemaphore.Release();
                            }
                        });
                        _task.Add(task);
                    }

                    while (true)
                    {
                        foreach (var item in _task)
                        {
                            if (item.IsCompleted)
                            {
                                // item.Exception is an AggregateException; only the first faulted
                                // task found is kept, and later faults only advance the progress
                                // bar.
                                if (item.IsFaulted && firstError == null)
                                    firstError = item.Exception;
                                // Each pass handles one completed task and then breaks, because
                                // changing _task during the foreach would throw
                                // InvalidOperationException.
                                _task.Remove(item);
                                // Progress positions follow completion order, not list order.
                                dfd_SetProgressPos(updatePbDelegate, iPercentCount);
                                DoForceRefresh();
                                iPercentCount++;
                                break;
                            }
                        }

                        // Polling continues until every task is removed; an empty list with no
                        // extra step leaves at the first check.
                        if (_task.Count == 0)
                            break;
                    }
                    // Thrown only after all tasks finish, so the error faults the outer Task.Run
                    // and reaches RemoveFrmDevice's catch.
                    if (firstError != null)
                        throw firstError;
                }
            });
        }
    }
}

/*
 * Removes the users in a table from several devices in parallel, with one task per device calling
 * DeleteOnDevice with the chosen data-type flags; the returned task completes once every device
 * task has finished.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using AppLib;
using AppLib.model;
using DevExpress.Xpf.Core;
using Newtonsoft.Json;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for DeleteFromDevice2.xaml
    /// </summary>
    public partial class DeleteFromDevice2 : DXWindow
    {
        private async Task task_removeuserfromdevice(List<DeviceInfo> _device, DataTable dtUserRemove, bool isADMS, bool IsChecked_userinfo, bool IsChecked_fingerprint, bool IsChecked_face, bool IsChecked_card, bool isChecked_access, int iPercentCount, SetValueDelegate updatePbDelegate)
        {
            List<Task> _task = new List<Task>();

            try
            {
                #region task

                // WaitAll blocks a pool thread rather than the caller; if any device task throws,
                // WaitAll raises an AggregateException that the await passes up.
                await Task.Run(() =>
                {
                    // The initial count equals the device count, so every device task can enter at
                    // once.
                    SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(_device.Count);

                    foreach (var newDevice in _device)
                    {
                        _task.Add(Task.Run(async () =>
                        {
                            await concurrencySemaphore.WaitAsync().ConfigureAwait(false);

                            try
                            {
                                await DeleteOnDevice(newDevice, dtUserRemove, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access);
                            }
                            finally
                            {
                                // Released in finally so that a failed delete still frees its
                                // slot.
                                concurrencySemaphore.Release();
                            }
                        }));
                    }

                    // With an empty device list no tasks exist and this returns at once.
                    Task.WaitAll(_task.ToArray());
                });
                #endregion
            }
            catch { throw; }
        }
    }
}

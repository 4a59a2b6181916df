/*
 * Downloads attendance logs from a list of devices and collects one audit StringBuilder per
 * device. Each device's type column picks the routine: SRV_SDK devices go through
 * DownloadAttLogWdmsDevices, ADMS and CLOUD devices through DownloadInitialTransaction, and every
 * other type through downloadDeviceLogs. GetDevicesUserAtt handles devices one after another.
 * GetDevicesUserAttConcurrent runs the other-type downloads in parallel under a semaphore, then
 * handles the SRV_SDK, ADMS and CLOUD devices in turn. Every routine receives the same user table
 * and the same done table.
 */
using AppLib.Data.api;
using AppLib.Data.model;
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using static AppLib.IngressLib.SystemSettings;

// SDK 1 Using
using System.Windows.Controls;
using System.IO;
using DevExpress.Xpf.Grid;
using VideoOS.Platform;
using VideoOS.Platform.SDK.Export;
using VideoOS.Platform.SDK;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winDownloadAtt.xaml
    /// </summary>
    public partial class winDownloadAtt : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Returns the audits in device order. An exception anywhere stops the loop, and the list
        /// gathered so far is returned.
        /// </summary>
        private async Task<List<StringBuilder>> GetDevicesUserAtt(List<TransferDeviceInfo> _device, DownloadOptions options, DataTable dTableDone)
        {
            var output = new List<StringBuilder>();
            var strAudit = new StringBuilder();
            try
            {
                if (options.isDownloadAttnPhotos)
                {
                    // The photo folder is created once, before any device is read; CreateDirectory
                    // does nothing if the folder already exists.
                    System.IO.Directory.CreateDirectory(AppLib.IngressLib.SystemSettings.StartupPath + PHOTO_ATTTENDANCE_PATH);
                }
                // The user table is loaded only when new users may be created; otherwise null is
                // passed to every routine. The using block disposes the table after all devices
                // finish.
                using (var dTableUser = options.isCreateNewUser ? clsSQL.User_GetUser_light() : null)
                {
                    foreach (var device in _device)
                    {
                        if (clsCommon.ToInt(device.drDevice[enDevice.DeviceType]) == (int)enDeviceType.SRV_SDK)
                        {
                            strAudit = await DownloadAttLogWdmsDevices(device, dTableUser, dTableDone, options);
                        }
                        else if (clsCommon.ToInt(device.drDevice[enDevice.DeviceType]) == (int)enDeviceType.ADMS || clsCommon.ToInt(device.drDevice[enDevice.DeviceType]) == (int)enDeviceType.CLOUD)
                        {
                            strAudit = await DownloadInitialTransaction(device, options, dTableUser, dTableDone);
                        }
                        else
                        {
                            strAudit = downloadDeviceLogs(device, options, dTableUser, dTableDone);
                        }
                        // Each device adds exactly one audit, so three devices give three entries.
                        output.Add(strAudit);
                    }
                }
            }
            catch
            { }
            return output;
        }

        /// <summary>
        /// Audits from the parallel devices appear in completion order, and audits from the
        /// deferred devices are appended after them.
        /// </summary>
        private async Task<List<StringBuilder>> GetDevicesUserAttConcurrent(List<TransferDeviceInfo> _device, DownloadOptions options, DataTable dTableDone)
        {
            var output = new List<StringBuilder>();
            var strAudit = new StringBuilder();
            var waitSystem = false;
            var waitLog = false;
            var waitPhoto = false;
            var waitDelPhoto = false;
            var awdmsDevices = new List<TransferDeviceInfo>();
            var _task = new List<Task>();
            try
            {
                // Checkbox state is read on the calling thread, before the work moves to the
                // thread pool.
                if (chkAttnPhoto.IsChecked == true)
                {
                    System.IO.Directory.CreateDirectory(AppLib.IngressLib.SystemSettings.StartupPath + PHOTO_ATTTENDANCE_PATH);
                    waitPhoto = true;
                    waitDelPhoto = (chkDeletAttnPhoto.IsChecked == true);
                }

                waitLog = (chkDeleteLog.IsChecked == true);
                waitSystem = (chkDownloaded.IsChecked == true);
                var createUser = (chkCreateUser.IsChecked == true);

                // Unlike the sequential path, this path loads the full user table rather than the
                // light one.
                using (var dTableUser = options.isCreateNewUser ? clsSQL.User_GetUser() : null)
                {
                    await Task.Run(async () =>
                    {
                        // The initial and maximum counts both equal ConcurrentConnectSDK, so at
                        // most that many downloadDeviceLogs calls run at once. For example, with a
                        // setting of 3 and ten devices, three run and the rest block in WaitOne.
                        using (Semaphore semaphore = new Semaphore(AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK, AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK))
                        {
                            foreach (var newDevice in _device)
                            {
                                // Device type is matched by the numeric value, not the enum name.
                                if (clsCommon.ToInt(newDevice.drDevice[enDevice.DeviceType]) == (int)enDeviceType.SRV_SDK
                                    || clsCommon.ToInt(newDevice.drDevice[enDevice.DeviceType]) == (int)enDeviceType.ADMS
                                    || clsCommon.ToInt(newDevice.drDevice[enDevice.DeviceType]) == (int)enDeviceType.CLOUD)
                                {
                                    // These devices are awaited later, after the parallel batch
                                    // has finished.
                                    awdmsDevices.Add(newDevice);
                                    continue;
                                }

                                var t = Task.Run(() =>
                                {
                                    semaphore.WaitOne();
                                    try
                                    {
                                        var deviceAudit = downloadDeviceLogs(newDevice, options, dTableUser, dTableDone);
                                        // All worker tasks share output, so adding to it is
                                        // serialised on the list itself.
                                        lock (output)
                                        {
                                            strAudit = deviceAudit;
                                            output.Add(strAudit);
                                        }
                                    }
                                    finally
                                    {
                                        // Releasing the semaphore in finally frees the slot even
                                        // when a download throws.
                                        semaphore.Release();
                                    }
                                });
                                _task.Add(t);
                            }

                            //Wait while task complete
                            while (true)
                            {
                                // Each pass removes at most one finished task and then restarts
                                // the scan, because the list can't be changed while it is being
                                // enumerated. The loop ends only when the list is empty, so the
                                // semaphore is not disposed while tasks still use it.
                                foreach (var t in _task)
                                {
                                    if (t.IsCompleted)
                                    {
                                        _task.Remove(t);
                                        break;
                                    }
                                }
                                if (_task.Count == 0) break;
                            }
                        }

                        // Runs after all parallel downloads have ended and handles each deferred
                        // device in turn.
                        foreach (var awdmsDevice in awdmsDevices)
                        {
                            if (clsCommon.ToInt(awdmsDevice.drDevice[enDevice.DeviceType]) == (int)enDeviceType.SRV_SDK)
                            {
                                strAudit = await DownloadAttLogWdmsDevices(awdmsDevice, dTableUser, dTableDone, options);
                            }
                            else
                            {
                                strAudit = await DownloadInitialTransaction(awdmsDevice, options, dTableUser, dTableDone);
                            }
                            output.Add(strAudit);
                        }
                    });
                }
            }
            catch
            { }
            return output;
        }
    }
}

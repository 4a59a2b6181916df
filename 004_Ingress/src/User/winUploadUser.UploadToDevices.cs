/*
 * Uploads a list of users to a list of devices, handled differently depending on each device's
 * communication mode. User IDs are grouped into batches of 50. A device in ADMS mode gets one
 * area-person command per batch, plus one success message and one failure message. Every other
 * device gets its own background task that calls uploadUserInfoToDevices. One SemaphoreSlim, sized
 * by SystemSettings.ConcurrentConnectSDK, limits how many of those tasks and the single ADMS task
 * run at once. A polling loop then removes finished tasks one at a time and advances the progress
 * bar by one step for each.
 */
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.Platform;
using System.Data;
using zkemkeeper;
using System.Security.Principal;
using AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winUploadUser.xaml
    /// </summary>
    public partial class winUploadUser : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// The flags choose which kinds of data are sent. All of them except isWDMSConnected are
        /// also passed to UploadUserToAdms. Any exception raised while batching or inside the outer
        /// Task.Run ends in the empty catch, so the awaiting caller sees normal completion.
        /// </summary>
        private async Task UploadToDevices(List<ObjUserInfo> _user, List<DeviceInfo> _device, DataTable dTableDevAct, DataTable dTableAccess, bool is_FP, bool is_Face, bool is_Card, bool is_UserInfo, bool is_Photo, bool is_Access, UpdateProgressBarDelegate updatePbDelegate, bool isKeep, bool isWDMSConnected)
        {
            // Holds every device task and the ADMS task. The wait loop below empties this list.
            List<Task> _task = new List<Task>();
            List<AppLib.Data.api.AdmsAreaPersonSet> commandUpload = new List<AppLib.Data.api.AdmsAreaPersonSet>();
            // Each completed task adds one step. With three SDK devices plus the ADMS task, the
            // bar receives 1, 2, 3 and 4.
            int iPercentCount = 1; // start 1 percent , because 0 is get data from DB
            try
            {
                // For example, 120 users give batches of 50, 50 and 20.
                List<List<string>> pinsBatch = new List<List<string>>();
                int count = 0;
                List<string> pins = new List<string>();

                //ADMS : Prepare Messages
                List<string> messageSuccess = new List<string>();
                List<string> messageFailed = new List<string>();

                foreach (var user in _user)
                {
                    // count returns to 0 only after a full batch, so a new list is started at that
                    // point. The full list already added to pinsBatch is left untouched.
                    if (count == 0)
                    {
                        pins = new List<string>();
                    }
                    pins.Add(user.sUserID);
                    count++;


                    if (count == 50)
                    {
                        pinsBatch.Add(pins);
                        count = 0;
                    }

                }


                // With exactly 100 users, count ends at 0 and no empty batch is added. With no
                // users, pinsBatch stays empty.
                if (count > 0) // Add remaining pins if the last batch is not full
                {
                    pinsBatch.Add(pins);
                }

                // The device loop, the semaphore and the wait loop run on a pool thread, so the
                // caller awaiting this method is not blocked while the loop spins.
                await Task.Run(() =>
                {
                    //PERFORMANCEFIX : Create a semaphore to limit the number of concurrent tasks
                    using (var concurrencySemaphore = new SemaphoreSlim(SystemSettings.ConcurrentConnectSDK))
                    {
                        // ADMS devices produce only commands and messages here. No task is created
                        // for them in this loop.
                        foreach (DeviceInfo newDevice in _device)
                        {
                            //ADMS UPLOAD
                            if (newDevice.CommunicationMode == (int)clsConstantValue.CommMode.ADMS)
                            {
                                foreach (List<string> newpin in pinsBatch)
                                {
                                    // Each command pairs the device ID, as text, with one batch. A
                                    // device therefore gets as many commands as there are batches.
                                    AppLib.Data.api.AdmsAreaPersonSet newestCommand = new AppLib.Data.api.AdmsAreaPersonSet() { code = newDevice.DeviceID.ToString(), pins = newpin };
                                    commandUpload.Add(newestCommand);
                                }

                                // The number inserted into the message is the total user count,
                                // not the size of any batch.
                                messageSuccess.Add($"{newDevice.DeviceName}{Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1996866)}{clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1996872)).Replace(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1996918), _user.Count.ToString())}");
                                messageFailed.Add($"{newDevice.DeviceName}{Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1996926)}{clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1996932)).Replace(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1996976), _user.Count.ToString())}");
                            }
                            else
                            {
                                // Task.Run starts the task immediately. The semaphore inside the
                                // task, not this loop, limits how many uploads are active at once.
                                Task taskUploadDevice = Task.Run(async () =>
                                {
                                    //PERFORMANCEFIX : Control the concurrency
                                    await concurrencySemaphore.WaitAsync().ConfigureAwait(false);

                                    try
                                    {
                                        await uploadUserInfoToDevices(newDevice, _user, dTableDevAct, dTableAccess, is_UserInfo, is_FP, is_Card, is_Face, is_Photo, is_Access, isKeep, isWDMSConnected);
                                    }
                                    finally
                                    {
                                        //PERFORMANCEFIX : Release
                                        concurrencySemaphore.Release();
                                    }
                                });
                                // Only tasks in this list are waited on and counted toward
                                // progress.
                                _task.Add(taskUploadDevice);
                            }

                        }



                        //ADMS :  Start Upload Command 
                        if (this.isWDMSConnected || commandUpload.Count > 0)
                        {
                            // One task covers all ADMS devices. It takes a semaphore slot, so it
                            // competes with the SDK uploads for concurrency.
                            Task taskUploadCommand = Task.Run(async () =>
                            {
                                //PERFORMANCEFIX : Control the concurrency
                                await concurrencySemaphore.WaitAsync().ConfigureAwait(false);

                                try
                                {
                                    // UploadUserToAdms finishes before any area command is sent.
                                    await UploadUserToAdms(_user, isKeep, is_UserInfo, is_Card, is_Photo, is_Access, is_FP, is_Face);

                                    bool result = true;
                                    foreach (var newestCommand in commandUpload)
                                    {
                                        // The remaining commands are still sent after a failure. A
                                        // single false return marks the whole ADMS result as
                                        // failed.
                                        if (await AppLib.Data.api.ADMSapi.SetAreaPersonByPins(newestCommand) == false)
                                            result = false;
                                    }

                                    // Messages are kept per device, but the outcome is shared: one
                                    // failing command makes every ADMS device report failure.
                                    if (result)
                                    {
                                        foreach (string info in messageSuccess)
                                        {
                                            // show on status bar with count info for manage user
                                            this.exportToDevice.ShowCurrentUpdateStatus(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2062086), info, false, sbText);
                                        }
                                    }
                                    else
                                    {
                                        foreach (string info in messageFailed)
                                        {
                                            // show on status bar with count info for manage user
                                            this.exportToDevice.ShowCurrentUpdateStatus(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2062098), info, false, sbText);
                                        }
                                    }

                                }
                                finally
                                {
                                    //PERFORMANCEFIX : Release
                                    concurrencySemaphore.Release();
                                }

                            });
                            _task.Add(taskUploadCommand);
                        }

                        //SDKFIX Wait untuk semua task ketika upload berhasil
                        while (true)
                        {
                            // The loop polls without any delay and removes only one finished task
                            // per pass. The break is needed because removing from _task
                            // invalidates this foreach enumerator. Faulted tasks also report
                            // IsCompleted, so they advance progress as well.
                            foreach (Task tasContinue in _task)
                            {
                                if (tasContinue.IsCompleted)
                                {
                                    _task.Remove(tasContinue);

                                    this.ShowProgressStatus(updatePbDelegate, iPercentCount);
                                    iPercentCount++;

                                    break;
                                }
                            }
                            // The loop has to end before the using block disposes the semaphore,
                            // which pending tasks still call. If _task is empty from the start,
                            // the first pass exits immediately.
                            if (_task.Count == 0)
                            {
                                break;
                            }
                        }
                    }
                });
            }
            catch
            { }
        }
    }
}

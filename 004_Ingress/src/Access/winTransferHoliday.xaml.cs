/*
 * Lets the user pick devices in a tree and copy the holiday table to each one, showing progress in
 * a bar and a newest-first log. OK disables the form and calls StartTransfer, which reads the
 * holiday, holiday time-zone and time-set tables once. A BackgroundWorker then runs SendCommand
 * per device, either one after another or as tasks limited by a semaphore, and all of them add to
 * one shared failure counter. Controller devices get a command string sent through the server, and
 * other devices are written directly over a zkemkeeper connection. When the worker completes, the
 * ADMS server is updated if it was selected, the form is re-enabled and a summary shows the
 * failure count.
 */
using AppLib;
using AppLib.core;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Ingress.Access
{
    public partial class winTransferHoliday : DXWindow
    {
        /// <summary>
        /// Document shown in rtbStatus. ShowCurrentUpdateStatus adds one paragraph per message to
        /// it.
        /// </summary>
        private FlowDocument log = new FlowDocument();
        /// <summary>
        /// Most recent log paragraph. ShowCurrentUpdateStatus replaces it on every message.
        /// </summary>
        private Paragraph plog = new Paragraph();
        /// <summary>
        /// Stays 0 until the first log paragraph is added. After that, new paragraphs are inserted
        /// before the first block instead of appended.
        /// </summary>
        private int iFirstInit = 0;

        /// <summary>
        /// InitializeComponent must run first, because every later step uses named controls from
        /// the XAML.
        /// </summary>
        public winTransferHoliday()
        {
            InitializeComponent();
            TreeViewHelpers.ControlInvoker.ApplyWindowTheme(this);

            // Fills the title, labels and buttons with localized text.
            SetMultilangualControl();
            // This clears the RichTextBox's default document, because log is assigned only a few
            // lines below.
            LoadDeviceTreeView();
            SaveSetting();

            // Log
            rtbStatus.Document = log;
            // Starts the log empty. ShowCurrentUpdateStatus later adds its first paragraph with
            // Add, because iFirstInit is still 0.
            rtbStatus.Document.Blocks.Clear();
        }

        /// <summary>
        /// Each text comes from clsFuncs.PopulateMultilangual, which is given a key in braces.
        /// </summary>
        private void SetMultilangualControl()
        {
            // Window
            this.Title = clsFuncs.PopulateMultilangual("{DealerPlatform.winTransferHoliday:winTitle}");

            tblReplace.Text = clsFuncs.PopulateMultilangual("{DealerPlatform.winTransferHoliday:replace}");
            grpLog.Header = clsFuncs.PopulateMultilangual("{DealerPlatform.winTransferHoliday.transfer:grp_log}");

            tblSearch.Text = clsFuncs.PopulateMultilangual("{DealerPlatform:grp_search}");

            btnOK.Content = clsFuncs.PopulateMultilangual("{DealerPlatform:btnOK}");
            btnCancel.Content = clsFuncs.PopulateMultilangual("{DealerPlatform:btnCancel}");
        }

        /// <summary>
        /// Expects at least one item in DeviceTreeView. Index 0 is read without a count check,
        /// while index 1 is only touched if it exists.
        /// </summary>
        private void LoadDeviceTreeView()
        {
            clsFuncs.Device_FixTreeExpandIssue(DeviceTreeView);
            DeviceTreeView.ItemContainerStyle = this.FindResource("TreeViewItemStyle") as Style;

            // The first root item gets the "required" style on its children, is expanded and has
            // its child check boxes set through Device_SetChildCheckBox with true.
            TreeViewItem child1 = DeviceTreeView.Items[0] as TreeViewItem;
            child1.ItemContainerStyle = this.FindResource("TreeViewItemMarkRequiredStyle") as Style;
            clsFuncs.Device_ExpandTreeView(child1);
            clsFuncs.Device_SetChildCheckBox(child1, true);

            // A second root item, if there is one, is only expanded, and its check boxes are left
            // as they are.
            if (DeviceTreeView.Items.Count > 1)
            {
                TreeViewItem child2 = DeviceTreeView.Items[1] as TreeViewItem;
                clsFuncs.Device_ExpandTreeView(child2);
            }
            
            // Log
            rtbStatus.Document.Blocks.Clear();
        }

        #region Core Function

        /// <summary>
        /// Called with false when a transfer starts. It is called with true when there is no
        /// selection, on an exception, or when the worker completes, so the form stays locked for
        /// the whole background run.
        /// </summary>
        private void UpdateForm(bool bEnable)
        {
            // Shows the wait cursor while the controls are disabled.
            this.Cursor = (bEnable == true) ? Cursors.Arrow : Cursors.Wait;

            DeviceTreeView.IsEnabled = bEnable;
            chkReplace.IsEnabled = bEnable;

            btnOK.IsEnabled = bEnable;
            btnCancel.IsEnabled = bEnable;
        }

        /// <summary>
        /// Called once from the constructor after the tree is loaded. Any exception is logged and
        /// not rethrown.
        /// </summary>
        private void SaveSetting()
        {
            // PROCESS
            try //... we try to execute the action
            {

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WriteDeviceTime()", "SavingSettings tool window details.", ex.Message);
            }
        }

        /// <summary>
        /// Runs on the UI thread and returns as soon as the BackgroundWorker starts. The results
        /// are reported later in RunWorkerCompleted.
        /// </summary>
        private void StartTransfer()
        {
            // Starts at 1 so the bar reads 1 after the first device and equals Maximum after the
            // last. With 4 devices, the values are 1, 2, 3 and 4.
            int iPercentCount = 1;
            // Shared by every SendCommand call through ref and by the ADMS step. A value above 0
            // switches the final message to the failure text.
            int iFailed = 0;
            List<DeviceInfo> _device = new List<DeviceInfo>();
            Boolean isADMS = false;

            // These three tables are read once here and passed unchanged to every device and to
            // the ADMS step.
            DataTable dtHoliday = clsFuncs.Holiday_GetGlobalization();
            DataTable dtHolidayTimeZone = clsSQL.Access_GetTimeZone_Holiday();
            DataTable dtTS = clsSQL.Access_GetTimeSet();

            bool isReplace = false;

            try
            {
                // Returns the checked devices and reports through isADMS whether the ADMS server
                // node is selected.
                _device = clsFuncs.Device_GetSelected(DeviceTreeView, out isADMS);
                // An ADMS-only selection with no devices still goes ahead. DoWork then loops over
                // nothing, and only the completion handler does any work.
                if (_device.Count == 0 && !isADMS)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("{Access.warning}Please select a device."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    UpdateForm(true);
                    return;
                }

                // Passed as null because UpdateProgressbar builds its own delegate and ignores
                // this one.
                ProgressUpdateHandler updatePbDelegate = null;
                // Maximum is the device count, so it is 0 for an ADMS-only run.
                barProgressDevice.Maximum = _device.Count;
                UpdateProgressbar(updatePbDelegate, 0);
                barProgressDevice.Visibility = Visibility.Visible;

                // Replace with different setting.
                List<Task> _task = new List<Task>();
                // Read here on the UI thread so the worker and the ADMS step use a plain bool
                // instead of touching the check box.
                isReplace = (chkReplace.IsChecked == true) ? true : false;

                // Exceptions thrown inside DoWork go to RunWorkerCompleted instead of the catch
                // below. SendCommand catches its own exceptions anyway.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    // Runs on a thread-pool thread, so all UI updates in it go through the
                    // dispatcher in UpdateProgressbar and ShowCurrentUpdateStatus.
                    worker.DoWork += delegate
                    {
                        // Cleared for the whole device loop and set back to true after the last
                        // device.
                        SystemSettings.IsRensaBexThreadReady = false;
                        // A value of 1 or less means devices are handled one at a time on the
                        // worker thread.
                        if (SystemSettings.ConcurrentConnectSDK <= 1)
                        {
                            // Each device is finished before the bar advances, so progress matches
                            // the devices processed.
                            foreach (DeviceInfo newDevice in _device)
                            {
                                DeviceInfo device = newDevice;
                                // A failed device increases iFailed inside SendCommand instead of
                                // stopping the loop.
                                SendCommand(device, dtHolidayTimeZone, dtHoliday, dtTS, isReplace, ref iFailed);

                                UpdateProgressbar(updatePbDelegate, iPercentCount);
                                iPercentCount++;
                            }
                        }
                        else
                        {
                            // https://stackoverflow.com/questions/22212098/semaphore-to-allow-only-ten-tasks-to-run-at-a-time-c-sharp
                            using (var concurrencySemaphore = new SemaphoreSlim(SystemSettings.ConcurrentConnectSDK))
                            {
                                // The semaphore has ConcurrentConnectSDK slots. For example, with
                                // 3 slots and 10 devices, 10 tasks start at once, but at most 3
                                // are inside SendCommand at a time.
                                foreach (DeviceInfo newDevice in _device)
                                {
                                    // Each foreach iteration has its own newDevice variable, so
                                    // every task gets the device of its own iteration.
                                    Task task = Task.Factory.StartNew(() =>
                                    {
                                        // Blocks inside the task until a slot is free. The finally
                                        // below frees the slot even if SendCommand throws.
                                        concurrencySemaphore.Wait();
                                        try
                                        {
                                            SendCommand(newDevice, dtHolidayTimeZone, dtHoliday, dtTS, isReplace, ref iFailed);
                                        }
                                        finally
                                        {
                                            concurrencySemaphore.Release();
                                        }
                                    });
                                    // Every task is recorded so the loop below can count
                                    // completions for the progress bar.
                                    _task.Add(task);
                                }

                                // Busy-polls until every task has finished. The semaphore is
                                // disposed only after this loop ends, so no task can still be
                                // using it.
                                while (true)
                                {
                                    // Each pass removes at most one finished task and moves the
                                    // bar by one step.
                                    foreach(Task t in _task)
                                    {
                                        if (t.IsCompleted)
                                        {
                                            UpdateProgressbar(updatePbDelegate, iPercentCount);
                                            // The break right after Remove leaves the foreach,
                                            // which stops it enumerating a list it has just
                                            // changed.
                                            _task.Remove(t);
                                            iPercentCount++;
                                            break;
                                        }
                                    }

                                    // Becomes true only when every task has completed and been
                                    // removed.
                                    if(_task.Count == 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        // Set only after both branches have finished every device.
                        SystemSettings.IsRensaBexThreadReady = true;
                    };
                    // Runs on the UI thread after DoWork, so it can touch controls directly. The
                    // ADMS step runs here, after all devices are done.
                    worker.RunWorkerCompleted += async (s, args) =>
                    {
                        // ADMS request
                        if (isADMS)
                        {
                            // A failed login is only written to the log in red and does not
                            // increase iFailed.
                            bool isADMSLogin = await ADMSapi.LoginAsync(MainWindow.gAdmsUsername, MainWindow.gAdmsPassword, MainWindow.gAdmsDomainUrl);
                            if (isADMSLogin)
                            {
                                // Returns 0 on success or 1 on any failure, so ADMS adds at most
                                // one to the total.
                                int result = await StartTransferADMS(dtHolidayTimeZone, dtHoliday, dtTS, isReplace);
                                iFailed += result;
                            }
                            else
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:LoginFail}"), true);
                            }
                        }
                        // Ends

                        ShowCurrentUpdateStatus("Done", "", false);
                        barProgressDevice.Visibility = Visibility.Hidden;

                        UpdateForm(true);

                        // With iFailed equal to 2, for example, "{@}" in the second text becomes
                        // "2", with a blank line between the two texts.
                        string s1 = string.Empty;

                        // Show overall Report
                        if (iFailed > 0)
                            s1 = clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:dismain}") + System.Environment.NewLine + System.Environment.NewLine + clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:dis2main}").Replace("{@}", iFailed.ToString());
                        else
                            s1 = clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:dis3main}");

                        // The summary appears only after the ADMS step and the form re-enable, so
                        // the user sees the full result.
                        MainWindow.ShowMessageBox(s1, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    };
                    // Starts DoWork. The button stays disabled until the completion handler calls
                    // UpdateForm(true).
                    worker.RunWorkerAsync();
                }                
            }
            catch(Exception ex)
            {
                // Only errors before the worker starts land here, such as reading the selection or
                // setting up the bar.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "StartTransfer()", "System encountered error while transfer holiday!", ex.ToString());
                UpdateForm(true);
            }
        }

        /// <summary>
        /// Only isReplace and dTableHoliday are used. With isReplace, every holiday on the server
        /// is deleted first. The rows built from the table are then added one by one, and the
        /// method stops with 1 at the first add that returns text.
        /// </summary>
        private async Task<int> StartTransferADMS(DataTable dTableTZ, DataTable dTableHoliday, DataTable dTableTimeSet, bool isReplace)
        {
            try
            {
                // Replace clears the server side before adding.
                if (isReplace)
                {
                    // Get all
                    List<AdmsAccHoliday> dataAdms = await ADMSapi.GetAllHoliday();

                    // Delete all
                    string data = string.Empty;
                    // Builds the id list with a comma after every id. For example, ids 4 and 7
                    // give "4,7,".
                    for (int i = 0; i < dataAdms.Count; i++)
                    {
                        data += dataAdms[i].id + ",";
                    }
                    // All existing holidays are sent in a single delete call.
                    await ADMSapi.DeleteAccHoliday(data);
                }

                // Add all
                List<AdmsAccHoliday> dataDeviceList = await ADMSapi.GetAllHoliday();
                // The list is read again after the delete, so ADMS_GetHolidayFromDataTable is
                // given the server's current holidays along with the table.
                List<AdmsAccHoliday> holidayAdd = Function.ADMS_GetHolidayFromDataTable(dTableHoliday, dataDeviceList);
                for (int l = 0; l < holidayAdd.Count; l++)
                {
                    // Each holiday is tagged with the logged-in company before it is sent.
                    holidayAdd[l].companyId = ADMSapi.CompanyId;

                    string adms_result = await ADMSapi.AddAccHoliday(holidayAdd[l]);
                    // An empty result means the add succeeded. Any text returns 1 at once, so
                    // later holidays are not sent and no success line is logged.
                    if (string.IsNullOrEmpty(adms_result))
                    {

                    }
                    else
                    {
                        return 1;
                    }
                }

                // Logged only when every add succeeded.
                ShowCurrentUpdateStatus($"ADMS Server[{ADMSapi.CompanyId}]", clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:Porcessing_5}").Replace("{0}", clsFuncs.PopulateMultilangual("{DealerPlatform.Segment_Text:Holiday}")), false);
            }
            catch (Exception ex)
            {
                // Any exception, including from the get or delete calls, logs a red line and an
                // error entry and counts as one failure.
                ShowCurrentUpdateStatus($"ADMS Server[{ADMSapi.CompanyId}]", clsFuncs.PopulateMultilangual("{DealerPlatform:General_SentCmdFail}"), true);
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "StartTransferADMS()", "Error: ", ex.ToString());
                return 1;
            }

            // Reached only when no add returned text and nothing threw.
            return 0;
        }

        /// <summary>
        /// Handles one device and reports the result only through the log and iFailed. It never
        /// throws, because every exception is caught, logged and counted as one failure.
        /// </summary>
        private void SendCommand(DeviceInfo newDevice, DataTable dTableTZ, DataTable dTableHoliday, DataTable dTableTimeSet, bool isReplace, ref int iFailed)
        {
            // Set by ConnectDevice, and only used on the direct-connection path.
            bool isDevicePass = false;
            // Starts true and is cleared by any holiday write that returns false. Later rows are
            // still written after a failure.
            bool isDataPass = true;

            string cmd_Controller_HolidayTimeZone = string.Empty;
            string cmd_Controller_Holiday = string.Empty;

            // PROCESS
            try //... Try to execute.
            {
                // A device that fails this check is counted as failed before any command is built
                // or any connection is made.
                if (!clsFuncs.IsValidDevice(newDevice.DeviceID))
                {
                    ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("{system:Licence_limited_please_upgrade}"), true);
                    iFailed++;
                    return;
                }

                // Controller devices are not contacted here. Their commands are built as a string
                // and sent with MainWindow.SendCommandToServer. When isReplace is false, a delete
                // command followed by "||" comes first, and cmd_Controller_HolidayTimeZone is
                // still empty when it is passed to Client_DelTimezone.
                if (newDevice.ControllerFlag == "1")
                {
                    // Remove all first
                    if (!isReplace)
                        cmd_Controller_Holiday += Client.Client_DelTimezone(newDevice.DeviceID, cmd_Controller_HolidayTimeZone) + "||";

                    // The whole holiday table is turned into one string, which Client_SetHoliday
                    // wraps into a command for this device.
                    cmd_Controller_HolidayTimeZone = clsFuncs.Controller_GetHolidayFromDataTable(dTableHoliday);
                    cmd_Controller_Holiday += Client.Client_SetHoliday(newDevice.DeviceID, cmd_Controller_HolidayTimeZone);
                    // When the delete prefix is present, the string already contains "||" and
                    // cannot be empty here.
                    if (cmd_Controller_Holiday != "")
                    {
                        MainWindow.SendCommandToServer(cmd_Controller_Holiday);
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:Porcessing_5}") + " " + clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:Porcessing_6}"), false);

                        // Audit Trail
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DeviceHoliday.ToString(), "Client.Client_SetHoliday()", newDevice.DeviceID.ToString(), newDevice.DeviceName, "", "", "", "Tranfer via Controller");
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:Porcessing_5}") + " " + clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:Porcessing_7}"), true);

                        iFailed++;
                    }
                }
                else
                {
                    // A new SDK object is created for each call, so parallel tasks never share a
                    // connection.
                    zkemkeeper.CZKEMClass device = new zkemkeeper.CZKEMClass();
                    ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:Porcessing_3}"), false);

                    // A device that cannot be connected is counted as failed in the else branch at
                    // the end.
                    isDevicePass = clsFuncs.ConnectDevice(device, newDevice);
                    if (isDevicePass)
                    {
                        string serialNumber = string.Empty;
                        // The serial number is read from the device and checked against the
                        // activation data. The device is disconnected before returning if the
                        // check fails.
                        device.GetSerialNumber(newDevice.MachineNo, out serialNumber);
                        if (!clsFuncs.IsDeviceActivationValid(newDevice.DeviceID, serialNumber))
                        {
                            ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("{security:Device_TransCountDevice_Limited}"), true);
                            device.Disconnect();

                            iFailed++;
                            return;
                        }

                        // Audit Trail
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DeviceHoliday.ToString(), "device.SetHolidayParam()", newDevice.DeviceID.ToString(), newDevice.DeviceName, "", "", "", "");

                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:Porcessing_4}"), false);
                        // The device is disabled during the writes only when this setting is on.
                        // EnableDevice(true) is called afterwards in both cases.
                        if (SystemSettings.IsEnableDeviceWorkingStatus)
                        {
                            device.EnableDevice(newDevice.MachineNo, false);
                        }

                        // TFT models are written with SSR_SetHoliday, and others with
                        // SetHolidayParam and DeleteHolidayParam.
                        bool isTFTMachine = device.IsTFTMachine(newDevice.MachineNo);

                        int iTimeZoneID, iHDay, iHMonth, iHYear, iHLoop, iHType;
                        if (!isReplace)
                        {
                            // Runs only when isReplace is false. Each index from 1 to 24 goes to
                            // DeleteHolidayParam, or on TFT models to SSR_SetHoliday with the
                            // middle fields set to 0 and the last argument 1.
                            for (int i = 1; i <= 24; i++)
                            {
                                if (isTFTMachine)
                                    device.SSR_SetHoliday(newDevice.MachineNo, i, 0, 0, 0, 0, 1);
                                else
                                    device.DeleteHolidayParam(newDevice.MachineNo, i);
                            }
                        }

                        // These are reset before the loop. Each row overwrites all six values
                        // before they are used.
                        iTimeZoneID = 0;
                        iHDay = 0;
                        iHMonth = 0;
                        iHYear = 0;
                        iHLoop = 0;
                        iHType = 0;
                        foreach (DataRow dr in dTableHoliday.Rows)
                        {
                            // Rows whose time zone is 0 are skipped without being written. A
                            // DBNull or non-numeric cell throws here and goes to the catch, which
                            // counts the device as failed.
                            iTimeZoneID = Convert.ToInt32(dr[clsConst.HolidayColumn_TimeZone]);
                            if (iTimeZoneID == 0)
                                continue;

                            iHDay = Convert.ToInt32(dr[clsConst.HolidayColumn_Day]);
                            iHMonth = Convert.ToInt32(dr[clsConst.HolidayColumn_Month]);
                            iHYear = Convert.ToInt32(dr[clsConst.HolidayColumn_Year]);
                            iHLoop = Convert.ToInt32(dr[clsConst.HolidayColumn_Loop]);
                            iHType = Convert.ToInt32(dr[clsConst.HolidayColumn_Type]);

                            // The two SDK calls take the same values in a different order.
                            // SSR_SetHoliday puts the time zone last, and SetHolidayParam puts it
                            // second.
                            if (isTFTMachine)
                            {
                                if (!device.SSR_SetHoliday(newDevice.MachineNo, iHDay, iHMonth, iHYear, iHLoop, iHType, iTimeZoneID)) // positive, result = false
                                    isDataPass = false;
                            }
                            else
                            {
                                if (!device.SetHolidayParam(newDevice.MachineNo, iHDay, iTimeZoneID, iHMonth, iHYear, iHLoop, iHType)) // positive, result = false
                                    isDataPass = false;
                            }
                        }

                        // One failed row makes the whole device count as a single failure, not one
                        // per row.
                        if (isDataPass)
                            ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:Porcessing_9}").Replace("@Setting", clsFuncs.PopulateMultilangual("{DealerPlatform.Segment_Text:Holiday}")), false);
                        else
                        {
                            iFailed++;
                            ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:Porcessing_10}"), true);
                        }

                        // Runs whether the writes passed or failed, so the device is enabled again
                        // and disconnected before the final status line.
                        device.EnableDevice(newDevice.MachineNo, true);
                        device.Disconnect();
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:Porcessing_6}"), false);
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:Porcessing_1}"), true);
                        iFailed++;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here skips the later steps of this device and adds one to iFailed.
                ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("{DealerPlatform.STAGE2:dismain}"), true);

                iFailed++;
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SendCommand()", "System encountered error while transfer holiday!", ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Matches DependencyObject.SetValue, so the bar's SetValue can be called through the
        /// dispatcher.
        /// </summary>
        private delegate void ProgressUpdateHandler(DependencyProperty dp, object value);

        /// <summary>
        /// Callable from any thread. The updateDelegate argument is always replaced, so callers
        /// pass null.
        /// </summary>
        private void UpdateProgressbar(ProgressUpdateHandler updateDelegate, int iValue)
        {
            try
            {
                // Wraps the DevExpress progress bar's SetValue, using the ValueProperty given in
                // the argument array below.
                updateDelegate = new ProgressUpdateHandler(barProgressDevice.SetValue);
                // A synchronous Invoke at Background priority, so the worker waits until the bar
                // is set. The count is converted to double, the type the Value property holds.
                this.Dispatcher.Invoke(updateDelegate, System.Windows.Threading.DispatcherPriority.Background, new Object[] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, (double)iValue });
                // Pumps the calling thread's dispatcher after the update.
                DoEvents();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UpdateProgressbar()", "Failed to update progress bar.", ex.ToString());
            }
        }

        /// <summary>
        /// Pushes a nested dispatcher frame on the current thread. The frame ends when a
        /// Background-priority callback clears Continue, so queued work of higher priority runs
        /// first.
        /// </summary>
        private void DoEvents()
        {
            // The frame is passed as the callback argument so the lambda can stop this exact
            // frame.
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
            // Background is a low priority, so this runs only after pending Normal and Render
            // items.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new SendOrPostCallback(x => { (x as System.Windows.Threading.DispatcherFrame).Continue = false; }), frame);
            // Blocks here, processing dispatcher messages, until the callback above sets Continue
            // to false.
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }
        #endregion

        #region Show Progress

        /// <summary>
        /// Matches ShowCurrentUpdateStatus so a call from another thread can be queued on the UI
        /// thread.
        /// </summary>
        private delegate void StatusUpdateHandler(string sTarget, string sMessage, bool isError);

        /// <summary>
        /// Callable from any thread. A call off the UI thread queues itself back onto the UI thread
        /// and returns at once, without waiting.
        /// </summary>
        protected void ShowCurrentUpdateStatus(string sTarget, string sMessage, Boolean isError)
        {
            // A call where both strings are empty adds nothing to the log.
            if (sTarget == string.Empty && sMessage == string.Empty)
                return;
            else if (!this.Dispatcher.CheckAccess())
            {
                // BeginInvoke passes sTarget as the first argument and the array as the rest, so
                // the handler gets all three parameters in order.
                this.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new StatusUpdateHandler(ShowCurrentUpdateStatus), sTarget,
                new object[] { sMessage, isError });
            }
            else
            {
                try
                {
                    // A new paragraph for every message, each with its own color.
                    plog = new Paragraph();
                    plog.LineHeight = 0.5;

                    // The "Done" marker from RunWorkerCompleted is shown on its own in black,
                    // without time or arrows.
                    if (sTarget == "Done")
                    {
                        plog.Foreground = Brushes.Black;
                        plog.Inlines.Add(sTarget);
                    }
                    else
                    {
                        // Red marks errors. The line reads as the time, then "--->", then the
                        // target, then "==>", then the message, for example "<time> ---> Door A
                        // ==> <message>".
                        plog.Foreground = (isError) ? Brushes.Red : Brushes.Black;
                        plog.Inlines.Add(clsFuncs.Process_Time(DateTime.Now) + " ---> " + sTarget + " ==> " + sMessage);
                    }

                    // InsertBefore needs an existing first block, so the first paragraph is
                    // appended. Later ones go on top, so the newest line is always first.
                    if (iFirstInit == 0)
                    {
                        log.Blocks.Add(plog);
                        iFirstInit++;
                    }
                    else
                        log.Blocks.InsertBefore(log.Blocks.FirstBlock, plog);

                    // Lets the new paragraph render before control goes back to the caller. Any
                    // exception from this block is ignored.
                    DoEvents();
                }
                catch { }        // ignore
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// Does nothing if MainWindow.IsServerConfigurationChange returns true.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // The form is locked before the transfer starts. StartTransfer or its completion
                // handler unlocks it.
                UpdateForm(false);
                StartTransfer();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainCommand_Execute()", "Error.", ex.ToString());
            }
        }

        /// <summary>
        /// Closes the window. The button is disabled while a transfer runs.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only clicks on a check box are handled. The box's parent must be a StackPanel inside a
        /// TreeViewItem, and any other layout throws and is logged.
        /// </summary>
        private void TreeViewItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox cb = e.Source as CheckBox;
                    StackPanel sp = cb.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;

                    tvi.IsSelected = true;

                    // Passes the opposite of the box's current IsChecked value to
                    // Device_SetChildCheckBox, then calls Device_ToggleParentCheckBox on the same
                    // item.
                    if (cb.IsChecked == true)
                    {
                        clsFuncs.Device_SetChildCheckBox(tvi, false);
                        clsFuncs.Device_ToggleParentCheckBox(tvi);
                    }
                    else
                    {
                        clsFuncs.Device_SetChildCheckBox(tvi, true);
                        clsFuncs.Device_ToggleParentCheckBox(tvi);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "TreeViewItem_MouseDown()", "when click on the treeViewItem.", ex.ToString());
            }
        }

        /// <summary>
        /// Selects the item under the right-click, whether the click hit its check box, the item
        /// itself or its image. Errors are ignored.
        /// </summary>
        private void TreeViewItem_RightMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Check boxes and images are expected inside a StackPanel that sits directly in
                // the TreeViewItem.
                if (e.Source is CheckBox)
                {
                    CheckBox cb = e.Source as CheckBox;
                    StackPanel sp = cb.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;

                    tvi.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem tvi = e.Source as TreeViewItem;
                    tvi.IsSelected = true;
                }
                else if (e.Source is Image)
                {
                    Image img = e.Source as Image;
                    StackPanel sp = img.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;

                    tvi.IsSelected = true;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs on every text change and passes the full search text to
        /// Device_SearchTreeViewItemContent.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Any error from the search is ignored, so typing never shows an error.
                clsFuncs.Device_SearchTreeViewItemContent(DeviceTreeView, txtSearch.Text);
            }
            catch
            {
                // ignore, it is a minor function error.
            }
        }
        #endregion

    }
}

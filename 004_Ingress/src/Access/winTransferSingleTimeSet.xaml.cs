/*
 * Sends the time-zone entries of one time set from the local database to the access devices ticked
 * in a tree and, when ADMS is selected, to the ADMS service. The constructor reads the operator's
 * role to set the title and audit label. OK_Click collects the ticked devices and picks one of two
 * UpdateTimeSegByDeviceLite overloads by role. Each overload loads its tables on the UI thread,
 * then a BackgroundWorker handles the devices one by one or in parallel, all adding to one failure
 * counter. The completion handler runs any ADMS step and shows the result; status lines are
 * marshalled to the UI thread and listed newest first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using AppLib.model;
using Ingress.Access;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

using Brushes = System.Windows.Media.Brushes;
using MessageBox = System.Windows.MessageBox;
using Image = System.Windows.Controls.Image;
using Button = System.Windows.Controls.Button;
using Point = System.Windows.Point;
using AppLib.IngressLib;
using System.ComponentModel;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Threading;
using System.Threading.Tasks;
using AppLib.core;
using zkemkeeper;
using Framework;
using AppLib.Data.api;
using AppLib.lib;
using TreeViewHelpers;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winTransferSingleTimeSet.xaml
    /// </summary>
    public partial class winTransferSingleTimeSet : DXWindow
    {
        #region variable
        /// <summary>
        /// Time set chosen by the caller; it is passed to the database queries as a string key.
        /// </summary>
        int TimeSetID;
        /// <summary>
        /// Stays 0 until the first status paragraph is written; ShowCurrentUpdateStatus uses it to
        /// choose between Add and InsertBefore.
        /// </summary>
        int AddRow = 0;

        /// <summary>
        /// Audit-trail action label written for each device, set per role in the constructor; the
        /// default role leaves it empty.
        /// </summary>
        String ActionPerformed = string.Empty;
        /// <summary>
        /// Set to true only for the ACCESS_ADMIN_ADMS role; InitialLoadValue reads it to decide
        /// whether the device tree starts expanded.
        /// </summary>
        bool isSyncTermTimeSegment = false;
        /// <summary>
        /// Document shown in rtbStatus; ShowCurrentUpdateStatus adds every status paragraph to it.
        /// </summary>
        FlowDocument mcFlowDoc = new FlowDocument();
        /// <summary>
        /// Most recent status paragraph; ShowCurrentUpdateStatus replaces it on each call.
        /// </summary>
        Paragraph par = new Paragraph();
        #endregion

        #region Constructor
        /// <summary>
        /// sTimeSet is only used in the window title, while iTimeSet becomes TimeSetID and picks
        /// the rows that are sent.
        /// </summary>
        public winTransferSingleTimeSet(string sTimeSet, int iTimeSet)
        {
            // Must run first, because the translation and InitialLoadValue calls below use
            // controls created from the XAML.
            InitializeComponent();

            ControlInvoker.TranslateVisualTreeControlValue(this);
            InitializeResourceLanguage();
            // Runs before TimeSetID and isSyncTermTimeSegment are assigned below, so it sees their
            // initial values.
            InitialLoadValue();

            TimeSetID = iTimeSet;

            //Multilanguage
            switch (((object[])MainWindow.mOperatorAcc.Tag)[(int)OPERATOR_TYPE.ROLE_TYPE].ToString())
            {
                // The role string comes from the operator's Tag object array at index
                // OPERATOR_TYPE.ROLE_TYPE; the same lookup in OK_Click decides which transfer
                // runs.
                case ROLE_TYPE.ACCESS_ADMIN:
                    this.Title = sTimeSet + " - " + clsFuncs.PopulateMultilangual(MULTILANG.SYNCHRONIZE_TIMEZONE);
                    ActionPerformed = Audit_Trail.SYNCHRONIZE_TIMEZONE;
                    break;

                case ROLE_TYPE.ACCESS_ADMIN_ALT:
                    this.Title = sTimeSet + " - " + clsFuncs.PopulateMultilangual(MULTILANG.TRANSFER_TIME_ZONE);
                    ActionPerformed = Audit_Trail.TRANSFER_TIME_ZONE;
                    break;

                case ROLE_TYPE.ACCESS_OPERATOR:
                    this.Title = clsFuncs.PopulateMultilangual(MULTILANG.SYNCHRONIZE_TIMEZONE);
                    ActionPerformed = Audit_Trail.SYNCHRONIZE_TIMEZONE;
                    break;
                // The ADMS-admin role uses a fixed English audit label and turns on
                // isSyncTermTimeSegment.
                case ROLE_TYPE.ACCESS_ADMIN_ADMS:
                    this.Title = sTimeSet + " - " + clsFuncs.PopulateMultilangual(MULTILANG.SYNCHRONIZE_TIMEZONE);
                    ActionPerformed = "Transfer Time Zone";
                    isSyncTermTimeSegment = true;
                    break;
                default:
                    this.Title = "Transfer Time Zone";
                    break;
            }

            // The box is tied to mcFlowDoc here, so every later status line lands in this
            // document.
            rtbStatus.Document = mcFlowDoc;
            rtbStatus.Document.Blocks.Clear();
        }
        #endregion

        #region Function

        /// <summary>
        /// Replaces the static labels with text in the operator's language through
        /// clsFuncs.PopulateMultilangual.
        /// </summary>
        void InitializeResourceLanguage()
        {
            grpLog.Header = clsFuncs.PopulateMultilangual(MULTILANG.STATUS);
            tblSearch.Text = clsFuncs.PopulateMultilangual(MULTILANG.SEARCH);

            btnOK.Content = clsFuncs.PopulateMultilangual(MULTILANG.OK);
            btnCancel.Content = clsFuncs.PopulateMultilangual(MULTILANG.CANCEL);
        }

        void InitialLoadValue()
        {
            // Expands or collapses the device tree depending on isSyncTermTimeSegment.
            if (isSyncTermTimeSegment) ControlInvoker.ExpandTreeView(DeviceTreeView);
            else ControlInvoker.CollapseTreeView(DeviceTreeView);

            // Gives the root items the checkbox item template; the group node below gets the same
            // style for its children.
            DeviceTreeView.ItemContainerStyle = this.FindResource("ItemCheckBox_DXStyle") as Style;

            // Item 0 must exist and be a TreeViewItem, since its properties are set without a null
            // check; it is treated as the device group.
            TreeViewItem treeGroup = DeviceTreeView.Items[0] as TreeViewItem;
            treeGroup.ItemContainerStyle = this.FindResource("ItemCheckBox_DXStyle") as Style;

            ControlInvoker.ApplySearchFilter(treeGroup);
            // Every device in the group starts ticked, so pressing OK at once sends to all of
            // them.
            ControlInvoker.SelectAllItem(treeGroup, true);

            // A second top-level node is optional; when present it only gets the search filter and
            // is not pre-ticked.
            if (DeviceTreeView.Items.Count > 1)
            {
                TreeViewItem treeUnassigned = DeviceTreeView.Items[1] as TreeViewItem;
                ControlInvoker.ApplySearchFilter(treeUnassigned);
            }
            rtbStatus.Document.Blocks.Clear();
        }

        /// <summary>
        /// Locks or unlocks the tree and both buttons; a transfer passes false at its start and
        /// true in its completion handler.
        /// </summary>
        void SetActiveStatus(bool flag)
        {
            DeviceTreeView.IsEnabled = flag;
            btnOK.IsEnabled = flag;
            btnCancel.IsEnabled = flag;
        }

        /// <summary>
        /// Handles the ACCESS_ADMIN role. The time set is loaded by TimeSetID. The time zones are
        /// loaded by time-set ID for the ADMS-admin role and by TZIndex for any other role. The
        /// rows are then pushed with TransferTimeZoneToDevice.
        /// </summary>
        void UpdateTimeSegByDeviceLite(List<DeviceInfo> _device, bool isADMS)
        {
            int iPercentCount = 1;
            int iFailed = 0;

            DataTable dtTimeSet = clsSQL.Access_GetTimeSet(TimeSetID.ToString());//Add
            // The role is read again here, so the query used depends on the logged-in operator and
            // not only on the caller.
            DataTable dtTimeZone = (((object[])MainWindow.mOperatorAcc.Tag)[(int)OPERATOR_TYPE.ROLE_TYPE].ToString() == ROLE_TYPE.ACCESS_ADMIN_ADMS) ?
                    clsSQL.Access_GetTimeZone_ByTimeSetID(TimeSetID.ToString()) : clsSQL.Access_GetTimeZone_ByTZIndex(TimeSetID.ToString());

            DependencyValueSetter updatePbDelegate = null;
            // One progress step per device plus one extra when ADMS is included; for example, 3
            // devices with ADMS give a maximum of 4.
            barProgressDevice.Maximum = _device.Count + (isADMS ? 1 : 0);

            Process_UpdateTimeSetByDevicesProgressBar(updatePbDelegate, 0);
            barProgressDevice.Visibility = Visibility.Visible;

            // Holds the tasks that are still running in the parallel path; the polling loop
            // removes each one as it finishes.
            List<Task> _task = new List<Task>();

            using (BackgroundWorker worker = new BackgroundWorker())
            {
                worker.DoWork += (s, args) =>
                {
                    // The worker thread gets the application's culture so that translated status
                    // text and formatting match the UI thread.
                    ControlInvoker.SetThreadCulture();

                    // A limit of 1 or less handles the devices one after another and moves the bar
                    // after each one.
                    if (SystemSettings.ConcurrentConnectSDK <= 1)
                    {
                        foreach (DeviceInfo newDevice in _device)
                        {
                            TransferTimeZoneToDevice(newDevice, dtTimeSet, dtTimeZone, ref iFailed);
                            Process_UpdateTimeSetByDevicesProgressBar(updatePbDelegate, iPercentCount);
                            iPercentCount++;
                        }
                    }
                    else
                    {
                        // The semaphore lets at most ConcurrentConnectSDK device transfers run at
                        // once. Every task is queued right away and waits on the semaphore before
                        // connecting.
                        using (SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(SystemSettings.ConcurrentConnectSDK))
                        {
                            foreach (DeviceInfo newDevice in _device)
                            {
                                // Each task captures its own newDevice from the foreach variable
                                // and adds to the shared iFailed through ref.
                                Task t = Task.Factory.StartNew(() =>
                                {
                                    concurrencySemaphore.Wait();
                                    try
                                    {
                                        TransferTimeZoneToDevice(newDevice, dtTimeSet, dtTimeZone, ref iFailed);
                                    }
                                    finally
                                    {
                                        concurrencySemaphore.Release();
                                    }
                                });
                                _task.Add(t);
                            }

                            // Spins until every task is done, taking one finished task per pass.
                            // The break after Remove stops the foreach from going on over a list
                            // that just changed. The semaphore is disposed only after this loop
                            // ends, so no task can still need to Release it.
                            while (true)
                            {
                                foreach (Task t in _task)
                                {
                                    if (t.IsCompleted)
                                    {
                                        Process_UpdateTimeSetByDevicesProgressBar(updatePbDelegate, iPercentCount);
                                        _task.Remove(t);
                                        iPercentCount++;
                                        break;
                                    }
                                }

                                // With an empty device list (possible when only ADMS is ticked),
                                // no tasks exist and the loop ends on its first pass.
                                if (_task.Count == 0) break;
                            }
                        }
                    }
                };

                // Runs on the thread that called RunWorkerAsync, the UI thread, after every device
                // is done, so touching the UI here needs no marshalling.
                worker.RunWorkerCompleted += async (s, args) =>
                {
                    if (isADMS)
                    {
                        // The ADMS push runs only after a successful login with the credentials
                        // held by MainWindow; a failed login is reported but does not add to
                        // iFailed.
                        if (await ADMSapi.LoginAsync(MainWindow.gAdmsUsername, MainWindow.gAdmsPassword, MainWindow.gAdmsDomainUrl))
                            iFailed += await ADMSUpdateTimeSegByDeviceLite(dtTimeSet, dtTimeZone);
                        else
                            ShowCurrentUpdateStatus("ADMS", clsFuncs.PopulateMultilangual(MULTILANG.ADMS_LOGIN_FAILED), true);
                    }

                    // Writes a plain "completed" line; the empty message is allowed because the
                    // target is not empty.
                    ShowCurrentUpdateStatus(Audit_Trail.COMPLETED, "", false);
                    barProgressDevice.Visibility = Visibility.Hidden;
                    SetActiveStatus(true);

                    string sOutputMessage = "";
                    // With failures, the text has the translated completed message, a blank line,
                    // and the failure template with COUNT_DEVICE replaced by the count; for
                    // example, 2 failures fill in "2".
                    if (iFailed > 0) sOutputMessage = clsFuncs.PopulateMultilangual(MULTILANG.COMPLETED) + Environment.NewLine + Environment.NewLine + clsFuncs.PopulateMultilangual(MULTILANG.FAILED_OF_COUNT_DEVICE).Replace(VARIABLES.COUNT_DEVICE, iFailed.ToString());
                    else sOutputMessage = clsFuncs.PopulateMultilangual(MULTILANG.COMPLETED);

                    MainWindow.ShowMessageBox(sOutputMessage, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                };

                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Sends the time-zone rows to one device and adds 1 to iFailed at most once for that
        /// device, whatever fails. Devices with ControllerFlag "1" get a server command. Any other
        /// device is reached directly through the zkemkeeper SDK.
        /// </summary>
        void TransferTimeZoneToDevice(DeviceInfo newDevice, DataTable dtTimeSet, DataTable dtTimeZone, ref int iFailed)
        {
            bool isConnected = false;
            bool isSuccess = true;

            try
            {
                // A device that fails the validity check is counted as failed and skipped before
                // any connection is tried.
                if (!clsFuncs.IsValidDevice(newDevice.DeviceID))
                {
                    ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.INVALID_DEVICE), true);
                    iFailed = iFailed + 1;
                    return;
                }

                if (newDevice.ControllerFlag == "1")
                {
                    // Controller devices get the whole time set turned into one time-zone string,
                    // which becomes a command for the server to send on.
                    string sTimeZone = clsFuncs.Controller_GetTimeZoneFromDataTable(dtTimeSet);
                    string sCommand = AppLib.core.Client.Client_SetTimezone(newDevice.DeviceID, sTimeZone);

                    // A command of "0" is treated as failure to build the command; no command is
                    // sent and the device counts as failed.
                    if (sCommand != "0")
                    {
                        MainWindow.SendCommandToServer(sCommand);
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.TIMEZONE) + " " + clsFuncs.PopulateMultilangual(MULTILANG.COMMAND_SENT_TO_SERVER), false);
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Access_TimeZone.ToString(), "Access", newDevice.DeviceID.ToString(), newDevice.DeviceName, "", "", "", ActionPerformed);
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.TIMEZONE) + " " + clsFuncs.PopulateMultilangual(MULTILANG.COMMAND_FAILED), true);
                        iFailed = iFailed + 1;
                    }
                }
                else
                {
                    CZKEMClass axCZKEM = new CZKEMClass();
                    ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.CONNECTING_TO_DEVICE), false);
                    // A new SDK object is made for each device, so parallel tasks never share a
                    // connection.
                    isConnected = clsFuncs.ConnectDevice(axCZKEM, newDevice);

                    if (isConnected)
                    {
                        string sSerialNumber = string.Empty;
                        // The serial number read from the device is checked against the stored
                        // activation; a mismatch disconnects, counts a failure and stops.
                        axCZKEM.GetSerialNumber(newDevice.MachineNo, out sSerialNumber);
                        if (!clsFuncs.IsDeviceActivationValid(newDevice.DeviceID, sSerialNumber))
                        {
                            ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.DEVICE_ACTIVATION_INVALID), true);
                            axCZKEM.Disconnect();
                            iFailed = iFailed + 1;
                            return;
                        }

                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Access_TimeZone.ToString(), "Access", newDevice.DeviceID.ToString(), newDevice.DeviceName, "", "", "", ActionPerformed);
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.DOWNLOADING_TO_DEVICE), false);

                        // Disabling the device during the writes depends on a system setting, but
                        // EnableDevice(true) below runs either way.
                        if (SystemSettings.IsEnableDeviceWorkingStatus) axCZKEM.EnableDevice(newDevice.MachineNo, false);

                        // Each row writes its TimeZone text to the TZIndex slot. A failed slot
                        // sets isSuccess to false, but the loop still writes the remaining rows.
                        foreach (DataRow row in dtTimeZone.Rows)
                        {
                            string sTZInfo = row["TimeZone"].ToString();
                            int iTZIndex = Convert.ToInt32(row["TZIndex"]);
                            if (!axCZKEM.SetTZInfo(newDevice.MachineNo, iTZIndex, sTZInfo)) isSuccess = false;
                        }

                        // All rows written gives a success line; any failed row counts the whole
                        // device as one failure.
                        if (isSuccess)
                            ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.DOWNLOADED_TO_DEVICE_OVER_COUNT_DEVICE).Replace(VARIABLES.COUNT_DEVICE, clsFuncs.PopulateMultilangual(MULTILANG.COUNT)), false);
                        else
                        {
                            ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.COMPLETE_WITH_ERROR_MSSG), true);
                            iFailed = iFailed + 1;
                        }

                        axCZKEM.EnableDevice(newDevice.MachineNo, true);
                        axCZKEM.Disconnect();
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.DISCONNECTED_FROM_DEVICE), false);
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.UNABLE_TO_CONNECT_DEVICE), true);
                        iFailed = iFailed + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception counts the device as failed and is written to the error log, so
                // one bad device does not stop the others.
                ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.COMPLETE_WITH_ERROR), true);
                iFailed = iFailed + 1;
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.ToString(), "TransferTimeZoneToDevice()", ex.ToString());
            }
        }

        /// <summary>
        /// Posts each time segment built from the two tables to ADMS and returns 0 or 1, so several
        /// failed segments still count once. A non-empty reply from AddAccTimeSeg means success.
        /// </summary>
        async Task<int> ADMSUpdateTimeSegByDeviceLite(DataTable dtTimeSet, DataTable dtTimeZone)
        {
            int iFailed = 0;
            try
            {
                bool isSufcessfulSync = true;
                List<AdmsAccTimeSeg> _admsTimeSeg = AppLib.Data.Function.ADMS_GetTimeZoneFromDataTable(dtTimeSet, dtTimeZone);
                // Relies on segment lp matching dtTimeSet row lp, since the reply is compared with
                // that row's Table_Index.
                for(int lp = 0;  lp < _admsTimeSeg.Count; lp++)
                {
                    _admsTimeSeg[lp].companyId = ADMSapi.CompanyId;
                    string isSuccess = await ADMSapi.AddAccTimeSeg(_admsTimeSeg[lp]);

                    if (!string.IsNullOrEmpty(isSuccess))
                    {
                        var data = dtTimeSet.Rows[lp]["Table_Index"].ToString();
                        // When ADMS returns a value that differs from the row's local Table_Index,
                        // the local time set is updated to that value.
                        if (data != isSuccess)
                        {
                            AppLib.Data.Function.Access_UpdateTimeSet(dtTimeSet.Rows[lp]["Table_Index"].ToString(), isSuccess);
                        }

                    }
                    else
                    {
                        // An empty reply marks the sync as failed but does not stop the rest of
                        // the segments.
                        isSufcessfulSync = false;
                    }
                }

                if (isSufcessfulSync)
                {
                    ShowCurrentUpdateStatus(Audit_Trail.COMPLETED, clsFuncs.PopulateMultilangual(MULTILANG.DOWNLOADED_TO_DEVICE_OVER_COUNT_DEVICE).Replace(VARIABLES.COUNT_DEVICE, clsFuncs.PopulateMultilangual(MULTILANG.COUNT)), false);
                }
                else
                {
                    iFailed++;
                    ShowCurrentUpdateStatus(Audit_Trail.COMPLETED, clsFuncs.PopulateMultilangual(MULTILANG.COMPLETE_WITH_ERROR_MSSG), true);
                }
                _admsTimeSeg = null;
            }
            catch (Exception ex)
            {
                ShowCurrentUpdateStatus(Audit_Trail.COMPLETED, clsFuncs.PopulateMultilangual(MULTILANG.COMPLETE_WITH_ERROR), true);
                iFailed++;
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.ToString(), "UpdateTimeSegByDeviceLite()", ex.ToString());
            }
            return iFailed;
        }


        /// <summary>
        /// Handles the ACCESS_ADMIN_ALT role (flag true: time zones by time-zone ID) and the
        /// ACCESS_ADMIN_ADMS role (flag false: by TZIndex, no ADMS step). It loads the whole
        /// time-set table, not one time set. Its worker flow is the same as the other overload, but
        /// it calls SyncTimeZoneToDevice.
        /// </summary>
        void UpdateTimeSegByDeviceLite(List<DeviceInfo> _device, bool isSyncTermTimeSegment, bool isADMS)
        {
            int iPercentCount = 1;
            int iFailed = 0;

            DataTable dtTimeSet = clsSQL.Access_GetTimeSet();

            DataTable dtTimeZone = isSyncTermTimeSegment ?
                    clsSQL.Access_GetTimeZone_ByTimeZoneID(TimeSetID.ToString()) : clsSQL.Access_GetTimeZone_ByTZIndex(TimeSetID.ToString());

            DependencyValueSetter updatePbDelegate = null;
            // Same progress sizing as the other overload: one step per device plus one when ADMS
            // is included.
            barProgressDevice.Maximum = _device.Count + (isADMS ? 1 : 0);

            Process_UpdateTimeSetByDevicesProgressBar(updatePbDelegate, 0);
            barProgressDevice.Visibility = Visibility.Visible;

            List<Task> _task = new List<Task>();

            using (BackgroundWorker worker = new BackgroundWorker())
            {
                worker.DoWork += (s, args) =>
                {
                    if (SystemSettings.ConcurrentConnectSDK <= 1)
                    {
                        foreach (DeviceInfo newDevice in _device)
                        {
                            SyncTimeZoneToDevice(newDevice, dtTimeSet, dtTimeZone, ref iFailed);
                            Process_UpdateTimeSetByDevicesProgressBar(updatePbDelegate, iPercentCount);
                            iPercentCount++;
                        }
                    }
                    else
                    {
                        // Same semaphore limit and completion polling as the other overload; the
                        // semaphore is kept until the task list is empty.
                        using (SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(SystemSettings.ConcurrentConnectSDK))
                        {
                            foreach (DeviceInfo newDevice in _device)
                            {
                                Task t = Task.Factory.StartNew(() =>
                                {
                                    concurrencySemaphore.Wait();
                                    try
                                    {
                                        SyncTimeZoneToDevice(newDevice, dtTimeSet, dtTimeZone, ref iFailed);
                                    }
                                    finally
                                    {
                                        concurrencySemaphore.Release();
                                    }
                                });
                                _task.Add(t);
                            }

                            while (true)
                            {
                                foreach (Task t in _task)
                                {
                                    if (t.IsCompleted)
                                    {
                                        Process_UpdateTimeSetByDevicesProgressBar(updatePbDelegate, iPercentCount);
                                        _task.Remove(t);
                                        iPercentCount++;
                                        break;
                                    }
                                }

                                if (_task.Count == 0) break;
                            }
                        }
                    }
                };

                worker.RunWorkerCompleted += async (s, args) =>
                {
                    // The ADMS step here writes only holiday windows into the existing ADMS
                    // segments. It needs no login call.
                    if (isADMS)
                    {
                        iFailed += await ADMSSyncHolidayTimeSeg(dtTimeSet, dtTimeZone);
                    }

                    ShowCurrentUpdateStatus(Audit_Trail.COMPLETED, "", false);
                    barProgressDevice.Visibility = Visibility.Hidden;
                    SetActiveStatus(true);

                    string sOutputMessage = "";
                    if (iFailed > 0) sOutputMessage = clsFuncs.PopulateMultilangual(MULTILANG.COMPLETED) + Environment.NewLine + Environment.NewLine + clsFuncs.PopulateMultilangual(MULTILANG.FAILED_OF_COUNT_DEVICE).Replace(VARIABLES.COUNT_DEVICE, iFailed.ToString());
                    else sOutputMessage = clsFuncs.PopulateMultilangual(MULTILANG.COMPLETED);

                    MainWindow.ShowMessageBox(sOutputMessage, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                };

                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Follows the same steps and failure counting as TransferTimeZoneToDevice: controller
        /// command or SDK connect, activation check, per-row SetTZInfo, re-enable and disconnect.
        /// The error-log tag is the only difference.
        /// </summary>
        void SyncTimeZoneToDevice(DeviceInfo newDevice, DataTable dtTimeSet, DataTable dtTimeZone, ref int iFailed)
        {
            bool isConnected = false;
            bool isSuccess = true;

            try
            {
                if (!clsFuncs.IsValidDevice(newDevice.DeviceID))
                {
                    ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.INVALID_DEVICE), true);
                    iFailed = iFailed + 1;
                    return;
                }

                if (newDevice.ControllerFlag == "1")
                {
                    string sTimeZone = clsFuncs.Controller_GetTimeZoneFromDataTable(dtTimeSet);
                    string sCommand = AppLib.core.Client.Client_SetTimezone(newDevice.DeviceID, sTimeZone);

                    if (sCommand != "0")
                    {
                        MainWindow.SendCommandToServer(sCommand);
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.TIMEZONE) + " " + clsFuncs.PopulateMultilangual(MULTILANG.COMMAND_SENT_TO_SERVER), false);
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Access_TimeZone.ToString(), "Access", newDevice.DeviceID.ToString(), newDevice.DeviceName, "", "", "", ActionPerformed);
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.TIMEZONE) + " " + clsFuncs.PopulateMultilangual(MULTILANG.COMMAND_FAILED), true);
                        iFailed = iFailed + 1;
                    }
                }
                else
                {
                    CZKEMClass axCZKEM = new CZKEMClass();
                    ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.CONNECTING_TO_DEVICE), false);
                    isConnected = clsFuncs.ConnectDevice(axCZKEM, newDevice);

                    if (isConnected)
                    {
                        string sSerialNumber = string.Empty;
                        axCZKEM.GetSerialNumber(newDevice.MachineNo, out sSerialNumber);
                        if (!clsFuncs.IsDeviceActivationValid(newDevice.DeviceID, sSerialNumber))
                        {
                            ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.DEVICE_ACTIVATION_INVALID), true);
                            axCZKEM.Disconnect();
                            iFailed = iFailed + 1;
                            return;
                        }

                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Access_TimeZone.ToString(), "Access", newDevice.DeviceID.ToString(), newDevice.DeviceName, "", "", "", ActionPerformed);
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.DOWNLOADING_TO_DEVICE), false);

                        if (SystemSettings.IsEnableDeviceWorkingStatus) axCZKEM.EnableDevice(newDevice.MachineNo, false);

                        // As in the transfer path, every TZIndex slot in dtTimeZone is written,
                        // even after one fails.
                        foreach (DataRow row in dtTimeZone.Rows)
                        {
                            string sTZInfo = row["TimeZone"].ToString();
                            int iTZIndex = Convert.ToInt32(row["TZIndex"]);
                            if (!axCZKEM.SetTZInfo(newDevice.MachineNo, iTZIndex, sTZInfo)) isSuccess = false;
                        }

                        if (isSuccess)
                            ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.DOWNLOADED_TO_DEVICE_OVER_COUNT_DEVICE).Replace(VARIABLES.COUNT_DEVICE, clsFuncs.PopulateMultilangual(MULTILANG.COUNT)), false);
                        else
                        {
                            iFailed = iFailed + 1;
                            ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.COMPLETE_WITH_ERROR_MSSG), true);
                        }

                        axCZKEM.EnableDevice(newDevice.MachineNo, true);
                        axCZKEM.Disconnect();
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.DISCONNECTED_FROM_DEVICE), false);
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.UNABLE_TO_CONNECT_DEVICE), true);
                        iFailed = iFailed + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual(MULTILANG.COMPLETE_WITH_ERROR), true);
                iFailed = iFailed + 1;
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.ToString(), "SyncTimeZoneToDevice()", ex.ToString());
            }
        }

        /// <summary>
        /// Takes the holiday window from the first time-zone row and writes it into every named
        /// ADMS time segment except the "Normal setting" and "Empty" ones. Returns 0 or 1. An empty
        /// dtTimeZone counts as one failure.
        /// </summary>
        async Task<int> ADMSSyncHolidayTimeSeg(DataTable dtTimeSet, DataTable dtTimeZone)
        {
            int iFailed = 0;
            try
            {
                if (dtTimeZone.Rows.Count > 0)
                {
                    // The holiday field is expected to hold at least eight digits, start then end
                    // time; the default day name is swapped for a preset start-time constant
                    // first.
                    String cHoildayDay = dtTimeZone.Rows[0]["TimeZoneHolidayStartTime"].ToString();
                    if (cHoildayDay == SYSTEM_CONSTRAINTS.TimeZoneDefaultDayName)
                    {
                        cHoildayDay = SYSTEM_CONSTRAINTS.TimeZoneSHolidayStartTime;
                    }

                    // Splits the eight digits into two clock times; for example, "08001730" gives
                    // adm1 "08:00" and adm2 "17:30".
                    var adm1 = cHoildayDay.Substring(0, 2) + ":" + cHoildayDay.Substring(2, 2);
                    var adm2 = cHoildayDay.Substring(4, 2) + ":" + cHoildayDay.Substring(6, 2);

                    var holidayType = dtTimeZone.Rows[0]["HolidayType"].ToString();
                    int holidayOption = 1;
                    // Maps the stored holiday type to 1, 2 or 3; a type that matches no case stays
                    // at 1 and fills the type-1 fields.
                    switch (holidayType)
                    {
                        case AccHolidayType.TYPE_1:
                            holidayOption = 1;
                            break;
                        case AccHolidayType.TYPE_2:
                            holidayOption = 2;
                            break;
                        case AccHolidayType.TYPE_3:
                            holidayOption = 3;
                            break;
                    }

                    // Reads every segment currently on ADMS, so the holiday window is applied to
                    // the server's data and not to the local rows.
                    var _admsTimeSeg = await ADMSapi.GetAllAccTimeSeg();
                    bool isSufcessfulSync = true;
                    foreach (var item in _admsTimeSeg)
                    {
                        // update empty value related holiday
                        if (item.name != "Normal setting" && item.name != "Empty")
                        {
                            // Only the first start and end pair of the chosen holiday type is
                            // overwritten; the other fields of the segment are posted back
                            // unchanged.
                            if (holidayOption == 2)
                            {
                                item.holidayType2Start1 = adm1;
                                item.holidayType2End1 = adm2;
                            }
                            else if (holidayOption == 3)
                            {
                                item.holidayType3Start1 = adm1;
                                item.holidayType3End1 = adm2;
                            }
                            else
                            {
                                item.holidayType1Start1 = adm1;
                                item.holidayType1End1 = adm2;
                            }

                            // An empty reply marks the sync as failed but does not stop the other
                            // segments.
                            string isSuccess = await ADMSapi.AddAccTimeSeg(item);

                            if (string.IsNullOrEmpty(isSuccess))
                            {
                                isSufcessfulSync = false;
                            }
                        }
                    }

                    if (isSufcessfulSync)
                        ShowCurrentUpdateStatus(Audit_Trail.COMPLETED, clsFuncs.PopulateMultilangual(MULTILANG.DOWNLOADED_TO_DEVICE_OVER_COUNT_DEVICE).Replace(VARIABLES.COUNT_DEVICE, clsFuncs.PopulateMultilangual(MULTILANG.COUNT)), false);
                    else
                    {
                        iFailed++;
                        ShowCurrentUpdateStatus(Audit_Trail.COMPLETED, clsFuncs.PopulateMultilangual(MULTILANG.SYNC_HOLIDAY_SETTINGS_FAILED), true);
                    }
                    _admsTimeSeg = null;

                }
                else
                {
                    ShowCurrentUpdateStatus(Audit_Trail.COMPLETED, clsFuncs.PopulateMultilangual(MULTILANG.COMPLETE_WITH_ERROR_MSSG), true);
                    iFailed++;
                }

            }
            catch (Exception ex)
            {
                ShowCurrentUpdateStatus(Audit_Trail.COMPLETED, clsFuncs.PopulateMultilangual(MULTILANG.COMPLETE_WITH_ERROR), true);
                iFailed++;
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.ToString(), "UpdateTimeSegByDeviceLite()", ex.ToString());
            }
            return iFailed;
        }
  
        /// <summary>
        /// Moves the progress bar to basevalue from any thread. It builds its own delegate to
        /// SetValue and calls it synchronously at Background priority on the window's dispatcher,
        /// then pumps the current dispatcher. Errors are logged and not rethrown, so a progress
        /// failure never stops a device loop.
        /// </summary>
        void Process_UpdateTimeSetByDevicesProgressBar(DependencyValueSetter updatePb, int basevalue)
        {
            try
            {
                updatePb = new DependencyValueSetter(barProgressDevice.SetValue);
                Dispatcher.Invoke(updatePb, System.Windows.Threading.DispatcherPriority.Background, new object[] { ProgressBarEdit.ValueProperty, Convert.ToDouble(basevalue) });
                DoEvents();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.ToString(), "Process_UpdateTimeSetByDevicesProgressBar()", ex.ToString());
            }
        }

        /// <summary>
        /// Pushes a nested dispatcher frame that ends when a Background-priority callback runs, so
        /// any pending work of higher priority on the calling thread's dispatcher, such as
        /// rendering, is done first.
        /// </summary>
        void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new SendOrPostCallback((arg) => { var f = arg as DispatcherFrame; f.Continue = false; }), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Adds one line to the status box. Calls from other threads are posted to the UI thread
        /// with BeginInvoke and return at once. Lines are placed at the top, newest first.
        /// </summary>
        protected void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError)
        {
            // A call with both parts empty writes nothing.
            if (sTarget == string.Empty && sMessage == string.Empty)
                return;

            if (!Dispatcher.CheckAccess())
            {
                StatusUpdateHandler updatePbDelegate = new StatusUpdateHandler(ShowCurrentUpdateStatus);
                // The delegate points back to this method, so on the UI thread the call takes the
                // else branch below.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, updatePbDelegate, sTarget, sMessage, isError);
            }
            else
            {
                try
                {
                    par = new Paragraph();
                    par.LineHeight = 0.5;

                    // A COMPLETED target is shown on its own in black, with no timestamp, and the
                    // message is ignored; other lines read "time - target : message" in red for
                    // errors and black otherwise.
                    if (sTarget == Audit_Trail.COMPLETED)
                    {
                        par.Foreground = Brushes.Black;
                        par.Inlines.Add(sTarget);
                    }
                    else
                    {
                        par.Foreground = (isError) ? Brushes.Red : Brushes.Black;
                        par.Inlines.Add(clsFuncs.Process_Time(DateTime.Now) + " - " + sTarget + " : " + sMessage);
                    }

                    // The first paragraph is added with Add, since an empty document has no
                    // FirstBlock to insert before; later ones go in front of the current first
                    // block.
                    if (AddRow == 0)
                    {
                        mcFlowDoc.Blocks.Add(par);
                        AddRow++;
                    }
                    else
                        mcFlowDoc.Blocks.InsertBefore(mcFlowDoc.Blocks.FirstBlock, par);

                    // Pumps the dispatcher so the new line is drawn while long work is still
                    // running.
                    DoEvents();

                }
                catch { }
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Collects the ticked devices and the ADMS tick from the tree, disables the UI and starts
        /// the transfer for the operator's role. A server configuration change stops it before
        /// anything happens.
        /// </summary>
        void OK_Click(Object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            bool isADMS = false;

            try
            {
                List<DeviceInfo> _device = ControlInvoker.GetListOfDevicesFromDataGridTreeView(DeviceTreeView, ref isADMS);
                // An empty device list is accepted when ADMS is ticked, so an ADMS-only run is
                // allowed.
                if (_device.Count == 0 && !isADMS)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(MULTILANG.PLEASE_SELECT_DEVICE), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
			        return;
                }

                SetActiveStatus(false);

                switch (((object[])MainWindow.mOperatorAcc.Tag)[(int)OPERATOR_TYPE.ROLE_TYPE].ToString())
                {
                    case ROLE_TYPE.ACCESS_ADMIN:
                        UpdateTimeSegByDeviceLite(_device, isADMS);
                        break;

                    case ROLE_TYPE.ACCESS_ADMIN_ALT:
                        // ACCESS_ADMIN_ALT passes true, so this overload loads time zones by
                        // time-zone ID.
                        UpdateTimeSegByDeviceLite(_device, true, isADMS);
                        break;
                    case ROLE_TYPE.ACCESS_ADMIN_ADMS:
                        // The ADMS-admin role passes isADMS as false here, so its run never
                        // includes the ADMS step even if ADMS is ticked.
                        UpdateTimeSegByDeviceLite(_device, false, false);
                        break;
                    default:
                        // Roles with no transfer unlock the window again at once; nothing is sent.
                        SetActiveStatus(true);
                        break;
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.ToString(), "winTransferSingleTimeSet.OK_Click()", ex.ToString());
            }
        }

        void Cancel_Click(Object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// On a click on a tree checkbox, selects its item and calls SelectAllItem with the
        /// opposite of the box's current IsChecked value, then refreshes the parent's checkbox. The
        /// code assumes the checkbox sits in a StackPanel inside a TreeViewItem; any other layout
        /// throws, and the error is logged.
        /// </summary>
        private void MouseButtonLeftClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox ex = e.Source as CheckBox;
                    StackPanel sp = ex.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;
                    tvi.IsSelected = true;

                    if (ex.IsChecked == true)
                    {
                        ControlInvoker.SelectAllItem(tvi, false);
                        ControlInvoker.UpdateParentCheckBox(tvi);
                    }
                    else
                    {
                        ControlInvoker.SelectAllItem(tvi, true);
                        ControlInvoker.UpdateParentCheckBox(tvi);
                    }
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.ToString(), "MouseButtonLeftClick()", ex.ToString());
            }
        }

        /// <summary>
        /// Selects the tree item under a right-click, whether the click landed on its checkbox, its
        /// image or the item itself. The checkbox and image cases climb two parents, as in the
        /// left-click handler; errors are swallowed.
        /// </summary>
        private void MouseButtonRightClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox ex = e.Source as CheckBox;
                    StackPanel sp = ex.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;
                    tvi.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem ex = e.Source as TreeViewItem;
                    ex.IsSelected = true;
                }
                else if (e.Source is Image)
                {
                    Image ex = e.Source as Image;
                    StackPanel sp = ex.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;
                    tvi.IsSelected = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs the tree search filter again on every keystroke, with the current search text.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ControlInvoker.SetTreeViewSearchFilter(DeviceTreeView, txtSearch.Text);
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// Matches DependencyObject.SetValue(DependencyProperty, object) so that the progress bar's
        /// value can be set through Dispatcher.Invoke.
        /// </summary>
        private delegate void DependencyValueSetter(DependencyProperty dp, object value);

        /// <summary>
        /// Matches ShowCurrentUpdateStatus so that it can post itself to the UI thread with
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void StatusUpdateHandler(string sTarget, string sMessage, bool isError);
    }
}

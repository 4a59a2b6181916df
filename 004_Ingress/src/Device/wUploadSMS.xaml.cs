/*
 * Shows a dialog that either uploads all stored SMS schedule messages to the checked devices or
 * clears terminal or staff SMS on them, chosen by the two constructor flags. The constructor
 * builds a one-level checkbox tree from clsFuncs.GetSMSTerminalList, and the click handler keeps
 * the parent checkbox and the OK button in step with the children. Pressing OK locks the window
 * and starts one task per checked device, throttled by a SemaphoreSlim, while the UI thread polls
 * those tasks and pumps the dispatcher. Each task connects through a zkemkeeper CZKEMClass and
 * sends its progress and a timestamped log back to the UI through dispatcher-marshalled helpers.
 * The log is then reachable by clicking the device's info image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;

using AppLib;
using AppLib.lib;
using zkemkeeper;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Device
{
    public partial class wUploadSMS : DXWindow
    {
        /// <summary>
        /// mIsWriteSMS picks upload (true) or delete (false). mIsTerminalSMS matters only for
        /// delete: it picks ClearSMS over ClearUserSMS and the matching label.
        /// </summary>
        private bool mIsWriteSMS, mIsTerminalSMS;
        /// <summary>
        /// Set only by DisableWindow, and read by Window_Closing to refuse closing while devices
        /// are being processed.
        /// </summary>
        private bool mIsWindowDisable;
        /// <summary>
        /// Device rows loaded in LoadTreeView. The worker methods look up each checked device's
        /// connection settings here by the Id stored in the tree item's Tag.
        /// </summary>
        private DataTable mDataDeviceList;

        public wUploadSMS(bool isWriteSMS, bool isTerminalSMS)
        {
            // The flags must be stored before PopulateMultilangual runs, because that method reads
            // them to choose the title, message and button texts.
            InitializeComponent();
            this.mIsWriteSMS = isWriteSMS;
            this.mIsTerminalSMS = isTerminalSMS;
            Ingress.Helpers.AppHelper.InitializeWindow(this);
            PopulateMultilangual();
            LoadTreeView();
        }

        /// <summary>
        /// In upload mode the OK button reads "Start". In delete mode it reads "Delete All", and
        /// the message names terminal or staff SMS according to mIsTerminalSMS.
        /// </summary>
        protected void PopulateMultilangual()
        {
            if (mIsWriteSMS)
            {
                Title = clsFuncs.PopulateMultilangual("Upload SMS");
                lblMsg.Text = clsFuncs.PopulateMultilangual("Click the [ Start ] button to upload all SMS to the associated devices below.");
                btnOK.Content = clsFuncs.PopulateMultilangual("Start");
            }
            else
            {
                Title = clsFuncs.PopulateMultilangual("Delete SMS");
                if (mIsTerminalSMS)
                    lblMsg.Text = clsFuncs.PopulateMultilangual("Click the [ Start ] button to delete all Terminal SMS.");
                else
                    lblMsg.Text = clsFuncs.PopulateMultilangual("Click the [ Start ] button to delete all Staff SMS.");
                btnOK.Content = clsFuncs.PopulateMultilangual("Delete All");
            }
            btnCanel.Content = clsLanguage.Label_Cancel;
        }

        protected void LoadTreeView()
        {
            string sSite = clsFuncs.PopulateMultilangual("Sites (Devices)");
            // Every tree item, parent and children, shares the MyTreeViewItemStyle container style
            // from the window resources.
            Style itemStyle = this.FindResource("MyTreeViewItemStyle") as Style;
            treeView.Items.Clear();

            // PARENT Item
            TreeViewItem parentItem = new TreeViewItem();
            // The root item's checkbox is created with true and wired to the same click handler as
            // the children, so clicking either level goes through SelectDeselectAllChildItem.
            parentItem.Header = TreeViewHelpers.ControlInvoker.CreateCheckBoxWith_HeaderText("PARENT", sSite, true, new RoutedEventHandler(parentCheckBox_Click));
            // Tag layout is { key, display text, unused slot, marker }. Slot 3 is what
            // SelectDeselectAllChildItem compares against "PARENT".
            parentItem.Tag = new object[] { "PARENT", sSite, null, "RELALLSELECTION" };
            parentItem.ItemContainerStyle = itemStyle;
            parentItem.IsExpanded = true;
            treeView.Items.Add(parentItem);

            // CHILDREN Items
            DataTable dtList = mDataDeviceList = clsFuncs.GetSMSTerminalList();
            try
            {
                foreach (DataRow dr in mDataDeviceList.Rows)
                {
                    TreeViewItem childItem = new TreeViewItem();
                    // A device counts as active only when its IsActive column, as text, equals
                    // clsDefaultValue.Common_Is_Active_Value.
                    bool isValidName = dr[clsDevice.Field_IsActive].ToString() == clsDefaultValue.Common_Is_Active_Value;
                    bool isValidDevice = false;
                    // On ProfessionalPlus every module type is accepted. On other editions RFID
                    // and Wiegand 26-bit modules are always rejected, and any other module is
                    // rejected only when its serial number equals RFID_Terminal_SerialNo.
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ProfessionalPlus)
                        isValidDevice = true;
                    else
                    {
                        if (clsCommon.ToInt(dr[clsDevice.Field_DeviceModuleID].ToString()) != (int)TerminalModuleType.RFID &&
                             clsCommon.ToInt(dr[clsDevice.Field_DeviceModuleID].ToString()) != (int)TerminalModuleType.Wiegand_26_Bits_reader)
                        {
                            isValidDevice = dr[clsDevice.Field_SerialNo].ToString() != clsDefaultValue.RFID_Terminal_SerialNo;
                        }
                    }

                    // Rows that are both active and accepted get an "ACTIVECHILD" checkbox created
                    // with true. All others get "NORMALCHILD" with false, and
                    // SelectDeselectAllChildItem skips disabled checkboxes when selecting all.
                    if (isValidName && isValidDevice)
                    {
                        childItem.Header = TreeViewHelpers.ControlInvoker.CreateCheckBoxWith_HeaderText("ACTIVECHILD", dr[clsDevice.Field_Name].ToString(), true, new RoutedEventHandler(parentCheckBox_Click));
                    }
                    else
                    {
                        childItem.Header = TreeViewHelpers.ControlInvoker.CreateCheckBoxWith_HeaderText("NORMALCHILD", dr[clsDevice.Field_Name].ToString(), false, new RoutedEventHandler(parentCheckBox_Click));
                    }
                    // The child Tag carries the device Id in slot 0. The worker threads use it to
                    // build the DataTable.Select filter, so it must match Field_Id in
                    // mDataDeviceList.
                    childItem.Tag = new object[] { dr[clsDevice.Field_Id].ToString(), dr[clsDevice.Field_Name].ToString(), null, "CHILD" };
                    childItem.ItemContainerStyle = itemStyle;
                    parentItem.Items.Add(childItem);
                }
            }
            finally
            {
                if (dtList != null) dtList.Dispose();
            }
        }

        /// <summary>
        /// Resolves the clicked checkbox to the TreeViewItem that contains it and marks the event
        /// handled. Any exception during the update is swallowed, so a failed lookup leaves the
        /// tree as it was.
        /// </summary>
        private void parentCheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem parent = Ingress.Classes.TreeViewControlHelper.FindParentTreeViewItem((DependencyObject)sender);
                if (parent != null)
                {
                    // Focusing the owning item makes the clicked row the current item in the tree.
                    parent.Focus();
                    e.Handled = true;
                    SelectDeselectAllChildItem(parent, sender as CheckBox);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the OK button state from scratch. The button starts disabled and is enabled
        /// again only when at least one device ends up checked.
        /// </summary>
        protected void SelectDeselectAllChildItem(TreeViewItem parent, CheckBox chk)
        {
            btnOK.IsEnabled = false;
            // Only the marker value "PARENT" takes the select/deselect-all branch. Any other
            // marker is handled as a click on a child.
            string relaType = ((object[])parent.Tag)[3].ToString();
            if (relaType == "PARENT")
            {
                if (chk.IsChecked == true) // SELECT ALL
                {
                    foreach (TreeViewItem item in parent.Items)
                    {
                        CheckBox o = TreeViewHelpers.ControlInvoker.GetCheckBox_OrNull(item);
                        // Disabled child checkboxes stay unchecked on select-all, so inactive or
                        // rejected devices are never queued. For example, with three children of
                        // which one is disabled, only two get checked.
                        if (o.IsEnabled == true)
                            o.IsChecked = true;
                    }
                    btnOK.IsEnabled = true;
                }
                else // DESELECT ALL
                {
                    foreach (TreeViewItem item in parent.Items)
                    {
                        // Deselect-all resets every child, disabled or not. OK stays disabled
                        // because it was switched off at the top of the method.
                        TreeViewHelpers.ControlInvoker.SetCheckBox_WithDefaultValue(item, false);
                    }
                }
            }
            else
            {
                // For a child click, parent is the child's own item and its Parent is the root
                // item holding all siblings.
                TreeViewItem grandParent = parent.Parent as TreeViewItem;
                bool allCHK = true;

                if (chk.IsChecked == true)
                {
                    foreach (TreeViewItem item in grandParent.Items)
                    {
                        CheckBox o = TreeViewHelpers.ControlInvoker.GetCheckBox_OrNull(item);
                        // The root is ticked only when no enabled sibling is unchecked. With three
                        // enabled children where two are already checked, checking the third
                        // leaves allCHK true and ticks the root.
                        if (o.IsEnabled == true && o.IsChecked == false) { allCHK = false; break; }
                    }
                    TreeViewHelpers.ControlInvoker.SetCheckBox_WithDefaultValue(grandParent, allCHK);
                }
                else
                {
                    TreeViewHelpers.ControlInvoker.SetCheckBox_WithDefaultValue(grandParent, false);
                }

                // OK is enabled as soon as any sibling reports checked, whichever way the clicked
                // box went.
                foreach (TreeViewItem item in grandParent.Items)
                {
                    if (TreeViewHelpers.ControlInvoker.IsTreeItemChecked(item) == true)
                    {
                        btnOK.IsEnabled = true;
                        break;
                    }
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // While processing runs, the close request is cancelled, so the window cannot close
            // over running worker tasks.
            if (mIsWindowDisable)
            {
                e.Cancel = true;
            }
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// All the work runs synchronously on the UI thread. The Start methods return only after
        /// every device task has finished, and they keep the UI responsive by pumping the
        /// dispatcher inside their polling loops.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            DisableWindow(true);
            if (mIsWriteSMS)
            {
                StartUploadSMS();
            }
            else
            {
                StartEraseSMS();
            }
            DisableWindow(false);
            // After a run the Cancel button is relabelled "Finish". It still closes the dialog
            // with DialogResult false through Button_Cancel_Click.
            btnCanel.Content = clsFuncs.PopulateMultilangual("Finish");
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Toggles the busy flag and the enabled state of both buttons and the tree together.
        /// DoEvents makes the change render right away, before the long work starts on the same
        /// thread.
        /// </summary>
        protected void DisableWindow(bool disable)
        {
            if (disable)
            {
                mIsWindowDisable = true;
                btnCanel.IsEnabled = false;
                btnOK.IsEnabled = false;
                treeView.IsEnabled = false;
            }
            else
            {
                mIsWindowDisable = false;
                btnCanel.IsEnabled = true;
                btnOK.IsEnabled = true;
                treeView.IsEnabled = true;
            }
            DoEvents();
        }

        #region Write SMS

        /// <summary>
        /// Loads every SMS schedule row once and shares that table with all device tasks. When it
        /// has no rows, no task starts and the progress displays stay as they were.
        /// </summary>
        protected void StartUploadSMS()
        {
            try
            {
                using (DataTable dtData = clsFuncs.GetAllTerminalSMS())
                {
                    if (dtData.Rows.Count > 0)
                    {
                        List<Task> listTask = new List<Task>();
                        TreeViewItem parentItem = treeView.Items[0] as TreeViewItem;
                        // ConcurrentConnectSDK caps how many devices are talked to at once. With a
                        // cap of 3 and five checked devices, three tasks run and two block in Wait
                        // until a slot is released.
                        using (SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(IngressLib.SystemSettings.ConcurrentConnectSDK))
                        {
                            foreach (TreeViewItem childItem in parentItem.Items)
                            {
                                if (TreeViewHelpers.ControlInvoker.IsTreeItemChecked(childItem) == true)
                                {
                                    // These locals are declared inside the loop, so each task's
                                    // lambda captures its own progress bar, info image and tag
                                    // rather than the last iteration's.
                                    object[] objTag = childItem.Tag as object[];
                                    ProgressBarEdit prgBar = TreeViewHelpers.ControlInvoker.GetProgressBarEdit_OrNull(childItem);
                                    Image imgInfo = TreeViewHelpers.ControlInvoker.GetImageInformation_OrNull(childItem);
                                    // The info image is hidden before the task starts, so an old
                                    // log from an earlier run is not shown while the device is
                                    // reprocessed.
                                    imgInfo.Visibility = Visibility.Collapsed;
                                    Task t = Task.Factory.StartNew(() =>
                                    {
                                        // Release sits in finally so a slot is returned even when
                                        // the device work throws. Otherwise the waiting tasks
                                        // would block forever and the polling loop would never
                                        // end.
                                        concurrencySemaphore.Wait();
                                        try
                                        {
                                            Thread_StartUploadSMS(prgBar, imgInfo, dtData, objTag);
                                        }
                                        finally
                                        {
                                            concurrencySemaphore.Release();
                                        }
                                    });
                                    listTask.Add(t);
                                }
                                else
                                {
                                    // Unchecked devices have their progress displays collapsed, so
                                    // only devices in this run show a result.
                                    TreeViewHelpers.ControlInvoker.SetTreeItem_Visibility(childItem, Visibility.Collapsed);
                                }
                            }

                            // Polls rather than waiting on the tasks, because the workers marshal
                            // back to this same UI thread. InitializeProgressBar uses a
                            // synchronous Invoke, which completes only when DoEvents below lets
                            // the dispatcher run it.
                            while (true)
                            {
                                int sleepTime = 500;
                                foreach (Task task in listTask)
                                {
                                    if (task.IsCompleted)
                                    {
                                        sleepTime = 100;
                                        // At most one finished task is removed per pass, and the
                                        // break is needed because changing the list inside its own
                                        // foreach would throw. After a removal the pause drops to
                                        // 100 ms so the rest are collected quickly; otherwise the
                                        // loop waits 500 ms.
                                        listTask.Remove(task);
                                        break;
                                    }
                                }

                                if (listTask.Count == 0)
                                {
                                    break;
                                }

                                // The loop ends only when the list is empty, so the using block
                                // disposes the semaphore and dtData only after every task has
                                // released both.
                                Thread.Sleep(sleepTime);
                                DoEvents();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        // TASK MULTITHREADING
        protected void Thread_StartUploadSMS(ProgressBarEdit prgBar, Image imgInfo, DataTable dtSMS, object[] objTag)
        {
            // Stays false unless the upload completes. Every early return, connection failure or
            // exception therefore ends in the finally block marking the bar as failed.
            bool processSuccessfully = false;
            string Upload_DeviceName = string.Empty;
            string Upload_DeviceSerialNo = string.Empty;
            StringBuilder strBuilder = new StringBuilder();
            try
            {
                string deviceID = objTag[0].ToString();
                Upload_DeviceName = objTag[1].ToString();
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Start process."));

                // The bar is set to 0 before InitializeProgressBar resets its colours and shows
                // it. From here the bar moves through 5, 10, 15 and 20, and UploadSMSToTerminal
                // covers 20 to 100.
                UpdateProgressBar(prgBar, 0);
                InitializeProgressBar(prgBar);

                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Find Device Parameters."));
                UpdateProgressBar(prgBar, 5);
                // The filter is built as text, for example "Id = 12" when the tag holds 12. No
                // matching row leads to the "Device not found." branch.
                DataRow[] dtFind = mDataDeviceList.Select(clsDevice.Field_Id + " = " + deviceID);
                if (dtFind.Length > 0)
                {
                    string deviceIP = clsFuncs.ResolveDeviceIPAddress(dtFind[0][clsDevice.Field_Address].ToString(), dtFind[0][clsDevice.Field_AddressDNS].ToString());
                    Upload_DeviceSerialNo = dtFind[0][clsDevice.Field_SerialNo].ToString();
                    int devModule = clsCommon.ToInt(dtFind[0][clsDevice.Field_DeviceModuleID]);
                    int devPort = clsCommon.ToInt(dtFind[0][clsDevice.Field_Port]);
                    int devCOMPort = clsFuncs.GetDeviceComPortBySerialPort(dtFind[0][clsDevice.Field_DeviceCOMPort].ToString());
                    int devSpeed = clsCommon.ToInt(dtFind[0][clsDevice.Field_Speed]);
                    int devMachinNo = clsCommon.ToInt(dtFind[0][clsDevice.Field_MachineNumber]);
                    int devActivation = clsCommon.ToInt(dtFind[0][clsDevice.Field_ActivationKey]);
                    int devConnectionType = clsCommon.ToInt(dtFind[0][clsDevice.Field_ConnectionTypeId]);

                    // Activation is checked twice: here against the serial stored in the device
                    // list, before any connection, and again after connecting against the serial
                    // the device reports.
                    if (!clsFuncs.IsDeviceActivationValid(devModule, Upload_DeviceSerialNo))
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Invalid activation key."));
                        return; // skip below process
                    }
                    strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Connecting device."));
                    UpdateProgressBar(prgBar, 10);

                    bool bRet = false;
                    CZKEMClass axCZKEM = new CZKEMClass();

                    // The ActivationKey column value is passed to SetCommPassword only when it is
                    // non-zero. A zero leaves the SDK default in place.
                    if (devActivation != 0)
                        axCZKEM.SetCommPassword(devActivation);
                    // Connect to machine
                    if (devConnectionType == (int)TerminalConnectionType.IpAddress)
                        bRet = axCZKEM.Connect_Net(deviceIP, devPort);
                    else if (devConnectionType == (int)TerminalConnectionType.SerialPort)
                        bRet = axCZKEM.Connect_Com(devCOMPort, devMachinNo, devSpeed);
                    else if (devConnectionType == (int)TerminalConnectionType.U_SSB)
                        bRet = axCZKEM.Connect_USB(devMachinNo);
                    else if (devConnectionType == (int)TerminalConnectionType.USB2COM)
                    {
                        // For USB2COM the port and speed come from GetZkem_USBCommPortInfo rather
                        // than the device row. If that lookup fails, or the connection type
                        // matches no branch, bRet stays false and the log records a failed
                        // connection.
                        int iComPort = 0, iSpeed = 0;
                        if (clsCommon.GetZkem_USBCommPortInfo(ref iSpeed, ref iComPort))
                        {
                            bRet = axCZKEM.Connect_Com(iComPort, devMachinNo, iSpeed);
                        }
                    }
                    if (bRet)
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Connect device successful."));
                        UpdateProgressBar(prgBar, 15);
                        string sNo = string.Empty;
                        axCZKEM.GetSerialNumber(devMachinNo, out sNo);
                        // sNo is whatever GetSerialNumber writes for this machine number. The
                        // upload goes ahead only when that reported serial also passes the
                        // activation check.
                        if (!clsFuncs.IsDeviceActivationValid(devModule, sNo))
                        {
                            strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Invalid activation key."));
                            return; // skip below process
                        }

                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Upload SMS to device."));
                        UpdateProgressBar(prgBar, 20);
                        // Throws if any message is rejected. The exception skips the lines below
                        // and lands in the catch, which logs its message.
                        UploadSMSToTerminal(axCZKEM, prgBar, dtSMS, devModule, devMachinNo, strBuilder);

                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Process complete."));
                        UpdateProgressBar(prgBar, 100);
                        // Set once every message was uploaded. A failed message throws out of
                        // UploadSMSToTerminal, so the terminal is marked as failed.
                        processSuccessfully = true;
                        axCZKEM.Disconnect();
                    }
                    else
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Connect device failed."));
                    }
                }
                else
                {
                    strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Device not found."));
                }
            }
            catch (Exception ex)
            {
                // The exception text becomes the last log line, so the info box shows why the
                // device failed.
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + ex.Message);
            }
            finally
            {
                if (processSuccessfully == false)
                {
                    UpdateProgressBarError(prgBar);
                }
                // Runs on every outcome, so the info image always becomes visible with the log
                // collected so far, whether the device succeeded or not.
                InitializeImageInfo(imgInfo, Upload_DeviceName, Upload_DeviceSerialNo, strBuilder.ToString());
            }
        }

        /// <summary>
        /// Writes each schedule row to the device with SetSMS and spreads the bar evenly from 20 to
        /// 100. Its caller passes only tables with at least one row, so the step division never
        /// divides by zero.
        /// </summary>
        protected void UploadSMSToTerminal(CZKEMClass sdk, ProgressBarEdit prgBar, DataTable dtSMS, int iDeviceID, int iMachineNo, StringBuilder strBuilder)
        {
            double progressValue = 20;
            // The step is 80 divided by the row count. For 4 messages it is 20, and the bar reads
            // 40, 60, 80 and 100 after each message.
            double step = 80d / dtSMS.Rows.Count;

            try
            {
                foreach (DataRow dr in dtSMS.Rows)
                {
                    DateTime dt1 = clsCommon.ToDateTime(dr[clsSMSSchedule.Field_FromDate].ToString());
                    // One day is added to the end date so the end day itself is included. A
                    // message whose start and end fall on the same day gets a 1-day span, which is
                    // 1440 minutes in the duration argument below.
                    DateTime dt2 = clsCommon.ToDateTime(dr[clsSMSSchedule.Field_EndDate].ToString()).AddDays(1);
                    TimeSpan ts = dt2.Subtract(dt1);
                    // The Id column is used as the SMS id on the device. The start is sent as
                    // dt1.ToString(), so its format follows the current culture.
                    if (!sdk.SetSMS(iMachineNo, clsCommon.ToInt(dr[clsSMSSchedule.Field_Id]), 253, (int)ts.TotalMinutes, "" + dt1.ToString() + "", dr[clsSMSSchedule.Field_Name].ToString()))
                        throw new InvalidOperationException("SetSMS returned false for message " + dr[clsSMSSchedule.Field_Id] + ".");

                    progressValue = progressValue + step;
                    UpdateProgressBar(prgBar, progressValue);
                }
            }
            catch
            {
                // On any failure the connection is closed here before the exception is rethrown,
                // because the caller's Disconnect is skipped when the exception propagates.
                sdk.Disconnect();
                throw;
            }
        }

        #endregion

        #region Delete SMS

        /// <summary>
        /// Same task-per-device pattern as StartUploadSMS, but no SMS data is loaded, so it runs
        /// even when nothing is stored.
        /// </summary>
        protected void StartEraseSMS()
        {
            try
            {
                List<Task> listTask = new List<Task>();
                TreeViewItem parentItem = treeView.Items[0] as TreeViewItem;

                using (SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(IngressLib.SystemSettings.ConcurrentConnectSDK))
                {
                    foreach (TreeViewItem childItem in parentItem.Items)
                    {
                        // Reset
                        TreeViewHelpers.ControlInvoker.SetTreeItem_Visibility(childItem, Visibility.Collapsed);

                        if (TreeViewHelpers.ControlInvoker.IsTreeItemChecked(childItem) == true)
                        {
                            object[] objTag = childItem.Tag as object[];
                            ProgressBarEdit prgBar = TreeViewHelpers.ControlInvoker.GetProgressBarEdit_OrNull(childItem);
                            Image imgInfo = TreeViewHelpers.ControlInvoker.GetImageInformation_OrNull(childItem);
                            imgInfo.Visibility = Visibility.Collapsed;

                            Task t = Task.Factory.StartNew(() =>
                            {
                                // As in the upload path, the semaphore limits concurrent device
                                // connections, and Release in finally keeps the remaining tasks
                                // from blocking.
                                concurrencySemaphore.Wait();
                                try
                                {
                                    Thread_StartEraseSMS(prgBar, imgInfo, objTag);
                                }
                                finally
                                {
                                    concurrencySemaphore.Release();
                                }
                            });
                            listTask.Add(t);
                        }
                    }

                    // Polls the tasks the same way as the upload loop: one completed task removed
                    // per pass, a 100 ms or 500 ms pause, and DoEvents so the workers' dispatcher
                    // calls can run.
                    while (true)
                    {
                        int sleepTime = 500;
                        foreach (Task task in listTask)
                        {
                            if (task.IsCompleted)
                            {
                                sleepTime = 100;
                                listTask.Remove(task);
                                break;
                            }
                        }

                        if (listTask.Count == 0)
                        {
                            break;
                        }

                        Thread.Sleep(sleepTime);
                        DoEvents();
                    }
                }
            }
            catch
            {
            }
        }

        // TASK MULTITHREADING
        protected void Thread_StartEraseSMS(ProgressBarEdit prgBar, Image imgInfo, object[] objTag)
        {
            bool processSuccessfully = false;
            string Upload_DeviceName = string.Empty;
            string Upload_DeviceSerialNo = string.Empty;
            StringBuilder strBuilder = new StringBuilder();
            try
            {
                string deviceID = objTag[0].ToString();
                Upload_DeviceName = objTag[1].ToString();
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Start process."));

                UpdateProgressBar(prgBar, 0);
                InitializeProgressBar(prgBar);

                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Find Device Parameters."));
                UpdateProgressBar(prgBar, 5);
                DataRow[] dtFind = mDataDeviceList.Select(clsDevice.Field_Id + " = " + deviceID);
                if (dtFind.Length > 0)
                {
                    string deviceIP = clsFuncs.ResolveDeviceIPAddress(dtFind[0][clsDevice.Field_Address].ToString(), dtFind[0][clsDevice.Field_AddressDNS].ToString());
                    Upload_DeviceSerialNo = dtFind[0][clsDevice.Field_SerialNo].ToString();
                    int devModule = clsCommon.ToInt(dtFind[0][clsDevice.Field_DeviceModuleID]);
                    int devPort = clsCommon.ToInt(dtFind[0][clsDevice.Field_Port]);
                    int devCOMPort = clsFuncs.GetDeviceComPortBySerialPort(dtFind[0][clsDevice.Field_DeviceCOMPort].ToString());
                    int devSpeed = clsCommon.ToInt(dtFind[0][clsDevice.Field_Speed]);
                    int devMachinNo = clsCommon.ToInt(dtFind[0][clsDevice.Field_MachineNumber]);
                    int devActivation = clsCommon.ToInt(dtFind[0][clsDevice.Field_ActivationKey]);
                    int devConnectionType = clsCommon.ToInt(dtFind[0][clsDevice.Field_ConnectionTypeId]);

                    if (!clsFuncs.IsDeviceActivationValid(devModule, Upload_DeviceSerialNo))
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Invalid activation key."));
                        return; // skip below process
                    }
                    strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Connecting device."));
                    UpdateProgressBar(prgBar, 10);

                    bool bRet = false;
                    CZKEMClass axCZKEM = new CZKEMClass();

                    if (devActivation != 0)
                        axCZKEM.SetCommPassword(devActivation);
                    // Connect to machine
                    if (devConnectionType == (int)TerminalConnectionType.IpAddress)
                        bRet = axCZKEM.Connect_Net(deviceIP, devPort);
                    else if (devConnectionType == (int)TerminalConnectionType.SerialPort)
                        bRet = axCZKEM.Connect_Com(devCOMPort, devMachinNo, devSpeed);
                    else if (devConnectionType == (int)TerminalConnectionType.U_SSB)
                        bRet = axCZKEM.Connect_USB(devMachinNo);
                    else if (devConnectionType == (int)TerminalConnectionType.USB2COM)
                    {
                        int iComPort = 0, iSpeed = 0;
                        if (clsCommon.GetZkem_USBCommPortInfo(ref iSpeed, ref iComPort))
                        {
                            bRet = axCZKEM.Connect_Com(iComPort, devMachinNo, iSpeed);
                        }
                    }
                    if (bRet)
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Connect device successful."));
                        UpdateProgressBar(prgBar, 15);
                        string sNo = string.Empty;
                        axCZKEM.GetSerialNumber(devMachinNo, out sNo);
                        if (!clsFuncs.IsDeviceActivationValid(devModule, sNo))
                        {
                            strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Invalid activation key."));
                            return; // skip below process
                        }
                        
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Delete device SMS."));
                        UpdateProgressBar(prgBar, 20);
                        // mIsTerminalSMS chooses between ClearSMS and ClearUserSMS. The boolean
                        // each returns only decides which log line is written.
                        if (mIsTerminalSMS)
                        {
                            if (axCZKEM.ClearSMS(devMachinNo) == true)
                            {
                                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Delete terminal SMS successful."));
                            }
                            else
                            {
                                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Delete terminal SMS failed."));
                            }
                        }
                        else
                        {
                            if (axCZKEM.ClearUserSMS(devMachinNo) == true)
                            {
                                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Delete staff SMS successful."));
                            }
                            else
                            {
                                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Delete staff SMS failed."));
                            }
                        }
                        
                        // The bar goes straight from 20 to 100 and processSuccessfully is set
                        // whichever way the clear call returned, so the result shows only in the
                        // log.
                        UpdateProgressBar(prgBar, 100);
                        processSuccessfully = true;
                        axCZKEM.Disconnect();
                    }
                    else
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Connect device failed."));
                    }
                }
                else
                {
                    strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + clsFuncs.PopulateMultilangual("Device not found."));
                }
            }
            catch (Exception ex)
            {
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " >> " + ex.Message);
            }
            finally
            {
                if (processSuccessfully == false)
                {
                    UpdateProgressBarError(prgBar);
                }
                InitializeImageInfo(imgInfo, Upload_DeviceName, Upload_DeviceSerialNo, strBuilder.ToString());
            }
        }

        #endregion

        #region "Enhance control"

        /// <summary>
        /// Each helper below has a matching delegate, so a call from a worker thread can be
        /// re-posted to the window's dispatcher with its arguments.
        /// </summary>
        private delegate void ProgressInitHandler(ProgressBarEdit prgBar);
        protected void InitializeProgressBar(ProgressBarEdit prgBar)
        {
            // Uses a synchronous Invoke, so the worker does not continue until the bar has been
            // reset and shown. The UI thread's polling loop must pump the dispatcher for this call
            // to complete.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ProgressInitHandler(this.InitializeProgressBar), prgBar);
            }
            else
            {
                try
                {
                    prgBar.Value = 0;
                    TreeViewHelpers.ControlInvoker.ResetProgressBar_BackgroundAndForeground(prgBar);
                    prgBar.Visibility = Visibility.Visible;
                    DoEvents();
                }
                catch
                {
                }
            }
        }

        private delegate void ProgressUpdateHandler(ProgressBarEdit prgBar, double value);
        protected void UpdateProgressBar(ProgressBarEdit prgBar, double value)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // Off the UI thread the update is queued with BeginInvoke and the worker does not
                // wait. Updates at the same priority are processed in the order they were posted,
                // so the bar's values arrive in sequence.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ProgressUpdateHandler(this.UpdateProgressBar), prgBar, value);
            }
            else
            {
                try
                {
                    prgBar.Value = value;
                    DoEvents();
                }
                catch
                {
                }
            }
        }

        private delegate void ProgressErrorHandler(ProgressBarEdit prgBar);
        protected void UpdateProgressBarError(ProgressBarEdit prgBar)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ProgressErrorHandler(this.UpdateProgressBarError), prgBar);
            }
            else
            {
                try
                {
                    // A failed device gets a bar filled to 100 with the DeepBlue theme and Tag set
                    // to -1, so it looks different from a successful run.
                    ThemeManager.SetThemeName(prgBar, "DeepBlue");
                    prgBar.Tag = -1;
                    prgBar.Value = 100;
                    DoEvents();
                }
                catch
                {
                }
            }
        }

        private delegate void ImageInfoHandler(Image imgInfo, string sDeviceName, string sSerialNo, string sContent);
        /// <summary>
        /// Stores the device name, serial and log on the image and shows it. Like the other
        /// helpers, it re-posts itself when called from a worker thread.
        /// </summary>
        protected void InitializeImageInfo(Image imgInfo, string sDeviceName, string sSerialNo, string sContent)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ImageInfoHandler(this.InitializeImageInfo), imgInfo, sDeviceName, sSerialNo, sContent);
            }
            else
            {
                try
                {
                    imgInfo.ToolTip = clsFuncs.PopulateMultilangual("Click here to view information.");
                    imgInfo.Visibility = Visibility.Visible;
                    imgInfo.Tag = new object[] { sDeviceName, sSerialNo, sContent };
                    // Removing the handler before adding it keeps exactly one subscription when
                    // the same image is reused across runs, so a click opens one info box rather
                    // than several.
                    imgInfo.MouseLeftButtonDown -= new MouseButtonEventHandler(imgInfo_MouseLeftButtonDown);
                    imgInfo.MouseLeftButtonDown += new MouseButtonEventHandler(imgInfo_MouseLeftButtonDown);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Opens a modal info box with the log stored on the image. The title is "name, SerialNo :
        /// serial" when both are present, only the name when the serial is empty, and the box's own
        /// default when the name is empty.
        /// </summary>
        protected void imgInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = sender as Image;
                object[] objTag = img.Tag as object[];
                wInformationBox w = new wInformationBox();
                if (objTag[0].ToString() != string.Empty && objTag[1].ToString() != string.Empty)
                    w.Title = objTag[0].ToString() + ", SerialNo : " + objTag[1].ToString();
                else if (objTag[0].ToString() != string.Empty)
                    w.Title = objTag[0].ToString();
                w.ContentMessage = objTag[2].ToString();
                w.ShowDialog();
            }
            catch
            {
            }
        }

        // Call Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        // This is the simplest method that allows you to do certain things in a WPF program,
        // What I cannot.Such as changing the attributes Label, increase or decrease each value of the progress bar,
        // Because, in a loop, under normal circumstances, WPF will limit the speed of the screen interface display, resulting
        // of it all actions do not work, until the end of the cycle
        private void DoEvents()
        {
            // Every call here runs on the UI thread. The empty action at Background priority
            // returns only after the dispatcher has handled queued work of higher priority, such
            // as the progress updates the workers posted at Normal.
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        #endregion
    }
}

/*
 * Lists the terminals from clsFuncs.GetSMSTerminalList as checkable tree nodes. On OK it runs one
 * of three jobs on every checked terminal: upload themes, upload advertisements, or delete
 * advertisement pictures. The constructor flags pick the job, and the first true flag wins. The UI
 * thread starts one Task per checked node; each task reads the device's connection settings from
 * the shared device table, checks activation, connects through the zkemkeeper SDK, walks the file
 * table and can restart the terminal. Workers reach controls only through Dispatcher-marshalled
 * helpers, while the UI thread sleeps and pumps until every task has finished. Each worker writes
 * a timestamped log that is stored on its node's info image, and clicking the image opens the log
 * in an information box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Collections.Generic;
using System.IO;
using AppLib.lib;
using System.Text;
using System.Windows.Threading;
using AppLib;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Device
{
    public partial class wUploadMultimedia : DXWindow
    {
        #region --Variables--
        /// <summary>
        /// Mode flags copied from the constructor. PopulateMultilangual and btnOK_Click test them
        /// in the order theme, advertisement, removal. If more than one is true only the first
        /// counts, and if none is true OK starts nothing.
        /// </summary>
        private bool _isUploadTheme;
        private bool _isUploadAdvertisement;
        private bool _isRemoveAdvertisement;
        /// <summary>
        /// True while an operation runs, and wWindow_Closing reads it to refuse closing. Only
        /// DisableWindow sets and clears it.
        /// </summary>
        private bool _disableClosing;
        /// <summary>
        /// Snapshot of chkAutoReboot taken on the UI thread in btnOK_Click. The worker tasks read
        /// this field because they cannot read the checkbox from their own threads.
        /// </summary>
        private bool _isCheckedAutoRestart;
        private string _filePath;
        /// <summary>
        /// Terminal table filled by LoadTreeView. Each worker finds its device row here by DeviceID
        /// to get its address, port, serial settings, password and activation value.
        /// </summary>
        private DataTable _dtDeviceInfo;
        /// <summary>
        /// File rows (column FilePath) for the current operation. The same table is handed to every
        /// device task, so all checked devices process the same files in the same order.
        /// </summary>
        private DataTable _dtMultimediaInfo;
        /// <summary>
        /// Second file table. Only btnCanel_Click reads it, to delete the files it lists.
        /// </summary>
        private DataTable _dtMultimediaInfo_FMM;
        #endregion

        #region --Constructor--
        /// <summary>
        /// dtData supplies the files to upload or remove, and dtData_FMM a further set of files
        /// that are deleted on cancel. The flags must be stored before PopulateMultilangual runs,
        /// because that method picks the window texts from them.
        /// </summary>
        public wUploadMultimedia(bool isUploadTheme, bool isUploadAdvertisement, bool isRemoveAdvertisement, DataTable dtData, DataTable dtData_FMM)
        {
            //Initialize component
            this.InitializeComponent();

            //Set default value
            _isUploadTheme = false;
            _isUploadAdvertisement = false;
            _isRemoveAdvertisement = false;
            _disableClosing = false;
            _isCheckedAutoRestart = false;
            _filePath = string.Empty;
            _dtDeviceInfo = null;
            _dtMultimediaInfo = null;
            _dtMultimediaInfo_FMM = null;

            //Set window value
            _isUploadTheme = isUploadTheme;
            _isUploadAdvertisement = isUploadAdvertisement;
            _isRemoveAdvertisement = isRemoveAdvertisement;
            _dtMultimediaInfo = dtData;
            _dtMultimediaInfo_FMM = dtData_FMM;

            Ingress.Helpers.AppHelper.InitializeWindow(this);

            //Load the multilingual strings into the components
            PopulateMultilangual();

            //Initialize and populate TreeView
            LoadTreeView();
        }
        #endregion

        //Load the multilingual strings into the components
        #region --Others: PopulateMultilangual--
        protected void PopulateMultilangual()
        {
            //Set language for CheckBox
            chkAutoReboot.Content = clsFuncs.PopulateMultilangual("I607");

            // Only the theme mode shows the note row, at 30 px; the other two modes collapse it to
            // zero height. When no flag is set, the title, message and OK caption are left
            // unchanged, and only the auto-reboot and cancel captions are set.
            if (_isUploadTheme)
            {
                this.Title = clsFuncs.PopulateMultilangual("I629");
                lblMsg.Content = clsFuncs.PopulateMultilangual("I633");
                grdNote.Height = new GridLength(30, GridUnitType.Pixel);
                btnOK.Content = clsFuncs.PopulateMultilangual("I628");
            }
            else if (_isUploadAdvertisement)
            {
                this.Title = clsFuncs.PopulateMultilangual("I632");
                lblMsg.Content = clsFuncs.PopulateMultilangual("I631");
                grdNote.Height = new GridLength(0, GridUnitType.Pixel);
                btnOK.Content = clsFuncs.PopulateMultilangual("I630");
            }
            else if (_isRemoveAdvertisement)
            {
                this.Title = clsFuncs.PopulateMultilangual("I677");
                lblMsg.Content = clsFuncs.PopulateMultilangual("I678");
                grdNote.Height = new GridLength(0, GridUnitType.Pixel);
                btnOK.Content = clsFuncs.PopulateMultilangual("I704");
            }
            btnCanel.Content = clsLanguage.Label_Cancel;
        }
        #endregion

        //Initialize and populate TreeView
        #region --Method: LoadTreeView--
        protected void LoadTreeView()
        {
            //Set variable value
            string sMsg = clsFuncs.PopulateMultilangual("M005");
            // One item container style is shared by the root and the device nodes. FindResource
            // throws if the key is missing, and the as-cast gives null if the resource is not a
            // Style.
            Style style = this.FindResource("TreeViewItemStyle") as Style;
            treeView.Items.Clear();

            //Add parent node
            TreeViewItem parent = new TreeViewItem();
            // The root checkbox acts as select-all. Its click goes through the same handler as the
            // device checkboxes, and SelectDeselectAllChildItem tells them apart by the fourth tag
            // entry.
            parent.Header = TreeViewHelpers.ControlInvoker.CreateHeader("true,check_all_item", sMsg, true, new RoutedEventHandler(SelectDeselectAllItem));
            // Every node's Tag is a four-element array: ID, name, a null slot, and a kind marker.
            // The root uses ID -1 and kind "parent"; device nodes use their DeviceID and
            // "child_item". The workers read entries 0 and 1, and the checkbox logic reads entry
            // 3.
            parent.Tag = new object[4]
            {
                "-1", //NodeID
                sMsg, //NodeName
                null, //IsUpdated
                "parent" //IsParent
            };
            parent.ItemContainerStyle = style;
            parent.IsExpanded = true;
            treeView.Items.Add(parent);

            //Add subnote node
            DataTable dtSMSTerminal = _dtDeviceInfo = clsFuncs.GetSMSTerminalList();
            try
            {
                foreach (DataRow drSMSTerminal in dtSMSTerminal.Rows)
                {
                    TreeViewItem subnode = new TreeViewItem();
                    //Check if the Device status is available
                    bool bIsDeviceAvailable = drSMSTerminal["DeviceStatus"].ToString() == "1"; //String value 1 - Available
                    // Starts false, so a device whose brand fails the checks below is still
                    // listed, but disabled.
                    bool bIsUpdated = false;
                    
                    //Free version
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Free)
                    {
                        //Make the available device only enabled
                        bIsUpdated = true;
                    }
                    else
                    {
                        //Brand code 9 and 6 stay disabled, other brands are enabled unless the brand type is Hikvision
                        if (clsCommon.ToInt(drSMSTerminal["BrandCode"].ToString()) != 9 && clsCommon.ToInt(drSMSTerminal["BrandCode"].ToString()) != 6)
                        {
                            // The comparison is exact and case-sensitive, so only the literal
                            // "Hikvision" disables a node here.
                            bIsUpdated = drSMSTerminal["BrandType"].ToString() != "Hikvision";
                        }
                    }

                    //Assign value to the node
                    //Updated device only enabled
                    if (bIsDeviceAvailable && bIsUpdated)
                    {
                        // Enabled nodes get "true" in the header's first argument and true as the
                        // flag; disabled nodes get "false" and false. Select-all then skips a
                        // disabled node. Example: outside the Free edition, a device with
                        // DeviceStatus "1" and BrandCode 6 takes the disabled branch; with
                        // BrandCode 3 and a non-Hikvision BrandType it is enabled.
                        subnode.Header = TreeViewHelpers.ControlInvoker.CreateHeader("true,child_item", drSMSTerminal["DeviceName"].ToString(), true, new RoutedEventHandler(SelectDeselectAllItem));
                    }
                    else
                    {
                        subnode.Header = TreeViewHelpers.ControlInvoker.CreateHeader("false,child_item", drSMSTerminal["DeviceName"].ToString(), false, new RoutedEventHandler(SelectDeselectAllItem));
                    }
                    // The DeviceID placed here is the key the worker later uses in its
                    // DataTable.Select on _dtDeviceInfo.
                    subnode.Tag = new object[4]
                    {
                        drSMSTerminal["DeviceID"].ToString(),
                        drSMSTerminal["DeviceName"].ToString(),
                        null, //IsUpdated
                        "child_item"
                    };
                    subnode.ItemContainerStyle = style;
                    parent.Items.Add(subnode);
                }
            }
            finally
            {
                if (dtSMSTerminal != null) dtSMSTerminal.Dispose();
            }
        }
        #endregion

        //Select / Deselect all sub node
        #region --Method: SelectDeselectAllItem--
        private void SelectDeselectAllItem(object sender, RoutedEventArgs e)
        {
            //Ensures that events are not handled multiple times
            try
            {
                // The sender is the checkbox inside a node header. Walking up from it finds the
                // TreeViewItem that owns it, which SelectDeselectAllChildItem needs in order to
                // tell the root from a device node.
                TreeViewItem objSource = Contraints.FindAncestor<TreeViewItem>((DependencyObject)sender);
                if (objSource != null)
                {
                    objSource.Focus();
                    // Marking the click handled stops further routing of this click once the
                    // owning node has been found.
                    e.Handled = true;
                    SelectDeselectAllChildItem(objSource, sender as CheckBox);
                }
            }
            catch
            {
            }
        }
        #endregion

        //Select / Deselect all sub node
        #region --Method: SelectDeselectAllChildItem--
        protected void SelectDeselectAllChildItem(TreeViewItem parent, CheckBox chk)
        {
            // OK is disabled on every checkbox change and is re-enabled only by the branches below
            // that call for it, so the button tracks the current selection.
            btnOK.IsEnabled = false;
            // Index 3 of the tag is the kind marker set in LoadTreeView: "parent" for the root,
            // "child_item" for a device.
            string sTag4 = ((object[])parent.Tag)[3].ToString();
            if (sTag4 == "parent")
            {
                // Checking the root ticks only enabled device boxes, so disabled devices stay
                // unchecked. OK is enabled here even when no device box was enabled.
                if (chk.IsChecked == true) //Select all node items and childs
                {
                    foreach (TreeViewItem item in parent.Items)
                    {
                        CheckBox chkSub = TreeViewHelpers.ControlInvoker.GetCheckBox_OrNull(item);
                        if (chkSub.IsEnabled)
                        {
                            chkSub.IsChecked = true;
                        }
                    }

                    //Enable OK Button
                    btnOK.IsEnabled = true;
                }
                else //Deselect all node items and childs
                {
                    // Unchecking the root clears every device box, enabled or not. OK stays
                    // disabled.
                    foreach (TreeViewItem item in parent.Items)
                    {
                        TreeViewHelpers.ControlInvoker.SetCheckBoxStatus(item, false);
                    }
                }
            }
            else //Child Node
            {
                TreeViewItem nodeParent = parent.Parent as TreeViewItem;
                if (chk.IsChecked == true) //Select child node, then check the "Check All" check box in node parent if no enabled child is unchecked
                {
                    // Example: three enabled devices with two already ticked. Ticking the third
                    // finds no unchecked enabled box, so the root box becomes checked. Disabled
                    // devices are ignored by this test.
                    bool bIsAllChecked = true;
                    foreach (TreeViewItem item in nodeParent.Items)
                    {
                        CheckBox chkSub = TreeViewHelpers.ControlInvoker.GetCheckBox_OrNull(item);
                        if (chkSub.IsEnabled && chkSub.IsChecked == false)
                        {
                            bIsAllChecked = false;
                            break;
                        }
                    }
                    TreeViewHelpers.ControlInvoker.SetCheckBoxStatus(nodeParent, bIsAllChecked);
                }
                else
                {
                    // Unticking any device clears the root box, because no longer are all enabled
                    // devices checked.
                    TreeViewHelpers.ControlInvoker.SetCheckBoxStatus(nodeParent, false);
                }

                //Enable OK Button
                foreach (TreeViewItem item in nodeParent.Items)
                {
                    // OK is enabled as soon as one device box is found checked. If none is
                    // checked, OK stays disabled from the start of the method.
                    if (TreeViewHelpers.ControlInvoker.IsCheckBoxChecked(item))
                    {
                        btnOK.IsEnabled = true;
                        break;
                    }
                }
            }
        }
        #endregion

        //Prevent the window from closing while the process is running
        #region --Event: wWindow_Closing--
        private void wWindow_Closing(object sender, CancelEventArgs e)
        {
            // While _disableClosing is set the close request is cancelled, so the window stays
            // open until the worker tasks end and DisableWindow(false) runs.
            if (_disableClosing)
            {
                e.Cancel = true;
            }
        }
        #endregion

        //Buton Click Event - Exit
        #region --Event: btnCanel_Click--
        private void btnCanel_Click(object sender, RoutedEventArgs e)
        {
            //Delete temp file generated by Manage Multimedia module
            if (_dtMultimediaInfo != null)
            {
                // Deletes each listed file from disk. File.Delete does not throw for a file that
                // no longer exists, so cancelling after a run also works, even though the workers
                // have already deleted the files they processed.
                foreach (DataRow dr in _dtMultimediaInfo.Rows)
                {
                    _filePath = dr["FilePath"].ToString();
                    File.Delete(_filePath);
                }
            }

            if (_dtMultimediaInfo_FMM != null)
            {
                foreach (DataRow dr in _dtMultimediaInfo_FMM.Rows)
                {
                    _filePath = dr["FilePath"].ToString();
                    File.Delete(_filePath);
                }
            }

            // DialogResult false tells a caller that opened the window with ShowDialog that the
            // window was cancelled.
            this.DialogResult = false;

            //Close the window
            this.Close();
        }
        #endregion

        //Buton Click Event - OK
        #region --Event: btnOK_Click--
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Everything here runs on the UI thread. The chosen Start method does not return until
            // all device tasks have finished, because it blocks in its own wait loop that keeps
            // pumping the dispatcher.
            this.Cursor = System.Windows.Input.Cursors.Wait;
            DisableWindow(true);
            _isCheckedAutoRestart = chkAutoReboot.IsChecked == true;
            //Manage Multimedia > Import Themes
            if (_isUploadTheme)
            {
                StartUploadTheme();
            }
            //Manage Multimedia > Import Advertisement
            else if (_isUploadAdvertisement)
            {
                StartUploadAdvertisement();
            }
            //Manage Multimedia > Remove Advertisement
            else if (_isRemoveAdvertisement)
            {
                StartRemoveAdvertisement();
            }
            // After the run every control is enabled again, including OK, so the same operation
            // can be started again on the same tree.
            DisableWindow(false);
            // After a run the cancel button gets a different caption. It still runs
            // btnCanel_Click, which deletes any listed files that are still on disk.
            btnCanel.Content = clsFuncs.PopulateMultilangual("M074");
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        #endregion

        //Method: DisableWindow
        #region --Method: DisableWindow--
        protected void DisableWindow(bool disable)
        {
            if (disable)
            {
                _disableClosing = true;
                btnCanel.IsEnabled = false;
                btnOK.IsEnabled = false;
                chkAutoReboot.IsEnabled = false;
                treeView.IsEnabled = false;
            }
            else
            {
                _disableClosing = false;
                btnCanel.IsEnabled = true;
                btnOK.IsEnabled = true;
                chkAutoReboot.IsEnabled = true;
                treeView.IsEnabled = true;
            }
            // Pumps the dispatcher so the disabled controls and the wait cursor are drawn before
            // the UI thread becomes busy in the Start methods.
            DoEvents();
        }
        #endregion

        //Start to upload themes to Device
        #region --Method: StartUploadTheme--
        protected void StartUploadTheme()
        {
            try
            {
                // The constructor's file table is shared by every device task. When it has no
                // rows, no task starts and the method returns at once.
                DataTable dtData = _dtMultimediaInfo;
                try
                {
                    if (dtData.Rows.Count > 0)
                    {
                        List<Task> lstTask = new List<Task>();
                        // Items[0] is the root node added by LoadTreeView; its children are the
                        // device nodes.
                        TreeViewItem rootNode = treeView.Items[0] as TreeViewItem;
                        foreach (TreeViewItem subNode in rootNode.Items)
                        {
                            if (TreeViewHelpers.ControlInvoker.IsCheckBoxChecked(subNode))
                            {
                                // prgBar, objTag and imgInfo are declared inside the loop, so each
                                // task's lambda captures its own node's controls rather than those
                                // of the last node.
                                ProgressBarEdit prgBar = TreeViewHelpers.ControlInvoker.GetProgressBarEdit_OrNull(subNode);
                                object[] objTag = subNode.Tag as object[];
                                Image imgInfo = TreeViewHelpers.ControlInvoker.GetImageInformation_OrNull(subNode);
                                imgInfo.Visibility = Visibility.Collapsed; //hide info image first
                                // Each checked device gets its own thread-pool task. The task
                                // touches the bar and image only through the Dispatcher-aware
                                // helpers below.
                                var task = Task.Factory.StartNew(() => Thread_StartUploadMultimediaTheme(prgBar, imgInfo, dtData, objTag));
                                lstTask.Add(task);
                            }
                            else
                            {
                                TreeViewHelpers.ControlInvoker.SetTreeViewItemVisibility(subNode, Visibility.Collapsed);
                            }
                        }

                        //Wait until all task is completed
                        while (true)
                        {
                            // Polls the task list. When a finished task is found it is removed and
                            // the foreach is left at once, because removing from a List during
                            // enumeration would throw. The next pass then waits only 100 ms
                            // instead of 500 ms. Example: if three tasks finish together, three
                            // short passes remove them before the loop exits.
                            int iSleep = 500;
                            foreach (Task task in lstTask)
                            {
                                if (task.IsCompleted)
                                {
                                    iSleep = 100;
                                    lstTask.Remove(task);
                                    break;
                                }
                            }
                            if (lstTask.Count == 0) break;
                            Thread.Sleep(iSleep);
                            // Pumping here keeps the window responsive and runs the progress
                            // updates that workers have queued. InitializeProgressBar uses a
                            // blocking Dispatcher.Invoke, so if the UI thread did not pump here,
                            // each worker would wait on the UI thread while the UI thread waited
                            // on the workers.
                            DoEvents();
                        }
                    }
                }
                finally
                {
                    if (dtData != null) dtData.Dispose();
                }
            }
            catch
            {
            }
        }
        #endregion

        //Upload the themes to one device and record the process info
        #region --Method: Thread_StartUploadMultimediaTheme--
        protected void Thread_StartUploadMultimediaTheme(ProgressBarEdit prgBar, Image imgInfo, DataTable dtMultimedia, object[] objTag)
        {
            // isSuccess becomes true only after the whole device sequence has completed. Every
            // early return and every caught exception leaves it false, so the finally block marks
            // the bar as failed.
            bool isSuccess = false;
            // Declared outside the try so the finally block can hand them to the info image. The
            // serial is the stored one from the device row, and it stays empty if no row is found.
            string strDeviceName = string.Empty;
            string strSerialNo = string.Empty;
            //Record the process info
            StringBuilder strBuilder = new StringBuilder();
            try
            {
                //Node tag [DeviceID, DeviceName, isUpdated, isParent]
                string sDeviceID = objTag[0].ToString();
                strDeviceName = objTag[1].ToString();
                // Each log line is the report-format timestamp, " - " and a localized message. The
                // finished text is shown when the node's info image is clicked.
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I404"));
                // Progress runs 0, 5, 10, 15 and 20 through the setup steps, then climbs from 20
                // to 100 while the files are sent.
                UpdateProgressBar(prgBar, 0);
                // Runs synchronously on the UI thread, so the bar is reset and visible before the
                // worker goes on. The 0 posted just before it is queued at the same Normal
                // priority and runs first.
                InitializeProgressBar(prgBar);

                //Retrieve the relevant information from dtDeviceInfo
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I406"));
                UpdateProgressBar(prgBar, 5);
                // Looks up this device in the table loaded by LoadTreeView, comparing DeviceID
                // with the string from the node tag. No matching row means nothing to connect to,
                // and the not-found message is logged.
                DataRow[] drDevices = _dtDeviceInfo.Select("DeviceID = '" + sDeviceID + "'");
                if (drDevices.Length > 0)
                {
                    // A network connection uses the address that ResolveDeviceIPAddress returns
                    // for the row's SDKType and IPAddress, together with Port.
                    string sSDKType = clsFuncs.ResolveDeviceIPAddress(drDevices[0]["SDKType"].ToString(), drDevices[0]["IPAddress"].ToString());
                    strSerialNo = drDevices[0]["SerialNo"].ToString();
                    int iActivationKey = clsCommon.ToInt(drDevices[0]["ActivationID"]);
                    int iPort = clsCommon.ToInt(drDevices[0]["Port"]);
                    int iCommPort = clsFuncs.GetDeviceComPortBySerialPort(drDevices[0]["SerialPort"].ToString());
                    int iBaudRate = clsCommon.ToInt(drDevices[0]["BaudRate"]);
                    int iMachineNo = clsCommon.ToInt(drDevices[0]["MachineNo"]);
                    int iCommPassword = clsCommon.ToInt(drDevices[0]["CommPassword"]);
                    int iConnectionType = clsCommon.ToInt(drDevices[0]["ConnectionType"]);

                    //Activation key checking
                    if (!clsFuncs.IsDeviceActivationValid(iActivationKey, strSerialNo))
                    {
                        // The first activation check uses the stored serial and runs before any
                        // SDK object is created. Returning here still runs the finally block,
                        // which shows the error bar and publishes the log.
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I699"));
                        return;
                    }

                    //Connect to device
                    strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I408"));
                    UpdateProgressBar(prgBar, 10);
                    bool bIsConnected = false;
                    //Define object
                    zkemkeeper.CZKEMClass sdk = new zkemkeeper.CZKEMClass();
                    // The communication password is applied only when it is non-zero, and always
                    // before the connect call.
                    if (iCommPassword != 0) sdk.SetCommPassword(iCommPassword);
                    // Exactly one connect call is made, chosen by ConnectionType. A value that
                    // matches none of the four types leaves bIsConnected false, which is logged as
                    // a failed connection.
                    if (iConnectionType == (int)SDKConnectionType.Network) bIsConnected = sdk.Connect_Net(sSDKType, iPort);
                    else if (iConnectionType == (int)SDKConnectionType.Serial) bIsConnected = sdk.Connect_Com(iCommPort, iMachineNo, iBaudRate);
                    else if (iConnectionType == (int)SDKConnectionType.USB) bIsConnected = sdk.Connect_USB(iMachineNo);
                    else if (iConnectionType == (int)SDKConnectionType.VirtualCommPort)
                    {
                        int iVirtualMachineNo = 0; //0 mean not init
                        int iVirtualComPort = 0; //0 mean not init
                        // The virtual COM connection is tried only if GetZkem_USBCommPortInfo
                        // returns true and fills both values. Otherwise the device counts as not
                        // connected.
                        if (clsCommon.GetZkem_USBCommPortInfo(ref iVirtualMachineNo, ref iVirtualComPort))
                        {
                            bIsConnected = sdk.Connect_Com(iVirtualComPort, iMachineNo, iVirtualMachineNo);
                        }
                    }
                    if (bIsConnected)
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I410"));
                        UpdateProgressBar(prgBar, 15);

                        //Activation key checking
                        string sSerialNo = string.Empty;
                        // Second activation check, this time against the serial number the device
                        // itself reports, so the activation value must match the hardware as well
                        // as the stored row.
                        sdk.GetSerialNumber(iMachineNo, out sSerialNo);
                        if (!clsFuncs.IsDeviceActivationValid(iActivationKey, sSerialNo))
                        {
                            strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I699"));
                            return;
                        }

                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I412"));
                        UpdateProgressBar(prgBar, 20);
                        // Sends every file in the shared table. Errors inside the call are only
                        // logged there, so this worker then logs completion and sets the bar to
                        // 100.
                        UploadMultimediaThemeToTerminal(sdk, prgBar, dtMultimedia, iActivationKey, iMachineNo, strBuilder);
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I414"));
                        UpdateProgressBar(prgBar, 100);
                        // A restart is requested only when the box was ticked and confirmed before
                        // OK was pressed. It is sent before the connection is closed.
                        if (_isCheckedAutoRestart)
                        {
                            strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I703"));
                            sdk.RestartDevice(iMachineNo);
                        }
                        isSuccess = true;
                        sdk.Disconnect();
                    }
                    else
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I416"));
                    }
                }
                else
                {
                    strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I418"));
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from creating the SDK object or from a connect
                // call, becomes a log line instead of leaving the task.
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + ex.Message);
            }
            finally
            {
                if (!isSuccess)
                {
                    UpdateProgressBarError(prgBar);
                }
                // Runs on every path, so each processed node shows its info image with its log,
                // whether it succeeded or not.
                InitializeImageInfo(imgInfo, strDeviceName, strSerialNo, strBuilder.ToString());
            }
        }
        #endregion

        //Method: UploadMultimediaThemeToTerminal
        #region --Method: UploadMultimediaThemeToTerminal--
        protected void UploadMultimediaThemeToTerminal(zkemkeeper.CZKEMClass sdk, ProgressBarEdit prgBar, DataTable dtMultimedia, int iDeviceID, int iMachineNo, StringBuilder strBuilder)
        {
            // Progress starts at the 20 the caller reached and spreads the remaining 80 evenly
            // over the rows. Example: 4 files give a step of 20, so the bar shows 40, 60, 80 and
            // 100 as each file is handled.
            double changedValue = 20;
            double step = 80d / dtMultimedia.Rows.Count;
            try
            {
                foreach (DataRow dr in dtMultimedia.Rows)
                {
                    string filePath = dr["FilePath"].ToString();
                    // After each upload call the bar advances one step and the local copy of the
                    // file is deleted.
                    sdk.UploadTheme(iMachineNo, filePath);
                    changedValue = changedValue + step;
                    UpdateProgressBar(prgBar, changedValue);

                    //delete file
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop, so the later rows are not sent. The message is
                // logged and the caller continues with its completion steps.
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + ex.Message);
            }
        }
        #endregion

        //Start to upload advertisement to Device
        #region --Method: StartUploadAdvertisement--
        protected void StartUploadAdvertisement()
        {
            try
            {
                // Same launch and wait pattern as StartUploadTheme, with
                // Thread_StartUploadMultimediaAdvertisement as the body of each device task.
                DataTable dtData = _dtMultimediaInfo;
                try
                {
                    if (dtData.Rows.Count > 0)
                    {
                        List<Task> lstTask = new List<Task>();
                        TreeViewItem rootNode = treeView.Items[0] as TreeViewItem;
                        foreach (TreeViewItem subNode in rootNode.Items)
                        {
                            TreeViewHelpers.ControlInvoker.SetTreeViewItemVisibility(subNode, Visibility.Collapsed);
                            if (TreeViewHelpers.ControlInvoker.IsCheckBoxChecked(subNode))
                            {
                                ProgressBarEdit prgBar = TreeViewHelpers.ControlInvoker.GetProgressBarEdit_OrNull(subNode);
                                // Per-iteration locals again give each task its own node's bar,
                                // tag and image.
                                object[] objTag = subNode.Tag as object[];
                                Image imgInfo = TreeViewHelpers.ControlInvoker.GetImageInformation_OrNull(subNode);
                                imgInfo.Visibility = Visibility.Collapsed; //hide info image first
                                var task = Task.Factory.StartNew(() => Thread_StartUploadMultimediaAdvertisement(prgBar, imgInfo, dtData, objTag));
                                lstTask.Add(task);
                            }
                        }

                        //Wait until all task is completed
                        while (true)
                        {
                            // Removes at most one finished task per pass, leaving the foreach
                            // before the list is enumerated again; the pass after a removal waits
                            // only 100 ms.
                            int iSleep = 500;
                            foreach (Task task in lstTask)
                            {
                                if (task.IsCompleted)
                                {
                                    iSleep = 100;
                                    lstTask.Remove(task);
                                    break;
                                }
                            }
                            if (lstTask.Count == 0) break;
                            Thread.Sleep(iSleep);
                            // Pumping lets the blocking InitializeProgressBar calls and the queued
                            // progress updates from the workers run while the UI thread waits.
                            DoEvents();
                        }
                    }
                }
                finally
                {
                    if (dtData != null) dtData.Dispose();
                }
            }
            catch
            {
            }
        }
        #endregion

        //Upload the advertisement to one device and record the process info
        #region --Method: Thread_StartUploadMultimediaAdvertisement--
        protected void Thread_StartUploadMultimediaAdvertisement(ProgressBarEdit prgBar, Image imgInfo, DataTable dtMultimedia, object[] objTag)
        {
            // Same state rules as the theme worker: only a completed send sets isSuccess, and
            // every other path ends in the error bar plus the published log.
            bool isSuccess = false;
            string strDeviceName = string.Empty;
            string strSerialNo = string.Empty;
            //Record the process info
            StringBuilder strBuilder = new StringBuilder();
            try
            {
                //Node tag [DeviceID, DeviceName, isUpdated, isParent]
                string sDeviceID = objTag[0].ToString();
                strDeviceName = objTag[1].ToString();
                // The log and progress steps follow the theme worker, with the advertisement
                // message codes.
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I434"));
                UpdateProgressBar(prgBar, 0);
                InitializeProgressBar(prgBar);

                //Retrieve the relevant information from dtDeviceInfo
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I436"));
                UpdateProgressBar(prgBar, 5);
                // A device row is required. If none matches the node's DeviceID, the not-found
                // message is logged and no connection is attempted.
                DataRow[] drDevices = _dtDeviceInfo.Select("DeviceID = '" + sDeviceID + "'");
                if (drDevices.Length > 0)
                {
                    string sSDKType = clsFuncs.ResolveDeviceIPAddress(drDevices[0]["SDKType"].ToString(), drDevices[0]["IPAddress"].ToString());
                    strSerialNo = drDevices[0]["SerialNo"].ToString();
                    int iActivationKey = clsCommon.ToInt(drDevices[0]["ActivationID"]);
                    int iPort = clsCommon.ToInt(drDevices[0]["Port"]);
                    int iCommPort = clsFuncs.GetDeviceComPortBySerialPort(drDevices[0]["SerialPort"].ToString());
                    int iBaudRate = clsCommon.ToInt(drDevices[0]["BaudRate"]);
                    int iMachineNo = clsCommon.ToInt(drDevices[0]["MachineNo"]);
                    int iCommPassword = clsCommon.ToInt(drDevices[0]["CommPassword"]);
                    int iConnectionType = clsCommon.ToInt(drDevices[0]["ConnectionType"]);

                    //Activation key checking
                    if (!clsFuncs.IsDeviceActivationValid(iActivationKey, strSerialNo))
                    {
                        // Activation failure against the stored serial ends the task before any
                        // SDK object is created.
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I700"));
                        return;
                    }

                    //Connect to device
                    strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I438"));
                    UpdateProgressBar(prgBar, 10);
                    bool bIsConnected = false;
                    //Define object
                    zkemkeeper.CZKEMClass sdk = new zkemkeeper.CZKEMClass();
                    if (iCommPassword != 0) sdk.SetCommPassword(iCommPassword);
                    // The connection branches match the theme worker: Network uses the resolved
                    // address and Port, Serial passes BaudRate, USB passes only MachineNo.
                    if (iConnectionType == (int)SDKConnectionType.Network) bIsConnected = sdk.Connect_Net(sSDKType, iPort);
                    else if (iConnectionType == (int)SDKConnectionType.Serial) bIsConnected = sdk.Connect_Com(iCommPort, iMachineNo, iBaudRate);
                    else if (iConnectionType == (int)SDKConnectionType.USB) bIsConnected = sdk.Connect_USB(iMachineNo);
                    else if (iConnectionType == (int)SDKConnectionType.VirtualCommPort)
                    {
                        int iVirtualMachineNo = 0; //0 mean not init
                        int iVirtualComPort = 0; //0 mean not init
                        if (clsCommon.GetZkem_USBCommPortInfo(ref iVirtualMachineNo, ref iVirtualComPort))
                        {
                            bIsConnected = sdk.Connect_Com(iVirtualComPort, iMachineNo, iVirtualMachineNo);
                        }
                    }
                    if (bIsConnected)
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I440"));
                        UpdateProgressBar(prgBar, 15);

                        //Activation key checking
                        string sSerialNo = string.Empty;
                        // Serial number read from the connected device. The activation value must
                        // match it as well as the stored one.
                        sdk.GetSerialNumber(iMachineNo, out sSerialNo);
                        if (!clsFuncs.IsDeviceActivationValid(iActivationKey, sSerialNo))
                        {
                            strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I700"));
                            return;
                        }

                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I442"));
                        UpdateProgressBar(prgBar, 20);
                        // Advertisement files go to the device one by one through SendFile, moving
                        // the bar from 20 towards 100.
                        UploadMultimediaAdvertisementToTerminal(sdk, prgBar, dtMultimedia, iActivationKey, iMachineNo, strBuilder);
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I444"));
                        UpdateProgressBar(prgBar, 100);
                        if (_isCheckedAutoRestart)
                        {
                            strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I703"));
                            sdk.RestartDevice(iMachineNo);
                        }
                        // Here the connection is closed before isSuccess is set, so an exception
                        // from Disconnect marks this node as failed.
                        sdk.Disconnect();
                        isSuccess = true;
                    }
                    else
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I446"));
                    }
                }
                else
                {
                    strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I448"));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the same timestamp prefix and do not leave the task.
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + ex.Message);
            }
            finally
            {
                if (!isSuccess)
                {
                    UpdateProgressBarError(prgBar);
                }
                // Posted to the UI thread after any error update, so the info image appears once
                // the bar shows its final state.
                InitializeImageInfo(imgInfo, strDeviceName, strSerialNo, strBuilder.ToString());
            }
        }
        #endregion

        //Method: UploadMultimediaAdvertisementToTerminal
        #region --Method: UploadMultimediaAdvertisementToTerminal--
        protected void UploadMultimediaAdvertisementToTerminal(zkemkeeper.CZKEMClass sdk, ProgressBarEdit prgBar, DataTable dtMultimedia, int iDeviceID, int iMachineNo, StringBuilder strBuilder)
        {
            // Same 20-to-100 split as the theme upload. Example: 5 files give a step of 16, so the
            // bar shows 36, 52, 68, 84 and 100.
            double changedValue = 20;
            double step = 80d / dtMultimedia.Rows.Count;
            try
            {
                foreach (DataRow dr in dtMultimedia.Rows)
                {
                    string filePath = dr["FilePath"].ToString();
                    // SendFile transfers each advertisement file; afterwards the bar advances and
                    // the local file is deleted.
                    sdk.SendFile(iMachineNo, filePath);
                    changedValue = changedValue + step;
                    UpdateProgressBar(prgBar, changedValue);

                    //delete file
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                // The first exception stops the remaining files and is only logged.
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + ex.Message);
            }
        }
        #endregion

        //Start to remove advertisement from Device
        #region --Method: StartRemoveAdvertisement--
        protected void StartRemoveAdvertisement()
        {
            try
            {
                // Same launch and wait pattern as StartUploadTheme, with
                // Thread_StartRemoveMultimediaAdvertisement as the body of each device task.
                DataTable dtData = _dtMultimediaInfo;
                try
                {
                    if (dtData.Rows.Count > 0)
                    {
                        List<Task> lstTask = new List<Task>();
                        TreeViewItem rootNode = treeView.Items[0] as TreeViewItem;
                        foreach (TreeViewItem subNode in rootNode.Items)
                        {
                            if (TreeViewHelpers.ControlInvoker.IsCheckBoxChecked(subNode))
                            {
                                ProgressBarEdit prgBar = TreeViewHelpers.ControlInvoker.GetProgressBarEdit_OrNull(subNode);
                                object[] objTag = subNode.Tag as object[];
                                Image imgInfo = TreeViewHelpers.ControlInvoker.GetImageInformation_OrNull(subNode);
                                imgInfo.Visibility = Visibility.Collapsed; //hide info image first
                                // Each task receives the shared file table, whose FilePath values
                                // drive the deletions on the device.
                                var task = Task.Factory.StartNew(() => Thread_StartRemoveMultimediaAdvertisement(prgBar, imgInfo, dtData, objTag));
                                lstTask.Add(task);
                            }
                        }

                        //Wait until all task is completed
                        while (true)
                        {
                            int iSleep = 500;
                            foreach (Task task in lstTask)
                            {
                                if (task.IsCompleted)
                                {
                                    iSleep = 100;
                                    // Removing a finished task and leaving the foreach at once
                                    // avoids changing the list during enumeration.
                                    lstTask.Remove(task);
                                    break;
                                }
                            }
                            if (lstTask.Count == 0) break;
                            Thread.Sleep(iSleep);
                            // Pumping the dispatcher keeps the window responsive and serves the
                            // workers' Invoke and BeginInvoke calls.
                            DoEvents();
                        }
                    }
                }
                finally
                {
                    if (dtData != null) dtData.Dispose();
                }
            }
            catch
            {
            }
        }
        #endregion

        //Remove the advertisement from one device and record the process info
        #region --Method: Thread_StartRemoveMultimediaAdvertisement--
        protected void Thread_StartRemoveMultimediaAdvertisement(ProgressBarEdit prgBar, Image imgInfo, DataTable dtMultimedia, object[] objTag)
        {
            // Same result rules as the upload workers: only the full sequence, ending with
            // Disconnect, sets isSuccess.
            bool isSuccess = false;
            string strDeviceName = string.Empty;
            string strSerialNo = string.Empty;
            //Record the process info
            StringBuilder strBuilder = new StringBuilder();
            try
            {
                //Node tag [DeviceID, DeviceName, isUpdated, isParent]
                string sDeviceID = objTag[0].ToString();
                strDeviceName = objTag[1].ToString();
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I680"));
                UpdateProgressBar(prgBar, 0);
                InitializeProgressBar(prgBar);

                //Retrieve the relevant information from dtDeviceInfo
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I682"));
                UpdateProgressBar(prgBar, 5);
                // Looks up the device row by DeviceID. No match logs the not-found message and
                // skips connecting.
                DataRow[] drDevices = _dtDeviceInfo.Select("DeviceID = '" + sDeviceID + "'");
                if (drDevices.Length > 0)
                {
                    string sSDKType = clsFuncs.ResolveDeviceIPAddress(drDevices[0]["SDKType"].ToString(), drDevices[0]["IPAddress"].ToString());
                    strSerialNo = drDevices[0]["SerialNo"].ToString();
                    int iActivationKey = clsCommon.ToInt(drDevices[0]["ActivationID"]);
                    int iPort = clsCommon.ToInt(drDevices[0]["Port"]);
                    int iCommPort = clsFuncs.GetDeviceComPortBySerialPort(drDevices[0]["SerialPort"].ToString());
                    int iBaudRate = clsCommon.ToInt(drDevices[0]["BaudRate"]);
                    int iMachineNo = clsCommon.ToInt(drDevices[0]["MachineNo"]);
                    int iCommPassword = clsCommon.ToInt(drDevices[0]["CommPassword"]);
                    int iConnectionType = clsCommon.ToInt(drDevices[0]["ConnectionType"]);

                    //Activation key checking
                    if (!clsFuncs.IsDeviceActivationValid(iActivationKey, strSerialNo))
                    {
                        // Activation failure against the stored serial stops the task before any
                        // connection attempt.
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I701"));
                        return;
                    }

                    //Connect to device
                    strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I684"));
                    UpdateProgressBar(prgBar, 10);
                    bool bIsConnected = false;
                    //Define object
                    zkemkeeper.CZKEMClass sdk = new zkemkeeper.CZKEMClass();
                    if (iCommPassword != 0) sdk.SetCommPassword(iCommPassword);
                    // The connection type chooses the connect call exactly as in the upload
                    // workers.
                    if (iConnectionType == (int)SDKConnectionType.Network) bIsConnected = sdk.Connect_Net(sSDKType, iPort);
                    else if (iConnectionType == (int)SDKConnectionType.Serial) bIsConnected = sdk.Connect_Com(iCommPort, iMachineNo, iBaudRate);
                    else if (iConnectionType == (int)SDKConnectionType.USB) bIsConnected = sdk.Connect_USB(iMachineNo);
                    else if (iConnectionType == (int)SDKConnectionType.VirtualCommPort)
                    {
                        int iVirtualMachineNo = 0; //0 mean not init
                        int iVirtualComPort = 0; //0 mean not init
                        if (clsCommon.GetZkem_USBCommPortInfo(ref iVirtualMachineNo, ref iVirtualComPort))
                        {
                            bIsConnected = sdk.Connect_Com(iVirtualComPort, iMachineNo, iVirtualMachineNo);
                        }
                    }
                    if (bIsConnected)
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I686"));
                        UpdateProgressBar(prgBar, 15);

                        //Activation key checking
                        string sSerialNo = string.Empty;
                        // The device-reported serial is checked against the activation value
                        // before anything is deleted.
                        sdk.GetSerialNumber(iMachineNo, out sSerialNo);
                        if (!clsFuncs.IsDeviceActivationValid(iActivationKey, sSerialNo))
                        {
                            strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I701"));
                            return;
                        }

                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I688"));
                        UpdateProgressBar(prgBar, 20);
                        // Each row's FilePath is passed to DeletePicture in
                        // RemoveMultimediaAdvertisementToTerminal, moving the bar from 20 towards
                        // 100.
                        RemoveMultimediaAdvertisementToTerminal(sdk, prgBar, dtMultimedia, iActivationKey, iMachineNo, strBuilder);
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I690"));
                        UpdateProgressBar(prgBar, 100);
                        if (_isCheckedAutoRestart)
                        {
                            strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I703"));
                            sdk.RestartDevice(iMachineNo);
                        }
                        // Disconnect happens before isSuccess is set, so a failing disconnect
                        // shows the error bar.
                        sdk.Disconnect();
                        isSuccess = true;
                    }
                    else
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I692"));
                    }
                }
                else
                {
                    strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("I694"));
                }
            }
            catch (Exception ex)
            {
                // Exceptions become log lines, and the finally block still publishes them.
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + ex.Message);
            }
            finally
            {
                if (!isSuccess)
                {
                    UpdateProgressBarError(prgBar);
                }
                // Every processed node receives its log, whatever the outcome.
                InitializeImageInfo(imgInfo, strDeviceName, strSerialNo, strBuilder.ToString());
            }
        }
        #endregion

        //Method: RemoveMultimediaAdvertisementToTerminal
        #region --Method: RemoveMultimediaAdvertisementToTerminal--
        protected void RemoveMultimediaAdvertisementToTerminal(zkemkeeper.CZKEMClass sdk, ProgressBarEdit prgBar, DataTable dtMultimedia, int iDeviceID, int iMachineNo, StringBuilder strBuilder)
        {
            // Same progress split as the upload methods: the remaining 80 points are divided
            // evenly by the row count.
            double changedValue = 20;
            double step = 80d / dtMultimedia.Rows.Count;
            try
            {
                foreach (DataRow dr in dtMultimedia.Rows)
                {
                    string filePath = dr["FilePath"].ToString();
                    // DeletePicture is given each row's FilePath, and its result is kept in
                    // bIsSuccess. The local file is then deleted, as in the upload methods.
                    bool bIsSuccess = sdk.DeletePicture(iMachineNo, filePath);
                    changedValue = changedValue + step;
                    UpdateProgressBar(prgBar, changedValue);

                    //delete file
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                // The first exception stops the remaining rows and is only logged.
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + ex.Message);
            }
        }
        #endregion

        //Initialize the progressbar value
        #region --Method: InitializeProgressBar--
        delegate void d_InitializeProgressBar(ProgressBarEdit prgBar);
        /// <summary>
        /// Resets a node's progress bar. From a worker it re-invokes itself on the UI thread with a
        /// blocking Invoke, so the reset is done before the worker continues. On the UI thread it
        /// zeroes the value, hides the cross image through Common.HideCrossImage and shows the bar.
        /// </summary>
        protected void InitializeProgressBar(ProgressBarEdit prgBar)
        {
            //Used for non-UI Thread
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new d_InitializeProgressBar(this.InitializeProgressBar), prgBar);
            }
            //Used for UI Thread
            else
            {
                try
                {
                    //Initialize progressbar, show it and hide the cross image
                    prgBar.Value = 0;
                    Common.HideCrossImage(prgBar);
                    prgBar.Visibility = Visibility.Visible;
                    DoEvents();
                }
                catch
                {
                }
            }
        }
        #endregion

        //Update the progressbar value by background thread
        #region --Method: UpdateProgressBar--
        delegate void d_UpdateProgressBar(ProgressBarEdit prgBar, double value);
        /// <summary>
        /// Sets a bar's value. Workers post the call with BeginInvoke and carry on without waiting,
        /// so several updates can be queued. At Normal priority they run in posting order whenever
        /// the UI thread pumps.
        /// </summary>
        protected void UpdateProgressBar(ProgressBarEdit prgBar, double value)
        {
            //Used for non-UI Thread
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new d_UpdateProgressBar(this.UpdateProgressBar), prgBar, value);
            }
            //Used for UI Thread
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
        #endregion

        //Show error image after the task completed when encounter error
        #region --Method: UpdateProgressBarError--
        delegate void d_UpdateProgressBarError(ProgressBarEdit prgBar);
        /// <summary>
        /// Marks a bar as failed; workers call it from their finally block only when isSuccess is
        /// false. It is posted asynchronously at the same priority as UpdateProgressBar, so it runs
        /// after that worker's earlier value updates, and its Value of 100 is not overwritten by
        /// them.
        /// </summary>
        protected void UpdateProgressBarError(ProgressBarEdit prgBar)
        {
            //Used for non-UI Thread
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new d_UpdateProgressBarError(this.UpdateProgressBarError), prgBar);
            }
            //Used for UI Thread
            else
            {
                try
                {
                    //Change theme first and show cross image
                    ThemeManager.SetThemeName(prgBar, "MetropolisLight");
                    prgBar.Tag = -1;
                    prgBar.Value = 100;
                    DoEvents();
                }
                catch
                {
                }
            }
        }
        #endregion

        //Save the info in Image object
        #region --Method: InitializeImageInfo--
        delegate void d_InitializeImageInfo(Image imgInfo, string sDeviceName, string sSerialNo, string sContent);
        /// <summary>
        /// Publishes a finished node's log. Workers post it asynchronously from their finally
        /// block, after the error update if there is one.
        /// </summary>
        protected void InitializeImageInfo(Image imgInfo, string sDeviceName, string sSerialNo, string sContent)
        {
            //Used for non-UI Thread
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new d_InitializeImageInfo(this.InitializeImageInfo), imgInfo, sDeviceName, sSerialNo, sContent);
            }
            //Used for UI Thread
            else
            {
                try
                {
                    //Set the tooltip, show the info image and keep the process info in its tag
                    imgInfo.ToolTip = clsFuncs.PopulateMultilangual("I291");
                    imgInfo.Visibility = Visibility.Visible;
                    // The Tag layout [device name, serial, log text] is what
                    // imgInfo_MouseLeftButtonDown reads.
                    imgInfo.Tag = new object[] { sDeviceName, sSerialNo, sContent };
                    // Removing the handler before adding it keeps exactly one handler on the
                    // image, even when the same node is processed again in a later run.
                    imgInfo.MouseLeftButtonDown -= imgInfo_MouseLeftButtonDown;
                    imgInfo.MouseLeftButtonDown += imgInfo_MouseLeftButtonDown;
                }
                catch
                {
                }
            }
        }
        #endregion

        //Show the process info in a new window
        #region --Method: imgInfo_MouseLeftButtonDown--
        protected void imgInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image imgInfo = sender as Image;
                object[] objTag = imgInfo.Tag as object[];

                //Show the information in new window
                wInformationBox wInfoBox = new wInformationBox();
                // The title is "name (serial)" when both are present, for example "Door1 (S100)".
                // It is just the name when the serial is empty, and the box keeps its default
                // title when the name is empty.
                if (objTag[0].ToString() != string.Empty && objTag[1].ToString() != string.Empty) wInfoBox.Title = objTag[0].ToString() + " (" + objTag[1].ToString() + ")";
                else if (objTag[0].ToString() != string.Empty) wInfoBox.Title = objTag[0].ToString();
                wInfoBox.ContentMessage = objTag[2].ToString();
                wInfoBox.ShowDialog();
            }
            catch
            {
            }
        }
        #endregion

        //CheckBox - Click
        #region --Event: chkAutoReboot_Click--
        private void chkAutoReboot_Click(object sender, RoutedEventArgs e)
        {
            if (chkAutoReboot.IsChecked == true)
            {
                // Ticking auto-reboot needs confirmation. The dialog defaults to No, and any
                // answer other than Yes unticks the box again. Unticking needs no confirmation.
                if (MainWindow.ShowMessageBox(
                    clsFuncs.PopulateMultilangual("I702"), IngressLib.SystemSettings.SoftwareName, 
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {

                }
                else
                {
                    chkAutoReboot.IsChecked = false;
                }
            }
        }
        #endregion

        //Allow UI to refresh (during long-running action or looping)
        #region --Method: DoEvents--
        private void DoEvents()
        {
            // Invoking an empty delegate at Background priority makes the dispatcher first run
            // every pending item of higher priority before returning. That includes rendering,
            // input and the Normal-priority progress updates posted by workers.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }
        #endregion
    }
}

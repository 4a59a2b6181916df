/*
 * Builds a tree of devices from the transfer list, grouped by device group, and runs the checked
 * batch operations on each selected device in turn. The OK handler walks the tree, and
 * UpdateDeviceSettings picks one of three routes per device from the node's tag: commands sent
 * through the server, calls to the ADMS web API, or a direct zkemkeeper SDK connection. Each
 * device gets its own progress bar, plus an info icon that opens the accumulated result log when
 * clicked. Checkbox handlers keep conflicting operations apart and ask for confirmation before
 * destructive ones.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using System.Threading.Tasks;

using AppLib;
using AppLib.lib;
using AppLib.core;
using AppLib.Data;
using AppLib.Data.api;
using TreeViewHelpers;

using VideoOS.Platform;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using IngressLib = AppLib.IngressLib;


namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for wBatchDeviceUpdate.xaml
    /// </summary>
    public partial class wBatchDeviceUpdate : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Operation checkboxes in the order AssignCheckBox adds them. DeviceOperation returns the
        /// checked ones in this same order, so this is also the order in which operations run on
        /// each device. MustSelectOne and disableControl read the list too.
        /// </summary>
        List<CheckBox> chkList = new List<CheckBox>();

        /// <summary>
        /// Device rows loaded while the tree is built, with GroupNo, DeviceID, DeviceIP and the
        /// connection columns. UpdateDeviceSettings later selects rows from it by DeviceID for the
        /// ADMS and SDK routes, so GenerateTreeView must have filled it before OK is clicked.
        /// </summary>
        DataTable dtTransferList = null;

        /// <summary>
        /// cond_ClearAllDeviceData, cond_ClearAllLog and cond_ClearAttPhoto are set true in
        /// ctb_Checked only after the user confirms the prompt, and are reset by ctb_Unchecked.
        /// Unless its flag is true, clear device data is skipped on the server and SDK routes, and
        /// clear log is skipped on the server route.
        /// </summary>
        bool cond_ClearAllDeviceData = false;
        bool cond_ClearAllLog = false;
        bool cond_ClearAdminPrivilege = false;
        bool cond_ClearAttPhoto = false;
        bool cond_DevicePowerOff = false;
        bool cond_DeviceReboot = false;
        bool cond_SyncDateTime = false;

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first so the named checkboxes, tree and buttons exist. The
        /// tree has to be built before OK can walk DeviceTreeView.Items[0], and chkList must be
        /// filled before any validation or disableControl call reads it.
        /// </summary>
        public wBatchDeviceUpdate()
        {
            InitializeComponent();
            PopulateMultilangual();
            GenerateDeviceTreeView();
            AssignCheckBox();
            DisableFunctionByUserRole();
            ControlInvoker.SubscribeForKeyboardLayoutChanges(this);

            // Populate Controls
            this.DataContext = MainWindow.objMainWindow;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Enables each operation checkbox only if the current user's device privilege allows it.
        /// chkClearAttPhoto shares the ClearAllTransactionLog privilege, and chkResetLastLog is not
        /// set here, so it stays enabled. disableControl(true) calls this again, so re-enabling the
        /// window after a batch still respects the privileges.
        /// </summary>
        protected void DisableFunctionByUserRole()
        {
            chkClearAdminPrivilege.IsEnabled = IngressLib.UserPrivilege.Device.ClearSystemAdmin;
            chkClearAllLog.IsEnabled = IngressLib.UserPrivilege.Device.ClearAllTransactionLog;
            chkClearAttPhoto.IsEnabled = IngressLib.UserPrivilege.Device.ClearAllTransactionLog;
            chkSyncDateTime.IsEnabled = IngressLib.UserPrivilege.Device.SynchronizeDateTime;
            chkDeviceReboot.IsEnabled = IngressLib.UserPrivilege.Device.RebootDevice;
            chkClearDeviceData.IsEnabled = IngressLib.UserPrivilege.Device.ClearAllDeviceData;
            chkDevicePowerOff.IsEnabled = IngressLib.UserPrivilege.Device.PowerOffDevice;
            chkEnableDevice.IsEnabled = IngressLib.UserPrivilege.Device.EnableDisableDevice;
            chkDownloadDeviceSetting.IsEnabled = IngressLib.UserPrivilege.Device.DownloadDeviceSetting;
            chkResetAux.IsEnabled = IngressLib.UserPrivilege.Device.ResetAuxiliary;
            chkResetNormalOpenTimezone.IsEnabled = IngressLib.UserPrivilege.Device.ResetNormalOpenTimezone;
        }

        /// <summary>
        /// Sets the window, group box, button and checkbox texts from language resource keys; the
        /// trailing comments give the default wording. The photo tip tooltip passes its resource
        /// text through ReplaceBrToEnter, with the Tips text as its second argument.
        /// </summary>
        protected void PopulateMultilangual()
        {
            this.Title = clsFuncs.PopulateMultilangual("Batch_Device_Update"); // Batch Device Update
            groupBox2.Header = clsFuncs.PopulateMultilangual("Device_(s)_Information"); // Device(s) Information
            btnOk.Content = clsFuncs.PopulateMultilangual("OK"); // OK
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel"); // Cancel
            chkDevicePowerOff.Content = clsFuncs.PopulateMultilangual("Device_Power_Off"); // Device Power Off
            chkDeviceReboot.Content = clsFuncs.PopulateMultilangual("Device_Reboot"); // Device Reboot
            chkSyncDateTime.Content = clsFuncs.PopulateMultilangual("Sync_Date_/_Time"); // Device Date / Time
            chkClearDeviceData.Content = clsFuncs.PopulateMultilangual("Clear_All_Device_Data"); // Clear Device Data
            chkClearAllLog.Content = clsFuncs.PopulateMultilangual("Clear_All_Transaction_Log"); // Clear All Log
            chkClearAttPhoto.Content = clsFuncs.PopulateMultilangual("Clear_Attendance_Photo");// Clear Attendance Photo
            chkClearAdminPrivilege.Content = clsFuncs.PopulateMultilangual("Clear_All_System_Administrator");// Clear Admin Privilege
            chkEnableDevice.Content = clsFuncs.PopulateMultilangual("Disable/Enable_Device");// Disable/Enable Devices
            chkDownloadDeviceSetting.Content = clsFuncs.PopulateMultilangual("Download_Device_Settings"); // Download Device Settings
            chkResetNormalOpenTimezone.Content = clsFuncs.PopulateMultilangual("Normal_Open_Timezone_Backup:_Reset_to_Time_Range_Control_1"); // Normal Open Time Zone Backup: Reset To Time Control Range 1
            chkResetAux.Content = clsFuncs.PopulateMultilangual("Reset_Auxiliary_Settings_to_default"); // Reset Auxiliary Settings to Default
            chkResetLastLog.Content = clsFuncs.PopulateMultilangual("Reset_Last_Log"); // Reset Last Log
            tipsFMMPhoto.ToolTip = ControlInvoker.ReplaceBrToEnter(clsFuncs.PopulateMultilangual("FMM_Photo_Tooltips_Tip"), clsFuncs.PopulateMultilangual("Tips"));

            tblSearch.Text = clsFuncs.PopulateMultilangual("Search"); // Search
        }

        /// <summary>
        /// Clears the list first so a repeat call does not add duplicates. The add order fixes the
        /// execution order: if clear log, sync and reboot are checked, each device gets clear log,
        /// then sync, then reboot, whatever order the user clicked them in.
        /// </summary>
        void AssignCheckBox()
        {
            chkList.Clear();

            chkList.Add(this.chkClearDeviceData);
            chkList.Add(this.chkClearAllLog);
            chkList.Add(this.chkClearAttPhoto);
            chkList.Add(this.chkClearAdminPrivilege);
            chkList.Add(this.chkSyncDateTime);
            chkList.Add(this.chkEnableDevice);
            chkList.Add(this.chkDownloadDeviceSetting);
            chkList.Add(this.chkDeviceReboot);
            chkList.Add(this.chkDevicePowerOff);
            chkList.Add(this.chkResetNormalOpenTimezone);
            chkList.Add(this.chkResetAux);
            chkList.Add(this.chkResetLastLog);
        }
        /// <summary>
        /// Rebuilds the tree and logs any exception instead of rethrowing, so the window still
        /// opens if the device query fails. The tree may then be partly or wholly empty, and OK
        /// stops at the device-selection message.
        /// </summary>
        void GenerateDeviceTreeView()
        {
            try
            {
                DeviceTreeView.Items.Clear();
                GenerateTreeView();
                return;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "wDeviceUserSetting", "GenerateDeviceTreeView", ex.ToString());
            }
        }


        #region TreeView
        /// <summary>
        /// Builds three levels: a master All Devices node, one node per device group that has
        /// devices, and the device leaves. Devices with GroupNo 0 hang directly under the master.
        /// The three flags are passed by reference into CreateTreeNode, and together they decide,
        /// after all nodes exist, whether the master's tri-state check is set.
        /// </summary>
        public void GenerateTreeView()
        {
            string strHeader = clsFuncs.PopulateMultilangual("All_Devices");
            string strDevice = string.Empty;
            bool IsCheckedAtLeastOne = false;
            bool isSelectAll = true;
            bool isAtLeastOne = false;
            Style masterItemStyle = this.FindResource("WindowsTreeView_ItemStyle") as Style;
            DeviceTreeView.Items.Clear();

            #region Create Master TreeView Node
            TreeViewItem masterNode = new TreeViewItem();
            masterNode.Header = ControlInvoker.CreateHeader("Folder", strHeader, true, new RoutedEventHandler(chkTreeItem_Checked));
            // The tag layout is read by position elsewhere. Element 3 is the node kind: HEAD here,
            // GROUP for groups and DEVICE for devices. SelectDeselectAllChildItem and btnOk_Click
            // branch on it.
            masterNode.Tag = new object[] { "HEAD", strHeader, null, "HEAD" };
            masterNode.ItemContainerStyle = masterItemStyle;
            masterNode.IsExpanded = true;

            #endregion

            DeviceTreeView.Items.Add(masterNode);

            // Keeps the device list in the field so that UpdateDeviceSettings can query it again
            // by DeviceID during the batch.
            using (dtTransferList = clsSQL.Device_GetTransferList())
            {
                using (DataTable dtGroup = Function.GetAllDeviceGroup())
                {
                    foreach (DataRow dr in dtGroup.Rows)
                    {
                        #region Create First Layer TreeView Node
                        TreeViewItem firstnode = new TreeViewItem();
                        firstnode.Header = ControlInvoker.CreateHeader("Control-Host", dr["GroupName"].ToString(), true, true, false);
                        // A group tag carries the group id and name, an empty third element and
                        // the GROUP kind, which tells btnOk_Click to descend into the group's
                        // children.
                        firstnode.Tag = new object[] { dr["IDGroup"], dr["GroupName"], "", "GROUP" };
                        #endregion

                        // Picks this group's devices with a numeric filter; for example, IDGroup 3
                        // gives the expression GroupNo = 3. A group with no matching devices is
                        // never added to the tree, so every group node shown has at least one
                        // child.
                        DataRow[] drDevice = dtTransferList.Select("GroupNo = " + dr["IDGroup"].ToString() + "");

                        if (drDevice.Length > 0)
                        {
                            masterNode.Items.Add(firstnode);
                            // Shows the group's device count beside its name, for example 4 when
                            // four rows match.
                            ControlInvoker.SetDisplayName(firstnode, drDevice.Length, "Device List");

                            for (int i = 0; i < drDevice.Length; i++)
                            {
                                CreateTreeNode(firstnode, drDevice[i], dr["IDGroup"].ToString(), ref IsCheckedAtLeastOne, ref isSelectAll, ref isAtLeastOne);
                            }
                        }
                    }

                    // Devices with GroupNo 0 have no group node and are added straight under the
                    // master. btnOk_Click and MustSelectOneDevice therefore have to handle devices
                    // at both the second and the third level.
                    DataRow[] noGroupDevice = dtTransferList.Select("GroupNo = 0");
                    foreach (DataRow dr in noGroupDevice)
                    {
                        CreateTreeNode(masterNode, dr, "0", ref IsCheckedAtLeastOne, ref isSelectAll, ref isAtLeastOne);
                    }

                    // If no counted device was seen, select-all is forced off; otherwise the
                    // initial true would survive an empty tally.
                    if (!isAtLeastOne)
                        isSelectAll = false;
                }

                // The master count is every row in the transfer list. That includes rows whose
                // GroupNo matches neither a listed group nor 0, which get no node.
                ControlInvoker.SetDisplayName(masterNode, dtTransferList.Rows.Count, "Device List");
                // SetTriStateChecked is called on the master only when every counted device is
                // enabled (Disable is 0) and at least one was counted. For example, two counted
                // devices with one disabled leave isSelectAll false, and the call is skipped.
                if (isSelectAll && IsCheckedAtLeastOne)
                {
                    ControlInvoker.SetTriStateChecked(masterNode, false);
                }
                masterNode.IsExpanded = true;
            }
        }

        /// <summary>
        /// Builds one device leaf under initialNode, choosing its icon and header from the row's
        /// flags, and updates the caller's select-all tallies. groupNo goes into tag element 2 and
        /// is 0 for ungrouped devices.
        /// </summary>
        protected void CreateTreeNode(TreeViewItem initialNode, DataRow dRowDevice, string groupNo, ref bool isCheckedAtLeastOne, ref bool isSelectAll, ref bool isAtLeastOne)
        {
            string sImage = string.Empty;

            // A device counts toward the select-all tallies only when ControllerFlag is 1 and
            // either the software type is Fingerprint or UserFlag is not 0.
            bool bIsUwb = dRowDevice["ControllerFlag"].ToString() == "1";
            bool bIsFMM = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Fingerprint ||
                          (dRowDevice["UserFlag"].ToString() != "0");
            bool isChecked = false;
            Style childrenItemStyle = this.FindResource("WindowsTreeView_ChildrenItemStyle") as Style;
            TreeViewItem node = new TreeViewItem();

            // For the tally, a device counts as checked when its Disable column is 0.
            isChecked = (dRowDevice["Disable"].ToString() == "0");

            #region UWB Image
            // Under Fingerprint software, a non-zero ControllerFlag gives the card-reader icon and
            // 0 gives the plain fingerprint icon. Otherwise DeviceType 9 or 6 gives the lock icon.
            // Any other type gets the fingerprint-card-password icon only when both UserFlag and
            // FPCount are non-zero, and the card-password icon otherwise.
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Fingerprint)
                sImage = (dRowDevice["ControllerFlag"].ToString() != "0")
                    ? ("Images/icons/fingerprint-card-reader.png")
                    : ("Images/icons/fingerprint-reader.png");
            else
            {
                if ((clsCommon.ToInt(dRowDevice["DeviceType"].ToString()) == 9) || (clsCommon.ToInt(dRowDevice["DeviceType"].ToString()) == 6))
                    sImage = ("Images/icons/lock.png");
                else
                {
                    sImage = (dRowDevice["UserFlag"].ToString() != "0" && dRowDevice["FPCount"].ToString() != "0")
                        ? ("Images/icons/fingerprint-card-password-reader.png")
                        : ("Images/icons/card-password-reader.png");
                }
            }
            #endregion

            // Every header shows DeviceName except enabled devices of DeviceType 9 or 6 outside
            // Fingerprint software, which show ModuleAddress. The boolean passed to CreateHeader
            // is true when ControllerFlag and UserFlag are both non-zero. For enabled devices
            // under Fingerprint software, a non-zero ControllerFlag alone is enough. Type 9 and 6
            // modules always get false.
            if (dRowDevice["Disable"].ToString() == "1")
            {
                #region Disabled Device
                node.Header = (dRowDevice["controllerflag"].ToString() != "0" && dRowDevice["UserFlag"].ToString() != "0")
                    ? ControlInvoker.CreateHeader(sImage, dRowDevice["DeviceName"].ToString(), true, new RoutedEventHandler(chkTreeItem_Checked))
                    : ControlInvoker.CreateHeader(sImage, dRowDevice["DeviceName"].ToString(), false, new RoutedEventHandler(chkTreeItem_Checked));
                #endregion
            }
            else
            {
                if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Fingerprint)
                    node.Header = (dRowDevice["ControllerFlag"].ToString() != "0")
                        ? ControlInvoker.CreateHeader(sImage, dRowDevice["DeviceName"].ToString(), true, new RoutedEventHandler(chkTreeItem_Checked))
                        : ControlInvoker.CreateHeader(sImage, dRowDevice["DeviceName"].ToString(), false, new RoutedEventHandler(chkTreeItem_Checked));
                else
                {
                    if ((clsCommon.ToInt(dRowDevice["DeviceType"].ToString()) == 9) || (clsCommon.ToInt(dRowDevice["DeviceType"].ToString()) == 6))
                    {
                        #region Door Module
                        node.Header = ControlInvoker.CreateHeader(sImage, dRowDevice["ModuleAddress"].ToString(), false, new RoutedEventHandler(chkTreeItem_Checked));
                        #endregion
                    }
                    else
                    {
                        node.Header = (dRowDevice["ControllerFlag"].ToString() != "0" && dRowDevice["UserFlag"].ToString() != "0")
                            ? ControlInvoker.CreateHeader(sImage, dRowDevice["DeviceName"].ToString(), true, new RoutedEventHandler(chkTreeItem_Checked))
                            : ControlInvoker.CreateHeader(sImage, dRowDevice["DeviceName"].ToString(), false, new RoutedEventHandler(chkTreeItem_Checked));
                    }
                }
            }

            #region Checkall + SelectAll
            // Any counted enabled device sets isCheckedAtLeastOne, any counted disabled device
            // clears isSelectAll, and any counted device at all sets isAtLeastOne.
            if (bIsUwb && bIsFMM)
            {
                if (isChecked) isCheckedAtLeastOne = true;
                if (!isChecked) isSelectAll = false;
                isAtLeastOne = true;
            }
            #endregion

            // The tooltip is built from the device type, IP, comm mode and the chosen icon path.
            node.ToolTip = ControlInvoker.BuildDynamicDeviceToolTip(dRowDevice["DeviceType"].ToString(), dRowDevice["DeviceIP"].ToString(), dRowDevice["CommMode"].ToString(), sImage);
            // The batch code reads this tag by position. Element 0 is the device ID and element 1
            // is the controllerflag column, which UpdateDeviceSettings and RebootDevice read into
            // sName. Element 2 is the group number and element 3 is DEVICE. Element 4 is UserFlag,
            // where -1 selects the server-command route, and element 5 is DeviceStatus, where 1
            // selects the ADMS route.
            node.Tag = new object[] { dRowDevice["ID"].ToString(), dRowDevice["controllerflag"].ToString(), groupNo, "DEVICE", dRowDevice["UserFlag"].ToString(), dRowDevice["DeviceStatus"].ToString() };

            #region Set ItemContainerStyle
            node.ItemContainerStyle = childrenItemStyle;
            #endregion

            initialNode.Items.Add(node);
        }
        #endregion

        /// <summary>
        /// Checks the device and operation selection, locks the window, then processes the selected
        /// devices one at a time. Each device is awaited, so its progress bar and result icon
        /// finish before the next device starts. Controls are unlocked only after the last device.
        /// </summary>
        private async void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // The master node is Items[0]; its children are group nodes and ungrouped devices.
            TreeViewItem firstItemToBeUpdated = DeviceTreeView.Items[0] as TreeViewItem;
            string sTransmitResult = string.Empty;

            // The device check runs first, so when neither a device nor an operation is selected,
            // the device message is the one shown.
            if (!MustSelectOneDevice())
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please_select_at_least_one_device_functions"),
                                          IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return;
            }
            if (!MustSelectOne())
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please_select_at_least_one_operation"),
                                          IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return;
            }

            // Locks the checkboxes, the tree, both buttons and the title-bar close button, so the
            // selection cannot change and the window cannot be closed while devices are processed.
            disableControl(false);
            List<AdmsAccDeviceInfo> devices = new List<AdmsAccDeviceInfo>();
            // The ADMS device list is fetched once for the whole batch, and only when username,
            // password and domain URL are all set. Otherwise it stays empty, and the ADMS
            // download-settings step matches no device.
            if (MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty && MainWindow.gAdmsDomainUrl != string.Empty)
            {
                devices = await ADMSapi.GetAccDeviceInfo();
            }

            foreach (TreeViewItem subItem in firstItemToBeUpdated.Items)
            {
                // Tag element 3 tells group nodes apart from ungrouped devices that sit directly
                // under the master.
                if (((object[])subItem.Tag)[3].ToString() == "GROUP")
                {
                    foreach (TreeViewItem childItem in subItem.Items)
                    {
                        // SetVisibility is called with Collapsed on every child, selected or not,
                        // before the child's own selection is checked.
                        ControlInvoker.SetVisibility(childItem, Visibility.Collapsed);

                        if (ControlInvoker.IsSelected(childItem))
                        {
                            var deviceInfo = childItem.Tag as object[];
                            var currentProgress = Ingress.Classes.TreeViewControlHelper.GetProgressBar(childItem);
                            var imageInfo = ControlInvoker.GetImageInfo(childItem);
                            // The info icon stays hidden until InitializeImageInfo shows it again
                            // with this device's result log.
                            imageInfo.Visibility = Visibility.Collapsed;
                            await UpdateDeviceSettings(currentProgress, imageInfo, deviceInfo, devices);
                        }
                    }
                }
                else
                {
                    ControlInvoker.SetVisibility(subItem, Visibility.Collapsed);

                    if (ControlInvoker.IsSelected(subItem))
                    {
                        var deviceInfo = subItem.Tag as object[];
                        var currentProgress = Ingress.Classes.TreeViewControlHelper.GetProgressBar(subItem);
                        var imageInfo = ControlInvoker.GetImageInfo(subItem);
                        imageInfo.Visibility = Visibility.Collapsed;
                        await UpdateDeviceSettings(currentProgress, imageInfo, deviceInfo, devices);
                    }
                }
            }

            // disableControl(true) reapplies the privilege rules. The cursor reset covers devices
            // whose processing ended before ShowArrowCursor was reached.
            disableControl(true);
            this.Cursor = Cursors.Arrow;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Tree-node checkboxes are wired to this handler through CreateHeader. It finds the
        /// TreeViewItem holding the checkbox, marks the event handled so it bubbles no further, and
        /// passes the new state to SelectDeselectAllChildItem. Exceptions are swallowed.
        /// </summary>
        private void chkTreeItem_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem parentItem = ControlInvoker.GetParentTreeViewItem((DependencyObject)sender);
                if (parentItem != null)
                {
                    parentItem.Focus();
                    e.Handled = true;
                    SelectDeselectAllChildItem(parentItem, sender as CheckBox);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps the operation checkboxes consistent, keyed by the sender's Name. Checking power
        /// off unchecks the operations that conflict with it, and checking most other operations
        /// unchecks power off. Clear device data, clear log and clear attendance photo ask for
        /// confirmation first. Answering No unchecks the sender, which runs ctb_Unchecked and
        /// leaves its flag false.
        /// </summary>
        private void ctb_Checked(object sender, RoutedEventArgs e)
        {
            string senderName = string.Empty;
            try
            {
                CheckBox c = sender as CheckBox;
                senderName = c.Name;

                switch (senderName)
                {
                    case "chkSyncDateTime":
                        chkDevicePowerOff.IsChecked = false;
                        break;
                    case "chkClearDeviceData":
                        if (MainWindow.ShowMessageBox(ConfirmMsgAddInfo(clsFuncs.PopulateMultilangual("Are_you_sure_to_proceed_to_clear_all_device_data_to_selected_device?")),
                                                      IngressLib.SystemSettings.SoftwareName,
                                                      MessageBoxButton.YesNo,
                                                      MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            // Confirmed clear-all-data excludes clear log, clear administrators
                            // and power off. Unchecking clear log here fires ctb_Unchecked, which
                            // resets cond_ClearAllLog.
                            cond_ClearAllDeviceData = true;
                            chkClearAllLog.IsChecked = false;
                            chkClearAdminPrivilege.IsChecked = false;
                            chkDevicePowerOff.IsChecked = false;
                        }
                        else
                        {
                            cond_ClearAllDeviceData = false;
                            c.IsChecked = false;
                        }
                        break;
                    case "chkClearAllLog":
                        if (MainWindow.ShowMessageBox(ConfirmMsgAddInfo(clsFuncs.PopulateMultilangual("Are_you_sure_to_proceed_to_clear_all_device_transaction_log_to_selected_device?")),
                                                      IngressLib.SystemSettings.SoftwareName,
                                                      MessageBoxButton.YesNo,
                                                      MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            // Confirmed clear log unchecks clear device data, and ctb_Unchecked
                            // then resets cond_ClearAllDeviceData.
                            cond_ClearAllLog = true;
                            chkClearDeviceData.IsChecked = false;
                            chkDevicePowerOff.IsChecked = false;
                        }
                        else
                        {
                            cond_ClearAllLog = false;
                            c.IsChecked = false;
                        }
                        break;
                    case "chkClearAdminPrivilege":
                        // Clearing administrators excludes power off and clear device data, but
                        // asks no confirmation.
                        chkDevicePowerOff.IsChecked = false;
                        chkClearDeviceData.IsChecked = false;
                        break;
                    case "chkDevicePowerOff":
                        // Power off unchecks clear admin, clear log, clear data, download, enable,
                        // sync and reboot. The ctb_Unchecked calls those changes trigger reset the
                        // matching flags.
                        chkClearAdminPrivilege.IsChecked = false;
                        chkClearAllLog.IsChecked = false;
                        chkClearDeviceData.IsChecked = false;
                        chkDownloadDeviceSetting.IsChecked = false;
                        chkEnableDevice.IsChecked = false;
                        chkSyncDateTime.IsChecked = false;
                        chkDeviceReboot.IsChecked = false;
                        cond_ClearAllDeviceData = false;
                        chkClearAllLog.IsChecked = false;
                        chkClearAdminPrivilege.IsChecked = false;
                        break;
                    case "chkDeviceReboot":
                        chkDevicePowerOff.IsChecked = false;
                        break;
                    case "chkDownloadDeviceSetting":
                        chkDevicePowerOff.IsChecked = false;
                        break;
                    case "chkEnableDevice":
                        chkDevicePowerOff.IsChecked = false;
                        break;
                    case "chkClearAttPhoto":
                        if (MainWindow.ShowMessageBox(ConfirmMsgAddInfo(clsFuncs.PopulateMultilangual("Are_you_sure_to_proceed_to_apply_selected_action_to_the_selected_device?")),
                                                      IngressLib.SystemSettings.SoftwareName,
                                                      MessageBoxButton.YesNo,
                                                      MessageBoxImage.Question) == MessageBoxResult.Yes)
                            cond_ClearAttPhoto = true;
                        else
                        {
                            cond_ClearAttPhoto = false;
                            c.IsChecked = false;
                        }
                        break;
                }
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "wDeviceUserSetting.xaml.cs", "ctb_Checked", er.ToString());
            }
        }

        /// <summary>
        /// Resets the flag that belongs to the unchecked box, so a later run does not act on a
        /// cleared or declined selection. Download settings and enable device have no flag and do
        /// nothing here.
        /// </summary>
        private void ctb_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                string senderName = string.Empty;
                CheckBox c = sender as CheckBox;
                senderName = c.Name;

                switch (senderName)
                {
                    case "chkSyncDateTime":
                        cond_SyncDateTime = false;
                        break;
                    case "chkClearDeviceData":
                        cond_ClearAllDeviceData = false;
                        break;
                    case "chkClearAllLog":
                        cond_ClearAllLog = false;
                        break;
                    case "chkClearAdminPrivilege":
                        cond_ClearAdminPrivilege = false;
                        break;
                    case "chkDevicePowerOff":
                        cond_DevicePowerOff = false;
                        break;
                    case "chkDeviceReboot":
                        cond_DeviceReboot = false;
                        break;
                    case "chkDownloadDeviceSetting":
                        break;
                    case "chkEnableDevice":
                        break;
                    case "chkClearAttPhoto":
                        cond_ClearAttPhoto = false;
                        break;
                }
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "wBatchDeviceUpdateSetting.xaml.cs", "ctb_Unchecked", er.ToString());
            }
        }
        /// <summary>
        /// Preview events tunnel before the checkbox toggles on click, so IsChecked still holds the
        /// old value. A checked box is about to become unchecked, so the item is marked not
        /// selected, and the reverse for an unchecked box. The code expects the checkbox to sit in
        /// a StackPanel whose parent is the TreeViewItem; any other layout throws, and the error is
        /// logged.
        /// </summary>
        private void TreeViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox chkSwitchToOutput = e.Source as CheckBox;
                    StackPanel parentPanel = chkSwitchToOutput.Parent as StackPanel;
                    TreeViewItem parentItem = parentPanel.Parent as TreeViewItem;
                    parentItem.IsSelected = true;

                    if (chkSwitchToOutput.IsChecked == true)
                    {
                        ControlInvoker.SetSelected(parentItem, false);
                        ControlInvoker.SetTriStateChecked(parentItem);
                    }
                    else
                    {
                        ControlInvoker.SetSelected(parentItem, true);
                        ControlInvoker.SetTriStateChecked(parentItem);
                    }
                }
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "wBatchDeviceUpdate", "TreeViewItem_PreviewMouseLeftButtonDown", er.Message);
            }
        }

        /// <summary>
        /// A right-click selects the tree item under the pointer, whether it lands on the checkbox,
        /// the item itself or the header image. The checkbox and image cases rely on the same
        /// StackPanel-inside-TreeViewItem layout, and failures are ignored.
        /// </summary>
        private void Item_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox chkSwitchToOutput = e.Source as CheckBox;
                    StackPanel parentPanel = chkSwitchToOutput.Parent as StackPanel;
                    TreeViewItem parentItem = parentPanel.Parent as TreeViewItem;
                    parentItem.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem parentItem = e.Source as TreeViewItem;
                    parentItem.IsSelected = true;
                }
                else if (e.Source is Image)
                {
                    Image img = e.Source as Image;
                    StackPanel parentPanel = img.Parent as StackPanel;
                    TreeViewItem parentItem = parentPanel.Parent as TreeViewItem;
                    parentItem.IsSelected = true;
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Refilters the device tree on every text change. Errors are ignored so that typing never
        /// raises.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ControlInvoker.FilterTreeView(DeviceTreeView, txtSearch.Text);
            }
            catch
            {

            }
        }
        #endregion


        #region ZK Function
        /// <summary>
        /// Queues an empty delegate at Background priority and waits for it, so the dispatcher
        /// first runs pending higher-priority work such as layout, rendering and input. The
        /// progress and cursor helpers call it after each change so the UI repaints during long
        /// synchronous steps.
        /// </summary>
        protected void DoEvents()
        {
            // Force the form to process Window events to prevent UI from freezing
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                                                                             new Action(delegate { }));
        }

        /// <summary>
        /// Runs every checked operation on one device and writes a timestamped log into sbResult.
        /// After the validity check it picks a route. Tag element 4 equal to -1 sends server
        /// commands; otherwise tag element 5 equal to 1 uses the ADMS API; otherwise the device is
        /// reached through the zkemkeeper SDK. The finally block attaches the log to the info icon
        /// however the method ends.
        /// </summary>
        protected async Task UpdateDeviceSettings(ProgressBarEdit prgBar, Image imgInfo, object[] objTag, List<AdmsAccDeviceInfo> devices)
        {
            string sName = string.Empty;
            string ipAddress = string.Empty;
            string sId = objTag[0].ToString();
            sName = objTag[1].ToString();
            string resultOp = string.Empty;
            // deviceIP and commMode are looked up from the database by ID; only the server-route
            // reboot uses them.
            string deviceIP = Function.GetDeviceIpByDeviceId(sId);
            string commMode = Function.GetDeviceCommModeById(sId);
            string transmitResult = string.Empty;
            bool isZKSupportDevice = true;

            ShowWaitCursor();

            // Only the server-command route, a connected device on the ADMSapi route and a
            // successful SDK connection set this true. Every other path leaves it false, including
            // early returns, offline or login failures and exceptions, and finally then paints the bar red. It does not
            // reflect whether each individual operation succeeded.
            bool IsStandaloneDeviceDisable = false;
            StringBuilder sbResult = new StringBuilder();

            try
            {
                int startPercentage = 0;
                int operationCount = 0;
                int incrementPercentage = 0;
                const double incrementFinalPercentage = 80;

                sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Start_processing_device..."));
                UpdateProgressBar(prgBar, startPercentage);
                // InitializeProgressBar also sets the value to 0, applies ControlInvoker's default
                // style and makes the bar visible.
                InitializeProgressBar(prgBar);

                // An invalid device stops here, with only the start line and the invalid line in
                // its log.
                if (!clsFuncs.IsValidDevice(clsCommon.ToInt(sId)))
                {
                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_isn't_a_valid_device."));
                    isZKSupportDevice = false;
                    return;
                }

                startPercentage = 10;
                UpdateProgressBar(prgBar, startPercentage);

                // The 80 is cast to int before dividing. With 3 operations the first target is 80
                // / 3 + 10 = 26 + 10 = 36, and each later target adds 26, giving 36, 62 and 88
                // before the final 100. With 1 operation the first target is 90. Every checked box
                // counts toward operationCount, including ones that no case below acts on.
                operationCount = DeviceOperation().Count;
                incrementPercentage = (int)incrementFinalPercentage / operationCount + 10;


                // On the server-command route, each Client_ call builds a command string for the
                // device ID. A non-empty string is sent to the server and written to the audit
                // trail, and the log says Done, meaning the command was sent, not that the device
                // carried it out. An empty string logs Fail.
                if (objTag[4].ToString() == "-1" && isZKSupportDevice)
                {
                    IsStandaloneDeviceDisable = true;
                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Start_processing_device..."));
                    foreach (CheckBox chk in DeviceOperation())
                    {
                        string chkName = chk.Name;

                        switch (chkName)
                        {
                            case "chkSyncDateTime":
                                transmitResult = Client.Client_SyncDeviceDatetime(clsCommon.ToInt(sId));

                                if (transmitResult != "")
                                {
                                    MainWindow.SendCommandToServer(transmitResult);
                                    AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(),
                                                            "-",
                                                            sId,
                                                            sName,
                                                            "",
                                                            "",
                                                            "",
                                                            "Sync_Date_/_Time");
                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Syc_Date_/_Time") + "..." + clsFuncs.PopulateMultilangual("Done"));
                                }
                                else
                                {
                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Syc_Date_/_Time") + "..." + clsFuncs.PopulateMultilangual("Fail"));
                                }

                                UpdateProgressBar(prgBar, incrementPercentage);
                                break;

                            case "chkClearDeviceData":
                                // Unless the user confirmed clearing device data, this case is
                                // skipped entirely, including its progress update;
                                // incrementPercentage still advances below.
                                if (cond_ClearAllDeviceData)
                                {
                                    transmitResult = Client.Client_ClearAllDeviceData(clsCommon.ToInt(sId));
                                    if (transmitResult != "")
                                    {
                                        MainWindow.SendCommandToServer(transmitResult);
                                        AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(),
                                                            "-",
                                                            sId,
                                                            sName,
                                                            "",
                                                            "",
                                                            "",
                                                            "Clear_All_Device_Data");
                                        sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_Device_Data") + "..." + clsFuncs.PopulateMultilangual("Done"));
                                    }
                                    else
                                    {
                                        sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_Device_Data") + "..." + clsFuncs.PopulateMultilangual("Fail"));
                                    }

                                    UpdateProgressBar(prgBar, incrementPercentage);
                                }
                                break;

                            case "chkClearAllLog":
                                if (cond_ClearAllLog)
                                {
                                    transmitResult = Client.Client_ClearAllTransactionLog(clsCommon.ToInt(sId));
                                    if (transmitResult != "")
                                    {
                                        MainWindow.SendCommandToServer(transmitResult);
                                        AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(),
                                                            "-",
                                                            sId,
                                                            sName,
                                                            "",
                                                            "",
                                                            "",
                                                            "Clear_All_Transaction_Log");
                                        sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_Transaction_Log") + "..." + clsFuncs.PopulateMultilangual("Done"));
                                    }
                                    else
                                    {
                                        sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_Transaction_Log") + "..." + clsFuncs.PopulateMultilangual("Fail"));
                                    }

                                    UpdateProgressBar(prgBar, incrementPercentage);
                                }
                                break;

                            case "chkClearAdminPrivilege":
                                transmitResult = Client.Client_ClearAllAdminPrivilege(clsCommon.ToInt(sId));
                                if (transmitResult != "")
                                {
                                    MainWindow.SendCommandToServer(transmitResult);
                                    AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(),
                                                       "-",
                                                       sId,
                                                       sName,
                                                       "",
                                                       "",
                                                       "",
                                                       "Clear_All_System_Administrator");
                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_System_Administrator") + "..." + clsFuncs.PopulateMultilangual("Done"));
                                }
                                else
                                {
                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_System_Administrator") + "..." + clsFuncs.PopulateMultilangual("Fail"));
                                }
                                UpdateProgressBar(prgBar, incrementPercentage);
                                break;

                            case "chkDevicePowerOff":
                                transmitResult = Client.Client_PowerOffDevice(clsCommon.ToInt(sId));
                                if (transmitResult != "")
                                {
                                    MainWindow.SendCommandToServer(transmitResult);
                                    AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(),
                                                           "-",
                                                           sId,
                                                           sName,
                                                           "",
                                                           "",
                                                           "",
                                                           "Device_Power_Off");
                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_Power_Off") + "..." + clsFuncs.PopulateMultilangual("Done"));
                                }
                                else
                                {
                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_Power_Off") + "..." + clsFuncs.PopulateMultilangual("Fail"));
                                }

                                UpdateProgressBar(prgBar, incrementPercentage);
                                break;

                            case "chkDeviceReboot":
                                // Reboot goes through RebootDevice, and its returned sent or
                                // not-sent text is logged as it is.
                                resultOp = RebootDevice(deviceIP, objTag, clsCommon.ToInt(commMode));
                                sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + resultOp);
                                UpdateProgressBar(prgBar, incrementPercentage);
                                break;
                        }
                        // Advances the target for the next operation even when the case did
                        // nothing, so the steps stay proportional to the number of checked boxes.
                        incrementPercentage += (int)incrementFinalPercentage / operationCount;
                    }
                }
                else if (objTag[5].ToString() == "1")
                {
                    // This is the ADMS route, taken when tag element 5 is 1. The device row is
                    // looked up by DeviceID and its stored IP is checked against the license
                    // activation. Login then uses the main window's credentials, and operations
                    // run only if the reported connect state is 1. The progress bar does not move
                    // per operation on this route.
                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_has_been_disabled."));
                    UpdateProgressBar(prgBar, incrementPercentage);

                    // A missing row logs that there is nothing to update and leaves the route
                    // marked as failed.
                    DataRow[] drDeviceLocal = dtTransferList.Select("DeviceID = " + sId + "");
                    if (drDeviceLocal.Length != 0)
                    {
                        ipAddress = drDeviceLocal[0]["DeviceIP"].ToString();
                        int idDevice = clsCommon.ToInt(drDeviceLocal[0]["DeviceID"]);

                        if (!AppLib.lib.clsFuncs.IsDeviceActivationValid(idDevice, ipAddress))
                        {
                            sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Static_IP_Address_is_unmatched_with_registered_license."));
                            return;
                        }

                        sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Static_IP_Address_is_valid_with_registered_license."));
                        if (await ADMSapi.LoginAsync(MainWindow.gAdmsUsername, MainWindow.gAdmsPassword, MainWindow.gAdmsDomainUrl))
                        {
                            sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Logged_in_to_WelbeRix_ADMS_server_successfully."));
                            sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Checking_device_connect_state..."));
                            // The connect state is queried with the stored DeviceIP value, and
                            // only the first entry returned is checked. An empty result is treated
                            // as offline.
                            var state = await ADMSapi.GetAccDeviceConnectState(ipAddress);
                            if (state.Count > 0)
                            {
                                if (state[0].connectState == "1")
                                {
                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_is_connected."));
                                    foreach (CheckBox chkEnableDisable in DeviceOperation())
                                    {
                                        string chkName = chkEnableDisable.Name;

                                        switch (chkName)
                                        {
                                            // On this route, clear data and clear log do not check
                                            // the cond flags; they run whenever their box is
                                            // checked.
                                            case "chkClearDeviceData":
                                                if (await ADMSapi.AccDeviceClearAllData(ipAddress))
                                                {
                                                    AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(),
                                                                "-",
                                                                sId,
                                                                sName,
                                                                "",
                                                                "",
                                                                "",
                                                                "Clear_All_Device_Data");
                                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_Device_Data") + "..." + clsFuncs.PopulateMultilangual("Done"));
                                                }
                                                else
                                                {
                                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_Device_Data") + "..." + clsFuncs.PopulateMultilangual("Fail"));
                                                }
                                                break;

                                            case "chkClearAllLog":
                                                if (await ADMSapi.AccDeviceDeleteTransactionLog(ipAddress, false))
                                                {
                                                    AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(),
                                                                "-",
                                                                sId,
                                                                sName,
                                                                "",
                                                                "",
                                                                "",
                                                                "Clear_All_Transaction_Log");
                                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_Transaction_Log") + "..." + clsFuncs.PopulateMultilangual("Done"));
                                                }
                                                else
                                                {
                                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_Transaction_Log") + "..." + clsFuncs.PopulateMultilangual("Fail"));
                                                }

                                                break;
                                            case "chkClearAttPhoto":
                                                // Attendance photos are cleared with the same delete
                                                // call with its boolean set to true. The audit entry
                                                // goes to the attendance photo table, and the log
                                                // line uses the short time format.
                                                if (await ADMSapi.AccDeviceDeleteTransactionLog(ipAddress, true))
                                                {
                                                    AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ATTENDANCE_PHOTO.ToString(),
                                                                "-",
                                                                sName,
                                                                "",
                                                                "",
                                                                "",
                                                                ipAddress,
                                                                "Clear_Attendance_Photo");
                                                    sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + " " + clsFuncs.PopulateMultilangual("Clear_Attendance_Photo") + "..." + clsFuncs.PopulateMultilangual("Done"));
                                                }
                                                else
                                                    sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + " " + clsFuncs.PopulateMultilangual("Clear_Attendance_Photo") + "..." + clsFuncs.PopulateMultilangual("Fail"));
                                                break;

                                            case "chkClearAdminPrivilege":
                                                if (await ADMSapi.AccDeviceClearAdministrator(ipAddress))
                                                {
                                                    AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(),
                                                               "-",
                                                               sId,
                                                               sName,
                                                               "",
                                                               "",
                                                               "",
                                                               "Clear_All_System_Administrator");
                                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_System_Administrator") + "..." + clsFuncs.PopulateMultilangual("Done"));
                                                }
                                                else
                                                {
                                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_All_System_Administrator") + "..." + clsFuncs.PopulateMultilangual("Fail"));
                                                }
                                                break;


                                            // Enable, sync and power off are not carried out on
                                            // this route; each only logs an explanatory line.
                                            case "chkEnableDevice":
                                                sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Disable/Enable_Device") + "..." + clsFuncs.PopulateMultilangual("Remote_disable/enable_invalid_when_devices_is_online!"));
                                                break;
                                            case "chkSyncDateTime":
                                                sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Sync_Date_/_Time") + "..." + clsFuncs.PopulateMultilangual("Remote_date/time_update_invalid_for_online_devices!"));
                                                break;

                                            case "chkDevicePowerOff":
                                                sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_Power_Off") + "..." + clsFuncs.PopulateMultilangual("Remote_power_off_invalid_when_devices_is_online!"));
                                                break;

                                            case "chkDownloadDeviceSetting":
                                                // The list fetched in btnOk_Click is matched where
                                                // sn equals the stored DeviceIP value. Each match is
                                                // written to the local database, and if nothing
                                                // matches, nothing is logged.
                                                for (int i = 0; i < devices.Count; i++)
                                                {
                                                    if (devices[i].sn == ipAddress)
                                                    {
                                                        if (UpdateDeviceInfo(idDevice, devices[i]))
                                                        {
                                                            sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Download_device_settings_successfully."));
                                                        }
                                                        else
                                                        {
                                                            sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Failed_to_download_device_settings."));
                                                        }
                                                    }
                                                }
                                                break;

                                            case "chkDeviceReboot":
                                                // Only a successful reboot adds a log line; a
                                                // failure adds nothing.
                                                if (await ADMSapi.RebootAccDevice(ipAddress))
                                                {
                                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_Reboot") + "..." + clsFuncs.PopulateMultilangual("Done"));
                                                }
                                                break;

                                            case "chkResetLastLog":
                                                // Resets the last-download record for this device
                                                // ID; only a successful reset adds a line.
                                                if (AppLib.lib.clsSQL.AuditData_ResetLastDownlaod_ByDeviceID(idDevice))
                                                {
                                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Reset_Last_Log..."));
                                                }
                                                break;
                                        }

                                        incrementPercentage += (int)incrementFinalPercentage / operationCount;
                                    }
                                    IsStandaloneDeviceDisable = true;
                                }
                                else
                                {
                                    IsStandaloneDeviceDisable = false;
                                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_is_offline."));
                                }
                            }
                            else
                            {
                                IsStandaloneDeviceDisable = false;
                                sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_is_offline."));
                            }
                        }
                        else
                        {
                            IsStandaloneDeviceDisable = false;
                            sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Failed_to_login_to_WelbeRix_ADMS_server."));
                        }
                    }
                    else
                    {
                        IsStandaloneDeviceDisable = false;
                        sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("There_is_no_device_to_update_in_database."));
                    }

                }
                else
                {
                    // This is the SDK route. A new SDK object is created for each device, and its
                    // connection details come from the transfer-list row.
                    sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Start_processing_device..."));
                    UpdateProgressBar(prgBar, incrementPercentage);

                    DataRow[] drDevice = dtTransferList.Select("DeviceID = " + sId + "");
                    zkemkeeper.CZKEMClass axCZKEM1 = new zkemkeeper.CZKEMClass();
                    bool isDeviceConnected = false;
                    int iDeviceid = 0;
                    int iMachineno = 0;

                    if (drDevice.Length != 0)
                    {
                        // The address to dial is resolved from DeviceIP and DeviceURL. ipAddress
                        // keeps the raw DeviceIP for the license check and the info caption.
                        string sIP = AppLib.lib.clsFuncs.ResolveDeviceIPAddress(drDevice[0]["DeviceIP"].ToString(), drDevice[0]["DeviceURL"].ToString());
                        ipAddress = drDevice[0]["DeviceIP"].ToString();
                        iDeviceid = clsCommon.ToInt(drDevice[0]["DeviceID"]);
                        iMachineno = clsCommon.ToInt(drDevice[0]["MachineNo"]);
                        int iPort = clsCommon.ToInt(drDevice[0]["Port"]);
                        int iComport = clsFuncs.GetDeviceComPortBySerialPort(drDevice[0]["SerialPort"].ToString());
                        int iBaudrate = clsCommon.ToInt(drDevice[0]["Baudrate"]);
                        int iCom_mode = clsCommon.ToInt(drDevice[0]["CommMode"]);
                        int commPassword = clsCommon.ToInt(drDevice[0]["CommKey"]);

                        // The license check uses the stored DeviceIP. If it fails, the method
                        // returns before any connection is attempted.
                        if (!AppLib.lib.clsFuncs.IsDeviceActivationValid(iDeviceid, ipAddress))
                        {
                            sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Static_IP_Address_is_unmatched_with_registered_license."));
                            return;
                        }
                        sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Static_IP_Address_is_valid_with_registered_license."));

                        // A CommKey of 0 leaves the SDK communication password unset.
                        if (commPassword != 0)
                            axCZKEM1.SetCommPassword(commPassword);

                        // CommMode picks the connection. Mode 0 uses TCP/IP with the resolved
                        // address and Port. Mode 1 uses serial with the COM port derived from
                        // SerialPort. Mode 4 uses USB by machine number. Mode 3 uses a COM port
                        // and baud rate read by GetZkem_USBCommPortInfo. Any other mode, or a
                        // failed read in mode 3, leaves isDeviceConnected false, and the device is
                        // logged offline.
                        switch (iCom_mode)
                        {
                            case 0:
                                isDeviceConnected = axCZKEM1.Connect_Net(sIP, iPort);
                                break;

                            case 1:
                                isDeviceConnected = axCZKEM1.Connect_Com(iComport, iMachineno, iBaudrate);
                                break;

                            case 4:
                                isDeviceConnected = axCZKEM1.Connect_USB(iMachineno);
                                break;

                            case 3:
                                Int32 iUSB_Port = 0;
                                int iBaudRate = 0;
                                if (AppLib.lib.clsCommon.GetZkem_USBCommPortInfo(ref iBaudRate, ref iUSB_Port))
                                {
                                    isDeviceConnected = axCZKEM1.Connect_Com(iUSB_Port, iMachineno, iBaudRate);
                                }
                                break;
                        }
                    }

                    else
                    {
                        sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("There_is_no_device_to_update_in_database."));
                    }


                    // Each checked operation runs over the one open connection with its own
                    // progress target, and the connection is closed afterwards.
                    // StandaloneDeviceUpdateProcess catches exceptions inside an operation, so the
                    // later operations still run.
                    if (isDeviceConnected)
                    {
                        foreach (CheckBox chk in DeviceOperation())
                        {
                            StandaloneDeviceUpdateProcess(prgBar, imgInfo, objTag, chk, sbResult, incrementPercentage, axCZKEM1, isDeviceConnected, iDeviceid, iMachineno);
                            incrementPercentage += (int)incrementFinalPercentage / operationCount;
                        }

                        IsStandaloneDeviceDisable = true;
                        axCZKEM1.Disconnect();
                        isDeviceConnected = false;
                    }
                    else
                    {
                        IsStandaloneDeviceDisable = false;
                        sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_is_offline."));
                    }
                }

                // Reached only when neither an early return nor an exception occurred; the finally
                // block runs in every case.
                UpdateProgressBar(prgBar, 100.0);
                ShowArrowCursor();
            }
            catch (Exception er)
            {
                // The exception text goes into the device's result log instead of being rethrown,
                // so the batch moves on to the next device.
                sbResult.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + er.Message);
            }
            finally
            {
                // Colour device progress bar to red if error occurred
                if (!IsStandaloneDeviceDisable) UpdateProgressBarError(prgBar);

                // Set information caption icon
                InitializeImageInfo(imgInfo, sName, ipAddress, sbResult.ToString());
            }
        }

        /// <summary>
        /// Carries out one checked operation over an SDK connection that is already open,
        /// addressing the device by machine number, and appends the outcome to the shared log. The
        /// finally block refreshes the info icon with the log so far; the caller's finally replaces
        /// it at the end.
        /// </summary>
        protected void StandaloneDeviceUpdateProcess(ProgressBarEdit prgBar, Image imgInfo, object[] objTag, CheckBox chk, StringBuilder str, int ipercentage, zkemkeeper.CZKEMClass sdk, bool isConnected, int iDeviceid, int iMachineno)
        {
            string sName = string.Empty;
            string sSerialNo = string.Empty;

            try
            {
                string sId = objTag[0].ToString();
                sName = objTag[1].ToString();
                UpdateProgressBar(prgBar, ipercentage);

                if (isConnected)
                {
                    switch (chk.Name)
                    {
                        case "chkSyncDateTime":
                            // The success line is written without checking what SetDeviceTime
                            // returns.
                            sdk.SetDeviceTime(iMachineno);
                            str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_date_/_time_has_been_synchronized."));
                            break;

                        case "chkClearDeviceData":
                            // Clear device data runs only if the user confirmed it in ctb_Checked,
                            // which left the flag set.
                            if (cond_ClearAllDeviceData)
                            {
                                if (sdk.ClearKeeperData(iMachineno))
                                {
                                    AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(), "-", sId, sName, "", "", "", "Clear_All_Device_Data");
                                    str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_all_device_data_successfully."));
                                }
                                else
                                {
                                    str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Failed_to_clear_all_device_data."));
                                }
                            }
                            break;

                        case "chkClearAllLog":
                            // On this route, clear log runs whenever its box is checked; it does
                            // not read cond_ClearAllLog.
                            if (sdk.ClearGLog(iMachineno))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(), "-", sId, sName, "", "", "", "Clear_All_Transaction_Log");
                                str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_all_transaction_log_successfully."));
                            }
                            else
                            {
                                str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Failed_to_clear_all_transaction_log."));
                            }
                            break;

                        case "chkClearAttPhoto":
                            // Deletes the photos stamped from the fixed start of 2000-01-01
                            // 00:00:00 up to the current local time; both bounds are passed as
                            // yyyy-MM-dd HH:mm:ss text.
                            if (sdk.ClearPhotoByTime(iMachineno, 0, "2000-01-01 00:00:00", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ATTENDANCE_PHOTO.ToString(), "-", sName, "", "", "", sSerialNo, "Clear_Attendance_Photo");
                                str.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + " " + clsFuncs.PopulateMultilangual("Clear_attendance_photo_successfully."));
                            }
                            else
                                str.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + " " + clsFuncs.PopulateMultilangual("Failed_to_clear_attendance_photo."));
                            break;

                        case "chkClearAdminPrivilege":
                            if (sdk.ClearAdministrators(iMachineno))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(), "-", sId, sName, "", "", "", "Clear_All_System_Administrator");
                                str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Clear_all_system_administrator_successfully."));
                            }
                            else
                            {
                                str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Failed_to_clear_all_system_administrator."));
                            }
                            break;

                        case "chkDevicePowerOff":
                            if (sdk.PowerOffDevice(iMachineno))
                            {
                                str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_power_off_successfully."));
                            }
                            else
                            {
                                str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Failed_to_power_off_device."));
                            }
                            break;

                        case "chkEnableDevice":
                            // Always passes true, so this route only enables the device.
                            if (sdk.EnableDevice(iMachineno, true))
                            {
                                str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_enabled_successfully."));
                            }
                            else
                            {
                                str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Failed_to_enable_device."));
                            }
                            break;

                        case "chkDownloadDeviceSetting":
                            // A device that has an activation key but fails IsValidDevice is
                            // refused. A device with no key, or a valid one, has its settings read
                            // back into the database through UpdateDeviceInfo(string).
                            if (AppLib.lib.clsFuncs.GetDeviceActivationKey(sId) != string.Empty && !AppLib.lib.clsFuncs.IsValidDevice(clsCommon.ToInt(sId)))
                            {
                                str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_isn't_a_valid_device."));
                            }
                            else
                            {
                                if (UpdateDeviceInfo(sId))
                                {
                                    str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Download_device_settings_successfully."));
                                }
                                else
                                {
                                    str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Failed_to_download_device_settings."));
                                }
                            }
                            break;

                        case "chkDeviceReboot":
                            // Logs that the device is rebooting without checking what
                            // RestartDevice returns. UpdateDeviceSettings disconnects after the
                            // remaining operations.
                            sdk.RestartDevice(iMachineno);
                            str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_is_rebooting."));
                            break;

                        case "chkResetLastLog":
                            if (AppLib.lib.clsSQL.AuditData_ResetLastDownlaod_ByDeviceID(iDeviceid))
                            {
                                str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Reset_Last_Log..."));
                            }
                            break;
                    }
                }
                else
                {
                    str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + clsFuncs.PopulateMultilangual("Device_is_offline."));
                }
            }
            catch (Exception er)
            {
                str.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " - " + er.Message);
            }
            finally
            {
                // sSerialNo is still empty here, so the info box title is the name alone until the
                // caller's final call adds the IP.
                InitializeImageInfo(imgInfo, sName, sSerialNo, str.ToString());
            }
        }

        /// <summary>
        /// Reads the device's connection details from the database and resolves its address from IP
        /// and URL. It refreshes the stored info from the terminal only when the Authentication
        /// column is 1. It returns false when no row exists, when authentication is off, or when
        /// any step throws, after logging the error.
        /// </summary>
        protected bool UpdateDeviceInfo(string sDeviceID)
        {
            bool blnReturn = false;

            try
            {
                using (DataTable dtDeviceInfo = clsFuncs.GetConnectDeviceBasicInfo(sDeviceID))
                {
                    if (dtDeviceInfo.Rows.Count > 0)
                    {
                        int iIdDevice = clsCommon.ToInt(dtDeviceInfo.Rows[0]["IDDevice"].ToString());
                        string sDeviceName = dtDeviceInfo.Rows[0]["DeviceName"].ToString();
                        string sIP = dtDeviceInfo.Rows[0]["DeviceIP"].ToString();
                        string sUrl = dtDeviceInfo.Rows[0]["DeviceUrl"].ToString();
                        int iPort = clsCommon.ToInt(dtDeviceInfo.Rows[0]["Port"].ToString());
                        string sSerialPort = dtDeviceInfo.Rows[0]["SerialPort"].ToString();
                        string sBaudrate = dtDeviceInfo.Rows[0]["Baudrate"].ToString();
                        int iCommMode = clsCommon.ToInt(dtDeviceInfo.Rows[0]["CommMode"].ToString());
                        string sCommParam = dtDeviceInfo.Rows[0]["CommKey"].ToString();
                        int iMachineNo = clsCommon.ToInt(dtDeviceInfo.Rows[0]["MachineNo"].ToString());
                        string portforwarding = dtDeviceInfo.Rows[0]["UseLatestPortForwarding"].ToString();

                        sIP = clsFuncs.ResolveDeviceIPAddress(sIP, sUrl);

                        // Check Device Authentication
                        if (dtDeviceInfo.Rows[0]["Authentication"].ToString() == "1")
                        {
                            blnReturn = UpdateStandAloneInfo(iIdDevice, sIP, sUrl, iPort, sSerialPort, sBaudrate, iCommMode, sCommParam, iMachineNo, portforwarding);
                        }

                        return blnReturn;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog("Ingress", "wBatchDeviceUpdateSettingNew", "UpdateDeviceInfo", er.Message);
            }

            return false;
        }

        /// <summary>
        ///  Update ADMS device info: device name, capacity, SDK version, firmware version, MAC, authentication, local IP and DDNS to Adms_Devices
        /// </summary>
        /// <param name="iddevice"></param>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        protected bool UpdateDeviceInfo(int iddevice, AdmsAccDeviceInfo deviceInfo)
        {
            // Passes the ID as text to Function.UpdateAwdmsDeviceIntoIngress; any exception is
            // logged and reported as false.
            try
            {
                return Function.UpdateAwdmsDeviceIntoIngress(iddevice.ToString(), deviceInfo, "wBatchDeviceUpdateSetting");
            }
            catch(Exception e)
            {
                clsFuncs.WriteErrorLog("Ingress", "wBatchDeviceUpdateSettingNew", "UpdateDeviceInfo", e.Message);
            }
            return false;
        }

        /// <summary>
        /// Reads live info from the terminal and stores it, but only for terminals whose firmware
        /// IsIngressusDevice rejects. The IP the device reports as localip is checked against the
        /// activation, and an invalid IP blocks the store only when the device has an activation
        /// key; a device with no key is stored whatever its IP. Returns true only when
        /// StoreDeviceInfoToDB succeeds.
        /// </summary>
        protected bool UpdateStandAloneInfo(int idDevice, string ipaddress, string url, int port, string serialport, string Baudrate, int communicationmode, string commkey, int machineno, string portforwarding)
        {
            try
            {
                using (DataTable dt = GetDeviceInfo(ipaddress, port, serialport, Baudrate, communicationmode, commkey, machineno, portforwarding))
                {
                    if (dt != null && dt.Rows.Count > 0 && !clsFuncs.IsIngressusDevice(dt.Rows[0]["firmware"].ToString()))
                    {
                        //check ip address in device
                        string ip = dt.Rows[0]["localip"].ToString();

                        if (!clsFuncs.IsDeviceActivationValid(idDevice, ip)) // Don't allow Device when IP is not valid
                        {
                            if (clsFuncs.GetDeviceActivationKey(idDevice.ToString()) != "")
                            {
                                return false;
                            }
                        }
                        if (clsFuncs.StoreDeviceInfoToDB(idDevice, communicationmode, dt))
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Ingress", "wDeviceBatchUpdateSetting", "UpdateStandAloneInfo", ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Runs the terminal query on a BackgroundWorker while the UI thread polls IsBusy every 500
        /// ms and pumps the dispatcher with DoEvents. The window keeps repainting, but the caller
        /// still waits until the query ends. Returns null when the ping fails or no table comes
        /// back.
        /// </summary>
        protected DataTable GetDeviceInfo(string ipaddress, int port, string serialport, string Baudrate, int communicationmode, string commkey, int machineno, string portforwarding)
        {
            bool isConnected = true;
            DataTable dtData = null;
            bool bIsPortForwarding = false;

            BackgroundWorker worker1 = new BackgroundWorker();
            worker1.DoWork += delegate (object s, DoWorkEventArgs args)
            {
                // Only TCP/IP (mode 0) pings first, and only when port forwarding is No. Any other
                // port-forwarding value skips the ping and passes true for port forwarding to the
                // query. Other modes query directly.
                if (communicationmode == 0)
                {
                    //check can ping this ip or not
                    if (portforwarding == "No")
                    {
                        if (!clsFuncs.IsDeviceConnected_ping(ipaddress))
                        {
                            isConnected = false;
                        }
                    }
                    else {
                        bIsPortForwarding = true;
                    }
                }

                if (isConnected)
                {
                    args.Result = clsFuncs.GetDeviceInfoFromTerminal(ipaddress, port, serialport, Baudrate, communicationmode, commkey, machineno, bIsPortForwarding,false,false);
                }
            };
            // The result comes back through the captured dtData. The completion handler is posted
            // to the thread that started the worker, and the DoEvents pumping in the wait loop
            // lets it run.
            worker1.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs args)
            {
                dtData = args.Result as DataTable;
            };
            worker1.RunWorkerAsync();
            while (worker1.IsBusy)
            {
                Thread.Sleep(500);
                DoEvents();
            }

            return dtData;
        }

        /// <summary>
        /// For a device that is enabled and connected, sends a controller-info update command
        /// through the server using the blocking send. Otherwise it downloads the info straight
        /// into the database. Both outcomes are discarded and exceptions are swallowed, so callers
        /// get no result.
        /// </summary>
        protected void UpdateControllerInfo(int idDevice, string devicename, string ipaddress, string url, int port, string serialport, string Baudrate, int communicationmode, string commkey, int machineno)
        {
            try
            {
                if (clsFuncs.IsDeviceEnabledAndConnected(idDevice.ToString()))//Device online //upload to server
                {
                    string item = Client.Client_UpdateControllerInfo(idDevice, "Ingress");

                    if (MainWindow.SendCommandToServer_BlockClientUI(item) == 0)
                    {
                    }
                    else
                    {
                    }
                }
                else// device offline
                {
                    if (clsFuncs.DownloadIngressusInfoToDB_NoCreateDoor(idDevice, devicename, ipaddress, url, port, serialport, Baudrate, communicationmode, commkey, machineno))
                    {
                    }
                    else
                    {
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds a reboot command for the device ID. If one is built, it is written to the audit
        /// trail, sent to the server, and the sent message is returned; otherwise the not-sent
        /// message is returned. A sent message only means the command left this client.
        /// </summary>
        protected string RebootDevice(string sIP, object[] objTag, int iCommMode)
        {
            string sId = string.Empty;
            string sName = string.Empty;

            sId = objTag[0].ToString();
            sName = objTag[1].ToString();

            string strReturn = string.Empty;

            sIP = clsFuncs.GetIPAddressByIPAddressURL(sIP);

            string item = Client.Client_RebootDevice(clsCommon.ToInt(sId));
            if (item != "")
            {
                AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE_SETTING.ToString(),
                                                            "-",
                                                            sId,
                                                            sName,
                                                            "",
                                                            "",
                                                            "",
                                                            "Device_Reboot");

                MainWindow.SendCommandToServer(item);

                strReturn += clsFuncs.PopulateMultilangual("Your_command_has_been_sent_to_server_to_reboot_device,_kindly_wait_about_10_~_30_seconds_for_device_to_reboot_");
            }
            else
            {
                strReturn = strReturn + clsFuncs.PopulateMultilangual("Your_command_has_NOT_been_sent_to_server_to_reboot_device,please_try_again.");
                return strReturn;
            }

            return strReturn;

        }

        /// <summary>
        /// Both cursor helpers pump the dispatcher so the cursor change shows before the
        /// synchronous work that follows.
        /// </summary>
        protected void ShowWaitCursor()
        {
            this.Cursor = Cursors.Wait;
            DoEvents();
        }

        protected void ShowArrowCursor()
        {
            this.Cursor = Cursors.Arrow;
            DoEvents();
        }

        /// <summary>
        /// Returns the message unchanged; the confirmation prompts in ctb_Checked pass through it.
        /// </summary>
        protected string ConfirmMsgAddInfo(string msg)
        {
            return msg;
        }

        private delegate void InitializeProgressBarHandler(ProgressBarEdit prgBar);
        /// <summary>
        /// Off the UI thread, it calls itself again through the synchronous Dispatcher.Invoke, so
        /// the bar is reset before the caller continues. The helpers below use BeginInvoke and do
        /// not wait. Errors are swallowed.
        /// </summary>
        protected void InitializeProgressBar(ProgressBarEdit prgBar)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new InitializeProgressBarHandler(InitializeProgressBar), prgBar);
            }
            else
            {
                try
                {
                    prgBar.Value = 0;
                    ControlInvoker.SetDefaultStyle(prgBar);
                    prgBar.Visibility = Visibility.Visible;
                    DoEvents();
                }
                catch
                {
                }
            }
        }

        private delegate void UpdateProgressBarHandler(ProgressBarEdit prgBar, double value);
        /// <summary>
        /// Sets the bar value on the UI thread. When called from another thread it queues the call
        /// with BeginInvoke, so the value may land after the caller has moved on.
        /// </summary>
        protected void UpdateProgressBar(ProgressBarEdit prgBar, double value)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateProgressBarHandler(UpdateProgressBar), prgBar, value);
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

        private delegate void UpdateProgressBarErrorHandler(ProgressBarEdit prgBar);
        /// <summary>
        /// Marks a failed device with the red theme, a Tag of -1 and a full bar, so a failure shows
        /// as a complete red bar rather than a partial one.
        /// </summary>
        protected void UpdateProgressBarError(ProgressBarEdit prgBar)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateProgressBarErrorHandler(UpdateProgressBarError), prgBar);
            }
            else
            {
                try
                {
                    ThemeManager.SetThemeName(prgBar, "MaterialRed");
                    prgBar.Tag = -1;
                    prgBar.Value = 100;
                    DoEvents();
                }
                catch
                {
                }
            }
        }

        private delegate void InitializeImageInfoHandler(Image imgInfo, string sDeviceName, string sSerialNo, string sContent);
        /// <summary>
        /// Stores the name, serial and log on the icon's Tag for the click handler. The handler is
        /// removed before it is added because this runs once per SDK operation and again at the
        /// end. Without the removal, each call would add another subscription, and one click would
        /// open several boxes.
        /// </summary>
        protected void InitializeImageInfo(Image imgInfo, string sDeviceName, string sSerialNo, string sContent)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new InitializeImageInfoHandler(InitializeImageInfo), imgInfo, sDeviceName, sSerialNo, sContent);
            }
            else
            {
                try
                {
                    imgInfo.ToolTip = clsFuncs.PopulateMultilangual("Click_Here_To_View_Detail");
                    imgInfo.Visibility = Visibility.Visible;
                    imgInfo.Tag = new object[] { sDeviceName, sSerialNo, sContent };
                    imgInfo.MouseLeftButtonDown -= new MouseButtonEventHandler(imgInfo_MouseLeftButtonDown);
                    imgInfo.MouseLeftButtonDown += new MouseButtonEventHandler(imgInfo_MouseLeftButtonDown);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Title rules: with name Gate and serial X1 the title is Gate [X1]; with the name alone it
        /// is Gate; with an empty name the window keeps its default title. The stored log text
        /// becomes the box's content.
        /// </summary>
        protected void imgInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image imgInfo = sender as Image;
                object[] objTag = imgInfo.Tag as object[];

                wInformationBox wInfoBox = new wInformationBox();
                if (objTag[0].ToString() != string.Empty && objTag[1].ToString() != string.Empty)
                    wInfoBox.Title = objTag[0].ToString() + " [" + objTag[1].ToString() + "]";
                else if (objTag[0].ToString() != string.Empty)
                    wInfoBox.Title = objTag[0].ToString();
                wInfoBox.ContentMessage = objTag[2].ToString();
                wInfoBox.ShowDialog();
            }
            catch
            {
            }
        }

        /// <summary>
        /// True when any operation checkbox in chkList is checked; the loop does not stop early.
        /// Returns false when the list is empty or an exception occurs.
        /// </summary>
        protected bool MustSelectOne()
        {
            try
            {
                bool result = false;

                foreach (CheckBox chk in chkList)
                {
                    if (chk.IsChecked == true)
                    {
                        result = true;
                    }
                }

                return result;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Looks two levels below the master: first the group nodes and ungrouped devices, then
        /// each group's devices. An empty tree throws on Items[0], and that is reported as false.
        /// </summary>
        protected bool MustSelectOneDevice()
        {
            try
            {
                bool result = false;

                TreeViewItem masterItem = DeviceTreeView.Items[0] as TreeViewItem;
                foreach(TreeViewItem subItem in masterItem.Items)
                {
                    if(ControlInvoker.IsSelected(subItem))
                    {
                        result = true;
                    }

                    foreach (TreeViewItem thirdItem in subItem.Items)
                    {
                        if (ControlInvoker.IsSelected(thirdItem))
                        {
                            result = true;
                        }
                    }

                }

                return result;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Returns the checked operation boxes in chkList order. UpdateDeviceSettings calls it once
        /// for the count and again for each route's loop, so the boxes must not change during a
        /// batch; disableControl(false) stops the user changing them. Returns null on exception.
        /// </summary>
        protected List<CheckBox> DeviceOperation()
        {
            try
            {
                List<CheckBox> result = new List<CheckBox>();
                result.Clear();

                foreach (CheckBox chk in chkList)
                {
                    if (chk.IsChecked == true)
                    {
                        result.Add(chk);
                    }
                }

                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Propagates a node's checkbox change and decides whether OK is enabled. OK is disabled
        /// first and re-enabled only when something is left selected.
        /// </summary>
        protected void SelectDeselectAllChildItem(TreeViewItem parent, CheckBox chk)
        {
            btnOk.IsEnabled = false;
            string type = ((object[])parent.Tag)[3].ToString();

            // Checking the master checks every enabled direct child's box, both groups and
            // ungrouped devices. Unchecking it calls SetTriStateChecked(child, false) on each
            // child, and OK stays disabled.
            if (type == "HEAD")
            {
                if (chk.IsChecked == true)
                {
                    foreach (TreeViewItem ctv in parent.Items)
                    {
                        CheckBox chkCtv = Ingress.Classes.TreeViewControlHelper.GetCheckBox(ctv);
                        if (chkCtv.IsEnabled)
                        {
                            chkCtv.IsChecked = true;
                        }
                    }

                    btnOk.IsEnabled = true;
                }
                else
                {
                    foreach (TreeViewItem ctv in parent.Items)
                    {
                        ControlInvoker.SetTriStateChecked(ctv, false);
                    }
                }
            }
            else
            {
                // For a group or device, the node that contains it is updated: a group's devices
                // update the group, and a group or ungrouped device updates the master. A check
                // passes true only if every enabled sibling is checked; for example, three enabled
                // siblings all checked give true, and one unchecked gives false. An uncheck always
                // passes false. OK is enabled if any sibling is still selected.
                TreeViewItem grandParent = parent.Parent as TreeViewItem;
                bool isSelectAll = true;
                if (chk.IsChecked == true)
                {
                    foreach (TreeViewItem ctv in grandParent.Items)
                    {
                        CheckBox ctvCtv = Ingress.Classes.TreeViewControlHelper.GetCheckBox(ctv);
                        if (ctvCtv.IsEnabled) { if (ctvCtv.IsChecked == false) { isSelectAll = false; break; } }
                    }
                    ControlInvoker.SetTriStateChecked(grandParent, isSelectAll);
                }
                else
                {
                    ControlInvoker.SetTriStateChecked(grandParent, false);
                }

                foreach (TreeViewItem grandTreeViewItem in grandParent.Items)
                {
                    if (ControlInvoker.IsSelected(grandTreeViewItem))
                    {
                        btnOk.IsEnabled = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles every input around a batch. Re-enabling first turns every operation box on, then
        /// DisableFunctionByUserRole turns the privilege-denied ones back off. Only the master and
        /// its direct children are toggled. The title-bar close button is found by its DevExpress
        /// part name and blocked from hit testing instead of being disabled.
        /// </summary>
        protected void disableControl(bool bEnabled)
        {
            foreach (CheckBox chk in chkList)
            {
                chk.IsEnabled = bEnabled;
            }
            if (bEnabled) DisableFunctionByUserRole();

            // All Device TreeView
            TreeViewItem masterItem = DeviceTreeView.Items[0] as TreeViewItem;
            masterItem.IsEnabled = bEnabled;
            foreach (TreeViewItem treeviewItem in masterItem.Items)
            {
                treeviewItem.IsEnabled = bEnabled;
            }

            // X Button
            Button btnClose = (Button)DevExpress.Xpf.Core.Native.LayoutHelper.FindElementByName(this, DXWindow.ButtonParts.PART_CloseButton.ToString());

            btnClose.IsHitTestVisible = bEnabled;
            btnOk.IsEnabled = bEnabled;
            btnCancel.IsEnabled = bEnabled;
        }

        /// <summary>
        /// Narrows clear administrators and power off by controller flag. A flag of 0 keeps clear
        /// admin per privilege and allows power off only when ColorScreenFlag is 1. A flag of 1
        /// disables both. 257, 258 and any other value leave both unchanged.
        /// </summary>
        protected void DisableFunctionByDevice(string controllerFlag, string model, string ColorScreenFlag)
        {

            if (controllerFlag == "0")
            {
                chkClearAdminPrivilege.IsEnabled = IngressLib.UserPrivilege.Device.ClearSystemAdmin;
                if (ColorScreenFlag == "1")
                {
                    chkDevicePowerOff.IsEnabled = IngressLib.UserPrivilege.Device.PowerOffDevice;
                }
                else
                {
                    chkDevicePowerOff.IsEnabled = false;
                }
            }
            else if (controllerFlag == "1")
            {
                chkDevicePowerOff.IsEnabled = false;
                chkClearAdminPrivilege.IsEnabled = false;
            }
            else if (controllerFlag == "257" || controllerFlag == "258")
            {

            }
        }
        #endregion
    }
}

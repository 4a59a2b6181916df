/*
 * Runs the edit, apply and cancel cycle of the device details panel, and switches between the
 * controller auxiliary group and the stand-alone group. Edit unlocks the name, the group and the
 * controls of the current tab, and SetControlEditable records this in the shared
 * SystemSettings.IsEditState flag. tabCon_SelectionChanged reads that flag to offer a save before
 * leaving the tab. Saving goes through StoreDeviceDetails, which checks the name and then calls
 * StoreDeviceInfo. StoreDeviceInfo writes the settings of the tab in intTabIndex, then the name
 * and group, each compared with row 0 of dtDeviceInfo. Most entry points return at once while
 * MainWindow.IsServerConfigurationChange() is true.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;
using AppLib.IngressLib;

using System.Net.Sockets;
using AppLib.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for pnlDevice.xaml
    /// </summary>
    public partial class pnlDevice : UserControl
    {

        #region --- Protected Methods ---
        /// <summary>
        /// To show/hide auxiliary / stand alone settings.
        /// </summary>
        /// <param name="doorNo">Controller's number of door. 0 for stand alone device.</param>
        /// <param name="controllerFlag">Flag of controller. ('X') for Stand alone device, ('Y') for Controller device</param>
        protected void ShowAuxControl(int doorNo, string controllerFlag)
        {
            // Any flag other than Common.CONTROLLER_FLAG takes the else branch and shows the
            // stand-alone group.
            if (controllerFlag == Common.CONTROLLER_FLAG)
            {
                this.gbStandAloneActivity.Visibility = Visibility.Collapsed;
                // A controller with door number 0 shows neither the auxiliary group nor the
                // stand-alone group.
                if (doorNo == 0)
                {
                    this.gbControllerAux.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.gbControllerAux.Visibility = Visibility.Visible;
                    // Both lists are emptied before refilling, so calling this again for another
                    // device does not add items twice.
                    this.cboAuxNo.Items.Clear();
                    this.cboLockNo.Items.Clear();
                    // nQL15PWuOPi goes in as the first item of each list, ahead of the numbered
                    // entries, so index 0 always selects it.
                    this.cboLockNo.Items.Add(this.nQL15PWuOPi);
                    this.cboAuxNo.Items.Add(this.nQL15PWuOPi);
                    // Numbering runs from 1 to doorNo inclusive. For doorNo = 2 each list ends
                    // with three items: nQL15PWuOPi, then the prefix followed by " 1", then the
                    // prefix followed by " 2".
                    for (int i = 1; i <= doorNo; i++)
                    {
                        this.cboAuxNo.Items.Add(this.nlE15lOZgCt + " " + i);
                        this.cboLockNo.Items.Add(this.Qyf15OB4JRv + " " + i);
                    }
                    // Both selections are reset to the first item, whatever was chosen for the
                    // previous device.
                    this.cboAuxNo.SelectedIndex = 0;
                    this.cboLockNo.SelectedIndex = 0;
                }
            }
            else
            {
                this.gbControllerAux.Visibility = Visibility.Collapsed;
                this.gbStandAloneActivity.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Store device info that had selected from Device tree node
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void btnApply_Click(object a, RoutedEventArgs b)
        {
            // The panel refreshes only when the save succeeds. On failure StoreDeviceDetails or
            // StoreDeviceInfo has already shown a message, and the panel stays in edit mode with
            // the typed values intact.
            if (StoreDeviceDetails())
            {
                // to show tree view
                MainWindow.ShowTreeNodeBarItem();
                // update device group tab
                if (SystemSettings.ModuleName == Common.DEVICE_MODULE)
                {
                    // The as cast gives null when the hosted content is not a DeviceManagement,
                    // and the tree reload is then skipped.
                    Device.DeviceManagement dm = MainWindow.deviceControlItem.Content as Device.DeviceManagement;
                    if (dm != null)
                    {
                        dm.ReloadTreeView_AfterStoreDetails(false);
                    }
                }
                // Edit mode is closed on intTabIndex, the same index StoreDeviceInfo used to
                // choose which settings to save.
                SetControlEditable(this.intTabIndex, false);
                // Reloading after the save makes the panel and row 0 of dtDeviceInfo reflect the
                // stored values, which later comparisons depend on.
                LoadDefaultDeviceDetails();
            }
        }

        /// <summary>
        /// To set certain controls to editable
        /// when user select certain tab and press edit 
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void btnEdit_Click(object a, RoutedEventArgs b)
        {
            // Nothing changes while a server configuration change is pending, so the panel stays
            // read-only.
            if (MainWindow.IsServerConfigurationChange()) { return; }
            // A keylock device gets only the name box and the buttons unlocked; the group combo
            // and the tab controls stay as they are.
            if (IsKeylock())
            {
                this.SetControlEditable_Keylock(true);
            }
            else
            {
                // The tab index comes from the control itself. tabCon_SelectionChanged normally
                // keeps intTabIndex equal to it.
                this.SetControlEditable(this.tabUC.SelectedIndex, true);
            }
        }
        /// <summary>
        /// reload previous value of tab
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void btnCancel_Click(object a, RoutedEventArgs b)
        {
            if (MainWindow.IsServerConfigurationChange()) { return; }
            // Cancel writes nothing. It locks the tab and reloads the stored values, which
            // discards the edits.
            this.SetControlEditable(this.tabUC.SelectedIndex, false);
            LoadDefaultDeviceDetails();
        }
        /// <summary>
        /// if user select multiple tab at the same time, while the first tab is in edit mode
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void tabCon_SelectionChanged(object a, SelectionChangedEventArgs b)
        {
            // This early return also skips the intTabIndex update at the end of the handler.
            if (MainWindow.IsServerConfigurationChange()) { return; }

            try
            {
                // intTabIndex still holds the tab that was showing before this change; it is only
                // updated at the end of this handler. Reselecting the same tab, including the
                // programmatic reset below, returns early so no prompt is shown twice.
                if (this.intTabIndex == this.tabUC.SelectedIndex) return;

                //Scroll visibility
                if (tabUC.SelectedIndex == 7 || tabUC.SelectedIndex == 8)
                {
                    // Tabs 7 and 8 turn off horizontal scrolling; every other tab returns it to
                    // Auto.
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
                else
                {
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                }
                // The save prompt appears only while edit mode is on. Otherwise the tab simply
                // changes and intTabIndex is updated.
                if (AppLib.IngressLib.SystemSettings.IsEditState)
                {
                    //Ask user if save or not?
                    if (MainWindow.ShowMessageBox(clsLanguage.Msg_ClientChangeTabSave, SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        //To restore back current index and return if save not successful
                        if (!StoreDeviceDetails())
                        {
                            // The save failed, so switching back to the previous tab keeps the
                            // unsaved edits visible. The nested SelectionChanged this raises
                            // returns early at the equality check above, because intTabIndex
                            // already equals the restored index.
                            this.tabUC.SelectedIndex = this.intTabIndex;
                            // Marking the event handled stops this SelectionChanged from being
                            // routed any further.
                            b.Handled = true;
                            // Returning here skips the update at the end, so intTabIndex keeps the
                            // index of the tab still being edited.
                            return;
                        }
                    }
                    //Load back Default Device Details and Set disable to Save mode
                    LoadDefaultDeviceDetails();
                    // Edit mode is closed on the tab being left (intTabIndex), not the new one, so
                    // that tab's controls are the ones that get disabled.
                    SetControlEditable(this.intTabIndex, false);
                }
            }
            catch (Exception ex)
            {
                //log error
                clsFuncs.WriteErrorLog(this.GetType().BaseType.Name, System.Reflection.MethodBase.GetCurrentMethod().ToString(), this.Name, ex.Message);
            }
            finally
            {
                // The cursor is reset to the arrow whether the handler completed or logged an
                // exception.
                this.Cursor = Cursors.Arrow;
            }
            // This also runs after a caught exception, so intTabIndex still follows the tab now
            // shown.
            this.intTabIndex = this.tabUC.SelectedIndex;
        }

        /// <summary>
        /// Auto enable / disable controls in the specified tab.
        /// </summary>
        /// <param name="selectedIndex">Index of the selected tab</param>
        /// <param name="status">enable / disable</param>
        protected void SetControlEditable(int selectedIndex, bool status)
        {
            try
            {
                // This shared flag is what tabCon_SelectionChanged checks to decide whether
                // leaving a tab needs a save prompt.
                SystemSettings.IsEditState = status;
                this.txtName.IsEnabled = status;
                this.cboDeviceGrp.IsEnabled = status;
                // Only the controls of the given tab are toggled; controls on other tabs keep
                // their current state.
                this.EnableDisableControl(selectedIndex, status);
                // The buttons use Hidden rather than Collapsed, so they keep their layout space
                // and the row does not shift between modes.
                if (status)
                {
                    this.btnEdit.Visibility = Visibility.Hidden;
                    this.btnApply.Visibility = Visibility.Visible;
                    this.btnCancel.Visibility = Visibility.Visible;
                }
                else
                {
                    this.btnEdit.Visibility = Visibility.Visible;
                    this.btnCancel.Visibility = Visibility.Hidden;
                    this.btnApply.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(this.GetType().BaseType.Name, System.Reflection.MethodBase.GetCurrentMethod().ToString(), this.Name, ex.Message);
            }
        }
        /// <summary>
        /// Keylock variant of SetControlEditable. It sets IsEditState and toggles only the name box
        /// and the three buttons, leaving the group combo and all tab controls untouched.
        /// </summary>
        protected void SetControlEditable_Keylock(bool status)
        {
            try
            {
                SystemSettings.IsEditState = status;
                this.txtName.IsEnabled = status;
                if (status)
                {
                    this.btnEdit.Visibility = Visibility.Hidden;
                    this.btnApply.Visibility = Visibility.Visible;
                    this.btnCancel.Visibility = Visibility.Visible;
                }
                else
                {
                    this.btnEdit.Visibility = Visibility.Visible;
                    this.btnCancel.Visibility = Visibility.Hidden;
                    this.btnApply.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(this.GetType().BaseType.Name, System.Reflection.MethodBase.GetCurrentMethod().ToString(), this.Name, ex.Message);
            }
        }
        /// <summary>
        /// Enable/Disable controls
        /// </summary>
        /// <param name="tabIndex"></param>
        /// <param name="status"></param>
        protected void EnableDisableControl(int tabIndex, bool status)
        {
            try
            {
                // The use-default button is hidden first, so tab 0 and any index outside 1 to 5
                // leave it hidden. Each handled case shows it again only when enabling.
                this.btnUseDefault.Visibility = Visibility.Hidden;
                // Indexes without a case, such as 0, change no controls here.
                switch (tabIndex)
                {
                    case 1: //Network
                        this.txtNewCommkey.IsEnabled = status;
                        this.chkChangeCommKey.IsEnabled = status;
                        this.cboCommMode.IsEnabled = status;
                        this.txtTcpgateway.IsEnabled = status;
                        this.txtTcpSubnet.IsEnabled = status;
                        this.txtMachine.IsEnabled = status;
                        this.cboPort.IsEnabled = status;
                        this.cboBaudrate.IsEnabled = status;
                        this.chkAutoSync.IsEnabled = status;
                        this.chkPortForwarding.IsEnabled = status;
                        this.txtChangeIPAdd.IsEnabled = status;
                        this.chkChangeIPAdd.IsEnabled = status;
                        if (status)
                        {
                            // IsChecked is a nullable bool, so an indeterminate box compares
                            // unequal to both true and false. The comm key and IP boxes open only
                            // when their change boxes are unchecked; the port box opens only when
                            // port forwarding is checked.
                            this.txtCommkey.IsEnabled = this.chkChangeCommKey.IsChecked == false;
                            this.txtTcpIpAddress.IsEnabled = this.chkChangeIPAdd.IsChecked == false;
                            this.txtTcpPort.IsEnabled = this.chkPortForwarding.IsChecked == true;
                        }
                        else
                        {
                            this.txtCommkey.IsEnabled = false;
                            this.txtTcpIpAddress.IsEnabled = false;
                            this.txtTcpPort.IsEnabled = false;
                        }
                        // When disabling, the three dependent boxes were all forced off above,
                        // whatever their check boxes show.
                        this.btnUseDefault.Visibility = status ? Visibility.Visible : Visibility.Hidden;
                        break;

                    case 2: //Wiegand           
                        this.cboInputFormat.IsEnabled = status;
                        // Only input format index 4 makes the custom format text box editable. Any
                        // other selection keeps it disabled even in edit mode.
                        if (cboInputFormat.SelectedIndex == 4) { this.txtWiegandInputFormat.IsEnabled = status; }
                        else { this.txtWiegandInputFormat.IsEnabled = false; }
                        this.txtWiegandBits.IsEnabled = status;
                        this.cboWiegandInput.IsEnabled = status;
                        this.cboWiegandOutput.IsEnabled = status;
                        this.cboWiegandOutputFormat.IsEnabled = status;
                        this.txtWiegandPulseWidth.IsEnabled = status;
                        this.txtWiegandPulseInterval.IsEnabled = status;
                        this.btnUseDefault.Visibility = status ? Visibility.Visible : Visibility.Hidden;
                        break;

                    case 3: //Biometric
                        this.cboFP11Thr.IsEnabled = status;
                        this.cboFP1NThr.IsEnabled = status;
                        this.cboFace11Thr.IsEnabled = status;
                        this.cboFace1NThr.IsEnabled = status;
                        this.cbo11Verify.IsEnabled = status;
                        this.cboFPAlgvr.IsEnabled = status;
                        this.cboFaceAlgvr.IsEnabled = status;
                        this.btnUseDefault.Visibility = status ? Visibility.Visible : Visibility.Hidden;
                        break;

                    case 4: //Power
                        this.cboIdleAction.IsEnabled = status;
                        this.txtIdleTime.IsEnabled = status;
                        this.chkPowerOff.IsEnabled = status;
                        // The visibility of the power-off and power-on time boxes follows their
                        // check boxes in both modes. Whether they are enabled follows status,
                        // which is set further down.
                        if (this.chkPowerOff.IsChecked == true) { this.txtPowerOff.Visibility = Visibility.Visible; }
                        else { this.txtPowerOff.Visibility = Visibility.Collapsed; }
                        this.chkPowerOn.IsEnabled = status;
                        if (this.chkPowerOn.IsChecked == true) { this.txtPowerOn.Visibility = Visibility.Visible; }
                        else { this.txtPowerOn.Visibility = Visibility.Collapsed; }
                        this.txtPowerOn.IsEnabled = status;
                        this.txtPowerOff.IsEnabled = status;
                        this.btnUseDefault.Visibility = status ? Visibility.Visible : Visibility.Hidden;
                        break;

                    case 5: //Access Control
                        this.cboSaveAttendance.IsEnabled = status;
                        this.cboSaveFalseLog.IsEnabled = status;
                        this.cboAntipassMasterState.IsEnabled = status;
                        this.cboAntipassMode.IsEnabled = status;
                        this.txtH2iAdminCardNo.IsEnabled = status;
                        this.btnUseDefault.Visibility = status ? Visibility.Visible : Visibility.Hidden;
                        break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(this.GetType().BaseType.Name, System.Reflection.MethodBase.GetCurrentMethod().ToString(), this.Name, ex.Message);
            }
        }

        /// <summary>
        /// To check device name is entered, and no duplicated name
        /// </summary>
        /// <returns></returns>
        public bool StoreDeviceDetails()
        {
            // A pending server configuration change makes the save fail without a message here.
            // btnApply and the tab handler then treat it as a failed save.
            if (MainWindow.IsServerConfigurationChange()) { return false; }

            try
            {
                bool isShowAlert = false;
                // A name that is empty or only whitespace is rejected, and focus returns to the
                // name box.
                if (this.txtName.Text.Trim() != "")
                {
                    // The trimmed name is checked against names under
                    // MainWindow.currentParentFilterID before anything is written.
                    if (!clsFuncs.IsDeviceNameExist(MainWindow.currentParentFilterID, this.txtName.Text.Trim()))
                    {
                        //Update Network
                        this.ShowWaitCursor();
                        // On false, control falls through to return false. StoreDeviceInfo shows
                        // its own message, so none is added here.
                        if (this.StoreDeviceInfo(ref isShowAlert))
                        {
                            this.ShowArrowCursor();
                            if (isShowAlert)
                            {
                                //To prevent nothing alert when no alert(Change device ip no any changes)
                                MainWindow.ShowAlertControl();
                            }
                            return true;
                        }
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsLanguage.TreeNode_DuplicateName, MessageBoxImage.Exclamation);
                        this.txtName.Focus();
                    }
                }
                else
                {
                    MainWindow.ShowMessageBox(clsLanguage.TreeNode_BlankName, MessageBoxImage.Exclamation);
                    this.txtName.Focus();
                }
            }
            catch (Exception ex)
            {
                // Unlike the other messages in this method, this text is a fixed English string
                // rather than a clsLanguage entry.
                MainWindow.ShowMessageBox("Store Device Info Fail!", MessageBoxImage.Hand);
                clsFuncs.WriteErrorLog(this.GetType().BaseType.Name, System.Reflection.MethodBase.GetCurrentMethod().ToString(), this.Name, ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Store the settings of the current tab, then the device name and group
        /// </summary>
        protected bool StoreDeviceInfo(ref bool isShowAlert)
        {
            try
            {
                bool isUpdateSuccessful = true;

                // A keylock device saves no tab settings at all; only the name and group below are
                // written.
                if (IsKeylock())
                {
                    isUpdateSuccessful = true;
                }
                else
                {
                    // The saved tab is intTabIndex, not the current selection. During a tab change
                    // that is still the tab being left, so its settings are the ones written. Tab
                    // 0 and indexes above 5 write no tab settings.
                    switch (this.intTabIndex)
                    {
                        case 1: //Network
                            #region Network
                            // A value that clsCommon.IsIP rejects goes through GetIpAddressByURL,
                            // and the duplicate check uses the returned address.
                            if (this.cboCommMode.SelectedIndex == (int)CommMode.TCPIP)
                            {
                                string strIP = this.txtTcpIpAddress.Text.Trim();
                                if (!clsCommon.IsIP(strIP))
                                {
                                    strIP = clsCommon.GetIpAddressByURL(strIP);
                                }

                                // With port forwarding checked the && stops evaluation, so
                                // IsDeviceIPAdded is not called and no duplicate IP check is made.
                                if (this.chkPortForwarding.IsChecked == false
                                    && clsFuncs.IsDeviceIPAdded(this.GetParentItemID().ToString(), strIP))
                                {
                                    ShowArrowCursor();
                                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Msg_DeviceIPDuplicate"), MessageBoxImage.Exclamation);
                                    return false;
                                }
                            }
                            else if (clsCommon.ToInt(this.cboCommMode.EditValue) == (int)CommMode.USBStorage)
                            {
                                // A result of 0 or less, or the ID of this same device, passes.
                                // For example, 0 means no device was found and the save goes on;
                                // 12 when this device is 7 is rejected.
                                int deviceID = clsFuncs.GetDeviceIDByMachineNo_USBUsed(this.txtMachine.Text.Trim());
                                if (deviceID > 0 && deviceID != this.GetParentItemID())
                                {
                                    ShowArrowCursor();
                                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Msg_USBDeviceID_Exist"), MessageBoxImage.Exclamation);
                                    // The validation returns skip UpdateBasicInfo and
                                    // UpdateDeviceGroupInfo too, so a changed name or group is not
                                    // saved either.
                                    return false;
                                }

                            }
                            isUpdateSuccessful = UpdateNetworkTab(ref isShowAlert);
                            #endregion
                            break;

                        case 2: //Wiegand
                            #region
                            // This matches EnableDisableControl: input format index 4 needs the
                            // custom format text to be filled in.
                            if (this.cboInputFormat.SelectedIndex == 4 && this.txtWiegandInputFormat.Text.Trim() == string.Empty)
                            {
                                ShowArrowCursor();
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Alert_WiegandSettings"), MessageBoxImage.Exclamation);
                                return false;
                            }
                            isUpdateSuccessful = UpdateWiegandTab(ref isShowAlert);
                            #endregion
                            break;

                        case 3: //Biometric
                            isUpdateSuccessful = UpdateBiometricTab(ref isShowAlert);
                            break;

                        case 4: //Power
                            isUpdateSuccessful = UpdatePowerTab(ref isShowAlert);
                            break;

                        case 5: //Access Control
                            isUpdateSuccessful = UpdateAccessControlTab(ref isShowAlert);
                            break;
                    }
                }
                // The name and group are written after the tab settings, whatever the tab result
                // was. Their own return values also count toward isUpdateSuccessful.
                isUpdateSuccessful &= this.UpdateBasicInfo();
                isUpdateSuccessful &= this.UpdateDeviceGroupInfo();

                // isShowAlert is set only by the tab update methods. The sync log is written only
                // when one of them reports a change and every step succeeded.
                if (isUpdateSuccessful)
                {
                    if (isShowAlert) { this.WriteSyncLog(); }
                    this.ShowArrowCursor();
                    return true;
                }
                else
                {
                    this.ShowArrowCursor();
                    // This failure message covers the tab, name and group steps together and does
                    // not say which one failed.
                    MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                this.ShowArrowCursor();
                clsFuncs.WriteErrorLog(this.GetType().BaseType.Name, System.Reflection.MethodBase.GetCurrentMethod().ToString(), this.Name, ex.Message);
                MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, MessageBoxImage.Hand);
            }
            return false;
        }

        /// <summary>
        /// To update DeviceGrp table
        /// </summary>
        /// <returns></returns>
        protected bool UpdateDeviceGroupInfo()
        {
            try
            {
                // Row 0 of dtDeviceInfo holds the values as they were loaded. The group is written
                // only when it differs, so an unchanged group counts as success with no database
                // write and no audit entry.
                if (this.dtDeviceInfo.Rows[0]["DeviceGrp"].ToString() != cboDeviceGrp.EditValue.ToString())
                {
                    // The new group value is passed as DbType.Int32. A false result falls through
                    // to the return false at the end.
                    if (Function.Device_UpdateSingleRecord(this.dtDeviceInfo.Rows[0]["iDevice"].ToString(), "DeviceGrp", null, cboDeviceGrp.EditValue.ToString(), DbType.Int32))
                    {
                        // The audit entry takes the old group from row 0 and the new one from the
                        // combo. Row 0 is not changed here; btnApply reloads the details after a
                        // successful save.
                        ReloadSelectedItem();
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "Update Device Group", this.GetParentItemID().ToString(), this.dtDeviceInfo.Rows[0]["sName"].ToString(), string.Empty, this.dtDeviceInfo.Rows[0]["DeviceGrp"].ToString(), cboDeviceGrp.EditValue.ToString(),
                            Common.ACTION_BY + AppLib.IngressLib.SystemSettings.SystemUserName + " (" + AppLib.IngressLib.SystemSettings.SystemUserID + ")");
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(this.GetType().BaseType.Name, System.Reflection.MethodBase.GetCurrentMethod().ToString(), this.Name, ex.Message);
            }
            // Reached when the update call returns false or an exception was logged.
            return false;
        }

        /// <summary>
        /// To update device basic information
        /// </summary>
        /// <returns></returns>
        protected bool UpdateBasicInfo()
        {
            // Update Basic Info
            if (!this.dtDeviceInfo.Rows[0][clsConst.Column_Name].ToString().Equals(this.txtName.Text.Trim()))
            {
                // Only a trimmed name that differs from the name column of row 0 is written. This
                // method has no try/catch, so its exceptions reach the catch in StoreDeviceInfo.
                if (clsFuncs.UpdateDeviceNameByIDDevice(this.txtName.Text.Trim(), this.GetParentItemID().ToString()))
                {
                    ReloadSelectedItem();
                    // The old name from row 0 is passed both as the record's name and as the old
                    // value, and the trimmed text box value as the new value.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "Update Device Name", this.GetParentItemID().ToString(), this.dtDeviceInfo.Rows[0][clsConst.Column_Name].ToString(), string.Empty,
                        this.dtDeviceInfo.Rows[0][clsConst.Column_Name].ToString(), this.txtName.Text.Trim(),
                        Common.ACTION_BY + AppLib.IngressLib.SystemSettings.SystemUserName + " (" + AppLib.IngressLib.SystemSettings.SystemUserID + ")");

                    return true;
                }
                else
                {
                    // A failed name update returns false, and StoreDeviceInfo then reports the
                    // failure even if the tab settings were saved.
                    return false;
                }
            }
            else
            {
                // An unchanged name counts as success with no database write and no audit entry.
                return true;
            }
        }
        #endregion

    }
}

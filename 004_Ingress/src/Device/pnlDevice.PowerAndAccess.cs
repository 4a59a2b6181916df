/*
 * Saves the power-saving and access-control tabs of a device settings panel, refreshes the
 * selected device tree node, queues a sync command for the current tab, and on confirmation runs
 * UpdateDeviceInfo and then LoadDefaultDeviceDetails behind a progress bar. Both tab savers read
 * the stored values from the first row of dtDeviceInfo and compare each one with its control. For
 * every difference they call UpdateDeviceSettingByIDDevice and then WriteAuditTrail, keyed by the
 * record ID from GetParentItemID. They report success through the return value, and whether
 * anything was written through the shared isShowAlert flag. DownloadDeviceSettings checks the tree
 * node type, the window's edit state and the device's validity before it asks for confirmation,
 * and it locks the window while the work runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Device
{
    public partial class pnlDevice : UserControl
    {
        /// <summary>
        /// Each field is compared with the first row of dtDeviceInfo and written and audited only
        /// when it differs. The first failed write of an idle field returns false, and fields
        /// already saved stay saved. isShowAlert is only ever set to true here, never cleared, so
        /// the caller's value carries over between tabs.
        /// </summary>
        protected bool UpdatePowerTab(ref bool isShowAlert)
        {
            // Every read below uses the first row of dtDeviceInfo, so the table must hold at least
            // one row or the indexer throws before anything is written. tableName is passed into
            // each audit entry.
            string tableName = dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_TableName_FieldName].ToString();
            // recordID is the key for every UpdateDeviceSettingByIDDevice call and every audit
            // entry in this method.
            string recordID = GetParentItemID().ToString();

            //Idle Action
            if (!dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_IdleAction_FieldName].ToString().Trim().Equals(cboIdleAction.SelectedIndex.ToString()))
            {
                // The stored value is the combo's index as text, so index 2 against a stored "2"
                // causes no write. Any other stored text, including an empty one, triggers the
                // write.
                if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_IdleAction_FieldName, cboIdleAction.SelectedIndex.ToString()))
                {
                    isShowAlert = true;
                    // The audit records the old and new values as descriptions from
                    // GetIdleActionDesc, both taken from index strings, not as the raw numbers.
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                        AppLib.lib.clsConst.DeviceSetting_IdleAction_FieldName, recordID, tableName,
                        String.Empty, GetIdleActionDesc(dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_IdleAction_FieldName].ToString().Trim()), GetIdleActionDesc(cboIdleAction.SelectedIndex.ToString().Trim()), clsGeneralFx.RecType.Updated.ToString());
                }
                else
                {
                    return false;
                }
            }

            //Idle Time
            if (!dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_IdleTime_FieldName].ToString().Trim().Equals(txtIdleTime.Text.Trim()))
            {
                // Both sides are trimmed before comparing, so a stored "30" and a typed " 30 "
                // count as equal and nothing is written. The write itself sends the text as typed.
                if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_IdleTime_FieldName, txtIdleTime.Text))
                {
                    isShowAlert = true;
                    // Unlike the idle action entry, this audit passes a key string built from the
                    // prefix, the key ID and the suffix, and it logs the raw trimmed values
                    // instead of descriptions.
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                        AppLib.lib.clsConst.DeviceSetting_IdleTime_FieldName, recordID, tableName,
                        AppLib.lib.clsConst.Key_Database_Prefix + AppLib.lib.clsConst.DeviceSetting_IdleTime_KeyID + "_" + AppLib.lib.clsConst.Key_Database_Suffix,
                        dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_IdleTime_FieldName].ToString().Trim(), txtIdleTime.Text.Trim(),
                        clsGeneralFx.RecType.Updated.ToString());
                }
                else
                {
                    return false;
                }
            }

            //Power the device ON at
            string powerTimeOn = AppLib.lib.clsFuncs.ProcessDateTimeFormat(txtPowerOn.Text.Trim(), false);
            // First of three cases: no stored time, box checked and a time typed. The value sent
            // is powerTimeOn, the text after ProcessDateTimeFormat, and the audit records it as
            // New with an empty old value.
            if (dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_PowerOnTime_FieldName].ToString().Trim() == "" && (chkPowerOn.IsChecked == true && txtPowerOn.Text.Trim() != ""))
            {
                //no Power On record at display but background, 
                //and then manager checked the checkbox and put power on time, need update to background
                if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_PowerOnTime_FieldName, powerTimeOn))
                {
                    isShowAlert = true;
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                        AppLib.lib.clsConst.DeviceSetting_PowerOnTime_FieldName, recordID, tableName,
                        String.Empty, String.Empty, powerTimeOn, clsGeneralFx.RecType.New.ToString());
                }
            }
            else
            {
                // Reached when a time is stored, the box is unchecked, or the text is empty. This
                // branch depends only on the checkbox being false; a null IsChecked goes to the
                // else branch instead. Clearing writes an empty string and audits it as Delete
                // with the stored time as the old value.
                if (chkPowerOn.IsChecked == false)
                {
                    //new user cancel the power on record, so back as empty record in database
                    if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_PowerOnTime_FieldName, String.Empty))
                    {
                        isShowAlert = true;
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(), 
                            AppLib.lib.clsConst.DeviceSetting_PowerOnTime_FieldName, recordID, tableName,
                            AppLib.lib.clsConst.Key_Database_Prefix + AppLib.lib.clsConst.DeviceSetting_PowerOnTime_KeyID + "_" + AppLib.lib.clsConst.Key_Database_Suffix,
                            dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_PowerOnTime_FieldName].ToString().Trim(),
                            String.Empty, clsGeneralFx.RecType.Delete.ToString());
                    }
                }
                else
                {
                    //Has Power On record in both display and database
                    if (dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_PowerOnTime_FieldName].ToString().Trim() != powerTimeOn)
                    {
                        // Box checked and a time already stored: the write happens only when the
                        // formatted text differs from the stored string. The stored form therefore
                        // has to match ProcessDateTimeFormat output for the two to compare equal.
                        if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_PowerOnTime_FieldName, powerTimeOn))
                        {
                            isShowAlert = true;
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                                AppLib.lib.clsConst.DeviceSetting_PowerOnTime_FieldName, recordID, tableName,
                                AppLib.lib.clsConst.Key_Database_Prefix + AppLib.lib.clsConst.DeviceSetting_PowerOnTime_KeyID + "_" + AppLib.lib.clsConst.Key_Database_Suffix,
                                dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_PowerOnTime_FieldName].ToString().Trim(), powerTimeOn, clsGeneralFx.RecType.Updated.ToString());
                        }
                    }
                }
            }
            //power to device off at
            string powerTimeOff = AppLib.lib.clsFuncs.ProcessDateTimeFormat(txtPowerOff.Text.Trim(), false);
            // The same three cases as the power-on time, applied to the off time with
            // powerTimeOff.
            if (dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_PowerOffTime_FieldName].ToString().Trim() == "" && (chkPowerOff.IsChecked == true && txtPowerOff.Text.Trim() != ""))
            {
                //no Power Off record at display but background, 
                //and then manager checked the checkbox and put power off time, need update to background
                if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_PowerOffTime_FieldName, powerTimeOff))
                {
                    isShowAlert = true;
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                        AppLib.lib.clsConst.DeviceSetting_PowerOffTime_FieldName, recordID, tableName,
                        String.Empty, String.Empty,
                        powerTimeOff, clsGeneralFx.RecType.New.ToString());
                }
            }
            else
            {
              // Unchecked box: the stored off time is cleared to an empty string and audited as
              // Delete.
              if (chkPowerOff.IsChecked == false)
              {
                    //new user cancel the power off record, so back as empty record in database
                    if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_PowerOffTime_FieldName, String.Empty))
                    {
                        isShowAlert = true;
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                            AppLib.lib.clsConst.DeviceSetting_PowerOffTime_FieldName, recordID, tableName,
                            AppLib.lib.clsConst.Key_Database_Prefix + AppLib.lib.clsConst.DeviceSetting_PowerOffTime_KeyID + "_" + AppLib.lib.clsConst.Key_Database_Suffix,
                            dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_PowerOffTime_FieldName].ToString().Trim(),
                            String.Empty, clsGeneralFx.RecType.Delete.ToString());
                    }
              }
              else
              {
                    // Checked box with a stored off time: written only when the formatted text
                    // differs from the stored string.
                    if (dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_PowerOffTime_FieldName].ToString().Trim() != powerTimeOff)
                    {
                        if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_PowerOffTime_FieldName, powerTimeOff))
                        {
                            isShowAlert = true;
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                                AppLib.lib.clsConst.DeviceSetting_PowerOffTime_FieldName, recordID, tableName,
                                AppLib.lib.clsConst.Key_Database_Prefix + AppLib.lib.clsConst.DeviceSetting_PowerOffTime_KeyID + "_" + AppLib.lib.clsConst.Key_Database_Suffix,
                                dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_PowerOffTime_FieldName].ToString().Trim(),
                                powerTimeOff, clsGeneralFx.RecType.Updated.ToString());
                        }
                    }
              }
            }

            // Reached whenever both idle fields succeed. The power-time branches have no failure
            // return, so their outcome shows only through isShowAlert.
            return true;
        }

        /// <summary>
        /// Saves the access-control tab the same way as UpdatePowerTab. Each field is compared with
        /// the first row of dtDeviceInfo and written and audited when it differs. The first failed
        /// write returns false, and earlier writes stay saved. isShowAlert is only ever set to
        /// true.
        /// </summary>
        protected bool UpdateAccessControlTab(ref bool isShowAlert)
        {
            string tableName = dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_TableName_FieldName].ToString();
            string recordID = GetParentItemID().ToString();

            //Save Attendance Log
            if (!dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_SaveAttendance_FieldName].ToString().Trim().Equals(cboSaveAttendance.SelectedIndex.ToString()))
            {
                // The attendance and fail-log combos store their index as text, and the audit
                // passes both old and new values through GetYesNoDesc.
                if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_SaveAttendance_FieldName, cboSaveAttendance.SelectedIndex.ToString()))
                {
                    isShowAlert = true;
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                        AppLib.lib.clsConst.DeviceSetting_SaveAttendance_FieldName, recordID, tableName,
                        String.Empty, GetYesNoDesc(dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_SaveAttendance_FieldName].ToString().Trim()), GetYesNoDesc(cboSaveAttendance.SelectedIndex.ToString().Trim()), clsGeneralFx.RecType.Updated.ToString());
                }
                else
                {
                    return false;
                }
            }

            //Save Fail Log
            if (!dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_SaveFailLog_FieldName].ToString().Trim().Equals(cboSaveFalseLog.SelectedIndex.ToString()))
            {
                if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_SaveFailLog_FieldName, cboSaveFalseLog.SelectedIndex.ToString()))
                {
                    // The old and new fail-log values are audited as yes/no descriptions, not as
                    // index strings.
                    isShowAlert = true;
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                        AppLib.lib.clsConst.DeviceSetting_SaveFailLog_FieldName, recordID, tableName,
                        String.Empty, GetYesNoDesc(dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_SaveFailLog_FieldName].ToString().Trim()),
                        GetYesNoDesc(cboSaveFalseLog.SelectedIndex.ToString().Trim()), clsGeneralFx.RecType.Updated.ToString());
                }
                else
                {
                    return false;
                }
            }

            //Antipassback Mode
            if (!dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_Antipassback_FieldName].ToString().Trim().Equals(cboAntipassMode.SelectedIndex.ToString()))
            {
                // The antipassback mode is stored as the combo index, and GetAntipassbackModeDesc
                // describes the old and new values in the audit.
                if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_Antipassback_FieldName, cboAntipassMode.SelectedIndex.ToString()))
                {
                    isShowAlert = true;
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                        AppLib.lib.clsConst.DeviceSetting_Antipassback_FieldName, recordID, tableName,
                        String.Empty, GetAntipassbackModeDesc(dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_Antipassback_FieldName].ToString().Trim()),
                        GetAntipassbackModeDesc(cboAntipassMode.SelectedIndex.ToString().Trim()), clsGeneralFx.RecType.Updated.ToString());
                }
                else
                {
                    return false;
                }
            }
        
            //Save Fail Log
            if (!dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_SaveFailLog_FieldName].ToString().Trim().Equals(cboSaveFalseLog.SelectedIndex.ToString()))
            {
                if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_SaveFailLog_FieldName, cboSaveFalseLog.SelectedIndex.ToString()))
                {
                    isShowAlert = true;
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                        AppLib.lib.clsConst.DeviceSetting_SaveFailLog_FieldName, recordID, tableName,
                        String.Empty, GetYesNoDesc(dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_SaveFailLog_FieldName].ToString().Trim()),
                        GetYesNoDesc(cboSaveFalseLog.SelectedIndex.ToString().Trim()), clsGeneralFx.RecType.Updated.ToString());
                }
                else
                {
                    return false;
                }
            }
            
            //Antipassback Master State
            int i = -1; //no such setting, set to -1, not relevant.
            // i is the master-state index shifted down by one. No selection (-1) and the first
            // entry (0) both give -1, entry 1 gives 0, and entry 2 gives 1.
            if (cboAntipassMasterState.SelectedIndex != -1)
            {
                i = cboAntipassMasterState.SelectedIndex - 1;
            }

            // The comparison is made as text against i, so a stored "-1" matches both no selection
            // and the first entry, and neither one writes.
            if (!dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_AntipassbackMasterState_FieldName].ToString().Trim().Equals(i.ToString()))
            {
                if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_AntipassbackMasterState_FieldName, i.ToString()))
                {
                    isShowAlert = true;
                    // GetAntipassMasterStateDesc receives the shifted value i, not the combo
                    // index.
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                        AppLib.lib.clsConst.DeviceSetting_AntipassbackMasterState_FieldName, recordID, tableName,
                        String.Empty, GetAntipassMasterStateDesc(dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_AntipassbackMasterState_FieldName].ToString().Trim()),
                        GetAntipassMasterStateDesc(i.ToString().Trim()), clsGeneralFx.RecType.Updated.ToString());
                }
                else
                {
                    return false;
                }
            }

            //H2I Admin Card
            if (AppLib.lib.clsFuncs.IsAvailableAdminCard(dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_H2IAdminCardNo_FieldName].ToString().Trim()))
            {
                // Reached only when IsAvailableAdminCard accepts the stored card number. Otherwise
                // the text box is ignored and this field is never written here.
                if (!dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_H2IAdminCardNo_FieldName].ToString().Trim().Equals(txtH2iAdminCardNo.Text.ToString().Trim()))
                {
                    // The comparison trims the text, but the write sends txtH2iAdminCardNo.Text
                    // untrimmed, while the audit logs the trimmed text.
                    if (AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(recordID, AppLib.lib.clsConst.DeviceSetting_H2IAdminCardNo_FieldName, txtH2iAdminCardNo.Text))
                    {
                        isShowAlert = true;
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DeviceSetting.ToString(),
                            AppLib.lib.clsConst.DeviceSetting_H2IAdminCardNo_FieldName, recordID, tableName,
                            String.Empty, dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_H2IAdminCardNo_FieldName].ToString().Trim(),
                            txtH2iAdminCardNo.Text.Trim(), clsGeneralFx.RecType.Updated.ToString());
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Refreshes the selected tree node from the panel. The header gets the icon for the
        /// device's table and the name from txtName, and the Tag array is rebuilt. Exceptions are
        /// swallowed, so a failure after the header is set leaves a new header with the old Tag.
        /// </summary>
        protected void ReloadSelectedItem()
        {
            try
            {
                string tableName = dtDeviceInfo.Rows[0][AppLib.lib.clsConst.DeviceSetting_TableName_FieldName].ToString().Trim();
                TreeViewItem parentItem = GetParentItem();

                // Default icon: a table name that matches none of the four constants leaves the
                // header unchanged, but this path still goes into the Tag.
                string imagePath = AppLib.lib.clsConst.DeviceImageMark_Cross;
                if (tableName == AppLib.lib.clsConst.Device_Table)
                {
                    imagePath = AppLib.lib.clsConst.DeviceImageMark_RoundCross;
                    parentItem.Header = clsGeneralFx.GenerateTreeViewHeader(imagePath, txtName.Text.Trim());
                }
                else if (tableName == AppLib.lib.clsConst.IDReader_Table)
                {
                    imagePath = AppLib.lib.clsConst.DeviceImageMark_Circle;
                    parentItem.Header = clsGeneralFx.GenerateTreeViewHeader(imagePath, txtName.Text.Trim());
                }
                else if (tableName == AppLib.lib.clsConst.ExitButton_Table)
                {
                    imagePath = AppLib.lib.clsConst.DeviceImageMark_Cross;
                    parentItem.Header = clsGeneralFx.GenerateTreeViewHeader(imagePath, txtName.Text.Trim());
                }
                else if (tableName == AppLib.lib.clsConst.Door_Table)
                {
                    imagePath = AppLib.lib.clsConst.DeviceImageMark_Door;
                    parentItem.Header = clsGeneralFx.GenerateTreeViewHeader(imagePath, txtName.Text.Trim());
                }

                //===Update Tree View Shared Tag===
                //===for current Tree View Selected Item===
                if (clsGeneralFx.SystemModule.AccessControlSystem.ToString() == AppLib.IngressLib.SystemSettings.ModuleName)
                {
                    // The Tag array layout is { id, name, vendor, item type, image path }: the item
                    // type stays at index 3, where the device tree puts it and other code reads it.
                    parentItem.Tag = new object[] { GetParentItemID().ToString(), txtName.Text.Trim(), clsGeneralFx.DeviceVendor.Suprema.ToString(), clsGeneralFx.TreeViewItemType.Device, imagePath };
                }
                else
                {
                    // Outside the access-control module the vendor entry is Unknown. The id, name,
                    // item type and image path are the same as in the other branch.
                    parentItem.Tag = new object[] { GetParentItemID().ToString(), txtName.Text.Trim(), clsGeneralFx.DeviceVendor.Unknown.ToString(), clsGeneralFx.TreeViewItemType.Device, imagePath };
                }
            }
            catch
            {
                //do nothing
            }
        }

        /// <summary>
        /// intTabIndex selects which settings group gets a sync command queued. Value 0 and any
        /// value outside 1 to 5 queue nothing.
        /// </summary>
        protected void WriteSyncLog()
        {
            // intTabIndex is read here, not set. Every case passes false for both trailing
            // arguments of WriteUpdateSyncLog.
            switch (intTabIndex)
            {
                case 0:
                    //do nothing
                    break;
                case 1:
                    //Basic Settings
                    AppLib.lib.clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.SyncCommand_UpdateDevice,
                        false, false);
                    break;
                case 2:
                    //Power Saving
                    AppLib.lib.clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.SyncCommand_UpdateDeviceSetting_Idle, 
                        false, false);
                    break;
                case 3:
                    //I/O Timing
                    AppLib.lib.clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.SyncCommand_UpdateDeviceSetting_Input, 
                        false, false);
                    break;
                case 4:
                    //Operation
                    AppLib.lib.clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.SyncCommand_UpdateDeviceSetting_Operation, 
                        false, false);
                    break;
                case 5:
                    //Access Control
                    AppLib.lib.clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.SyncCommand_UpdateDeviceSetting_Others, 
                        false, false);
                    break;
            }
        }

        /// <summary>
        /// The button only delegates, so the button and any direct caller go through the same
        /// checks in DownloadDeviceSettings.
        /// </summary>
        private void btnMigrate_Click(object sender, RoutedEventArgs e)
        {
            DownloadDeviceSettings();
        }

        /// <summary>
        /// The Tag of MainWindow.selectedNode is cast to an object array outside the try block. A
        /// node whose Tag is not such an array with at least four entries therefore throws to the
        /// caller.
        /// </summary>
        public void DownloadDeviceSettings()
        {
            // Index 3 of the tree item's Tag is the item type. Any non-Device value returns
            // before the edit-state checks or any prompt.
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() !=
                    clsGeneralFx.TreeViewItemType.Device.ToString())
            {
                //work around by pass this operation
                return;
            }

            // These returns happen before the window is disabled or the bar is shown, so no
            // cleanup is needed on this path.
            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
            {
                return;
            }
            
            try
            {
                //check is the device registered
                if (AppLib.lib.clsFuncs.GetDeviceActivationKey(GetParentItemID().ToString()) != "" && !AppLib.lib.clsFuncs.IsValidDevice(GetParentItemID()))
                {
                    // Warns only when the device has a non-empty activation key that IsValidDevice
                    // rejects. A device with no key skips the validity check and goes straight to
                    // the confirmation.
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("C00461"), MessageBoxImage.Warning);

                    return;
                }
                
                // ConfirmMsgAddInfo adds to the looked-up message. Answering No skips the work but
                // still runs the cleanup after the try block.
                if (MainWindow.ShowMessageBox(ConfirmMsgAddInfo(AppLib.lib.clsFuncs.PopulateMultilangual("C00018")), AppLib.IngressLib.SystemSettings.SoftwareName,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The bar runs from 0 to 1000, so ReportBarProgress(1000) below marks it full.
                    // The format string shows a value as a percent with one decimal, for example
                    // 0.5 as 50.0%.
                    ShowWaitCursor();
                    MainWindow.DisableWindow(this, true);
                    prgMigrate.Minimum = 0;
                    prgMigrate.Maximum = 1000;
                    prgMigrate.DisplayFormatString = "{0:0.0%}";
                    prgMigrate.Visibility = Visibility.Visible;
                    lblDeviceMsg.Visibility = Visibility.Visible;
                    
                    // UpdateDeviceInfo runs before LoadDefaultDeviceDetails, so the reload sees
                    // the result of the update.
                    UpdateDeviceInfo(); //basic settings
                    LoadDefaultDeviceDetails(); //reload to validate the current settings in device
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. Control then falls through to the cleanup,
                // so the window is re-enabled even after a failure.
                AppLib.lib.clsFuncs.WriteErrorLog("DeviceConfiguration", "DownloadAdvanceFunctionsSettings", "DownloadDeviceConfiguration", ex.Message);
            }

            // Runs after Yes, No and a caught exception alike. It hides the bar and the label,
            // pairs DisableWindow(false) with the earlier DisableWindow(true), and resets the
            // cursor to Arrow.
            ReportBarProgress(1000, "");
            prgMigrate.Visibility = Visibility.Collapsed;
            lblDeviceMsg.Visibility = Visibility.Collapsed;

            MainWindow.DisableWindow(this, false);
            this.Cursor = Cursors.Arrow;
            
        }
    }
}

/*
 * Loads one device's stored settings into the device panel and prepares the panel's controls.
 * LoadUI is the entry point. It refreshes language-dependent text only when the language has
 * changed, resets the date and time filter defaults and clears both log grids. It then runs
 * LoadDeviceGroup, LoadDefaultDeviceDetails and LoadDefaultControlStatus in that order, and
 * finally applies the user's privileges to the buttons and tabs. LoadDefaultDeviceDetails reads
 * the first row of the device table, splits its columns into one string array per settings area,
 * hands each array to its handler, and fills the header fields and the last check-in. A missing
 * record or any exception disables tabUC and shows a message box.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Device
{
    public partial class pnlDevice : UserControl
    {
        #region Methods

        #region LoadDefaultDeviceDetails

        /// <summary>
        /// Fills every settings tab from the device selected in the parent item. It leaves
        /// dtDeviceInfo pointing at the loaded table so that later code in the class can read it.
        /// </summary>
        public void LoadDefaultDeviceDetails()
        {
            try
            {
                // The ID is compared as text, so both a numeric zero and an empty string count as
                // no selection.
                string idDevice = GetParentItemID().ToString();

                // Returning early keeps the tabs and fields exactly as they were, with no error
                // message.
                if (idDevice == 0.ToString() || idDevice == "")
                    return;

                // Only Rows[0] is ever read below. If the query returns more than one row for the
                // ID, the extra rows are ignored.
                using (DataTable d = clsFuncs.GetAllDeviceInfo(idDevice))
                {
                    if (d.Rows.Count > 0)
                    {
                        tabUC.IsEnabled = true;
                        dtDeviceInfo = d;

                        // Each value is trimmed text from the first row. Related columns are
                        // packed into one entry with '|' between them, so a reader type "1" and
                        // format "26" become "1|26". The last entry is special: when both aux
                        // alarm durations are "3" it becomes "15 " plus the localized minute word.
                        // Otherwise it is the two durations joined by a comma, so 5 and 10 give
                        // "5,10".
                        string[] arrGeneralSetting = new string[]{
                            d.Rows[0][lib.DeviceInformation.Column.LockCount].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.ReaderCount].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.ReaderInType].ToString().Trim()+"|"+d.Rows[0][lib.DeviceInformation.Column.ReaderInFormat].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.ReaderOutType].ToString().Trim()+"|"+d.Rows[0][lib.DeviceInformation.Column.ReaderOutFormat].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.SensorCount].ToString().Trim()+"|"+d.Rows[0][lib.DeviceInformation.Column.SensorType].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.AuxInputCount].ToString().Trim(),
                            (d.Rows[0][lib.DeviceInformation.Column.Aux1AlarmDurationMinute].ToString().Trim()=="3" && d.Rows[0][lib.DeviceInformation.Column.Aux2AlarmDurationMinute].ToString().Trim()=="3")?"15 "+lib.resLangSoftwareSystem.strMinute:d.Rows[0][lib.DeviceInformation.Column.Aux1AlarmDurationMinute].ToString().Trim() + "," + d.Rows[0][lib.DeviceInformation.Column.Aux2AlarmDurationMinute].ToString().Trim()
                        };
                        // These arrays carry only values and no column names. An entry's position
                        // is therefore the only thing that tells the receiving handler which
                        // setting it holds.
                        string[] arrNetworkSetting = new string[]{
                            d.Rows[0][lib.DeviceInformation.Column.RS485_Device_Type].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.RS485_Device_ID].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.RS485_Baudrate].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.RS232_Device_Type].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.RS232_Baudrate].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.TCPIP_Device_IP].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.TCPIP_Device_Port].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.ServerIP].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.ServerPort].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.MAC_Address].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.IsDHCP].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.IP_Address].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Subnet_Mask].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Gateway_Address].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.DNS_Address].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.TCPIP_Device_Timeout].ToString().Trim()
                        };
                        string[] arrWiegand = new string[]{
                            d.Rows[0][lib.DeviceInformation.Column.Wiegand_Format_Number].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Wiegand_Format_Type].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Wiegand_Bits].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Wiegand_Option_Control].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Wiegand_Option_Facility_Code].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Wiegand_Systemcard_IDType].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Wiegand_PIN_Type].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Wiegand_Option_CompanyCode].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Wiegand_Option_ConvertType].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Wiegand_Pulse_Width].ToString().Trim()
                        };
                        string[] arrBiometric = new string[]{
                            d.Rows[0][lib.DeviceInformation.Column.Enabled_Fingerprint].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Fingerprint_Compare_Level].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Fingerprint_Sensor].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Capture_FP_Level].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Auto_Learning_Threshold].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Auto_Learning_Begin_Time].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Auto_Learning_Time_Period].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Auto_Learning_Capture_Quantity].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Enabled_Face].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Face_Compare_Level].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Fingerprint_Image_Display].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.ControllerFlag].ToString().Trim()
                        };

                        string[] arrAccessControl = new string[]{
                                    d.Rows[0][lib.DeviceInformation.Column.Verification_Method].ToString().Trim(),
                                    d.Rows[0][lib.DeviceInformation.Column.Verification_Mode].ToString().Trim(),
                                    d.Rows[0][lib.DeviceInformation.Column.Verification_Timeout].ToString().Trim(),
                                    d.Rows[0][lib.DeviceInformation.Column.Reader_Power].ToString().Trim(),
                                    d.Rows[0][lib.DeviceInformation.Column.LED_Power].ToString().Trim(),
                                    d.Rows[0][lib.DeviceInformation.Column.Buzzer_Volume].ToString().Trim()
                                };
                        // The power settings, in the order UPS, low-battery alarm, outage delay
                        // and low-battery threshold.
                        string[] arrPower = new string[]{ 
                            d.Rows[0][lib.DeviceInformation.Column.UPS].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Low_Battery_Alarm].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Outage_Alarm_Delay_Seconds].ToString().Trim(),
                            d.Rows[0][lib.DeviceInformation.Column.Low_Battery_Alarm_Threshold].ToString().Trim() };

                        // A blank group ID maps to 0, which matches the empty placeholder entry
                        // that LoadDeviceGroup puts first in the combo list. LoadUI must therefore
                        // load the groups before this runs.
                        cboDeviceGrp.EditValue = d.Rows[0][lib.DeviceInformation.Column.DeviceGroupID].ToString().Trim() == "" ? 0 : clsCommon.ToInt(d.Rows[0][lib.DeviceInformation.Column.DeviceGroupID].ToString().Trim());
                        txtName.Text = d.Rows[0][lib.DeviceInformation.Column.DeviceName].ToString().Trim();
                        txtSerialNo.Text = d.Rows[0][lib.DeviceInformation.Column.SerialNo].ToString().Trim();
                        txtFirmware.Text = d.Rows[0][lib.DeviceInformation.Column.Firmware].ToString().Trim();
                        txtType.Text = d.Rows[0][lib.DeviceInformation.Column.DeviceType].ToString().Trim();

                        // The controller flag is read once here and reused by the network handler,
                        // ShowAuxControl and DisableFunctionByDevice. It also appears inside
                        // arrBiometric.
                        string ctrlFlag = d.Rows[0][lib.DeviceInformation.Column.ControllerFlag].ToString().Trim();
                        txtControllerFlag.Text = ctrlFlag;
                        // The worker*_ProgressChanged handlers are called directly on the UI
                        // thread with the arrays built above, not raised from a background worker.
                        workerInfo_ProgressChanged(arrGeneralSetting);
                        workerNetwork_ProgressChanged(arrNetworkSetting, ctrlFlag);
                        workerWiegand_ProgressChanged(arrWiegand);
                        workerBiometric_ProgressChanged(arrBiometric);
                        workerAccessControl_ProgressChanged(arrAccessControl);
                        workerPower_ProgressChanged(arrPower);

                        // The aux input count is converted to an integer here, although the same
                        // value is also passed as text inside arrGeneralSetting.
                        ShowAuxControl(clsCommon.ToInt(d.Rows[0][lib.DeviceInformation.Column.AuxInputCount].ToString().Trim()),ctrlFlag);

                        // The enabled state comes from a separate query by device ID rather than
                        // from the row. Only a flag equal to exactly 1 counts as enabled.
                        ShowDeviceEnabledState(clsFuncs.GetDeviceEnabledFlagByIdDevice(idDevice) == 1);
                        DisableFunctionByDevice(ctrlFlag, txtType.Text.Trim(), d.Rows[0][lib.DeviceInformation.Column.IsClockOnly].ToString().Trim());

                        // Last_Checktime holds '|'-separated text. Only the part before the first
                        // '|' is used, as the audit record ID. For example, "123|abc" looks up
                        // record "123".
                        if (d.Rows[0][lib.DeviceInformation.Column.Last_Checktime].ToString().Trim() != string.Empty)
                        {
                            string[] strAttIDCheckTime = d.Rows[0][lib.DeviceInformation.Column.Last_Checktime].ToString().Trim().Split('|');

                            // If the lookup returns null or no rows, the last user and check time
                            // boxes are left with whatever they showed before. Only a blank
                            // Last_Checktime clears them.
                            using (DataTable dtbAuditData = clsSQL.AuditData_GetByID(strAttIDCheckTime[0]))
                            {
                                if (dtbAuditData != null && dtbAuditData.Rows.Count > 0)
                                {
                                    txtLastUserID.Text = dtbAuditData.Rows[0][AuditData.Column.UserID].ToString();
                                    txtLastChecktime.Text = Function.Process_DateTime(clsCommon.ToDateTime(dtbAuditData.Rows[0][AuditData.Column.Checktime].ToString()), "", false, true);
                                }
                            }
                        }
                        else
                        {
                            txtLastUserID.Text = "";
                            txtLastChecktime.Text = "";
                        }

                        // The assignment in the condition sets the button's IsEnabled to the
                        // clear-log privilege and then tests it. Without the privilege the button
                        // stays disabled and its IsTabStop is not touched.
                        if (btnClearAllAttPhoto.IsEnabled = UserPrivilege.Device.ClearAllTransactionLog)
                        {
                            // The assignment inside the condition stores the result on the button
                            // itself: the clear-photo button stays enabled only when
                            // SupportedFunction is non-blank and begins with "1,0". A non-blank
                            // value shorter than three characters simply leaves the button
                            // disabled.
                            if (btnClearAllAttPhoto.IsEnabled = (!string.IsNullOrWhiteSpace(d.Rows[0]["SupportedFunction"].ToString()) && d.Rows[0]["SupportedFunction"].ToString().StartsWith("1,0", StringComparison.Ordinal)))
                                btnClearAllAttPhoto.IsTabStop = true;
                            else
                                btnClearAllAttPhoto.IsTabStop = false;
                        }
                    }
                    else
                    {
                        // A missing device row is logged together with the ID that was asked for.
                        // Tabs are then disabled so that no stale settings can be edited.
                        clsFuncs.WriteErrorLog(nameof(pnlDevice),
                                                                nameof(LoadDefaultDeviceDetails),
                                                                "Device", "idDevice=" + idDevice);
                        tabUC.IsEnabled = false;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(lib.resLangSoftwareSystem.strNoRecord), MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while loading, including one thrown by a handler or a lookup, ends
                // up here. Only the exception message is logged, and the same disabled-tabs state
                // results.
                clsFuncs.WriteErrorLog(nameof(pnlDevice),
                                            nameof(LoadDefaultDeviceDetails),
                                            "", ex.Message);
                tabUC.IsEnabled = false;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(lib.resLangSoftwareSystem.strError),
                                            SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion LoadDefaultDeviceDetails

        #region LoadDefaultControlStatus

        /// <summary>
        /// Remembers the currently selected tab in intTabIndex. It then makes every tab from index
        /// 0 to Count - 1 read-only, so a freshly loaded device starts out in view mode.
        /// </summary>
        protected void LoadDefaultControlStatus()
        {
            intTabIndex = tabUC.SelectedIndex;
            for (int i = 0; i <= tabUC.Items.Count - 1; i++)
                SetControlEditable(i, false);
        }

        #endregion LoadDefaultControlStatus

        #region LoadDeviceGroup

        /// <summary>
        /// Rebuilds the group combo from the database on every call. The list always starts with ID
        /// 0 and an empty name, so a device with no group still has a matching item.
        /// </summary>
        protected void LoadDeviceGroup()
        {
            List<AppLib.Data.model.DeviceGroup> lstDeviceGroup = new List<AppLib.Data.model.DeviceGroup>();
            lstDeviceGroup.Add(new AppLib.Data.model.DeviceGroup { DeviceGroupID = 0, DeviceGroupName = "" });

            using (DataTable d = Function.GetAllDeviceGroup())
            {
                // A null or empty table leaves the placeholder as the only choice instead of
                // failing.
                if (d != null && d.Rows.Count > 0)
                {
                    foreach (DataRow r in d.Rows)
                    {
                        // Group IDs come back as text and are converted with clsCommon.ToInt
                        // before being bound as the value member.
                        lstDeviceGroup.Add(new AppLib.Data.model.DeviceGroup { DeviceGroupID = clsCommon.ToInt(r[AppLib.Data.Obj.DeviceGroup.Column.ID].ToString()), 
                                                                               DeviceGroupName = r[AppLib.Data.Obj.DeviceGroup.Column.Name].ToString() });
                    }
                } 
            }

            // Binding by DeviceGroupID lets LoadDefaultDeviceDetails select a group by setting
            // EditValue to an ID rather than an index.
            cboDeviceGrp.ItemsSource = lstDeviceGroup;
            cboDeviceGrp.DisplayMember = "DeviceGroupName";
            cboDeviceGrp.ValueMember = "DeviceGroupID";
            // Selecting index 0 resets the combo to the placeholder until the device's own group
            // is applied.
            cboDeviceGrp.SelectedIndex = 0;
        }

        #endregion LoadDeviceGroup

        #region LoadUI

        /// <summary>
        /// Brings the whole panel to a freshly opened state for the selected device. The
        /// language-dependent work is skipped when the language is unchanged, because
        /// previousLanguageCode already matches.
        /// </summary>
        public void LoadUI()
        {
            if (previousLanguageCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                LoadDropdownlist();
                PopulateComboBox();

                // The language code is stored only after all three refresh calls have run. If one
                // of them throws, the next call repeats the whole refresh.
                previousLanguageCode = SystemSettings.LanguageCode;
            }

            // The default time range covers the full day in the user's clock format: "00:00" to
            // "23:59" in 24-hour mode, or "12:00 AM" to "11:59 PM" otherwise. The same defaults
            // apply to the event filters and the operation-log (_OP) filters.
            if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24)
            {
                txtDateFromTime.Text = "00:00";
                txtDateToTime.Text = "23:59";
                txtDateFromTime_OP.Text = "00:00";
                txtDateToTime_OP.Text = "23:59";
            }
            else
            {
                txtDateFromTime.Text = "12:00 AM";
                txtDateToTime.Text = "11:59 PM";
                txtDateFromTime_OP.Text = "12:00 AM";
                txtDateToTime_OP.Text = "11:59 PM";
            }

            // Old search results are dropped so that events from the previously shown device are
            // not left on screen.
            grdEvent.ItemsSource = null;
            grdOPLog.ItemsSource = null;

            // This order matters. The groups must exist before the device details select one, and
            // the details must be loaded before every tab is set read-only.
            LoadDeviceGroup();
            LoadDefaultDeviceDetails();
            LoadDefaultControlStatus();

            btnEdit.IsEnabled = UserPrivilege.Device.EditDeviceSetting;
            btnActivateDevice.IsEnabled = UserPrivilege.Device.ActivateDevice;
            btnClearAllDeviceData.IsEnabled = UserPrivilege.Device.ClearAllDeviceData;
            btnClearAllLog.IsEnabled = UserPrivilege.Device.ClearAllTransactionLog;
            btnDownloadFromDevice.IsEnabled = UserPrivilege.Device.DownloadDeviceSetting;
            btnRebootDevice.IsEnabled = UserPrivilege.Device.RebootDevice;
            btnSyncTime.IsEnabled = UserPrivilege.Device.SynchronizeDateTime;
            btnUploadToDevice.IsEnabled = UserPrivilege.Device.UploadDeviceSetting;

            // The chained assignment gives the reset button and its lock or aux number combo the
            // same enabled state from a single privilege.
            btnResetAux.IsEnabled = cboAuxNo.IsEnabled = UserPrivilege.Device.ResetAuxiliary;
            btnResetNormalOpenTimezone.IsEnabled = cboLockNo.IsEnabled = UserPrivilege.Device.ResetNormalOpenTimezone;
            btnH2iTurnOffAlarm.IsEnabled = UserPrivilege.Device.TurnOffAlarm;
            btnEnableDevice.IsEnabled = UserPrivilege.Device.EnableDisableDevice;

            // The operation-log tab is re-evaluated only while it is visible. Once collapsed, it
            // stays collapsed across later LoadUI calls in this code.
            if (tabOpLog.Visibility == Visibility.Visible)
            {
                tabOpLog.Visibility = (UserPrivilege.Device.SearchOPLog || UserPrivilege.Device.DownloadOPLog) ? (Visibility.Visible) : (Visibility.Collapsed);
            }

            tabEvent.Visibility = (UserPrivilege.Device.SearchEvent) ? (Visibility.Visible) : (Visibility.Collapsed);

            // The From and To date boxes share one handler per tab, so a change to either end of a
            // range runs the same logic.
            txtDateFrom_OP.textEdit1.EditValueChanged += txtDateFrom_EditValueChanged_OP;
            txtDateTo_OP.textEdit1.EditValueChanged += txtDateFrom_EditValueChanged_OP;

            txtDateFrom.textEdit1.EditValueChanged += txtDateFrom_EditValueChanged;
            txtDateTo.textEdit1.EditValueChanged += txtDateFrom_EditValueChanged;

            // Both date-range combos are set to the same index on every load, which restores one
            // preset for the event and operation-log searches.
            cboDate.SelectedIndex = 5;
            cboDate_OP.SelectedIndex = 5;
        }

        #endregion LoadUI

        #endregion Methods
    }
}

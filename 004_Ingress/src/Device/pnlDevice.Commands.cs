/*
 * Handlers for the device panel's command buttons, plus two helpers and a routine that resets form
 * fields to defaults. Each handler does nothing unless MainWindow.IsServerConfigurationChange()
 * returns false. It then checks clsFuncs.IsValidDevice(GetParentItemID()) and shows "Please select
 * a device." when that check fails. For a valid device it either calls TerminalAction or sends a
 * command string through MainWindow.SendCommandToServer. The date-time sync, reboot and
 * log-download paths write an audit trail that reads index 1 of the object array in
 * MainWindow.selectedNode.Tag. RebootDevice and UpdateProgBar call Frame_Refresh so the window
 * keeps repainting while they block the UI thread.
 */
using AppLib.lib;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib.core;
using AppLib.IngressLib;
using System.Windows.Threading;


namespace Ingress.Device
{
    public partial class pnlDevice : System.Windows.Controls.UserControl
    {

        #region "TAB CONTROL"

        #region EVENT: Synchronize Device Date Time
        /// <summary>
        /// Despite its name, this handler asks TerminalAction to synchronize the device's date and
        /// time after a Yes/No confirmation. It writes an audit entry and reports success only when
        /// TerminalAction returns true. Otherwise it shows "Unable to proceed your request."
        /// </summary>
        private void DeleteDevice_Click(object sender, RoutedEventArgs e)
        {
            // Every handler in this file starts with this guard, so a pending server configuration
            // change blocks the action without showing a message here.
            if (!MainWindow.IsServerConfigurationChange())
            {
                if (AppLib.lib.clsFuncs.IsValidDevice(GetParentItemID()))
                {
                    if (MainWindow.ShowMessageBox(ConfirmMsgAddInfo(AppLib.lib.clsFuncs.PopulateMultilangual("Are you sure you want to synchronize the date and time of this device?")), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        if (TerminalAction(DeviceManageOptions.SynchronizeDateTime))
                        {
                            // The second audit value is element 1 of the selected tree node's Tag,
                            // cast to object[]. The selected node must therefore carry an array
                            // with at least two elements.
                            AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.MasterData.ToString(), "SYNC DEVICE DATE TIME", GetParentItemID().ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Synchronize device date time");

                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Successfully submitted the request to server."), MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Unable to proceed your request."), MessageBoxImage.Asterisk);
                        }
                    }

                }
                else
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select a device."), MessageBoxImage.Exclamation);
                }
            }
        }
        #endregion

        #region EVENT: Restart Device
        /// <summary>
        /// Reboots the device in the same way as the date-time sync: confirm, call
        /// TerminalAction(RebootTerminal), audit, then report. Any exception is caught and dropped
        /// silently, so the user sees no message when an error occurs.
        /// </summary>
        private void btnRestart_Click(object sender, RoutedEventArgs e)
        {
            if (!MainWindow.IsServerConfigurationChange())
            {
                try
                {
                    if (AppLib.lib.clsFuncs.IsValidDevice(GetParentItemID()))
                    {

                        if (MainWindow.ShowMessageBox(ConfirmMsgAddInfo(AppLib.lib.clsFuncs.PopulateMultilangual("Are you sure you want to reboot this device?")), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            if ((TerminalAction(DeviceManageOptions.RebootTerminal)))
                            {
                                // The audit action text embeds the server device ID and the node's
                                // IP value, in the same layout that RebootDevice uses.
                                AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.MasterData.ToString(), "REBOOT DEVICE -==-||SERVER DEVICE ID := " + GetParentItemID().ToString() + "||IP_ADDRESS :=" + ((object[])MainWindow.selectedNode.Tag)[1].ToString(), GetParentItemID().ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Reboot device");

                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Successfully submitted the request to server."), MessageBoxImage.Asterisk);
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Unable to proceed your request."), MessageBoxImage.Asterisk);
                            }
                        }
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select a device."), MessageBoxImage.Exclamation);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sends a reboot command for iddevice through the server and then blocks on the UI thread
        /// until the device comes back or the retries run out. Frame_Refresh runs between waits so
        /// the window still paints. sIP is only used by the ping check.
        /// </summary>
        protected void RebootDevice(int iddevice, string sIP)
        {
            ShowWaitCursor();
            // The IP argument can hold a URL form. It is reduced to a bare address before it is
            // pinged.
            sIP = AppLib.lib.clsFuncs.GetIPAddressByIPAddressURL(sIP);
            string strcmd = AppLib.core.Client.Client_RebootDevice(iddevice);
            // An empty command string from Client_RebootDevice is treated as the server not
            // answering. The method restores the cursor, shows the timeout message and returns
            // without waiting.
            if (strcmd != "")
            {
                AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.MasterData.ToString(), "REBOOT DEVICE -==-||SERVER DEVICE ID := " + iddevice.ToString() + "||IP_ADDRESS :=" + ((object[])MainWindow.selectedNode.Tag)[1].ToString(), iddevice.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Reboot device");
                MainWindow.SendCommandToServer(strcmd);
            }
            else
            {
                ShowArrowCursor();
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Request timeout.Please login as system administrator and start the server."), MessageBoxImage.Asterisk);
                return;
            }

            // Initial grace period: t runs from 0 to 10 inclusive, which is 11 passes of 500 ms,
            // about 5.5 seconds, giving the device time to go down.
            for (int t = 0; t <= 10; t++)
            {
                Frame_Refresh();
                System.Threading.Thread.Sleep(500);
            }

            // Pinging is used only for devices that are not port-forwarded and whose cboCommMode
            // has index 0 selected. Any other case falls back to a second fixed wait.
            if (!AppLib.lib.clsFuncs.IsPortForwardingDevice(iddevice.ToString()) && cboCommMode.SelectedIndex == 0)
            {
                // Up to 6 ping attempts, for td from 0 to 5, with no sleep between them. The loop
                // stops at the first reply, so this phase's length depends on how long each ping
                // takes.
                for (Int16 td = 0; td <= 5; td++)
                {
                    Frame_Refresh();
                    if (AppLib.lib.clsFuncs.IsDeviceConnected_ping(sIP)) { break; }
                }

            }
            else
            {
                // Second fixed wait of 11 × 500 ms, about 5.5 seconds, used when pinging is not
                // applicable.
                for (int t = 0; t <= 10; t++)
                {
                    Frame_Refresh();
                    System.Threading.Thread.Sleep(500);
                }
            }

            // Final polling loop. Each pass sleeps 1 second and then checks the connection for
            // GetParentItemID(), not for the iddevice parameter.
            int trycounter = 0;
            while (true)
            {
                Frame_Refresh();
                System.Threading.Thread.Sleep(1000);
                // Success needs both a successful connection check and a device status other than
                // 0. A connected device that still reports status 0 keeps the loop going.
                if (AppLib.lib.clsFuncs.CheckIsDeviceSuccessConnect(GetParentItemID()))
                {
                    if (AppLib.lib.clsFuncs.GetDeviceStatusByIDDevice(GetParentItemID().ToString()) != 0)
                    {
                        ShowArrowCursor();
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Device restarted."), MessageBoxImage.Asterisk);
                        break;
                    }
                }
                trycounter++;
                // trycounter is incremented after each unsuccessful pass and tested with > 62. The
                // loop therefore gives up after 63 passes, about 63 seconds of sleeping plus the
                // time spent on checks.
                if (trycounter > 62)
                {
                    ShowArrowCursor();
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Unable to restart the device. Please try again."), MessageBoxImage.Asterisk);
                    break;
                }
            }
            // Restores the arrow cursor on every path that leaves the loop, repeating the calls
            // made inside the loop.
            ShowArrowCursor();
        }

        #endregion

        #region "Read device data"
        /// <summary>
        /// Downloads the device's operation log and replaces the stored log for this device's
        /// serial number. The connection parameters come from the comm-setup controls on the form,
        /// not from stored settings. The download runs only when IsIngressus returns false for the
        /// device.
        /// </summary>
        private void btnReadFromDevice_Click(object sender, RoutedEventArgs e)
        {
            if (!MainWindow.IsServerConfigurationChange())
            {
                try
                {
                    if (AppLib.lib.clsFuncs.IsValidDevice(GetParentItemID()))
                    {
                        if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Are you sure you want to download the operation log from selected device?"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            // The wait cursor is set before the IsIngressus check. Only the
                            // download branch and the catch block restore the arrow cursor.
                            ShowWaitCursor();
                            if (!AppLib.lib.clsFuncs.IsIngressus(GetParentItemID().ToString()))
                            {
                                // Reads cboPort.SelectedItem, cboBaudrate.SelectedItem and the
                                // text boxes directly. A missing selection or an unreachable
                                // device raises an exception, which the catch below turns into
                                // "Device connect error".
                                int sPort = AppLib.lib.clsFuncs.GetDeviceComPortBySerialPort(cboPort.SelectedItem.ToString());
                                int MachineID = AppLib.lib.clsCommon.ToInt(cboCommMode.EditValue);
                                // chkPortForwarding is a tri-state CheckBox, so IsChecked is a
                                // nullable bool. Comparing it to true maps both null and false to
                                // false.
                                bool isPortForward = (chkPortForwarding.IsChecked == true) ? true : false;
                                string IpAddress = AppLib.lib.clsFuncs.GetIPAddressByIPAddressURL(txtTcpIpAddress.Text.Trim());
                                using (DataTable dt = AppLib.lib.clsCommon.ZkemGetDeviceOpLog(IpAddress, AppLib.lib.clsCommon.ToInt(txtTcpPort.Text.Trim()), sPort, AppLib.lib.clsCommon.ToInt(txtMachine.Text.Trim()), AppLib.lib.clsCommon.ToInt(cboBaudrate.SelectedItem.ToString()), AppLib.lib.clsCommon.ToInt(txtCommkey.Text.Trim()), MachineID, isPortForward))
                                {
                                    // The stored log is deleted only when the device returned at
                                    // least one row. An empty download therefore leaves the
                                    // existing records untouched.
                                    if (dt.Rows.Count > 0)
                                    {
                                        // The old rows are deleted first so that the insert loop
                                        // replaces the log for this serial number instead of
                                        // adding to it.
                                        AppLib.lib.clsFuncs.DeleteDeviceOPLogBySerialNo(txtSerialNo.Text.Trim());
                                        foreach (DataRow row in dt.Rows)
                                        {
                                            // Columns 0 through 6 of each returned row are passed
                                            // positionally as strings. The DataTable must have at
                                            // least seven columns in the order InsertDeviceOPLog
                                            // expects.
                                            AppLib.lib.clsFuncs.InsertDeviceOPLog(txtSerialNo.Text.Trim(), row[0].ToString(), row[1].ToString(), row[2].ToString(), row[3].ToString(), row[4].ToString(), row[5].ToString(), row[6].ToString());
                                        }

                                        AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.MasterData.ToString(), "SERVER:DOWNLOAD OFFLINE OPERATION LOG FROM DEVICE -==-||SERVER DEVICE ID := " + GetParentItemID().ToString() + "||IP_ADDRESS :=" + ((object[])MainWindow.selectedNode.Tag)[1].ToString(), GetParentItemID().ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Download offline operation log from device");
                                        // Reloads the grid from storage with the newly inserted
                                        // rows, and then restores the cursor.
                                        LoadGridViewOpLog(true);
                                        ShowArrowCursor();
                                    }
                                    else
                                    {
                                        ShowArrowCursor();
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("No data to retrieve"), MessageBoxImage.Asterisk);
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select a device."), MessageBoxImage.Exclamation);
                    }
                }
                catch
                {
                    ShowArrowCursor();
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Device connect error"), MessageBoxImage.Asterisk);
                }

            }
        }
        #endregion

        #region EVENT: Activate Device
        /// <summary>
        /// Delegates entirely to ActivateDevice. Unlike the other buttons, no configuration-change
        /// or device-validity check is made here.
        /// </summary>
        private void btnActivate_Click(object sender, RoutedEventArgs e)
        {
            ActivateDevice();
        }
        #endregion

        #region EVENT: RESET AUXILIARY
        /// <summary>
        /// Sends a reset-auxiliary command straight to the server, with no confirmation and no
        /// audit entry. The target is MainWindow.selectedNodeID, although validity is checked
        /// against GetParentItemID().
        /// </summary>
        private void btnAuxiliaryReset_Click(object sender, RoutedEventArgs e)
        {
            if (!MainWindow.IsServerConfigurationChange())
            {
                try
                {
                    if (AppLib.lib.clsFuncs.IsValidDevice(GetParentItemID()))
                    {
                        // The auxiliary number sent is cboAuxNo's zero-based SelectedIndex as a
                        // string. The first item sends "0", and an empty selection sends "-1".
                        // Exceptions are swallowed without a message.
                        MainWindow.SendCommandToServer(AppLib.core.Client.Client_ResetAuxiliary(MainWindow.selectedNodeID, cboAuxNo.SelectedIndex.ToString()));
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select a device."), MessageBoxImage.Exclamation);
                    }
                }
                catch
                {
                }
            }
        }
        #endregion

        #region EVENT: RESET NORMAL OPEN
        /// <summary>
        /// Same pattern as the auxiliary reset: it sends a reset-normal-open-time-zone command for
        /// the lock chosen in cboLockNo. The value sent is the zero-based index, and "-1" is sent
        /// when nothing is selected.
        /// </summary>
        private void btnResetNormalOpen_Click(object sender, RoutedEventArgs e)
        {
            if (!MainWindow.IsServerConfigurationChange())
            {
                try
                {
                    if (AppLib.lib.clsFuncs.IsValidDevice(GetParentItemID()))
                    {
                        MainWindow.SendCommandToServer(AppLib.core.Client.Client_ResetNormalOpenTimezone(MainWindow.selectedNodeID, cboLockNo.SelectedIndex.ToString()));
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select a device."), MessageBoxImage.Exclamation);
                    }
                }
                catch
                {
                }
            }
        }
        #endregion

        #region EVENT: Function to Allow Confirm Message
        /// <summary>
        /// Returns its input unchanged. The date-time and reboot confirmations pass their text
        /// through it, while the log-download prompt does not.
        /// </summary>
        protected string ConfirmMsgAddInfo(string msg)
        {
            return msg;

        }
        #endregion

        #region Frame_Refresh()
        /// <summary>
        /// Invokes an empty delegate synchronously at Background priority. Invoke returns only
        /// after the dispatcher has handled the higher-priority work already queued, such as
        /// rendering and input. This lets the window repaint while a loop blocks the UI thread.
        /// </summary>
        private void Frame_Refresh()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }
        #endregion

        #region UpdateProgBar()
        /// <summary>
        /// Updates the progress bar and the status label, then calls Frame_Refresh so the change
        /// appears even if the caller keeps the UI thread busy.
        /// </summary>
        private void UpdateProgBar(double val, string msg)
        {

            prgMigrate.Value = val;
            lblDeviceMsg.Content = msg;

            Frame_Refresh();

        }
        #endregion

        #region EVENT: Restore Factory Setting
        /// <summary>
        /// Resets only the settings tab that is currently selected, by passing tabUC.SelectedIndex
        /// through.
        /// </summary>
        private void RestoreFactoryDefault_Click(object sender, RoutedEventArgs e)
        {
            SetDeviceDefaultValue(tabUC.SelectedIndex);
        }
        #endregion

        #region Restore device toggle default value
        /// <summary>
        /// Resets the controls of one settings tab to hard-coded defaults, chosen by tab index.
        /// Indexes 0 and 6 are left unchanged, and any index outside 0 to 6 matches no case.
        /// Exceptions are written to the error log together with the index.
        /// </summary>
        protected void SetDeviceDefaultValue(int index)
        {
            try
            {
                switch (index)
                {
                    case 0://device general setup
                        break;
                    case 1://device comm setup
                        txtCommkey.Text = "0";
                        txtMachine.Text = "1";
                        txtTcpPort.Text = "4370";
                        txtTcpSubnet.Text = "255.255.255.0";
                        txtTcpgateway.Text = "0.0.0.0";
                        // Both Text and SelectedItem are set on each combo box, so the displayed
                        // text and the selected item agree. SelectedItem only changes if a
                        // matching item exists in the list.
                        cboPort.Text = a3J1IfJHMZh + "1";
                        cboPort.SelectedItem = a3J1IfJHMZh + "1";
                        chkAutoSync.IsChecked = false;
                        chkPortForwarding.IsChecked = false;
                        chkChangeCommKey.IsChecked = false;
                        chkChangeIPAdd.IsChecked = false;
                        // Re-enables the IP and comm-key text boxes, because both "change"
                        // checkboxes above are cleared.
                        txtTcpIpAddress.IsEnabled = true;
                        txtCommkey.IsEnabled = true;
                        break;
                    case 2://wiegand setup
                        // For devices where IsIngressus is true, the Wiegand tab is left as it is.
                        // The defaults below apply only to other devices.
                        if (AppLib.lib.clsFuncs.IsIngressus(GetParentItemID().ToString()))
                        {

                        }
                        else
                        {

                            cboInputFormat.Text = KIj15AXjJfY;
                            cboInputFormat.SelectedItem = KIj15AXjJfY;
                            txtWiegandInputFormat.Text = "";
                            // Wiegand defaults: pulse interval 5, pulse width 100 and 26 bits.
                            // Input and output use the strOff entry, with output width 50 and
                            // output interval 2.
                            txtWiegandPulseInterval.Text = "5";
                            txtWiegandPulseWidth.Text = "100";
                            txtWiegandBits.Text = "26";
                            cboWiegandInput.Text = strOff;
                            cboWiegandInput.SelectedItem = strOff;
                            cboWiegandOutputFormat.Text = KIj15AXjJfY;
                            cboWiegandOutputFormat.SelectedItem = KIj15AXjJfY;
                            cboWiegandOutput.Text = strOff;
                            cboWiegandOutput.SelectedItem = strOff;
                            txtOutputWidth.Text = "50";
                            txtOutputInterval.Text = "2";
                        }
                        break;
                    case 3://finger print setup
                        // As with Wiegand, IsIngressus devices keep their current fingerprint
                        // settings.
                        if (AppLib.lib.clsFuncs.IsIngressus(GetParentItemID().ToString()))
                        {

                        }
                        else
                        {

                            cbo11Verify.Text = AppLib.lib.clsLanguage.YesNo_No;
                            cbo11Verify.SelectedItem = AppLib.lib.clsLanguage.YesNo_No;
                            // The 1:1 and 1:N fingerprint thresholds are set only through Text, 10
                            // and 35, with no SelectedItem.
                            cboFP11Thr.Text = "10";
                            cboFP1NThr.Text = "35";
                            // The default algorithm depends on how many items the combo lists.
                            // More than one item selects "V9.0", and a single item or an empty
                            // list selects "V10.0".
                            if (cboFPAlgvr.Items.Count > 1)
                            {
                                cboFPAlgvr.Text = "V9.0";
                                cboFPAlgvr.SelectedItem = "V9.0";
                            }
                            else
                            {
                                cboFPAlgvr.Text = "V10.0";
                                cboFPAlgvr.SelectedItem = "V10.0";
                            }
                            // Both branches set the same face thresholds, 60 for 1:1 and 90 for
                            // 1:N, so the model check does not change the result.
                            if (AppLib.lib.clsFuncs.GetDeviceModelByID(GetParentItemID()) == "GT400-FR")
                            {
                                cboFace11Thr.Text = "60";
                                cboFace1NThr.Text = "90";
                            }
                            else
                            {
                                cboFace11Thr.Text = "60";
                                cboFace1NThr.Text = "90";
                            }
                        }
                        break;
                    case 4://other control
                        // Idle action defaults to strShutdownDevice after 100. Scheduled power off
                        // and power on are unchecked, their time boxes are hidden, and the times
                        // are reset to 22:30 and 08:20.
                        cboIdleAction.Text = strShutdownDevice;
                        cboIdleAction.SelectedItem = strShutdownDevice;
                        txtIdleTime.Text = "100";
                        chkPowerOff.IsChecked = false;
                        chkPowerOn.IsChecked = false;
                        txtPowerOff.Visibility = System.Windows.Visibility.Collapsed;
                        txtPowerOn.Visibility = System.Windows.Visibility.Collapsed;
                        txtPowerOff.Text = "22:30";
                        txtPowerOn.Text = "08:20";
                        break;
                    case 5://attendance management setting
                        // Attendance defaults: save attendance and save false logs are both Yes.
                        // The anti-passback master state and mode are both strNone.
                        cboSaveAttendance.Text = AppLib.lib.clsLanguage.YesNo_Yes;
                        cboSaveAttendance.SelectedItem = AppLib.lib.clsLanguage.YesNo_Yes;
                        cboSaveFalseLog.Text = AppLib.lib.clsLanguage.YesNo_Yes;
                        cboSaveFalseLog.SelectedItem = AppLib.lib.clsLanguage.YesNo_Yes;
                        cboAntipassMasterState.Text = strNone;
                        cboAntipassMasterState.SelectedItem = strNone;
                        cboAntipassMode.Text = strNone;
                        cboAntipassMode.SelectedItem = strNone;
                        break;

                    case 6://Backup/Restore 
                        break;

                }


            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("pnlDevice", "SetDeviceDefaultValue_Click", "Toggle value tabUC.SelectedIndex [" + index.ToString() + "]", ex.Message);
            }
        }
        #endregion


        /// <summary>
        /// Reloads the events log grid on request, subject to the same configuration-change guard
        /// as the other buttons.
        /// </summary>
        private void btnEventRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (!MainWindow.IsServerConfigurationChange())
            {
                LoadGridViewEventsLog();
            }
        }

        #endregion
    }
}

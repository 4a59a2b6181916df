/*
 * Runs device synchronisation for the devices picked in the sync window: it checks the selection,
 * sends each device its settings on a background worker, and can later reboot devices and mark
 * them down. SyncAllDevice creates a fresh SynchronizeDeviceManagement for each run.
 * ErrorFreeSyncDevice fills that object and calls InitDeviceData before any per-device lookup.
 * Each device then goes through SynchronizeTerminal, and controllers follow
 * ThreadUploadControllerInfo, UpdateDevice_Controller and UpdateDevice_Controller_Command, which
 * builds one long command string. Progress is reported through the status box, the grid status and
 * the failed-device list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Threading;
using DevExpress.Xpf.Core;
using AppLib.lib;
using System.Collections.Generic;
using System.Windows.Input;
using System.Data;
using DevExpress.Xpf.Grid;
using AppLib.core;
using System.Windows.Automation;
using AppLib.Data;


namespace Ingress
{
    public partial class wSyncDeviceSettings : DXWindow
    {
        /// <summary>
        /// Runs the whole sync and blocks until every selected device is done, keeping the UI
        /// responsive by pumping events. The cleanup after the main block runs even when validation
        /// fails, so the synchronising flag, the cursor and the control state are always restored
        /// and the management object is disposed.
        /// </summary>
        protected void SyncAllDevice()
        {
            // A new management object is created on every run, so device lists and flags left over
            // from an earlier sync are not reused. ErrorFreeSyncDevice fills it in next.
            _pvtSyncManagement = new AppLib.core.SynchronizeDeviceManagement();
            // Everything up to the audit trail runs only if validation passes and the user
            // accepted every warning prompt.
            if (ErrorFreeSyncDevice())
            {
                base.Cursor = Cursors.Wait;
                // This global flag stays true until the cleanup at the end of the method clears
                // it.
                AppLib.IngressLib.SystemSettings.IsSynchronizing = true;
                iSyncedCount = 0;

                bool bRebootTerminal = (chkAutoReboot.IsChecked == true);
                string updateDevice = AppLib.lib.clsFuncs.DEVICESTATUS_NOTSYNC;

                txtCurrentStatus.Document.Blocks.Clear();
                lstFailedDevice.Clear();

                prgScanDevice.Minimum = 0;
                prgScanDevice.Maximum = 100;
                prgScanDevice.DisplayFormatString = "0 % Complete";
                prgScanDevice.Value = 0;
                // Pumps pending UI messages so the cleared status box and the reset progress bar
                // are drawn before the long work starts.
                DoEvents();

                // Reads the terminal-user sync setting from system settings and turns it into a
                // boolean by comparing it with clsConst.Yes.
                _pvtSyncManagement.IsSynchronizeTerminalUser = (AppLib.lib.clsFuncs.GetSystemSettingsValue(AppLib.IngressLib.SystemSettings.Name_SynchronizeTerminalUser) == AppLib.lib.clsConst.Yes);

                #region "Sync Device"
                //*Sync Device*//
                if (this._pvtAllItemSelected.Count > 0)
                {
                    // The progress bar is rescaled from a percentage to a device count, so with 5
                    // selected devices its range is 0 to 5.
                    prgScanDevice.Minimum = 0;
                    prgScanDevice.Maximum = _pvtAllItemSelected.Count;
                    prgScanDevice.Value = 0;
                    System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
                    try
                    {
                        worker.WorkerReportsProgress = true;
                        // The worker body processes devices one at a time, in selection order, on
                        // a background thread.
                        worker.DoWork += (bgSender, bgE) =>
                        {
                            // ToList takes a snapshot of the selection, so the foreach does not
                            // enumerate the live collection while devices are being processed.
                            foreach (var objDevice in _pvtAllItemSelected.ToList())
                            {
                                SynchronizeTerminal(objDevice);

                                if (bRebootTerminal)
                                {
                                    _pvtSyncManagement.IsRebootControllerAfterSync = false;
                                }
                                // The reboot marker goes to the server only if the management flag
                                // is still set after this device; otherwise an empty command is
                                // sent.
                                SendCommandToServer((_pvtSyncManagement.IsRebootControllerAfterSync) ? clsConst.ReceivedToReboot : "");
                            }
                        };
                        worker.ProgressChanged += (progressSender, progressE) =>
                        {
                            prgScanDevice.Value = progressE.ProgressPercentage;
                        };
                        worker.RunWorkerAsync();
                        // The UI thread polls the worker every 500 ms and pumps messages between
                        // polls, so this method does not return until DoWork has finished.
                        while (true)
                        {
                            if (worker.IsBusy)
                            {
                                Thread.Sleep(500); // Just for test for update the thread state
                                DoEvents();
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    finally
                    {
                        // Disposal sits in the finally block, so the worker is released even if
                        // the wait loop throws.
                        if (worker != null)
                            ((IDisposable)worker).Dispose();
                    }
                }

                #endregion

                btnCancel.Content = txtCloseCaption;
                // In single-device mode one audit entry is written, using the second element of
                // the selected tree node's Tag. Otherwise one entry is written for each selected
                // device.
                if (this._pvtDeviceOnly)
                {
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.tblClientActivityLog.ToString(), AppLib.lib.clsConst.Activity_Click, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", AppLib.lib.clsConst.Status_Successful2);
                }
                else
                {
                    //For each Device

                    foreach (var obj in this._pvtAllItemSelected)
                    {

                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.tblClientActivityLog.ToString(), AppLib.lib.clsConst.Activity_Unable_To_Ping_Device, obj.DeviceID, obj.DeviceName, "", "", "", AppLib.lib.clsConst.Device_Synchronize_IPDevice);
                    }
                }
            }
            DoEvents();
            // Sets the run-state fields that the window uses to tell a finished sync from one in
            // progress.
            bSyncRunning = false; bSyncFinished = true;
            // Restores the controls for whichever mode the window was opened in.
            if (this._pvtDeviceOnly) ShowSyncControlStatus_SingleDevice(false); else ShowSyncControlStatus(false);

            _pvtSyncManagement.DisposeObject();
            AppLib.IngressLib.SystemSettings.IsSynchronizing = false;
            base.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Validates the selection and asks the user to confirm any warnings. It returns true only
        /// when the sync may go ahead. Any exception, including one from the management lookups, is
        /// swallowed and treated as a refusal.
        /// </summary>
        protected bool ErrorFreeSyncDevice()
        {
            try
            {
                //*error checking*/
                if (_pvtAllItemSelected.Count == 0)
                {
                    // An empty selection stops the sync at once, before any device data is loaded.
                    MainWindow.ShowMessageBox(Window.GetWindow(this), txtNoDeviceSelectedMsg, MessageBoxImage.Warning, FloatingMode.Window);
                    return false;
                }

                // check sync device count
                foreach (var obj in _pvtAllItemSelected)
                {
                    // A single selected controller is enough to set HasIngressus. The flag is only
                    // ever set here, never cleared.
                    if (obj.ControllerFlag == AppLib.lib.clsConst.True) _pvtSyncManagement.HasIngressus = true;

                    _pvtSyncManagement.ListDevice.Add(obj.DeviceID);
                }

                // InitDeviceData must run after ListDevice is filled and before IsValidDevice and
                // the other per-device queries below, which read the data it loads.
                _pvtSyncManagement.InitDeviceData();

                // check valid device
                string strInvalidDevice = string.Empty;
                // Each device's IsValidDevice is set either way, and the access-group check
                // further down relies on it.
                foreach (var obj in _pvtAllItemSelected)
                {
                    if (!_pvtSyncManagement.IsValidDevice(obj.DeviceID))
                    {
                        // Each name is prefixed with a carriage return, so devices A and B give
                        // "\rA\rB", one name per line under the prompt text.
                        strInvalidDevice += "\r" + obj.DeviceName;
                        obj.IsValidDevice = false;
                    }
                    else
                    {
                        obj.IsValidDevice = true;
                    }
                }
                if (strInvalidDevice != string.Empty)
                {
                    // The default button is Yes, and any answer other than Yes cancels the sync.
                    if (MainWindow.ShowMessageBox(Window.GetWindow(this), txtInvalidDevicePromptMsg + "\r" + strInvalidDevice, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) != MessageBoxResult.Yes)
                    {
                        return false;
                    }
                    //continue
                }


                // check if device used in access group has empty user
                string strEmptyUser = string.Empty;
                // Only devices that passed the validity check are tested for access groups with no
                // users.
                foreach (var obj in _pvtAllItemSelected)
                {
                    if (obj.IsValidDevice)
                    {
                        if (_pvtSyncManagement.IsDeviceUsedInAccessGroupAndEmptyUser(obj.DeviceID))
                        {
                            strEmptyUser += "\r" + obj.DeviceName;
                        }
                    }
                }
                if (strEmptyUser != string.Empty)
                {
                    // The default button is No, and only an explicit No cancels. Any other result
                    // lets the sync continue.
                    if (MainWindow.ShowMessageBox(Window.GetWindow(this), txtEmptyUserPromptMsg + "\r" + strEmptyUser, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.No)
                    {
                        return false;
                    }
                    //continue
                }


                // A third prompt appears when the selection needs the timezone warning for
                // permanently opened or closed doors. As above, answering No cancels the sync.
                if (AppLib.Data.Function.IsNeedWarmTZPermanentDoorOpenClose(_pvtAllItemSelected))
                {
                    if (MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("msgProceedSyncWithSched"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.No)
                    {
                        return false;
                    }
                    //continue
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends one device's data. Controllers (ControllerFlag True) go through the controller
        /// upload and plain devices (False) through the device upload. Any other flag value only
        /// shows the synchronising message. An exception is caught here, so one failing device is
        /// logged and listed without stopping the loop over the rest.
        /// </summary>
        protected void SynchronizeTerminal(AppLib.model.ObjDeviceSync objDevice)
        {
            try
            {
                ShowCurrentUpdateStatus(txtSynchronizingMsg + " " + objDevice.DeviceName, false);
                if (objDevice.ControllerFlag == AppLib.lib.clsConst.True)
                {
                    ThreadUploadControllerInfo(objDevice.DeviceID, objDevice.DeviceName);
                }
                else if (objDevice.ControllerFlag == AppLib.lib.clsConst.False)
                {
                    ThreadUploadDeviceInfo(objDevice.DeviceID, objDevice.DeviceName);
                }
            }
            catch (Exception ex)
            {
                AddFailedDeviceList(objDevice.DeviceName);
                ShowCurrentUpdateStatus(txtUploadFailedMsg + " " + objDevice.DeviceName, true);
                AppLib.lib.clsFuncs.WriteErrorLog("wSyncDeviceSettings", "SynchronizeTerminal", clsConst.Device_Synchronize_FailedToUploadComponentInformation, ex.Message);
            }
        }


        /// <summary>
        /// Reboots the selected devices that have not failed and are not already restarting. The
        /// reboot commands are gathered into one string so the server receives a single send.
        /// </summary>
        protected void RebootDevice()
        {
            List<AppLib.model.ObjDeviceSync> ListRebootDevice = new List<AppLib.model.ObjDeviceSync>();

            #region get device that need reboot
            foreach (var obj in _pvtAllItemSelected)
            {
                // A device flagged IsRestart already has a restart queued with its IP change, so
                // it is skipped here to avoid a second reboot.
                if (!(obj.status.StartsWith(AppLib.lib.clsFuncs.DEVICESTATUS_FAILED)) && !obj.IsRestart)
                {
                    ListRebootDevice.Add(obj);
                }
            }
            #endregion

            string strCommandForServer = "";
            foreach (var obj in ListRebootDevice)
            {
                ShowCurrentUpdateStatus(txtRebootingMsg + " " + obj.DeviceName, false);
                // An empty command string means no reboot command could be built for that device,
                // so it is reported as failed.
                string strCommand = Client.Client_RebootDevice(clsCommon.ToInt(obj.DeviceID));

                if (strCommand != "")
                {
                    UpdateDeviceStatus(obj.DeviceName, "Reboot Successfully", txtRebootingMsg);

                    // Commands are joined with the b4NextDevice separator. RemoveLastChar below
                    // trims the final character, where the separator after the last command sits.
                    strCommandForServer += strCommand + clsConst.b4NextDevice;
                }
                else
                {
                    UpdateDeviceStatus(obj.DeviceName, AppLib.lib.clsFuncs.DEVICESTATUS_FAILED, txtRebootFailedMsg);
                    ShowCurrentUpdateStatus(txtRebootFailedMsg + " " + obj.DeviceName, true);
                }
                ShowGridCurrentStatus();
            }

            if (strCommandForServer != "")
            {
                SendCommandToServer(clsCommon.RemoveLastChar(strCommandForServer, 1));
                // Waits about ten seconds (20 × 500 ms) while pumping UI messages, before the
                // devices are marked as down.
                for (int count = 1; count <= 20; count++)
                {
                    Thread.Sleep(500); // Just for test for update the thread state
                    DoEvents();
                }

                // Update Devices to down
                foreach (var obj in ListRebootDevice)
                {
                    // Every device picked for reboot is recorded as down in the device status
                    // store.
                    AppLib.lib.clsFuncs.UpdateDeviceStatus_DownDevice(obj.DeviceID);
                }
            }

            DoEvents();
        }

        /// <summary>
        /// Loads one controller's stored data, checks that the controller can be reached, and
        /// uploads its settings. The result code ret starts at -1 and ends as 0 for success or -2
        /// for an unreachable controller. A missing device row or an exception leaves it at -1,
        /// which falls to the default failure branch.
        /// </summary>
        protected void ThreadUploadControllerInfo(string idDevice, string deviceName)
        {
            int ret = -1;
            bool blnReady = false;
            try
            {
                ShowCurrentUpdateStatus(txtPreparingMsg + " " + deviceName, false);
                UpdateDeviceStatus(deviceName, AppLib.lib.clsFuncs.DEVICESTATUS_NOTSYNC, txtPreparingMsg);
                #region "Received controller info from GetLocalData already in this processHRDB"
                // Resets the management object's user-command counter for this controller, so
                // counts from a previous device do not carry over.
                _pvtSyncManagement.TotalUserCommand = 0;
                //proceed start

                DataRow[] drDevice = _pvtSyncManagement.DBDeviceData.Select("tblDevice_ID = '" + idDevice + "'");
                // If no stored row matches the ID, nothing is uploaded and ret stays -1, so the
                // device is reported as failed.
                if (drDevice.Length != 0)
                {
                    AppLib.model.DeviceInfo obj = new AppLib.model.DeviceInfo();
                    obj.DeviceID = AppLib.lib.clsCommon.ToInt(idDevice);
                    obj.DeviceName = deviceName;
                    // The address used is resolved from the two stored IP columns.
                    obj.IPAddress = AppLib.lib.clsFuncs.ResolveDeviceIPAddress(drDevice[0]["IPAddress"].ToString(), drDevice[0]["ipAddress2"].ToString());
                    obj.CommunicationMode = AppLib.lib.clsCommon.ToInt(drDevice[0]["communicationMode"].ToString());
                    obj.PortForwarding = drDevice[0]["PortForwarding"].ToString();
                    obj.NewIPAddress = drDevice[0]["NewIPAddress"].ToString();
                    obj.DoorCount = AppLib.lib.clsCommon.ToInt(drDevice[0]["DoorCount"].ToString());
                    obj.EnabledFlag = AppLib.lib.clsCommon.ToInt(drDevice[0]["EnabledFlag"].ToString());
                    obj.StatusFlag = AppLib.lib.clsCommon.ToInt(drDevice[0]["StatusFlag"].ToString());
                    obj.ActivationKey = drDevice[0]["ActivationKey"].ToString();
                    obj.AcInfo = drDevice[0]["AcInfo"].ToString();
                    ShowCurrentUpdateStatus(txtDeviceInfoValidMsg + " : " + deviceName, false);
                    UpdateDeviceStatus(deviceName, AppLib.lib.clsFuncs.DEVICESTATUS_NOTSYNC, txtDeviceInfoValidMsg);
                    #region "Get Data"
                    // Mode 0 needs a successful ping unless port forwarding is on. Mode 1 is
                    // accepted without a ping. Any other mode is treated as not connected.
                    if (obj.CommunicationMode == 0)
                    {
                        if (obj.PortForwarding == AppLib.lib.clsConst.False)
                        {
                            if (AppLib.lib.clsFuncs.IsDeviceConnected_ping(obj.IPAddress))
                                blnReady = true;
                            else
                                ret = -2; // the device can't be pinged
                        }
                        else
                        {
                            blnReady = true;
                        }
                    }
                    else if (obj.CommunicationMode == 1)
                    {
                        blnReady = true;
                    }
                    else
                    {
                        ret = -2;
                    }

                    if (blnReady)
                    {
                        UpdateDevice_Controller(obj);
                        // ret becomes 0 only after UpdateDevice_Controller returns normally. If
                        // the upload itself fails inside it, that method reports the failure, so
                        // no second report is made here.
                        ret = 0;
                    }
                    #endregion
                }
                #endregion
                //proceed end

            }
            catch (Exception e)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("wSyncDeviceSettings", "ThreadUploadControllerInfo", clsConst.Device_Synchronize_FailedToUploadControllerInformation, e.Message);
            }

            switch (ret)
            {
                // An unreachable controller gets both a not-connected message and an upload-failed
                // message.
                case -2:
                    AddFailedDeviceList(deviceName);
                    ShowCurrentUpdateStatus(txtNotConnectedMsg + " " + deviceName, true);
                    ShowCurrentUpdateStatus(txtUploadFailedMsg + " " + deviceName, true);
                    break;
                case 0:
                    break;
                default:
                    AddFailedDeviceList(deviceName);
                    ShowCurrentUpdateStatus(txtUploadFailedMsg + " " + deviceName, true);
                    break;
            }
        }

        /// <summary>
        /// Uploads a controller's full command set, but only when the management object reports it
        /// enabled and connected. Otherwise it does nothing, and no status or failure is recorded.
        /// </summary>
        protected void UpdateDevice_Controller(AppLib.model.DeviceInfo obj)
        {
            if (_pvtSyncManagement.IsDeviceEnabledAndConnected(obj.EnabledFlag, obj.StatusFlag))
            {
                // The command string is built in full first, then its trailing character is
                // trimmed, where the final b4NextDevice separator sits.
                string strCommand = AppLib.lib.clsCommon.RemoveLastChar(UpdateDevice_Controller_Command(obj), 1);

                // The server is sent the process command for this controller before the batch
                // itself is handed to IsCommandSent.
                SendCommandToServer(Client.Client_ProcessIngressusCommand(obj.DeviceID.ToString()));
                ShowCurrentUpdateStatus(txtUploadingMsg + " : " + obj.DeviceName, false);
                UpdateDeviceStatus(obj.DeviceName, AppLib.lib.clsFuncs.DEVICESTATUS_NOTSYNC, txtUploadingMsg);

                // A return value of 0 from IsCommandSent means success. Only then are the zone
                // fire and burglar alarm sync flags updated and the device shown as synchronised.
                if (IsCommandSent(strCommand) == 0)
                {//0 : success;
                    AppLib.lib.clsFuncs.UpdateZoneFireAndBurglarAlarmSyncFlag();
                    ShowCurrentUpdateStatus(txtSynchronizedMsg + " : " + obj.DeviceName, false);
                    UpdateDeviceStatus(obj.DeviceName, AppLib.lib.clsFuncs.DEVICESTATUS_SYNC, txtSynchronizedMsg);
                }
                else
                {
                    ShowCurrentUpdateStatus(txtUploadFailedMsg + " " + obj.DeviceName, true);
                    AddFailedDeviceList(obj.DeviceName);
                }
            }
        }

        /// <summary>
        /// Builds the controller's command batch as one string, in the order the device receives
        /// it. Each command is followed by b4NextDevice, and the management calls that take ref
        /// strCommand append their own commands in place. In single-device mode only the controller
        /// info, door details and any IP change are included.
        /// </summary>
        protected string UpdateDevice_Controller_Command(AppLib.model.DeviceInfo obj)
        {
            string strCommand = string.Empty;
            ShowCurrentUpdateStatus(txtPreparingMsg + " : " + obj.DeviceName, false);
            UpdateDeviceStatus(obj.DeviceName, AppLib.lib.clsFuncs.DEVICESTATUS_NOTSYNC, txtPreparingMsg);

            // In multi-device mode all users and access levels are deleted first, so the rest of
            // the batch rebuilds them from scratch.
            if (!this._pvtDeviceOnly)//delete all user,accesslevel if not single device
            {
                //delete all user 
                strCommand += Client.Client_DelAllUserInfo(obj.DeviceID, "") + clsConst.b4NextDevice;
                strCommand += Client.Client_DelAllAccessLevel(obj.DeviceID, "") + clsConst.b4NextDevice;
            }

            strCommand += Client.Client_UpdateControllerInfo(obj.DeviceID, clsConst.False) + clsConst.b4NextDevice;

            //~1 door 1 timezone and also proceed with messaging of multilang for status flag
            _pvtSyncManagement.UpdateDoorDetails(obj.DeviceID.ToString(), ref strCommand);

            if (!this._pvtDeviceOnly)
            {
                // A controller used in an access group gets group timezones, holidays and access
                // levels. Otherwise users are sent controller-based, with their cards,
                // fingerprints and door authorisations.
                if (_pvtSyncManagement.IsDeviceUsedInAccessGroup(obj.DeviceID.ToString()))
                {
                    ShowCurrentUpdateStatus(txtTimezoneMsg + " : " + obj.DeviceName, false);
                    UpdateDeviceStatus(obj.DeviceName, AppLib.lib.clsFuncs.DEVICESTATUS_NOTSYNC, txtTimezoneMsg);
                    strCommand += _pvtSyncManagement.Controller_SetTimezone(obj.DeviceID) + clsConst.b4NextDevice;

                    ShowCurrentUpdateStatus(txtHolidayMsg + " : " + obj.DeviceName, false);
                    UpdateDeviceStatus(obj.DeviceName, AppLib.lib.clsFuncs.DEVICESTATUS_NOTSYNC, txtHolidayMsg);
                    strCommand += _pvtSyncManagement.Controller_SetHoliday(obj.DeviceID) + clsConst.b4NextDevice;

                    ShowCurrentUpdateStatus(txtAccessLevelMsg + " : " + obj.DeviceName, false);
                    UpdateDeviceStatus(obj.DeviceName, AppLib.lib.clsFuncs.DEVICESTATUS_NOTSYNC, txtAccessLevelMsg);
                    _pvtSyncManagement.Controller_SetAccessLevel(obj.DeviceID, ref strCommand);
                }
                else
                {
                    ShowCurrentUpdateStatus(txtControllerUsersMsg + " : " + obj.DeviceName, false);
                    UpdateDeviceStatus(obj.DeviceName, AppLib.lib.clsFuncs.DEVICESTATUS_NOTSYNC, txtControllerUsersMsg);
                    //~only used dataview when its controller-based
                    DataRow[] drArray = _pvtSyncManagement.DBUser.Select("");

                    //~controller-based with multicard
                    _pvtSyncManagement.Controller_GetUserInfoWithMulticard(drArray, obj.DeviceID, ref strCommand);
                    //~controller-based with fp10
                    _pvtSyncManagement.Controller_GetUserFP10(drArray, obj.DeviceID, ref strCommand);

                    strCommand += Client.Client_SetTimezone(obj.DeviceID, AppLib.lib.clsFuncs.Controller_GetAllTimeAccess()) + clsConst.b4NextDevice;   //timezone 1,2,3
                    strCommand += _pvtSyncManagement.Controller_SetTimezone(obj.DeviceID) + clsConst.b4NextDevice;  //dynamic with door tz assign
                    strCommand += _pvtSyncManagement.Controller_SetHoliday(obj.DeviceID) + clsConst.b4NextDevice;  //holiday

                    string strDoorID = clsConst.Door1;
                    // Maps door count to the door set for authorisation: 4 gives Door1_4, 2 gives
                    // Door1_2, and 1 or any other count gives Door1.
                    if (obj.DoorCount == 4) strDoorID = clsConst.Door1_4;
                    else if (obj.DoorCount == 2) strDoorID = clsConst.Door1_2;
                    else if (obj.DoorCount == 1) strDoorID = clsConst.Door1;

                    _pvtSyncManagement.Controller_GetUserAuthorize(drArray, obj.DeviceID, strDoorID, 100, ref strCommand);
                }
                //~door
                ShowCurrentUpdateStatus(txtDoorSettingsMsg + " : " + obj.DeviceName, false);
                UpdateDeviceStatus(obj.DeviceName, AppLib.lib.clsFuncs.DEVICESTATUS_NOTSYNC, txtDoorSettingsMsg);
                // The door settings are sent for every controller in multi-device mode, after the
                // user or access-group data. Antipassback and interlocking take their values from
                // the management object.
                strCommand += Client.Client_SetAccessControl(obj.DeviceID, clsConst.AccessControl_DoorPulseTime, "") + clsConst.b4NextDevice; //doorpulsetime
                strCommand += Client.Client_SetAccessControl(obj.DeviceID, clsConst.AccessControl_DoorContactTime, "") + clsConst.b4NextDevice; //door contact
                strCommand += Client.Client_SetAccessControl(obj.DeviceID, clsConst.AccessControl_DoorExitDelayTime, "") + clsConst.b4NextDevice; //door exit delay
                strCommand += Client.Client_SetAccessControl(obj.DeviceID, clsConst.AccessControl_AntiPassbackState, _pvtSyncManagement.GetControllerAntipassbackState(obj.DeviceID)) + clsConst.b4NextDevice; //antipassback state
                strCommand += Client.Client_SetAccessControl(obj.DeviceID, clsConst.AccessControl_InterlockingState, _pvtSyncManagement.GetControllerInterlockingState(obj.DeviceID)) + clsConst.b4NextDevice; //interlocking state
            }
            // An IP change is added only when a new address is stored. If the grid row asks for a
            // restart, the device is marked IsRestart so RebootDevice skips it, and the change is
            // sent with restart set to true.
            if (obj.NewIPAddress != "")
            {
                var objDevice = GetDeviceObj(obj.DeviceName);
                if (objDevice != null && objDevice.NeedRestartDevice)
                {
                    objDevice.IsRestart = true;
                    strCommand += Client.Client_ChangeDeviceIP(obj.DeviceID, obj.NewIPAddress, true) + clsConst.b4NextDevice; //RESTART NOW
                }
                else
                {
                    strCommand += Client.Client_ChangeDeviceIP(obj.DeviceID, obj.NewIPAddress, false) + clsConst.b4NextDevice;
                }
            }
            return strCommand;
        }

    }
}

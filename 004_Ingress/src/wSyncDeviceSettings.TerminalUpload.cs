/*
 * Uploads one terminal's stored settings from the local database tables to the device through the
 * zkemkeeper SDK. Depending on the device's access setup, it also uploads users, access groups and
 * timezones. ThreadUploadDeviceInfo builds a DeviceInfo from the device and door rows in
 * _pvtSyncManagement and, for TCP/IP devices, checks reachability first. It then calls
 * UpdateDevice_Stand, which opens a per-device sync log, connects by communication mode and checks
 * the device's serial number against the database. On a match it hands the connected SDK object to
 * SetDeviceInfo_Stand. That method pushes date/time and system options and, unless _pvtDeviceOnly
 * is set, privileges, access data and users, before re-enabling and refreshing the device. Each
 * stage reports through ShowCurrentUpdateStatus and UpdateDeviceStatus and records failures with
 * AddFailedDeviceList, so the caller gets no return value.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using AppLib.core;
using AppLib.model;
using AppLib.lib;
using VideoOS.Platform.SDK;
using System.ServiceModel.Channels;
using AppLib.IngressLib;

namespace Ingress
{
	/// <summary>
	/// Description for wSyncDeviceSettings.
	/// </summary>
	public partial class wSyncDeviceSettings : DXWindow
	{
        #region "Common"
        /// <summary>
        /// Runs the whole upload for one device and reports the outcome only through status
        /// messages and the failed-device list. Failures inside UpdateDevice_Stand are reported
        /// there, so this method reports only failures found before that call.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected void ThreadUploadDeviceInfo(string idDevice, string deviceName)
        {
            // Starts at -1 so that a missing device row, or an exception while reading it, falls
            // into the default failure branch of the switch below.
            int returnStatus = -1;
            try
            {
                // First progress message, shown before any database lookup.
                ShowCurrentUpdateStatus(txtPreparingMsg + lang.msgInProcessingDevice + deviceName, false);
                UpdateDeviceStatus(deviceName, lang.issueLD, txtPreparingMsg);

                // Retrieve Device From Device List By idDevice
                DataRow[] dr = _pvtSyncManagement.DBDeviceData.Select("id_device='" + idDevice + "'");

                // Only the first matching row is used. If idDevice matches no row, nothing is
                // uploaded and the -1 status reports a failed synchronization.
                if (dr.Length != 0)
                {
                    // Device Data Information 
                    DeviceInfo di = new DeviceInfo();
                    // DeviceID is later turned back into a string for every _pvtSyncManagement
                    // lookup and for the serial number check.
                    di.DeviceID = clsCommon.ToInt(idDevice);
                    di.SerialNo = dr[0]["serial"].ToString();
                    di.DeviceName = deviceName;
                    // The address used for pinging and connecting is resolved from both the domain
                    // and ipaddress columns rather than taken from ipaddress alone.
                    di.IPAddress = clsFuncs.ResolveDeviceIPAddress(dr[0]["domain"].ToString(), dr[0]["ipaddress"].ToString());
                    di.Port = clsCommon.ToInt(dr[0]["port"].ToString());
                    // ComPort is kept as the string form of the number returned for the stored
                    // serial-port value; UpdateDevice_Stand converts it back to an int for
                    // Connect_Com.
                    di.ComPort = clsFuncs.GetDeviceComPortBySerialPort(dr[0]["comport"].ToString()).ToString();
                    di.Baudrate = clsCommon.ToInt(dr[0]["baudrate"].ToString());
                    // Selects the connect route in UpdateDevice_Stand: 0 TCP/IP, 1 serial using
                    // ComPort and Baudrate, 3 serial using locally detected port info, 4 USB. Any
                    // other value connects nothing.
                    di.CommunicationMode = clsCommon.ToInt(dr[0]["communication_mode"].ToString());
                    // The CommKey is applied as the SDK password before connecting, and only when
                    // it converts to a nonzero number.
                    di.CommKey = dr[0]["comm_key"].ToString();
                    di.Commkey_New = dr[0]["comm_key_new"].ToString();
                                        
                    di.Gateway = dr[0]["gateway"].ToString();
                    di.NewIPAddress = dr[0]["new_ipaddress"].ToString();
                    di.Subnet = dr[0]["subnet"].ToString();
                    // MachineNo is passed to every SDK call that addresses the terminal, including
                    // the serial-port and USB connects.
                    di.MachineNo = clsCommon.ToInt(dr[0]["machine_no"].ToString());
                                        
                    di.Algver = dr[0]["algver"].ToString();
                    // Wiegand In/Out Format Setting
                    di.WiegandOutputFormat = dr[0]["wiegand_out_format"].ToString();
                    di.WiegandOutputPulseWidth = dr[0]["wiegand_out_plwdth"].ToString();
                    di.WiegandOutputPulseInterval = dr[0]["wiegand_out_plintrvl"].ToString();
                    di.WiegandOutput = dr[0]["wiegand_output"].ToString();
                    di.WiegandInputFormatType = dr[0]["wiegand_in_format"].ToString();
                    di.WiegandInputFormat = dr[0]["wiegand_in"].ToString();
                    di.WiegandInputPulseWidth = dr[0]["wiegand_in_plwdth"].ToString();
                    di.WiegandInputPulseInterval = dr[0]["wiegand_in_plintrvl"].ToString();
                    di.WiegandInputBits = dr[0]["wiegand_in_bits"].ToString();
                    di.WiegandInput = dr[0]["wiegand_input"].ToString();
                    // 1:1 Match & 1:N Match | Only Verify | Card Only Setting
                    di.FP11Match = dr[0]["fp_11match"].ToString();
                    di.FP1NMatch = dr[0]["fp_1nmatch"].ToString();
                    di.Only11Verify = dr[0]["fp_only_11_verify"].ToString();
                    di.CardOnly = dr[0]["fp_cardonly"].ToString();
                    // Idle Action & Idle Time Setting
                    di.IdleAction = dr[0]["idle_action"].ToString();
                    di.IdleTime = dr[0]["idle_time"].ToString();
                    // Power Setting
                    di.PowerOnTime = dr[0]["power_on_time"].ToString();
                    di.PowerOffTime = dr[0]["power_off_time"].ToString();
                    // Flag Setting
                    di.SaveAttFlag = dr[0]["save_att_flag"].ToString();
                    di.SaveFalseLog = dr[0]["save_falselog"].ToString();
                    // Antipassback State & Master State
                    di.AntipassbackState = dr[0]["antipassback_state"].ToString();
                    di.MasterState = dr[0]["master_state"].ToString();
                    // Face Algorithm Setting
                    di.FaceFlag = dr[0]["face_flag"].ToString();
                    di.FaceAlgvr = dr[0]["face_algvr"].ToString();
                    di.Face11Match = dr[0]["face_11match"].ToString();
                    di.Face1NMatch = dr[0]["face_1nmatch"].ToString();
                    di.Model = dr[0]["model"].ToString();
                    di.H2iAdminCardNo = dr[0]["h2i_admin_cardno"].ToString();
                    di.PortForwarding = dr[0]["portforwarding"].ToString();

                    // Door Data Information
                    DataRow[] drDoor = _pvtSyncManagement.DBDoorData.Select("id_device='" + idDevice + "'");
                    // Door settings are copied only when a door row exists for the device;
                    // otherwise these DeviceInfo fields keep whatever DeviceInfo starts with.
                    if (drDoor.Length != 0)
                    {
                        di.DoorKeepOpenTimezone = drDoor[0]["tz_keepgroup"].ToString();
                        di.DoorPassageHolidayTimezone = drDoor[0]["tz_passage_holiday"].ToString();
                        di.DoorActiveHolidayTimezone = drDoor[0]["tz_activate_holiday"].ToString();
                        di.LockOn = drDoor[0]["lock_on"].ToString();
                        di.DoorSensorAlarm = drDoor[0]["alarm"].ToString();
                        di.DoorSensorMode = drDoor[0]["sensor_mode"].ToString();
                        di.DoorSensorDelay = drDoor[0]["sensor_delay"].ToString();
                        di.AlarmCount_FailVerify = drDoor[0]["alarm_count_failverify"].ToString();
                        // Duress Alarm Option Setting
                        di.DuressAlarm11 = drDoor[0]["door_alarm_1_1"].ToString();
                        di.DuressAlarm1N = drDoor[0]["door_alarm_1_n"].ToString();
                        di.DuressAlarmPwd = drDoor[0]["door_alarm_pwd"].ToString();
                        di.DuressAlarmDelay = drDoor[0]["door_alarm_delay"].ToString();
                    }

                    // Reached only after all row fields were read without an exception.
                    ShowCurrentUpdateStatus(txtDeviceInfoValidMsg + lang.msgInProcessingDevice + deviceName, false);
                    UpdateDeviceStatus(deviceName, lang.msgDeviceInfoIsValid, txtDeviceInfoValidMsg);
                    // Check if portforwarding is checked
                    if(di.PortForwarding == "1")
                    {
                        // With port forwarding flagged "1", the ping and port checks are skipped
                        // and the upload is attempted directly, so any connection failure shows up
                        // inside UpdateDevice_Stand instead.
                        UpdateDevice_Stand(di);
                        // A status of 0 means only that UpdateDevice_Stand ran; it does its own
                        // failure reporting, so case 0 below adds nothing.
                        returnStatus = 0;
                    }
                    else
                    {
                        // TCP/IP devices are checked for connectivity first
                        if (di.CommunicationMode == 0)
                        {
                            // first ping the device
                            if (clsFuncs.IsDeviceConnected_ping(di.IPAddress) && clsFuncs.IsDeviceConnected(di.IPAddress, di.Port, false))
                            {
                                // The ping must succeed before the port check runs, because &&
                                // short-circuits. Either check failing gives -2, reported below as
                                // not connected.
                                UpdateDevice_Stand(di);
                                returnStatus = 0;
                            }
                            else
                                returnStatus = -2;
                        }
                        else
                        {
                            // Serial and USB modes have no reachability check here; their connect
                            // failures are reported by UpdateDevice_Stand.
                            UpdateDevice_Stand(di);
                            returnStatus = 0;
                        }
                    }
                    di = null;
                }
            }
            catch (Exception exc)
            {
                // An exception keeps returnStatus at its current value. Thrown while reading the
                // rows, it leaves -1, which the switch reports as a failed synchronization.
                clsFuncs.WriteErrorLog("wSyncDeviceSettings:ThreadUploadDevice", lang.msgErrLoadDatabaseTable, lang.msgTryConnectToValidDevice, exc.Message);
            }

            // Check return status
            switch (returnStatus)
            {
                // Success or a failure already reported by UpdateDevice_Stand; nothing more to
                // show.
                case 0: 
                    return;
                // Only a TCP/IP device that failed the ping or port check gets here. It is listed
                // as failed with both a not-connected and an upload-failed message.
                case -2:
                    AddFailedDeviceList(deviceName);
                    ShowCurrentUpdateStatus(txtNotConnectedMsg + lang.msgDeviceIsNotConnected + deviceName, true);
                    ShowCurrentUpdateStatus(txtUploadFailedMsg + lang.msgDeviceSynchronizedFailed + deviceName, true);
                    return;
                // Covers -1: no device row was found, or reading it threw.
                default:
                    AddFailedDeviceList(deviceName);
                    ShowCurrentUpdateStatus(txtUploadFailedMsg + lang.msgDeviceSynchronizedFailed + deviceName, true);
                    break;
            }
        }

        /// <summary>
        /// Opens the sync log, connects to the terminal and confirms its identity, then delegates
        /// the actual upload to SetDeviceInfo_Stand. Here -2 means a serial-number mismatch, which
        /// is not the same -2 used by ThreadUploadDeviceInfo.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected void UpdateDevice_Stand(DeviceInfo obj)
        {
            // Return Status:
            // 0:	Synchronize is success
            //-1:	Communicate with device is failure
            //-2:   Device is not connected
            int returnStatus = 0;
            // Stays false for a CommunicationMode other than 0, 1, 3 or 4, or when mode 3 finds no
            // port info, which leads to the -1 connection failure path.
            bool isValidInterface = false;

            try
            {
                // On StreamWritter
                obj.StreamWritter = WriteSyncLogFile(obj.DeviceName, obj.SerialNo);
                // The log writer is created first so that every later step, including the failure
                // branches and the catch, can write to it; CloseStreamWritter at the end closes
                // it.
                WriteSyncLogDetails(obj.StreamWritter, "START UPLOADING - ");

                // Update device data to bioreader device
                ShowCurrentUpdateStatus(txtStartUploadMsg + lang.msgInProcessingDevice + obj.DeviceName, false);
                UpdateDeviceStatus(obj.DeviceName, lang.msgInProcessingDevice, txtStartUploadMsg);

                // A new SDK object is created for each device upload, so the password and
                // connection state are never shared between devices.
                zkemkeeper.CZKEMClass sdk = new zkemkeeper.CZKEMClass();
                // Set CommKey before connect
                if (clsCommon.ToInt(obj.CommKey) != 0)
                {
                    sdk.SetCommPassword(clsCommon.ToInt(obj.CommKey));
                    WriteSyncLogDetails(obj.StreamWritter, "CommPwd=", obj.CommKey);
                }

                // Connect device by Communication mode
                if (obj.CommunicationMode == 0)
                    // TCP/IP Mode
                    isValidInterface = sdk.Connect_Net(obj.IPAddress, obj.Port);
                else if (obj.CommunicationMode == 1)
                    // ZKemClient RS232/RS485
                    isValidInterface = sdk.Connect_Com(AppLib.lib.clsCommon.ToInt(obj.ComPort), obj.MachineNo, obj.Baudrate);
                else if (obj.CommunicationMode == 4)
                    // ZKemClient USB
                    isValidInterface = sdk.Connect_USB(obj.MachineNo);
                else if (obj.CommunicationMode == 3)
                {
                    /// ZKemClient RS232: Zkemkeeper (install new communication driver by mannual)
                    int nCommPort = 0;
                    // For mode 3 the port and baud rate come from GetZkem_USBCommPortInfo, not
                    // from the device row. If that call returns false, no connect is attempted.
                    int nBaudRate = 0;
                    if (clsCommon.GetZkem_USBCommPortInfo(ref nBaudRate, ref nCommPort))
                    {
                        isValidInterface = sdk.Connect_Com(nCommPort, obj.MachineNo, nBaudRate);
                    }
                }
                 
                if (isValidInterface)
                {                                   
                    string serialNumber = string.Empty;
                    // The serial number is read from the connected terminal and compared with the
                    // database record for this DeviceID, so a different device at the same address
                    // is rejected.
                    sdk.GetSerialNumber(obj.MachineNo, out serialNumber);

                    if (_pvtSyncManagement.IsValidDevice(obj.DeviceID.ToString(), serialNumber))
                    {
                        // Get the device whether it is a TFT machine
                        obj.TFTMachine = sdk.IsTFTMachine(obj.MachineNo);

                        // FMM100
                        // Check FMM 100/100+ - Get Adjust Fan
                        string strFMM100 = string.Empty;
                        // The raw option string is stored on obj as returned, without conversion.
                        sdk.GetSysOption(obj.MachineNo, SourceKey.SYSOP_FMM100_ADJUTS_FAN, out strFMM100);

                        obj.IsFMM100 = strFMM100;
                        WriteSyncLogDetails(obj.StreamWritter, "DEVICE INFORMATION");

                        ShowCurrentUpdateStatus(txtDeviceInformationMsg + lang.msgInSynchronizedDevice + obj.DeviceName, false);
                        UpdateDeviceStatus(obj.DeviceName, lang.msgInSynchronizedDevice, txtDeviceInformationMsg);
                        // SetDeviceInfo_Stand catches and reports its own exceptions, so
                        // returnStatus stays 0 here even if the data upload fails partway.
                        SetDeviceInfo_Stand(obj, sdk);

                        sdk = null;
                    }
                    else
                    {
                        // A serial-number mismatch is reported as an invalid device rather than a
                        // connection failure.
                        returnStatus = -2;
                        WriteSyncLogDetails(obj.StreamWritter, "DEVICE INFORMATION", "ERROR - Device serial number is not consistent with database information");
                    }
                }
                else
                {
                    returnStatus = -1;
                    // A CommunicationMode above 0 gets the serial-port failure text; mode 0 gets
                    // the network failure text.
                    WriteSyncLogDetails(obj.StreamWritter, (obj.CommunicationMode > 0) ? "Connect serial port failure. " :
                          "Sorry, Network connect failed. ", "Please check your settings and try again");
                }
            }
            catch (Exception exc)
            {
                // An exception anywhere in connecting or validation is reported the same way as a
                // failed connection.
                returnStatus = -1;
                WriteSyncLogDetails(obj.StreamWritter, "Update_Device", exc.Message.ToString());                 
            }

            // Check return status
            if (returnStatus == -1)
            {
                // Connection failure or exception: the device is marked failed and two messages
                // are shown.
                UpdateDeviceStatus(obj.DeviceName, lang.msgDeviceSynchronizedFailed, txtSyncFailedMsg);
                AddFailedDeviceList(obj.DeviceName);
                ShowCurrentUpdateStatus(txtSyncFailedMsg + lang.msgDeviceSynchronizedFailed + obj.DeviceName, true);
                ShowCurrentUpdateStatus(txtUploadFailedMsg + lang.msgDeviceSynchronizedFailed + obj.DeviceName, true);
            }
            else if (returnStatus == -2)
            {
                // Serial-number mismatch: same failure marking, but with the invalid-device
                // message.
                UpdateDeviceStatus(obj.DeviceName, lang.msgDeviceSynchronizedFailed, txtSyncFailedMsg);
                AddFailedDeviceList(obj.DeviceName);
                ShowCurrentUpdateStatus(txtInvalidDeviceMsg + lang.msgInvalidDeviceSynchronized + obj.DeviceName, true);
                ShowCurrentUpdateStatus(txtUploadFailedMsg + lang.msgDeviceSynchronizedFailed + obj.DeviceName, true);
            }

            // Runs on every path, including after a caught exception, so the log file is closed
            // whether or not the upload succeeded.
            CloseStreamWritter(obj);
        }

        /// <summary>
        /// Pushes data to an already connected, verified terminal in a fixed order. First come
        /// date/time and system options, then, unless _pvtDeviceOnly is set, privileges, roles and
        /// user or access data. It finishes by showing device info, re-enabling the device and
        /// refreshing it.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected void SetDeviceInfo_Stand(DeviceInfo obj, zkemkeeper.CZKEMClass sdk)
        {
            // Passed by reference to both option setters, which share it.
            bool isDisconnected = false;

            try
            {
                // The device is disabled only when this setting is on. It is re-enabled without
                // that check, both on success and in the catch block.
                if (SystemSettings.IsEnableDeviceWorkingStatus)
                {
                    // Disable the device - lock the device so that any user cant interfere data upload process
                    sdk.EnableDevice(obj.MachineNo, false);                   
                }
                
                ShowCurrentUpdateStatus(txtUploadingMsg + lang.msgInSynchronizedDevice + obj.DeviceName, false);
                UpdateDeviceStatus(obj.DeviceName, lang.msgInSynchronizedDevice, txtUploadingMsg);

                // Setting date time parameter
                SetDeviceDateTimeOption(obj, sdk, ref isDisconnected);

                // Set Device Option
                SetDeviceSystemOption(obj, sdk, ref isDisconnected);

                // When _pvtDeviceOnly is true, only the date/time and system options are sent;
                // privileges, roles, access data and users are skipped.
                if (_pvtDeviceOnly == false)
                {                    
                    // Set privilege, Master device info to device       
                    WriteSyncLogDetails(obj.StreamWritter, " SETTING USERS UPLOADING PRIVILEGE OPERATION ");
                    // Privileges and roles are sent before any access or user data.
                    Send_AdminsAndDevicesOperation_Stand(obj, sdk);
                    SetWebAndMobileAppRoles(obj, sdk);

                    // Three paths follow. Access-group member with restricted doors: send groups,
                    // timezones and filtered users. Access-group member with full access: clear
                    // groups and send the door's users. No access group: clear groups and send
                    // every user in DBUser.
                    if (_pvtSyncManagement.IsDeviceUsedInAccessGroup(obj.DeviceID.ToString()))
                    {
                        // Check if door is full access type
                        if (!_pvtSyncManagement.IsFullAccessDevice(obj.DeviceID.ToString()))
                        {
                            // send Access and Timegroup information
                            SendAccessAndTimeGroup(obj, sdk);
                            // Timezones are sent after access and time groups.
                            SetTimezoneData(obj, sdk);

                            // Card and fingerprint Information (Send all users who have fingerprint, card and password)
                            DataRow[] bioDevice = _pvtSyncManagement.DBAccessGroupDoorDevice.Select("id_device='" + obj.DeviceID.ToString() + "' AND job_type='1'");
                            // Both user data and extended passwords use the same rows, filtered to
                            // this device and job_type '1'.
                            Send_UserData_Stand(obj, sdk, bioDevice);
                            Send_ExtendedPassword_Stand(obj, sdk, bioDevice);

                        }
                        else
                        {
                            // clear all access and timegroup information
                            ClearAccessGroupAndTimeGroup(obj, sdk);

                            // get the device door id by device
                            string idDoor = clsFuncs.GetDoorIDByDeviceID_Stand(obj.DeviceID.ToString());

                            // update all users to device within job_type = 1 (job_type therefore define the normal person or admin person - we use normal person here)
                            using (DataTable dt = clsFuncs.GetSynchronizeUserByDoorID(idDoor))
                            {
                                // Here the users come from the device's door, and true is passed
                                // where the no-access-group path passes IsSynchronizeTerminalUser.
                                Send_ActiveAndInactiveUser_Stand(obj, sdk, dt, true);
                                Send_ExtendedPassword_SyncDevExev_Stand(obj, sdk, dt);
                            }
                        }
                    }
                    else
                    {
                        // clear all access and timegroup information
                        ClearAccessGroupAndTimeGroup(obj, sdk);

                        // update all users to device within job_type = 1 (job_type therefore define the normal person or admin person - we use normal person here)
                        using (DataTable dt = _pvtSyncManagement.DBUser)
                        {
                            // Here the full DBUser table is sent, and the flag comes from
                            // IsSynchronizeTerminalUser.
                            Send_ActiveAndInactiveUser_Stand(obj, sdk, dt, _pvtSyncManagement.IsSynchronizeTerminalUser);
                            Send_ExtendedPassword_SyncDevExev_Stand(obj, sdk, dt);
                        }
                    }
                }

                // Show Device Information
                Show_DeviceInfo_Stand(obj, sdk);               

                // Enable the device.
                sdk.EnableDevice(obj.MachineNo, true);

                // Refresh the device
                RefreshData(obj, sdk);
                
                // Success is shown only after the device has been re-enabled and refreshed without
                // an exception.
                ShowCurrentUpdateStatus(txtSynchronizedMsg + lang.msgDeviceIsSynchronized + obj.DeviceName, false);
                UpdateDeviceStatus(obj.DeviceName, lang.msgDeviceIsSynchronized, txtSynchronizedMsg);
            }
            catch (Exception exc)
            {
                // Re-enables the device first so a failure partway through does not leave it
                // disabled. The failure is reported here, because UpdateDevice_Stand does not see
                // this exception.
                sdk.EnableDevice(obj.MachineNo, true);

                AddFailedDeviceList(obj.DeviceName);
                ShowCurrentUpdateStatus(txtUploadFailedMsg + lang.msgDeviceSynchronizedFailed + obj.DeviceName, true);
                UpdateDeviceStatus(obj.DeviceName, lang.msgDeviceSynchronizedFailed, txtUploadFailedMsg);
                // Logged to the error log, not to the per-device sync log.
                clsFuncs.WriteErrorLog("wSyncDeviceSettings:SetDeviceInfo", lang.msgErrLoadDatabaseTable, lang.msgErrAccessorIsInvalid, exc.Message);
            }
        }
        #endregion
    }
}

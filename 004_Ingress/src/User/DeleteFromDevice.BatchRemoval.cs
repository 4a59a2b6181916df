using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for DeleteFromDevice.xaml
    /// </summary>
    public partial class DeleteFromDevice : DevExpress.Xpf.Core.DXWindow
    {
        #region Remove From Device
        /// <summary>
        /// Removes the users in dtUserRemove, read through its emp_no column, from one device. Each
        /// IsChecked flag selects one kind of data, and strError is passed to every
        /// ShowCurrentUpdateStatus call. Nothing is returned: success and failure appear only as
        /// status messages, and an invalid device ends the call after one error message.
        /// </summary>
        void ProcessRemoveUserFromDevices(DeviceInfo objDevice, DataTable dtUserRemove, bool IsChecked_userinfo, bool IsChecked_fingerprint, bool IsChecked_face, bool IsChecked_card, bool IsChecked_access, StringBuilder strError)
        {
            // Any exception on either path is caught below and logged, so a failure on one device
            // ends this call without reaching the caller.
            try
            {
                if (!clsFuncs.IsValidDevice(objDevice.DeviceID))
                {
                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_INVALID_DEVICE_DETAILS"), true, strError);
                    return;
                }
                // A "C" flag sends the work through server-side commands instead of a direct
                // device connection.
                if (objDevice.ControllerFlag == "C")
                {
                    List<string> lstEmp = new List<string>();
                    string strEmpNo = "";
                    string strResult = "";
                    // i marks the first ID of a batch so that no leading comma is written; j
                    // counts rows toward the batch limit.
                    int i = 1, j = 1;

                    foreach (DataRow dr in dtUserRemove.Rows)
                    {
                        if (i == 1)
                            strEmpNo = dr["emp_no"].ToString();
                        else
                            strEmpNo = strEmpNo + "," + dr["emp_no"].ToString();

                        i++;
                        j++;

                        // j starts at 1 and rises once per row, so it reaches 500 after 499 rows.
                        // Each full batch therefore holds 499 IDs: 1,200 rows give batches of 499,
                        // 499 and 202.
                        if (j == 500)
                        {
                            lstEmp.Add(strEmpNo);
                            strEmpNo = "";
                            i = j = 1;
                        }
                    }
                    // Adds the last partial batch; with no rows lstEmp stays empty.
                    if (strEmpNo != string.Empty)
                        lstEmp.Add(strEmpNo);

                    // User info removal sends the user-info, fingerprint and authorization deletes
                    // together. When it is ticked, the separate fingerprint, card and access
                    // sections below are skipped. The face flag is not consulted on this path.
                    if (IsChecked_userinfo)
                    {
                        int resultStatus;
                        // Each Client call returns a value that is appended with a trailing comma.
                        // For two batches strResult ends up holding six values, the last one from
                        // Client_DelUserAuthorize on the second batch.
                        foreach (string _emp in lstEmp)
                        {
                            //Commands according to clients.
                            strResult += Client.Client_DelUserInfo(objDevice.DeviceID, _emp) + ",";
                            strResult += Client.Client_DelUserFP(objDevice.DeviceID, _emp) + ",";
                            strResult += Client.Client_DelUserAuthorize(objDevice.DeviceID, _emp) + ",";
                        }

                        //Code to send commands to Ingressus Server.
                        strResult = strResult != string.Empty ? strResult.Remove(strResult.Length - 1, 1) : strResult;
                        // Only the final value is used afterwards, as the one polled for status.
                        // With no batches strResult is empty, Split yields a single empty string,
                        // and the error branch runs.
                        string[] arrResults = strResult.Split(',');

                        if (arrResults[arrResults.Length - 1] != "")
                        {
                            // Asks the server to process the queued commands for this device, then
                            // blocks the calling thread, checking once a second. The loop has no
                            // other exit, so the success message follows only once
                            // ClientCmd_GetStatus for that value returns zero or less.
                            MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                            resultStatus = 1;
                            while (resultStatus > 0)
                            {
                                resultStatus = clsSQL.ClientCmd_GetStatus(arrResults[arrResults.Length - 1]);
                                Thread.Sleep(1000);
                            }
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_USER_DATA_REMOVED_SUCCESSFULLY_"), false, strError);
                        }
                        else
                        {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_ERR_PROCESSING_REQUEST"), true, strError);
                        }
                    }
                    else
                    {
                        // The fingerprint, card and access sections are independent ifs. Any
                        // combination of them runs in this order, each with its own processing
                        // request, wait and message.
                        if (IsChecked_fingerprint)
                        {
                            // strResult is overwritten for each batch, so the check and the
                            // polling below use the value returned for the last batch only.
                            foreach (string _emp in lstEmp)
                            {
                                strResult = Client.Client_DelUserFP(objDevice.DeviceID, _emp);
                            }

                            // An empty value is reported as a fingerprint removal error and no
                            // processing request is sent.
                            if (strResult != "")
                            {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                                int resultStatus = 1;
                                while (resultStatus > 0)
                                {
                                    resultStatus = clsSQL.ClientCmd_GetStatus(strResult);
                                    Thread.Sleep(1000);
                                }
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_FINGERPRINT") + " " + clsFuncs.PopulateMultilangual("MSG_REMOVED_SUCCESSFULLY"), false, strError);
                            }
                            else
                            {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_ERR_FINGER_PRINT_REMOVING") + " " + clsFuncs.PopulateMultilangual("MSG_COULD_NOT_REMOVE"), true, strError);
                            }
                        }

                        if (IsChecked_card)
                        {
                            // Card removal does not reuse the emp_no batches.
                            // clsFuncs.Controller_RemoveCardNumberFromDataTable builds its own
                            // list from the table, and each entry is sent through
                            // Client_SetUserInfo rather than a delete command.
                            lstEmp = clsFuncs.Controller_RemoveCardNumberFromDataTable(dtUserRemove);
                            foreach (string _emp in lstEmp)
                            {
                                strResult = Client.Client_SetUserInfo(objDevice.DeviceID, _emp);
                            }

                            // As with fingerprints, the status check follows the value returned
                            // for the last entry sent.
                            if (strResult != "")
                            {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));

                                int resultStatus = 1;
                                while (resultStatus > 0)
                                {
                                    resultStatus = clsSQL.ClientCmd_GetStatus(strResult);
                                    Thread.Sleep(1000);
                                }
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_CARD_NUMBER") + " " + clsFuncs.PopulateMultilangual("MSG_REMOVED_SUCCESSFULLY"), false, strError);
                            }
                            else
                            {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_ERR_CARD_NUMBER") + " " + clsFuncs.PopulateMultilangual("MSG_COULD_NOT_REMOVE"), true, strError);
                            }
                        }

                        if (IsChecked_access)
                        {
                            // Access removal likewise takes its list from
                            // clsFuncs.Controller_DelUserAuthorizeFromDataTable_Batch and sends
                            // each entry through Client_SetUserAuthorize.
                            lstEmp = clsFuncs.Controller_DelUserAuthorizeFromDataTable_Batch(dtUserRemove);
                            foreach (string _emp in lstEmp)
                            {
                                strResult = Client.Client_SetUserAuthorize(objDevice.DeviceID, _emp);
                            }

                            if (strResult != "")
                            {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                                int resultStatus = 1;
                                while (resultStatus > 0)
                                {
                                    resultStatus = clsSQL.ClientCmd_GetStatus(strResult);
                                    Thread.Sleep(1000);
                                }
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_ACCESS_GROUP_NAME") + " " + clsFuncs.PopulateMultilangual("MSG_REMOVED_SUCCESSFULLY"), false, strError);
                            }
                            else
                            {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_ERR_ACCESS_GROUP_NAME") + " " + clsFuncs.PopulateMultilangual("MSG_COULD_NOT_REMOVE"), true, strError);
                            }
                        }
                    }
                }
                else
                {
                    zkemkeeper.CZKEMClass obj_zkem_Remove = new zkemkeeper.CZKEMClass();
                    // Each device call overwrites result, so the check after the loop reflects
                    // only the last call made. It stays false when no call runs, for example when
                    // the only ticked box has no matching step in the model's branch, such as face
                    // on a non-TFT device.
                    bool isValidConnection = false, isTftMachine = false, result = false, isCardNumberAssigned = false;
                    string sName = string.Empty;
                    string sPassword = string.Empty;
                    int iPrivilege = 0;

                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_CONNECTING_TO_DEVICE"), false, strError);
                    isValidConnection = clsFuncs.ConnectDevice(obj_zkem_Remove, objDevice);

                    if (isValidConnection)
                    {
                        string strSerialNo = "";
                        // The serial number read here is checked against the device's activation.
                        // A device that is not activated is disconnected and no user is touched.
                        obj_zkem_Remove.GetSerialNumber(objDevice.MachineNo, out strSerialNo);

                        if (!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, strSerialNo))
                        {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_ERR_DEVICE_NOT_ACTIVATED"), true, strError);
                            obj_zkem_Remove.Disconnect();
                            return;
                        }

                        string strDisableSaveFingerPrint = string.Empty;
                        string strEnableCard = string.Empty;
                        string strAccessControl = string.Empty;
                        string strDuressFPMode = string.Empty;
                        string strPin2Width = string.Empty;
                        string strEmployeeID = string.Empty;
                        string strAccessGroup = string.Empty;
                        int iEnrollNo = 0;

                        // Options are read once before the loop, and later branches compare these
                        // raw strings. strEnableCard holds FaceFunOn, and strAccessGroup holds
                        // ~ISOnlyRFMachine.
                        obj_zkem_Remove.GetSysOption(objDevice.MachineNo, "DISABLEFPSAVE", out strDisableSaveFingerPrint);
                        obj_zkem_Remove.GetSysOption(objDevice.MachineNo, "FaceFunOn", out strEnableCard);
                        obj_zkem_Remove.GetSysOption(objDevice.MachineNo, "~AccFunName", out strAccessControl);
                        obj_zkem_Remove.GetSysOption(objDevice.MachineNo, "DURESSFP", out strDuressFPMode);
                        obj_zkem_Remove.GetSysOption(objDevice.MachineNo, "PIN2WIDTH", out strPin2Width);
                        obj_zkem_Remove.GetSysOption(objDevice.MachineNo, "~ISOnlyRFMachine", out strAccessGroup);

                        // TFT devices are addressed by string user IDs through the SSR_ calls;
                        // other devices use the integer enroll number.
                        isTftMachine = obj_zkem_Remove.IsTFTMachine(objDevice.MachineNo) ? true : false;

                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_SENDING_UPDATE_TO_TARGETED_DEVICE"), false, strError);
                        // When this setting is on, the device is disabled while the loop runs.
                        // EnableDevice(true) after the loop is called in either case.
                        if (SystemSettings.IsEnableDeviceWorkingStatus == true)
                            obj_zkem_Remove.EnableDevice(objDevice.MachineNo, false);

                        foreach (DataRow row in dtUserRemove.Rows)
                        {
                            strEmployeeID = row["emp_no"].ToString();
                            // clsCommon.ToInt converts emp_no for the non-TFT calls, which take an
                            // integer. The TFT calls use the string as read.
                            iEnrollNo = clsCommon.ToInt(row["emp_no"].ToString());

                            if (isTftMachine)
                            {
                                // As on the controller path, ticking user info skips the separate
                                // fingerprint, card, face and access steps for every user.
                                if (IsChecked_userinfo)
                                {
                                    // DISABLEFPSAVE reading "0" selects SSR_DeleteEnrollData; any
                                    // other value selects SSR_DeleteEnrollDataExt. Both calls get
                                    // the same code 12.
                                    if (strDisableSaveFingerPrint == "0")
                                    {
                                        result = obj_zkem_Remove.SSR_DeleteEnrollData(objDevice.MachineNo, strEmployeeID, 12);
                                    }
                                    else
                                    {
                                        result = obj_zkem_Remove.SSR_DeleteEnrollDataExt(objDevice.MachineNo, strEmployeeID, 12);
                                    }
                                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_USER_DATA_REMOVE_FROM_EMP_NO").Replace("<1>", strEmployeeID), false, strError);
                                }
                                else
                                {
                                    if (IsChecked_fingerprint)
                                    {
                                        // Fingerprint removal depends on PIN2WIDTH not being "0",
                                        // and its message uses the palm print text.
                                        if (strPin2Width != "0")
                                        {
                                            result = obj_zkem_Remove.SSR_DeleteEnrollDataExt(objDevice.MachineNo, strEmployeeID, 13);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_PALM_PRINT_REMOVED_FROM_EMP_NO").Replace("<1>", strEmployeeID), false, strError);
                                        }
                                    }

                                    if (IsChecked_card)
                                    {
                                        // Card removal runs when either ~AccFunName or DURESSFP
                                        // came back empty. The user's record is read first,
                                        // SetStrCardNumber("") clears the card value, and
                                        // SSR_SetUserInfo writes the record back with its own
                                        // name, password, privilege and flag. A user the device
                                        // does not return is skipped, but its message is still
                                        // shown.
                                        if (strAccessControl == "" || strDuressFPMode == "")
                                        {
                                            if (obj_zkem_Remove.SSR_GetUserInfo(objDevice.MachineNo, strEmployeeID, out sName, out sPassword, out iPrivilege, out isCardNumberAssigned))
                                            {
                                                result = obj_zkem_Remove.SetStrCardNumber(""); //Reset card number
                                                result = obj_zkem_Remove.SSR_SetUserInfo(objDevice.MachineNo, strEmployeeID, sName, sPassword, iPrivilege, isCardNumberAssigned);
                                            }
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_CARD_NUMBER_REMOVED_FROM_EMP_NO").Replace("<1>", strEmployeeID), false, strError);
                                        }
                                    }

                                    if (IsChecked_face)
                                    {
                                        // FaceFunOn, held in strEnableCard, must read "1";
                                        // DelUserFace is then called with 50.
                                        if (strEnableCard == "1")
                                        {
                                            result = obj_zkem_Remove.DelUserFace(objDevice.MachineNo, strEmployeeID, 50);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_FACE_PRINT_REMOVED_FROM_EMP_NO").Replace("<1>", strEmployeeID), false, strError);
                                        }
                                    }

                                    if (IsChecked_access)
                                    {
                                        // Access groups are set only when "~ISOnlyRFMachine"
                                        // parses to a number above zero. The user's
                                        // emp_no is passed as the user ID
                                        // to SetUserGroup.
                                        if (clsCommon.ToInt(strAccessGroup) > 0)
                                        {
                                            result = obj_zkem_Remove.SetUserGroup(objDevice.MachineNo, strEmployeeID, 1);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_ACCESS_GROUP_CONFIGURED_EMP_NO").Replace("<1>", strEmployeeID), false, strError);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (IsChecked_userinfo)
                                {
                                    // Non-TFT removals call DeleteEnrollData with the integer
                                    // enroll number, 1, and code 12 here or 11 for fingerprints.
                                    result = obj_zkem_Remove.DeleteEnrollData(objDevice.MachineNo, iEnrollNo, 1, 12);
                                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_USER_DATA_REMOVE_FROM_EMP_NO").Replace("<1>", iEnrollNo.ToString()), false, strError);
                                }
                                else
                                {
                                    if (IsChecked_fingerprint)
                                    {
                                        if (strPin2Width != "0")
                                        {
                                            result = obj_zkem_Remove.DeleteEnrollData(objDevice.MachineNo, iEnrollNo, 1, 11);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_PALM_PRINT_REMOVED_FROM_EMP_NO").Replace("<1>", iEnrollNo.ToString()), false, strError);
                                        }
                                    }

                                    if (IsChecked_card)
                                    {
                                        if (strAccessControl == "" || strDuressFPMode == "")
                                        {
                                            // Same read, clear and write-back sequence as the TFT
                                            // branch, using the integer forms GetUserInfo and
                                            // SetUserInfo with ref arguments.
                                            if (obj_zkem_Remove.GetUserInfo(objDevice.MachineNo, iEnrollNo, ref sName, ref sPassword, ref iPrivilege, ref isCardNumberAssigned))
                                            {
                                                result = obj_zkem_Remove.SetStrCardNumber(""); //Reset card number
                                                result = obj_zkem_Remove.SetUserInfo(objDevice.MachineNo, iEnrollNo, sName, sPassword, iPrivilege, isCardNumberAssigned);
                                            }
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_CARD_NUMBER_REMOVED_FROM_EMP_NO").Replace("<1>", iEnrollNo.ToString()), false, strError);

                                        }
                                    }

                                    if (IsChecked_access)
                                    {
                                        // Same ~ISOnlyRFMachine rule as the TFT branch.
                                        // SetUserGroup still gets the string strEmployeeID, while
                                        // the message shows iEnrollNo.
                                        if (clsCommon.ToInt(strAccessGroup) > 0)
                                        {
                                            result = obj_zkem_Remove.SetUserGroup(objDevice.MachineNo, strEmployeeID, 1);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_ACCESS_GROUP_CONFIGURED_EMP_NO").Replace("<1>", iEnrollNo.ToString()), false, strError);
                                        }
                                    }
                                }
                            }
                        }
                        // The device is re-enabled and disconnected after the loop, whether or not
                        // it was disabled before it.
                        obj_zkem_Remove.EnableDevice(objDevice.MachineNo, true);
                        obj_zkem_Remove.Disconnect();
                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_REFRESH_QUERY_COMPLETE"), false, strError);
                        // Only the last call's result is checked here, so an earlier failure
                        // followed by a success produces no problem message.
                        if (!result)
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_PROBLEM_TRANSFER_DATA_TO_DEVICE"), true, strError);
                    }
                    else
                    {
                        // A failed ConnectDevice ends the work on this device with an error
                        // message.
                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("MSG_COULD_NOT_CONNECT"), true, strError);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the full exception text under the localized Controller_Connection label; no
                // status message is shown for it.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, _lrm.GetString("Controller_Connection"), Constants.TRACE_ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Returns a table with one string column, emp_no, holding every user ID read from an
        /// already connected device. On an exception it logs the error and returns the rows
        /// gathered so far.
        /// </summary>
        DataTable GetUserListFromDevice(zkemkeeper.CZKEMClass objZkem, int machineNo)
        {
            DataTable dtUsers = new DataTable();
            dtUsers.Columns.Add("emp_no", typeof(string));
            DataRow drUser;
            string strEnrollNumber = string.Empty;
            string strName = string.Empty;
            string strPassword = string.Empty;
            int iEnrollNumber = 0;
            int iPrivilege = 0;
            bool isEnabled = false;
            try
            {
                // ReadAllUserID is called before either enumeration loop. Each loop then reads one
                // user per call until the call returns false.
                objZkem.ReadAllUserID(machineNo);
                if (objZkem.IsTFTMachine(machineNo))
                {
                    while (objZkem.SSR_GetAllUserInfo(machineNo, out strEnrollNumber, out strName, out strPassword, out iPrivilege, out isEnabled))
                    {
                        drUser = dtUsers.NewRow();
                        drUser["emp_no"] = strEnrollNumber;
                        dtUsers.Rows.Add(drUser);
                    }
                }
                else
                {
                    // Non-TFT devices report integer enroll numbers. These are stored as strings
                    // so that both branches fill the same column.
                    while (objZkem.GetAllUserInfo(machineNo, ref iEnrollNumber, ref strName, ref strPassword, ref iPrivilege, ref isEnabled))
                    {
                        drUser = dtUsers.NewRow();
                        drUser["emp_no"] = iEnrollNumber.ToString();
                        dtUsers.Rows.Add(drUser);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, _lrm.GetString("Get_User_From_Device"), Constants.TRACE_ERROR, ex.ToString());
            }
            return dtUsers;
        }

        /// <summary>
        /// Starts an EASendAsync call for each row of dtUserRemove, which here must hold deviceID
        /// and deviceName columns, passing the checkbox states and the sb builder. Exceptions are
        /// logged and turn into a false result.
        /// </summary>
        bool DeleteUserFromDataGrid(DataTable dtUserRemove)
        {
            try
            {
                bool chkResult = false;
                bool IsChecked_userinfo = false, IsChecked_fingerprint = false, IsChecked_face = false, IsChecked_card = false, IsChecked_access = false;

                using (SemaphoreSlim _semaphore = new SemaphoreSlim(initialCount: 1))
                {
                    List<Task> lstTasks = new List<Task>();
                    foreach (DataRow _dr in dtUserRemove.Rows)
                    {
                        string _deviceID = _dr["deviceID"].ToString();
                        string _deviceName = _dr["deviceName"].ToString();

                        // Checkbox states are read inside the loop, once per device row, and a
                        // null IsChecked counts as unchecked.
                        IsChecked_userinfo = (chkUserInfo.IsChecked == true);
                        IsChecked_face = (chkFaceID.IsChecked == true);
                        IsChecked_fingerprint = (chkFingerprint.IsChecked == true);
                        IsChecked_card = (chkCardID.IsChecked == true);
                        IsChecked_access = (chkAccessGroup.IsChecked == true);

                        if (SystemSettings.Database == AppLib.DatabaseType.MSSQLServer)
                        {
                            EASendAsync(_deviceID, _deviceName, IsChecked_userinfo, IsChecked_face, IsChecked_fingerprint, IsChecked_card, IsChecked_access, sb);
                        }
                        else
                        {
                            EASendAsync(_deviceID, _deviceName, IsChecked_userinfo, IsChecked_face, IsChecked_fingerprint, IsChecked_card, IsChecked_access, sb);
                        }

                    }

                    // Polls once a second until lstTasks is empty. At most one completed task is
                    // removed per pass: the scan breaks after each removal because a List cannot
                    // be changed while it is being enumerated.
                    while (true)
                    {
                        foreach (Task ist in lstTasks)
                        {
                            if (ist.IsCompleted)
                            {
                                lstTasks.Remove(ist);
                                // HideProgressCircle runs once for each completed task removed.
                                HideProgressCircle();
                                break;
                            }
                        }
                        if (lstTasks.Count == 0)
                        {
                            break;
                        }
                        else
                        {
                            Thread.Sleep(1000);
                        }
                    }
                }
                return chkResult;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, _lrm.GetString("Process_User_From_Device"), Constants.TRACE_ERROR, ex.ToString());
                return false;
            }
        }
        #endregion
    }
}

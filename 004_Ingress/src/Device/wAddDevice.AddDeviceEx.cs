/*
 * Registers a device with the ADMS service from the window's input and mirrors it into the local
 * Ingress data. The device is first quick-created in ADMS and polled until ADMS reports it. It is
 * then registered, its photo parameters are adjusted, and ADMS doors and access levels are loaded.
 * A serial number already known locally selects an update path that asks the user before
 * overwriting; otherwise the device is inserted locally, and a failed local insert deletes it from
 * ADMS again. Both paths copy door settings locally and attach the device's door to an access
 * level, after which inserted devices are activated online or by key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Xpf.Printing;

using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;
using AppLib.Data;
using DevExpress.XtraReports.UI;
using System.Threading.Tasks;
using AppLib.Data.api;
using Newtonsoft.Json;
using Jqjn5mRAshI2bvUF4lw;

namespace Ingress.Device {
    public partial class wAddDevice : DXWindow {

        /// <summary>
        /// Returns true only when the device was inserted or updated locally. Any exception is
        /// shown in a message box, the wait cursor and controls are restored, and false is returned.
        /// </summary>
        async Task<bool> AddDevice_Ex() {
            // The two flags drive everything after the ADMS block: whether activation runs, which
            // success message is shown, and whether the fallback insert is attempted; together
            // they also form the return value.
            bool isInserted = false;
            bool isUpdated = false;
            string serialNo = string.Empty;
            string nodeId = string.Empty;
            string deviceId = string.Empty;
            // Filled only after the device is registered in ADMS; both lists are shared by the
            // update and insert paths.
            List<AdmsAccDoor> doors = new List<AdmsAccDoor>();
            List<AdmsAccLevel> accessLevels = new List<AdmsAccLevel>();

            try {
                // The wait cursor set here is reset to the arrow on every exit, including each
                // early return and the exception handler.
                this.Cursor = Cursors.Wait;
                ShowCurrentStatus(ToJ1IjKw1dk);

                serialNo = txtIP.Text.Trim();
                // The selected tree node's Tag must be an object array whose first element is the
                // parent node id; a null node or another Tag type throws and ends in the exception
                // handler.
                nodeId = AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]).ToString();

                AdmsAccDeviceQuickCreate quickCreate = new AdmsAccDeviceQuickCreate { companyId = ADMSapi.CompanyId,
                                                                                devName = txtDeviceName.Text.Trim(),
                                                                                sn = serialNo,
                                                                                type = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029242)};
                // Looked up before anything is sent to ADMS: a non-empty id means the serial
                // number is already in the local data, which later selects the update path instead
                // of the insert path.
                deviceId = clsFuncs.GetIDDeviceBySerialNo(serialNo);
                // If ADMS rejects the quick create, both flags stay false and the method goes
                // straight to the fallback insert near the end.
                if (await ADMSapi.AddQuickAccDevice(quickCreate)) {

                    // retryCount is incremented after the comparison, so the test passes for 0
                    // through 9 and the device is polled at most 10 times; polling stops as soon
                    // as ADMS returns the device.
                    int retryCount = 0;
                    AdmsAccDevice accDevice = null;
                    bool isRegistered = false;
                    // Waiting for the device to show up in ADMS
                    while (accDevice == null && (retryCount++) < 10) {
                        // Waits 5 s without blocking the UI thread on every retry, up to
                        // 10 tries, which is about 50 s before giving up.
                        await Task.Delay(5000);  // Wait for 5 sec
                        accDevice = await ADMSapi.GetAccDeviceBySN(serialNo);
                    }
                    
                    // Register the Device
                    if (accDevice != null)
                        isRegistered = await ADMSapi.SetRegisterAccDevice(serialNo, true);

                    // A device that ADMS returned but refused to register is handled like one that
                    // never appeared.
                    if (accDevice != null && isRegistered) {

                        // Get Photo Parameters of the device
                        AdmsAccDevicePhotoParam photoParam = await ADMSapi.AccDeviceGetPhotoParam(serialNo);
                        // A missing photo parameter set is skipped rather than treated as an
                        // error, and setup continues.
                        if (photoParam != null) {
                            photoParam.cameraMode = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029264);
                            photoParam.periodicDeletionOfStrangerPhoto = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029270);
                            photoParam.accessPhotosPeriodicDeletion = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029278);
                            await ADMSapi.AccDeviceSetPhotoParam(photoParam);
                        }

                        // Delay 1 sec after set photo parameters to device
                        System.Threading.Thread.Sleep(1000);
                        // Fetched once and reused by both branches: the doors to find this
                        // device's door, the access levels to find the level it is added to.
                        doors = await ADMSapi.GetAccDoor();
                        accessLevels = await ADMSapi.GetAllAccLevel("");
                        ShowCurrentStatus(wD51ITHjnVX);

                        // Update path for a serial number that is already present locally.
                        if (!System.String.IsNullOrWhiteSpace(deviceId)) {
                            string existingDeviceName = clsFuncs.GetDeviceNameByIIDDevice(AppLib.lib.clsCommon.ToInt(deviceId));
                            string existingIpAddress = clsFuncs.GetIpAddressByDeviceName(existingDeviceName);

                            string message = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029286)) +
                                                ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029326) +
                                                clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029336)) +
                                                ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029360) + existingDeviceName +
                                                System.Environment.NewLine +
                                                clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029368));

                            // Answering No restores the controls and returns false without the
                            // fallback insert; nothing here deletes the device that was already
                            // created and registered in ADMS.
                            if (MainWindow.ShowMessageBox(Window.GetWindow(this), message, SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.No) {
                                this.EnableControl(true);
                                Cursor = Cursors.Arrow;
                                return false;
                            }

                            // Check if device is exist in ADMS
                            List<AdmsAccDeviceInfo> deviceInfos = await ADMSapi.GetAccDeviceInfo();
                            // If several info entries share the device id, the last one in the
                            // list is kept.
                            AdmsAccDeviceInfo deviceInfo = new AdmsAccDeviceInfo();
                            foreach (AdmsAccDeviceInfo dv in deviceInfos) {
                                if (accDevice.id == dv.id)
                                    deviceInfo = dv;
                            }

                            // If the device is not in the info list, the method restores the
                            // controls and returns false, like the No answer above.
                            if (!System.String.IsNullOrEmpty(deviceInfo.id)) {
                                // A failed local update also returns false without the fallback
                                // insert.
                                if (!Function.UpdateAwdmsDeviceIntoIngress(deviceId,
                                                           deviceInfo,
                                                           nodeId)) {
                                    this.EnableControl(true);
                                    Cursor = Cursors.Arrow;
                                    return false;
                                }
                                                           
                            }
                            else {
                                this.EnableControl(true);
                                Cursor = Cursors.Arrow;
                                return false;
                            }

                            // Check if Door already created in ADMS
                            AdmsAccDoor door = new AdmsAccDoor();
                            // The door table is disposed when the block ends; a null table skips
                            // the door sync but not the access level step below.
                            using (System.Data.DataTable doorTable = clsFuncs.GetAllDoorDevice()) {
                                if (doorTable != null) {
                                    // door.id is preset from the string table so the comparison
                                    // below can tell whether the loop found a door for this
                                    // device; when several doors match, the last one wins.
                                    door.id = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029426);
                                    for (int i = 0; i < doors.Count; i++) {
                                        if (doors[i].deviceId == accDevice.id) {
                                            door = doors[i];
                                        }
                                    }
                                    if (door.id != ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029434)) {
                                        // The filter expression is built by placing the local
                                        // device id between two table strings; only the first
                                        // matching row supplies the local door id.
                                        System.Data.DataRow[] rows = doorTable.Select(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029442) + deviceId + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029470));
                                        if (rows.Length > 0) {
                                            long doorId = AppLib.lib.clsCommon.ToLong(rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029476)]);
                                            // On update the ADMS door's own verify mode is kept,
                                            // whereas the insert path writes a fixed value locally
                                            // and sends 0 to ADMS.
                                            string verifyMode = door.verifyMode.ToString();

                                            string forcePwd = door.forcePwd,
                                                   superPwd = door.supperPwd,
                                                   lockDelay = door.lockDelay.ToString(),
                                                   sensorDelay = door.sensorDelay.ToString(),
                                                   sensorType = door.doorSensorStatus.ToString(),
                                                   disableAudio = door.isDisableAudio.ToString();

                                            // Copies the ADMS door settings, converted to strings,
                                            // into the local door record; the last argument is
                                            // passed empty.
                                            clsFuncs.UpdateDoorAC(doorId, verifyMode, forcePwd, superPwd, lockDelay, sensorDelay, sensorType, disableAudio, "");
                                        }
                                    }
                                }
                            }
                            // Add door into First Access Level
                            string accessLevelId = string.Empty;
                            for (int i = 0; i < accessLevels.Count; i++) {
                                // The first access level whose name equals the table string is
                                // used; later levels with the same name are ignored.
                                if (accessLevels[i].name == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029492)) {
                                    accessLevelId = accessLevels[i].id;
                                    break;
                                }
                            }
                            // The door is attached only when such a level exists and door.id no
                            // longer holds the compared value, so a device without a matched door
                            // is not added.
                            if (System.String.IsNullOrEmpty(accessLevelId) == false && door.id != ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029518)) {
                                await ADMSapi.AddDoorToAccLevelByDoorIds(accessLevelId, door.id);
                            }

                            // The update path refreshes the tree and restores the controls here;
                            // the common tail of the method does the same again.
                            RefreshParentPanelTree();
                            
                            this.EnableControl(true);
                            Cursor = Cursors.Arrow;
                            isUpdated = true;
                        }
                        else {
                            // Insert path: the local insert gets the ADMS device fields, the
                            // fetched door list and the parent node id. If it fails, the device is
                            // deleted from ADMS and the fallback insert runs.
                            if (Function.InsertAwdmsDeviceIntoIngress(accDevice.sn, accDevice.name, accDevice.type, accDevice.id, doors, nodeId)) {
                                isInserted = true;
                                // Read again because the id exists only after the local insert;
                                // the update and door steps below need it.
                                deviceId = clsFuncs.GetIDDeviceBySerialNo(serialNo);

                                // Check if device is exist in ADMS
                                List<AdmsAccDeviceInfo> deviceInfos = await ADMSapi.GetAccDeviceInfo();
                                AdmsAccDeviceInfo deviceInfo = new AdmsAccDeviceInfo();
                                foreach (AdmsAccDeviceInfo dv in deviceInfos) {
                                    if (accDevice.id == dv.id)
                                        deviceInfo = dv;
                                }

                                if (!System.String.IsNullOrEmpty(deviceInfo.id)) {
                                    if (!Function.UpdateAwdmsDeviceIntoIngress(deviceId,
                                                               deviceInfo,
                                                               nodeId)) {
                                        this.EnableControl(true);
                                        Cursor = Cursors.Arrow;
                                        return false;
                                    }
                                }
                                else {
                                    this.EnableControl(true);
                                    Cursor = Cursors.Arrow;
                                    return false;
                                }

                                // Check if Door already created in ADMS
                                AdmsAccDoor door = new AdmsAccDoor();
                                using (System.Data.DataTable doorTable = clsFuncs.GetAllDoorDevice()) {
                                    if (doorTable != null) {
                                        door.id = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029526);
                                        for (int i = 0; i < doors.Count; i++) {
                                            if (doors[i].deviceId == accDevice.id) {
                                                door = doors[i];
                                            }
                                        }
                                        if (door.id != ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029534)) {
                                            System.Data.DataRow[] rows = doorTable.Select(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029542) + deviceId + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029570));
                                            if (rows.Length > 0) {
                                                long doorId = AppLib.lib.clsCommon.ToLong(rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029576)]);
                                                // Here the local verify mode comes from the string
                                                // table instead of from the ADMS door.
                                                string verifyMode = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029592);

                                                string forcePwd = door.forcePwd,
                                                       superPwd = door.supperPwd,
                                                       lockDelay = door.lockDelay.ToString(),
                                                       sensorDelay = door.sensorDelay.ToString(),
                                                       sensorType = door.doorSensorStatus.ToString(),
                                                       disableAudio = door.isDisableAudio.ToString();

                                                clsFuncs.UpdateDoorAC(doorId, verifyMode, forcePwd, superPwd, lockDelay, sensorDelay, sensorType, disableAudio, "");

                                                // After the local update, the door is sent to ADMS
                                                // with verifyMode 0.
                                                AdmsAccDoorCreate doorCreate = new AdmsAccDoorCreate { id = door.id, verifyMode = 0 };
                                                await ADMSapi.AddAccDoor(doorCreate);
                                            }
                                        }
                                    }
                                }
                                // Add door into First Access Level
                                string accessLevelId = string.Empty;
                                for (int i = 0; i < accessLevels.Count; i++) {
                                    if (accessLevels[i].name == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029598)) {
                                        accessLevelId = accessLevels[i].id;
                                        break;
                                    }
                                }
                                if (System.String.IsNullOrEmpty(accessLevelId) == false && door.id != ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029636)) {
                                    await ADMSapi.AddDoorToAccLevelByDoorIds(accessLevelId, door.id);
                                }

                                // Read once more after the door steps so that activation below
                                // uses the current local id.
                                deviceId = clsFuncs.GetIDDeviceBySerialNo(serialNo);
                            }
                            else {
                                // Removes the quick-created device from ADMS so the serial number
                                // is not left registered there when the local insert fails.
                                await ADMSapi.DeleteAccDevice(serialNo);
                            }
                        }
                    }
                    else {
                        // Reached when the device never appeared within the polling limit or
                        // registration was refused; the flags stay false, so the fallback insert
                        // runs.
                        ShowCurrentStatus(clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029644)), false);

                    }
                }

                if (isInserted || isUpdated) {

                    // Activation runs only for a newly inserted device; an updated device is not
                    // activated again here.
                    if (isInserted) {
                        if ((this.rbOnline.IsChecked == true)) {
                            int errorCode = 0;
                            ShowCurrentStatus(Op01IeCfZg3);
                            // errorCode is filled by reference and read only on failure, when the
                            // device is disabled locally and the code is turned into an error
                            // status.
                            if (clsFuncs.OnlineActivateDevice(AppLib.lib.clsCommon.ToInt(deviceId), ref errorCode)) {
                                ShowCurrentStatus(GC71IW9v6eU);
                            }
                            else {
                                clsFuncs.EnableDevice(AppLib.lib.clsCommon.ToInt(deviceId), false);
                                ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(errorCode), true);
                            }
                        }
                        else {
                            // The three key boxes are joined with dashes; for example ABCD, EFGH
                            // and IJKL give ABCD-EFGH-IJKL.
                            string activationKey = txtKey1.Text.Trim() + "-" + txtKey2.Text.Trim() + "-" + txtKey3.Text.Trim();
                            bool isTrial = false;
                            // A result of 0 is treated as a valid key; any other value is passed
                            // on as an error code for the status message.
                            int result = clsFuncs.IsDeviceActivationValid_TrailCheck(serialNo, activationKey, "", true, ref isTrial);

                            if (result == 0) {
                                if (clsFuncs.UpdateDeviceActivationInfo(AppLib.lib.clsCommon.ToInt(deviceId), activationKey, serialNo)) {
                                    ShowCurrentStatus(GC71IW9v6eU);
                                }
                                else {
                                    ShowCurrentStatus(clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029724)), true);
                                }
                            }
                            else {
                                ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(result), true);
                            }
                        }
                    }

                    // A failed activation leaves isInserted true, so the insert success message is
                    // still shown after the error status.
                    if (isInserted) {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), u0R1IxvNgD0,
                                                             SystemSettings.SoftwareName,
                                                             MessageBoxButton.OK,
                                                             MessageBoxImage.Information);
                    }
                    else {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2029764)),
                                                             SystemSettings.SoftwareName,
                                                             MessageBoxButton.OK,
                                                             MessageBoxImage.Information);
                    }
                }
                else {
                    // Fallback when neither flag is set. Its result becomes isInserted and
                    // therefore the return value, but it gets no activation or success message
                    // from above.
                    isInserted = this.InsertDeviceAwdms_Failed(serialNo,
                                                    txtDeviceName.Text.Trim(),
                                                    nodeId, deviceId);
                }

                // Common tail for every run that reaches the end without an early return or an
                // exception.
                RefreshParentPanelTree();
                this.EnableControl(true);
                Cursor = Cursors.Arrow;

            }
            catch (Exception ex) {
                // Any exception, including one from an ADMS call or the Tag cast, restores the
                // controls and cursor, shows its message in the status area as an error and
                // returns false.
                this.EnableControl(true);
                Cursor = Cursors.Arrow;
                ShowCurrentStatus(ex.Message, true);
                return false;
            }
            // For the fallback path this is the fallback's own result; otherwise it tells whether
            // the local insert or update succeeded.
            return (isInserted || isUpdated);
        }
    }
}

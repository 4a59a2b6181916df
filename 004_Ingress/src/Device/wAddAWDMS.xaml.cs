/*
 * A DevExpress dialog registers a device with the ADMS server through ADMSapi, records it locally
 * through the Function and clsFuncs helpers, then activates it online or with a three-part product
 * key. The owner passes a DeviceInfo to LoadUI, which fills the form. The Add or Continue button
 * then runs StoreDevice. StoreDevice validates the input, creates the device on the server, polls
 * until the server reports it, and mirrors it into local records. It then syncs doors and access
 * levels for the ADMS mode, or attendance areas for other modes, before activation. Closing only
 * hides the window unless CloseWindow is set, so the owner can still read ContinueAdd and
 * CancelAddDevice afterwards.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using AppLib.lib;
using AppLib.model;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.IngressLib;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for wAddAWDMS.xaml
    /// </summary>
    public partial class wAddAWDMS : DXWindow
    {
        /// <summary>
        /// Device passed in by LoadUI. LoadDefault reads it and StoreDevice reads its
        /// CommunicationMode, so LoadUI must run before either.
        /// </summary>
        private DeviceInfo device = null;
        #region Custom Veriables
        /// <summary>
        /// Translated texts filled once by PopulateMultilangual. Those from m_1009 onward that
        /// StoreDevice uses are progress texts for txtStatus. m_1002 and m_1003 are success
        /// messages, and m_1004 to m_1008 are validation or failure messages.
        /// </summary>
        string m_1002 = string.Empty;
        string m_1003 = string.Empty;
        string m_1004 = string.Empty;
        string m_1005 = string.Empty;
        string m_1006 = string.Empty;
        string m_1007 = string.Empty;
        string m_1008 = string.Empty;
        string m_1009 = string.Empty;
        string m_1010 = string.Empty;
        string m_1011 = string.Empty;
        string m_1014 = string.Empty;
        string m_1015 = string.Empty;
        string m_1016 = string.Empty;
        string m_1017 = string.Empty;
        string m_1021 = string.Empty;
        string m_1022 = string.Empty;
        string m_1023 = string.Empty;
        string m_1024 = string.Empty;
        string m_1025 = string.Empty;
        string m_1026 = string.Empty;
        string m_1027 = string.Empty;
        #endregion
        #region Variables
        /// <summary>
        /// isBusy is true while a button handler awaits StoreDevice; wAddAWDMS_Closing then refuses
        /// to close. closeWindow decides whether a close really closes or only hides. The other two
        /// flags record how the dialog ended, for the owner to read.
        /// </summary>
        private bool isBusy = false;
        private bool cancelAddDevice = false;
        private bool continueAdd = false;
        private bool closeWindow = false;
        #endregion

        #region Custom Functions
        public wAddAWDMS()
        {
            // The controls named in PopulateMultilangual come from InitializeComponent, so it must
            // run first.
            InitializeComponent();
            PopulateMultilangual();
        }

        /// <summary>
        /// Each call passes the English source text and gets the translated text back. For the
        /// starred labels, the asterisk is appended before lookup, so the lookup key is "Name *",
        /// not "Name". If any lookup throws, the error is logged and the later labels keep their
        /// XAML text.
        /// </summary>
        protected void PopulateMultilangual()
        {
            try
            {
                this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Add Device");
                m_1002 = AppLib.lib.clsFuncs.PopulateMultilangual("New device successfully added!");
                m_1003 = AppLib.lib.clsFuncs.PopulateMultilangual("New device successfully added!");
                m_1004 = AppLib.lib.clsFuncs.PopulateMultilangual("Please fill up required fields!");
                m_1005 = AppLib.lib.clsFuncs.PopulateMultilangual("can't be empty.");
                m_1006 = AppLib.lib.clsFuncs.PopulateMultilangual("is already used.");
                m_1007 = AppLib.lib.clsFuncs.PopulateMultilangual("An unexpected error occured while adding device!");
                m_1008 = AppLib.lib.clsFuncs.PopulateMultilangual("Serial no already exists!");
                m_1009 = AppLib.lib.clsFuncs.PopulateMultilangual("Preparing to add device..");
                m_1010 = AppLib.lib.clsFuncs.PopulateMultilangual("Adding Device on ADMS server..");
                m_1011 = AppLib.lib.clsFuncs.PopulateMultilangual("Retrieve device information..");
                m_1014 = AppLib.lib.clsFuncs.PopulateMultilangual("Retrieve device locations..");
                m_1015 = AppLib.lib.clsFuncs.PopulateMultilangual("Retrieve door settings..");
                m_1016 = AppLib.lib.clsFuncs.PopulateMultilangual("Add device to database..");
                m_1017 = AppLib.lib.clsFuncs.PopulateMultilangual("Add door to database..");
                m_1021 = AppLib.lib.clsFuncs.PopulateMultilangual("Updating device entry on server. This could take a while.");
                m_1022 = AppLib.lib.clsFuncs.PopulateMultilangual("Please restart the server if you can't find the device on user interface. Please try again. If the problem persists, contact Ingress technical support.");
                m_1023 = AppLib.lib.clsFuncs.PopulateMultilangual("Retrieving serial number");
                m_1024 = AppLib.lib.clsFuncs.PopulateMultilangual("Adding devices on Ingress..");
                m_1025 = AppLib.lib.clsFuncs.PopulateMultilangual("Update Ingress..");
                m_1026 = AppLib.lib.clsFuncs.PopulateMultilangual("Update Device");
                m_1027 = AppLib.lib.clsFuncs.PopulateMultilangual("Add device to WEBRM6000 server");
                btnContinue.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Continue Add Devices");
                btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;
                btnOK.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Add");
                lblSerialNo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Serial No" + " *");
                lblDeviceName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Name" + " *");
                lblDeviceModel.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Model");
                lblNewIP.Text = AppLib.lib.clsFuncs.PopulateMultilangual("New IP" + " *");
                lblPort.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Port");
                lblGateway.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Gateway");
                lblSubnet.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Subnet");
                lblOnlineActivate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Online Activate");
                lblProductKey.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Product Key");
                rbOffline.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Offline Activate");
                rbOnline.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Online Activate");
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("Function Name:PopulateMultilangual.", "Form Name: wAddAWDMS.", "Multilangual", ex.Message);
            }
        }
        #endregion

        #region Public Function
        /// <summary>
        /// Entry point for the owner. It stores the device and fills the form. A null obj makes
        /// LoadDefault throw, because LoadDefault dereferences device without a check.
        /// </summary>
        public void LoadUI(DeviceInfo obj)
        {
            device = obj;
            LoadDefault();
        }
        #endregion

        #region Protected Function
        /// <summary>
        /// Copies the device's fields into the text boxes and clears the three key parts and the
        /// status line. It then shows or hides the key inputs to match whichever activation radio
        /// button is checked in XAML.
        /// </summary>
        protected void LoadDefault()
        {
            txtSerialNo.Text = device.SerialNo;
            txtDeviceName.Text = device.DeviceName;
            txtDeviceModel.Text = device.Model;
            txtIP.Text = device.IPAddress;
            txtPort.Text = device.Port.ToString();
            txtSubnet.Text = device.Subnet;
            txtGateway.Text = device.Gateway;
            txtKey1.Text = "";
            txtKey2.Text = "";
            txtKey3.Text = "";
            txtStatus.Text = "";
            ShowConrolEnabledState(rbOffline.IsChecked.Value);
        }

        /// <summary>
        /// True shows the product-key label, the three key boxes and the two separator labels;
        /// false collapses them so they take no space. Any exception is swallowed.
        /// </summary>
        protected void ShowConrolEnabledState(bool show)
        {
            try
            {
                if (show)
                {
                    lblD1.Visibility = Visibility.Visible;
                    lblD2.Visibility = Visibility.Visible;
                    txtKey1.Visibility = Visibility.Visible;
                    txtKey2.Visibility = Visibility.Visible;
                    txtKey3.Visibility = Visibility.Visible;
                    lblProductKey.Visibility = Visibility.Visible;
                }
                else
                {
                    lblD1.Visibility = Visibility.Collapsed;
                    lblD2.Visibility = Visibility.Collapsed;
                    txtKey1.Visibility = Visibility.Collapsed;
                    txtKey2.Visibility = Visibility.Collapsed;
                    txtKey3.Visibility = Visibility.Collapsed;
                    lblProductKey.Visibility = Visibility.Collapsed;
                }
            }
            catch { }
        }
        #endregion

        #region Protected Async Function
        /// <summary>
        /// Runs the whole add sequence and returns true only when the device was inserted locally
        /// (syncCheckin). An activation failure later on is shown in a message box but does not
        /// change the true result, so the caller still reports success. Progress is written to
        /// txtStatus through ShowCurrentStatus. Any exception is logged and the method returns
        /// false.
        /// </summary>
        protected async Task<bool> StoreDevice()
        {
            // Returns false right away, with no message from this method, when MainWindow reports
            // a server configuration change.
            if (MainWindow.IsServerConfigurationChange())
                return false;

            try
            {
                // An empty result means every check passed. Otherwise the concatenated messages
                // are shown in the final else branch.
                string sResult = ErrorFreeAddDevice();
                if (sResult == string.Empty)
                {
                    // The controls are disabled so that no second click can start another add
                    // while the awaits below are pending.
                    base.Cursor = System.Windows.Input.Cursors.Wait;
                    txtStatus.Visibility = Visibility.Visible;
                    EnableControl(false);
                    ShowCurrentStatus(m_1009, false);
                    string serialNo = txtSerialNo.Text.Trim();
                    string ipAddress = txtIP.Text.Trim();
                    string ipv6address = string.Empty;
                    string id = string.Empty;
                    string deviceName = txtDeviceName.Text.Trim();
                    string deviceId = string.Empty;
                    int port = clsCommon.ToInt(txtPort.Text.Trim());
                    List<AdmsAccDoor> doorListDevice = new List<AdmsAccDoor>();
                    List<AdmsAccLevel> accessLevelList = new List<AdmsAccLevel>();
                    bool syncCheckin = false;
                    // The time zone is the first element of the selected tree node's Tag, which
                    // must be an object[]. It goes through int, so a Tag whose first element is 5
                    // gives "5". Any other Tag shape throws and ends in the catch with false.
                    string timeZone = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]).ToString();

                    ShowCurrentStatus(m_1010, false);
                    // ADMS mode takes the access-control path (doors and access levels). Every
                    // other mode takes the attendance path (areas).
                    if (device.CommunicationMode == (int)clsConst.CommunicationMode.ADMS)
                    {
                        // The quick-create request carries only the company, name, serial number
                        // and a fixed type "IN". The server assigns the device id, which is why
                        // the device is fetched again below.
                        AdmsAccDeviceQuickCreate accParam = new AdmsAccDeviceQuickCreate() { companyId = ADMSapi.CompanyId, devName = txtDeviceName.Text.Trim(), sn = serialNo, type = "IN" };
                        bool IsAdded = await ADMSapi.AddQuickAccDevice(accParam);
                        if (IsAdded)
                        {
                            ShowCurrentStatus(m_1024, false);

                            #region  // Get Device
                            // Polls for the new device. Each pass sleeps 5 seconds and then looks
                            // it up by serial number. retry reaches 10 on the tenth miss and the
                            // loop breaks, so there are at most 10 lookups and about 50 seconds of
                            // waiting.
                            int retry = 0; AdmsAccDevice admsDevice = null;
                            bool isRegister = false;
                            while (true)
                            {
                                System.Threading.Thread.Sleep(5000);
                                retry++;
                                admsDevice = await ADMSapi.GetAccDeviceBySN(serialNo); // Get Devcie
                                if (admsDevice != null)
                                {
                                    // Once the device is found, it is flagged as registered. Both
                                    // the lookup and the registration must succeed for the sync
                                    // below to run.
                                    isRegister = await ADMSapi.SetRegisterAccDevice(serialNo, true);
                                    break;
                                }
                                else if (retry > 9) break;
                            }
                            ShowCurrentStatus(m_1011, false);
                            if (admsDevice != null && isRegister)
                            {
                                // Photo parameters are changed only when the server returns them:
                                // camera mode "user", and both periodic photo deletions turned
                                // off. A null result skips this step silently.
                                AdmsAccDevicePhotoParam photoParam = await ADMSapi.AccDeviceGetPhotoParam(serialNo);
                                if (photoParam != null)
                                {
                                    photoParam.cameraMode = "user";
                                    photoParam.periodicDeletionOfStrangerPhoto = "OFF";
                                    photoParam.accessPhotosPeriodicDeletion = "OFF";
                                    await ADMSapi.AccDeviceSetPhotoParam(photoParam);
                                }

                                System.Threading.Thread.Sleep(1000);
                                ShowCurrentStatus(m_1015, false);
                                // All doors and all access levels are fetched, the empty string
                                // meaning no filter. The doors are passed to the local insert and
                                // later searched for this device's door.
                                doorListDevice = await ADMSapi.GetAccDoor(); // Get List<AdmsAccDoor>
                                accessLevelList = await ADMSapi.GetAllAccLevel(""); // Get List<AdmsAccLevel>
                                // If the local insert fails, the device is deleted again from the
                                // server, so the server does not keep a device that has no local
                                // record. syncCheckin then stays false.
                                if (Function.InsertAwdmsDeviceIntoIngress(admsDevice.sn, admsDevice.name, admsDevice.type, admsDevice.id, doorListDevice, timeZone))
                                {
                                    syncCheckin = true;

                                    #region Get All Device
                                    // The local device id is read back by serial number after the
                                    // insert. The door lookup and the activation step later use
                                    // it.
                                    deviceId = AppLib.lib.clsFuncs.GetIDDeviceBySerialNo(serialNo);
                                    List<AdmsAccDeviceInfo> accDeviceInfoListDevice = await ADMSapi.GetAccDeviceInfo(); // Get List<AdmsAccDeviceInfo>
                                    AdmsAccDeviceInfo accDeviceInfo = new AdmsAccDeviceInfo();
                                    // Linear scan of all device info on the server, where the last
                                    // entry with a matching id wins. If none matches,
                                    // accDeviceInfo stays the freshly constructed object, and the
                                    // id check below decides.
                                    foreach (AdmsAccDeviceInfo acc in accDeviceInfoListDevice)
                                    {
                                        if (admsDevice.id == acc.id)
                                            accDeviceInfo = acc;
                                    }
                                    ShowCurrentStatus(m_1025, false);
                                    // A missing server id or a failed local update ends the method
                                    // with false and restores the cursor.
                                    if (!string.IsNullOrEmpty(accDeviceInfo.id))
                                    {
                                        if (!Function.UpdateAwdmsDeviceIntoIngress(deviceId, accDeviceInfo, "Update Device"))
                                        {
                                            base.Cursor = System.Windows.Input.Cursors.Arrow;
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        base.Cursor = System.Windows.Input.Cursors.Arrow;
                                        return false;
                                    }

                                    #region Update Device Door and ADD Door to ADMF
                                    // door.id "1" is used as a sentinel for "no door of this
                                    // device found". After the scan, door is the last server door
                                    // whose deviceId equals the new device's id.
                                    AdmsAccDoor door = new AdmsAccDoor();
                                    using (DataTable dt = AppLib.lib.clsFuncs.GetAllDoorDevice())
                                    {
                                        if (dt != null)
                                        {
                                            door.id = "1";
                                            for (int i = 0; i < doorListDevice.Count; i++)
                                            {
                                                if (doorListDevice[i].deviceId == admsDevice.id)
                                                {
                                                    door = doorListDevice[i];
                                                }
                                            }

                                            if (door.id != "1")
                                            {
                                                // Selects the local row for door number 1 of this
                                                // device. deviceId is concatenated into the filter,
                                                // so id 12 gives "Door_No = 1 And Device_ID = 12".
                                                // An empty id would make the expression invalid and
                                                // land in the catch.
                                                DataRow[] dr = dt.Select("Door_No = 1 And Device_ID = " + deviceId + "");
                                                if (dr.Length > 0)
                                                {
                                                    long ingressDoorId = AppLib.lib.clsCommon.ToLong(dr[0]["Door_ID"]);
                                                    // The server door's settings (passwords, lock delay,
                                                    // sensor delay and type, audio flag) are written
                                                    // onto the local door. The door name and the last
                                                    // argument are passed as empty strings.
                                                    string doorName = string.Empty; string forcePassword = door.forcePwd; string supperPassword = door.supperPwd; string unlockDuration = door.lockDelay.ToString();
                                                    string doorSensorDelay = door.sensorDelay.ToString(); string doorSensorType = door.doorSensorStatus.ToString(); string disableDoorAlarm = door.isDisableAudio.ToString();
                                                    AppLib.lib.clsFuncs.UpdateDoorAC(ingressDoorId, doorName, forcePassword, supperPassword, unlockDuration, doorSensorDelay, doorSensorType, disableDoorAlarm, "");

                                                    // Sends the door back to the server with verifyMode
                                                    // 0 under the door's own server id.
                                                    AdmsAccDoorCreate ADMFDoor = new AdmsAccDoorCreate() { id = door.id, verifyMode = 0 };
                                                    await ADMSapi.AddAccDoor(ADMFDoor); // Update Setting device to ADMS
                                                }
                                            }
                                        }
                                    }
                                    #endregion

                                    #region Add Door to ADMS Access Level
                                    // Finds the first access level named exactly "Normal Group".
                                    // The door is added to it only when such a level exists and a
                                    // door for this device was found (id not the "1" sentinel).
                                    string groupLevelId = string.Empty;
                                    for (int i = 0; i < accessLevelList.Count; i++)
                                    {
                                        if (accessLevelList[i].name == "Normal Group")
                                        {
                                            groupLevelId = accessLevelList[i].id;
                                            break;
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(groupLevelId) && door.id != "1")
                                    {
                                        bool isAdded = await ADMSapi.AddDoorToAccLevelByDoorIds(groupLevelId, door.id);
                                    }
                                    #endregion

                                    #endregion
                                }
                                else // Delete Device from server
                                {
                                    bool isAdded = await ADMSapi.DeleteAccDevice(serialNo);
                                }
                                photoParam = null;
                            }
                            else
                            {
                                ShowCurrentStatus(AppLib.lib.clsFuncs.PopulateMultilangual("Failed to retrieve device information."), false);
                            }

                            admsDevice = null;
                            #endregion
                        }
                        accParam = null;
                    }
                    else
                    {
                        #region Web Module
                        // Attendance quick-create. It uses the company time zone from
                        // SystemSettings, filtered by FilterTimeZone, rather than the tree-node
                        // timeZone. It has no area yet and sets isRegDevice so the device is
                        // registered at creation.
                        AdmsAttDeviceQuickCreate param = new AdmsAttDeviceQuickCreate() { devSn = serialNo, devName = txtDeviceName.Text.Trim(), ipAddress = txtIP.Text.Trim(), timeZone = AppLib.Data.Function.FilterTimeZone(AppLib.IngressLib.SystemSettings.CompanyTimeZone), areaId = "", isRegDevice = true };
                        bool IsAdded = await ADMSapi.AddQuickAttDevice(param);
                        if (IsAdded)
                        {
                            #region  // Get Device
                            ShowCurrentStatus(m_1024, false);
                            // Same 5-second polling as the ADMS path, up to 10 lookups. Success
                            // here also needs a non-null server id on the returned device.
                            int retry = 0; AdmsAttDevice attDevice = null;
                            while (true)
                            {
                                System.Threading.Thread.Sleep(5000);
                                retry++;
                                attDevice = await ADMSapi.GetAttDeviceBySn(serialNo); // Get Devcie
                                if (attDevice != null && attDevice.id != null) break;
                                else if (retry > 9) break;
                            }

                            #region Update libAC
                            ShowCurrentStatus(m_1011, false);
                            if (attDevice != null)
                            {
                                // A result of 0 means the local insert failed, and the device is
                                // deleted from the server. A result of 1 removes the device and
                                // status with id 1 and repeats the insert. The second result is
                                // then used as the device id without being checked again.
                                long resultAWD = Function.InsertAwdmsAttDeviceIntoIngress(attDevice.sn, attDevice.name, timeZone);
                                if (resultAWD != 0)
                                {
                                    if (resultAWD == 1)
                                    {
                                        AppLib.lib.clsFuncs.RemoveDeviceAndDeviceStatus(clsCommon.ToInt(resultAWD));

                                        resultAWD = Function.InsertAwdmsAttDeviceIntoIngress(attDevice.sn, attDevice.name, timeZone);
                                    }
                                    syncCheckin = true;

                                    #region Get All Device
                                    // For this path, the local id is the insert result itself
                                    // rather than a lookup by serial number.
                                    deviceId = resultAWD.ToString();
                                    AdmsAttDeviceInfo attDeviceInfo = new AdmsAttDeviceInfo();
                                    List<AdmsAttDeviceInfo> attDeviceInfoListDevice = await ADMSapi.GetAttDeviceInfo(); // Get List<AdmsAttDeviceInfo>
                                    foreach (AdmsAttDeviceInfo att in attDeviceInfoListDevice)
                                    {
                                        if (attDevice.id == att.id)
                                            attDeviceInfo = att;
                                    }
                                    // Waits until the matched device info has both an id and a
                                    // model. retry carries on from the first polling loop: if the
                                    // device was found at retry 2, this loop can wait at most 8
                                    // more times (retry 3 to 10) before it gives up.
                                    while (true)
                                    {
                                        if (!string.IsNullOrEmpty(attDeviceInfo.id) && attDeviceInfo.devModel != null) break;
                                        else
                                        {
                                            System.Threading.Thread.Sleep(5000);
                                            retry++;
                                            if (retry > 9) break;
                                        }
                                        attDeviceInfoListDevice = await ADMSapi.GetAttDeviceInfo(); // Get List<AdmsAttDeviceInfo>
                                        foreach (AdmsAttDeviceInfo att in attDeviceInfoListDevice)
                                        {
                                            if (attDevice.id == att.id)
                                                attDeviceInfo = att;
                                        }
                                    }
                                    ShowCurrentStatus(m_1025, false);
                                    // Without a server id, or when the local update fails, the
                                    // method returns false.
                                    if (!string.IsNullOrEmpty(attDeviceInfo.id))
                                    {
                                        if (!Function.UpdateAwdmsAttDeviceIntoIngress(deviceId, attDeviceInfo, "Add device to ADMS CLIENT"))
                                        {
                                            base.Cursor = System.Windows.Input.Cursors.Arrow;
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        base.Cursor = System.Windows.Input.Cursors.Arrow;
                                        return false;
                                    }

                                    // Assign Device to Area
                                    List<AdmsAreaPerson> areaListAttendance = new List<AdmsAreaPerson>();
                                    // Scans all areas. parentId always ends as the first area's
                                    // id, and stays empty for an empty list. areaAtt and areaID
                                    // take the last area whose name equals the serial number.
                                    areaListAttendance = await ADMSapi.GetAreaPerson();
                                    AdmsAreaPerson areaAtt = new AdmsAreaPerson();
                                    string parentId = string.Empty;
                                    string areaID = string.Empty;
                                    for (int i = 0; i < areaListAttendance.Count; i++)
                                    {
                                        parentId = areaListAttendance[0].id;
                                        if (areaListAttendance[i].name == attDevice.sn)
                                        {
                                            areaAtt = areaListAttendance[i];
                                            areaID = areaListAttendance[i].id;
                                        }
                                    }

                                    // When no area is named after the serial number, one is
                                    // created under parentId with the local device id as its code.
                                    // The list is re-read to learn the new area's id. The
                                    // quick-create is then sent again with the existing device id
                                    // to attach the device to that area.
                                    if (string.IsNullOrEmpty(areaAtt.id))
                                    {
                                        AdmsAreaPersonCreate paramArea = new AdmsAreaPersonCreate() { parentId = parentId, name = attDevice.sn, code = deviceId };
                                        bool isAddArea = await ADMSapi.AttAreaPersonCreate(paramArea);
                                        if (isAddArea)
                                        {

                                            areaListAttendance = await ADMSapi.GetAreaPerson();
                                            for (int i = 0; i < areaListAttendance.Count; i++)
                                            {
                                                parentId = areaListAttendance[0].id;
                                                if (areaListAttendance[i].name == attDevice.sn)
                                                {
                                                    areaID = areaListAttendance[i].id;
                                                }
                                            }

                                            AdmsAttDeviceQuickCreate paramDevice = new AdmsAttDeviceQuickCreate() { id = attDeviceInfo.id, devName = attDeviceInfo.devName, timeZone = attDeviceInfo.timeZone, isRegDevice = true, areaId = areaID };
                                            await ADMSapi.AddQuickAttDevice(paramDevice);
                                        }
                                    }
                                    else
                                    {
                                        // An existing area keeps its name and gets the local
                                        // device id as its code. The device is then attached to it
                                        // in the same way.
                                        AdmsAreaPersonUpdate paramArea = new AdmsAreaPersonUpdate() { id = areaAtt.id, parentId = parentId, name = areaAtt.name, code = deviceId };
                                        await ADMSapi.AttAreaPersonUpdate(paramArea);

                                        AdmsAttDeviceQuickCreate paramDevice = new AdmsAttDeviceQuickCreate() { id = attDeviceInfo.id, devName = attDeviceInfo.devName, timeZone = attDeviceInfo.timeZone, isRegDevice = true, areaId = areaID };
                                        await ADMSapi.AddQuickAttDevice(paramDevice);
                                    }
                                    #endregion
                                }
                                else
                                {
                                    bool isDeleted = await ADMSapi.DeleteAttDevice(serialNo);
                                }
                            }
                            else
                            {
                                ShowCurrentStatus(AppLib.lib.clsFuncs.PopulateMultilangual("Failed to retrieve device information."), false);
                            }
                            #endregion

                            attDevice = null;
                            #endregion
                        }
                        else
                        {
                            // When creation fails and the API's last error equals this exact
                            // value, a fixed untranslated text is shown in the status line. Any
                            // other failure shows nothing here, and the generic m_1007 box
                            // follows.
                            if (ADMSapi.LastError == "37;abnormal.")
                            {
                                ShowCurrentStatus("Connection lost with ADMS.", false);
                            }
                        }
                        param = null;
                        #endregion
                    }

                    // Activation runs only after the local insert succeeded. With online
                    // activation, a failure disables the device and shows the message for the
                    // returned error code.
                    if (syncCheckin)
                    {
                        if (rbOnline.IsChecked == true)
                        {
                            int Err = 0;
                            ShowCurrentStatus(m_1027, false);
                            if (AppLib.lib.clsFuncs.OnlineActivateDevice(clsCommon.ToInt(deviceId), ref Err))
                            {
                                ShowCurrentStatus(m_1003, false);
                            }
                            else
                            {
                                AppLib.lib.clsFuncs.EnableDevice(clsCommon.ToInt(deviceId), false);
                                ShowCurrentStatus(AppLib.lib.clsFuncs.GetActivationErrorCodeMsg(Err), true);
                            }
                        }
                        else
                        {
                            // The offline key is the three trimmed parts joined with hyphens, so
                            // "A", "B" and "C" give "A-B-C". An Err of 0 from the check means the
                            // key is valid for this serial number, and only then is the key stored
                            // on the device.
                            string Key = txtKey1.Text.Trim() + "-" + txtKey2.Text.Trim() + "-" + txtKey3.Text.Trim();
                            bool IsTrail = false;
                            int Err = AppLib.lib.clsFuncs.IsDeviceActivationValid_TrailCheck(serialNo, Key, "", true, ref IsTrail);
                            if (Err == 0)
                            {
                                if (AppLib.lib.clsFuncs.UpdateDeviceActivationInfo(clsCommon.ToInt(deviceId), Key, serialNo))
                                {
                                    ShowCurrentStatus(m_1003, false);
                                }
                                else
                                {
                                    ShowCurrentStatus(AppLib.lib.clsFuncs.PopulateMultilangual("An unexpected error occured while adding device!"), true);
                                }
                            }
                            else
                            {
                                ShowCurrentStatus(AppLib.lib.clsFuncs.GetActivationErrorCodeMsg(Err), true);
                            }
                            Key = null;
                        }
                    }

                    // The result depends only on syncCheckin. Activation outcomes have already
                    // been reported above and do not turn a locally inserted device into a
                    // failure.
                    if (syncCheckin)
                    {
                        #region Success
                        EnableControl(true);
                        base.Cursor = System.Windows.Input.Cursors.Arrow;
                        return true;
                        #endregion
                    }
                    else
                    {
                        #region Unsuccess
                        EnableControl(true);
                        base.Cursor = System.Windows.Input.Cursors.Arrow;
                        MainWindow.ShowMessageBox(System.Windows.Window.GetWindow(this), m_1007, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Popup);
                        return false;
                        #endregion
                    }
                }
                else
                {
                    // Validation failed. The controls are re-enabled and the concatenated
                    // validation text is shown in one box.
                    EnableControl(true);
                    base.Cursor = System.Windows.Input.Cursors.Arrow;
                    MainWindow.ShowMessageBox(System.Windows.Window.GetWindow(this), sResult, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Popup);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The controls are re-enabled so that the user can retry after any exception.
                EnableControl(true);
                AppLib.lib.clsFuncs.WriteErrorLog("Function Name:StoreDevice.", "Form Name: IntallDevice.", "Error in Save", ex.Message);

                base.Cursor = System.Windows.Input.Cursors.Arrow;
                return false;
            }
        }
        #endregion

        #region Protected Function
        /// <summary>
        /// Returns an empty string when the input is acceptable, or the concatenated messages
        /// otherwise. An empty name gives the label text plus m_1005, for example "Name * can't be
        /// empty." in English. A name already used, compared exactly and case-sensitively against
        /// the first column of GetAllDeviceName, gives m_1006. An IP already held by a TCP device
        /// gives m_1008. With offline activation, any empty key part adds m_1004.
        /// </summary>
        protected string ErrorFreeAddDevice()
        {
            try
            {
                #region "Check for empty strings"
                string sMessage = "";
                if (txtDeviceName.Text.Trim() == "")
                {
                    sMessage = sMessage + lblDeviceName.Text.ToString() + " " + m_1005 + "\n";
                }
                else
                {
                    using (DataTable userdataTable = AppLib.lib.clsFuncs.GetAllDeviceName())
                    {
                        var userData = new List<string>();
                        for (int i = 0; i <= userdataTable.Rows.Count - 1; i++)
                        {
                            userData.Add(userdataTable.Rows[i][0].ToString());
                        }
                        foreach (string value in userData)
                        {
                            if (value.Equals(txtDeviceName.Text.Trim()))
                            {
                                sMessage = sMessage + lblDeviceName.Text.ToString() + " " + m_1006 + "\n";
                                break;
                            }
                        }
                    }
                }

                if (AppLib.lib.clsFuncs.GetDeviceIDByIpAddress_ByTCPCommunicationMode(txtIP.Text.Trim()) > 0)
                {
                    sMessage += m_1008;
                }

                if (rbOffline.IsChecked == true)
                {
                    if (txtKey1.Text.Trim() == string.Empty || txtKey2.Text.Trim() == string.Empty || txtKey3.Text.Trim() == string.Empty)
                    {
                        sMessage += m_1004;
                    }
                }
                #endregion
                return sMessage;
            }
            catch
            {
                // Any exception returns m_1007, which is non-empty, so StoreDevice treats it as a
                // validation failure and stops.
                return m_1007;
            }
        }
        #endregion

        #region Custom Function
        /// <summary>
        /// Toggles every editable input and all three buttons together. The serial number and model
        /// boxes are not included.
        /// </summary>
        protected void EnableControl(bool state)
        {
            txtDeviceName.IsEnabled = state;
            txtGateway.IsEnabled = state;
            txtIP.IsEnabled = state;
            txtPort.IsEnabled = state;
            txtSubnet.IsEnabled = state;

            rbOffline.IsEnabled = state;
            rbOnline.IsEnabled = state;
            txtKey1.IsEnabled = state;
            txtKey2.IsEnabled = state;
            txtKey3.IsEnabled = state;

            btnCancel.IsEnabled = state;
            btnContinue.IsEnabled = state;
            btnOK.IsEnabled = state;
        }

        /// <summary>
        /// With true, the text goes to a message box. With false, it goes to txtStatus, and an
        /// empty delegate is invoked at Background priority. Because Invoke waits until that low
        /// priority is reached, pending higher-priority work such as rendering runs first, so the
        /// new status appears during the blocking waits in StoreDevice.
        /// </summary>
        protected void ShowCurrentStatus(string txt, bool showMessageBox)
        {
            try
            {
                if (showMessageBox)
                {
                    MainWindow.ShowMessageBox(System.Windows.Window.GetWindow(this), txt, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Popup);
                }
                else
                {
                    txtStatus.Text = txt;
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate { }));
                }
            }
            catch { }
        }
        #endregion

        #region Events
        /// <summary>
        /// isBusy keeps wAddAWDMS_Closing from closing the window during the await. On success,
        /// m_1002 is shown and Close is called, which hides the window unless CloseWindow was set.
        /// </summary>
        private async void btnOK_Click(object sender, RoutedEventArgs e)
        {
            isBusy = true;
            if (await StoreDevice())
            {
                isBusy = false;
                MainWindow.ShowMessageBox(System.Windows.Window.GetWindow(this), m_1002, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Popup);
                base.Close();
            }
            isBusy = false;
        }

        /// <summary>
        /// The flag is set before Close, so the owner sees it after the window is hidden or closed.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CancelAddDevice = true;
            base.Close();
        }

        /// <summary>
        /// Same as Add, but on success it also sets continueAdd, which the owner reads through
        /// ContinueAdd.
        /// </summary>
        private async void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            isBusy = true;
            if (await StoreDevice())
            {
                isBusy = false;
                continueAdd = true;
                MainWindow.ShowMessageBox(System.Windows.Window.GetWindow(this), m_1002, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Popup);
                base.Close();
            }
            isBusy = false;
        }

        /// <summary>
        /// Offline activation needs the key, so the key inputs are shown and the first part gets
        /// focus.
        /// </summary>
        private void rbOffline_Click(object sender, RoutedEventArgs e)
        {
            ShowConrolEnabledState(true);
            txtKey1.Focus();
        }

        private void rbOnline_Click(object sender, RoutedEventArgs e)
        {
            ShowConrolEnabledState(false);
        }

        /// <summary>
        /// Moves focus to the next part once this part reaches its MaxLength, so a key can be typed
        /// without tabbing.
        /// </summary>
        private void txtKey1_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (txtKey1.Text.Length == txtKey1.MaxLength)
            {
                txtKey2.Focus();
            }
        }

        private void txtKey2_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (txtKey2.Text.Length == txtKey2.MaxLength)
            {
                txtKey3.Focus();
            }
        }

        /// <summary>
        /// A pasted text with exactly two hyphens, such as "AAA-BBB-CCC", is split across the three
        /// boxes and the default paste is cancelled. Any other text pastes normally into txtKey1.
        /// </summary>
        private void txtKey1_Pasting(object sender, System.Windows.DataObjectPastingEventArgs e)
        {
            try
            {
                if (e.DataObject.GetDataPresent(typeof(String)))
                {
                    String text = (String)e.DataObject.GetData(typeof(String));

                    string[] arr = text.Split('-');
                    if (arr.Length == 3)
                    {
                        txtKey1.Text = arr[0];
                        txtKey2.Text = arr[1];
                        txtKey3.Text = arr[2];
                        e.CancelCommand();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// While a store is running the close is refused. Otherwise, unless CloseWindow is true,
        /// the close is cancelled and the window is only hidden, so the instance and its result
        /// properties stay available to the owner.
        /// </summary>
        private void wAddAWDMS_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (isBusy)
            {
                e.Cancel = true;
            }
            else if (!closeWindow)
            {
                e.Cancel = true;
                this.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        #region Public Variable
        /// <summary>
        /// Read-only result set by the Continue button after a successful add.
        /// </summary>
        public bool ContinueAdd { get { return continueAdd; } }
        /// <summary>
        /// Set to true to let the next close really close the window instead of hiding it.
        /// </summary>
        public bool CloseWindow { get { return closeWindow; } set { closeWindow = value; } }
        /// <summary>
        /// True after the Cancel button was used. It can also be set or reset by the owner.
        /// </summary>
        public bool CancelAddDevice { get { return cancelAddDevice; } set { cancelAddDevice = value; } }
        #endregion
    }
}

/*
 * Registers a device, identified by the serial number typed in the window, with the ADMS
 * attendance service through ADMSapi and mirrors it as a device record in the local Ingress
 * database. It then activates the device online or with a typed key. The local device id from
 * clsFuncs also serves as the code of an ADMS person area named after the serial. The ADMS device
 * is created in that area and polled until the server reports it, and the server's details are
 * then written back to the local record. GetDeviceInfo reads connection settings from the form on
 * the UI thread, then queries the device through a BackgroundWorker.
 */
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.DirectoryServices;
using AppLib.Data;
using AppLib.Data.api;
using System.Collections.Generic;
using System.Threading;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for wAddDevice.xaml
    /// </summary>
    public partial class wAddDevice : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Returns true when the device ends up registered as either an existing or a new local
        /// record, or when InsertDeviceAwdmsAtt_Failed reports success; every other exit, including
        /// any exception, returns false.
        /// </summary>
        public async Task<bool> InsertDeviceAwdmsAtt_Activation()
        {
            bool bRet = false;
            bool IsRegisterAWDMS = false;
            bool IsRegisterAWDMSatt = false;
            try
            {
                Cursor = Cursors.Wait;
                ShowCurrentStatus(ToJ1IjKw1dk);
                string sIP = txtIP.Text.Trim();
                string sSerial = txtSerial.Text.Trim();
                // The company id comes from the first element of the object array in the selected
                // tree node's Tag, normalised through ToInt before becoming a string.
                string sAwdmsIDCompany = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]).ToString();
                // An empty result means the serial has no local record yet; a non-empty one sends
                // the flow down the existing-device branch at 132.
                string sIDDeviceAwdms = clsFuncs.GetIDDeviceBySerialNo(sSerial);
                string sIDDeviceAwdmsAtt = "";
                long iTemp; int i;

                // For a new serial a local record is inserted; if the insert yields 1, the device
                // and device status with id 1 are removed and the insert is repeated, and the
                // final id is kept in sIDDeviceAwdmsAtt.
                if (string.IsNullOrEmpty(sIDDeviceAwdms))
                {
                    iTemp = Function.InsertAwdmsAttDeviceIntoIngress(sSerial, txtDeviceName.Text.Trim(), sAwdmsIDCompany);
                    if (iTemp == 1)
                    {
                        clsFuncs.RemoveDeviceAndDeviceStatus(clsCommon.ToInt(iTemp));
                        iTemp = Function.InsertAwdmsAttDeviceIntoIngress(sSerial, txtDeviceName.Text.Trim(), sAwdmsIDCompany);
                    }
                    sIDDeviceAwdmsAtt = iTemp.ToString();
                }

                // sIDDeviceAwdmsAtt stays empty for a serial already known locally, so the area
                // code below falls back to sIDDeviceAwdms.
                string sAreaId = "";
                string sParentId = "";
                List<AdmsAreaPerson> Depts = new List<AdmsAreaPerson>();
                Depts= await ADMSapi.GetAreaPerson();
                AdmsAreaPerson newDep = new AdmsAreaPerson();
                // Each pass sets sParentId to the first area's id, and the last area whose name
                // equals the serial fills sAreaId and newDep. For example, areas [root id "1",
                // "SN9" id "7"] with serial SN9 give parent "1" and area "7"; an empty list leaves
                // both empty.
                for (i = 0; i < Depts.Count; i++)
                {
                    sParentId =Depts[0].id;
                    if (Depts[i].name == sSerial)
                    {
                        newDep = Depts[i];
                        sAreaId = Depts[i].id;

                    }
                }
                // When no area carries the serial's name, one is created under the first area, and
                // the list is re-read after one second to learn its id; if creation fails, sAreaId
                // stays empty and is sent as such in the device request.
                if (string.IsNullOrEmpty(sAreaId))
                {
                    AdmsAreaPersonCreate comp = new AdmsAreaPersonCreate()
                    {
                        code = string.IsNullOrEmpty(sIDDeviceAwdmsAtt) ? sIDDeviceAwdms : sIDDeviceAwdmsAtt,
                        name = sSerial,
                        parentId = sParentId
                    };

                    if (await ADMSapi.AttAreaPersonCreate(comp))
                    {
                        Thread.Sleep(1000);
                        Depts = await ADMSapi.GetAreaPerson();
                        for (i = 0; i < Depts.Count; i++)
                        {
                            sParentId = Depts[0].id;
                            if (Depts[i].name == sSerial)
                            {
                                sAreaId = Depts[i].id;
                            }
                        }
                    }
                }
                else
                {
                    // An area already named after the serial is kept, but its code is rewritten to
                    // the current local id and its parent reset to the first area's id.
                    AdmsAreaPersonUpdate updatecomp = new AdmsAreaPersonUpdate()
                    {
                        id = newDep.id,
                        parentId = sParentId,
                        name = newDep.name,
                        code = string.IsNullOrEmpty(sIDDeviceAwdmsAtt) ? sIDDeviceAwdms : sIDDeviceAwdmsAtt
                    };
                    await ADMSapi.AttAreaPersonUpdate(updatecomp);
                }

                // The quick-create request places the device in the area found or created above,
                // with the company time zone passed through FilterTimeZone.
                AdmsAttDeviceQuickCreate att = new AdmsAttDeviceQuickCreate()
                {
                    devSn = sSerial,
                    devName = txtDeviceName.Text.Trim(),
                    ipAddress = sIP,
                    timeZone = Function.FilterTimeZone(SystemSettings.CompanyTimeZone),
                    areaId = sAreaId,
                    isRegDevice = true
                };

                if (await ADMSapi.AddQuickAttDevice(att))
                {
                    // j counts five-second waits across this loop and the detail loops below, so
                    // together they stop after about ten waits; a device found at j = 3 leaves the
                    // detail loop roughly seven more waits.
                    int j = 0;
                    AdmsAttDevice AttDevice = null;
                    while (true)
                    {
                        // This polls up to 10 times, 5 seconds apart, about 50 seconds in all,
                        // waiting asynchronously each time. The loop ends early once the
                        // server returns the device with an id.
                        await Task.Delay(5000);
                        j++;
                        AttDevice = await ADMSapi.GetAttDeviceBySn(sSerial);
                        if ((AttDevice != null && AttDevice.id != null) || j >= 10)
                            break;
                    }

                    // A non-null AttDevice may still lack an id when the loop stopped at its tenth
                    // poll.
                    if (AttDevice != null)
                    {
                        ShowCurrentStatus(wD51ITHjnVX);

                        // Existing-device path: the user must confirm using this local record,
                        // with Yes as the default button; answering No re-enables the controls and
                        // returns false.
                        if (!string.IsNullOrWhiteSpace(sIDDeviceAwdms))
                        {
                            string DeviceName = clsFuncs.GetDeviceNameByIIDDevice(clsCommon.ToInt(sIDDeviceAwdms));
                            // The question is assembled from translated text pieces plus the name
                            // of the local device that already holds this serial.
                            string msg = clsFuncs.PopulateMultilangual(cJA6IwPWSJ1) + cR813DEzcgZ + clsFuncs.PopulateMultilangual(o6N1J44MC25) + cR1JF9jY6dV + DeviceName +
                                     Environment.NewLine + clsFuncs.PopulateMultilangual(sr81I9bAtt9);

                            if (MainWindow.ShowMessageBox((Window.GetWindow(this)), msg, SystemSettings.SoftwareName, MessageBoxButton.YesNo,
                                MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None) == MessageBoxResult.No)
                            {
                                EnableControl(true);

                                Cursor = Cursors.Arrow;
                                return false;
                            }
                            // DevInfo starts as an empty object, so its id stays empty until a
                            // server entry with AttDevice's id is seen; the loop keeps waiting
                            // while the matched entry has no devModel yet.
                            AdmsAttDeviceInfo DevInfo = new AdmsAttDeviceInfo();
                            while (true)
                            {
                                List<AdmsAttDeviceInfo> devList = await ADMSapi.GetAttDeviceInfo();
                                foreach (AdmsAttDeviceInfo dev in devList)
                                {
                                    if (AttDevice.id == dev.id)
                                        DevInfo = dev;
                                }
                                if (!String.IsNullOrEmpty(DevInfo.id) && DevInfo.devModel != null)
                                    break;
                                else
                                {
                                    await Task.Delay(5000);
                                    j++;
                                }
                                if (j >= 10)
                                    break;
                            }

                            // Only a matched id is required here, so the local record can be
                            // updated even if devModel was still null when the wait ran out.
                            if (!String.IsNullOrEmpty(DevInfo.id))
                            {

                                if (Function.UpdateAwdmsAttDeviceIntoIngress(sIDDeviceAwdms, DevInfo, sAwdmsIDCompany) == false)
                                {
                                    EnableControl(true);
                                    Cursor = Cursors.Arrow;
                                    return false;
                                }
                                RefreshParentPanelTree();
                                EnableControl(true);
                                Cursor = Cursors.Arrow;

                                // This flag skips activation at 253 and selects the wg71YhNUXRj
                                // message at 290.
                                IsRegisterAWDMSatt = true;
                            }
                            else
                            {
                                EnableControl(true);
                                Cursor = Cursors.Arrow;
                                return false;
                            }
                        }
                        else if (!string.IsNullOrWhiteSpace(sIDDeviceAwdmsAtt))
                        {
                            // New-device path: the same wait for server details as at 146,
                            // continuing the shared j count.
                            AdmsAttDeviceInfo DevInfo = new AdmsAttDeviceInfo();
                            while (true)
                            {
                                List<AdmsAttDeviceInfo> devList = await ADMSapi.GetAttDeviceInfo();
                                foreach (AdmsAttDeviceInfo dev in devList)
                                {
                                    if (AttDevice.id == dev.id)
                                        DevInfo = dev;
                                }
                                if (!String.IsNullOrEmpty(DevInfo.id) && DevInfo.devModel != null)
                                    break;
                                else
                                {
                                    await Task.Delay(5000);
                                    j++;
                                }
                                if (j >= 10)
                                    break;
                            }

                            if (!String.IsNullOrEmpty(DevInfo.id))
                            {
                                // Copying the new id into sIDDeviceAwdms makes the activation
                                // steps below act on the newly inserted record.
                                sIDDeviceAwdms = sIDDeviceAwdmsAtt;
                                if (Function.UpdateAwdmsAttDeviceIntoIngress(sIDDeviceAwdmsAtt, DevInfo, sAwdmsIDCompany) == false)
                                {
                                    EnableControl(true);
                                    Cursor = Cursors.Arrow;
                                    return false;
                                }
                                RefreshParentPanelTree();
                                EnableControl(true);
                                Cursor = Cursors.Arrow;

                                IsRegisterAWDMS = true;
                            }
                            else
                            {
                                EnableControl(true);
                                Cursor = Cursors.Arrow;
                                return false;
                            }
                        }
                        else
                        {
                            // Reached when neither local id is set; the method returns false here.
                            Cursor = Cursors.Arrow;
                            return false;
                        }
                    }
                    else
                    {
                        // The server never returned the device, so the local record inserted for
                        // it is removed from both the database and the client layer before the
                        // status is shown.
                        clsFuncs.InsertDeviceActivation_RemoveDevice(clsCommon.ToInt(sIDDeviceAwdmsAtt));
                        AppLib.core.Client.Client_RemoveDevice(clsCommon.ToInt(sIDDeviceAwdmsAtt));
                        ShowCurrentStatus(clsFuncs.PopulateMultilangual(aaG1ICn4VLx));
                    }
                }
                else
                {
                    // The quick-create request failed; the same local removal is done without a
                    // status message.
                    clsFuncs.InsertDeviceActivation_RemoveDevice(clsCommon.ToInt(sIDDeviceAwdmsAtt));
                    AppLib.core.Client.Client_RemoveDevice(clsCommon.ToInt(sIDDeviceAwdmsAtt));
                }

                // Activation runs only for a newly inserted device; an existing one keeps whatever
                // activation it already had.
                if (IsRegisterAWDMS || IsRegisterAWDMSatt)
                {
                    if (IsRegisterAWDMS)
                    {
                        if (rbOnline.IsChecked == true)
                        {
                            int iRet; iRet = 0;

                            ShowCurrentStatus(Op01IeCfZg3);

                            // OnlineActivateDevice reports its error code through iRet; on failure
                            // the device is disabled and the code is turned into a message.
                            if (clsFuncs.OnlineActivateDevice(clsCommon.ToInt(sIDDeviceAwdms), ref iRet))
                                ShowCurrentStatus(GC71IW9v6eU);
                            else
                            {
                                clsFuncs.EnableDevice(clsCommon.ToInt(sIDDeviceAwdms), false);
                                ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(iRet), true);
                            }
                        }
                        else
                        {
                            // The activation code joins the three key boxes with cR41tLGxOH3 and
                            // cR8tTkatDWh between them.
                            string sActCode; sActCode = txtKey1.Text.Trim() + cR41tLGxOH3 + txtKey2.Text.Trim() + cR8tTkatDWh + txtKey3.Text.Trim();

                            bool bTripped; bTripped = false;
                            int iHomoRetVal;
                            // A return of 0 means the key is valid for this serial; other values
                            // are turned into a message by GetActivationErrorCodeMsg, and bTripped
                            // is passed by reference but not read afterwards.
                            iHomoRetVal = clsFuncs.IsDeviceActivationValid_TrailCheck(sSerial, sActCode, "", true, ref bTripped);
                            if (iHomoRetVal == 0)
                            {
                                if (clsFuncs.UpdateDeviceActivationInfo(clsCommon.ToInt(sIDDeviceAwdms), sActCode, sSerial) == true)
                                    ShowCurrentStatus(GC71IW9v6eU);
                                else
                                    ShowCurrentStatus(clsFuncs.PopulateMultilangual(cl91xmtdHvU), true);
                            }
                            else
                                ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(iHomoRetVal), true);

                            sActCode = null;
                        }
                    }

                    if (IsRegisterAWDMS)
                        MainWindow.ShowMessageBox((Window.GetWindow(this)), u0R1IxvNgD0, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
                    else
                        MainWindow.ShowMessageBox((Window.GetWindow(this)), clsFuncs.PopulateMultilangual(wg71YhNUXRj), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
                }
                else
                    IsRegisterAWDMS = InsertDeviceAwdmsAtt_Failed(sIDDeviceAwdmsAtt, txtDeviceName.Text.Trim());

                RefreshParentPanelTree();
                EnableControl(true);
                Cursor = Cursors.Arrow;


                bRet = (IsRegisterAWDMS || IsRegisterAWDMSatt);
                return bRet;
            }
            catch (Exception ex)
            {
                // Any exception restores the controls and cursor and shows its message as an error
                // status.
                EnableControl(true);
                Cursor = Cursors.Arrow;
                ShowCurrentStatus(ex.Message, true);
                return false;
            }
        }
        /// <summary>
        /// Reads the connection settings from the form on the UI thread, then fetches device
        /// information on a BackgroundWorker. With bInit true the IP check and page-group expansion
        /// are skipped and InitialValue is called instead.
        /// </summary>
        private void GetDeviceInfo(bool bInit = false)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            ShowCurrentStatus(aol1HSisbiA);

            System.ComponentModel.BackgroundWorker loWork= new System.ComponentModel.BackgroundWorker();


            // These locals carry the form values into the worker delegate, because DoWork runs on
            // a thread-pool thread and must not read WPF controls.
            bool bIsIngressus; string ipaddress; int port; string serialport; string baudrate; int communicationmode; string commkey; int machineNo; bool isPortForwarding;
            System.Data.DataTable dtData = null;

            string sIP = txtIP.Text.Trim();
            if (bInit == false)
            {
                // An invalid IP stops the method before any worker starts: interface work is
                // closed, an error is shown and focus returns to the IP box.
                if (!clsCommon.IsIPAddress(sIP))
                {
                    CloseInterfaceWork();
                    ShowCurrentStatus(clsFuncs.PopulateMultilangual(hr61xDFMErT), true);
                    Mouse.OverrideCursor = Cursors.Arrow;
                    txtIP.Focus();
                    return;
                }
                dXPageView.IsEnabled = false;

                // Every page group in the page view is expanded before the query.
                for (int iIndex = 0; iIndex < dXPageView.Items.Count; iIndex++)
                    ((DevExpress.Xpf.Navigation.PageGroup)dXPageView.Items[iIndex]).IsCollapsed = false;
            }
            else
                InitialValue();

            bIsIngressus = ((rbIngressus.IsChecked == true) ? true : false);

            ipaddress = sIP;
            port = clsCommon.ToInt(txtPort.Text.Trim());

            serialport = "COM" ;
            baudrate = clsFuncs.GetBaudrateSelectValue();
            
            // The Ingressus path always uses communication mode 0; other devices use the active
            // mode code.
            communicationmode = (bIsIngressus == false ? clsFuncs.GetActiveCommunicationModeCode() : 0);
            
            commkey = clsFuncs.GetActiveCommunicationModeKey();
            machineNo = clsCommon.ToInt(txtMachineNo.Text.Trim());
            
            isPortForwarding = clsFuncs.IsPortForwarding();

            loWork.WorkerReportsProgress = true;
            // Errors inside the query are swallowed, which leaves args.Result null.
            loWork.DoWork += delegate (object s, DoWorkEventArgs args)
            {
                try
                {
                    if (bIsIngressus == true)
                        args.Result = clsFuncs.GetIngressusInfo(ipaddress, port, serialport, baudrate, communicationmode, commkey, machineNo);
                    else
                        args.Result = clsFuncs.GetDeviceInfoFromTerminal(ipaddress, port, serialport, baudrate, communicationmode, commkey, machineNo, isPortForwarding, false, clsFuncs.IsClearTerminalOffline());
                }
                catch { }
            };

            loWork.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs args)
            {
                try
                {
                    // The as cast gives null when the worker produced no DataTable; the try also
                    // covers Result throwing when the worker recorded an error.
                    dtData = (args.Result as System.Data.DataTable);
                }
                catch { }
                // The completion handler runs on the thread that started the worker, here the UI
                // thread, so the page view and cursor can be restored directly.
                dXPageView.IsEnabled = true;
                Mouse.OverrideCursor = Cursors.Arrow;
            };
            loWork.RunWorkerAsync();
        }
    }
}

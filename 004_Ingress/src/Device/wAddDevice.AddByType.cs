/*
 * Registers a new device from the add-device window, with one flow for each device kind. Each
 * AddDevice_* method locks the form and reads the typed fields. It then rejects a serial that is
 * already registered and adds the device through the client, either at top level or under the
 * group taken from the selected tree node. After that it stores the local details, writes an audit
 * record and activates the device, online or by a three-part key. The Keylock and AWDMS flows
 * first fetch device info with GetKeyLockInfo and check its manufacturer, while the USB and
 * BRASARIX flows treat the IP box text as the serial. CheckDeviceAbleToConnect runs a connection
 * check on a background worker and polls until it ends.
 */
using System;
using AppLib.lib;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VideoOS.Platform;
using System.Windows.Controls;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.model;
using System.Threading;
using System.Runtime.CompilerServices;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for wAddDevice.xaml
    /// </summary>
    public partial class wAddDevice : DevExpress.Xpf.Core.DXWindow
    {
        # region Declaration functions / Procedure
        
        /// <summary>
        /// The functions use for Keylock
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool AddDevice_Keylock()
        {
            // The wait cursor and the locked inputs stay in place until a return path calls
            // EnableControl(true) and sets the arrow cursor, and each return path below does both.
            this.Cursor = Cursors.Wait;
            EnableControl_Keylock(false);
            
            txtStatus.Visibility = Visibility.Visible;
            ShowCurrentStatus(GG31Ihv9c1U, false);
            // The lookup address is the trimmed IP text with a fixed suffix appended; a null
            // result from GetKeyLockInfo sends the flow to the final else branch, which reports
            // the failure and returns false.
            String strIPAddress = txtIP.Text.Trim() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168456);
            String strMachineNumber = "";
            String strCommKey = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168480);
            String strSerialPort = "";
            String strDeviceName = txtDeviceName.Text.Trim();
            // These fixed values, not the port box, go unchanged into whichever add call is chosen
            // below, so the Keylock flow ignores any port the user typed.
            int iPort = 0;
            int iBaudrate = 4370;
            // The Keylock flow registers with the AWDMS adapter type as its communication mode;
            // what separates it from the AWDMS flow is the CONNECTION_KEYLOCK connection type
            // passed later.
            int iCommMode = (int)clsConst.CommunicationMode.AdapterType_AWDMS;
            
            ShowCurrentStatus(JaP1IDgVoAw, false);
            Keylock arrData = clsCommon.GetKeyLockInfo(strIPAddress);

            if (arrData != null)
            {
                // A non-empty id from GetIDDeviceBySerialNo means this serial is already
                // registered, so the add stops with a warning before anything is written to the
                // client or the local store.
                if (clsFuncs.GetIDDeviceBySerialNo(arrData.SerialNo) != string.Empty)
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;

                    MainWindow.ShowMessageBox(
                        Window.GetWindow(this),
                        clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168492)),
                        SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning,
                        MessageBoxResult.OK);
                    return false;
                }
                
                // 检查设备是否属于当前制造商
                if (!clsFuncs.IsManufacturerDevice(arrData.Manufacturer))
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;

                    MainWindow.ShowMessageBox(
                        Window.GetWindow(this),
                        clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168532)),
                        SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning,
                        MessageBoxResult.OK);
                    return false;
                }

                int indevice_id = 0;
                String comm_serialNo = String.Empty;
                // The selected tree node's Tag must be an object array whose first element,
                // converted by clsCommon.ToInt, picks the add call. For example, a Tag of {0, ...}
                // adds the device at top level, while {7, ...} passes 7 to
                // Client_AddDevice_WithDeviceGroup. A null node or a Tag of another type throws
                // here.
                if (clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) == 0)
                {
                    // indevice_id is filled by ref with the new device id, which every later
                    // store, audit and activation step uses.
                    comm_serialNo = Client.Client_AddDevice(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168588), strMachineNumber, iBaudrate, strCommKey, iPort.ToString(), clsCommon.AddSlashToSpecialChar(strDeviceName), iCommMode, strSerialPort, (int)clsDeviceBase.ConnectionDevice.CONNECTION_KEYLOCK, ref indevice_id);
                }
                else
                {
                    comm_serialNo = AppLib.Data.Function.Client_AddDevice_WithDeviceGroup(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168606), strMachineNumber, iBaudrate, strCommKey, iPort.ToString(), clsCommon.AddSlashToSpecialChar(strDeviceName), iCommMode, strSerialPort, (int)clsDeviceBase.ConnectionDevice.CONNECTION_KEYLOCK, clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()), ref indevice_id);
                }


                // A result that differs from this fixed string counts as a successful add; an
                // equal result shows the message held in LVl1ICbeCsX and returns false with
                // nothing stored locally.
                if (comm_serialNo != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168624))
                {
                    ShowCurrentStatus(wD51ITHjnVX, false);


                    // If the local store fails, ClientUpdateDevice_Keylock only shows a message
                    // box and returns nothing, so the audit and activation steps still run for the
                    // new id.
                    ClientUpdateDevice_Keylock(indevice_id, strDeviceName, arrData);   // 這裡是更改本地顯示的資料庫，並存到本地

                    // The audit record carries the new id, the typed name and the serial read from
                    // the device, not the address typed into the IP box.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.TableAccessLevel.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168630), indevice_id.ToString(), strDeviceName, "", arrData.SerialNo, "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168646));

                    // IsChecked is a nullable bool, so comparing with true treats an indeterminate
                    // radio button like an unchecked one and takes the key path.
                    if (rbOnline.IsChecked == true)
                    {
                        ShowCurrentStatus(Op01IeCfZg3, false);
                        int iErrorCode = 0;
                        // iErrorCode is filled by ref only for the failure branch, where
                        // GetActivationErrorCodeMsg turns it into the status text.
                        if (clsFuncs.OnlineActivateDevice(indevice_id, ref iErrorCode))
                        {
                            ShowCurrentStatus(GC71IW9v6eU, false);
                        }
                        else
                        {
                            // A failed activation disables the new device instead of removing it,
                            // so the record stays in the client and the method still returns true
                            // below.
                            clsFuncs.EnableDevice(indevice_id, false);
                            ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(iErrorCode), true);
                        }
                    }
                    else
                    {
                        // The key is the three trimmed boxes joined with fixed separators. For
                        // example, "AB12 ", "CD34" and " EF56" give "AB12", separator, "CD34",
                        // separator, "EF56".
                        string actKey = txtKey1.Text.Trim() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168656) + txtKey2.Text.Trim() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168662) + txtKey3.Text.Trim();
                        bool bChange = false;
                        // The key is checked against the serial read from the device; zero means
                        // it is accepted, and any other code is shown through
                        // GetActivationErrorCodeMsg.
                        int iErrCode = clsFuncs.IsDeviceActivationValid_TrailCheck(arrData.SerialNo, actKey, "", true, ref bChange);
                        if (iErrCode == 0)
                        {
                            // The accepted key is saved against the new id and the device serial;
                            // if saving fails, the device is disabled just as for a rejected key.
                            if (clsFuncs.UpdateDeviceActivationInfo(indevice_id, actKey, arrData.SerialNo))
                            {
                                ShowCurrentStatus(GC71IW9v6eU, false);
                            }
                            else
                            {
                                ShowCurrentStatus(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168668)), true);
                                clsFuncs.EnableDevice(indevice_id, false);
                            }
                        }
                        else
                        {
                            ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(iErrCode), true);
                            clsFuncs.EnableDevice(indevice_id, false);
                        }
                    }

                    // The tree is refreshed on every successful add, including one whose
                    // activation failed, so the new, possibly disabled device appears under its
                    // node.
                    RefreshParentPanelTree();
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;
                    return true;
                }
                else
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;

                    MainWindow.ShowMessageBox(
                        Window.GetWindow(this),
                        LVl1ICbeCsX,
                        SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Information,
                        MessageBoxResult.OK);
                    return false;
                }
            }
            else
            {
                // No device info came back from the lookup address. The status line gets a
                // translated message, and the pop-up then shows the general failure text held in
                // LVl1ICbeCsX.
                ShowCurrentStatus(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168708)), false);
                EnableControl(true);
                this.Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(
                    Window.GetWindow(this),
                    LVl1ICbeCsX,
                    SystemSettings.SoftwareName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK);
                return false;
            }          
        }        

        /// <summary>
        /// The functions use for AWDMS
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool AddDevice_USB_File()
        {
            // Same locking as the Keylock flow; the wait cursor and locked inputs are undone on
            // each of the three return paths.
            this.Cursor = Cursors.Wait;
            EnableControl_Keylock(false);

            txtStatus.Visibility = Visibility.Visible;
            ShowCurrentStatus(GG31Ihv9c1U, false);
            
            // The IP box text serves as the serial number for every later step in this flow: the
            // duplicate check, the local store, the audit record and key activation.
            String strIPAddress = txtIP.Text.Trim();      // 暫時借用序號給ip
            String strMachineNumber = txtPort.Text.Trim();      // 暫時借用machine number給port
            String strDeviceName = txtDeviceName.Text.Trim();
            int iCommMode = (int)clsConst.CommunicationMode.AdapterType_AWDMS;
                        
            ShowCurrentStatus(JaP1IDgVoAw, false);
            
            // This flow fetches no device info and checks no manufacturer, so the typed serial is
            // the only thing tested before the add.
            if (clsFuncs.GetIDDeviceBySerialNo(strIPAddress) != string.Empty)
            {
                EnableControl(true);
                this.Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(
                    Window.GetWindow(this),
                    clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168776)),
                    SystemSettings.SoftwareName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning,
                    MessageBoxResult.OK);
                return false;
            }

            int indevice_id = 0;
            String comm_serialNo = string.Empty;
            // As in the other flows, the first element of the selected node's Tag chooses between
            // a top-level add and an add under that group.
            if (clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) == 0)
            {
                // Apart from the device name, the add call here uses fixed arguments and
                // connection type 0. The BRASARIX flow passes 3 instead, which is the only
                // difference in the add call between the two.
                comm_serialNo = Client.Client_AddDevice(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168816), "", 4370, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168834), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168846), clsCommon.AddSlashToSpecialChar(strDeviceName), iCommMode, "", 0, ref indevice_id);
            }
            else
            {
                // The group variant passes the same fixed arguments and connection type 0, plus
                // the group value from the selected node's Tag.
                comm_serialNo = AppLib.Data.Function.Client_AddDevice_WithDeviceGroup(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168862), "", 4370, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168880), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168892), clsCommon.AddSlashToSpecialChar(strDeviceName), iCommMode, "", 0, clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()), ref indevice_id);
            }

            // Success is decided by comparing the returned string with a fixed value, as in the
            // other flows.
            if (comm_serialNo != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168908))
            {
                ShowCurrentStatus(wD51ITHjnVX, false);

                // The model argument is empty here; the BRASARIX flow passes a fixed model string
                // through this same helper.
                ClientUpdateDevice_USB_Stand(indevice_id, strDeviceName, strIPAddress, strMachineNumber, "");   // 這裡是更改本地顯示的資料庫，並存到本地
                // The audit record uses the typed serial in place of a serial read from the
                // device.
                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.TableAccessLevel.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168914), indevice_id.ToString(), strDeviceName, "", strIPAddress, "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168930));

                // The online path activates by device id alone; the typed key boxes are read only
                // when online is not selected.
                if (rbOnline.IsChecked == true)
                {
                    ShowCurrentStatus(Op01IeCfZg3, false);
                    int iErrorCode = 0;
                    // On failure the error code filled by ref is shown and the device is disabled,
                    // but the method still returns true.
                    if (clsFuncs.OnlineActivateDevice(indevice_id, ref iErrorCode))
                    {
                        ShowCurrentStatus(GC71IW9v6eU, false);
                    }
                    else
                    {
                        clsFuncs.EnableDevice(indevice_id, false);
                        ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(iErrorCode), true);
                    }
                }
                else
                {
                    // Built the same way as in the other flows: three trimmed boxes joined with
                    // fixed separators.
                    string actKey = txtKey1.Text.Trim() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168940) + txtKey2.Text.Trim() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168946) + txtKey3.Text.Trim();
                    bool bChange = false;
                    // The key is validated against the typed serial, since this flow never reads a
                    // serial from the device.
                    int iErrCode = clsFuncs.IsDeviceActivationValid_TrailCheck(strIPAddress, actKey, "", true, ref bChange);
                    if (iErrCode == 0)
                    {
                        // A failed save of the activation info disables the device and shows a
                        // translated failure status.
                        if (clsFuncs.UpdateDeviceActivationInfo(indevice_id, actKey, strIPAddress))
                        {
                            ShowCurrentStatus(GC71IW9v6eU, false);
                        }
                        else
                        {
                            ShowCurrentStatus(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168952)), true);
                            clsFuncs.EnableDevice(indevice_id, false);
                        }
                    }
                    else
                    {
                        ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(iErrCode), true);
                        clsFuncs.EnableDevice(indevice_id, false);
                    }
                }

                // Reached after any activation outcome, because the device record already exists
                // in the client at this point.
                RefreshParentPanelTree();
                EnableControl(true);
                this.Cursor = Cursors.Arrow;
                return true;
            }
            else
            {
                // The add call returned the failure value, so nothing was stored locally and no
                // audit record was written.
                EnableControl(true);
                this.Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(
                    Window.GetWindow(this),
                    LVl1ICbeCsX,
                    SystemSettings.SoftwareName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK);
                return false;
            }            
        }


        /// <summary>
        /// The functions use for AWDMS
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool AddDevice_BRASARIX()
        {
            // Same lock-and-status start as the USB flow; controls and cursor are restored on each
            // of the three return paths.
            this.Cursor = Cursors.Wait;
            EnableControl_Keylock(false);

            txtStatus.Visibility = Visibility.Visible;
            ShowCurrentStatus(GG31Ihv9c1U, false);

            // As in the USB flow, the IP box holds the serial and the port box holds the machine
            // serial number.
            String strIPAddress = txtIP.Text.Trim();      // 暫時借用序號給ip
            String strMachineNumber = txtPort.Text.Trim();      // 暫時借用machine number給port
            String strDeviceName = txtDeviceName.Text.Trim();
            int iCommMode = (int)clsConst.CommunicationMode.AdapterType_AWDMS;

            ShowCurrentStatus(JaP1IDgVoAw, false);

            // The duplicate check runs on the typed serial before any client call, so a repeated
            // serial leaves no partial record.
            if (clsFuncs.GetIDDeviceBySerialNo(strIPAddress) != string.Empty)
            {
                EnableControl(true);
                this.Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(
                    Window.GetWindow(this),
                    clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1168992)),
                    SystemSettings.SoftwareName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning,
                    MessageBoxResult.OK);
                return false;
            }

            int indevice_id = 0;
            String comm_serialNo = string.Empty;
            if (clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) == 0)
            {
                // Connection type 3 is what marks this registration as BRASARIX; the other
                // arguments match the USB flow.
                comm_serialNo = Client.Client_AddDevice(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169032), "", 4370, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169050), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169062), clsCommon.AddSlashToSpecialChar(strDeviceName), iCommMode, "", 3, ref indevice_id);
            }
            else
            {
                // The group variant also passes connection type 3, followed by the group value
                // from the selected node's Tag.
                comm_serialNo = AppLib.Data.Function.Client_AddDevice_WithDeviceGroup(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169078), "", 4370, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169096), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169108), clsCommon.AddSlashToSpecialChar(strDeviceName), iCommMode, "", 3, clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()), ref indevice_id);
            }

            if (comm_serialNo != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169124))
            {
                ShowCurrentStatus(wD51ITHjnVX, false);

                // A fixed model string is stored here, while the USB flow stores an empty model.
                ClientUpdateDevice_USB_Stand(indevice_id, strDeviceName, strIPAddress, strMachineNumber, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169130));   // 這裡是更改本地顯示的資料庫，並存到本地

                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.TableAccessLevel.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169148), indevice_id.ToString(), strDeviceName, "", strIPAddress, "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169164));

                
                // This flow has no online branch and always activates by key, whatever rbOnline
                // shows.
                string actKey = txtKey1.Text.Trim() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169174) + txtKey2.Text.Trim() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169180) + txtKey3.Text.Trim();
                bool bChange = false;
                // Zero means the key is accepted for the typed serial; any other code is shown as
                // a message and the device is disabled.
                int iErrCode = clsFuncs.IsDeviceActivationValid_TrailCheck(strIPAddress, actKey, "", true, ref bChange);
                if (iErrCode == 0)
                {
                    // Saving the accepted key can still fail, which disables the device as a
                    // rejected key would.
                    if (clsFuncs.UpdateDeviceActivationInfo(indevice_id, actKey, strIPAddress))
                    {
                        ShowCurrentStatus(GC71IW9v6eU, false);
                    }
                    else
                    {
                        ShowCurrentStatus(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169186)), true);
                        clsFuncs.EnableDevice(indevice_id, false);
                    }
                }
                else
                {
                    ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(iErrCode), true);
                    clsFuncs.EnableDevice(indevice_id, false);
                }

                // Returns true even if key activation failed, since the device was added and only
                // disabled.
                RefreshParentPanelTree();
                EnableControl(true);
                this.Cursor = Cursors.Arrow;
                return true;
            }
            else
            {
                // The add call failed, so only the message box is shown and nothing else changes.
                EnableControl(true);
                this.Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(
                    Window.GetWindow(this),
                    LVl1ICbeCsX,
                    SystemSettings.SoftwareName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK);
                return false;
            }
        }

        /// <summary>
        /// The functions use for AWDMS
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected async Task<bool> AddDevice_AWDMS()
        {
            // Same locking as the other flows, but the status steps here use clsMLTranslation
            // texts instead of the window's status fields.
            this.Cursor = Cursors.Wait;
            EnableControl_Keylock(false);

            txtStatus.Visibility = Visibility.Visible;
            ShowCurrentStatus(clsMLTranslation.TranslationStart, false);
            // The lookup address is the trimmed IP text with two fixed pieces appended in
            // sequence.
            String strIPAddress = txtIP.Text.Trim() +Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169202)+Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169208);
            // Machine number, comm key and serial port are fixed strings in this flow, where the
            // Keylock flow leaves the machine number and serial port empty.
            String strMachineNumber = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169214);
            String strCommKey = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169218);
            String strSerialPort = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169222);
            String strDeviceName = txtDeviceName.Text.Trim();
            int iPort = 0;
            int iBaudrate = 4370;
            int iCommMode = (int)clsConst.CommunicationMode.AdapterType_AWDMS;
            // dtDevice is never assigned in this method, so ClientUpdateDevice below receives null
            // for the table.
            System.Data.DataTable dtDevice = null;

            ShowCurrentStatus(clsMLTranslation.TranslateAWDMS, false);
            Keylock arrData = clsCommon.GetKeyLockInfo(strIPAddress);


            if (arrData != null)
            {
                // A serial already in the client stops the add with a warning, before the
                // manufacturer check and before any client call.
                if (clsFuncs.GetIDDeviceBySerialNo(arrData.SerialNo) != string.Empty)
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;

                    MainWindow.ShowMessageBox(
                        Window.GetWindow(this),
                        clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169244)),
                        SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning,
                        MessageBoxResult.OK);
                    return false;
                }

                // 檢查設備授權序號是否跟軟體授權符合
                if (!clsFuncs.IsManufacturerDevice(arrData.Manufacturer))
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;

                    MainWindow.ShowMessageBox(
                        Window.GetWindow(this),
                        clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169320)),
                        SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning,
                        MessageBoxResult.OK);
                    return false;
                }

                int indevice_id = 0;
                String comm_serialNo = String.Empty;
                // The first element of the selected node's Tag chooses a top-level add (0) or an
                // add under that group.
                if (clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) == 0)
                {
                    // CONNECTION_AW is passed as the connection type in both add calls of this
                    // flow.
                    comm_serialNo = Client.Client_AddDevice(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169376), strMachineNumber, iBaudrate, strCommKey, iPort.ToString(), clsCommon.AddSlashToSpecialChar(strDeviceName), iCommMode, strSerialPort, (int)clsDeviceBase.ConnectionDevice.CONNECTION_AW, ref indevice_id);
                }
                else
                {
                    comm_serialNo = AppLib.Data.Function.Client_AddDevice_WithDeviceGroup(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169394), strMachineNumber, iBaudrate, strCommKey, iPort.ToString(), clsCommon.AddSlashToSpecialChar(strDeviceName), iCommMode, strSerialPort, (int)clsDeviceBase.ConnectionDevice.CONNECTION_AW, clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()), ref indevice_id);
                }

                // An equal result means the add failed; the message held in LVl1ICbeCsX is shown
                // and false is returned.
                if (comm_serialNo != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169412))
                {
                    ShowCurrentStatus(clsMLTranslation.TranslateAWDSuccess, false);

                    // ClientUpdateDevice chooses its store call from cboDeviceType, not from the
                    // mode passed here, so the combo's value decides what gets stored.
                    ClientUpdateDevice(indevice_id, strDeviceName, (int)clsConst.CommunicationMode.AdapterType_AWDMS, dtDevice);   // 這裡是更改本地顯示的資料庫，並存到本地
                    // The table value is written as the enum's integer form, where the Keylock and
                    // USB flows write its name, and the IStand device type is recorded too.
                    clsFuncs.WriteAuditTrail(((int)clsConst.ClientLog_TableName.TableAccessLevel).ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169430), indevice_id.ToString(), strDeviceName, "", arrData.SerialNo, clsConst.Client_DeviceType_IStand.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169446));

                    // Online activation needs only the new id; the key path below uses the serial
                    // read from the device.
                    if (rbOnline.IsChecked == true)
                    {
                        ShowCurrentStatus(clsMLTranslation.TranslateOnline, false);
                        int iErrorCode = 0;
                        if (clsFuncs.OnlineActivateDevice(indevice_id, ref iErrorCode))
                        {
                            ShowCurrentStatus(clsMLTranslation.TranslateFinish, false);
                        }
                        else
                        {
                            // A failed online activation disables the device and shows the message
                            // for the returned code, leaving the record in place.
                            clsFuncs.EnableDevice(indevice_id, false);
                            ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(iErrorCode), true);
                        }
                    }
                    else
                    {
                        // The three trimmed key boxes are joined with fixed separators, the same
                        // way as in every other flow.
                        string actKey = txtKey1.Text.Trim() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169456) + txtKey2.Text.Trim() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169462) + txtKey3.Text.Trim();
                        bool bChange = false;
                        // A non-zero code means the key was rejected for this serial; zero leads
                        // to saving the key.
                        int iErrCode = clsFuncs.IsDeviceActivationValid_TrailCheck(arrData.SerialNo, actKey, "", true, ref bChange);
                        if (iErrCode == 0)
                        {
                            if (clsFuncs.UpdateDeviceActivationInfo(indevice_id, actKey, arrData.SerialNo))
                            {
                                ShowCurrentStatus(clsMLTranslation.TranslateFinish, false);
                            }
                            else
                            {
                                // A failed save of the activation info shows the
                                // TranslationFailURL text and disables the device.
                                ShowCurrentStatus(clsFuncs.PopulateMultilangual(clsMLTranslation.TranslationFailURL), true);
                                clsFuncs.EnableDevice(indevice_id, false);
                            }
                        }
                        else
                        {
                            ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(iErrCode), true);
                            clsFuncs.EnableDevice(indevice_id, false);
                        }
                    }

                    // Reached after any activation outcome; the new device appears in the tree
                    // even if it was disabled.
                    RefreshParentPanelTree();
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;
                    return true;
                }
                else
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;

                    MainWindow.ShowMessageBox(
                        Window.GetWindow(this),
                        LVl1ICbeCsX,
                        SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Information,
                        MessageBoxResult.OK);
                    return false;
                }
            }
            else
            {
                // The device lookup returned null. Its message goes to the status line, and the
                // general failure text then appears in a pop-up.
                ShowCurrentStatus(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169508)), false);
                EnableControl(true);
                this.Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(
                    Window.GetWindow(this),
                    LVl1ICbeCsX,
                    SystemSettings.SoftwareName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK);
                return false;
            }

        }
        
        /// <summary>
        /// Runs the same steps, fixed values and connection type as AddDevice_AWDMS; only the
        /// numbers passed to z4YfmDYFPOC differ, so a change to one of these flows needs the same
        /// change in the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected async Task<bool> AddDevice_AWDMSATT()
        {
            this.Cursor = Cursors.Wait;
            EnableControl_Keylock(false);

            txtStatus.Visibility = Visibility.Visible;
            ShowCurrentStatus(clsMLTranslation.TranslationStart, false);
            // The lookup address is the IP text plus two fixed pieces, as in the AWDMS flow.
            String strIPAddress = txtIP.Text.Trim() +Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169538)+Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169544);
            String strMachineNumber = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169548);
            String strCommKey = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169552);
            String strSerialPort = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169556);
            String strDeviceName = txtDeviceName.Text.Trim();
            int iPort = 0;
            int iBaudrate = 4370;
            int iCommMode = (int)clsConst.CommunicationMode.AdapterType_AWDMS;
            System.Data.DataTable dtDevice = null;

            ShowCurrentStatus(clsMLTranslation.TranslateAWDMS, false);
            Keylock arrData = clsCommon.GetKeyLockInfo(strIPAddress);


            if (arrData != null)
            {
                // The duplicate check comes first, so a registered serial never reaches the
                // manufacturer check or the add call.
                if (clsFuncs.GetIDDeviceBySerialNo(arrData.SerialNo) != string.Empty)
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;

                    MainWindow.ShowMessageBox(
                        Window.GetWindow(this),
                        clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169578)),
                        SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning,
                        MessageBoxResult.OK);
                    return false;
                }

                // 檢查設備授權序號是否跟軟體授權符合
                if (!clsFuncs.IsManufacturerDevice(arrData.Manufacturer))
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;

                    MainWindow.ShowMessageBox(
                        Window.GetWindow(this),
                        clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169654)),
                        SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning,
                        MessageBoxResult.OK);
                    return false;
                }

                int indevice_id = 0;
                String comm_serialNo = String.Empty;
                // The first element of the selected node's Tag selects a top-level add or an add
                // under that group.
                if (clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) == 0)
                {
                    comm_serialNo = Client.Client_AddDevice(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169710), strMachineNumber, iBaudrate, strCommKey, iPort.ToString(), clsCommon.AddSlashToSpecialChar(strDeviceName), iCommMode, strSerialPort, (int)clsDeviceBase.ConnectionDevice.CONNECTION_AW, ref indevice_id);
                }
                else
                {
                    comm_serialNo = AppLib.Data.Function.Client_AddDevice_WithDeviceGroup(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169728), strMachineNumber, iBaudrate, strCommKey, iPort.ToString(), clsCommon.AddSlashToSpecialChar(strDeviceName), iCommMode, strSerialPort, (int)clsDeviceBase.ConnectionDevice.CONNECTION_AW, clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()), ref indevice_id);
                }

                // A result different from the fixed value means the client accepted the device and
                // set indevice_id.
                if (comm_serialNo != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169746))
                {
                    ShowCurrentStatus(clsMLTranslation.TranslateAWDSuccess, false);

                    // dtDevice is still null here, and the store chosen inside ClientUpdateDevice
                    // depends on cboDeviceType.
                    ClientUpdateDevice(indevice_id, strDeviceName, (int)clsConst.CommunicationMode.AdapterType_AWDMS, dtDevice);   // 這裡是更改本地顯示的資料庫，並存到本地
                    // Like the AWDMS flow, this writes the table enum as its number and records
                    // the IStand device type.
                    clsFuncs.WriteAuditTrail(((int)clsConst.ClientLog_TableName.TableAccessLevel).ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169764), indevice_id.ToString(), strDeviceName, "", arrData.SerialNo, clsConst.Client_DeviceType_IStand.ToString(),Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169780));

                    // The online choice controls which activation runs; both outcomes continue to
                    // the refresh below.
                    if (rbOnline.IsChecked == true)
                    {
                        ShowCurrentStatus(clsMLTranslation.TranslateOnline, false);
                        int iErrorCode = 0;
                        if (clsFuncs.OnlineActivateDevice(indevice_id, ref iErrorCode))
                        {
                            ShowCurrentStatus(clsMLTranslation.TranslateFinish, false);
                        }
                        else
                        {
                            clsFuncs.EnableDevice(indevice_id, false);
                            ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(iErrorCode), true);
                        }
                    }
                    else
                    {
                        // The key from the three boxes is validated against the serial that
                        // GetKeyLockInfo returned.
                        string actKey = txtKey1.Text.Trim() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169790) + txtKey2.Text.Trim() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169796) + txtKey3.Text.Trim();
                        bool bChange = false;
                        int iErrCode = clsFuncs.IsDeviceActivationValid_TrailCheck(arrData.SerialNo, actKey, "", true, ref bChange);
                        if (iErrCode == 0)
                        {
                            if (clsFuncs.UpdateDeviceActivationInfo(indevice_id, actKey, arrData.SerialNo))
                            {
                                ShowCurrentStatus(clsMLTranslation.TranslateFinish, false);
                            }
                            else
                            {
                                ShowCurrentStatus(clsFuncs.PopulateMultilangual(clsMLTranslation.TranslationFailURL), true);
                                clsFuncs.EnableDevice(indevice_id, false);
                            }
                        }
                        else
                        {
                            ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(iErrCode), true);
                            clsFuncs.EnableDevice(indevice_id, false);
                        }
                    }

                    // Refresh, unlock and return true follow both successful and failed
                    // activation.
                    RefreshParentPanelTree();
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;
                    return true;
                }
                else
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;

                    MainWindow.ShowMessageBox(
                        Window.GetWindow(this),
                        LVl1ICbeCsX,
                        SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Information,
                        MessageBoxResult.OK);
                    return false;
                }
            }
            else
            {
                // Shown when GetKeyLockInfo returned null for the built address.
                ShowCurrentStatus(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169836)), false);
                EnableControl(true);
                this.Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(
                    Window.GetWindow(this),
                    LVl1ICbeCsX,
                    SystemSettings.SoftwareName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK);
                return false;
            }

        }

        /// <summary>
        /// 用來 儲存選項到 Client
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ClientUpdateDevice(int idDevice, string deviceName, int communicationmode, DataTable dtDevice)
        {
            // Only exceptions thrown by the store calls are caught. They are logged and not
            // rethrown, and no message box is shown, so the caller carries on as if the store had
            // worked.
            try
            {
                bool stored = false;
            
                // The branch is chosen from the combo box, not from the communicationmode
                // argument, which is only passed through to the store call.
                if (clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsConst.CommunicationMode.AdapterType_Ingressus)
                {
                    stored =  AppLib.lib.clsFuncs.StoreIngressusInfoToDB(idDevice, deviceName, communicationmode, true, dtDevice);
                }
                else if (clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsConst.CommunicationMode.AdapterType_StandAlone || clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsConst.CommunicationMode.AdapterType_AW)
                {
                    // StandAlone and AW selections both use the general store, with the caller's
                    // mode and table passed on unchanged.
                    stored = clsFuncs.StoreDeviceInfoToDB(idDevice, communicationmode, dtDevice);
                }

                // stored also stays false when the combo value matches neither branch. For
                // example, a third adapter type attempts no store at all, yet still shows this
                // message.
                if (!stored)
                {
                    // The cursor is reset before the message box so the pop-up is not shown with
                    // the wait cursor; the caller later re-enables the controls itself.
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(
                        Window.GetWindow(this),
                        LVl1ICbeCsX,
                        SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Information,
                        MessageBoxResult.OK);
                }
            }
            catch (Exception ex)
            {
                // Three fixed strings and the exception message are passed to the error log;
                // nothing is shown to the user on this path.
                clsFuncs.WriteErrorLog(
                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169226),
                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169242),
                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1169296),
                    ex.Message);
            }
        }
        /// <summary>
        /// 用來 儲存選項到 Client，目前只有 Keylock
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ClientUpdateDevice_Keylock(int idDevice, string deviceName,  Keylock dtDevice)
        {
            // On failure only a message box is shown; the method returns nothing, so the calling
            // flow cannot tell that the store failed and goes on to audit and activation.
            if (!clsFuncs.StoreDeviceInfoToDB_keylock(idDevice, deviceName, dtDevice))
            {
                this.Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(
                    Window.GetWindow(this),
                    LVl1ICbeCsX,
                    SystemSettings.SoftwareName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// The functions use to store selections to client
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ClientUpdateDevice_USB_Stand(int idDevice, string deviceName, string serialNo, string machineSN, string model)
        {
            // The serial and machine serial arrive from the IP and port boxes in the USB and
            // BRASARIX flows, and the model is empty or fixed depending on the caller.
            if (!clsFuncs.StoreDeviceInfoToDB_Stand_USB(idDevice, deviceName, serialNo, machineSN, model))
            {
                this.Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(
                    Window.GetWindow(this),
                    LVl1ICbeCsX,
                    SystemSettings.SoftwareName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// The functions use for checking device info is valid or not
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected System.Data.DataTable CheckDeviceAbleToConnect(String ipaddress, int port, String serialport, String baudrate, String commkey, int communicationmode, int machineNo, bool isPortForwarding)
        {
            // The connection check runs on a worker thread, while this method stays on the calling
            // thread until the worker has finished.
            BackgroundWorker worker = new BackgroundWorker();
            // The combo value is read here, before the worker starts, because WPF controls may
            // only be read on the thread that owns them; the handler below uses only this captured
            // flag.
            bool bIsIngressus = clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsConst.CommunicationMode.AdapterType_Ingressus;
            System.Data.DataTable tmpDataTableSum = null;
            worker.DoWork += delegate 
            {
                // The result is written to the captured local, which both the completed handler
                // and the return statement read.
                tmpDataTableSum = clsFuncs.ConnectDeviceToCheck(ipaddress, port, serialport, baudrate, commkey, machineNo, isPortForwarding, bIsIngressus);
            };
            worker.RunWorkerCompleted += delegate
            {
                // This handler is raised on the calling thread after DoWork ends; it only updates
                // status and controls and leaves the result unchanged.
                System.Data.DataTable dtData = tmpDataTableSum;
                // A null table means the check failed. The method then unlocks the form itself,
                // while a non-null result leaves it locked for the caller's next step.
                if (dtData == null)
                {
                    ShowCurrentStatus(clsMLTranslation.TranslateInvalidDevice, true);
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;
                }
                else
                {
                    ShowCurrentStatus(clsMLTranslation.TranslateConfigureFinish, false);
                }
            };
            worker.RunWorkerAsync();
            // The loop polls every 500 ms and calls DoEvents between sleeps. For example, a check
            // that takes 1.2 s is seen as finished on the third poll, at about 1.5 s.
            while (worker.IsBusy)
            {
                Thread.Sleep(500);
                DoEvents();
            }

            // Returns the same table the completed handler tested, or null after a failed check,
            // so callers must test for null before using it.
            return tmpDataTableSum;
        }


        #endregion
    }
}

/*
 * Handles the fallback paths of the add-device window when a device could not be reached or
 * confirmed, plus the product-key, keylock and browse controls of the same window. Each of the
 * three *_Failed methods asks the user whether to go ahead. On Yes it stores or updates the
 * device, sets its status, writes an audit entry and refreshes the device tree. Every return path
 * re-enables the form through EnableControl(true) and restores the arrow cursor.
 * ScanWholeNetworkDevice_Keylock searches drive letters for a license file and keeps the drive and
 * folder of the last hit in Bmp1IMpvwrg and TM51IAV9fxo, so the next scan resumes after it.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for wAddDevice.xaml
    /// </summary>
    public partial class wAddDevice : DXWindow
    {
        #region Private Methods
        /// <summary>
        /// Asks whether to store a device that failed to connect and returns true only when a row
        /// was created. It returns false when the user declines or the insert yields 0.
        /// </summary>
        protected bool InsertDevice_ConnectFailed(string ipaddress, string url, int port, string serialport, string Baudrate, string devicename, int communicationMode, string commkey, int machineno)
        {
            // Reset before prompting so the question is not shown under a busy cursor; it becomes
            // Wait again only after the user answers Yes.
            this.Cursor = Cursors.Arrow;

            string msg = string.Empty;
            // Keylock mode builds the prompt from three parts, adding the add-anyway question; all
            // other modes use one combined TCP/IP-serial message.
            if (communicationMode == (int)clsConst.CommunicationMode.KeyLock)
            {
                msg = clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual(Message.System_Connection_Connected_Failed)) + Message.Common_DoAdd + clsFuncs.PopulateMultilangual(Message.Common_AnywayDoYouWantToContinueThis);
            }
            else
            {
                msg = clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual(Message.System_Connection_Connected_Failed_TCPIP_Serial));
            }
            if (MainWindow.ShowMessageBox(msg, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                this.Cursor = Cursors.Wait;
                // With showMessageBox true this shows wD51ITHjnVX in an OK box, which blocks until
                // dismissed, before any storing starts.
                ShowCurrentStatus(wD51ITHjnVX, true);
                long result = 0;
                // Device type 1 passes 1 as the tenth argument of the insert call; every other
                // type passes 0.
                if (clsCommon.ToInt(cboDeviceType.EditValue) == 1)
                {
                    // Element 0 of the selected tree node's object[] Tag decides the call. For
                    // example, a Tag of {0, …} calls clsFuncs.InsertDevice, while {5, …} calls
                    // InsertDevice_WithDeviceGroup with 5 as the last argument.
                    if(clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) == 0)
                        result = clsFuncs.InsertDevice(ipaddress, url, port, serialport, Baudrate, devicename, communicationMode, commkey, "", 1, "");
                    else
                        result = Function.InsertDevice_WithDeviceGroup(ipaddress, url, port, serialport, Baudrate, devicename, communicationMode, commkey, "", 1, "", clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()));
                }
                else
                {
                    if (clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) == 0)
                        result = clsFuncs.InsertDevice(ipaddress, url, port, serialport, Baudrate, devicename, communicationMode, commkey, "", 0, "");
                    else
                        result = Function.InsertDevice_WithDeviceGroup(ipaddress, url, port, serialport, Baudrate, devicename, communicationMode, commkey, "", 0, "", clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()));
                }
                // A nonzero result is the new device id and feeds the follow-up calls, so they run
                // only after the row exists. Zero is treated as a failed insert.
                if (result != 0)
                {
                    // Status is set first and sync-time/port-forwarding flags second; the audit
                    // entry then reads the serial number back through the same id. The checkbox
                    // states are read through .Value.
                    clsFuncs.InsertDeviceStatus(result, (int)clsConst.Status.Normal);
                    clsFuncs.UpdateDeviceSyncTimeAndPortForwarding(result, chkAutoSynTime.IsChecked.Value, chkPortForwarding.IsChecked.Value);

                    //audit trail
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ck_device.ToString(), Message.Audit_Add, result.ToString(), devicename, string.Empty, clsFuncs.GetSerialNoByIdDevice(result.ToString()), string.Empty, Message.Common_SoftwareName);
                    //audit trail end

                    RefreshParentPanelTree();
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;                    
                    return true;
                }
                else
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;
                    // On failure the form is re-enabled before the OK box shows LVl1ICbeCsX, so
                    // the user can edit and retry after dismissing it.
                    MainWindow.ShowMessageBox(Window.GetWindow(this), LVl1ICbeCsX, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            else
            {
                EnableControl(true);
                this.Cursor = Cursors.Arrow;
                return false;
            }
        }

        /// <summary>
        /// Fallback for a device that was not confirmed as received. An empty deviceId inserts a
        /// new device, while a non-empty one updates the existing record through
        /// UpdateAwdmsDeviceIngress.
        /// </summary>
        protected bool InsertDeviceAwdms_Failed(string serialNo, string deviceName, string deviceGroup, string deviceId)
        {
            this.Cursor = Cursors.Arrow;

            string msg = clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual(Message.System_MakingSure_SoftwareReceiving_Device_NotInsert));
            if (MainWindow.ShowMessageBox(msg, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                this.Cursor = Cursors.Wait;
                ShowCurrentStatus(wD51ITHjnVX, true);

                // Only the insert branch sets the status and writes an audit entry; the update
                // branch just refreshes the tree on success.
                if (string.IsNullOrEmpty(deviceId))
                {
                    // As in InsertDevice_ConnectFailed, a result of 0 counts as failure and any
                    // other value is the new device id.
                    long result = Function.InsertAwdmsDeviceIntoIngress(serialNo, deviceName, deviceGroup);
                    if (result != 0)
                    {
                        clsFuncs.InsertDeviceStatus(result, (int)clsConst.Status.Normal);

                        //audit trail
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ck_device.ToString(), Message.Audit_UpdateAwdms, result.ToString(), deviceName, string.Empty, clsFuncs.GetSerialNoByIdDevice(result.ToString()), string.Empty, Message.Common_SoftwareName);
                        //audit trail end

                        RefreshParentPanelTree();
                        EnableControl(true);
                        this.Cursor = Cursors.Arrow;
                        return true;
                    }
                    else
                    {
                        EnableControl(true);
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(Window.GetWindow(this), LVl1ICbeCsX, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                }
                else
                {
                    // The update reports success as a bool, and the same LVl1ICbeCsX message box
                    // as the insert branch is shown on false.
                    if (Function.UpdateAwdmsDeviceIngress(deviceId, deviceName, deviceGroup))
                    {
                        RefreshParentPanelTree();
                        EnableControl(true);
                        this.Cursor = Cursors.Arrow;
                        return true;
                    }
                    else
                    {
                        EnableControl(true);
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(Window.GetWindow(this), LVl1ICbeCsX, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                }                
            }
            else
            {
                EnableControl(true);
                this.Cursor = Cursors.Arrow;
                return false;
            }
        }

        /// <summary>
        /// Here the device record already exists under deviceId, so Yes only sets its status to
        /// Normal and audits it, with no insert call. No hands the id to DeleteAwdmsAttDevice
        /// before returning false.
        /// </summary>
        protected bool InsertDeviceAwdmsAtt_Failed(string deviceId, string deviceName)
        {
            this.Cursor = Cursors.Arrow;

            string msg = clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual(Message.System_MakingSure_DeviceInserted));
            if (MainWindow.ShowMessageBox(msg, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                this.Cursor = Cursors.Wait;
                ShowCurrentStatus(wD51ITHjnVX, true);

                // An empty id on the Yes path is reported with the LVl1ICbeCsX box and returns
                // false.
                if (!string.IsNullOrEmpty(deviceId))
                {
                    // The string id is turned into a long so it can key the status and audit calls
                    // the same way the other two methods use their insert result.
                    long result = clsCommon.ToLong(deviceId);
                    clsFuncs.InsertDeviceStatus(result, (int)clsConst.Status.Normal);

                    //audit trail
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ck_device.ToString(), Message.Audit_Add_Att, result.ToString(), deviceName, string.Empty, clsFuncs.GetSerialNoByIdDevice(result.ToString()), string.Empty, Message.Common_SoftwareName);
                    //audit trail end

                    RefreshParentPanelTree();
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;
                    return true;
                }
                else
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(Window.GetWindow(this), LVl1ICbeCsX, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            else
            {
                // This runs whatever deviceId holds, including an empty string.
                Function.DeleteAwdmsAttDevice(deviceId);
                EnableControl(true);
                this.Cursor = Cursors.Arrow;
                return false;
            }
        }

        /// <summary>
        /// Reloads the device tree only when the current module is device management and its dock
        /// item really holds a DeviceManagement; otherwise it does nothing.
        /// </summary>
        protected void RefreshParentPanelTree()
        {
            if (IngressLib.SystemSettings.ModuleName == Message.System_ModuleName_DeviceManagement)
            {
                DeviceManagement deviceManagement = MainWindow.dockItem_DeviceManagement.Content as DeviceManagement;
                if (deviceManagement != null)
                    deviceManagement.ReloadTreeView_AfterStoreDetails(false);
            }
        }

        /// <summary>
        /// Either shows txt in a blocking OK box or writes it to the status label. Any exception
        /// from either path is swallowed, so a status failure never interrupts the caller.
        /// </summary>
        protected void ShowCurrentStatus(string txt, bool showMessageBox = false)
        {
            try
            {
                if (showMessageBox)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), txt, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                else
                {
                    txtStatus.Text = txt;
                    // Without this the label would not repaint until the long synchronous work on
                    // the UI thread returns.
                    DoEvents();
                }
            }
            catch { }
        }

        /// <summary>
        /// Invoking an empty delegate at Background priority blocks until the dispatcher has run
        /// the pending higher-priority work, such as layout, rendering and input, which lets the UI
        /// update mid-operation.
        /// </summary>
        protected void DoEvents()
        {

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        /// <summary>
        /// A checked Q-connection box hides the product-key row.
        /// </summary>
        private void chkQConnection_Checked(object sender, RoutedEventArgs e)
        {
            ShowProductKeyControlEnabledState(false);
        }

        private void chkQConnection_Unchecked(object sender, RoutedEventArgs e)
        {
            // An unchecked box shows the key row again and puts the caret in the first key part so
            // typing can start at once.
            ShowProductKeyControlEnabledState(true);
            txtKey1.Focus();
        }

        /// <summary>
        /// All three key boxes are enabled on every call; only their visibility and that of the
        /// three labels depend on show. Errors are swallowed.
        /// </summary>
        protected void ShowProductKeyControlEnabledState(bool show)
        {
            try
            {
                txtKey1.IsEnabled = true;
                txtKey2.IsEnabled = true;
                txtKey3.IsEnabled = true;

                if (show)
                {
                    txtKey1.Visibility = Visibility.Visible;
                    txtKey2.Visibility = Visibility.Visible;
                    txtKey3.Visibility = Visibility.Visible;
                    lblProductKey.Visibility = Visibility.Visible;
                    lblD1.Visibility = Visibility.Visible;
                    lblD2.Visibility = Visibility.Visible;
                }
                else
                {                    
                    lblD2.Visibility = Visibility.Collapsed;
                    lblD1.Visibility = Visibility.Collapsed;
                    lblProductKey.Visibility = Visibility.Collapsed;
                    txtKey1.Visibility = Visibility.Collapsed;
                    txtKey2.Visibility = Visibility.Collapsed;
                    txtKey3.Visibility = Visibility.Collapsed;
                }
            }
            catch { }
        }

        /// <summary>
        /// Moves focus to the next part once the first is full, so a key can be typed in one go;
        /// txtKey2 does the same toward txtKey3.
        /// </summary>
        private void txtKey1_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtKey1.Text.Length == txtKey1.MaxLength)
                txtKey2.Focus();
        }

        private void txtKey2_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtKey2.Text.Length == txtKey2.MaxLength)
                txtKey3.Focus();

        }

        /// <summary>
        /// Pasting a dash-separated key spreads it across the three boxes. For example,
        /// "ABCD-EFGH-IJKL" splits into three parts that fill txtKey1 to txtKey3, and the normal
        /// paste is cancelled.
        /// </summary>
        private void txtKey_OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            try
            {
                if (e.DataObject.GetDataPresent(typeof(String)))
                {
                    String text = (String)e.DataObject.GetData(typeof(String));
                    String[] txtSplit = text.Split('-');
                    // Any other number of parts, such as text without dashes, falls through to the
                    // default paste into the focused box.
                    if (txtSplit.Length == 3)
                    {                        
                        txtKey1.Text = txtSplit[0];
                        txtKey2.Text = txtSplit[1];
                        txtKey3.Text = txtSplit[2];
                        e.CancelCommand();
                    }
                }
            }
            catch { }
        }

        private void cboDeviceType_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ShowDeviceTypeControl();
        }

        /// <summary>
        /// Called on every device-type change; its body is empty, so selection changes have no
        /// effect here.
        /// </summary>
        protected void ShowDeviceTypeControl()
        {
        }

        /// <summary>
        /// state toggles the commkey, auto-sync, communication-mode and port controls. txtIP is
        /// cleared on every call whatever the device type.
        /// </summary>
        protected void ShowKeylockControl(bool state)
        {
            txtCommkey.IsEnabled = state;
            chkAutoSynTime.IsEnabled = state;            
            cboCommunicationMode.IsEnabled = state;
            txtPort.IsEnabled = state;
            txtIP.Text = string.Empty;
        
            // Web devices keep the address box editable, hide both browse and scan buttons and
            // collapse the rdfQC row to zero height.
            if (clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsConst.Device_Type.Web)
            {
                txtIP.IsReadOnly = false;
                btnBrowse.Visibility = Visibility.Collapsed;
                btnScanKeylock.Visibility = Visibility.Collapsed;

                ShowCommunicationMode();
                txtIP.Width = 200;   
                rdfQC.Height = new GridLength(0);               
            }
            else
            {
                // For other types the address box becomes read-only when state is false. The
                // browse and scan buttons then appear, and the box shrinks from 200 to 160 to make
                // room. Every branch ends by calling ShowCommunicationMode.
                txtIP.IsReadOnly = !state;
                if (state)
                {
                    btnBrowse.Visibility = Visibility.Collapsed;
                    btnScanKeylock.Visibility = Visibility.Collapsed;
                    txtIP.Width = 200;

                    lblQConn.Visibility = Visibility.Visible;
                    rdfQC.Height = new GridLength(30);

                    ShowCommunicationMode();
                }
                else
                {
                    btnBrowse.Visibility = Visibility.Visible;
                    btnScanKeylock.Visibility = Visibility.Visible;
                    txtIP.Width = 160;
                    
                    lblQConn.Visibility = Visibility.Hidden;
                    rdfQC.Height = new GridLength(30);

                    ShowCommunicationMode();
                }
            }
        }

        /// <summary>
        /// Opens a folder picker rooted at My Computer and preselects the current address text.
        /// Only OK writes the chosen path back into txtIP; any error is swallowed.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                dialog.ShowNewFolderButton = false;                
                dialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
                dialog.SelectedPath = txtIP.Text.Trim();
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtIP.Text = dialog.SelectedPath;
                }                
            }
            catch { }
        }

        private void btnScanKeylock_Click(object sender, RoutedEventArgs e)
        {
            ScanWholeNetworkDevice_Keylock();
        }

        /// <summary>
        /// Scans drive letters for a license file under numbered folders mp\1 to mp\999. On success
        /// it writes the folder path into txtIP, otherwise it shows a not-found message; unexpected
        /// errors are only logged.
        /// </summary>
        protected void ScanWholeNetworkDevice_Keylock()
        {
            this.Cursor = Cursors.Wait;
            DoEvents();            
            
            Keylock keylock = null;
            bool ddrive = false;
            string dPath = string.Empty;
            
            try
            {
                // The scan starts at the stored drive letter, not at A, so drives before it are
                // never checked in this pass.
                for (char chr = Bmp1IMpvwrg; chr <= 'Z'; chr++)
                {
                    dPath = chr + ":";
                    if (System.IO.Directory.Exists(dPath))
                    {                     
                        int iStart = 1;
                        // Resumes after the last hit. If an earlier scan stored 'E' and 3, this
                        // pass starts at E:\mp\4\, then checks F through Z from folder 1.
                        if (Bmp1IMpvwrg == chr) iStart = TM51IAV9fxo + 1;
                        for (int j = iStart; j <= 999; j++)
                        {
                            // Builds a folder path such as "E:\mp\7\", which is kept in dPath and
                            // becomes the result if that folder matches.
                            dPath = chr + ":\\mp\\" + j + "\\";
                            try
                            {                                
                                keylock = clsCommon.GetKeyLockInfo(dPath + "Victory.lic");
                                if (keylock != null)
                                {
                                    // A file only counts when it yields a Manufacturer and a
                                    // non-empty SerialNo; otherwise the scan moves to the next
                                    // folder.
                                    if (keylock.Manufacturer != null && keylock.SerialNo != string.Empty)
                                    {
                                        // Remembers the drive (upper-cased) and folder number so
                                        // the next call continues from here instead of finding the
                                        // same file again.
                                        Bmp1IMpvwrg = char.ToUpper(chr);
                                        TM51IAV9fxo = j;
                                        ddrive = true;
                                        break;
                                    }
                                }
                            }
                            catch { }
                        }
                        // The inner break only leaves the folder loop; this one stops the drive
                        // loop once a match is found.
                        if (ddrive) break;
                    }
                    else
                    {
                        // Missing drives are cheap to skip, so the UI is pumped here to stay
                        // responsive during the long scan.
                        DoEvents();
                    }
                }

                //if container file not found, then read from k to z first.
                if (!ddrive && txtIP.Text.Trim() != string.Empty)
                {
                    char[] ddrives = "KLMNOPQRSTUVWXYZ".ToCharArray();
                    foreach (char ddrive1 in ddrives)
                    {                                             
                        dPath = ddrive1 + ":";
                        if (System.IO.Directory.Exists(dPath))
                        {                            
                            for (int j = 1; j <= 999; j++)
                            {
                                dPath = ddrive1 + ":\\mp\\" + j + "\\";
                                try
                                {                                    
                                    keylock = clsCommon.GetKeyLockInfo(dPath + "Victory.lic");
                                    if (keylock != null)
                                    {
                                        if (keylock.Manufacturer != null && keylock.SerialNo != string.Empty)
                                        {
                                            // Unlike the first pass, the letter comes from an
                                            // upper-case list and is stored without conversion.
                                            Bmp1IMpvwrg = ddrive1;
                                            TM51IAV9fxo = j;
                                            ddrive = true;
                                            break;
                                        }
                                    }
                                }
                                catch { }
                            }
                            if (ddrive) break;
                        }
                        else
                        {
                            DoEvents();
                        }
                    }                    
                }

                // dPath still holds the matched folder here, because both loops break right after
                // assigning it.
                if (ddrive)
                {
                    txtIP.Text = dPath;
                    this.Cursor = Cursors.Arrow;
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Message.DeviceManagement_NotFind_KeylockDevice), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-folder reads are written to the error log only; the
                // user sees no message.
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog("ScanWholeNetworkDevice_Keylock()", Message.System_WADD, Message.Error_CommunicationError, ex.Message);
            }            
        }
        #endregion
    }
}

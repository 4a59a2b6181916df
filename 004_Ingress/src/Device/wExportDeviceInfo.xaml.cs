/*
 * Exports a device's details to a text file the user picks. On Export, if the selected device is
 * enabled and connected, the code first refreshes the stored info from the device and then reads
 * the export row back from the database. It turns that row into labelled lines and writes them to
 * the chosen path. A standalone device is queried on a BackgroundWorker while the UI thread waits
 * and pumps the dispatcher; for a controller the code sends a server command or downloads its info
 * into the database. Status messages are appended with timestamps to a log box. The serial number
 * and name passed in are only displayed; every query uses MainWindow.selectedNodeID.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Diagnostics;
using AppLib.lib;
using AppLib.core;
using AppLib.IngressLib;
using Cursors = System.Windows.Input.Cursors;
namespace Ingress.Device
{
    public partial class wExportDeviceInfo : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Set to true only when a connected device's info is being refreshed, and reset at the end
        /// of the export click. While it is set, Window_Closing cancels closing. This matters
        /// because DoEvents keeps the window responsive during the refresh, so the user can still
        /// try to close it.
        /// </summary>
        bool bIsProcessing = false;

        public wExportDeviceInfo(string serialno, string devicename)
        {
            InitializeComponent();
            txtSerialNo.Text = serialno;
            txtDeviceName.Text = devicename;
            // Runs after InitializeComponent, because the label and button controls must already
            // exist before their text can be set.
            PopulateMultilangual();
        }
        protected void PopulateMultilangual()
        {
            lblDeviceName.Text = clsFuncs.PopulateMultilangual("@Lbl_Name");
            lblSerial.Text = clsFuncs.PopulateMultilangual("@Lbl_SerialNo");
            Title = clsFuncs.PopulateMultilangual("@Lbl_ExportDeviceInfo");
            lblExport.Text = clsFuncs.PopulateMultilangual("@Lbl_ExportTo_Title");
            btnExport.Content = clsFuncs.PopulateMultilangual("@Btn_Export");
        }
        /// <summary>
        /// Only an OK result changes txtPath. A cancelled dialog or any exception leaves the
        /// previous path as it was.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var saveFileDialog1 = new SaveFileDialog())
                {
                    saveFileDialog1.Filter = "Text Files|*.txt|All Files|*.*";
                    saveFileDialog1.Title = SystemSettings.SoftwareName;
                    if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        txtPath.Text = saveFileDialog1.FileName;
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Order of work: validate the path, optionally refresh the device info, read the export
        /// row, write the file, then offer to open it. A device that is not connected is still
        /// exported from whatever data is already stored.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // A blank or whitespace-only path stops here, before any device or database work.
            if(txtPath.Text.Trim() == "")
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("@Msg_UpdateInfoPath"), MessageBoxImage.Exclamation);
                return;
            }
            try
            {
                this.Cursor = Cursors.Wait;
                if (clsFuncs.IsDeviceEnabledAndConnected(MainWindow.selectedNodeID.ToString()))
                {
                    // Blocks only when the device has an activation key and IsValidDevice fails; a
                    // device with no key passes. This return skips the cursor reset at the end of
                    // the method, so the cursor is restored just above.
                    if (clsFuncs.GetDeviceActivationKey(MainWindow.selectedNodeID.ToString()) != string.Empty && clsFuncs.IsValidDevice(MainWindow.selectedNodeID) == false)
                    {
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("@Msg_DeviceNotOwned"), MessageBoxImage.Exclamation);
                        return;
                    }

                    bIsProcessing = true;
                    ShowCurrentUpdateStatus(clsFuncs.PopulateMultilangual("@Lbl_UpdatingDeviceInfo"));
                    ShowCurrentUpdateStatus(clsFuncs.PopulateMultilangual("@Msg_PleaseWait"));
                    // UpdateDeviceInfo logs and swallows its own errors, so the export below still
                    // runs on the previously stored data.
                    UpdateDeviceInfo();
                }
                else
                {
                    ShowCurrentUpdateStatus(clsFuncs.PopulateMultilangual("@Msg_DeviceNotConnected"));
                }

                // Only the first row is used; with no rows, a failure message is shown and no file
                // is written.
                using (DataTable dt = clsFuncs.GetDeviceExportInfo(MainWindow.selectedNodeID))
                {
                    if (dt.Rows.Count > 0)
                    {
                        ShowCurrentUpdateStatus(clsFuncs.PopulateMultilangual("@Msg_ExportInProgress"));

                        #region device info

                        string lastdatasync = dt.Rows[0]["LastDataSync"].ToString();
                        // An empty LastDataSync is written as empty rather than passed to the date
                        // formatter.
                        if (lastdatasync != string.Empty)
                        {
                            lastdatasync = clsCommon.ToDateTimeFormatByCalendarType(lastdatasync);
                        }
                        StringBuilder data = new StringBuilder();
                        data.AppendLine(GetMultilangual("@Lbl_IPAddress") + ": " + clsFuncs.GetIPAddressDisplay(dt.Rows[0]["IPAddress"].ToString(), dt.Rows[0]["URL"].ToString()));
                        data.AppendLine(GetMultilangual("@Lbl_SerialNo") + ": " + dt.Rows[0]["SerialNo"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_ControllerSN") + ": " + dt.Rows[0]["ControllerSN"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_Model") + ": " + dt.Rows[0]["Model"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_LastDataSync") + ": " + lastdatasync);
                        data.AppendLine(GetMultilangual("@Lbl_FirmwareVersion") + ": " + dt.Rows[0]["FirmwareVersion"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_SDKVersion") + ": " + clsFuncs.GetSDKVersion());
                        data.AppendLine(GetMultilangual("@Lbl_ProductTime") + ": " + dt.Rows[0]["ProductTime"].ToString());
                        // These three fields map the exact string "-1" to Yes and any other value,
                        // for example "0", to No. Every other count is written as stored.
                        data.AppendLine(GetMultilangual("@Lbl_AdministratorCount") + ": " + (dt.Rows[0]["AdministratorCount"].ToString()=="-1" ? clsLanguage.YesNo_Yes:clsLanguage.YesNo_No));
                        data.AppendLine(GetMultilangual("@Lbl_UserCount") + ": " + (dt.Rows[0]["UserCount"].ToString() == "-1" ? clsLanguage.YesNo_Yes : clsLanguage.YesNo_No));
                        data.AppendLine(GetMultilangual("@Lbl_PasswordCount") + ": " + (dt.Rows[0]["PasswordCount"].ToString() == "-1" ? clsLanguage.YesNo_Yes : clsLanguage.YesNo_No));
                        data.AppendLine(GetMultilangual("@Lbl_AttendanceCount") + ": " + dt.Rows[0]["AttendanceCount"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_ManagerCount") + ": " + dt.Rows[0]["ManagerCount"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_FaceCount") + ": " + dt.Rows[0]["FaceCount"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_FingerCount") + ": " + dt.Rows[0]["FingerCount"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_CardCount") + ": " + dt.Rows[0]["CardCount"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_1PalmCount") + ": " + dt.Rows[0]["PalmCount"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_TotalUserCount") + ": " + dt.Rows[0]["TotalUserCount"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_InputCount") + ": " + dt.Rows[0]["InputCount"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_OutputCount") + ": " + dt.Rows[0]["OutputCount"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_AlarmCount") + ": " + dt.Rows[0]["AlarmCount"].ToString());
                        data.AppendLine(GetMultilangual("@Lbl_AlarmLogCount") + ": " + dt.Rows[0]["AlarmLogCount"].ToString());

                        string path = txtPath.Text.Trim();
                        // Creating the directory first lets the export go to a folder that does
                        // not exist yet. StreamWriter then overwrites any existing file at that
                        // path.
                        System.IO.FileInfo fi = new System.IO.FileInfo(path);
                        fi.Directory.Create();
                        using (StreamWriter wtr = new StreamWriter(path))
                        {
                            wtr.Write(data.ToString());
                            wtr.Flush();
                            wtr.Close();
                            // The cursor is reset before the Yes/No prompt so the wait cursor does
                            // not show while the user answers.
                            this.Cursor = Cursors.Arrow;
                            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("@Msg_OpenExportFile"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                Process.Start(path);
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(clsFuncs.PopulateMultilangual("@Msg_ExportUpdateInfoFailed"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the export, including a file write failure, ends up here with
                // its message in the status box; the flag and cursor are reset below in every
                // case.
                ShowCurrentUpdateStatus(clsFuncs.PopulateMultilangual("@Msg_UpdateFailed"));
                ShowCurrentUpdateStatus(ex.Message);
            }
            bIsProcessing = false;
            this.Cursor = Cursors.Arrow;
        }
        protected string GetMultilangual(string str)
        {
            return clsFuncs.PopulateMultilangual(str);
        }
        /// <summary>
        /// Reads the stored connection settings for the selected node and resolves the address to
        /// use from the IP and URL. It sends the device to the standalone or controller path, then
        /// writes an audit record. Failures go to the error log, not to the status box.
        /// </summary>
        protected void UpdateDeviceInfo()
        {
            try
            {
                using (DataTable dt = clsFuncs.GetConnectDeviceBasicInfo(MainWindow.selectedNodeID.ToString()))
                {
                    if (dt.Rows.Count > 0)
                    {
                        int idDevice = clsCommon.ToInt(dt.Rows[0]["IDNo"].ToString());
                        string devicename = dt.Rows[0]["Name"].ToString();
                        string ipaddress = dt.Rows[0]["IPAddress"].ToString();
                        string url = dt.Rows[0]["URL"].ToString();
                        int port = clsCommon.ToInt(dt.Rows[0]["Port"].ToString());
                        string serialport = dt.Rows[0]["SerialPort"].ToString();
                        string Baudrate = dt.Rows[0]["BaudRate"].ToString();
                        int communicationmode = clsCommon.ToInt(dt.Rows[0]["CommunicationMode"].ToString());
                        string commkey = dt.Rows[0]["CommKey"].ToString();
                        int machineno = clsCommon.ToInt(dt.Rows[0]["MachineNo"].ToString());
                        string portforwarding = dt.Rows[0]["PortForwarding"].ToString();

                        ipaddress = clsFuncs.ResolveDeviceIPAddress(ipaddress, url);
                        // Only the exact value "STANDALONE" selects the standalone path; every
                        // other mode, including empty, is treated as a controller.
                        if (dt.Rows[0]["DeviceMode"].ToString() == "STANDALONE")
                        {
                            UpdateStandAloneInfo(idDevice, ipaddress, url, port, serialport, Baudrate, communicationmode, commkey, machineno, portforwarding);
                        }
                        else
                        {
                            UpdateControllerInfo(idDevice,devicename, ipaddress, url, port, serialport, Baudrate, communicationmode, commkey, machineno);
                        }
                        // Reads element 1 of the selected node's Tag as an object array. If the
                        // Tag has another shape, the exception lands in the catch below and no
                        // audit record is written.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Reports.ToString(), "ExportDeviceInfo", MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "",
                        "UpdateDeviceInfo-ExportToFile");
                    }
                }
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog("ExportDeviceInfo", "UpdateDeviceInfo", "", ex.Message);
            }
        }
        /// <summary>
        /// Fetches fresh info from the terminal and stores it in the database. Storing is skipped
        /// only when the activation check fails for the returned controller serial and the device
        /// also has an activation key; a device with no key is stored even if the check fails. All
        /// errors are silently ignored.
        /// </summary>
        protected void UpdateStandAloneInfo(int idDevice, string ipaddress, string url, int port, string serialport, string Baudrate, int communicationmode, string commkey, int machineno, string portforwarding)
        {
            try
            {
                using (DataTable dt = GetDeviceInfo(ipaddress, port, serialport, Baudrate, communicationmode, commkey, machineno, portforwarding))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string controllersn = dt.Rows[0]["ControllerSN"].ToString();
                        if (clsFuncs.IsDeviceActivationValid(idDevice, controllersn) == false)
                        {
                            if (clsFuncs.GetDeviceActivationKey(idDevice.ToString()) != "")
                            {
                                return;
                            }
                        }

                        clsFuncs.StoreDeviceInfoToDB(idDevice, communicationmode, dt);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Runs the terminal query on a BackgroundWorker and blocks the caller in a polling loop
        /// that pumps the dispatcher, so the window keeps repainting and status lines appear.
        /// Returns null when the device is unreachable or returned nothing.
        /// </summary>
        protected DataTable GetDeviceInfo(string ipaddress, int port, string serialport, string Baudrate, int communicationmode, string commkey, int machineno, string portforwarding)
        {
            bool isConnected = true;
            bool bIsPortForwarding = false;
            DataTable dtData = null;
            var worker = new BackgroundWorker();
            worker.DoWork += (s, args) =>
            {
                // Mode 0 with no port forwarding is pinged first. Mode 0 with port forwarding
                // skips the ping and passes the forwarding flag instead. Any other mode goes
                // straight to the query.
                if (communicationmode == 0)
                {
                    if (portforwarding == string.Empty)
                    {
                        //If connection mode is TCP/IP
                        if (!clsFuncs.IsDeviceConnected_ping(ipaddress))
                        {
                            // A failed ping leaves args.Result unset, so dtData stays null and
                            // UpdateStandAloneInfo's null check skips storing.
                            isConnected = false;
                        }
                    }
                    else
                    {
                        bIsPortForwarding = true;
                    }
                }
                if (isConnected)
                {
                    args.Result = clsFuncs.GetDeviceInfoFromTerminal(ipaddress, port, serialport, Baudrate, communicationmode, commkey, machineno, bIsPortForwarding, false, false);
                }
            };
            worker.RunWorkerCompleted += (s, args) =>
            {
                // This handler is delivered through the UI dispatcher, which is why the wait loop
                // below must pump with DoEvents rather than only sleep.
                dtData = args.Result as DataTable;
            };
            worker.RunWorkerAsync();
            //wait for background worker to complete
            while (worker.IsBusy)
            {
                // Polling every 500 ms means the method can return up to about half a second after
                // the worker finishes.
                Thread.Sleep(500);
                DoEvents();
            }
            return dtData;
        }
        /// <summary>
        /// If the device is enabled and connected, asks the server to refresh the controller info
        /// through a call that blocks the client UI. Otherwise it downloads the info straight into
        /// the database. The check here uses idDevice, while the caller checked selectedNodeID.
        /// Errors are silently ignored.
        /// </summary>
        protected void UpdateControllerInfo(int idDevice,string devicename, string ipaddress, string url, int port, string serialport, string Baudrate, int communicationmode, string commkey, int machineno)
        {
            try
            {
                if (clsFuncs.IsDeviceEnabledAndConnected(idDevice.ToString()))
                {
                    //Only controller need to use
                    string query = Client.Client_UpdateControllerInfo(MainWindow.selectedNodeID, "");
                    MainWindow.SendCommandToServer_BlockClientUI(query);
                }
                else
                {
                    clsFuncs.DownloadIngressusInfoToDB_NoCreateDoor(idDevice, devicename, ipaddress, url, port, serialport, Baudrate, communicationmode, commkey, machineno);
                }
            }
            catch { }
        }
        /// <summary>
        /// Delegate type used to marshal ShowCurrentUpdateStatus back onto the window's dispatcher.
        /// </summary>
        delegate void UpdateCurrentUpdateStatus(string msg);
        /// <summary>
        /// Off the UI thread it queues itself asynchronously and returns at once; messages posted
        /// at the same priority keep their order. On the UI thread it appends one timestamped line,
        /// scrolls to the end and pumps the dispatcher so the line shows even during long
        /// synchronous work.
        /// </summary>
        protected void ShowCurrentUpdateStatus(string msg)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateCurrentUpdateStatus(ShowCurrentUpdateStatus), msg);
                return;
            }

            try
            {
                string serveretime = clsCommon.ToDateTimeFormatByCalendarType(DateTime.Now);
                txtStatus.Text += serveretime + " " + msg + Environment.NewLine;
                txtStatus.ScrollToEnd();
                DoEvents();
            }
            catch { }
        }
        /// <summary>
        /// A synchronous Invoke of an empty delegate at Background priority returns only after
        /// pending higher-priority work, such as rendering and input, has run. It uses the
        /// application's dispatcher, not this window's.
        /// </summary>
        protected void DoEvents()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate { }));
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling here keeps the window open while a refresh is running.
            if (bIsProcessing)
            {
                e.Cancel = true;
            }
        }
    }
}

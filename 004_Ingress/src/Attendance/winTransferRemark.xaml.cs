/*
 * Lets the user download remarks (work codes) from the grid into the local database, or upload
 * selected remarks to attendance devices and optionally to an ADMS server. LoadUI must run first:
 * it sets the mode string that btnNext_Click, EnableForm and the completion logic switch on, and
 * it adds either a downloadRemark or an uploadRemark control to the window. A download walks the
 * checked grid rows on the UI thread and writes each code and name through clsSQL. An upload
 * collects checked rows into a table, then a BackgroundWorker pushes them to each selected device,
 * one at a time or in parallel, and then to ADMS. Progress reaches the bar through the dispatcher.
 */
using System;
using System.Data;
using System.Windows.Controls;
using System.Collections.Generic;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using System.Web;
using System.Net.NetworkInformation;
using zkemkeeper;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.model;
using System.Windows;
using System.ComponentModel;
using DevExpress.Xpf.Charts;
using System.Data.OleDb;
using System.Threading;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winTransferRemark.xaml
    /// </summary>
    public partial class winTransferRemark : DevExpress.Xpf.Core.DXWindow
    {
        #region Variables

        /// <summary>
        /// Mode chosen by LoadUI, either "download" or "upload". The constructor leaves it empty,
        /// and while it stays empty btnNext_Click does nothing.
        /// </summary>
        string type = "";

        #endregion

        #region Load UI

        /// <summary>
        /// Only the control matching the mode is created. The other field stays null, so code
        /// reading it must first check the mode.
        /// </summary>
        downloadRemark download;
        uploadRemark upload;

        /// <summary>
        /// Holds the remark table passed to LoadUI. After a download it is swapped for the download
        /// control's own table. The field is public, so code holding the window can read it once
        /// the window closes.
        /// </summary>
        public DataTable dtOldRemark;

        /// <summary>
        /// Call this after construction and before the window is used. Any status other than
        /// "download" or "upload" sets no title, adds no child control and leaves btnNext without
        /// localized text.
        /// </summary>
        public void LoadUI(string status, DataTable dtRemark)
        {
            type = status;
            this.dtOldRemark = dtRemark;
            switch (status)
            {
                case "download":
                    this.download = new downloadRemark(dtRemark);
                    this.Title = clsFuncs.PopulateMultilangual("winTransferRemark.Title.download");
                    btnNext.Content = clsFuncs.PopulateMultilangual("winTransferRemark.btnDownload.Content");
                    stackPanel1.Children.Add(download);
                    break;
                case "upload":
                    this.upload = new uploadRemark(dtRemark);
                    this.Title = clsFuncs.PopulateMultilangual("winTransferRemark.Title.upload");
                    btnNext.Content = clsFuncs.PopulateMultilangual("winTransferRemark.btnUpload.Content");
                    stackPanel1.Children.Add(upload);
                    break;
            }
            // The cancel caption is set for both modes, and for unknown modes too, so it runs
            // outside the switch.
            btnCancel.Content = clsFuncs.PopulateMultilangual("winTransferRemark.btnCancel.Content");
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Starts in no mode. LoadUI supplies the mode and the child control.
        /// </summary>
        public winTransferRemark()
        {
            type = "";

            InitializeComponent();
            // Localizes the captions declared in XAML. LoadUI later overwrites the title and
            // button texts with mode-specific ones.
            clsFuncs.PopulateMultilangual(this);
        }

        #endregion

        #region Frontend UI Event
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // When MainWindow reports a server configuration change, the click is ignored and
            // nothing is transferred.
            if (MainWindow.IsServerConfigurationChange()) { return; }

            try
            {
                // Exceptions that escape either dialog method are only logged, and the window
                // stays open.
                switch (type)
                {
                    case "download":
                        {
                            ShowDownloadDialog();
                        }
                        break;
                    case "upload":
                        {
                            ShowUploadDialog();
                        }
                        break;

                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winTransferRemark", "btnNext_Click(object sender, RoutedEventArgs e)", ex.ToString());
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Locks or unlocks the buttons and the active child control while an upload runs. Any mode
        /// other than "download" is treated as upload, so it must not be called before LoadUI.
        /// </summary>
        private void EnableForm(bool enable)
        {
            btnNext.IsEnabled = enable;
            btnCancel.IsEnabled = enable;

            if (type == "download")
            {
                download.gridControl1.IsEnabled = enable;
                download.listBoxEdit1.IsEnabled = enable;
            }
            else
            {
                upload.gridControl1.IsEnabled = enable;
                upload.DeviceTreeView.IsEnabled = enable;
            }

        }
        #endregion

        #region Backend Function

        /// <summary>
        /// Runs on the UI thread with no background work. It checks the list selection and the row
        /// selection, then writes each checked row straight to the local database and closes the
        /// window.
        /// </summary>
        private void ShowDownloadDialog()
        {
            try
            {
                // An empty edit value means nothing was chosen in the list, so the user is told
                // and nothing is written.
                if (((DevExpress.Xpf.Editors.ListBoxEdit)download.listBoxEdit1).EditValue.ToString() == "")
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("winTransferRemark.Fill.listBoxEdit1"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The same "nothing checked" message is used by the upload path when its transfer
                // table comes out empty.
                if (!DataRowSelected())
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("winTransferRemark.CheckbuttonEdit"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // BeginDataUpdate pauses grid refreshes while rows are read. Both the success path
                // and the catch block call EndDataUpdate, so the grid is never left paused.
                download.gridControl1.BeginDataUpdate();
                bool Selected = false;
                string auditInfo = string.Empty;
                DataTable dtWorkCode = download.gridControl1.ItemsSource as DataTable; 
                // Loops over visible row positions, so rows hidden by filtering or collapsed
                // groups are skipped even when they are checked.
                for (int i = 0; i < download.gridControl1.VisibleRowCount; i++)
                {
                    int visibleIndex = this.download.gridControl1.GetRowHandleByVisibleIndex(i);
                    // Group header rows have no data cells, so only real data rows are read.
                    if (!this.download.gridControl1.IsGroupRowHandle(visibleIndex))
                    {
                        // OpColumn is the check-box column. Convert.ToBoolean turns a null or
                        // DBNull cell into false.
                        Selected = Convert.ToBoolean(download.gridControl1.GetCellValue(visibleIndex, "OpColumn"));
                        if (Selected)
                        {
                            string deviceId = download.gridControl1.GetCellValue(visibleIndex, "DeviceId").ToString();
                            string newName = download.gridControl1.GetCellValue(visibleIndex, "CName").ToString();
                            string newCode = download.gridControl1.GetCellValue(visibleIndex, "ECode").ToString();
                            string oldCode = download.gridControl1.GetCellValue(visibleIndex, "OldECode").ToString();
                            string mesg = string.Empty;

                            // The code and the name are saved as two separate single-field updates
                            // keyed by DeviceId. Each one is logged only when it succeeds, so one
                            // can be logged without the other, and mesg carries whatever the
                            // latest call put in it.
                            bool updateCode = clsSQL.Remark_UpdateSingleRecord(deviceId, "ECode", newCode, ref mesg);
                            if (updateCode) 
                            {
                                auditInfo = "Update Remark " + newName + " [Remark code=" + newCode + "]";
                                clsFuncs.WriteClientAttendanceLog("Update Remark", auditInfo, "LYT-170 (Remark Maintenance)", "sAdminID", mesg, newCode);
                            }
                            // This second log entry passes the row's previous code (OldECode),
                            // whereas the code update above passes the new one.
                            bool updateName = clsSQL.Remark_UpdateSingleRecord(deviceId, "CName", newName, ref mesg);
                            if (updateName)
                            {
                                auditInfo = "Update Remark " + newName + " [Remark code=" + newCode + "]";
                                clsFuncs.WriteClientAttendanceLog("Update Remark", auditInfo, "LYT-170 (Remark Maintenance)", "sAdminID", mesg, oldCode);
                            }   
                        }
                    }

                }
                // Swaps in the download control's table, which reflects the grid edits, so
                // dtOldRemark matches what was saved.
                dtOldRemark = download.dtRemark;

                download.gridControl1.EndDataUpdate();
                this.Close();

                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("winTransferRemark.msg.Process"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception)
            {
                download.gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Same visible-row and group-row rules as the save loop. It returns at the first checked
        /// data row, so it costs little on large grids with an early selection.
        /// </summary>
        private bool DataRowSelected()
        {
            for (int i = 0; i <= download.gridControl1.VisibleRowCount - 1; i++)
            {
                int visibleIndex = download.gridControl1.GetRowHandleByVisibleIndex(i);

                if (!download.gridControl1.IsGroupRowHandle(visibleIndex))
                {
                    bool Selected = Convert.ToBoolean(download.gridControl1.GetCellValue(visibleIndex, "OpColumn"));
                    if (Selected)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region Backend Function

        /// <summary>
        /// Copies the four fields of every checked visible data row into a new table. An empty
        /// result means nothing was checked, and ShowUploadDialog stops on that.
        /// </summary>
        private DataTable CreateTransferTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("remarkid", typeof(String));
            dt.Columns.Add("deviceworkcodeid", typeof(String));
            dt.Columns.Add("ECode", typeof(String));
            dt.Columns.Add("CName", typeof(String));
            DataRow dr;

            // As in the download path, only visible, non-group rows count.
            for (int i = 0; i <= upload.gridControl1.VisibleRowCount - 1; i++)
            {
                int visibleIndex = upload.gridControl1.GetRowHandleByVisibleIndex(i);

                if (!upload.gridControl1.IsGroupRowHandle(visibleIndex))
                {
                    bool Selected = Convert.ToBoolean(upload.gridControl1.GetCellValue(visibleIndex, "OpColumn"));

                    if (Selected)
                    {
                        dr = dt.NewRow();
                        // Cell values are copied as they are. A null cell becomes an empty field,
                        // which the ADMS step treats as a remark with no server id yet.
                        dr["remarkid"] = upload.gridControl1.GetCellValue(visibleIndex, "remarkid");
                        dr["deviceworkcodeid"] = upload.gridControl1.GetCellValue(visibleIndex, "deviceworkcodeid");
                        dr["ECode"] = upload.gridControl1.GetCellValue(visibleIndex, "ECode");
                        dr["CName"] = upload.gridControl1.GetCellValue(visibleIndex, "CName");
                        dt.Rows.Add(dr);
                    }
                }

            }

            return dt;
        }

        /// <summary>
        /// Checks the device selection and the row selection on the UI thread, then runs the device
        /// uploads and the ADMS sync on a BackgroundWorker. The completion handler reports the
        /// result and closes the window.
        /// </summary>
        private void ShowUploadDialog()
        {
            int iCount = 0;
            int iFailed = 0;
            List<DeviceInfo> _device = new List<DeviceInfo>();
            bool isADMS = false;
            // Returns the checked devices, and through isADMS whether the ADMS node was checked.
            // Choosing only ADMS is allowed even though the device list is then empty.
            _device = clsFuncs.Device_GetSelected(upload.DeviceTreeView, out isADMS);

            if (_device.Count == 0 && !isADMS)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("winTransferRemark.Fill.DeviceTreeView"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;

            }

            // The table is built here on the UI thread, because the worker must not read grid
            // cells.
            DataTable dtRemarkUpload = CreateTransferTable();
            if (dtRemarkUpload.Rows.Count == 0)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("winTransferRemark.CheckbuttonEdit"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }


            //Visible Process bar
            EnableForm(false);
            // Left null on purpose, because UpdatePb replaces it with barProgress.SetValue on each
            // call.
            UpdateProgressBarDelegate updatePbDelegate = null;

            // Invoke dispatcher and set value to 0
            UpdatePb(updatePbDelegate, 0);

            barProgress.Visibility = System.Windows.Visibility.Visible;
            // The bar counts devices only. The ADMS step adds no progress, and with ADMS alone the
            // maximum is 0.
            barProgress.Maximum = _device.Count;

            using (BackgroundWorker bg1 = new BackgroundWorker())
            {
                // The body runs synchronously on the worker thread. The ADMS calls are waited on, so
                // the work completes only after the server part has finished.
                bg1.DoWork += delegate
                {
                    // A concurrency setting of 1 or less uploads the devices one after another,
                    // moving the bar after each.
                    if (SystemSettings.ConcurrentConnectSDK <= 1)  // sequentially: Load 1 by 1
                    {
                        foreach (var newDevice in _device)
                        {
                            UploadRemark(newDevice, dtRemarkUpload, ref iFailed);

                            iCount++;
                            UpdatePb(updatePbDelegate, iCount);
                        }
                    }                        
                    else
                    {
                        // The semaphore caps how many devices are talking to the SDK at once. Each
                        // device gets its own task, but only ConcurrentConnectSDK of them get past
                        // Wait. Example: 5 devices and a limit of 2 means at most 2 uploads at a
                        // time, and the other 3 wait.
                        var concurrencySemaphore = new SemaphoreSlim(SystemSettings.ConcurrentConnectSDK); // Allow up to the configured number of concurrent connections

                        try
                        {
                            List<Task> runningTasks = new List<Task>();

                            foreach (var newDevice in _device)
                            {
                                // The lambda captures newDevice from the foreach. In C# 5 and
                                // later each pass gets a fresh variable, so each task uploads its
                                // own device.
                                Task task = Task.Factory.StartNew(() =>
                                {
                                    concurrencySemaphore.Wait(); // Wait for an available connection
                                    try
                                    {
                                        UploadRemark(newDevice, dtRemarkUpload, ref iFailed);
                                    }
                                    finally
                                    {
                                        // Release sits in finally, so a device whose upload throws
                                        // still frees its slot for the devices waiting behind it.
                                        concurrencySemaphore.Release(); // Release the semaphore when the connection is done
                                    }
                                });
                                 
                                runningTasks.Add(task);
                            }

                            // Wait for all tasks to complete
                            while (true)
                            {
                                // Polls the task list and removes at most one finished task per
                                // pass. The break is needed because removing from the list inside
                                // a foreach over it would throw. Each removal moves the bar by
                                // one.
                                foreach (var completedTask in runningTasks)
                                {
                                    if (completedTask.IsCompleted)
                                    {
                                        runningTasks.Remove(completedTask);
                                        iCount++;
                                        UpdatePb(updatePbDelegate, iCount);
                                        break;
                                    }
                                }
                                // Exits once every task has been removed, so the ADMS step below
                                // starts only after all device uploads have ended.
                                if (runningTasks.Count == 0) { break; }
                            }
                                                                    
                            runningTasks = null;
                        }
                        finally
                        {
                            if (concurrencySemaphore != null) concurrencySemaphore.Dispose();
                        }
                    }

                    #region Upload Remark to ADMS
                    // Runs after the device uploads, once per remark row, and blocks on each ADMS
                    // call.
                    if (isADMS)
                    {
                        AdmsAttWorkCodeUpdate awcData; 

                        for (int i = 0; i < dtRemarkUpload.Rows.Count; i++)
                        {
                            // A row with a device work-code id is sent with that id. A row without
                            // one is sent without an id.
                            if (!String.IsNullOrEmpty(dtRemarkUpload.Rows[i]["deviceworkcodeid"].ToString().Trim()))
                            {
                                awcData = new AdmsAttWorkCodeUpdate()
                                {
                                    id = dtRemarkUpload.Rows[i]["deviceworkcodeid"].ToString(),
                                    workCode = dtRemarkUpload.Rows[i]["ECode"].ToString(),
                                    workCodeName = dtRemarkUpload.Rows[i]["CName"].ToString()
                                };
                            }
                            else
                            {
                                awcData = new AdmsAttWorkCodeUpdate()
                                {
                                    workCode = dtRemarkUpload.Rows[i]["ECode"].ToString(),
                                    workCodeName = dtRemarkUpload.Rows[i]["CName"].ToString()
                                };
                            }

                            // GetAwaiter().GetResult() waits on the async call inside the worker
                            // thread, so the calls keep their order and exceptions surface here
                            // rather than being lost.
                            AppLib.Data.api.ADMSapi.AddWorkCode(awcData).GetAwaiter().GetResult();

                            // Fetches the server record by code to learn its id. When it is found,
                            // that id is written back into the local remark row keyed by remarkid,
                            // so later uploads send the id.
                            AdmsAttWorkCode admsAttWorkCode = AppLib.Data.api.ADMSapi.GetAttWorkCodeByCode(dtRemarkUpload.Rows[i]["ECode"].ToString()).GetAwaiter().GetResult();

                            if (admsAttWorkCode != null)
                            {
                                string s = string.Empty;
                                //update Remark ID to local
                                clsSQL.Remark_UpdateSingleRecord(dtRemarkUpload.Rows[i]["remarkid"].ToString(), "deviceworkcodeid", admsAttWorkCode.id, ref s);
                            }
                        }

                        // Called once after every row is sent, not once per row.
                        AppLib.Data.api.ADMSapi.SyncWorkCodeToAwdmsDevice().GetAwaiter().GetResult();
                    }
                    #endregion
                };

                // BackgroundWorker raises this on the thread that called RunWorkerAsync, which is
                // the UI thread here, so the UI can be touched directly.
                bg1.RunWorkerCompleted += (s, args) =>
                {
                    barProgress.Visibility = System.Windows.Visibility.Hidden;
                    EnableForm(true);

                    string msg = string.Empty;
                    // iFailed counts devices with at least one problem, not failed remarks.
                    // Example: 3 devices, where one fails to connect and one rejects two codes,
                    // gives iFailed = 2, and 2 is put in place of ":Imported:".
                    if (iFailed > 0) msg = clsFuncs.PopulateMultilangual("frmWizDeviceTransferRecords.msg.Failed") + Environment.NewLine +
                                                                 clsFuncs.PopulateMultilangual("frmWizDeviceTransferRecords.msg.Imported").Replace(":Imported:", iFailed.ToString());
                    else msg = clsFuncs.PopulateMultilangual("AppLib.lib.clsCommon.msg.Success");
                    MainWindow.ShowMessageBox(msg, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

                    // The window closes after the message in both the success and the failure
                    // case, and it re-enables the form first.
                    this.Close();

                };
                bg1.RunWorkerAsync();
            }
        }
                
        /// <summary>
        /// Uploads every row of the table to a single device and reports progress lines through the
        /// upload control. It adds at most one to iFailed per device, whichever failure comes
        /// first.
        /// </summary>
        private void UploadRemark(DeviceInfo newDevice, DataTable dt_RemarkUpload ,ref int iFailed)
        {
            int iUploadCount = 0;
            int iUploadFailed = 0;
            bool blnConnected = false;
            bool IsTFTMachine = false;
            int iValue = 0;
            string sName = string.Empty;

            // An unauthorized device is reported and counted as failed without any attempt to
            // connect.
            if (!clsFuncs.IsValidDevice(newDevice.DeviceID))
            {
                upload.ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("Not authorized to use. 22000"), true);
                iFailed++;
            }
            else if (newDevice.ControllerFlag != "M2")
            {
                // Devices whose ControllerFlag is "M2" take neither branch, so they get no upload,
                // no status line and no failure count.
                CZKEMClass axImport = new CZKEMClass();
                upload.ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("winTransferRecord.msg.Connecting"), false);
                // A new SDK object is created for each device, so parallel tasks never share a
                // connection.
                blnConnected = clsFuncs.ConnectDevice(axImport, newDevice);

                if (blnConnected)
                {
                    #region Verify Activation
                    string sLicense = "";
                    // The serial number read from the device is checked against the stored
                    // activation. On a mismatch the device is disconnected and skipped, before it
                    // is locked.
                    axImport.GetSerialNumber(newDevice.MachineNo, out sLicense);
                    if (!clsFuncs.IsDeviceActivationValid(newDevice.DeviceID, sLicense))
                    {
                        upload.ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("Activation key is invalid. Unable to proceed."), true);
                        axImport.Disconnect();
                        iFailed++;
                        return;
                    }
                    #endregion

                    upload.ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("winTransferRecord.msg.Connected"), false);

                    // The device is locked only when IsEnableDeviceWorkingStatus is set, but it is
                    // unlocked after the upload either way.
                    if(SystemSettings.IsEnableDeviceWorkingStatus) axImport.EnableDevice(newDevice.MachineNo, false); //Disable Device means: Lock Device

                    // The device type picks the SDK call. The TFT path sends the id and the name,
                    // and the other path sends only the numeric id.
                    IsTFTMachine = axImport.IsTFTMachine(newDevice.MachineNo);

                    if (IsTFTMachine == true)
                    {
                        foreach (DataRow dr in dt_RemarkUpload.Rows)
                        {
                            // The numeric id comes from deviceworkcodeid, not from ECode.
                            // clsCommon.ToInt converts the text, including empty values.
                            iValue = clsCommon.ToInt(dr["deviceworkcodeid"].ToString());
                            sName = dr["CName"].ToString();

                            // Each row is counted as a success or a failure on its own. A rejected
                            // row does not stop the rows after it.
                            if (axImport.SSR_SetWorkCode(iValue, sName)) iUploadCount++;
                            else iUploadFailed++;
                        }

                        upload.ShowCurrentUpdateStatus(newDevice.DeviceName, iUploadCount.ToString() + " " + clsFuncs.PopulateMultilangual("winTransferRecord.msg.Upload") + " " + clsFuncs.PopulateMultilangual("winTransferRecord.msg.success"), false);
                        if (iUploadFailed > 0)
                        {
                            upload.ShowCurrentUpdateStatus(newDevice.DeviceName, iUploadFailed.ToString() + " " + clsFuncs.PopulateMultilangual("winTransferRecord.msg.Upload") + " " + clsFuncs.PopulateMultilangual("winTransferRecord.msg.fail"), true);
                            iFailed++;
                        }
                    }
                    else
                    {
                        foreach (DataRow dr in dt_RemarkUpload.Rows)
                        {
                            iValue = clsCommon.ToInt(dr["deviceworkcodeid"].ToString());

                            // The non-TFT call gets the same number for both of its arguments, and
                            // the name is not sent.
                            if (axImport.SetWorkCode(iValue, iValue)) iUploadCount++;
                            else iUploadFailed++;
                        }

                        upload.ShowCurrentUpdateStatus(newDevice.DeviceName, iUploadCount.ToString() + " " + clsFuncs.PopulateMultilangual("winTransferRecord.msg.Upload") + " " + clsFuncs.PopulateMultilangual("winTransferRecord.msg.success"), false);
                        if (iUploadFailed > 0)
                        {
                            upload.ShowCurrentUpdateStatus(newDevice.DeviceName, iUploadFailed.ToString() + " " + clsFuncs.PopulateMultilangual("winTransferRecord.msg.Upload") + " " + clsFuncs.PopulateMultilangual("winTransferRecord.msg.fail"), true);
                            iFailed++;
                        }
                    }

                    // RefreshData runs before the device is re-enabled and disconnected.
                    axImport.RefreshData(newDevice.MachineNo);
                    axImport.EnableDevice(newDevice.MachineNo, true);
                    axImport.Disconnect();
                    upload.ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("winTransferRecord.msg.Disconnected"), false);
                }
                else
                {
                    upload.ShowCurrentUpdateStatus(newDevice.DeviceName, clsFuncs.PopulateMultilangual("winTransferRecord.msg.Connectfailed"), true);
                    iFailed++;
                }
            }
        }

        #endregion

        #region Threaded Progress Update

        /// <summary>
        /// Matches DependencyObject.SetValue, so the bar's SetValue can be marshalled to the UI
        /// thread through Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);

        /// <summary>
        /// Invoke dispatcher to perfrom processing in main thread
        /// </summary>
        /// <param name="value"></param>
        private void UpdatePb(UpdateProgressBarDelegate updateDelegate, int value)
        {
            // Can be called from the UI thread or from worker threads. Errors are logged and never
            // thrown back to the upload loop.
            try
            {
                /* find the self progress bar at run time */
                updateDelegate = barProgress.SetValue;
                // Dispatcher.Invoke waits until the UI thread has set the bar value. The value
                // goes in as a double because RangeBaseEdit.ValueProperty holds a double.
                Dispatcher.Invoke(updateDelegate, System.Windows.Threading.DispatcherPriority.Background, new object[] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, Convert.ToDouble(value) });
                // Pumps the dispatcher of the calling thread so the new value can render when the
                // call comes from the UI thread.
                Dispatch();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winTransferRemark", "frmWindowsDiag_ADataurPath", ex.ToString());
            }

        }

        /// <summary>
        /// Show animation if database import is rather slow
        /// </summary>
        private void Dispatch()
        {
            // Begin message dispatch
            DispatcherFrame frame = new DispatcherFrame();
            // The queued callback clears Continue on the frame. Because it is queued at Background
            // priority, higher-priority work such as rendering runs first.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new SendOrPostCallback(
            delegate (object arg)
            {
                DispatcherFrame f = arg as DispatcherFrame;
                f.Continue = false;
            }), frame);
            // PushFrame runs a nested message loop that returns once the callback above has run.
            // CurrentDispatcher belongs to the calling thread, so on a worker thread this pumps
            // that thread's own dispatcher.
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        #endregion
    }
}

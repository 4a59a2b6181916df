/*
 * Fills a tree with either access groups or verification types, and uploads the chosen entries to
 * devices through the zkemkeeper CZKEM interface, writing each step into a rich-text log.
 * Initialize reads the fourth element of the maintenance menu item's Tag to pick the layout and
 * which tree to load. Each upload routine joins the selected IDs into a comma list, queries the
 * matching devices and data, then runs a BackgroundWorker. The worker walks the devices, skips
 * those flagged hasIdle, advances the progress bar and adds failures to a shared iFailed count.
 * Per-device steps report through ShowCurrentUpdateStatus, and the completion handler shows a
 * summary message and closes the window.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading.Tasks;
using zkemkeeper;
using System.Linq;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winTransferAccess.xaml
    /// </summary>
    public partial class winTransferAccess : DevExpress.Xpf.Core.DXWindow
    {
        public winTransferAccess()
        {
            InitializeComponent();
            clsFuncs.InitializeCultureConstants(this);
            Initialize();

            // ShowCurrentUpdateStatus writes into doc, so the control must display doc. This
            // assignment runs after Initialize, so the Clear calls inside the Populate methods act
            // on the control's earlier document rather than on doc.
            rtbStatus.Document = doc;
            rtbStatus.Document.Blocks.Clear();
        }

        /// <summary>
        /// doc is the log document shared by every status message. p holds only the paragraph most
        /// recently built by ShowCurrentUpdateStatus.
        /// </summary>
        FlowDocument doc = new FlowDocument();
        Paragraph p = new Paragraph();
        /// <summary>
        /// Rises from 0 to 1 on the first logged message and then stays at 1. It picks between
        /// appending to the empty document and inserting above the current first block.
        /// </summary>
        int iTotalCountClick = 0;

        /// <summary>
        /// The fourth element of the menu item's Tag chooses the mode. When it equals
        /// VerType_Empty, grdExpand1 and row grd1 are hidden, grd2 and grd3 get 30 units each, and
        /// access data is loaded. Any other value shows grdExpand1 and the replace row, hides the
        /// other two rows, and loads verification types.
        /// </summary>
        private void Initialize()
        {
            switch (((object[])MainWindow.mnuMaintenanceAccess.Tag)[3].ToString())
            {
                case clsConst.VerType_Empty:
                    this.Title = clsFuncs.PopulateMultilangual("Transfer_Verfication_Record");
                    tblUploadNew.Text = clsFuncs.PopulateMultilangual("New_Verify_Record_Only");
                    tblDoNotUploadOthers.Text = clsFuncs.PopulateMultilangual("Do_Not_Upload_Others");
                    grdExpand1.Visibility = System.Windows.Visibility.Collapsed;
                    grd1.Height = new GridLength(0.0);
                    grd2.Height = new GridLength(30.0);
                    grd3.Height = new GridLength(30.0);
                    PopulateAccessData();
                    break;
                default:
                    this.Title = clsFuncs.PopulateMultilangual("Transfer_Access_Control");
                    tblReplace.Text = clsFuncs.PopulateMultilangual("Replace_Device_Access");
                    grdExpand1.Visibility = System.Windows.Visibility.Visible;
                    grd1.Height = new GridLength(30);
                    grd2.Height = new GridLength(0);
                    grd3.Height = new GridLength(0);
                    PopulateVerificationData();
                    break;
            }

            // These captions are set in both modes, even for checkboxes whose rows were collapsed
            // above.
            chkUploadNew.Content = clsFuncs.PopulateMultilangual("Upload_Only_New_Records");
            chkDoNotUploadOthers.Content = clsFuncs.PopulateMultilangual("Do_not_upload_NONE_empty_access_control_to_device");
            grpLog.Header = clsFuncs.PopulateMultilangual("Log");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        /// <summary>
        /// Builds a single root item with ID 0 and adds one child per access row. Each child's Tag
        /// holds Access_ID as an int, followed by the remark, the record status and an empty
        /// string. Any exception is written to the error log instead of being raised, so the tree
        /// may be left partly filled.
        /// </summary>
        private void PopulateAccessData()
        {
            try
            {
                TreeViewItem tvItem0 = clsFuncs.InsertTreeViewItemOnly(clsFuncs.PopulateMultilangual("All_Access_Control"), clsConst.TreeView_AccessIcon, true);
                tvItem0.Tag = new object[] { 0, clsFuncs.PopulateMultilangual("All_Access_Control"), string.Empty, string.Empty };
                AccessTreeView.ItemContainerStyle = this.FindResource("TreeViewItemTemplate") as Style;
                AccessTreeView.Items.Add(tvItem0);

                using (DataTable dtTVAccess = clsSQL.Access_Get())
                {
                    // A null or empty result leaves only the root item, and the count passed to
                    // CheckOnOffAbsentTreeviewItem is then 0.
                    if (dtTVAccess != null && dtTVAccess.Rows.Count > 0)
                    {
                        foreach (DataRow rowTVAccess in dtTVAccess.Rows)
                        {
                            int iAccID = Convert.ToInt32(rowTVAccess["Access_ID"]);
                            TreeViewItem tvItem1 = clsFuncs.InsertTreeViewItemOnly(rowTVAccess["Access_Name"].ToString(), clsConst.TreeView_AccessIcon, true);
                            tvItem1.Tag = new object[] { iAccID, rowTVAccess["Remark"].ToString(), rowTVAccess["Rec_Status"].ToString(), string.Empty };
                            tvItem0.Items.Add(tvItem1);
                        }
                    }
                }

                clsFuncs.CheckOnOffAbsentTreeviewItem(tvItem0, tvItem0.Items.Count, clsConst.OnOffAbsentTreeviewItem_AccessN);

                tvItem0.ItemContainerStyle = this.FindResource("TreeViewItemTemplate") as Style;
                tvItem0.IsExpanded = true;

                rtbStatus.Document.Blocks.Clear();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winTransferAccess", "PopulateAccessData", ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors PopulateAccessData for verification types. Here the first Tag element is
        /// VerType_No kept as a string rather than an int, followed by the name and the code, and
        /// children use the action-type icon.
        /// </summary>
        private void PopulateVerificationData()
        {
            try
            {
                TreeViewItem tvItem0 = clsFuncs.InsertTreeViewItemOnly(clsFuncs.PopulateMultilangual("All_Verification_Type"), clsConst.TreeView_AccessIcon, true);
                tvItem0.Tag = new object[] { 0, clsFuncs.PopulateMultilangual("All_Verification_Type"), string.Empty, string.Empty };
                AccessTreeView.ItemContainerStyle = this.FindResource("TreeViewItemTemplate") as Style;
                AccessTreeView.Items.Add(tvItem0);

                using (DataTable dtTVAccess = clsSQL.Access_GetVerify())
                {
                    if (dtTVAccess != null && dtTVAccess.Rows.Count > 0)
                    {
                        foreach (DataRow rowTVAccess in dtTVAccess.Rows)
                        {
                            TreeViewItem tvItem1 = clsFuncs.InsertTreeViewItemOnly(rowTVAccess["VerType_Name"].ToString(), clsConst.TreeView_ActionTypeIcon, true);
                            tvItem1.Tag = new object[] { rowTVAccess["VerType_No"].ToString(), rowTVAccess["VerType_Name"].ToString(), rowTVAccess["VerType_Code"].ToString(), string.Empty };
                            tvItem0.Items.Add(tvItem1);
                        }
                    }
                }

                clsFuncs.CheckOnOffAbsentTreeviewItem(tvItem0, tvItem0.Items.Count, clsConst.OnOffAbsentTreeviewItem_Verification_TypeN);

                tvItem0.ItemContainerStyle = this.FindResource("TreeViewItemTemplate") as Style;
                tvItem0.IsExpanded = true;

                rtbStatus.Document.Blocks.Clear();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winTransferAccess", "PopulateVerificationData", ex.ToString());
            }
        }

        /// <summary>
        /// The parameter means "enable": true restores the arrow cursor and re-enables the options,
        /// the tree and both buttons. false shows the wait cursor and locks them while an upload
        /// runs.
        /// </summary>
        private void DisableControls(bool Enable)
        {
            this.Cursor = (Enable == true) ? System.Windows.Input.Cursors.Arrow : System.Windows.Input.Cursors.Wait;

            chkDoNotUploadOthers.IsEnabled = Enable;
            chkReplace.IsEnabled = Enable;
            chkUploadNew.IsEnabled = Enable;
            AccessTreeView.IsEnabled = Enable;
            btnOK.IsEnabled = Enable;
            btnCancel.IsEnabled = Enable;
            DoEvents();
        }

        /// <summary>
        /// The upload sequence is: selected rows, their Row2 values as a comma list, verification
        /// groups plus device IDs, device rows, and then one UploadVerificationToDevice_Each call
        /// for every non-idle device paired with every verification row. The replace flag is read
        /// here on the UI thread, before the worker starts, so the worker never touches the
        /// checkbox.
        /// </summary>
        private void UploadVerificationToDevice_Multi_Async(DataTable dtSelectedVerify)
        {
            string sVerList = string.Empty;
            string sDeviceList = string.Empty;
            int iCount = 0;
            int iFailed = 0;

            Action updatePbDelegate = null;
            // Resets progress to 0 before the bar is shown, so a previous run's value does not
            // appear.
            this.Progress(updatePbDelegate, 0);
            barProgress.Visibility = System.Windows.Visibility.Visible;

            List<Task> _task = new List<Task>();
            bool bReplace = (chkReplace.IsChecked == true);

            using (System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker())
            {
                worker.DoWork += delegate (object sender, System.ComponentModel.DoWorkEventArgs e)
                {
                    foreach (DataRow rowVer in dtSelectedVerify.Rows)
                    {
                        // Builds "id,id,...," from the Row2 column. For example, rows 3 and 5 give
                        // "3,5,", and the next step trims it to "3,5".
                        sVerList += rowVer["Row2"].ToString() + ",";
                    }

                    sVerList = sVerList.Remove(sVerList.Length - 1, 1);

                    // Access_GetVerify_Group returns the verification rows and also fills
                    // sDeviceList through ref. That list is the filter for Device_Get on the next
                    // line, so the two calls must stay in this order.
                    using (DataTable dtTableVer = clsSQL.Access_GetVerify_Group(sVerList, ref sDeviceList))
                    {
                        using (DataTable dtTableDevice = clsSQL.Device_Get(sDeviceList))
                        {
                            // With no devices the handler returns early, and the completed handler
                            // then reports success as long as iFailed is still 0.
                            if (dtTableDevice.Rows.Count < 1)
                            {
                                return;
                            }

                            foreach (DataRow row in dtTableDevice.Rows)
                            {
                                // The cancel flag is checked only between devices, so the device
                                // already being processed finishes all of its verification types
                                // first.
                                if (gCancelUpload)
                                {
                                    break;
                                }

                                if (row["hasIdle"].ToString() == "1")
                                {
                                    // do nothing for hasIdle devices
                                }
                                else
                                {
                                    DeviceInfo objDevice = clsFuncs.ConvertDevice(row);

                                    foreach (DataRow rowVerType in dtTableVer.Rows)
                                    {
                                        PerDayVerType objVerType = clsFuncs.ConvertVerType(rowVerType);
                                        UploadVerificationToDevice_Each(objDevice, objVerType, bReplace, ref iFailed);
                                    }
                                }
                                // Idle devices are still counted, so the progress still reaches
                                // the end of the range when some devices are skipped.
                                iCount++;
                                // The float form is exact: with 3 devices it gives 33.33, 66.67
                                // and 100. The integer argument on the next line uses 100/3 = 33
                                // and therefore ends at 99.
                                updatePbDelegate = () => updateProgress(Convert.ToDouble((100f / dtTableDevice.Rows.Count) * iCount));
                                this.Progress(updatePbDelegate, (100 / dtTableDevice.Rows.Count) * iCount);

                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                    }
                };

                worker.RunWorkerCompleted += delegate (object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
                {
                    // RunWorkerCompleted is raised on the thread that started the worker, here the
                    // UI thread, so the controls and message boxes can be touched directly.
                    barProgress.Visibility = System.Windows.Visibility.Collapsed;

                    if (gCancelUpload)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Upload_Verification_Type_Cancelled"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else if (iFailed == 0 && e.Error == null)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Upload_Verification_Type_Successful"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        // The text shows devices processed, then failures. iFailed counts per
                        // device and verification-type pair, so it can be larger than iCount. For
                        // example, 2 devices and 3 types that all fail give "(2/6)".
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Upload_Verification_Type_Failed") + " (" + iCount + "/" + iFailed + ")", SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                    this.Close();
                };

                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Opens and closes its own connection on each call, so a device is connected once for
        /// every verification type. Every path that reports a failure adds exactly one to iFailed,
        /// except the Device_Error case. sStart and sEnd hold one start and one end string for each
        /// of the seven weekday slots, 0 to 6.
        /// </summary>
        private void UploadVerificationToDevice_Each(DeviceInfo objDevice, PerDayVerType objVerType, bool bReplace, ref int iFailed)
        {
            bool bIsConnected = false;
            bool NotNullData = true;
            bool Result = false;
            string[] sStart = new string[7];
            string[] sEnd = new string[7];

            try
            {
                // An invalid device counts as a failure, and no connection is attempted.
                if (!clsFuncs.IsValidDevice(objDevice.DeviceID))
                {
                    ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("Invalid_Device"), true);
                    iFailed++;
                    return;
                }

                // ADMS devices are never connected here; they are only logged and counted as
                // failed.
                if (objDevice.ControllerFlag == ControllerType.ADMS)
                {
                    ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("No_Effect_Upload_To_ADMS"), true);
                    iFailed++;
                }
                else
                {
                    CZKEM axCZKEM1 = new CZKEM();

                    ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("Connecting_Device"), false);
                    bIsConnected = clsFuncs.ConnectDevice(axCZKEM1, objDevice);

                    if (bIsConnected)
                    {
                        string strNum = string.Empty;
                        // The serial number read from the connected device is checked against the
                        // stored activation. A mismatch disconnects and fails before anything is
                        // written.
                        axCZKEM1.GetSerialNumber(objDevice.MachineNo, out strNum);

                        if (!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, strNum))
                        {
                            ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("Please_Check_License_key"), true);
                            axCZKEM1.Disconnect();
                            iFailed++;
                            return;
                        }

                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "Disconnected", objDevice.DeviceID.ToString(), objDevice.DeviceName, "", "", "", "Connected");
                        ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("Connected"), false);

                        // The device is disabled only when the setting is on, but it is re-enabled
                        // further down on both branches regardless of the setting.
                        if (SystemSettings.IsEnableDeviceWorkingStatus)
                        {
                            Result = axCZKEM1.EnableDevice(objDevice.MachineNo, false);
                        }

                        #region Access Verification

                        string sOption = string.Empty;
                        // The device's ~ZKFPVersion option decides the branch. Only the value "10"
                        // takes the weekly time-zone path; any other value is logged as not
                        // supported and counted as a failure.
                        Result = axCZKEM1.GetSysOption(objDevice.MachineNo, "~ZKFPVersion", out sOption);

                        // Fills the seven start and end strings from the verification type before
                        // either branch uses them.
                        AppLib.lib.clsFuncs.Access_GetAllTZVerType(objVerType, ref sStart, ref sEnd);

                        if (sOption == "10")
                        {
                            /*NEW FORMAT Multi verification. Device Base.*/
                            if (!bReplace)
                            {
                                for (int j = 0; j < 7; j++)
                                {
                                    Result = axCZKEM1.SetEveryWeekTimeZone(objDevice.MachineNo, j, AppLib.lib.clsConst.NullTimeZone, AppLib.lib.clsConst.NullTimeZone);
                                }
                            }

                            // A failure on any single day marks the whole upload for this device
                            // and type as failed, but the remaining days are still attempted.
                            for (int i = 0; i < 7; i++)
                            {
                                if (!axCZKEM1.SetEveryWeekTimeZone(objDevice.MachineNo, i, sStart[i], sEnd[i]))
                                {
                                    NotNullData = false;
                                }
                            }

                            if (NotNullData)
                            {
                                ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("Verification_Type_Uploaded"), false);
                            }
                            else
                            {
                                ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("Upload_Verification_Type_Failed"), true);
                                iFailed++;
                            }

                            // Result is overwritten here, so the Device_Error check below reflects
                            // only whether re-enabling the device succeeded. That error is logged
                            // but not added to iFailed.
                            Result = axCZKEM1.EnableDevice(objDevice.MachineNo, true);
                            axCZKEM1.Disconnect();
                            ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("Disconnected"), false);

                            // Device Error
                            if (!Result)
                            {
                                ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("Device_Error"), true);
                            }
                        }
                        else
                        {
                            ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("Not_Support_Function"), true);
                            axCZKEM1.EnableDevice(objDevice.MachineNo, true);
                            axCZKEM1.Disconnect();
                            iFailed++;
                        }
                        #endregion
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("Failed_to_connect_Device"), true);
                        iFailed++;
                    }
                }
            }
            catch
            {
                // Any exception counts as one failure for this device and type, and the log shows
                // a generic error line.
                ShowCurrentUpdateStatus(objVerType.VerTypeName, objDevice.DeviceName, clsFuncs.PopulateMultilangual("Error"), true);
                iFailed++;
            }
        }

        /// <summary>
        /// Unlike the verification path, every query runs on the UI thread before the worker
        /// starts. The worker only groups rows and calls ProcessSyncDevice for each non-idle
        /// device, passing the shared tables, the _BoolList flags and the iFailed count.
        /// </summary>
        private void UploadAccessControlToDevice_Multi_Async(DataTable dTableAccess_Selected)
        {
            string sAccessList = string.Empty;
            string sUserList = string.Empty;
            string sDeviceList = string.Empty;
            int iCount = 0;
            int iFailed = 0;

            List<bool> _BoolList = new List<bool>();
            // The order of _BoolList is positional. [0] is upload-only-new, [1] is
            // do-not-upload-others, and [2] is true only when the ADMS username, password and
            // domain URL are all non-empty. ProcessSyncDevice must read them in
            // this order.
            _BoolList.Add(chkUploadNew.IsChecked == true);
            _BoolList.Add(chkDoNotUploadOthers.IsChecked == true);

            _BoolList.Add(MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty && MainWindow.gAdmsDomainUrl != string.Empty);

            // Returns before the progress bar is shown or any query runs. The ID loop below
            // therefore always sees at least one row and always has a trailing comma to trim.
            if (dTableAccess_Selected.Rows.Count == 0)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("At_least_one_Access_Control_is_required"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            Action updatePbDelegate = null;
            this.Progress(updatePbDelegate, 0);
            barProgress.Visibility = System.Windows.Visibility.Visible;

            List<Task> _task = new List<Task>();

            foreach (DataRow rowAccess in dTableAccess_Selected.Rows)
            {
                sAccessList += rowAccess["Access_ID"].ToString() + ",";
            }

            sAccessList = sAccessList.Remove(sAccessList.Length - 1, 1);

            // Each call with ref fills a list that a later query needs. The device and access
            // query yields sDeviceList for Device_Get, and the user and access query yields
            // sUserList for the three template queries.
            using (DataTable dtTableAccess_Device = clsSQL.Access_GetAccess_Device_Group(sAccessList, ref sDeviceList))
            {
                using (DataTable dtTableAccess_User = clsSQL.Access_GetAccess_User_Group(sAccessList, ref sUserList))
                {
                    using (DataTable dtTableDevice = clsSQL.Device_Get(sDeviceList))
                    {
                        // The same user list is fetched twice: once with true (the FP10 table) and
                        // once with false (the FP9 table).
                        using (DataTable dtTableFP10 = clsSQL.User_GetFPTemplate_UserList(sUserList, true))
                        {
                            using (DataTable dtTableFP9 = clsSQL.User_GetFPTemplate_UserList(sUserList, false))
                            {
                                using (DataTable dtTableFace = clsSQL.User_GetFaceTemplate_UserList(sUserList))
                                {
                                    using (DataTable dtTableTS = clsSQL.Access_GetTimeSet())
                                    {
                                        using (DataTable dtTableTZ = clsSQL.Access_GetTimeZone())
                                        {
                                            using (DataTable dtTableHoliday = clsFuncs.Holiday_GetGlobalization())
                                            {
                                                using (System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker())
                                                {
                                                    worker.DoWork += delegate (object sender, System.ComponentModel.DoWorkEventArgs e)
                                                    {
                                                        if (dtTableDevice.Rows.Count < 1)
                                                        {
                                                            return;
                                                        }

                                                        foreach (DataRow row in dtTableDevice.Rows)
                                                        {
                                                            if (gCancelUpload)
                                                            {
                                                                break;
                                                            }

                                                            if (row["hasIdle"].ToString() == "1")
                                                            {
                                                                // do nothing for hasIdle devices
                                                            }
                                                            else
                                                            {
                                                                DeviceInfo objDevice = clsFuncs.ConvertDevice(row);

                                                                // Keeps the rows for this device and builds one
                                                                // AccessDetails per distinct AccessGroupID, taking
                                                                // UserGroup and TimeZone from the first row of each
                                                                // group. For example, rows for device 4 with groups
                                                                // 2, 2 and 7 give two entries, with IDs 2 and 7.
                                                                List<AccessDetails> objAccess = dtTableAccess_Device.Select("DeviceID = " + objDevice.DeviceID).GroupBy(r => r["AccessGroupID"].ToString())
                                                                    .Select(g => new AccessDetails { AccessID = clsCommon.ToInt(g.Key), UserGroup = clsCommon.ToInt(g.First()["UserGroup"]), TimeZone = g.First()["TimeZone"].ToString() }).ToList();
                                                                // Three new empty DataTables fill three of
                                                                // ProcessSyncDevice's table parameters.
                                                                ProcessSyncDevice(objDevice, objAccess, dtTableAccess_User, dtTableFP9, dtTableFP10, dtTableFace, new DataTable(), new DataTable(), new DataTable(), _BoolList, ref iFailed);
                                                            }
                                                            iCount++;
                                                            updatePbDelegate = () => updateProgress(Convert.ToDouble((100f / dtTableDevice.Rows.Count) * iCount));
                                                            this.Progress(updatePbDelegate, (100 / dtTableDevice.Rows.Count) * iCount);

                                                            System.Windows.Forms.Application.DoEvents();
                                                        }
                                                    };

                                                    worker.RunWorkerCompleted += delegate (object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
                                                    {
                                                        barProgress.Visibility = System.Windows.Visibility.Collapsed;

                                                        if (gCancelUpload)
                                                        {
                                                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Upload_Access_Control_Cancelled"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                                                        }
                                                        else if (iFailed == 0 && e.Error == null)
                                                        {
                                                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Upload_Access_Control_Successful"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                                        }
                                                        else
                                                        {
                                                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Upload_Access_Control_Failed") + " (" + iCount + "/" + iFailed + ")", SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                                        }

                                                        // Re-enables the controls before the window closes.
                                                        DisableControls(true);

                                                        // A background task clears and disposes
                                                        // UserData_Guard while holding clsFuncs.userLock.
                                                        // The mutex is released in finally, so an exception
                                                        // in Clear or Dispose cannot leave the lock held.
                                                        // The window closes without waiting for this task.
                                                        _task.Add(Task.Factory.StartNew(() =>
                                                        {
                                                            clsFuncs.userLock.WaitOne();
                                                            try
                                                            {
                                                                clsFuncs.UserData_Guard.Clear();
                                                                clsFuncs.UserData_Guard.Dispose();
                                                            }
                                                            finally
                                                            {
                                                                clsFuncs.userLock.ReleaseMutex();
                                                            }
                                                        }));

                                                        this.Close();
                                                    };

                                                    worker.RunWorkerAsync();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pushes a nested dispatcher frame and ends it through a callback queued at Background
        /// priority. Pending higher-priority work, such as rendering, therefore runs before control
        /// returns. It uses Dispatcher.CurrentDispatcher, so it must be called on the UI thread;
        /// ShowCurrentUpdateStatus only calls it after CheckAccess succeeds.
        /// </summary>
        private static void DispatcherRefresh()
        {
            //--
            //-- https://msdn.microsoft.com/en-us/library/system.windows.threading.dispatcherpriority(v=vs.110).aspx
            //-- I had the same problem, and I think I have found a solution. The reason the progress bar isn't updating is because the window rendering is lower priority than the binding updates.
            //-- What seems to feel really clunky, but works just sweet, is to add a DispatcherPriority.Background priority dispatcher call. 
            //-- Background is lower priority than binding, which will force the GUI to update after the binding has occurred.
            //--
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                 new System.Threading.SendOrPostCallback(f => ((DispatcherFrame)f).Continue = false), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Can be called from the worker thread. Off the UI thread it requeues itself on the
        /// window's dispatcher with the same four arguments and returns at once. On the UI thread
        /// it builds one paragraph and puts it at the top of doc, so the newest message is shown
        /// first. A call where all three strings are empty is ignored.
        /// </summary>
        protected void ShowCurrentUpdateStatus(String sAccess, String sTarget, String sMessage, bool isError)
        {
            if ((sAccess == string.Empty) && (sTarget == string.Empty) && (sMessage == string.Empty))
                return;

            if (!Dispatcher.CheckAccess())
            {
                // This BeginInvoke overload passes sAccess as the first argument and the array
                // items as the rest, so the handler receives sAccess, sTarget, sMessage and
                // isError in that order.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new TransferMessageHandler(ShowCurrentUpdateStatus), sAccess, new object[] { sTarget, sMessage, isError });
            }
            else
            {
                try
                {
                    p = new Paragraph();
                    p.LineHeight = 0.5;

                    // A target of "-" is written alone in black, with no timestamp or message, and
                    // isError is ignored.
                    if (sTarget == "-")
                    {
                        p.Foreground = Brushes.Black;

                        p.Inlines.Add(sTarget);
                    }
                    else
                    {
                        p.Foreground = isError ? Brushes.Red : Brushes.Black;
                        // Without an access name the line is "time >> target : message"; with one
                        // it is "time >> access : target : message".
                        if (sAccess == string.Empty)
                        {
                            p.Inlines.Add(AppLib.lib.clsFuncs.Process_Time(DateTime.Now) + " >> " + sTarget + "\t: " + sMessage);
                        }
                        else
                        {
                            p.Inlines.Add(AppLib.lib.clsFuncs.Process_Time(DateTime.Now) + " >> " + sAccess + "\t: " + sTarget + "\t: " + sMessage);
                        }
                    }

                    // The first paragraph is appended because FirstBlock is null in an empty
                    // document. Every later paragraph goes before the current first block.
                    if (iTotalCountClick == 0)
                    {
                        doc.Blocks.Add(p);
                        iTotalCountClick = iTotalCountClick + 1;
                    }
                    else
                        doc.Blocks.InsertBefore(doc.Blocks.FirstBlock, p);

                    // Flushes pending rendering so the new line appears while the upload is still
                    // running.
                    DispatcherRefresh();

                    // Any exception while building or inserting the paragraph is swallowed, so a
                    // logging error does not stop the upload loop that called this method.
                    return;
                }
                catch
                {
                }
            }
        }
    }
}

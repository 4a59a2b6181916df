/*
 * Moves one user to a new user ID on the devices the operator ticks in a tree, then reports the
 * result for each device. The constructor takes the existing user record and the new ID, sets the
 * window's localized text and fills the checkbox tree from the device transfer list. ProcessData
 * turns the ticked tree items back into DeviceInfo rows, starts a timed progress animation and
 * passes the list to TransferToDevicesAsync, which runs one task per device. Each task loads the
 * user's fingerprint and face data and calls TransferToDevice, which stores the device's
 * attendance log in the database before uploading the user. Status lines from all tasks collect in
 * the shared message list, which ShowResult displays before closing the dialog.
 */
using AppLib.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.Data;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using zkemkeeper;
using AppLib.core;
using static AppLib.lib.clsConst;
using static AppLib.lib.clsFuncs;
using Ingress.Access;

namespace Ingress.User
{
    public partial class winChangeUserID : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// The constructor replaces this default with the caller's record; its UserID selects the
        /// fingerprint and face rows read in TransferToDeviceListAsync, and the record itself is
        /// what gets uploaded or changed on each device.
        /// </summary>
        ObjUserInfo UserInfo_Existing = new ObjUserInfo();

        /// <summary>
        /// In the code shown, used only as the user field of the audit trail entry written for each
        /// zkemkeeper device.
        /// </summary>
        string UserID_New = string.Empty;
        bool blnhasMobile = false;
        /// <summary>
        /// Shared by all parallel device tasks; ProcessData clears it before each run,
        /// FetchAttendanceLog adds to it under a lock, and ShowResult joins it into one message
        /// box.
        /// </summary>
        List<string> message = new List<string>();

        bool AreTemplatesDeleted = false;

        /// <summary>
        /// The window needs both values before LoadData runs; no transfer starts until ProcessData
        /// is called.
        /// </summary>
        public winChangeUserID(ObjUserInfo obj, string sID_new)
        {
            InitializeComponent();

            UserInfo_Existing = obj;
            UserID_New = sID_new;

            TopLevelModification();
            LoadData();
        }

        /// <summary>
        /// Each PopulateMultilangual call pairs a text number with the English text shown next to
        /// it.
        /// </summary>
        void TopLevelModification()
        {
            this.Title = PopulateMultilangual(356, "Change User ID");
            grp1.Header = PopulateMultilangual(377, "Device");

            // The header is three localized parts joined by the semicolon-space constant.
            txtChangeUserID.Text = PopulateMultilangual(349, "Change User ID.") + AppLib.lib.clsConst.C_SEMICOLON_SPACE + PopulateMultilangual(347, "Device") + 
                                    clsConst.C_SEMICOLON_SPACE + PopulateMultilangual(339, "User");
            chkAttnPhoto.Content = PopulateMultilangual(379, "Transfer Attendance Photo");
            btnOK.Content = PopulateMultilangual(91, "OK");
            btnCancel.Content = PopulateMultilangual(93, "Cancel");
        }

        /// <summary>
        /// Any failure while reading the list or finding the styles is written to the error log, so
        /// the window can open with an empty or unstyled tree.
        /// </summary>
        void LoadData()
        {
            try
            {
                DeviceTreeView.Items.Clear();
                using (DataTable dt = clsSQL.Device_GetTransferList())
                {
                    // The data table is disposed after this call, so the tree must not keep using
                    // it.
                    clsCommon.PopulateTreeViewWithDataTable_ChkBox(DeviceTreeView, dt);
                }
                DeviceTreeView.ItemContainerStyle = this.FindResource("TreeViewItemCheckBoxStyle1") as Style;

                // Item 0 is taken as the root node, so its children get the second checkbox style
                // while top-level items keep the first.
                TreeViewItem root = DeviceTreeView.Items[0] as TreeViewItem;
                root.ItemContainerStyle = this.FindResource("TreeViewItemCheckBoxStyle2") as Style;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winUser", "LoadData", ex.ToString());
            }
        }

        #region Private Methods
        /// <summary>
        /// Rebuilds the device list from the ticked tree items, then runs the transfer off the UI
        /// thread and shows the results.
        /// </summary>
        async Task ProcessData()
        {
            List<DeviceInfo> lstDevice = new List<DeviceInfo>();
            // The device list is read on a worker thread, but tree items can only be read on the
            // UI thread, so the filtering is marshalled back through the dispatcher.
            await Task.Run(async () =>
            {
                using (DataTable dt = clsSQL.Device_GetTransferList())
                {
                    // Awaiting the dispatcher operation makes lstDevice complete before the count
                    // check below, and keeps dt alive until the callback has used it.
                    await System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // If the tree is not loaded or has no root item, no device is collected
                        // and the empty-list warning follows.
                        if (!DeviceTreeView.IsLoaded) return;
                        TreeViewItem rootItem = DeviceTreeView.Items[0] as TreeViewItem;
                        if (rootItem == null) return;

                        List<TreeViewItem> lstItems = GetCheckedItem(rootItem);
                        foreach (TreeViewItem item in lstItems)
                        {
                            // A tag that does not parse leaves the ID at 0, and such items, like
                            // group nodes, are skipped.
                            int.TryParse(item.Tag.ToString(), out int intDeviceID);
                            if (intDeviceID == 0) continue;
                            // Ticked devices that are missing from the transfer list add no rows;
                            // a matching ID adds every row that has it.
                            foreach (DataRow dr in dt.Select("DeviceID = " + intDeviceID))
                            {
                                // Each row is copied into a DeviceInfo with the column values
                                // converted as shown, and PushMode always set to true.
                                lstDevice.Add(new DeviceInfo
                                {
                                    DeviceID = dr["DeviceID"].ToInt(),
                                    DeviceName = dr["DeviceName"].ToString(),
                                    Enabled = Convert.ToBoolean(dr["Enabled"].ToString()),
                                    VerifyDefaultID = dr["VerifyDefaultID"].ToInt(),
                                    MachineNo = Convert.ToInt32(dr["MachineNo"].ToString()),
                                    CommunicationMode = Convert.ToInt32(dr["CommunicationMode"]),
                                    TCPIPAddress = dr["TCPIPAddress"].ToString(),
                                    PortNo = Convert.ToInt32(dr["PortNo"].ToString()),
                                    COMPort = Convert.ToInt32(dr["COMPort"].ToString()),
                                    Baudrate = Convert.ToInt32(dr["Baudrate"].ToString()),
                                    PIN = Convert.ToInt32(dr["PIN"].ToString()),
                                    SerialNo = dr["SerialNumber"].ToString(),
                                    ProductName = dr["ProductName"].ToString(),
                                    ControllerFlag = dr["ControllerType"].ToString(),
                                    PushMode = true
                                });
                            }
                        }
                    }));
                }
            });

            // With no ticked device the operator is warned and the controls stay enabled, because
            // nothing has been disabled yet.
            if (lstDevice.Count == 0)
            {
                AppLib.lib.clsFuncs.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(377, "Device") + clsConst.C_SEMICOLON_SPACE +
                    AppLib.lib.clsFuncs.PopulateMultilangual(538, "Should not be empty"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            SetEnableControls(false);
            barProgressDevice.Visibility = Visibility.Visible;

            lblStatus.Content = PopulateMultilangual(437, "Preparing Data. Please wait...");
            var results = new List<StringBuilder>();

            // The bar runs from 0 to 100 over a fixed five seconds, whatever the transfer is
            // actually doing.
            DoubleAnimation douAnim = new DoubleAnimation { From = 0, To = 100, Duration = new Duration(TimeSpan.FromSeconds(5)) };
            Storyboard SotryBrd = new Storyboard();
            SotryBrd.Children.Add(douAnim);
            Storyboard.SetTarget(douAnim, barProgressDevice);
            Storyboard.SetTargetProperty(douAnim, new PropertyPath(DevExpress.Xpf.Editors.ProgressBarEdit.ValueProperty));
            SotryBrd.Begin();
            // Only the status text depends on the photo box here; TransferToDeviceListAsync reads
            // the box again for the transfer.
            if (chkAttnPhoto.IsChecked == true) lblStatus.Content = PopulateMultilangual(440, "Transferring User and Attendance Photo. Please wait...");
            else lblStatus.Content = PopulateMultilangual(432, "Transferring Users to selected device. Please wait...");

            // Execute in parallel
            await Task.Run(async () =>
            {
                // Clearing inside the task keeps status lines from an earlier run out of this
                // run's summary.
                message.Clear();
                // HasADMSDevice is computed once for the whole list and passed to every device
                // task.
                results = await TransferToDevicesAsync(lstDevice, clsFuncs.HasADMSDevice(lstDevice));
            });

            ShowResult(results);
        }

        /// <summary>
        /// Runs on the UI thread after the transfer has finished; any exception thrown here is
        /// caught and ignored, so the dialog then stays open.
        /// </summary>
        void ShowResult(List<StringBuilder> results)
        {
            string nMessage = string.Empty;
            StringBuilder sBuilderResult = new StringBuilder();
            try
            {
                foreach (StringBuilder item in results)
                {
                    sBuilderResult.AppendLine(item.ToString());
                }
                // Every device's audit text is joined, one builder per line, and written in a
                // single call.
                AppLib.lib.clsFuncs.WriteETCOM(sBuilderResult);

                this.Cursor = System.Windows.Input.Cursors.Arrow;
                foreach (string s in message)
                {
                    // Each status line is followed by two line breaks, so devices appear as
                    // separate paragraphs.
                    nMessage = nMessage + s + clsConst.C_LINE_ENTER + C_LINE_ENTER;
                }
                if (nMessage != "") MainWindow.ShowMessageBox(nMessage, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                SetEnableControls(true);
                barProgressDevice.Visibility = Visibility.Hidden;
                // This success message is shown after every run, whatever the status lines said.
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(44, "User Transferred Successfully."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                // Setting DialogResult lets the caller see that the dialog ended through a
                // transfer rather than through Cancel.
                this.DialogResult = true;
                this.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// An empty or null list adds the failure message and returns no results.
        /// </summary>
        async Task<List<StringBuilder>> TransferToDevicesAsync(List<DeviceInfo> _device, bool isADMS)
        {
            if (_device == null || _device.Count == 0)
            {
                message.Add(AppLib.lib.clsSystemMessage.MSG_TransferFailed);
                return new List<StringBuilder>();
            }
            // One task per device, each with a one-element list, so devices are handled in
            // parallel and each task loads its own copy of the user data.
            var tasks = _device.Select(async item =>
            {
                var todTask = TransferToDeviceListAsync(new List<DeviceInfo> { item }, isADMS);
                var result = await todTask;
                return result;
            });
            // Task.WhenAll keeps device order, and SelectMany flattens the per-task lists; for 3
            // devices this gives 3 builders in input order.
            List<StringBuilder> listresult = new List<StringBuilder>((await Task.WhenAll(tasks)).SelectMany(r => r));
            return listresult;
        }

        /// <summary>
        /// Devices in _device are handled one after another; parallelism comes from the caller
        /// starting one call per device.
        /// </summary>
        async Task<List<StringBuilder>> TransferToDeviceListAsync(List<DeviceInfo> _device, bool isADMS)
        {
            if (_device == null)
            {
                message.Add(AppLib.lib.clsSystemMessage.MSG_TransferFailed);
                return new List<StringBuilder>();
            }
            // The checkbox is read through the dispatcher because this method runs on a worker
            // thread.
            bool isDownloadAttnPhoto = System.Windows.Application.Current.Dispatcher.Invoke(() => chkAttnPhoto.IsChecked == true);
            List<StringBuilder> listresult = new List<StringBuilder>();

            ObjUserInfo obj = UserInfo_Existing;

            // Templates 9 and 10 and the face table are read once per call, for the existing user
            // ID, and disposed after every device in the list is done.
            using (DataTable dtFP9 = clsSQL.UserTemplate_GetByUserID(obj.UserID, 9))
            using (DataTable dtFP10 = clsSQL.UserTemplate_GetByUserID(obj.UserID, 10))
            using (DataTable dtFace = clsSQL.UserFace_GetByUserID(obj.UserID))
            {
                foreach (DeviceInfo item in _device)
                {
                    var result = await TransferToDeviceAsync(item, obj, dtFP9, dtFP10, dtFace, isDownloadAttnPhoto);
                    listresult.Add(result);
                }
            }
            return listresult;
        }

        /// <summary>
        /// Returns the audit text for one device; an invalid device, a failed connection or a
        /// failed activation check returns an empty builder.
        /// </summary>
        StringBuilder TransferToDevice(DeviceInfo objDevice, ObjUserInfo obj, DataTable dtUserTemplateFP9,
                                DataTable dtUserTemplateFP10, DataTable dtUserFace, bool isDownloadAttnPhoto)
        {
            StringBuilder sBuilderAudit = new StringBuilder();
            // Set on each call because this runs on pool threads.
            AppLib.lib.clsCommon.SetLocale();
            try
            {
                if (!AppLib.lib.clsFuncs.IsValidDevice(objDevice.DeviceID))
                {
                    return sBuilderAudit;
                }

                // OHX controllers do not use the zkemkeeper connection. Their log is fetched and
                // acknowledged, then the user is moved to the new ID on the controller.
                if (objDevice.ControllerFlag == ControllerType.OHX)
                {
                    DownloadTransactions(objDevice, sBuilderAudit);
                    DeleteTransaction(objDevice.DeviceID);
                    ChangeUserID(UserInfo_Existing, objDevice.DeviceID);
                }
                else
                {
                    bool BooleanDeveiceResult = false;
                    // Devices with communication mode 10 that are not OHX controllers get no work
                    // here and return an empty audit.
                    if (objDevice.CommunicationMode != 10)
                    {
                        CZKEMClass objDLL = new CZKEMClass();
                        BooleanDeveiceResult = AppLib.lib.clsFuncs.ConnectDevice(objDLL, objDevice);
                        if (BooleanDeveiceResult)
                        {
                            string sno = "";
                            // The serial number read from the device, not the stored one, is what
                            // the activation check uses.
                            objDLL.GetSerialNumber(objDevice.MachineNo, out sno);
                            if (!AppLib.lib.clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, sno))
                            {
                                objDLL.Disconnect();
                                return sBuilderAudit;
                            }
                            // The device stays disabled through log fetch, log clear and upload,
                            // and is enabled again only on the success path.
                            objDLL.EnableDevice(objDevice.MachineNo, false);

                            // The log is stored before it is cleared on the next line, so records
                            // are saved before they are removed from the device.
                            FetchAttendanceLog(objDevice, objDLL, sBuilderAudit);
                            ClearDeviceLog(objDLL, objDevice.MachineNo);
                            AppLib.lib.clsFuncs.WriteAuditTrail((ClientLog_TableName.Log_Sync).ToString(), "Push_User", UserID_New, "", "", "", objDevice.SerialNo,
                              "Change User Code");

                            // Receives the existing user record with both template tables and the
                            // face table, all loaded once in TransferToDeviceListAsync.
                            UploadUser(UserInfo_Existing, dtUserTemplateFP9, dtUserTemplateFP10, dtUserFace, objDevice.DeviceID, objDLL, objDevice.MachineNo);

                            // RefreshData comes before re-enabling so the device uses the uploaded
                            // data once it accepts input again.
                            objDLL.RefreshData(objDevice.MachineNo);
                            objDLL.EnableDevice(objDevice.MachineNo, true);
                            objDLL.Disconnect();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and whatever audit text was collected so far is still
                // returned.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winUser", "ProcessData", ex.ToString());
            }

            return sBuilderAudit;
        }

        /// <summary>
        /// TransferToDevice is started on the pool and its result is waited for inside an outer
        /// pool task, so the caller's await never blocks the UI thread.
        /// </summary>
        async Task<StringBuilder> TransferToDeviceAsync(DeviceInfo objDevice, ObjUserInfo obj, DataTable dtUserTemplateFP9,
                                DataTable dtUserTemplateFP10, DataTable dtUserFace, bool isDownloadAttnPhoto)
        {
            return await Task.Run(() =>
            {
                var tasks = Task.Run(() => TransferToDevice(objDevice, obj, dtUserTemplateFP9, dtUserTemplateFP10, dtUserFace, isDownloadAttnPhoto));
                var result = tasks.Result;
                return result;
            });
        }

        /// <summary>
        /// Wraps PrepareFP10 in a pool task so the caller can await it.
        /// </summary>
        async Task<StringBuilder> PrepareFP10Async(DataTable dtUserTemplateFP10)
        {
            var tasks = Task.Run(() =>
            {
                var prepareFP10 = AppLib.lib.clsWebAPI.BioMetric.NewUserInfo.PrepareFP10(dtUserTemplateFP10);
                return prepareFP10;
            });
            var result = await tasks;
            return result;
        }

        /// <summary>
        /// Copies the device's attendance log into the audit and transaction tables in batches, and
        /// collects every user record for the audit text.
        /// </summary>
        void FetchAttendanceLog(DeviceInfo objDevice, CZKEMClass objDLL, StringBuilder sBuilderAudit)
        {
            string sCheckSum = string.Empty, EntryType = string.Empty, strQueryAudit = string.Empty, strQueryTrans = string.Empty,
                    EnrollNo = string.Empty, DateTimeRecord = string.Empty, strTime_BP = string.Empty, UserID_Backup = string.Empty;
            int TotalCount = 0, iBatchCount = 0, iEnrollNo = 0, iVerifyMode = 0, iInOutMode = 0,
                idwYear = 0, idwMonth = 0, idwDay = 0, idwHour = 0, idwMinute = 0, idwSecond = 0, idwWorkcode = 0;
            List<ObjETCOM> liETCOM = new List<ObjETCOM>();
            StringBuilder sBuilderQuery = new StringBuilder();
            StringBuilder sBuilderTrans = new StringBuilder();
            // Stays at the current time if the device has no stored audit data; UserID_Backup then
            // stays empty, so every record is written.
            DateTime LastCheckTime = DateTime.Now;

            // MSSQL runs the split batch scripts directly, while other databases first pass each
            // script through ProcessQuery.
            void SaveBatch()
            {
                if (SystemSettings.Database == AppLib.DatabaseType.MSSQLServer)
                {
                    AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(sBuilderQuery.ToString());
                    AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(sBuilderTrans.ToString());
                }
                else
                {
                    strQueryAudit = AppLib.Data.Function.ProcessQuery(sBuilderQuery.ToString(), true);
                    strQueryTrans = AppLib.Data.Function.ProcessQuery(sBuilderTrans.ToString(), false);
                    clsCommon.SQLUpdateCommand(strQueryAudit);
                    clsCommon.SQLUpdateCommand(strQueryTrans);
                }
            }

            // Uses the verify, in/out and work code values left by the latest device read, so it
            // must be called straight after each read.
            void AddRecord(DateTime DateTimeRecord_T, string sEnrollNo, bool blnChangeUser)
            {
                sCheckSum = AppLib.core.AttendanceAlgorithm.AuditData_GetCheckSum(DateTimeRecord_T, sEnrollNo, objDevice.SerialNo, clsConst.C_ETCOM_TYPE_CHANGE_USER);

                // Records with an empty enroll number or one equal to T are left out of the audit
                // text list but can still be written to the database below.
                if (sEnrollNo != "" && sEnrollNo != "T")
                {
                    ObjETCOM objETCOM = new ObjETCOM();
                    objETCOM.TerminalID = objDevice.MachineNo.ToString();
                    objETCOM.SerialNo = objDevice.SerialNo;
                    objETCOM.CtrlSum = sCheckSum;
                    objETCOM.UserID = sEnrollNo;
                    objETCOM.Date = DateTimeRecord_T.ToString(clsSystemSettings.SysFormatDate);
                    objETCOM.Time = DateTimeRecord_T.ToString(clsSystemSettings.SysFormatTime);
                    objETCOM.IO = iInOutMode.ToString();
                    objETCOM.WorkCode = idwWorkcode.ToString();
                    objETCOM.VerifyType = iVerifyMode.ToString();
                    liETCOM.Add(objETCOM);
                }
                // Once a stored record exists, only device records newer than its time are
                // inserted; a record at exactly that time is skipped as already stored.
                if (UserID_Backup != string.Empty && strTime_BP != string.Empty && LastCheckTime >= DateTimeRecord_T) return;

                EntryType = "";
                if (blnChangeUser)
                {
                    EntryType = C_ETCOM_TYPE_CHANGE_USER;
                }

                // Date and time are joined with an equals sign in the value passed to both query
                // builders.
                DateTimeRecord = DateTimeRecord_T.ToString(clsSystemSettings.SysFormatDate + "=" + clsSystemSettings.SysFormatTime);
                sBuilderQuery.Append(AppLib.lib.clsSQL.AuditData_CreateQuery(objDevice.SerialNo, sEnrollNo, iVerifyMode.ToString(), DateTimeRecord, iInOutMode.ToString(), idwWorkcode.ToString(), EntryType, sCheckSum, clsConst.C_INSERT));
                sBuilderTrans.Append(AppLib.lib.clsSQL.TransactionLog_Device(objDevice.SerialNo, sEnrollNo, iVerifyMode, DateTimeRecord, iInOutMode, idwWorkcode, EntryType, 0));
                iBatchCount += 1;
                TotalCount += 1;

                // Queries are flushed every 2000 records; for 4500 records that is two flushes
                // here and a final one of 500 after the read loop.
                if (iBatchCount == 2000)
                {
                    SaveBatch();
                    sBuilderQuery.Clear();
                    sBuilderTrans.Clear();
                    iBatchCount = 0;
                }
                // Called for every record, whether it was inserted or skipped above.
                UpdateProgress();
            }

            try
            {
                using (DataTable dt = clsSQL.AuditData_GetBySerialNo(objDevice.SerialNo))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only the first row is used as the most recent stored record for this
                        // serial number.
                        LastCheckTime = clsCommon.ToDateTime(dt.Rows[0]["CheckTime"].ToString());
                        UserID_Backup = dt.Rows[0]["UserID"].ToString();
                        strTime_BP = LastCheckTime.ToString(clsSystemSettings.SysFormatDateTime);
                    }
                }

                sBuilderAudit.AppendLine("Fetch Log: " + DateTime.Now.ToString(clsSystemSettings.SysFormatDateTime));

                // TFT devices report string enroll numbers through the SSR reader; other devices
                // return integer enroll numbers.
                if (objDLL.IsTFTMachine(objDevice.MachineNo))
                {
                    if (objDLL.ReadGeneralLogData(objDevice.MachineNo))
                    {
                        while (objDLL.SSR_GetGeneralLogData(objDevice.MachineNo, out EnrollNo, out iVerifyMode, out iInOutMode, out idwYear, out idwMonth
                                    , out idwDay, out idwHour, out idwMinute, out idwSecond, ref idwWorkcode))
                        {
                            // Records with a zero year, month or day are dropped without stopping
                            // the loop.
                            if (idwYear != 0 && idwMonth != 0 && idwDay != 0)
                            {
                                // If the current year is Y, a record from Y+1 is kept and one from
                                // Y+2 is skipped.
                                if (idwYear > System.DateTime.Now.AddYears(1).Year) continue;

                                DateTime DateTimeRecord_T = new DateTime(idwYear, idwMonth, idwDay, idwHour, idwMinute, idwSecond);
                                // For TFT devices the change-user entry type is set for every
                                // enroll number except T.
                                AddRecord(DateTimeRecord_T, EnrollNo, EnrollNo != "T");
                            }
                        }
                    }
                }
                else
                {
                    if (objDLL.ReadAllGLogData(objDevice.MachineNo))
                    {
                        int idwReserved = 0;
                        while (objDLL.GetGeneralExtLogData(objDevice.MachineNo, ref iEnrollNo, ref iVerifyMode, ref iInOutMode
                                    , ref idwYear, ref idwMonth, ref idwDay, ref idwHour, ref idwMinute, ref idwSecond, ref idwWorkcode, ref idwReserved))
                        {
                            if (idwYear != 0 && idwMonth != 0 && idwDay != 0)
                            {
                                if (idwYear > System.DateTime.Now.AddYears(1).Year) continue;

                                DateTime DateTimeRecord_T = new DateTime(idwYear, idwMonth, idwDay, idwHour, idwMinute, idwSecond);
                                // For integer enroll numbers only 0 clears the change-user entry
                                // type, yet 0 still reaches the audit text list because its string
                                // is "0".
                                AddRecord(DateTimeRecord_T, iEnrollNo.ToString(), iEnrollNo != 0);
                            }
                        }
                    }
                }

                // Flushes the remaining batch; only the audit builder is checked since both
                // builders grow together.
                if (sBuilderQuery.Length != 0)
                {
                    SaveBatch();
                }

                // The lock is needed because every device task adds to the same list at the same
                // time.
                lock (message)
                {
                    message.Add(objDevice.DeviceName + clsConst.C_SEMICOLON_SPACE + TotalCount.ToString() + C_SEMICOLON_SPACE + PopulateMultilangual(533, "New Log fetched successfully."));
                }
                // The audit text is appended only after the log is read and saved; an exception
                // above leaves it out and writes only to the error log.
                AppLib.lib.clsFuncs.Convert_ETCOM(sBuilderAudit, liETCOM);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winTransactionErrorLog", "fetchPushINFO", ex.ToString());
            }
        }

        /// <summary>
        /// Runs DownloadTransactions on the pool so the caller can await it.
        /// </summary>
        async Task FetchLogAsync(DeviceInfo objDevice, StringBuilder sBuilderAudit)
        {
            await Task.Run(() => DownloadTransactions(objDevice, sBuilderAudit));
        }

        /// <summary>
        /// Runs DeleteTransaction with ID 0 on the pool and always returns an empty builder.
        /// </summary>
        async Task<StringBuilder> AcknowledgeAsync()
        {
            var tasks = Task.Run(() => { DeleteTransaction(0); return new StringBuilder(); });
            var result = await tasks;
            return result;
        }

        #endregion
    }
}

/*
 * Loads SMS-capable terminals, users and stored SMS messages on a background worker, then shows
 * the terminals as a checkable tree, the users in a grid with a Select column and the messages in
 * a combo box. The OK button is enabled only while both mIsDeviceChecked and mIsUserChecked are
 * true; the tree handlers keep the first flag current and the grid handlers keep the second. On
 * OK, the chosen message and the checked users are pushed to each checked device on its own task,
 * with a semaphore sized from ConcurrentConnectSDK limiting how many run at once. Meanwhile the UI
 * thread polls the tasks and pumps the dispatcher. Each task connects through the zkemkeeper SDK,
 * checks activation against the serial number and reports progress to its tree item's progress
 * bar. It also builds a timestamped log that the item's info icon later shows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.Collections;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Text;
using AppLib;
using AppLib.lib;
using AppLib.model;

using E = AppLib.lib.clsLanguage;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Device
{
    public partial class wUploadUserSMS : DXWindow
    {
        #region Private Variables

        /// <summary>
        /// True only between DisableWindow(true) and DisableWindow(false), which wrap an upload;
        /// Window_Closing refuses to close while it is set.
        /// </summary>
        bool mIsProcessing = false;
        /// <summary>
        /// Recomputed by SelectDeselectAllChildItem on each tree checkbox click; together with
        /// mIsUserChecked it gates the OK button in EnabledOKButton.
        /// </summary>
        bool mIsDeviceChecked = false;
        /// <summary>
        /// Set by SetViewFlag from a count of checked rows, or directly by CheckAllRows when the
        /// header checkbox checks or clears every row.
        /// </summary>
        bool mIsUserChecked = false;
        /// <summary>
        /// Name of the key currently held on the grid (a Key enum name such as "Space"), or empty
        /// when none is held; gridControl1_MouseDown reads it to decide what a click does.
        /// </summary>
        string mPressedKey = string.Empty;
        /// <summary>
        /// Terminal rows from GetSMSTerminalList; LoadTreeView builds one tree item per row, and
        /// each upload task later looks its terminal up here by id.
        /// </summary>
        DataTable mDtTerminal = null;
        DataTable mDtUser = null;//Managment User
        DataTable mDtUserSMS = null;// User SMS
        #endregion

        #region Contructor

        /// <summary>
        /// Layout direction and captions are applied first; the tree, grid and combo box stay empty
        /// until the background load in LoadDefault completes.
        /// </summary>
        public wUploadUserSMS()
        {
            InitializeComponent();
            SetLayoutFlowDirection(this);
            
            PopulateMultilangual();
            LoadDefault();
        }

        protected void LoadDefault()
        {
            using (var bgWorker = new BackgroundWorker())
            {
                // Runs on a pool thread; any exception is swallowed, so a failed query leaves its
                // table null and the populate methods must cope with that.
                bgWorker.DoWork += (s, e) => {
                    try
                    {
                        mDtTerminal = clsFuncs.GetSMSTerminalList();
                        mDtUser = clsSQL.User_GetTransferList(0, true);//get all user
                        mDtUserSMS = clsFuncs.GetAllUserSMS();//get SMS
                    }
                    catch
                    {

                    }
                };

                // Raised back on the UI thread, so the controls can be filled directly; the tree,
                // grid and combo box are each built from the tables loaded above.
                bgWorker.RunWorkerCompleted += (s, e) => {
                    LoadTreeView();
                    PopulateGridView();
                    PopoulateUserSMSDropdown();
                    Cursor = Cursors.Arrow;
                    DoEvents();
                };

                bgWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Only sets captions from the language resources; no data is involved.
        /// </summary>
        protected void PopulateMultilangual()
        {
            Title = clsFuncs.PopulateMultilangual(E.Text_DeviceUploadSMS);
            lblSelectSMS.Text = clsFuncs.PopulateMultilangual(E.Text_SelectSMS);
            btnOK.Content = clsFuncs.PopulateMultilangual(E.Label_LinkUserToPTI_Link_OK);
            btnCanel.Content = clsLanguage.Label_Cancel;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Builds one root "Branch" node with one child per terminal. Each Tag holds an id, a name,
        /// null and a kind ("Root" or "Device"). SelectDeselectAllChildItem branches on the kind,
        /// and the upload uses the id to find the terminal row.
        /// </summary>
        protected void LoadTreeView()
        {
            string strBranch = clsFuncs.PopulateMultilangual(E.Msg_Branch);

            try
            {
                Style style = FindResource("TreeViewItemStyle1") as Style;
                treeView.Items.Clear();

                TreeViewItem newItemRoot = new TreeViewItem();
                newItemRoot.Header = CreateCheckBox("chkItemRoot", strBranch, true, chkItem_Click);
                newItemRoot.Tag = new object[] { "Branch", strBranch, null, "Root" };
                newItemRoot.ItemContainerStyle = style;
                newItemRoot.IsExpanded = true;
                treeView.Items.Add(newItemRoot);


                using (mDtTerminal)
                {
                    if (mDtTerminal != null)
                    {
                        foreach (DataRow dr in mDtTerminal.Rows)
                        {
                            TreeViewItem newChild = new TreeViewItem();

                            // The checkbox flag passed below is true only for a TCP terminal that
                            // counts as local.
                            var deviceType = dr["TerminalType"].ToString() == "TCP";

                            var isLocal = false;
                            // In Local software every terminal counts as local. Otherwise panel
                            // types 9 and 6 never do, and other types count as local unless
                            // CloudMode is "1".
                            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Local)
                            {
                                isLocal = true;
                            }
                            else
                            {
                                if (clsCommon.ToInt(dr["PanelType"].ToString()) != 9 && clsCommon.ToInt(dr["PanelType"].ToString()) != 6)
                                    isLocal = dr["CloudMode"].ToString() != "1";
                            }
                           
                            // Example: in non-local software, a TCP terminal with PanelType 2 and
                            // CloudMode "0" gets the true flag and its IP address as label; with
                            // CloudMode "1" it gets the false flag and its name instead.
                            if (deviceType && isLocal)
                            {
                                newChild.Header = CreateCheckBox("chkItem", dr["IPAddress"].ToString(), true, chkItem_Click);
                            }
                            else
                            {
                                newChild.Header = CreateCheckBox("chkItem", dr["Name"].ToString(), false, chkItem_Click);
                            }

                            // Index 0 is the terminal id string that Thread_StartUploadSMS later
                            // matches against the ID column of mDtTerminal.
                            newChild.Tag = new object[] { dr["id"].ToString(), dr["Name"].ToString(), null, "Device" };
                            newChild.ItemContainerStyle = style;
                            newItemRoot.Items.Add(newChild);
                        }
                    }
                }
                DoEvents();
            }
            catch
            {

            }

        }

        /// <summary>
        /// Copies each user into a new table whose Select column starts false; the grid binds to
        /// that table, and GetSelectedUser later filters it. The header checkbox is reset to
        /// unchecked to match.
        /// </summary>
        protected void PopulateGridView()
        {

            DataTable dt = new DataTable();
            dt.Columns.Add("Select", typeof(bool));
            dt.Columns.Add("No", typeof(int));
            dt.Columns.Add("UserID", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Last Name", typeof(string));
            dt.Columns.Add("Department", typeof(string));
            dt.Columns.Add("Username", typeof(string));

            try
            {
                using (mDtUser)
                {
                    if (mDtUser != null && mDtUser.Rows.Count > 0)
                    {
                        foreach (DataRow item in mDtUser.Rows)
                        {
                            DataRow newDR = dt.NewRow();
                            newDR["Select"] = false;
                            // Holds the user ID, but CustomColumnDisplayText replaces what the No
                            // column shows with the row position.
                            newDR["No"] = item["ID"];
                            newDR["UserID"] = item["UserID"];
                            newDR["Name"] = item["Code"];
                            newDR["Last Name"] = item["Surname"];
                            newDR["Department"] = item["Department"];
                            newDR["UserName"] = item["UserName"];
                            dt.Rows.Add(newDR);
                        }
                    }
                }
                gridControl1.ItemsSource = dt;
                SetViewHeaderChecked(false);
            }
            catch
            {

            }
        }

        /// <summary>
        /// One entry per stored message, whose value is the message ID as a string and whose text
        /// starts with that ID. Index 0 is preselected; StartUploadSMS reads the selected value
        /// through EditValue. If mDtUserSMS is null, the exception is caught and the combo box
        /// stays empty.
        /// </summary>
        protected void PopoulateUserSMSDropdown()
        {
            try
            {
                cboSMS.Items.Clear();
                List<FullAccessDevice> lstDevice = new List<FullAccessDevice>();
                for (int i = 0; i <= mDtUserSMS.Rows.Count - 1; i++)
                {
                    int smsID = clsCommon.ToInt(mDtUserSMS.Rows[i]["ID"]);
                    string strMsg = mDtUserSMS.Rows[i]["Msg"].ToString();
                    lstDevice.Add(new FullAccessDevice()
                    {
                        sID = smsID.ToString(),
                        sName = smsID.ToString() + " (" + strMsg
                    });
                }
                cboSMS.ItemsSource = lstDevice;
                cboSMS.DisplayMember = "sName";
                cboSMS.ValueMember = "sID";
                cboSMS.SelectedIndex = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marking the event handled stops the click from bubbling up to enclosing TreeViewItems;
        /// the clicked item and its checkbox are then passed on to recompute the tree state.
        /// </summary>
        private void chkItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem item = FindAncestor<TreeViewItem>((DependencyObject)sender);
                if (item != null)
                {
                    item.Focus();
                    e.Handled = true;
                    SelectDeselectAllChildItem(item, sender as CheckBox);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// mIsDeviceChecked starts false on every click and becomes true only when the root is
        /// checked or a device item passes IndeterminateItemWasDetected. EnabledOKButton then runs
        /// with the new value.
        /// </summary>
        protected void SelectDeselectAllChildItem(TreeViewItem parent, CheckBox chk)
        {
            mIsDeviceChecked = false;

            var objTag = parent.Tag as object[];

            if (objTag[3].ToString() == "Root")
            {
                if (chk.IsChecked == true)
                {
                    // Check all items
                    foreach (TreeViewItem tvi in parent.Items)
                    {
                        var cbItem = FindVisualChild<CheckBox>(tvi);
                        // Only enabled checkboxes are checked, so terminals created with the false
                        // flag are never swept in by checking the root.
                        if (cbItem.IsEnabled) cbItem.IsChecked = true;
                    }
                    mIsDeviceChecked = true;
                }
                else
                {
                    // Uncheck all items
                    foreach (TreeViewItem tvi in parent.Items) SetChildCheckedStatus(tvi, false);
                }
            }
            else
            {
                // A device's parent is the root. The root's new value is true only when every
                // enabled sibling is checked; for example, three enabled devices with one still
                // unchecked give false.
                var parentContainer = parent.Parent as TreeViewItem;
                if (chk.IsChecked == true)
                {
                    var newValue = true;

                    foreach (TreeViewItem tvi in parentContainer.Items)
                    {
                        var cb = FindVisualChild<CheckBox>(tvi);
                        if (cb.IsEnabled && cb.IsChecked == false)
                        {
                            newValue = false;
                            break;
                        }
                    }

                    SetChildCheckedStatus(parentContainer, newValue);

                }
                else
                {
                    SetChildCheckedStatus(parentContainer, false);
                }

                // Uses the same IndeterminateItemWasDetected test that StartUploadSMS uses to
                // choose devices, so the OK gate and the upload agree on which devices count.
                foreach (TreeViewItem tvi in parentContainer.Items)
                {
                    if (IndeterminateItemWasDetected(tvi))
                    {
                        mIsDeviceChecked = true;
                        break;
                    }
                }
            }

            EnabledOKButton();
        }

        /// <summary>
        /// Shows the row handle plus one rather than the stored ID, so numbering follows the grid's
        /// order; handle 0 shows "1".
        /// </summary>
        private void CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "No") e.DisplayText = (e.RowHandle + 1).ToString();
        }
        /// <summary>
        /// Compares by string length first and then by Comparer.Default, which orders non-negative
        /// whole numbers without leading zeros numerically: "9" against "10" gives -1 because it is
        /// shorter, and "12" against "10" gives 1 by string comparison.
        /// </summary>
        private void CustomColumnSort_NumEx(object sender, CustomColumnSortEventArgs e)
        {

            if (e.Column.FieldName == "No")
            {
                e.Handled = true;
                string n1 = e.Value1.ToString();
                string n2 = e.Value2.ToString();
                if (n1.Length > n2.Length)
                    e.Result = 1;
                else if (n1.Length != n2.Length)
                    e.Result = -1;
                else
                    e.Result = Comparer.Default.Compare(n1, n2);

            }
        }

        /// <summary>
        /// With Space or Return held, a click toggles Select on the focused row. With either Ctrl
        /// key held, every visible data row is cleared and each grid-selected row is checked, so
        /// the Select column mirrors the multi-selection. With no key held, only SetViewFlag runs.
        /// </summary>
        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Batches the cell writes into one refresh; EndDataUpdate sits in finally so the
                // batch is closed even if an exception was swallowed.
                gridControl1.BeginDataUpdate();

                if (mPressedKey != string.Empty)
                {
                    int focusedRowhandler = gridControl1.View.FocusedRowHandle;
                    int intSelected = 0;
                    bool isChecked = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Select"));

                    if (mPressedKey == Key.Space.ToString() || mPressedKey == Key.Return.ToString())
                    {
                        gridControl1.SetFocusedRowCellValue("Select", (!isChecked));
                    }
                    else if (mPressedKey == Key.LeftCtrl.ToString() || mPressedKey == Key.RightCtrl.ToString())
                    {
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            var newRowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            // Group rows have no data cell, so only data rows are written.
                            if (!gridControl1.IsGroupRowHandle(newRowHandle))
                            {
                                gridControl1.SetCellValue(newRowHandle, "Select", false);
                            }
                        }

                        foreach (DataRowView dataRow in gridControl1.SelectedItems)
                        {
                            dataRow["Select"] = true;
                            intSelected++;
                        }

                    }

                }

                SetViewFlag();
            }
            catch
            {

            }
            finally
            {
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }

        /// <summary>
        /// Paired with KeyUp, so mPressedKey holds a key only while it is down.
        /// </summary>
        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            mPressedKey = e.Key.ToString();
        }

        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {
            mPressedKey = string.Empty;
        }

        /// <summary>
        /// A click on a row's checkbox recounts the checked rows and refreshes the header checkbox
        /// and the OK gate.
        /// </summary>
        private void Chk_Click(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }

        /// <summary>
        /// Sets Select on every visible data row, skipping group rows, inside one data update.
        /// mIsUserChecked is set straight from the argument rather than recounted.
        /// </summary>
        private void CheckAllRows(bool checkAll)
        {

            gridControl1.BeginDataUpdate();
            try
            {
                // this will blocked all viewing event on the grid view to aviod it reload view again and again.

                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    var newRowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(newRowHandle))
                    {
                        gridControl1.SetCellValue(newRowHandle, "Select", checkAll);
                    }
                }

                if (checkAll)
                {
                    mIsUserChecked = true;
                }
                else
                {
                    mIsUserChecked = false;
                }

                // set OK button after check/uncheck all completed

                EnabledOKButton();


            }
            catch
            {
            }
            finally
            {
                gridControl1.EndDataUpdate();
                // this will un-blocked.
            }
        }

        /// <summary>
        /// Counts the checked visible data rows. The header checkbox is shown checked only when
        /// that count equals VisibleRowCount and is non-zero: with 5 visible rows, 5 checked gives
        /// checked, 4 gives unchecked, and an empty grid stays unchecked. Any checked row sets
        /// mIsUserChecked.
        /// </summary>
        protected void SetViewFlag()
        {
            int intSelected = 0;

            try
            {
                for (int i = 0; i <= (gridControl1.VisibleRowCount - 1); i++)
                {
                    var rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        var chkValue = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Select"));

                        if (chkValue)
                        {
                            intSelected++;
                            gridControl1.SetCellValue(rowHandle, "Flag", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }


                if (intSelected == gridControl1.VisibleRowCount && intSelected != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);

                if (intSelected > 0)
                {
                    mIsUserChecked = true;
                }
                else
                {
                    mIsUserChecked = false;
                }

                EnabledOKButton();
            }
            catch
            {

            }
        }

        /// <summary>
        /// The header checkbox is rebuilt as a new template in the given state each time rather
        /// than toggled, and CheckEdit_Click is wired to it again.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                gridControl1.Columns[0].HeaderTemplate = CreateHeaderTemplate_CheckBox(status, CheckEdit_Click);
            }
            catch
            {

            }
        }

        /// <summary>
        /// A checked header means the click clears everything, otherwise it checks everything. Grid
        /// selection is changed in step with the Select column, which keeps the Ctrl-click path in
        /// gridControl1_MouseDown consistent.
        /// </summary>
        private void CheckEdit_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit chk = sender as CheckEdit;
                if (chk.IsChecked == true)
                {
                    // Uncheck all items
                    CheckAllRows(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    // Check all items
                    CheckAllRows(true);
                    gridControl1.SelectAll();
                }

                gridControl1.View.CommitEditing();
                gridControl1.Focus();


            }
            catch
            {

            }
        }
        /// <summary>
        /// Keeps the window open while an upload is running, so its controls and tasks stay alive
        /// until it finishes.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (mIsProcessing)
            {
                e.Cancel = true;
            }
        }

        private void btnCanel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// The upload runs on the UI thread. StartUploadSMS returns only after every device task
        /// has finished, so DisableWindow(false) and the Close caption on the cancel button come
        /// after all results are in.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;

            DisableWindow(true);
            StartUploadSMS();
            DisableWindow(false);

            btnCanel.Content = clsFuncs.PopulateMultilangual(E.Label_LinkUserToPTI_Link_Close);

            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Toggles mIsProcessing together with the buttons and the tree; DoEvents lets the disabled
        /// state render before the long-running upload starts.
        /// </summary>
        protected void DisableWindow(bool disable)
        {
            if (disable)
            {
                mIsProcessing = true;

                btnCanel.IsEnabled = false;
                btnOK.IsEnabled = false;
                treeView.IsEnabled = false;
            }
            else
            {
                mIsProcessing = false;

                btnCanel.IsEnabled = true;
                btnOK.IsEnabled = true;
                treeView.IsEnabled = true;

            }
            DoEvents();
        }

        /// <summary>
        /// OK needs at least one device and one user flagged; either flag false disables it.
        /// </summary>
        protected void EnabledOKButton()
        {
            if (mIsDeviceChecked && mIsUserChecked)
            {
                btnOK.IsEnabled = true;
            }
            else
            {
                btnOK.IsEnabled = false;
            }

        }

        /// <summary>
        /// CopyToDataTable in GetSelectedUser throws when no row is checked, and the outer catch
        /// then ends the upload without any device being contacted.
        /// </summary>
        protected void StartUploadSMS()
        {
            try
            {
                /*
             * 1. Get list of selected user
             * 2. Check if selected user countain more than 1 items
             * 2. Get list of device from tree view
             * 3. Do for each stage for upload device
             *   - start upload sms to device
              */

                DataTable dtUserList = GetSelectedUser();
                try
                {
                    if (dtUserList.Rows.Count > 0)
                    {
                        // The ID string goes into a numeric filter such as "ID = 5"; only the
                        // first matching row is sent to the devices.
                        var selectedSMS = ((BaseEdit)cboSMS).EditValue.ToString();
                        DataRow[] drUserSMSList = mDtUserSMS.Select("ID = " + selectedSMS); // for selected sms only

                        if (drUserSMSList.Length > 0)
                        {
                            List<Task> lstThread = new List<Task>();

                            TreeViewItem rootNode = treeView.Items[0] as TreeViewItem;
                            // The semaphore's count caps how many tasks run Thread_StartUploadSMS
                            // at the same time. It is disposed only after the wait loop below has
                            // seen every task complete, so no task still holds it then.
                            using (var concurrencySemaphore = new SemaphoreSlim(IngressLib.SystemSettings.ConcurrentConnectSDK))
                            {
                                foreach (TreeViewItem item in rootNode.Items) // device
                                {
                                    // Progress displays of all devices are collapsed first,
                                    // including unchecked ones, so only devices in this run show a
                                    // bar.
                                    SetItemProgressVisibility(item, Visibility.Collapsed);

                                    if (IndeterminateItemWasDetected(item))
                                    {
                                        var objTag = item.Tag as object[];

                                        // The progress bar and info image are found here on the UI
                                        // thread and handed to the task, which only touches them
                                        // through the Dispatcher-marshalled helpers.
                                        var prgBar = DeviceManagement.FindVisualChild<ProgressBarEdit>(item);
                                        var imgInfo = DeviceManagement.FindVisualChild<Image>(item);
                                        imgInfo.Visibility = Visibility.Hidden;

                                        // start thread to upload sms.
                                        Task objThread = Task.Factory.StartNew(() =>
                                        {
                                            // Waiting inside the task lets every task be queued at
                                            // once while only the permitted number proceed;
                                            // Release in finally frees the slot even when a device
                                            // fails.
                                            concurrencySemaphore.Wait();

                                            try
                                            {
                                                Thread_StartUploadSMS(prgBar, imgInfo, drUserSMSList[0], dtUserList, objTag);
                                            }
                                            finally
                                            {
                                                concurrencySemaphore.Release();
                                            }
                                        });

                                        lstThread.Add(objThread);
                                    }
                                }

                                // Removes at most one finished task per pass; the break after
                                // Remove avoids changing the list during enumeration. It sleeps
                                // 100 ms after a removal and 500 ms otherwise, so three tasks
                                // finishing together take three passes of about 100 ms each.
                                while (true)
                                {
                                    var sleepTime = 500;

                                    foreach (var item in lstThread)
                                    {
                                        if (item.IsCompleted)
                                        {
                                            sleepTime = 100;
                                            lstThread.Remove(item);
                                            break;
                                        }
                                    }

                                    if (lstThread.Count == 0)
                                    {
                                        break;
                                    }
                                    Thread.Sleep(sleepTime);
                                    // Pumping here lets the UI thread run the progress updates
                                    // queued by the tasks; the synchronous Invoke in
                                    // InitializeProgressBar also only returns once this loop
                                    // pumps.
                                    DoEvents();
                                }
                            }
                        }

                    }
                }
                finally
                {
                    // Disposed only after all tasks are done, because each task reads the user
                    // rows.
                    if (dtUserList != null) dtUserList.Dispose();
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Runs on an upload task for one device. It moves the progress bar to 5 and looks up the
        /// terminal, checks its activation, connects, and checks activation again against the
        /// serial the device reports. It then moves the bar to 20, uploads, and finishes at 100.
        /// Each step appends a timestamped line to strBuilder; the finally block marks the bar as
        /// failed unless isSuccess was reached and always attaches the log to the info icon.
        /// </summary>
        protected void Thread_StartUploadSMS(ProgressBarEdit prgBar, Image imgInfo, DataRow drSMS, DataTable dtUserList, object[] objTag)
        {
            var isSuccess = false;
            string strDeviceName = string.Empty;
            string strSerialNo = string.Empty;
            var strBuilder = new StringBuilder();

            try
            {
                string objDeviceID = objTag[0].ToString();
                strDeviceName = objTag[1].ToString();

                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " : " + clsFuncs.PopulateMultilangual(E.UploadProcessStarted));
                UpdateProgressBar(prgBar, 0);
                InitializeProgressBar(prgBar);

                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " : " + clsFuncs.PopulateMultilangual(E.GettingDeviceSetting));
                UpdateProgressBar(prgBar, 5);

                // get device setting
                var drDeviceRow = mDtTerminal.Select("ID = '" + objDeviceID + "'");

                if (drDeviceRow.Length != 0)
                {
                    // The address is resolved from the terminal type and inner IP; it is used only
                    // by the network connection below.
                    var ipAdres = clsFuncs.ResolveDeviceIPAddress(drDeviceRow[0]["TerminalType"].ToString(), drDeviceRow[0]["InnerIP"].ToString());

                    strSerialNo = drDeviceRow[0]["SerialNumber"].ToString();

                    var mActivationID = clsCommon.ToInt(drDeviceRow[0]["ActivationID"]);
                    var mPort = clsCommon.ToInt(drDeviceRow[0]["Port"]);
                    var mCOMPort = clsFuncs.GetDeviceComPortBySerialPort(drDeviceRow[0]["SerialPort"].ToString());
                    var mBaudRate = clsCommon.ToInt(drDeviceRow[0]["BaudiRate"]);
                    var mCommKey = clsCommon.ToInt(drDeviceRow[0]["Password"]);
                    var mMachineNo = clsCommon.ToInt(drDeviceRow[0]["MachineNumber"]);
                    var mConnectionType = clsCommon.ToInt(drDeviceRow[0]["ConnectionType"]);

                    // The stored serial number is checked before any connection attempt, so an
                    // invalid activation is reported without contacting the device.
                    if (!clsFuncs.IsDeviceActivationValid(mActivationID, strSerialNo))
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " : " + clsFuncs.PopulateMultilangual(E.ActivationCodeInvalid));
                    }
                    else
                    {
                        strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " : " + clsFuncs.PopulateMultilangual(E.ConnectingNetwork));
                        UpdateProgressBar(prgBar, 10);

                        // connecting to device
                        var blIsConnected = false;
                        zkemkeeper.CZKEMClass sdk = new zkemkeeper.CZKEMClass();

                        // A comm password is set only when the stored value is non-zero.
                        if (mCommKey != 0) sdk.SetCommPassword(mCommKey);

                        // ConnectionType 0 connects over the network with address and port, 1 over
                        // a serial port with COM port, machine number and baud rate, and 4 over
                        // USB. Type 3 uses a COM port and port type read from
                        // GetZkem_USBCommPortInfo; any other value leaves blIsConnected false.
                        if (mConnectionType == 0)
                            blIsConnected = sdk.Connect_Net(ipAdres, mPort);
                        else if (mConnectionType == 1)
                            blIsConnected = sdk.Connect_Com(mCOMPort, mMachineNo, mBaudRate);
                        else if (mConnectionType == 4)
                            blIsConnected = sdk.Connect_USB(mMachineNo);
                        else if (mConnectionType == 3)
                        {
                            int CommPortType = 0;
                            int CommPort = 0;
                            if (clsCommon.GetZkem_USBCommPortInfo(ref CommPortType, ref CommPort))
                            {
                                blIsConnected = sdk.Connect_Com(CommPort, mMachineNo, CommPortType);
                            }
                        }
    

                        if (blIsConnected)
                        {
                            strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " : " + clsFuncs.PopulateMultilangual(E.ConnectingNetworkSucceeded));
                            UpdateProgressBar(prgBar, 15);

                            // get serial number
                            var serialNumber = string.Empty;
                            sdk.GetSerialNumber(mMachineNo, out serialNumber);

                            // The second check uses the serial reported by the device itself, so a
                            // device at the address whose serial does not fit the activation is
                            // logged as WrongDevice and nothing is uploaded.
                            if (!clsFuncs.IsDeviceActivationValid(mActivationID, serialNumber))
                            {
                                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " : " + clsFuncs.PopulateMultilangual(E.WrongDevice));
                            }
                            else
                            {
                                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " : " + clsFuncs.PopulateMultilangual(E.StartUpload));

                                UpdateProgressBar(prgBar, 20);
                                UploadSMSToTerminal(sdk, prgBar, drSMS, dtUserList, mActivationID, mMachineNo, strBuilder);

                                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " : " + clsFuncs.PopulateMultilangual(E.UploadComplete));
                                UpdateProgressBar(prgBar, 100);
                                // Set only after UploadSMSToTerminal returns normally; an
                                // exception from it skips this line, so the finally block paints
                                // the bar as an error.
                                isSuccess = true;

                                // disconnect
                                sdk.Disconnect();

                            }
                        }
                        else
                        {
                            strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " : " + clsFuncs.PopulateMultilangual(E.ConnectingNetworkFailed));
                        }

                    }
                }
                else
                {
                    strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " : " + clsFuncs.PopulateMultilangual(E.Warning_DatabaseERROR));
                }
            }
            catch (Exception ex)
            {
                // Also records the message of the exception thrown by UploadSMSToTerminal when
                // SetSMS fails.
                strBuilder.AppendLine(clsCommon.GetCurrentDateTime_ReportFormat() + " : " + ex.Message);
            }
            finally
            {
                if (!isSuccess)
                {
                    UpdateProgressBarError(prgBar);
                }

                InitializeImageInfo(imgInfo, strDeviceName, strSerialNo, strBuilder.ToString());
            }

        }

        /// <summary>
        /// The bar starts at 20 and each user adds 80 divided by the user count, ending at 100:
        /// with 4 users it goes 40, 60, 80, 100. The caller only gets here when at least one user
        /// is selected.
        /// </summary>
        protected void UploadSMSToTerminal(zkemkeeper.CZKEMClass sdk, ProgressBarEdit prgBar, DataRow drSMS, DataTable dtUserList, int iDeviceID, int iMachineNo, StringBuilder strBuilder)
        {
            double iValue = 20;//for progess bar
            double newProgressValue = 80d / dtUserList.Rows.Count;

            try
            {
                DateTime startTime = clsCommon.ToDateTime(drSMS["StartDate"].ToString());
                // One day is added to EndDate, so the end day is counted in full: a StartDate at
                // midnight with an EndDate on the same day gives 1440 minutes.
                TimeSpan diffMinutes = clsCommon.ToDateTime(drSMS["EndDate"].ToString()).AddDays(1).Subtract(startTime);
                int msgID = clsCommon.ToInt(drSMS["ID"]);

                // Users are linked to the message only if SetSMS succeeds. Otherwise an exception
                // is passed on; the caller logs it and reports the upload as failed.
                if (sdk.SetSMS(iMachineNo, msgID, 254, (int)diffMinutes.TotalMinutes, startTime.ToString("yyyy-MM-dd HH:mm:ss"), drSMS["Msg"].ToString()))
                {
                    // The device type chooses between SSR_SetUserSMS, which takes the user ID as a
                    // string, and SetUserSMS, which takes it converted to an integer.
                    if (sdk.IsTFTMachine(iMachineNo))
                    {
                        foreach (DataRow drUserList in dtUserList.Rows)
                        {
                            sdk.SSR_SetUserSMS(iMachineNo, drUserList["UserID"].ToString(), msgID);
                            iValue += newProgressValue;
                            UpdateProgressBar(prgBar, iValue);
                        }
                    }
                    else
                    {
                        foreach (DataRow drUserList in dtUserList.Rows)
                        {
                            sdk.SetUserSMS(iMachineNo, clsCommon.ToInt(drUserList["UserID"].ToString()), msgID);
                            iValue += newProgressValue;
                            UpdateProgressBar(prgBar, iValue);
                        }
                    }

                }
                else
                {
                    throw new InvalidOperationException("SetSMS returned false for message " + msgID + ".");
                }


            }
            catch
            {
                // Disconnects before rethrowing so the caller's catch logs the error with the
                // connection already closed.
                sdk.Disconnect();
                throw;
            }

        }

        /// <summary>
        /// Copies the checked rows into a separate table, so disposing it after the upload leaves
        /// the grid's table untouched.
        /// </summary>
        private DataTable GetSelectedUser()
        {
            DataTable dt = gridControl1.ItemsSource as DataTable;
            DataRow[] foundRows = dt.Select("Select = true");
            return foundRows.CopyToDataTable();

        }

        /// <summary>
        /// Uses a synchronous Invoke when called from a task, so the task waits until the bar is
        /// reset and visible; the UI thread runs it when the polling loop in StartUploadSMS pumps.
        /// </summary>
        protected void InitializeProgressBar(ProgressBarEdit prgBar)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<ProgressBarEdit>(InitializeProgressBar), prgBar);
            }
            else
            {
                try
                {
                    prgBar.Value = 0;
                    SelectAndFocus(prgBar);
                    prgBar.Visibility = Visibility.Visible;

                    DoEvents();
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// From a task, the update is queued without waiting; all updates use Normal priority, so
        /// they are applied in the order they were queued.
        /// </summary>
        protected void UpdateProgressBar(ProgressBarEdit prgBar, double value)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action<ProgressBarEdit, double>(UpdateProgressBar), prgBar, value);
            }
            else
            {
                try
                {
                    prgBar.Value = value;
                    DoEvents();
                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// Switches the bar to the error theme, sets its Tag to -1 and fills it to 100 so a failed
        /// device shows a full bar in that theme.
        /// </summary>
        protected void UpdateProgressBarError(ProgressBarEdit prgBar)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action<ProgressBarEdit>(UpdateProgressBarError), prgBar);
            }
            else
            {
                try
                {
                    ThemeManager.SetThemeName(prgBar, "DXProgressBarEdit Error");
                    prgBar.Tag = -1;
                    prgBar.Value = 100;
                    DoEvents();
                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// Stores the device name, serial number and log text in the image's Tag. The handler is
        /// removed before it is added so repeated uploads don't attach it twice.
        /// </summary>
        protected void InitializeImageInfo(Image imgInfo, string sDeviceName, string sSerialNo, string sContent)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action<Image, string, string, string>(InitializeImageInfo), imgInfo, sDeviceName, sSerialNo, sContent);
            }
            else
            {
                try
                {
                    imgInfo.ToolTip = clsFuncs.PopulateMultilangual(E.Details);
                    imgInfo.Visibility = Visibility.Visible;
                    imgInfo.Tag = new object[] { sDeviceName, sSerialNo, sContent };
                    imgInfo.MouseLeftButtonDown -= imgInfo_MouseLeftButtonDown;
                    imgInfo.MouseLeftButtonDown += imgInfo_MouseLeftButtonDown;
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Opens the stored log in an information box. The title holds name and serial when both
        /// are non-empty, only the name when the serial is empty, and stays unset when the name is
        /// empty.
        /// </summary>
        protected void imgInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = sender as Image;
                var objInfo = img.Tag as object[];

                wInformationBox frm = new wInformationBox();

                if(objInfo[0].ToString() != string.Empty && objInfo[1].ToString() != string.Empty)
                    frm.Title = objInfo[0].ToString() + "  |  " + objInfo[1].ToString() + ")";
                else if (objInfo[0].ToString() != string.Empty)
                    frm.Title = objInfo[0].ToString();

                frm.ContentMessage = objInfo[2].ToString();
                frm.ShowDialog();

            }
            catch
            {

            }
        }
        #endregion

        #region Helper Classes
         /// <summary>
         /// Invokes an empty delegate at Background priority, which returns only after the
         /// dispatcher has handled pending work of higher priority, including the Normal-priority
         /// progress updates and rendering.
         /// </summary>
         private void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
               (Action)delegate { });
        }
        #endregion
    }
}

/*
 * Builds a user-selection screen: a grid of users, a device tree with check boxes, check boxes for
 * the kinds of user data, and a log pane that other code writes to. The parameterless constructor
 * fills the grid from clsSQL.User_GetUploadList for the node in MainWindow.selectedNode and lets a
 * time combo box narrow it by last update. The DataTable constructor fills it from
 * clsSQL.User_GetTransferList_New for the given user IDs and hides that filter. The dTable field
 * backs the grid, and the header check box, key handlers, mouse handler and SetViewFlag keep row
 * checks and header state in step. ShowCurrentUpdateStatus can be called from any thread and
 * marshals each message onto the UI thread before writing it to the log.
 */
#region Using Directives
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TreeViewHelpers;
using IngressLib = AppLib.IngressLib;
#endregion
namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ExportToDevice.xaml
    /// </summary>
    public partial class ExportToDevice : UserControl
    {
        #region Contractor

        /// <summary>
        /// InitializeComponent must run first because every later step touches named XAML controls.
        /// Bind_Grid reads MainWindow.selectedNode, so that node must be set before this control is
        /// built; if reading it throws, the error is logged and the grid keeps no ItemsSource.
        /// </summary>
        public ExportToDevice()
        {
            InitializeComponent();
            Setup_Language();
            GenerateTree();
            Bind_Grid();
            Load_CboTime();
            // The log field is created by its initializer, which runs before any constructor body,
            // so it is never null here.
            windowsFormsHost2.Child = log;
        }

        /// <summary>
        /// dtUpload keeps the caller's table. Bind_Sel builds dTable without a LastUpdate column,
        /// and the time filter in cboTimeOption_EditValueChanged selects on that column, so the
        /// filter controls are collapsed below and only the value 0 set by Load_CboTime is ever
        /// used.
        /// </summary>
        public ExportToDevice(DataTable dTableParameter)
        {
            InitializeComponent();
            this.dtUpload = dTableParameter;
            Setup_Language();
            GenerateTree();
            Bind_Sel(dTableParameter);
            Load_CboTime();

            // Height is zeroed as well as Collapsed, so the two controls take no space in the
            // layout.
            cboTimeOption.Height = 0;
            tblUserRecent.Height = 0;
            cboTimeOption.Visibility = Visibility.Collapsed;
            tblUserRecent.Visibility = Visibility.Collapsed;
            windowsFormsHost2.Child = log;
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Fills every visible caption from clsFuncs.PopulateMultilangual keys, with two captions
        /// chosen by the software type.
        /// </summary>
        private void Setup_Language()
        {
            tblUserRecent.Text = clsFuncs.PopulateMultilangual("infra_ucTransferRecent_userRecent");
            grpLog.Header = clsFuncs.PopulateMultilangual("GeneralText_UploadLog");

            chkSelectData.Content = clsFuncs.PopulateMultilangual("Settings_General_chkSelectDataToBeTransfered");

            //Data Transfer: 
            tblUserInfo.Text = clsFuncs.PopulateMultilangual("DataTransfer_userinfo");
            // Because + binds tighter than ?:, the ATTAnyplace branch shows only the fingerprint
            // text, while every other type shows the fingerprint text, " / " and the palm-vein
            // text joined into one label.
            tblFingerprint.Text = (IngressLib.SystemSettings.SoftwareType ==  TypeOfSoftware.ATTAnyplace ? 
                clsFuncs.PopulateMultilangual("Fingerprint") : clsFuncs.PopulateMultilangual("DataTransfer_fingerprint") 
                + " / " + clsFuncs.PopulateMultilangual("PalmVeins"));
            tblFaceID.Text = clsFuncs.PopulateMultilangual("FaceID");
            tblCardID.Text = clsFuncs.PopulateMultilangual("DataTransfer_cardid");
            tblPhoto.Text = clsFuncs.PopulateMultilangual("DataTransfer_PhotoSenior");

            tblAccess.Text = (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ATTAnyplace?
                    clsFuncs.PopulateMultilangual("ataUpload_label_UploadAccessGroup"):
                    clsFuncs.PopulateMultilangual("Transfer_accessGroupAccessControl"));

            //Grid
            grcNo.Header = clsFuncs.PopulateMultilangual("MobileConfig_Item_MultiSelection_Column_No");
            grcUserID.Header = clsFuncs.PopulateMultilangual("Acc_Grouping_Column_UserID");
            grcName.Header = clsFuncs.PopulateMultilangual("Acc_Grouping_Column_Name");
            grcLastName.Header = clsFuncs.PopulateMultilangual("Acc_Grouping_Column_LastName");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("Acc_Grouping_Column_Department");

            chkReplace.Content = clsFuncs.PopulateMultilangual("DataTransfer_btn_ClearRubbish");

            //Search: 
            tblSearch.Text = clsFuncs.PopulateMultilangual("DataTransfer_label_Search");
        }

        /// <summary>
        /// Rebuilds the device tree from scratch and sets whether the access-group box can be used.
        /// Any failure, such as an empty tree, is logged and not rethrown, so the control still
        /// opens.
        /// </summary>
        private void GenerateTree()
        {
            try
            {
                DeviceTreeView.Items.Clear();
                GenerateTreeView();
                // The chained assignment gives IsTabStop the same value as IsEnabled, so a
                // disabled access box is also skipped by Tab. The privilege checked depends on the
                // software type.
                chkAccess.IsEnabled = chkAccess.IsTabStop = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ATTAnyplace ?
                    IngressLib.UserPrivilege.User.UploadUser :
                    IngressLib.UserPrivilege.AccessLevel.TransferAccessGroup;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - GenerateTree", "", ex.ToString());
            }
        }

        /// <summary>
        /// Expects ControlInvoker.BuildDeviceTree to leave a TreeViewItem at index 0. If the tree
        /// is empty, Items[0] throws; if that item is not a TreeViewItem, the as cast gives null
        /// and the next line throws.
        /// </summary>
        public void GenerateTreeView()
        {
            ControlInvoker.BuildDeviceTree(DeviceTreeView);
            DeviceTreeView.ItemContainerStyle = this.FindResource("DeviceTreeItemStyle") as Style;
            TreeViewItem rootItem = DeviceTreeView.Items[0] as TreeViewItem;
            rootItem.ItemContainerStyle = this.FindResource("DeviceTreeChildItemStyle") as Style;
        }
        
        /// <summary>
        /// Loads the users for the node in MainWindow.selectedNode into a fresh dTable and binds it
        /// to the grid. Every row starts unchecked.
        /// </summary>
        private void Bind_Grid()
        {
            bool bAdmin = false;
            string userId = string.Empty;

            // The table is created before the try block, so dTable is never null afterwards even
            // when loading fails. Load_CboTime and the time filter depend on that.
            dTable = new DataTable();
            dTable.Columns.Add("Select", typeof(bool));
            dTable.Columns.Add("No", typeof(int));
            dTable.Columns.Add("UserID", typeof(string));
            dTable.Columns.Add("Name", typeof(string));
            dTable.Columns.Add("LastName", typeof(string));
            dTable.Columns.Add("Department", typeof(string));
            dTable.Columns.Add("LastUpdate", typeof(DateTime));                

            try
            {
                // MainWindow.selectedNode.Tag holds an object array. Element 0 is taken as the user
                // ID, and element 3 equal to "1" as the admin flag.
                bAdmin = ((object[])MainWindow.selectedNode.Tag)[3].ToString() == "1" ? true : false;
                userId = ((object[])MainWindow.selectedNode.Tag)[0].ToString();

                DataRow row;
                // A null or empty result leaves dTable with columns but no rows, and the grid is
                // still bound to it below.
                using (DataTable dtTemp = clsSQL.User_GetUploadList(userId, bAdmin))
                {
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtTemp.Rows)
                        {
                            row = dTable.NewRow();
                            row["Select"] = false;
                            row["No"] = dr["No"];
                            row["UserID"] = dr["UserID"];
                            row["Name"] = dr["Name"];
                            row["LastName"] = dr["LastName"];
                            row["Department"] = dr["Department"];
                            // The source column dtUpdate is copied into LastUpdate, which is the
                            // column the time filter queries.
                            row["LastUpdate"] = dr["dtUpdate"];
                            dTable.Rows.Add(row);
                        }
                    }
                }

                // The header check box is rebuilt unchecked because every new row starts with
                // Select = false.
                this.gridControl1.ItemsSource = dTable;
                SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - Bind_Grid", "", ex.ToString());
            }
        }
        
        /// <summary>
        /// Loads the users named in tableSelected, so only the UserID column of that table is read.
        /// The result has no LastUpdate column.
        /// </summary>
        private void Bind_Sel(DataTable tableSelected)
        {
            string userIds = string.Empty;

            dTable = new DataTable();
            dTable.Columns.Add("Select", typeof(bool));
            dTable.Columns.Add("No", typeof(int));
            dTable.Columns.Add("UserID", typeof(string));
            dTable.Columns.Add("Name", typeof(string));
            dTable.Columns.Add("LastName", typeof(string));
            dTable.Columns.Add("Department", typeof(string));

            try
            {
                // For one row with UserID O'Neil this yields 'O''Neil'. An empty table yields an
                // empty string.
                userIds = CreateTempUserIdScriptFrom(tableSelected);

                using (DataTable dtTemp = clsSQL.User_GetTransferList_New(userIds))
                {
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtTemp.Rows)
                        {
                            DataRow row = dTable.NewRow();
                            row["Select"] = false;
                            row["No"] = dr["No"];
                            // Unlike Bind_Grid, text values go through ToString, so a DBNull from
                            // the database is stored as an empty string.
                            row["UserID"] = dr["UserID"].ToString();
                            row["Name"] = dr["Name"].ToString();
                            row["LastName"] = dr["LastName"].ToString();
                            row["Department"] = dr["Department"].ToString();
                            dTable.Rows.Add(row);
                        }
                    }
                }

                this.gridControl1.ItemsSource = dTable;
                SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - Bind_Sel", "", ex.ToString());
            }
        }
        
        /// <summary>
        /// Runs after the grid is bound. Setting EditValue can raise
        /// cboTimeOption_EditValueChanged, which reads dTable. Key 0 is the no-limit case in that
        /// handler, so the first display shows every row.
        /// </summary>
        private void Load_CboTime()
        {
            this.recentuploadlist = AppLib.Data.Function.List_GetUserRecentTimeOption();
            this.cboTimeOption.ItemsSource = this.recentuploadlist;
            this.cboTimeOption.DisplayMember = "TimeValue";
            this.cboTimeOption.ValueMember = "TimeKey";

            this.cboTimeOption.EditValue = 0;
        }
        
        /// <summary>
        /// Builds a quoted ID list for clsSQL.User_GetTransferList_New. Each ID has its single
        /// quotes doubled, and the two leading characters of the built string are removed only when
        /// it is non-empty.
        /// </summary>
        private string CreateTempUserIdScriptFrom(DataTable dtTemp)
        {
            string UserIds = string.Empty;
            foreach (DataRow dr in dtTemp.Rows)
            {
                UserIds = UserIds + "','" + dr["UserID"]?.ToString().Replace("'", "''") + "'";
            }

            // Only a non-empty string is trimmed, so an empty table never calls Remove on an empty
            // string.
            UserIds = UserIds != string.Empty ? UserIds.Remove(0, 2) : UserIds;

            return UserIds;
        }
        
        /// <summary>
        /// Sets Select on every visible data row. Rows hidden by a filter and group rows are left
        /// alone. BeginDataUpdate batches the changes, and EndDataUpdate sits in finally so the
        /// grid is unlocked even after an error.
        /// </summary>
        private void OnCheckAll(bool bCheck)
        {
            gridControl1.BeginDataUpdate();

            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    var rHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rHandle))
                    {
                        gridControl1.SetCellValue(rHandle, "Select", bCheck);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - OnCheckAll", "", ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Counts the visible data rows whose Select is true and sets the header check box to
        /// match. Example: 3 visible rows, all checked, gives i = 3 and the header is checked; 2 of
        /// 3 checked, or an empty grid (i = 0), leaves it unchecked.
        /// </summary>
        protected void SetViewFlag()
        {
            try
            {
                int i = 0;
                for (int j = 0; j <= this.gridControl1.VisibleRowCount - 1; j++)
                {
                    var rHandle = this.gridControl1.GetRowHandleByVisibleIndex(j);
                    if (!this.gridControl1.IsGroupRowHandle(rHandle))
                    {
                        var bSel = clsCommon.ToBoolean(this.gridControl1.GetCellValue(rHandle, "Select"));
                        if (bSel == true)
                        {
                            i++;
                            this.gridControl1.SetCellValue(rHandle, "Selected", true);
                            // CommitEditing is called per checked row so each pending in-place
                            // edit is pushed to the data source during the loop.
                            this.gridControl1.View.CommitEditing();
                        }
                    }
                }

                if(i == this.gridControl1.VisibleRowCount && i!= 0)
                {
                    SetViewHeaderChecked(true);
                }
                else
                {
                    SetViewHeaderChecked(false);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - SetViewFlag", "", ex.ToString());
            }
        }
        
        /// <summary>
        /// Replaces the first grid column's header template with a new check edit in the given
        /// state, wired to MouseUpEvent. Each call creates a new template.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                this.gridControl1.Columns[0].HeaderTemplate = ControlInvoker.CreateCheckEdit(status, MouseUpEvent);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - SetViewHeaderChecked", "", ex.ToString());
            }
        }

        /// <summary>
        /// Handles a click on the header check box. Its current IsChecked value is read as the
        /// state being left: checked clears every row and the grid selection, and unchecked checks
        /// every row and selects all. Row check state and row selection move together.
        /// </summary>
        private void MouseUpEvent(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.CheckEdit ce = sender as DevExpress.Xpf.Editors.CheckEdit;

                if (ce.IsChecked == true)
                {
                    OnCheckAll(false);
                    this.gridControl1.UnselectAll();
                }
                else
                {
                    OnCheckAll(true);
                    this.gridControl1.SelectAll();
                }

                this.gridControl1.View.CommitEditing();
                this.gridControl1.Focus();
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - MouseUpEvent", "", ex.ToString());
            }
        }
        #endregion

        #region T Custom

        /// <summary>
        /// Matches ShowCurrentUpdateStatus so the method can re-post itself through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void StatusUpdateHandler(string sTarget, string sMessage, bool isError, StringBuilder stringBuilder);

        /// <summary>
        /// Writes one status line to the log pane and returns early when both target and message
        /// are empty. Example: target Dev1, message OK gives "&lt;time&gt; - [Dev1] OK"; an empty
        /// target drops the brackets. When isError is true, the line is also appended to the
        /// caller's StringBuilder, which must then be non-null. Exceptions are swallowed.
        /// </summary>
        public void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError, StringBuilder stringBuilder)
        {
            if (sTarget == string.Empty && sMessage == string.Empty)
                return;

            if (!this.Dispatcher.CheckAccess())
            {
                // Off the UI thread the call is queued and returns at once, so the caller does not
                // wait for the log to update.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new StatusUpdateHandler(this.ShowCurrentUpdateStatus), sTarget, sMessage, isError, stringBuilder);
            }
            else
            {
                try
                {
                    // The exact target *-* is written as it is, with no timestamp or message.
                    if (sTarget == "*-*")
                    {
                        this.log.WriteMessage(sTarget);
                    }
                    else
                    {
                        if (sTarget == string.Empty)
                            this.log.WriteMessage(clsFuncs.Process_Time(DateTime.Now) + " - " + sMessage);
                        else
                            this.log.WriteMessage(clsFuncs.Process_Time(DateTime.Now) + " - [" + sTarget + "]" + " " + sMessage);
                    }

                    // The error copy always uses the bracketed form, so an empty target shows as
                    // "[]".
                    if (isError)
                        stringBuilder.AppendLine(clsFuncs.Process_Time(DateTime.Now) + " - [" + sTarget + "]" + " " + sMessage);

                    // Lets the UI render the new log line before control returns to the caller.
                    refreshMe();
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Pushes a nested dispatcher frame and queues a Background-priority callback that ends it.
        /// PushFrame therefore returns only after work of higher priority, such as layout and
        /// rendering, has run. Here it is called only from the UI-thread branch, so
        /// CurrentDispatcher is the control's dispatcher.
        /// </summary>
        private void refreshMe()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                  new SendOrPostCallback(delegate (object arg)
                  {
                      var f = arg as DispatcherFrame;
                      f.Continue = false;
                  }), frame);
            Dispatcher.PushFrame(frame);
        }

        #endregion

        #region Custom Event

        /// <summary>
        /// The No column shows the row handle plus one rather than the stored No value. For
        /// example, handle 0 shows as 1.
        /// </summary>
        private void gridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// Sorts UserID by length first and then by Comparer.Default among equal lengths.
        /// Digit-only IDs therefore sort numerically: "100", "20" and "3" sort as "3", "20", "100".
        /// </summary>
        private void gridControl_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "UserID")
            {
                e.Handled = true;
                string value1 = e.Value1.ToString();
                string value2 = e.Value2.ToString();
                if (value1.Length > value2.Length)
                    e.Result = 1;
                else if (value1.Length == value2.Length)
                    e.Result = Comparer.Default.Compare(value1, value2);
                else
                    e.Result = -1;
            }
        }
        
        /// <summary>
        /// Mouse clicks combined with the key recorded in strKeyPressed. Shift flips the focused
        /// row's Select. Ctrl clears Select on every visible data row and then sets it on each row
        /// in the table view's selection. With no key held, only the header state is refreshed
        /// through SetViewFlag.
        /// </summary>
        void gridControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.gridControl1.BeginDataUpdate();
                if (strKeyPressed != "")
                {
                    var aRecord = gridControl1.View.FocusedRowHandle;
                    var cntr = 0;
                    var selVal = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Select"));

                    if (strKeyPressed == "LeftShift" || strKeyPressed == "RightShift")
                    {
                        gridControl1.SetFocusedRowCellValue("Select", !selVal);
                    }
                    else if (strKeyPressed == "LeftCtrl" || strKeyPressed == "RightCtrl")
                    {
                        for (int i = 0; i < this.gridControl1.VisibleRowCount; i++)
                        {
                            var rHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rHandle))
                            {
                                gridControl1.SetCellValue(rHandle, "Select", false);
                            }
                        }

                        // The casts to TableView and DataRowView rely on the grid being a table
                        // view bound to a DataTable, which holds for dTable and for the filtered
                        // copy.
                        foreach (DataRowView drv in (gridControl1.View as TableView).SelectedRows)
                        {
                            drv["Select"] = true;
                            cntr += 1;
                        }
                    }
                }
                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - gridControl_MouseDown", "", ex.ToString());
            }
            finally
            {
                this.gridControl1.EndDataUpdate();
                this.gridControl1.View.CommitEditing();
            }
        }

        /// <summary>
        /// Only the most recent key name is kept, for example "LeftShift". Pressing Shift and then
        /// Ctrl leaves "LeftCtrl".
        /// </summary>
        void gridControl_KeyDown(object sender, KeyEventArgs e)
        {
            strKeyPressed = e.Key.ToString();
        }
        
        /// <summary>
        /// Any key release clears the value, even if another key is still held.
        /// </summary>
        void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            strKeyPressed = "";
        }
        
        /// <summary>
        /// A row check box was clicked, so the header check box is recomputed from the rows.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            this.SetViewFlag();
        }

        /// <summary>
        /// The preview event fires before the check box toggles, so its current IsChecked value is
        /// the old state. Checked passes false and unchecked passes true to
        /// ControlInvoker.CrazyRecursion, which is the value the box will have after the click.
        /// This expects each check box to sit in a StackPanel directly inside a TreeViewItem; any
        /// other layout throws and is logged.
        /// </summary>
        private void TreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            try
            {
                if (args.Source is CheckBox)
                {
                    CheckBox cBox = args.Source as CheckBox;
                    StackPanel parentPanel = cBox.Parent as StackPanel;
                    TreeViewItem item = parentPanel.Parent as TreeViewItem;

                    item.IsSelected = true;

                    bool val = cBox.IsChecked == true;
                    if (val == true)
                    {
                        ControlInvoker.CrazyRecursion(item, false);
                        ControlInvoker.UpdateNonSelection(item);
                    }
                    else
                    {
                        ControlInvoker.CrazyRecursion(item, true);
                        ControlInvoker.UpdateNonSelection(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged here, so the entry has no stack trace, unlike the
                // other handlers.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - TreeView_PreviewMouseLeftButtonDown", "", ex.Message);
            }

        }

        /// <summary>
        /// Right-click only selects the tree item under the check box and leaves check states
        /// alone. Errors are ignored.
        /// </summary>
        private void TreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox cBox = e.Source as CheckBox;
                    StackPanel parentPanel = cBox.Parent as StackPanel;
                    TreeViewItem item = parentPanel.Parent as TreeViewItem;

                    item.IsSelected = true;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Checks every data-type box, and the access box only when it is enabled. Each assignment
        /// raises all_Checked for that box.
        /// </summary>
        private void chkSelectData_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.chkFingerprint.IsChecked = true;
                this.chkFaceID.IsChecked = true;
                this.chkCardID.IsChecked = true;
                this.chkUserInfo.IsChecked = true;
                this.chkPhoto.IsChecked = true;
                this.chkAccess.IsChecked = chkAccess.IsEnabled ? true : false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - chkSelectData_Checked", "", ex.ToString());
            }
        }

        /// <summary>
        /// Clears every data-type box. all_Unchecked calls this indirectly through chkSelectData,
        /// so the boxes are reset after their states have been captured there.
        /// </summary>
        private void chkSelectData_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.chkFingerprint.IsChecked = false;
                this.chkFaceID.IsChecked = false;
                this.chkCardID.IsChecked = false;
                this.chkUserInfo.IsChecked = false;
                this.chkPhoto.IsChecked = false;
                this.chkAccess.IsChecked = false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - chkSelectData_Unchecked", "", ex.ToString());
            }
        }

        /// <summary>
        /// When one data-type box is checked, the master box is checked only if every other box is
        /// checked too. The access box counts only while it is enabled. Example: with access
        /// disabled, checking user info while fingerprint, card, face and photo are checked checks
        /// the master box.
        /// </summary>
        private void all_Checked(object sender, RoutedEventArgs e)
        {
            string curName = string.Empty;

            try
            {
                CheckBox cBox = sender as CheckBox;
                curName = cBox.Name;

                switch (curName)
                {
                    case "chkUserInfo":
                        if (this.chkAccess.IsEnabled)
                        {
                            // The (bool) casts assume each box is two-state; a null IsChecked
                            // would throw here and be logged.
                            if ((bool)chkFingerprint.IsChecked && (bool)chkCardID.IsChecked && (bool)chkFaceID.IsChecked && (bool)chkPhoto.IsChecked && (bool)chkAccess.IsChecked)
                                this.chkSelectData.IsChecked = true;
                        }
                        else
                        {
                            if ((bool)chkFingerprint.IsChecked && (bool)chkCardID.IsChecked && (bool)chkFaceID.IsChecked && (bool)chkPhoto.IsChecked)
                                this.chkSelectData.IsChecked = true;
                        }

                        break;
                    case "chkFingerprint":
                        if (this.chkAccess.IsEnabled)
                        {
                            if ((bool)chkCardID.IsChecked && (bool)chkUserInfo.IsChecked && (bool)chkFaceID.IsChecked && (bool)chkPhoto.IsChecked && (bool)chkAccess.IsChecked)
                                this.chkSelectData.IsChecked = true;
                        }
                        else
                        {
                            if ((bool)chkCardID.IsChecked && (bool)chkUserInfo.IsChecked && (bool)chkFaceID.IsChecked && (bool)chkPhoto.IsChecked)
                                this.chkSelectData.IsChecked = true;
                        }
                        break;
                    case "chkCardID":
                        if (this.chkAccess.IsEnabled)
                        {
                            if ((bool)chkFingerprint.IsChecked && (bool)chkUserInfo.IsChecked && (bool)chkFaceID.IsChecked && (bool)chkPhoto.IsChecked && (bool)chkAccess.IsChecked)
                                this.chkSelectData.IsChecked = true;
                        }
                        else
                        {
                            if ((bool)chkFingerprint.IsChecked && (bool)chkUserInfo.IsChecked && (bool)chkFaceID.IsChecked && (bool)chkPhoto.IsChecked)
                                this.chkSelectData.IsChecked = true;
                        }
                        break;
                    case "chkFaceID":
                        if (this.chkAccess.IsEnabled)
                        {
                            if ((bool)chkFingerprint.IsChecked && (bool)chkCardID.IsChecked && (bool)chkUserInfo.IsChecked && (bool)chkPhoto.IsChecked && (bool)chkAccess.IsChecked)
                                this.chkSelectData.IsChecked = true;
                        }
                        else
                        {
                            if ((bool)chkFingerprint.IsChecked && (bool)chkCardID.IsChecked && (bool)chkUserInfo.IsChecked && (bool)chkPhoto.IsChecked)
                                this.chkSelectData.IsChecked = true;
                        }
                        break;
                    case "chkPhoto":
                        if (this.chkAccess.IsEnabled)
                        {
                            if ((bool)chkFingerprint.IsChecked && (bool)chkCardID.IsChecked && (bool)chkUserInfo.IsChecked && (bool)chkFaceID.IsChecked && (bool)chkAccess.IsChecked)
                                this.chkSelectData.IsChecked = true;
                        }
                        else
                        {
                            if ((bool)chkFingerprint.IsChecked && (bool)chkCardID.IsChecked && (bool)chkUserInfo.IsChecked && (bool)chkFaceID.IsChecked)
                                this.chkSelectData.IsChecked = true;
                        }
                        break;
                    case "chkAccess":
                        if ((bool)chkFingerprint.IsChecked && (bool)chkCardID.IsChecked && (bool)chkUserInfo.IsChecked && (bool)chkFaceID.IsChecked && (bool)chkPhoto.IsChecked)
                            this.chkSelectData.IsChecked = true;
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - all_Checked", "", ex.ToString());
            }
        }

        /// <summary>
        /// Captures every other box's state, leaving the box just cleared false, before touching
        /// the master box.
        /// </summary>
        private void all_Unchecked(object sender, RoutedEventArgs e)
        {
            bool bFinger = false;
            bool bCard = false;
            bool bUserInfo = false;
            bool bFaceID = false;
            bool bPhoto = false;
            bool bAccess = false;

            string curName = string.Empty;
            try
            {
                CheckBox cBox = sender as CheckBox;
                curName = cBox.Name;

                switch (curName)
                {
                    case "chkFingerprint":
                        bCard = (bool)chkCardID.IsChecked ? true : false;
                        bUserInfo = (bool)chkUserInfo.IsChecked ? true : false;
                        bPhoto = (bool)chkPhoto.IsChecked ? true : false;
                        bFaceID = (bool)chkFaceID.IsChecked ? true : false;
                        bAccess = (bool)chkAccess.IsChecked ? true : false;
                        break;
                    case "chkCardID":
                        bFinger = (bool)chkFingerprint.IsChecked ? true : false;
                        bUserInfo = (bool)chkUserInfo.IsChecked ? true : false;
                        bPhoto = (bool)chkPhoto.IsChecked ? true : false;
                        bFaceID = (bool)chkFaceID.IsChecked ? true : false;
                        bAccess = (bool)chkAccess.IsChecked ? true : false;
                        break;
                    case "chkUserInfo":
                        bFinger = (bool)chkFingerprint.IsChecked ? true : false;
                        bCard = (bool)chkCardID.IsChecked ? true : false;
                        bPhoto = (bool)chkPhoto.IsChecked ? true : false;
                        bFaceID = (bool)chkFaceID.IsChecked ? true : false;
                        bAccess = (bool)chkAccess.IsChecked ? true : false;
                        break;
                    case "chkPhoto":
                        bFinger = (bool)chkFingerprint.IsChecked ? true : false;
                        bCard = (bool)chkCardID.IsChecked ? true : false;
                        bUserInfo = (bool)chkUserInfo.IsChecked ? true : false;
                        bFaceID = (bool)chkFaceID.IsChecked ? true : false;
                        bAccess = (bool)chkAccess.IsChecked ? true : false;
                        break;
                    case "chkAccess":
                        bFinger = (bool)chkFingerprint.IsChecked ? true : false;
                        bCard = (bool)chkCardID.IsChecked ? true : false;
                        bUserInfo = (bool)chkUserInfo.IsChecked ? true : false;
                        bPhoto = (bool)chkPhoto.IsChecked ? true : false;
                        bFaceID = (bool)chkFaceID.IsChecked ? true : false;
                        break;
                    case "chkFaceID":
                        bFinger = (bool)chkFingerprint.IsChecked ? true : false;
                        bCard = (bool)chkCardID.IsChecked ? true : false;
                        bUserInfo = (bool)chkUserInfo.IsChecked ? true : false;
                        bPhoto = (bool)chkPhoto.IsChecked ? true : false;
                        bAccess = (bool)chkAccess.IsChecked ? true : false;
                        break;
                    default:
                        break;
                }

                // Unchecking the master box raises chkSelectData_Unchecked, which clears all six
                // boxes. The assignments below restore the states captured above, so only the box
                // the user cleared stays unchecked.
                this.chkSelectData.IsChecked = false;
                this.chkFingerprint.IsChecked = bFinger;
                this.chkFaceID.IsChecked = bFaceID;
                this.chkCardID.IsChecked = bCard;
                this.chkUserInfo.IsChecked = bUserInfo;
                this.chkPhoto.IsChecked = bPhoto;
                this.chkAccess.IsChecked = bAccess;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - all_Unchecked", "", ex.ToString());
            }
        }

        /// <summary>
        /// Narrows the grid to rows whose LastUpdate is at or after a cut-off set by the combo key:
        /// 1 = 30 minutes, 2 = 60 minutes, 3 = 3 hours, 4 = 6 hours, 5 = 12 hours, 6 = 1 day, 7 = 7
        /// days. Key 0 shows the whole dTable. Example: key 3 at 14:00 gives a cut-off of 11:00.
        /// </summary>
        private void cboTimeOption_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            string cIDs = string.Empty;
            DateTime FromDT = DateTime.UtcNow;
            DateTime ToDT = DateTime.Now;
            DateTime DT = DateTime.Now;
            bool bNoLimit = false;

            try
            {
                switch (clsCommon.ToInt(cboTimeOption.EditValue))
                {
                    case 0:
                        bNoLimit = true;
                        break;
                    case 1:
                        FromDT = DateTime.Now.AddMinutes(-30);
                        break;
                    case 2:
                        FromDT = DateTime.Now.AddMinutes(-60);
                        break;
                    case 3:
                        FromDT = DateTime.Now.AddHours(-3);
                        break;
                    case 4:
                        FromDT = DateTime.Now.AddHours(-6);
                        break;
                    case 5:
                        FromDT = DateTime.Now.AddHours(-12);
                        break;
                    case 6:
                        FromDT = DateTime.Now.AddDays(-1);
                        break;
                    case 7:
                        FromDT = DateTime.Now.AddDays(-7);
                        break;
                    default:
                        break;
                }

                if (bNoLimit)
                {
                    this.gridControl1.ItemsSource = this.dTable;
                }
                else
                {
                    // DataTable expressions take date literals between # marks. The invariant
                    // MM/dd/yyyy format keeps the filter independent of the user's culture.
                    DataRow[] rows = this.dTable.Select("LastUpdate >= #" + FromDT.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#");
                    if (rows.Length > 0)
                        this.gridControl1.ItemsSource = rows.CopyToDataTable();
                    else
                        this.gridControl1.ItemsSource = null;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToDevice.xaml.cs - cboTimeOption_EditValueChanged", "", ex.ToString());
            }

            
        }

        /// <summary>
        /// Forwards the search text to the device tree search. Errors are ignored so typing never
        /// fails.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ControlInvoker.SearchText(DeviceTreeView, txtSearch.Text);
            }
            catch
            {

            }
        }
        #endregion

        #region Custom Variables
        /// <summary>
        /// Items for the time combo box, read through its TimeValue and TimeKey members.
        /// </summary>
        private List<UserRecentAdded_Model> recentuploadlist = new List<UserRecentAdded_Model>();
        /// <summary>
        /// The log hosted in windowsFormsHost2 and written by ShowCurrentUpdateStatus.
        /// </summary>
        Log log = new Log("809");
        /// <summary>
        /// The full user list for this control. The time filter always reads it, never the filtered
        /// copy.
        /// </summary>
        DataTable dTable;
        /// <summary>
        /// The table passed to the DataTable constructor; otherwise it stays empty.
        /// </summary>
        DataTable dtUpload = new DataTable();

        /// <summary>
        /// The name of the last key pressed in the grid, or empty after any key release.
        /// gridControl_MouseDown reads it.
        /// </summary>
        string strKeyPressed = string.Empty;
        #endregion
    }
}

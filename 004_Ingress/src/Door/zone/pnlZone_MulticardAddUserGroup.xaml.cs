/*
 * Shows and edits the list of users in the multi-card user group of the zone selected in the main
 * window (MainWindow.selectedNodeID). LoadUI fills the grid through LoadDefault and starts in view
 * mode. Edit mode lets the user add users through the wUser dialog and remove rows ticked in the
 * "Select" column. Save hands off to StoreUserGroup, which deletes the zone's stored members,
 * inserts every UserID shown in the grid and writes an audit trail by comparing the members before
 * and after. The handlers share IsEdit, GridKey and dtOldUser, so Edit must run before Remove, and
 * key events must run before mouse clicks on the grid.
 */
using System;
using System.Data;

using System.Collections;

using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AppLib;
using AppLib.lib;

using DevExpress;
using DevExpress.Xpf;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;

using DevExpress.XtraPrinting;
using Ingress.reports;
using Ingress.reports.popup;
using IngressLib = AppLib.IngressLib;


namespace Ingress.Door.zone
{
    /// <summary>
    /// Interaction logic for pnlZone_MulticardAddUserGroup.xaml
    /// </summary>
    public partial class pnlZone_MulticardAddUserGroup : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the AllSelected result of the last wUser dialog and is passed back into the next
        /// one; LoadDefault resets it to false on every reload.
        /// </summary>
        private bool IsAllUserSelected;
        /// <summary>
        /// True between Edit and Save/Cancel; the checkbox and grid mouse handlers ignore input
        /// while it is false.
        /// </summary>
        private bool IsEdit;
        /// <summary>
        /// Text name of the key currently held on the grid, set by grdUser_KeyDown and cleared by
        /// grdUser_KeyUp; grdUser_MouseDown compares it with "Ctrl", "Ctrl+A" and "Shift".
        /// </summary>
        private string GridKey = string.Empty;
        /// <summary>
        /// Language code the headers were last translated for, so LoadUI re-translates only when
        /// SystemSettings.LanguageCode differs from it.
        /// </summary>
        private string CurrentLanguage = string.Empty;
        /// <summary>
        /// Created with a single UserID column by btnEdit_Click; btnRemovePersonel_Click appends
        /// the UserID of each removed row, so Edit must have run first.
        /// </summary>
        private DataTable dtOldUser;

        /// <summary>
        /// Fields are reset before InitializeComponent; the grid stays empty until LoadUI is
        /// called.
        /// </summary>
        public pnlZone_MulticardAddUserGroup()
        {

            IsAllUserSelected = false;
            IsEdit = false;
            GridKey = string.Empty;
            CurrentLanguage = string.Empty;


            InitializeComponent();
        }

        protected void PopulateMultilangual()
        {


            // Columns are looked up by field name, so these keys must match the field names given
            // to the grid columns.
            this.grdUser.Columns[("UserID")].Header = clsFuncs.PopulateMultilangual("UserID");

            this.grdUser.Columns[("Name")].Header = clsFuncs.PopulateMultilangual("FIRSTNAME");

            this.grdUser.Columns[("Department")].Header = clsFuncs.PopulateMultilangual("DEPTNAME");

            this.grdUser.Columns[("Card Number")].Header = clsFuncs.PopulateMultilangual("CARD_NUMBER");

            this.btnAddPersonel.Content = clsFuncs.PopulateMultilangual("FRMPSNLADD");

            this.btnRemovePersonel.Content = clsFuncs.PopulateMultilangual("FRMPSNLREMOVE");

            btnSave.Content = clsLanguage.Label_Apply;

            btnEdit.Content = clsLanguage.Label_Edit;

            btnCancel.Content = clsLanguage.Label_Cancel;

        }

        /// <summary>
        /// Switches between view and edit layouts and also publishes the state globally through
        /// SystemSettings.IsEditState.
        /// </summary>
        protected void SetControlVisibility_EditMode(bool status)
        {

            IngressLib.SystemSettings.IsEditState = status;

            if (status == true)
            {

                IsEdit = status;

                // The selection column is shown only while editing.
                Select1.Visible = status;

                btnRemovePersonel.Visibility = System.Windows.Visibility.Visible;

                btnAddPersonel.Visibility = System.Windows.Visibility.Visible;

                btnSave.Visibility = System.Windows.Visibility.Visible;

                btnCancel.Visibility = System.Windows.Visibility.Visible;

                // Hidden, unlike Collapsed, keeps the button's layout space, so the toolbar does
                // not shift between modes.
                btnEdit.Visibility = System.Windows.Visibility.Hidden;

            }
            else
            {

                IsEdit = status;

                Select1.Visible = status;

                btnRemovePersonel.Visibility = System.Windows.Visibility.Hidden;

                btnAddPersonel.Visibility = System.Windows.Visibility.Hidden;

                btnSave.Visibility = System.Windows.Visibility.Hidden;

                btnCancel.Visibility = System.Windows.Visibility.Hidden;

                btnEdit.Visibility = System.Windows.Visibility.Visible;

            }
        }

        /// <summary>
        /// Entry point for showing the panel: it reloads stored members, forces view mode and
        /// enables Edit only for users with the MultiCardUserGroup_Edit privilege.
        /// </summary>
        public void LoadUI()
        {

            if (CurrentLanguage != IngressLib.SystemSettings.LanguageCode)
            {

                PopulateMultilangual();

                CurrentLanguage = IngressLib.SystemSettings.LanguageCode;

            }

            // Reloading here discards any unsaved grid edits from a previous visit.
            LoadDefault();

            SetControlVisibility_EditMode(false);

            btnEdit.IsEnabled = IngressLib.UserPrivilege.Device.Zone.MultiCardUserGroup_Edit;

        }

        /// <summary>
        /// Rebuilds the grid from storage for the selected zone, numbering rows from 1 and
        /// unticking all of them; any exception is swallowed, leaving the grid as it was.
        /// </summary>
        protected void LoadDefault()
        {

            try
            {

                IsAllUserSelected = false;

                DataRow row;

                DataTable dt = new DataTable();

                dt = new DataTable();

                dt.Columns.Clear();

                dt.Columns.Add("No", typeof(System.Int32));

                dt.Columns.Add("UserID", typeof(System.String));

                dt.Columns.Add("Name", typeof(System.String));

                dt.Columns.Add("Department", typeof(System.String));

                dt.Columns.Add("Select", typeof(System.Boolean));

                var dtTemp = clsFuncs.GetZoneMulticardUserGroupByID(MainWindow.selectedNodeID.ToString());

                try
                {

                    // With no stored members the grid is still bound to the empty table, so the
                    // columns stay defined.
                    if (dtTemp.Rows.Count > 0)
                    {

                        foreach (DataRow dr in dtTemp.Rows)
                        {

                            row = dt.NewRow();

                            // "No" is the 1-based position: the third member copied gets 3 because
                            // two rows are already in dt.
                            row["No"] = dt.Rows.Count + 1;

                            row["UserID"] = dr["UserID"].ToString();

                            // The source column FirstName feeds the grid's Name column.
                            row["Name"] = dr["FirstName"].ToString();

                            row["Department"] = dr["Department"].ToString();

                            row["Select"] = false;

                            dt.Rows.Add(row);
                        }

                    }

                }
                finally
                {

                    // The source table is disposed once its values are copied into dt as strings.
                    if (dtTemp != null) dtTemp.Dispose();

                }

                // Wrapping the rebind in Begin/EndDataUpdate lets the grid refresh once instead of
                // per change.
                this.grdUser.BeginDataUpdate();

                this.grdUser.ItemsSource = dt;

                this.grdUser.UnselectAll();

                this.grdUser.EndDataUpdate();

                grdUser.View.CommitEditing();

                // Every row was just set to unticked, so the header checkbox is reset to match.
                SetViewHeaderChecked(false);


            }
            catch { }


        }

        /// <summary>
        /// Opens the wUser dialog with the current grid table; when it is confirmed, builds a new
        /// grid table either from every user in the system or from the dialog's UserInfo, sorted by
        /// UserID and renumbered from 1.
        /// </summary>
        private void btnAddPersonel_Click(object sender, RoutedEventArgs e)
        {

            try
            {

                // Focused row captured before the dialog so focus can be restored afterwards.
                int SelectedRowIndex = grdUser.View.FocusedRowHandle;

                DataRow row;

                DataTable dtUserList = this.grdUser.ItemsSource as DataTable;

                DataTable dt = new DataTable();

                dt = new DataTable();

                dt.Columns.Clear();

                dt.Columns.Add("No", typeof(System.Int32));

                dt.Columns.Add("UserID", typeof(System.String));

                dt.Columns.Add("Name", typeof(System.String));

                dt.Columns.Add("Department", typeof(System.String));

                dt.Columns.Add("Select", typeof(System.Boolean));

                // NodeID is a computed column whose expression is the constant 0.
                dt.Columns.Add("NodeID", typeof(int), "0");

                dt.Columns["NodeID"].DataType = System.Type.GetType("System.Int32");

                // The current grid table and the previous all-selected flag are handed to the
                // dialog.
                wUser diag = new wUser(dtUserList, "", IsAllUserSelected, false, false,false);

                if (diag.ShowDialog() == true)
                {


                    // AllSelected picks the branch: true loads every user, false uses only the
                    // rows the dialog returns.
                    IsAllUserSelected = diag.AllSelected;

                    if (IsAllUserSelected)
                    {

                        // get all user
                        dtUserList = clsFuncs.GetAllUserOrderByUserID();
                        //end get all user

                        DataTable dtDistinct = dtUserList.Clone();

                        // Clone copies only the schema, so NodeID is added to the copy as a
                        // constant column before rows are imported.
                        dtDistinct.Columns.Add("NodeID", typeof(int), "0");

                        dtDistinct.Columns["NodeID"].DataType = System.Type.GetType("System.Int32");

                        //clone row .
                        foreach (DataRow drow in dtUserList.Rows)
                        {
                            // ImportRow copies the values and row state into the clone's schema.
                            dtDistinct.ImportRow(drow);
                        }

                        dtDistinct.AcceptChanges();

                        //sorting
                        DataView v = dtDistinct.DefaultView; v.Sort = "UserID";
                        // ToTable yields a new table in the view's UserID order, which the loop
                        // below relies on for numbering.
                        dtDistinct = v.ToTable();

                        // The sorted copy is disposed once its rows have been transferred into dt.
                        using (dtDistinct)
                        {
                            //populate userID from all user
                            if (dtDistinct.Rows.Count > 0)
                            {
                                foreach (DataRow drLevelAccess in dtDistinct.Rows)
                                {

                                    row = dt.NewRow();

                                    row["No"] = dt.Rows.Count + 1;

                                    row["UserID"] = drLevelAccess["UserID"].ToString();

                                    row["Name"] = drLevelAccess["FirstName"].ToString();

                                    row["Department"] = drLevelAccess["Department"].ToString();

                                    row["Select"] = false;

                                    dt.Rows.Add(row);

                                }
                            }
                        }

                    }
                    else
                    {

                        // Rows chosen in the dialog.
                        dtUserList = diag.UserInfo;

                        DataTable dtNewUser = dtUserList.Clone();

                        DataColumnCollection cc = dtNewUser.Columns;

                        // NodeID is added only when absent, because adding an existing column name
                        // throws DuplicateNameException.
                        if (!cc.Contains("NodeID"))
                        {
                            dtNewUser.Columns.Add("NodeID", typeof(int), "0");
                            dtNewUser.Columns["NodeID"].DataType = System.Type.GetType("System.Int32");
                        }


                        foreach (DataRow drow in dtUserList.Rows)
                        {
                            dtNewUser.ImportRow(drow);
                        }

                        dtNewUser.AcceptChanges();

                        //sorting
                        DataView v = dtNewUser.DefaultView; v.Sort = "UserID";
                        dtNewUser = v.ToTable();

                        using (dtNewUser)
                        {
                            if (dtNewUser.Rows.Count > 0)
                            {
                                foreach (DataRow drowNewUser in dtNewUser.Rows)
                                {

                                    row = dt.NewRow();

                                    row["No"] = dt.Rows.Count + 1;

                                    row["UserID"] = drowNewUser["UserID"].ToString();

                                    row["Name"] = drowNewUser["FirstName"].ToString();

                                    row["Department"] = drowNewUser["Department"].ToString();

                                    row["Select"] = false;

                                    dt.Rows.Add(row);

                                }
                            }
                        }

                    }

                    // VisibleRowCount still reflects the old binding here, since dt is bound only
                    // afterwards; focus falls back to row 0 when nothing was focused.
                    if (grdUser.VisibleRowCount == 0)
                    {

                        this.grdUser.UnselectAll();

                        this.grdUser.View.FocusedRowHandle = -1;

                    }
                    else
                    {

                        this.grdUser.View.FocusedRowHandle = (SelectedRowIndex >= 0 ? SelectedRowIndex : 0);
                        this.grdUser.SelectItem(SelectedRowIndex >= 0 ? SelectedRowIndex : 0);

                        SetViewHeaderChecked(false);

                    }

                    this.grdUser.BeginDataUpdate();

                    this.grdUser.ItemsSource = dt;

                    this.grdUser.EndDataUpdate();


                }

                // Re-evaluates the Remove button for the new rows; the call after the catch
                // repeats it so it also runs when an exception was logged.
                SetSelect_Enable();

            }
            catch (Exception er)
            {

                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "btnAddPersonel_Click", er.ToString());

            }

            SetSelect_Enable();

        }

        /// <summary>
        /// Rebuilds the grid from the visible unticked rows, renumbered, and appends each ticked
        /// row's UserID to dtOldUser. Example: with rows 1–4 and rows 2 and 4 ticked, the new table
        /// holds old rows 1 and 3 as No 1 and 2. Nothing happens unless the grid has at least one
        /// highlighted row.
        /// </summary>
        private void btnRemovePersonel_Click(object sender, RoutedEventArgs e)
        {

            try
            {

                DataRow row;

                DataTable dt = new DataTable();

                dt.Columns.Clear();

                dt.Columns.Add("No", typeof(System.Int32));

                dt.Columns.Add("UserID", typeof(System.String));

                dt.Columns.Add("Name", typeof(System.String));

                dt.Columns.Add("Department", typeof(System.String));

                dt.Columns.Add("Select", typeof(System.Boolean));

                int[] selectedRowHandles = this.grdUser.GetSelectedRowHandles();

                if (selectedRowHandles.Length != 0)
                {

                    // Only visible rows are walked, so rows hidden by a grid filter are not copied
                    // into the new table.
                    for (int i = 0; i <= this.grdUser.VisibleRowCount - 1; ++i)
                    {
                        int rowHandle = this.grdUser.GetRowHandleByVisibleIndex(i);

                        // Group rows carry no cell values and are skipped.
                        if (!this.grdUser.IsGroupRowHandle(rowHandle))
                        {
                            bool selectedRow = Convert.ToBoolean(this.grdUser.GetCellValue(rowHandle, "Select"));

                            if (!selectedRow)
                            {
                                row = dt.NewRow();
                                row["No"] = dt.Rows.Count + 1;
                                // Display text is copied, so the values are stored as the grid
                                // shows them.
                                row["UserID"] = this.grdUser.GetCellDisplayText(rowHandle, "UserID").ToString();
                                row["Name"] = this.grdUser.GetCellDisplayText(rowHandle, "Name").ToString();
                                row["Department"] = this.grdUser.GetCellDisplayText(rowHandle, "Department").ToString();
                                row["Select"] = false;
                                dt.Rows.Add(row);
                            }
                            else
                            {
                                // Requires dtOldUser to exist, which btnEdit_Click guarantees
                                // before the Remove button becomes visible.
                                row = dtOldUser.NewRow();

                                row["UserID"] = this.grdUser.GetCellDisplayText(rowHandle, "UserID").ToString();
                                dtOldUser.Rows.Add(row);
                            }

                        }
                    }

                    // An empty result leaves nothing to tick, so the header checkbox is cleared.
                    if (dt.Rows.Count == 0)
                    {

                        SetViewHeaderChecked(false);

                    }

                    this.grdUser.BeginDataUpdate();

                    this.grdUser.ItemsSource = dt;

                    this.grdUser.UnselectAll();

                    this.grdUser.EndDataUpdate();

                    grdUser.View.CommitEditing();

                }

                SetSelect_Enable();

            }
            catch (Exception er)
            {

                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "btnRemovePersonel_Click", er.ToString());

            }
        }

        /// <summary>
        /// Linear search of the handle array; an empty array gives false.
        /// </summary>
        protected bool CheckIsSelectedRow(int rowHandle, int[] selectedRow)
        {

            foreach (int r in selectedRow)
            {

                if (r == rowHandle) return true;

            }

            return false;

        }

        /// <summary>
        /// Enters edit mode and starts a fresh record of removed UserIDs.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {

            SetControlVisibility_EditMode(true); //set edit state

            dtOldUser = new DataTable();
            dtOldUser.Columns.Add("UserID", typeof(System.String));

        }

        /// <summary>
        /// Reloading from storage discards every unsaved add or remove.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {

            SetControlVisibility_EditMode(false);//set back to original control state (undo all insertion)

            LoadDefault();

        }

        /// <summary>
        /// LoadDefault runs however StoreUserGroup ends, so the grid always shows the stored
        /// members afterwards.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

            StoreUserGroup();

            SetControlVisibility_EditMode(false);

            LoadDefault();

        }
        
        /// <summary>
        /// Saves by replacement: it snapshots the stored members for the audit, removes all of the
        /// zone's members, then inserts each visible grid UserID and logs the changes. It returns
        /// without saving when MainWindow.IsServerConfigurationChange is true.
        /// </summary>
        public void StoreUserGroup()
        {

            if (MainWindow.IsServerConfigurationChange()) { return; }
            
            try
            {

                // An empty grid would empty the group, so the user is asked to confirm; No is the
                // default, and No aborts before anything is changed.
                if (this.grdUser.VisibleRowCount == 0)
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MSG_GROUPEMPTY"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // yes, remove
                    }
                    else
                    {
                        // no, stop remove
                        return;
                    }
                }

                this.Cursor = Cursors.Wait;


                // Snapshot of the members before removal, later compared against the stored result
                // by WriteAuditTrail.
                using (DataTable dt3 = clsFuncs.GetAllZoneMulticardUserGroupUser(MainWindow.selectedNodeID.ToString()))
                {

                    // Members are inserted only if removal succeeded; otherwise a failure message
                    // is shown and nothing is inserted.
                    if (clsFuncs.RemoveZoneMulticardUserGroup(MainWindow.selectedNodeID.ToString()))
                    {
                        for (int i = 0; i <= this.grdUser.VisibleRowCount - 1; ++i)
                        {
                            int rowHandle = this.grdUser.GetRowHandleByVisibleIndex(i);

                            if (!this.grdUser.IsGroupRowHandle(rowHandle))
                            {

                                // The "as" cast yields null when the cell is not a string, and the
                                // code then falls back to the cell's display text.
                                string st = this.grdUser.GetCellValue(rowHandle, "UserID") as string;

                                if (!string.IsNullOrEmpty(st))
                                {

                                    clsFuncs.InsertZoneMulticardUserGroup(MainWindow.selectedNodeID.ToString(), st);

                                }
                                else
                                {

                                    st = this.grdUser.GetCellDisplayText(rowHandle, "UserID");

                                    if (!string.IsNullOrEmpty(st))

                                        clsFuncs.InsertZoneMulticardUserGroup(MainWindow.selectedNodeID.ToString(), st);

                                }

                            }
                        }

                        // Audit is written after all inserts, so the reread in WriteAuditTrail
                        // sees the new membership.
                        WriteAuditTrail(dt3);

                        // Records a zone update in the sync log.
                        clsFuncs.WriteUpdateSyncLog(clsConst.DeviceType_Zone + " ", false, false);

                        MainWindow.ShowAlertControl();

                        this.Cursor = Cursors.Arrow;

                    }
                    else
                    {

                        this.Cursor = Cursors.Arrow;

                        MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, MessageBoxImage.Asterisk);

                    }
                }
            }
            catch (Exception er)
            {
                // On any exception the cursor is restored and the failure message shown; the
                // removal may already have happened by then.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "StoreUserGroup", er.Message);

                this.Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Compares the members before the save, passed in, with the members stored now, matching
        /// rows on column 0 text. Example: old {A,B}, new {B,C}: A is logged as removed, B is
        /// matched and deleted from the new list, and C remains and is logged as added. The
        /// parameter hides the field of the same name.
        /// </summary>
        protected void WriteAuditTrail(DataTable dtOldUser)
        {

            using (DataTable dtNewUser = clsFuncs.GetZoneMulticardUserGroupByID(MainWindow.selectedNodeID.ToString()))
            {

                foreach (DataRow row in dtOldUser.Rows)
                {
                    bool status = false;
                    foreach (DataRow uRow in dtNewUser.Rows)
                    {
                        if (uRow[0].ToString() == row[0].ToString())
                        {
                            status = true; // old user exist in the new group
                            // The matched row is deleted and accepted so it drops out of
                            // dtNewUser; the break leaves the inner loop at once, so that
                            // collection is not enumerated further after the change.
                            uRow.Delete();
                            uRow.AcceptChanges();
                            break;
                        }
                    }

                    // No match in the new list means the user was removed.
                    if (!status)

                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.Door.ToString(), "WriteAuditTrail", MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Removed Zone A/C Fail Safe User Group wth UserID ", row[0].ToString(), row[1].ToString(), "", "", "", System.Environment.MachineName);

                }

                // Only rows never matched remain, and each one is a newly added user.
                foreach (DataRow row in dtNewUser.Rows)
                {

                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.Door.ToString(), "WriteAuditTrail", MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Added Zone A/C Fail Safe User Group wth UserID ", row[0].ToString(), row[1].ToString(), "", "", "", System.Environment.MachineName);

                }

            }

        }

        /// <summary>
        /// Counts ticked rows and checks the header only when every visible row is ticked and there
        /// is at least one. Example: 5 visible and 5 ticked checks it; 0 rows leaves it unchecked.
        /// </summary>
        protected void SetViewFlag()
        {

            int Count = 0;

            try
            {

                for (int i = 0; i <= this.grdUser.VisibleRowCount - 1; ++i)
                {

                    int rowHandle = this.grdUser.GetRowHandleByVisibleIndex(i);
                    if (!this.grdUser.IsGroupRowHandle(rowHandle))
                    {

                        bool status = AppLib.lib.clsCommon.ToBoolean(this.grdUser.GetCellValue(rowHandle, "Select"));
                        if (status)
                        {

                            Count = Count + 1;

                            // Rewrites the value and commits the edit so the ticked state is
                            // stored in the row.
                            this.grdUser.SetCellValue(rowHandle, "Select", true);
                            grdUser.View.CommitEditing();

                        }
                    }
                }

                if (Count == this.grdUser.VisibleRowCount && Count != 0)

                    SetViewHeaderChecked(true);

                else

                    SetViewHeaderChecked(false);

            }
            catch (Exception er)
            {

                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "SetViewFlag", er.ToString());
            }

        }

        /// <summary>
        /// Replaces the first column's header template with one built for the given state and wires
        /// its clicks to Column_MouseDown.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {

            try
            {

                this.grdUser.Columns[0].HeaderTemplate = Header.GetHeaderTemplate(status, new MouseButtonEventHandler(this.Column_MouseDown));

            }
            catch (Exception er)
            {

                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "SetViewHeaderChecked", er.ToString());

            }

        }

        /// <summary>
        /// Enables Remove only when at least one visible row is ticked.
        /// </summary>
        private void SetSelect_Enable()
        {

            int Count = 0;

            for (int i = 0; i < this.grdUser.VisibleRowCount; ++i)
            {

                int rowHandle = this.grdUser.GetRowHandleByVisibleIndex(i);
                if (!this.grdUser.IsGroupRowHandle(rowHandle))
                {

                    bool status = Convert.ToBoolean(this.grdUser.GetCellValue(rowHandle, "Select"));
                    if (status) Count++;

                }

            }

            btnRemovePersonel.IsEnabled = Count > 0 ? true : false;

        }

        /// <summary>
        /// Ticks or unticks every visible non-group row inside one data update; the finally ends
        /// the update and refreshes the Remove button even after an error.
        /// </summary>
        private void CheckAllUser(bool p_IsSelect)
        {

            this.grdUser.BeginDataUpdate();

            try
            {

                for (int i = 0; i <= this.grdUser.VisibleRowCount - 1; ++i)
                {

                    int rowHandle = this.grdUser.GetRowHandleByVisibleIndex(i);
                    if (!this.grdUser.IsGroupRowHandle(rowHandle))
                    {

                        this.grdUser.SetCellValue(rowHandle, "Select", p_IsSelect);
                    }
                }
            }
            catch (Exception er)
            {

                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "btnSelectAll_Click", er.ToString());

            }
            finally
            {

                this.grdUser.EndDataUpdate();

                SetSelect_Enable();

            }

        }

        /// <summary>
        /// Reads the header checkbox before it toggles: if it was checked, every row is unticked
        /// and deselected, otherwise every row is ticked and selected. Row selection is kept in
        /// step because Remove acts only when rows are highlighted.
        /// </summary>
        private void Column_MouseDown(object sender, MouseButtonEventArgs e)
        {

            try
            {

                CheckEdit headerBox = sender as CheckEdit;

                if (headerBox.IsChecked == true)
                {
                    //set all flag = false
                    CheckAllUser(false);

                    //set handle rows selecction
                    this.grdUser.UnselectAll();

                }
                else
                {
                    //set all flag = true
                    CheckAllUser(true);

                    //set handle rows selecction
                    this.grdUser.SelectAll();

                }

                grdUser.View.CommitEditing();

                this.grdUser.Focus();

            }
            catch (Exception er)
            {

                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "Column_MouseDown", er.ToString());

            }

        }

        /// <summary>
        /// Recomputes the header state and Remove button after a row checkbox click, only in edit
        /// mode.
        /// </summary>
        private void ChkSelect_OnClick(object sender, RoutedEventArgs e)
        {

            if (IsEdit)
            {

                SetViewFlag();

                SetSelect_Enable();

            }

        }

        /// <summary>
        /// With a key held, adjusts ticks on click: "Ctrl" toggles the focused row, while "Ctrl+A"
        /// or "Shift" unticks every row and then ticks each highlighted row. With no key held, it
        /// only recomputes the header and Remove button.
        /// </summary>
        private void grdUser_MouseDown(object sender, MouseButtonEventArgs e)
        {

            if (IsEdit == false) return;

            try
            {


                if (GridKey != "")
                {

                    this.grdUser.BeginDataUpdate();

                    int currentRow = grdUser.View.FocusedRowHandle;

                    int count = 0;

                    // State is read before the toggle so the focused row gets its opposite.
                    bool state = AppLib.lib.clsCommon.ToBoolean(grdUser.GetFocusedRowCellValue("Select"));

                    if (GridKey == "Ctrl")// select per row
                    {

                        this.grdUser.SetFocusedRowCellValue("Select", !state);

                    }
                    else if (GridKey == "Ctrl+A" || GridKey == "Shift")// select all
                    {

                        for (int i = 0; i < this.grdUser.VisibleRowCount; ++i)
                        {

                            int rowHandle = this.grdUser.GetRowHandleByVisibleIndex(i);
                            if (!this.grdUser.IsGroupRowHandle(rowHandle))
                            {
                                this.grdUser.SetCellValue(rowHandle, "Select", false);
                            }
                        }

                        // Items are DataRowView because the grid is bound to a DataTable.
                        foreach (DataRowView drv in this.grdUser.SelectedItems)
                        {

                            drv["Select"] = true;
                            ++count;

                        }

                    }

                    this.grdUser.EndDataUpdate();

                }

                SetViewFlag();

                SetSelect_Enable();


            }
            catch (Exception er)
            {

                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "grdUser_MouseDown", er.ToString());

            }
            finally
            {

                // When a key path ran, the pending cell edit is committed even if an exception was
                // logged.
                if (IsEdit && GridKey != "")
                {

                    this.grdUser.EndDataUpdate();

                    grdUser.View.CommitEditing();

                }
            }

        }

        private void grdUser_KeyDown(object sender, KeyEventArgs e)
        {

            // Stores the name of the Key enum value, which is cleared again on release.
            GridKey = e.Key.ToString();

        }

        private void grdUser_KeyUp(object sender, KeyEventArgs e)
        {

            GridKey = "";

        }

        /// <summary>
        /// Sorts the "Card Number" column by length first, then by Comparer.Default for equal
        /// lengths. Example: "999" vs "1000" gives -1 because 3 &lt; 4, so shorter numbers come
        /// first. Other columns keep the default sort because Handled stays false.
        /// </summary>
        private void View_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {

            if (e.Column.FieldName == "Card Number")
            {

                e.Handled = true;

                string val1 = e.Value1.ToString();
                string val2 = e.Value2.ToString();

                if (val1.Length > val2.Length)
                    e.Result = 1;
                else if (val1.Length == val2.Length)
                    e.Result = Comparer.Default.Compare(val1, val2);
                else
                    e.Result = -1;

            }

        }
    }
}

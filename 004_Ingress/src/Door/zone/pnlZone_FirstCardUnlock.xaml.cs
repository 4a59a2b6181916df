/*
 * Edits the first-card-unlock settings of the zone selected in MainWindow: a timeset picked in a
 * combo box, a list of users in grdUser and a list of doors in grdDoor. LoadUI reloads all three
 * from clsFuncs and leaves edit mode. btnEdit_Click switches on the edit controls that the user's
 * privileges allow, and the add and remove handlers rebuild each grid's backing DataTable in
 * memory only. Nothing is stored until btnSave_Click calls StoreFirstCardUnlock, which replaces
 * the stored timeset, doors and users with the grid contents and then logs the differences through
 * WriteAuditTrail. A checkbox column per row, a header check box and key-plus-click combinations
 * keep the checked rows and the remove buttons in step, and controlEnable limits those handlers to
 * edit mode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ingress.reports.popup;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.VisualElements;
using AppLib.IngressLib;
using AppLib;
using AppLib.lib;
using VideoOS.Platform;
using AppLib.Data;
using System.Windows.Input;

namespace Ingress.Door.zone
{
    /// <summary>
    /// Interaction logic for pnlZone_FirstCardUnlock.xaml
    /// </summary>
    public partial class pnlZone_FirstCardUnlock : UserControl
    {
        /// <summary>
        /// Holds the "all selected" result of the last user dialog, so the next dialog opens in the
        /// same mode. LoadDefault resets it to false.
        /// </summary>
        bool isSelectAll = false;
        /// <summary>
        /// Mirrors the edit mode set by SetControlVisibility_EditMode; the checkbox and grid click
        /// handlers do nothing while it is false.
        /// </summary>
        bool controlEnable = false;
        /// <summary>
        /// Despite its name, holds the name of the key currently held down in grdUser.
        /// grdUser_KeyDown sets it and grdUser_KeyUp clears it; grdUser_SelectedItemChanged reads
        /// it to pick toggle or select-all behaviour.
        /// </summary>
        string ColumnName = string.Empty;
        /// <summary>
        /// Same role as ColumnName but for grdDoor: the name of the key held down, set in
        /// grdDoor_KeyDown and cleared in grdDoor_KeyUp.
        /// </summary>
        string KeyCode = string.Empty;
        /// <summary>
        /// Language code whose captions are currently shown; LoadUI re-applies the captions only
        /// when SystemSettings.LanguageCode differs from it.
        /// </summary>
        string oldLanguageCode = string.Empty;
        /// <summary>
        /// Timeset name as loaded from storage. StoreFirstCardUnlock and WriteAuditTrail compare
        /// the combo box against it to decide whether the timeset changed and must be rewritten and
        /// logged.
        /// </summary>
        string oldTimeset = string.Empty;
        /// <summary>
        /// Created fresh in btnEdit_Click; btnRemoveDoor_Click appends the IDs of the door rows it
        /// removes, which is why edit mode must be entered before a removal.
        /// </summary>
        System.Data.DataTable dtOldDoor = null;
        /// <summary>
        /// Created fresh in btnEdit_Click; btnRemovePersonel_Click appends the IDs of the user rows
        /// it removes.
        /// </summary>
        System.Data.DataTable dtOldUser = null;

        public pnlZone_FirstCardUnlock()
        {
            InitializeComponent();

            isSelectAll = false;
            controlEnable = false;
            ColumnName = string.Empty;
            KeyCode = string.Empty;
            oldLanguageCode = string.Empty;
            oldTimeset = string.Empty;
        }

        /// <summary>
        /// Applies the current language to captions, headers and buttons. The grid columns are
        /// looked up by the same SourceFiles keys that LoadDefault uses as DataTable column names,
        /// so a renamed key must be changed in both places.
        /// </summary>
        protected void PopulateMultilangual()
        {
            lblTimeset.Text = clsFuncs.PopulateMultilangual(SourceFiles.lblTimezone);
            groupbox1.Header = clsFuncs.PopulateMultilangual(SourceFiles.grpZone_EnableFirstCardUnlock);
            // DataGrid Members            
            grcNo1.Header = clsFuncs.PopulateMultilangual(SourceFiles.grcNo);
            grdUser.Columns[SourceFiles.UserID].Header = clsFuncs.PopulateMultilangual(SourceFiles.UserID);
            grdUser.Columns[SourceFiles.grfullname].Header = clsLanguage.Label_Name;
            grdUser.Columns[SourceFiles.grgroupname].Header = clsFuncs.PopulateMultilangual(SourceFiles.grgroupname);
            // DataGrid Door            
            grcNo2.Header = clsFuncs.PopulateMultilangual(SourceFiles.grcNo);
            grdDoor.Columns[SourceFiles.grDeviceName].Header = clsFuncs.PopulateMultilangual(SourceFiles.grDeviceName);
            grdDoor.Columns[SourceFiles.grDoorName].Header = clsFuncs.PopulateMultilangual(SourceFiles.grDoorName);
            // Button
            btnAddPersonel.Content = clsFuncs.PopulateMultilangual(SourceFiles.btnAdd);
            btnRemovePersonel.Content = clsFuncs.PopulateMultilangual(SourceFiles.btnRemove);
            btnAddDoor.Content = clsFuncs.PopulateMultilangual(SourceFiles.btnAdd);
            btnRemoveDoor.Content = clsFuncs.PopulateMultilangual(SourceFiles.btnRemove);
            btnSave.Content = clsLanguage.Label_Apply;
            btnEdit.Content = clsLanguage.Label_Edit;
            btnCancel.Content = clsLanguage.Label_Cancel;
        }

        /// <summary>
        /// Entry point for showing the panel for the currently selected node: refreshes captions if
        /// needed, reloads data from storage and always ends in view mode, which discards any
        /// unsaved grid edits.
        /// </summary>
        public void LoadUI()
        {
            // Re-applying captions is skipped when the language has not changed since the last
            // call.
            if (oldLanguageCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                oldLanguageCode = SystemSettings.LanguageCode;
            }

            LoadDefault();

            // Edit is offered if the user holds any one of the three privileges;
            // SetControlVisibility_EditMode later decides which parts become editable.
            if (UserPrivilege.Device.Zone.FirstCardUnlock_Timeset || UserPrivilege.Device.Zone.FirstCardUnlock_User || UserPrivilege.Device.Zone.FirstCardUnlock_Door)
                btnEdit.IsEnabled = true;
            else
                btnEdit.IsEnabled = false;

            // Leaving edit mode here also resets SystemSettings.IsEditState and hides the select
            // columns, add/remove rows and Save/Cancel.
            SetControlVisibility_EditMode(false);
        }


        /// <summary>
        /// Rebuilds both grids and the timeset combo box from storage for
        /// MainWindow.selectedNodeID. Each grid gets a new DataTable with a running number, the
        /// data columns and a select flag that starts false. Any exception is logged and the grids
        /// keep whatever state they reached.
        /// </summary>
        protected void LoadDefault()
        {
            try
            {
                DataRow dr = null;
                DataRow drDoor = null;
                DataTable dt = new DataTable();
                DataTable dtDoor = new DataTable();
                // A reload discards the previous dialog's "all selected" mode.
                isSelectAll = false;

                #region "timezone"

                // The stored timeset name is read first so that LoadDropdownlistTimezone can
                // select it and record it in oldTimeset.
                string timezone = clsFuncs.GetZoneFirstCardUnclockTimesetName(MainWindow.selectedNodeID.ToString());
                LoadDropdownlistTimezone(timezone);

                #endregion

                #region "User/Group"

                dt = new DataTable();
                // Create Columns
                dt.Columns.Clear();

                // Column names here must match the grid's column field names and the names that
                // the add and remove handlers rebuild, because those handlers replace this table
                // with new ones of the same shape.
                dt.Columns.Add(SourceFiles.grcNo, typeof(int));
                dt.Columns.Add(SourceFiles.UserID, typeof(string));
                dt.Columns.Add(SourceFiles.grfullname, typeof(string));
                dt.Columns.Add(SourceFiles.grgroupname, typeof(string));
                dt.Columns.Add(SourceFiles.grcolSelect, typeof(bool));
                // Load Grid
                DataTable dtUser = clsFuncs.GetAllZoneFirstCardUser(MainWindow.selectedNodeID.ToString());
                try
                {

                    // Source rows are read by position: 0 is the user ID, 1 the full name, 2 the
                    // group name. An empty result leaves the grid with no rows.
                    if (dtUser.Rows.Count > 0)
                    {
                        foreach (DataRow item in dtUser.Rows)
                        {
                            dr = dt.NewRow();
                            // The number is the row count before the add plus one, so three source
                            // rows are numbered 1, 2 and 3.
                            dr[SourceFiles.grcNo] = dt.Rows.Count + 1;
                            dr[SourceFiles.UserID] = item[0].ToString();
                            dr[SourceFiles.grfullname] = item[1].ToString();
                            dr[SourceFiles.grgroupname] = item[2].ToString();

                            dr[SourceFiles.grcolSelect] = false;

                            dt.Rows.Add(dr);
                        }
                    }
                }
                finally
                {
                    // The source table is only copied from, so it is disposed even if copying
                    // fails partway.
                    if (dtUser != null) dtUser.Dispose();
                }

                // The new table is bound inside Begin/EndDataUpdate. Selection is cleared and any
                // pending edit committed, so no stale checked state carries over.
                grdUser.BeginDataUpdate();
                grdUser.ItemsSource = dt; grdUser.UnselectAll();
                grdUser.EndDataUpdate(); grdUser.View.CommitEditing();
                // The header check box is reset to unchecked to match the all-false select column.
                SetViewHeaderChecked(false);

                #endregion

                #region "Door"

                dtDoor = new DataTable();
                // Create Columns
                dtDoor.Columns.Clear();

                dtDoor.Columns.Add(SourceFiles.grcNo, typeof(int));
                dtDoor.Columns.Add(SourceFiles.grcolItemID, typeof(string));
                dtDoor.Columns.Add(SourceFiles.grDeviceName, typeof(string));
                dtDoor.Columns.Add(SourceFiles.grDoorName, typeof(string));

                dtDoor.Columns.Add(SourceFiles.grcolSelect, typeof(bool));
                // Load Grid
                DataTable dtZoneFirstCardDoor = clsFuncs.GetAllZoneFirstCardDoor(MainWindow.selectedNodeID.ToString());
                // Door source rows are also read by position: 0 becomes the item ID, 2 the device
                // name and 1 the door name.
                try
                {
                    if (dtZoneFirstCardDoor.Rows.Count > 0)
                    {
                        foreach (DataRow item in dtZoneFirstCardDoor.Rows)
                        {
                            drDoor = dtDoor.NewRow();
                            // Numbered the same way as the users, starting at 1.
                            drDoor[SourceFiles.grcNo] = dtDoor.Rows.Count + 1;
                            drDoor[SourceFiles.grcolItemID] = item[0].ToString();
                            drDoor[SourceFiles.grDeviceName] = item[2].ToString();
                            drDoor[SourceFiles.grDoorName] = item[1].ToString();

                            drDoor[SourceFiles.grcolSelect] = false;

                            dtDoor.Rows.Add(drDoor);
                        }
                    }
                }
                finally
                {
                    if (dtZoneFirstCardDoor != null) dtZoneFirstCardDoor.Dispose();
                }

                grdDoor.BeginDataUpdate();
                grdDoor.ItemsSource = dtDoor; grdDoor.UnselectAll();
                grdDoor.EndDataUpdate(); grdDoor.View.CommitEditing();
                // Resets the door grid's header check box to unchecked.
                SetViewHeaderChecked1(false);

                #endregion
            }
            catch (Exception ex)
            {
                // Errors are logged only; no message is shown, so a failed load leaves the grids
                // partly filled or empty.
                clsFuncs.WriteErrorLog(SourceFiles.Modules.Add215, SourceFiles.LoadDefault200, SourceFiles.LoadDefault, ex.Message);
            }
        }

        /// <summary>
        /// Fills the combo box with every timeset name and selects the given name. The given name
        /// is also stored in oldTimeset as the baseline for detecting a change on save.
        /// </summary>
        protected void LoadDropdownlistTimezone(string timezone)
        {
            // Clearing first prevents duplicate entries when the panel is reloaded.
            cboTimeset.Items.Clear();
            using (DataTable dtTimeset = clsFuncs.GetAllTimesetName())
            {
                foreach (DataRow item in dtTimeset.Rows)
                    cboTimeset.Items.Add(item[0].ToString());

                // The baseline is set before the combo box text changes, so only edits made after
                // loading count as changes.
                oldTimeset = timezone;
                cboTimeset.Text = timezone;
                cboTimeset.SelectedItem = timezone;
            }
        }
        /// <summary>
        /// Switches the panel between view mode (false) and edit mode (true), and records the state
        /// in SystemSettings.IsEditState and controlEnable. In edit mode each of the three areas
        /// becomes editable only with its own privilege; in view mode every area is locked.
        /// </summary>
        protected void SetControlVisibility_EditMode(bool status)
        {
            // The global flag is set for every call, including the call from LoadUI that leaves
            // edit mode.
            SystemSettings.IsEditState = status;

            if (status)
            {
                controlEnable = status;
                // The combo box follows the timeset privilege, so a user without it can open edit
                // mode but cannot change the timeset.
                cboTimeset.IsEnabled = UserPrivilege.Device.Zone.FirstCardUnlock_Timeset;

                // The select column, add/remove buttons and the 40-pixel button row for users
                // appear only with the user privilege. Otherwise they keep their hidden state from
                // view mode.
                if (UserPrivilege.Device.Zone.FirstCardUnlock_User)
                {
                    Select1.Visible = status;
                    btnRemovePersonel.Visibility = Visibility.Visible;
                    btnAddPersonel.Visibility = Visibility.Visible;
                    grdButtonPersonel.Height = new GridLength(40, GridUnitType.Pixel);
                }
                // Same rule for doors with the door privilege.
                if (UserPrivilege.Device.Zone.FirstCardUnlock_Door)
                {
                    Select2.Visible = status;
                    btnAddDoor.Visibility = Visibility.Visible;
                    btnRemoveDoor.Visibility = Visibility.Visible;
                    grdButtonDoor.Height = new GridLength(40, GridUnitType.Pixel);
                }

                btnSave.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
                btnEdit.Visibility = Visibility.Hidden;
            }
            else
            {
                // Leaving edit mode hides both select columns and collapses both button rows to
                // zero height, whatever the privileges.
                controlEnable = status;
                Select1.Visible = status;
                Select2.Visible = status;
                cboTimeset.IsEnabled = false;
                btnRemovePersonel.Visibility = Visibility.Hidden;
                btnAddPersonel.Visibility = Visibility.Hidden;
                grdButtonPersonel.Height = new GridLength(0, GridUnitType.Pixel);
                btnSave.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
                btnEdit.Visibility = Visibility.Visible;
                btnAddDoor.Visibility = Visibility.Hidden;
                btnRemoveDoor.Visibility = Visibility.Hidden;
                grdButtonDoor.Height = new GridLength(0, GridUnitType.Pixel);
            }
        }


        #region "Events"

        /// <summary>
        /// Enters edit mode, sets the remove buttons from the current checks and creates the empty
        /// tables that the remove handlers append removed IDs to.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            SetControlVisibility_EditMode(true);
            // Set Remove Button Personel
            setRemovePersonelEnable();
            // Set remove button enable
            setRemoveDoorEnable();
            // set old dt
            dtOldDoor = new DataTable();
            // The door ID column is typed int and the user ID column string, matching the
            // conversions used when btnRemoveDoor_Click and btnRemovePersonel_Click add rows.
            dtOldDoor.Columns.Add(SourceFiles.grcolItemID, typeof(int));

            dtOldUser = new DataTable();
            dtOldUser.Columns.Add(SourceFiles.grcolSelID, typeof(string));
        }

        /// <summary>
        /// Discards in-memory changes by leaving edit mode and reloading everything from storage.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            SetControlVisibility_EditMode(false);
            LoadDefault();
        }

        /// <summary>
        /// Stays in edit mode when the store fails or is declined, so the user's grid edits are
        /// kept for another try.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // On success the panel reloads from storage, so the grids show what was actually
            // saved.
            if (StoreFirstCardUnlock())
            {
                SetControlVisibility_EditMode(false);
                LoadDefault();
            }
        }
        #endregion
        #region "Person"
        /// <summary>
        /// Opens the user selection dialog with the current list and replaces grdUser's list with
        /// the dialog's result. Cancelling the dialog leaves the grid unchanged. The resulting rows
        /// are sorted, renumbered from 1 and have their select flags cleared.
        /// </summary>
        private void btnAddPersonel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The focused row is remembered so focus can be restored after the list is
                // replaced.
                int navigateRowHandle = grdUser.View.FocusedRowHandle;
                DataRow dr;
                DataTable dtUserInfo_New = null;
                DataTable dtUserInfo = grdUser.ItemsSource as DataTable;
                #region "allow select from 1K"

                // Target table with the same columns as LoadDefault plus grcolSelID, an Int32
                // column computed from the expression in SourceFiles.struUserID.
                DataTable dtAll = new DataTable();
                dtAll.Columns.Add(SourceFiles.grcNo, typeof(int));
                dtAll.Columns.Add(SourceFiles.UserID, typeof(string));
                dtAll.Columns.Add(SourceFiles.grfullname, typeof(string));
                dtAll.Columns.Add(SourceFiles.grgroupname, typeof(string));
                dtAll.Columns.Add(SourceFiles.grcolSelect, typeof(bool));
                dtAll.Columns.Add(SourceFiles.grcolSelID, typeof(int), SourceFiles.struUserID);
                dtAll.Columns[SourceFiles.grcolSelID].DataType = Type.GetType("System.Int32");

                // The current grid table and isSelectAll are passed in so the dialog can show what
                // is already chosen.
                wUser wUserDlg = new wUser(dtUserInfo, string.Empty, isSelectAll, false, false, false);
                
                if (wUserDlg.ShowDialog() == true)
                {
                    // The dialog's "all selected" answer is remembered for the next call and
                    // decides where the rows come from.
                    isSelectAll = wUserDlg.AllSelected;
                    #region "AllowSelectAll"
                    if (isSelectAll)
                    {
                        // In "all selected" mode the list is every user from storage, not the
                        // dialog's own table.
                        dtUserInfo = clsFuncs.GetAllUserOrderByUserID();

                        // Clone copies only the schema. The computed Int32 column is added so that
                        // rows are imported with that column present.
                        dtUserInfo_New = dtUserInfo.Clone();
                        dtUserInfo_New.Columns.Add(SourceFiles.grcolSelID, typeof(int) , SourceFiles.struUserID);
                        dtUserInfo_New.Columns[SourceFiles.grcolSelID].DataType = Type.GetType("System.Int32");
                        foreach (DataRow drUser in dtUserInfo.Rows)
                        {
                            dtUserInfo_New.ImportRow(drUser);
                        }

                        // Sorting through the DefaultView and ToTable produces a new, ordered
                        // table; that table replaces dtUserInfo_New and is disposed by the using
                        // block below.
                        dtUserInfo_New.AcceptChanges();
                        DataView dv = dtUserInfo_New.DefaultView;
                        dv.Sort = "UserID ASC";
                        dtUserInfo_New = dv.ToTable();

                        // Rows are copied into dtAll, reading the user ID from the grcolItemID
                        // column of the source and clearing every select flag.
                        using (dtUserInfo_New)
                        {
                            if (dtUserInfo_New.Rows.Count > 0)
                            {
                                foreach (DataRow item in dtUserInfo_New.Rows)
                                {
                                    dr = dtAll.NewRow();
                                    dr[SourceFiles.grcNo] = dtAll.Rows.Count + 1;
                                    dr[SourceFiles.UserID] = item[SourceFiles.grcolItemID].ToString();
                                    dr[SourceFiles.grfullname] = item[SourceFiles.grfullname].ToString();
                                    dr[SourceFiles.grgroupname] = item[SourceFiles.grgroupname].ToString();
                                    dr[SourceFiles.grcolSelect] = false;
                                    dtAll.Rows.Add(dr);
                                }
                            }
                        }
                    }
                    #endregion "AllowSelectAll"
                    else
                    {
                        // Outside "all selected" mode the dialog's own result table is the source.
                        dtUserInfo = wUserDlg.UserInfo;
                        dtUserInfo_New = dtUserInfo.Clone();
                        // The computed column is added only if the dialog's table lacks it; adding
                        // a column with an existing name would throw.
                        if (!dtUserInfo_New.Columns.Contains(SourceFiles.grcolSelID))
                        {
                            dtUserInfo_New.Columns.Add(SourceFiles.grcolSelID, typeof(int) , SourceFiles.struUserID);
                            dtUserInfo_New.Columns[SourceFiles.grcolSelID].DataType = Type.GetType("System.Int32");
                        }
                        foreach (DataRow drUser in dtUserInfo.Rows)
                        {
                            dtUserInfo_New.ImportRow(drUser);
                        }

                        dtUserInfo_New.AcceptChanges();
                        DataView dv = dtUserInfo_New.DefaultView;
                        dv.Sort = "UserID ASC";
                        dtUserInfo_New = dv.ToTable();

                        using (dtUserInfo_New)
                        {
                            if (dtUserInfo_New.Rows.Count > 0)
                            {
                                foreach (DataRow item in dtUserInfo_New.Rows)
                                {
                                    dr = dtAll.NewRow();
                                    dr[SourceFiles.grcNo] = dtAll.Rows.Count + 1;
                                    dr[SourceFiles.UserID] = item[SourceFiles.grcolItemID].ToString();
                                    dr[SourceFiles.grfullname] = item[SourceFiles.grfullname].ToString();
                                    dr[SourceFiles.grgroupname] = item[SourceFiles.grgroupname].ToString();
                                    dr[SourceFiles.grcolSelect] = false;
                                    dtAll.Rows.Add(dr);
                                }
                            }
                        }
                    }

                    #region "Finish"
                    // Focus is reset or restored on the old rows before the new table is bound: no
                    // rows means no focus, otherwise the remembered row or row 0.
                    if (grdUser.VisibleRowCount == 0)
                    {
                        grdUser.UnselectAll();
                        grdUser.View.FocusedRowHandle = -1;
                    }
                    else
                    {
                        grdUser.View.FocusedRowHandle = ((navigateRowHandle >= 0) ? navigateRowHandle : 0);
                        grdUser.SelectItem((navigateRowHandle >= 0) ? navigateRowHandle : 0);
                        SetViewHeaderChecked(false);
                    }

                    // Binding dtAll replaces the whole list, so the dialog's result becomes the
                    // complete user list for this zone until saved or cancelled.
                    grdUser.BeginDataUpdate();
                    grdUser.ItemsSource = dtAll;
                    grdUser.EndDataUpdate();
                    #endregion
                }
                #endregion

                // Called both here and after the catch, so the remove button reflects the grid
                // even when an exception was logged.
                setRemovePersonelEnable();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.btnAdd_Click, SourceFiles.btnAdd_Click_Detail, ex.ToString());
            }

            setRemovePersonelEnable();
        }

        /// <summary>
        /// Removes the checked user rows from the grid's list in memory. It acts only when the grid
        /// has at least one selected row; the select checkboxes, not the selection, decide which
        /// rows go. Kept rows are renumbered, and each removed row's ID is appended to dtOldUser.
        /// </summary>
        private void btnRemovePersonel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataRow dr;
                DataTable dtAll = new DataTable();
                dtAll.Columns.Clear();
                dtAll.Columns.Add(SourceFiles.grcNo, typeof(int));
                dtAll.Columns.Add(SourceFiles.UserID, typeof(string));
                dtAll.Columns.Add(SourceFiles.grfullname, typeof(string));
                dtAll.Columns.Add(SourceFiles.grgroupname, typeof(string));
                dtAll.Columns.Add(SourceFiles.grcolSelect, typeof(bool));

                // Grid selection acts as the trigger: with no selected rows nothing is rebuilt,
                // even if some checkboxes are ticked.
                int[] RowHandles = grdUser.GetSelectedRowHandles();

                if (RowHandles.Length != 0)
                {
                    // Walks visible rows in display order and skips group rows. For example, four
                    // rows with rows 2 and 4 checked leave two rows numbered 1 and 2.
                    for (int nIndex = 0; nIndex <= grdUser.VisibleRowCount - 1; ++nIndex)
                    {

                        int RowHandle = grdUser.GetRowHandleByVisibleIndex(nIndex);
                        if (!grdUser.IsGroupRowHandle(RowHandle))
                        {
                            bool chkSelect = Convert.ToBoolean(grdUser.GetCellValue(RowHandle, SourceFiles.grcolSelect));

                            if (!chkSelect)
                            {
                                dr = dtAll.NewRow();
                                dr[SourceFiles.grcNo] = dtAll.Rows.Count + 1;
                                dr[SourceFiles.UserID] = grdUser.GetCellDisplayText(RowHandle, SourceFiles.grcolItemID);
                                dr[SourceFiles.grfullname] = grdUser.GetCellDisplayText(RowHandle, SourceFiles.grfullname).ToString();
                                dr[SourceFiles.grgroupname] = grdUser.GetCellDisplayText(RowHandle, SourceFiles.grgroupname).ToString();
                                dr[SourceFiles.grcolSelect] = false;

                                dtAll.Rows.Add(dr);
                            }
                            else
                            {
                                // Relies on dtOldUser having been created by btnEdit_Click;
                                // otherwise this throws and the catch below logs it with the grid
                                // unchanged.
                                dr = dtOldUser.NewRow();
                                dr[SourceFiles.grcolSelID] = grdUser.GetCellDisplayText(RowHandle, SourceFiles.grcolItemID);
                                dtOldUser.Rows.Add(dr);
                            }
                        }
                    }

                    // An empty list cannot be "all checked", so the header check box is reset.
                    if (dtAll.Rows.Count == 0)
                    {
                        SetViewHeaderChecked(false);
                    }

                    // The rebuilt table replaces the old source, and selection is cleared because
                    // the old row handles no longer apply.
                    grdUser.BeginDataUpdate();
                    grdUser.ItemsSource = dtAll;
                    grdUser.UnselectAll();
                    grdUser.EndDataUpdate();
                    grdUser.View.CommitEditing();
                }
                setRemovePersonelEnable();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.btnRemove_Click, SourceFiles.btnRemovePersonel_Click_Detail, ex.ToString());
            }
        }

        #endregion
        #region "Door"
        /// <summary>
        /// Lets the user pick doors in DeviceDoorTree, starting from the current list, and replaces
        /// grdDoor's list with the dialog's result. Cancelling the dialog leaves the grid
        /// unchanged.
        /// </summary>
        private void btnAddDoor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The focused row is remembered so focus can be restored after the list is
                // replaced.
                int navigateRowHandle = grdDoor.View.FocusedRowHandle;
                DataRow dr;
                DataTable dtDoor = new DataTable();
                dtDoor.Columns.Add(SourceFiles.grcNo, typeof(int));
                dtDoor.Columns.Add(SourceFiles.grcolItemID, typeof(string));
                dtDoor.Columns.Add(SourceFiles.grDeviceName, typeof(string));
                dtDoor.Columns.Add(SourceFiles.grDoorName, typeof(string));
                dtDoor.Columns.Add(SourceFiles.grcolSelect, typeof(bool));

                // The current list is copied by position: 1 is the item ID, 2 the device name, 3
                // the door name; position 0 is the running number. The bound table is disposed by
                // this using block after copying.
                using (DataTable dt = grdDoor.ItemsSource as DataTable)
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow item in dt.Rows)
                        {
                            dr = dtDoor.NewRow();
                            dr[SourceFiles.grcNo] = dtDoor.Rows.Count + 1;
                            dr[SourceFiles.grcolItemID] = item[1].ToString();
                            dr[SourceFiles.grDeviceName] = item[2].ToString();
                            dr[SourceFiles.grDoorName] = item[3].ToString();
                            dr[SourceFiles.grcolSelect] = false;

                            dtDoor.Rows.Add(dr);
                        }
                    }
                }

                // The copied list is passed as the dialog's starting state.
                DeviceDoorTree dlg = new DeviceDoorTree(dtDoor , true);
                if (dlg.ShowDialog() == true)
                {
                    DataTable dtNewDoor = new DataTable();
                    dtNewDoor.Columns.Clear();
                    dtNewDoor.Columns.Add(SourceFiles.grcNo, typeof(int));
                    dtNewDoor.Columns.Add(SourceFiles.grcolItemID, typeof(string));
                    dtNewDoor.Columns.Add(SourceFiles.grDeviceName, typeof(string));
                    dtNewDoor.Columns.Add(SourceFiles.grDoorName, typeof(string));
                    dtNewDoor.Columns.Add(SourceFiles.grcolSelect, typeof(bool));

                    List<string[]> newDoor = dlg.ListDoorInfo;
                    foreach (string[] item in newDoor)
                    {
                        // Each entry is read as three strings; an entry that fails, for example
                        // one with fewer than three elements, is skipped by the empty catch and
                        // the rest are still added.
                        try
                        {
                            // The values are stored in the order the code assigns them: element 1
                            // goes to the item ID column and element 0 to the device name column.
                            string newDeviceID = item[0];
                            string newDeviceName = item[1];
                            string newDoorName = item[2];

                            dr = dtNewDoor.NewRow();
                            dr[SourceFiles.grcNo] = dtNewDoor.Rows.Count + 1;
                            dr[SourceFiles.grcolItemID] = newDeviceName;
                            dr[SourceFiles.grDeviceName] = newDeviceID;
                            dr[SourceFiles.grDoorName] = newDoorName;
                            dr[SourceFiles.grcolSelect] = false;

                            dtNewDoor.Rows.Add(dr);
                        }
                        catch { }
                    }

                    #region "Finish"
                    // Focus is reset or restored on the old rows before the new table is bound, as
                    // in btnAddPersonel_Click.
                    if (grdDoor.VisibleRowCount == 0)
                    {
                        grdDoor.UnselectAll();
                        grdDoor.View.FocusedRowHandle = -1;
                    }
                    else
                    {
                        grdDoor.View.FocusedRowHandle = ((navigateRowHandle >= 0) ? navigateRowHandle : 0);
                        grdDoor.SelectItem((navigateRowHandle >= 0) ? navigateRowHandle : 0);
                        SetViewHeaderChecked1(false);
                    }

                    // The new table replaces the old source, so the dialog's result becomes the
                    // full door list until saved or cancelled.
                    grdDoor.BeginDataUpdate();
                    grdDoor.ItemsSource = dtNewDoor;
                    grdDoor.EndDataUpdate();
                    #endregion
                }
                // The new rows all have the select flag false, so this normally disables the
                // remove button.
                setRemoveDoorEnable();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.btnAddDoor_Click, SourceFiles.btnAddDoor_Click_Detail, ex.ToString());
            }
        }

        /// <summary>
        /// Removes the checked door rows from the grid's list in memory, renumbering the rest and
        /// appending each removed item ID to dtOldDoor. It acts only when the grid has at least one
        /// selected row.
        /// </summary>
        private void btnRemoveDoor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataRow dr;
                DataTable dtDevice = new DataTable();
                dtDevice.Columns.Clear();
                dtDevice.Columns.Add(SourceFiles.grcNo, typeof(int));
                dtDevice.Columns.Add(SourceFiles.grcolItemID, typeof(string));
                dtDevice.Columns.Add(SourceFiles.grDeviceName, typeof(string));
                dtDevice.Columns.Add(SourceFiles.grDoorName, typeof(string));
                dtDevice.Columns.Add(SourceFiles.grcolSelect, typeof(bool));

                // As with users, selection is the trigger and the checkboxes pick the rows to
                // remove.
                int[] RowHandles = grdDoor.GetSelectedRowHandles();

                if (RowHandles.Length != 0)
                {
                    for (int nIndex = 0; nIndex <= grdDoor.VisibleRowCount - 1; ++nIndex)
                    {

                        int RowHandle = grdDoor.GetRowHandleByVisibleIndex(nIndex);
                        if (!grdDoor.IsGroupRowHandle(RowHandle))
                        {
                            bool chkSelect = Convert.ToBoolean(grdDoor.GetCellValue(RowHandle, SourceFiles.grcolSelect));

                            if (!chkSelect)
                            {
                                dr = dtDevice.NewRow();
                                dr[SourceFiles.grcNo] = dtDevice.Rows.Count + 1;
                                // The item ID text is converted to int. Text that is not a number
                                // throws, the catch logs it and the grid keeps its old list.
                                dr[SourceFiles.grcolItemID] = Convert.ToInt32(grdDoor.GetCellDisplayText(RowHandle, SourceFiles.grcolItemID));
                                dr[SourceFiles.grDeviceName] = grdDoor.GetCellDisplayText(RowHandle, SourceFiles.grDeviceName).ToString();
                                dr[SourceFiles.grDoorName] = grdDoor.GetCellDisplayText(RowHandle, SourceFiles.grDoorName).ToString();

                                dr[SourceFiles.grcolSelect] = false;

                                dtDevice.Rows.Add(dr);
                            }
                            else
                            {
                                // Relies on dtOldDoor having been created by btnEdit_Click.
                                dr = dtOldDoor.NewRow();
                                dr[SourceFiles.grcolItemID] = Convert.ToInt32(grdDoor.GetCellDisplayText(RowHandle, SourceFiles.grcolItemID));
                                dtOldDoor.Rows.Add(dr);
                            }
                        }
                    }

                    // An empty list cannot be "all checked", so the header check box is reset.
                    if (dtDevice.Rows.Count == 0)
                    {
                        SetViewHeaderChecked1(false);
                    }

                    grdDoor.BeginDataUpdate();
                    grdDoor.ItemsSource = dtDevice;
                    grdDoor.UnselectAll();
                    grdDoor.EndDataUpdate();
                    grdDoor.View.CommitEditing();
                }
                setRemoveDoorEnable();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.btnRemove_Click, SourceFiles.btnRemoveDoor_Click_Detail, ex.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Writes the panel state to storage for the selected node and returns true when the caller
        /// may leave edit mode. Order: validate the timeset, confirm an empty user list, read the
        /// current stored doors and users as the "before" snapshot, rewrite the timeset if changed,
        /// then delete and re-insert all doors and all users from the grids. After that the audit
        /// trail and sync log are written. A failure shows a message, restores the cursor and
        /// returns false.
        /// </summary>
        public bool StoreFirstCardUnlock()
        {
            try
            {
                bool isRemoveAll = false;
                // A timeset is required; without one nothing is written and edit mode stays on.
                if (cboTimeset.SelectedItem == null || cboTimeset.SelectedItem.ToString().Trim() == "")
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SourceFiles.MsgSelectTimesetName), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                    return false;
                }

                // An empty user list clears the zone's users, so it needs explicit confirmation.
                // "No" (the default) aborts before any write.
                if (grdUser.VisibleRowCount == 0)
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SourceFiles.MsgConfirmRemoveAllUsers), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        isRemoveAll = true;
                    }
                    else return false;
                }

                // The wait cursor is reset on every return path below and in the catch.
                this.Cursor = System.Windows.Input.Cursors.Wait;
                bool hasChanged = false;

                // These snapshots are read before any write, so WriteAuditTrail can compare them
                // with the state read after the writes.
                using (DataTable dtOldZoneDoor = clsFuncs.GetAllZoneFirstCardDoor(MainWindow.selectedNodeID.ToString()))
                {
                    using (DataTable dtOldZoneUser = clsFuncs.GetAllZoneFirstCardUser(MainWindow.selectedNodeID.ToString()))
                    {
                        #region normal operation

                        #region "Save Timezone"
                        // The timeset is rewritten only when the selection differs from the loaded
                        // name. The zone's first-card-unlock record is removed and re-inserted
                        // with the ID looked up by name.
                        if (oldTimeset != cboTimeset.SelectedItem.ToString())
                        {
                            clsFuncs.RemoveZoneFirstCardUnlock(MainWindow.selectedNodeID.ToString());
                            clsFuncs.InsertZoneFirstCardUnlockTimeset(MainWindow.selectedNodeID.ToString(), clsFuncs.GetTimesetIDByTimesetName(cboTimeset.SelectedItem.ToString()));
                            hasChanged = true;
                        }
                        #endregion

                        #region "Remove Door"
                        // Stored doors are deleted and every visible non-group row is inserted
                        // again. If the delete reports failure, no door is inserted. Any inserted
                        // row sets hasChanged, even if the list is the same as before.
                        if (clsFuncs.RemoveAllZoneFirstCardUnclockDoor(MainWindow.selectedNodeID.ToString()))
                        {
                            for (int nIndex = 0; nIndex <= grdDoor.VisibleRowCount - 1; ++nIndex)
                            {
                                int RowHandle = grdDoor.GetRowHandleByVisibleIndex(nIndex);
                                if (!grdDoor.IsGroupRowHandle(RowHandle))
                                {
                                    // Reads the ID as a string. When the cell value is not a
                                    // string, the as-cast yields null and the display text is used
                                    // instead.
                                    string doorID = grdDoor.GetCellValue(RowHandle, SourceFiles.grcolItemID) as string;
                                    if (doorID != null && doorID != "")
                                    {
                                        clsFuncs.InsertZoneFirstCardUnlockDoor(MainWindow.selectedNodeID.ToString(), doorID);
                                        hasChanged = true;
                                    }
                                    else
                                    {
                                        // Rows whose ID is empty both as value and as text are
                                        // skipped.
                                        doorID = grdDoor.GetCellDisplayText(RowHandle, SourceFiles.grcolItemID);
                                        if (doorID != null && doorID != "")
                                        {
                                            clsFuncs.InsertZoneFirstCardUnlockDoor(MainWindow.selectedNodeID.ToString(), doorID);
                                            hasChanged = true;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                        #region "Remove User"
                        // Same delete-then-reinsert pattern for users. An empty grid after the
                        // confirmation above leaves the zone with no users.
                        if (clsFuncs.RemoveAllZoneFirstCardUnclockUser(MainWindow.selectedNodeID.ToString()))
                        {
                            for (int nIndex = 0; nIndex <= grdUser.VisibleRowCount - 1; ++nIndex)
                            {
                                int RowHandle = grdUser.GetRowHandleByVisibleIndex(nIndex);
                                if (!grdUser.IsGroupRowHandle(RowHandle))
                                {
                                    // The ID is read from the UserID column. When that cell is
                                    // not a string, the display text below is the fallback.
                                    string personelID = grdUser.GetCellValue(RowHandle, SourceFiles.UserID) as string;
                                    if (personelID != null && personelID != "")
                                    {
                                        clsFuncs.InsertZoneFirstCardUnlockUser(MainWindow.selectedNodeID.ToString(), personelID);
                                        hasChanged = true;
                                    }
                                    else
                                    {
                                        personelID = grdUser.GetCellDisplayText(RowHandle, SourceFiles.UserID);
                                        if (personelID != null && personelID != "")
                                        {
                                            clsFuncs.InsertZoneFirstCardUnlockUser(MainWindow.selectedNodeID.ToString(), personelID);
                                            hasChanged = true;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #endregion
                        #region "Audit Trail"                      
                        // With any write done, the audit trail is written from the snapshots, a
                        // sync log entry is recorded and an alert is shown before returning true.
                        if (hasChanged)
                        {
                            WriteAuditTrail(dtOldZoneDoor, dtOldZoneUser);

                            clsFuncs.WriteUpdateSyncLog(SourceFiles.Modules.FirstCardUnlock256, false ,false);
                            MainWindow.ShowAlertControl();

                            this.Cursor = System.Windows.Input.Cursors.Arrow;
                            return true;
                        }
                        else
                        {
                            // Nothing was written: this counts as a failure unless the user
                            // confirmed removing all users. In that case true is returned without
                            // a message, so edit mode ends.
                            if (!isRemoveAll)
                            {
                                this.Cursor = System.Windows.Input.Cursors.Arrow;
                                MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);//Failed to update.
                                return false;
                            }
                            else
                            {
                                this.Cursor = System.Windows.Input.Cursors.Arrow;
                                return true;
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in validation or storage lands here. Writes already made before
                // the exception are not undone.
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
                clsFuncs.WriteErrorLog(SourceFiles.Modules.Udid231, SourceFiles.StoreFirstCardUnlock253, SourceFiles.StoreFirstCardUnlock, ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Logs the timeset change and the door and user differences between the snapshots taken
        /// before saving (passed in) and the state read from storage now. Rows are matched by the
        /// string in column 0. Matched new rows are removed from the new table, so after the scan
        /// the unmatched old rows are deletions and the remaining new rows are insertions. For
        /// example, old doors 1,2 and new doors 2,3 log a delete for 1 and an insert for 3.
        /// </summary>
        protected void WriteAuditTrail(System.Data.DataTable dtOldDoor, System.Data.DataTable dtOldUser)
        {
            string structureID = MainWindow.selectedNodeID.ToString();
            // The operator value is element 1 of the object array in the selected node's Tag; the
            // cast throws if the Tag has another shape.
            string opPerson = ((object[])MainWindow.selectedNode.Tag)[1].ToString();

            #region "Timeset"
            // Uses the same comparison as StoreFirstCardUnlock, so the timeset is logged exactly
            // when it was rewritten.
            if (oldTimeset != cboTimeset.SelectedItem.ToString())
            {
                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.StructZoneFirstCardUnlock.ToString(), SourceFiles.StructZoneFirstCardUnlockTimeset_Update, structureID, opPerson, SourceFiles.StrTimesetName, oldTimeset, cboTimeset.SelectedItem.ToString(), SourceFiles.WriteAuditTrail286);
            }
            #endregion
            #region "Door"

            System.Data.DataTable dtDoorNew = clsFuncs.GetAllZoneFirstCardDoor(structureID);
            // Nested scan: each old row looks for its match among the remaining new rows, so the
            // cost grows with old times new rows.
            foreach (DataRow item in dtOldDoor.Rows)
            {
                bool found = false;
                foreach (DataRow newItem in dtDoorNew.Rows)
                {
                    if (newItem[0].ToString() == item[0].ToString())
                    {
                        // Delete followed by AcceptChanges removes the row from dtDoorNew.Rows,
                        // which changes the collection being enumerated. The immediate break
                        // leaves that loop before it moves on, which would otherwise throw.
                        found = true; newItem.Delete(); newItem.AcceptChanges();
                        break;
                    }
                }

                // An old door with no match in the new state was removed, and is logged with its
                // column 0 and column 1 values.
                if (!found)
                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.StructZoneFirstCardUnlock.ToString(), SourceFiles.StructZoneFirstCardUnlock_Delete_256, MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), SourceFiles.Modules.WriteAuditTrail257, item[0].ToString(), item[1].ToString(), "", "", "", SourceFiles.deleteDoor);
            }

            // Only new doors without an old match are left here, and each is logged as an
            // insertion.
            foreach (DataRow newItem in dtDoorNew.Rows)
            {
                clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.StructZoneFirstCardUnlock.ToString(), SourceFiles.StructZoneFirstCardUnlock_Insert_256, MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), SourceFiles.structFirstCardDoorID, newItem[0].ToString(), newItem[1].ToString(), "", "", "", SourceFiles.WriteAuditTrail258);
            }
            #endregion
            #region "Person"
            // The same matching runs for users, with deletion and creation entries.
            System.Data.DataTable dtPersonelNew = clsFuncs.GetAllZoneFirstCardUser(structureID);
            foreach (DataRow item in dtOldUser.Rows)
            {
                bool found = false;
                foreach (DataRow newItem in dtPersonelNew.Rows)
                {
                    if (newItem[0].ToString() == item[0].ToString())
                    {
                        found = true; newItem.Delete(); newItem.AcceptChanges();
                        break;
                    }
                }

                if (!found)
                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.StructZoneFirstCardUnlock.ToString(), SourceFiles.structFirstCardUnlockUserID, MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), SourceFiles.WriteAuditTrail259, item[0].ToString(), item[1].ToString(), "", "", "", SourceFiles.deleteUser2);
            }

            foreach (DataRow newItem in dtPersonelNew.Rows)
            {
                clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.StructZoneFirstCardUnlock.ToString(), SourceFiles.structFirstCardUnlockUserID, MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), SourceFiles.WriteAuditTrail260, newItem[0].ToString(), newItem[1].ToString(), "", "", "", SourceFiles.createUser2);
            }
            #endregion
        }

        /// <summary>
        /// Custom sort for the item ID column: a shorter text sorts first and equal lengths compare
        /// as text, so numeric IDs order numerically. For example "9" before "10" (length 1 &lt; 2)
        /// and "10" before "12" (same length, text order). Other columns keep the grid's default
        /// sort because e.Handled stays false.
        /// </summary>
        private void Device_SortHandler(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == SourceFiles.grcolItemID)
            {
                e.Handled = true;
                string text1 = e.Value1.ToString();
                string text2 = e.Value2.ToString();

                // A longer text always sorts after a shorter one, whatever its characters.
                if (text1.Length > text2.Length) e.Result = 1;
                else
                {
                    if (text1.Length == text2.Length) e.Result = System.Collections.Comparer.Default.Compare(text1, text2);
                    else e.Result = -1;
                }
            }
        }

        #region "Method Person"
        /// <summary>
        /// Counts the checked user rows and sets the header check box to checked only when every
        /// visible row is checked and there is at least one. For example, 3 of 3 checked gives
        /// true; 0 rows or 2 of 3 give false.
        /// </summary>
        protected void SetViewFlag()
        {
            int count = 0;
            try
            {
                for (int nIndex = 0; nIndex <= grdUser.VisibleRowCount - 1; ++nIndex)
                {
                    int RowHandle = grdUser.GetRowHandleByVisibleIndex(nIndex);
                    if (!grdUser.IsGroupRowHandle(RowHandle))
                    {
                        bool Select = clsCommon.ToBoolean(grdUser.GetCellValue(RowHandle, SourceFiles.grcolSelect));
                        if (Select)
                        {
                            count += 1;
                            // Writing the checked value back and committing keeps the grid's
                            // pending edit and the underlying row in agreement.
                            grdUser.SetCellValue(RowHandle, SourceFiles.grcolSelect, true);
                            grdUser.View.CommitEditing();
                        }
                    }
                }
                // VisibleRowCount includes group rows, which are never counted, so with grouping
                // the header stays unchecked.
                if (count == grdUser.VisibleRowCount && count != 0) SetViewHeaderChecked(true);
                else SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.SetViewFlag300, SourceFiles.SetViewFlag300_Detail, ex.ToString());
            }
        }
        /// <summary>
        /// Replaces the first column's header with a check box template in the given state, wired
        /// to HeaderButton_Click. Calling it is the only way the header's checked look changes.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                grdUser.Columns[0].HeaderTemplate = GridHeaderHelper.CheckHeader.GetTemplate(status, HeaderButton_Click);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.SetViewHeaderChecked332, SourceFiles.SetViewHeaderChecked332_Detail, ex.ToString());
            }
        }
        /// <summary>
        /// Enables the user remove button when at least one visible non-group row has its select
        /// flag set.
        /// </summary>
        private void setRemovePersonelEnable()
        {
            int cntCheck = 0;
            for (int nIndex = 0; nIndex < grdUser.VisibleRowCount; nIndex++)
            {
                int rowHandle = grdUser.GetRowHandleByVisibleIndex(nIndex);
                if (!grdUser.IsGroupRowHandle(rowHandle))
                {
                    bool chkSelect = Convert.ToBoolean(grdUser.GetCellValue(rowHandle, SourceFiles.grcolSelect));
                    if (chkSelect)
                        cntCheck++;
                }
            }

            btnRemovePersonel.IsEnabled = cntCheck > 0 ? true : false;
        }
        /// <summary>
        /// Sets every visible user row's select flag to status inside a data update. The finally
        /// block ends the update and refreshes the remove button even when a row fails.
        /// </summary>
        private void SetViewChecked(bool status)
        {
            grdUser.BeginDataUpdate();
            try
            {
                for (int nIndex = 0; nIndex <= grdUser.VisibleRowCount - 1; ++nIndex)
                {
                    int RowHandle = grdUser.GetRowHandleByVisibleIndex(nIndex);
                    if (!grdUser.IsGroupRowHandle(RowHandle))
                    {
                        grdUser.SetCellValue(RowHandle, SourceFiles.grcolSelect, status);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.SetViewChecked355, SourceFiles.SetViewChecked355_Detail, ex.ToString());
            }
            finally
            {
                grdUser.EndDataUpdate();
                setRemovePersonelEnable();
            }
        }
        /// <summary>
        /// Toggles all user rows from the header check box: when it is checked, all flags and the
        /// grid selection are cleared; otherwise all rows are checked and selected. A non-CheckEdit
        /// sender makes chkSelect null, and the resulting exception is logged.
        /// </summary>
        private void HeaderButton_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.CheckEdit chkSelect = sender as DevExpress.Xpf.Editors.CheckEdit;
                // The state read is the one before this click takes effect, so a checked header
                // means "uncheck all".
                if (chkSelect.IsChecked == true)
                {
                    SetViewChecked(false);
                    grdUser.UnselectAll();
                }
                else
                {
                    SetViewChecked(true);
                    grdUser.SelectAll();
                }
                grdUser.View.CommitEditing();
                grdUser.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.HeaderButton_Click389, SourceFiles.HeaderButton_Click389_Detail, ex.ToString());
            }

        }
        /// <summary>
        /// Handler for a select checkbox click; outside edit mode it does nothing. Otherwise it
        /// syncs the header check box and the remove button with the checked rows.
        /// </summary>
        private void chkAll_Click(object sender, RoutedEventArgs e)
        {
            if (controlEnable)
            {
                SetViewFlag();
                this.setRemovePersonelEnable();
            }
        }
        /// <summary>
        /// Runs on a mouse button event in grdUser, in edit mode only. When a key is held
        /// (ColumnName set by grdUser_KeyDown), one of two actions runs. The keys named by
        /// SourceFiles.KeyF11 or KeyF12 toggle the focused row's flag. SourceFiles.KeyF9 or KeyF10
        /// clear every flag and then check exactly the selected rows. Afterwards the header and the
        /// remove button are re-synced in every case.
        /// </summary>
        private void grdUser_SelectedItemChanged(object sender, MouseButtonEventArgs e)
        {
            if (!controlEnable) return;

            try
            {
                // With no key held, the flags are left as the click set them and only the syncing
                // below runs.
                if (ColumnName != "")
                {
                    grdUser.BeginDataUpdate();
                    int iRow = grdUser.View.FocusedRowHandle;
                    int countEffectedRow = 0;
                    bool chkSelect = clsCommon.ToBoolean(grdUser.GetFocusedRowCellValue(SourceFiles.grcolSelect));
                    // The focused row's current flag is read before this branch, so the toggle
                    // turns true into false and false into true.
                    if (ColumnName == SourceFiles.KeyF11 || ColumnName == SourceFiles.KeyF12)
                    {
                        grdUser.SetFocusedRowCellValue(SourceFiles.grcolSelect, !chkSelect);
                    }
                    else if (ColumnName == SourceFiles.KeyF9 || ColumnName == SourceFiles.KeyF10)
                    {
                        // selected all        
                        for (int nIndex = 0; nIndex < grdUser.VisibleRowCount; nIndex++)
                        {
                            int rowHandle = grdUser.GetRowHandleByVisibleIndex(nIndex);
                            if (!grdUser.IsGroupRowHandle(rowHandle))
                            {
                                grdUser.SetCellValue(rowHandle, SourceFiles.grcolSelect, false);
                            }
                        }

                        // The grid's selected items are DataRowView objects over the bound
                        // DataTable, so setting the field writes straight into the row.
                        foreach (DataRowView dr in grdUser.SelectedItems)
                        {
                            dr[SourceFiles.grcolSelect] = true;
                            countEffectedRow += 1;
                        }
                    }
                    grdUser.EndDataUpdate();
                }

                // The header and the remove button are synced whether or not a key action ran.
                this.SetViewFlag();
                this.setRemovePersonelEnable();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.grdUser_SelectedItemChanged400, SourceFiles.grdUser_SelectedItemChanged400_Detail, ex.ToString());
            }
            finally
            {
                // Ends the update and commits the edit when a key action was started. Without this
                // finally block an exception inside the action would leave the grid in update
                // mode.
                if (this.controlEnable && ColumnName != "")
                {
                    grdUser.EndDataUpdate();
                    grdUser.View.CommitEditing();
                }
            }
        }
        /// <summary>
        /// Stores the pressed key's name for grdUser_SelectedItemChanged; the value stays until the
        /// key is released.
        /// </summary>
        private void grdUser_KeyDown(object sender, KeyEventArgs e)
        {
            ColumnName = e.Key.ToString();
        }
        /// <summary>
        /// Clears the stored key so later clicks in grdUser act as plain clicks.
        /// </summary>
        private void grdUser_KeyUp(object sender, KeyEventArgs e)
        {
            ColumnName = "";
        }
        #endregion
        #region "Method Door"
        /// <summary>
        /// Door version of SetViewFlag: the header is checked only when every visible door row is
        /// checked and at least one exists.
        /// </summary>
        protected void SetViewFlag1()
        {
            int count = 0;
            try
            {
                for (int nIndex = 0; nIndex <= grdDoor.VisibleRowCount - 1; ++nIndex)
                {
                    int RowHandle = grdDoor.GetRowHandleByVisibleIndex(nIndex);
                    if (!grdDoor.IsGroupRowHandle(RowHandle))
                    {
                        bool Select = clsCommon.ToBoolean(grdDoor.GetCellValue(RowHandle, SourceFiles.grcolSelect));
                        if (Select)
                        {
                            count += 1;
                            grdDoor.SetCellValue(RowHandle, SourceFiles.grcolSelect, true);
                            grdDoor.View.CommitEditing();
                        }
                    }
                }
                // With three visible rows all checked, count is 3 and the header is set checked;
                // with none, count is 0 and it is unchecked.
                if (count == grdDoor.VisibleRowCount && count != 0) SetViewHeaderChecked1(true);
                else SetViewHeaderChecked1(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.SetViewFlag1418, SourceFiles.SetViewFlag1418_Detail, ex.ToString());
            }
        }
        /// <summary>
        /// Replaces the door grid's first column header with a check box template in the given
        /// state, wired to HeaderButton_Click1.
        /// </summary>
        protected void SetViewHeaderChecked1(bool status)
        {
            try
            {
                grdDoor.Columns[0].HeaderTemplate = GridHeaderHelper.CheckHeader.GetTemplate(status, HeaderButton_Click1);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.SetViewHeaderChecked1451, SourceFiles.SetViewHeaderChecked1451_Detail, ex.ToString());
            }
        }        
        /// <summary>
        /// Enables the door remove button when any visible non-group door row is checked.
        /// Exceptions are swallowed, so on failure the button keeps its previous state.
        /// </summary>
        private void setRemoveDoorEnable()
        {
            try
            {
                int cntCheck = 0;
                for (int nIndex = 0; nIndex < grdDoor.VisibleRowCount; nIndex++)
                {
                    int rowHandle = grdDoor.GetRowHandleByVisibleIndex(nIndex);
                    if (!grdDoor.IsGroupRowHandle(rowHandle))
                    {
                        bool chkSelect = Convert.ToBoolean(grdDoor.GetCellValue(rowHandle, SourceFiles.grcolSelect));
                        if (chkSelect)
                            cntCheck++;
                    }
                }

                btnRemoveDoor.IsEnabled = cntCheck > 0 ? true : false;
            }
            catch
            {
            }
        }        
        /// <summary>
        /// Sets every visible door row's select flag to status. The finally block ends the data
        /// update and refreshes the remove button even when a row fails.
        /// </summary>
        private void SetViewChecked1(bool status)
        {
            grdDoor.BeginDataUpdate();
            try
            {
                for (int nIndex = 0; nIndex <= grdDoor.VisibleRowCount - 1; ++nIndex)
                {
                    int RowHandle = grdDoor.GetRowHandleByVisibleIndex(nIndex);
                    if (!grdDoor.IsGroupRowHandle(RowHandle))
                    {
                        grdDoor.SetCellValue(RowHandle, SourceFiles.grcolSelect, status);                        
                    }
                }                
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.SetViewChecked1479, SourceFiles.SetViewChecked1479_Detail, ex.ToString());
            }
            finally
            {
                grdDoor.EndDataUpdate();
                setRemoveDoorEnable();
            }
        }

        /// <summary>
        /// Toggles all door rows from the header check box, using the same rule as
        /// HeaderButton_Click: a checked header clears all flags and the selection, otherwise all
        /// rows are checked and selected.
        /// </summary>
        private void HeaderButton_Click1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.CheckEdit chkSelect = sender as DevExpress.Xpf.Editors.CheckEdit;
                if (chkSelect.IsChecked == true)
                {
                    SetViewChecked1(false);
                    grdDoor.UnselectAll();
                }
                else
                {
                    SetViewChecked1(true);
                    grdDoor.SelectAll();
                }
                grdDoor.View.CommitEditing();
                grdDoor.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.HeaderButton_Click1513, SourceFiles.HeaderButton_Click1513_Detail, ex.ToString());
            }
        }
        /// <summary>
        /// Outside edit mode the click does nothing; otherwise it syncs the door header and the
        /// door remove button with the checked rows.
        /// </summary>
        private void chkAllDoor_Click(object sender, RoutedEventArgs e)
        {
            if (controlEnable)
            {
                SetViewFlag1();
                setRemoveDoorEnable();
            }
        }
        /// <summary>
        /// Door version of grdUser_SelectedItemChanged, keyed on KeyCode. In edit mode, the keys
        /// named by SourceFiles.KeyF11 or KeyF12 toggle the focused row, and SourceFiles.KeyF9 or
        /// KeyF10 check exactly the selected rows. Every click then re-syncs the header and the
        /// remove button.
        /// </summary>
        private void grdDoor_SelectedItemChanged(object sender, MouseButtonEventArgs e)
        {
            if (!controlEnable) return;

            try
            {
                #region "Changed"
                if (KeyCode != "")
                {
                    grdDoor.BeginDataUpdate();
                    int iRow = grdDoor.View.FocusedRowHandle;

                    int countEffectedRow = 0;
                    bool chkSelect = clsCommon.ToBoolean(grdDoor.GetFocusedRowCellValue(SourceFiles.grcolSelect));
                    // Only these four stored key names trigger an action; any other held key does
                    // nothing beyond the syncing below.
                    if (KeyCode == SourceFiles.KeyF11 || KeyCode == SourceFiles.KeyF12)
                    {
                        grdDoor.SetFocusedRowCellValue(SourceFiles.grcolSelect, !chkSelect);
                    }
                    else if (KeyCode == SourceFiles.KeyF9 || KeyCode == SourceFiles.KeyF10)
                    {
                        // selected all        
                        for (int nIndex = 0; nIndex < grdDoor.VisibleRowCount; nIndex++)
                        {
                            int rowHandle = grdDoor.GetRowHandleByVisibleIndex(nIndex);
                            if (!grdDoor.IsGroupRowHandle(rowHandle))
                            {
                                grdDoor.SetCellValue(rowHandle, SourceFiles.grcolSelect, false);
                            }
                        }

                        foreach (DataRowView dr in grdDoor.SelectedItems)
                        {
                            dr[SourceFiles.grcolSelect] = true;
                            countEffectedRow += 1;
                        }
                    }
                    grdDoor.EndDataUpdate();
                }

                this.SetViewFlag1();
                setRemoveDoorEnable();
                #endregion
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SourceFiles.grdDoor_SelectedItemChanged541, SourceFiles.grdDoor_SelectedItemChanged541_Detail, ex.ToString());
            }
            finally
            {
                if (controlEnable && KeyCode != "")
                {
                    grdDoor.EndDataUpdate();
                    grdDoor.View.CommitEditing();
                }
            }
        }
        /// <summary>
        /// Stores the pressed key's name for grdDoor_SelectedItemChanged.
        /// </summary>
        private void grdDoor_KeyDown(object sender, KeyEventArgs e)
        {
            KeyCode = e.Key.ToString();
        }
        /// <summary>
        /// Refreshes the door remove button and clears the stored key when a key is released.
        /// Errors are ignored.
        /// </summary>
        private void grdDoor_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Refreshed before clearing, so a key that changed the checkboxes, such as the
                // space bar on the select cell, is reflected in the remove button.
                this.setRemoveDoorEnable();
                KeyCode = "";
            }
            catch
            {
            }
        }
        #endregion

    }
}

/*
 * Lets the user view and edit a zone's multi-card combination group, meaning the user groups with
 * how many members of each must present cards, and the doors the rule covers, for the zone held in
 * MainWindow.selectedNodeID. LoadUI fills both grids from the database through LoadDefault and
 * starts in read-only mode. btnEdit switches to edit mode, where doors can be added through a
 * DeviceDoorTree dialog or removed by their check boxes, and quantities can be chosen. Save checks
 * that the quantities total 2 to 5, replaces the stored groups and doors wholesale, then writes
 * audit entries by comparing snapshots taken before the write with the data read back after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Door.zone
{
    public partial class pnlZone_MulticardAddCombination : UserControl
    {
        /// <summary>
        /// Mirrors the current edit mode, set only in SetControlVisibility_EditMode; the door
        /// grid's click and mouse handlers do nothing while it is false.
        /// </summary>
        bool status_changemode = false;
        /// <summary>
        /// Name of the key currently held over the door grid, set on PreviewKeyDown and cleared on
        /// KeyUp, so a mouse click can tell whether a key is held.
        /// </summary>
        string grid_keydown = string.Empty;
        /// <summary>
        /// Language code whose labels were last applied, so LoadUI re-translates only after the
        /// language changes.
        /// </summary>
        string strLang_Code = "";
        /// <summary>
        /// Holds the translated text for a failed row selection, filled in PopulateMultilangual.
        /// </summary>
        string strLanguageZone = "";
        /// <summary>
        /// IDs of doors removed in the current edit session; btnEdit_Click_1 creates it fresh, so
        /// button51_Click_1 relies on edit mode having been entered through that button first.
        /// </summary>
        DataTable dtRemovedDoor;

        public pnlZone_MulticardAddCombination()
        {
            InitializeComponent();
        }

        #region Method

        /// <summary>
        /// Sets every caption through the translation helper; the empty catch means an exception
        /// silently stops the remaining assignments, so later labels keep their previous text.
        /// </summary>
        protected void PopulateMultilangual()
        {
            try
            {
                gbInfo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Combination Group Information");
                gbDoor.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Door Information");

                btnSave.Content = AppLib.lib.clsLanguage.Label_Apply;
                btnEdit.Content = AppLib.lib.clsLanguage.Label_Edit;
                btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;

                strLanguageZone = AppLib.lib.clsFuncs.PopulateMultilangual("Failed to select row.");

                //Door Group
                grcNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("No.");
                DeviceName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Device Name");
                DoorName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Door Name");

                //User Group
                grdUserGroup.Columns[1].Header = AppLib.lib.clsFuncs.PopulateMultilangual("User Group");
                grdUserGroup.Columns[2].Header = AppLib.lib.clsFuncs.PopulateMultilangual("User Group Quantity");
                grdUserGroup.Columns[3].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Total Quantity");

                //Door Button
                btnAddDoor.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Add");
                btnRemoveDoor.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Delete");
            }
            catch { }
        }

        /// <summary>
        /// Entry point each time the panel is shown: refresh labels if needed, reload data, force
        /// read-only mode, then enable Edit only if the user holds at least one of the two
        /// combination-group privileges.
        /// </summary>
        public void LoadUI()
        {
            if (strLang_Code != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                strLang_Code = AppLib.IngressLib.SystemSettings.LanguageCode;
            }

            // Reloading before leaving edit mode means any unsaved changes from an earlier visit
            // are discarded.
            LoadDefault();
            SetControlVisibility_EditMode(false);

            if (AppLib.IngressLib.UserPrivilege.Device.Zone.MultiCardCombinationGroup_Door
                 || AppLib.IngressLib.UserPrivilege.Device.Zone.MultiCardCombinationGroup_UserGroup)
            {
                btnEdit.IsEnabled = true;
            }
            else
            {
                btnEdit.IsEnabled = false;
            }
        }

        /// <summary>
        /// Rebuilds both grids from the database for the selected zone; any exception is swallowed,
        /// leaving the grids as they were.
        /// </summary>
        protected void LoadDefault()
        {
            try
            {
                //*User Group*
                DataTable dtUserGroup = AppLib.lib.clsFuncs.GetAllZoneMulticardUserGroup();
                // With no user groups the extra columns and the quantity choices are never set up,
                // and the user-group grid keeps its previous source.
                if (dtUserGroup.Rows.Count > 0)
                {
                    // Two computed text columns are added to the fetched table for display: the
                    // number of users in each group and the total for this zone's combination with
                    // that group.
                    dtUserGroup.Columns.Add("strUserCount");
                    dtUserGroup.Columns.Add("strUserGroupTotal");

                    //Row every datatable
                    for (int i = 0; i <= dtUserGroup.Rows.Count - 1; i++)
                    {
                        dtUserGroup.Rows[i]["strUserCount"] = AppLib.lib.clsFuncs.GetZoneMulticardUserGroupUserCount(dtUserGroup.Rows[i]["intUserGroupID"].ToString());
                        dtUserGroup.Rows[i]["strUserGroupTotal"] = AppLib.lib.clsFuncs.GetZoneMulticardCombinationAndUserGroupTotalUser(MainWindow.selectedNodeID.ToString(), dtUserGroup.Rows[i]["intUserGroupID"].ToString());
                    }
                    grdUserGroup.ItemsSource = dtUserGroup;
                    grdUserGroup.RefreshData();

                    // Quantity choices offered in the strInput drop-down are the strings "0" to
                    // "5"; StoreCombinationGroup converts the chosen text back to an integer.
                    List<string> nums = new List<string>();
                    for (int i = 0; i <= 5; i++)
                    {
                        nums.Add(i.ToString());
                    }

                    ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)grdUserGroup.Columns["strInput"].EditSettings).ItemsSource = nums;
                }


                //*Door*
                DataTable dtDoor = new DataTable();
                // Door table schema matches the one built in btnAddDoor_Click and
                // button51_Click_1, so the grid's columns bind the same way whichever table is
                // current.
                dtDoor = new DataTable();
                dtDoor.Columns.Clear();
                dtDoor.Columns.Add("No", typeof(int));
                dtDoor.Columns.Add("intDoorID", typeof(int));
                dtDoor.Columns.Add("strDeviceName", typeof(string));
                dtDoor.Columns.Add("strDoorName", typeof(string));
                dtDoor.Columns.Add("blnSelect", typeof(bool));

                using (DataTable dtCombinationDoor = AppLib.lib.clsFuncs.GetAllZoneMulticardCombinationDoor(MainWindow.selectedNodeID.ToString()))
                {
                    if (dtCombinationDoor.Rows.Count > 0)
                    {
                        // Source columns are read by position: 0 is the door ID, 1 the door name,
                        // 2 the device name, which is why name and device are swapped when copied.
                        foreach (DataRow dr in dtCombinationDoor.Rows)
                        {
                            DataRow dr_new; dr_new = dtDoor.NewRow();
                            // Row numbers are assigned from the running count, so three doors get
                            // No 1, 2 and 3 in fetch order.
                            dr_new["No"] = dtDoor.Rows.Count + 1;
                            dr_new["intDoorID"] = Convert.ToInt32(dr[0]);
                            dr_new["strDeviceName"] = dr[2].ToString();
                            dr_new["strDoorName"] = dr[1].ToString();
                            dr_new["blnSelect"] = false;

                            dtDoor.Rows.Add(dr_new);
                        }
                    }
                }

                // Grid selection is cleared before the new source is bound, and the header check
                // box is reset afterwards, so no stale selection or "all selected" state survives
                // a reload.
                grdDoor.BeginDataUpdate();
                grdDoor.UnselectAll();
                grdDoor.ItemsSource = dtDoor;
                grdDoor.EndDataUpdate();

                grdDoor.View.CommitEditing();

                SetViewHeaderChecked(false);
            }
            catch { }
        }

        /// <summary>
        /// Toggles read-only and edit layouts and also sets the application-wide IsEditState flag,
        /// so other code sees this panel as editing.
        /// </summary>
        protected void SetControlVisibility_EditMode(bool status)
        {
            try
            {
                AppLib.IngressLib.SystemSettings.IsEditState = status;
                if (status == true)
                {
                    status_changemode = status;

                    Select1.Visible = status;

                    btnSave.Visibility = System.Windows.Visibility.Visible;

                    btnCancel.Visibility = System.Windows.Visibility.Visible;
                    btnEdit.Visibility = System.Windows.Visibility.Hidden;

                    // Door add and remove buttons appear only with the door privilege; otherwise
                    // their row keeps the zero height set on leaving edit mode.
                    if (AppLib.IngressLib.UserPrivilege.Device.Zone.MultiCardCombinationGroup_Door)
                    {
                        btnAddDoor.Visibility = System.Windows.Visibility.Visible;
                        btnRemoveDoor.Visibility = System.Windows.Visibility.Visible;

                        grdButtonDoor.Height = new GridLength(35, GridUnitType.Pixel);
                    }

                    // Quantity column becomes editable only with the user-group privilege, so a
                    // user with only the door privilege can change doors but not quantities.
                    if (AppLib.IngressLib.UserPrivilege.Device.Zone.MultiCardCombinationGroup_UserGroup)
                    {
                        grdUserGroup.Columns[2].AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    }
                }
                else
                {
                    status_changemode = status;

                    Select1.Visible = status;

                    btnCancel.Visibility = System.Windows.Visibility.Hidden;
                    btnEdit.Visibility = System.Windows.Visibility.Visible;
                    btnSave.Visibility = System.Windows.Visibility.Hidden;
                    btnAddDoor.Visibility = System.Windows.Visibility.Hidden;
                    btnRemoveDoor.Visibility = System.Windows.Visibility.Hidden;

                    // Collapsing the button row to zero height removes the space the hidden
                    // buttons would occupy.
                    grdButtonDoor.Height = new GridLength(0, GridUnitType.Pixel);

                    grdUserGroup.Columns[2].AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                }
            }
            catch { }
        }

        #region Event

        /// <summary>
        /// Prepares a new removed-door list for this edit session before showing edit controls,
        /// then sets the Delete button from the current check boxes.
        /// </summary>
        private void btnEdit_Click_1(object sender, RoutedEventArgs e)
        {
            dtRemovedDoor = new DataTable();
            dtRemovedDoor.Columns.Add("selectedZoneDoorID", typeof(int));

            SetControlVisibility_EditMode(true);
            ReloadButtonRemove();
        }

        /// <summary>
        /// Leaving edit mode and reloading from the database throws away every unsaved door and
        /// quantity change.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            SetControlVisibility_EditMode(false);
            LoadDefault();
        }

        /// <summary>
        /// Save is abandoned when MainWindow reports a server configuration change; the grids are
        /// reloaded only when the store succeeds, so a failed save leaves the user's edits on
        /// screen.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //Check configuration change before edit
            if(MainWindow.IsServerConfigurationChange())
                return;

            if (StoreCombinationGroup() == true)
                LoadDefault();

        }

        /// <summary>
        /// Validates the quantities, then fully replaces the zone's combination groups and doors in
        /// storage, writes the audit trail and sync log, and leaves edit mode. Returns false on a
        /// validation failure or an exception.
        /// </summary>
        public bool StoreCombinationGroup()
        {
            try
            {
                Cursor = System.Windows.Input.Cursors.Wait;

                DataTable dt_UserST = new DataTable();
                dt_UserST.Columns.Clear();
                dt_UserST.Columns.Add("StrUserGroupName");
                dt_UserST.Columns.Add("strInput");

                // Only non-group rows with a quantity above zero are collected; intSum totals
                // their quantities for the range check below.
                int intSum = 0;
                for (int i = 0; i <= grdUserGroup.VisibleRowCount - 1; i++)
                {
                    //Get row value
                    int listIndex = grdUserGroup.GetRowHandleByVisibleIndex(i);
                    if (grdUserGroup.IsGroupRowHandle(listIndex) == false)
                    {
                        int intInput = AppLib.lib.clsCommon.ToInt(grdUserGroup.GetCellValue(listIndex, "strInput") as string);

                        if (intInput > 0)
                        {
                            // The group name is taken from the displayed text, falling back to the
                            // raw cell value; a row with neither is skipped and its quantity is
                            // not added to the total.
                            String strUserGroup = grdUserGroup.GetCellDisplayText(listIndex, "strUserGroupName");
                            if (string.IsNullOrEmpty(strUserGroup))
                                strUserGroup = grdUserGroup.GetCellValue(listIndex, "strUserGroupName") as string;
                            if (string.IsNullOrEmpty(strUserGroup)) continue;

                            dt_UserST.Rows.Add(strUserGroup, intInput);
                            intSum = intSum + intInput;
                        }
                    }
                }

                // Total people required must be 2 to 5: groups set to 2 and 1 give 3 and pass, a
                // single group set to 1 gives 1 and fails, and two groups set to 3 give 6 and
                // fail. No data is written when the check fails.
                if (intSum > 5 || intSum < 2)
                {
                    Cursor = System.Windows.Input.Cursors.Arrow;
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Combination User Group Should be from 2 to 5 persons."), System.Windows.MessageBoxImage.Warning);
                    return false;
                }

                //*Full Update*
                using (System.Data.DataTable dtOldCombinationSt = AppLib.lib.clsFuncs.GetAllZoneMulticardCombinationInfo(MainWindow.selectedNodeID.ToString()))
                using (System.Data.DataTable dtOldDoor = AppLib.lib.clsFuncs.GetAllZoneMulticardCombinationDoor(MainWindow.selectedNodeID.ToString()))
                {

                    // Snapshots of the stored groups and doors are taken before anything is
                    // removed, because WriteAuditTrail diffs them against what is read back
                    // afterwards.
                    if (AppLib.lib.clsFuncs.RemoveZoneMulticardCombinationGroupUser(MainWindow.selectedNodeID.ToString()))
                    {
                        // New group rows are inserted only when the removal reports success, so a
                        // failed removal leaves the stored groups as they were.
                        foreach (DataRow dr in dt_UserST.Rows)
                        {
                            AppLib.lib.clsFuncs.InsertZoneMulticardCombinationGroupUser(MainWindow.selectedNodeID.ToString(), dr["StrUserGroupName"].ToString(), AppLib.lib.clsCommon.ToInt(dr["strInput"].ToString()));
                        }
                    }

                    if (AppLib.lib.clsFuncs.RemoveZoneMulticardCombinationGroupDoor(MainWindow.selectedNodeID.ToString()))
                    {
                        // Every visible door row is written, in visible order, replacing the
                        // zone's whole door list.
                        for (int i = 0; i <= grdDoor.VisibleRowCount - 1; i++)
                        {
                            int listIndex = grdDoor.GetRowHandleByVisibleIndex(i);
                            if (grdDoor.IsGroupRowHandle(listIndex) == false)
                            {
                                // The ID column holds integers, so when the cell value does not
                                // come back as a string the displayed text is used instead; a row
                                // with no text at all is skipped.
                                String intDoorID = grdDoor.GetCellValue(listIndex, "intDoorID") as string;
                                if (string.IsNullOrEmpty(intDoorID))
                                {
                                    intDoorID = grdDoor.GetCellDisplayText(listIndex, "intDoorID");
                                    if (string.IsNullOrEmpty(intDoorID)) continue;
                                }
                                AppLib.lib.clsFuncs.InsertZoneMulticardCombinationGroupDoor(MainWindow.selectedNodeID.ToString(), intDoorID);
                            }
                        }
                    }

                    // Audit runs after both writes so it compares the old snapshots with the
                    // stored result.
                    WriteAuditTrail(dtOldDoor, dtOldCombinationSt);

                    AppLib.lib.clsFuncs.WriteUpdateSyncLog("Ingress.Door.zone.pnlZone_MulticardAddCombination", false, false);
                    MainWindow.ShowAlertControl();

                    Cursor = System.Windows.Input.Cursors.Arrow;
                    SetControlVisibility_EditMode(false);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // On any exception the cursor is restored, a failure message is shown and the
                // error is logged; earlier removals or inserts are not undone here.
                Cursor = System.Windows.Input.Cursors.Arrow;
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_FailedUpdate, System.Windows.MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog("Ingress.Door.zone.pnlZone_MulticardAddCombination", "Method: StoreCombinationGroup", "Declare: ", ex.Message);

                return false;
            }
        }

        /// <summary>
        /// Lets the user pick doors from a DeviceDoorTree dialog seeded with the doors already in
        /// the grid; on OK the dialog's list replaces the grid contents, on cancel the grid is left
        /// unchanged.
        /// </summary>
        private void btnAddDoor_Click(object sender, RoutedEventArgs e)
        {
            int handle = grdDoor.View.FocusedRowHandle;

            DataTable dt_Door = new DataTable();
            dt_Door.Columns.Clear();
            dt_Door.Columns.Add("No", typeof(int));
            dt_Door.Columns.Add("intDoorID", typeof(int));
            dt_Door.Columns.Add("strDeviceName", typeof(string));
            dt_Door.Columns.Add("strDoorName", typeof(string));
            dt_Door.Columns.Add("blnSelect", typeof(bool));

            // The current grid rows are copied by position (1 ID, 2 device, 3 door name) into a
            // freshly numbered table with every check box cleared.
            using (DataTable dt = grdDoor.ItemsSource as DataTable)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        DataRow dr_new; dr_new = dt_Door.NewRow();
                        dr_new["No"] = dt_Door.Rows.Count + 1;
                        dr_new["intDoorID"] = dr[1].ToString();
                        dr_new["strDeviceName"] = dr[2].ToString();
                        dr_new["strDoorName"] = dr[3].ToString();
                        dr_new["blnSelect"] = false;

                        dt_Door.Rows.Add(dr_new);
                    }
                }
            }

            DeviceDoorTree owindow = new DeviceDoorTree(dt_Door, true);
            if (owindow.ShowDialog() == true)
            {
                DataTable dt_NewDoor = new DataTable();
                dt_NewDoor.Columns.Clear();
                dt_NewDoor.Columns.Add("No", typeof(int));
                dt_NewDoor.Columns.Add("intDoorID", typeof(int));
                dt_NewDoor.Columns.Add("strDeviceName", typeof(string));
                dt_NewDoor.Columns.Add("strDoorName", typeof(string));
                dt_NewDoor.Columns.Add("blnSelect", typeof(bool));
                // Each dialog entry is read as device name, door ID, door name, in that order.
                List<string[]> list = owindow.ListDoorInfo;
                foreach (string[] str in list)
                {
                    try
                    {
                        string strDevicename = str[0];
                        string strDoorid = str[1];
                        string strDoorName = str[2];

                        DataRow dr_new; dr_new = dt_NewDoor.NewRow();
                        dr_new["No"] = dt_NewDoor.Rows.Count + 1;
                        dr_new["intDoorID"] = Convert.ToInt32(strDoorid);
                        dr_new["strDeviceName"] = strDevicename;
                        dr_new["strDoorName"] = strDoorName;
                        dr_new["blnSelect"] = false;

                        dt_NewDoor.Rows.Add(dr_new);
                    }
                    catch { }
                }

                // Focus goes back to the previously focused row, or the first row if none was
                // focused, before the new source is bound.
                if (grdDoor.VisibleRowCount == 0)
                {
                    grdDoor.UnselectAll();
                    grdDoor.View.FocusedRowHandle = -1;
                }
                else
                {
                    grdDoor.View.FocusedRowHandle = handle >= 0 ? handle : 0;
                    grdDoor.SelectItem(handle >= 0 ? handle : 0);
                    SetViewHeaderChecked(false);
                }

                grdDoor.BeginDataUpdate();
                grdDoor.ItemsSource = dt_NewDoor;
                grdDoor.EndDataUpdate();
            }

            ReloadButtonRemove();
        }

        /// <summary>
        /// Removes every checked door row from the grid. Nothing is stored until Save, which writes
        /// the remaining rows.
        /// </summary>
        private void button51_Click_1(object sender, RoutedEventArgs e)
        {
            DataTable dt_Door = new DataTable();
            dt_Door.Columns.Clear();
            dt_Door.Columns.Add("No", typeof(int));
            dt_Door.Columns.Add("intDoorID", typeof(int));
            dt_Door.Columns.Add("strDeviceName", typeof(string));
            dt_Door.Columns.Add("strDoorName", typeof(string));
            dt_Door.Columns.Add("blnSelect", typeof(bool));

            // Nothing happens unless the grid has a row selection, even if check boxes are ticked.
            int[] rowHandles = grdDoor.GetSelectedRowHandles();
            if (rowHandles.Length == 0) { ReloadButtonRemove(); return; }

            for (int i = 0; i <= grdDoor.VisibleRowCount - 1; i++)
            {
                //Get row value
                int listIndex = grdDoor.GetRowHandleByVisibleIndex(i);
                if (grdDoor.IsGroupRowHandle(listIndex) == false)
                {
                    //Not Select not add item
                    bool blnSelected = Convert.ToBoolean(grdDoor.GetCellValue(listIndex, "blnSelect"));
                    // Unchecked rows are copied into a renumbered table; with rows 1, 2, 3 and row
                    // 2 checked, the result holds former rows 1 and 3 as No 1 and 2.
                    if (blnSelected == false)
                    {
                        DataRow dr_new; dr_new = dt_Door.NewRow();
                        dr_new["No"] = dt_Door.Rows.Count + 1;
                        dr_new["intDoorID"] = Convert.ToInt32(grdDoor.GetCellDisplayText(listIndex, "intDoorID"));
                        dr_new["strDeviceName"] = grdDoor.GetCellDisplayText(listIndex, "strDeviceName").ToString();
                        dr_new["strDoorName"] = grdDoor.GetCellDisplayText(listIndex, "strDoorName").ToString();
                        dr_new["blnSelect"] = false;
                        dt_Door.Rows.Add(dr_new);
                    }
                    else
                    {
                        // Each checked row's door ID is appended to dtRemovedDoor instead of being
                        // copied.
                        DataRow dr_new;
                        dr_new = dtRemovedDoor.NewRow();
                        dr_new["selectedZoneDoorID"] = Convert.ToInt32(grdDoor.GetCellDisplayText(listIndex, "intDoorID"));
                        dtRemovedDoor.Rows.Add(dr_new);
                    }
                }
            }

            // With every row removed the header check box is cleared, since an empty grid cannot
            // be "all selected".
            if (dt_Door.Rows.Count == 0)
            {
                SetViewHeaderChecked(false);
            }


            grdDoor.BeginDataUpdate();
            grdDoor.ItemsSource = dt_Door;

            grdDoor.UnselectAll();
            grdDoor.EndDataUpdate();
            grdDoor.View.CommitEditing();

            ReloadButtonRemove();
        }

        /// <summary>
        /// Linear search for rowHandle among the given handles; an empty array gives false.
        /// </summary>
        protected bool CheckIsSelectedRow(int rowHandle, int[] selectedRow)
        {
            foreach (int row in selectedRow)
            {
                if (row == rowHandle) return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the snapshots taken before a save with the data now stored and logs one audit
        /// entry for each removed, added or changed combination group and each removed or added
        /// door.
        /// </summary>
        protected void WriteAuditTrail(DataTable dtOldDoor, DataTable dtOldCombinationGP)
        {
            DataTable changeCombinationST = new DataTable(); //*Change Infromation Combination St*//
            changeCombinationST.Clear();
            changeCombinationST.Columns.Add("strOldValue");
            changeCombinationST.Columns.Add("strNewValue");

            // Rows are matched on column 0; column 1 holds the quantity and column 2 the name,
            // logged as "name (quantity)", for example "Guards (2)".
            using (DataTable dtInfo = AppLib.lib.clsFuncs.GetAllZoneMulticardCombinationInfo(MainWindow.selectedNodeID.ToString()))
            {
                //*Infromation Combination Group*//
                foreach (DataRow dr1 in dtOldCombinationGP.Rows)
                {
                    bool isPresent = false;
                    foreach (DataRow dr2 in dtInfo.Rows)
                    {
                        if (dr1[0].ToString() == dr2[0].ToString())
                        {
                            // Same key with a different quantity is queued as an update, to be
                            // written after the removals and additions.
                            if (dr1[1].ToString() != dr2[1].ToString())
                            {
                                string strOldvalue = dr1[2].ToString() + " (" + dr1[1].ToString() + ")";
                                string strNewvalue = dr2[2].ToString() + " (" + dr2[1].ToString() + ")";
                                changeCombinationST.Rows.Add(strOldvalue, strNewvalue);
                            }

                            isPresent = true; //data is present
                            // Matched rows are deleted and accepted at once so they leave the
                            // collection, which leaves only new rows in dtInfo for the add loop;
                            // the break stops enumeration right after the collection changes.
                            dr2.Delete();
                            dr2.AcceptChanges();
                            break;
                        }
                    }

                    //data delete
                    if (isPresent == false)
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Device.ToString(),
                            AppLib.lib.clsConst.ClientLog_Action.Delete.ToString(),
                            MainWindow.selectedNodeID.ToString(),
                            ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "Combination User Group",
                            dr1[2].ToString() + " (" + dr1[1].ToString() + ")",
                            dr1[2].ToString(),
                            "Remove");
                }

                //ADD NEW
                foreach (DataRow dr in dtInfo.Rows)
                {
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Device.ToString(),
                            AppLib.lib.clsConst.ClientLog_Action.Create.ToString(),
                            MainWindow.selectedNodeID.ToString(),
                            ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "Combination User Group",
                            dr[2].ToString(),
                            dr[2].ToString() + " (" + dr[1].ToString() + ")",
                            "Add");
                }

                //UPDATE
                foreach (DataRow dr in changeCombinationST.Rows)
                {
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Device.ToString(),
                            AppLib.lib.clsConst.ClientLog_Action.Update.ToString(),
                            MainWindow.selectedNodeID.ToString(),
                            ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "Combination User Group",
                            dr[0].ToString(), dr[1].ToString(),
                            "Update");
                }
            }

            // Doors are matched on column 0 alone, so doors only ever show as removed or added,
            // never updated.
            using (DataTable dtDoor = AppLib.lib.clsFuncs.GetAllZoneMulticardCombinationDoor(MainWindow.selectedNodeID.ToString()))
            {
                //*Combination Group Door*//
                foreach (DataRow dr1 in dtOldDoor.Rows)
                {
                    bool isPresent = false;
                    foreach (DataRow dr2 in dtDoor.Rows)
                    {
                        if (dr1[0].ToString() == dr2[0].ToString())
                        {
                            isPresent = true; //data is present
                            dr2.Delete();
                            dr2.AcceptChanges();
                            break;
                        }
                    }

                    //data delete
                    if (isPresent == false)
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Device.ToString(),
                            AppLib.lib.clsConst.ClientLog_Action.Delete.ToString(),
                            MainWindow.selectedNodeID.ToString(),
                            ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "Combination Group Access Door",
                            dr1[0].ToString(),
                            dr1[1].ToString(),
                            "", "", "",
                            "Remove");
                }

                //ADD NEW DATA 
                foreach (DataRow dr in dtDoor.Rows)
                {
                    AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Device.ToString(),
                            AppLib.lib.clsConst.ClientLog_Action.Create.ToString(),
                            MainWindow.selectedNodeID.ToString(),
                            ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "Combination Group Access Door",
                            dr[0].ToString(),
                            dr[1].ToString(),
                            "", "", "",
                            "Add");
                }
            }
        }
        #endregion
        #endregion

        #region Header & Grid

        /// <summary>
        /// Counts checked door rows and sets the header check box to checked only when every
        /// visible row is checked and there is at least one, so an empty grid stays unchecked.
        /// </summary>
        protected void SetViewFlag()
        {
            int flag = 0;
            try
            {
                for (int i = 0; i <= grdDoor.VisibleRowCount - 1; i++)
                {
                    //Get row value
                    int listIndex = grdDoor.GetRowHandleByVisibleIndex(i);
                    if (grdDoor.IsGroupRowHandle(listIndex) == false)
                    {
                        bool blnSelected = AppLib.lib.clsCommon.ToBoolean(grdDoor.GetCellValue(listIndex, "blnSelect"));
                        if (blnSelected == true)
                        {
                            flag++;
                            // Writing back true and committing pushes the check box value from the
                            // editor into the bound row.
                            grdDoor.SetCellValue(listIndex, "blnSelect", true);
                            grdDoor.View.CommitEditing();
                        }
                    }
                }

                if (flag == grdDoor.VisibleRowCount && flag != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Declare: SetViewFlag()", "CallMethod: pnlDeviceDoor_LoadByZone", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the first column's header template with the given checked state, wiring its
        /// click back to Color_Clicked each time.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                grdDoor.Columns[0].HeaderTemplate = HeaderAccess.Select(status, new MouseButtonEventHandler(Color_Clicked));
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Declare: SetViewHeaderChecked()", "Method: GridControlSetColor_Combination_Info()", ex.ToString());
            }
        }

        /// <summary>
        /// Enables Delete only when at least one non-group door row is checked; any error leaves
        /// the button as it was.
        /// </summary>
        private void ReloadButtonRemove()
        {
            int iflag = 0;
            try
            {
                for (int i = 0; i < grdDoor.VisibleRowCount; i++)
                {
                    int listIndex = grdDoor.GetRowHandleByVisibleIndex(i);
                    if (grdDoor.IsGroupRowHandle(listIndex) == false)
                    {
                        bool blnSelected = Convert.ToBoolean(grdDoor.GetCellValue(listIndex, "blnSelect"));
                        if (blnSelected)
                            iflag++;
                    }
                }

                btnRemoveDoor.IsEnabled = iflag > 0 ? true : false;
            }
            catch { }
        }

        //Grid Door
        private void SetAllDoorSelected(bool status)
        {
            grdDoor.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= grdDoor.VisibleRowCount - 1; i++)
                {
                    //Get row value
                    int listIndex = grdDoor.GetRowHandleByVisibleIndex(i);
                    if (grdDoor.IsGroupRowHandle(listIndex) == false)
                    {
                        grdDoor.SetCellValue(listIndex, "blnSelect", status);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Declare: Deselect_Button_Click()", "CallMethod: Color_Click()", ex.ToString());
            }
            finally
            {
                // Ending the update and refreshing Delete in finally keeps the grid out of update
                // mode even when setting a cell fails.
                grdDoor.EndDataUpdate();
                ReloadButtonRemove();
            }
        }

        /// <summary>
        /// Header check box handler: a checked header clears every row's check box and the grid
        /// selection, otherwise all rows are checked and selected.
        /// </summary>
        private void Color_Clicked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.CheckEdit header = sender as DevExpress.Xpf.Editors.CheckEdit;
                if (header.IsChecked == true)
                {
                    SetAllDoorSelected(false);
                    grdDoor.UnselectAll();
                }
                else
                {
                    SetAllDoorSelected(true);
                    grdDoor.SelectAll();
                }
                grdDoor.View.CommitEditing();

                grdDoor.Focus();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Declare: Color_Click()", "SetView: Select all", ex.ToString());
            }
        }

        /// <summary>
        /// Row check box click: outside edit mode nothing changes, otherwise the header state and
        /// Delete button are recomputed.
        /// </summary>
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            if (status_changemode == false) return;
            {
                SetViewFlag();
                ReloadButtonRemove();
            }
        }

        /// <summary>
        /// Mouse clicks combined with a held key: Insert or NumPad0 toggles the focused row's check
        /// box; Subtract or Delete clears every check box and then checks exactly the rows in the
        /// grid selection. Without a held key it only refreshes the header and Delete button.
        /// </summary>
        private void grdDoor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (status_changemode == false) return;

            try
            {
                if (grid_keydown != "")
                {
                    grdDoor.BeginDataUpdate();

                    int rowHandle = grdDoor.View.FocusedRowHandle;
                    int intSelectedDoor = 0;
                    // Focused row's current check state is read before any change so Insert can
                    // invert it.
                    bool blnDoor = AppLib.lib.clsCommon.ToBoolean(grdDoor.GetFocusedRowCellValue("blnSelect"));
                    if (grid_keydown == "Insert" || grid_keydown == "NumPad0")
                    {
                        grdDoor.SetFocusedRowCellValue("blnSelect", !blnDoor);
                    }
                    else if (grid_keydown == "Subtract" || grid_keydown == "Delete")
                    {
                        //Unselect all
                        for (int i = 0; i < grdDoor.VisibleRowCount; i++)
                        {
                            int listIndex = grdDoor.GetRowHandleByVisibleIndex(i);
                            if (grdDoor.IsGroupRowHandle(listIndex) == false)
                            {
                                grdDoor.SetCellValue(listIndex, "blnSelect", false);
                            }
                        }

                        //Select row
                        foreach (DataRowView rw in grdDoor.SelectedItems)
                        {
                            rw["blnSelect"] = true;
                            intSelectedDoor++;
                        }
                    }

                    grdDoor.EndDataUpdate();
                }

                SetViewFlag();
                ReloadButtonRemove();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Declare: grdDoor_MouseDown()", "Conditio: Give select door -> SetViewFlag", ex.ToString());
            }
            finally
            {
                //Case select row
                if (status_changemode == true)
                {
                    // With a key held the grid update is closed and pending edits are committed
                    // even when an exception was logged above.
                    if (grid_keydown != "")
                    {
                        grdDoor.EndDataUpdate();
                        grdDoor.View.CommitEditing();
                    }
                }
            }
        }

        /// <summary>
        /// Records the key's name, for example "Delete" or "NumPad0", for grdDoor_MouseDown to
        /// read.
        /// </summary>
        private void GridAddCombinationST_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            grid_keydown = e.Key.ToString();
        }

        /// <summary>
        /// Key release refreshes the Delete button and clears the held key, so later clicks act as
        /// plain clicks again.
        /// </summary>
        private void GridAddCombinationST_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                ReloadButtonRemove();
                grid_keydown = "";
            }
            catch { }
        }

        #endregion
    }
}

/*
 * Lets the user pick doors from a tree, and the picked doors become the rows of a grid passed in
 * by the caller. GenerateTreeView reads doors, door groups, door-device mappings and verify modes.
 * It nests group items under one root through a self-relation on the group table and adds door
 * items filtered by the show-all and controller flags; the radio handler clears the tree and
 * rebuilds it. On OK, each checked door item becomes a new row of an empty copy of the grid's
 * table, and the grid's own table loses that row. Rows left in the grid's table are recorded in
 * the caller's removal table, and the copy becomes the grid's source. The tree must be built
 * before OK, since OK reads its first item as the root.
 */
using AppLib;
using AppLib.IngressLib;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using Ingress;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Linq;
using DevExpress.Xpf.Printing;

namespace Ingress.Access
{
    public partial class TreeViewDevice : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Replaced in the constructor by the caller's grid, whose source OK swaps for dTable.
        /// </summary>
        GridControl grid = new GridControl();
        /// <summary>
        /// Empty copy of the grid table's columns; OK fills it with the chosen rows and makes it
        /// the grid's new source.
        /// </summary>
        DataTable dTable;
        /// <summary>
        /// The grid's current table itself, not a copy: UpdateChildChecks and CopyRow remove rows
        /// from it, so after those steps in OK it holds only the rows that were dropped.
        /// </summary>
        DataTable dtDevice;
        /// <summary>
        /// Caller's table; OK appends one row holding only DeviceId for each grid row that was not
        /// chosen again.
        /// </summary>
        DataTable dtRemove;
        /// <summary>
        /// Counts how often the select-all radio has been seen checked; rbn_Checked skips the
        /// rebuild while it is still 1.
        /// </summary>
        int rbnAll = 1;
        /// <summary>
        /// Number of AccessType 8 doors skipped in the current build, taken off the root's total.
        /// </summary>
        int flag = 0;
        public TreeViewDevice(GridControl gridControl1, DataTable dtRemove)
        {
            InitializeComponent();
            Helpers.AppHelper.InitializeWindow(this);
            this.grid = gridControl1;
            LoadMLS();
            this.dtRemove = dtRemove;
            dtDevice = gridControl1.ItemsSource as DataTable;
            // The grid's ItemsSource must be a DataTable, or the Clone call throws here; Clone
            // copies columns only, so dTable starts empty while dtDevice keeps the current rows.
            dTable = dtDevice.Clone();
        }

        /// <summary>
        /// Sets the title, the two radio labels and both button captions through the program's
        /// language lookup.
        /// </summary>
        private void LoadMLS()
        {            
            this.Title = clsFuncs.PopulateMultilangual("אשור/ביטול שיוך");
            tblSelectAll.Text = clsFuncs.PopulateMultilangual("בחר הכל");
            tblSelectUnassg.Text = clsFuncs.PopulateMultilangual("מסנן מכשירים ששויכו");
            btnOK.Content = clsFuncs.PopulateMultilangual("אישור");
            btnCancel.Content = clsFuncs.PopulateMultilangual("ביטול");
        }

        /// <summary>
        /// This appends a new "Root" item on every call, so callers must clear DoorTreeView.Items
        /// first. btnOK_Click reads Items[0] as that root. Each Tag is { id, name, parent, kind },
        /// with door items adding their door type at the end, and UpdateChildChecks relies on kind
        /// being "Root", "Group" or "Door".
        /// </summary>
        public void GenerateTreeView(bool isShowAll, bool isControllerFlag)
        {
            bool isadd = false;
            int dC = 0;
            try
            {
                // Reset on each build because both this method and AddGroupDoors add to it while
                // building.
                flag = 0;

                
                TreeViewItem doorfolderTI = HelpUI.GenerateTreeViewItem(clsFuncs.PopulateMultilangual("בקרים"), "folderclosed_16xLG.png", true);
                // The root's kind slot is "Root", so UpdateChildChecks only walks through it.
                doorfolderTI.Tag = new object[] { "-1", clsFuncs.PopulateMultilangual("בקרים"), null, "Root" };
                doorfolderTI.ItemContainerStyle = (Style)this.FindResource("ItemContainerStyleDoor");
                DoorTreeView.ItemContainerStyle = (Style)this.FindResource("ItemContainerStyleDevice");
                DoorTreeView.Items.Add(doorfolderTI);
                // All four tables are read fresh on every build and disposed when the block ends.
                using (DataTable dtDoorTreeView = clsSQL.Door_Get())
                using (DataTable dtDoorDevice = clsSQL.DoorDevice_Get())
                using (DataTable dtAccessVerifyType = clsSQL.Access_VerifyType_GetVerifyMode())
                using (DataTable dtDoorGroup = clsSQL.Door_GetDoorGroup())
                {

                    DataSet ds0 = new DataSet();
                    ds0.Tables.Add(dtDoorGroup);
                    // The self-relation lets GetChildRows in AddChildGroups walk from a group to
                    // the groups whose ParentID is its DoorGroupID; adding it also adds
                    // constraints, so a duplicate DoorGroupID or a ParentID matching no group
                    // throws, and the catch leaves only the root.
                    ds0.Relations.Add("NodeRelation", ds0.Tables[0].Columns["DoorGroupID"], ds0.Tables[0].Columns["ParentID"]);

                    foreach (DataRow drTemp in ds0.Tables[0].Rows)
                    {
                        // Only groups without a parent start a branch here; all deeper groups are
                        // reached through the relation.
                        if (drTemp.IsNull("ParentID") == true)
                        {
                            {
                                var Row = dtDoorTreeView.Select("DoorGroup_ID = " + drTemp["DoorGroupID"].ToString() + "");

                                // Raw count of door rows in this group, including AccessType 8
                                // doors and doors the filters below leave out.
                                dC = Row.Length;
                            }
                            TreeViewItem selectItem1 = HelpUI.GenerateTreeViewItem(drTemp["DoorGroupName"].ToString(), "folderclosed_16xLG.png", true);
                            selectItem1.Tag = new object[] { drTemp["DoorGroupID"], drTemp["DoorGroupName"], drTemp["ParentID"], "Group" };
                            selectItem1.ItemContainerStyle = (Style)this.FindResource("ItemContainerStyleDoor");
                            doorfolderTI.Items.Add(selectItem1);
                            int ic = AddChildGroups(drTemp, selectItem1, dtDoorTreeView, dtDoorDevice, dtAccessVerifyType, isControllerFlag, isShowAll);
                            // Header total is this group's own door rows plus those of every group
                            // below it; with 2 doors here and 4 below, the header shows 6.
                            int Tc = dC + ic;
                            HelpUI.UpdateTreeViewItemHead(selectItem1, Tc, "folderclosed_16xLG.png");
                        }
                    }

                    // Doors outside any group, with DoorGroup_ID 0 or null, hang directly under
                    // the root.
                    var rowDoor = dtDoorTreeView.Select("DoorGroup_ID = 0 OR DoorGroup_ID IS NULL");

                    foreach (DataRow drTemp in rowDoor)
                    {
                        // AccessType 8 doors are never shown; counting them lets the root total
                        // leave them out.
                        if (drTemp["AccessType"].ToString() == "8")
                        { flag++; continue; }

                        isadd = false;
                        TreeViewItem DoorTI = new TreeViewItem();

                        // A match means the door is already among the grid's rows, which picks
                        // true or false for the item builder's fourth argument.
                        var RowDevice = dtDevice.Select("DeviceGroup_id = " + drTemp["DoorID"].ToString() + "");

                        var RowDoorDevice = dtDoorDevice.Select("DoorID = " + drTemp["DoorID"].ToString() + "");

                        // Device id from the first mapping row of this door, or 0 when the door
                        // has no mapping.
                        int DeviceDoorID = (RowDoorDevice.Length > 0 ? clsCommon.ToInt(RowDoorDevice[0]["DeviceID"]) : 0);

                        // A door mapped to a device is shown only when isControllerFlag is true;
                        // with the flag false it is skipped.
                        if (DeviceDoorID > 0 && isControllerFlag)
                        {
                            DoorTI = (RowDevice.Length > 0 ? HelpUI.GenerateTreeViewItem(drTemp["DoorName"].ToString(), "door_16xLG.png", true, true, true, RowDoorDevice) : HelpUI.GenerateTreeViewItem(drTemp["DoorName"].ToString(), "door_16xLG.png", true, false, true, RowDoorDevice));
                            isadd = true;
                        }
                        else if (DeviceDoorID == 0)
                        {
                            // Without show-all, a door needs no verify-mode row and a DoorType
                            // other than 2.
                            if (isShowAll == false)
                            {

                                // Verify-mode rows are matched on their DeviceID column against
                                // the door's id.
                                var RowDeviceVerifyMode = dtAccessVerifyType.Select("DeviceID = " + drTemp["DoorID"]?.ToString() + "");
                                if (RowDeviceVerifyMode.Length == 0)
                                {
                                    if (drTemp["DoorType"].ToString() != "2")
                                    {
                                        DoorTI = (RowDevice.Length > 0 ? HelpUI.GenerateTreeViewItem(drTemp["DoorName"].ToString(), "door_16xLG.png", true, true, true, RowDoorDevice) : HelpUI.GenerateTreeViewItem(drTemp["DoorName"].ToString(), "door_16xLG.png", true, false, true, RowDoorDevice));
                                        isadd = true;
                                    }

                                }
                            }
                            else
                            {
                                // With show-all, DoorType 0 is left out, and doors that have
                                // verify-mode rows still appear but with the disabled icon and a
                                // red brush.
                                if (drTemp["DoorType"].ToString() != "0")
                                {
                                    var RowDeviceVerifyMode = dtAccessVerifyType.Select("DeviceID = " + drTemp["DoorID"]?.ToString() + "");
                                    if (RowDeviceVerifyMode.Length == 0)
                                    {
                                        DoorTI = (RowDevice.Length > 0 ? HelpUI.GenerateTreeViewItem(drTemp["DoorName"].ToString(), "door_16xLG.png", true, true, true, RowDoorDevice) : HelpUI.GenerateTreeViewItem(drTemp["DoorName"].ToString(), "door_16xLG.png", true, false, true, RowDoorDevice));
                                        isadd = true;
                                    }
                                    else
                                    {
                                        DoorTI = (RowDevice.Length > 0 ? HelpUI.GenerateTreeViewItem(drTemp["DoorName"].ToString(), "door_disabled.png", true, true, System.Windows.Media.Brushes.Red) : HelpUI.GenerateTreeViewItem(drTemp["DoorName"].ToString(), "door_disabled.png", true, false, System.Windows.Media.Brushes.Red));
                                        isadd = true;
                                    }
                                }
                            }
                        }

                        if (isadd)
                        {
                            // Doors outside groups store 0 as parent in slot 2; slot 4 holds
                            // DoorType, which UpdateChildChecks copies into the new row.
                            DoorTI.Tag = new object[] { drTemp["DoorID"], drTemp["DoorName"], 0, "Door", drTemp["DoorType"] };
                            DoorTI.ItemContainerStyle = (Style)this.FindResource("ItemContainerStyleDevice");
                            doorfolderTI.Items.Add(DoorTI);
                            HelpUI.UpdateTreeViewHeadTemp(DoorTI);
                        }
                    }
                    // Root total is every door row read minus the AccessType 8 doors skipped in
                    // this build, so it still counts doors the filters hid: 10 rows with 2 skipped
                    // show 8.
                    HelpUI.UpdateTreeViewItemHead(doorfolderTI, (dtDoorTreeView.Rows.Count - flag), "folderclosed_16xLG.png");
                }
                doorfolderTI.IsExpanded = true;
            }
            catch (Exception ex)
            {
                // Any failure is logged, and the tree keeps whatever items were added before it.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Access.TreeViewDevice/GenerateTreeView", "", ex.ToString());
            }




        }

        /// <summary>
        /// Adds the group's own doors, then one item per child group, recursing. The result counts
        /// the door rows of all descendant groups but not of Row itself, which the caller adds: if
        /// child B holds 3 doors and B's child C 1, C's call returns 0, B's returns 1, B's header
        /// shows 4, and this call returns 4. By the caller, DT3 is the door table, DT4 the
        /// door-device mappings and DT5 the verify modes.
        /// </summary>
        private int AddChildGroups(DataRow Row, TreeViewItem selectItem, DataTable DT3, DataTable DT4, DataTable DT5, bool isControllerFlag, bool isShowAll)
        {
            int dC = 0;
            int _c = 0;
            int dc = 0;
            int temp = 0;
            AddGroupDoors(DT3, DT4, DT5, selectItem, Convert.ToInt32(Row["DoorGroupID"]), isControllerFlag, isShowAll);
            foreach (System.Data.DataRow childRow in Row.GetChildRows("NodeRelation"))
            {
                var Row1 = DT3.Select("DoorGroup_ID = " + childRow["DoorGroupID"].ToString() + "");

                _c = Row1.Length;
                TreeViewItem item1 = HelpUI.GenerateTreeViewItem(childRow["DoorGroupName"].ToString(), "folderclosed_16xLG.png", true);
                item1.Tag = new object[] { childRow["DoorGroupID"], childRow["DoorGroupName"], childRow["ParentID"], "Group" };
                // Nested groups use the device container style, while top-level groups use the
                // door style.
                item1.ItemContainerStyle = (Style)this.FindResource("ItemContainerStyleDevice");
                selectItem.Items.Add(item1);
                selectItem.IsExpanded = true;
                dC = AddChildGroups(childRow, item1, DT3, DT4, DT5, isControllerFlag, isShowAll);
                dc = _c + dC;
                HelpUI.UpdateTreeViewItemHead(item1, dc, "folderclosed_16xLG.png");
                // temp sums each child's own rows plus its descendants, giving the value returned
                // to the parent.
                temp = temp + dc;
            }
            return temp;
        }

        /// <summary>
        /// Applies the same door filter as the ungrouped loop in GenerateTreeView to doors whose
        /// DoorGroup_ID equals id. By the caller, dtZ is the door table, dtAsgnSched the
        /// door-device mappings and dtdoordevice the verify-mode table.
        /// </summary>
        private void AddGroupDoors(DataTable dtZ, DataTable dtAsgnSched, DataTable dtdoordevice, TreeViewItem selItem, int id, bool isControllerFlag, bool isShowAll)
        {

            bool isadd = false;
            int dbeCount = 0;
            var DoorRow = dtZ.Select("DoorGroup_ID = " + id.ToString() + "");
            foreach (System.Data.DataRow dr in DoorRow)
            {
                if (dr["AccessType"].ToString() == "8")
                { flag++; continue; }

                isadd = false;
                TreeViewItem DoorTI = new TreeViewItem();

                var RowDevice = dtDevice.Select("DeviceGroup_id = " + dr["DoorID"].ToString() + "");

                var RowDoorDevice = dtAsgnSched.Select("DoorID = " + dr["DoorID"].ToString() + "");

                // dbeCount holds the first mapped device id, not a count; 0 means the door has no
                // mapping.
                dbeCount = RowDoorDevice.Length > 0 ? clsCommon.ToInt(RowDoorDevice[0]["DeviceID"]) : 0;

                if (dbeCount > 0 && isControllerFlag)
                {
                    DoorTI = (RowDevice.Length > 0 ? HelpUI.GenerateTreeViewItem(dr["DoorName"].ToString(), "door_16xLG.png", true, true, true, RowDoorDevice) : HelpUI.GenerateTreeViewItem(dr["DoorName"].ToString(), "door_16xLG.png", true, false, true, RowDoorDevice));
                    isadd = true;
                }
                else if (dbeCount == 0)
                {
                    if (isShowAll == false)
                    {
                        var RowDeviceVerifyMode = dtdoordevice.Select("DeviceID = " + dr["DoorID"]?.ToString() + "");
                        if (RowDeviceVerifyMode.Length == 0)
                        {
                            if (dr["DoorType"].ToString() != "2")
                            {
                                DoorTI = (RowDevice.Length > 0 ? HelpUI.GenerateTreeViewItem(dr["DoorName"].ToString(), "door_16xLG.png", true, true, true, RowDoorDevice) : HelpUI.GenerateTreeViewItem(dr["DoorName"].ToString(), "door_16xLG.png", true, false, true, RowDoorDevice));
                                isadd = true;
                            }
                        }
                    }
                    else
                    {
                        if (dr["DoorType"].ToString() != "0")
                        {
                            var RowDeviceVerifyMode = dtdoordevice.Select("DeviceID = " + dr["DoorID"]?.ToString() + "");
                            if (RowDeviceVerifyMode.Length == 0)
                            {
                                DoorTI = (RowDevice.Length > 0 ? HelpUI.GenerateTreeViewItem(dr["DoorName"].ToString(), "door_16xLG.png", true, true, true, RowDoorDevice) : HelpUI.GenerateTreeViewItem(dr["DoorName"].ToString(), "door_16xLG.png", true, false, true, RowDoorDevice));
                                isadd = true;
                            }
                            else
                            {
                                DoorTI = (RowDevice.Length > 0 ? HelpUI.GenerateTreeViewItem(dr["DoorName"].ToString(), "door_disabled.png", true, true, System.Windows.Media.Brushes.Red) : HelpUI.GenerateTreeViewItem(dr["DoorName"].ToString(), "door_disabled.png", true, false, System.Windows.Media.Brushes.Red));
                                isadd = true;
                            }
                        }
                    }
                }

                if (isadd)
                {
                    // Grouped doors store their DoorGroup_ID as parent in slot 2.
                    DoorTI.Tag = new object[] { dr["DoorID"], dr["DoorName"], dr["DoorGroup_ID"], "Door", dr["DoorType"] };
                    DoorTI.ItemContainerStyle = (Style)this.FindResource("ItemContainerStyleDevice");
                    selItem.Items.Add(DoorTI);
                    selItem.IsExpanded = true;
                    HelpUI.UpdateTreeViewHeadTemp(DoorTI);
                }
            }
        }

        /// <summary>
        /// Walks the subtree depth first, and only checked door items change anything; the kind is
        /// tested first because only door tags have a fifth slot.
        /// </summary>
        private void UpdateChildChecks(TreeViewItem item, DataTable dt2)
        {

            if (((object[])item.Tag)[3].ToString() == "Door")
            {
                if (HelpUI.GetCheckBox(item).IsChecked == true)
                {
                    // Taking the door's row out of the grid table keeps OK from reporting it as
                    // removed; a door not yet in the grid has no row here.
                    var Row = dtDevice.Select("DeviceId = " + ((object[])item.Tag)[0].ToString() + "");
                    if (Row.Length > 0)
                        dtDevice.Rows.Remove(Row[0]);

                    var dr = dt2.NewRow();

                    // The door id fills both DeviceID, as an int, and DoorID, as text.
                    dr["DeviceID"] = Convert.ToInt32(((object[])item.Tag)[0]);

                    dr["DoorID"] = ((object[])item.Tag)[0].ToString();
                    dr["DoorType"] = ((object[])item.Tag)[4].ToString();
                    dr["CurrentReaderSettings"] = clsFuncs.Verify_GetAllDeviceNameByDoorID(((object[])item.Tag)[0].ToString());
                    // New rows start with IsComplete false.
                    dr["IsComplete"] = false;
                    dt2.Rows.Add(dr);

                }
            }
            foreach (TreeViewItem child in item.Items)
            {
                UpdateChildChecks(child, dt2);
            }


        }

        /// <summary>
        /// Moves every grid row into dt, with ImportRow keeping values and row state. Clearing
        /// dtDevice afterwards means that in unassigned mode OK reports no row as removed.
        /// </summary>
        private void CopyRow(DataTable dt)
        {

            foreach (DataRow row in dtDevice.Rows)
            {
                dt.ImportRow(row);
            }
            dtDevice.Clear();

        }

        private void rbn_Checked(object sender, RoutedEventArgs e)
        {
            // When the configuration check returns true, the tree is not rebuilt.
            if (MainWindow.IsServerConfigurationChange()) return;
            if (rbnSelectAll.IsChecked == true)
            {
                // The first time select-all is seen checked, the tree is left as it is; every
                // later time it is rebuilt with show-all on.
                if (rbnAll != 1)
                {
                    DoorTreeView.Items.Clear();
                    // Both rebuilds pass false for isControllerFlag, so doors that already have a
                    // device mapping are left out.
                    GenerateTreeView(true, false);
                }
                rbnAll = rbnAll + 1;
            }
            else
            {
                DoorTreeView.Items.Clear();
                GenerateTreeView(false, false);
            }
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // In unassigned mode the grid's existing rows are carried into dTable first, so
                // checked doors are added to them instead of replacing them.
                if (rbnSelectUnassg.IsChecked == true)
                    CopyRow(dTable);

                // Index 0 is the root from GenerateTreeView; with an empty tree this throws, the
                // catch logs it and the window stays open.
                TreeViewItem folderTI = DoorTreeView.Items[0] as TreeViewItem;
                foreach (TreeViewItem child in folderTI.Items)
                {
                    UpdateChildChecks(child, dTable);
                }

                // Rows still in dtDevice are the ones not checked in the tree.
                foreach (DataRow dr in dtDevice.Rows)
                {
                    DataRow dr1 = dtRemove.NewRow();
                    dr1["DeviceId"] = dr["DeviceId"];
                    dtRemove.Rows.Add(dr1);

                }

                // Batches the source swap and the unselect into one grid update.
                grid.BeginDataUpdate();
                grid.ItemsSource = dTable;
                grid.UnselectAll();
                grid.EndDataUpdate();

                // The window closes only when every step before it succeeded.
                this.Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Access.AccessDevice/btnOK_Click", "", ex.ToString());
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Preview runs before the CheckBox toggles, so IsChecked still holds the old state: a box
        /// checked now is about to clear, so its children get false, and the reverse. The item is
        /// reached through CheckBox, StackPanel, TreeViewItem; any other layout gives a null
        /// reference, which is logged.
        /// </summary>
        private void TreeViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    var chk = e.Source as CheckBox;
                    StackPanel stackPanel12 = chk.Parent as StackPanel;
                    TreeViewItem TI = stackPanel12.Parent as TreeViewItem;
                    TI.IsSelected = true;
                    if (chk.IsChecked == true)
                    {
                        HelpUI.setChildChecks(TI, false);
                        // Parents are refreshed after the children so their state reflects the new
                        // child values.
                        HelpUI.UpdateTreeViewParentChecks(TI);
                    }
                    else
                    {
                        HelpUI.setChildChecks(TI, true);
                        HelpUI.UpdateTreeViewParentChecks(TI);
                    }

                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Access.TreeViewDevice/TreeViewItem_PreviewMouseLeftButtonDown", "", ex.ToString());
            }
        }

        /// <summary>
        /// Selects the item under the pointer whether the press lands on its CheckBox, the item
        /// itself or its Image, using the same parent chain; errors here are ignored without
        /// logging.
        /// </summary>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    var chk = e.Source as CheckBox;
                    StackPanel stackPanel12 = chk.Parent as StackPanel;
                    TreeViewItem TI = stackPanel12.Parent as TreeViewItem;
                    TI.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    var chk = e.Source as TreeViewItem;
                    chk.IsSelected = true;
                }
                else if (e.Source is Image)
                {
                    var chk = e.Source as Image;
                    StackPanel stackPanel12 = chk.Parent as StackPanel;
                    TreeViewItem TI = stackPanel12.Parent as TreeViewItem;
                    TI.IsSelected = true;
                }
            }
            catch
            {
            }
        }





    }
}

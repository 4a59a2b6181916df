/*
 * Shows every door in a checkbox tree grouped by door group, and on OK turns the checked doors
 * into a new table that replaces the calling grid's data source. The constructor captures the
 * caller's grid, its current table and a removal table. GenerateTreeView must run before OK is
 * clicked, because btnOk_Click reads the first item of the tree it builds. GenerateTreeView loads
 * doors, devices and the group hierarchy, then uses DrawChilds (recursive over groups) and
 * AddSubDoors (doors of one group) to add items with door counts. Each item's Tag is an object
 * array whose kind (index 3) and marker (index 4) Checktreeview reads back when OK is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Core;
using AppLib.IngressLib;
using lib = AppLib.lib;


namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for TreeViewDoor.xaml
    /// </summary>
    public partial class TreeViewDoor : DXWindow
    {
        /// <summary>
        /// Grid whose data is replaced on OK; the instance created here is overwritten by the
        /// constructor with the caller's grid.
        /// </summary>
        private DevExpress.Xpf.Grid.GridControl grid = new DevExpress.Xpf.Grid.GridControl();
        /// <summary>
        /// Starts as an empty copy of grdTable's schema and receives one row per checked door in
        /// btnOk_Click; it becomes the grid's new ItemsSource.
        /// </summary>
        private DataTable dTable;
        /// <summary>
        /// The grid's data as it was when the dialog opened. A door with a row here counts as
        /// already assigned, which decides how its tree item is created and where its settings are
        /// copied from.
        /// </summary>
        private DataTable grdTable;
        /// <summary>
        /// Caller-owned table that btnOk_Click fills with every row grdTable held, so the caller
        /// receives the previous contents. Inside GenerateTreeView's using block, the same name
        /// refers to the local door table instead.
        /// </summary>
        private DataTable dtDoor;
        /// <summary>
        /// Time set value handed in by the caller; Checktreeview uses the literal 2 / "Always" for
        /// new doors, not this field.
        /// </summary>
        private int default_timeset = 0;

        /// <summary>
        /// grid's ItemsSource must already be a DataTable; otherwise grdTable is null and the Clone
        /// call below throws.
        /// </summary>
        public TreeViewDoor(DevExpress.Xpf.Grid.GridControl gridControl1, DataTable dtRemove, int iDefault_TimeSet)
        {
            InitializeComponent();
            PopulateMultilingual();
            grid = gridControl1;
            default_timeset = iDefault_TimeSet;

            // Kept by reference, so rows added on OK show up in the caller's own table.
            dtDoor = dtRemove;
            grdTable = gridControl1.ItemsSource as DataTable;
            // Clone copies columns and constraints but no rows, so dTable starts empty with the
            // same columns Checktreeview fills.
            dTable = grdTable.Clone();
        }

        /// <summary>
        /// Sets the window title and button captions through the multilingual lookup.
        /// </summary>
        protected void PopulateMultilingual()
        {
            Title = AppLib.lib.clsFuncs.PopulateMultilangual("Select Doors");
            btnOK.Content = AppLib.lib.clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Cancel");
        }

        /// <summary>
        /// Builds the whole tree under one "All doors" root: first the groups whose row has no door
        /// UID, then the doors whose group UID is 0. isControllerFlag, together with a door's
        /// SubDevice count, picks which item style and Tag marker a door gets. Any exception is
        /// logged and leaves the tree partly built.
        /// </summary>
        public void GenerateTreeView(bool isControllerFlag)
        {
            int iCtr = 0; int iTotal = 0;
            try
            {
               

                TreeViewItem treeItem, treeItemLevel2;
                // Group and root items get their fifth argument true only when the user holds both
                // the add and the remove privilege; the non-short-circuit & gives the same result
                // as && here, because both operands are plain bools.
                if (UserPrivilege.AccessLevel.EditAccessGroup_AddAccessControl & UserPrivilege.AccessLevel.EditAccessGroup_RemoveAccessControl)
                    treeItem = UIHelper.AddNewTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("All doors"), "All doors", true, false, true);
                else
                    treeItem = UIHelper.AddNewTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("All doors"), "All doors", true, false, false);

                // Root Tag: index 3 is "All doors", not "Doors", so Checktreeview never adds the
                // root as a door row.
                treeItem.Tag = new object[] { "0", AppLib.lib.clsFuncs.PopulateMultilangual("All Doors"), null, "All doors", 0 };
                treeItem.ItemContainerStyle = FindResource("treeTemplate") as Style;
                DoorTreeView.ItemContainerStyle = FindResource("treeTemplate1") as Style;
                DoorTreeView.Items.Add(treeItem);
                // This local door table hides the dtDoor field for the rest of the block, and it
                // is disposed when the block ends.
                using (DataTable dtDoor = AppLib.lib.clsSQL.Door_Get())
                {
                    using (DataTable dtDevice = AppLib.lib.clsSQL.DoorDevice_Get())
                    using (DataTable dtDoor_DoorGroup = AppLib.lib.clsSQL.Door_GetDoorGroup())
                    {
                        // The group table is wrapped in a DataSet only so that a relation can be
                        // declared on it. DrawChilds then walks the hierarchy through
                        // GetChildRows("D_DG").
                        DataSet data = new DataSet();
                        data.Tables.Add(dtDoor_DoorGroup);
                        // Parent column iDoorGroupUID, child column iParentDoorGrpUID, so a
                        // group's child rows are the groups that name it as parent. Passing false
                        // creates no constraints, so parent UIDs with no matching group do not
                        // throw.
                        data.Relations.Add("D_DG", data.Tables[0].Columns["iDoorGroupUID"], data.Tables[0].Columns["iParentDoorGrpUID"], false);

                        foreach (DataRow dr in data.Tables[0].Rows)
                        {
                            // Rows with a null door UID are the group rows, each of which gets an
                            // item directly under the root.
                            if (dr.IsNull("iDoorUID"))
                            {
                                // The count starts with the doors filed directly under this group.
                                DataRow[] dRow1 = dtDoor.Select("iDoorGroupUID=" + dr["iDoorGroupUID"].ToString() + "");
                                iTotal = dRow1.Length;

                                if (UserPrivilege.AccessLevel.EditAccessGroup_AddAccessControl & UserPrivilege.AccessLevel.EditAccessGroup_RemoveAccessControl)
                                    treeItemLevel2 = UIHelper.AddNewTreeViewItem(dr["sDoorGroupName"].ToString(), dr["sDoorGroupName"].ToString(), true, false, true);
                                else
                                    treeItemLevel2 = UIHelper.AddNewTreeViewItem(dr["sDoorGroupName"].ToString(), dr["sDoorGroupName"].ToString(), true, false, false);

                                treeItemLevel2.Tag = new object[] { dr["iDoorGroupUID"], dr["sDoorGroupName"], dr["iParentDoorGrpUID"], "Door_Group1", 0 };

                                treeItemLevel2.ItemContainerStyle = FindResource("treeTemplate") as Style;
                                treeItem.Items.Add(treeItemLevel2);

                                // DrawChilds adds this group's own doors plus all nested
                                // subgroups, and returns the number of doors in those subgroups.
                                int iChildCnt = DrawChilds(dr, treeItemLevel2, isControllerFlag, dtDoor, dtDevice);

                                // Example: a group with 3 doors of its own and one subgroup
                                // holding 2 doors (with no deeper groups) gives 3 + 2 = 5 on the
                                // label.
                                iTotal = iTotal + iChildCnt;
                                UIHelper.AddToStringTreeViewItem(treeItemLevel2, iTotal, "SubDoors");

                            }
                        }


                        // Doors with group UID 0 belong to no group and are added directly under
                        // the root, using the same style rules as AddSubDoors.
                        DataRow[] dRow = dtDoor.Select("iDoorGroupUID='0'");
                        foreach (DataRow dleaf in dRow)
                        {
                            TreeViewItem CheckboxSubTreeView = new TreeViewItem();

                            // Any matching row in the grid's current table means the door is
                            // already assigned. That makes the fourth argument true, and the
                            // privilege checked becomes the remove privilege rather than the add
                            // privilege.
                            DataRow[] drTT = grdTable.Select("iDoorUID= '" + dleaf["iDoorUID"].ToString() + "'");
                            // Device rows for this door. Only the first row's SubDevice value is
                            // read; with no row the count is 0.
                            DataRow[] drevice = dtDevice.Select("iDoorUID= '" + dleaf["iDoorUID"].ToString() + "'");
                            if (drevice.Length != 0)
                                iCtr = AppLib.lib.clsCommon.ToInt(drevice[0]["SubDevice"]);
                            else
                                iCtr = 0;

                            // Controller doors with sub-devices are shown only when
                            // isControllerFlag is true; otherwise the door falls through to the
                            // input-module test below.
                            if ((iCtr > 0) & isControllerFlag)
                            {
                                if (drTT.Length != 0)
                                {
                                    if (UserPrivilege.AccessLevel.EditAccessGroup_RemoveAccessControl)
                                        CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorLeftMarginBU", true, true, true, drevice);
                                    else
                                        CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorLeftMarginB", true, true, false, drevice);
                                }
                                else
                                {
                                    if (UserPrivilege.AccessLevel.EditAccessGroup_AddAccessControl)
                                        CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorNoneU", true, false, true, drevice);
                                    else
                                        CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorNone", true, false, false, drevice);
                                }
                                // Door Tag layout: UID, name, group UID (0 here), kind "Doors",
                                // marker. The "DoorLeftMarginB1" marker later sets
                                // bIsDoorSubModule to 1 in Checktreeview.
                                CheckboxSubTreeView.Tag = new object[] { dleaf["iDoorUID"], dleaf["sDoorName"], 0, "Doors", "DoorLeftMarginB1" };
                            }
                            else
                            {
                                // IsInputModule is compared as text, so only the exact string "0"
                                // takes this branch; any other value, including DBNull (which
                                // becomes ""), takes the input-module branch.
                                if (dleaf["IsInputModule"].ToString() == "0")
                                {
                                    if (drTT.Length != 0)
                                    {
                                        if (UserPrivilege.AccessLevel.EditAccessGroup_RemoveAccessControl)
                                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorLeftMarginBU", true, true, true, drevice);
                                        else
                                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorLeftMarginB", true, true, false, drevice);
                                    }
                                    else
                                    {
                                        if (UserPrivilege.AccessLevel.EditAccessGroup_AddAccessControl)
                                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorNoneU", true, false, true, drevice);
                                        else
                                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorNone", true, false, false, drevice);
                                    }
                                    CheckboxSubTreeView.Tag = new object[] { dleaf["iDoorUID"], dleaf["sDoorName"], 0, "Doors", "DoorLeftMarginB1" };

                                }
                                else
                                {
                                    if (drTT.Length != 0)
                                    {
                                        if (UserPrivilege.AccessLevel.EditAccessGroup_RemoveAccessControl)
                                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorLeftMarginU", true, true, true, drevice);
                                        else
                                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorLeftMargin", true, true, false, drevice);
                                    }
                                    else
                                    {
                                        if (UserPrivilege.AccessLevel.EditAccessGroup_AddAccessControl)
                                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorLeftMarginU", true, false, true, drevice);
                                        else
                                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(dleaf["sDoorName"].ToString(), "DoorLeftMargin", true, false, false, drevice);
                                    }
                                    // Input-module doors carry the marker "1", so Checktreeview
                                    // writes bIsDoorSubModule = 0 for them.
                                    CheckboxSubTreeView.Tag = new object[] { dleaf["iDoorUID"], dleaf["sDoorName"], 0, "Doors", "1" };
                                }
                            }

                            CheckboxSubTreeView.ItemContainerStyle = FindResource("treeTemplate") as Style;
                            treeItem.Items.Add(CheckboxSubTreeView);

                            UIHelper.SubDoor_Checked((DependencyObject)CheckboxSubTreeView);
                        }
                    }

                    // The root label counts every row of the loaded door table, grouped or not.
                    UIHelper.AddToStringTreeViewItem(treeItem, dtDoor.Rows.Count, "SubDoors");
                }
                // The root is expanded so the first level is visible when the window opens.
                treeItem.IsExpanded = true;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "TreeViewWindow.xaml.cs --> DoorTemplate()", "Exception", ex.ToString());
            }
        }

        /// <summary>
        /// Recursively adds one group's doors and its subgroups under parentItem. It returns the
        /// number of doors inside all subgroups, at every depth, but not the group's own doors,
        /// which the caller counts itself. A group with no child rows returns 0.
        /// </summary>
        private int DrawChilds(DataRow drGroup, TreeViewItem parentItem, bool isControllerFlag, DataTable dtDoors, DataTable dtDevice)
        {
            int iCnt = 0;
            int iChildCnt = 0; int iTotal = 0;
            int iSubModulecountevent = 0;

            // Doors are added before subgroups, so a group's door items appear above its subgroup
            // items.
            AddSubDoors(parentItem, AppLib.lib.clsCommon.ToInt(drGroup["iDoorGroupUID"]), isControllerFlag, dtDoors, dtDevice);

            foreach (DataRow Dr in drGroup.GetChildRows("D_DG"))
            {
                DataRow[] dRow1 = dtDoors.Select("iDoorGroupUID=" + Dr["iDoorGroupUID"].ToString() + "");  // Total number of Doors in Door group
                iChildCnt = dRow1.Length;

                TreeViewItem CheckboxSubTreeView;
                // Each subgroup item is added and its own doors and descendants are drawn before
                // the next subgroup, giving depth-first order.
                if (UserPrivilege.AccessLevel.EditAccessGroup_AddAccessControl & UserPrivilege.AccessLevel.EditAccessGroup_RemoveAccessControl)
                    CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Dr["sDoorGroupName"].ToString(), "Child", true, false, true);
                else
                    CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Dr["sDoorGroupName"].ToString(), "Child", true, false, false);
                // Subgroup Tags have four elements, with no index 4. That is safe because
                // Checktreeview reads index 4 only from items whose kind is "Doors".
                CheckboxSubTreeView.Tag = new object[] { Dr["iDoorGroupUID"], Dr["sDoorGroupName"], Dr["iParentDoorGrpUID"], "Door_Group1" };
                CheckboxSubTreeView.ItemContainerStyle = FindResource("treeTemplate") as Style;
                parentItem.Items.Add(CheckboxSubTreeView);
                parentItem.IsExpanded = true;

                // The recursion ends when a group has no child rows. A cycle in the parent UIDs
                // would never end it.
                iCnt = DrawChilds(Dr, CheckboxSubTreeView, isControllerFlag, dtDoors, dtDevice);

                // Example: a subgroup with 2 doors whose own subgroups hold 4 doors in total is
                // labelled 6.
                iTotal = iChildCnt + iCnt;
                UIHelper.AddToStringTreeViewItem(CheckboxSubTreeView, iTotal, "SubDoors");

                // The running sum across all subgroups becomes the return value. The parent adds
                // its own direct count on top of it.
                iSubModulecountevent = iSubModulecountevent + iTotal;
            }
            return iSubModulecountevent;
        }

        /// <summary>
        /// Adds one tree item for each door in the given group. The item's style name, its fourth
        /// argument (already assigned) and its fifth argument (the matching add or remove
        /// privilege) follow the same rules as the ungrouped doors in GenerateTreeView.
        /// </summary>
        private void AddSubDoors(TreeViewItem parentItem, int iDoorGroupUID, bool isControllerFlag, DataTable dtDoors, DataTable dtDevice)
        {
            string strDoor_Addedby = string.Empty;
            string strDoor_ChangedBy = string.Empty;
            int iSubDevice = 0;
            // The UID is an int, so an unquoted numeric filter is used here.
            DataRow[] dr1 = dtDoors.Select("iDoorGroupUID=" + iDoorGroupUID.ToString() + "");

            foreach (DataRow Doorrow in dr1)
            {
                TreeViewItem CheckboxSubTreeView = new TreeViewItem();
                // Filters are built by string concatenation from the door UID, which is read from
                // the database row.
                DataRow[] drTT = grdTable.Select("iDoorUID= '" + Doorrow["iDoorUID"].ToString() + "'");
                DataRow[] drevice = dtDevice.Select("iDoorUID= '" + Doorrow["iDoorUID"].ToString() + "'");
                if (drevice.Length != 0)
                    iSubDevice = AppLib.lib.clsCommon.ToInt(drevice[0]["SubDevice"]);
                else
                    iSubDevice = 0;

                if ((iSubDevice > 0) & isControllerFlag)
                {
                    if (drTT.Length != 0)
                    {
                        if (UserPrivilege.AccessLevel.EditAccessGroup_RemoveAccessControl)
                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorLeftMarginBU", true, true, true, drevice);
                        else
                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorLeftMarginB", true, true, false, drevice);
                    }
                    else
                    {
                        // Unlike the ungrouped case, an unassigned controller door here uses the
                        // DoorLeftMarginB names rather than DoorNone.
                        if (UserPrivilege.AccessLevel.EditAccessGroup_AddAccessControl)
                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorLeftMarginBU", true, false, true, drevice);
                        else
                            CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorLeftMarginB", true, false, false, drevice);
                    }
                    // Grouped doors store their real group UID at index 2.
                    CheckboxSubTreeView.Tag = new object[] { Doorrow["iDoorUID"], Doorrow["sDoorName"], Doorrow["iDoorGroupUID"], "Doors", "DoorLeftMarginB1" };
                }
                else
                {
                    // Non-input-module doors share the controller marker "DoorLeftMarginB1" at
                    // index 4, so they too are written with bIsDoorSubModule = 1.
                    if (Doorrow["IsInputModule"].ToString() == "0")
                    {
                        if (drTT.Length != 0)
                        {
                            if (UserPrivilege.AccessLevel.EditAccessGroup_RemoveAccessControl)
                                CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorLeftMarginBU", true, true, true, drevice);
                            else
                                CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorLeftMarginB", true, true, false, drevice);
                        }
                        else
                        {
                            if (UserPrivilege.AccessLevel.EditAccessGroup_AddAccessControl)
                                CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorNoneU", true, false, true, drevice);
                            else
                                CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorNone", true, false, false, drevice);
                        }
                        CheckboxSubTreeView.Tag = new object[] { Doorrow["iDoorUID"], Doorrow["sDoorName"], Doorrow["iDoorGroupUID"], "Doors", "DoorLeftMarginB1" };

                    }
                    else
                    {
                        if (drTT.Length != 0)
                        {
                            if (UserPrivilege.AccessLevel.EditAccessGroup_RemoveAccessControl)
                                CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorLeftMarginU", true, true, true, drevice);
                            else
                                CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorLeftMargin", true, true, false, drevice);
                        }
                        else
                        {
                            if (UserPrivilege.AccessLevel.EditAccessGroup_AddAccessControl)
                                CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorLeftMarginU", true, false, true, drevice);
                            else
                                CheckboxSubTreeView = UIHelper.AddNewTreeViewItem(Doorrow["sDoorName"].ToString(), "DoorLeftMargin", true, false, false, drevice);
                        }
                        CheckboxSubTreeView.Tag = new object[] { Doorrow["iDoorUID"], Doorrow["sDoorName"], Doorrow["iDoorGroupUID"], "Doors", "1" };
                    }
                }

                CheckboxSubTreeView.ItemContainerStyle = FindResource("treeTemplate") as Style;
                parentItem.Items.Add(CheckboxSubTreeView);
                // The group is expanded once it gets a door, so its doors are visible at open.
                parentItem.IsExpanded = true;
                UIHelper.SubDoor_Checked((DependencyObject)CheckboxSubTreeView);

            }

        }


        /// <summary>
        /// Walks the tree depth-first and appends one dtConfig row for each checked door item, then
        /// recurses into its children whatever the item's kind. Both CheckBox and TextBlock are
        /// found in the item's visual tree, so the items must already be rendered.
        /// </summary>
        private void Checktreeview(TreeViewItem tItem, DataTable dtConfig)
        {
            // Only door items are turned into rows; the group and root kinds are walked through
            // but not written.
            if (((object[])tItem.Tag)[3].ToString() == "Doors")
            {
                CheckBox chkNode = UIHelper.GetVisualChildByType<CheckBox>(tItem);
                TextBlock txtBlock = UIHelper.GetVisualChildByType<TextBlock>(tItem);

                // IsChecked is a nullable bool, so an indeterminate (null) state is treated as not
                // checked.
                if (chkNode.IsChecked == true)
                {
                    // The existing grid row is looked up by door UID, so its settings can be
                    // reused.
                    DataRow[] drr = grdTable.Select("iDoorUID= '" + ((object[])tItem.Tag)[0].ToString() + "'");
                    DataRow drNew = dtConfig.NewRow();
                    // Both iValueUID and iDoorUID take the door UID from Tag index 0.
                    drNew["iValueUID"] = Convert.ToInt32(((object[])tItem.Tag)[0]);
                    drNew["iDoorUID"] = Convert.ToInt32(((object[])tItem.Tag)[0]);
                    drNew["sDoorName"] = ((object[])tItem.Tag)[1].ToString();

                    // Bold text is treated as "already in the grid", and drr[0] is read at once.
                    // This depends on every bold item having a matching row in grdTable.
                    if (txtBlock.FontWeight == FontWeights.Bold)
                    {
                        drNew["bIsEntry"] = AppLib.lib.clsCommon.ToInt(drr[0]["bIsEntry"]);
                        drNew["bIsExit"] = AppLib.lib.clsCommon.ToInt(drr[0]["bIsExit"]);
                        drNew["iTimeSetUID"] = AppLib.lib.clsCommon.ToInt(drr[0]["iTimeSetUID"]);
                        drNew["sTimeSetName"] = drr[0]["sTimeSetName"].ToString();
                    }
                    else
                    {
                        // Doors not in the grid get entry and exit enabled and time set 2,
                        // labelled "Always".
                        drNew["bIsEntry"] = "1";
                        drNew["bIsExit"] = "1";
                        drNew["iTimeSetUID"] = "2";
                        drNew["sTimeSetName"] = "Always";
                    }
                    // Example: a controller door tagged "DoorLeftMarginB1" gets 1, and an
                    // input-module door tagged "1" gets 0.
                    drNew["bIsDoorSubModule"] = (((object[])tItem.Tag)[4].ToString() == "DoorLeftMarginB1") ? 1 : 0;
                    drNew["bIsChild"] = false;
                    dtConfig.Rows.Add(drNew);
                }
            }

            // Children are visited even when this item is not a door, so doors nested at any depth
            // under groups are reached.
            foreach (TreeViewItem childItem in tItem.Items)
            {
                Checktreeview(childItem, dtConfig);
            }

        }


        /// <summary>
        /// Rebuilds the grid from the tree. The checked doors go into dTable, and every prior grid
        /// row is listed in the caller's removal table. The grid is then switched to dTable and the
        /// window closes. On an exception only the message is logged and the window stays open.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // When this check returns true, nothing is changed and the dialog stays open.
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // Tree item 0 is the "All doors" root added by GenerateTreeView; if the tree was
                // never built, this access throws and lands in the catch.
                TreeViewItem parentNode = DoorTreeView.Items[0] as TreeViewItem;
                foreach (TreeViewItem treeNode in parentNode.Items)
                {
                    Checktreeview(treeNode, dTable);
                }

                // Every original row is listed here, including doors that are still checked, which
                // are also present in dTable.
                foreach (DataRow dr in grdTable.Rows)
                {
                    DataRow drRemove = dtDoor.NewRow();
                    drRemove["iValueUID"] = dr["iValueUID"];
                    drRemove["sDoorName"] = dr["sDoorName"].ToString();
                    drRemove["bIsDoorSubModule"] = dr["bIsDoorSubModule"];
                    dtDoor.Rows.Add(drRemove);
                }
                // The source swap is wrapped in Begin/EndDataUpdate so the grid refreshes once,
                // after both the source change and the unselect.
                grid.BeginDataUpdate();
                grid.ItemsSource = dTable;
                grid.UnselectAll();
                grid.EndDataUpdate();
                // Close runs only after all tables are filled, so the caller never sees a partial
                // update.
                Close();


            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "TreeViewWindow.xaml.cs --> btnOk_Click()", "Exception", ex.Message);
            }
        }

        /// <summary>
        /// Closes without touching the grid or the removal table.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Mouse handler for door and group checkboxes. It assumes each CheckBox sits directly in a
        /// StackPanel whose parent is the TreeViewItem; if that layout differs, the null parent
        /// throws and the error is logged.
        /// </summary>
        private void Door_Checked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox cb = (e.Source as CheckBox);
                    StackPanel SP = (cb.Parent as StackPanel);
                    TreeViewItem item = (SP.Parent as TreeViewItem);
                    item.IsSelected = true;
                    // The state passed to CheckChildNodes is the inverse of IsChecked at the time
                    // the handler runs. The parent checkboxes are then recomputed from their
                    // children in either case.
                    if (cb.IsChecked == true)
                    {
                        UIHelper.CheckChildNodes(item, false);
                        UIHelper.CheckAndChangeParentCheckboxStatus(item);
                    }
                    else
                    {
                        UIHelper.CheckChildNodes(item, true);
                        UIHelper.CheckAndChangeParentCheckboxStatus(item);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "AccessGroup.xaml.cs --> SubDoor_Checked()", "Exception", ex.Message);

            }
        }

        /// <summary>
        /// Selects the tree item under a click on its checkbox, its image or the item itself. The
        /// checkbox and image cases assume the same StackPanel-in-TreeViewItem layout, and any
        /// exception is silently ignored.
        /// </summary>
        private void SubDoor_Checked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox cb = (e.Source as CheckBox);
                    StackPanel SP = (cb.Parent as StackPanel);
                    TreeViewItem item = (SP.Parent as TreeViewItem);
                    item.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem item1 = (e.Source as TreeViewItem);
                    item1.IsSelected = true;
                }
                else if (e.Source is Image)
                {
                    Image im = (e.Source as Image);
                    StackPanel SP = (im.Parent as StackPanel);
                    TreeViewItem item = (SP.Parent as TreeViewItem);
                    item.IsSelected = true;
                }
            }
            catch
            { }
        }

    }
}

/*
 * Shows a DevExpress dialog where the user checks doors in a tree of door groups and returns the
 * choice to the caller. The constructor stores the caller's table and flags, disables the
 * controls, and starts a BackgroundWorker. The worker loads the door and group tables, choosing
 * the door source by iType. When it finishes, the UI thread builds the tree: a root "all" node,
 * then group nodes joined by a parent-id relation, then door leaves. Doors whose IDs appear in the
 * caller's table, or every door when "all" was requested, start checked. Check clicks spread down
 * to descendants and up to ancestors and keep ItemAdded in step; OK then rewrites the caller's
 * table and sets the DoorName and AllSelected results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.Data;
using System.ComponentModel;
using TreeViewHelpers;


namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wDoor.xaml
    /// </summary>
    public partial class wDoor : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Door nodes counted as checked, compared by reference. Group nodes are never put here, so
        /// OK and the MustSelctOne test see doors only.
        /// </summary>
        List<TreeViewItem> ItemAdded = new List<TreeViewItem>();
        /// <summary>
        /// Caller's table: its first column is matched against door IDs to pre-check nodes, and on
        /// OK its rows are replaced with (id, name, group description), so it needs at least three
        /// columns.
        /// </summary>
        DataTable dtReport = new DataTable();
        /// <summary>
        /// Filled by the worker thread in bwTreeView_DoWork and read on the UI thread only after
        /// the worker completes.
        /// </summary>
        DataTable dtGroup = null;
        DataTable dtDoor = null;
        string name = string.Empty;
        /// <summary>
        /// When true at load, every door and group starts checked; it is reset to false once the
        /// tree is built and set again by OK if the root is checked.
        /// </summary>
        bool selectedALL = false;
        bool MustSelctOne = false;
        /// <summary>
        /// 0 loads all doors, 1 loads emergency doors and uses the group-selection title, 2 loads
        /// all doors except rows with TYPE '2'.
        /// </summary>
        int iTypeDoor = 0;
        /// <summary>
        /// Exceptions from setup are swallowed, so the window can still open in a partly
        /// initialised state.
        /// </summary>
        public wDoor(DataTable dt, string doorName, bool selected, bool MustSelectOne, int iType)
        {
            try
            {
                InitializeComponent();
                ControlInvoker.ResoruceDic(this);
                selectedALL = selected;
                MustSelctOne = MustSelectOne;
                dtReport = dt;
                name = doorName;
                iTypeDoor = iType;
                PopulatedMultilangual();
                // Controls stay disabled until RunWorkerCompleted, so the user cannot click an
                // empty tree while the data loads.
                EnableControl(false);
                // DoWork runs on a thread-pool thread; RunWorkerCompleted comes back on the UI
                // thread because the worker is started from it.
                using (BackgroundWorker bwTreeView = new BackgroundWorker())
                {
                    bwTreeView.DoWork += bwTreeView_DoWork;
                    bwTreeView.RunWorkerCompleted += bwTreeView_RunWorkerCompleted;
                    bwTreeView.RunWorkerAsync();
                }
            }
            catch { }
        }
        #region "Declaration"
 
        protected void EnableControl(bool isenabled)
        {
            treeView.IsEnabled = isenabled;
            btnCancel.IsEnabled = isenabled;
            btnOK.IsEnabled = isenabled;
        }
        protected void PopulatedMultilangual()
        {
            try
            {
                // Only type 1 (emergency doors) gets the group-selection title; every other type
                // uses the door-selection title.
                if (iTypeDoor == 1)
                {
                    Title = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(clsLanguage.LogMenu_Name_Door_Group_Selection));
                }
                else
                {
                    Title = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(clsLanguage.LogMenu_Name_Door_Selection));
                }
                btnOK.Content = clsLanguage.Label_OK;
                btnCancel.Content = clsLanguage.Label_Cancel;
            }
            catch { }
        }
        /// <summary>
        /// Each node's Tag is an object array [id, name, parent id, kind], and index 3 ("Door" or
        /// "DoorGroup") is what the click and OK code test. Errors are written to the error log
        /// instead of being thrown.
        /// </summary>
        protected void GenerateTreeView()
        {
            try
            {
                Style treeStyle = FindResource("CheckBoxTreeView") as Style;
                treeView.Items.Clear();
                TreeViewItem trViewItem = new TreeViewItem();
                trViewItem.Header = ControlInvoker.CreateCheckBox("ROOT_GROUP_ID", AppLib.lib.clsFuncs.PopulateMultilangual(clsLanguage.WorkTimeSchedule_AllDoorGroup), true, true, new RoutedEventHandler(chk_Click));
                trViewItem.Tag = new object[]{
                    "ROOT_GROUP_ID",
                    "ALL_DOORS",
                    null,
                    "DoorGroup"
                };
                trViewItem.ItemContainerStyle = treeStyle;
                trViewItem.IsExpanded = true;
                // Groups are added before the doors that sit directly in ROOT_GROUP_ID, so the
                // root's children list the groups first and then those doors.
                LoadDefaultCreateDoorGroupNode(dtDoor, trViewItem, treeStyle);
                LoadDefaultCreateDoorNode(dtDoor, trViewItem, treeStyle, "ROOT_GROUP_ID");
                treeView.ItemContainerStyle = treeStyle;
                treeView.Items.Add(trViewItem);
                // This runs last, after every subtree has set its own state, so the root ends up
                // checked only if all its direct children are checked.
                CheckCurrentNode(trViewItem);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MethodInfo.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
        }
        /// <summary>
        /// Places dtGroup in a DataSet so a self-relation from Door_Group_LEVEL_ID to
        /// DOOR_GROUP_PARENTID lets GetChildRows walk the subgroups. Only rows with a null parent
        /// start a branch here. The dtDoor parameter hides the field of the same name.
        /// </summary>
        protected void LoadDefaultCreateDoorGroupNode(DataTable dtDoor, TreeViewItem parentNode, Style treeStyle)
        {
            using (DataSet ds = new DataSet())
            {
                ds.Tables.Add(dtGroup);
                ds.Relations.Add("Door_Group_LEVEL_ID", ds.Tables[0].Columns["Door_Group_LEVEL_ID"], ds.Tables[0].Columns["DOOR_GROUP_PARENTID"]);
                foreach (DataRow dbRow in ds.Tables[0].Rows)
                {
                    if (dbRow.IsNull("DOOR_GROUP_PARENTID"))
                    {
                        // When the user-role flag is "1", every top-level group except the
                        // ROOT_GROUP_ID level is shown; that level is skipped because the root
                        // node already stands for it.
                        if (dbRow["DOOR_GROUP_LEVEL"].ToString() != "ROOT_GROUP_ID" && SystemSettings.UserRoleDoorGroup == "1")
                        {
                            TreeViewItem node = new TreeViewItem();
                            node.Header = ControlInvoker.CreateCheckBox("DOOR_GROUP_ID", dbRow["DOOR_GROUP_NAME"].ToString(), true, true, new RoutedEventHandler(chk_Click));
                            node.Tag = new object[]{
                                dbRow["DOOR_GROUP_ID"].ToString(),
                                dbRow["DOOR_GROUP_NAME"].ToString(),
                                dbRow["DOOR_GROUP_PARENTID"].ToString(),
                                "DoorGroup"
                            };
                            node.IsExpanded = true;
                            node.ItemContainerStyle = treeStyle;
                            parentNode.Items.Add(node);
                            RecursivelyPopulate(dtDoor, dbRow, node, treeStyle);
                        }
                        else if (dbRow["DOOR_GROUP_LEVEL"].ToString() != "ROOT_GROUP_ID")
                        {
                            using (DataTable dTableDoorGroup = clsFuncs.GetTable_DoorGroup())
                            {
                                // A null parent becomes "" through DBNull.ToString(), so this
                                // matches GetTable_DoorGroup rows whose Door_Group_LEVEL_ID is the
                                // empty string. The branch is added only if such a row exists.
                                DataRow[] dr = dTableDoorGroup.Select("Door_Group_LEVEL_ID = '" + dbRow["DOOR_GROUP_PARENTID"]?.ToString() + "' ");
                                if (dr.Length > 0)
                                { 
                                    TreeViewItem node = new TreeViewItem();
                                    node.Header = ControlInvoker.CreateCheckBox("DOOR_GROUP_ID", dbRow["DOOR_GROUP_NAME"].ToString(), true, true, new RoutedEventHandler(chk_Click));
                                    node.Tag = new object[]{
                                        dbRow["DOOR_GROUP_ID"].ToString(),
                                        dbRow["DOOR_GROUP_NAME"].ToString(),
                                        dbRow["DOOR_GROUP_PARENTID"].ToString(),
                                        "DoorGroup"
                                    };
                                    node.IsExpanded = true;
                                    node.ItemContainerStyle = treeStyle;
                                    parentNode.Items.Add(node);
                                    RecursivelyPopulate(dTableDoorGroup, dtDoor, dbRow, node, treeStyle);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Depth-first: child groups are built first, then this group's doors, then
        /// CheckCurrentNode. That order lets each group's check state reflect children whose own
        /// state is already final. For example, a group with two doors that are both in dtReport
        /// ends up checked.
        /// </summary>
        protected void RecursivelyPopulate(DataTable dtDoor, DataRow dbRow, TreeViewItem node, Style treeStyle)
        {
            foreach (DataRow row in dbRow.GetChildRows("Door_Group_LEVEL_ID"))
            {
                TreeViewItem nodeitem = new TreeViewItem();
                nodeitem.Header = ControlInvoker.CreateCheckBox("DOOR_GROUP_ID", row["DOOR_GROUP_NAME"].ToString(), true, true, new RoutedEventHandler(chk_Click));
                nodeitem.Tag = new object[]{
                    row["DOOR_GROUP_ID"].ToString(),
                    row["DOOR_GROUP_NAME"].ToString(),
                    row["DOOR_GROUP_PARENTID"].ToString(),
                    "DoorGroup"
                };
                nodeitem.IsExpanded = true;
                nodeitem.ItemContainerStyle = treeStyle;
                node.Items.Add(nodeitem);
                RecursivelyPopulate(dtDoor, row, nodeitem, treeStyle);
            }
            LoadDefaultCreateDoorNode(dtDoor, node, treeStyle, dbRow["Door_Group_LEVEL_ID"].ToString());
            CheckCurrentNode(node);
        }
        /// <summary>
        /// Variant for users whose role flag is not "1". Each child group is kept only if
        /// dTableDoorGroup has a row whose Door_Group_LEVEL_ID equals that child's parent id.
        /// CheckCurrentNode is not called here, so a group's state comes only from
        /// LoadDefaultCreateDoorNode.
        /// </summary>
        protected void RecursivelyPopulate(DataTable dTableDoorGroup, DataTable dtDoor, DataRow dbRow, TreeViewItem node, Style treeStyle)
        {
            foreach (DataRow row in dbRow.GetChildRows("Door_Group_LEVEL_ID"))
            {
                DataRow[] dr = dTableDoorGroup.Select("Door_Group_LEVEL_ID = '" + row["DOOR_GROUP_PARENTID"]?.ToString() + "' ");
                if (dr.Length > 0)
                { 
                    TreeViewItem nodeitem = new TreeViewItem();
                    nodeitem.Header = ControlInvoker.CreateCheckBox("DOOR_GROUP_ID", row["DOOR_GROUP_NAME"].ToString(), true, true, new RoutedEventHandler(chk_Click));
                    nodeitem.Tag = new object[]{
                        row["DOOR_GROUP_ID"].ToString(),
                        row["DOOR_GROUP_NAME"].ToString(),
                        row["DOOR_GROUP_PARENTID"].ToString(),
                        "DoorGroup"
                    };
                    nodeitem.IsExpanded = true;
                    nodeitem.ItemContainerStyle = treeStyle;
                    node.Items.Add(nodeitem);
                    RecursivelyPopulate(dTableDoorGroup, dtDoor, row, nodeitem, treeStyle);
                }
            }

            LoadDefaultCreateDoorNode(dtDoor, node, treeStyle, dbRow["Door_Group_LEVEL_ID"].ToString());
        }
        /// <summary>
        /// Adds one checkbox node for each door whose DOOR_GROUP equals parentGroup, then decides
        /// whether parentNode itself starts checked.
        /// </summary>
        protected void LoadDefaultCreateDoorNode(DataTable dtDoor, TreeViewItem parentNode, Style treeStyle, string parentGroup)
        {
            int iTotalCheckItem = 0;
            DataRow[] dbRows = dtDoor.Select("DOOR_GROUP = '" + parentGroup + "' ");
            foreach (DataRow dbRow in dbRows)
            {
                TreeViewItem node = new TreeViewItem();
                bool isAdded;
                string door_type = dbRow["DOOR_TYPE"].ToString();
                switch (door_type)
                {
                    case "1":
                        node.Header = ControlInvoker.CreateCheckBox("ID", dbRow["NAME"].ToString(), true, true, new RoutedEventHandler(chk_Click));
                        break;
                    case "2":
                        node.Header = ControlInvoker.CreateCheckBox("ID", dbRow["NAME"].ToString(), true, true, new RoutedEventHandler(chk_Click));
                        break;
                    default:
                        node.Header = ControlInvoker.CreateCheckBox("ID", dbRow["NAME"].ToString(), true, true, new RoutedEventHandler(chk_Click));
                        break;
                }
                node.Tag = new object[]{ dbRow["ID"].ToString(), dbRow["NAME"].ToString(), dbRow["DOOR_GROUP"].ToString(), "Door" };
                node.IsExpanded = true;
                node.ItemContainerStyle = treeStyle;
                // Pre-checks the door and records it in ItemAdded, so pressing OK without any
                // click still returns the doors that were passed in.
                isAdded = CheckIsDoorAdded(node, dbRow["ID"].ToString());
                if (isAdded)
                {
                    iTotalCheckItem++;
                    ControlInvoker.SetCheckBoxStatus(node, true);
                }
                parentNode.Items.Add(node);
            }
            if (selectedALL)
            {
                ControlInvoker.SetCheckBoxStatus(parentNode, true);
            }
            else
            {
                // A group with no doors of its own is left untouched here. Its sibling subgroup
                // nodes, added earlier, also count in the loop below.
                if (dbRows.Length > 0)
                {
                    // below check to make sure that we set selected all if all child is added
                    foreach (TreeViewItem node in parentNode.Items)
                    {
                        if (ControlInvoker.IsCheckBoxChecked(node) == false)
                        {
                            return;
                        }
                    }
                    ControlInvoker.SetCheckBoxStatus(parentNode, true);
                }
            }
        }
        /// <summary>
        /// Returns true and records the node when everything is preselected, or when a row's first
        /// column, trimmed, equals the door ID under ordinal, case-sensitive comparison. The lookup
        /// scans every row for each door.
        /// </summary>
        protected bool CheckIsDoorAdded(TreeViewItem node, string iddoor)
        {
            if (selectedALL == true)
            {
                ItemAdded.Add(node);
                return true;
            }
            foreach (DataRow dr in dtReport.Rows)
            {
                if (dr[0].ToString().Trim().Equals(iddoor))
                {
                    ItemAdded.Add(node);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The sender is the header checkbox; its containing TreeViewItem is found by walking up
        /// the visual tree. Marking the event handled stops it bubbling to the ancestor items'
        /// checkboxes.
        /// </summary>
        protected void chk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem item = ControlInvoker.FindParentControl<TreeViewItem>((DependencyObject)sender);
                if (item != null)
                {
                    item.Focus();
                    e.Handled = true;
                    SelectDeselectAllChildItem(item, sender as CheckBox);
                }
            }
            catch { }
        }
        /// <summary>
        /// Checking adds the node if it is a door, checks all descendants, and then checks each
        /// ancestor whose children are now all checked. Unchecking removes the node, unchecks all
        /// descendants, and unchecks every ancestor up to the root, because none of them can still
        /// be fully selected. Removing a group node does nothing, since groups are never in the
        /// list.
        /// </summary>
        protected void SelectDeselectAllChildItem(TreeViewItem parent, CheckBox chk)
        {
            if (chk.IsChecked == true)
            {
                if (CheckItemAdded(parent) == false && ((Array)parent.Tag).GetValue(3).ToString() == "Door")
                    ItemAdded.Add(parent);
                RecursiveSelectDeselectChild(parent, true);
                CheckParentNode(parent);
            }
            else
            {
                ItemAdded.Remove(parent);
                RecursiveSelectDeselectChild(parent, false);
                RecursiveDeselectParent(parent);
            }
        }
        protected void RecursiveSelectDeselectChild(TreeViewItem parent, bool state)
        {
            foreach (TreeViewItem node in parent.Items)
            {
                if (state)
                {
                    // CheckItemAdded prevents duplicates when a door that is already listed is
                    // checked again through its group.
                    if (CheckItemAdded(node) == false && ((Array)node.Tag).GetValue(3).ToString() == "Door")
                        ItemAdded.Add(node);
                }
                else
                {
                    ItemAdded.Remove(node);
                }
                ControlInvoker.SetCheckBoxStatus(node, state);
                RecursiveSelectDeselectChild(node, state);
            }
        }
        /// <summary>
        /// The root item's Parent is the TreeView, not a TreeViewItem, so the cast yields null
        /// there and the recursion stops.
        /// </summary>
        protected void RecursiveDeselectParent(TreeViewItem node)
        {
            try
            {
                TreeViewItem item = (node.Parent as TreeViewItem);
                if (item != null)
                {
                    ControlInvoker.SetCheckBoxStatus(item, false);
                    RecursiveDeselectParent(item);
                }
            }
            catch { }
        }
        /// <summary>
        /// A node becomes checked only when it has at least one child and all its direct children
        /// are checked; otherwise it is explicitly unchecked. For example, 3 of 3 children checked
        /// gives true, while a group with 0 children gives false.
        /// </summary>
        protected void CheckCurrentNode(TreeViewItem item)
        {
            try
            {
                if (selectedALL == true)
                {
                    ControlInvoker.SetCheckBoxStatus(item, true);
                    return;
                }
                int count = 0;
                foreach (TreeViewItem node in item.Items)
                {
                    if (ControlInvoker.IsCheckBoxChecked(node) == true)
                    {
                        count++;
                    }
                }
                ControlInvoker.SetCheckBoxStatus(item, count == item.Items.Count && item.Items.Count != 0);
            }
            catch { }
        }
        /// <summary>
        /// Climbs while each parent has all its children checked and stops at the first that does
        /// not, leaving that parent as it was. Because selectedALL is false after loading, only the
        /// count decides at click time.
        /// </summary>
        protected void CheckParentNode(TreeViewItem child)
        {
            try
            {
                TreeViewItem item = (child.Parent as TreeViewItem);
                if (item != null)
                {
                    int count = 0;
                    foreach (TreeViewItem node in item.Items)
                    {
                        if (ControlInvoker.IsCheckBoxChecked(node) == true)
                        {
                            count++;
                        }
                    }
                    if ((count == item.Items.Count && item.Items.Count != 0) || selectedALL)
                    {
                        ControlInvoker.SetCheckBoxStatus(item, true);
                        CheckParentNode(item);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Linear scan by reference equality on the node objects.
        /// </summary>
        protected bool CheckItemAdded(TreeViewItem item)
        {
            foreach (TreeViewItem items in ItemAdded)
            {
                if (items == item) return true;
            }
            return false;
        }
        /// <summary>
        /// A right-click focuses the item under the pointer and marks the event handled, so it goes
        /// no further.
        /// </summary>
        void treeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = ControlInvoker.FindParentControl<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                item.Focus();
                e.Handled = true;
            }
        }

        #endregion

        #region "Event"

        /// <summary>
        /// Runs off the UI thread, so it only fills the dtDoor and dtGroup fields and touches no
        /// controls.
        /// </summary>
        private void bwTreeView_DoWork(object sender, DoWorkEventArgs e)
        {
            if (iTypeDoor == 0)
            {
                dtDoor = clsFuncs.GetAllDoor(true);
            }
            else if (iTypeDoor == 1)
            {
                dtDoor = Function.GetAllEmergencyDoor();
            }
            else if (iTypeDoor == 2)
            {
                dtDoor = clsFuncs.GetAllDoor(true);
                try
                {
                    // TYPE<>'2' drops rows whose TYPE is '2'. If filtering throws, for example
                    // because the column is missing, the exception is swallowed and the unfiltered
                    // table is kept.
                    DataView dv = new DataView(dtDoor);
                    dv.RowFilter = "TYPE<>'2' ";
                    dtDoor = dv.ToTable();
                }
                catch { }
            }
            dtGroup = clsFuncs.GetAllDoorGroup(false);
        }
        private void bwTreeView_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            GenerateTreeView();
            // Resetting here confines the "select all" request to the initial check state, so
            // later clicks are judged by counts alone.
            selectedALL = false;
            name = string.Empty;
            EnableControl(true);
            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Returns without closing when the server-configuration check is true, or when
        /// MustSelctOne is set and no door is checked.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;
            try
            {
                if (MustSelctOne && ItemAdded.Count == 0)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Message_Form_Select_DoorGroup), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                    return;
                }
                if (dtReport != null)
                {
                    if (dtReport.Rows.Count > 0)
                    {
                        // Clear keeps the caller's columns, so the rows added below reuse the same
                        // schema.
                        dtReport.Clear();
                    }
                }
                name = string.Empty;
                TreeViewItem trvitem = treeView.Items[0] as TreeViewItem;
                // A checked root means everything is selected: AllSelected becomes true, the name
                // becomes the localized "All", and dtReport stays empty.
                if (ControlInvoker.IsCheckBoxChecked(trvitem) == true)
                {
                    selectedALL = true;
                    name = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Label_All);
                }
                else
                {
                    // Rows follow the order of ItemAdded, which is load order followed by click
                    // order, not tree order.
                    foreach (TreeViewItem node in ItemAdded)
                    {
                        if (((Array)node.Tag).GetValue(3).ToString().Equals("Door"))
                        {
                            string iddoor = ((Array)node.Tag).GetValue(0).ToString();
                            string nameDoor = ((Array)node.Tag).GetValue(1).ToString();
                            string groupdesc = GetDoorGroupDesc(((Array)node.Tag).GetValue(2).ToString(), dtGroup);
                            // Doors A and B build "A,B," before RemoveLastChar is called with 1 on
                            // that trailing comma.
                            name += nameDoor + ",";
                            dtReport.Rows.Add(iddoor, nameDoor, groupdesc);
                        }
                    }
                    selectedALL = false;
                    name = clsCommon.RemoveLastChar(name, 1);

                }
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MethodInfo.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
        }
        /// <summary>
        /// Finds the display name of a door's group: returns column 1 of the first dtGroup row
        /// whose column 0 equals doorGroup. Empty or ROOT_GROUP_ID ids, no match, and any exception
        /// all give "".
        /// </summary>
        protected string GetDoorGroupDesc(string doorGroup, DataTable dtGroup)
        {
            if (doorGroup == "" || doorGroup == "ROOT_GROUP_ID")
                return "";
            try
            {
                foreach (DataRow dr in dtGroup.Rows)
                {
                    if (dr[0].ToString() == doorGroup)
                    {
                        return dr[1].ToString();
                    }
                }
            }
            catch { }
            return "";
        }
        /// <summary>
        /// Leaves dtReport as the caller passed it and clears only the name.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            name = string.Empty;
            DialogResult = false;
            Close();
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// Read by the caller after the dialog closes.
        /// </summary>
        public DataTable DoorInfo
        {
            get { return dtReport; }
        }
        /// <summary>
        /// Comma-joined door names, the localized "All", or empty after Cancel.
        /// </summary>
        public string DoorName
        {
            get { return name; }
        }
        public bool AllSelected
        {
            get { return selectedALL; }
        }

        #endregion


    }
}

/*
 * Shows a modal checkbox tree of door groups and their doors, with some doors checked at the start
 * from a caller's table, and returns the doors that are chosen. The constructor builds the tree
 * once. Top-level groups come from the group table, and RecursivelyPopulate adds subgroups and
 * then each group's doors. Check states are then set bottom-up from the incoming selection. While
 * the dialog is open, a checkbox click pushes its state down to descendants and up through
 * ancestors, and lstItemAdded tracks the checked door items. Btn_OK turns that list into rows of
 * the caller's table and a joined name string, which are read through DoorInfo, DoorName and
 * AllSelected.
 */
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TreeViewHelpers;

namespace Ingress.reports.popup
{
    /// <summary>
    /// This window is to get selected door from popup
    /// </summary>
    public partial class wDoorMap : DXWindow
    {
        #region Global Variable...
        /// <summary>
        /// Holds door items only: CheckIsDoorAdded is called only for doors, and the click paths
        /// test for the "Door" kind before adding. Btn_OK reads the list in insertion order.
        /// </summary>
        private List<TreeViewItem> lstItemAdded = new List<TreeViewItem>();
        /// <summary>
        /// Replaced by the caller's table in the constructor, so Btn_OK clears and refills the
        /// caller's own object. Column 0 of each row is read as a door id, and OK writes rows of {
        /// id, name, group description }.
        /// </summary>
        private DataTable dtAdded = new DataTable();
        /// <summary>
        /// Kept after the tree is built so GetDoorGroupDesc can turn a group id into its name when
        /// OK is pressed.
        /// </summary>
        DataTable dtGroup = null;
        string doorName = string.Empty;
        /// <summary>
        /// While the tree is built, true means every door and group starts checked. After Btn_OK it
        /// reports whether the whole tree was chosen.
        /// </summary>
        private bool selected = false;
        /// <summary>
        /// When true, OK with no door items in lstItemAdded shows a warning and leaves the dialog
        /// open.
        /// </summary>
        private bool MustSelectOne = false;
        #endregion


        #region Constructor
        ///<summary>
        ///This is the default constructor of the class
        ///</summary>
        public wDoorMap(System.Data.DataTable dt, string doorName, bool selected, bool MustSelectOne)
        {
            // A failure here is only printed to the console, so the window can still open with a
            // partial tree.
            try
            {
                InitializeComponent();

                // This must be set before GenerateTreeView, because CheckIsDoorAdded,
                // LoadDefaultDoorNode and CheckCurrentNode read it during the build.
                this.selected = selected;
                this.MustSelectOne = MustSelectOne;
                dtAdded = dt;
                this.doorName = doorName;
                this.GenerateTreeView();
                this.PopulatedMultilangual();
                // Both values are cleared once the tree exists, so the incoming flag only sets the
                // initial check state. AllSelected and DoorName stay false and empty unless Btn_OK
                // sets them.
                this.selected = false;
                this.doorName = string.Empty;


                Ingress.Helpers.AppHelper.ApplyTheme(this);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error " + ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Title and button captions come from language lookups. Any failure is swallowed and the
        /// captions from the markup remain.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            try
            {
                this.Title = clsFuncs.PopulateMultilangual("Pintu");
                btnOK.Content = clsLanguage.Label_OK;
                btnCancel.Content = clsLanguage.Label_Cancel;
            }
            catch { }
        }

        protected void GenerateTreeView()
        {
            try
            {
                treeView.Items.Clear();

                TreeViewItem root = new TreeViewItem();
                root.Header = ControlInvoker.GenerateCheckBoxHeader("0", clsFuncs.PopulateMultilangual("Semua Pintu"),
                    true, true, chk_Click);
                // Tag layout is { id, name, parent id or transaction code, kind }, and door tags
                // add their group id as a fifth slot. The root's kind is "", so it is never put
                // in lstItemAdded.
                root.Tag = new object[] { "0", "0", null, "" };

                root.ItemContainerStyle = FindResource("BranchContainerStyle") as Style;

                // The table goes into a DataSet so that a self-relation can link each group row to
                // the rows whose parent_id equals its iddoor_group, which GetChildRows then walks.
                using (DataTable root_table = clsFuncs.GetAllDoorGroup(true))
                {
                    dtGroup = root_table;

                    using (DataSet ds = new DataSet())
                    {
                        ds.Tables.Add(root_table);
                        ds.Relations.Add("HierarchyScheme", ds.Tables[0].Columns["iddoor_group"],
                            ds.Tables[0].Columns["parent_id"]);

                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            // Only groups with no parent start a branch, and group "10000" is
                            // never made a node. Example: rows 10000 (no parent), 1 (no parent)
                            // and 2 (parent 1) give the root a node for 1, and node 1 gets a node
                            // for 2.
                            if ((row.IsNull("parent_id")) && row["iddoor_group"].ToString() != "10000")
                            {
                                TreeViewItem Node = new TreeViewItem();
                                Node.Header = ControlInvoker.GenerateCheckBoxHeader("Node",
                                    row["group_name"].ToString(), true, true, chk_Click);
                                Node.Tag = new object[] { row["iddoor_group"].ToString(), row["group_name"].ToString(), row["parent_id"].ToString(), "Node" };
                                Node.IsExpanded = true;

                                Node.ItemContainerStyle = FindResource("BranchContainerStyle") as Style;

                                root.Items.Add(Node);

                                // Before the loop moves to the next top-level row, this fills the
                                // node's whole subtree and sets its check state.
                                RecursivelyPopulate(row, Node);

                            }
                        }
                    }
                }

                root.IsExpanded = true;
                treeView.ItemContainerStyle = FindResource("RootContainerStyle") as Style;

                treeView.Items.Add(root);

                // The doors of group "10000" hang straight under the root. They are added after
                // all group nodes, so they follow them in the tree.
                LoadDefaultDoorNode(root, "10000");

                // Runs last so every child state is already final. The root ends up checked only
                // when each top-level child counts as all checked.
                CheckCurrentNode(root);
            }
            catch (Exception ex)
            {
                // The error is logged and the dialog opens with whatever part of the tree was
                // built.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Failed to generate TreeView Door Controller", "GenerateTreeView(System.Data.DataTable dt)", ex.ToString());
            }
        }

        /// <summary>
        /// Works depth-first. Each subgroup is built and its state set before this group's doors
        /// are added and its own state is computed, so CheckCurrentNode sees final child states. A
        /// group's doors come after its subgroup nodes.
        /// </summary>
        protected void RecursivelyPopulate(DataRow dbRow, TreeViewItem node)
        {
            //get all child rows
            foreach (DataRow row in dbRow.GetChildRows("HierarchyScheme"))
            {
                //for each child add create tree view nodes
                //then recursively call method for this child
                TreeViewItem subNode = new TreeViewItem();
                subNode.Header = ControlInvoker.GenerateCheckBoxHeader("Node2", row["group_name"].ToString(), true, true, chk_Click);
                subNode.Tag = new object[] { row["iddoor_group"].ToString(), row["group_name"].ToString(), row["parent_id"].ToString(), "Node" };
                subNode.IsExpanded = true;

                subNode.ItemContainerStyle = FindResource("BranchContainerStyle") as Style;

                node.Items.Add(subNode);
                RecursivelyPopulate(row, subNode);
            }

            LoadDefaultDoorNode(node, dbRow["iddoor_group"].ToString());

            CheckCurrentNode(node);

        }
        protected void LoadDefaultDoorNode(TreeViewItem parentNode, string parentGroup)
        {
            int Countselected = 0;
            using (DataTable _table = clsFuncs.GetAllDoorByDoorGroup(parentGroup, true))
            {
                foreach (DataRow _row in _table.Rows)
                {
                    TreeViewItem subNode = new TreeViewItem();

                    // DEV100 doors get the header kind "Door1", and every other transaction code
                    // gets "Door".
                    switch (_row["transaction_code"].ToString())
                    {
                        case "DEV100":
                            subNode.Header = ControlInvoker.GenerateCheckBoxHeader("Door1", _row["door_name"].ToString(), true, true, chk_Click);
                            break;
                        case "DEV105":
                            subNode.Header = ControlInvoker.GenerateCheckBoxHeader("Door", _row["door_name"].ToString(), true, true, chk_Click);
                            break;
                        default:
                            subNode.Header = ControlInvoker.GenerateCheckBoxHeader("Door", _row["door_name"].ToString(), true, true, chk_Click);
                            break;
                    }

                    // The fifth slot keeps the group id the door was loaded under, which Btn_OK
                    // passes to GetDoorGroupDesc.
                    subNode.Tag = new object[] { _row["iddoor"].ToString(), _row["door_name"].ToString(), _row["transaction_code"].ToString(), "Door", parentGroup };
                    subNode.IsExpanded = true;

                    subNode.ItemContainerStyle = FindResource("ChildContainerStyle") as Style;

                    // CheckIsDoorAdded also records the item in lstItemAdded, so the list matches
                    // the initial checks.
                    bool added = this.CheckIsDoorAdded(subNode, _row["iddoor"].ToString());

                    if (added)
                    {
                        Countselected++;
                        ControlInvoker.GenerateCheckBoxHeader(subNode, true);
                    }

                    // Every door is shown. One whose id is in dtAdded, or any door while selected
                    // is true, counts toward Countselected and is put in lstItemAdded.
                    parentNode.Items.Add(subNode);
                }

                // && binds before ||, so the test is (every door matched and there is at least one
                // door) or selected. Example: a group with 3 doors, 2 of them in dtAdded, is left
                // as it is; 3 of 3 checks it. This method only ever sets checked, and
                // CheckCurrentNode decides the final state afterwards.
                if (_table.Rows.Count == Countselected && _table.Rows.Count != 0 || selected)
                    ControlInvoker.GenerateCheckBoxHeader(parentNode, true);
            }
        }

        /// <summary>
        /// Builds the same door items as the two-argument overload. The only difference is the
        /// extra flag handed to GenerateCheckBoxHeader.
        /// </summary>
        protected void LoadDefaultDoorNode(TreeViewItem parentNode, string parentGroup, bool chkEnable)
        {
            int Countselected = 0;
            using (DataTable _table = clsFuncs.GetAllDoorByDoorGroup(parentGroup, true))
            {
                foreach (DataRow _row in _table.Rows)
                {
                    TreeViewItem subNode = new TreeViewItem();

                    switch (_row["transaction_code"].ToString())
                    {
                        case "DEV100":
                            subNode.Header = ControlInvoker.GenerateCheckBoxHeader("Door1", _row["door_name"].ToString(), true, true, chk_Click);
                            break;
                        case "DEV105":
                            subNode.Header = ControlInvoker.GenerateCheckBoxHeader("Door", _row["door_name"].ToString(), true, true, chk_Click);
                            break;
                        default:
                            // Only the default case passes chkEnable, so DEV100 and DEV105 doors
                            // always pass true.
                            subNode.Header = ControlInvoker.GenerateCheckBoxHeader("Door", _row["door_name"].ToString(), chkEnable, true, chk_Click);
                            break;
                    }

                    subNode.Tag = new object[] { _row["iddoor"].ToString(), _row["door_name"].ToString(), _row["transaction_code"].ToString(), "Door", parentGroup };
                    subNode.IsExpanded = true;

                    subNode.ItemContainerStyle = FindResource("ChildContainerStyle") as Style;

                    bool added = this.CheckIsDoorAdded(subNode, _row["iddoor"].ToString());
                    if (added)
                    {
                        Countselected++;
                        ControlInvoker.GenerateCheckBoxHeader(subNode, true);
                    }

                    parentNode.Items.Add(subNode);
                }

                if (_table.Rows.Count == Countselected && _table.Rows.Count != 0 || selected)
                    ControlInvoker.GenerateCheckBoxHeader(parentNode, true);
            }
        }
        /// <summary>
        /// Returns true, and adds node to lstItemAdded, when selected is set or some dtAdded row's
        /// column 0, trimmed, equals iddoor by ordinal comparison. Example: " 12 " matches "12",
        /// but "012" does not. Each call scans every row.
        /// </summary>
        protected bool CheckIsDoorAdded(TreeViewItem node, string iddoor)
        {
            if (selected)
            {
                lstItemAdded.Add(node);
                return true;
            }
            else
            {
                foreach (DataRow dtRow in dtAdded.Rows)
                {
                    if (dtRow[0].ToString().Trim().Equals(iddoor))
                    {
                        lstItemAdded.Add(node);
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Finds the item that holds the clicked checkbox, focuses it and marks the event handled,
        /// then spreads the new state. Any error is swallowed.
        /// </summary>
        protected void chk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem TagItem = Ingress.Classes.TreeViewControlHelper.FindParentTreeViewItem((DependencyObject)sender);

                if ((object)TagItem != null)
                {
                    TagItem.Focus();
                    e.Handled = true;

                    SelectDeselectAllChildItem(TagItem, sender as CheckBox);
                }
            }
            catch { }
        }
        /// <summary>
        /// IsChecked == true sends both false and null down the unchecking path. Checking adds the
        /// item if it is a door, checks all descendants, then lets CheckParentNode check ancestors
        /// that are now full. Unchecking removes the item, unchecks its descendants and unchecks
        /// every ancestor up to the root.
        /// </summary>
        protected void SelectDeselectAllChildItem(TreeViewItem parent, CheckBox chk)
        {
            if (chk.IsChecked == true)
            {
                if (!CheckItemAdded(parent) && ((object[])parent.Tag)[3].ToString() == "Door")
                    lstItemAdded.Add(parent);

                RecursiveSelectDeselectChild(parent, true);
                this.CheckParentNode(parent);
            }
            else
            {
                lstItemAdded.Remove(parent);
                RecursiveSelectDeselectChild(parent, false);

                this.RecursiveDeselectParent(parent);
            }


        }

        /// <summary>
        /// Visits every descendant depth-first. Only door items are added, each once because of
        /// CheckItemAdded. Remove is tried on every item and does nothing for one that isn't in the
        /// list.
        /// </summary>
        protected void RecursiveSelectDeselectChild(TreeViewItem parent, bool state)
        {
            foreach (TreeViewItem child in parent.Items)
            {
                if (state)
                {
                    if (!CheckItemAdded(child) && ((object[])child.Tag)[3].ToString() == "Door")
                        lstItemAdded.Add(child);
                }
                else
                {
                    lstItemAdded.Remove(child);
                }

                ControlInvoker.GenerateCheckBoxHeader(child, state);
                RecursiveSelectDeselectChild(child, state);
            }
        }

        /// <summary>
        /// The root's parent is the TreeView, not a TreeViewItem, so the climb ends at the root.
        /// </summary>
        protected void RecursiveDeselectParent(TreeViewItem node)
        {
            try
            {
                TreeViewItem parent = node.Parent as TreeViewItem;
                if ((object)parent != null)
                {
                    ControlInvoker.GenerateCheckBoxHeader(parent, false);
                    this.RecursiveDeselectParent(parent);
                }
            }
            catch { }
        }

        /// <summary>
        /// When selected is set, the item is checked without looking at its children. Otherwise it
        /// is checked only if it has children and every one passes IsNodeAllChecked, and it is
        /// explicitly unchecked in all other cases. That can override a check set by
        /// LoadDefaultDoorNode. Example: two full subgroups and one unchecked door give 2 of 3, so
        /// the item is unchecked.
        /// </summary>
        protected void CheckCurrentNode(TreeViewItem item)
        {
            try
            {
                if (selected)
                {
                    ControlInvoker.GenerateCheckBoxHeader(item, true);
                    return;
                }

                int countChecked = 0;

                foreach (TreeViewItem child in item.Items)
                {
                    if (ControlInvoker.IsNodeAllChecked(child))
                    {
                        countChecked++;
                    }
                }

                ControlInvoker.GenerateCheckBoxHeader(item, (countChecked == item.Items.Count) && item.Items.Count != 0);
            }
            catch { }
        }

        /// <summary>
        /// Climbs from child. Each ancestor whose children all pass is checked and the climb goes
        /// on. It stops at the first ancestor that fails, without changing that ancestor or
        /// anything above it.
        /// </summary>
        protected void CheckParentNode(TreeViewItem child)
        {
            try
            {
                TreeViewItem parent = child.Parent as TreeViewItem;
                if ((object)parent != null)
                {
                    int countChecked = 0;

                    foreach (TreeViewItem _child in parent.Items)
                    {
                        if (ControlInvoker.IsNodeAllChecked(_child))
                        {
                            countChecked++;
                        }
                    }
                    if ((countChecked == parent.Items.Count) && parent.Items.Count != 0 || selected)
                    {
                        ControlInvoker.GenerateCheckBoxHeader(parent, true);

                        this.CheckParentNode(parent);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Compares each list entry with item by reference, scanning the whole list in the worst
        /// case.
        /// </summary>
        protected bool CheckItemAdded(TreeViewItem item)
        {
            foreach (TreeViewItem itemTV in lstItemAdded)
            {
                if (itemTV == item)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The preview and bubbling right-button events share one args object. Marking it handled
        /// here also stops bubbling handlers that don't ask for handled events, while the item
        /// under the pointer gets focus.
        /// </summary>
        private void treeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem TagItem = Ingress.Defines.FindTreeViewItem(e.OriginalSource as DependencyObject);

            if ((object)TagItem != null)
            {
                TagItem.Focus();
                e.Handled = true;
            }
        }

        #region BUTTON...
        ///<summary>
        ///This method will handle when the user click the Btn_OK button
        ///</summary>
        private void Btn_OK(object sender, EventArgs e)
        {
            // When this returns true the click does nothing and the dialog stays open.
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // The count holds only door items, so checking a group that has no doors does not
                // satisfy this rule.
                if (MustSelectOne && lstItemAdded.Count == 0)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("106"), SystemSettings.SoftwareName,
                   MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                    return;
                }

                // This clears the caller's table before refilling it. If an exception follows, it
                // is logged, the dialog stays open and the table may be partly filled.
                dtAdded.Clear();
                doorName = string.Empty;

                TreeViewItem root = treeView.Items[0] as TreeViewItem;

                // When the whole tree is checked, dtAdded is left empty and AllSelected becomes
                // true. Callers must read AllSelected rather than count rows.
                if (ControlInvoker.IsNodeAllChecked(root))
                {
                    selected = true;
                    doorName = clsFuncs.PopulateMultilangual("Semua Pintu");
                }
                else
                {
                    // Rows follow the order in which items entered lstItemAdded: first the load
                    // order, then the order of clicks.
                    foreach (TreeViewItem itemTV in lstItemAdded)
                    {
                        if (((object[])itemTV.Tag)[3].ToString().Equals("Door"))
                        {
                            string iddoor = ((object[])itemTV.Tag)[0].ToString();
                            string name = ((object[])itemTV.Tag)[1].ToString();
                            string group = GetDoorGroupDesc(((object[])itemTV.Tag)[4].ToString(), dtGroup);

                            // Example: doors A then B give "A, B, " before RemoveLastChar trims
                            // the end.
                            doorName += name + ", ";
                            dtAdded.Rows.Add(new string[] { iddoor, name, group });
                        }
                    }
                    selected = false;

                    doorName = clsCommon.RemoveLastChar(doorName, 1);
                }   

                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Failed to select the item", "btnOk_Click()", ex.ToString());
            }
        }

        /// <summary>
        /// "" and "0" return "" without scanning. Otherwise each row's first column is compared
        /// with doorGroup and the second column of the first match is returned. No match, or any
        /// exception such as a null table, gives "".
        /// </summary>
        protected string GetDoorGroupDesc(string doorGroup, DataTable dtGroup)
        {
            if (doorGroup == "" || doorGroup == "0")
            {
                return "";
            }
            else
            {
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

        }
        ///<summary>
        ///This method will handle when the user click the Btn_Cancel button
        ///</summary>
        private void Btn_Cancel(object sender, EventArgs e)
        {
            // Only the name is cleared. dtAdded is untouched, so DoorInfo still returns the rows
            // that were passed in, and AllSelected is false.
            doorName = string.Empty;
            this.DialogResult = false;
            Close();
        }

        #endregion

        #region EVENTS METHOD...
        ///<summary>
        ///This method will handle when the screen is closing
        ///</summary>
        private void wDoorMap_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        #endregion

        #region RETURN OUTPUT
        /// <summary>
        /// Returns the same table object the constructor received, refilled by Btn_OK.
        /// </summary>
        public DataTable DoorInfo
        {
            get { return dtAdded; }
        }

        public string DoorName
        {
            get { return doorName; }
        }

        /// <summary>
        /// True only after OK was pressed with the whole tree checked.
        /// </summary>
        public bool AllSelected
        {
            get { return selected; }
        }
        #endregion
    }
}

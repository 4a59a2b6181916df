/*
 * Shows a modal picker where the user ticks emergency doors in a checkbox tree built from door
 * groups, then returns the chosen doors to the caller. The constructor stores the caller's door
 * table and flags, disables the controls and starts a background load of emergency doors and door
 * groups. When the load completes, GenerateTreeView builds the tree with groups before doors,
 * pre-checking doors found in the caller's table. Checkbox clicks cascade check state down to
 * descendants and up to ancestors while keeping selectedItems in step. OK turns the root's state
 * or selectedItems into DoorInfo, DoorName and AllSelected.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wEmergencyDoor.xaml
    /// </summary>
    public partial class wEmergencyDoor : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Tree items counted as chosen. CheckIsDoorAdded fills it while the tree is built, click
        /// handling adds and removes entries, and btnOK reads it in list order.
        /// </summary>
        private List<TreeViewItem> selectedItems;
        /// <summary>
        /// The same DataTable instance the caller passed in, so clearing and refilling it in btnOK
        /// changes the caller's table. Its first column is matched against door ids to pre-check
        /// doors.
        /// </summary>
        private DataTable dtDoorInfo;
        /// <summary>
        /// Filled on the worker thread. It is read by the group builder, and again by
        /// GetDoorGroupDesc when OK is pressed.
        /// </summary>
        private DataTable dtDoorGroup;
        /// <summary>
        /// Filled on the worker thread; every door node is selected from this table by its group
        /// value.
        /// </summary>
        private DataTable dtEmergencyDoor;
        private string strDoorName;
        /// <summary>
        /// Starts as the caller's flag, which makes every door pre-checked during the build. It is
        /// reset to false once the tree exists, and btnOK sets it from the root's check state.
        /// </summary>
        private bool allSelected;
        /// <summary>
        /// When true, btnOK refuses to close while selectedItems is empty.
        /// </summary>
        private bool mustSelectOne;

        /// <summary>
        /// Field defaults are assigned before the try, so the object stays consistent even if
        /// InitializeComponent or the setup throws. Any exception from that setup is swallowed.
        /// </summary>
        public wEmergencyDoor(DataTable dt, string doorName, bool selected, bool MustSelectOne)
        {
            selectedItems = new List<TreeViewItem>();
            dtDoorInfo = new DataTable();
            dtDoorGroup = null;
            dtEmergencyDoor = null;
            strDoorName = string.Empty;
            allSelected = false;
            mustSelectOne = false;
            try
            {
                InitializeComponent();
                TreeViewHelpers.ControlInvoker.ApplyWindowSettings(this);
                allSelected = selected;
                mustSelectOne = MustSelectOne;
                dtDoorInfo = dt;
                strDoorName = doorName;
                PopulatedMultilangual();
                // Controls stay disabled until worker_RunWorkerCompleted, so no click can reach a
                // tree that has not been built yet.
                EnableControl(false);
                // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised back on the UI
                // thread that started the worker, which is where GenerateTreeView must run.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Toggles the tree and both buttons together.
        /// </summary>
        protected void EnableControl(bool isenabled)
        {
            treeView.IsEnabled = isenabled;
            btnCancel.IsEnabled = isenabled;
            btnOK.IsEnabled = isenabled;
        }

        /// <summary>
        /// Sets the localized window title and button captions. Any failure leaves the defaults
        /// from the XAML.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            try
            {
                base.Title = AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(994504));
                btnOK.Content = AppLib.lib.clsLanguage.Label_OK;
                btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the tree from scratch under one root node. Group branches are added first, then
        /// the doors whose group value equals a fixed resource string are attached directly to the
        /// root. The root's own check state is settled last.
        /// </summary>
        protected void GenerateTreeView()
        {
            try
            {
                Style treeStyle = base.FindResource(StringResources.StringResources.GetString2(994530)) as Style;
                treeView.Items.Clear();
                TreeViewItem root = new TreeViewItem();
                root.Header = TreeViewHelpers.ControlInvoker.CreateCheckBoxHeader(StringResources.StringResources.GetString2(994548), AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(994638)), true, true, new RoutedEventHandler(chk_Click));
                // Every node's Tag is a four-element array. btnOK reads index 0 as the door id,
                // index 1 as the name and index 2 as the group key, and index 3 is a kind marker
                // compared against resource strings.
                root.Tag = new object[] { StringResources.StringResources.GetString2(994652), StringResources.StringResources.GetString2(994658), null, StringResources.StringResources.GetString2(994670) };
                root.ItemContainerStyle = treeStyle;
                root.IsExpanded = true;
                // Both calls use the same styles and click handler, so group and door nodes behave
                // alike. Doors added here sit after the group nodes in the root's Items.
                LoadDefaultCreateDoorGroupNode(dtEmergencyDoor, root, treeStyle);
                LoadDefaultCreateDoorNode(dtEmergencyDoor, root, treeStyle, StringResources.StringResources.GetString2(994694));
                treeView.ItemContainerStyle = treeStyle;
                treeView.Items.Add(root);
                // Runs after all children exist, so the root is checked only when it has children
                // and every one of them is checked, or when allSelected is set.
                CheckCurrentNode(root);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, StringResources.StringResources.GetString2(994700), StringResources.StringResources.GetString2(994748), ex.ToString());
            }
        }

        /// <summary>
        /// Builds the top-level group nodes. dtDoorGroup is placed in a DataSet so a self-relation
        /// between two of its columns can be declared, which is what GetChildRows in
        /// RecursivelyPopulate follows. Only rows with a null parent column start a branch. When
        /// the user-role setting matches, the whole branch is shown. Otherwise a group and each of
        /// its sub-groups are kept only if found in the user's door-group table.
        /// </summary>
        protected void LoadDefaultCreateDoorGroupNode(DataTable dtDoor, TreeViewItem parentNode, Style treeStyle)
        {
            using (DataSet ds = new DataSet())
            {
                // A DataTable can belong to a single DataSet. This call adds the loaded group
                // table to the local set.
                ds.Tables.Add(dtDoorGroup);
                ds.Relations.Add(StringResources.StringResources.GetString2(994812), ds.Tables[0].Columns[StringResources.StringResources.GetString2(994840)], ds.Tables[0].Columns[StringResources.StringResources.GetString2(994848)]);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if (row.IsNull(StringResources.StringResources.GetString2(994868)))
                    {
                        // Both branches skip rows whose column equals the same excluded resource
                        // value. They differ only in whether the user-role setting allows every
                        // group.
                        if (row[StringResources.StringResources.GetString2(994888)].ToString() != StringResources.StringResources.GetString2(994896) && AppLib.IngressLib.SystemSettings.UserRoleDoorGroup == StringResources.StringResources.GetString2(994902))
                        {
                            TreeViewItem groupNode = new TreeViewItem();
                            groupNode.Header = TreeViewHelpers.ControlInvoker.CreateCheckBoxHeader(StringResources.StringResources.GetString2(994908), row[StringResources.StringResources.GetString2(995004)].ToString(), true, true, new RoutedEventHandler(chk_Click));
                            groupNode.Tag = new object[] { row[StringResources.StringResources.GetString2(995018)].ToString(), row[StringResources.StringResources.GetString2(995026)].ToString(), row[StringResources.StringResources.GetString2(995040)].ToString(), StringResources.StringResources.GetString2(995060) };
                            groupNode.IsExpanded = true;
                            groupNode.ItemContainerStyle = treeStyle;
                            parentNode.Items.Add(groupNode);
                            RecursivelyPopulate(dtDoor, row, groupNode, treeStyle);
                        }
                        else if (row[StringResources.StringResources.GetString2(995084)].ToString() != StringResources.StringResources.GetString2(995092))
                        {
                            // The user's group table is fetched again for each top-level row that
                            // reaches this branch, and only for the lifetime of this block.
                            using (DataTable dtUserDoorGroup = AppLib.lib.clsFuncs.GetTable_DoorGroup())
                            {
                                // The filter expression is built by placing the row's value
                                // between two resource strings. If no user group matches, the
                                // whole branch, including its sub-groups, is left out.
                                DataRow[] found = dtUserDoorGroup.Select(StringResources.StringResources.GetString2(995098) + row[StringResources.StringResources.GetString2(995114)]?.ToString() + StringResources.StringResources.GetString2(995122));
                                if (found.Length != 0)
                                {
                                    TreeViewItem groupNode = new TreeViewItem();
                                    groupNode.Header = TreeViewHelpers.ControlInvoker.CreateCheckBoxHeader(StringResources.StringResources.GetString2(995128), row[StringResources.StringResources.GetString2(995224)].ToString(), true, true, new RoutedEventHandler(chk_Click));
                                    groupNode.Tag = new object[] { row[StringResources.StringResources.GetString2(995238)].ToString(), row[StringResources.StringResources.GetString2(995246)].ToString(), row[StringResources.StringResources.GetString2(995260)].ToString(), StringResources.StringResources.GetString2(995280) };
                                    groupNode.IsExpanded = true;
                                    groupNode.ItemContainerStyle = treeStyle;
                                    parentNode.Items.Add(groupNode);
                                    RecursivelyPopulate(dtUserDoorGroup, dtDoor, row, groupNode, treeStyle);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the group hierarchy depth-first. Child group nodes are added first, then this
        /// group's own doors, and finally the group's check state is derived from what was added.
        /// For example, a group holding two pre-checked doors ends up checked. A group with no
        /// children and no doors stays unchecked because its item count is zero.
        /// </summary>
        protected void RecursivelyPopulate(DataTable dtDoor, DataRow dbRow, TreeViewItem node, Style treeStyle)
        {
            foreach (DataRow childRow in dbRow.GetChildRows(StringResources.StringResources.GetString2(995304)))
            {
                TreeViewItem childNode = new TreeViewItem();
                childNode.Header = TreeViewHelpers.ControlInvoker.CreateCheckBoxHeader(StringResources.StringResources.GetString2(995332), childRow[StringResources.StringResources.GetString2(995428)].ToString(), true, true, new RoutedEventHandler(chk_Click));
                childNode.Tag = new object[] { childRow[StringResources.StringResources.GetString2(995442)].ToString(), childRow[StringResources.StringResources.GetString2(995450)].ToString(), childRow[StringResources.StringResources.GetString2(995464)].ToString(), StringResources.StringResources.GetString2(995484) };
                childNode.IsExpanded = true;
                childNode.ItemContainerStyle = treeStyle;
                node.Items.Add(childNode);
                RecursivelyPopulate(dtDoor, childRow, childNode, treeStyle);
            }
            LoadDefaultCreateDoorNode(dtDoor, node, treeStyle, dbRow[StringResources.StringResources.GetString2(995508)].ToString());
            CheckCurrentNode(node);
        }

        /// <summary>
        /// Same walk as the other overload, but each child group is kept only if the user's group
        /// table has a match for it. A skipped group hides its entire subtree. This overload does
        /// not call CheckCurrentNode, so a group's check state comes only from the end of
        /// LoadDefaultCreateDoorNode.
        /// </summary>
        protected void RecursivelyPopulate(DataTable dTableDoorGroup, DataTable dtDoor, DataRow dbRow, TreeViewItem node, Style treeStyle)
        {
            foreach (DataRow childRow in dbRow.GetChildRows(StringResources.StringResources.GetString2(995516)))
            {
                DataRow[] found = dTableDoorGroup.Select(StringResources.StringResources.GetString2(995544) + childRow[StringResources.StringResources.GetString2(995560)]?.ToString() + StringResources.StringResources.GetString2(995568));
                if (found.Length != 0)
                {
                    TreeViewItem childNode = new TreeViewItem();
                    childNode.Header = TreeViewHelpers.ControlInvoker.CreateCheckBoxHeader(StringResources.StringResources.GetString2(995574), childRow[StringResources.StringResources.GetString2(995670)].ToString(), true, true, new RoutedEventHandler(chk_Click));
                    childNode.Tag = new object[] { childRow[StringResources.StringResources.GetString2(995684)].ToString(), childRow[StringResources.StringResources.GetString2(995692)].ToString(), childRow[StringResources.StringResources.GetString2(995706)].ToString(), StringResources.StringResources.GetString2(995726) };
                    childNode.IsExpanded = true;
                    childNode.ItemContainerStyle = treeStyle;
                    node.Items.Add(childNode);
                    RecursivelyPopulate(dTableDoorGroup, dtDoor, childRow, childNode, treeStyle);
                }
            }
            LoadDefaultCreateDoorNode(dtDoor, node, treeStyle, dbRow[StringResources.StringResources.GetString2(995750)].ToString());
        }

        /// <summary>
        /// Adds a node for each door whose group value equals parentGroup. The header's first
        /// argument depends on the door-type column, which has two matched values plus a fallback.
        /// After the loop the parent is checked if allSelected is set, or if at least one door was
        /// found and every item under the parent is checked. Those items include child group nodes
        /// added earlier.
        /// </summary>
        protected void LoadDefaultCreateDoorNode(DataTable dtDoor, TreeViewItem parentNode, Style treeStyle, string parentGroup)
        {
            int checkedCount = 0;
            DataRow[] doors = dtDoor.Select(StringResources.StringResources.GetString2(995758) + parentGroup + StringResources.StringResources.GetString2(995784));
            foreach (DataRow door in doors)
            {
                TreeViewItem doorNode = new TreeViewItem();
                string doorType = door[StringResources.StringResources.GetString2(995790)].ToString();
                if (doorType == StringResources.StringResources.GetString2(995810))
                {
                    doorNode.Header = TreeViewHelpers.ControlInvoker.CreateCheckBoxHeader(StringResources.StringResources.GetString2(995822), door[StringResources.StringResources.GetString2(995934)].ToString(), true, true, new RoutedEventHandler(chk_Click));
                }
                else if (doorType == StringResources.StringResources.GetString2(995816))
                {
                    doorNode.Header = TreeViewHelpers.ControlInvoker.CreateCheckBoxHeader(StringResources.StringResources.GetString2(995946), door[StringResources.StringResources.GetString2(996052)].ToString(), true, true, new RoutedEventHandler(chk_Click));
                }
                else
                {
                    doorNode.Header = TreeViewHelpers.ControlInvoker.CreateCheckBoxHeader(StringResources.StringResources.GetString2(996064), door[StringResources.StringResources.GetString2(996154)].ToString(), true, true, new RoutedEventHandler(chk_Click));
                }
                doorNode.Tag = new object[] { door[StringResources.StringResources.GetString2(996166)].ToString(), door[StringResources.StringResources.GetString2(996182)].ToString(), door[StringResources.StringResources.GetString2(996194)].ToString(), StringResources.StringResources.GetString2(996216) };
                doorNode.IsExpanded = true;
                doorNode.ItemContainerStyle = treeStyle;
                // Has a side effect: when it returns true, it has already appended doorNode to
                // selectedItems.
                bool isAdded = CheckIsDoorAdded(doorNode, door[StringResources.StringResources.GetString2(996228)].ToString());
                if (isAdded)
                {
                    checkedCount++;
                    // The door starts checked only when it was pre-selected. Unmatched doors keep
                    // the default state from CreateCheckBoxHeader.
                    Ingress.Classes.TreeViewControlHelper.SetChecked(doorNode, isAdded);
                }
                parentNode.Items.Add(doorNode);
            }
            if (allSelected)
            {
                Ingress.Classes.TreeViewControlHelper.SetChecked(parentNode, true);
            }
            else if (doors.Length != 0)
            {
                foreach (TreeViewItem item in parentNode.Items)
                {
                    if (!TreeViewHelpers.ControlInvoker.IsChecked(item))
                    {
                        // Leaving the method here keeps the parent's state unchanged. For example,
                        // one unchecked sub-group plus two checked doors leaves the parent as it
                        // was.
                        return;
                    }
                }
                Ingress.Classes.TreeViewControlHelper.SetChecked(parentNode, true);
            }
        }

        /// <summary>
        /// With allSelected every door counts as chosen. Otherwise the method scans dtDoorInfo rows
        /// and compares the trimmed first column with iddoor, which is not trimmed. A match also
        /// records the node in selectedItems, so calling this twice for one node lists it twice.
        /// </summary>
        protected bool CheckIsDoorAdded(TreeViewItem node, string iddoor)
        {
            if (allSelected)
            {
                selectedItems.Add(node);
                return true;
            }
            foreach (DataRow row in dtDoorInfo.Rows)
            {
                if (row[0].ToString().Trim().Equals(iddoor))
                {
                    selectedItems.Add(node);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The click comes from the header's CheckBox, so the owning TreeViewItem is found by
        /// walking up from it. Marking the event handled stops the routed Click from bubbling to
        /// outer items.
        /// </summary>
        protected void chk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem item = Ingress.Classes.TreeViewControlHelper.FindParentTreeViewItem((DependencyObject)sender);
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
        /// Reads the CheckBox's new state after the click. On checking, descendants are checked
        /// before CheckParentNode runs, so each ancestor's count already sees them. On unchecking,
        /// every ancestor is unchecked as well, since none of them is fully selected any more.
        /// </summary>
        protected void SelectDeselectAllChildItem(TreeViewItem parent, CheckBox chk)
        {
            if (chk.IsChecked == true)
            {
                // Only nodes whose kind marker matches the resource value are listed. Other nodes,
                // such as groups, are only ticked visually.
                if (!CheckItemAdded(parent) && ((object[])parent.Tag)[3].ToString() == StringResources.StringResources.GetString2(996244)) selectedItems.Add(parent);
                RecursiveSelectDeselectChild(parent, true);
                CheckParentNode(parent);
            }
            else
            {
                selectedItems.Remove(parent);
                RecursiveSelectDeselectChild(parent, false);
                RecursiveDeselectParent(parent);
            }
        }

        /// <summary>
        /// Applies the state to the whole subtree depth-first. Every descendant gets SetChecked,
        /// but only nodes with the matching kind marker are added to selectedItems; removal applies
        /// to any node.
        /// </summary>
        protected void RecursiveSelectDeselectChild(TreeViewItem parent, bool state)
        {
            foreach (TreeViewItem child in parent.Items)
            {
                if (state)
                {
                    if (!CheckItemAdded(child) && ((object[])child.Tag)[3].ToString() == StringResources.StringResources.GetString2(996256)) selectedItems.Add(child);
                }
                else
                {
                    selectedItems.Remove(child);
                }
                Ingress.Classes.TreeViewControlHelper.SetChecked(child, state);
                RecursiveSelectDeselectChild(child, state);
            }
        }

        /// <summary>
        /// Unchecks each ancestor up to the root. The root's Parent is the TreeView itself, so the
        /// cast yields null there and the recursion stops.
        /// </summary>
        protected void RecursiveDeselectParent(TreeViewItem node)
        {
            try
            {
                TreeViewItem parent = node.Parent as TreeViewItem;
                if (parent != null)
                {
                    Ingress.Classes.TreeViewControlHelper.SetChecked(parent, false);
                    RecursiveDeselectParent(parent);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the node checked when allSelected is set. Otherwise it is checked only when it has
        /// children and all of them are checked: three of three gives true, two of three gives
        /// false, and zero children gives false.
        /// </summary>
        protected void CheckCurrentNode(TreeViewItem item)
        {
            try
            {
                if (allSelected)
                {
                    Ingress.Classes.TreeViewControlHelper.SetChecked(item, true);
                    return;
                }
                int checkedCount = 0;
                foreach (TreeViewItem child in item.Items)
                {
                    if (TreeViewHelpers.ControlInvoker.IsChecked(child))
                    {
                        checkedCount++;
                    }
                }
                Ingress.Classes.TreeViewControlHelper.SetChecked(item, checkedCount == item.Items.Count && item.Items.Count != 0);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves upward one level at a time. It checks the parent and continues only while each
        /// level becomes fully checked, and it stops at the first parent that is not full without
        /// unchecking it. allSelected is already false by the time clicks are possible, so only the
        /// count decides.
        /// </summary>
        protected void CheckParentNode(TreeViewItem child)
        {
            try
            {
                TreeViewItem parent = child.Parent as TreeViewItem;
                if (parent != null)
                {
                    int checkedCount = 0;
                    foreach (TreeViewItem item in parent.Items)
                    {
                        if (TreeViewHelpers.ControlInvoker.IsChecked(item))
                        {
                            checkedCount++;
                        }
                    }
                    if ((checkedCount == parent.Items.Count && parent.Items.Count != 0) || allSelected)
                    {
                        Ingress.Classes.TreeViewControlHelper.SetChecked(parent, true);
                        CheckParentNode(parent);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A linear scan by reference, used to keep a clicked node from being added twice.
        /// </summary>
        protected bool CheckItemAdded(TreeViewItem item)
        {
            foreach (TreeViewItem added in selectedItems)
            {
                if (added == item) return true;
            }
            return false;
        }

        /// <summary>
        /// Focuses the item under the pointer on right-click and consumes the event, so the tree's
        /// default handling does not run.
        /// </summary>
        private void treeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = TreeViewHelpers.ControlInvoker.VisualUpwardSearch(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                item.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns without closing when MainWindow reports a server configuration change. A
        /// validation failure shows a message and keeps the dialog open; any other exception is
        /// logged, and the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
            try
            {
                if (mustSelectOne && selectedItems.Count == 0)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(996268)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Window);
                    return;
                }
                // The caller's table is emptied before it is refilled, so DoorInfo holds only this
                // confirmation's result.
                if (dtDoorInfo != null && dtDoorInfo.Rows.Count > 0)
                {
                    dtDoorInfo.Clear();
                }
                strDoorName = string.Empty;
                // The tree always has a single root at index 0 once GenerateTreeView has
                // succeeded.
                TreeViewItem root = treeView.Items[0] as TreeViewItem;
                // A checked root means every door. DoorInfo stays empty in that case, and DoorName
                // becomes a localized resource text instead of a list of names.
                if (TreeViewHelpers.ControlInvoker.IsChecked(root))
                {
                    allSelected = true;
                    strDoorName = AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(996312));
                }
                else
                {
                    foreach (TreeViewItem item in selectedItems)
                    {
                        // Only entries with the door kind marker produce rows. Groups recorded in
                        // selectedItems are skipped.
                        if (((object[])item.Tag)[3].ToString().Equals(StringResources.StringResources.GetString2(996324)))
                        {
                            string doorId = ((object[])item.Tag)[0].ToString();
                            string doorName = ((object[])item.Tag)[1].ToString();
                            string groupDesc = GetDoorGroupDesc(((object[])item.Tag)[2].ToString(), dtDoorGroup);
                            // Each name is followed by a resource separator string, and
                            // RemoveLastChar with 1 is applied after the loop to trim the end of
                            // the joined text.
                            strDoorName = strDoorName + doorName + StringResources.StringResources.GetString2(996336);
                            // The three values must fit the column layout of the table the caller
                            // supplied.
                            dtDoorInfo.Rows.Add(new object[] { doorId, doorName, groupDesc });
                        }
                    }
                    allSelected = false;
                    strDoorName = AppLib.lib.clsCommon.RemoveLastChar(strDoorName, 1);
                }
                base.DialogResult = true;
                base.Close();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, StringResources.StringResources.GetString2(996344), StringResources.StringResources.GetString2(996374), ex.ToString());
            }
        }

        /// <summary>
        /// Returns "" for an empty key or a key equal to a fixed resource value. Otherwise it
        /// returns column 1 of the first row whose column 0 equals the key. A missing key or an
        /// exception while scanning also gives "".
        /// </summary>
        protected string GetDoorGroupDesc(string doorGroup, DataTable dtGroup)
        {
            if (doorGroup == "" || doorGroup == StringResources.StringResources.GetString2(996426))
            {
                return "";
            }
            try
            {
                foreach (DataRow row in dtGroup.Rows)
                {
                    if (row[0].ToString() == doorGroup)
                    {
                        return row[1].ToString();
                    }
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Clears DoorName and returns false, so the caller sees no new selection. The caller's
        /// table is left as it was.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            strDoorName = string.Empty;
            base.DialogResult = false;
            base.Close();
        }

        // DataTable Door Information
        public System.Data.DataTable DoorInfo
        {
            // After OK this is the rebuilt selection, or an empty table when the root was checked.
            get
            {
                return dtDoorInfo;
            }
        }

        // Door Name
        public string DoorName
        {
            // After OK this is either the localized all-doors text or the joined door names; after
            // Cancel it is empty.
            get
            {
                return strDoorName;
            }
        }

        // True if all door selected
        public bool AllSelected
        {
            // True only after OK was pressed with the root checked.
            get
            {
                return allSelected;
            }
        }

        /// <summary>
        /// Runs off the UI thread and touches only the two data fields, never a control.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            dtEmergencyDoor = AppLib.Data.Function.GetAllEmergencyDoor();
            dtDoorGroup = AppLib.lib.clsFuncs.GetAllDoorGroup(false);
        }

        /// <summary>
        /// Runs on the UI thread. The tree is built first, while the constructor's allSelected
        /// value still drives pre-checking; allSelected and strDoorName are reset only afterwards,
        /// and then the controls are enabled. Any exception during the build is logged by
        /// GenerateTreeView.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            GenerateTreeView();
            allSelected = false;
            strDoorName = string.Empty;
            EnableControl(true);
            base.Cursor = Cursors.Arrow;
        }
    }
}

/*
 * Shows a dialog where the user picks departments from a checkbox tree and returns the choice
 * through DeptInfo, DeptName and AllSelected. The constructor loads every department on a
 * background worker. The completion handler then calls GenerateTreeView, which builds an "all"
 * root whose subtree follows the PartFK-to-DepartmentPK hierarchy and pre-checks departments found
 * in the caller's table. Checkbox clicks pass through chk_Click to helpers that check or clear a
 * whole subtree, update ancestors and keep selectedItemList in step with the visible checks. OK
 * writes the list back into the caller's table and a comma-separated name string; Cancel leaves
 * that table untouched.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using TreeViewHelpers;

namespace Ingress.reports.popup
{
    public partial class wDepartment : DXWindow
    {
        #region Variables
        /// <summary>
        /// Tree items currently counted as chosen. Pre-selection during the build and checkbox
        /// clicks fill it, and btnOk_Click reads it. Only items whose Tag[3] is "00000000" become
        /// output rows.
        /// </summary>
        private List<TreeViewItem> selectedItemList = new List<TreeViewItem>();
        /// <summary>
        /// The caller's table, held by reference. Its DepartmentPK column drives pre-selection, and
        /// on OK it is cleared and refilled, so DeptInfo returns the same object the constructor
        /// received.
        /// </summary>
        private DataTable departmentTable = new DataTable();
        /// <summary>
        /// Every department, loaded on the background worker. It stays null until that worker
        /// completes, so the tree can only be built from the completion handler.
        /// </summary>
        private DataTable dtDept = null;
        private string deptName = string.Empty;
        /// <summary>
        /// While the tree is being built, true makes every node checked regardless of the caller's
        /// table. It is reset to false once the tree exists, and OK sets it again only when the
        /// root is checked.
        /// </summary>
        private bool allSel = false;
        /// <summary>
        /// When true, OK refuses to close while selectedItemList is empty.
        /// </summary>
        private bool mustSelectOne = false;

        /// <summary>
        /// Meant to be read after the dialog closes; it is the same DataTable instance that was
        /// passed in.
        /// </summary>
        public DataTable DeptInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return departmentTable; }
        }

        public string DeptName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return deptName; }
        }

        public bool AllSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return allSel; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The window opens with the tree and both buttons disabled, and they are enabled only when
        /// the department load finishes. Any exception during setup is swallowed, leaving the
        /// window in whatever state it reached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public wDepartment(DataTable dt, string deptName, bool selected, bool MustSelectOne)
        {
            try
            {
                InitializeComponent();
                ControlInvoker.ApplyWindowSettings(this);

                allSel = selected;
                mustSelectOne = MustSelectOne;
                departmentTable = dt;
                this.deptName = deptName;

                //== Populate Multilangual ==//
                PopulatedMultilangual();

                EnableControl(false);
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    // Runs off the UI thread, so this step only fetches data; all tree work waits
                    // for the completion handler.
                    bw.DoWork += (s, e) => dtDept = clsFuncs.GetAllDepartment();
                    // Raised back on the UI thread, where creating and checking tree items is
                    // allowed.
                    bw.RunWorkerCompleted += (s, e) =>
                    {
                        GenerateTreeView();
                        // allSel and deptName only steer the initial checks. Clearing them here
                        // makes later clicks work from the real checkbox state, and OK rebuilds
                        // deptName from scratch.
                        allSel = false;
                        this.deptName = string.Empty;
                        EnableControl(true);
                        Cursor = System.Windows.Input.Cursors.Arrow;
                    };

                    bw.RunWorkerAsync();
                }
            }
            catch { }
        }
        #endregion

        #region Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void EnableControl(bool isenabled)
        {
            treeView.IsEnabled = isenabled;
            btnCancel.IsEnabled = isenabled;
            btnOK.IsEnabled = isenabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PopulatedMultilangual()
        {
            // A failed label lookup is swallowed, and the window keeps its default captions.
            try
            {
                this.Title = clsFuncs.PopulateMultilangual("5002");
                btnOK.Content = clsLanguage.Label_OK;
                btnCancel.Content = clsLanguage.Label_Cancel;
            }
            catch { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GenerateTreeView()
        {
            Style treeStyle = null;
            try
            {
                // FindResource throws when the style is missing; the catch below logs the error
                // and no tree is built.
                treeStyle = this.FindResource("CheckBoxItemStyle") as Style;

                treeView.Items.Clear();
                TreeViewItem tv = new TreeViewItem();
                tv.Header = ControlInvoker.GenerateCheckBoxHeader("-1", clsFuncs.PopulateMultilangual("1011"), true, true, chk_Click);
                // Every node uses this Tag layout: [0] PartFK, [1] DepartmentPK, [2] DeptCode, [3]
                // the "00000000" marker that the select helpers and OK test for. The root's [1] is
                // "ALL", so the root is only ever the parent in SetTreeViewCheck and never one of
                // the items it converts to int.
                tv.Tag = new object[] { "-1", "ALL", null, "00000000" };
                tv.ItemContainerStyle = treeStyle;
                tv.IsExpanded = true;

                // The subtree is built first, so the pre-checks and CheckCurrentNode below see
                // finished children.
                LoadDefaultCreateDepartmentNode(dtDept, tv, treeStyle);
                SetTreeViewCheck(dtDept, tv, treeStyle, "-1");
                treeView.ItemContainerStyle = treeStyle;
                treeView.Items.Add(tv);

                // The root ends up checked only if every direct child is checked, or if allSel is
                // set.
                CheckCurrentNode(tv);
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Department", "wDepartment : GenerateTreeView()", ex.ToString());
            }
        }

        /// <summary>
        /// Attaches top-level departments (null PartFK) under the root. The self-relation
        /// DeptMaster links DepartmentPK to PartFK, so GetChildRows can walk the hierarchy. Users
        /// with the role value tested below get each top-level row whose DeptCode is not "-1", with
        /// its full subtree. Any other top-level row whose DepartmentPK is not "-1" is added only
        /// if it appears in clsFuncs.GetTable_Department(), and its descendants are filtered by the
        /// same table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LoadDefaultCreateDepartmentNode(DataTable dtDept, TreeViewItem parentNode, Style treeStyle)
        {
            using (DataSet dsDepartment = new DataSet())
            {
                dsDepartment.Tables.Add(dtDept);
                // Both columns must live in one DataSet to define the relation, so the table is
                // added to this set first.
                dsDepartment.Relations.Add("DeptMaster", dsDepartment.Tables[0].Columns["DepartmentPK"], dsDepartment.Tables[0].Columns["PartFK"]);

                foreach (DataRow dbRow in dsDepartment.Tables[0].Rows)
                {
                    if (dbRow.IsNull("PartFK"))
                    {
                        TreeViewItem tvi = new TreeViewItem();
                        if (dbRow["DeptCode"].ToString() != "-1" &&
                            SystemSettings.UserRoleDepartment == "0000000001")
                        {
                            tvi.Header = ControlInvoker.GenerateCheckBoxHeader("DEP_", dbRow["DeptCode"].ToString(), true, true, chk_Click);
                            tvi.Tag = new object[] { dbRow["PartFK"].ToString(), dbRow["DepartmentPK"].ToString(), dbRow["DeptCode"].ToString(), "00000000" };
                            tvi.IsExpanded = true;
                            tvi.ItemContainerStyle = treeStyle;
                            parentNode.Items.Add(tvi);
                            RecursivelyPopulate(dtDept, dbRow, tvi, treeStyle);
                        }
                        else if (dbRow["DepartmentPK"].ToString() != "-1")
                        {
                            // Fetched again for each top-level row that reaches this branch; its
                            // rows decide which departments in this branch appear.
                            using (DataTable dtAssigneDepartment = clsFuncs.GetTable_Department())
                            {
                                // The filter string is built from the raw key; for example,
                                // DepartmentPK 12 gives "DepartmentPK=12".
                                DataRow[] rowDepartment = dtAssigneDepartment.Select("DepartmentPK=" + dbRow["DepartmentPK"]?.ToString() + "");

                                if (rowDepartment.Length > 0)
                                {
                                    tvi.Header = ControlInvoker.GenerateCheckBoxHeader("DEP_", dbRow["DeptCode"].ToString(), true, true, chk_Click);
                                    tvi.Tag = new object[] { dbRow["PartFK"].ToString(), dbRow["DepartmentPK"].ToString(), dbRow["DeptCode"].ToString(), "00000000" };
                                    tvi.IsExpanded = true;
                                    tvi.ItemContainerStyle = treeStyle;
                                    parentNode.Items.Add(tvi);
                                    RecursivelyPopulate(dtAssigneDepartment, dtDept, dbRow, tvi, treeStyle);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds every child of dbRow under node, depth first, then pre-checks node's direct
        /// children and derives node's own check from them. The parent's SetTreeViewCheck runs only
        /// after this call returns. So a leaf is first unchecked here (0 children gives false) and
        /// may then be checked by its parent's pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RecursivelyPopulate(DataTable dtDepartment, DataRow dbRow, TreeViewItem node, Style treeStyle)
        {
            foreach (DataRow dr in dbRow.GetChildRows("DeptMaster"))
            {
                TreeViewItem childItem = new TreeViewItem();
                childItem.Header = ControlInvoker.GenerateCheckBoxHeader("DEP_", dr["DeptCode"].ToString(), true, true, chk_Click);
                childItem.Tag = new object[] { dr["PartFK"].ToString(), dr["DepartmentPK"].ToString(), dr["DeptCode"].ToString(), "00000000" };
                childItem.IsExpanded = true;
                childItem.ItemContainerStyle = treeStyle;
                node.Items.Add(childItem);
                RecursivelyPopulate(dtDepartment, dr, childItem, treeStyle);
            }
            SetTreeViewCheck(dtDepartment, node, treeStyle, dbRow["DepartmentPK"].ToString());
            CheckCurrentNode(node);
        }

        /// <summary>
        /// Filtered variant: a child is added only if its DepartmentPK appears in dTableDept, and a
        /// skipped child takes its whole subtree with it. Unlike the other overload, it does not
        /// recompute node's check from its children afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RecursivelyPopulate(DataTable dTableDept, DataTable dtDepartment, DataRow dbRow, TreeViewItem node, Style treeStyle)
        {
            foreach (DataRow dr in dbRow.GetChildRows("DeptMaster"))
            {
                DataRow[] rowDepartment = dTableDept.Select("DepartmentPK=" + dr["DepartmentPK"]?.ToString() + "");
                if (rowDepartment.Length > 0)
                {
                    TreeViewItem childItem = new TreeViewItem();
                    childItem.Header = ControlInvoker.GenerateCheckBoxHeader("DEP_", dr["DeptCode"].ToString(), true, true, chk_Click);
                    childItem.Tag = new object[] { dr["PartFK"].ToString(), dr["DepartmentPK"].ToString(), dr["DeptCode"].ToString(), "00000000" };
                    childItem.IsExpanded = true;
                    childItem.ItemContainerStyle = treeStyle;
                    node.Items.Add(childItem);
                    RecursivelyPopulate(dTableDept, dtDepartment, dr, childItem, treeStyle);
                }
                
            }
            SetTreeViewCheck(dtDepartment, node, treeStyle, dbRow["DepartmentPK"].ToString());
        }

        /// <summary>
        /// Pre-checks the direct children of parentNode. Under allSel, it marks parentNode true and
        /// adds every child to selectedItemList. Otherwise it checks and adds each child whose
        /// Tag[1] equals a DepartmentPK in departmentTable. The rows selected from dtDept only gate
        /// that second loop: when none match, nothing is pre-checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetTreeViewCheck(DataTable dtDept, TreeViewItem parentNode, Style treeStyle, string id)
        {
            DataRow[] row;
            if (id == "-1")
            {
                row = dtDept.Select("DepartmentPK > '0'");
            }
            else
            {
                // For example, id "5" produces the filter "PartFK=5", which matches the direct
                // child rows of department 5.
                row = dtDept.Select("PartFK=" + id + "");
            }
            

            if (allSel)
            {
                ControlInvoker.SetTreeViewValue(parentNode, new bool?(true));
                foreach (TreeViewItem item in parentNode.Items)
                {
                    selectedItemList.Add(item);
                }
            }
            else
            {
                if (row.Length > 0)
                {
                    int deptValue = 0;
                    int selectedDeptValue = 0;

                    foreach (TreeViewItem item in parentNode.Items)
                    {
                        foreach (DataRow dr in departmentTable.Rows)
                        {
                            // Tag[1] must parse as an integer, and departmentTable must have a
                            // DepartmentPK column, or this conversion and lookup throw.
                            deptValue = Convert.ToInt32(((object[])item.Tag)[1]);
                            selectedDeptValue = Convert.ToInt32(dr["DepartmentPK"]);
                            if (deptValue == selectedDeptValue)
                            {
                                ControlInvoker.SetTreeViewValue(item, new bool?(true));
                                selectedItemList.Add(item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Under allSel, always adds node and returns true. Otherwise it returns true and adds node
        /// only when deptid equals the trimmed first column of some departmentTable row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool CheckIsDepartmentAdded(TreeViewItem node, string deptid)
        {
            if (allSel)
            {
                selectedItemList.Add(node);
                return true;
            }
            else
            {
                foreach (DataRow dr in departmentTable.Rows)
                {
                    if (dr[0].ToString().Trim().Equals(deptid))
                    {
                        selectedItemList.Add(node);
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Applies a click on one node's checkbox. Checking adds the node once, checks all its
        /// descendants, then walks up checking any parent whose children are now all checked.
        /// Unchecking removes the node, clears all descendants and clears every ancestor, because a
        /// parent cannot stay fully selected with a cleared child.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SelectDeselectAllChildItem(TreeViewItem parent, CheckBox chk)
        {
             if (chk.IsChecked == true)
             {
                if (!CheckItemAdded(parent) && ((object[])parent.Tag)[3].ToString() == "00000000") selectedItemList.Add(parent);

                RecursiveSelectDeselectChild(parent, true);
                CheckParentNode(parent);
             }
             else
             {
                    selectedItemList.Remove(parent);
                    RecursiveSelectDeselectChild(parent, false);
                    RecursiveDeselectParent(parent);
             }
        }

        /// <summary>
        /// Depth first: sets each descendant to state and adds or removes it, so the list mirrors
        /// the checks. CheckItemAdded stops the same item being added twice on this path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RecursiveSelectDeselectChild(TreeViewItem parent, bool state)
        {
            foreach (TreeViewItem item in parent.Items)
            {
                if (state)
                {
                    if (!CheckItemAdded(item) && ((object[])item.Tag)[3].ToString() == "00000000") selectedItemList.Add(item);
                }
                else
                {
                    selectedItemList.Remove(item);
                }
                
                ControlInvoker.SetTreeViewValue(item, new bool?(state));
                RecursiveSelectDeselectChild(item, state);
            }
        }

        /// <summary>
        /// Walks up through the logical Parent. The root's Parent is the TreeView rather than a
        /// TreeViewItem, so the walk ends after the root.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RecursiveDeselectParent(TreeViewItem node)
        {
            try
            {
                TreeViewItem parent = node.Parent as TreeViewItem;
                if (parent != null)
                {
                    ControlInvoker.SetTreeViewValue(parent, new bool?(false));
                    selectedItemList.Remove(parent);
                    RecursiveDeselectParent(parent);
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks item only when all its direct children are checked and it has at least one. For
        /// example, 3 of 3 gives true, while 2 of 3 or 0 of 0 gives false. Under allSel it is
        /// checked unconditionally.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void CheckCurrentNode(TreeViewItem item)
        {
            try
            {
                if (allSel)
                {
                    ControlInvoker.SetTreeViewValue(item, new bool?(true));
                    return;
                }

                int selected = 0;
                foreach (TreeViewItem child in item.Items)
                {
                    if (ControlInvoker.IsValueTrue(child)) selected++;
                }
                ControlInvoker.SetTreeViewValue(item, new bool?((selected == item.Items.Count) && (item.Items.Count != 0)));
            }
            catch { }
        }

        /// <summary>
        /// Propagates a check upward: if every sibling of child is checked, the parent is checked,
        /// added to the list, and the test repeats one level higher. The walk stops at the first
        /// parent that still has an unchecked child, and it never unchecks anything.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void CheckParentNode(TreeViewItem child)
        {
            try
            {
                TreeViewItem parent = child.Parent as TreeViewItem;
                if (parent != null)
                {
                    int selected = 0;
                    foreach (TreeViewItem item in parent.Items)
                    {
                        if (ControlInvoker.IsValueTrue(item))
                        {
                            selected++;
                        }
                    }
            
                    if ((selected == parent.Items.Count && parent.Items.Count != 0) || allSel)
                    {
                        ControlInvoker.SetTreeViewValue(parent, new bool?(true));
                        selectedItemList.Add(parent);
                        CheckParentNode(parent);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Compares by reference, so two different items for the same department are not treated as
        /// one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool CheckItemAdded(TreeViewItem item)
        {
            foreach (TreeViewItem added in selectedItemList)
            {
                if (added == item)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A right-click focuses the tree item under the pointer; marking the event handled stops
        /// further routing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tv_RightClickSelect(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = ControlInvoker.VisualUpwardSearch(e.OriginalSource as DependencyObject);

            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                e.Handled = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void chk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The checkbox sits inside an item header, so this climbs from the checkbox to the
                // TreeViewItem that owns it.
                TreeViewItem parent = Ingress.Classes.TreeViewControlHelper.FindParentTreeViewItem((DependencyObject)sender);

                if (parent != null)
                {
                    parent.Focus();
                    e.Handled = true;
                    SelectDeselectAllChildItem(parent, sender as CheckBox);
                }
            }
            catch { }
        }

        /// <summary>
        /// Turns the tree state into the dialog's results. If the root is checked, it reports all
        /// selected with the same label as the root and leaves departmentTable empty. Otherwise
        /// each marked item adds a (PartFK, DepartmentPK) row and its DepartmentPK to deptName. For
        /// example, items 3 and 7 give "3,7,", which RemoveLastChar trims to "3,7". Any exception
        /// is logged and the dialog stays open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // The warning returns without closing, so the user can still make a choice.
                if (mustSelectOne && selectedItemList.Count == 0)
                {
                    MainWindow.ShowMessageBox((FrameworkElement)Window.GetWindow(this), clsFuncs.PopulateMultilangual("4037"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                    return;
                }

                // The table is cleared rather than replaced so the caller's own instance receives
                // the new rows. Rows.Add fills columns by position, so the first two columns get
                // PartFK and then DepartmentPK.
                if (departmentTable != null && departmentTable.Rows.Count > 0) departmentTable.Clear();
                deptName = string.Empty;
                // The root built by GenerateTreeView is always the tree's only top-level item.
                TreeViewItem rootNode = treeView.Items[0] as TreeViewItem;
                if (ControlInvoker.IsValueTrue(rootNode))
                {
                    allSel = true;
                    deptName = clsFuncs.PopulateMultilangual("1011");
                }
                else
                {
                    foreach (TreeViewItem item in selectedItemList)
                    {
                        if (((object[])item.Tag)[3].ToString().Equals("00000000"))
                        {
                            string carID = ((object[])item.Tag)[0].ToString();
                            string carIDNo = ((object[])item.Tag)[1].ToString();

                            deptName = deptName + carIDNo + ",";
                            departmentTable.Rows.Add(new object[] { carID, carIDNo });
                        }
                    }
                    allSel = false;
                    deptName = clsCommon.RemoveLastChar(deptName, 1);
                }
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Department", "btnOk_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Only deptName is reset. departmentTable keeps the caller's original rows, and
        /// AllSelected reads false because loading the tree cleared it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCancel_Click(object sender, EventArgs e)
        {
            deptName = string.Empty;
            DialogResult = false;
            Close();
        }
        #endregion
    }
}

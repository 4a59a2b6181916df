/*
 * Runs the selection side of the batch duty screen. RadioMode reads which option box is checked,
 * and the Show and Prepare methods switch which of the three key columns the grid shows. FillTree
 * fills the one tree with a department, roster or designation list, each node ticked. Ticking
 * nodes leads through the fnSelect handlers to ShowUsersOfCheckedNodes, which rebuilds the grid's
 * rows from dtSourceUsers and keeps every user already ticked. BindUserGrid has to run first,
 * because it sets dtSourceUsers and gives the grid a copy, so the filtering never changes dtUsers
 * itself.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;
using AppLib.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    // Members the other pieces call and no file held: selection mode, the tree of departments,
    // rosters or designations, and the user grid it filters.
    public partial class winUserDutyBatch
    {
        /// <summary>The selection mode shown by the option boxes: 0 user (department), 1 roster, 2 designation.</summary>
        private int RadioMode()
        {
            // A null box counts as unchecked. Roster is tested before designation, so roster wins
            // if both were checked, and every other case falls to 0 (user by department).
            if (rdRoster != null && rdRoster.IsChecked == true) return 1;
            if (rdDesignation != null && rdDesignation.IsChecked == true) return 2;
            return 0;
        }

        /// <summary>The users' table of the grid, with the columns worker_DoWork fills.</summary>
        private static DataTable NewUsersTable()
        {
            // The columns hold the user's fields plus the three keys that the trees filter on:
            // Department, DutyGroup and Designation.
            DataTable dt = new DataTable();
            dt.Columns.Add("Select", typeof(bool));
            dt.Columns.Add("No", typeof(int));
            dt.Columns.Add("UserID", typeof(string));
            dt.Columns.Add("EmployeeID", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Department", typeof(string));
            dt.Columns.Add("IssueDate", typeof(int));
            dt.Columns.Add("ExpiryDate", typeof(int));
            dt.Columns.Add("UserGroup", typeof(string));
            dt.Columns.Add("DutyGroup", typeof(string));
            dt.Columns.Add("Designation", typeof(string));
            dt.Columns.Add("SearchMatch", typeof(bool));
            dt.Columns.Add("PbValue", typeof(int));
            // Select defaults to false, so rows added without that field start unticked instead of
            // DBNull.
            dt.Columns["Select"].DefaultValue = false;
            return dt;
        }

        private void ShowUserSelection()
        {
            // Exactly one of the three key columns is visible at a time, matching the selection
            // mode.
            grcDepartment.Visible = true;
            grcDutyGroup.Visible = false;
            grcDesignation.Visible = false;
        }

        private void ShowRosterSelection()
        {
            grcDepartment.Visible = false;
            grcDutyGroup.Visible = true;
            grcDesignation.Visible = false;
        }

        private void ShowDesignationSelection()
        {
            grcDepartment.Visible = false;
            grcDutyGroup.Visible = false;
            grcDesignation.Visible = true;
        }

        private void InitUserDutyBatch() { LoadDepartmentList(); }

        private void InitRosterDutyBatch() { LoadRosterList(); }

        private void InitDesignationDutyBatch() { LoadDesignationList(); }

        private void PrepareRosterSelection()
        {
            // The roster filter starts empty every time this mode is entered, so an earlier search
            // does not carry over.
            filterRoster = string.Empty;
            ShowRosterSelection();
        }

        private void PrepareDesignationSelection()
        {
            filterDesignation = string.Empty;
            ShowDesignationSelection();
        }

        /// <summary>Fills the tree with a root and one checked node per entry (Tag: object[] { key, text }).</summary>
        private void FillTree(string rootText, System.Collections.Generic.IEnumerable<Tuple<string, string>> entries)
        {
            // The tree is cleared first, so it only ever holds one mode's list.
            DepartmentTreeView.Items.Clear();
            TreeViewItem root = Ingress.Modules.TreeViewHelper.BuildTreeViewNode(rootText, string.Empty, true, true);
            // The root's key is empty. ShowUsersOfCheckedNodes reads only the root's children, so
            // the root never takes part in matching.
            root.Tag = new object[] { string.Empty, rootText };
            foreach (Tuple<string, string> entry in entries)
            {
                TreeViewItem node = Ingress.Modules.TreeViewHelper.BuildTreeViewNode(entry.Item2, string.Empty, true, true);
                // Item1 is the key matched against a grid column and Item2 is the shown text. All
                // three loaders pass the same name for both, so a node matches rows whose column
                // equals its shown name exactly.
                node.Tag = new object[] { entry.Item1, entry.Item2 };
                root.Items.Add(node);
            }
            root.IsExpanded = true;
            DepartmentTreeView.Items.Add(root);
        }

        private void LoadDepartmentList()
        {
            // ToList collects the names while the table is still open. The using block then
            // disposes it.
            using (DataTable dt = clsFuncs.GetTable_Department())
                FillTree(clsFuncs.PopulateMultilangual("@DUTYBATCH_GROUP"),
                    dt.AsEnumerable().Select(r => Tuple.Create(r["DepartmentName"].ToString(), r["DepartmentName"].ToString())).ToList());
        }

        private void LoadRosterList()
        {
            FillTree(clsFuncs.PopulateMultilangual("@DUTYBATCH_ROSTERGROUP"),
                clsFuncs.List_GetAllRoster().Select(r => Tuple.Create(r.RosterName, r.RosterName)).ToList());
        }

        private void LoadDesignationList()
        {
            using (DataTable dt = Function.GetDesignation())
                FillTree(clsFuncs.PopulateMultilangual("@DUTYBATCH_DESIGNATIONGROUP"),
                    dt.AsEnumerable().Select(r => Tuple.Create(r["sDsgDesignation"].ToString(), r["sDsgDesignation"].ToString())).ToList());
        }

        private void rdUser_Checked(object sender, RoutedEventArgs e)
        {
            // The handler does nothing while isLoading is set, so setting up the boxes does not
            // rebuild the tree.
            if (isLoading)
                return;

            // The wait cursor covers the reload. The arrow comes back after either a normal end or
            // a logged exception.
            Cursor = Cursors.Wait;
            try
            {
                filterDepartment = string.Empty;
                ShowUserSelection();
                grpDepartment.Header = clsFuncs.PopulateMultilangual("@DUTYBATCH_GROUP");
                LoadDepartmentList();
            }
            catch (Exception ex)
            {
                // A failure is only written to the error log. The user sees no message, and the
                // tree may stay cleared.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance User", "rdUser_Checked", ex.Message);
            }
            Cursor = Cursors.Arrow;
        }

        /// <summary>The combo box of a cell: the grid shows the row with its new value.</summary>
        private void cboTemplate_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The grid is refreshed, so rows and summaries show the combo box's new value at once.
            gridControl1.RefreshData();
        }

        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A second click inside the system double-click time arrives here with ClickCount 2
            // and is handed to gridControl1_MouseDoubleClick.
            if (e.ClickCount == 2)
                gridControl1_MouseDoubleClick(sender, e);
        }

        private void chkSelect_Click(object sender, RoutedEventArgs e)
        {
            // The view flag is recomputed after every tick or untick.
            SetViewFlag();
        }

        private void BindUserGrid()
        {
            // dtSourceUsers keeps the full list as the filter's source. The grid gets a copy, so
            // ticks and filtering act on that copy and never on dtUsers.
            dtSourceUsers = dtUsers;
            sNoColumn = "No";
            sNameColumn = "Name";
            gridControl1.ItemsSource = dtUsers.Copy();
        }

        private void UpdateGridLayout()
        {
            // Depending on isSearchUseEmployeeID, the grid shows either UserID or EmployeeID,
            // never both.
            grcUserID.Visible = !isSearchUseEmployeeID;
            grcEmployeeID.Visible = isSearchUseEmployeeID;
            gridControl1.RefreshData();
            SetViewFlag();
        }

        private void RestoreSelectionMode()
        {
            // The three boxes are rewritten from the current mode so exactly one stays checked. A
            // box that becomes checked raises its Checked handler, such as rdUser_Checked.
            int mode = RadioMode();
            rdUser.IsChecked = mode == 0;
            rdRoster.IsChecked = mode == 1;
            rdDesignation.IsChecked = mode == 2;
        }

        /// <summary>
        /// Each tree passes the grid column its keys match: departments match Department, rosters
        /// match DutyGroup, designations match Designation.
        /// </summary>
        private void fnSelectDevDeptCode(TreeViewItem tr) { ShowUsersOfCheckedNodes("Department"); }

        private void fnSelectDevRoster(TreeViewItem tr) { ShowUsersOfCheckedNodes("DutyGroup"); }

        private void fnSelectDevDeptCodeNew(TreeViewItem tr) { ShowUsersOfCheckedNodes("Designation"); }

        /// <summary>Shows the users whose column holds the key of a checked node; ticked users stay.</summary>
        private void ShowUsersOfCheckedNodes(string column)
        {
            // Nothing happens until BindUserGrid has set the source and a tree has been filled.
            if (dtSourceUsers == null || DepartmentTreeView.Items.Count == 0) return;
            TreeViewItem root = (TreeViewItem)DepartmentTreeView.Items[0];
            // Only the root's direct children are read. A child whose check box cannot be found
            // counts as unticked.
            var keys = root.Items.OfType<TreeViewItem>()
                .Where(n => Ingress.Modules.TreeViewHelper.GetCheckBox(n)?.IsChecked == true)
                .Select(n => ((object[])n.Tag)[0].ToString()).ToList();
            DataTable shown = gridControl1.ItemsSource as DataTable;
            // The ticked user IDs are read from the rows shown now, before they are replaced, so
            // ticks survive the rebuild.
            var ticked = shown == null ? new System.Collections.Generic.HashSet<string>()
                : new System.Collections.Generic.HashSet<string>(shown.AsEnumerable().Where(r => clsCommon.ToBoolean(r["Select"])).Select(r => r["UserID"].ToString()));
            // Clone copies the columns only, so the new table starts empty.
            DataTable dt = dtSourceUsers.Clone();
            foreach (DataRow row in dtSourceUsers.Rows)
            {
                bool isTicked = ticked.Contains(row["UserID"].ToString());
                // Example: keys {"Sales"}, user A in HR ticked, user B in Sales unticked. Both
                // rows are kept, A with Select true and B with Select false. Unticked HR users
                // drop out.
                if (isTicked || keys.Contains(row[column].ToString()))
                {
                    DataRow newRow = dt.Rows.Add(row.ItemArray);
                    newRow["Select"] = isTicked;
                }
            }
            // Each call gives the grid a new table. Ticks made on the old one survive only through
            // the ticked set.
            gridControl1.ItemsSource = dt;
        }

        private void RefreshDetails()
        {
            // The search runs before the view flag is recomputed, so the flag reflects the new
            // rows.
            SearchUsers();
            SetViewFlag();
        }

        /// <summary>After a set: the entry boxes go back to their starting values for the next one.</summary>
        private void AllocateAttendaceData()
        {
            InitControl();
        }

        /// <summary>Selection mode, grid columns and the tree of the mode.</summary>
        private void GetWorkingDepartment()
        {
            InitForm();
        }

        /// <summary>Captions and the entry boxes for a new set.</summary>
        private void NewAppend()
        {
            Lang();
            InitVariable();
        }

        private static class Helpers
        {
            /// <summary>A double-click on a row ticks or unticks it (not while a key is held).</summary>
            internal static void GridControl_MouseDoubleClick(GridControl grid, string key)
            {
                // FocusedRowHandle is the row the double-click landed on.
                int handle = grid.View.FocusedRowHandle;
                // A key being held, a negative handle (no row) or a group row leaves the ticks
                // unchanged.
                if (!string.IsNullOrEmpty(key) || handle < 0 || grid.IsGroupRowHandle(handle)) return;
                // The focused row's Select value is inverted, so a DBNull value counts as unticked
                // and becomes ticked.
                grid.SetCellValue(handle, "Select", !clsCommon.ToBoolean(grid.GetCellValue(handle, "Select")));
            }

            /// <summary>Compares two IDs as numbers when both are numbers, else as text.</summary>
            internal static int MachineDigitToComparingValue(string value1, string value2)
            {
                long a, b;
                // Both values must parse as long. Example: "9" against "10" gives 9 < 10, so -1,
                // where a text comparison would put "9" after "10". "A9" against "10" is compared
                // as text, ignoring case.
                if (long.TryParse(value1, out a) && long.TryParse(value2, out b))
                    return a.CompareTo(b);
                return string.Compare(value1, value2, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>The clicked node becomes the selected one and is brought into view.</summary>
            internal static void SetEnableSelected(TreeViewItem item)
            {
                // Selecting the node makes it the tree's SelectedItem. BringIntoView scrolls it on
                // screen.
                item.IsSelected = true;
                item.BringIntoView();
            }
        }
    }
}

/*
 * Runs a user picker with three modes. A radio button chooses how users are grouped: by
 * department, roster or designation. Every user is loaded into one grid table, and each row's
 * Group column holds its key under the current mode. The tree shows the groups of that mode, and
 * each node's Tag carries a key in its first slot that matches those Group values. Ticking a node
 * walks the tree, collects the ticked keys and ticks the matching grid rows. OK copies the ticked
 * rows, under many column names, into the table and name lists the caller reads back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.reports.popup
{
    // Members of wUser that its pieces call and whose piece is lost: the selection it hands back,
    // the user lists and trees of the three modes, and the window's handlers.
    public partial class wUser : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// The current mode starts as User. It changes only through the radio handlers, and OK
        /// writes it into each returned row.
        /// </summary>
        private GetUserType selectedUserType = GetUserType.User;
        /// <summary>
        /// Rebuilt on each LoadUsers call; the tree counts, the tick pass and OK all read this one
        /// table.
        /// </summary>
        private DataTable dtList = new DataTable();
        private readonly List<string> strFinalFullName = new List<string>();

        /// <summary>True when every user is chosen.</summary>
        public bool AllSelected
        {
            get { return _boolAllCheck; }
        }

        /// <summary>The chosen users.</summary>
        public DataTable UserInfo
        {
            get { return dtSelected; }
        }

        /// <summary>The names of the chosen users.</summary>
        public List<string> FullName
        {
            get { return strFinalFullName; }
        }

        /// <summary>
        /// Wires the buttons and radio buttons. The tree handler is added for
        /// ToggleButton.ClickEvent, which bubbles up from the check box inside any tree item, so
        /// one handler covers every node.
        /// </summary>
        private void RegisterEvents()
        {
            btnOK.Click += BtnOK_Click;
            btnCancel.Click += (s, e) => { DialogResult = false; Close(); };
            rdUser.Checked += (s, e) => ChangeUserType(GetUserType.User);
            rdRoster.Checked += (s, e) => ChangeUserType(GetUserType.Roster);
            rdDesignation.Checked += (s, e) => ChangeUserType(GetUserType.Designation);
            DepartmentTreeView.AddHandler(System.Windows.Controls.Primitives.ToggleButton.ClickEvent, new RoutedEventHandler(TreeCheckBox_Click));
        }

        /// <summary>
        /// After the background load, sets the texts and builds the selection. _bFirstLoad is
        /// cleared only afterwards, so radio Checked events raised during that setup are ignored by
        /// ChangeUserType.
        /// </summary>
        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetLanguage();
            LoadUserSelection();
            _bFirstLoad = false;
        }

        private GetUserType GetSelectedUserType()
        {
            return selectedUserType;
        }

        private void ChangeUserType(GetUserType userType)
        {
            // Ignored during the first load and when the mode is unchanged, so checking the same
            // radio again does not rebuild the list.
            if (_bFirstLoad || selectedUserType == userType) return;
            selectedUserType = userType;
            LoadUserSelection();
            SetLanguage();
        }

        /// <summary>The users, one row each, with the key of the tree node (Group) they fall under.</summary>
        private void LoadUsers(string groupColumn)
        {
            // A new table is made on each call, so grid rows ticked under the previous mode are
            // dropped.
            dtList = new DataTable();
            dtList.Columns.Add("選擇", typeof(bool));
            dtList.Columns.Add("屬性編號", typeof(int));
            dtList.Columns.Add("屬性ID", typeof(string));
            dtList.Columns.Add("EmployeeID", typeof(string));
            dtList.Columns.Add("姓名", typeof(string));
            dtList.Columns.Add("部門", typeof(string));
            dtList.Columns.Add("班組", typeof(string));
            dtList.Columns.Add("級別", typeof(string));
            dtList.Columns.Add("Group", typeof(string));
            dtList.Columns.Add("DepartmentID", typeof(string));
            dtList.Columns.Add("DutyGroup", typeof(string));
            string sql = "SELECT u.UserID, u.EmployeeID, u.Name, u.DepartmentID, d.DepartmentName, u.DutyGroup, r.RosterName, u.Designation " +
                "FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID LEFT JOIN roster r ON r.RosterID = u.DutyGroup ORDER BY u.UserID";
            // LEFT JOINs keep users with no department or roster; their names come out of
            // ToString() on DBNull as empty strings.
            using (DataTable dt = clsCommon.SQLDataTable(sql))
            {
                // Rows are numbered from 1 in UserID order: the first user gets 1, the second 2.
                int no = 0;
                foreach (DataRow row in dt.Rows)
                    dtList.Rows.Add(false, ++no, row["UserID"].ToString(), row["EmployeeID"].ToString(), row["Name"].ToString(),
                        row["DepartmentName"].ToString(), row["RosterName"].ToString(), row["Designation"].ToString(), row[groupColumn].ToString(),
                        row["DepartmentID"].ToString(), row["DutyGroup"].ToString());
            }
            gridControl1.ItemsSource = dtList;
        }

        /// <summary>
        /// Department mode groups users by DepartmentID.
        /// </summary>
        private void LoadDepartmentUsers() { LoadUsers("DepartmentID"); }

        private void LoadRosterUsers() { LoadUsers("DutyGroup"); }

        private void LoadDesignationUsers() { LoadUsers("Designation"); }

        /// <summary>
        /// LoadDesignationUsers must run first, because every node count is taken from dtList. The
        /// root's key is 0 and each child's key is its Title, which matches the Group values of
        /// designation mode.
        /// </summary>
        private void LoadDesignationTreeView()
        {
            strTreeViewItemTemplate = "DesignationTreeViewItem";
            DepartmentTreeView.Items.Clear();
            TreeViewItem treeViewAll = CreateTreeViewItem(clsFuncs.PopulateMultilangual("全部級別"), "RdTreeViewItemTemplate", true, _boolAllCheck);
            treeViewAll.Tag = new object[] { 0, clsFuncs.PopulateMultilangual("全部"), null, "root", 0 };
            DepartmentTreeView.Items.Add(treeViewAll);
            using (DataTable dt = AppLib.Data.Function.GetDesignation())
            {
                foreach (DataRow row in dt.Rows)
                {
                    TreeViewItem item = CreateTreeViewItem(row["Title"].ToString(), strTreeViewItemTemplate, true, false);
                    item.Tag = new object[] { row["Title"], row["Title"], row["Root"], "root", 0 };
                    treeViewAll.Items.Add(item);
                    // Single quotes in a title are doubled for the filter, so O'Neil becomes
                    // 'O''Neil'.
                    SetTreeViewItemCount(item, dtList.Select("Group = '" + row["Title"].ToString().Replace("'", "''") + "'").Length, "");
                }
            }
            // The root count is every user, including those with no designation.
            SetTreeViewItemCount(treeViewAll, dtList.Rows.Count, "");
            SetAllExpandStatus(treeViewAll);
            // The last OK's all-users state is applied to the root and the nodes under it.
            SelectChildNodes(treeViewAll, _boolAllCheck);
        }

        private TreeViewItem CreateTreeViewItem(string text, string template, bool withCheckBox, bool isChecked)
        {
            return UiHelper.CreateTreeViewItem(text, template, withCheckBox, isChecked);
        }

        /// <summary>
        /// The kind argument is not used; every count uses the plain "{0}" format.
        /// </summary>
        private void SetTreeViewItemCount(TreeViewItem item, int count, string kind)
        {
            UiHelper.setParentNodeLength(item, count, "{0}");
        }

        /// <summary>Adds the departments under a department (the data set's TABLERELATION); the number of their users.</summary>
        private int AddChildDepartments(DataTable dtall, DataRow row, TreeViewItem parent)
        {
            // Each node's count is the users filed directly under that department code plus the
            // totals of its sub-departments, found by recursion. Example: A has 2 users of its own
            // and child B has 3, so B shows 3, A shows 5, and 5 is returned.
            int total = 0;
            foreach (DataRow child in row.GetChildRows("TABLERELATION"))
            {
                TreeViewItem item = CreateTreeViewItem(child["NAMEORIENT"].ToString(), strTreeViewItemTemplate, true, false);
                item.Tag = new object[] { child["DEPTCODE"], child["PARENTDEPT"], child["IsCompany"], "", 0 };
                parent.Items.Add(item);
                int count = dtall.Select("DEPTCODEORG = " + child["DEPTCODE"]) .Length + AddChildDepartments(dtall, child, item);
                SetTreeViewItemCount(item, count, "department");
                total += count;
            }
            return total;
        }

        /// <summary>As AddChildDepartments, for a company whose departments the user's role may see (listed in dtDepartment).</summary>
        private int AddCompanyDepartments(DataTable dtDepartment, DataTable dtall, DataRow row, TreeViewItem parent)
        {
            int total = 0;
            foreach (DataRow child in row.GetChildRows("TABLERELATION"))
            {
                // A department the role may not see is skipped together with its whole subtree,
                // because the recursion happens only after this check.
                if (dtDepartment.Select("DEPTCODE = " + child["DEPTCODE"]).Length == 0) continue;
                TreeViewItem item = CreateTreeViewItem(child["NAMEORIENT"].ToString(), strTreeViewItemTemplate, true, false);
                item.Tag = new object[] { child["DEPTCODE"], child["PARENTDEPT"], child["IsCompany"], "", 0 };
                parent.Items.Add(item);
                int count = dtall.Select("DEPTCODEORG = " + child["DEPTCODE"]).Length + AddCompanyDepartments(dtDepartment, dtall, child, item);
                SetTreeViewItemCount(item, count, "department");
                total += count;
            }
            return total;
        }

        private void SetAllExpandStatus(TreeViewItem item)
        {
            // Expands this node and, recursively, every node below it.
            item.IsExpanded = true;
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>())
                SetAllExpandStatus(child);
        }

        private void SelectChildNodes(TreeViewItem item, bool check)
        {
            UiHelper.setParentNodeEnable(item, check);
        }

        /// <summary>Ticks the node (and those under it) whose ID is given.</summary>
        private void SelectTreeViewItem(int id, TreeViewItem item)
        {
            object[] tag = item.Tag as object[];
            // The root is skipped, because its parent is the TreeView and not a TreeViewItem. The
            // search stops at the first matching node on a branch, and that node's whole subtree
            // gets ticked.
            if (tag != null && item.Parent is TreeViewItem && clsCommon.ToInt(tag[0]) == id)
                {
                    SelectChildNodes(item, true);
                    UiHelper.CheckCurrentNode(item);
                    return;
                }
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>())
                SelectTreeViewItem(id, child);
        }

        private void TreeCheckBox_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = clsTreeViewCheckBox.ChkBox_GetClickedHeader(e.OriginalSource as DependencyObject);
            if (item == null) return;
            // The clicked node's new state is pushed down to its subtree. The loop then
            // re-evaluates the node itself and each ancestor up to the root, so parent ticks
            // follow their children. Finally the grid rows are re-ticked.
            SelectChildNodes(item, UiHelper.getNodeEnable(item));
            for (TreeViewItem node = item; node != null; node = node.Parent as TreeViewItem)
                UiHelper.CheckCurrentNode(node);
            UpdateSelection(false);
        }

        /// <summary>Ticks the users of the ticked tree nodes (all users when every node is ticked).</summary>
        private void UpdateSelection(bool firstLoad)
        {
            if (DepartmentTreeView.Items.Count == 0) return;
            TreeViewItem root = (TreeViewItem)DepartmentTreeView.Items[0];
            // A ticked root ticks every user regardless of keys.
            bool all = UiHelper.getNodeEnable(root);
            HashSet<string> keys = new HashSet<string>();
            CollectCheckedKeys(root, keys);
            // On opening, the users the caller had chosen before (its table, as this window handed it back) are ticked again.
            HashSet<string> previous = new HashSet<string>(firstLoad && dtUser != null && dtUser.Columns.Contains("Badge_ID")
                ? dtUser.Rows.Cast<DataRow>().Select(r => r["Badge_ID"].ToString()) : Enumerable.Empty<string>());
            foreach (DataRow row in dtList.Rows)
                row["選擇"] = all || keys.Contains(row["Group"].ToString()) || previous.Contains(row["屬性ID"].ToString());
            SetViewHeaderChecked(all);
        }

        private void CollectCheckedKeys(TreeViewItem item, HashSet<string> keys)
        {
            object[] tag = item.Tag as object[];
            // Every ticked node below the root contributes its key, parents included; this is
            // right for departments, where a parent's own users carry its code.
            if (tag != null && item.Parent is TreeViewItem && UiHelper.getNodeEnable(item))
                keys.Add(tag[0]?.ToString());
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>())
                CollectCheckedKeys(child, keys);
        }

        /// <summary>Shows the header check of the select column.</summary>
        protected void SetViewHeaderChecked(bool status)
        {
            // The header check box cannot be hit-tested, so it only displays the state and cannot
            // be clicked.
            Select.Header = new CheckBox { IsChecked = status, IsHitTestVisible = false };
        }

        /// <summary>Hands back the ticked users (their IDs and names); with none ticked and one required, stays open.</summary>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            DataRow[] rows = dtList.Select("選擇 = true");
            // When a choice is required and nothing is ticked, the click does nothing and the
            // window stays open, with no message shown.
            if (_boolMustSelect && rows.Length == 0) return;
            // All-selected means the ticked count equals the row count, so an empty list with
            // nothing ticked also counts as all.
            _boolAllCheck = rows.Length == dtList.Rows.Count;
            // Rows are cleared, and columns are added only when missing, so OK pressed on a later
            // opening reuses the same table.
            dtSelected.Rows.Clear();
            // UserSelection reads the chosen users' IDs as Badge_ID (GetUser) and their shown text as Combine; the report panels
            // read the ID, name, department, roster and the picking mode under their own names (CackID, Status, UserKeyID,
            // WiegandNumber and Expr are read and never used, so stay empty); the zone panels read Name, FirstName and Department;
            // the data audit list sorts and reads the IDs as user_id, the USB download finds them as user_code.
            foreach (string column in new[] { "Badge_ID", "UserID", "Combine", "CardID", "CackID", "Status", "UserKeyID", "WiegandNumber",
                "FullName", "Type", "deptID", "groupID", "EmployeeID", "EmployeeName", "Mode", "UserName", "UserIDnUserName",
                "UserSystemID", "DepartmentCode", "DepartmentDesp", "DisplayName", "Expr", "Name", "FirstName", "Department", "user_id", "user_code" })
                if (!dtSelected.Columns.Contains(column)) dtSelected.Columns.Add(column);
            strFinalUserName.Clear();
            strFinalUserID.Clear();
            strFinalFullName.Clear();
            foreach (DataRow row in rows)
            {
                DataRow n = dtSelected.NewRow();
                n["屬性編號"] = row["屬性編號"];
                n["選擇"] = "1";
                n["屬性ID"] = row["屬性ID"];
                n["姓名"] = row["姓名"];
                n["部門"] = row["部門"];
                n["班組"] = row["班組"];
                n["級別"] = row["級別"];
                n["是否符合搜尋"] = true;
                n["Badge_ID"] = n["UserID"] = n["CardID"] = n["EmployeeID"] = n["UserSystemID"] = n["user_id"] = n["user_code"] = row["屬性ID"];
                n["Combine"] = n["FullName"] = n["EmployeeName"] = n["UserName"] = n["DisplayName"] = n["Name"] = n["FirstName"] = row["姓名"];
                n["UserIDnUserName"] = row["屬性ID"] + " " + row["姓名"];
                n["deptID"] = n["DepartmentCode"] = row["DepartmentID"];
                n["DepartmentDesp"] = n["Department"] = row["部門"];
                n["groupID"] = row["DutyGroup"];
                n["Type"] = n["Mode"] = selectedUserType.ToString();
                dtSelected.Rows.Add(n);
                // Both name lists receive the user ID, not the name; only strFinalFullName
                // receives names.
                strFinalUserName.Add(row["屬性ID"].ToString());
                strFinalUserID.Add(row["屬性ID"].ToString());
                strFinalFullName.Add(row["姓名"].ToString());
            }
            TreeViewItem root = DepartmentTreeView.Items.Count > 0 ? (TreeViewItem)DepartmentTreeView.Items[0] : null;
            // Only the direct children of the root that are ticked are joined with commas, using
            // the key in each Tag.
            string names = root == null ? string.Empty : string.Join(",", root.Items.OfType<TreeViewItem>().Where(UiHelper.getNodeEnable).Select(t => ((object[])t.Tag)[0]?.ToString()));
            // Department mode stores its state under User. Designation mode stores no node names
            // or all-state.
            if (selectedUserType == GetUserType.User) { _boolAllDepartmentCheck = _boolAllCheck; strDepartmentName = names; }
            else if (selectedUserType == GetUserType.Roster) { _boolAllRosterCheck = _boolAllCheck; strRosterName = names; }
            // Setting DialogResult to true marks the selection as accepted before the window
            // closes.
            DialogResult = true;
            Close();
        }
    }
}

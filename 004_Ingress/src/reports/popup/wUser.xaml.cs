/*
 * A DevExpress window for choosing members by department, by duty roster group or by designation.
 * The constructor keeps the caller's user table and flags, builds an empty selection table, and on
 * a BackgroundWorker adds a computed display-name column to the user table and numbers its rows.
 * LoadUserSelection then sets the radio buttons from the current mode and fills
 * DepartmentTreeView. LoadDepartmentTreeView builds the tree as All → company → departments, and
 * LoadRosterTreeView builds it as All → duty group. Both tree builders check or clear the whole
 * tree from the all-checked flags. After the first load, they re-select IDs stored as
 * comma-separated strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wUser.xaml
    /// </summary>
    public partial class wUser : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Set to the same DataTable instance the caller passes in, so the background numbering
        /// writes into the caller's table.
        /// </summary>
        private DataTable dtUser = new DataTable();
        /// <summary>
        /// Replaced in the constructor by a table with a fixed twelve-column schema.
        /// </summary>
        private DataTable dtSelected = new DataTable();
        private List<string> strFinalUserName = new List<string>();

        /// <summary>
        /// Returns the field's list itself, so later changes to it are visible to whoever read this
        /// property.
        /// </summary>
        public List<string> UserName
        {
            get { return strFinalUserName; }
        }

        private List<string> strFinalUserID = new List<string>();

        private string strSelectedDepartmentID = string.Empty;
        private string strUserGroup = string.Empty;
        private string strDepartmentName = string.Empty;
        /// <summary>
        /// Comma-separated node IDs. Each piece is converted with clsCommon.ToInt and passed to
        /// SelectTreeViewItem when a tree is rebuilt after the first load.
        /// </summary>
        private string strRosterName = string.Empty;
        /// <summary>
        /// Set by each tree builder before it creates child nodes, so it names the item template of
        /// the tree built last.
        /// </summary>
        private string strTreeViewItemTemplate = string.Empty;
        private string strAllName = string.Empty;
        private bool _boolMustSelect = false;
        /// <summary>
        /// These three flags all start from AllUserSelected. When set, the tree builders check the
        /// root and every child, and they skip restoring individual selections.
        /// </summary>
        private bool _boolAllCheck = true;
        private bool _boolAllDepartmentCheck = true;
        private bool _boolAllRosterCheck = true;
        private bool _bShowDeptRosterSelection = true;
        /// <summary>
        /// While true, neither tree builder restores stored department or roster selections.
        /// </summary>
        private bool _bFirstLoad = true;
        private bool _bHasLimit = false;


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public wUser(DataTable dt, string UserName, bool AllUserSelected, bool ischeckall, bool isOperation,
            bool bLimit = false)
        {
            // Named controls exist only after InitializeComponent, so it must run before
            // RegisterEvents and the load methods.
            InitializeComponent();
            dtUser = dt;
            _boolMustSelect = ischeckall;
            _boolAllCheck = AllUserSelected;
            _boolAllDepartmentCheck = AllUserSelected;
            _boolAllRosterCheck = AllUserSelected;
            _bShowDeptRosterSelection = isOperation;
            _bHasLimit = bLimit;

            RegisterEvents();

            // Bindings in this window resolve against the shared main window instance.
            DataContext = MainWindow.objMainWindow;
            dtSelected = new DataTable();
            // Holds int sort numbers, string descriptive columns, one bool search-match flag and
            // two int date columns.
            dtSelected.Columns.Add("屬性編號", typeof(int));
            dtSelected.Columns.Add("選擇", typeof(string));
            dtSelected.Columns.Add("屬性ID", typeof(string));
            dtSelected.Columns.Add("姓名", typeof(string));
            dtSelected.Columns.Add("部門", typeof(string));
            dtSelected.Columns.Add("班組", typeof(string));
            dtSelected.Columns.Add("狀況", typeof(string));
            dtSelected.Columns.Add("級別", typeof(string));
            dtSelected.Columns.Add("工資級別", typeof(string));
            dtSelected.Columns.Add("是否符合搜尋", typeof(bool));
            dtSelected.Columns.Add("發出日期", typeof(int));
            dtSelected.Columns.Add("到期日期", typeof(int));
            using (BackgroundWorker bgw = new BackgroundWorker())
            {
                // Runs on a thread-pool thread and changes only the DataTable, not any control.
                bgw.DoWork += ((s, ea) =>
                {
                    // 將代硬的事佔時的事送另一執行緒+
                    dt.Columns.Add("NAMEORIENT", typeof(string), DatabaseFunc.PreferenceDisplay);
                    // NAMEORIENT has just been appended as the last column, so Count - 2 is the
                    // column that was last before it. For example, a 5-column table becomes 6
                    // columns, and column index 4 receives 1, 2, 3 … for rows 0, 1, 2 ….
                    for (int i = 0; i < dtUser.Rows.Count; i++)
                    {
                        int sortNo = i + 1;
                        dt.Rows[i][dt.Columns.Count - 2] = sortNo;
                    }
                });
                // Bgw_RunWorkerCompleted runs after DoWork finishes, on the thread that started
                // the worker.
                bgw.RunWorkerCompleted += Bgw_RunWorkerCompleted;
                bgw.RunWorkerAsync(); //將另一執行緒循環起來
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadUserSelection()
        {
            // The wait cursor covers the whole load, and the finally block restores the arrow even
            // when loading fails.
            Cursor = Cursors.Wait;
            try
            {
                // Enter activates OK and Esc activates Cancel.
                btnOK.IsDefault = true;
                btnCancel.IsCancel = true;
                grcUserID.Visible = false;
                // Each radio is compared against the same mode value, so at most one of them ends
                // up checked.
                rdUser.IsChecked = GetSelectedUserType() == GetUserType.User;
                rdRoster.IsChecked = GetSelectedUserType() == GetUserType.Roster;
                rdDesignation.IsChecked = GetSelectedUserType() == GetUserType.Designation;
                rdRoster.IsEnabled = _bShowDeptRosterSelection;
                // A zero-pixel height hides the mode-selection row when isOperation was false;
                // otherwise the row is 35 pixels high.
                fRowSelect.Height = _bShowDeptRosterSelection ? new GridLength(35, GridUnitType.Pixel) : new GridLength(0, GridUnitType.Pixel);

                // Each mode loads its user list before building its matching tree.
                switch (GetSelectedUserType())
                {
                    case GetUserType.User:
                        LoadDepartmentUsers(); LoadDepartmentTreeView();
                        break;
                    case GetUserType.Roster:
                        LoadRosterUsers(); LoadRosterTreeView();
                        break;
                    case GetUserType.Designation:
                        LoadDesignationUsers(); LoadDesignationTreeView();
                        break;
                }
                // bool.Parse("True".ToString()) always evaluates to true.
                SetViewHeaderChecked(bool.Parse("True".ToString()));
                UpdateSelection(true);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the window stays open with whatever
                // loaded before the failure.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "wMessage", "GetMessageCommand", ex.Message);
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Setting Language
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetLanguage()
        {
            // Every caption is looked up through PopulateMultilangual, using the literal text as
            // the key.
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("姓名選擇精靈");
            lblUserSelection.Text = AppLib.lib.clsFuncs.PopulateMultilangual("選擇會員：");
            rdUser.Content = AppLib.lib.clsFuncs.PopulateMultilangual("省分證號");
            rdRoster.Content = AppLib.lib.clsFuncs.PopulateMultilangual("輪值班組");
            rdDesignation.Content = AppLib.lib.clsFuncs.PopulateMultilangual("級別");
            // The caption keeps the [Searchcount] and [unMatchcount] tokens exactly as they appear
            // in the key.
            chkSearch.Content = AppLib.lib.clsFuncs.PopulateMultilangual("共有[Searchcount]會員，[unMatchcount]符合搜尋目係");
            // The group box header follows the current selection mode, matching the tree that
            // LoadUserSelection builds.
            switch (GetSelectedUserType())
            {
                case GetUserType.User:
                    grpDepartment.Header = AppLib.lib.clsFuncs.PopulateMultilangual("部門"); break;
                case GetUserType.Roster:
                    grpDepartment.Header = AppLib.lib.clsFuncs.PopulateMultilangual("輪值班組"); break;
                case GetUserType.Designation:
                    grpDepartment.Header = AppLib.lib.clsFuncs.PopulateMultilangual("級別&工資級別"); break;
            }
            grcNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("編號");
            grcUserID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("會員編號");
            // This header comes from the system's user-ID mode rather than a fixed key.
            grcUserEmployeeID.Header = AppLib.Data.Function.GetSystemUserIDModeLanguage();
            grcName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("姓名");
            grcDepartment.Header = AppLib.lib.clsFuncs.PopulateMultilangual("部門");
            btnOK.Content = AppLib.lib.clsFuncs.PopulateMultilangual("確定");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("取消");
        }

        /// <summary>
        /// Load user tree view (Case by Department)
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadDepartmentTreeView()
        {
            // Later set to the number of department rows. It sizes the default array used when
            // restoring selections.
            int childCount = 0;
            int depChildCount = 0;
            strTreeViewItemTemplate = "DepartmentTreeViewItem";

            try
            {
                // The root starts in the opposite state to the all-checked flag; SelectChildNodes
                // below sets the final state.
                bool CheckStatus = !(_boolAllDepartmentCheck);

                // One row per user, filtered by DEPTCODEORG for direct counts. Its total row count
                // becomes the root's count.
                using (DataTable dtall = AppLib.lib.clsSQL.User_GetUser_TreeViewItem())
                {
                    // Clearing first lets repeated loads rebuild the tree without duplicating
                    // nodes.
                    DepartmentTreeView.Items.Clear();

                    TreeViewItem treeViewAll = CreateTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("全部部門"), "RdTreeViewItemTemplate", true, CheckStatus);
                    // Node Tag layout is {id, parent or label, kind, "root", 0}. The All node uses
                    // id 0.
                    treeViewAll.Tag = new object[] { 0, AppLib.lib.clsFuncs.PopulateMultilangual("全部"), null, "root", 0 };

                    DepartmentTreeView.ItemContainerStyle = this.FindResource(("TVIStyle")) as Style;

                    DepartmentTreeView.Items.Add(treeViewAll);

                    SetTreeViewItemCount(treeViewAll, dtall.Rows.Count, "user");

                    using (DataTable dtDepartment = AppLib.lib.clsFuncs.GetTable_Department())
                    {
                        using (DataTable dtRoot = AppLib.lib.clsSQL.Department_Get())
                        {
                            DataSet dataSet = new DataSet();
                            dataSet.Tables.Add(dtRoot);
                            // This Relations.Add overload also creates constraints: DEPTCODE must
                            // be unique, and each non-null PARENTDEPT must match a DEPTCODE. Rows
                            // that break this make Add throw, and the catch below logs it.
                            dataSet.Relations.Add("TABLERELATION", dataSet.Tables[0].Columns["DEPTCODE"], dataSet.Tables[0].Columns["PARENTDEPT"]);

                            childCount = dataSet.Tables[0].Rows.Count;
                            foreach (DataRow row in dataSet.Tables[0].Rows)
                            {
                                // Only rows without a parent become company nodes. A top-level row
                                // whose IsCompany is "0" fits neither branch and is skipped.
                                if (row.IsNull("PARENTDEPT"))
                                {
                                    // Counts users placed directly under this code. The filter is
                                    // built by string concatenation as a numeric comparison.
                                    DataRow[] drs = dtall.Select("DEPTCODEORG = " + row["DEPTCODE"].ToString() + "");
                                    depChildCount = drs.Length;

                                    // When UserRoleDepartment is "0", every company row is shown,
                                    // its subtree comes from AddChildDepartments, and the Tag
                                    // carries the raw IsCompany value.
                                    if (row["IsCompany"].ToString() != "0" && AppLib.IngressLib.SystemSettings.UserRoleDepartment == "0")
                                    {
                                        TreeViewItem parentTreeViewItem = CreateTreeViewItem(row["NAMEORIENT"].ToString(), strTreeViewItemTemplate, true, false);
                                        parentTreeViewItem.Tag = new object[] { row["DEPTCODE"], row["PARENTDEPT"], row["IsCompany"], "root", 0 };
                                        treeViewAll.ItemContainerStyle = this.FindResource(("RdTvIStyle")) as Style;
                                        treeViewAll.Items.Add(parentTreeViewItem);
                                        parentTreeViewItem.IsExpanded = true;
                                        int subChildCout = AddChildDepartments(dtall, row, parentTreeViewItem);
                                        // The company badge shows direct users plus the count
                                        // returned for its subtree; for example, 3 direct and 12
                                        // below shows 15.
                                        int totalCount = depChildCount + subChildCout;
                                        SetTreeViewItemCount(parentTreeViewItem, totalCount, "company");
                                    }
                                    else
                                        if (row["IsCompany"].ToString() != "0")
                                    {
                                        // In the other case, a company appears only if
                                        // GetTable_Department has a row with a null DEPTCODE for
                                        // that COMPCODE. Its subtree then comes from
                                        // AddCompanyDepartments, and its Tag is marked "company".
                                        DataRow[] drs_company = dtDepartment.Select("DEPTCODE IS NULL AND COMPCODE =" + row["DEPTCODE"]?.ToString() + "");
                                        if (drs_company.Length > 0)
                                        {
                                            TreeViewItem parentTreeViewItem = CreateTreeViewItem(row["NAMEORIENT"].ToString(), strTreeViewItemTemplate, true, false);
                                            parentTreeViewItem.Tag = new object[] { row["DEPTCODE"], row["PARENTDEPT"], "company", "root", 0 };
                                            treeViewAll.ItemContainerStyle = this.FindResource(("RdTvIStyle")) as Style;
                                            treeViewAll.Items.Add(parentTreeViewItem);
                                            parentTreeViewItem.IsExpanded = true;
                                            int subChildCout = AddCompanyDepartments(dtDepartment, dtall, row, parentTreeViewItem);
                                            int totalCount = depChildCount + subChildCout;
                                            SetTreeViewItemCount(parentTreeViewItem, totalCount, "company");
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The root is expanded first, then SetAllExpandStatus is applied from it.
                    treeViewAll.IsExpanded = true;
                    SetAllExpandStatus(treeViewAll);

                    // Checks or clears the root and all of its descendants in one pass.
                    if (_boolAllDepartmentCheck)
                        SelectChildNodes(treeViewAll, bool.Parse("True".ToString()));
                    else
                        SelectChildNodes(treeViewAll, bool.Parse("False".ToString()));

                    // Stored choices are restored only after the first load and only when not
                    // everything is selected.
                    if (!_bFirstLoad && !_boolAllDepartmentCheck)
                    {
                        string[] department = new string[childCount];

                        if (!string.IsNullOrWhiteSpace(strDepartmentName))
                            department = strDepartmentName.Split(',');

                        // With an empty strDepartmentName the default array has exactly childCount
                        // entries, so nothing is selected. With childCount 5 and "3,7", the two
                        // IDs are fewer than 5, so nodes 3 and 7 are selected.
                        if (department.Length < childCount)
                        {
                            foreach (string value in department)
                            {
                                SelectTreeViewItem(AppLib.lib.clsCommon.ToInt(value), treeViewAll);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "wMessage", "GetMessageCommand", ex.Message);
            }
        }

        /// <summary>
        /// Load user tree view (Case RosterTree)
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadRosterTreeView()
        {
            int childCount = 0;
            int depChildCount = 0;
            strTreeViewItemTemplate = "RosterTreeViewItem";

            try
            {
                bool CheckStatus = !(_boolAllRosterCheck);

                // The roster tree reuses DepartmentTreeView, replacing whatever tree it held.
                DepartmentTreeView.Items.Clear();

                TreeViewItem treeViewAll = CreateTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("全部輪值班組"), "RdTreeViewItemTemplate", true, CheckStatus);
                treeViewAll.Tag = new object[] { 0, AppLib.lib.clsFuncs.PopulateMultilangual("全部"), null, "root", 0 };
                DepartmentTreeView.ItemContainerStyle = this.FindResource(("TVIStyle")) as Style;
                DepartmentTreeView.Items.Add(treeViewAll);

                using (DataTable dtSub = AppLib.Data.Function.User_GetDutyRosterOnly())
                {
                    using (DataTable dtdutygroup = AppLib.Data.Function.GetGroupDutyRoster())
                    {
                        foreach (DataRow dr in dtdutygroup.Rows)
                        {
                            // Counts rows of this duty group whose POST is 0 to form the group's
                            // badge.
                            DataRow[] drs = dtSub.Select("DUTYGROUPID = " + dr["DUTYGROUPID"].ToString() + " AND POST = 0");
                            depChildCount = drs.Length;

                            TreeViewItem subTreeViewItem = CreateTreeViewItem(dr["DUTYGROUP"].ToString(), strTreeViewItemTemplate, true, false);
                            // Roster group Tags have four elements, without the trailing 0 that
                            // department nodes carry.
                            subTreeViewItem.Tag = new object[] { dr["DUTYGROUPID"], dr["DUTYGROUP"], 0, "root" };
                            treeViewAll.ItemContainerStyle = this.FindResource(("RdTvIStyle")) as Style;
                            treeViewAll.Items.Add(subTreeViewItem);
                            SetTreeViewItemCount(subTreeViewItem, depChildCount, "");
                        }
                    }

                    SetTreeViewItemCount(treeViewAll, dtSub.Rows.Count, "");
                }
                treeViewAll.IsExpanded = true;
                SetAllExpandStatus(treeViewAll);
                if (_boolAllRosterCheck)
                    SelectChildNodes(treeViewAll, bool.Parse("True".ToString()));
                else
                    SelectChildNodes(treeViewAll, bool.Parse("False".ToString()));

                // The root's count is set again, this time from User_GetRoster's row count, after
                // the value taken from dtSub earlier.
                SetTreeViewItemCount(treeViewAll, AppLib.Data.Function.User_GetRoster().Rows.Count, "");

                // Follows the same restore rule as the department tree, but parses strRosterName
                // and compares its length against this method's childCount.
                if (!_bFirstLoad && !_boolAllRosterCheck)
                {
                    string[] roster = new string[childCount];

                    if (!string.IsNullOrWhiteSpace(strRosterName))
                        roster = strRosterName.Split(',');

                    if (roster.Length < childCount)
                    {
                        foreach (string value in roster)
                        {
                            SelectTreeViewItem(AppLib.lib.clsCommon.ToInt(value), treeViewAll);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "wUser", "RdGetRosterUserCommand", ex.Message);
            }
        }
    }
    #region Enumerates
    /// <summary>
    /// The three values match the three radio buttons and the cases switched on in
    /// LoadUserSelection and SetLanguage.
    /// </summary>
    public enum GetUserType
    { User = 0, Roster = 1, Designation = 2 }
    #endregion
}

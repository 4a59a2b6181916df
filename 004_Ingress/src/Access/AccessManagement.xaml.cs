/*
 * Builds and drives an access-control tree in a WPF user control, with root folders for access
 * groups, time sets, optional terminal time zones, holidays and verify types, filled from clsSQL
 * data tables. Each node carries an object[] Tag, and Tag[3] names the node's kind, which every
 * later switch uses to choose menus, panels, database tables and checks. Selecting a node opens a
 * detail panel, created on first use, inside MainWindow.layoutPanel_Inner, while context menus and
 * keys start add, remove, rename, transfer and refresh actions. Most methods take no parameters
 * and instead read the selection from MainWindow.selectedNode and selectedNodeID, so those must be
 * set before an action runs. Adds and removals change the database and the tree in place and keep
 * each folder's Tag[4] child count in step, while a refresh rebuilds the whole tree and reselects
 * a node by ID.
 */
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for AccessManagement.xaml
    /// </summary>
    public partial class AccessManagement : UserControl
    {
        /// <summary>
        /// Menus for each node kind: conCtrl is for the access group root, conGrp for groups,
        /// conTermZone for the time root, conTimeZone for normal time sets, conHolidayTimeZone for
        /// holiday time sets, and conVerify and conVerifyItem for the verify root and its items.
        /// PopulateContextMenu replaces all seven objects, so nodes built earlier keep the previous
        /// menu objects until the tree is rebuilt.
        /// </summary>
        ContextMenu conCtrl;
        ContextMenu conGrp;
        ContextMenu conTermZone;
        ContextMenu conTimeZone;
        ContextMenu conHolidayTimeZone;
        ContextMenu conVerify;
        ContextMenu conVerifyItem;

        // Save selected index
        public static int SelectedIndex;
        public static int SelectedIndex1;

        /// <summary>
        /// True while a node's inline rename text box is shown. While it is set, AddNewAccess and
        /// AddNewTimeZone do nothing, and selection, right-click, lost focus and CancelEditName
        /// commit the open edit first.
        /// </summary>
        bool m_SelectGroupBlock = false;
        /// <summary>
        /// Set by LoadUI when the language or department changes. CallAccessPanel then builds a
        /// fresh pnlAccess and clears the flag, so the summary panel is recreated under the new
        /// settings.
        /// </summary>
        bool m_btnRenameStatus = false;
        /// <summary>
        /// Language code and department seen on the last LoadUI call, kept only to detect a change
        /// between calls.
        /// </summary>
        string m_sLang = string.Empty;
        string m_sDept = string.Empty;

        #region UI Panel members
        /// <summary>
        /// The Call...DetailPanel methods create these detail panels on first use and reuse them
        /// afterwards, so their state carries over between selections. Until then they are null,
        /// and CallAccessPanel passes them to pnlAccess.ShowPanel as they are.
        /// </summary>
        pnlAccess PanelAccess;
        pnlAccessDetail PanelAccessDetail;
        pnlTime PanelAccessTimeDetail;
        Attendance.pnlHolidayList PanelAccessHolidayDetail;
        pnlTimeZone PanelAccessTimeZoneDetail;
        pnlTZ PanelAccessTZDetail;
        pnlVerify PanelAccessVerifyDetail;
        #endregion

        #region Initialize UI
        public AccessManagement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Entry point from the host. It records any language or department change, rebuilds the
        /// menus, then rebuilds the tree, passing isSelected on so that the access group root can
        /// be selected after the rebuild.
        /// </summary>
        public void LoadUI(bool isSelected)
        {
            // Both values start empty and are compared with the current settings. A difference in
            // either one sets m_btnRenameStatus, which later forces a new summary panel.
            if (m_sLang != SystemSettings.LanguageCode || m_sDept != SystemSettings.UserRoleDepartment)
            {
                m_sLang = SystemSettings.LanguageCode;
                m_sDept = SystemSettings.UserRoleDepartment;
                m_btnRenameStatus = true;
            }
            PopulateContextMenu();
            CallTreeView(isSelected);
        }

        protected void CallTreeView(bool isSelected)
        {
            // The main window is pointed at this control's tree on every rebuild, before the items
            // are cleared.
            MainWindow.m_trvStructure = AccessTreeView;
            // Clearing drops every node object. Anything still holding an old node, such as
            // MainWindow.selectedNode, now refers to a detached item until the selection is set
            // again.
            AccessTreeView.Items.Clear();
            GenerateTreeView(isSelected);
        }

        /// <summary>
        /// Roots are added in a fixed order: access groups, time sets, terminal time zones (only
        /// when IsEnableTimezone is set), holiday, verify types. StoreAccessDetailsCallPanel,
        /// AddNewAccess and RemoveAccess index AccessTreeView.Items by position and take index 2 as
        /// the time zone root. With time zones disabled, the holiday and verify roots sit at 2 and
        /// 3 instead.
        /// </summary>
        protected void GenerateTreeView(bool isSelected)
        {
            // Menus are rebuilt before any node is created, so every node made in this pass gets
            // the new menu objects with captions in the current language.
            PopulateContextMenu();
            GenerateAccessItems(isSelected);
            GenerateTimeItems();
            if (SystemSettings.IsEnableTimezone)
                GenerateTimeZoneItems();
            GenerateHolidayItems();
            GenerateVerifyItems();
        }

        /// <summary>
        /// Access Control Setting
        /// </summary>
        /// <param name="isSelected"></param>
        protected void GenerateAccessItems(bool isSelected)
        {
            try
            {
                // The rows are copied into tree nodes inside the using block, and the table is
                // disposed at its end.
                using (DataTable tbGroups = clsSQL.Access_GetTreeView(SystemSettings.UserRoleDepartment))
                {
                    TreeViewItem treeViewItem = clsTreeViewHelper.CreateTreeViewItem(clsFuncs.PopulateMultilangual(9365), "Folder.ico", false, false);
                    // Folder Tag layout: [0] is 0 and marks a folder, [1] a caption, [2] a label,
                    // [3] the kind ("0" here, which AddNewAccess treats as the access group root),
                    // and [4] the child count that adds and removals adjust.
                    treeViewItem.Tag = new object[] { 0, clsFuncs.PopulateMultilangual(9628), "Groupa", "0", tbGroups.Rows.Count };
                    treeViewItem.ContextMenu = conCtrl;
                    // Load style TreeViewItem
                    AccessTreeView.ItemContainerStyle = (System.Windows.Style)this.FindResource("TreeViewItemStyle");
                    AccessTreeView.Items.Add(treeViewItem);

                    foreach (DataRow row in tbGroups.Rows)
                    {
                        TreeViewItem treeViewItemDept = clsTreeViewHelper.CreateTreeViewItem(row["strGRP_Description"].ToString(), "Group.ico", false, false);

                        // Child Tag layout: [0] is the group ID from intGRP_ID, [1] the current
                        // name, [2] the name as loaded, and [3] the kind "Group". The Tag has only
                        // four elements, so Tag[4] must never be read from a group node.
                        treeViewItemDept.Tag = new object[] { row["intGRP_ID"], row["strGRP_Description"], row["strGRP_Description"], "Group" };
                        treeViewItemDept.ContextMenu = conGrp;

                        treeViewItem.Items.Add(treeViewItemDept);
                    }

                    // The child count is passed with the key "Group_Sub". Later updates pass the
                    // value kept in Tag[4], which starts equal to this row count.
                    clsTreeViewHelper.UpdateParentGroup(treeViewItem, treeViewItem.Items.Count, "Group_Sub");

                    // A rebuild throws away any node that was under inline edit, so the edit flag
                    // is cleared to let adds and selection proceed.
                    m_SelectGroupBlock = false;

                    treeViewItem.ItemContainerStyle = (System.Windows.Style)this.FindResource("TreeViewItemStyle");// Load Style treeView
                    treeViewItem.IsExpanded = true;

                    // Only this root can be selected by a rebuild; the other Generate methods
                    // never select anything.
                    if (isSelected)
                    {
                        treeViewItem.IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and leaves the tree with whatever roots were already added.
                // Each Generate method has its own catch, so the later roots are still built.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "GenerateAccessItems", ex.ToString());
            }
        }

        /// <summary>
        /// Time Schedule Setting
        /// </summary>
        protected void GenerateTimeItems()
        {
            try
            {
                // Both tables stay open until the folder and all of its children are built, then
                // both are disposed.
                using (DataTable tbTime = clsSQL.Access_GetTimeSet())
                using (DataTable tbHolidayTZ = clsSQL.Access_GetHolidayTimeZone())
                {
                    // The count covers both tables, so 4 normal and 2 holiday time sets give 6. It
                    // is stored in Tag[4] to match the number of children added below.
                    int iTotal = tbTime.Rows.Count + tbHolidayTZ.Rows.Count;
                    TreeViewItem treeViewItem = clsTreeViewHelper.CreateTreeViewItem(clsFuncs.PopulateMultilangual(10353), "Time1.ico", false, false);
                    // The kind "TimeZone" marks this root. AddNewAccess creates a normal time set
                    // for it, and CallAccessPanel maps it to the "Time" view.
                    treeViewItem.Tag = new object[] { 0, clsFuncs.PopulateMultilangual(9502), "Folder_3", "TimeZone", iTotal };
                    treeViewItem.ContextMenu = conTermZone;
                    AccessTreeView.Items.Add(treeViewItem);

                    // Normal time sets are added first, then holiday time sets. Both hang under
                    // the same folder and are told apart only by Tag[3] and by the context menu
                    // each one gets.
                    foreach (DataRow rowTime in tbTime.Rows)
                    {
                        TreeViewItem treeViewItemDept = clsTreeViewHelper.CreateTreeViewItem(rowTime["strTS_Description"].ToString(), "Time.ico", false, false);
                        treeViewItemDept.Tag = new object[] { rowTime["intTS_ID"], rowTime["strTS_Description"], rowTime["strTS_Description"], "TimeZone_Normal" };
                        treeViewItemDept.ContextMenu = conTimeZone;
                        treeViewItem.Items.Add(treeViewItemDept);
                    }
                    foreach (DataRow rowTime in tbHolidayTZ.Rows)
                    {
                        TreeViewItem treeViewItemDept = clsTreeViewHelper.CreateTreeViewItem(rowTime["strZone_Description"].ToString(), "Time.ico", false, false);
                        treeViewItemDept.Tag = new object[] { rowTime["intZone_ID"], rowTime["strZone_Description"], rowTime["strZone_Description"], "TimeZone_Holiday" };
                        treeViewItemDept.ContextMenu = conHolidayTimeZone;
                        treeViewItem.Items.Add(treeViewItemDept);
                    }

                    clsTreeViewHelper.UpdateParentGroup(treeViewItem, treeViewItem.Items.Count, "TimeZone_Sub");
                    treeViewItem.ItemContainerStyle = (System.Windows.Style)this.FindResource("TreeViewItemStyle");// Load Style treeView
                    treeViewItem.IsExpanded = true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "GenerateTimeItems", ex.ToString());
            }
        }

        /// <summary>
        /// TimeZone Setting
        /// </summary>
        protected void GenerateTimeZoneItems()
        {
            string sDispGroupName = string.Empty;
            try
            {
                // This root is built only when IsEnableTimezone is set, and it gets no context
                // menu, so its entries are reached by selection alone.
                using (DataTable tbTimeZone = clsSQL.Access_GetTimeZone_WithoutHolidayTZ())
                {
                    TreeViewItem treeViewItem = clsTreeViewHelper.CreateTreeViewItem(clsFuncs.PopulateMultilangual(9562), "TerminalZone.ico", false, false);
                    treeViewItem.Tag = new object[] { 0, clsFuncs.PopulateMultilangual(9554), "TimeZone_Folder", "TZ", tbTimeZone.Rows.Count };
                    AccessTreeView.Items.Add(treeViewItem);

                    foreach (DataRow rowTZ in tbTimeZone.Rows)
                    {
                        // The label is the group description followed by either the door-group
                        // description or, when that is empty, text 9867. For example, group
                        // "Staff" with door group "Lobby" shows "Staff - Lobby".
                        sDispGroupName = rowTZ["strDRPG_Description"].ToString() == string.Empty
                            ? rowTZ["strGRP_Description"].ToString() + " - " + clsFuncs.PopulateMultilangual(9867)
                            : rowTZ["strGRP_Description"].ToString() + " - " + rowTZ["strDRPG_Description"].ToString();
                        TreeViewItem treeViewItemDept = clsTreeViewHelper.CreateTreeViewItem(sDispGroupName, "TerminalZone.ico", false, false);
                        // TerminalZone Tags differ from other child Tags: [0] door ID, [1] group
                        // ID, [2] time zone ID, [3] kind, [4] time set ID as a string. FromID
                        // matches on [4], which is how RemoveAccess finds the entries that belong
                        // to a deleted time set.
                        treeViewItemDept.Tag = new object[] { rowTZ["intDTZ_DoorID"], rowTZ["intGRP_ID"], rowTZ["intDTZ_TimeZoneID"], "TerminalZone", rowTZ["intTS_ID"].ToString() };
                        treeViewItem.Items.Add(treeViewItemDept);
                    }

                    clsTreeViewHelper.UpdateParentGroup(treeViewItem, treeViewItem.Items.Count, "TerminalZone_Sub");
                    treeViewItem.ItemContainerStyle = (System.Windows.Style)this.FindResource("TreeViewItemStyle");// Load Style treeView
                    treeViewItem.IsExpanded = true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "GenerateTimeZoneItems", ex.ToString());
            }
        }

        /// <summary>
        /// Holiday Time Zone Setting
        /// </summary>
        protected void GenerateHolidayItems()
        {
            try
            {
                // The holiday root is a fixed node with no children and no menu. Its Tag has four
                // elements, so it has no [4] count, and selecting it opens the holiday list panel.
                TreeViewItem treeViewItem = clsTreeViewHelper.CreateTreeViewItem(clsFuncs.PopulateMultilangual(10359), "Holiday.ico", false, false);
                treeViewItem.Tag = new object[] { 0, "Holiday_Folder", "Holiday_Folder", "Holiday_Folder" };
                AccessTreeView.Items.Add(treeViewItem);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "GenerateHolidayItems", ex.ToString());
            }
        }

        /// <summary>
        /// Verify Type Settings
        /// </summary>
        protected void GenerateVerifyItems()
        {
            try
            {
                using (DataTable tbVerify = clsSQL.Access_GetVerify())
                {
                    TreeViewItem treeViewItem = clsTreeViewHelper.CreateTreeViewItem(clsFuncs.PopulateMultilangual(9912), "VerifyType.ico", false, false);
                    // The kind "Verify_Type" marks this root. AddNewAccess creates a verify type
                    // for it, and CallAccessPanel maps it to the "Verify" view.
                    treeViewItem.Tag = new object[] { 0, clsFuncs.PopulateMultilangual(9604), "VerifyType_Folder", "Verify_Type", tbVerify.Rows.Count };
                    treeViewItem.ContextMenu = conVerify;
                    AccessTreeView.Items.Add(treeViewItem);

                    foreach (DataRow row in tbVerify.Rows)
                    {
                        TreeViewItem treeViewItemDept = clsTreeViewHelper.CreateTreeViewItem(row["strType_Name"].ToString(), "VerifyType.ico", false, false);
                        // Verify items use the kind "Verify_Type_Item", which the rename, remove,
                        // selection and refresh switches all look for.
                        treeViewItemDept.Tag = new object[] { row["intType_ID"], row["strType_Name"], row["strType_Name"], "Verify_Type_Item" };
                        treeViewItemDept.ContextMenu = conVerifyItem;
                        treeViewItem.Items.Add(treeViewItemDept);
                    }

                    // The verify root's count starts as the row count and is passed with the key
                    // "Verify_Type_Sub".
                    clsTreeViewHelper.UpdateParentGroup(treeViewItem, treeViewItem.Items.Count, "Verify_Type_Sub");
                    treeViewItem.ItemContainerStyle = (System.Windows.Style)this.FindResource("TreeViewItemStyle");// Load Style treeView
                    treeViewItem.IsExpanded = true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "GenerateVerifyItems", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds all seven context menus with captions from PopulateMultilangual. CreateMenu is
        /// given either a caption, a click handler and a flag (a UserPrivilege.AccessLevel value or
        /// a literal), or only a caption and false. Entries of the second form get no click handler
        /// here.
        /// </summary>
        protected void PopulateContextMenu()
        {
            #region Groups
            // Add Access is shared by the group, time set and verify roots. AddAccess_Click calls
            // AddNewAccess, which uses the selected node's Tag[3] to decide what to create.
            MenuItem mnu_Initial_AddGroupAccess = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9558), new RoutedEventHandler(AddAccess_Click), UserPrivilege.AccessLevel.AddAccessGroup);
            MenuItem mnu_Initial_ManageTerminalZone = clsTreeViewHelper.CreateMenu(clsFuncs.PopulateMultilangual(9562), false);
            MenuItem mnu_Initial_TransferGroup = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9834), new RoutedEventHandler(TransferAll_Click), UserPrivilege.AccessLevel.TransferAccessGroup);
            MenuItem mnu_Initial_TransferHoliday = clsTreeViewHelper.CreateMenu(clsFuncs.PopulateMultilangual(10381), false);
            // Every menu's Refresh entry routes to Refresh_Click, which rebuilds the tree starting
            // from the selected node.
            MenuItem mnu_Refresh_Group = clsTreeViewHelper.CreateMenu(clsFuncs.PopulateMultilangual(10018), new RoutedEventHandler(Refresh_Click), true);

            conCtrl = new ContextMenu();
            conCtrl.Items.Add(mnu_Initial_AddGroupAccess);
            conCtrl.Items.Add(mnu_Initial_ManageTerminalZone);
            conCtrl.Items.Add(new Separator());
            conCtrl.Items.Add(mnu_Initial_TransferGroup);
            conCtrl.Items.Add(new Separator());
            conCtrl.Items.Add(mnu_Initial_TransferHoliday);
            conCtrl.Items.Add(mnu_Refresh_Group);

            MenuItem mnu_Grp_AccessGroup = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9784), false);
            MenuItem mnu_Grp_RemoveGroupAccess = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9911), new RoutedEventHandler(RemoveAccess_Click), UserPrivilege.AccessLevel.RemoveAccessGroup);
            MenuItem mnu_Grp_Rename = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9888), new RoutedEventHandler(Rename_Click), UserPrivilege.AccessLevel.EditAccessGroup);
            MenuItem mnu_Grp_Refresh = clsTreeViewHelper.CreateMenu(clsFuncs.PopulateMultilangual(10018), new RoutedEventHandler(Refresh_Click), true);

            conGrp = new ContextMenu();
            conGrp.Items.Add(mnu_Grp_AccessGroup);
            conGrp.Items.Add(mnu_Grp_RemoveGroupAccess);
            conGrp.Items.Add(new Separator());
            conGrp.Items.Add(mnu_Grp_Rename);
            conGrp.Items.Add(mnu_Grp_Refresh);
            #endregion

            #region TimeSet
            MenuItem mnu_Initial_AddTimeset = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9756), new RoutedEventHandler(AddAccess_Click), UserPrivilege.AccessLevel.AddTimeset);
            MenuItem mnu_Initial_ManageTimeZone = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9763), false);
            // Adding a holiday time set goes through AddTimeZone_Click and CreateHolidayTimeSet,
            // which applies its own count limit, instead of through AddAccess_Click.
            MenuItem mnu_Initial_AddHolidayTimeZone = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(8135), new RoutedEventHandler(AddTimeZone_Click), UserPrivilege.AccessLevel.AddHolidayTimeset);
            MenuItem mnu_Initial_ManageHolidayTimeZone = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(8130), false);
            // Transfer for time sets opens winTransferTimeSet directly. The access and verify
            // transfers share winTransferAccess instead.
            MenuItem mnu_Initial_TransferTimeset = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9860), new RoutedEventHandler(Initial_TransferAllTime_Click), UserPrivilege.AccessLevel.TransferTimeset);
            MenuItem mnu_Initial_TransferHolidayTimeset = clsTreeViewHelper.CreateMenu(clsFuncs.PopulateMultilangual(9858), false);
            MenuItem mnu_Refresh_Timeset = clsTreeViewHelper.CreateMenu(clsFuncs.PopulateMultilangual(10018), new RoutedEventHandler(Refresh_Click), true);

            conTermZone = new ContextMenu();
            conTermZone.Items.Add(mnu_Initial_AddTimeset);
            conTermZone.Items.Add(mnu_Initial_ManageTimeZone);
            conTermZone.Items.Add(new Separator());
            conTermZone.Items.Add(mnu_Initial_AddHolidayTimeZone);
            conTermZone.Items.Add(mnu_Initial_ManageHolidayTimeZone);
            conTermZone.Items.Add(new Separator());
            conTermZone.Items.Add(mnu_Initial_TransferTimeset);
            conTermZone.Items.Add(new Separator());
            conTermZone.Items.Add(mnu_Initial_TransferHolidayTimeset);
            conTermZone.Items.Add(mnu_Refresh_Timeset);

            MenuItem mnu_Time_AccessGroup = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9756), false);
            MenuItem mnu_Time_TimeZone = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9554), false);
            MenuItem mnu_Time_HolidayTimeZone = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(8135), false);
            // Remove and Rename on every item menu share RemoveAccess_Click and Rename_Click.
            // Inside RemoveAccess and RenameAccess, the node's Tag[3] kind selects the table and
            // the checks.
            MenuItem mnu_Time_RemoveTimeset = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9928), new RoutedEventHandler(RemoveAccess_Click), UserPrivilege.AccessLevel.RemoveTimeset);
            MenuItem mnu_Time_Rename = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9788), new RoutedEventHandler(Rename_Click), UserPrivilege.AccessLevel.EditTimeset);
            MenuItem mnu_Time_Refresh = clsTreeViewHelper.CreateMenu(clsFuncs.PopulateMultilangual(10018), new RoutedEventHandler(Refresh_Click), true);

            conTimeZone = new ContextMenu();
            conTimeZone.Items.Add(mnu_Time_AccessGroup);
            conTimeZone.Items.Add(mnu_Time_RemoveTimeset);
            conTimeZone.Items.Add(new Separator());
            conTimeZone.Items.Add(mnu_Time_TimeZone);
            conTimeZone.Items.Add(mnu_Time_HolidayTimeZone);
            conTimeZone.Items.Add(new Separator());
            conTimeZone.Items.Add(mnu_Time_Rename);
            conTimeZone.Items.Add(mnu_Time_Refresh);
            #endregion

            #region Terminal TimeSet
            MenuItem mnu_HoliTimeZoneTimeSet_AccessGroup = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9756), false);
            MenuItem mnu_HoliTimeZoneTimeSet_TimeZone = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(8135), false);
            MenuItem mnu_HoliTimeZoneTimeSet_HolidayGroup = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(10253), false);
            MenuItem mnu_HoliTimeZoneTimeSet_Remove = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(8111), new RoutedEventHandler(RemoveAccess_Click), UserPrivilege.AccessLevel.RemoveHolidayTimeset);
            MenuItem mnu_HoliTimeZoneTimeSet_Rename = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(8117), new RoutedEventHandler(Rename_Click), UserPrivilege.AccessLevel.EditHolidayTimeset);
            MenuItem mnu_HoliTimeZoneTimeSet_Refresh = clsTreeViewHelper.CreateMenu(clsFuncs.PopulateMultilangual(10018), new RoutedEventHandler(Refresh_Click), true);

            conHolidayTimeZone = new ContextMenu();
            conHolidayTimeZone.Items.Add(mnu_HoliTimeZoneTimeSet_AccessGroup);
            conHolidayTimeZone.Items.Add(mnu_HoliTimeZoneTimeSet_TimeZone);
            conHolidayTimeZone.Items.Add(new Separator());
            conHolidayTimeZone.Items.Add(mnu_HoliTimeZoneTimeSet_HolidayGroup);
            conHolidayTimeZone.Items.Add(mnu_HoliTimeZoneTimeSet_Remove);
            conHolidayTimeZone.Items.Add(new Separator());
            conHolidayTimeZone.Items.Add(mnu_HoliTimeZoneTimeSet_Rename);
            conHolidayTimeZone.Items.Add(mnu_HoliTimeZoneTimeSet_Refresh);
            #endregion

            #region VerifyType
            MenuItem mnu_Initial_AddVerifytype = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9639), new RoutedEventHandler(AddAccess_Click), UserPrivilege.AccessLevel.AddVerifyType);
            MenuItem mnu_Initial_TransferVerify = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9898), false);
            // Transfer-all for verify types opens the same window as the access transfer.
            // Initial_TransferAllVerify_Click differs from TransferAll_Click only by passing true
            // to SetMaintenanceAccess first.
            MenuItem mnu_Initial_TransferAllVerify = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9855), new RoutedEventHandler(Initial_TransferAllVerify_Click), UserPrivilege.AccessLevel.TransferVerifyType);
            MenuItem mnu_Initial_TransferDoorVerify = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(9853), false);
            MenuItem mnu_Refresh_Verify = clsTreeViewHelper.CreateMenu(clsFuncs.PopulateMultilangual(10018), new RoutedEventHandler(Refresh_Click), true);

            conVerify = new ContextMenu();
            conVerify.Items.Add(mnu_Initial_AddVerifytype);
            conVerify.Items.Add(mnu_Initial_TransferVerify);
            conVerify.Items.Add(new Separator());
            conVerify.Items.Add(mnu_Initial_TransferAllVerify);
            conVerify.Items.Add(new Separator());
            conVerify.Items.Add(mnu_Initial_TransferDoorVerify);
            conVerify.Items.Add(mnu_Refresh_Verify);

            MenuItem mnu_Verify_AccessGroup = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(10253), false);
            MenuItem mnu_Verify_Remove = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(10412), new RoutedEventHandler(RemoveAccess_Click), UserPrivilege.AccessLevel.RemoveVerifyType);
            MenuItem mnu_Verify_Rename = clsTreeViewHelper.CreateMenu
                (clsFuncs.PopulateMultilangual(10419), new RoutedEventHandler(Rename_Click), UserPrivilege.AccessLevel.EditVerifyType);
            MenuItem mnu_Verify_Refresh = clsTreeViewHelper.CreateMenu(clsFuncs.PopulateMultilangual(10018), new RoutedEventHandler(Refresh_Click), false);
            // Verify Type
            conVerifyItem = new ContextMenu();
            conVerifyItem.Items.Add(mnu_Verify_AccessGroup);
            conVerifyItem.Items.Add(mnu_Verify_Remove);
            conVerifyItem.Items.Add(new Separator());
            conVerifyItem.Items.Add(mnu_Verify_Rename);
            conVerifyItem.Items.Add(mnu_Verify_Refresh);
            #endregion
        }

        /// <summary>
        /// Shows the summary panel for a root folder. The panel is recreated when it is missing or
        /// after LoadUI saw a language or department change; otherwise the same instance is reused.
        /// </summary>
        private void CallAccessPanel()
        {
            this.Cursor = Cursors.Wait;
            try
            {
                if (PanelAccess == null || m_btnRenameStatus)
                {
                    PanelAccess = new pnlAccess();
                    m_btnRenameStatus = false;
                }

                // Tag[3] picks the view key: "TimeZone" gives "Time", "TZ" gives "HolidayType",
                // "Verify_Type" gives "Verify", and anything else, including the access root's
                // "0", gives "AccessGroup".
                switch (((Object[])MainWindow.selectedNode.Tag)[3].ToString())
                {
                    case "TimeZone":
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(10353);
                        PanelAccess.ShowPanel("Time", PanelAccessDetail, PanelAccessTimeDetail, PanelAccessTimeZoneDetail, PanelAccessHolidayDetail, PanelAccessVerifyDetail, PanelAccessTZDetail);
                        break;
                    // The holiday root changes neither the caption nor the view, yet the panel is
                    // still placed in the layout below.
                    case "Holiday_Folder":
                        break;
                    case "TZ":
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(9562);
                        PanelAccess.ShowPanel("HolidayType", PanelAccessDetail, PanelAccessTimeDetail, PanelAccessTimeZoneDetail, PanelAccessHolidayDetail, PanelAccessVerifyDetail, PanelAccessTZDetail);
                        break;
                    case "Verify_Type":
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(9912);
                        PanelAccess.ShowPanel("Verify", PanelAccessDetail, PanelAccessTimeDetail, PanelAccessTimeZoneDetail, PanelAccessHolidayDetail, PanelAccessVerifyDetail, PanelAccessTZDetail);
                        break;
                    default:
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(9365);
                        PanelAccess.ShowPanel("AccessGroup", PanelAccessDetail, PanelAccessTimeDetail, PanelAccessTimeZoneDetail, PanelAccessHolidayDetail, PanelAccessVerifyDetail, PanelAccessTZDetail);
                        break;
                }

                // The panel is placed only after ShowPanel has run, so it appears already loaded
                // for the chosen view.
                MainWindow.layoutPanel_Inner.Content = PanelAccess;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "CallAccessPanel", ex.ToString());
            }
            // The cursor is restored after the catch, so a logged failure does not leave the wait
            // cursor showing.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Every Call...DetailPanel method follows one pattern: wait cursor, caption, create the
        /// panel on first use, ShowPanel, then place the panel in the shared layout. None of them
        /// has a try block, so an exception reaches the caller before the cursor is restored.
        /// </summary>
        protected void CallAccessDetailPanel()
        {
            this.Cursor = Cursors.Wait;
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(9742);
            if (PanelAccessDetail == null)
            {
                PanelAccessDetail = new pnlAccessDetail();
            }

            // ShowPanel receives no ID. Callers set MainWindow.selectedNode and selectedNodeID
            // before calling here.
            PanelAccessDetail.ShowPanel();
            MainWindow.layoutPanel_Inner.Content = PanelAccessDetail;
            this.Cursor = Cursors.Arrow;
        }

        protected void CallTimeDetailPanel()
        {
            this.Cursor = Cursors.Wait;
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(10353);
            if (PanelAccessTimeDetail == null)
            {
                PanelAccessTimeDetail = new pnlTime();
            }

            PanelAccessTimeDetail.ShowPanel();
            MainWindow.layoutPanel_Inner.Content = PanelAccessTimeDetail;
            this.Cursor = Cursors.Arrow;
        }

        protected void CallTimeZoneDetailPanel()
        {
            this.Cursor = Cursors.Wait;
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(9554);
            if (PanelAccessTimeZoneDetail == null)
            {
                PanelAccessTimeZoneDetail = new pnlTimeZone();
            }

            PanelAccessTimeZoneDetail.ShowPanel();
            MainWindow.layoutPanel_Inner.Content = PanelAccessTimeZoneDetail;
            this.Cursor = Cursors.Arrow;
        }

        protected void CallTZDetailPanel()
        {
            this.Cursor = Cursors.Wait;
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(9562);
            if (PanelAccessTZDetail == null)
            {
                PanelAccessTZDetail = new pnlTZ();
            }

            PanelAccessTZDetail.ShowPanel();
            MainWindow.layoutPanel_Inner.Content = PanelAccessTZDetail;
            this.Cursor = Cursors.Arrow;
        }

        protected void CallHolidayDetailPanel()
        {
            this.Cursor = Cursors.Wait;
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(10359);
            if (PanelAccessHolidayDetail == null)
            {
                PanelAccessHolidayDetail = new Attendance.pnlHolidayList();
            }

            // The holiday list panel belongs to the Attendance namespace and is the only panel
            // whose ShowPanel takes an argument; false is passed here.
            PanelAccessHolidayDetail.ShowPanel(false);
            MainWindow.layoutPanel_Inner.Content = PanelAccessHolidayDetail;
            this.Cursor = Cursors.Arrow;
        }

        protected void CallVerifyDetailPanel()
        {
            this.Cursor = Cursors.Wait;
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(9912);
            if (PanelAccessVerifyDetail == null)
            {
                PanelAccessVerifyDetail = new pnlVerify();
            }

            PanelAccessVerifyDetail.ShowPanel();
            MainWindow.layoutPanel_Inner.Content = PanelAccessVerifyDetail;
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Create access group
        /// </summary>
        /// <returns></returns>
        long CreateDefaultTimeSet(string inputName)
        {
            // A nonzero result is the new group ID, and it is written to the client access log.
            // For example, ID 7 named "Group 2" logs "Add;No.Access:7;Name:Group 2". A zero
            // result, or any exception, gives 0, which AddNewAccess treats as failure.
            long result = 0;

            int userGroup = 0;

            try
            {
                // The user group read here is passed, together with the name, to
                // Access_CreateAccessGroup.
                userGroup = clsSQL.Access_GetUserGroup();
                result = clsSQL.Access_CreateAccessGroup(inputName, userGroup);
                if (result != 0)
                {
                    //Log Add
                    string _value = string.Format("Add;No.Access:{0};Name:{1}", result, inputName);
                    clsFuncs.WriteClientAccessLog("Add", _value, "AccessControl Group", "AccessControl Group", "", inputName);
                }
                return result;
            }
            catch (Exception ex)
            {
                // Failures are logged under the label CreateDefaultTimeSet_1 with only the
                // exception message.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "CreateDefaultTimeSet_1", ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Create Timset && Add Timeset
        /// </summary>
        /// <returns></returns>
        long CreateTimeSet(string inputName)
        {
            // The method refuses once the stored count exceeds 14. With 14 sets it proceeds and
            // makes the 15th; with 15 it shows message 9503 and returns 0.
            long result = 0;

            try
            {
                // Verify time set must not exceed 15
                if (clsSQL.Access_GetTimeSetCount() > 14)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(9503), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return result;
                }

                // For a nonzero ID, the creation is logged and Access_CreateTimeZone is then
                // called with that ID as a string. If an exception happens after the set was
                // created, it is logged and the ID is still returned, because result was already
                // assigned.
                result = clsSQL.Access_CreateTimeSet(inputName);
                if (result != 0)
                {
                    //Log Add
                    string _value = string.Format("Add;No.TimeSet:{0};Name:{1}", result, inputName);
                    clsFuncs.WriteClientAccessLog("Add", _value, "TimeSet", "TimeSet", "", inputName);

                    //Add TimeZone
                    clsSQL.Access_CreateTimeZone(result.ToString());
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "CreateTimeSet", ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Creates a holiday time set, limited by count: with 48 existing the call proceeds, with
        /// 49 it shows message 10255 and returns 0. The fetched count is also passed to
        /// Access_CreateHolidayTimeZone along with the new ID.
        /// </summary>
        long CreateHolidayTimeSet(string inputName)
        {
            long result = 0;

            // The starting value 46 is always replaced by the fetched count before it is used. If
            // fetching throws, the catch returns 0 instead.
            int holidayTZCount = 46;
            try
            {
                holidayTZCount = clsSQL.Access_GetHolidayTZCount();
                if (holidayTZCount > 48)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(10255), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return 0;
                }

                result = clsSQL.Access_CreateHolidayTimeSet(inputName);
                if (result != 0)
                {
                    //Log Add
                    string _value = string.Format("Add;No.TimeSet:{0};Name:{1}", result, inputName);
                    clsFuncs.WriteClientAccessLog("Add", _value, "Holiday TimeSet", "Holiday TimeSet", "", inputName);

                    clsSQL.Access_CreateHolidayTimeZone(result.ToString(), holidayTZCount);
                }
                return result;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "CreateHolidayTimeSet", ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Create verify type
        /// </summary>
        /// <returns></returns>
        long CreateVerifyType(string inputName)
        {
            // Creates a verify type. A nonzero ID is logged and then passed to
            // Access_CreateVerify_TZ as a string. Failures return 0 and are logged under the label
            // CreateDefaultTimeSet.
            long result = 0;

            try
            {
                result = clsSQL.Access_CreateVerify(inputName);
                if (result != 0)
                {
                    //Log Add
                    string _value = string.Format("Add;No.Verify:{0};Name:{1}", result, inputName);
                    clsFuncs.WriteClientAccessLog("Add", _value, "Verify", "Verify", "", inputName);

                    clsSQL.Access_CreateVerify_TZ(result.ToString());
                }
                return result;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "CreateDefaultTimeSet", ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Count the child items of type TerminalZone
        /// </summary>
        /// <param name="tvRoot"></param>
        /// <returns></returns>
        int DispGroupCount(TreeViewItem tvRoot)
        {
            // Counts the direct children whose Tag[3] is "TerminalZone". AddNewAccess uses this
            // count as the insert index for a new time set. Every child needs an object[] Tag with
            // at least four elements, or the cast or the index throws.
            int iCount = 0;
            foreach (TreeViewItem tvi in tvRoot.Items)
            {
                if (((Object[])tvi.Tag)[3].ToString().Equals("TerminalZone"))
                    iCount = iCount + 1;
            }
            return iCount;
        }
        #endregion

        #region Rename Access Group
        /// <summary>
        /// Shared rename routine: true opens the inline text box on the selected node and false
        /// commits it. It acts only on non-folder nodes (Tag[0] not "0") whose header is a
        /// StackPanel holding txtInlineEdit and tblockInlineEdit.
        /// </summary>
        void WPFInlineEditTreeItem(bool _val)
        {
            try
            {
                if (MainWindow.selectedNode != null)
                {
                    if (MainWindow.selectedNode != null)
                    {
                        if (((Object[])MainWindow.selectedNode.Tag)[0].ToString() == "0") //Not Reader Selection
                            return;
                        // The method returns early for any listed kind whose edit privilege the
                        // user lacks. Kinds not listed here get no privilege check.
                        switch (((Object[])MainWindow.selectedNode.Tag)[3].ToString())
                        {
                            case "Group":
                                if (!UserPrivilege.AccessLevel.EditAccessGroup) return;
                                break;
                            case "TimeZone_Normal":
                                if (!UserPrivilege.AccessLevel.EditTimeset) return;
                                break;
                            case "TimeZone_Holiday":
                                if (!UserPrivilege.AccessLevel.EditHolidayTimeset) return;
                                break;
                            case "TimeZone_Normal_Holiday":
                                if (!UserPrivilege.AccessLevel.EditHoliday) return;
                                break;
                            case "Verify_Type_Item":
                                if (!UserPrivilege.AccessLevel.EditVerifyType) return;
                                break;
                        }
                        if (MainWindow.selectedNode.Header is StackPanel)
                        {
                            StackPanel sp = MainWindow.selectedNode.Header as StackPanel;
                            TextBox txt = LogicalTreeHelper.FindLogicalNode(sp, "txtInlineEdit") as TextBox;
                            TextBlock tblock = LogicalTreeHelper.FindLogicalNode(sp, "tblockInlineEdit") as TextBlock;
                            if (_val)
                            {
                                // The flag is set before focus moves, so the LostFocus handler
                                // added below treats leaving the box as a commit.
                                m_SelectGroupBlock = true;
                                txt.Visibility = Visibility.Visible;
                                tblock.Visibility = Visibility.Collapsed;
                                txt.SelectAll();
                                // Focus is queued at Input priority, so it runs after the current
                                // key or menu event has finished being dispatched.
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Input,
                                    new System.Action(delegate ()
                                    {
                                        txt.Focus();
                                    }));
                                // Removing the handler before adding it keeps exactly one
                                // LostFocus subscription, however often editing starts on the same
                                // text box.
                                txt.LostFocus -= new RoutedEventHandler(LostFocusCancelSelectBlock);
                                txt.LostFocus += LostFocusCancelSelectBlock;
                            }
                            else
                            {
                                // The flag is cleared first so that the node.Focus call below,
                                // which makes the text box lose focus, does not enter this commit
                                // path a second time.
                                m_SelectGroupBlock = false;
                                string OldName = ((Object[])MainWindow.selectedNode.Tag)[1].ToString();
                                // Blank or whitespace-only input restores the old name from
                                // Tag[1]. Otherwise the trimmed name must pass
                                // GetTreeViewNameValidator for this node, or message 9682 is shown
                                // and the old name is restored.
                                if (txt.Text.Trim().Length > 0 ? true : false)
                                {
                                    if (clsTreeViewHelper.GetTreeViewNameValidator(MainWindow.selectedNode, txt.Text.Trim()))
                                    {
                                        // A valid name goes to RenameAccess, which writes it to
                                        // the database and to Tag[1]. The label then shows the
                                        // trimmed text.
                                        RenameAccess(txt.Text);
                                        tblock.Text = txt.Text.Trim();
                                    }
                                    else
                                    {
                                        //same region error
                                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(9682), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        tblock.Text = OldName;
                                        txt.Text = OldName;
                                    }
                                }
                                else
                                {
                                    tblock.Text = OldName;
                                    txt.Text = OldName;
                                }
                                // Whatever the outcome, the text box is hidden, the label is
                                // shown, focus returns to the node and the node toolbar is
                                // refreshed.
                                txt.Visibility = Visibility.Collapsed;
                                tblock.Visibility = Visibility.Visible;
                                MainWindow.selectedNode.Focus();
                                MainWindow.ShowTreeNodeBarItem();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "WPFInlineEditTreeItem", ex.ToString());
            }
        }

        /// <summary>
        /// Escape path: closes the inline box without saving and puts Tag[1], the last saved name,
        /// back into both the text box and the label. Folder nodes are ignored, as in
        /// WPFInlineEditTreeItem, and errors are logged under the label WPFInlineEditTreeItem.
        /// </summary>
        void WPFInlineEditTreeItemClearText()
        {

            string OldName = string.Empty;
            try
            {
                if (MainWindow.selectedNode != null)
                {
                    if (MainWindow.selectedNode != null)
                    {
                        if (((Object[])MainWindow.selectedNode.Tag)[0].ToString() == "0") // 0 = Not Reader Selection
                            return;

                        if (MainWindow.selectedNode.Header is StackPanel)
                        {
                            StackPanel sp = MainWindow.selectedNode.Header as StackPanel;
                            TextBox txt = LogicalTreeHelper.FindLogicalNode(sp, "txtInlineEdit") as TextBox;
                            TextBlock tblock = LogicalTreeHelper.FindLogicalNode(sp, "tblockInlineEdit") as TextBlock;
                            m_SelectGroupBlock = false;
                            txt.Visibility = Visibility.Collapsed;
                            tblock.Visibility = Visibility.Visible;
                            OldName = ((Object[])MainWindow.selectedNode.Tag)[1].ToString();
                            txt.Text = OldName;
                            tblock.Text = OldName;
                            MainWindow.selectedNode.Focus();
                            MainWindow.ShowTreeNodeBarItem();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "WPFInlineEditTreeItem", ex.ToString());
            }
        }

        private void LostFocusCancelSelectBlock(object sender, RoutedEventArgs e)
        {
            // The text box's LostFocus commits the edit only while an edit is open. After a commit
            // or cancel the flag is false, so later focus changes are ignored.
            if (m_SelectGroupBlock)
            {
                WPFInlineEditTreeItem(false);
            }
        }

        /// <summary>
        /// Writes a new name for the selected node. Tag[3] picks the table, ID column and name
        /// column passed to Update_AccessInformation, together with the log action. On success,
        /// Tag[1] takes the new name and the matching detail panel reloads; on failure, nothing in
        /// the tree changes.
        /// </summary>
        protected void RenameAccess(string sName)
        {
            string sAction = string.Empty;
            string sOldValue = string.Empty;
            string sNewValue = string.Empty;

            try
            {
                sOldValue = ((Object[])MainWindow.selectedNode.Tag)[1].ToString();
                sNewValue = sName;
                // The action text is built from the selected ID. For example, ID 12 renamed to
                // "Night" gives "Update;No.:12;Name:Night".
                sAction = string.Format("Update;No.:{0};Name:{1}", MainWindow.selectedNodeID, sName);

                // An unchanged name returns before any database call, so pressing Enter without
                // editing writes nothing.
                if (sOldValue == sNewValue) return;

                switch (((Object[])MainWindow.selectedNode.Tag)[3].ToString())
                {
                    case "Group":
                        if (clsFuncs.Update_AccessInformation(sNewValue, sOldValue, "AccessGroup", "intGRP_ID", "strGRP_Description", MainWindow.selectedNodeID, "AccessControl Group", sAction, "AccessControl Group"))
                        {
                            ((Object[])MainWindow.selectedNode.Tag)[1] = sName;

                            CallAccessDetailPanel();
                        }
                        break;
                    case "TimeZone_Normal":
                        if (clsFuncs.Update_AccessInformation(sNewValue, sOldValue, "TimeSet", "intTS_ID", "strTS_Description", MainWindow.selectedNodeID, "TimeSet", sAction, "TimeSet"))
                        {
                            ((Object[])MainWindow.selectedNode.Tag)[1] = sName;
                            CallTimeDetailPanel();
                        }
                        break;
                    case "TimeZone_Holiday":
                        if (clsFuncs.Update_AccessInformation(sNewValue, sOldValue, "HolidayTimeZone", "intZone_ID", "strZone_Description", MainWindow.selectedNodeID, "Holiday TimeSet", sAction, "Holiday TimeSet"))
                        {
                            ((Object[])MainWindow.selectedNode.Tag)[1] = sName;
                            CallHolidayDetailPanel();
                        }
                        break;
                    // TimeZone_Normal_Holiday nodes rename rows in the Holiday table and reload
                    // the time zone panel rather than the holiday list.
                    case "TimeZone_Normal_Holiday":
                        if (clsFuncs.Update_AccessInformation(sNewValue, sOldValue, "Holiday", "intZone_ID", "strZone_Description", MainWindow.selectedNodeID, "Holiday TimeSet", sAction, "Holiday TimeSet"))
                        {
                            ((Object[])MainWindow.selectedNode.Tag)[1] = sName;
                            CallTimeZoneDetailPanel();
                        }
                        break;
                    case "Verify_Type_Item":
                        if (clsFuncs.Update_AccessInformation(sNewValue, sOldValue, "Verify", "intType_ID", "strType_Name", MainWindow.selectedNodeID, "Verify", sAction, "Verify"))
                        {
                            ((Object[])MainWindow.selectedNode.Tag)[1] = sName;
                            CallVerifyDetailPanel();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "RenameAccess", ex.ToString());
            }
        }
        #endregion

        #region Call Details Panel
        /// <summary>
        /// Rebuilds the whole tree and reselects an item by ID. The selected node is captured first
        /// because CallTreeView clears the tree. Its kind then picks which root, by position,
        /// FindItemInTV searches, with the old node and the ID as a string. Kinds without a case,
        /// such as TerminalZone, get the rebuild with no reselection.
        /// </summary>
        public void StoreAccessDetailsCallPanel(int iGroup)
        {
            TreeViewItem treeViewItem = MainWindow.selectedNode;
            CallTreeView(false);

            switch (((Object[])treeViewItem.Tag)[3].ToString())
            {
                case "Group":
                    clsTreeViewHelper.FindItemInTV((TreeViewItem)AccessTreeView.Items[0], treeViewItem, iGroup.ToString());
                    break;
                // A normal time set is searched under root 1 and under root 3.
                case "TimeZone_Normal":
                    clsTreeViewHelper.FindItemInTV((TreeViewItem)AccessTreeView.Items[1], treeViewItem, iGroup.ToString());
                    clsTreeViewHelper.FindItemInTV((TreeViewItem)AccessTreeView.Items[3], treeViewItem, iGroup.ToString());
                    break;
                case "TimeZone_Holiday":
                    clsTreeViewHelper.FindItemInTV((TreeViewItem)AccessTreeView.Items[3], treeViewItem, iGroup.ToString());
                    break;
                case "TimeZone_Normal_Holiday":
                    clsTreeViewHelper.FindItemInTV((TreeViewItem)AccessTreeView.Items[1], treeViewItem, iGroup.ToString());
                    break;
                case "Verify":
                    clsTreeViewHelper.FindItemInTV((TreeViewItem)AccessTreeView.Items[2], treeViewItem, iGroup.ToString());
                    break;
                case "Verify_Type_Item":
                    clsTreeViewHelper.FindItemInTV((TreeViewItem)AccessTreeView.Items[4], treeViewItem, iGroup.ToString());
                    break;
            }
        }
        #endregion

        #region Context Members
        // Add Access Group
        protected void AddAccess_Click(object sender, RoutedEventArgs e)
        {
            // In every action handler, a true result from IsServerConfigurationChange stops the
            // handler before it does anything.
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                AddNewAccess();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "AddAccess_Click", ex.Message);
            }
        }

        // Add Time Zone
        protected void AddTimeZone_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                AddNewTimeZone();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "AddTimeZone_Click", ex.Message);
            }
        }

        // Remove Group Access
        protected void RemoveAccess_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // The confirmation text replaces [Filter_Name] with the node name in double
                // quotes. Only Yes continues to RemoveAccess, which runs its own usage checks
                // before deleting.
                string message = clsFuncs.PopulateMultilangual(9625).Replace("[Filter_Name]"
                   , "\"" + ((Object[])MainWindow.selectedNode.Tag)[1].ToString() + "\"");
                if (MainWindow.ShowMessageBox(message, SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    RemoveAccess();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "RemoveAccess_Click", ex.Message);
            }
        }

        // Transfer Access
        protected void TransferAll_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            // The maintenance flag is set before the dialog opens: false here for access groups,
            // and true in Initial_TransferAllVerify_Click, which uses the same window for verify
            // types.
            MainWindow.SetMaintenanceAccess(false);
            winTransferAccess winTransfer = new winTransferAccess();
            // The dialog is modal, and nothing here refreshes the tree after it closes.
            winTransfer.ShowDialog();
        }

        // Transfer Timeset
        protected void Initial_TransferAllTime_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            winTransferTimeSet winTransfer = new winTransferTimeSet();
            winTransfer.ShowDialog();
        }

        // Holiday
        protected void Initial_TransferAllHoliday_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            winTransferHoliday winTransfer = new winTransferHoliday();
            winTransfer.ShowDialog();
        }

        // Verify
        protected void Initial_TransferAllVerify_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            MainWindow.SetMaintenanceAccess(true);
            winTransferAccess winTransfer = new winTransferAccess();
            winTransfer.ShowDialog();
        }

        // Rename
        protected void Rename_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // Rename starts only when a node is selected and that node has a parent.
                if (MainWindow.selectedNode != null && MainWindow.selectedNode.Parent != null)
                {
                    WPFInlineEditTreeItem(true);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "Rename_Click", ex.ToString());
            }
        }

        // Refresh
        protected void Refresh_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // RefreshTreeView reselects by the selected node's ID after the rebuild, so the
                // same entry stays selected when it still exists.
                RefreshTreeView();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "Refresh_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Add Access
        /// </summary>
        public void AddNewAccess()
        {
            // Creates a database record for the selected folder and adds its node in place,
            // without rebuilding the tree. Nothing happens while an inline rename is open.
            if (m_SelectGroupBlock) return;

            string sName = string.Empty;
            long iNum = 0;

            TreeViewItem _treeViewItem;

            // The folder's Tag[3] picks what is created: "0" an access group, "TimeZone" a normal
            // time set, "Verify_Type" a verify type. "TimeZone_Holiday" and any other kind create
            // nothing. A zero ID from a create method means failure and leaves the tree unchanged.
            switch (((Object[])MainWindow.selectedNode.Tag)[3].ToString())
            {
                case "0":
                    // NewNameFolder builds a default name from caption 9809 and the selected
                    // folder. The result is both stored in the database and shown in the tree.
                    sName = clsTreeViewHelper.NewNameFolder(clsFuncs.PopulateMultilangual(9809), MainWindow.selectedNode);
                    iNum = CreateDefaultTimeSet(sName);
                    if (iNum != 0)
                    {
                        _treeViewItem = clsTreeViewHelper.CreateTreeViewItem(sName, "Group.ico", false, false);
                        _treeViewItem.Tag = new object[] { iNum, sName, "", "Group" };
                        _treeViewItem.ContextMenu = conGrp;

                        MainWindow.selectedNode.Items.Add(_treeViewItem);
                        MainWindow.selectedNode.ItemContainerStyle = (System.Windows.Style)this.FindResource("TreeViewItemStyle");
                        MainWindow.selectedNode.IsExpanded = true;
                        // The folder count in Tag[4] rises by one and the new value is passed on,
                        // so 3 groups become 4. clsCommon.ToInt converts the boxed Tag value
                        // before adding.
                        clsTreeViewHelper.UpdateParentGroup(MainWindow.selectedNode, clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[4]) + 1, "Group_Sub");
                        ((Object[])MainWindow.selectedNode.Tag)[4] = clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[4]) + 1;

                        // Selection moves to the new node in every MainWindow field, so the rename
                        // and detail panel below act on it. Convert.ToInt32 throws
                        // OverflowException for an ID above int.MaxValue.
                        MainWindow.selectedNode = _treeViewItem;
                        MainWindow.m_iSelectedIndex = iNum.ToString();
                        MainWindow.selectedNodeID = Convert.ToInt32(iNum);
                        if (_treeViewItem != null && _treeViewItem.Parent != null)
                        {
                            MainWindow.selectedNode.IsSelected = true;
                            // The new node opens in rename mode with its default name selected,
                            // then its detail panel loads.
                            WPFInlineEditTreeItem(true);
                            MainWindow.ShowTreeNodeBarItem();
                            CallAccessDetailPanel();
                        }
                    }
                    break;
                case "TimeZone":
                    sName = clsTreeViewHelper.NewNameFolder(clsFuncs.PopulateMultilangual(9843), MainWindow.selectedNode);
                    iNum = CreateTimeSet(sName);
                    // Time set id = 0
                    if (iNum != 0)
                    {
                        _treeViewItem = clsTreeViewHelper.CreateTreeViewItem(sName, "Time.ico", false, false);
                        _treeViewItem.Tag = new object[] { iNum, sName, "", "TimeZone_Normal" };
                        _treeViewItem.ContextMenu = conTimeZone;

                        // The new time set is inserted at the index DispGroupCount returns for
                        // this folder, not appended like groups and verify types.
                        MainWindow.selectedNode.Items.Insert(DispGroupCount(MainWindow.selectedNode), _treeViewItem);
                        MainWindow.selectedNode.IsExpanded = true;
                        clsTreeViewHelper.UpdateParentGroup(MainWindow.selectedNode, clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[4]) + 1, "TimeZone_Sub");
                        ((Object[])MainWindow.selectedNode.Tag)[4] = clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[4]) + 1;

                        MainWindow.selectedNode = _treeViewItem;
                        MainWindow.m_iSelectedIndex = iNum.ToString();
                        MainWindow.selectedNodeID = Convert.ToInt32(iNum);

                        if (_treeViewItem != null && _treeViewItem.Parent != null)
                        {
                            MainWindow.selectedNode.IsSelected = true;
                            WPFInlineEditTreeItem(true);
                            MainWindow.ShowTreeNodeBarItem();
                            CallTimeDetailPanel();
                        }
                    }
                    break;
                case "TimeZone_Holiday":
                    break;
                case "Verify_Type":
                    sName = clsTreeViewHelper.NewNameFolder(clsFuncs.PopulateMultilangual(9622), MainWindow.selectedNode);
                    iNum = CreateVerifyType(sName);
                    if (iNum != 0)
                    {
                        _treeViewItem = clsTreeViewHelper.CreateTreeViewItem(sName, "VerifyType.ico", false, false);
                        _treeViewItem.Tag = new object[] { iNum, sName, "", "Verify_Type_Item" };
                        _treeViewItem.ContextMenu = conVerifyItem;
                        // Verity Type
                        MainWindow.selectedNode.Items.Add(_treeViewItem);
                        MainWindow.selectedNode.IsExpanded = true;
                        // The verify folder's count grows by one under the key "Verify_Type_Sub",
                        // matching the count kept in its Tag[4].
                        clsTreeViewHelper.UpdateParentGroup(MainWindow.selectedNode, clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[4]) + 1, "Verify_Type_Sub");
                        ((Object[])MainWindow.selectedNode.Tag)[4] = clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[4]) + 1;

                        MainWindow.selectedNode = _treeViewItem;
                        MainWindow.m_iSelectedIndex = iNum.ToString();
                        MainWindow.selectedNodeID = Convert.ToInt32(iNum);

                        if (_treeViewItem != null && _treeViewItem.Parent != null)
                        {
                            MainWindow.selectedNode.IsSelected = true;
                            WPFInlineEditTreeItem(true);
                            MainWindow.ShowTreeNodeBarItem();
                            CallVerifyDetailPanel();
                        }
                    }
                    break;

            }

            // selectedNode points at the new node only after a successful add, so this block runs
            // only when a normal time set was just created and time zones are enabled. That set's
            // TerminalZone rows are appended to root 2, and its Tag[4] grows by the row count, so
            // 10 plus 3 rows gives 13.
            if (SystemSettings.IsEnableTimezone && ((Object[])MainWindow.selectedNode.Tag)[3].ToString() == "TimeZone_Normal")
            {
                if (iNum != 0)
                {
                    TreeViewItem item = (TreeViewItem)AccessTreeView.Items[2];
                    using (DataTable tbValue = clsSQL.Access_GetTimeZone_ByTimeSetID(iNum.ToString()))
                    {
                        foreach (DataRow row in tbValue.Rows)
                        {
                            // These labels put strDRPG_Description before text 9867, while
                            // GenerateTimeZoneItems starts its labels with the group description.
                            TreeViewItem treeViewItemDept = clsTreeViewHelper.CreateTreeViewItem(row["strDRPG_Description"].ToString() + " - " + clsFuncs.PopulateMultilangual(9867), "TerminalZone.ico", false, false);
                            treeViewItemDept.Tag = new object[] { row["intDTZ_DoorID"], row["intGRP_ID"], row["intDTZ_TimeZoneID"], "TerminalZone", row["intTS_ID"].ToString() };

                            item.Items.Add(treeViewItemDept);
                        }
                        clsTreeViewHelper.UpdateParentGroup(item, clsCommon.ToInt(((Object[])item.Tag)[4]) + tbValue.Rows.Count, "TerminalZone_Sub");
                        ((Object[])item.Tag)[4] = clsCommon.ToInt(((Object[])item.Tag)[4]) + tbValue.Rows.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Add Time Zone
        /// </summary>
        public void AddNewTimeZone()
        {
            // Adds a holiday time set under the selected node, which is the time root when reached
            // through conTermZone. The new node is appended after the existing entries, the folder
            // count rises by one, selection moves to it, and it opens in rename mode with the time
            // zone panel.
            if (m_SelectGroupBlock) return;

            string sName = string.Empty;
            long iNum = 0;

            sName = clsTreeViewHelper.NewNameFolder(clsFuncs.PopulateMultilangual(10254), MainWindow.selectedNode);
            iNum = CreateHolidayTimeSet(sName);

            // A zero from CreateHolidayTimeSet, including when its count limit was hit, adds
            // nothing to the tree.
            if (iNum != 0)
            {
                TreeViewItem _treeViewItem = clsTreeViewHelper.CreateTreeViewItem(sName, "Time.ico", false, false);
                _treeViewItem.Tag = new object[] { iNum, sName, "", "TimeZone_Holiday" };
                _treeViewItem.ContextMenu = conHolidayTimeZone;

                MainWindow.selectedNode.Items.Add(_treeViewItem);
                MainWindow.selectedNode.IsExpanded = true;
                clsTreeViewHelper.UpdateParentGroup(MainWindow.selectedNode, clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[4]) + 1, "TimeZone_Sub");
                ((Object[])MainWindow.selectedNode.Tag)[4] = clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[4]) + 1;

                MainWindow.selectedNode = _treeViewItem;
                MainWindow.m_iSelectedIndex = iNum.ToString();
                MainWindow.selectedNodeID = Convert.ToInt32(iNum);

                if (_treeViewItem != null && _treeViewItem.Parent != null)
                {
                    MainWindow.selectedNode.IsSelected = true;
                    WPFInlineEditTreeItem(true);
                    CallTimeZoneDetailPanel();
                }
            }
        }

        /// <summary>
        /// Remove Access
        /// </summary>
        public void RemoveAccess()
        {
            // Deletes the selected node's record, then removes the node from its parent. If a
            // usage check blocks, or a remove call reports failure, the method returns without
            // touching the tree. Kinds without a branch, such as TimeZone_Normal_Holiday, skip the
            // database step and only leave the tree.
            string sTmpTimeset = string.Empty;
            switch (((Object[])MainWindow.selectedNode.Tag)[3].ToString())
            {
                case "Group":
                    // Door and user counts are read before deleting. After a successful delete, a
                    // nonzero door count writes an AccessControlGroup sync entry and a nonzero
                    // user count writes a UserAndGroup entry.
                    int iDispGroupCount = clsSQL.Access_GetAccessGroup_DoorCount(((Object[])MainWindow.selectedNode.Tag)[0].ToString());

                    int iUserCount = clsSQL.Access_GetAccessGroup_UserCount(((Object[])MainWindow.selectedNode.Tag)[0].ToString());

                    if (clsSQL.Access_RemoveAccessGroup(((Object[])MainWindow.selectedNode.Tag)[0].ToString()))
                    {
                        string _name = ((Object[])MainWindow.selectedNode.Tag)[1].ToString();
                        //Log Modify
                        string _value = ((Object[])MainWindow.selectedNode.Tag)[0].ToString() + "," + _name + " Deleted";
                        clsFuncs.WriteClientAccessLog("Delete", _value, "AccessControl Group", "AccessControl Group", _name, "");

                        if (iDispGroupCount != 0)
                        {
                            clsFuncs.WriteUpdateSyncLog("AccessControlGroup", false, false);
                        }
                        if (iUserCount != 0)
                        {
                            clsFuncs.WriteUpdateSyncLog("UserAndGroup", false, false);
                        }
                    }
                    else
                    {
                        return;
                    }
                    break;
                case "TimeZone_Normal":
                    // A time set still used by an access group (message 9867) or by a zone
                    // (message 9876) is not deleted.
                    if (clsSQL.Access_CheckTimeSetUsed_AccessGroup(((Object[])MainWindow.selectedNode.Tag)[0].ToString()))
                    {
                        //this Timeset Active now, can't delete
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(9867), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    if (clsSQL.Access_CheckTimeSetUsed_Zone(((Object[])MainWindow.selectedNode.Tag)[0].ToString()))
                    {
                        //this Timeset Active now, can't delete
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(9876), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    if (clsSQL.Access_RemoveTimeSet(((Object[])MainWindow.selectedNode.Tag)[0].ToString()))
                    {
                        // The ID is kept in sTmpTimeset so this set's TerminalZone nodes can be
                        // removed after the tree update.
                        sTmpTimeset = ((Object[])MainWindow.selectedNode.Tag)[0].ToString();
                        string _name = ((Object[])MainWindow.selectedNode.Tag)[1].ToString();
                        //Log Modify
                        string _value = ((Object[])MainWindow.selectedNode.Tag)[0].ToString() + "," + _name + " Deleted";
                        clsFuncs.WriteClientAccessLog("Delete", _value, "TimeSet", "TimeSet", _name, "");
                    }
                    else
                    {
                        return;
                    }
                    break;
                case "TimeZone_Normal_Holiday":
                    break;
                case "TimeZone_Holiday":
                    // A holiday time set that is still in use shows message 9870 and stays.
                    if (clsSQL.Access_CheckHolidayTimeZoneUsed(((Object[])MainWindow.selectedNode.Tag)[0].ToString()))
                    {
                        //this Timeset Active now, can't delete
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(9870), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    if (clsSQL.Access_RemoveHolidayTimeZone(((Object[])MainWindow.selectedNode.Tag)[0].ToString()))
                    {
                        string _name = ((Object[])MainWindow.selectedNode.Tag)[1].ToString();
                        //Log Modify
                        string _value = ((Object[])MainWindow.selectedNode.Tag)[0].ToString() + "," + _name + " Deleted";
                        clsFuncs.WriteClientAccessLog("Delete", _value, "Holiday TimeSet", "Holiday TimeSet", _name, "");
                    }
                    else
                    {
                        return;
                    }
                    break;
                case "Verify_Type_Item":
                    int iModeTimeZone = clsSQL.Access_GetVerifyCount(((Object[])MainWindow.selectedNode.Tag)[0].ToString());
                    if (clsSQL.Access_RemoveVerifyType(((Object[])MainWindow.selectedNode.Tag)[0].ToString()))
                    {
                        string _name = ((Object[])MainWindow.selectedNode.Tag)[1].ToString();
                        //Log Modify
                        string _value = ((Object[])MainWindow.selectedNode.Tag)[0].ToString() + "," + _name + " Deleted";
                        // After the verify type is removed, Access_UpdateVerifyMode_Door is called
                        // with its ID before the deletion is logged.
                        clsSQL.Access_UpdateVerifyMode_Door(((Object[])MainWindow.selectedNode.Tag)[0].ToString());
                        clsFuncs.WriteClientAccessLog("Delete", _value, "Verify", "Verify", _name, "");
                    }
                    else
                    {
                        return;
                    }
                    break;
            }

            //Delete TreeViewItem
            TreeViewItem parentItem = MainWindow.selectedNode.Parent as TreeViewItem;
            parentItem.Items.Remove(MainWindow.selectedNode);
            parentItem.IsSelected = true;

            // The parent's Tag[4] count drops by one, for example from 5 to 4. The key "Group_Sub"
            // is passed for every kind.
            clsTreeViewHelper.UpdateParentGroup(parentItem, clsCommon.ToInt(((Object[])parentItem.Tag)[4]) - 1, "Group_Sub");
            ((Object[])parentItem.Tag)[4] = clsCommon.ToInt(((Object[])parentItem.Tag)[4]) - 1;


            // For a deleted normal time set with time zones enabled, root 2 is searched three
            // times by FromID for nodes whose Tag[4] equals the set ID. Each search removes the
            // first match.
            if (SystemSettings.IsEnableTimezone && ((Object[])MainWindow.selectedNode.Tag)[3].ToString() == "TimeZone_Normal")
            {
                TreeViewItem currTreeNode = (TreeViewItem)AccessTreeView.Items[2];
                currTreeNode.Items.Remove(FromID(sTmpTimeset, currTreeNode));
                currTreeNode.Items.Remove(FromID(sTmpTimeset, currTreeNode));
                currTreeNode.Items.Remove(FromID(sTmpTimeset, currTreeNode));
                // The time zone root's count is reduced by a fixed 3, matching the three removal
                // passes above.
                clsTreeViewHelper.UpdateParentGroup(currTreeNode, clsCommon.ToInt(((Object[])currTreeNode.Tag)[4]) - (3), "TerminalZone_Sub");
                ((Object[])currTreeNode.Tag)[4] = clsCommon.ToInt(((Object[])currTreeNode.Tag)[4]) - (3);
            }

            // The alert control is shown on every path that reaches this point, including kinds
            // that made no database change.
            MainWindow.ShowAlertControl();
        }

        /// <summary>
        /// Refresh TreeViewItem
        /// </summary>
        public void RefreshTreeView()
        {
            // Nodes with a nonzero ID are rebuilt and reselected by that ID. Folders, whose ID is
            // "0", only get the rebuild, which passes false and so selects nothing.
            if (((Object[])MainWindow.selectedNode.Tag)[0].ToString() != "0")  // 0 = Not Group Selection
            {
                StoreAccessDetailsCallPanel(Convert.ToInt32(((Object[])MainWindow.selectedNode.Tag)[0].ToString()));
            }
            else
            {
                CallTreeView(false);
            }
        }

        /// <summary>
        /// Find TreeViewItem
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        public TreeViewItem FromID(string itemId, TreeViewItem rootNode)
        {
            // Searches only the direct children and compares Tag[4] as a string, returning null
            // when nothing matches. Every child needs a Tag of at least five elements, which holds
            // for the TerminalZone children of the time zone root; a four-element Tag throws
            // IndexOutOfRangeException.
            foreach (TreeViewItem item in rootNode.Items)
            {
                if (((Object[])item.Tag)[4].ToString() == itemId)
                {
                    return item;
                }
            }
            return null;
        }
        #endregion

        #region Single Log mode
        /// <summary>
        /// Walks every node breadth-first: all roots first, then their children level by level.
        /// Each item's children are queued before the item is yielded, and the walk is lazy, so the
        /// tree is read as the caller iterates.
        /// </summary>
        IEnumerable<TreeViewItem> GetTreeViewItems(TreeView treeView)
        {
            var queue = new Queue<TreeViewItem>();
            foreach (TreeViewItem item in treeView.Items)
                queue.Enqueue(item);
            while (queue.Any())
            {
                var item = queue.Dequeue();
                foreach (TreeViewItem subItem in item.Items)
                    queue.Enqueue(subItem);

                yield return item;
            }
        }
        #endregion

        #region messages from main page
        public void CancelEditName()
        {
            // Called from the main window to end an open rename. It uses the commit path, so a
            // valid typed name is saved rather than discarded.
            if (m_SelectGroupBlock)
                WPFInlineEditTreeItem(false);
        }
        #endregion

        #region Event TreeView
        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            // An open rename is committed, and the selection event goes no further.
            if (m_SelectGroupBlock)
            {
                WPFInlineEditTreeItem(false);
                return;
            }

            this.Cursor = Cursors.Wait;
            bool blnApply = false;
            bool blnReturn = false;
            try
            {
                TreeViewItem item = new TreeViewItem();
                // The item comes from OriginalSource because the Selected event bubbles up from
                // the item that was actually selected.
                item = e.OriginalSource as TreeViewItem;
                if (item != MainWindow.selectedNode)
                {
                    // When the selection really changes while SystemSettings.IsEditState is set,
                    // the user is asked whether to apply. Yes runs ApplyChanged on the panel for
                    // the previously selected kind; No calls EnabledController on that panel.
                    if (SystemSettings.IsEditState)
                    {
                        // Check Current State
                        if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(9667), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            switch (((Object[])MainWindow.selectedNode.Tag)[3].ToString())
                            {
                                case "Group":
                                    blnApply = true; blnReturn = PanelAccessDetail.ApplyChanged();
                                    break;
                                case "TimeZone_Normal":
                                    blnApply = true; blnReturn = PanelAccessTimeDetail.ApplyChanged();
                                    break;
                                case "TimeZone_Holiday":
                                    // The holiday list's ApplyChanged result is not checked.
                                    // blnApply stays false, so the move goes ahead whatever it
                                    // returns.
                                    PanelAccessHolidayDetail.ApplyChanged();
                                    break;
                                case "TimeZone_Normal_Holiday":
                                    blnApply = true; blnReturn = PanelAccessTimeZoneDetail.ApplyChanged();
                                    break;
                                case "Verify_Type_Item":
                                    blnApply = true; blnReturn = PanelAccessVerifyDetail.ApplyChanged();
                                    break;
                                case "TimeZone_Normal_Timezone":
                                    blnApply = true; blnReturn = PanelAccessTZDetail.ApplyChanged();
                                    break;
                            }
                            // IsEditState is cleared after Yes, whether or not the apply
                            // succeeded.
                            SystemSettings.IsEditState = false;
                        }
                        else
                        {
                            switch (((Object[])MainWindow.selectedNode.Tag)[3].ToString())
                            {
                                case "Group":
                                    PanelAccessDetail.EnabledController();
                                    break;
                                case "TimeZone_Normal":
                                    PanelAccessTimeDetail.EnabledController();
                                    break;
                                case "TimeZone_Holiday":
                                    PanelAccessHolidayDetail.EnabledController();
                                    break;
                                case "TimeZone_Normal_Holiday":
                                    PanelAccessTimeZoneDetail.EnabledController();
                                    break;
                                case "Verify_Type_Item":
                                    PanelAccessVerifyDetail.EnabledController();
                                    break;
                                case "TimeZone_Normal_Timezone":
                                    PanelAccessTZDetail.EnabledController();
                                    break;
                            }

                        }
                    }
                    if (blnApply)
                    {
                        // An apply that reports false rebuilds the tree around the old node and
                        // drops the new selection.
                        if (!blnReturn)
                        {
                            this.Cursor = Cursors.Arrow;
                            StoreAccessDetailsCallPanel(Convert.ToInt32(((Object[])MainWindow.selectedNode.Tag)[0]));
                            return;
                        }
                    }
                }

                // The selection is published to MainWindow before any panel opens, because the
                // detail panels and rename code read it from there. The selected door is cleared.
                MainWindow.selectedNode = item;
                MainWindow.m_iSelectedIndex = ((Object[])item.Tag)[0].ToString();
                MainWindow.selectedNodeID = Convert.ToInt32(((Object[])item.Tag)[0]);
                MainWindow.m_iSelectedDoor = "";

                if (MainWindow.selectedNode != null)
                {
                    // Items with a nonzero ID open the detail panel for their kind, and kinds
                    // without a case, such as TerminalZone, leave the current panel as it is.
                    // Folders open the holiday list for the holiday root and the summary panel
                    // otherwise.
                    if (((Object[])MainWindow.selectedNode.Tag)[0].ToString() != "0")
                    {
                        switch (((Object[])MainWindow.selectedNode.Tag)[3].ToString())
                        {
                            case "Group":
                                CallAccessDetailPanel();
                                break;
                            case "TimeZone_Normal":
                                CallTimeDetailPanel();
                                break;
                            case "TimeZone_Holiday":
                                CallHolidayDetailPanel();
                                break;
                            case "TimeZone_Normal_Holiday":
                                CallTimeZoneDetailPanel();
                                break;
                            case "TimeZone_Normal_Timezone":
                                CallTZDetailPanel();
                                break;
                            case "Verify_Type_Item":
                                CallVerifyDetailPanel();
                                break;
                        }
                    }
                    else //parent holiday
                    {
                        if (((Object[])MainWindow.selectedNode.Tag)[3].ToString() == "Holiday_Folder")
                        {
                            CallHolidayDetailPanel();
                        }
                        else
                        {
                            CallAccessPanel();
                        }
                    }
                    MainWindow.ShowTreeNodeBarItem();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "TreeViewItem_Selected", ex.ToString());
            }
            this.Cursor = Cursors.Arrow;
        }
        #endregion

        #region Event TreeView KeyDown
        private void AccessTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            // F2 opens the inline rename, Enter commits it and Escape restores the saved name.
            // Each routine ignores folder nodes on its own.
            switch (e.Key)
            {
                case Key.F2:
                    WPFInlineEditTreeItem(true);
                    break;
                case Key.Enter:
                    WPFInlineEditTreeItem(false);
                    break;
                case Key.Escape:
                    WPFInlineEditTreeItemClearText();
                    break;
            }
        }
        #endregion

        #region Event Mouse RightButtonDown
        /// <summary>
        /// Selects the node under a right-click before its menu acts, so menu handlers read the
        /// right MainWindow.selectedNode. VisualUpwardSearchTV walks up from the clicked element,
        /// and a null result does nothing.
        /// </summary>
        private void AccessTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            this.Cursor = Cursors.Wait;
            bool blnApply = false;
            bool blnReturn = false;
            try
            {
                TreeViewItem treeViewItem = clsTreeViewHelper.VisualUpwardSearchTV(e.OriginalSource as DependencyObject) as TreeViewItem;

                if (treeViewItem != null)
                {
                    // An open rename is committed first, but only when a node with a nonzero ID is
                    // selected.
                    if (MainWindow.selectedNodeID != 0 && m_SelectGroupBlock)
                        WPFInlineEditTreeItem(false);

                    TreeViewItem item = new TreeViewItem();
                    item = treeViewItem;

                    // The same apply-or-discard prompt as in TreeViewItem_Selected runs when the
                    // clicked node differs from the current selection.
                    if (item != MainWindow.selectedNode)
                    {
                        if (SystemSettings.IsEditState)
                        {
                            // Check Current State
                            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(9667), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                switch (((Object[])MainWindow.selectedNode.Tag)[3].ToString())
                                {
                                    case "Group":
                                        blnApply = true; blnReturn = PanelAccessDetail.ApplyChanged();
                                        break;
                                    case "TimeZone_Normal":
                                        blnApply = true; blnReturn = PanelAccessTimeDetail.ApplyChanged();
                                        break;
                                    case "TimeZone_Holiday":
                                        PanelAccessHolidayDetail.ApplyChanged();
                                        break;
                                    case "TimeZone_Normal_Holiday":
                                        blnApply = true; blnReturn = PanelAccessTimeZoneDetail.ApplyChanged();
                                        break;
                                    case "Verify_Type_Item":
                                        blnApply = true; blnReturn = PanelAccessVerifyDetail.ApplyChanged();
                                        break;
                                    case "TimeZone_Normal_Timezone":
                                        blnApply = true; blnReturn = PanelAccessTZDetail.ApplyChanged();
                                        break;
                                }
                                SystemSettings.IsEditState = false;
                            }
                            else
                            {
                                switch (((Object[])MainWindow.selectedNode.Tag)[3].ToString())
                                {
                                    case "Group":
                                        PanelAccessDetail.EnabledController();
                                        break;
                                    case "TimeZone_Normal":
                                        PanelAccessTimeDetail.EnabledController();
                                        break;
                                    case "TimeZone_Holiday":
                                        PanelAccessHolidayDetail.EnabledController();
                                        break;
                                    case "TimeZone_Normal_Holiday":
                                        PanelAccessTimeZoneDetail.EnabledController();
                                        break;
                                    case "Verify_Type_Item":
                                        PanelAccessVerifyDetail.EnabledController();
                                        break;
                                    case "TimeZone_Normal_Timezone":
                                        PanelAccessTZDetail.EnabledController();
                                        break;
                                }

                            }
                        }
                        if (blnApply)
                        {
                            if (!blnReturn)
                            {
                                this.Cursor = Cursors.Arrow;
                                StoreAccessDetailsCallPanel(Convert.ToInt32(((Object[])MainWindow.selectedNode.Tag)[0]));
                                return;
                            }
                        }
                    }

                    // selectedNode is set before IsSelected, so when TreeViewItem_Selected runs
                    // for this item it finds the item already equal to selectedNode and skips the
                    // prompt handled above.
                    MainWindow.selectedNode = treeViewItem;
                    MainWindow.m_iSelectedIndex = ((Object[])treeViewItem.Tag)[0].ToString();
                    MainWindow.selectedNodeID = clsCommon.ToInt(((Object[])treeViewItem.Tag)[0].ToString());

                    treeViewItem.Focus();
                    treeViewItem.IsSelected = true;
                    // The preview event is marked handled, so later handlers that ignore handled
                    // events do not react to this click.
                    e.Handled = true;
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "AccessTreeView_PreviewMouseRightButtonDown", ex.ToString());
            }
            this.Cursor = Cursors.Arrow;
        }
        #endregion

    }
}

/*
 * Builds and drives the attendance navigation tree of a WPF user control. Pay class, schedule and
 * roster groups are filled from database tables, and the other groups are single nodes that open
 * their own panels. Each TreeViewItem carries an object[] Tag that steers most handlers: element 0
 * is the id ("0" on group nodes), 1 the display name, 2 a subtype and 3 the node kind. The three
 * data-backed group nodes also keep a child count in element 4. Selection, right-click and key
 * events read and write the shared MainWindow.selectedNode and selectedNodeID, then show lazily
 * created panels in MainWindow.layoutPanel_Inner. CallTreeView must run first, since it builds the
 * menus that generated nodes reference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using lib = AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for AttendanceManagement.xaml
    /// </summary>
    public partial class AttendanceManagement : UserControl
    {
        public static int SelectedIndex, SelectedIndex1;
        /// <summary>
        /// True while a node's header shows the rename TextBox. CancelItemNameInEditBox(true) sets
        /// it, and a commit, Escape or tree rebuild clears it. While it is set, AddAttendance does
        /// nothing, and tree selection, lost focus and CancelEditName commit the rename instead of
        /// doing their usual work.
        /// </summary>
        bool bEdit = false;
        /// <summary>
        /// Set when CallTreeView sees a new language code. The next CallPanel or CallUserPanel then
        /// builds a new panel instead of reusing the cached one, and clears its own flag.
        /// </summary>
        bool bReloadAttendance = false;
        bool bReloadPayClassList = false;
        bool bReloadUserList = false;
        /// <summary>
        /// Language code seen by the last CallTreeView. It starts empty, so the first call with a
        /// non-empty code sets all three reload flags.
        /// </summary>
        private string lang = String.Empty;
        /// <summary>
        /// PopulateContextMenu rebuilds these on each CallTreeView. cmMenu_Parent goes on the pay
        /// class group and cmMenu_PayClass on its children; the Schedule and Roster pairs are
        /// attached the same way to their group and child nodes, including nodes added later by
        /// AddAttendance.
        /// </summary>
        protected ContextMenu cmMenu_Parent;
        protected ContextMenu cmMenu_PayClass;
        protected ContextMenu cmMenu_ScheduleParent;
        protected ContextMenu cmMenu_Schedule;
        protected ContextMenu cmMenu_RosterParent;
        protected ContextMenu cmMenu_Roster;

        /// <summary>
        /// Each panel is created on first use and kept, so later selections reuse the same
        /// instance. Only attContainer, attUser_PayClassList and attUserList are replaced when a
        /// reload flag is set.
        /// </summary>
        protected pnlAttendance attContainer;

        /// <summary>
        /// CallDetailPanel creates whichever detail panel the node needs. CallPanel passes all six
        /// of them, null or not, to attContainer.ShowPanel.
        /// </summary>
        protected pnlSchedule attContainer_Schedule;
        protected pnlScheduleDaily attContainer_ScheduleDaily;
        protected pnlScheduleFlexi attContainer_ScheduleFlexi;
        protected pnlPayClass attContainer_PayClass;

        protected pnlRoster attContainer_Roster;
        protected pnlRosterShift attContainer_RosterShift;

        protected pnlUserPayClassList attUser_PayClassList;
        protected pnlUserList attUserList;
        protected pnlHolidayList attHolidayList;
        protected pnlLeaveType attLeaveType;
        protected pnlRemark attRemark;
        protected pnlDataAuditList attDataAuditList;
        protected reports.pnlExportScheduler attExportScheduler;


        /// <summary>
        /// Created by CallAttendanceSheet. DisplayUser and the attendance sheet branch of
        /// HandlePendingChanges use it, so they depend on that call having run first.
        /// </summary>
        protected AttendanceSheet attSheet;


        public AttendanceManagement()
        {
            InitializeComponent();
        }

        // front end method =====================================================

        public void LoadUI(bool isSelected)
        {
            // Public entry point. isSelected is passed through so the root node can be marked
            // selected after the rebuild.
            CallTreeView(isSelected);
        }

        /// <summary>
        /// Rebuilds the whole tree. The language check comes first, so cached panels built under
        /// another language are replaced the next time they are shown. PopulateContextMenu must run
        /// before GenerateTreeView, because the generators copy the current menu fields onto each
        /// node. Clearing Items discards every node, so a reference held elsewhere, such as
        /// MainWindow.selectedNode, then points to a detached node whose Tag is still readable.
        /// </summary>
        public void CallTreeView(bool isSelected)
        {
            if (lang != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                lang = AppLib.IngressLib.SystemSettings.LanguageCode;
                bReloadAttendance = true;
                bReloadPayClassList = true;
                bReloadUserList = true;
            }
            PopulateContextMenu();
            // The tree is published to MainWindow here and again at the end of GenerateTreeView,
            // so anything reading _treeViewObj sees this control's tree.
            MainWindow._treeViewObj = AttendanceTreeView;
            AttendanceTreeView.Items.Clear();
            GenerateTreeView(isSelected);
        }

        
        /// <summary>
        /// Adds top-level nodes in a fixed order: the root, then the pay class pair when
        /// ShowPayClass is "1", then schedules, rosters and the single-node groups. Both
        /// StoreAttendanceDetailsCallPanel overloads look groups up by position. Each group method
        /// catches and logs its own errors, so a failing query drops only that group, and the
        /// groups after it move up one position.
        /// </summary>
        protected void GenerateTreeView(bool isSelected)
        {
            TreeViewItem oTV_Parent = new TreeViewItem();
            oTV_Parent = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("考勤管理"), "pack://application:,,,/Panoptes;component/Images/note_Schedule.png", false, false);
            // The root gets 0 in element 0 and "Parent" in element 3. When it is selected, the
            // selection handler therefore reaches its default branch, CallPanel, which shows the
            // "Parent" view with the "Attendance Info" caption.
            oTV_Parent.Tag = new object[] { 0, "AttendanceParent", "考勤管理", "Parent" };
            // FindResource throws if the HighlightGroup key is missing. This method has no try
            // block, so the exception would reach the caller.
            AttendanceTreeView.ItemContainerStyle = this.FindResource("HighlightGroup") as Style;
            AttendanceTreeView.Items.Add(oTV_Parent);

            // Any rename box belonged to the nodes just discarded, so the edit flag is reset along
            // with them.
            bEdit = false;

            if (isSelected) oTV_Parent.IsSelected = true;
            // ShowPayClass is compared as the string "1". Any other value, including empty, leaves
            // out both the pay class group and the Use of PayClass node.
            if (AppLib.IngressLib.SystemSettings.ShowPayClass == "1")
            {
                GeneratePayClassItems();
                GenerateUserPayClassItem();
            }
            GenerateScheduleItems();
            GenerateRosterItems();
            GenerateUserRosterItem();
            GenerateHolidayListItem();
            GenerateLeaveTypeItem();
            GenerateRemarkItem();
            GenerateDataAuditListItem();
            GenerateExportSchedulerItem();
            GenerateAttendanceSheetItem();

            MainWindow._treeViewObj = AttendanceTreeView;
        }

        /// <summary>
        /// Loads pay classes and adds a group node with one child per row. The group's Tag stores
        /// the row count in element 4; AddAttendance and RemoveAttendance later raise and lower it
        /// instead of querying again. Each child's Tag holds f_Index as an int in element 0, the
        /// name in element 1, f_sID in element 2 and "sID" in element 3. Each child's header info
        /// comes from f_ExpiryDate, and the group's header shows its final child count.
        /// </summary>
        protected void GeneratePayClassItems()
        {
            try
            {
                // The using block disposes the table once the nodes are built. The nodes keep only
                // strings and ints taken from the rows, not the rows themselves.
                using (DataTable dtPayClass = AppLib.lib.clsSQL.PayClass_Get())
                {
                    // Create parent node
                    TreeViewItem topNode = new TreeViewItem();
                    topNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("PayClass"), "pack://application:,,,/Panoptes;component/Images/note_PayClass.png", false, false);
                    // Rows.Count is read before the null check below. A null table therefore
                    // throws here, the catch logs it, and no pay class group is added.
                    topNode.Tag = new object[] { 0, AppLib.lib.clsFuncs.PopulateMultilangual("PayClass設定"), "PayClassTopNode", "PayClass", dtPayClass.Rows.Count };
                    topNode.ContextMenu = cmMenu_Parent as System.Windows.Controls.ContextMenu;
                    // The group is added before its children, so it appears even for an empty
                    // table, with a count of 0.
                    AttendanceTreeView.Items.Add(topNode);
                    // Create child nodes
                    if (dtPayClass != null && dtPayClass.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtPayClass.Rows)
                        {
                            TreeViewItem oChildNode = new TreeViewItem();
                            oChildNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(dr["f_Name"].ToString(), "pack://application:,,,/Panoptes;component/Images/note_PayClass.png", false, false);
                            // Convert.ToInt32 throws on a DBNull f_Index. That ends the loop and
                            // goes to the catch, and the group keeps only the children added so
                            // far, without its header count or expansion.
                            oChildNode.Tag = new object[] { Convert.ToInt32(dr["f_Index"]), dr["f_Name"].ToString(), dr["f_sID"].ToString(), "sID" };
                            oChildNode.ContextMenu = cmMenu_PayClass as System.Windows.Controls.ContextMenu;
                            topNode.Items.Add(oChildNode);
                            // display UI information and expiry period

                            TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(oChildNode, dr["f_ExpiryDate"].ToString(), "PayClass");
                        }
                    }
                    // Uses the number of children actually added. This equals Rows.Count whenever
                    // every row converted without error.
                    TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(topNode, topNode.Items.Count, "PayClass");
                    topNode.ItemContainerStyle = this.FindResource("HighlightGroup") as Style;
                    topNode.IsExpanded = true;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GeneratePayClassItems", ex.ToString());
            }
        }

        /// <summary>
        /// Follows the pay class pattern, reading the d_ columns: d_Index as an int into element 0,
        /// d_Name into element 1 and d_sID into element 2. The group carries "Schedule" in element
        /// 3, the kind AddAttendance checks when its add item fires on this node.
        /// </summary>
        protected void GenerateScheduleItems()
        {
            try
            {
                // Disposed at the end of the using block. The schedule nodes keep only converted
                // values.
                using (DataTable dtSchedule = AppLib.lib.clsSQL.Schedule_Get())
                {
                    // Create parent node
                    TreeViewItem topNode = new TreeViewItem();
                    topNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("Schedule"), "pack://application:,,,/Panoptes;component/Images/note_Schedule.png", false, false);
                    topNode.Tag = new object[] { 0, AppLib.lib.clsFuncs.PopulateMultilangual("Schedule設定"), "ScheduleTopNode", "Schedule", dtSchedule.Rows.Count };
                    topNode.ContextMenu = cmMenu_ScheduleParent as System.Windows.Controls.ContextMenu;
                    AttendanceTreeView.Items.Add(topNode);
                    // Create child nodes
                    if (dtSchedule != null && dtSchedule.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtSchedule.Rows)
                        {
                            TreeViewItem oChildNode = new TreeViewItem();
                            oChildNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(dr["d_Name"].ToString(), "pack://application:,,,/Panoptes;component/Images/note_Schedule.png", false, false);
                            oChildNode.Tag = new object[] { Convert.ToInt32(dr["d_Index"]), dr["d_Name"].ToString(), dr["d_sID"].ToString(), "sID" };
                            oChildNode.ContextMenu = cmMenu_Schedule as System.Windows.Controls.ContextMenu;
                            topNode.Items.Add(oChildNode);

                            // display UI information and expiry period

                            TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(oChildNode, dr["d_ExpiryDate"].ToString(), "Schedule");
                        }
                    }
                    TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(topNode, topNode.Items.Count, "Schedule");
                    topNode.ItemContainerStyle = this.FindResource("HighlightGroup") as Style;
                    topNode.IsExpanded = true;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GenerateScheduleItems", ex.ToString());
            }
        }

        /// <summary>
        /// A single node with no children and no context menu. Element 3 "UsePayClass" makes
        /// selection open CallUserPanel with the pay class list, and makes HandlePendingChanges
        /// take no action for it.
        /// </summary>
        protected void GenerateUserPayClassItem()
        {
            try
            {
                TreeViewItem topNode = new TreeViewItem();
                topNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("Use of PayClass"), "pack://application:,,,/Panoptes;component/Images/department.png", false, false);
                topNode.Tag = new object[] { 0, "員工PayClass", "UsePayClassTopNode", "UsePayClass" };
                AttendanceTreeView.Items.Add(topNode);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GenerateUserPayClassItem", ex.ToString());
            }
        }

        /// <summary>
        /// Roster rows are filtered by passing the current user's role department to Roster_Get.
        /// Unlike the other two groups, element 0 of each child holds h_Index as a string. The
        /// ToString comparisons and Convert.ToInt32 calls elsewhere accept it when it is numeric.
        /// The catch logs only ex.Message, so no stack trace is recorded for this group.
        /// </summary>
        protected void GenerateRosterItems()
        {
            string sTimePeriod = string.Empty;
            try
            {
                using (DataTable dtRoster = AppLib.lib.clsSQL.Roster_Get(AppLib.IngressLib.SystemSettings.UserRoleDepartment))
                {
                    // Create parent node
                    TreeViewItem topNode = new TreeViewItem();
                    topNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("Roster"), "pack://application:,,,/Panoptes;component/Images/note_Schedule.png", false, false);
                    topNode.Tag = new object[] { 0, AppLib.lib.clsFuncs.PopulateMultilangual("Roster設定"), "RosterTopNode", "Roster", dtRoster.Rows.Count };
                    topNode.ContextMenu = cmMenu_RosterParent as System.Windows.Controls.ContextMenu;
                    AttendanceTreeView.Items.Add(topNode);
                    // Create child nodes
                    if (dtRoster != null && dtRoster.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtRoster.Rows)
                        {
                            TreeViewItem oChildNode = new TreeViewItem();
                            oChildNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(dr["h_Name"].ToString(), "pack://application:,,,/Panoptes;component/Images/note_Schedule.png", false, false);
                            oChildNode.Tag = new object[] { dr["h_Index"].ToString(), dr["h_Name"].ToString(), dr["h_sID"].ToString(), "sID" };
                            oChildNode.ContextMenu = cmMenu_Roster as System.Windows.Controls.ContextMenu;
                            topNode.Items.Add(oChildNode);

                            // display UI information and expiry period

                            TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(oChildNode, dr["h_ExpiryDate"].ToString(), "Roster");
                        }
                    }
                    TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(topNode, topNode.Items.Count, "Roster");
                    topNode.ItemContainerStyle = this.FindResource("HighlightGroup") as Style;
                    topNode.IsExpanded = true;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GenerateRosterItems", ex.Message);
            }
        }

        /// <summary>
        /// Counterpart of the Use of PayClass node. Element 3 "UseRoster" makes selection open the
        /// roster user list and makes HandlePendingChanges save through attUserList.
        /// </summary>
        protected void GenerateUserRosterItem()
        {
            try
            {
                TreeViewItem topNode = new TreeViewItem();
                topNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("Use Of Roster"), "pack://application:,,,/Panoptes;component/Images/department.png", false, false);
                topNode.Tag = new object[] { 0, "使用ROSTER設定", "UserRosterTopNode", "UseRoster" };
                AttendanceTreeView.Items.Add(topNode);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GenerateUserRosterItem", ex.Message);
            }
        }

        /// <summary>
        /// Element 3 "HolidayList" makes selection open CallHolidayPanel and makes
        /// HandlePendingChanges work on attHolidayList. Element 1 is only a stored label.
        /// </summary>
        protected void GenerateHolidayListItem()
        {
            try
            {
                TreeViewItem topNode = new TreeViewItem();
                topNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("HolidayList"), "pack://application:,,,/Panoptes;component/Images/department.png", false, false);
                topNode.Tag = new object[] { 0, "假日設置", "HolidayTopNode", "HolidayList" };
                AttendanceTreeView.Items.Add(topNode);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GenerateHolidayListItem", ex.ToString());
            }
        }

        /// <summary>
        /// Element 3 "LeaveTypeList" is matched by the selection handler, by
        /// StoreAttendanceDetailsCallPanel and by HandlePendingChanges. Element 1 is not read by
        /// these routes.
        /// </summary>
        protected void GenerateLeaveTypeItem()
        {
            try
            {
                TreeViewItem topNode = new TreeViewItem();
                topNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("LeaveType"), "pack://application:,,,/Panoptes;component/Images/department.png", false, false);
                topNode.Tag = new object[] { 0, "假日設置", "LeaveTypeTopNode", "LeaveTypeList" };
                AttendanceTreeView.Items.Add(topNode);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GenerateLeaveTypeItem", ex.ToString());
            }
        }

        /// <summary>
        /// Element 3 "Remark" makes selection open CallRemarkPanel and makes HandlePendingChanges
        /// save or re-enable attRemark.
        /// </summary>
        protected void GenerateRemarkItem()
        {
            try
            {
                TreeViewItem topNode = new TreeViewItem();
                topNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("Remark"), "pack://application:,,,/Panoptes;component/Images/department.png", false, false);
                topNode.Tag = new object[] { 0, "備註設置", "RemarkTopNode", "Remark" };
                AttendanceTreeView.Items.Add(topNode);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GenerateRemarkItem", ex.ToString());
            }
        }

        /// <summary>
        /// Element 3 "DataAuditList" makes both the selection handler and
        /// StoreAttendanceDetailsCallPanel open the data audit panel.
        /// </summary>
        protected void GenerateDataAuditListItem()
        {
            try
            {
                TreeViewItem topNode = new TreeViewItem();
                topNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("DataAuditList"), "pack://application:,,,/Panoptes;component/Images/department.png", false, false);
                topNode.Tag = new object[] { 0, "操作日誌設置", "DataAuditListTopNode", "DataAuditList" };
                AttendanceTreeView.Items.Add(topNode);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GenerateDataAuditListItem", ex.ToString());
            }
        }

        /// <summary>
        /// Element 2 holds "ExportSchedulerTopNote" and element 3 "ExportScheduler". The selection
        /// handler matches element 3 to open CallExportSchedulerPanel.
        /// </summary>
        protected void GenerateExportSchedulerItem()
        {
            try
            {
                TreeViewItem topNode = new TreeViewItem();
                topNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("Exports Scheduler"), "pack://application:,,,/Panoptes;component/Images/department.png", false, false);
                topNode.Tag = new object[] { 0, "計劃任務", "ExportSchedulerTopNote", "ExportScheduler" };
                AttendanceTreeView.Items.Add(topNode);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GenerateExportSchedulerItem", ex.ToString());
            }
        }

        // context menus of the tree nodes
        protected void PopulateContextMenu()
        {
            // Builds six new menus on every call. Only the add, remove, rename and refresh items
            // get click handlers; items created with just a label and false have no handler here.
            // AddAttendance_Click, RemoveAttendance_Click and Rename_Click serve all three kinds,
            // and each decides what to do from the selected node's Tag.
            System.Windows.Controls.MenuItem menuitem_Parent_InsertPayclass = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("添加班制"), AddAttendance_Click, AppLib.IngressLib.UserPrivilege.Attendance.AddPayClass);
            System.Windows.Controls.MenuItem menuitem_Parent_MassUpdate = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("批量更新員工信息和班制"), false);
            System.Windows.Controls.MenuItem menuitem_Parent_AddSchedule = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("添加程式"), false);
            System.Windows.Controls.MenuItem menuitem_Parent_Refresh = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("刷新"), Refresh_Click, true);
            cmMenu_Parent = new System.Windows.Controls.ContextMenu();
            cmMenu_Parent.Items.Add(menuitem_Parent_InsertPayclass);
            cmMenu_Parent.Items.Add(menuitem_Parent_MassUpdate);
            cmMenu_Parent.Items.Add(new System.Windows.Controls.Separator());
            cmMenu_Parent.Items.Add(menuitem_Parent_AddSchedule);
            cmMenu_Parent.Items.Add(menuitem_Parent_Refresh);

            // Remove and rename receive the matching Remove and Edit privilege flags as their
            // third argument; refresh receives true.
            System.Windows.Controls.MenuItem menuitem_PayClass_Schedule = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("排班"), false);
            System.Windows.Controls.MenuItem menuitem_PayClass_Remove = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("刪除"), RemoveAttendance_Click, AppLib.IngressLib.UserPrivilege.Attendance.RemovePayClass);
            System.Windows.Controls.MenuItem menuitem_PayClass_Rename = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("重新命名"), Rename_Click, AppLib.IngressLib.UserPrivilege.Attendance.EditPayClass);
            System.Windows.Controls.MenuItem menuitem_PayClass_Refresh = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("刷新"), Refresh_Click, true);
            cmMenu_PayClass = new System.Windows.Controls.ContextMenu();
            cmMenu_PayClass.Items.Add(menuitem_PayClass_Schedule);
            cmMenu_PayClass.Items.Add(menuitem_PayClass_Remove);
            cmMenu_PayClass.Items.Add(new System.Windows.Controls.Separator());
            cmMenu_PayClass.Items.Add(menuitem_PayClass_Rename);
            cmMenu_PayClass.Items.Add(menuitem_PayClass_Refresh);

            // The schedule and roster group menus also use AddAttendance_Click. The kind of record
            // created comes from element 3 of the selected group's Tag, not from which menu was
            // used.
            System.Windows.Controls.MenuItem menuitem_ScheduleParent_Insert = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("添加打卡記錄程式"), AddAttendance_Click, AppLib.IngressLib.UserPrivilege.Attendance.AddClockingSchedule);
            System.Windows.Controls.MenuItem menuitem_ScheduleParent_Reprocess = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("重新處理打卡記錄"), false);
            System.Windows.Controls.MenuItem menuitem_ScheduleParent_MassUpdate = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("批量更新員工信息和班制"), false);
            System.Windows.Controls.MenuItem menuitem_ScheduleParent_Refresh = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("刷新"), Refresh_Click, true);
            cmMenu_ScheduleParent = new System.Windows.Controls.ContextMenu();
            cmMenu_ScheduleParent.Items.Add(menuitem_ScheduleParent_Insert);
            cmMenu_ScheduleParent.Items.Add(menuitem_ScheduleParent_Reprocess);
            cmMenu_ScheduleParent.Items.Add(new System.Windows.Controls.Separator());
            cmMenu_ScheduleParent.Items.Add(menuitem_ScheduleParent_MassUpdate);
            cmMenu_ScheduleParent.Items.Add(menuitem_ScheduleParent_Refresh);

            System.Windows.Controls.MenuItem menuitem_Schedule_Schedule = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("排班"), false);
            System.Windows.Controls.MenuItem menuitem_Schedule_Remove = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("刪除"), RemoveAttendance_Click, AppLib.IngressLib.UserPrivilege.Attendance.RemoveClockingSchedule);
            System.Windows.Controls.MenuItem menuitem_Schedule_Rename = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("重新命名"), Rename_Click, AppLib.IngressLib.UserPrivilege.Attendance.EditClockingSchedule);
            System.Windows.Controls.MenuItem menuitem_Schedule_Refresh = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("刷新"), Refresh_Click, true);
            cmMenu_Schedule = new System.Windows.Controls.ContextMenu();
            cmMenu_Schedule.Items.Add(menuitem_Schedule_Schedule);
            cmMenu_Schedule.Items.Add(menuitem_Schedule_Remove);
            cmMenu_Schedule.Items.Add(new System.Windows.Controls.Separator());
            cmMenu_Schedule.Items.Add(menuitem_Schedule_Rename);
            cmMenu_Schedule.Items.Add(menuitem_Schedule_Refresh);

            System.Windows.Controls.MenuItem menuitem_RosterParent_Insert = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("添加ROSTER"), AddAttendance_Click, AppLib.IngressLib.UserPrivilege.Attendance.AddRoster);
            System.Windows.Controls.MenuItem menuitem_RosterParent_Reprocess = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("重新處理打卡記錄"), false);
            System.Windows.Controls.MenuItem menuitem_RosterParent_MassUpdate = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("批量更新員工信息和班制"), false);
            System.Windows.Controls.MenuItem menuitem_RosterParent_Refresh = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("刷新"), Refresh_Click, true);
            cmMenu_RosterParent = new System.Windows.Controls.ContextMenu();
            cmMenu_RosterParent.Items.Add(menuitem_RosterParent_Insert);
            cmMenu_RosterParent.Items.Add(menuitem_RosterParent_Reprocess);
            cmMenu_RosterParent.Items.Add(new System.Windows.Controls.Separator());
            cmMenu_RosterParent.Items.Add(menuitem_RosterParent_MassUpdate);
            cmMenu_RosterParent.Items.Add(menuitem_RosterParent_Refresh);

            System.Windows.Controls.MenuItem menuitem_Roster_Schedule = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("排班"), false);
            System.Windows.Controls.MenuItem menuitem_Roster_Remove = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("刪除"), RemoveAttendance_Click, AppLib.IngressLib.UserPrivilege.Attendance.RemoveRoster);
            System.Windows.Controls.MenuItem menuitem_Roster_Rename = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("重新命名"), Rename_Click, AppLib.IngressLib.UserPrivilege.Attendance.EditRoster);
            System.Windows.Controls.MenuItem menuitem_Roster_Refresh = TreeViewHelpers.ControlInvoker.PopulateMenuItemControl(AppLib.lib.clsFuncs.PopulateMultilangual("刷新"), Refresh_Click, true);
            cmMenu_Roster = new System.Windows.Controls.ContextMenu();
            cmMenu_Roster.Items.Add(menuitem_Roster_Schedule);
            cmMenu_Roster.Items.Add(menuitem_Roster_Remove);
            cmMenu_Roster.Items.Add(new System.Windows.Controls.Separator());
            cmMenu_Roster.Items.Add(menuitem_Roster_Rename);
            cmMenu_Roster.Items.Add(menuitem_Roster_Refresh);
        }

        /// <summary>
        /// Shows the shared attContainer for group nodes and lets it pick a view by key. Element 3
        /// of the selected Tag sets the caption and the key. A value outside the four cases leaves
        /// attContainer shown with the caption unchanged and no ShowPanel call. The cached detail
        /// panels are passed as they are, so any not yet created arrive as null.
        /// </summary>
        protected void CallPanel()
        {
            this.Cursor = Cursors.Wait;
            // A reload flag set by a language change forces a new container. Clearing the flag
            // makes later calls reuse that instance.
            if (attContainer == null || bReloadAttendance == true)
            {
                attContainer = new pnlAttendance();
                bReloadAttendance = false;
            }
            MainWindow.layoutPanel_Inner.Content = attContainer;
            // The cast needs MainWindow.selectedNode set, with an object[] Tag of at least four
            // elements. Anything else throws to the caller, and the selection handler catches and
            // logs it.
            switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
            {
                case "PayClassTopNode":
                    (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("PayClass");
                    attContainer.ShowPanel("PayClass", attContainer_Schedule, attContainer_Roster, attContainer_ScheduleDaily, attContainer_ScheduleFlexi, attContainer_RosterShift, attContainer_PayClass);
                    break;
                case "ScheduleTopNode":
                    (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Schedule");
                    attContainer.ShowPanel("Schedule", attContainer_Schedule, attContainer_Roster, attContainer_ScheduleDaily, attContainer_ScheduleFlexi, attContainer_RosterShift, attContainer_PayClass);
                    break;
                case "RosterTopNode":
                    (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Roster");
                    attContainer.ShowPanel("Roster", attContainer_Schedule, attContainer_Roster, attContainer_ScheduleDaily, attContainer_ScheduleFlexi, attContainer_RosterShift, attContainer_PayClass);
                    break;
                case "Parent":
                    (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Attendance Info");
                    attContainer.ShowPanel("Parent", attContainer_Schedule, attContainer_Roster, attContainer_ScheduleDaily, attContainer_ScheduleFlexi, attContainer_RosterShift, attContainer_PayClass);
                    break;
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Opens the detail panel for the selected node. Element 3 picks the branch, and for
        /// schedules and rosters element 2 then picks the panel. Each panel is created once and its
        /// ShowPanel is called on every visit. When element 2 matches none of the inner cases, the
        /// caption changes but the content stays as it was.
        /// </summary>
        protected void CallDetailPanel()
        {
            this.Cursor = Cursors.Wait;
            switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
            {
                case "PayClassTopNode":
                    (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("PayClass Details");
                    if (attContainer_PayClass == null) attContainer_PayClass = new pnlPayClass();
                    MainWindow.layoutPanel_Inner.Content = attContainer_PayClass;
                    attContainer_PayClass.ShowPanel();
                    break;
                case "ScheduleTopNode":
                    (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Schedule Details");
                    // Element 2 names the schedule type. "PayClass" here reuses the same
                    // pnlPayClass instance as the outer pay class branch.
                    switch (((object[])MainWindow.selectedNode.Tag)[2].ToString())
                    {
                        case "Tradition":
                            if (attContainer_Schedule == null) attContainer_Schedule = new pnlSchedule();
                            MainWindow.layoutPanel_Inner.Content = attContainer_Schedule;
                            attContainer_Schedule.ShowPanel();
                            break;
                        case "ScheduleDaily":
                            if (attContainer_ScheduleDaily == null) attContainer_ScheduleDaily = new pnlScheduleDaily();
                            MainWindow.layoutPanel_Inner.Content = attContainer_ScheduleDaily;
                            attContainer_ScheduleDaily.ShowPanel();
                            break;
                        case "ScheduleFlexi":
                            if (attContainer_ScheduleFlexi == null) attContainer_ScheduleFlexi = new pnlScheduleFlexi();
                            MainWindow.layoutPanel_Inner.Content = attContainer_ScheduleFlexi;
                            attContainer_ScheduleFlexi.ShowPanel();
                            break;
                        case "PayClass":
                            if (attContainer_PayClass == null) attContainer_PayClass = new pnlPayClass();
                            MainWindow.layoutPanel_Inner.Content = attContainer_PayClass;
                            attContainer_PayClass.ShowPanel();
                            break;
                    }
                    break;
                case "RosterTopNode":
                    (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Roster Details");
                    switch (((object[])MainWindow.selectedNode.Tag)[2].ToString())
                    {
                        case "Roster":
                            if (attContainer_Roster == null) attContainer_Roster = new pnlRoster();
                            MainWindow.layoutPanel_Inner.Content = attContainer_Roster;
                            attContainer_Roster.ShowPanel();
                            break;
                        case "RosterShift":
                            if (attContainer_RosterShift == null) attContainer_RosterShift = new pnlRosterShift();
                            MainWindow.layoutPanel_Inner.Content = attContainer_RosterShift;
                            attContainer_RosterShift.ShowPanel();
                            break;
                    }
                    break;
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Opens the attendance sheet using the range and user filter saved for the current system
        /// user. The Functions column is split on ':', then its first field on ','. For example,
        /// "ATTENDANCERANGE,s,e:x:u" gives sCoditional {"ATTENDANCERANGE","s","e"} and passes "u"
        /// on as the user filter. An empty value becomes "Detail" with no user field, so all users
        /// are shown.
        /// </summary>
        protected void CallAttendanceSheet()
        {
            // Defaults for when no row is found: the "Detail" view, with both dates at now. The
            // dates matter only for a range.
            string sPanelType = "Detail";
            DateTime dtStart = DateTime.Now;
            DateTime dtEnd = DateTime.Now;
            // Columns added without a type are strings. DisplayUser relies on this when it reads
            // UserName with Field<string>.
            DataTable dtUser = new DataTable();
            dtUser.Columns.Add("USN");
            dtUser.Columns.Add("UserName");
            dtUser.Columns.Add("Department");

            this.Cursor = Cursors.Wait;
            try
            {
                if (attSheet == null)
                    attSheet = new AttendanceSheet();
                (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("考勤表");
                MainWindow.layoutPanel_Inner.Content = attSheet;

                // A system user id of 0 maps to 1 only when SoftwareType is TypeOfSoftware.Normal.
                // For other software types, 0 is passed to SystemUser_GetSelectedView unchanged.
                int iUserSystemID = (AppLib.IngressLib.SystemSettings.SystemUserID == 0 && AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.Normal ? 1 : AppLib.IngressLib.SystemSettings.SystemUserID);
                using (DataTable data = AppLib.lib.clsSQL.SystemUser_GetSelectedView(iUserSystemID))
                {
                    if (data != null && data.Rows.Count > 0)
                    {
                        string sFunctions = data.Rows[0]["Functions"].ToString();
                        if (sFunctions.Trim() == string.Empty) sFunctions = "Detail";
                        string[] sFunction = sFunctions.Split(':');
                        string[] sCoditional = sFunction[0].Split(',');
                        // Each listed token maps to the same string, so sPanelType equals the
                        // first token whenever it is one of these. Any other token, including
                        // "Detail", yields "Detail".
                        switch (sCoditional[0])
                        {
                            case "ATTENDANCETODAY":
                                sPanelType = "ATTENDANCETODAY";
                                break;
                            case "ATTENDANCEYESTERDAY":
                                sPanelType = "ATTENDANCEYESTERDAY";
                                break;
                            case "ATTENDANCECURRENTWEEK":
                                sPanelType = "ATTENDANCECURRENTWEEK";
                                break;
                            case "ATTENDANCELASTWEEK":
                                sPanelType = "ATTENDANCELASTWEEK";
                                break;
                            case "ATTENDANCECURRENTWEEKTODATE":
                                sPanelType = "ATTENDANCECURRENTWEEKTODATE";
                                break;
                            case "ATTENDANCECURRENTMONTH":
                                sPanelType = "ATTENDANCECURRENTMONTH";
                                break;
                            case "ATTENDANCELASTMONTH":
                                sPanelType = "ATTENDANCELASTMONTH";
                                break;
                            case "ATTENDANCECURRENTMONTHTODATE":
                                sPanelType = "ATTENDANCECURRENTMONTHTODATE";
                                break;
                            case "ATTENDANCECURRENTYEAR":
                                sPanelType = "ATTENDANCECURRENTYEAR";
                                break;
                            case "ATTENDANCECURRENTYEARTODATE":
                                sPanelType = "ATTENDANCECURRENTYEARTODATE";
                                break;
                            case "ATTENDANCERANGE":
                                sPanelType = "ATTENDANCERANGE";
                                // A range needs two more comma fields. With fewer, indexing
                                // throws, the catch logs it and no panel is shown. If both fields
                                // are empty strings, both dates stay at now.
                                if (sCoditional[1] != "" && sCoditional[2] != "")
                                {
                                    dtStart = AppLib.lib.clsCommon.ToDateTime(sCoditional[1]);
                                    dtEnd = AppLib.lib.clsCommon.ToDateTime(sCoditional[2]);
                                }
                                break;
                            case "ATTENDANCELASTYEAR":
                                sPanelType = "ATTENDANCELASTYEAR";
                                break;
                            default:
                                sPanelType = "Detail";
                                break;
                        }
                        // The user filter is the third ':' field. GetSelectedUser fills dtUser and
                        // updates the sheet's user box through DisplayUser.
                        GetSelectedUser(sFunction, ref dtUser);
                    }
                }

                // The sheet gets dtUser before ShowPanel, so the call sees the filtered list. The
                // table has rows only when GetSelectedUser found matching users.
                attSheet.dtUser = dtUser;

                // Only the range view takes explicit dates; every other view is passed by name
                // alone. The two trailing flags are the same on both paths.
                if (sPanelType != "ATTENDANCERANGE")
                    attSheet.ShowPanel(sPanelType, true, false);
                else
                    attSheet.ShowPanelDateRange(sPanelType, dtStart, dtEnd, true, false);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "CallAttendanceSheet", ex.ToString());
            }
            // Runs on both the normal and the logged-failure path, after the sheet has been given
            // its reference to dtUser.
            dtUser.Dispose();
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Any value other than "Pay Class List" opens the roster user list, so "Roster List" is
        /// one of many strings that select it. Both lists honour their reload flag and call
        /// ShowPanel on every visit.
        /// </summary>
        protected void CallUserPanel(string sStatus)
        {
            this.Cursor = Cursors.Wait;
            if (sStatus == "Pay Class List")
            {
                if (attUser_PayClassList == null || bReloadPayClassList == true)
                {
                    attUser_PayClassList = new pnlUserPayClassList();
                    bReloadPayClassList = false;
                }
                (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Use PayClass List");
                MainWindow.layoutPanel_Inner.Content = attUser_PayClassList;
                attUser_PayClassList.ShowPanel();
            }
            else
            {
                if (attUserList == null || bReloadUserList == true)
                {
                    attUserList = new pnlUserList();
                    bReloadUserList = false;
                }
                (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Use Roster List");
                MainWindow.layoutPanel_Inner.Content = attUserList;
                attUserList.ShowPanel();
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Unlike the other panel openers, ShowPanel(false) runs before the panel is set as the
        /// inner content.
        /// </summary>
        protected void CallHolidayPanel()
        {
            this.Cursor = Cursors.Wait;
            if (attHolidayList == null) attHolidayList = new pnlHolidayList();
            attHolidayList.ShowPanel(false);
            (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Holiday List");
            MainWindow.layoutPanel_Inner.Content = attHolidayList;
            this.Cursor = Cursors.Arrow;
        }

        protected void CallLeavePanel()
        {
            this.Cursor = Cursors.Wait;
            if (attLeaveType == null) attLeaveType = new pnlLeaveType();
            (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Leave Type");
            MainWindow.layoutPanel_Inner.Content = attLeaveType;
            attLeaveType.ShowPanel();
            this.Cursor = Cursors.Arrow;
        }

        protected void CallRemarkPanel()
        {
            this.Cursor = Cursors.Wait;
            if (attRemark == null) attRemark = new pnlRemark();
            (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Remark");
            MainWindow.layoutPanel_Inner.Content = attRemark;
            attRemark.ShowPanel();
            this.Cursor = Cursors.Arrow;
        }

        protected void CallDataAuditListPanel()
        {
            this.Cursor = Cursors.Wait;
            if (attDataAuditList == null) attDataAuditList = new pnlDataAuditList();
            (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Data Audit List");
            MainWindow.layoutPanel_Inner.Content = attDataAuditList;
            attDataAuditList.ShowPanel();
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// The export scheduler is set up with LoadUI rather than ShowPanel. DisposeExportScheduler
        /// later acts on this same instance.
        /// </summary>
        protected void CallExportSchedulerPanel()
        {
            this.Cursor = Cursors.Wait;
            if (attExportScheduler == null) attExportScheduler = new reports.pnlExportScheduler();
            (MainWindow.layoutPanel_Inner as ContentItem).Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Exports Schedule Reports");
            MainWindow.layoutPanel_Inner.Content = attExportScheduler;
            attExportScheduler.LoadUI();
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// With bSave true this opens the in-place rename box; with false it commits the typed
        /// name. Group nodes (element 0 "0") are skipped, as are item kinds whose edit privilege is
        /// off. The header must be a StackPanel holding a TextBox named txtName and a TextBlock
        /// named tbName. On commit, a blank name or a failed name check restores element 1; an
        /// accepted name goes to RenameAttendance and into the header.
        /// </summary>
        private void CancelItemNameInEditBox(bool bSave)
        {
            try
            {
                if (MainWindow.selectedNode != null)
                {
                    if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "0") return;
                    // Kinds other than these three skip the privilege check and go straight to
                    // editing.
                    switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
                    {
                        case "PayClass":
                            if (!AppLib.IngressLib.UserPrivilege.Attendance.EditPayClass) return;
                            break;
                        case "Schedule":
                            if (!AppLib.IngressLib.UserPrivilege.Attendance.EditClockingSchedule) return;
                            break;
                        case "Roster":
                            if (!AppLib.IngressLib.UserPrivilege.Attendance.EditRoster) return;
                            break;
                    }
                    if (MainWindow.selectedNode.Header is System.Windows.Controls.StackPanel)
                    {
                        System.Windows.Controls.StackPanel sp_Panel = MainWindow.selectedNode.Header as System.Windows.Controls.StackPanel;
                        // FindLogicalNode searches by name within the header. If either control is
                        // missing, the cast gives null and the later property access throws into
                        // the catch.
                        TextBox txtEdit = (TextBox)LogicalTreeHelper.FindLogicalNode(sp_Panel, "txtName");
                        TextBlock tbName = (TextBlock)LogicalTreeHelper.FindLogicalNode(sp_Panel, "tbName");
                        if (bSave)
                        {
                            bEdit = true;
                            txtEdit.Visibility = Visibility.Visible;
                            tbName.Visibility = Visibility.Collapsed;
                            txtEdit.SelectAll();
                            // Focus is queued at Input priority instead of being set at once, so
                            // it happens after the current key or menu event finishes. SelectAll
                            // runs first, so the whole old name gets replaced when typing starts.
                            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(delegate ()
                            {
                                txtEdit.Focus();
                            }));
                            // Removing before adding keeps exactly one LostFocus subscription,
                            // even if F2 is pressed several times on the same node.
                            txtEdit.LostFocus -= TxtEdit_LostFocus;
                            txtEdit.LostFocus += TxtEdit_LostFocus;
                        }
                        else
                        {
                            // bEdit is cleared before the box is hidden or focus moves. The
                            // LostFocus this triggers then finds bEdit false and does not commit a
                            // second time.
                            bEdit = false;
                            string sOldName = ((object[])MainWindow.selectedNode.Tag)[1].ToString();
                            if (txtEdit.Text.Trim().Length > 0)
                            {
                                // The rename goes ahead when CheckNameDuplication returns true, so
                                // true means the name may be used.
                                if (TreeViewHelpers.ControlInvoker.CheckNameDuplication(MainWindow.selectedNode, txtEdit.Text.Trim()))
                                {
                                    // RenameAttendance receives the untrimmed text and stores it
                                    // in element 1. The label and header receive the trimmed text.
                                    RenameAttendance(txtEdit.Text);
                                    tbName.Text = txtEdit.Text.Trim();
                                    // Passes element 0 as a string together with the new name. All
                                    // three rename outcomes call this overload with false.
                                    TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, ((object[])MainWindow.selectedNode.Tag)[0].ToString(), txtEdit.Text.Trim(), false);
                                }
                                else
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("資料重複，修改命名失敗"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                    tbName.Text = sOldName;
                                    txtEdit.Text = sOldName;
                                    TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, ((object[])MainWindow.selectedNode.Tag)[0].ToString(), sOldName, false);
                                }
                            }
                            else
                            {
                                tbName.Text = sOldName;
                                txtEdit.Text = sOldName;
                                TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, ((object[])MainWindow.selectedNode.Tag)[0].ToString(), sOldName, false);
                            }
                            txtEdit.Visibility = Visibility.Collapsed;
                            tbName.Visibility = Visibility.Visible;
                            // Focus returns to the tree item and the tree node bar is refreshed,
                            // so later key presses reach AttendanceTreeView_KeyDown again.
                            MainWindow.selectedNode.Focus();
                            MainWindow.ShowTreeNodeBarItem();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "ItemNameInEditBox", ex.ToString());
            }
        }

        /// <summary>
        /// Commits only while a rename is in progress. Focus changes after a commit or cancel find
        /// bEdit false and do nothing.
        /// </summary>
        private void TxtEdit_LostFocus(object sender, RoutedEventArgs e)
        {
            if (bEdit) CancelItemNameInEditBox(false);
        }

        /// <summary>
        /// The Escape path. It discards the typed text and puts element 1 back into both controls
        /// and the header, without privilege checks and without touching the database. Group nodes
        /// are skipped, as in the other overload.
        /// </summary>
        private void CancelItemNameInEditBox()
        {
            string sName = string.Empty;
            try
            {
                if (MainWindow.selectedNode != null)
                {
                    if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "0") return;
                    if (MainWindow.selectedNode.Header is System.Windows.Controls.StackPanel)
                    {
                        System.Windows.Controls.StackPanel sp_Panel = MainWindow.selectedNode.Header as System.Windows.Controls.StackPanel;
                        TextBox txtEdit = (TextBox)LogicalTreeHelper.FindLogicalNode(sp_Panel, "txtName");
                        TextBlock tbName = (TextBlock)LogicalTreeHelper.FindLogicalNode(sp_Panel, "tbName");
                        bEdit = false;
                        txtEdit.Visibility = Visibility.Collapsed;
                        tbName.Visibility = Visibility.Visible;
                        sName = ((object[])MainWindow.selectedNode.Tag)[1].ToString();
                        txtEdit.Text = sName;
                        tbName.Text = sName;
                        TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, ((object[])MainWindow.selectedNode.Tag)[0].ToString(), sName, false);
                        MainWindow.selectedNode.Focus();
                        MainWindow.ShowTreeNodeBarItem();
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "ItemNameInEditBox", ex.ToString());
            }
        }

        /// <summary>
        /// Saves a new name for the selected item through the AppLib update helpers, choosing the
        /// schedule or roster helper by element 3. The log text is the node id followed by the name
        /// in brackets: id 15 and name Night give "15 ( Night )". An unchanged name returns before
        /// any update or panel refresh. Afterwards CallDetailPanel redraws the detail view.
        /// </summary>
        protected void RenameAttendance(string sName)
        {
            string sOldName = string.Empty;
            string sNewName = string.Empty;
            string sLog = string.Empty;
            // Runs before the try, so the tree node bar is refreshed even when the name is
            // unchanged or the update throws.
            MainWindow.ShowTreeNodeBarItem();
            try
            {
                sOldName = ((object[])MainWindow.selectedNode.Tag)[1].ToString();
                sNewName = sName;
                sLog = MainWindow.selectedNodeID.ToString() + " ( " + sName + " )";
                if (sOldName == sNewName) return;
                switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
                {
                    case "PayClass":
                        AppLib.lib.clsFuncs.Update_ScheduleInformation(sNewName, sOldName, "PayClass", MainWindow.selectedNodeID, sLog, "Rename");
                        break;
                    case "Schedule":
                        AppLib.lib.clsFuncs.Update_ScheduleInformation(sNewName, sOldName, "Schedule", MainWindow.selectedNodeID, sLog, "Rename");
                        break;
                    case "Roster":
                        AppLib.lib.clsFuncs.Update_RosterInformation(sNewName, sOldName, "Roster", MainWindow.selectedNodeID, sLog, "Rename");
                        break;
                }
                ((object[])MainWindow.selectedNode.Tag)[1] = sName;
                CallDetailPanel();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "RenameAttendance", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the tree and reopens what was showing before. The previous node is captured
        /// first because CallTreeView clears every item. Element 3 of that node then picks the
        /// route. For "PayClass", "Schedule" and "Roster", the node is looked up again inside its
        /// group by iGroup as a string. The single-node kinds reopen their panel directly, and any
        /// other value ends with the new tree and no panel call.
        /// </summary>
        public void StoreAttendanceDetailsCallPanel(int iGroup)
        {
            try
            {
                TreeViewItem oTV_Previous = MainWindow.selectedNode;
                CallTreeView(false);
                if (oTV_Previous != null)
                {
                    // The top-level indices used below follow the order in GenerateTreeView. With
                    // ShowPayClass "1" the items are 0 Parent, 1 PayClass, 2 Use of PayClass, 3
                    // Schedule and 4 Roster. Otherwise they are 0 Parent, 1 Schedule and 2 Roster.
                    // Adding, removing or reordering a group there shifts these indices.
                    if (((object[])oTV_Previous.Tag)[3].ToString() == "AttendanceSheetReport")
                        CallAttendanceSheet();
                    else if (((object[])oTV_Previous.Tag)[3].ToString() == "PayClass")
                        TreeViewHelpers.ControlInvoker.FindNode_CallPanelAndHilight((TreeViewItem)AttendanceTreeView.Items[1], oTV_Previous, iGroup.ToString());
                    else if (((object[])oTV_Previous.Tag)[3].ToString() == "UsePayClass")
                        CallUserPanel("Pay Class List");
                    else if (((object[])oTV_Previous.Tag)[3].ToString() == "Schedule")
                    {
                        if (AppLib.IngressLib.SystemSettings.ShowPayClass == "1")
                            TreeViewHelpers.ControlInvoker.FindNode_CallPanelAndHilight((TreeViewItem)AttendanceTreeView.Items[3], oTV_Previous, iGroup.ToString());
                        else
                            TreeViewHelpers.ControlInvoker.FindNode_CallPanelAndHilight((TreeViewItem)AttendanceTreeView.Items[1], oTV_Previous, iGroup.ToString());
                    }
                    else if (((object[])oTV_Previous.Tag)[3].ToString() == "Roster")
                    {
                        if (AppLib.IngressLib.SystemSettings.ShowPayClass == "1")
                            TreeViewHelpers.ControlInvoker.FindNode_CallPanelAndHilight((TreeViewItem)AttendanceTreeView.Items[4], oTV_Previous, iGroup.ToString());
                        else
                            TreeViewHelpers.ControlInvoker.FindNode_CallPanelAndHilight((TreeViewItem)AttendanceTreeView.Items[2], oTV_Previous, iGroup.ToString());
                    }
                    else if (((object[])oTV_Previous.Tag)[3].ToString() == "UseRoster")
                        CallUserPanel("Roster List");
                    else if (((object[])oTV_Previous.Tag)[3].ToString() == "LeaveTypeList")
                        CallLeavePanel();
                    else if (((object[])oTV_Previous.Tag)[3].ToString() == "RemarkSettings")
                        CallRemarkPanel();
                    else if (((object[])oTV_Previous.Tag)[3].ToString() == "DataAuditList")
                        CallDataAuditListPanel();
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "StoreAttendanceDetailsCallPanel", ex.ToString());
            }
        }

        /// <summary>
        /// Used when the caller names the group directly instead of relying on the previously
        /// selected node. The lookup gets only the group node and the id as a string. Any other
        /// sTreeNode value just rebuilds the tree.
        /// </summary>
        public void StoreAttendanceDetailsCallPanel(int iGroup, string sTreeNode)
        {
            try
            {
                CallTreeView(false);
                switch (sTreeNode)
                {
                    case "PayClass":
                        TreeViewHelpers.ControlInvoker.FindNode_CallPanelAndHilight((TreeViewItem)AttendanceTreeView.Items[1], iGroup.ToString());
                        break;
                    case "Schedule":
                        if (AppLib.IngressLib.SystemSettings.ShowPayClass == "1")
                            TreeViewHelpers.ControlInvoker.FindNode_CallPanelAndHilight((TreeViewItem)AttendanceTreeView.Items[3], iGroup.ToString());
                        else
                            TreeViewHelpers.ControlInvoker.FindNode_CallPanelAndHilight((TreeViewItem)AttendanceTreeView.Items[1], iGroup.ToString());
                        break;
                    case "Roster":
                        if (AppLib.IngressLib.SystemSettings.ShowPayClass == "1")
                            TreeViewHelpers.ControlInvoker.FindNode_CallPanelAndHilight((TreeViewItem)AttendanceTreeView.Items[4], iGroup.ToString());
                        else
                            TreeViewHelpers.ControlInvoker.FindNode_CallPanelAndHilight((TreeViewItem)AttendanceTreeView.Items[2], iGroup.ToString());
                        break;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "StoreAttendanceDetailsCallPanel", ex.ToString());
            }
        }

        /// <summary>
        /// Every menu and tree handler starts with this guard. When
        /// MainWindow.IsServerConfigurationChange() returns true, the action is dropped without
        /// logging.
        /// </summary>
        protected void AddAttendance_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                AddAttendance();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "AddAttendance_Click", ex.ToString());
            }
        }

        /// <summary>
        /// The prompt replaces the "(*)" marker with the node name wrapped in quotes and spaces, so
        /// a node named Day appears as " Day ". RemoveAttendance runs only on Yes.
        /// </summary>
        protected void RemoveAttendance_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                string sMsg = AppLib.lib.clsFuncs.PopulateMultilangual("是否確定要刪除 ? (*)").Replace("(*)", "\" " + ((object[])MainWindow.selectedNode.Tag)[1].ToString() + " \"");
                if (MessageBoxResult.Yes == MainWindow.ShowMessageBox(sMsg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question))
                {
                    RemoveAttendance();
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "RemoveAttendance_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Runs only when a node is selected and has a logical parent. The edit box then opens
        /// through the same path as F2.
        /// </summary>
        protected void Rename_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                if (MainWindow.selectedNode != null && MainWindow.selectedNode.Parent != null)
                {
                    CancelItemNameInEditBox(true);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Location", "Rename_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Element 0 is compared with "Parent" as text. Otherwise it is converted to int and used
        /// as the group id for the rebuild-and-reselect path. A non-numeric element 0 makes
        /// Convert.ToInt32 throw, and the catch logs it.
        /// </summary>
        protected void Refresh_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                if (((object[])MainWindow.selectedNode.Tag)[0].ToString() != "Parent")
                    StoreAttendanceDetailsCallPanel(Convert.ToInt32(((object[])MainWindow.selectedNode.Tag)[0].ToString()));
                else
                    CallTreeView(false);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "Refresh_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Called from the add items with a group node selected. Element 3 of the group's Tag names
        /// the kind, and winNewSchedule collects the new record. Cancelling the dialog, or an id of
        /// 0, adds nothing. The new child gets its kind's item menu. Its Tag's element 2 is
        /// string.Empty for pay classes and the dialog's iType for schedules and rosters.
        /// </summary>
        public void AddAttendance()
        {
            // Does nothing while a rename box is open.
            if (bEdit == true) return;
            string sName = string.Empty;
            string sNameShift2 = string.Empty;
            string sNameShift3 = string.Empty;
            long lID = 0;
            long lIDShift2 = 0;
            long lIDShift3 = 0;
            int iType = 0;

            switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
            {
                case "PayClass":
                    winNewSchedule oPayclass = new winNewSchedule("PayClass", 0);
                    if (oPayclass.ShowDialog() == true)
                    {
                        sName = oPayclass.sName;
                        // sID is converted with clsCommon.ToInt. A result of 0 counts as no record
                        // created and skips the tree update below.
                        lID = AppLib.lib.clsCommon.ToInt(oPayclass.sID);
                    }
                    else return;
                    if (lID != 0)
                    {
                        TreeViewItem oTV_PayClass = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(sName, "pack://application:,,,/Panoptes;component/Images/note_PayClass.png", false, false);
                        oTV_PayClass.Tag = new object[] { lID, sName, string.Empty, "PayClass" };
                        oTV_PayClass.ContextMenu = cmMenu_PayClass as System.Windows.Controls.ContextMenu;
                        // The child is appended to the selected group. The group header then shows
                        // element 4 + 1, and element 4 is raised to match: a stored count of 3
                        // becomes 4 in both.
                        MainWindow.selectedNode.Items.Add(oTV_PayClass);
                        MainWindow.selectedNode.IsExpanded = true;

                        // add in display UI information and expiry period

                        TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[4]) + 1, "PayClass");
                        TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(oTV_PayClass, lID.ToString(), "PayClass");

                        ((object[])MainWindow.selectedNode.Tag)[4] = AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[4]) + 1;

                        // Selection moves to the new node by setting the shared fields first. If
                        // setting IsSelected raises AttendanceTreeView_Selected, that handler
                        // finds the node already current and skips the pending-changes prompt.
                        MainWindow.selectedNode = oTV_PayClass;
                        // selectedNodeID is an int, so Convert.ToInt32 narrows the long id. It
                        // throws if the id is outside the Int32 range.
                        MainWindow.selectedNodeID = Convert.ToInt32(lID);
                        if (oTV_PayClass != null && oTV_PayClass.Parent != null)
                        {
                            MainWindow.selectedNode.IsSelected = true;
                            MainWindow.ShowTreeNodeBarItem();
                            CallDetailPanel();
                        }
                    }
                    break;
                case "Schedule":
                    winNewSchedule oSchedule = new winNewSchedule("Schedule", 0);
                    if (oSchedule.ShowDialog() == true)
                    {
                        sName = oSchedule.sName;
                        lID = AppLib.lib.clsCommon.ToInt(oSchedule.sID);
                        iType = oSchedule.iType;
                        // A compressed schedule (iType 0 with isCompressedSchedule) gets a second
                        // node named with "-After2" and the next id. For example, name Day with
                        // sID 120 adds "Day-After2" with id 121. That id is worked out here, not
                        // read back from the dialog.
                        if (oSchedule.iType == 0 && oSchedule.isCompressedSchedule)
                        {
                            sNameShift2 = sName + "-After2";
                            lIDShift2 = AppLib.lib.clsCommon.ToInt(oSchedule.sID) + 1;
                        }
                        // For iType 1, the dialog reports extra shifts in sD_shiftNo. "Shift2"
                        // adds one more node and "Shift3" adds two, each with the name and id the
                        // dialog supplies.
                        if (oSchedule.iType == 1 && oSchedule.sD_shiftNo == "Shift2")
                        {
                            sNameShift2 = oSchedule.sD_Name2;
                            lIDShift2 = AppLib.lib.clsCommon.ToInt(oSchedule.sD_sID2);
                        }
                        else if (oSchedule.iType == 1 && oSchedule.sD_shiftNo == "Shift3")
                        {
                            sNameShift2 = oSchedule.sD_Name2;
                            lIDShift2 = AppLib.lib.clsCommon.ToInt(oSchedule.sD_sID2);
                            sNameShift3 = oSchedule.sD_Name3;
                            lIDShift3 = AppLib.lib.clsCommon.ToInt(oSchedule.sD_sID3);
                        }
                    }
                    else return;
                    if (lID != 0)
                    {
                        TreeViewItem oTV_Schedule = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(sName, "pack://application:,,,/Panoptes;component/Images/note_Schedule.png", false, false);
                        // Element 2 holds the integer iType here. Schedule nodes loaded from the
                        // database hold d_sID as a string in that slot.
                        oTV_Schedule.Tag = new object[] { lID, sName, iType, "Schedule" };
                        oTV_Schedule.ContextMenu = cmMenu_Schedule as System.Windows.Controls.ContextMenu;
                        MainWindow.selectedNode.Items.Add(oTV_Schedule);
                        MainWindow.selectedNode.IsExpanded = true;

                        // add in display UI information and expiry period

                        TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[4]) + 1, "Schedule");
                        TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(oTV_Schedule, lID.ToString(), "Schedule");

                        ((object[])MainWindow.selectedNode.Tag)[4] = AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[4]) + 1;

                        // Each extra shift node repeats the count update. A Shift3 schedule
                        // therefore raises element 4 by three in total, for example from 5 to 8.
                        if (lIDShift2 != 0)
                        {
                            TreeViewItem oTV_ScheduleShift2 = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(sNameShift2, "pack://application:,,,/Panoptes;component/Images/note_Schedule.png", false, false);
                            oTV_ScheduleShift2.Tag = new object[] { lIDShift2, sNameShift2, iType, "Schedule" };
                            oTV_ScheduleShift2.ContextMenu = cmMenu_Schedule as System.Windows.Controls.ContextMenu;
                            MainWindow.selectedNode.Items.Add(oTV_ScheduleShift2);
                            MainWindow.selectedNode.IsExpanded = true;
                            // add in display UI information and expiry period

                            TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[4]) + 1, "Schedule");
                            TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(oTV_ScheduleShift2, lIDShift2.ToString(), "Schedule");

                            ((object[])MainWindow.selectedNode.Tag)[4] = AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[4]) + 1;
                        }

                        if (lIDShift3 != 0)
                        {
                            TreeViewItem oTV_ScheduleShift3 = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(sNameShift3, "pack://application:,,,/Panoptes;component/Images/note_Schedule.png", false, false);
                            oTV_ScheduleShift3.Tag = new object[] { lIDShift3, sNameShift3, iType, "Schedule" };
                            oTV_ScheduleShift3.ContextMenu = cmMenu_Schedule as System.Windows.Controls.ContextMenu;
                            MainWindow.selectedNode.Items.Add(oTV_ScheduleShift3);
                            MainWindow.selectedNode.IsExpanded = true;
                            // add in display UI information and expiry period

                            TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[4]) + 1, "Schedule");
                            TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(oTV_ScheduleShift3, lIDShift3.ToString(), "Schedule");

                            ((object[])MainWindow.selectedNode.Tag)[4] = AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[4]) + 1;
                        }

                        // The first node becomes the selection and opens its detail panel; the
                        // extra shift nodes are only added.
                        MainWindow.selectedNode = oTV_Schedule;
                        MainWindow.selectedNodeID = Convert.ToInt32(lID);
                        if (oTV_Schedule != null && oTV_Schedule.Parent != null)
                        {
                            MainWindow.selectedNode.IsSelected = true;
                            MainWindow.ShowTreeNodeBarItem();
                            CallDetailPanel();
                        }
                    }
                    break;
                // Rosters follow the same steps but select the new node without calling
                // CallDetailPanel directly. Whatever runs on selection decides what is shown.
                case "Roster":
                    winNewSchedule oRoster = new winNewSchedule("Roster", 0);
                    if (oRoster.ShowDialog() == true)
                    {
                        sName = oRoster.sName;
                        lID = AppLib.lib.clsCommon.ToInt(oRoster.sID);
                        iType = oRoster.iType;
                    }
                    else return;
                    if (lID != 0)
                    {
                        TreeViewItem oTV_Roster = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(sName, "pack://application:,,,/Panoptes;component/Images/note_PayClass.png", false, false);
                        oTV_Roster.Tag = new object[] { lID, sName, iType, "Roster" };
                        oTV_Roster.ContextMenu = cmMenu_Roster as System.Windows.Controls.ContextMenu;
                        MainWindow.selectedNode.Items.Add(oTV_Roster);
                        MainWindow.selectedNode.IsExpanded = true;

                        // add in display UI information and expiry period

                        TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[4]) + 1, "Roster");
                        TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(oTV_Roster, lID.ToString(), "Roster");

                        ((object[])MainWindow.selectedNode.Tag)[4] = AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[4]) + 1;
                        MainWindow.selectedNode = oTV_Roster;
                        MainWindow.selectedNodeID = Convert.ToInt32(lID);
                        if (oTV_Roster != null && oTV_Roster.Parent != null)
                        {
                            MainWindow.selectedNode.IsSelected = true;
                            MainWindow.ShowTreeNodeBarItem();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Deletes the selected item after confirmation. Each kind first refuses, with a message,
        /// when its usage check reports the record in use. Schedules and rosters also refuse the
        /// fixed ids "33000" and "30000". When the database removal returns true, a client
        /// attendance log entry is written with the id and the name.
        /// </summary>
        public void RemoveAttendance()
        {
            switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
            {
                case "PayClass":
                    // A pay class counts as in use when either the schedule check or the pay class
                    // check reports it. Both are keyed by element 0 as a string.
                    if (AppLib.lib.clsSQL.Schedule_CheckInUsed(((object[])MainWindow.selectedNode.Tag)[0].ToString()) || AppLib.lib.clsSQL.PayClass_CheckInUsed(((object[])MainWindow.selectedNode.Tag)[0].ToString()))
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("已有仲源使用此PayClass設定，不能刪除"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    else
                    {
                        if (AppLib.lib.clsSQL.PayClass_Remove(((object[])MainWindow.selectedNode.Tag)[0].ToString()))
                        {
                            string sLog = ((object[])MainWindow.selectedNode.Tag)[0].ToString() + "刪除成功 ( " + ((object[])MainWindow.selectedNode.Tag)[1].ToString() + " )";
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog("DeleteAttendance", sLog, "3Client", "Remove", ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "");
                        }
                    }
                    break;
                case "Schedule":
                    // These fixed ids are refused before the usage check. Comparing element 0 as
                    // text covers both int and string storage.
                    if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "33000")
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("此項目爲預設值，不能刪除"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    else if (AppLib.lib.clsSQL.Schedule_CheckInUsed(((object[])MainWindow.selectedNode.Tag)[0].ToString()))
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("已有仲源使用此Schedule設定，不能刪除"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    else
                    {
                        if (AppLib.lib.clsSQL.Schedule_Remove(((object[])MainWindow.selectedNode.Tag)[0].ToString()))
                        {
                            string sNote = ((object[])MainWindow.selectedNode.Tag)[0].ToString() + "刪除成功 ( " + ((object[])MainWindow.selectedNode.Tag)[1].ToString() + " )";
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog("DeleteAttendance", sNote, "3Client", "Remove", ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "");
                        }
                    }
                    break;
                case "Roster":
                    if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "30000")
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("此項目爲預設值，不能刪除"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    else if (AppLib.lib.clsSQL.Roster_CheckInUsed(((object[])MainWindow.selectedNode.Tag)[0].ToString()))
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("已有仲源使用此Roster設定，不能刪除"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    else
                    {
                        if (AppLib.lib.clsSQL.Roster_Remove(((object[])MainWindow.selectedNode.Tag)[0].ToString()))
                        {
                            string sNote = ((object[])MainWindow.selectedNode.Tag)[0].ToString() + "刪除成功 ( " + ((object[])MainWindow.selectedNode.Tag)[1].ToString() + " )";
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog("DeleteAttendance", sNote, "3Client", "Remove", ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "");
                        }
                    }
                    break;
            }

            // Once the checks pass, the node is detached from its parent and the parent is
            // selected. Element 4 of the parent's Tag drops by one, for example from 4 to 3, and
            // the header gets the same value. The parent must be a TreeViewItem with a
            // five-element Tag, as the three data-backed group nodes are.
            TreeViewItem oTV = (TreeViewItem)MainWindow.selectedNode.Parent;
            oTV.Items.Remove(MainWindow.selectedNode);
            oTV.IsSelected = true;
            TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(oTV, AppLib.lib.clsCommon.ToInt(((object[])oTV.Tag)[4]) - 1, ((object[])oTV.Tag)[3].ToString());
            ((object[])oTV.Tag)[4] = AppLib.lib.clsCommon.ToInt(((object[])oTV.Tag)[4]) - 1;
        }

        /// <summary>
        /// Public way to commit an open rename from outside the control. Does nothing when no edit
        /// box is open.
        /// </summary>
        public void CancelEditName()
        {
            if (bEdit) CancelItemNameInEditBox(false);
        }

        /// <summary>
        /// Calls DisposeReportOptions() on the export scheduler panel when it has been created.
        /// </summary>
        public void DisposeExportScheduler()
        {
            if (attExportScheduler != null)
            {
                attExportScheduler.DisposeReportOptions();
            }
        }

        /// <summary>
        /// Uses the third ':' field of the saved Functions value as the user filter. Fewer than
        /// three fields, the word "All", a null or empty result, or any exception all show every
        /// user. Otherwise each row's f_USN, f_UserName and f_Department is copied into dtUser and
        /// the names are displayed. For example, "x:y:All" selects all users, while "x:y:u" asks
        /// User_GetTransferList_New for "u".
        /// </summary>
        protected void GetSelectedUser(string[] selectedfield, ref DataTable dtUser)
        {
            try
            {
                // selectedfield comes from splitting on ':', so a length of 2 or less means the
                // user field is absent.
                if (selectedfield.Length <= 2) { DisplayUser(true, null); return; }
                if (selectedfield[2] == "All") { DisplayUser(true, null); return; }

                using (DataTable data = AppLib.lib.clsSQL.User_GetTransferList_New(selectedfield[2]))
                {
                    if (data == null) { DisplayUser(true, null); return; }
                    if (data.Rows.Count <= 0) { DisplayUser(true, null); return; }

                    // dtUser is the caller's table, so rows added here reach attSheet.dtUser once
                    // the caller assigns it.
                    DataRow _dr;
                    foreach (DataRow dr in data.Rows)
                    {
                        _dr = dtUser.NewRow();
                        _dr["USN"] = dr["f_USN"];
                        _dr["UserName"] = dr["f_UserName"];
                        _dr["Department"] = dr["f_Department"];
                        dtUser.Rows.Add(_dr);
                    }

                    DisplayUser(false, dtUser);
                }
            }
            catch (Exception ex)
            {
                DisplayUser(true, null);
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GetSelectedUser", ex.ToString());
            }
        }

        /// <summary>
        /// Writes the user filter into attSheet, which CallAttendanceSheet creates beforehand. With
        /// bSelectAll, it sets bAllUser, shows the text from PopulateMultilangual("All") with no
        /// tooltip, and ignores dtUser. Otherwise the UserName values are formatted twice by
        /// AppLib.Data.Function: once for the text box and once for its tooltip.
        /// </summary>
        public void DisplayUser(bool bSelectAll, DataTable dtUser)
        {
            try
            {
                if (bSelectAll)
                {
                    attSheet.bAllUser = true;
                    attSheet.txtUser.Text = AppLib.lib.clsFuncs.PopulateMultilangual("All");
                    attSheet.txtUser.ToolTip = null;
                    return;
                }
                string result = string.Empty;
                string tooltip = string.Empty;
                List<string> list = new List<string>();
                // Field<string> returns null for a DBNull name, so the list passed to the
                // formatters can contain nulls.
                list = dtUser.AsEnumerable().Select(r => r.Field<string>("UserName")).ToList<string>();
                result = AppLib.Data.Function.Report_tbDisplayFormat_Text(list);
                tooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(list);

                attSheet.bAllUser = false;
                attSheet.txtUser.Text = result;
                attSheet.txtUser.ToolTip = tooltip;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "DisplayUser", ex.ToString());
            }
        }

        // asks whether pending edits of the current node are saved or discarded
        private void HandlePendingChanges(out bool bDetailPanel, out bool bSaved)
        {
            // Does nothing unless SystemSettings.IsEditState is set. On Yes, the panel for the
            // selected node's kind saves and IsEditState is cleared. On No, that panel's
            // EnabledController runs and this method leaves IsEditState unchanged. bDetailPanel is
            // true only after Yes on a schedule or roster node, and bSaved then holds the
            // ApplyChanged result. Callers treat bDetailPanel true with bSaved false as a failed
            // save and rebuild the tree instead of moving on.
            bDetailPanel = false;
            bSaved = false;
            if (!AppLib.IngressLib.SystemSettings.IsEditState) return;

            // The kind is read from the node being left, before MainWindow.selectedNode moves, so
            // the panel holding the edits is the one asked to save.
            string sNodeType = ((object[])MainWindow.selectedNode.Tag)[3].ToString();
            if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("資料已修改，是否儲存變更？"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                switch (sNodeType)
                {
                    case "AttendanceSheetReport":
                        attSheet.ApplyChanged();
                        break;
                    case "PayClass":
                        attContainer_PayClass.ApplyChanged();
                        break;
                    case "Schedule":
                        // For element 2 "PayClass", the ApplyChanged result is not stored. bSaved
                        // stays false and the caller takes its rebuild path.
                        bDetailPanel = true;
                        switch (((object[])MainWindow.selectedNode.Tag)[2].ToString())
                        {
                            case "Tradition":
                                bSaved = attContainer_Schedule.ApplyChanged();
                                break;
                            case "ScheduleDaily":
                                bSaved = attContainer_ScheduleDaily.ApplyChanged();
                                break;
                            case "ScheduleFlexi":
                                bSaved = attContainer_ScheduleFlexi.ApplyChanged();
                                break;
                            case "PayClass":
                                attContainer_PayClass.ApplyChanged();
                                break;
                        }
                        break;
                    case "UsePayClass":
                        break;
                    case "Roster":
                        bDetailPanel = true;
                        switch (((object[])MainWindow.selectedNode.Tag)[2].ToString())
                        {
                            case "Roster":
                                bSaved = attContainer_Roster.ApplyChanged();
                                break;
                            case "RosterShift":
                                bSaved = attContainer_RosterShift.ApplyChanged();
                                break;
                        }
                        break;
                    case "UseRoster":
                        attUserList.SaveUserPanel();
                        break;
                    case "HolidayList":
                        attHolidayList.ApplyChanged();
                        break;
                    case "LeaveTypeList":
                        // Leave types and remarks save in two steps: deletions first, then the
                        // grid or the updates.
                        attLeaveType.DeleteLeaveFromDB();
                        attLeaveType.SaveGridToDB();
                        break;
                    case "Remark":
                        attRemark.DeleteRemarkFromDB();
                        attRemark.UpdateRemarkToDB();
                        break;
                }
                // Cleared only on this branch, so the next selection change does not ask again
                // about the same edits.
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                // No leaves the edits unsaved and calls EnabledController on the same panel. Kinds
                // without a case, such as "UsePayClass", do nothing.
                switch (sNodeType)
                {
                    case "AttendanceSheetReport":
                        attSheet.EnabledController();
                        break;
                    case "PayClass":
                        attContainer_PayClass.EnabledController();
                        break;
                    case "UsePayClass":
                        break;
                    case "Schedule":
                        switch (((object[])MainWindow.selectedNode.Tag)[2].ToString())
                        {
                            case "Tradition":
                                attContainer_Schedule.EnabledController();
                                break;
                            case "ScheduleDaily":
                                attContainer_ScheduleDaily.EnabledController();
                                break;
                            case "ScheduleFlexi":
                                attContainer_ScheduleFlexi.EnabledController();
                                break;
                            case "PayClass":
                                attContainer_PayClass.EnabledController();
                                break;
                        }
                        break;
                    case "Roster":
                        switch (((object[])MainWindow.selectedNode.Tag)[2].ToString())
                        {
                            case "Roster":
                                attContainer_Roster.EnabledController();
                                break;
                            case "RosterShift":
                                attContainer_RosterShift.EnabledController();
                                break;
                        }
                        break;
                    case "UseRoster":
                        attUserList.EnabledController();
                        break;
                    case "HolidayList":
                        attHolidayList.EnabledController();
                        break;
                    case "Remark":
                        attRemark.EnabledController();
                        break;
                    case "LeaveTypeList":
                        attLeaveType.EnabledController();
                        break;
                }
            }
        }

        /// <summary>
        /// Handles selection of any tree item, with the TreeViewItem as OriginalSource. While a
        /// rename is open, selecting only commits the rename. Otherwise, when the selection really
        /// changes, pending edits are settled first; a schedule or roster save that did not succeed
        /// rebuilds the tree back to the old node and stops. Item nodes (element 0 not "0") then
        /// open CallDetailPanel. Group nodes route by element 3, and the root and the three data
        /// groups fall through to CallPanel.
        /// </summary>
        private void AttendanceTreeView_Selected(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            if (bEdit)
            {
                CancelItemNameInEditBox(false);
            }
            else
            {
                this.Cursor = Cursors.Wait;
                try
                {
                    TreeViewItem oTV_Selected = e.OriginalSource as TreeViewItem;
                    if (oTV_Selected != MainWindow.selectedNode)
                    {
                        bool bDetailPanel;
                        bool bSaved;
                        HandlePendingChanges(out bDetailPanel, out bSaved);
                        if (bDetailPanel && !bSaved)
                        {
                            this.Cursor = Cursors.Arrow;
                            // Element 0 of the still-current node is passed as the group id, so
                            // the rebuild returns the user to the item whose save did not
                            // complete.
                            StoreAttendanceDetailsCallPanel(Convert.ToInt32(((object[])MainWindow.selectedNode.Tag)[0]));
                            return;
                        }
                    }
                    MainWindow.selectedNode = oTV_Selected;
                    // Convert.ToInt32 accepts element 0 stored as an int, a long or a numeric
                    // string.
                    MainWindow.selectedNodeID = Convert.ToInt32(((object[])oTV_Selected.Tag)[0]);
                    // Cleared on every selection so no sub-item from the previous node carries
                    // over.
                    MainWindow.sCurrentSubItem = "";
                    if (oTV_Selected != null)
                    {
                        if (((object[])oTV_Selected.Tag)[0].ToString() != "0")
                        {
                            CallDetailPanel();
                        }
                        else
                        {
                            switch (((object[])oTV_Selected.Tag)[3].ToString())
                            {
                                case "Remark":
                                    CallRemarkPanel();
                                    break;
                                case "LeaveTypeList":
                                    CallLeavePanel();
                                    break;
                                case "HolidayList":
                                    CallHolidayPanel();
                                    break;
                                case "UsePayClass":
                                    CallUserPanel("Pay Class List");
                                    break;
                                case "UseRoster":
                                    CallUserPanel("Roster List");
                                    break;
                                case "AttendanceSheetReport":
                                    CallAttendanceSheet();
                                    break;
                                case "DataAuditList":
                                    CallDataAuditListPanel();
                                    break;
                                case "ExportScheduler":
                                    CallExportSchedulerPanel();
                                    break;
                                default:
                                    CallPanel();
                                    break;
                            }
                        }
                        MainWindow.ShowTreeNodeBarItem();
                    }
                }
                catch (Exception ex)
                {
                    AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "AttendanceTreeView_Selected", ex.ToString());
                }
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// F2 opens the rename box, Enter commits it and Escape discards it. Each key is checked on
        /// its own, and the called methods do their own checks for group nodes and header layout.
        /// </summary>
        private void AttendanceTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            if (e.Key == Key.F2) CancelItemNameInEditBox(true);
            if (e.Key == Key.Enter) CancelItemNameInEditBox(false);
            if (e.Key == Key.Escape) CancelItemNameInEditBox();
        }

        /// <summary>
        /// Right-click first finds the TreeViewItem under the pointer through VisualUpwardSearch;
        /// clicks outside any item do nothing. An open rename is committed, and pending edits are
        /// settled as for a normal selection. The clicked node then becomes selectedNode, so the
        /// menu handlers act on it. Setting IsSelected can also raise the selection logic, which
        /// finds the node already current.
        /// </summary>
        private void AttendanceTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            this.Cursor = Cursors.Wait;
            try
            {
                TreeViewItem oTV_Clicked = TreeViewHelpers.ControlInvoker.VisualUpwardSearch(e.OriginalSource as DependencyObject);
                if (oTV_Clicked != null)
                {
                    // The commit runs only when a nonzero node id is current and a rename box is
                    // open.
                    if (MainWindow.selectedNodeID != 0 && bEdit) CancelItemNameInEditBox(false);
                    if (oTV_Clicked != MainWindow.selectedNode)
                    {
                        bool bDetailPanel;
                        bool bSaved;
                        HandlePendingChanges(out bDetailPanel, out bSaved);
                        if (bDetailPanel && !bSaved)
                        {
                            this.Cursor = Cursors.Arrow;
                            StoreAttendanceDetailsCallPanel(Convert.ToInt32(((object[])MainWindow.selectedNode.Tag)[0]));
                            return;
                        }
                    }
                    MainWindow.selectedNode = oTV_Clicked;
                    MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(((object[])oTV_Clicked.Tag)[0].ToString());
                    oTV_Clicked.Focus();
                    oTV_Clicked.IsSelected = true;
                    // Marks the press handled so the tree does no further processing of it.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "AttendanceTreeView_PreviewMouseRightButtonDown", ex.ToString());
            }
            this.Cursor = Cursors.Arrow;
        }
    }
}

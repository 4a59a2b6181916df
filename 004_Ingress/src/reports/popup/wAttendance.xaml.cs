/*
 * Shows a modal picker that lists every schedule, roster type or pay class under one root check
 * box, pre-ticks the ones the caller chose before, and on OK writes the choice back into the
 * caller's DataTable. The constructor builds the tree first. It then sets the title, the button
 * captions and the at-least-one warning text for the same type string. SelectedList is the shared
 * state: the tree build seeds it with pre-ticked children, the left-click handler adds and removes
 * items as boxes toggle, and OK turns it into rows. After a true result, callers read ScheInfo,
 * ScheduleName and AllSelected, and AllSelected true means the root was ticked and the table was
 * left empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Ingress.Helpers;

namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wAttendance.xaml
    /// </summary>
    public partial class wAttendance
    {
        #region Properties

        /// <summary>
        /// Holds only child items, in the order they were ticked. A click on the root adds or
        /// removes all of its children instead of the root itself.
        /// </summary>
        private List<TreeViewItem> SelectedList = new List<TreeViewItem>();
        /// <summary>
        /// The constructor replaces this with the caller's own table, so the empty table created
        /// here is not what OK writes to.
        /// </summary>
        private System.Data.DataTable _dtInfo = new System.Data.DataTable();
        /// <summary>
        /// After OK this is the comma-joined names of the chosen items, or the localized "all"
        /// label. OK clears it first and Cancel clears it too.
        /// </summary>
        private string _strName = string.Empty;
        private string _strSelectOneAtLeast = string.Empty;
        /// <summary>
        /// On the way in it means tick everything at start-up. After OK it is true only when the
        /// root box was ticked.
        /// </summary>
        private bool _bolAllSelected = false;
        private bool _bolMustSelectOne = false;
        /// <summary>
        /// Picks the branch in both GenerateTreeView and PopulatedMultilangual. The match is exact
        /// and case-sensitive.
        /// </summary>
        private string _strType = "";   //"Schedule", "Roster", "PayClass"

        /// <summary>
        /// Returns the caller's own table, so after OK it holds one row per chosen child, with the
        /// key first and then the name.
        /// </summary>
        public System.Data.DataTable ScheInfo
        {
            get { return _dtInfo; }
        }

        public string ScheduleName
        {
            get { return _strName; }
        }

        public bool AllSelected
        {
            get { return _bolAllSelected; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// selected ticks the root and every child at start-up. dt holds the earlier choices, one
        /// row per item, matched by the key in its first column. type must be "Schedule", "Roster" or "PayClass".
        /// Any other value leaves both the tree and the title empty.
        /// </summary>
        public wAttendance(System.Data.DataTable dt, string userName, bool selected, bool MustSelectOne, string type)
        {
            InitializeComponent();
            UiHelper.UpdateElementLanguage(this);

            // These fields must be set before GenerateTreeView runs, because it reads _dtInfo,
            // _bolAllSelected and _strType.
            _bolAllSelected = selected;
            _bolMustSelectOne = MustSelectOne;
            _dtInfo = dt;
            _strName = userName;
            _strType = type;
            GenerateTreeView();
            PopulatedMultilangual();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Looks up the localized title and warning text for the type. An unmatched type skips the
        /// switch, so the warning text stays empty and only the button captions are set.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            switch (_strType)
            {
                case "Schedule":
                    base.Title = AppLib.lib.clsFuncs.PopulateMultilangual("[Label.wAttendance.title.Schedule]");
                    _strSelectOneAtLeast = AppLib.lib.clsFuncs.PopulateMultilangual("[Message.wAttendance.SelectOneSchedule]");
                    break;

                case "Roster":
                    base.Title = AppLib.lib.clsFuncs.PopulateMultilangual("[Label.wAttendance.title.Roster]");
                    _strSelectOneAtLeast = AppLib.lib.clsFuncs.PopulateMultilangual("[Message.wAttendance.SelectOneRoster]");
                    break;

                case "PayClass":
                    base.Title = AppLib.lib.clsFuncs.PopulateMultilangual("[Label.wAttendance.title.PayClass]");
                    _strSelectOneAtLeast = AppLib.lib.clsFuncs.PopulateMultilangual("[Message.wAttendance.SelectOnePayClass]");
                    break;
            }
            btnOK.Content = AppLib.lib.clsLanguage.Label_OK;
            btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;
        }

        ///// <summary>
        ///// Name: GenerateTreeView
        ///// Purpose: Create Tree View
        ///// </summary>
        protected void GenerateTreeView()
        {
            // Any failure here is logged and leaves the tree only as far as it got. Examples are a
            // missing style resource or a null ID that Convert.ToInt32 cannot convert.
            try
            {
                // Clearing first makes a repeat call rebuild the tree rather than add a second
                // root.
                treeView.Items.Clear();
                switch (_strType)
                {
                    case "Schedule":
                        // The loaded table is disposed when this block ends. The tree keeps only
                        // copied IDs and strings in its Tags, not the rows.
                        using (System.Data.DataTable dtSchedule = AppLib.lib.clsFuncs.GetAllSchedule_TreeView(false))
                        {
                            TreeViewItem parentLevel1_Schedule = new TreeViewItem();
                            // The two branches differ only in the last argument, which is the
                            // root's tick at start-up.
                            if (_bolAllSelected)
                            {
                                parentLevel1_Schedule = UiHelper.CreateTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("[Label.wAttendance.Seven_Days_Schedule]"), "XtraFormImages/grid/all_schedule.ico", true, true);
                            }
                            else
                            {
                                parentLevel1_Schedule = UiHelper.CreateTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("[Label.wAttendance.Seven_Days_Schedule]"), "XtraFormImages/grid/all_schedule.ico", true, false);
                            }
                            // Root Tag: key 0 is how the click handler and OK recognise the root.
                            // The fifth slot keeps the row count and is not read in this file.
                            parentLevel1_Schedule.Tag = new object[] { 0, "", "", "schedule", dtSchedule.Rows.Count };
                            treeView.ItemContainerStyle = base.FindResource("Normal Style1") as Style;
                            treeView.Items.Add(parentLevel1_Schedule);

                            foreach (System.Data.DataRow row in dtSchedule.Rows)
                            {
                                int IntScheduleID = Convert.ToInt32(row["ScheduleID"]);
                                // A schedule starts ticked if the caller's table already holds a
                                // row with this ID, or if everything was selected before.
                                System.Data.DataRow[] dr = _dtInfo.Rows.Cast<System.Data.DataRow>().Where(r => r[0].ToString() == IntScheduleID.ToString()).ToArray();

                                TreeViewItem parentLevel2_Template = new TreeViewItem();
                                // Example: schedule ID 12 with a caller row whose first column
                                // holds 12 or "12" gives "12" on both sides, so the item starts
                                // ticked and goes into SelectedList. If the user then changes
                                // nothing, OK writes it back.
                                if (dr.Length > 0 || _bolAllSelected)
                                {
                                    parentLevel2_Template = UiHelper.CreateTreeViewItem(row["ScheduleName"].ToString(), "um.ico", true, true);
                                    SelectedList.Add(parentLevel2_Template);
                                }
                                else
                                {
                                    parentLevel2_Template = UiHelper.CreateTreeViewItem(row["ScheduleName"].ToString(), "um.ico", true, false);
                                }
                                // Child Tag: slot 0 is the key OK writes and slot 1 is the name it
                                // writes and joins. Slots 2 and 3 are not read in this file.
                                parentLevel2_Template.Tag = new object[] { IntScheduleID, row["ScheduleName"].ToString(), row["ScheduleName"].ToString(), "schedule" };
                                parentLevel1_Schedule.Items.Add(parentLevel2_Template);
                            }
                            // Passes the number of children, counted after the loop, together with
                            // the format "{0}".
                            UiHelper.setParentNodeLength(parentLevel1_Schedule, parentLevel1_Schedule.Items.Count, "{0}");
                            parentLevel1_Schedule.ItemContainerStyle = base.FindResource("Normal Style1") as Style;
                            // Expanding the root shows the children at once, so pre-ticked items
                            // are visible.
                            parentLevel1_Schedule.IsExpanded = true;
                        }
                        break;

                    case "Roster":
                        using (System.Data.DataTable dtRoster = AppLib.lib.clsFuncs.GetAllRoster_TreeView())
                        {
                            TreeViewItem parentLevel1_Roster = new TreeViewItem();

                            if (_bolAllSelected)
                            {
                                parentLevel1_Roster = UiHelper.CreateTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("[Ingress.select_client.All_Roster]"), "XtraFormImages/grid/all_roster.ico", true, true);
                            }
                            else
                            {
                                parentLevel1_Roster = UiHelper.CreateTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("[Ingress.select_client.All_Roster]"), "XtraFormImages/grid/all_roster.ico", true, false);
                            }
                            parentLevel1_Roster.Tag = new object[] { 0, "", "", "roster", dtRoster.Rows.Count };
                            treeView.ItemContainerStyle = base.FindResource("Normal Style1") as Style;
                            treeView.Items.Add(parentLevel1_Roster);

                            foreach (System.Data.DataRow row in dtRoster.Rows)
                            {
                                // Keys are compared as text with the first column of the
                                // caller's table, which OK fills with them.
                                System.Data.DataRow[] dr = _dtInfo.Rows.Cast<System.Data.DataRow>().Where(r => r[0].ToString() == row["Type"].ToString()).ToArray();

                                TreeViewItem parentLevel2_Template = new TreeViewItem();
                                if (dr.Length > 0 || _bolAllSelected)
                                {
                                    parentLevel2_Template = UiHelper.CreateTreeViewItem(row["RosterType"].ToString(), "Tree.ico", true, true);
                                    SelectedList.Add(parentLevel2_Template);
                                }
                                else
                                {
                                    parentLevel2_Template = UiHelper.CreateTreeViewItem(row["RosterType"].ToString(), "Tree.ico", true, false);
                                }
                                // Roster keys are the Type text rather than an int, and this Tag
                                // has three slots. OK reads only slots 0 and 1, so the different
                                // layout does not matter there.
                                parentLevel2_Template.Tag = new object[] { row["Type"].ToString(), row["RosterType"].ToString(), "roster" };
                                parentLevel1_Roster.Items.Add(parentLevel2_Template);
                            }
                            UiHelper.setParentNodeLength(parentLevel1_Roster, parentLevel1_Roster.Items.Count, "{0}");
                            parentLevel1_Roster.ItemContainerStyle = base.FindResource("Normal Style1") as Style;
                            parentLevel1_Roster.IsExpanded = true;
                        }
                        break;
                    case "PayClass":
                        using (System.Data.DataTable dt = AppLib.lib.clsFuncs.GetAllPayClass_TreeView())
                        {
                            TreeViewItem parentLevel1 = new TreeViewItem();
                            // Here the root's start-up tick is passed straight as _bolAllSelected
                            // instead of going through an if/else.
                            parentLevel1 = UiHelper.CreateTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("[Label.wAttendance.Assign.All.PayClass]"), "XtraFormImages/grid/all_Payclass.ico", true, _bolAllSelected);
                            parentLevel1.Tag = new object[] { 0, "", "", "PayClass", dt.Rows.Count };
                            treeView.ItemContainerStyle = base.FindResource("Normal Style1") as Style;
                            treeView.Items.Add(parentLevel1);

                            foreach (System.Data.DataRow row in dt.Rows)
                            {
                                int PayClassID = Convert.ToInt32(row["PayClassID"]);
                                // Pay classes are matched the same way as schedules: the ID is
                                // compared as text with the first column of the caller's table.
                                System.Data.DataRow[] dr = _dtInfo.Rows.Cast<System.Data.DataRow>().Where(r => r[0].ToString() == PayClassID.ToString()).ToArray();

                                TreeViewItem parentLevel2_Template = new TreeViewItem();
                                if (dr.Length > 0 || _bolAllSelected)
                                {
                                    parentLevel2_Template = UiHelper.CreateTreeViewItem(row["PayClassName"].ToString(), "um.ico", true, true);
                                    SelectedList.Add(parentLevel2_Template);
                                }
                                else
                                {
                                    parentLevel2_Template = UiHelper.CreateTreeViewItem(row["PayClassName"].ToString(), "um.ico", true, false);
                                }
                                // Same Tag layout as a schedule child, with the type word
                                // "PayClass" in the last slot.
                                parentLevel2_Template.Tag = new object[] { PayClassID, row["PayClassName"].ToString(), row["PayClassName"].ToString(), "PayClass" };
                                parentLevel1.Items.Add(parentLevel2_Template);
                            }
                            UiHelper.setParentNodeLength(parentLevel1, parentLevel1.Items.Count, "{0}");
                            parentLevel1.ItemContainerStyle = base.FindResource("Normal Style1") as Style;
                            parentLevel1.IsExpanded = true;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "GenerateTreeView", "generate tree view", ex.ToString());
            }
        }

        ///// <summary>
        ///// Name: CheckCurrentNode
        ///// Purpose: Check Current Node
        ///// </summary>
        protected void CheckCurrentNode(TreeViewItem item)
        {
            try
            {
                if (_bolAllSelected)
                {
                    UiHelper.setNodeEnable(item, true);
                }
                else
                {
                    int intTotal = 0;
                    foreach (TreeViewItem subitem in item.Items)
                    {
                        if (UiHelper.getNodeEnable(subitem))
                        {
                            intTotal = intTotal + 1;
                        }
                    }
                    if (intTotal == item.Items.Count && item.Items.Count > 0)
                    {
                        UiHelper.setNodeEnable(item, true);
                    }
                    else
                    {
                        UiHelper.setNodeEnable(item, false);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Name: SelectedFirstLevel
        /// Purpose: Selected First Level
        /// </summary>
        private void SelectedFirstLevel()
        {
            try
            {
                TreeViewItem stackParentNode = (TreeViewItem)treeView.Items[0];
                foreach (TreeViewItem item in stackParentNode.Items)
                {
                    if (UiHelper.getNodeEnable(item))
                    {
                        SelectedList.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SelectedFirstLevel", "select first level", ex.ToString());
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Name: btnOK_Click
        /// Purpose: OK Button Click
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // When this call returns true, OK returns at once. The table, the name and the
            // selection are left as they were, and no DialogResult is set.
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // _dtInfo is the same table object the caller passed in. Clearing it and adding
                // rows here changes the caller's table directly. The rows are cleared only after
                // the empty check below passes.
                _strName = string.Empty;
                // With nothing ticked, the warning uses the text chosen for the type and the
                // dialog stays open. When the type matched no branch, the tree is empty,
                // SelectedList stays empty, and every OK press stops here.
                if (SelectedList.Count == 0)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this),
                                    _strSelectOneAtLeast, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                    return;
                }
                _dtInfo.Clear();
                // Items[0] is the root built by GenerateTreeView. If the tree is empty this index
                // throws, and the catch below only logs it.
                TreeViewItem stackParentNode = (TreeViewItem)treeView.Items[0];
                // A ticked root takes priority over SelectedList: no rows are added and the name
                // becomes the localized "all" label.
                if (UiHelper.getNodeEnable(stackParentNode))
                {
                    _bolAllSelected = true;
                    _strName = AppLib.lib.clsFuncs.PopulateMultilangual("[Label.All]");
                }
                else
                {
                    // Rows follow the order in which items were ticked. Example: ticking key 3
                    // "Morning" and then key 7 "Night" adds rows ("3", "Morning") and ("7",
                    // "Night") and builds "Morning,Night," before the trailing comma is cut.
                    foreach (TreeViewItem item in SelectedList)
                    {
                        if (((object[])item.Tag)[0].ToString() != "0")//skip the root node
                        {
                            string Key1 = ((object[])item.Tag)[0].ToString();
                            string name = ((object[])item.Tag)[1].ToString();
                            _strName = _strName + name + ",";

                            // Rows.Add fills the first two columns, so the caller's table needs at
                            // least two. A narrower table throws here, the catch logs it, and the
                            // table has already been cleared.
                            _dtInfo.Rows.Add(Key1, name);
                        }
                    }
                    _bolAllSelected = false;
                    _strName = AppLib.lib.clsCommon.RemoveLastChar(_strName.Trim(), 1);    //delete last ','
                }
                // A true result tells the caller to read ScheInfo, ScheduleName and AllSelected.
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnOK_Click", "button ok click", ex.ToString());
            }
        }

        /// <summary>
        /// Name: btnCancel_Click
        /// Purpose: Cancel Button Click
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Only the name is cleared. The caller's table is untouched, because only OK writes to
            // it.
            _strName = string.Empty;
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Name: treeView_PreviewMouseLeftButtonDown
        /// Purpose: Tree View Preview Mouse Left Button Down
        /// </summary>
        private void treeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only clicks that land on a check box change anything. Clicks on the text or the
                // icon pass through to the tree.
                if (e.Source is CheckBox)
                {
                    CheckBox CurrentCheckBox = e.Source as CheckBox;
                    // Walks from the CheckBox to its StackPanel and then to the TreeViewItem,
                    // which matches the header layout this code relies on. Any other layout leaves
                    // s1 or s2 null, and the resulting exception is logged.
                    StackPanel s1 = (CurrentCheckBox.Parent as StackPanel);                  
                    TreeViewItem s2 = (s1.Parent as TreeViewItem);
                    // Selecting the item keeps the highlight on the row whose box was clicked.
                    s2.IsSelected = true;
                    // The preview event runs before the check box toggles, so IsChecked still
                    // holds the state before this click. True means this click is unticking the
                    // box.
                    if (CurrentCheckBox.IsChecked==true)
                    {
                        UiHelper.setParentNodeEnable(s2, false);     //use false to cancel action                
                        UiHelper.CheckCurrentNode(s2);

                        //update selected list for cancel
                        if (((object[])s2.Tag)[0].ToString() == "0")
                        {
                            // Unticking the root drops every child from the list. Removing an item
                            // that is not in the list does nothing.
                            foreach (TreeViewItem item in s2.Items)
                            {
                                SelectedList.Remove(item);
                            }
                        }
                        else
                        {
                            // Unticking a child removes only that child.
                            SelectedList.Remove(s2);
                        }
                    }
                    else
                    {
                        UiHelper.setParentNodeEnable(s2, true);     //use true to enable current node and parent node
                        UiHelper.CheckCurrentNode(s2);

                        //update selected list for select
                        if (((object[])s2.Tag)[0].ToString() == "0")
                        {
                            // The Contains checks keep each item in the list only once. So ticking
                            // the root after some children were already ticked adds only the rest.
                            foreach (TreeViewItem item in s2.Items)
                            {
                                if (!SelectedList.Contains(item))
                                    SelectedList.Add(item);
                            }
                        }
                        else
                        {
                            // Ticking a child adds it once, even if the list already held it from
                            // start-up.
                            if (!SelectedList.Contains(s2))
                                SelectedList.Add(s2);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "treeView_PreviewMouseLeftButtonDown", "tree preview mouse left button down", ex.ToString());
            }
        }

        /// <summary>
        /// Name: treeView_PreviewMouseRightButtonDown
        /// Purpose: Tree View Preview Mouse Right Button Down
        /// </summary>
        private void treeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A right-click only selects the item under the pointer, found from its check box,
                // the item itself or its icon. It leaves the ticks and SelectedList unchanged.
                if (e.Source is CheckBox)
                {
                    CheckBox CurrentCheckBox = e.Source as CheckBox;
                    StackPanel s1 = (CurrentCheckBox.Parent as StackPanel);                    
                    TreeViewItem s2 = (s1.Parent as TreeViewItem);       
                    s2.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    // A TreeViewItem source means the click was on the item but not on its check
                    // box or icon.
                    TreeViewItem s1 = e.Source as TreeViewItem;
                    s1.IsSelected = true;
                }
                else if (e.Source is System.Windows.Controls.Image)
                {
                    // The icon sits in the same StackPanel as the check box, so the same two-step
                    // walk up finds its item.
                    System.Windows.Controls.Image CurrentImage = e.Source as System.Windows.Controls.Image;
                    StackPanel s1 = (CurrentImage.Parent as StackPanel);
                    TreeViewItem s2 = (s1.Parent as TreeViewItem);
                    s2.IsSelected = true;
                }
            }
            catch
            {

            }
        }

        #endregion
    }
}

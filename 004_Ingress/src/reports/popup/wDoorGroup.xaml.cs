/*
 * Shows door groups as a checkbox tree under a single root node. GenerateTreeView loads doors with
 * clsSQL.Door_Get and groups with clsFuncs.GetAllDoorGroup, links groups to their parents through
 * a DataSet relation, adds each top-level group, and Load_Childrens then recurses through child
 * rows. A group's checkbox starts ticked when selectall is true or when the passed table has a row
 * with that group's id. Each group's count is its own matching doors plus those of all its
 * descendants. The mouse handlers select the item under the pointer and cascade a checkbox click
 * to that item's subtree.
 */
#pragma warning disable CS1591

namespace Ingress.reports.popup
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Data;
    using AppLib.lib;

    using DevExpress.Xpf.Core.Native;

    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Core;
    using DevExpress.Mvvm;

    public partial class wDoorGroup : DXWindow
    {
        /// <summary>
        /// Set in GenerateTreeView to the row count of GetAllDoorGroup, nested groups included;
        /// stays 0 if that call is never reached.
        /// </summary>
        int _totalDoorGroup = 0;

        public wDoorGroup()
        {
            this.InitializeComponent();
            // Bindings in the XAML resolve against this window's own members.
            base.DataContext = this;
            LoadLanguage();
        }

        /// <summary>
        /// dt holds the permitted groups and is only read when selectall is false. Any exception is
        /// swallowed, so a failure leaves whatever part of the tree was already built.
        /// </summary>
        public void GenerateTreeView(DataTable dt, bool selectall)
        {
            int _flag = 0;

            try
            {
                // Add root item
                TreeViewItem _root_tree_item = clsControl.AddTree(clsFuncs.PopulateMultilangual("Door Group"), clsPath.pic_folder, true, selectall);
                // Tag layout is id, name, parent id, kind; the root uses id 0 and kind "ROOT",
                // groups use "VGROUP", so code reading Tags depends on this order.
                _root_tree_item.Tag = new object[] { 0, clsFuncs.PopulateMultilangual("Root"), null, "ROOT" };

                DepartmentTreeView.ItemContainerStyle = base.FindResource("rootTreeViewItem") as Style;
                DepartmentTreeView.Items.Add(_root_tree_item);

                using (DataTable _dtDeprtment = clsSQL.Door_Get())
                {
                    using (DataTable dt1 = clsFuncs.GetAllDoorGroup(false))
                    {
                        _totalDoorGroup = dt1.Rows.Count;

                        // The relation below needs the table inside a DataSet, and Load_Childrens
                        // finds children through its name "DoorGroupID".
                        DataSet ds1 = new DataSet();
                        ds1.Tables.Add(dt1);

                        ds1.Relations.Add("DoorGroupID",
                        ds1.Tables[0].Columns["DoorGroupIDx"],
                        ds1.Tables[0].Columns["ParentDoorGroupIDxx"]);

                        foreach (DataRow dr1 in ds1.Tables[0].Rows)
                        {
                            // Only groups without a parent start a branch here; every other group
                            // is reached through the recursion, so a group whose parent chain
                            // never ends at a null parent is not shown.
                            if (dr1.IsNull("ParentDoorGroupIDxx"))
                            {
                                // Counts the doors that sit directly in this group.
                                DataRow[] allVehicleDepartments = _dtDeprtment.Select("DoorGroupIDx = '" + dr1["DoorGroupIDx"].ToString() + "'");
                                _flag = allVehicleDepartments.Length;

                                TreeViewItem _tree_item = new TreeViewItem();

                                if (selectall)
                                    _tree_item = clsControl.AddTree(dr1["DoorGroupNamex"].ToString(), clsPath.pic_vehicle_element, true, true);
                                else
                                {
                                    DataRow[] PermittedVehicleDepartments = dt.Select("DoorGroupIDx = '" + dr1["DoorGroupIDx"].ToString() + "'");
                                    if (PermittedVehicleDepartments.Length > 0)
                                        _tree_item = clsControl.AddTree(dr1["DoorGroupNamex"].ToString(), clsPath.pic_vehicle_element, true, true);
                                    else
                                        _tree_item = clsControl.AddTree(dr1["DoorGroupNamex"].ToString(), clsPath.pic_vehicle_element, true, false);
                                }

                                _tree_item.Tag = new object[] { dr1["DoorGroupIDx"], dr1["DoorGroupNamex"], dr1["ParentDoorGroupIDxx"], "VGROUP" };

                                _root_tree_item.ItemContainerStyle = base.FindResource("rootTreeViewItem") as Style;
                                _root_tree_item.Items.Add(_tree_item);
                                _tree_item.IsExpanded = true;
                                int existingDoorGrp = Load_Childrens(_dtDeprtment, dr1, _tree_item, dt, selectall);

                                // Example: a top group with 2 doors, a child with 1 door and a
                                // grandchild with 3 doors; the grandchild shows 3, the child
                                // 1+3=4, and the top group 2+4=6.
                                int total_cam_in_DoorGroup = _flag + existingDoorGrp;
                                clsControl.AddNumber(_tree_item, total_cam_in_DoorGroup, " Door Groups");
                            }
                        }
                    }

                    // The root shows every row of the door table, not the sum of the group counts,
                    // so it can be larger when some doors match no group in the tree.
                    clsControl.AddNumber(_root_tree_item, _dtDeprtment.Rows.Count, " Door Groups");
                }

                _root_tree_item.IsExpanded = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Here dt is the door table and dt1 the permitted-group table, the reverse of the caller's
        /// names. Returns the door count of all descendants of dr, 0 for a group with no children,
        /// and 0 on any exception, which drops the partial sum.
        /// </summary>
        private int Load_Childrens(DataTable dt, DataRow dr, TreeViewItem _parent_tree_item, DataTable dt1, bool selectall)
        {
            int _flag = 0;
            int _flag1 = 0;
            int _flag2 = 0;
            int total_flag = 0;

            try
            {
                // Works only on rows from the DataSet that carries the "DoorGroupID" relation;
                // otherwise it throws and the method returns 0.
                DataRow[] dr1 = dr.GetChildRows("DoorGroupID");
                foreach (DataRow dr2 in dr1)
                {
                    DataRow[] allVehicleDepartments = dt.Select("DoorGroupIDx = '" + dr2["DoorGroupIDx"].ToString() + "'");
                    _flag1 = allVehicleDepartments.Length;

                    TreeViewItem _tree_item = new TreeViewItem();
                    if (selectall)
                        _tree_item = clsControl.AddTree(dr2["DoorGroupNamex"].ToString(), clsPath.pic_vehicle_element, true, true);
                    else
                    {
                        DataRow[] PermittedVehicleDepartments = dt1.Select("DoorGroupIDx = '" + dr2["DoorGroupIDx"].ToString() + "'");
                        if (PermittedVehicleDepartments.Length > 0)
                            _tree_item = clsControl.AddTree(dr2["DoorGroupNamex"].ToString(), clsPath.pic_vehicle_element, true, true);
                        else
                            _tree_item = clsControl.AddTree(dr2["DoorGroupNamex"].ToString(), clsPath.pic_vehicle_element, true, false);
                    }

                    _tree_item.Tag = new object[] { dr2["DoorGroupIDx"], dr2["DoorGroupNamex"], dr2["ParentDoorGroupIDxx"], "VGROUP" };

                    _parent_tree_item.ItemContainerStyle = base.FindResource("rootTreeViewItem") as Style;
                    _parent_tree_item.Items.Add(_tree_item);
                    _flag = Load_Childrens(dt, dr2, _tree_item, dt1, selectall);

                    // The child's own doors plus everything beneath it, shown on the child and
                    // added to the parent's running total.
                    total_flag = _flag1 + _flag;
                    clsControl.AddNumber(_tree_item, total_flag, " Door Groups");
                    _flag2 += total_flag;
                    _tree_item.IsExpanded = true;
                }

                return _flag2;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private void LoadLanguage()
        {
            // Every visible caption goes through PopulateMultilangual so the window follows the
            // chosen language.
            this.Title = clsFuncs.PopulateMultilangual("Door Group - Select Door");
            grpDepartment.Header = clsFuncs.PopulateMultilangual("Door Group");

            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("CANCEL");
        }

        public int TotalDoorGroup
        {
            get { return _totalDoorGroup; }
        }

        /// <summary>
        /// Flips every CheckBox in the item's header; the header must be a StackPanel or the loop
        /// throws.
        /// </summary>
        private void SelectAll(TreeViewItem _objTreeItem)
        {
            StackPanel _stack_panel = _objTreeItem.Header as StackPanel;

            foreach (object _object in _stack_panel.Children)
            {
                if (_object is CheckBox)
                {
                    CheckBox _checkbox = _object as CheckBox;

                    if (_checkbox.IsChecked == true)
                        _checkbox.IsChecked = false;
                    else
                        _checkbox.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Handled in the preview phase, before the checkbox toggles, so IsChecked still holds the
        /// state before the click and the clsControl calls get the state the click moves to.
        /// </summary>
        private void DepartmentTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox _checkbox = e.Source as CheckBox;

                    // The walk CheckBox to StackPanel to TreeViewItem relies on the header layout
                    // from clsControl.AddTree; any other layout throws and the click is ignored.
                    StackPanel sp = _checkbox.Parent as StackPanel;

                    TreeViewItem tvi = sp.Parent as TreeViewItem;
                    tvi.IsSelected = true;

                    if (_checkbox.IsChecked == true)
                    {
                        clsControl.CheckAllTree(tvi, false);
                        clsControl.TickAllCheckBox(tvi);
                    }
                    else
                    {
                        clsControl.CheckAllTree(tvi, true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Selects the item under a right click whether the pointer is on its checkbox, on the item
        /// itself or on the image in its header.
        /// </summary>
        private void DepartmentTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox _checkbox = e.Source as CheckBox;

                    StackPanel sp = _checkbox.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;
                    tvi.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem tvi = e.Source as TreeViewItem;

                    tvi.IsSelected = true;
                }
                else if (e.Source is Image)
                {
                    Image img = e.Source as Image;

                    StackPanel stk = img.Parent as StackPanel;
                    TreeViewItem tvi = stk.Parent as TreeViewItem;

                    tvi.IsSelected = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes without setting DialogResult.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }
    }
}

#pragma warning restore CS1591

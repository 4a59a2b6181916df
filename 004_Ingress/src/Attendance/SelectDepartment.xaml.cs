/*
 * A window that shows the company's departments as a checkbox tree, with each node labelled by how
 * many users it holds. GenerateTreeView adds a root node, then one node per top-level department,
 * and CreateChildNode recursively adds the sub-departments beneath each of them. Both methods read
 * the same user table and use the same self-relation on the department table. Mouse handlers on
 * the tree keep the child and parent checkboxes in line with a clicked box and select the item
 * under a right click.
 */
using System;
using System.Windows;
using System.Data;
using DevExpress.Xpf.Core;
using System.Windows.Input;
using System.Linq;
using System.Windows.Controls;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for SelectDepartment.xaml
    /// </summary>
    public partial class WinSelectDepartment : DXWindow
    {
        public WinSelectDepartment()
        {
            InitializeComponent();

            // Binds the window to itself so the XAML can bind to its own members.
            this.DataContext = this;
            SetMultilanguage();
        }

        /// <summary>
        /// dt must have an iDepartment column. When selectall is false, a department's box starts
        /// checked only if its id appears in dt. When selectall is true, every department box
        /// starts checked.
        /// </summary>
        public void GenerateTreeView(DataTable dt, Boolean selectall)
        {
            int selectedNodeCount = 0;
            try
            {
                TreeViewItem CompanyDepartment = new TreeViewItem().AddHeaderCheckbox(clsFuncs.PopulateMultilangual("公司组织"), "CompanyDepartment", true, selectall);
                // Every node's Tag uses the same layout: id, display name, parent id and a type
                // marker. The root uses id 0 and a null parent.
                CompanyDepartment.Tag = new object[] { 0, clsFuncs.PopulateMultilangual("公司组织"), null, "公司组织" };
                DepartmentTreeView.ItemContainerStyle = this.FindResource("TreeViewItemStyle") as Style;
                DepartmentTreeView.Items.Add(CompanyDepartment);

                using (DataTable dtUserFromDepartment = clsSQL.User_GetUser_TreeViewItem())
                {
                    using (DataTable dtDepartment = clsSQL.Department_Get())
                    {
                        DataSet ds = new DataSet();
                        ds.Tables.Add(dtDepartment);
                        // The self-relation links each department's iDepartment to the
                        // iUpDepartment of its sub-departments, which lets CreateChildNode walk
                        // the hierarchy with GetChildRows.
                        ds.Relations.Add("DepartmentParent2Child", ds.Tables[0].Columns["iDepartment"], ds.Tables[0].Columns["iUpDepartment"]);

                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            // Only rows with no parent become top-level nodes. Deeper departments
                            // are reached through recursion, so none of them is added twice.
                            if (dr.IsNull("iUpDepartment"))
                            {
                                // Counts only the users assigned directly to this department. The
                                // users of its sub-departments come back from CreateChildNode.
                                var userselnode = dtUserFromDepartment.Select("iDepartment=" + dr["iDepartment"].ToString() + "");
                                selectedNodeCount = userselnode.Length;

                                TreeViewItem parentItem = new TreeViewItem();
                                if (selectall)
                                    parentItem = new TreeViewItem().AddHeaderCheckbox(dr["sDepartment"].ToString(), "parent", true, true);
                                else
                                {
                                    DataRow[] notselDepartment = dt.Select("iDepartment=" + dr["iDepartment"].ToString() + "");
                                    if (notselDepartment.Length > 0)
                                        parentItem = new TreeViewItem().AddHeaderCheckbox(dr["sDepartment"].ToString(), "parent", true, true);
                                    else
                                        parentItem = new TreeViewItem().AddHeaderCheckbox(dr["sDepartment"].ToString(), "parent", true, false);

                                }
                                parentItem.Tag = new object[] { dr["iDepartment"], dr["sDepartment"], dr["iUpDepartment"], "部门" };
                                CompanyDepartment.ItemContainerStyle = this.FindResource("TreeViewItemStyle") as Style;
                                CompanyDepartment.Items.Add(parentItem);
                                parentItem.IsExpanded = true;

                                // create child
                                int childnodecount = CreateChildNode(dtUserFromDepartment, dr, parentItem, dt, selectall);

                                // For example, 4 direct users and sub-departments totalling 6
                                // gives a label count of 10.
                                int countNode = selectedNodeCount + childnodecount;
                                parentItem.AddHeaderCheckboxCount(countNode, "人");

                            }
                        }
                    }
                    // The root label counts every row in the user table, not the sum of the
                    // department counts.
                    CompanyDepartment.AddHeaderCheckboxCount(dtUserFromDepartment.Rows.Count, "人");
                }
                CompanyDepartment.IsExpanded = true;
            }
            catch (Exception ex)
            {
                // If a query or the tree building fails, the error is logged and the tree keeps
                // whatever nodes were already added.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SelectDepartment.GenerateTreeView()", 
                    SystemMessages.i2861, ex.ToString());
            }
        }

        /// <summary>
        /// Returns the total users under driParent's sub-departments, counting every level below
        /// it. Each sub-department's label shows its own total. For example, if child A has 3 users
        /// and A's child B has 2, then B shows 2, A shows 5, and the call for A's parent returns 5.
        /// </summary>
        private int CreateChildNode(DataTable dtUserFromDepartment, DataRow driParent, TreeViewItem itemParent,
            DataTable dtNotSelected, Boolean selectall)
        {
            int self = 0;
            int child = 0;
            int total = 0;
            int grandchild = 0;
            try
            {
                // If a department has no sub-departments, the loop adds nothing and the method
                // returns 0.
                foreach (var v in driParent.GetChildRows("DepartmentParent2Child"))
                {
                    var userselnode = dtUserFromDepartment.Select("iDepartment=" + v["iDepartment"].ToString() + "");
                    self = userselnode.Length;

                    TreeViewItem childItem = new TreeViewItem();
                    if (selectall)
                        childItem = new TreeViewItem().AddHeaderCheckbox(v["sDepartment"].ToString(), "child", true, true);
                    else
                    {
                        // Same check rule as GenerateTreeView: a sub-department is checked only
                        // when its id is found in dtNotSelected.
                        DataRow[] notselDepartment = dtNotSelected.Select("iDepartment=" + v["iDepartment"].ToString() + "");
                        if (notselDepartment.Length > 0)
                            childItem = new TreeViewItem().AddHeaderCheckbox(v["sDepartment"].ToString(), "child", true, true);
                        else
                            childItem = new TreeViewItem().AddHeaderCheckbox(v["sDepartment"].ToString(), "child", true, false);
                    }
                    childItem.Tag = new object[] { v["iDepartment"], v["sDepartment"], v["iUpDepartment"], "部门" };

                    itemParent.ItemContainerStyle = this.FindResource("TreeViewItemStyle") as Style;
                    itemParent.Items.Add(childItem);
                    childItem.IsExpanded = true;

                    // Recurses before the label is written, because the total needs the counts of
                    // the whole subtree.
                    grandchild = CreateChildNode(dtUserFromDepartment, v, childItem, dtNotSelected, selectall);

                    total = self + grandchild;

                    childItem.AddHeaderCheckboxCount(total, "人");

                    // Adds up the subtree totals of sibling departments. This sum is what the
                    // caller adds to its own direct count.
                    child = child + total;

                }

                return child;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SelectDepartment.CreateChildNode()",
                    SystemMessages.i2861, ex.ToString());

                // After a failure the subtree counts as 0 users, so the ancestors' labels show
                // lower totals.
                return 0;
            }
        }

        private void SetMultilanguage()
        {
            this.Title = clsFuncs.PopulateMultilangual("部门");
            grpDepartment.Header = clsFuncs.PopulateMultilangual("公司组织　　公司组织");
            btnOK.Content = clsFuncs.PopulateMultilangual("确认");
            btnCancel.Content = clsFuncs.PopulateMultilangual("取消");
        }

        /// <summary>
        /// Expects the item's header to be a StackPanel. It flips every CheckBox found in it.
        /// </summary>
        private void HeaderCheckboxClick(TreeViewItem item)
        {
            StackPanel stackPanel = item.Header as StackPanel;
            foreach (object o in stackPanel.Children)
            {

                if (o is CheckBox)
                {
                    CheckBox cb = o as CheckBox;
                    if (cb.IsChecked == true)
                        cb.IsChecked = false;
                    else
                        cb.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Because this is a preview event, IsChecked still holds the value from before the click
        /// toggles the box.
        /// </summary>
        private void DepartmentTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox ckBox = e.Source as CheckBox;
                    // Walks up from the header checkbox, through its StackPanel, to the owning
                    // TreeViewItem. This relies on the header layout built by AddHeaderCheckbox.
                    StackPanel pnl = ckBox.Parent as StackPanel;
                    TreeViewItem item = pnl.Parent as TreeViewItem;

                    item.IsSelected = true;

                    // If the box was checked before the click, the children are updated with false
                    // and the parent items are updated. Otherwise the children are updated with
                    // true.
                    if (ckBox.IsChecked == true)
                    {
                        TreeViewItemExtension.CheckAllChildItemCheckbox(item, false);
                        TreeViewItemExtension.UpdateParentItem(item);
                    }
                    else
                    {
                        TreeViewItemExtension.CheckAllChildItemCheckbox(item, true);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SelectDepartment.DepartmentTreeView_PreviewMouseLeftButtonDown()",
                    SystemMessages.i2861, ex.ToString());
            }
        }

        /// <summary>
        /// Selects the tree item whether the right click lands on its checkbox, on the item itself
        /// or on a header image. Any exception is silently ignored.
        /// </summary>
        private void DepartmentTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox ckBox = e.Source as CheckBox;
                    StackPanel pnl = ckBox.Parent as StackPanel;
                    TreeViewItem item = pnl.Parent as TreeViewItem;

                    item.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem item = e.Source as TreeViewItem;

                    item.IsSelected = true;
                }
                else if (e.Source is Image)
                {
                    Image img = e.Source as Image;
                    StackPanel pnl = img.Parent as StackPanel;
                    TreeViewItem item = pnl.Parent as TreeViewItem;

                    item.IsSelected = true;
                }
            }
            catch { }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window without changing any checkbox state.
            this.Close();
        }
    }
}

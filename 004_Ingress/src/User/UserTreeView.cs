using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace Ingress.User
{
    /// <summary>
    /// The department picker that the user screens open: the department tree; OK writes the
    /// chosen department's name into the caller's box (its ID into the box's Tag) and, for the
    /// user panel ("mgmt"), into the shown user's department.
    /// </summary>
    public class UserTreeView : Window
    {
        private readonly TreeView tree = new TreeView();
        private TextEdit txtTarget;
        private string sMode = string.Empty;

        public UserTreeView()
        {
            Title = clsFuncs.PopulateMultilangual("Department");
            Width = 350;
            Height = 450;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Button btnOK = new Button { Content = clsFuncs.PopulateMultilangual("OK"), Width = 80, Margin = new Thickness(5), IsDefault = true };
            Button btnCancel = new Button { Content = clsFuncs.PopulateMultilangual("Cancel"), Width = 80, Margin = new Thickness(5), IsCancel = true };
            btnOK.Click += btnOK_Click;
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(btnOK);
            buttons.Children.Add(btnCancel);
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(tree);
            Content = panel;
        }

        /// <summary>Fills the tree and selects the department given by ID or name.</summary>
        public void GetTreeView(string sCaller, TextEdit txtTarget, string sReference, string sDepartment, string sMode)
        {
            this.txtTarget = txtTarget;
            this.sMode = sMode ?? string.Empty;
            tree.Items.Clear();
            Dictionary<int, TreeViewItem> items = new Dictionary<int, TreeViewItem>();
            using (DataTable dt = clsSQL.Department_Get())
            {
                foreach (DataRow row in dt.Rows)
                    items[clsCommon.ToInt(row["DepartmentID"])] = new TreeViewItem { Header = row["DepartmentName"].ToString(), Tag = clsCommon.ToInt(row["DepartmentID"]), IsExpanded = true };
                foreach (DataRow row in dt.Rows)
                {
                    TreeViewItem item = items[clsCommon.ToInt(row["DepartmentID"])];
                    TreeViewItem parent;
                    if (items.TryGetValue(clsCommon.ToInt(row["ParentID"]), out parent) && parent != item)
                        parent.Items.Add(item);
                    else
                        tree.Items.Add(item);
                    if (sDepartment == item.Tag.ToString() || sDepartment == item.Header.ToString())
                        item.IsSelected = true;
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = tree.SelectedItem as TreeViewItem;
            if (item == null)
                return;
            if (txtTarget != null)
            {
                txtTarget.Text = item.Header.ToString();
                txtTarget.Tag = item.Tag;
            }
            if (sMode == "mgmt" && pnlUser.objUser != null)
                pnlUser.objUser.iDepartment = (int)item.Tag;
            DialogResult = true;
        }
    }
}

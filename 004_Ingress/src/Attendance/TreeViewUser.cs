/*
 * Builds a modal user picker entirely in code. The constructor lays out the tree and the OK/Cancel
 * buttons. GenerateTreeView fills the tree from Function.Roster_GetUserAll and must run before the
 * window is shown, or the tree stays empty. btnOK_Click appends the ticked users to the caller's
 * DataTable and rebinds the caller's grid, reading each user's source DataRow back from its check
 * box Tag.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using AppLib.Data;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Picks users by department: a tree of departments with their users, each with a check box;
    /// on OK the ticked users not yet in the table are added to it (its matching columns) and the
    /// grid shows the table again.
    /// </summary>
    public class TreeViewUser : DXWindow
    {
        private readonly TreeView treeUsers = new TreeView { Height = 380 };
        private readonly GridControl gridTarget;
        /// <summary>
        /// This is the caller's table, changed in place: OK adds rows to it directly, so the caller
        /// sees them without any returned value.
        /// </summary>
        private readonly DataTable dtTarget;

        public TreeViewUser(GridControl grid, DataTable target)
        {
            gridTarget = grid;
            dtTarget = target;
            Title = clsFuncs.PopulateMultilangual("User");
            Width = 420;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Button btnOK = new Button { Content = clsFuncs.PopulateMultilangual("OK"), Width = 80, Margin = new Thickness(4) };
            // IsCancel lets Cancel and Esc close the window without running btnOK_Click, so the
            // table is left as it was.
            Button btnCancel = new Button { Content = clsFuncs.PopulateMultilangual("Cancel"), Width = 80, Margin = new Thickness(4), IsCancel = true };
            btnOK.Click += btnOK_Click;
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(btnOK);
            buttons.Children.Add(btnCancel);
            StackPanel root = new StackPanel { Margin = new Thickness(8) };
            root.Children.Add(treeUsers);
            root.Children.Add(buttons);
            Content = root;
        }

        /// <summary>One node per department, holding its users; ticking a department ticks its users.</summary>
        public void GenerateTreeView()
        {
            // Clearing first lets a second call rebuild the tree instead of adding a second set of
            // nodes.
            treeUsers.Items.Clear();
            using (DataTable dtUser = Function.Roster_GetUserAll())
            {
                foreach (DataRow user in dtUser.Rows)
                {
                    string department = user["DepartmentName"].ToString();
                    TreeViewItem node = null;
                    // For every user this scans the existing department nodes by Tag, so rows need
                    // not be sorted by department; nodes appear in the order in which their
                    // department first occurs.
                    foreach (TreeViewItem item in treeUsers.Items)
                        if ((string)item.Tag == department) node = item;
                    if (node == null)
                    {
                        CheckBox all = new CheckBox { Content = department };
                        node = new TreeViewItem { Header = all, Tag = department, IsExpanded = true };
                        // owner is captured so that the handler ticks this node's own children;
                        // ticking a single user leaves the department box unchanged.
                        TreeViewItem owner = node;
                        all.Click += (s, e) => { foreach (TreeViewItem child in owner.Items) ((CheckBox)child.Header).IsChecked = all.IsChecked; };
                        treeUsers.Items.Add(node);
                    }
                    node.Items.Add(new TreeViewItem { Header = new CheckBox { Content = user["UserID"] + "  " + user["Name"] + " " + user["LastName"], Tag = user } });
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (TreeViewItem department in treeUsers.Items)
                {
                    foreach (TreeViewItem item in department.Items)
                    {
                        CheckBox check = (CheckBox)item.Header;
                        // IsChecked is a nullable bool, so both unticked and null boxes are
                        // skipped.
                        if (check.IsChecked != true) continue;
                        DataRow user = (DataRow)check.Tag;
                        string userID = user["UserID"].ToString();
                        // When the table has a UserID column, users already in it are skipped. The
                        // column is converted to text so that numeric IDs compare, and quotes are
                        // doubled, so a'b is searched as 'a''b'. Without a UserID column, every
                        // ticked user is added.
                        if (dtTarget.Columns.Contains("UserID") && dtTarget.Select("Convert(UserID, 'System.String') = '" + userID.Replace("'", "''") + "'").Length > 0) continue;
                        DataRow row = dtTarget.NewRow();
                        // Only columns that exist under the same name in both tables are copied;
                        // the other columns keep their defaults.
                        foreach (DataColumn column in user.Table.Columns)
                            if (dtTarget.Columns.Contains(column.ColumnName)) row[column.ColumnName] = user[column];
                        dtTarget.Rows.Add(row);
                    }
                }
                // Setting null first makes the grid read the same table again.
                gridTarget.ItemsSource = null;
                gridTarget.ItemsSource = dtTarget;
            }
            catch (Exception ex)
            {
                // Rows added before a failure stay in the table, and the window closes either way.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "TreeViewUser.btnOK_Click", "Error", ex.Message);
            }
            Close();
        }
    }
}

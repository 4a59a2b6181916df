using System;
using System.Collections;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.User
{
    /// <summary>
    /// The department tree's helpers of UserManagement. A node's Tag is { ID, name, parent,
    /// object type, count }; its header holds the image, the name (txtblkName), the box that
    /// edits the name (txtName) and the count.
    /// </summary>
    internal static class lclFuncs
    {
        public static TreeViewItem CreateTreeViewItem(string sText, string sImagePath, bool isExpanded, bool isSelected)
        {
            return CreateTreeViewItem(sText, sImagePath, null, isExpanded, isSelected);
        }

        /// <summary>A node showing the text; the hierarchy (when given) is its tool tip.</summary>
        public static TreeViewItem CreateTreeViewItem(string sText, string sImagePath, string sHierarchy, bool isExpanded, bool isSelected)
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            Image image = new Image { Width = 16, Height = 16, Margin = new Thickness(0, 0, 4, 0) };
            try { image.Source = new BitmapImage(new Uri(sImagePath, UriKind.RelativeOrAbsolute)); }
            catch (Exception) { }
            panel.Children.Add(image);
            panel.Children.Add(new TextBlock { Name = "txtblkName", Text = sText });
            panel.Children.Add(new TextBox { Name = "txtName", Text = sText, Visibility = Visibility.Collapsed });
            panel.Children.Add(new TextBlock { Name = "txtblkCount" });
            TreeViewItem item = new TreeViewItem { Header = panel, IsExpanded = isExpanded, IsSelected = isSelected };
            if (!string.IsNullOrEmpty(sHierarchy)) item.ToolTip = sHierarchy;
            return item;
        }

        /// <summary>Shows the number of users under the node beside its name.</summary>
        public static void SetTreeviewItemImage(TreeViewItem item, int iCount, string sObjectType)
        {
            if (item?.Header is StackPanel panel && LogicalTreeHelper.FindLogicalNode(panel, "txtblkCount") is TextBlock count)
                count.Text = " (" + iCount + ")";
        }

        /// <summary>Shows the name (and the count the Tag holds) in the node's header, the edit box shown or not.</summary>
        public static void UpdateTreeItemAndChildrenUserRole(TreeViewItem item, string sCount, string sName, bool isEditing)
        {
            if (!(item?.Header is StackPanel panel)) return;
            if (LogicalTreeHelper.FindLogicalNode(panel, "txtblkName") is TextBlock name)
            {
                name.Text = sName;
                name.Visibility = isEditing ? Visibility.Collapsed : Visibility.Visible;
            }
            if (LogicalTreeHelper.FindLogicalNode(panel, "txtName") is TextBox box)
            {
                box.Text = sName;
                box.Visibility = isEditing ? Visibility.Visible : Visibility.Collapsed;
            }
            SetTreeviewItemImage(item, clsCommon.ToInt(sCount), null);
        }

        /// <summary>The names of the departments from the top one down to the node, joined by the department delimiter.</summary>
        public static string sGetUserGroupHierarchy(TreeViewItem item)
        {
            string sHierarchy = string.Empty;
            for (TreeViewItem node = item; node != null; node = node.Parent as TreeViewItem)
            {
                object[] tag = node.Tag as object[];
                if (tag == null || tag.Length < 4 || tag[3]?.ToString() != clsSQL.const_Object_Department) break;
                sHierarchy = sHierarchy.Length == 0 ? tag[1].ToString() : tag[1] + SystemSettings.DefaultDepartmentDelimiter + sHierarchy;
            }
            return sHierarchy;
        }

        /// <summary>True when the destination already holds a department of that name.</summary>
        public static bool bCheckExistingDepartment(string sName, TreeViewItem destination)
        {
            foreach (object child in destination.Items)
                if (child is TreeViewItem node && node.Tag is object[] tag && tag.Length > 3
                    && tag[3]?.ToString() == clsSQL.const_Object_Department
                    && string.Equals(tag[1]?.ToString(), sName, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        /// <summary>True when the destination is the node itself or lies under it.</summary>
        public static bool bIsChildNode(TreeViewItem current, TreeViewItem destination)
        {
            for (TreeViewItem node = destination; node != null; node = node.Parent as TreeViewItem)
                if (node == current) return true;
            return false;
        }

        /// <summary>Selects and shows the child of the node whose ID is the key.</summary>
        public static void Find_FindForTVItem(TreeViewItem item, string sKey)
        {
            foreach (object child in item.Items)
                if (child is TreeViewItem node && node.Tag is object[] tag && tag[0]?.ToString() == sKey)
                {
                    node.IsSelected = true;
                    node.BringIntoView();
                    return;
                }
        }

        /// <summary>True when a department's ID is one of the listed ones.</summary>
        public static bool Find(ArrayList list, string sID, string sObjectType)
        {
            return sObjectType == clsSQL.const_Object_Department && list.Contains(sID);
        }

        /// <summary>A table of the source's columns holding the rows, ordered by the sort (none when empty).</summary>
        public static DataTable RefineDataTable(DataTable source, DataRow[] rows, string sSort)
        {
            DataTable table = source.Clone();
            foreach (DataRow row in rows) table.ImportRow(row);
            if (string.IsNullOrEmpty(sSort)) return table;
            table.DefaultView.Sort = sSort;
            return table.DefaultView.ToTable();
        }

        /// <summary>True when the name, and the hierarchy it makes under the node's parent, fit the department table's columns.</summary>
        public static bool IsDepartmentNameWithinSize(TreeViewItem item, string sName)
        {
            string sParent = sGetUserGroupHierarchy(item.Parent as TreeViewItem);
            string sHierarchy = sParent.Length == 0 ? sName : sParent + SystemSettings.DefaultDepartmentDelimiter + sName;
            return sName.Length <= 200 && sHierarchy.Length <= 500;
        }

        /// <summary>The name, or the name with the first number that no department under the parent has yet.</summary>
        public static string GetNewDepartmentName(string sName, TreeViewItem parent)
        {
            string sNew = sName;
            for (int i = 1; bCheckExistingDepartment(sNew, parent); i++)
                sNew = sName + " " + i;
            return sNew;
        }
    }
}

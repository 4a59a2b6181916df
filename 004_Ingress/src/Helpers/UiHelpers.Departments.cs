using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.Helpers
{
    internal partial class UiHelpers
    {
        /// <summary>
        /// Adds a department's node to the tree (GetChildDepartments): under its parent's node
        /// where the tree holds it, else at the top. The node's Tag is the department's ID.
        /// </summary>
        public static void DepartmentTreeNode(int departmentID, TreeView trvDepartmentName)
        {
            string id = departmentID.ToString();
            TreeViewItem node = new TreeViewItem { Tag = departmentID, Header = clsSQL.Department_GetSingleRecord(id, "DepartmentName") };
            TreeViewItem parent = FindDepartmentNode(trvDepartmentName.Items, clsCommon.ToInt(clsSQL.Department_GetSingleRecord(id, "ParentID")));
            if (parent != null)
                parent.Items.Add(node);
            else
                trvDepartmentName.Items.Add(node);
        }

        private static TreeViewItem FindDepartmentNode(ItemCollection items, int departmentID)
        {
            foreach (object item in items)
            {
                TreeViewItem node = item as TreeViewItem;
                if (node == null)
                    continue;
                if (node.Tag is int && (int)node.Tag == departmentID)
                    return node;
                TreeViewItem found = FindDepartmentNode(node.Items, departmentID);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}

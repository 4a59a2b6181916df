using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.User
{
    public partial class winMultipleChange
    {
        /// <summary>
        /// The change of department starts off (its box and button follow its check box); with no
        /// department to move users to, it cannot be chosen at all.
        /// </summary>
        private void DisableDepartment(DataTable dtDepartment)
        {
            txtDepartment.IsEnabled = false;
            btnDepartment.IsEnabled = false;
            cboDeptNoChild.IsEnabled = false;
            chkDepartment.IsEnabled = dtDepartment != null && dtDepartment.Rows.Count > 0;
        }

        /// <summary>
        /// Lists in the grid the users of the departments checked in the tree (the node's Tag
        /// holds the department ID first), none ticked yet.
        /// </summary>
        private void SelectedPanel_Refresh(TreeViewItem tvItem)
        {
            HashSet<string> departments = new HashSet<string>();
            foreach (object item in DepartmentTreeView.Items)
                CollectCheckedDepartments(item as TreeViewItem, departments);

            DataTable dt = new DataTable();
            dt.Columns.Add("IsChecked", typeof(bool));
            dt.Columns.Add("UserID");
            dt.Columns.Add("FirstName");
            dt.Columns.Add("LastName");
            dt.Columns.Add("DepartmentID");
            using (DataTable users = clsSQL.User_GetUserInfo())
                foreach (DataRow row in users.Rows)
                    if (departments.Contains(row["DepartmentID"].ToString()))
                        dt.Rows.Add(false, row["UserID"], row["FirstName"].ToString() != string.Empty ? row["FirstName"] : row["Name"], row["LastName"], row["DepartmentID"]);
            dTableGlobal = dt;
            gridControl1.ItemsSource = dt.Copy();
        }

        private static void CollectCheckedDepartments(TreeViewItem item, HashSet<string> departments)
        {
            if (item == null)
                return;
            if (Ingress.Modules.TreeViewHelper.IsChecked(item) && item.Tag is object[] tag && tag.Length > 0 && tag[0] != null)
                departments.Add(tag[0].ToString());
            foreach (object child in item.Items)
                CollectCheckedDepartments(child as TreeViewItem, departments);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib.model;

namespace Ingress.User
{
    /// <summary>
    /// The department picker the user screens open: a tree of the departments. The chosen one is
    /// written into the caller's department box and into the selected tree node's Tag
    /// ({id, name}), which the caller reads back after the dialog closes; the user panel ("mgmt")
    /// takes it into its user instead, as the node it shows is the user's ({user ID, name, ...}).
    /// </summary>
    public partial class UserTreeView : DevExpress.Xpf.Core.DXWindow
    {
        private Control target;
        private string sMode = string.Empty;

        public UserTreeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the tree and selects sDepartmentID. sCaller, sKey and sMode name the calling
        /// screen and its use of the pick; the tree is the same for all of them.
        /// </summary>
        public void GetTreeView(string sCaller, Control txtTarget, string sKey, string sDepartmentID, string sMode)
        {
            target = txtTarget;
            this.sMode = sMode ?? string.Empty;
            tvDepartment.Items.Clear();
            List<Department> departments = AppLib.Data.Function.List_GetDepartment();
            foreach (Department root in departments.Where(d => d.ParentID == 0 || departments.All(p => p.DEPT_NO != d.ParentID)))
                tvDepartment.Items.Add(CreateNode(root, departments, sDepartmentID));
        }

        private static TreeViewItem CreateNode(Department department, List<Department> departments, string sSelectedID)
        {
            TreeViewItem item = new TreeViewItem { Header = department.DEPT_Name, Tag = department.DEPT_NO, IsExpanded = true };
            item.IsSelected = department.DEPT_NO.ToString() == sSelectedID;
            foreach (Department child in departments.Where(d => d.ParentID == department.DEPT_NO && d.DEPT_NO != department.DEPT_NO))
                item.Items.Add(CreateNode(child, departments, sSelectedID));
            return item;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!(tvDepartment.SelectedItem is TreeViewItem item))
                return;

            string sName = item.Header.ToString();
            if (target is TextBox textBox)
                textBox.Text = sName;
            else if (target is DevExpress.Xpf.Editors.TextEdit textEdit)
                textEdit.Text = sName;
            if (target != null)
                target.Tag = item.Tag;
            if (sMode == "mgmt" && pnlUser.objUser != null)
                pnlUser.objUser.iDepartment = (int)item.Tag;
            else if (MainWindow.selectedNode?.Tag is object[] tag && tag.Length > 1)
            {
                tag[0] = item.Tag;
                tag[1] = sName;
            }
            DialogResult = true;
        }
    }
}

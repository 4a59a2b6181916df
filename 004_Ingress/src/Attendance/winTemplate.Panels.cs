using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.Attendance
{
    // The window's fields and small members that its pieces use and no piece declares: the
    // option panel of each template kind, the edit and rename flags, the tree's context menus.
    public partial class winTemplate
    {
        private pnlTemplateList UM5HM29J1Ca;
        private pnlTemplateDetails2 TDPHM7pUdBF;
        private pnlTemplatePayroll z04HMZyQvZR;
        private pnlTemplatePayrollWc7 t4aHMxqyfP9;
        private pnlTemplatePayrollSQL HxIHMoRurF3;
        private Payroll.pnlTemplatePayrollMillion qibHMeZfkIp;
        private pnlTemplatePayrollGarlero PQRHMWHHIN1;
        private pnlTemplatePayrollUSA KGxHMCnHuVx;
        private pnlTemplatePayrollUnipay xYwHMnN7LuM;
        private pnlTemplatePayrollMyob g0fHMjqLGJD;
        private pnlTemplatePayrollReckon d8tHMwQs8ML;
        private pnlTemplatePayrollDatev NstHMDhX9Yv;
        private pnlTemplatePayrollPastel s5IHMT5niuE;
        private pnlTemplatePayrollVip vW5HMhu0B51;

        /// <summary>True while the window's controls are in edit mode.</summary>
        private bool mymHM3Nt9Iu;
        /// <summary>True while a tree node is being renamed in place.</summary>
        private bool kIhHMLKZ2ce;
        /// <summary>The id (Tag[0]) of the selected tree node.</summary>
        private int CGFHMtF5yet;

        // Context menus of the nodes that TemplateItemAdd and PopulateTemplateTreeView create.
        private ContextMenu cyOHM8j9SwZ => cmnuTemplate;
        private ContextMenu a7YHMSKNKlk => cmnuPayroll;
        private ContextMenu oNkHMKNecTg => cmnuTimeCalculation;
        private ContextMenu DLDHM955STJ => cmnuPayrollGroup;

        private const string probModule = "Ingress.Attendance.winTemplate";

        /// <summary>The payroll group node, top-level item 1.</summary>
        private TreeViewItem stviPayrollGroup;

        private void CreatePayrollTreeView()
        {
            stviPayrollGroup = clsFuncs.CreateTreeViewItem(clsFuncs.PopulateMultilangual("Payroll"), string.Empty, false, false);
            stviPayrollGroup.Tag = new object[] { 0, clsFuncs.PopulateMultilangual("Payroll"), "", "Payroll", 0 };
            stviPayrollGroup.ContextMenu = cmnuPayrollGroup;
            TemplateTreeView.Items.Add(stviPayrollGroup);
            stviPayrollGroup.IsExpanded = true;
        }

        /// <summary>Adds the node of one payroll export at the top level, after the template and payroll
        /// groups, where CallTreeView's index (the payroll windows' Configure) selects it.</summary>
        private void SetPayrollTemplateSubTreeView(string sPayroll)
        {
            TreeViewItem stviPayroll = clsFuncs.CreateTreeViewItem(clsFuncs.PopulateMultilangual(sPayroll), string.Empty, false, false);
            stviPayroll.Tag = new object[] { 0, sPayroll, "", sPayroll, 0 };
            stviPayroll.ContextMenu = cmnuPayrollGroup;
            TemplateTreeView.Items.Add(stviPayroll);
        }

        private void OnContextMenuItemClick(object sender, RoutedEventArgs e)
        {
            CallTreeView(true, 0);
        }

        private void cmnuAdd_Click(object sender, RoutedEventArgs e)
        {
            TemplateItemAdd();
        }

        private void cmnuDelete_Click(object sender, RoutedEventArgs e)
        {
            TemplateItemRemove();
        }

        private void cmnuRename_Click(object sender, RoutedEventArgs e)
        {
            EditTemplate(true);
        }

        /// <summary>Starts (true) or ends and saves (false) the in-place rename of the selected node.</summary>
        private void RefreshDetails(bool isEdit)
        {
            EditTemplate(isEdit);
        }

        /// <summary>Abandons the in-place rename.</summary>
        private void ResetTreeView()
        {
            CancelEditTemplate();
        }

        /// <summary>Makes the selected node the current one (selected and in view) or lets it go.</summary>
        private void NodeSelect(bool isSelected)
        {
            mySelectedItem.IsSelected = isSelected;
            if (isSelected) mySelectedItem.BringIntoView();
        }

        /// <summary>Leaves (false) or enters (true) the rename of the current node.</summary>
        private void GoTreeActive(bool isActive)
        {
            if (isActive) EditTemplate(true);
            else EditTemplate(false);
        }

        /// <summary>Shows the template list of the selected group.</summary>
        private void CallTemplateSummaryPanel()
        {
            ShowTemplateListPanel();
        }

        /// <summary>Adds a new template under the selected group; false when nothing was added.</summary>
        private bool LoadAddNewFromBlank()
        {
            TreeViewItem group = mySelectedItem;
            TemplateItemAdd();
            return mySelectedItem != group;
        }

        /// <summary>
        /// Saves the selected template: its name and export path, then the options of the panel
        /// shown (each panel kind has its own save), and leaves edit mode.
        /// </summary>
        private void SaveUI()
        {
            saveNewNameTemplate();
            UpdateExportTemplate();
            object panel = stackPanel1.Children.Count > 0 ? stackPanel1.Children[0] : null;
            if (panel == null) return;
            if (panel == t4aHMxqyfP9) btnUpdate_Click();
            else if (panel == HxIHMoRurF3) btnUpdate_Click_SQL();
            else if (panel == qibHMeZfkIp) btnUpdate_Click_Million();
            else if (panel == xYwHMnN7LuM) SaveUnipayTemplate();
            else if (panel == g0fHMjqLGJD) SaveMyobTemplate();
            else if (panel == d8tHMwQs8ML) SaveReckonTemplate();
            else if (panel == PQRHMWHHIN1) SaveGarleroPayrollSettings();
            else if (panel == s5IHMT5niuE) SavePastelPayrollSettings();
            else if (panel == vW5HMhu0B51) SaveVipPayrollSettings();
            else if (panel == KGxHMCnHuVx) SavePayrollTemplate();
            else if (panel == TDPHM7pUdBF) SaveSelectedFields();
            ReloadDetailsEnabled(false);
            EnabledController(false);
            mymHM3Nt9Iu = false;
            SystemSettings.IsEditState = false;
        }

        private void Save()
        {
            SaveUI();
        }

        /// <summary>Deletes the selected template and its node.</summary>
        private void DeleteTemplateTreeView()
        {
            TemplateItemRemove();
        }

        /// <summary>Selects the child of a group node whose id (Tag[0]) is sID.</summary>
        private static void SelectTemplateNode(TreeViewItem group, string sID)
        {
            group.IsExpanded = true;
            TreeViewItem child = group.Items.OfType<TreeViewItem>().FirstOrDefault(i => ((object[])i.Tag)[0].ToString() == sID);
            (child ?? group).IsSelected = true;
        }

        /// <summary>True when no sibling of the node already has this name.</summary>
        private static bool IsNewTemplateName(TreeViewItem item, string sName)
        {
            ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(item);
            if (parent == null) return true;
            return !parent.Items.OfType<TreeViewItem>().Any(i => i != item && ((object[])i.Tag)[1].ToString().Trim() == sName);
        }
    }
}

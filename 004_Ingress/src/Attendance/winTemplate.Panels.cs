using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.Attendance
{
    // The window's fields and small members that its pieces use and no piece declares: the
    // option panel of each template kind, the edit and rename flags.
    public partial class winTemplate
    {
        private pnlTemplateList ucTemplateList;
        private pnlTemplateDetails2 ucTemplateDetails;
        private pnlTemplatePayroll ucPayroll;
        private pnlTemplatePayrollWc7 ucPayrollWc7;
        private pnlTemplatePayrollSQL ucPayrollSQL;
        private Payroll.pnlTemplatePayrollMillion ucPayrollMillion;
        private pnlTemplatePayrollGarlero ucPayrollGarlero;
        private pnlTemplatePayrollUSA ucPayrollUSA;
        private pnlTemplatePayrollUnipay ucPayrollUnipay;
        private pnlTemplatePayrollMyob ucPayrollMyob;
        private pnlTemplatePayrollReckon ucPayrollReckon;
        private pnlTemplatePayrollDatev ucPayrollDatev;
        private pnlTemplatePayrollPastel ucPayrollPastel;
        private pnlTemplatePayrollVip ucPayrollVip;

        /// <summary>True while the window's controls are in edit mode.</summary>
        private bool isEditMode;
        /// <summary>True while a tree node is being renamed in place.</summary>
        private bool isRenaming;
        /// <summary>The id (Tag[0]) of the selected tree node.</summary>
        private int iSelectedTemplateID;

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
            if (panel == ucPayrollWc7) btnUpdate_Click();
            else if (panel == ucPayrollSQL) btnUpdate_Click_SQL();
            else if (panel == ucPayrollMillion) btnUpdate_Click_Million();
            else if (panel == ucPayrollUnipay) SaveUnipayTemplate();
            else if (panel == ucPayrollMyob) SaveMyobTemplate();
            else if (panel == ucPayrollReckon) SaveReckonTemplate();
            else if (panel == ucPayrollGarlero) SaveGarleroPayrollSettings();
            else if (panel == ucPayrollPastel) SavePastelPayrollSettings();
            else if (panel == ucPayrollVip) SaveVipPayrollSettings();
            else if (panel == ucPayrollUSA) SavePayrollTemplate();
            else if (panel == ucTemplateDetails) SaveSelectedFields();
            ReloadDetailsEnabled(false);
            EnabledController(false);
            isEditMode = false;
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

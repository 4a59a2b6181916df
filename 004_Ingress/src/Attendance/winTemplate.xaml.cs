/*
 * Builds a setup window that shows attendance templates and payroll templates in one tree, with a
 * right-click menu for each kind of node. The constructor localises the captions, builds the six
 * context menus, then fills the tree. The menus must exist first, because building the tree
 * attaches them to the nodes. CallTreeView clears and rebuilds the tree and recreates the panel
 * objects, choosing payroll entries from SystemSettings.CountryName and
 * SystemSettings.DefaultPayroll. Each node carries its identity in a Tag array, and some selection
 * state is kept in static fields shared by every instance of the window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AppLib.lib;
using AppLib.IngressLib;
using System.Data.SqlClient;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;

namespace Ingress.Attendance
{
    public partial class winTemplate : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// One panel field per payroll system. CallTreeView assigns only the ones that match the
        /// configured country, so the others stay null after the first build, or keep the instance
        /// from an earlier rebuild.
        /// </summary>
        pnlTemplateList pnlTemplateList;
        pnlTemplateDetails2 pnlTemplateDetails;
        pnlTemplatePayroll pnlTemplatePayrollSoftland;
        pnlTemplatePayrollUSA pnlTemplatePayrollUSAPayroll;
        pnlTemplatePayrollWc7 pnlTemplatePayrollWc7;
        pnlTemplatePayrollUnipay pnlTemplatePayrollUnipay;
        pnlTemplatePayrollMyob pnlTemplatePayrollMyob;
        pnlTemplatePayrollReckon pnlTemplatePayrollReckon;
        pnlTemplatePayrollSQL pnlTemplatePayrollSQL;
        pnlTemplatePayrollDatev pnlTemplatePayrollDatev;
        Payroll.pnlTemplatePayrollMillion pnlTemplatePayrollMillion;
        pnlTemplatePayrollGarlero pnlTemplatePayrollGarlero;
        pnlTemplatePayrollPastel pnlTemplatePayrollPastel;
        pnlTemplatePayrollVip pnlTemplatePayrollVip;
        bool mblnRefreshTabOneAccessTime = false;
        bool mblnRefreshTablWorkTimeCalculation = false;
        /// <summary>
        /// Static, so this item and the static indexes below are shared by every instance of this
        /// window and outlive any one of them; the item starts as an empty TreeViewItem rather than
        /// null.
        /// </summary>
        public static TreeViewItem mySelectedItem = new TreeViewItem();
        public TreeViewItem mySelectedOldItem = new TreeViewItem();
        public static int mySelectedIndex;
        private int mintTreeView = 0;
        public string sStatus = string.Empty;
        public static int mySelectedTabIndex;
        /// <summary>
        /// Each menu is built once per window and reused on every rebuild. One menu object is
        /// attached to every node of its kind, so changing an item here changes it for all those
        /// nodes.
        /// </summary>
        private ContextMenu cmnuTemplateGroup;
        private ContextMenu cmnuTemplate;
        private ContextMenu cmnuTimeCalculationGroup;
        private ContextMenu cmnuTimeCalculation;
        private ContextMenu cmnuPayrollGroup;
        private ContextMenu cmnuPayroll;
        /// <summary>
        /// Override winTemplate Constructor
        /// </summary>
        /// <param name="iSelectedTreeViewItem">tree View Item selected</param>
        public winTemplate(int iSelectedTreeViewItem)
        {
            // Must run first, since the calls below use controls declared in the XAML, such as
            // TemplateTreeView and the buttons.
            InitializeComponent();
            Helpers.AppHelper.InitializeWindow(this);
            DataContext = MainWindow.objMainWindow; // set theme color
            PopulateMultilangual();
            // Menus are built before CallTreeView because CreateTemplateTreeView assigns
            // cmnuTemplateGroup and cmnuTemplate to nodes; if the menus were built later, those
            // fields would still be null when assigned.
            CreateContextMenuStrip();
            // Passing 0 skips the index-based selection in CallTreeView, so the Template group is
            // selected only through isSelected being true.
            CallTreeView(true, iSelectedTreeViewItem);
        }
        /// <summary>
        /// Populate Multiligual type label in the window.
        /// </summary>
        private void PopulateMultilangual()
        {
            // Each caption is passed through clsFuncs.PopulateMultilangual with its English text,
            // including the breadcrumb path in the title.
            Title = clsFuncs.PopulateMultilangual("Templates - [Setup » Configuration » Attendance Management » Templates]");
            groupBox1.Header = clsFuncs.PopulateMultilangual("Template List");
            btnAddTemplate.Content = clsFuncs.PopulateMultilangual("Add");
            btnRemoveTemplate.Content = clsFuncs.PopulateMultilangual("Remove");
            btnAddtoScheduler.Content = clsFuncs.PopulateMultilangual("Add to Scheduler");
            btnEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnApply.Content = clsFuncs.PopulateMultilangual("Save");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            btnClose.Content = clsFuncs.PopulateMultilangual("Close");
            btnAddtoScheduler.Content = clsFuncs.PopulateMultilangual("Add to Scheduler");
        }
        /// <summary>
        /// Create context menu strip for each type
        /// </summary>
        private void CreateContextMenuStrip()
        {
            // Group menus hold Add, Cut, a separator, Paste and Refresh; item menus hold Cut,
            // Delete, a separator, Rename and Refresh. The template, time calculation and payroll
            // sections share the same Add, Delete and Rename handlers and differ only by the
            // UserPrivilege constant passed with each item.
            MenuItem cmnuTemplateGroupAdd = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Add"), cmnuAdd_Click, UserPrivilege.Attendance.TemplateConfiguration_TemplateDetails_Add);
            MenuItem cmnuTemplateGroupCut = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Cut"), false);
            MenuItem cmnuTemplateGroupPaste = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Paste"), false);
            // Every Refresh item in all six menus goes to OnContextMenuItemClick and is given true
            // instead of a privilege constant, unlike Add, Delete and Rename.
            MenuItem cmnuTemplateGroupRefresh = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Refresh"), OnContextMenuItemClick, true);

            cmnuTemplateGroup = new ContextMenu();
            cmnuTemplateGroup.Items.Add(cmnuTemplateGroupAdd);
            cmnuTemplateGroup.Items.Add(cmnuTemplateGroupCut);
            cmnuTemplateGroup.Items.Add(new Separator());
            cmnuTemplateGroup.Items.Add(cmnuTemplateGroupPaste);
            cmnuTemplateGroup.Items.Add(cmnuTemplateGroupRefresh);

            MenuItem cmnuTemplateCut = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Cut"), false);
            MenuItem cmnuTemplateDelete = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Delete"), cmnuDelete_Click, UserPrivilege.Attendance.TemplateConfiguration_TemplateDetails_Delete);
            MenuItem cmnuTemplateRename = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Rename"), cmnuRename_Click, UserPrivilege.Attendance.TemplateConfiguration_TemplateDetails_Edit);
            MenuItem cmnuTemplateRefresh = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Refresh"), OnContextMenuItemClick, true);

            cmnuTemplate = new ContextMenu();
            cmnuTemplate.Items.Add(cmnuTemplateCut);
            cmnuTemplate.Items.Add(cmnuTemplateDelete);
            cmnuTemplate.Items.Add(new Separator());
            cmnuTemplate.Items.Add(cmnuTemplateRename);
            cmnuTemplate.Items.Add(cmnuTemplateRefresh);

            // Time calculation menus repeat the template layout but pass the TemplateSummary
            // privileges.
            MenuItem cmnuTimeCalculationGroupAdd = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Add"), cmnuAdd_Click, UserPrivilege.Attendance.TemplateConfiguration_TemplateSummary_Add);
            MenuItem cmnuTimeCalculationGroupCut = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Cut"), false);
            MenuItem cmnuTimeCalculationGroupPaste = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Paste"), false);
            MenuItem cmnuTimeCalculationGroupRefresh = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Refresh"), OnContextMenuItemClick, true);

            cmnuTimeCalculationGroup = new ContextMenu();
            cmnuTimeCalculationGroup.Items.Add(cmnuTimeCalculationGroupAdd);
            cmnuTimeCalculationGroup.Items.Add(cmnuTimeCalculationGroupCut);
            cmnuTimeCalculationGroup.Items.Add(new Separator());
            cmnuTimeCalculationGroup.Items.Add(cmnuTimeCalculationGroupPaste);
            cmnuTimeCalculationGroup.Items.Add(cmnuTimeCalculationGroupRefresh);

            MenuItem cmnuTimeCalculationCut = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Cut"), false);
            MenuItem cmnuTimeCalculationDelete = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Delete"), cmnuDelete_Click, UserPrivilege.Attendance.TemplateConfiguration_TemplateSummary_Delete);
            MenuItem cmnuTimeCalculationRename = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Rename"), cmnuRename_Click, UserPrivilege.Attendance.TemplateConfiguration_TemplateSummary_Edit);
            MenuItem cmnuTimeCalculationRefresh = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Refresh"), OnContextMenuItemClick, true);

            cmnuTimeCalculation = new ContextMenu();
            cmnuTimeCalculation.Items.Add(cmnuTimeCalculationCut);
            cmnuTimeCalculation.Items.Add(cmnuTimeCalculationDelete);
            cmnuTimeCalculation.Items.Add(new Separator());
            cmnuTimeCalculation.Items.Add(cmnuTimeCalculationRename);
            cmnuTimeCalculation.Items.Add(cmnuTimeCalculationRefresh);

            // Payroll menus repeat the same layout with the Payroll privileges.
            MenuItem cmnuPayrollGroupAdd = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Add"), cmnuAdd_Click, UserPrivilege.Attendance.TemplateConfiguration_Payroll_Add);
            MenuItem cmnuPayrollGroupCut = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Cut"), false);
            MenuItem cmnuPayrollGroupPaste = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Paste"), false);
            MenuItem cmnuPayrollGroupRefresh = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Refresh"), OnContextMenuItemClick, true);

            cmnuPayrollGroup = new ContextMenu();
            cmnuPayrollGroup.Items.Add(cmnuPayrollGroupAdd);
            cmnuPayrollGroup.Items.Add(cmnuPayrollGroupCut);
            cmnuPayrollGroup.Items.Add(new Separator());
            cmnuPayrollGroup.Items.Add(cmnuPayrollGroupPaste);
            cmnuPayrollGroup.Items.Add(cmnuPayrollGroupRefresh);

            MenuItem cmnuPayrollCut = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Cut"), false);
            MenuItem cmnuPayrollDelete = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Delete"), cmnuDelete_Click, UserPrivilege.Attendance.TemplateConfiguration_Payroll_Delete);
            MenuItem cmnuPayrollRename = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Rename"), cmnuRename_Click, UserPrivilege.Attendance.TemplateConfiguration_Payroll_Edit);
            MenuItem cmnuPayrollRefresh = clsFuncs.CreateMenuItem(clsFuncs.PopulateMultilangual("Refresh"), OnContextMenuItemClick, true);

            cmnuPayroll = new ContextMenu();
            cmnuPayroll.Items.Add(cmnuPayrollCut);
            cmnuPayroll.Items.Add(cmnuPayrollDelete);
            cmnuPayroll.Items.Add(new Separator());
            cmnuPayroll.Items.Add(cmnuPayrollRename);
            cmnuPayroll.Items.Add(cmnuPayrollRefresh);
        }

        /// <summary>
        /// Call Tree view
        /// </summary>
        /// <param name="isSelected">Boolean (true/false)</param>
        /// <param name="iSelected">Index of the tree view item to select</param>
        public void CallTreeView(bool isSelected, int iSelected)
        {
            // Clearing first lets this method be called again to rebuild the tree; without it a
            // second call would append a second Template group.
            TemplateTreeView.Items.Clear();
            // The details panel is replaced on every call, so a rebuild discards any earlier
            // instance.
            pnlTemplateDetails = new pnlTemplateDetails2();
            // The Template group is added first, so it is top-level item 0 whenever it builds
            // without error; the payroll part follows it.
            CreateTemplateTreeView(isSelected);
            CreatePayrollTreeView();
            // Panels are created only for the configured country; a country not listed here gets
            // no payroll panels and no sub-entries from this switch.
            switch (SystemSettings.CountryName)
            {
                // Malaysia and Singapore fall through to the same case, and both get the Payroll
                // USA entry.
                case "Malaysia":
                case "Singapore":
                    pnlTemplatePayrollUSAPayroll = new pnlTemplatePayrollUSA();
                    SetPayrollTemplateSubTreeView("Payroll USA");
                    break;
                case "Philippines":
                    // All five Philippine panels are created whatever DefaultPayroll holds, even
                    // when only one of their entries, or none, is listed below.
                    pnlTemplatePayrollSoftland = new pnlTemplatePayroll();
                    pnlTemplatePayrollWc7 = new pnlTemplatePayrollWc7();
                    pnlTemplatePayrollSQL = new pnlTemplatePayrollSQL();
                    pnlTemplatePayrollMillion = new Payroll.pnlTemplatePayrollMillion();
                    pnlTemplatePayrollGarlero = new pnlTemplatePayrollGarlero();
                    switch (SystemSettings.DefaultPayroll)
                    {
                        // DefaultPayroll 0 lists all five Philippine entries, and 1, 2, 3, 6 and 9
                        // list one entry each. Any other value, for example 5, lists "Total
                        // Attendance". Neither that entry nor GENERIC has a panel created above.
                        case 0:// softland 
                            SetPayrollTemplateSubTreeView("Softland");
                            SetPayrollTemplateSubTreeView("Softland WC7");
                            SetPayrollTemplateSubTreeView("Microsoft SQL Server");
                            SetPayrollTemplateSubTreeView("MILLION Standard");
                            SetPayrollTemplateSubTreeView("GARLERO");
                            break;
                        case 1: // Softland WC 7
                            SetPayrollTemplateSubTreeView("Softland WC7");
                            break;
                        case 2: // sql
                            SetPayrollTemplateSubTreeView("Microsoft SQL Server");
                            break;
                        case 3: // MILLION
                            SetPayrollTemplateSubTreeView("MILLION Standard");
                            break;
                        case 6: // GARLERO
                            SetPayrollTemplateSubTreeView("GARLERO");
                            break;
                        case 9: // GENERIC
                            SetPayrollTemplateSubTreeView("GENERIC");
                            break;
                        default: // TA
                            SetPayrollTemplateSubTreeView("Total Attendance");
                            break;
                    }
                    break;
                case "Indonesia":
                    // For Indonesia, 0 lists Unipay and MYOB, 4 lists MYOB and 7 lists Ms Excel,
                    // which has no panel created here. Any other value falls back to Unipay.
                    pnlTemplatePayrollUnipay = new pnlTemplatePayrollUnipay();
                    pnlTemplatePayrollMyob = new pnlTemplatePayrollMyob();
                    switch (SystemSettings.DefaultPayroll)
                    {
                        case 0: // Unipay
                            SetPayrollTemplateSubTreeView("Unipay Payroll");
                            SetPayrollTemplateSubTreeView("MYOB");
                            break;
                        case 7: // Excel
                            SetPayrollTemplateSubTreeView("Ms Excel");
                            break;
                        case 4:// MYOB
                            SetPayrollTemplateSubTreeView("MYOB");
                            break;
                        default: // Unipay
                            SetPayrollTemplateSubTreeView("Unipay Payroll");
                            break;
                    }
                    break;
                case "New Zealand":
                    pnlTemplatePayrollReckon = new pnlTemplatePayrollReckon();
                    SetPayrollTemplateSubTreeView("Reckon");
                    break;
                case "South Africa":
                    // South Africa uses the same MILLION panel type as the Philippines, assigned
                    // to the same field.
                    pnlTemplatePayrollMillion = new Payroll.pnlTemplatePayrollMillion();
                    SetPayrollTemplateSubTreeView("MILLION Standard");
                    break;
                case "India":
                    pnlTemplatePayrollVip = new pnlTemplatePayrollVip();
                    pnlTemplatePayrollPastel = new pnlTemplatePayrollPastel();
                    // There is no default branch here. A DefaultPayroll other than 0, 10 or 11
                    // adds neither VIP nor Pastel, although both panels are still created.
                    switch (SystemSettings.DefaultPayroll)
                    {
                        case 0: // VIP & Pastel
                            SetPayrollTemplateSubTreeView("VIP");
                            SetPayrollTemplateSubTreeView("Pastel");
                            break;
                        case 10: // VIP
                            SetPayrollTemplateSubTreeView("VIP");
                            break;
                        case 11:// Pastel
                            SetPayrollTemplateSubTreeView("Pastel");
                            break;
                        
                    }
                    break;
            }
            // 0 is skipped because top-level item 0 is the Template group, whose selection depends
            // on isSelected. Any other value selects that top-level item directly; for example, 1
            // selects the second top-level item, the first one added after the Template group. The
            // value must be below the number of top-level items, because the indexer throws
            // otherwise and nothing here catches it.
            if (iSelected != 0)
            {
                TreeViewItem stvi = TemplateTreeView.Items[iSelected] as TreeViewItem;
                stvi.IsSelected = true;
            }
        }
        /// <summary>
        /// Create Template tree view with every single template
        /// </summary>
        /// <param name="isSelected">Boolean</param>
        private void CreateTemplateTreeView(bool isSelected)
        {
            try
            {
                // The DataTable is disposed when this block ends, so every row is read inside it.
                using (DataTable dtblTemplateGroup = clsSQL.ExportAttn_GetTemplate_Check(string.Empty, "Template"))
                {
                    TreeViewItem stviTemplateGroup = clsFuncs.CreateTreeViewItem(clsFuncs.PopulateMultilangual("Template"), string.Empty, false, false);
                    // The group Tag uses id 0 and has a fifth element, the template count, which
                    // child Tags lack. Code reading a Tag can tell the group by id 0 or by
                    // "Template" at index 3, where children hold "General".
                    stviTemplateGroup.Tag = new object[] { 0, clsFuncs.PopulateMultilangual("Summary"), "", "Template", dtblTemplateGroup.Rows.Count };
                    stviTemplateGroup.ContextMenu = cmnuTemplateGroup;
                    // The container style is set on the tree before the group is added, so the
                    // group node takes it too.
                    TemplateTreeView.ItemContainerStyle = this.FindResource(LibProperties.TreeViewItemContainerStyle) as Style;
                    TemplateTreeView.Items.Add(stviTemplateGroup);
                    // The helper is given the row count before any child is added. With zero rows
                    // the loop below adds nothing.
                    clsFuncs.AddEmptyTreeviewItem(stviTemplateGroup, dtblTemplateGroup.Rows.Count, "WithoutChild");
                    foreach (DataRow dtblTemplateGroupRow in dtblTemplateGroup.Rows)
                    {
                        TreeViewItem stviTemplateGroupChild = clsFuncs.CreateTreeViewItem(dtblTemplateGroupRow["TemplateName"].ToString(), string.Empty, false, false);
                        // Each child Tag holds the row's SQLID, converted with clsCommon.ToInt,
                        // and its Type text, so a template's database id travels with its node for
                        // the menu handlers to use.
                        stviTemplateGroupChild.Tag = new object[] { clsCommon.ToInt(dtblTemplateGroupRow["SQLID"]), dtblTemplateGroupRow["Type"].ToString(), "", "General" };
                        stviTemplateGroupChild.ContextMenu = cmnuTemplate;
                        stviTemplateGroup.ItemContainerStyle = this.FindResource(LibProperties.TreeViewItemContainerStyle) as Style;
                        stviTemplateGroup.Items.Add(stviTemplateGroupChild);
                    }
                    // Expanded so the templates show without a click. Selection happens only when
                    // isSelected is true, so CallTreeView(false, 0) leaves nothing selected.
                    stviTemplateGroup.IsExpanded = true;
                    if (isSelected) //IsSelected == true
                        stviTemplateGroup.IsSelected = true;
                }
            }
            catch (Exception e)
            {
                // Any failure while reading or building is logged and swallowed, so the window
                // still opens with the Template group missing or partly filled. If the group was
                // never added, the top-level indexes shift, and index 0 becomes whatever the
                // payroll part added first.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance.winTemplate.cs", "CreatePayrollTreeView1", e.ToString());
            }
        }
    }
}

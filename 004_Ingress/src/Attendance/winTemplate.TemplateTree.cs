using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Ingress;
using Ingress.Attendance;
using Ingress.Attendance.Payroll;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winTemplate.xaml
    /// </summary>
    public partial class winTemplate : DevExpress.Xpf.Core.DXWindow
    {
        #region Populate Template Tree View
        private void PopulateTemplateTreeView()
        {
            try
            {
                using (DataTable dt = clsSQL.ExportAttn_GetTemplate_Check(clsSQL.Templates_PayExport, clsSQL.Templates_PayExport_Check))
                {
                    #region Template Treeview
                    TreeViewItem tvItemPayrollExportTemplate = clsFuncs.CreateItem(clsFuncs.PopulateMultilangual("payroll_system"), string.Empty, false,false);
                    // The root Tag holds id 0 and the provider count as a fifth element; provider
                    // Tags hold only four, so code reading index 4 must check the array length
                    // first.
                    tvItemPayrollExportTemplate.Tag = new object[] { 0, clsFuncs.PopulateMultilangual("add_payroll_system"), "", "", dt.Rows.Count };

                    #region Menu of Category
                    tvItemPayrollExportTemplate.ContextMenu = DLDHM955STJ;
                    #endregion

                    TemplateTreeView.ItemContainerStyle = this.FindResource("TreeViewItemPayrollExportTemplateAdmin") as Style;
                    TemplateTreeView.Items.Add(tvItemPayrollExportTemplate);

                    // The provider count is shown on the root item from the same row count stored
                    // in its Tag.
                    clsFuncs.SetHeaderText(tvItemPayrollExportTemplate, dt.Rows.Count, clsFuncs.PopulateMultilangual("payroll_system"));

                    foreach (DataRow dr in dt.Rows)
                    {
                        //Provider
                        TreeViewItem tvItemProvider = clsFuncs.CreateItem(dr["name"].ToString(), string.Empty, false,false);
                        tvItemProvider.Tag = new object[] { clsCommon.ToInt(dr["id"]), dr["name"].ToString(), "", "" };

                        //Menu of Provider
                        tvItemProvider.ContextMenu = oNkHMKNecTg;

                        // This style is set again on every loop pass to the same resource; it
                        // applies only to the children of the root, while line 42 styles the top
                        // level.
                        tvItemPayrollExportTemplate.ItemContainerStyle = this.FindResource("TreeViewItemPayrollExportTemplateDetail") as Style; 
                        tvItemPayrollExportTemplate.Items.Add(tvItemProvider);
                    }

                    // The root starts expanded so providers are visible at once; with no rows it
                    // simply has no children.
                    tvItemPayrollExportTemplate.IsExpanded = true;
                    #endregion
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, so a failed query leaves the tree without the new root
                // item rather than closing the window.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, probModule, System.Reflection.MethodBase.GetCurrentMethod().Name, e.ToString());
            }
        }
        #endregion

        #region Template List Panel
        private void ShowTemplateListPanel()
        {
            Cursor = Cursors.Wait;
            // Clearing first keeps exactly one panel in the stack panel; the new list panel
            // replaces any previous one.
            stackPanel1.Children.Clear();

            UM5HM29J1Ca = new pnlTemplateList(this);
            stackPanel1.Children.Add(UM5HM29J1Ca);
            // The fourth Tag element (index 3) selects the panel; the root item's Tag has an empty
            // string there, so the template list gets an empty key when the root is selected.
            UM5HM29J1Ca.ShowPanel(((object[])mySelectedItem.Tag)[3].ToString());

            Cursor = Cursors.Arrow;
        }
        #endregion

        #region Template Details Panel
        public void CallTemplateDetailPanel()
        {
            // The wait cursor is reset at the end, but an exception from a panel constructor or
            // ShowPanel would leave it set.
            Cursor = Cursors.Wait;
            stackPanel1.Children.Clear();
            
            // Index 3 of the selected item's Tag is the format key. Provider items built in
            // PopulateTemplateTreeView hold an empty string there, so selecting one matches no
            // case and leaves the panel area empty.
            switch (((object[])mySelectedItem.Tag)[3].ToString())
            {
                // Both keys open the same panel in "add_payroll_system" mode; no separate edit
                // mode is passed.
                case "add_payroll_system":
                case "edit_payroll_system":
                    TDPHM7pUdBF = new pnlTemplateDetails2();
                    TDPHM7pUdBF.ShowPanel("add_payroll_system");
                    stackPanel1.Children.Add(TDPHM7pUdBF);
                    break;
                // Each key below must match the stored key exactly, including case, spaces and
                // dots; an unmatched key shows nothing.
                case "Evvinix_Payroll_Sample":
                    z04HMZyQvZR = new pnlTemplatePayroll();
                    z04HMZyQvZR.ShowPanel();
                    stackPanel1.Children.Add(z04HMZyQvZR);
                    break;
                case "Wc7_Payroll_Sample":
                    t4aHMxqyfP9 = new pnlTemplatePayrollWc7();
                    t4aHMxqyfP9.ShowPanel();
                    stackPanel1.Children.Add(t4aHMxqyfP9);
                    break;
                case "Sql_s":
                    HxIHMoRurF3 = new pnlTemplatePayrollSQL();
                    HxIHMoRurF3.ShowPanel();
                    stackPanel1.Children.Add(HxIHMoRurF3);
                    break;
                case "Unipay_Sample":
                    xYwHMnN7LuM = new pnlTemplatePayrollUnipay();
                    xYwHMnN7LuM.ShowPanel();
                    stackPanel1.Children.Add(xYwHMnN7LuM);
                    break;
                case "Million_Payroll_Format":
                    qibHMeZfkIp = new Ingress.Attendance.Payroll.pnlTemplatePayrollMillion();
                    qibHMeZfkIp.ShowPanel();
                    stackPanel1.Children.Add(qibHMeZfkIp);
                    break;
                case "garlero_agency_UBG":
                    PQRHMWHHIN1 = new pnlTemplatePayrollGarlero();
                    PQRHMWHHIN1.ShowPanel();
                    stackPanel1.Children.Add(PQRHMWHHIN1);
                    break;
                case "Usa_BiWeek":
                    KGxHMCnHuVx = new pnlTemplatePayrollUSA();
                    KGxHMCnHuVx.ShowPanel();
                    stackPanel1.Children.Add(KGxHMCnHuVx);
                    break;
                case "Myob_AE":
                    g0fHMjqLGJD = new pnlTemplatePayrollMyob();
                    g0fHMjqLGJD.ShowPanel();
                    stackPanel1.Children.Add(g0fHMjqLGJD);
                    break;

                case "Reckon accounts":
                    d8tHMwQs8ML = new pnlTemplatePayrollReckon();
                    d8tHMwQs8ML.ShowPanel();
                    stackPanel1.Children.Add(d8tHMwQs8ML);
                    break;
                case "Datev_1.0":
                    NstHMDhX9Yv = new pnlTemplatePayrollDatev();
                    NstHMDhX9Yv.ShowPanel();
                    stackPanel1.Children.Add(NstHMDhX9Yv);
                    break;
                case "Pastel_12":
                    s5IHMT5niuE = new pnlTemplatePayrollPastel();
                    s5IHMT5niuE.ShowPanel();
                    stackPanel1.Children.Add(s5IHMT5niuE);
                    break;
                case "VIPOD_MyhrxPayroll":
                    vW5HMhu0B51 = new pnlTemplatePayrollVip();
                    vW5HMhu0B51.ShowPanel();
                    stackPanel1.Children.Add(vW5HMhu0B51);
                    break;
            }

            Cursor = Cursors.Arrow;
        }
        #endregion
    }
}

/*
 * Builds the payroll export template tree and swaps the right-hand panel to match the selected
 * node. PopulateTemplateTreeView loads template rows into one root node with a child per row, and
 * each node carries an object array in its Tag. ShowTemplateListPanel and CallTemplateDetailPanel
 * both read the string at index 3 of mySelectedItem's Tag, clear stackPanel1 and place one newly
 * created panel in it. mySelectedItem must therefore hold an item with such a Tag before either
 * method is called.
 */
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
                // The using disposes the DataTable once the loop has read every row and the tree
                // is built.
                using (DataTable dt = clsSQL.ExportAttn_GetTemplate_Check(clsSQL.Templates_PayExport, clsSQL.Templates_PayExport_Check))
                {
                    #region Template Treeview
                    TreeViewItem tvItemPayrollExportTemplate = clsFuncs.CreateItem(clsFuncs.PopulateMultilangual("payroll_system"), string.Empty, false,false);
                    // The root Tag holds id 0, the localized add label, two empty strings and the
                    // row count at index 4; with three template rows it is {0, label, "", "", 3}.
                    tvItemPayrollExportTemplate.Tag = new object[] { 0, clsFuncs.PopulateMultilangual("add_payroll_system"), "", "", dt.Rows.Count };

                    #region Menu of Category
                    tvItemPayrollExportTemplate.ContextMenu = cmnuPayrollGroup;
                    #endregion

                    TemplateTreeView.ItemContainerStyle = this.FindResource("TreeViewItemPayrollExportTemplateAdmin") as Style;
                    TemplateTreeView.Items.Add(tvItemPayrollExportTemplate);

                    // Called with the row count, so the header reflects how many children the loop
                    // below adds.
                    clsFuncs.SetHeaderText(tvItemPayrollExportTemplate, dt.Rows.Count, clsFuncs.PopulateMultilangual("payroll_system"));

                    foreach (DataRow dr in dt.Rows)
                    {
                        //Provider
                        TreeViewItem tvItemProvider = clsFuncs.CreateItem(dr["name"].ToString(), string.Empty, false,false);
                        // Each child Tag holds the row id as an int, then the name, then empty
                        // strings at indexes 2 and 3, with no count entry.
                        tvItemProvider.Tag = new object[] { clsCommon.ToInt(dr["id"]), dr["name"].ToString(), "", "" };

                        //Menu of Provider
                        tvItemProvider.ContextMenu = cmnuTimeCalculation;

                        // Set inside the loop, so the root's child style is assigned only when dt
                        // has at least one row; later rows set the same style again.
                        tvItemPayrollExportTemplate.ItemContainerStyle = this.FindResource("TreeViewItemPayrollExportTemplateDetail") as Style; 
                        tvItemPayrollExportTemplate.Items.Add(tvItemProvider);
                    }

                    tvItemPayrollExportTemplate.IsExpanded = true;
                    #endregion
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so a failure partway through the loop leaves
                // the root in the tree with only the children added so far.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, probModule, System.Reflection.MethodBase.GetCurrentMethod().Name, e.ToString());
            }
        }
        #endregion

        #region Template List Panel
        private void ShowTemplateListPanel()
        {
            Cursor = Cursors.Wait;
            // Clearing first keeps only one panel in stackPanel1 at a time.
            stackPanel1.Children.Clear();

            ucTemplateList = new pnlTemplateList(this);
            stackPanel1.Children.Add(ucTemplateList);
            // The panel is added before ShowPanel runs, unlike the detail panels below, and it
            // receives the Tag's index-3 string.
            ucTemplateList.ShowPanel(((object[])mySelectedItem.Tag)[3].ToString());

            Cursor = Cursors.Arrow;
        }
        #endregion

        #region Template Details Panel
        public void CallTemplateDetailPanel()
        {
            Cursor = Cursors.Wait;
            stackPanel1.Children.Clear();
            
            // A key with no matching case, such as the empty string the tree builder stores at
            // index 3, leaves stackPanel1 empty after the clear.
            switch (((object[])mySelectedItem.Tag)[3].ToString())
            {
                case "add_payroll_system":
                case "edit_payroll_system":
                    ucTemplateDetails = new pnlTemplateDetails2();
                    // Both the add and edit keys open pnlTemplateDetails2 and pass it the add key.
                    ucTemplateDetails.ShowPanel("add_payroll_system");
                    stackPanel1.Children.Add(ucTemplateDetails);
                    break;
                case "Evvinix_Payroll_Sample":
                    // Each format case builds a new panel, stores it in its own field, and calls
                    // ShowPanel before adding it to the stack panel.
                    ucPayroll = new pnlTemplatePayroll();
                    ucPayroll.ShowPanel();
                    stackPanel1.Children.Add(ucPayroll);
                    break;
                case "Wc7_Payroll_Sample":
                    ucPayrollWc7 = new pnlTemplatePayrollWc7();
                    ucPayrollWc7.ShowPanel();
                    stackPanel1.Children.Add(ucPayrollWc7);
                    break;
                case "Sql_s":
                    ucPayrollSQL = new pnlTemplatePayrollSQL();
                    ucPayrollSQL.ShowPanel();
                    stackPanel1.Children.Add(ucPayrollSQL);
                    break;
                case "Unipay_Sample":
                    ucPayrollUnipay = new pnlTemplatePayrollUnipay();
                    ucPayrollUnipay.ShowPanel();
                    stackPanel1.Children.Add(ucPayrollUnipay);
                    break;
                case "Million_Payroll_Format":
                    ucPayrollMillion = new Ingress.Attendance.Payroll.pnlTemplatePayrollMillion();
                    ucPayrollMillion.ShowPanel();
                    stackPanel1.Children.Add(ucPayrollMillion);
                    break;
                case "garlero_agency_UBG":
                    ucPayrollGarlero = new pnlTemplatePayrollGarlero();
                    ucPayrollGarlero.ShowPanel();
                    stackPanel1.Children.Add(ucPayrollGarlero);
                    break;
                case "Usa_BiWeek":
                    ucPayrollUSA = new pnlTemplatePayrollUSA();
                    ucPayrollUSA.ShowPanel();
                    stackPanel1.Children.Add(ucPayrollUSA);
                    break;
                case "Myob_AE":
                    ucPayrollMyob = new pnlTemplatePayrollMyob();
                    ucPayrollMyob.ShowPanel();
                    stackPanel1.Children.Add(ucPayrollMyob);
                    break;

                case "Reckon accounts":
                    ucPayrollReckon = new pnlTemplatePayrollReckon();
                    ucPayrollReckon.ShowPanel();
                    stackPanel1.Children.Add(ucPayrollReckon);
                    break;
                case "Datev_1.0":
                    ucPayrollDatev = new pnlTemplatePayrollDatev();
                    ucPayrollDatev.ShowPanel();
                    stackPanel1.Children.Add(ucPayrollDatev);
                    break;
                case "Pastel_12":
                    ucPayrollPastel = new pnlTemplatePayrollPastel();
                    ucPayrollPastel.ShowPanel();
                    stackPanel1.Children.Add(ucPayrollPastel);
                    break;
                case "VIPOD_MyhrxPayroll":
                    ucPayrollVip = new pnlTemplatePayrollVip();
                    ucPayrollVip.ShowPanel();
                    stackPanel1.Children.Add(ucPayrollVip);
                    break;
            }

            Cursor = Cursors.Arrow;
        }
        #endregion
    }
}

/*
 * Displays one US payroll export template's stored settings in this panel's controls and lets the
 * path be picked with a save-file dialog. The template id comes either from the selected item's
 * Tag or from a double-click, and dspShowPanel then reloads everything: the template name, then
 * every ObjPayrollUSA property by reflection from the StoredNames map, then the controls. The
 * loaded name, path and objPayroll stay in public fields so winTemplate can compare them with the
 * controls later. EnabledController switches every control in the panel's logical tree on or off.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.model;
using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    /// <summary>
    /// The settings of a US payroll export template, as the template window shows and saves them
    /// (winTemplate.SavePayrollTemplate compares the controls with objPayroll, the values loaded).
    /// </summary>
    public partial class pnlTemplatePayrollUSA : UserControl
    {
        /// <summary>
        /// Id of the template being shown; it is set before each reload and passed as a string to
        /// both queries.
        /// </summary>
        public int lstrTemplateID = 0;
        public string sTargetID = string.Empty;
        /// <summary>
        /// Name and path as loaded, kept separately from the text boxes so later edits can be
        /// detected against them.
        /// </summary>
        public string sName_old = string.Empty;
        public string sPath_old = string.Empty;
        /// <summary>
        /// Replaced on every reload so values from a previously shown template never carry over.
        /// </summary>
        public ObjPayrollUSA objPayroll = new ObjPayrollUSA();

        /// <summary>
        /// The combo lists are fixed here once; cboExportType is later selected by index, so "CSV"
        /// is 0 and "TXT" is 1.
        /// </summary>
        public pnlTemplatePayrollUSA()
        {
            InitializeComponent();
            cboExportType.ItemsSource = new[] { "CSV", "TXT" };
            cboSortOrder.ItemsSource = new[] { "UserID", "Name", "Department" };
            cboPayPeriod.ItemsSource = new[] { "Weekly", "BiWeekly", "SemiMonthly", "Monthly" };
            cboSalaryColumn.ItemsSource = new[] { "1", "2", "3" };
        }

        public void ShowPanel()
        {
            // Tag must be an object array whose first element is the template id; any other Tag
            // throws an exception here.
            lstrTemplateID = clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);
            dspShowPanel();
        }

        public void ShowPanelByDoubleClick(int idTemplate)
        {
            lstrTemplateID = idTemplate;
            dspShowPanel();
        }

        /// <summary>
        /// Any exception is logged and the remaining controls keep whatever they showed before.
        /// </summary>
        private void dspShowPanel()
        {
            try
            {
                groupBox.Header = clsFuncs.PopulateMultilangual("Payroll USA");
                btnPath.Content = clsFuncs.PopulateMultilangual("Browse");
                objPayroll = new ObjPayrollUSA();
                using (DataTable dtTemplate = clsSQL.ExportAttn_Template_Get(lstrTemplateID.ToString()))
                {
                    // When no template row comes back, txtName and sName_old keep their earlier
                    // values, while sTargetID is still set.
                    if (dtTemplate != null && dtTemplate.Rows.Count > 0)
                        txtName.Text = sName_old = dtTemplate.Rows[0]["TemplateName"].ToString();
                    sTargetID = lstrTemplateID.ToString();
                }
                using (DataTable dt = clsSQL.ExportAttn_USPayroll_Get(lstrTemplateID.ToString()))
                {
                    // StoredNames maps property names to column names; each property gets the
                    // column's text, or an empty string when there is no row or no such column. A
                    // key with no matching property makes GetProperty return null, and the call
                    // throws.
                    foreach (var setting in ObjPayrollUSA.StoredNames)
                        typeof(ObjPayrollUSA).GetProperty(setting.Key).SetValue(objPayroll,
                            dt != null && dt.Rows.Count > 0 && dt.Columns.Contains(setting.Value) ? dt.Rows[0][setting.Value].ToString() : string.Empty);
                    // The path comes from a "Path" column of the same result, kept in both the
                    // text box and sPath_old.
                    txtPath.Text = sPath_old = dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("Path") ? dt.Rows[0]["Path"].ToString() : string.Empty;
                }

                // The stored export type is used as a list index; anything below zero becomes 0,
                // so "1" selects TXT. A value above 1 does not exist in the list.
                cboExportType.SelectedIndex = Math.Max(0, clsCommon.ToInt(objPayroll.export_type));
                // Blank stored values fall back to the first entry of each list.
                cboSortOrder.EditValue = string.IsNullOrEmpty(objPayroll.sort_order) ? "UserID" : objPayroll.sort_order;
                cboPayPeriod.EditValue = string.IsNullOrEmpty(objPayroll.pay_period) ? "Weekly" : objPayroll.pay_period;
                cboSalaryColumn.EditValue = string.IsNullOrEmpty(objPayroll.salary_column) ? "1" : objPayroll.salary_column;

                // The first three flags are stored as "true" while the others use "1"; any other
                // text leaves the box unchecked.
                chkSeparateFile.IsChecked = objPayroll.separate_file == "true";
                chkWarnMissPunch.IsChecked = objPayroll.warn_miss_punch == "true";
                chkWarnDataDownload.IsChecked = objPayroll.warn_data_download == "true";
                chkIncludeUser.IsChecked = objPayroll.include_no_hours == "1";
                chkExportEmpty.IsChecked = objPayroll.export_empty == "1";
                chkAddAmount.IsChecked = objPayroll.add_amount == "1";
                chkIncludeSalary.IsChecked = objPayroll.salary_include == "1";
                chkPayNon.IsChecked = objPayroll.holiday_pay_non == "1";
                chkExportDepartment.IsChecked = objPayroll.export_department == "1";
                chkExportDetail.IsChecked = objPayroll.export_detail == "1";

                // Builds control and property names from each day code, so "WD" fills txtWDWork
                // from wd_work, txtWDOvertime from wd_ot and txtWDDiffOT from wd_diffot.
                foreach (string day in new[] { "WD", "HD", "RD", "OD" })
                {
                    string d = day.ToLower();
                    ((TextEdit)FindName("txt" + day + "Work")).Text = Value(d + "_work");
                    ((TextEdit)FindName("txt" + day + "Overtime")).Text = Value(d + "_ot");
                    ((TextEdit)FindName("txt" + day + "DiffOT")).Text = Value(d + "_diffot");
                }
                txtAbsent.Text = objPayroll.absent;
                // Leave columns 1 to 30 map txtLeave1…txtLeave30 to leave_1…leave_30; a missing
                // control makes FindName return null, and setting Text then throws.
                for (int i = 1; i <= 30; i++)
                    ((TextEdit)FindName("txtLeave" + i)).Text = Value("leave_" + i);
                txtSalaryCode.Text = objPayroll.salary_code;
                txtHolidayHours.Text = objPayroll.holiday_hours;
                txtHolidayCode.Text = objPayroll.holiday_code;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Reads a property of objPayroll by name; the property must exist and hold a string.
        /// </summary>
        private string Value(string name)
        {
            return (string)typeof(ObjPayrollUSA).GetProperty(name).GetValue(objPayroll);
        }

        /// <summary>
        /// Nested UserControls are not switched themselves, but their own child controls are,
        /// because the walk descends into them.
        /// </summary>
        public void EnabledController(bool isEnabled)
        {
            foreach (object child in LogicalChildrenOf(this))
                if (child is Control c && !(c is UserControl)) c.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Depth-first, yielding each parent before its children; children that are not
        /// DependencyObjects, such as plain strings, are yielded but not descended into.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<object> LogicalChildrenOf(DependencyObject parent)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                yield return child;
                if (child is DependencyObject d)
                    foreach (object grandChild in LogicalChildrenOf(d)) yield return grandChild;
            }
        }

        private void btnPath_Click(object sender, RoutedEventArgs e)
        {
            // OverwritePrompt is off, so choosing an existing file raises no warning; the dialog
            // only returns a path and nothing is written here.
            SaveFileDialog dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv|Text (*.txt)|*.txt", RestoreDirectory = true, OverwritePrompt = false };
            if (dialog.ShowDialog() == true)
                txtPath.Text = dialog.FileName;
        }
    }
}

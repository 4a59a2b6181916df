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
        public int lstrTemplateID = 0;
        public string sTargetID = string.Empty;
        public string sName_old = string.Empty;
        public string sPath_old = string.Empty;
        public ObjPayrollUSA objPayroll = new ObjPayrollUSA();

        /// <summary>The name each setting (an ObjPayrollUSA property) is stored under, as winPayrollUS reads it.</summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> SettingNames = new System.Collections.Generic.Dictionary<string, string>
        {
            { "export_type", "ExportType" }, { "sort_order", "SortOrder" }, { "pay_period", "PayPeriod" },
            { "separate_file", "SeparateFile" }, { "warn_miss_punch", "Warn_MissPunch" },
            { "warn_data_download", "Warn_DataDownload" }, { "include_no_hours", "IncludeNoHours" }, { "wd_work", "WD_Work" },
            { "wd_ot", "WD_OT" }, { "wd_diffot", "WD_DiffOT" }, { "hd_work", "HD_Work" }, { "hd_ot", "HD_OT" },
            { "hd_diffot", "HD_DiffOT" }, { "rd_work", "RD_Work" }, { "rd_ot", "RD_OT" }, { "rd_diffot", "RD_DiffOT" },
            { "od_work", "OD_Work" }, { "od_ot", "OD_OT" }, { "od_diffot", "OD_DiffOT" }, { "export_empty", "ExportEmpty" },
            { "add_amount", "AddAmount" }, { "absent", "Absent" }, { "leave_1", "Leave_1" }, { "leave_2", "Leave_2" },
            { "leave_3", "Leave_3" }, { "leave_4", "Leave_4" }, { "leave_5", "Leave_5" }, { "leave_6", "Leave_6" },
            { "leave_7", "Leave_7" }, { "leave_8", "Leave_8" }, { "leave_9", "Leave_9" }, { "leave_10", "Leave_10" },
            { "leave_11", "Leave_11" }, { "leave_12", "Leave_12" }, { "leave_13", "Leave_13" }, { "leave_14", "Leave_14" },
            { "leave_15", "Leave_15" }, { "leave_16", "Leave_16" }, { "leave_17", "Leave_17" }, { "leave_18", "Leave_18" },
            { "leave_19", "Leave_19" }, { "leave_20", "Leave_20" }, { "leave_21", "Leave_21" }, { "leave_22", "Leave_22" },
            { "leave_23", "Leave_23" }, { "leave_24", "Leave_24" }, { "leave_25", "Leave_25" }, { "leave_26", "Leave_26" },
            { "leave_27", "Leave_27" }, { "leave_28", "Leave_28" }, { "leave_29", "Leave_29" }, { "leave_30", "Leave_30" },
            { "salary_include", "Salary_Include" }, { "salary_column", "Salary_AddAmountColumn" },
            { "salary_code", "Salary_PayrollCode" }, { "holiday_pay_non", "HolidayPayNon" }, { "holiday_hours", "HolidayHours" },
            { "holiday_code", "Holiday_PayrollCode" }, { "export_department", "Export_Department" },
            { "export_detail", "Export_Detail" }
        };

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
            lstrTemplateID = clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);
            dspShowPanel();
        }

        public void ShowPanelByDoubleClick(int idTemplate)
        {
            lstrTemplateID = idTemplate;
            dspShowPanel();
        }

        private void dspShowPanel()
        {
            try
            {
                groupBox.Header = clsFuncs.PopulateMultilangual("Payroll USA");
                btnPath.Content = clsFuncs.PopulateMultilangual("Browse");
                objPayroll = new ObjPayrollUSA();
                using (DataTable dtTemplate = clsSQL.ExportAttn_Template_Get(lstrTemplateID.ToString()))
                {
                    if (dtTemplate != null && dtTemplate.Rows.Count > 0)
                        txtName.Text = sName_old = dtTemplate.Rows[0]["TemplateName"].ToString();
                    sTargetID = lstrTemplateID.ToString();
                }
                using (DataTable dt = clsSQL.ExportAttn_USPayroll_Get(lstrTemplateID.ToString()))
                {
                    foreach (var setting in SettingNames)
                        typeof(ObjPayrollUSA).GetProperty(setting.Key).SetValue(objPayroll,
                            dt != null && dt.Rows.Count > 0 && dt.Columns.Contains(setting.Value) ? dt.Rows[0][setting.Value].ToString() : string.Empty);
                    txtPath.Text = sPath_old = dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("Path") ? dt.Rows[0]["Path"].ToString() : string.Empty;
                }

                cboExportType.SelectedIndex = Math.Max(0, clsCommon.ToInt(objPayroll.export_type));
                cboSortOrder.EditValue = string.IsNullOrEmpty(objPayroll.sort_order) ? "UserID" : objPayroll.sort_order;
                cboPayPeriod.EditValue = string.IsNullOrEmpty(objPayroll.pay_period) ? "Weekly" : objPayroll.pay_period;
                cboSalaryColumn.EditValue = string.IsNullOrEmpty(objPayroll.salary_column) ? "1" : objPayroll.salary_column;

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

                foreach (string day in new[] { "WD", "HD", "RD", "OD" })
                {
                    string d = day.ToLower();
                    ((TextEdit)FindName("txt" + day + "Work")).Text = Value(d + "_work");
                    ((TextEdit)FindName("txt" + day + "Overtime")).Text = Value(d + "_ot");
                    ((TextEdit)FindName("txt" + day + "DiffOT")).Text = Value(d + "_diffot");
                }
                txtAbsent.Text = objPayroll.absent;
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

        private string Value(string name)
        {
            return (string)typeof(ObjPayrollUSA).GetProperty(name).GetValue(objPayroll);
        }

        public void EnabledController(bool isEnabled)
        {
            foreach (object child in LogicalChildrenOf(this))
                if (child is Control c && !(c is UserControl)) c.IsEnabled = isEnabled;
        }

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
            SaveFileDialog dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv|Text (*.txt)|*.txt", RestoreDirectory = true, OverwritePrompt = false };
            if (dialog.ShowDialog() == true)
                txtPath.Text = dialog.FileName;
        }
    }
}

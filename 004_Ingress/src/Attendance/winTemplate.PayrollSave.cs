using System;
using System.Collections.Generic;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winTemplate.xaml
    /// </summary>
    public partial class winTemplate : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Writes back only the template settings whose form value differs from the copy held in
        /// objPayroll. It collects column names and new values, then issues one update call, and
        /// issues none when nothing changed.
        /// </summary>
        private void SavePayrollTemplate()
        {
            // m_NameList and m_ValueList are parallel: entry i of one belongs with entry i of the
            // other. Every block must add to both lists in the same order, or names and values
            // will pair up wrongly in the update.
            List<String> m_NameList = new List<string>();
            List<String> m_ValueList = new List<string>();

            // export_type is stored as the combo's SelectedIndex, not as its text. Reordering or
            // inserting items in cboExportType changes what a stored number means. With no item
            // selected, the index is -1 and "-1" is stored.
            if (KGxHMCnHuVx.objPayroll.export_type != KGxHMCnHuVx.cboExportType.SelectedIndex.ToString())
            {
                m_NameList.Add("ExportType");
                m_ValueList.Add(KGxHMCnHuVx.cboExportType.SelectedIndex.ToString());
            }
            // EditValue.ToString() throws a NullReferenceException when the combo has no value.
            // cboSortOrder, cboPayPeriod and cboSalaryColumn must always hold a selection before
            // this method runs.
            if (KGxHMCnHuVx.objPayroll.sort_order != KGxHMCnHuVx.cboSortOrder.EditValue.ToString())
            {
                m_NameList.Add("SortOrder");
                m_ValueList.Add(KGxHMCnHuVx.cboSortOrder.EditValue.ToString());
            }
            if (KGxHMCnHuVx.objPayroll.pay_period != KGxHMCnHuVx.cboPayPeriod.EditValue.ToString())
            {
                m_NameList.Add("PayPeriod");
                m_ValueList.Add(KGxHMCnHuVx.cboPayPeriod.EditValue.ToString());
            }
            // IsChecked is a nullable bool, so "== true" maps both unchecked and indeterminate
            // (null) to "0". Stored flags are therefore only ever "1" or "0".
            String separate_file = (KGxHMCnHuVx.chkSeparateFile.IsChecked == true) ? "1" : "0";
            String warn_miss_punch = (KGxHMCnHuVx.chkWarnMissPunch.IsChecked == true) ? "1" : "0";
            String warn_data_download = (KGxHMCnHuVx.chkWarnDataDownload.IsChecked == true) ? "1" : "0";
            String include_user = (KGxHMCnHuVx.chkIncludeUser.IsChecked == true) ? "1" : "0";
            if (KGxHMCnHuVx.objPayroll.separate_file != separate_file)
            {
                m_NameList.Add("SeparateFile");
                m_ValueList.Add(separate_file);
            }
            if (KGxHMCnHuVx.objPayroll.warn_miss_punch != warn_miss_punch)
            {
                m_NameList.Add("Warn_MissPunch");
                m_ValueList.Add(warn_miss_punch);
            }
            if (KGxHMCnHuVx.objPayroll.warn_data_download != warn_data_download)
            {
                m_NameList.Add("Warn_DataDownload");
                m_ValueList.Add(warn_data_download);
            }
            // The stored column is IncludeNoHours, but its value comes from chkIncludeUser. If
            // either name is changed, the two must stay mapped to each other.
            if (KGxHMCnHuVx.objPayroll.include_no_hours != include_user)
            {
                m_NameList.Add("IncludeNoHours");
                m_ValueList.Add(include_user);
            }
            // Text fields are trimmed before comparing and before saving. Adding or removing only
            // surrounding spaces is not seen as a change. The comparison is ordinal and
            // case-sensitive, so "reg" and "REG" count as different. If a stored value carries
            // surrounding spaces, it never equals the trimmed text and is rewritten on every save.
            if (KGxHMCnHuVx.objPayroll.wd_work != KGxHMCnHuVx.txtWDWork.Text.Trim())
            {
                m_NameList.Add("WD_Work");
                m_ValueList.Add(KGxHMCnHuVx.txtWDWork.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.wd_ot != KGxHMCnHuVx.txtWDOvertime.Text.Trim())
            {
                m_NameList.Add("WD_OT");
                m_ValueList.Add(KGxHMCnHuVx.txtWDOvertime.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.wd_diffot != KGxHMCnHuVx.txtWDDiffOT.Text.Trim())
            {
                m_NameList.Add("WD_DiffOT");
                m_ValueList.Add(KGxHMCnHuVx.txtWDDiffOT.Text.Trim());
            }

            // Same three codes (work, overtime, diff OT) as the wd_ group, saved under the hd_
            // columns.
            if (KGxHMCnHuVx.objPayroll.hd_work != KGxHMCnHuVx.txtHDWork.Text.Trim())
            {
                m_NameList.Add("HD_Work");
                m_ValueList.Add(KGxHMCnHuVx.txtHDWork.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.hd_ot != KGxHMCnHuVx.txtHDOvertime.Text.Trim())
            {
                m_NameList.Add("HD_OT");
                m_ValueList.Add(KGxHMCnHuVx.txtHDOvertime.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.hd_diffot != KGxHMCnHuVx.txtHDDiffOT.Text.Trim())
            {
                m_NameList.Add("HD_DiffOT");
                m_ValueList.Add(KGxHMCnHuVx.txtHDDiffOT.Text.Trim());
            }

            // Same three codes again, saved under the rd_ columns.
            if (KGxHMCnHuVx.objPayroll.rd_work != KGxHMCnHuVx.txtRDWork.Text.Trim())
            {
                m_NameList.Add("RD_Work");
                m_ValueList.Add(KGxHMCnHuVx.txtRDWork.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.rd_ot != KGxHMCnHuVx.txtRDOvertime.Text.Trim())
            {
                m_NameList.Add("RD_OT");
                m_ValueList.Add(KGxHMCnHuVx.txtRDOvertime.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.rd_diffot != KGxHMCnHuVx.txtRDDiffOT.Text.Trim())
            {
                m_NameList.Add("RD_DiffOT");
                m_ValueList.Add(KGxHMCnHuVx.txtRDDiffOT.Text.Trim());
            }

            // Same three codes again, saved under the od_ columns.
            if (KGxHMCnHuVx.objPayroll.od_work != KGxHMCnHuVx.txtODWork.Text.Trim())
            {
                m_NameList.Add("OD_Work");
                m_ValueList.Add(KGxHMCnHuVx.txtODWork.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.od_ot != KGxHMCnHuVx.txtODOvertime.Text.Trim())
            {
                m_NameList.Add("OD_OT");
                m_ValueList.Add(KGxHMCnHuVx.txtODOvertime.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.od_diffot != KGxHMCnHuVx.txtODDiffOT.Text.Trim())
            {
                m_NameList.Add("OD_DiffOT");
                m_ValueList.Add(KGxHMCnHuVx.txtODDiffOT.Text.Trim());
            }

            // These two flags use the same "1"/"0" mapping as the checkboxes above, where an unset
            // box counts as "0".
            String export_empty = (KGxHMCnHuVx.chkExportEmpty.IsChecked == true) ? "1" : "0";
            String add_amount = (KGxHMCnHuVx.chkAddAmount.IsChecked == true) ? "1" : "0";
            if (KGxHMCnHuVx.objPayroll.export_empty != export_empty)
            {
                m_NameList.Add("ExportEmpty");
                m_ValueList.Add(export_empty);
            }
            if (KGxHMCnHuVx.objPayroll.add_amount != add_amount)
            {
                m_NameList.Add("AddAmount");
                m_ValueList.Add(add_amount);
            }

            // The absent code and leave_1 to leave_30 each map one text box to the column of the
            // same number. An added leave slot needs its own block here as well as its own field
            // in objPayroll.
            if (KGxHMCnHuVx.objPayroll.absent != KGxHMCnHuVx.txtAbsent.Text.Trim())
            {
                m_NameList.Add("Absent");
                m_ValueList.Add(KGxHMCnHuVx.txtAbsent.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_1 != KGxHMCnHuVx.txtLeave1.Text.Trim())
            {
                m_NameList.Add("Leave_1");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave1.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_2 != KGxHMCnHuVx.txtLeave2.Text.Trim())
            {
                m_NameList.Add("Leave_2");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave2.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_3 != KGxHMCnHuVx.txtLeave3.Text.Trim())
            {
                m_NameList.Add("Leave_3");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave3.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_4 != KGxHMCnHuVx.txtLeave4.Text.Trim())
            {
                m_NameList.Add("Leave_4");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave4.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_5 != KGxHMCnHuVx.txtLeave5.Text.Trim())
            {
                m_NameList.Add("Leave_5");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave5.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_6 != KGxHMCnHuVx.txtLeave6.Text.Trim())
            {
                m_NameList.Add("Leave_6");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave6.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_7 != KGxHMCnHuVx.txtLeave7.Text.Trim())
            {
                m_NameList.Add("Leave_7");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave7.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_8 != KGxHMCnHuVx.txtLeave8.Text.Trim())
            {
                m_NameList.Add("Leave_8");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave8.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_9 != KGxHMCnHuVx.txtLeave9.Text.Trim())
            {
                m_NameList.Add("Leave_9");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave9.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_10 != KGxHMCnHuVx.txtLeave10.Text.Trim())
            {
                m_NameList.Add("Leave_10");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave10.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_11 != KGxHMCnHuVx.txtLeave11.Text.Trim())
            {
                m_NameList.Add("Leave_11");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave11.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_12 != KGxHMCnHuVx.txtLeave12.Text.Trim())
            {
                m_NameList.Add("Leave_12");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave12.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_13 != KGxHMCnHuVx.txtLeave13.Text.Trim())
            {
                m_NameList.Add("Leave_13");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave13.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_14 != KGxHMCnHuVx.txtLeave14.Text.Trim())
            {
                m_NameList.Add("Leave_14");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave14.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_15 != KGxHMCnHuVx.txtLeave15.Text.Trim())
            {
                m_NameList.Add("Leave_15");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave15.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_16 != KGxHMCnHuVx.txtLeave16.Text.Trim())
            {
                m_NameList.Add("Leave_16");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave16.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_17 != KGxHMCnHuVx.txtLeave17.Text.Trim())
            {
                m_NameList.Add("Leave_17");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave17.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_18 != KGxHMCnHuVx.txtLeave18.Text.Trim())
            {
                m_NameList.Add("Leave_18");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave18.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_19 != KGxHMCnHuVx.txtLeave19.Text.Trim())
            {
                m_NameList.Add("Leave_19");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave19.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_20 != KGxHMCnHuVx.txtLeave20.Text.Trim())
            {
                m_NameList.Add("Leave_20");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave20.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_21 != KGxHMCnHuVx.txtLeave21.Text.Trim())
            {
                m_NameList.Add("Leave_21");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave21.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_22 != KGxHMCnHuVx.txtLeave22.Text.Trim())
            {
                m_NameList.Add("Leave_22");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave22.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_23 != KGxHMCnHuVx.txtLeave23.Text.Trim())
            {
                m_NameList.Add("Leave_23");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave23.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_24 != KGxHMCnHuVx.txtLeave24.Text.Trim())
            {
                m_NameList.Add("Leave_24");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave24.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_25 != KGxHMCnHuVx.txtLeave25.Text.Trim())
            {
                m_NameList.Add("Leave_25");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave25.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_26 != KGxHMCnHuVx.txtLeave26.Text.Trim())
            {
                m_NameList.Add("Leave_26");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave26.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_27 != KGxHMCnHuVx.txtLeave27.Text.Trim())
            {
                m_NameList.Add("Leave_27");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave27.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_28 != KGxHMCnHuVx.txtLeave28.Text.Trim())
            {
                m_NameList.Add("Leave_28");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave28.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_29 != KGxHMCnHuVx.txtLeave29.Text.Trim())
            {
                m_NameList.Add("Leave_29");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave29.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.leave_30 != KGxHMCnHuVx.txtLeave30.Text.Trim())
            {
                m_NameList.Add("Leave_30");
                m_ValueList.Add(KGxHMCnHuVx.txtLeave30.Text.Trim());
            }
            // The stored column for holiday_non is holiday_pay_non, and its value is read from
            // chkPayNon.
            String salary_include = (KGxHMCnHuVx.chkIncludeSalary.IsChecked == true) ? "1" : "0";
            String holiday_non = (KGxHMCnHuVx.chkPayNon.IsChecked == true) ? "1" : "0";
            if (KGxHMCnHuVx.objPayroll.salary_include != salary_include)
            {
                m_NameList.Add("Salary_Include");
                m_ValueList.Add(salary_include);
            }
            if (KGxHMCnHuVx.objPayroll.holiday_pay_non != holiday_non)
            {
                m_NameList.Add("HolidayPayNon");
                m_ValueList.Add(holiday_non);
            }
            // This uses the combo's EditValue rather than its index, unlike export_type above, so
            // reordering items in cboSalaryColumn does not change the saved value.
            if (KGxHMCnHuVx.objPayroll.salary_column != KGxHMCnHuVx.cboSalaryColumn.EditValue.ToString())
            {
                m_NameList.Add("Salary_AddAmountColumn");
                m_ValueList.Add(KGxHMCnHuVx.cboSalaryColumn.EditValue.ToString());
            }
            if (KGxHMCnHuVx.objPayroll.salary_code != KGxHMCnHuVx.txtSalaryCode.Text.Trim())
            {
                m_NameList.Add("Salary_PayrollCode");
                m_ValueList.Add(KGxHMCnHuVx.txtSalaryCode.Text.Trim());
            }
            // holiday_hours is saved as the trimmed text exactly as typed. Nothing here checks
            // that it is numeric.
            if (KGxHMCnHuVx.objPayroll.holiday_hours != KGxHMCnHuVx.txtHolidayHours.Text.Trim())
            {
                m_NameList.Add("HolidayHours");
                m_ValueList.Add(KGxHMCnHuVx.txtHolidayHours.Text.Trim());
            }
            if (KGxHMCnHuVx.objPayroll.holiday_code != KGxHMCnHuVx.txtHolidayCode.Text.Trim())
            {
                m_NameList.Add("Holiday_PayrollCode");
                m_ValueList.Add(KGxHMCnHuVx.txtHolidayCode.Text.Trim());
            }

            // These two flags are compared and saved the same way as the other checkboxes.
            String export_department = (KGxHMCnHuVx.chkExportDepartment.IsChecked == true) ? "1" : "0";
            String export_detail = (KGxHMCnHuVx.chkExportDetail.IsChecked == true) ? "1" : "0";
            if (KGxHMCnHuVx.objPayroll.export_department != export_department)
            {
                m_NameList.Add("Export_Department");
                m_ValueList.Add(export_department);
            }
            if (KGxHMCnHuVx.objPayroll.export_detail != export_detail)
            {
                m_NameList.Add("Export_Detail");
                m_ValueList.Add(export_detail);
            }

            // The update is skipped when no value changed, so opening and closing the window
            // without edits does not touch the stored template.
            if (m_NameList.Count > 0)
            {
                // Both lists are passed together with the template id as a string. objPayroll is
                // not refreshed here, so a second save in the same window compares against the
                // values loaded earlier.
                AppLib.lib.clsSQL.ExportAttn_USPayroll_UpdateMultiRecord(KGxHMCnHuVx.lstrTemplateID.ToString(), m_NameList, m_ValueList);
            }
        }
    }
}

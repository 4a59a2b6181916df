/*
 * Gathers the payroll-template settings shown on the ucPayrollUSA control and saves only those
 * that differ from the values held in its objPayroll object. Each setting is read from its control
 * and turned into a string in the same form as the stored field: checkboxes become "1" or "0",
 * text boxes are trimmed, and combos give their index or edit value. That string is compared with
 * the matching objPayroll field. When the two differ, a column name and the new value go into two
 * parallel lists. After every setting has been checked, one call hands both lists and the template
 * ID to clsSQL, and nothing is sent if no setting changed.
 */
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
        /// Returns nothing and reports no result to its caller. objPayroll must already hold the
        /// template's current values before this runs, because each comparison is made against
        /// whatever those fields contain. If they were never loaded, settings the user did not
        /// touch can still differ and be written again.
        /// </summary>
        private void SavePayrollTemplate()
        {
            // Column names to update. Entry i here pairs with entry i in m_ValueList, so every
            // branch below adds to both lists together and in the same order. Adding to only one
            // list would shift all later pairs onto the wrong columns.
            List<String> m_NameList = new List<string>();
            // New values as strings, parallel to m_NameList, which holds each setting's column
            // name.
            List<String> m_ValueList = new List<string>();

            // The saved value is the position of the selected item, not its displayed text.
            // Reordering the combo's items would therefore change what an already stored number
            // refers to. For example, selecting the third item stores "2".
            if (ucPayrollUSA.objPayroll.export_type != ucPayrollUSA.cboExportType.SelectedIndex.ToString())
            {
                m_NameList.Add("ExportType");
                m_ValueList.Add(ucPayrollUSA.cboExportType.SelectedIndex.ToString());
            }
            // EditValue must be non-null here. Calling ToString on a null EditValue throws before
            // the update at the end runs, so no setting from this call is saved.
            if (ucPayrollUSA.objPayroll.sort_order != ucPayrollUSA.cboSortOrder.EditValue.ToString())
            {
                m_NameList.Add("SortOrder");
                m_ValueList.Add(ucPayrollUSA.cboSortOrder.EditValue.ToString());
            }
            // The same null rule on EditValue applies to the pay-period combo.
            if (ucPayrollUSA.objPayroll.pay_period != ucPayrollUSA.cboPayPeriod.EditValue.ToString())
            {
                m_NameList.Add("PayPeriod");
                m_ValueList.Add(ucPayrollUSA.cboPayPeriod.EditValue.ToString());
            }
            // IsChecked is a nullable bool, and only an explicit true gives "1". Both false and an
            // indeterminate (null) state give "0", so a three-state box that is left indeterminate
            // saves the same value as an unchecked one.
            String separate_file = (ucPayrollUSA.chkSeparateFile.IsChecked == true) ? "1" : "0";
            String warn_miss_punch = (ucPayrollUSA.chkWarnMissPunch.IsChecked == true) ? "1" : "0";
            String warn_data_download = (ucPayrollUSA.chkWarnDataDownload.IsChecked == true) ? "1" : "0";
            String include_user = (ucPayrollUSA.chkIncludeUser.IsChecked == true) ? "1" : "0";
            // String != is an ordinal, case-sensitive comparison. For example, a stored "1"
            // against the computed "0" adds SeparateFile with "0", while "1" against "1" adds
            // nothing.
            if (ucPayrollUSA.objPayroll.separate_file != separate_file)
            {
                m_NameList.Add("SeparateFile");
                m_ValueList.Add(separate_file);
            }
            if (ucPayrollUSA.objPayroll.warn_miss_punch != warn_miss_punch)
            {
                m_NameList.Add("Warn_MissPunch");
                m_ValueList.Add(warn_miss_punch);
            }
            if (ucPayrollUSA.objPayroll.warn_data_download != warn_data_download)
            {
                m_NameList.Add("Warn_DataDownload");
                m_ValueList.Add(warn_data_download);
            }
            // The stored column is IncludeNoHours, but its value comes from chkIncludeUser. If
            // either name is changed, the two must stay mapped to each other.
            if (ucPayrollUSA.objPayroll.include_no_hours != include_user)
            {
                m_NameList.Add("IncludeNoHours");
                m_ValueList.Add(include_user);
            }
            // Text values are trimmed before both the comparison and the save, but the stored
            // field is not trimmed. With a stored "8" and a box holding " 8 ", nothing is added.
            // With a stored "8 " and a box holding "8", the trimmed "8" differs, so "8" is
            // written. Text is not checked for number format here, so any trimmed string,
            // including an empty one, is passed through.
            if (ucPayrollUSA.objPayroll.wd_work != ucPayrollUSA.txtWDWork.Text.Trim())
            {
                m_NameList.Add("WD_Work");
                m_ValueList.Add(ucPayrollUSA.txtWDWork.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.wd_ot != ucPayrollUSA.txtWDOvertime.Text.Trim())
            {
                m_NameList.Add("WD_OT");
                m_ValueList.Add(ucPayrollUSA.txtWDOvertime.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.wd_diffot != ucPayrollUSA.txtWDDiffOT.Text.Trim())
            {
                m_NameList.Add("WD_DiffOT");
                m_ValueList.Add(ucPayrollUSA.txtWDDiffOT.Text.Trim());
            }

            // The HD_ fields follow the same trim-and-compare rule as the WD_ fields above: one
            // column each for work, overtime and differential overtime.
            if (ucPayrollUSA.objPayroll.hd_work != ucPayrollUSA.txtHDWork.Text.Trim())
            {
                m_NameList.Add("HD_Work");
                m_ValueList.Add(ucPayrollUSA.txtHDWork.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.hd_ot != ucPayrollUSA.txtHDOvertime.Text.Trim())
            {
                m_NameList.Add("HD_OT");
                m_ValueList.Add(ucPayrollUSA.txtHDOvertime.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.hd_diffot != ucPayrollUSA.txtHDDiffOT.Text.Trim())
            {
                m_NameList.Add("HD_DiffOT");
                m_ValueList.Add(ucPayrollUSA.txtHDDiffOT.Text.Trim());
            }

            // The RD_ fields work the same way, each adding a pair only when its trimmed text box
            // differs from the stored field.
            if (ucPayrollUSA.objPayroll.rd_work != ucPayrollUSA.txtRDWork.Text.Trim())
            {
                m_NameList.Add("RD_Work");
                m_ValueList.Add(ucPayrollUSA.txtRDWork.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.rd_ot != ucPayrollUSA.txtRDOvertime.Text.Trim())
            {
                m_NameList.Add("RD_OT");
                m_ValueList.Add(ucPayrollUSA.txtRDOvertime.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.rd_diffot != ucPayrollUSA.txtRDDiffOT.Text.Trim())
            {
                m_NameList.Add("RD_DiffOT");
                m_ValueList.Add(ucPayrollUSA.txtRDDiffOT.Text.Trim());
            }

            // The OD_ fields finish the four groups of three. txtODWork, txtODOvertime and
            // txtODDiffOT map to OD_Work, OD_OT and OD_DiffOT.
            if (ucPayrollUSA.objPayroll.od_work != ucPayrollUSA.txtODWork.Text.Trim())
            {
                m_NameList.Add("OD_Work");
                m_ValueList.Add(ucPayrollUSA.txtODWork.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.od_ot != ucPayrollUSA.txtODOvertime.Text.Trim())
            {
                m_NameList.Add("OD_OT");
                m_ValueList.Add(ucPayrollUSA.txtODOvertime.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.od_diffot != ucPayrollUSA.txtODDiffOT.Text.Trim())
            {
                m_NameList.Add("OD_DiffOT");
                m_ValueList.Add(ucPayrollUSA.txtODDiffOT.Text.Trim());
            }

            // These two checkboxes use the same rule as above: only an explicit true gives "1",
            // and false or null gives "0".
            String export_empty = (ucPayrollUSA.chkExportEmpty.IsChecked == true) ? "1" : "0";
            String add_amount = (ucPayrollUSA.chkAddAmount.IsChecked == true) ? "1" : "0";
            if (ucPayrollUSA.objPayroll.export_empty != export_empty)
            {
                m_NameList.Add("ExportEmpty");
                m_ValueList.Add(export_empty);
            }
            if (ucPayrollUSA.objPayroll.add_amount != add_amount)
            {
                m_NameList.Add("AddAmount");
                m_ValueList.Add(add_amount);
            }

            // An empty Absent box trims to "". That string is compared and saved like any other
            // value, so clearing the box against a stored non-empty value writes an empty string.
            if (ucPayrollUSA.objPayroll.absent != ucPayrollUSA.txtAbsent.Text.Trim())
            {
                m_NameList.Add("Absent");
                m_ValueList.Add(ucPayrollUSA.txtAbsent.Text.Trim());
            }
            // Leave_1 to Leave_30 each map txtLeaveN to the column Leave_N, with the same number
            // in both names. Adding or renumbering a box means matching its objPayroll field, its
            // text box and the column name string in one block.
            if (ucPayrollUSA.objPayroll.leave_1 != ucPayrollUSA.txtLeave1.Text.Trim())
            {
                m_NameList.Add("Leave_1");
                m_ValueList.Add(ucPayrollUSA.txtLeave1.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_2 != ucPayrollUSA.txtLeave2.Text.Trim())
            {
                m_NameList.Add("Leave_2");
                m_ValueList.Add(ucPayrollUSA.txtLeave2.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_3 != ucPayrollUSA.txtLeave3.Text.Trim())
            {
                m_NameList.Add("Leave_3");
                m_ValueList.Add(ucPayrollUSA.txtLeave3.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_4 != ucPayrollUSA.txtLeave4.Text.Trim())
            {
                m_NameList.Add("Leave_4");
                m_ValueList.Add(ucPayrollUSA.txtLeave4.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_5 != ucPayrollUSA.txtLeave5.Text.Trim())
            {
                m_NameList.Add("Leave_5");
                m_ValueList.Add(ucPayrollUSA.txtLeave5.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_6 != ucPayrollUSA.txtLeave6.Text.Trim())
            {
                m_NameList.Add("Leave_6");
                m_ValueList.Add(ucPayrollUSA.txtLeave6.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_7 != ucPayrollUSA.txtLeave7.Text.Trim())
            {
                m_NameList.Add("Leave_7");
                m_ValueList.Add(ucPayrollUSA.txtLeave7.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_8 != ucPayrollUSA.txtLeave8.Text.Trim())
            {
                m_NameList.Add("Leave_8");
                m_ValueList.Add(ucPayrollUSA.txtLeave8.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_9 != ucPayrollUSA.txtLeave9.Text.Trim())
            {
                m_NameList.Add("Leave_9");
                m_ValueList.Add(ucPayrollUSA.txtLeave9.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_10 != ucPayrollUSA.txtLeave10.Text.Trim())
            {
                m_NameList.Add("Leave_10");
                m_ValueList.Add(ucPayrollUSA.txtLeave10.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_11 != ucPayrollUSA.txtLeave11.Text.Trim())
            {
                m_NameList.Add("Leave_11");
                m_ValueList.Add(ucPayrollUSA.txtLeave11.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_12 != ucPayrollUSA.txtLeave12.Text.Trim())
            {
                m_NameList.Add("Leave_12");
                m_ValueList.Add(ucPayrollUSA.txtLeave12.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_13 != ucPayrollUSA.txtLeave13.Text.Trim())
            {
                m_NameList.Add("Leave_13");
                m_ValueList.Add(ucPayrollUSA.txtLeave13.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_14 != ucPayrollUSA.txtLeave14.Text.Trim())
            {
                m_NameList.Add("Leave_14");
                m_ValueList.Add(ucPayrollUSA.txtLeave14.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_15 != ucPayrollUSA.txtLeave15.Text.Trim())
            {
                m_NameList.Add("Leave_15");
                m_ValueList.Add(ucPayrollUSA.txtLeave15.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_16 != ucPayrollUSA.txtLeave16.Text.Trim())
            {
                m_NameList.Add("Leave_16");
                m_ValueList.Add(ucPayrollUSA.txtLeave16.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_17 != ucPayrollUSA.txtLeave17.Text.Trim())
            {
                m_NameList.Add("Leave_17");
                m_ValueList.Add(ucPayrollUSA.txtLeave17.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_18 != ucPayrollUSA.txtLeave18.Text.Trim())
            {
                m_NameList.Add("Leave_18");
                m_ValueList.Add(ucPayrollUSA.txtLeave18.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_19 != ucPayrollUSA.txtLeave19.Text.Trim())
            {
                m_NameList.Add("Leave_19");
                m_ValueList.Add(ucPayrollUSA.txtLeave19.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_20 != ucPayrollUSA.txtLeave20.Text.Trim())
            {
                m_NameList.Add("Leave_20");
                m_ValueList.Add(ucPayrollUSA.txtLeave20.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_21 != ucPayrollUSA.txtLeave21.Text.Trim())
            {
                m_NameList.Add("Leave_21");
                m_ValueList.Add(ucPayrollUSA.txtLeave21.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_22 != ucPayrollUSA.txtLeave22.Text.Trim())
            {
                m_NameList.Add("Leave_22");
                m_ValueList.Add(ucPayrollUSA.txtLeave22.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_23 != ucPayrollUSA.txtLeave23.Text.Trim())
            {
                m_NameList.Add("Leave_23");
                m_ValueList.Add(ucPayrollUSA.txtLeave23.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_24 != ucPayrollUSA.txtLeave24.Text.Trim())
            {
                m_NameList.Add("Leave_24");
                m_ValueList.Add(ucPayrollUSA.txtLeave24.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_25 != ucPayrollUSA.txtLeave25.Text.Trim())
            {
                m_NameList.Add("Leave_25");
                m_ValueList.Add(ucPayrollUSA.txtLeave25.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_26 != ucPayrollUSA.txtLeave26.Text.Trim())
            {
                m_NameList.Add("Leave_26");
                m_ValueList.Add(ucPayrollUSA.txtLeave26.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_27 != ucPayrollUSA.txtLeave27.Text.Trim())
            {
                m_NameList.Add("Leave_27");
                m_ValueList.Add(ucPayrollUSA.txtLeave27.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_28 != ucPayrollUSA.txtLeave28.Text.Trim())
            {
                m_NameList.Add("Leave_28");
                m_ValueList.Add(ucPayrollUSA.txtLeave28.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_29 != ucPayrollUSA.txtLeave29.Text.Trim())
            {
                m_NameList.Add("Leave_29");
                m_ValueList.Add(ucPayrollUSA.txtLeave29.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.leave_30 != ucPayrollUSA.txtLeave30.Text.Trim())
            {
                m_NameList.Add("Leave_30");
                m_ValueList.Add(ucPayrollUSA.txtLeave30.Text.Trim());
            }
            // chkIncludeSalary feeds Salary_Include, and chkPayNon feeds HolidayPayNon, compared
            // against the holiday_pay_non field. The column names here do not follow the control
            // names, so the mapping has to be kept by hand.
            String salary_include = (ucPayrollUSA.chkIncludeSalary.IsChecked == true) ? "1" : "0";
            String holiday_non = (ucPayrollUSA.chkPayNon.IsChecked == true) ? "1" : "0";
            if (ucPayrollUSA.objPayroll.salary_include != salary_include)
            {
                m_NameList.Add("Salary_Include");
                m_ValueList.Add(salary_include);
            }
            if (ucPayrollUSA.objPayroll.holiday_pay_non != holiday_non)
            {
                m_NameList.Add("HolidayPayNon");
                m_ValueList.Add(holiday_non);
            }
            // The salary_column field is saved under the column name Salary_AddAmountColumn. A
            // null EditValue on this combo throws, just as it does for the sort-order and
            // pay-period combos.
            if (ucPayrollUSA.objPayroll.salary_column != ucPayrollUSA.cboSalaryColumn.EditValue.ToString())
            {
                m_NameList.Add("Salary_AddAmountColumn");
                m_ValueList.Add(ucPayrollUSA.cboSalaryColumn.EditValue.ToString());
            }
            // salary_code is saved as Salary_PayrollCode and holiday_code as Holiday_PayrollCode,
            // so each field's name differs from its column name.
            if (ucPayrollUSA.objPayroll.salary_code != ucPayrollUSA.txtSalaryCode.Text.Trim())
            {
                m_NameList.Add("Salary_PayrollCode");
                m_ValueList.Add(ucPayrollUSA.txtSalaryCode.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.holiday_hours != ucPayrollUSA.txtHolidayHours.Text.Trim())
            {
                m_NameList.Add("HolidayHours");
                m_ValueList.Add(ucPayrollUSA.txtHolidayHours.Text.Trim());
            }
            if (ucPayrollUSA.objPayroll.holiday_code != ucPayrollUSA.txtHolidayCode.Text.Trim())
            {
                m_NameList.Add("Holiday_PayrollCode");
                m_ValueList.Add(ucPayrollUSA.txtHolidayCode.Text.Trim());
            }

            // These are the last two checkbox settings. They are converted to "1" or "0" in the
            // same way before being compared with the stored fields.
            String export_department = (ucPayrollUSA.chkExportDepartment.IsChecked == true) ? "1" : "0";
            String export_detail = (ucPayrollUSA.chkExportDetail.IsChecked == true) ? "1" : "0";
            if (ucPayrollUSA.objPayroll.export_department != export_department)
            {
                m_NameList.Add("Export_Department");
                m_ValueList.Add(export_department);
            }
            if (ucPayrollUSA.objPayroll.export_detail != export_detail)
            {
                m_NameList.Add("Export_Detail");
                m_ValueList.Add(export_detail);
            }

            // When every control matches its stored field, both lists are empty and no update call
            // is made. Saving an unchanged template therefore sends nothing.
            if (m_NameList.Count > 0)
            {
                // All changed settings for this template go in a single call, keyed by
                // lstrTemplateID turned into a string. The lists are passed in the order the
                // checks above ran, so each name still sits at the same index as its value.
                // objPayroll is not updated here, so its fields keep the values they had before
                // this call.
                AppLib.lib.clsSQL.ExportAttn_USPayroll_UpdateMultiRecord(ucPayrollUSA.lstrTemplateID.ToString(), m_NameList, m_ValueList);
            }
        }
    }
}

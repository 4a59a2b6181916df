/*
 * Saves edited payroll export template settings from three panels: Wc7, SQL and Million. Each
 * routine turns the panel's radio buttons and check boxes into "1"/"0" strings and reads its text
 * boxes trimmed. It compares each value with the matching *_old field on the panel and collects
 * the changed column names and values into two parallel lists. Only when at least one setting
 * changed does it pass both lists and the template ID to that target's UpdateMultiRecord call in
 * AppLib.Data. The Million routine also turns its export grid into one delimited string and writes
 * it with a direct UPDATE statement.
 */
using Ingress.Attendance.Payroll;
using AppLib;
using AppLib.Data;
using DevExpress.Data;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using zkemkeeper;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    public partial class winTemplate : DevExpress.Xpf.Core.DXWindow
    {
        #region Methode_Wc7


        /// <summary>
        /// Save the changed export template settings
        /// </summary>
        private void btnUpdate_Click()
        {
            string sUserID = string.Empty;
            string sEmploymentID = string.Empty;
            string sWorkHour = string.Empty;
            string sOvertime = string.Empty;
            string sShortMinutes = string.Empty;
            string sAbsent = string.Empty;

            // Field and Data are parallel lists: entry i of Field names the stored column and
            // entry i of Data holds its new value, so each Add pair must stay together.
            List<string> Field = new List<string>();
            List<string> Data = new List<string>();

            // IsChecked is a nullable bool, so comparing with true maps both unchecked and an
            // undetermined null state to "0".
            sUserID = (this.ucPayrollWc7.rdbUserID.IsChecked == true ? "1" : "0");//ok
            sEmploymentID = (this.ucPayrollWc7.rdbEmploymentID.IsChecked == true ? "1" : "0");//ok
            sWorkHour = (this.ucPayrollWc7.chkWorkHour.IsChecked == true ? "1" : "0");//ok
            sOvertime = (this.ucPayrollWc7.chkOvertimeHour.IsChecked == true ? "1" : "0");//ok
            sShortMinutes = (this.ucPayrollWc7.chkShortMinutes.IsChecked == true ? "1" : "0");//ok
            sAbsent = (this.ucPayrollWc7.chkAbsent.IsChecked == true ? "1" : "0");

            // A setting is queued only when its new string differs from the panel's snapshot. For
            // example, if sWorkHour_old is "1" and chkWorkHour is now unchecked, the pair
            // ("sWorkHour", "0") is added.
            if (ucPayrollWc7.sUserID_old != sUserID) { Field.Add("sUserID"); Data.Add(sUserID); }
            if (ucPayrollWc7.sEmploymentID_old != sEmploymentID) { Field.Add("sEmploymentID"); Data.Add(sEmploymentID); }
            if (ucPayrollWc7.sWorkHour_old != sWorkHour) { Field.Add("sWorkHour"); Data.Add(sWorkHour); }
            if (ucPayrollWc7.sOvertime_old != sOvertime) { Field.Add("sOvertime"); Data.Add(sOvertime); }
            if (ucPayrollWc7.sShortMinutes_old != sShortMinutes) { Field.Add("sShortMinutes"); Data.Add(sShortMinutes); }
            if (ucPayrollWc7.sAbsent_old != sAbsent) { Field.Add("sAbsent"); Data.Add(sAbsent); }


            // The change test uses the trimmed text as typed, before the blank default and the
            // format conversion below. A box that was empty and is still empty is therefore not
            // written.
            if (ucPayrollWc7.sHour_old != ucPayrollWc7.txtHour.Text.Trim())
            {
                // A blank hour box is filled with "0.0" before saving, and the box itself shows
                // this value afterwards.
                if (ucPayrollWc7.txtHour.Text.Trim() == "") ucPayrollWc7.txtHour.Text = "0.0";
                // When the system hour format is HourMinute, the text goes through ConvertHHTOHM
                // before saving, and the converted text is written back into the box.
                if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                    ucPayrollWc7.txtHour.Text = AppLib.lib.clsFuncs.ConvertHHTOHM(ucPayrollWc7.txtHour.Text);
                Field.Add("sHour"); Data.Add(ucPayrollWc7.txtHour.Text.Trim());
            }

            // sUpdateInfo is written when the combo value differs from the old one, and also
            // whenever the old value is "0", even if the combo still holds "0".
            if (ucPayrollWc7.sUpdateInfo_old != ucPayrollWc7.cboUpdateInfo.EditValue.ToString() || ucPayrollWc7.sUpdateInfo_old == "0")
            { Field.Add("sUpdateInfo"); Data.Add(ucPayrollWc7.cboUpdateInfo.EditValue.ToString()); }
            if (ucPayrollWc7.sDeductionCode_old != ucPayrollWc7.txtDeductionCode.Text.Trim())
            { Field.Add("sDeductionCode"); Data.Add(ucPayrollWc7.txtDeductionCode.Text.Trim()); }
            if (ucPayrollWc7.sLeaveCode_old != ucPayrollWc7.txtLeaveCode.Text.Trim())
            { Field.Add("sLeaveCode"); Data.Add(ucPayrollWc7.txtLeaveCode.Text.Trim()); }

            // The day-type boxes are saved as trimmed text with no numeric check here.
            if (ucPayrollWc7.sWd_old != ucPayrollWc7.txtWD.Text.Trim()) { Field.Add("sWd"); Data.Add(ucPayrollWc7.txtWD.Text.Trim()); }
            if (ucPayrollWc7.sWdo_old != ucPayrollWc7.txtWDO.Text.Trim()) { Field.Add("sWdo"); Data.Add(ucPayrollWc7.txtWDO.Text.Trim()); }
            if (ucPayrollWc7.sHd_old != ucPayrollWc7.txtHD.Text.Trim()) { Field.Add("sHd"); Data.Add(ucPayrollWc7.txtHD.Text.Trim()); }
            if (ucPayrollWc7.sHdo_old != ucPayrollWc7.txtHDO.Text.Trim()) { Field.Add("sHdo"); Data.Add(ucPayrollWc7.txtHDO.Text.Trim()); }
            if (ucPayrollWc7.sRd_old != ucPayrollWc7.txtRD.Text.Trim()) { Field.Add("sRd"); Data.Add(ucPayrollWc7.txtRD.Text.Trim()); }
            if (ucPayrollWc7.sRdo_old != ucPayrollWc7.txtRDO.Text.Trim()) { Field.Add("sRdo"); Data.Add(ucPayrollWc7.txtRDO.Text.Trim()); }
            if (ucPayrollWc7.sOd_old != ucPayrollWc7.txtOD.Text.Trim()) { Field.Add("sOd"); Data.Add(ucPayrollWc7.txtOD.Text.Trim()); }
            if (ucPayrollWc7.sOdo_old != ucPayrollWc7.txtODO.Text.Trim()) { Field.Add("sOdo"); Data.Add(ucPayrollWc7.txtODO.Text.Trim()); }
            // A save with no edits calls nothing in the data layer.
            if (Field.Count > 0)
            {
                AppLib.Data.Wc7Payroll.ExportAttn_Wc7Payroll_UpdateMultiRecord(ucPayrollWc7.lstrTemplateID.ToString(), Field, Data);
            }

        }
        #endregion

        #region Methode_SQL


        /// <summary>
        /// Save the changed export template settings
        /// </summary>
        private void btnUpdate_Click_SQL()
        {
            string sUserID = string.Empty;
            string sEmploymentID = string.Empty;
            string sExportOT = string.Empty;
            string sExportLeave = string.Empty;
            string sExportShort = string.Empty;
            string sWdw = string.Empty;
            string sWdo = string.Empty;
            string sWddo = string.Empty;
            string sOdw = string.Empty;
            string sOdo = string.Empty;
            string sOddo = string.Empty;
            string sRdw = string.Empty;
            string sRdo = string.Empty;
            string sRddo = string.Empty;
            string sHdw = string.Empty;
            string sHdo = string.Empty;
            string sHddo = string.Empty;
            string sAbsent = string.Empty;
            string sExportOTWorkUnit = string.Empty;

            List<string> Field = new List<string>();
            List<string> Data = new List<string>();

            // These flags follow the same "1"/"0" mapping as the Wc7 panel.
            sUserID = (this.ucPayrollSQL.rdbUserID.IsChecked == true ? "1" : "0");//ok
            sEmploymentID = (this.ucPayrollSQL.rdbEmploymentID.IsChecked == true ? "1" : "0");//ok
            sExportOT = (this.ucPayrollSQL.chkExportOT.IsChecked == true ? "1" : "0");//ok
            sExportLeave = (this.ucPayrollSQL.chkExportLeave.IsChecked == true ? "1" : "0");//ok
            sExportShort = (this.ucPayrollSQL.chkExportShort.IsChecked == true ? "1" : "0");//ok
            // The OT work-unit setting depends only on rdb1: "1" when it is checked, "0" in every
            // other state.
            sExportOTWorkUnit = (this.ucPayrollSQL.rdb1.IsChecked == true ? "1" : "0");//ok


            // Each day type (WD, OD, RD, HD) has three boxes, and each box's trimmed text is
            // compared separately below.
            sWdw = ucPayrollSQL.txtWD.Text.Trim();
            sWdo = ucPayrollSQL.txtWDO.Text.Trim();
            sWddo = ucPayrollSQL.txtWDDO.Text.Trim();

            sOdw = ucPayrollSQL.txtOD.Text.Trim();
            sOdo = ucPayrollSQL.txtODO.Text.Trim();
            sOddo = ucPayrollSQL.txtODDO.Text.Trim();

            sRdw = ucPayrollSQL.txtRD.Text.Trim();
            sRdo = ucPayrollSQL.txtRDO.Text.Trim();
            sRddo = ucPayrollSQL.txtRDDO.Text.Trim();

            sHdw = ucPayrollSQL.txtHD.Text.Trim();
            sHdo = ucPayrollSQL.txtHDO.Text.Trim();
            sHddo = ucPayrollSQL.txtHDDO.Text.Trim();

            sAbsent = ucPayrollSQL.txtAbsent.Text.Trim();

            // Each value is compared with its own *_old snapshot, and only the changed ones go
            // into the parallel lists.
            if (ucPayrollSQL.sUserID_old != sUserID) { Field.Add("sUserID"); Data.Add(sUserID); }
            if (ucPayrollSQL.sEmploymentID_old != sEmploymentID) { Field.Add("sEmploymentID"); Data.Add(sEmploymentID); }
            if (ucPayrollSQL.sExportOT_old != sExportOT) { Field.Add("sExportOT"); Data.Add(sExportOT); }
            if (ucPayrollSQL.sExportLeave_old != sExportLeave) { Field.Add("sExportLeave"); Data.Add(sExportLeave); }
            if (ucPayrollSQL.sExportShort_old != sExportShort) { Field.Add("sExportShort"); Data.Add(sExportShort); }
            if (ucPayrollSQL.sExportOTWorkUnit_old != sExportOTWorkUnit) { Field.Add("sExportOTWorkUnit"); Data.Add(sExportOTWorkUnit); }

            if (ucPayrollSQL.sWdw_old != sWdw) { Field.Add("sWdw"); Data.Add(sWdw); }
            if (ucPayrollSQL.sWdo_old != sWdo) { Field.Add("sWdo"); Data.Add(sWdo); }
            if (ucPayrollSQL.sWddo_old != sWddo) { Field.Add("sWddo"); Data.Add(sWddo); }

            if (ucPayrollSQL.sOdw_old != sOdw) { Field.Add("sOdw"); Data.Add(sOdw); }
            if (ucPayrollSQL.sOdo_old != sOdo) { Field.Add("sOdo"); Data.Add(sOdo); }
            if (ucPayrollSQL.sOddo_old != sOddo) { Field.Add("sOddo"); Data.Add(sOddo); }

            if (ucPayrollSQL.sRdw_old != sRdw) { Field.Add("sRdw"); Data.Add(sRdw); }
            if (ucPayrollSQL.sRdo_old != sRdo) { Field.Add("sRdo"); Data.Add(sRdo); }
            if (ucPayrollSQL.sRddo_old != sRddo) { Field.Add("sRddo"); Data.Add(sRddo); }

            if (ucPayrollSQL.sHdw_old != sHdw) { Field.Add("sHdw"); Data.Add(sHdw); }
            if (ucPayrollSQL.sHdo_old != sHdo) { Field.Add("sHdo"); Data.Add(sHdo); }
            if (ucPayrollSQL.sHddo_old != sHddo) { Field.Add("sHddo"); Data.Add(sHddo); }

            // The absent text is compared with sAb_code_old and stored under the column name
            // "sAb_code", not under a name matching its local variable.
            if (ucPayrollSQL.sAb_code_old != sAbsent) { Field.Add("sAb_code"); Data.Add(sAbsent); }


            // With no changed field, the SQL payroll store is not called.
            if (Field.Count > 0)
            {
                AppLib.Data.SqlPayroll.ExportAttn_SQLPayroll_UpdateMultiRecord(ucPayrollSQL.lstrTemplateID.ToString(), Field, Data);
            }

        }
        #endregion


        #region Methode_Million


        /// <summary>
        /// Save the changed export template settings
        /// </summary>
        private void btnUpdate_Click_Million()
        {
            string sUserID = string.Empty;
            string sEmploymentID = string.Empty;
            List<string> Field = new List<string>();
            List<string> Data = new List<string>();

            // The Million panel keeps only the ID-choice radio buttons as "1"/"0" flags.
            sUserID = (this.ucPayrollMillion.rdbUserID.IsChecked == true ? "1" : "0");//ok
            sEmploymentID = (this.ucPayrollMillion.rdbEmploymentID.IsChecked == true ? "1" : "0");//ok


            if (ucPayrollMillion.sUserID_old != sUserID) { Field.Add("sUserID"); Data.Add(sUserID); }
            if (ucPayrollMillion.sEmploymentID_old != sEmploymentID) { Field.Add("sEmploymentID"); Data.Add(sEmploymentID); }

            // The six OT combos are saved as one comma-joined string of SelectedIndex values, for
            // example "2,0,-1,1,3,0", where -1 is a combo with no selection. A change in any
            // single combo rewrites the whole string.
            string sSelectedOT = ucPayrollMillion.cboOT1.SelectedIndex.ToString()
                                + "," + ucPayrollMillion.cboOT2.SelectedIndex.ToString()
                                + "," + ucPayrollMillion.cboOT3.SelectedIndex.ToString()
                                + "," + ucPayrollMillion.cboOT4.SelectedIndex.ToString()
                                + "," + ucPayrollMillion.cboOT5.SelectedIndex.ToString()
                                + "," + ucPayrollMillion.cboOT6.SelectedIndex.ToString();
            if (ucPayrollMillion.sSelectedOT_old != sSelectedOT) { Field.Add("sSelectedOT"); Data.Add(sSelectedOT); }
            // These settings are saved before the grid is processed, so they are stored even if
            // the grid step below throws.
            if (Field.Count > 0)
            {
                AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_UpdateMultiRecord(ucPayrollMillion.lstrTemplateID.ToString(), Field, Data);
            }

            string sExportTemplateValue = string.Empty;
            int iTempCode = 0;
            string sTempDesp = string.Empty;
            StringBuilder sExportTemplate = new StringBuilder();

            // The grid's ItemsSource is cast to a DataTable, and each row is appended as
            // "code,description|".
            using (DataTable dtExportAttn = (DataTable)ucPayrollMillion.grdExport.ItemsSource)
            {
                foreach (DataRow dr in dtExportAttn.Rows)
                {
                    // A blank TempCode becomes 0, while a non-blank one must convert to an int.
                    // Example: rows (5, "Annual") and (blank, "Sick") give "5,Annual|0,Sick|".
                    iTempCode = dr["TempCode"].ToString() != "" ? Convert.ToInt32(dr["TempCode"]) : 0;
                    sTempDesp = dr["TempDesp"].ToString();
                    sExportTemplate.Append(iTempCode.ToString() + "," + sTempDesp).Append("|");
                }
            }

            sExportTemplateValue = sExportTemplate.ToString();
            // The whole serialized string is compared with sExportTemplate_old, so any change in a
            // code, a description or the row order triggers the write.
            if (ucPayrollMillion.sExportTemplate_old != sExportTemplateValue)
            {
                // The string is stored in the Import_Leave column of tblattnexporttemplate for
                // this TemplateID. Single quotes are doubled so that a description such as O'Neil
                // stays inside one SQL string literal.
                String sSQL = "UPDATE tblattnexporttemplate SET Import_Leave='" + sExportTemplateValue.Replace("'", "''") + "' where TemplateID = " + ucPayrollMillion.lstrTemplateID.ToString() + "";
                // The finished statement is handed to ExportAttn_Payroll_Leave to run.
                AppLib.Data.Function.ExportAttn_Payroll_Leave(sSQL);
            }
        }
        #endregion        
    }
}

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

            List<string> Field = new List<string>();
            List<string> Data = new List<string>();

            // Check boxes and radio buttons are stored as "1" or "0"; a null IsChecked counts as
            // unchecked, so an indeterminate box saves "0".
            sUserID = (this.t4aHMxqyfP9.rdbUserID.IsChecked == true ? "1" : "0");//ok
            sEmploymentID = (this.t4aHMxqyfP9.rdbEmploymentID.IsChecked == true ? "1" : "0");//ok
            sWorkHour = (this.t4aHMxqyfP9.chkWorkHour.IsChecked == true ? "1" : "0");//ok
            sOvertime = (this.t4aHMxqyfP9.chkOvertimeHour.IsChecked == true ? "1" : "0");//ok
            sShortMinutes = (this.t4aHMxqyfP9.chkShortMinutes.IsChecked == true ? "1" : "0");//ok
            sAbsent = (this.t4aHMxqyfP9.chkAbsent.IsChecked == true ? "1" : "0");

            // Field and Data are parallel lists: each changed setting adds its column name and its
            // new value at the same index, and the update call relies on that pairing.
            if (t4aHMxqyfP9.sUserID_old != sUserID) { Field.Add("sUserID"); Data.Add(sUserID); }
            if (t4aHMxqyfP9.sEmploymentID_old != sEmploymentID) { Field.Add("sEmploymentID"); Data.Add(sEmploymentID); }
            if (t4aHMxqyfP9.sWorkHour_old != sWorkHour) { Field.Add("sWorkHour"); Data.Add(sWorkHour); }
            if (t4aHMxqyfP9.sOvertime_old != sOvertime) { Field.Add("sOvertime"); Data.Add(sOvertime); }
            if (t4aHMxqyfP9.sShortMinutes_old != sShortMinutes) { Field.Add("sShortMinutes"); Data.Add(sShortMinutes); }
            if (t4aHMxqyfP9.sAbsent_old != sAbsent) { Field.Add("sAbsent"); Data.Add(sAbsent); }


            // The check uses the hour text as typed, before the empty-to-"0.0" default and the
            // HH:MM conversion, so the stored value can differ from what was compared.
            if (t4aHMxqyfP9.sHour_old != t4aHMxqyfP9.txtHour.Text.Trim())
            {
                // An empty hour box is saved as "0.0" rather than an empty string, and the text
                // box itself is updated to show the value that gets stored.
                if (t4aHMxqyfP9.txtHour.Text.Trim() == "") t4aHMxqyfP9.txtHour.Text = "0.0";
                // In HH:MM mode the hour text is replaced by the result of ConvertHHTOHM before
                // saving, so the box and the stored value both hold the converted form.
                if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                    t4aHMxqyfP9.txtHour.Text = AppLib.lib.clsFuncs.ConvertHHTOHM(t4aHMxqyfP9.txtHour.Text);
                Field.Add("sHour"); Data.Add(t4aHMxqyfP9.txtHour.Text.Trim());
            }

            // The update info value is always written when the saved value is "0", even if the
            // combo still shows "0", so that value is stored on every save rather than only when
            // it changes.
            if (t4aHMxqyfP9.sUpdateInfo_old != t4aHMxqyfP9.cboUpdateInfo.EditValue.ToString() || t4aHMxqyfP9.sUpdateInfo_old == "0")
            { Field.Add("sUpdateInfo"); Data.Add(t4aHMxqyfP9.cboUpdateInfo.EditValue.ToString()); }
            if (t4aHMxqyfP9.sDeductionCode_old != t4aHMxqyfP9.txtDeductionCode.Text.Trim())
            { Field.Add("sDeductionCode"); Data.Add(t4aHMxqyfP9.txtDeductionCode.Text.Trim()); }
            if (t4aHMxqyfP9.sLeaveCode_old != t4aHMxqyfP9.txtLeaveCode.Text.Trim())
            { Field.Add("sLeaveCode"); Data.Add(t4aHMxqyfP9.txtLeaveCode.Text.Trim()); }

            if (t4aHMxqyfP9.sWd_old != t4aHMxqyfP9.txtWD.Text.Trim()) { Field.Add("sWd"); Data.Add(t4aHMxqyfP9.txtWD.Text.Trim()); }
            if (t4aHMxqyfP9.sWdo_old != t4aHMxqyfP9.txtWDO.Text.Trim()) { Field.Add("sWdo"); Data.Add(t4aHMxqyfP9.txtWDO.Text.Trim()); }
            if (t4aHMxqyfP9.sHd_old != t4aHMxqyfP9.txtHD.Text.Trim()) { Field.Add("sHd"); Data.Add(t4aHMxqyfP9.txtHD.Text.Trim()); }
            if (t4aHMxqyfP9.sHdo_old != t4aHMxqyfP9.txtHDO.Text.Trim()) { Field.Add("sHdo"); Data.Add(t4aHMxqyfP9.txtHDO.Text.Trim()); }
            if (t4aHMxqyfP9.sRd_old != t4aHMxqyfP9.txtRD.Text.Trim()) { Field.Add("sRd"); Data.Add(t4aHMxqyfP9.txtRD.Text.Trim()); }
            if (t4aHMxqyfP9.sRdo_old != t4aHMxqyfP9.txtRDO.Text.Trim()) { Field.Add("sRdo"); Data.Add(t4aHMxqyfP9.txtRDO.Text.Trim()); }
            if (t4aHMxqyfP9.sOd_old != t4aHMxqyfP9.txtOD.Text.Trim()) { Field.Add("sOd"); Data.Add(t4aHMxqyfP9.txtOD.Text.Trim()); }
            if (t4aHMxqyfP9.sOdo_old != t4aHMxqyfP9.txtODO.Text.Trim()) { Field.Add("sOdo"); Data.Add(t4aHMxqyfP9.txtODO.Text.Trim()); }
            // Nothing is written when no value differs from the saved one.
            if (Field.Count > 0)
            {
                AppLib.Data.Wc7Payroll.ExportAttn_Wc7Payroll_UpdateMultiRecord(t4aHMxqyfP9.lstrTemplateID.ToString(), Field, Data);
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

            // These flags follow the same "1"/"0" rule as the other templates; rdb1 checked means
            // the overtime work unit flag is "1".
            sUserID = (this.HxIHMoRurF3.rdbUserID.IsChecked == true ? "1" : "0");//ok
            sEmploymentID = (this.HxIHMoRurF3.rdbEmploymentID.IsChecked == true ? "1" : "0");//ok
            sExportOT = (this.HxIHMoRurF3.chkExportOT.IsChecked == true ? "1" : "0");//ok
            sExportLeave = (this.HxIHMoRurF3.chkExportLeave.IsChecked == true ? "1" : "0");//ok
            sExportShort = (this.HxIHMoRurF3.chkExportShort.IsChecked == true ? "1" : "0");//ok
            sExportOTWorkUnit = (this.HxIHMoRurF3.rdb1.IsChecked == true ? "1" : "0");//ok


            // Day-type codes are compared and stored as trimmed text with no further check, so an
            // empty box saves an empty string.
            sWdw = HxIHMoRurF3.txtWD.Text.Trim();
            sWdo = HxIHMoRurF3.txtWDO.Text.Trim();
            sWddo = HxIHMoRurF3.txtWDDO.Text.Trim();

            sOdw = HxIHMoRurF3.txtOD.Text.Trim();
            sOdo = HxIHMoRurF3.txtODO.Text.Trim();
            sOddo = HxIHMoRurF3.txtODDO.Text.Trim();

            sRdw = HxIHMoRurF3.txtRD.Text.Trim();
            sRdo = HxIHMoRurF3.txtRDO.Text.Trim();
            sRddo = HxIHMoRurF3.txtRDDO.Text.Trim();

            sHdw = HxIHMoRurF3.txtHD.Text.Trim();
            sHdo = HxIHMoRurF3.txtHDO.Text.Trim();
            sHddo = HxIHMoRurF3.txtHDDO.Text.Trim();

            sAbsent = HxIHMoRurF3.txtAbsent.Text.Trim();

            if (HxIHMoRurF3.sUserID_old != sUserID) { Field.Add("sUserID"); Data.Add(sUserID); }
            if (HxIHMoRurF3.sEmploymentID_old != sEmploymentID) { Field.Add("sEmploymentID"); Data.Add(sEmploymentID); }
            if (HxIHMoRurF3.sExportOT_old != sExportOT) { Field.Add("sExportOT"); Data.Add(sExportOT); }
            if (HxIHMoRurF3.sExportLeave_old != sExportLeave) { Field.Add("sExportLeave"); Data.Add(sExportLeave); }
            if (HxIHMoRurF3.sExportShort_old != sExportShort) { Field.Add("sExportShort"); Data.Add(sExportShort); }
            if (HxIHMoRurF3.sExportOTWorkUnit_old != sExportOTWorkUnit) { Field.Add("sExportOTWorkUnit"); Data.Add(sExportOTWorkUnit); }

            if (HxIHMoRurF3.sWdw_old != sWdw) { Field.Add("sWdw"); Data.Add(sWdw); }
            if (HxIHMoRurF3.sWdo_old != sWdo) { Field.Add("sWdo"); Data.Add(sWdo); }
            if (HxIHMoRurF3.sWddo_old != sWddo) { Field.Add("sWddo"); Data.Add(sWddo); }

            if (HxIHMoRurF3.sOdw_old != sOdw) { Field.Add("sOdw"); Data.Add(sOdw); }
            if (HxIHMoRurF3.sOdo_old != sOdo) { Field.Add("sOdo"); Data.Add(sOdo); }
            if (HxIHMoRurF3.sOddo_old != sOddo) { Field.Add("sOddo"); Data.Add(sOddo); }

            if (HxIHMoRurF3.sRdw_old != sRdw) { Field.Add("sRdw"); Data.Add(sRdw); }
            if (HxIHMoRurF3.sRdo_old != sRdo) { Field.Add("sRdo"); Data.Add(sRdo); }
            if (HxIHMoRurF3.sRddo_old != sRddo) { Field.Add("sRddo"); Data.Add(sRddo); }

            if (HxIHMoRurF3.sHdw_old != sHdw) { Field.Add("sHdw"); Data.Add(sHdw); }
            if (HxIHMoRurF3.sHdo_old != sHdo) { Field.Add("sHdo"); Data.Add(sHdo); }
            if (HxIHMoRurF3.sHddo_old != sHddo) { Field.Add("sHddo"); Data.Add(sHddo); }

            // The absent code box is saved under the column name sAb_code, not sAbsent.
            if (HxIHMoRurF3.sAb_code_old != sAbsent) { Field.Add("sAb_code"); Data.Add(sAbsent); }


            // The SQL payroll update runs only when at least one field changed.
            if (Field.Count > 0)
            {
                AppLib.Data.SqlPayroll.ExportAttn_SQLPayroll_UpdateMultiRecord(HxIHMoRurF3.lstrTemplateID.ToString(), Field, Data);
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

            sUserID = (this.qibHMeZfkIp.rdbUserID.IsChecked == true ? "1" : "0");//ok
            sEmploymentID = (this.qibHMeZfkIp.rdbEmploymentID.IsChecked == true ? "1" : "0");//ok


            if (qibHMeZfkIp.sUserID_old != sUserID) { Field.Add("sUserID"); Data.Add(sUserID); }
            if (qibHMeZfkIp.sEmploymentID_old != sEmploymentID) { Field.Add("sEmploymentID"); Data.Add(sEmploymentID); }

            // The six overtime combo selections are joined by commas in fixed order, e.g. indexes
            // 0,2,-1,1,0,3 give "0,2,-1,1,0,3"; a combo with no selection contributes -1.
            string sSelectedOT = qibHMeZfkIp.cboOT1.SelectedIndex.ToString()
                                + "," + qibHMeZfkIp.cboOT2.SelectedIndex.ToString()
                                + "," + qibHMeZfkIp.cboOT3.SelectedIndex.ToString()
                                + "," + qibHMeZfkIp.cboOT4.SelectedIndex.ToString()
                                + "," + qibHMeZfkIp.cboOT5.SelectedIndex.ToString()
                                + "," + qibHMeZfkIp.cboOT6.SelectedIndex.ToString();
            // The joined string is compared as a whole, so a change in any one combo rewrites all
            // six.
            if (qibHMeZfkIp.sSelectedOT_old != sSelectedOT) { Field.Add("sSelectedOT"); Data.Add(sSelectedOT); }
            if (Field.Count > 0)
            {
                AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_UpdateMultiRecord(qibHMeZfkIp.lstrTemplateID.ToString(), Field, Data);
            }

            string sExportTemplateValue = string.Empty;
            int iTempCode = 0;
            string sTempDesp = string.Empty;
            StringBuilder sExportTemplate = new StringBuilder();

            // The grid's DataTable is disposed once the loop ends.
            using (DataTable dtExportAttn = (DataTable)qibHMeZfkIp.grdExport.ItemsSource)
            {
                foreach (DataRow dr in dtExportAttn.Rows)
                {
                    // An empty TempCode cell is written as 0 instead of failing the Int32
                    // conversion.
                    iTempCode = dr["TempCode"].ToString() != "" ? Convert.ToInt32(dr["TempCode"]) : 0;
                    sTempDesp = dr["TempDesp"].ToString();
                    // Each row becomes "code,description|", e.g. two rows give "5,Annual|7,Sick|";
                    // the string always ends in "|" and a comma or bar inside a description is not
                    // escaped.
                    sExportTemplate.Append(iTempCode.ToString() + "," + sTempDesp).Append("|");
                }
            }

            sExportTemplateValue = sExportTemplate.ToString();
            // The leave mapping is written only when the built string differs from the saved one,
            // so the row order in the grid is part of the comparison.
            if (qibHMeZfkIp.sExportTemplate_old != sExportTemplateValue)
            {
                // The grid text is written into Import_Leave with single quotes doubled, so a
                // description containing an apostrophe stays inside the SQL string literal; the
                // template ID is inserted as it stands.
                String sSQL = "UPDATE tblattnexporttemplate SET Import_Leave='" + sExportTemplateValue.Replace("'", "''") + "' where TemplateID = " + qibHMeZfkIp.lstrTemplateID.ToString() + "";
                AppLib.Data.Function.ExportAttn_Payroll_Leave(sSQL);
            }
        }
        #endregion        
    }
}

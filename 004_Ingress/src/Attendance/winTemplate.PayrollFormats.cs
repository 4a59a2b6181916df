namespace Ingress.Attendance {
    /// <summary>
    /// Interaction logic for winTemplate.xaml
    /// </summary>
    public partial class winTemplate : DevExpress.Xpf.Core.DXWindow, System.Windows.Markup.IComponentConnector {
        private void SaveUnipayTemplate() {
            string userIdField = string.Empty;
            string employmentIdField = string.Empty;
            string codeWithPay = string.Empty;
            string codeWithoutPay = string.Empty;
            string mutuallyExclusive = string.Empty;
            string leaveTypes = string.Empty;
            int columnOrder = 0;
            System.Collections.Generic.List<string> fields = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            userIdField = xYwHMnN7LuM.rdbUserID.IsChecked == true ? "pUserID" : "pEmploymentCode";
            employmentIdField = xYwHMnN7LuM.rdbEmploymentID.IsChecked == true ? "pEmploymentID" : "pEmploymentCode";
            if (xYwHMnN7LuM.sUserID_old != userIdField) {
                fields.Add("pidentificationID");
                values.Add(userIdField);
            }
            if (xYwHMnN7LuM.sEmploymentID_old != employmentIdField) {
                fields.Add("pemploymentid");
                values.Add(employmentIdField);
            }
            if (xYwHMnN7LuM.sWd_old != xYwHMnN7LuM.txtWD.Text.Trim()) {
                fields.Add("pWeekendsDay");
                values.Add(xYwHMnN7LuM.txtWD.Text.Trim());
            }
            if (xYwHMnN7LuM.sWdo_old != xYwHMnN7LuM.txtWDO.Text.Trim()) {
                fields.Add("pWeekendsDayOT");
                values.Add(xYwHMnN7LuM.txtWDO.Text.Trim());
            }
            if (xYwHMnN7LuM.sWddo_old != xYwHMnN7LuM.txtWDDO.Text.Trim()) {
                fields.Add("pWeekendsDayDOT");
                values.Add(xYwHMnN7LuM.txtWDDO.Text.Trim());
            }
            if (xYwHMnN7LuM.sHd_old != xYwHMnN7LuM.txtHD.Text.Trim()) {
                fields.Add("pHolidaysDay");
                values.Add(xYwHMnN7LuM.txtHD.Text.Trim());
            }
            if (xYwHMnN7LuM.sHdo_old != xYwHMnN7LuM.txtHDO.Text.Trim()) {
                fields.Add("pHolidaysDayOT");
                values.Add(xYwHMnN7LuM.txtHDO.Text.Trim());
            }
            if (xYwHMnN7LuM.sHddo_old != xYwHMnN7LuM.txtHDDO.Text.Trim()) {
                fields.Add("pHolidaysDayDOT");
                values.Add(xYwHMnN7LuM.txtHDDO.Text.Trim());
            }
            if (xYwHMnN7LuM.sRd_old != xYwHMnN7LuM.txtRD.Text.Trim()) {
                fields.Add("pRestDay");
                values.Add(xYwHMnN7LuM.txtRD.Text.Trim());
            }
            if (xYwHMnN7LuM.sRdo_old != xYwHMnN7LuM.txtRDO.Text.Trim()) {
                fields.Add("pRestDayOT");
                values.Add(xYwHMnN7LuM.txtRDO.Text.Trim());
            }
            if (xYwHMnN7LuM.sRddo_old != xYwHMnN7LuM.txtRDDO.Text.Trim()) {
                fields.Add("pRestDayDOT");
                values.Add(xYwHMnN7LuM.txtRDDO.Text.Trim());
            }
            if (xYwHMnN7LuM.sOd_old != xYwHMnN7LuM.txtOD.Text.Trim()) {
                fields.Add("pOrdinaryDay");
                values.Add(xYwHMnN7LuM.txtOD.Text.Trim());
            }
            if (xYwHMnN7LuM.sOdo_old != xYwHMnN7LuM.txtODO.Text.Trim()) {
                fields.Add("pOrdinaryDayOT");
                values.Add(xYwHMnN7LuM.txtODO.Text.Trim());
            }
            if (xYwHMnN7LuM.sOddo_old != xYwHMnN7LuM.txtODDO.Text.Trim()) {
                fields.Add("pOrdinaryDayDOT");
                values.Add(xYwHMnN7LuM.txtODDO.Text.Trim());
            }
            if (xYwHMnN7LuM.sAd_old != xYwHMnN7LuM.txtAD.Text.Trim()) {
                fields.Add("pAbsentDay");
                values.Add(xYwHMnN7LuM.txtAD.Text.Trim());
            }
            if (xYwHMnN7LuM.sAdo_old != xYwHMnN7LuM.txtADO.Text.Trim()) {
                fields.Add("pAbsentDayOT");
                values.Add(xYwHMnN7LuM.txtADO.Text.Trim());
            }
            if (xYwHMnN7LuM.sAddo_old != xYwHMnN7LuM.txtADDO.Text.Trim()) {
                fields.Add("pAbsentDayDOT");
                values.Add(xYwHMnN7LuM.txtADDO.Text.Trim());
            }
            if (fields.Count > 0) {
                AppLib.Data.UnipayPayroll.ExportAttn_UnipayPayroll_UpdateMultiRecord(xYwHMnN7LuM.lstrTemplateID.ToString(), fields, values);
            }
            using (System.Data.DataTable table = (System.Data.DataTable)xYwHMnN7LuM.grdLeaveType.ItemsSource) {
                foreach (System.Data.DataRow row in table.Rows) {
                    columnOrder = System.Convert.ToInt32(row["tbColumnOrder"]);
                    codeWithoutPay = row["tbUnipayCodeWOP"].ToString();
                    codeWithPay = row["tbUnipayCodeWPay"].ToString();
                    mutuallyExclusive = row["tbMutuallyExclusive"].ToString();
                    if (!(codeWithoutPay == "" && codeWithPay == "") || mutuallyExclusive != "") {
                        { builder.Append(
                               columnOrder.ToString() + "," + codeWithoutPay +
                               "," + codeWithPay + "," + mutuallyExclusive).Append("|"); }
                    }
                    ;
                }
                ;
            }
            ;
            leaveTypes = builder.ToString();
            if (leaveTypes.Length > 0)
                leaveTypes = leaveTypes.Remove(leaveTypes.Length - 1);
            if (xYwHMnN7LuM.sLeaveType_old != leaveTypes) {
                string sql =
                    @"UPDATE iAS_ExportAttn_PayrollTemplate SET " +
                    @" tbLeaveType_Str='" + leaveTypes.Replace("'", "''") + "'" +
                    @" where tbTemplateID = " + xYwHMnN7LuM.lstrTemplateID.ToString();
                AppLib.Data.Function.ExportAttn_Payroll_Leave(sql);
            }
            ;
        }

        private void SaveMyobTemplate() {
            string userIdField = string.Empty;
            string employmentIdField = string.Empty;
            string myobCode = string.Empty;
            string leaveTypes = string.Empty;
            int columnOrder = 0;
            System.Collections.Generic.List<string> fields = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            userIdField = g0fHMjqLGJD.rdbUserID.IsChecked == true ? "pUserID" : "pEmploymentCode";
            employmentIdField = g0fHMjqLGJD.rdbEmploymentID.IsChecked == true ? "pEmploymentID" : "pEmploymentCode";
            if (g0fHMjqLGJD.sUserID_old != userIdField) {
                fields.Add("pidentificationID");
                values.Add(userIdField);
            }
            if (g0fHMjqLGJD.sEmploymentID_old != employmentIdField) {
                fields.Add("pemploymentid");
                values.Add(employmentIdField);
            }
            if (g0fHMjqLGJD.sWd_old != g0fHMjqLGJD.txtWD.Text.Trim()) {
                fields.Add("pWeekendsDay");
                values.Add(g0fHMjqLGJD.txtWD.Text.Trim());
            }
            if (g0fHMjqLGJD.sWdo_old != g0fHMjqLGJD.txtWDO.Text.Trim()) {
                fields.Add("pWeekendsDayOT");
                values.Add(g0fHMjqLGJD.txtWDO.Text.Trim());
            }
            if (g0fHMjqLGJD.sWddo_old != g0fHMjqLGJD.txtWDDO.Text.Trim()) {
                fields.Add("pWeekendsDayDOT");
                values.Add(g0fHMjqLGJD.txtWDDO.Text.Trim());
            }
            if (g0fHMjqLGJD.sHd_old != g0fHMjqLGJD.txtHD.Text.Trim()) {
                fields.Add("pHolidaysDay");
                values.Add(g0fHMjqLGJD.txtHD.Text.Trim());
            }
            if (g0fHMjqLGJD.sHdo_old != g0fHMjqLGJD.txtHDO.Text.Trim()) {
                fields.Add("pHolidaysDayOT");
                values.Add(g0fHMjqLGJD.txtHDO.Text.Trim());
            }
            if (g0fHMjqLGJD.sHddo_old != g0fHMjqLGJD.txtHDDO.Text.Trim()) {
                fields.Add("pHolidaysDayDOT");
                values.Add(g0fHMjqLGJD.txtHDDO.Text.Trim());
            }
            if (g0fHMjqLGJD.sRd_old != g0fHMjqLGJD.txtRD.Text.Trim()) {
                fields.Add("pRestDay");
                values.Add(g0fHMjqLGJD.txtRD.Text.Trim());
            }
            if (g0fHMjqLGJD.sRdo_old != g0fHMjqLGJD.txtRDO.Text.Trim()) {
                fields.Add("pRestDayOT");
                values.Add(g0fHMjqLGJD.txtRDO.Text.Trim());
            }
            if (g0fHMjqLGJD.sRddo_old != g0fHMjqLGJD.txtRDDO.Text.Trim()) {
                fields.Add("pRestDayDOT");
                values.Add(g0fHMjqLGJD.txtRDDO.Text.Trim());
            }
            if (g0fHMjqLGJD.sOd_old != g0fHMjqLGJD.txtOD.Text.Trim()) {
                fields.Add("pOrdinaryDay");
                values.Add(g0fHMjqLGJD.txtOD.Text.Trim());
            }
            if (g0fHMjqLGJD.sOdo_old != g0fHMjqLGJD.txtODO.Text.Trim()) {
                fields.Add("pOrdinaryDayOT");
                values.Add(g0fHMjqLGJD.txtODO.Text.Trim());
            }
            if (g0fHMjqLGJD.sOddo_old != g0fHMjqLGJD.txtODDO.Text.Trim()) {
                fields.Add("pOrdinaryDayDOT");
                values.Add(g0fHMjqLGJD.txtODDO.Text.Trim());
            }
            if (g0fHMjqLGJD.sAd_old != g0fHMjqLGJD.txtAD.Text.Trim()) {
                fields.Add("pAbsentDay");
                values.Add(g0fHMjqLGJD.txtAD.Text.Trim());
            }
            if (g0fHMjqLGJD.sAdo_old != g0fHMjqLGJD.txtADO.Text.Trim()) {
                fields.Add("pAbsentDayOT");
                values.Add(g0fHMjqLGJD.txtADO.Text.Trim());
            }
            if (g0fHMjqLGJD.sAddo_old != g0fHMjqLGJD.txtADDO.Text.Trim()) {
                fields.Add("pAbsentDayDOT");
                values.Add(g0fHMjqLGJD.txtADDO.Text.Trim());
            }
            if (fields.Count > 0) {
                AppLib.Data.MyobPayroll.ExportAttn_MyobPayroll_UpdateMultiRecord(g0fHMjqLGJD.lstrTemplateID.ToString(), fields, values);
            }
            using (System.Data.DataTable table = (System.Data.DataTable)g0fHMjqLGJD.grdLeaveType.ItemsSource) {
                foreach (System.Data.DataRow row in table.Rows) {
                    columnOrder = System.Convert.ToInt32(row["tbColumnOrder"]);
                    myobCode = row["tbMyobCode"].ToString();
                    if (myobCode != "") {
                        { builder.Append(columnOrder.ToString() + "," + myobCode).Append("|"); }
                    }
                    ; }
                ;
            }
            ;
            leaveTypes = builder.ToString();
            if (leaveTypes.Length > 0)
                leaveTypes = leaveTypes.Remove(leaveTypes.Length - 1);
            if (g0fHMjqLGJD.sLeaveType_old != leaveTypes) {
                string sql =
                    @"UPDATE iAS_ExportAttn_PayrollTemplate SET " +
                    @" tbLeaveType_Str='" + leaveTypes.Replace("'", "''") + "'" +
                    @" where tbTemplateID = " + g0fHMjqLGJD.lstrTemplateID.ToString();
                AppLib.Data.Function.ExportAttn_Payroll_Leave(sql);
            }
            ;
        }

        private void SaveReckonTemplate() {
            string userIdField = string.Empty;
            string employmentIdField = string.Empty;
            System.Collections.Generic.List<string> fields = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
            userIdField = d8tHMwQs8ML.rdbUserID.IsChecked == true ? "pUserID" : "pEmploymentCode";
            employmentIdField = d8tHMwQs8ML.rdbEmploymentID.IsChecked == true ? "pEmploymentID" : "pEmploymentCode";
            if (d8tHMwQs8ML.sUserID_old != userIdField) {
                fields.Add("pidentificationID");
                values.Add(userIdField);
            }
            if (d8tHMwQs8ML.sEmploymentID_old != employmentIdField) {
                fields.Add("pemploymentid");
                values.Add(employmentIdField);
            }
            if (fields.Count > 0) {
                AppLib.Data.ReckonPayroll.ExportAttn_ReckonPayroll_UpdateMultiRecord(d8tHMwQs8ML.lstrTemplateID.ToString(), fields, values);
            }
        }
    }
}

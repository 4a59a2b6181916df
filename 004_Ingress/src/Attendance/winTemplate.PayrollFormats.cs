/*
 * Writes the edited settings of the Unipay, MYOB and Reckon payroll panels back to their template
 * record, and sends only values that differ from the *_old copies each panel holds. Each method
 * builds two parallel lists, with a field name and its new text at the same index, and passes them
 * with the panel's lstrTemplateID to the matching UpdateMultiRecord call. Nothing is sent when no
 * value changed. Unipay and MYOB then join their leave grid rows into one "|"-separated string. If
 * that string differs from sLeaveType_old, they update tbLeaveType_Str with a SQL statement run
 * through Function.ExportAttn_Payroll_Leave. No method catches exceptions, so any failure passes
 * to the caller with earlier writes already made.
 */
namespace Ingress.Attendance {
    /// <summary>
    /// Interaction logic for winTemplate.xaml
    /// </summary>
    public partial class winTemplate : DevExpress.Xpf.Core.DXWindow, System.Windows.Markup.IComponentConnector {
        /// <summary>
        /// Compares each Unipay box with its *_old value and then rebuilds the leave string. The
        /// field update finishes before any leave row is read, so a bad leave row stops the method
        /// with the field changes already stored.
        /// </summary>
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
            // Radio choices are stored as field names. A checked rdbUserID gives "pUserID", and
            // anything else, including IsChecked null, gives "pEmploymentCode".
            userIdField = ucPayrollUnipay.rdbUserID.IsChecked == true ? "pUserID" : "pEmploymentCode";
            // When rdbEmploymentID is not checked, the employment choice also falls back to
            // "pEmploymentCode", so both settings can hold that same string at once.
            employmentIdField = ucPayrollUnipay.rdbEmploymentID.IsChecked == true ? "pEmploymentID" : "pEmploymentCode";
            // Each change adds a name to fields and its value to values in the same step, which
            // keeps the two lists lined up by index. If only txtWD changed, the result is fields
            // ["pWeekendsDay"] with values [its trimmed text].
            if (ucPayrollUnipay.sUserID_old != userIdField) {
                fields.Add("pidentificationID");
                values.Add(userIdField);
            }
            if (ucPayrollUnipay.sEmploymentID_old != employmentIdField) {
                fields.Add("pemploymentid");
                values.Add(employmentIdField);
            }
            // Both sides of the test use trimmed text, so a box holding " 2 " against a stored "2"
            // counts as unchanged and is not sent.
            if (ucPayrollUnipay.sWd_old != ucPayrollUnipay.txtWD.Text.Trim()) {
                fields.Add("pWeekendsDay");
                values.Add(ucPayrollUnipay.txtWD.Text.Trim());
            }
            if (ucPayrollUnipay.sWdo_old != ucPayrollUnipay.txtWDO.Text.Trim()) {
                fields.Add("pWeekendsDayOT");
                values.Add(ucPayrollUnipay.txtWDO.Text.Trim());
            }
            if (ucPayrollUnipay.sWddo_old != ucPayrollUnipay.txtWDDO.Text.Trim()) {
                fields.Add("pWeekendsDayDOT");
                values.Add(ucPayrollUnipay.txtWDDO.Text.Trim());
            }
            if (ucPayrollUnipay.sHd_old != ucPayrollUnipay.txtHD.Text.Trim()) {
                fields.Add("pHolidaysDay");
                values.Add(ucPayrollUnipay.txtHD.Text.Trim());
            }
            if (ucPayrollUnipay.sHdo_old != ucPayrollUnipay.txtHDO.Text.Trim()) {
                fields.Add("pHolidaysDayOT");
                values.Add(ucPayrollUnipay.txtHDO.Text.Trim());
            }
            if (ucPayrollUnipay.sHddo_old != ucPayrollUnipay.txtHDDO.Text.Trim()) {
                fields.Add("pHolidaysDayDOT");
                values.Add(ucPayrollUnipay.txtHDDO.Text.Trim());
            }
            if (ucPayrollUnipay.sRd_old != ucPayrollUnipay.txtRD.Text.Trim()) {
                fields.Add("pRestDay");
                values.Add(ucPayrollUnipay.txtRD.Text.Trim());
            }
            if (ucPayrollUnipay.sRdo_old != ucPayrollUnipay.txtRDO.Text.Trim()) {
                fields.Add("pRestDayOT");
                values.Add(ucPayrollUnipay.txtRDO.Text.Trim());
            }
            if (ucPayrollUnipay.sRddo_old != ucPayrollUnipay.txtRDDO.Text.Trim()) {
                fields.Add("pRestDayDOT");
                values.Add(ucPayrollUnipay.txtRDDO.Text.Trim());
            }
            if (ucPayrollUnipay.sOd_old != ucPayrollUnipay.txtOD.Text.Trim()) {
                fields.Add("pOrdinaryDay");
                values.Add(ucPayrollUnipay.txtOD.Text.Trim());
            }
            if (ucPayrollUnipay.sOdo_old != ucPayrollUnipay.txtODO.Text.Trim()) {
                fields.Add("pOrdinaryDayOT");
                values.Add(ucPayrollUnipay.txtODO.Text.Trim());
            }
            if (ucPayrollUnipay.sOddo_old != ucPayrollUnipay.txtODDO.Text.Trim()) {
                fields.Add("pOrdinaryDayDOT");
                values.Add(ucPayrollUnipay.txtODDO.Text.Trim());
            }
            if (ucPayrollUnipay.sAd_old != ucPayrollUnipay.txtAD.Text.Trim()) {
                fields.Add("pAbsentDay");
                values.Add(ucPayrollUnipay.txtAD.Text.Trim());
            }
            if (ucPayrollUnipay.sAdo_old != ucPayrollUnipay.txtADO.Text.Trim()) {
                fields.Add("pAbsentDayOT");
                values.Add(ucPayrollUnipay.txtADO.Text.Trim());
            }
            if (ucPayrollUnipay.sAddo_old != ucPayrollUnipay.txtADDO.Text.Trim()) {
                fields.Add("pAbsentDayDOT");
                values.Add(ucPayrollUnipay.txtADDO.Text.Trim());
            }
            // With no changed field the update call is skipped, and only the leave string can
            // still be written.
            if (fields.Count > 0) {
                AppLib.Data.UnipayPayroll.ExportAttn_UnipayPayroll_UpdateMultiRecord(ucPayrollUnipay.lstrTemplateID.ToString(), fields, values);
            }
            // The leave grid source must be a non-null DataTable. The cast and table.Rows assume
            // one, and no null check is made as in the payroll branch of SaveTemplate.
            using (System.Data.DataTable table = (System.Data.DataTable)ucPayrollUnipay.grdLeaveType.ItemsSource) {
                foreach (System.Data.DataRow row in table.Rows) {
                    // tbColumnOrder must hold a number. DBNull or text that is not a number makes
                    // Convert.ToInt32 throw, which ends the method.
                    columnOrder = System.Convert.ToInt32(row["tbColumnOrder"]);
                    codeWithoutPay = row["tbUnipayCodeWOP"].ToString();
                    codeWithPay = row["tbUnipayCodeWPay"].ToString();
                    mutuallyExclusive = row["tbMutuallyExclusive"].ToString();
                    // A row is kept when either pay code is non-empty or tbMutuallyExclusive is
                    // set. A row with all three empty is skipped. Each kept row adds
                    // "order,WOP,WPay,ME|", so order 3 with only WOP "L01" gives "3,L01,,|".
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
            // The trailing "|" is removed, so "3,L01,,|5,,P02,1|" becomes "3,L01,,|5,,P02,1". An
            // empty builder stays "" and skips Remove, which would throw on a length of zero.
            if (leaveTypes.Length > 0)
                leaveTypes = leaveTypes.Remove(leaveTypes.Length - 1);
            // The joined string is compared as a whole. Changing a code or the row order triggers
            // the update, while the same rows in the same order do not.
            if (ucPayrollUnipay.sLeaveType_old != leaveTypes) {
                // Single quotes in the codes are doubled so they stay inside the SQL literal. The
                // template ID is appended as bare text with no quotes around it.
                string sql =
                    @"UPDATE iAS_ExportAttn_PayrollTemplate SET " +
                    @" tbLeaveType_Str='" + leaveTypes.Replace("'", "''") + "'" +
                    @" where tbTemplateID = " + ucPayrollUnipay.lstrTemplateID.ToString();
                AppLib.Data.Function.ExportAttn_Payroll_Leave(sql);
            }
            ;
        }

        /// <summary>
        /// Follows the same change tracking as the Unipay saver, using the MYOB panel and
        /// MyobPayroll's update call. Only the shape of the leave rows differs.
        /// </summary>
        private void SaveMyobTemplate() {
            string userIdField = string.Empty;
            string employmentIdField = string.Empty;
            string myobCode = string.Empty;
            string leaveTypes = string.Empty;
            int columnOrder = 0;
            System.Collections.Generic.List<string> fields = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            userIdField = ucPayrollMyob.rdbUserID.IsChecked == true ? "pUserID" : "pEmploymentCode";
            employmentIdField = ucPayrollMyob.rdbEmploymentID.IsChecked == true ? "pEmploymentID" : "pEmploymentCode";
            if (ucPayrollMyob.sUserID_old != userIdField) {
                fields.Add("pidentificationID");
                values.Add(userIdField);
            }
            if (ucPayrollMyob.sEmploymentID_old != employmentIdField) {
                fields.Add("pemploymentid");
                values.Add(employmentIdField);
            }
            if (ucPayrollMyob.sWd_old != ucPayrollMyob.txtWD.Text.Trim()) {
                fields.Add("pWeekendsDay");
                values.Add(ucPayrollMyob.txtWD.Text.Trim());
            }
            if (ucPayrollMyob.sWdo_old != ucPayrollMyob.txtWDO.Text.Trim()) {
                fields.Add("pWeekendsDayOT");
                values.Add(ucPayrollMyob.txtWDO.Text.Trim());
            }
            if (ucPayrollMyob.sWddo_old != ucPayrollMyob.txtWDDO.Text.Trim()) {
                fields.Add("pWeekendsDayDOT");
                values.Add(ucPayrollMyob.txtWDDO.Text.Trim());
            }
            if (ucPayrollMyob.sHd_old != ucPayrollMyob.txtHD.Text.Trim()) {
                fields.Add("pHolidaysDay");
                values.Add(ucPayrollMyob.txtHD.Text.Trim());
            }
            if (ucPayrollMyob.sHdo_old != ucPayrollMyob.txtHDO.Text.Trim()) {
                fields.Add("pHolidaysDayOT");
                values.Add(ucPayrollMyob.txtHDO.Text.Trim());
            }
            if (ucPayrollMyob.sHddo_old != ucPayrollMyob.txtHDDO.Text.Trim()) {
                fields.Add("pHolidaysDayDOT");
                values.Add(ucPayrollMyob.txtHDDO.Text.Trim());
            }
            if (ucPayrollMyob.sRd_old != ucPayrollMyob.txtRD.Text.Trim()) {
                fields.Add("pRestDay");
                values.Add(ucPayrollMyob.txtRD.Text.Trim());
            }
            if (ucPayrollMyob.sRdo_old != ucPayrollMyob.txtRDO.Text.Trim()) {
                fields.Add("pRestDayOT");
                values.Add(ucPayrollMyob.txtRDO.Text.Trim());
            }
            if (ucPayrollMyob.sRddo_old != ucPayrollMyob.txtRDDO.Text.Trim()) {
                fields.Add("pRestDayDOT");
                values.Add(ucPayrollMyob.txtRDDO.Text.Trim());
            }
            if (ucPayrollMyob.sOd_old != ucPayrollMyob.txtOD.Text.Trim()) {
                fields.Add("pOrdinaryDay");
                values.Add(ucPayrollMyob.txtOD.Text.Trim());
            }
            if (ucPayrollMyob.sOdo_old != ucPayrollMyob.txtODO.Text.Trim()) {
                fields.Add("pOrdinaryDayOT");
                values.Add(ucPayrollMyob.txtODO.Text.Trim());
            }
            if (ucPayrollMyob.sOddo_old != ucPayrollMyob.txtODDO.Text.Trim()) {
                fields.Add("pOrdinaryDayDOT");
                values.Add(ucPayrollMyob.txtODDO.Text.Trim());
            }
            if (ucPayrollMyob.sAd_old != ucPayrollMyob.txtAD.Text.Trim()) {
                fields.Add("pAbsentDay");
                values.Add(ucPayrollMyob.txtAD.Text.Trim());
            }
            if (ucPayrollMyob.sAdo_old != ucPayrollMyob.txtADO.Text.Trim()) {
                fields.Add("pAbsentDayOT");
                values.Add(ucPayrollMyob.txtADO.Text.Trim());
            }
            if (ucPayrollMyob.sAddo_old != ucPayrollMyob.txtADDO.Text.Trim()) {
                fields.Add("pAbsentDayDOT");
                values.Add(ucPayrollMyob.txtADDO.Text.Trim());
            }
            if (fields.Count > 0) {
                // The same parallel field and value lists go to MyobPayroll, keyed by the MYOB
                // panel's template ID.
                AppLib.Data.MyobPayroll.ExportAttn_MyobPayroll_UpdateMultiRecord(ucPayrollMyob.lstrTemplateID.ToString(), fields, values);
            }
            // The same non-null DataTable precondition applies to this panel's leave grid.
            using (System.Data.DataTable table = (System.Data.DataTable)ucPayrollMyob.grdLeaveType.ItemsSource) {
                foreach (System.Data.DataRow row in table.Rows) {
                    columnOrder = System.Convert.ToInt32(row["tbColumnOrder"]);
                    myobCode = row["tbMyobCode"].ToString();
                    // Only rows with a non-empty tbMyobCode are kept, each as "order,code|". Rows
                    // (2,"SL") and (4,"") give "2,SL|", which the trim below turns into "2,SL".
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
            // The MYOB leave string goes to the same tbLeaveType_Str column of
            // iAS_ExportAttn_PayrollTemplate as Unipay's, keyed by this panel's template ID.
            if (ucPayrollMyob.sLeaveType_old != leaveTypes) {
                string sql =
                    @"UPDATE iAS_ExportAttn_PayrollTemplate SET " +
                    @" tbLeaveType_Str='" + leaveTypes.Replace("'", "''") + "'" +
                    @" where tbTemplateID = " + ucPayrollMyob.lstrTemplateID.ToString();
                AppLib.Data.Function.ExportAttn_Payroll_Leave(sql);
            }
            ;
        }

        /// <summary>
        /// Reckon tracks only the two ID choices and has no rate boxes or leave grid to save.
        /// </summary>
        private void SaveReckonTemplate() {
            string userIdField = string.Empty;
            string employmentIdField = string.Empty;
            System.Collections.Generic.List<string> fields = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
            userIdField = ucPayrollReckon.rdbUserID.IsChecked == true ? "pUserID" : "pEmploymentCode";
            employmentIdField = ucPayrollReckon.rdbEmploymentID.IsChecked == true ? "pEmploymentID" : "pEmploymentCode";
            // When only the employment choice changed, fields holds just "pemploymentid" and
            // values holds the one matching name.
            if (ucPayrollReckon.sUserID_old != userIdField) {
                fields.Add("pidentificationID");
                values.Add(userIdField);
            }
            if (ucPayrollReckon.sEmploymentID_old != employmentIdField) {
                fields.Add("pemploymentid");
                values.Add(employmentIdField);
            }
            // With neither ID choice changed the method makes no call at all.
            if (fields.Count > 0) {
                AppLib.Data.ReckonPayroll.ExportAttn_ReckonPayroll_UpdateMultiRecord(ucPayrollReckon.lstrTemplateID.ToString(), fields, values);
            }
        }
    }
}

/*
 * Saves edits from a template window's payroll and field-selection panels to the data layer, and
 * writes only the values that changed. The three payroll savers compare each control's current
 * value with the value the panel holds in its old_* or *_old field. They collect changed column
 * names and values in two parallel lists through AddChangedField. They then make one multi-column
 * update keyed by the panel's template ID, and only when at least one value changed.
 * SaveSelectedFields rebuilds a delimited selection string from a DataTable, writes it to a detail
 * or summary record depending on status and database type, and logs each successful write.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Ingress.Attendance {
    public partial class winTemplate {
        /// <summary>
        /// Appends the column name and its new value at the same index of the two parallel lists,
        /// so fields[i] always names the column for values[i]. For example, old "50" with current
        /// "50" adds nothing, while current "60" adds the pair ("column", "60").
        /// </summary>
        private static void AddChangedField(List<string> fields, List<string> values, string field, string current, string old) {
            // String inequality here is an ordinal value comparison, so "10" against "10.00"
            // counts as a change. A null old value against any current string, including "", also
            // counts as a change.
            if (old != current) {
                fields.Add(field);
                values.Add(current);
            }
        }

        /// <summary>
        /// Builds a positional options string from fourteen checkboxes and then checks it and
        /// fourteen amount text boxes against their loaded values.
        /// </summary>
        private void SaveGarleroPayrollSettings() {
            List<string> fields = new List<string>();
            List<string> values = new List<string>();
            // Each checkbox line appends one looked-up fragment in a fixed order, so the layout of
            // the saved string depends on the order of the lines below.
            string options = string.Empty;

            // IsChecked is a nullable bool, so comparing it with true treats both unchecked and
            // indeterminate as off and picks the second string.
            options += ucPayrollGarlero.chkAllowanceGeneral.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789700) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789692);
            options += ucPayrollGarlero.chkAllowanceMeal.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789716) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789708);
            options += ucPayrollGarlero.chkAllowanceTransport.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789732) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789724);
            options += ucPayrollGarlero.chkAllowancePhone.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789748) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789740);
            options += ucPayrollGarlero.chkClaims.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789764) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789756);
            options += ucPayrollGarlero.chkCommission.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789780) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789772);
            options += ucPayrollGarlero.chkBonus.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789796) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789788);
            options += ucPayrollGarlero.chkAllowancePetro.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789812) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789804);
            options += ucPayrollGarlero.chkAllowanceParking.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789828) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789820);
            options += ucPayrollGarlero.chkAllowanceIncentive.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789844) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789836);
            options += ucPayrollGarlero.chkAllowanceLaudry.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789860) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789852);
            options += ucPayrollGarlero.chkAllowanceCashHandling.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789876) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789868);
            options += ucPayrollGarlero.chkWagesArrears.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789892) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789884);
            options += ucPayrollGarlero.chkAllowanceOthers.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789906) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789900);

            // The whole options string is compared as one value, so toggling any single checkbox
            // writes the entire string into one column.
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789912), options, ucPayrollGarlero.old_options);
            // Text is trimmed before the comparison, so added leading or trailing spaces don't
            // count as an edit. A cleared box yields "", which differs from a non-empty old value
            // and is saved as empty.
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789944), ucPayrollGarlero.txtAllowanceGeneral.Text.Trim(), ucPayrollGarlero.old_general);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789982), ucPayrollGarlero.txtAllowanceMeal.Text.Trim(), ucPayrollGarlero.old_meal);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790014), ucPayrollGarlero.txtAllowanceTransport.Text.Trim(), ucPayrollGarlero.old_transport);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790056), ucPayrollGarlero.txtAllowancePhone.Text.Trim(), ucPayrollGarlero.old_phone);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790090), ucPayrollGarlero.txtClaims.Text.Trim(), ucPayrollGarlero.old_claims);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790106), ucPayrollGarlero.txtCommission.Text.Trim(), ucPayrollGarlero.old_commission);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790130), ucPayrollGarlero.txtBonus.Text.Trim(), ucPayrollGarlero.old_bonus);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790144), ucPayrollGarlero.txtAllowancePetro.Text.Trim(), ucPayrollGarlero.old_petro);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790178), ucPayrollGarlero.txtAllowanceParking.Text.Trim(), ucPayrollGarlero.old_parking);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790216), ucPayrollGarlero.txtAllowanceIncentive.Text.Trim(), ucPayrollGarlero.old_incentive);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790258), ucPayrollGarlero.txtAllowanceLaudry.Text.Trim(), ucPayrollGarlero.old_laudry);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790294), ucPayrollGarlero.txtAllowanceCashHandling.Text.Trim(), ucPayrollGarlero.old_cashhandling);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790344), ucPayrollGarlero.txtWagesArrears.Text.Trim(), ucPayrollGarlero.old_wagesarrears);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790374), ucPayrollGarlero.txtAllowanceOthers.Text.Trim(), ucPayrollGarlero.old_others);

            // Skips the data call entirely when nothing changed, so no update is issued with an
            // empty column list.
            if (fields.Count > 0) {
                // The template ID selects the record to update, and the two lists are passed in
                // matching order.
                AppLib.Data.GarleroPayroll.ExportAttn_Payroll_UpdateMultiRecord(ucPayrollGarlero.lstrTemplateID.ToString(), fields, values);
            }
        }

        /// <summary>
        /// Uses the same changed-field pattern as the method above for two combo boxes and twelve
        /// text boxes. The results go to a different data-layer update.
        /// </summary>
        private void SavePastelPayrollSettings() {
            List<string> fields = new List<string>();
            List<string> values = new List<string>();

            // EditValue.ToString() throws NullReferenceException when the combo has no value. This
            // method has no try block, so that exception reaches the caller before any update is
            // made.
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790410), ucPayrollPastel.cboID.EditValue.ToString(), ucPayrollPastel.sID_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790428), ucPayrollPastel.cboHourFormat.EditValue.ToString(), ucPayrollPastel.sHourFormat_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790454), ucPayrollPastel.txtWD.Text.Trim(), ucPayrollPastel.sWd_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790482), ucPayrollPastel.txtWDO.Text.Trim(), ucPayrollPastel.sWdo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790510), ucPayrollPastel.txtWDDO.Text.Trim(), ucPayrollPastel.sWddo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790540), ucPayrollPastel.txtOD.Text.Trim(), ucPayrollPastel.sOd_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790568), ucPayrollPastel.txtODO.Text.Trim(), ucPayrollPastel.sOdo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790596), ucPayrollPastel.txtODDO.Text.Trim(), ucPayrollPastel.sOddo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790626), ucPayrollPastel.txtHD.Text.Trim(), ucPayrollPastel.sHd_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790654), ucPayrollPastel.txtHDO.Text.Trim(), ucPayrollPastel.sHdo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790682), ucPayrollPastel.txtHDDO.Text.Trim(), ucPayrollPastel.sHddo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790712), ucPayrollPastel.txtRD.Text.Trim(), ucPayrollPastel.sRd_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790740), ucPayrollPastel.txtRDO.Text.Trim(), ucPayrollPastel.sRdo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790768), ucPayrollPastel.txtRDDO.Text.Trim(), ucPayrollPastel.sRddo_old);

            // The update happens only if at least one of the fourteen comparisons found a
            // difference.
            if (fields.Count > 0) {
                AppLib.Data.PastelPayroll.UpdateMultiRecords(ucPayrollPastel.lstrTemplateID.ToString(), fields, values);
            }
        }

        /// <summary>
        /// Compares two entry controls and four checkboxes with their stored values and sends any
        /// changes in one update.
        /// </summary>
        private void SaveVipPayrollSettings() {
            List<string> fields = new List<string>();
            List<string> values = new List<string>();

            // Each checkbox is first mapped to one of two looked-up strings, so it can be compared
            // with its stored string value rather than with a bool.
            string overtime = ucPayrollVip.chkOvertime.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790804) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790798);
            string restday = ucPayrollVip.chkRestday.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790816) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790810);
            string offday = ucPayrollVip.chkOffday.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790828) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790822);
            string holiday = ucPayrollVip.chkHoliday.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790840) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790834);

            // Ordering follows the AddChangedField calls, so a change to only the holiday box
            // sends exactly one column and one value.
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790846), ucPayrollVip.cboID.EditValue.ToString(), ucPayrollVip.sIDSelection_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790864), ucPayrollVip.txtCompanyCode.Text.Trim(), ucPayrollVip.sCompanyCode_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790892), overtime, ucPayrollVip.overtime_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790912), restday, ucPayrollVip.restday_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790942), offday, ucPayrollVip.offday_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790970), holiday, ucPayrollVip.holiday_old);

            // When all six comparisons match, no data call is made.
            if (fields.Count > 0) {
                AppLib.Data.VIPPayroll.UpdateMultiRecords(ucPayrollVip.lstrTemplateID.ToString(), fields, values);
            }
        }

        /// <summary>
        /// Writes the chosen export fields only when the rebuilt selection differs from the stored
        /// one. Any failure is reported to the error log instead of being thrown.
        /// </summary>
        private void SaveSelectedFields() {
            string selectedFields = string.Empty;
            string fieldNames = string.Empty;

            try {
                foreach (DataRow row in ucTemplateDetails.dtSelectedFields.Rows) {
                    // Each row adds two column values joined by one looked-up separator and
                    // followed by a looked-up terminator. The third column goes into fieldNames
                    // with no separator, and that string is used only for the log entry.
                    selectedFields = selectedFields + row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791000)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791024) + row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791030)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791042);
                    fieldNames += row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791048)].ToString();
                }

                // Drops the final character of the built string. When the table has no rows the
                // string stays empty, which avoids Remove(-1), since that call would throw.
                selectedFields = !string.IsNullOrEmpty(selectedFields) ? selectedFields.Remove(selectedFields.Length - 1) : selectedFields;

                // An unchanged selection skips every write and every log entry.
                if (selectedFields != ucTemplateDetails.objExportOptions.SelectedFields) {
                    string status = ucTemplateDetails.sStatus;

                    // The status string decides whether the detail record or the summary record is
                    // updated. A status matching neither looked-up value writes nothing.
                    if (status == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791062)) {
                        // The log entry is written only when the update call returns true. A false
                        // result is silent.
                        if (AppLib.lib.clsSQL.ExportAttn_Details_UpdateSingleRecord(ucTemplateDetails.lstrTemplateID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791098), selectedFields)) {
                            // The log receives the previous stored selection as the old value and
                            // the concatenated field names as the new value.
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791130), ucTemplateDetails.sTargetID, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791168), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791208), ucTemplateDetails.objExportOptions.SelectedFields, fieldNames);
                        }
                    } else if (status == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791080)) {
                        // For an MDB database the summary write uses the variant without
                        // parameters, and its log passes "" as the old value instead of the
                        // previous selection.
                        if (AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.MDB) {
                            if (AppLib.lib.clsSQL.ExportAttn_Summary_UpdateSingleRecord_NoParams(ucTemplateDetails.lstrTemplateID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791228), selectedFields)) {
                                AppLib.lib.clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791260), ucTemplateDetails.sTargetID, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791298), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791338), "", fieldNames);
                            }
                        } else {
                            // For other database types the parameterised summary update is used,
                            // and it logs the previous selection just as the detail branch does.
                            if (AppLib.lib.clsSQL.ExportAttn_Summary_UpdateSingleRecord(ucTemplateDetails.lstrTemplateID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791358), selectedFields)) {
                                AppLib.lib.clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791390), ucTemplateDetails.sTargetID, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791428), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791468), ucTemplateDetails.objExportOptions.SelectedFields, fieldNames);
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                // Any exception is logged here and not rethrown, including one raised by a missing
                // column in a DataRow lookup. The caller therefore cannot tell that the save
                // failed, and a write that succeeded before a logging failure is not undone.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791488), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791550), ex.ToString());
            }
        }
    }
}

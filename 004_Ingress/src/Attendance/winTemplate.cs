using System;
using System.Collections.Generic;
using System.Data;

namespace Ingress.Attendance {
    public partial class winTemplate {
        /// <summary>
        /// Adds a field and its new value only when it differs from the value loaded with the
        /// template, so fields[i] always pairs with values[i]. The comparison is ordinal and
        /// case-sensitive, and a null old value counts as changed against any non-null current one.
        /// </summary>
        private static void AddChangedField(List<string> fields, List<string> values, string field, string current, string old) {
            if (old != current) {
                fields.Add(field);
                values.Add(current);
            }
        }

        /// <summary>
        /// Writes only the changed settings of this payroll format; if nothing changed, no database
        /// call is made.
        /// </summary>
        private void SaveGarleroPayrollSettings() {
            List<string> fields = new List<string>();
            List<string> values = new List<string>();
            string options = string.Empty;

            // Each checkbox adds one of two fixed strings in a fixed order, so the whole options
            // string changes if any box changes. Moving, adding or removing a line changes the
            // stored format and makes old_options never match.
            options += PQRHMWHHIN1.chkAllowanceGeneral.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789700) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789692);
            options += PQRHMWHHIN1.chkAllowanceMeal.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789716) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789708);
            options += PQRHMWHHIN1.chkAllowanceTransport.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789732) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789724);
            options += PQRHMWHHIN1.chkAllowancePhone.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789748) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789740);
            options += PQRHMWHHIN1.chkClaims.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789764) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789756);
            options += PQRHMWHHIN1.chkCommission.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789780) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789772);
            options += PQRHMWHHIN1.chkBonus.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789796) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789788);
            options += PQRHMWHHIN1.chkAllowancePetro.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789812) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789804);
            options += PQRHMWHHIN1.chkAllowanceParking.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789828) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789820);
            options += PQRHMWHHIN1.chkAllowanceIncentive.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789844) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789836);
            options += PQRHMWHHIN1.chkAllowanceLaudry.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789860) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789852);
            options += PQRHMWHHIN1.chkAllowanceCashHandling.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789876) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789868);
            options += PQRHMWHHIN1.chkWagesArrears.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789892) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789884);
            options += PQRHMWHHIN1.chkAllowanceOthers.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789906) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789900);

            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789912), options, PQRHMWHHIN1.old_options);
            // Text values are trimmed before the comparison, so changes made only in leading or
            // trailing spaces are not saved. This assumes the old values were stored without
            // surrounding spaces, otherwise they would always look changed.
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789944), PQRHMWHHIN1.txtAllowanceGeneral.Text.Trim(), PQRHMWHHIN1.old_general);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1789982), PQRHMWHHIN1.txtAllowanceMeal.Text.Trim(), PQRHMWHHIN1.old_meal);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790014), PQRHMWHHIN1.txtAllowanceTransport.Text.Trim(), PQRHMWHHIN1.old_transport);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790056), PQRHMWHHIN1.txtAllowancePhone.Text.Trim(), PQRHMWHHIN1.old_phone);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790090), PQRHMWHHIN1.txtClaims.Text.Trim(), PQRHMWHHIN1.old_claims);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790106), PQRHMWHHIN1.txtCommission.Text.Trim(), PQRHMWHHIN1.old_commission);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790130), PQRHMWHHIN1.txtBonus.Text.Trim(), PQRHMWHHIN1.old_bonus);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790144), PQRHMWHHIN1.txtAllowancePetro.Text.Trim(), PQRHMWHHIN1.old_petro);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790178), PQRHMWHHIN1.txtAllowanceParking.Text.Trim(), PQRHMWHHIN1.old_parking);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790216), PQRHMWHHIN1.txtAllowanceIncentive.Text.Trim(), PQRHMWHHIN1.old_incentive);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790258), PQRHMWHHIN1.txtAllowanceLaudry.Text.Trim(), PQRHMWHHIN1.old_laudry);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790294), PQRHMWHHIN1.txtAllowanceCashHandling.Text.Trim(), PQRHMWHHIN1.old_cashhandling);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790344), PQRHMWHHIN1.txtWagesArrears.Text.Trim(), PQRHMWHHIN1.old_wagesarrears);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790374), PQRHMWHHIN1.txtAllowanceOthers.Text.Trim(), PQRHMWHHIN1.old_others);

            // The skip when empty avoids an update with no columns.
            if (fields.Count > 0) {
                AppLib.Data.GarleroPayroll.ExportAttn_Payroll_UpdateMultiRecord(PQRHMWHHIN1.lstrTemplateID.ToString(), fields, values);
            }
        }

        private void SavePastelPayrollSettings() {
            List<string> fields = new List<string>();
            List<string> values = new List<string>();

            // EditValue.ToString() throws when nothing is selected; that exception is not caught
            // here.
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790410), s5IHMT5niuE.cboID.EditValue.ToString(), s5IHMT5niuE.sID_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790428), s5IHMT5niuE.cboHourFormat.EditValue.ToString(), s5IHMT5niuE.sHourFormat_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790454), s5IHMT5niuE.txtWD.Text.Trim(), s5IHMT5niuE.sWd_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790482), s5IHMT5niuE.txtWDO.Text.Trim(), s5IHMT5niuE.sWdo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790510), s5IHMT5niuE.txtWDDO.Text.Trim(), s5IHMT5niuE.sWddo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790540), s5IHMT5niuE.txtOD.Text.Trim(), s5IHMT5niuE.sOd_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790568), s5IHMT5niuE.txtODO.Text.Trim(), s5IHMT5niuE.sOdo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790596), s5IHMT5niuE.txtODDO.Text.Trim(), s5IHMT5niuE.sOddo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790626), s5IHMT5niuE.txtHD.Text.Trim(), s5IHMT5niuE.sHd_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790654), s5IHMT5niuE.txtHDO.Text.Trim(), s5IHMT5niuE.sHdo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790682), s5IHMT5niuE.txtHDDO.Text.Trim(), s5IHMT5niuE.sHddo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790712), s5IHMT5niuE.txtRD.Text.Trim(), s5IHMT5niuE.sRd_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790740), s5IHMT5niuE.txtRDO.Text.Trim(), s5IHMT5niuE.sRdo_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790768), s5IHMT5niuE.txtRDDO.Text.Trim(), s5IHMT5niuE.sRddo_old);

            if (fields.Count > 0) {
                AppLib.Data.PastelPayroll.UpdateMultiRecords(s5IHMT5niuE.lstrTemplateID.ToString(), fields, values);
            }
        }

        /// <summary>
        /// The four checkbox states are turned into strings first so each one can be compared with
        /// the value saved before, the same way as text fields.
        /// </summary>
        private void SaveVipPayrollSettings() {
            List<string> fields = new List<string>();
            List<string> values = new List<string>();

            // A null IsChecked counts as unchecked here as well.
            string overtime = vW5HMhu0B51.chkOvertime.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790804) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790798);
            string restday = vW5HMhu0B51.chkRestday.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790816) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790810);
            string offday = vW5HMhu0B51.chkOffday.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790828) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790822);
            string holiday = vW5HMhu0B51.chkHoliday.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790840) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790834);

            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790846), vW5HMhu0B51.cboID.EditValue.ToString(), vW5HMhu0B51.sIDSelection_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790864), vW5HMhu0B51.txtCompanyCode.Text.Trim(), vW5HMhu0B51.sCompanyCode_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790892), overtime, vW5HMhu0B51.overtime_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790912), restday, vW5HMhu0B51.restday_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790942), offday, vW5HMhu0B51.offday_old);
            AddChangedField(fields, values, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1790970), holiday, vW5HMhu0B51.holiday_old);

            if (fields.Count > 0) {
                AppLib.Data.VIPPayroll.UpdateMultiRecords(vW5HMhu0B51.lstrTemplateID.ToString(), fields, values);
            }
        }

        /// <summary>
        /// Stores the chosen field list for detail and summary templates and writes an audit entry
        /// with the old value and the field names.
        /// </summary>
        private void SaveSelectedFields() {
            string selectedFields = string.Empty;
            string fieldNames = string.Empty;

            try {
                foreach (DataRow row in TDPHM7pUdBF.dtSelectedFields.Rows) {
                    // Each row adds two column values with a separator between them and a trailing
                    // separator, so the result holds one joined entry per row in table order.
                    selectedFields = selectedFields + row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791000)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791024) + row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791030)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791042);
                    // Field names are appended without any separator and are used only as log
                    // text.
                    fieldNames += row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791048)].ToString();
                }

                // Cuts the final character, assumed to be the separator added after every row; on
                // an empty table the string stays empty instead of throwing on Remove(-1).
                selectedFields = !string.IsNullOrEmpty(selectedFields) ? selectedFields.Remove(selectedFields.Length - 1) : selectedFields;

                // Nothing is written or logged unless the joined list differs from the stored one,
                // so saving an unchanged template touches neither the table nor the log.
                if (selectedFields != TDPHM7pUdBF.objExportOptions.SelectedFields) {
                    string status = TDPHM7pUdBF.sStatus;

                    // Only two status values lead to a save; any other status skips the write and
                    // the log without notice.
                    if (status == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791062)) {
                        // The log entry is written only when the update reports success, so a
                        // failed update leaves no audit record.
                        if (AppLib.lib.clsSQL.ExportAttn_Details_UpdateSingleRecord(TDPHM7pUdBF.lstrTemplateID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791098), selectedFields)) {
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791130), TDPHM7pUdBF.sTargetID, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791168), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791208), TDPHM7pUdBF.objExportOptions.SelectedFields, fieldNames);
                        }
                    } else if (status == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791080)) {
                        // The Access path uses an update without parameters, and its log entry
                        // passes an empty old value where the other paths pass the previous
                        // SelectedFields.
                        if (AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.MDB) {
                            if (AppLib.lib.clsSQL.ExportAttn_Summary_UpdateSingleRecord_NoParams(TDPHM7pUdBF.lstrTemplateID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791228), selectedFields)) {
                                AppLib.lib.clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791260), TDPHM7pUdBF.sTargetID, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791298), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791338), "", fieldNames);
                            }
                        } else {
                            if (AppLib.lib.clsSQL.ExportAttn_Summary_UpdateSingleRecord(TDPHM7pUdBF.lstrTemplateID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791358), selectedFields)) {
                                AppLib.lib.clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791390), TDPHM7pUdBF.sTargetID, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791428), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791468), TDPHM7pUdBF.objExportOptions.SelectedFields, fieldNames);
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791488), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1791550), ex.ToString());
            }
        }
    }
}

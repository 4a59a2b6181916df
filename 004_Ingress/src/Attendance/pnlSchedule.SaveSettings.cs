/*
 * Saves the attendance-settings part of a schedule and handles several events on the schedule
 * panel. UpdateScheduleSetting reads the form controls into strings and passes each one to
 * AddChangedValue, which compares it with the matching column of the first row of the passed
 * table. On a difference, AddChangedValue writes an audit entry and collects the column and new
 * value in two parallel lists, and all collected columns for iScheduleID are then written in one
 * call. After the save attempt, SynGetAllControlValues pushes the value 6 to barProgress, and
 * ProgressBarRefresh lets queued UI work run so the bar repaints. The event handlers flip the
 * shared isEditState flag and IngressLib.SystemSettings.IsEditState together, reload the panel
 * after changes, and enable or disable the break-related checkboxes.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using Ingress.Classes;
using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlSchedule.xaml
    /// </summary>
    public partial class pnlSchedule : UserControl
    {
        /// <summary>
        /// Saves only the changed attendance settings of the current schedule. dt must hold the
        /// stored settings in its first row; with no rows the Rows[0] access throws, the catch logs
        /// it, nothing is written, and the progress bar still moves to 6.
        /// </summary>
        private void UpdateScheduleSetting(pnlSchedule.Callback callback, System.Data.DataTable dt)
        {
            // Every form value is kept as a string because it is compared as text with the
            // ToString() of the stored table cells.
            string sBreakInterval_Min = string.Empty;
            string sBreakInterval_Max = string.Empty;

            string sEarlyTimeCalculateFrom = string.Empty;
            string sDiffOTStart = string.Empty;
            string sDiffOTEnd = string.Empty;
            string sLatetimeAs = string.Empty;
            string sDeductShortInMin = string.Empty;
            string sAddOTInMin = string.Empty;
            string sAddOTLimitInMin = string.Empty;
            string sDoubleTime = string.Empty;
            string sDoubleTime_OT = string.Empty;
            string sDoubleTime_Holiday = string.Empty;
            string sDoubleTimeIgnoreSalary = string.Empty;
            string sDoubleTimeIgnoreSalary_OT = string.Empty;
            string sDoubleTimeIgnoreSalary_Holiday = string.Empty;

            try
            {
                // Empty or blank boxes fall back to a fixed default string, so an untouched box is
                // compared as that default rather than as empty text; "  30 " becomes "30" after
                // Trim.
                sBreakInterval_Min = txtMinOT.Text.Trim() == string.Empty ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520268) : txtMinOT.Text.Trim();
                sBreakInterval_Max = txtMaxOT.Text.Trim() == string.Empty ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520274) : txtMaxOT.Text.Trim();

                // The two time boxes are read from DisplayText, the formatted text shown in the
                // editor, not from the raw edit value.
                sDiffOTStart = clsFuncs.ProcessDateTimeFormat(txtDiffOT_Start.DisplayText.Trim(), true);
                sDiffOTEnd = clsFuncs.ProcessDateTimeFormat(txtDiffOT_End.DisplayText.Trim(), true);

                // Each checkbox maps to one of two fixed strings; the comparison with true is
                // needed because IsChecked is a nullable bool, so an indeterminate (null) box is
                // treated as unchecked.
                sEarlyTimeCalculateFrom = chkInTime.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520286) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520280);
                sLatetimeAs = txtEarlyTimeExceed.Text.Trim() == string.Empty ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520292) : txtEarlyTimeExceed.Text.Trim();
                sDeductShortInMin = chkDeductShort.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520304) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520298);
                sAddOTInMin = txtAddOT.Text.Trim() == string.Empty ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520310) : txtAddOT.Text.Trim();
                sAddOTLimitInMin = txtAddOTExceed.Text.Trim() == string.Empty ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520322) : txtAddOTExceed.Text.Trim();
                sDoubleTime = chkDoubleTime.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520340) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520334);
                sDoubleTime_OT = chkDoubleTime_O.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520352) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520346);
                sDoubleTime_Holiday = chkDoubleTime_H.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520364) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520358);

                sDoubleTimeIgnoreSalary = chkDoubleIgnore.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520376) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520370);
                sDoubleTimeIgnoreSalary_OT = chkDoubleIgnore_O.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520388) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520382);
                sDoubleTimeIgnoreSalary_Holiday = chkDoubleIgnore_H.IsChecked == true ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520400) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520394);

                // Only the maximum goes through ConvertHHTOHM when hours are shown as decimals;
                // the minimum is compared and saved as typed.
                if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                {
                    sBreakInterval_Max = clsFuncs.ConvertHHTOHM(sBreakInterval_Max);
                }

                // When the machine culture's decimal separator equals one fixed string, one
                // character sequence in the maximum is replaced by another before it is compared
                // and saved.
                if (IngressLib.SystemSettings.CulturePC.NumberFormat.NumberDecimalSeparator == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520406))
                {
                    sBreakInterval_Max = sBreakInterval_Max.Replace(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520412), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520418));
                }

                // Parallel lists: the column name at index i pairs with the value at index i, and
                // AddChangedValue always adds to both together.
                List<string> strColName = new List<string>();
                List<string> strValue = new List<string>();

                // Each call compares one form value with the stored cell of a column read from dt;
                // the second argument is the column to update and the third is the setting name
                // written to the audit log.
                AddChangedValue(sBreakInterval_Min, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520424), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520438), dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520452)].ToString(), strColName, strValue);
                AddChangedValue(sBreakInterval_Max, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520466), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520480), dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520494)].ToString(), strColName, strValue);
                AddChangedValue(sDiffOTStart, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520508), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520532), dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520548)].ToString(), strColName, strValue);
                AddChangedValue(sDiffOTEnd, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520572), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520592), dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520608)].ToString(), strColName, strValue);

                //Attendance period calculate from:
                AddChangedValue(sEarlyTimeCalculateFrom, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520628), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520650), dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520672)].ToString(), strColName, strValue);

                //Early time exceed:
                AddChangedValue(sLatetimeAs, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520694), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520726), dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520758)].ToString(), strColName, strValue);

                //Deduct Short:
                AddChangedValue(sDeductShortInMin, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520790), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520816), dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520842)].ToString(), strColName, strValue);

                AddChangedValue(sAddOTInMin, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520868), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520906), dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520940)].ToString(), strColName, strValue);
                AddChangedValue(sAddOTLimitInMin, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1520978), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521020), dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521056)].ToString(), strColName, strValue);

                // Double-time:
                AddChangedValue(sDoubleTime, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521098), "", dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521124)].ToString(), strColName, strValue);

                AddChangedValue(sDoubleTime_OT, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521150), "", dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521180)].ToString(), strColName, strValue);

                AddChangedValue(sDoubleTime_Holiday, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521210), "", dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521240)].ToString(), strColName, strValue);

                AddChangedValue(sDoubleTimeIgnoreSalary, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521270), "", dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521300)].ToString(), strColName, strValue);

                AddChangedValue(sDoubleTimeIgnoreSalary_OT, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521330), "", dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521364)].ToString(), strColName, strValue);

                AddChangedValue(sDoubleTimeIgnoreSalary_Holiday, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521398), "", dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521432)].ToString(), strColName, strValue);

                // When no value differs, the lists stay empty and no update call is made, so
                // saving an unchanged form writes nothing.
                if (strColName.Count > 0)
                {
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), strColName, strValue);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, and the caller gets no signal. If the failure
                // happens before the batch call, the collected changes are not written, though an
                // immediate four-column update in AddChangedValue may already have run.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521466), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521540), ex.ToString());
            }

            // Placed after the try/catch, so the progress step to 6 happens whether or not the
            // save succeeded.
            SynGetAllControlValues(callback, 6);
        }

        /// <summary>
        /// When the value differs from sDefaultValue, logs the change with both values translated
        /// by GetCurrentDayTypeFromDayType and returns sValue wrapped between two fixed strings.
        /// Equal values, e.g. ("A", "A"), log nothing and return an empty string.
        /// </summary>
        private string ChangedValues(string sValue, string sDefaultValue)
        {
            if (sDefaultValue != sValue)
            {
                clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521612), sAuditCaption, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521636), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521654),
                    (clsFuncs.GetCurrentDayTypeFromDayType(sDefaultValue)),  //From
                    (clsFuncs.GetCurrentDayTypeFromDayType(sValue))); //To
                return Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521674) + sValue + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521700);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Same comparison as the two-argument overload, but it logs the raw values under
        /// sConfigName and builds the result from sChangeName, a fixed separator, sValue and a
        /// fixed suffix.
        /// </summary>
        private string ChangedValues(string sValue, string sChangeName, string sConfigName, string sDefaultValue)
        {
            if (sDefaultValue != sValue)
            {
                clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521710), sAuditCaption, sConfigName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521734), 
                    sDefaultValue, //From
                    sValue); //To
                return sChangeName + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521754) + sValue + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521766);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Compares one form value with its stored value. On a difference it writes an audit entry
        /// from sPrevValue to sValue and appends sColName and sValue to the caller's parallel
        /// lists, which the caller writes later.
        /// </summary>
        private void AddChangedValue(string sValue, string sColName, string sConfigName, string sPrevValue, List<string> strColName, List<string> strValue)
        {
            // For one specific column the stored text loses its last character before the
            // comparison; stored "abc" is compared as "ab".
            if (sColName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521776))
            {
                //Removing the trailing character
                sPrevValue = sPrevValue.Remove(sPrevValue.Length - 1, 1);
            }

            // Plain string equality is used, so "30" and "30.0" count as different and are both
            // logged and saved.
            if (sPrevValue != sValue)
            {
                clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521790), sAuditCaption, sConfigName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521814),
                    sPrevValue, //From
                    sValue); //To

                // When one particular column changes to one particular value, four further columns
                // of the same schedule are set to fixed values at once. This update runs before
                // the caller's batched update.
                if (sColName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521834) && sValue == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521862))
                {
                    List<string> Val1 = new List<string>();
                    List<string> Lab1 = new List<string>();

                    // Val1 goes in the column-name position and Lab1 in the value position of
                    // Schedule_Settings_UpdateMultiRecord, so both lists must keep the same length
                    // and order.
                    Val1.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521868));
                    Val1.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521888));
                    Val1.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521912));
                    Val1.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521938));
                    Lab1.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521958));
                    Lab1.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521964));
                    Lab1.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521970));
                    Lab1.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521976));
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), Val1, Lab1);
                }

                strColName.Add(sColName);
                strValue.Add(sValue);
            }
        }


        /// <summary>
        /// Sets the named column of every row in gridControl2's DataTable to an empty string.
        /// BeginDataUpdate and EndDataUpdate wrap the loop so the grid refreshes once instead of
        /// once per row.
        /// </summary>
        public void GridRange_Update(string sFieldName)
        {
            gridControl2.BeginDataUpdate();
            using (System.Data.DataTable dt = gridControl2.ItemsSource as System.Data.DataTable)
            {
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    dr[sFieldName] = "";
                }
            }
            gridControl2.EndDataUpdate();
        }

        /// <summary>
        /// The callback parameter is reassigned to a delegate for barProgress.SetValue before use.
        /// Invoking it at Background priority sets the bar's ValueProperty to iVal as a double,
        /// e.g. 6 becomes 6.0.
        /// </summary>
        private void SynGetAllControlValues(pnlSchedule.Callback callback, int iVal)
        {
            callback = new pnlSchedule.Callback(barProgress.SetValue);
            // Dispatcher.Invoke is synchronous, so the value is already set when
            // ProgressBarRefresh starts.
            this.Dispatcher.Invoke((Delegate)callback, DispatcherPriority.Background, RangeBaseEdit.ValueProperty, (double)iVal); //Updating the Progress Bar value
            ProgressBarRefresh();
        }

        /// <summary>
        /// Pushes a nested dispatcher frame and queues a Background-priority item that ends it. The
        /// frame processes pending work of higher priority first, including layout and rendering,
        /// so the bar repaints while a long save keeps the UI thread busy.
        /// </summary>
        private void ProgressBarRefresh()
        {
            DispatcherFrame frame = new DispatcherFrame();

            // The queued item sets Continue to false on the frame passed as its argument, which
            // makes PushFrame return.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate (object arg) { ((DispatcherFrame)arg).Continue = false; }), frame); //Refresh the ProgressBar
            Dispatcher.PushFrame(frame);
        }

        #region USER EVENTS

        /// <summary>
        /// Both Checked and Unchecked flip edit mode instead of reading the box state, so read-only
        /// becomes editable and back. The local isEditState and the shared
        /// IngressLib.SystemSettings.IsEditState always receive the same value.
        /// </summary>
        private void chkAllDay_Checked(object sender, RoutedEventArgs e)
        {
            if (isEditState)
            {
                SetControlsEditable(false);
                isEditState = false;
                IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                SetControlsEditable(true);
                isEditState = true;
                IngressLib.SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Flips edit mode like the Checked handler, then reloads the panel unless a server
        /// configuration change is in progress.
        /// </summary>
        private void chkAllDay_Unchecked(object sender, RoutedEventArgs e)
        {
            if (isEditState)
            {
                SetControlsEditable(false);
                isEditState = false;
                IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                SetControlsEditable(true);
                isEditState = true;
                IngressLib.SystemSettings.IsEditState = true;
            }

            //When Worked on sever configuration change ignor the changes
            if (MainWindow.IsServerConfigurationChange()) return;

            // When status equals one fixed string, the whole panel is rebuilt by ShowPanel; any
            // other status reloads only the schedule iScheduleID.
            if (status == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521982))
            {
                ShowPanel();
            }
            else
            {
                ShowPanelByDoubleClick(iScheduleID);
            }
        }

        /// <summary>
        /// Saves pending changes and reloads the panel only when ApplyChanged reports success.
        /// During a server configuration change it returns at once, before the cursor is touched.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            //When Worked on sever configuration change ignor the changes
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                //Settting the cursor:
                this.Cursor = Cursors.Wait;
                // When ApplyChanged returns false no reload happens, so the entries on the form
                // stay as the user left them.
                if (ApplyChanged())
                {
                    if (status == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1521994))
                    {
                        ShowPanel();
                    }
                    else
                    {
                        ShowPanelByDoubleClick(iScheduleID);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. The cursor reset follows the catch block, so it
                // runs on both success and failure.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1522006), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1522066), ex.ToString());
            }

            //Setting back to arrow cursor:
            this.Cursor = Cursors.Arrow;

        }

        #endregion

        #region BACKEND FUNCTIONS
        private void AttsettingTab_SelectionChanging1(object sender, DevExpress.Xpf.Core.TabControlSelectionChangingEventArgs e)
        {

        }

        /// <summary>
        /// The first selection event only marks the tabs as loaded; from the second event on, the
        /// new index is copied to AttendanceManagement. The scroll check below always reads
        /// AttendanceManagement.SelectedIndex.
        /// </summary>
        private void AttsettingTab_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            if (isTabLoaded) AttendanceManagement.SelectedIndex = e.NewSelectedIndex;
            // The first two tabs get no horizontal scroll bar; any other tab shows one when its
            // content is wider than the view.
            if (AttendanceManagement.SelectedIndex == 0 || AttendanceManagement.SelectedIndex == 1)
                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            else
                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            isTabLoaded = true;
        }



        /// <summary>
        /// Selects the whole time text on focus so typing replaces it. The as cast yields null for
        /// a sender that is not a TextEdit, and that null is passed on unchanged.
        /// </summary>
        private void TimeEditHHMM_GotFocus(object sender, RoutedEventArgs e)
        {
            TextEdit txtEdit = sender as TextEdit;
            Ingress.Helpers.UiBuilder.SelectAllTime(txtEdit);
        }

        /// <summary>
        /// Reformats the typed time with a fixed format string when the box loses focus.
        /// </summary>
        private void TimeEditHHMM_LostFocus(object sender, RoutedEventArgs e)
        {
            TextEdit txtEdit = sender as TextEdit;
            Ingress.Helpers.UiBuilder.ReformatTime(txtEdit, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1522154));
        }

        /// <summary>
        /// In edit mode only, re-enables the two dependent checkboxes for mouse and Tab access and
        /// restores full opacity; outside edit mode nothing changes.
        /// </summary>
        private void chkDeductBreak_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (isEditState)
                {
                    chkIncludeBreak.IsTabStop = chkIncludeBreak.IsHitTestVisible = true;
                    chkDeductBreakAuto.IsTabStop = chkDeductBreakAuto.IsHitTestVisible = true;
                    tblDeductBreakAuto.Opacity = chkDeductBreakAuto.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1522168), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1522246), ex.ToString());
            }
        }

        /// <summary>
        /// In edit mode, unchecking first clears both dependent checkboxes, then blocks mouse and
        /// Tab access and dims them to half opacity. This way no dependent option stays selected
        /// while it cannot be changed.
        /// </summary>
        private void chkDeductBreak_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (isEditState)
                {
                    chkIncludeBreak.IsChecked = false;
                    chkDeductBreakAuto.IsChecked = false;
                    chkIncludeBreak.IsTabStop = chkIncludeBreak.IsHitTestVisible = false;
                    chkDeductBreakAuto.IsTabStop = chkDeductBreakAuto.IsHitTestVisible = false;
                    tblDeductBreakAuto.Opacity = chkDeductBreakAuto.Opacity = 0.5;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1522302), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1522384), ex.ToString());
            }
        }

        private void txtNumberFormat_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Special key handling applies only when the time format's numeric value is 0;
            // otherwise this handler leaves the key alone.
            if ((int)IngressLib.SystemSettings.TimeFormat != 0) return;
            TreeViewHelpers.ControlInvoker.HandleTimeInputKey(e.Key.ToString(), sender);
        }

        /// <summary>
        /// Every key goes to HandleKeyInput with its sender, passed as the key's enum name, e.g.
        /// "D5" for the 5 key on the main row.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TreeViewHelpers.ControlInvoker.HandleKeyInput(sender, e.Key.ToString());
        }
        #endregion
    }
}

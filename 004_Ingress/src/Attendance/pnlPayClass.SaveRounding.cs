/*
 * Saves two groups of a schedule's settings, rounding and exceed/deduct, as steps of a larger save
 * on the same panel. Each method reads its controls, replaces blank text boxes with fixed
 * defaults, and passes every value through FormatSomeComponents together with its column name, its
 * default column and the value already stored in the first row of dt. The fragments are joined
 * into one condition string, and a single Schedule_Settings_UpdateSingleRecord call writes it for
 * the record iScheduleID. Any exception is logged and the rest of that group is skipped, but
 * UpdateProgress still runs, so the progress count moves on (step 2 for rounding, step 3 for
 * exceed/deduct) whether or not the write succeeded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using AppLib.lib;
using AppLib.IngressLib;

using AppLib;
namespace Ingress.Attendance
{
    public partial class pnlPayClass : UserControl
    {
        /// <summary>
        /// dt must have at least one row holding the current stored values; with an empty table
        /// dt.Rows[0] throws, the catch logs it and nothing from this group is saved.
        /// </summary>
        private void SaveRoundSettings(DoThreadDelegate1 saveType, DataTable dt)
        {
            // Accumulates one fragment per setting; it stays empty if FormatSomeComponents returns
            // nothing for every setting, and then no update is sent.
            string condition = string.Empty;
            string worksTimeRoundUnit = string.Empty, overTimeRoundUnit = string.Empty, shortTimeRoundUnit = string.Empty, worksTimeRoundMethod = string.Empty, overTimeRoundMethod = string.Empty, shortTimeRoundMethod = string.Empty;
            string commingRoundWindowBegin = string.Empty, commingRoundWindowEnd = string.Empty, commingRoundTime = string.Empty, goingOvertimeRoundWindowBegin = string.Empty, goingOvertimeRoundWindowEnd = string.Empty, goingOvertimeRoundTime = string.Empty;

            try
            {
                // A blank unit falls back to a fixed value: 1 for work and overtime and 15 for
                // short time, so a cleared box saves that number rather than an empty string.
                worksTimeRoundUnit = txtRoundWork.Text.Trim() == string.Empty ? "1" : txtRoundWork.Text.Trim();
                overTimeRoundUnit = txtRoundOvertime.Text.Trim() == string.Empty ? "1" : txtRoundOvertime.Text.Trim();
                shortTimeRoundUnit = txtRoundShort.Text.Trim() == string.Empty ? "15" : txtRoundShort.Text.Trim();

                // EditValue.ToString() throws when a combo has no value; the exception skips the
                // whole group into the catch, and no partial condition is sent.
                worksTimeRoundMethod = cboRoundWork.EditValue.ToString();
                overTimeRoundMethod = cboRoundOvertime.EditValue.ToString();
                shortTimeRoundMethod = cboRoundShort.EditValue.ToString();

                // All six time fields go through ProcessDateTimeFormat with the same flag, so the
                // arrival and departure window values are normalised alike before they are
                // compared and written.
                commingRoundWindowBegin = clsFuncs.ProcessDateTimeFormat(txtFirstRoundFrom.Text.Trim(), true);
                commingRoundWindowEnd = clsFuncs.ProcessDateTimeFormat(txtFirstRoundTo.Text.Trim(), true);
                commingRoundTime = clsFuncs.ProcessDateTimeFormat(txtFirstRound.Text.Trim(), true);

                goingOvertimeRoundWindowBegin = clsFuncs.ProcessDateTimeFormat(txtLastRoundFrom.Text.Trim(), true);
                goingOvertimeRoundWindowEnd = clsFuncs.ProcessDateTimeFormat(txtLastRoundTo.Text.Trim(), true);
                goingOvertimeRoundTime = clsFuncs.ProcessDateTimeFormat(txtLastRound.Text.Trim(), true);

                // Each call receives the new value, the target column, that column's default
                // column and the stored value from dt's first row, in that order; the other calls
                // keep this argument order.
                condition += FormatSomeComponents(worksTimeRoundUnit, DataTableColumn.SCHEDULESETTINGS_GENERAL_WORKROUNDINGUNIT, DataTableColumn.SCHEDULESETTINGS_GENERAL_WKROUNDINGUNITDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_WORKROUNDINGUNIT].ToString());
                condition += FormatSomeComponents(overTimeRoundUnit, DataTableColumn.SCHEDULESETTINGS_GENERAL_OVERTIMEROUNDINGUNIT, DataTableColumn.SCHEDULESETTINGS_GENERAL_OTROUNDINGUNITDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_OVERTIMEROUNDINGUNIT].ToString());
                condition += FormatSomeComponents(shortTimeRoundUnit, DataTableColumn.SCHEDULESETTINGS_GENERAL_SHORTTIMEROUNDINGUNIT, DataTableColumn.SCHEDULESETTINGS_GENERAL_STROUNDINGUNITDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_SHORTTIMEROUNDINGUNIT].ToString());

                condition += FormatSomeComponents(worksTimeRoundMethod, DataTableColumn.SCHEDULESETTINGS_GENERAL_WORKROUNDING, DataTableColumn.SCHEDULESETTINGS_GENERAL_WKROUNDINGDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_WORKROUNDING].ToString());
                condition += FormatSomeComponents(overTimeRoundMethod, DataTableColumn.SCHEDULESETTINGS_GENERAL_OVERTIMEROUNDING, DataTableColumn.SCHEDULESETTINGS_GENERAL_OTROUNDINGDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_OVERTIMEROUNDING].ToString());
                condition += FormatSomeComponents(shortTimeRoundMethod, DataTableColumn.SCHEDULESETTINGS_GENERAL_SHORTTIMEROUNDING, DataTableColumn.SCHEDULESETTINGS_GENERAL_STROUNDINGDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_SHORTTIMEROUNDING].ToString());

                // The arrival window's begin and end are saved as a pair, and the departure
                // window's pair follows below with its round times.
                condition += FormatSomeComponents(commingRoundWindowBegin, DataTableColumn.SCHEDULESETTINGS_GENERAL_COMMINGOTBEGINWINDOW, DataTableColumn.SCHEDULESETTINGS_GENERAL_COMMINGOTBEGINWINDOWDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_COMMINGOTBEGINWINDOW].ToString());
                condition += FormatSomeComponents(commingRoundWindowEnd, DataTableColumn.SCHEDULESETTINGS_GENERAL_COMMINGOTENDWINDOW, DataTableColumn.SCHEDULESETTINGS_GENERAL_COMMINGOTENDWINDOWDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_COMMINGOTENDWINDOW].ToString());

                condition += FormatSomeComponents(goingOvertimeRoundWindowBegin, DataTableColumn.SCHEDULESETTINGS_GENERAL_GOINGOTBEGINWINDOW, DataTableColumn.SCHEDULESETTINGS_GENERAL_GOINGOTBEGINWINDOWDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_GOINGOTBEGINWINDOW].ToString());
                condition += FormatSomeComponents(goingOvertimeRoundWindowEnd, DataTableColumn.SCHEDULESETTINGS_GENERAL_GOINGOTENDWINDOW, DataTableColumn.SCHEDULESETTINGS_GENERAL_GOINGOTENDWINDOWDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_GOINGOTENDWINDOW].ToString());

                condition += FormatSomeComponents(commingRoundTime, DataTableColumn.SCHEDULESETTINGS_GENERAL_COMMINGOTROUNDTIME, DataTableColumn.SCHEDULESETTINGS_GENERAL_COMMINGOTROUNDTIMEDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_COMMINGOTROUNDTIME].ToString());
                condition += FormatSomeComponents(goingOvertimeRoundTime, DataTableColumn.SCHEDULESETTINGS_GENERAL_GOINGOTROUNDTIME, DataTableColumn.SCHEDULESETTINGS_GENERAL_GOINGOTROUNDTIMEDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_GENERAL_GOINGOTROUNDTIME].ToString());

                // The condition is cut and sent only when at least one fragment was appended.
                if (condition != string.Empty)
                {
                    // Removes the last two characters the final fragment left on the joined
                    // string; this relies on a non-empty condition being at least two characters
                    // long, otherwise Remove throws and the catch logs it.
                    condition = condition.Remove(condition.Length - 2, 2);
                    // One update carries every changed column of the group for the schedule
                    // identified by iScheduleID.
                    clsSQL.Schedule_Settings_UpdateSingleRecord(iScheduleID.ToString(), condition);
                }
            }
            catch (Exception ex)
            {
                // The log entry uses the general settings table name and the method name so
                // failures of this step can be told apart.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, DataTableColumn.SCHEDULESETTINGS_GENERAL_TABLENAME, "SaveRoundSettings", ex.ToString());
            }

            // Runs after the try/catch, so step 2 is reported even when reading the controls or
            // the update failed.
            UpdateProgress(saveType, 2);
        }

        /// <summary>
        /// Follows the same pattern as SaveRoundSettings for the specific settings: read controls,
        /// apply defaults, build one condition against dt's first row, then send one update.
        /// </summary>
        private void SaveExceedandDeductSettings(DoThreadDelegate1 saveType, DataTable dt)
        {
            string condition = string.Empty;
            string autoUseSimpleScheduleChecked = string.Empty, autoDeductChecked = string.Empty, autoAddChecked = string.Empty, deductBreakTimeFromOT = string.Empty, overTimeExceed = string.Empty, deductBreakTime = string.Empty, totalTimeExceed = string.Empty, autoAddTime = string.Empty, workSurpassedLeaveEarly = string.Empty;
            try
            {
                // IsChecked is a nullable bool, so both unchecked and indeterminate are saved as
                // "0".
                autoUseSimpleScheduleChecked = chkIgnoreBreak.IsChecked == true ? "1" : "0";
                autoDeductChecked = chkAutoDeduction.IsChecked == true ? "1" : "0";
                autoAddChecked = chkAutoAddition.IsChecked == true ? "1" : "0";

                // Blank duration boxes are saved as "0" rather than left empty, before any format
                // conversion.
                deductBreakTimeFromOT = txtDeductBreakFromOT.Text.Trim() == string.Empty ? "0" : txtDeductBreakFromOT.Text.Trim();
                overTimeExceed = txtOvertimeExceed.Text.Trim() == string.Empty ? "0" : txtOvertimeExceed.Text.Trim();

                deductBreakTime = txtDeductBreakFromWork.Text.Trim() == string.Empty ? "0" : txtDeductBreakFromWork.Text.Trim();
                totalTimeExceed = txtTotalWorkExceed.Text.Trim() == string.Empty ? "0" : txtTotalWorkExceed.Text.Trim();

                autoAddTime = txtAutoAddTime.Text.Trim() == string.Empty ? "0" : txtAutoAddTime.Text.Trim();
                workSurpassedLeaveEarly = txtWorkSurpassed.Text.Trim() == string.Empty ? "0" : txtWorkSurpassed.Text.Trim();


                // Change to HM format when user require
                if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                {
                    // Only the six duration values are converted; the three checkbox flags keep
                    // "1" or "0". The conversion has to happen before the fragments are built,
                    // because those fragments are compared with the stored values.
                    deductBreakTimeFromOT = clsFuncs.ConvertHHTOHM(deductBreakTimeFromOT);
                    deductBreakTime = clsFuncs.ConvertHHTOHM(deductBreakTime);
                    overTimeExceed = clsFuncs.ConvertHHTOHM(overTimeExceed);

                    totalTimeExceed = clsFuncs.ConvertHHTOHM(totalTimeExceed);
                    autoAddTime = clsFuncs.ConvertHHTOHM(autoAddTime);
                    workSurpassedLeaveEarly = clsFuncs.ConvertHHTOHM(workSurpassedLeaveEarly);
                }


                // The three flags come first; their relative order matters only for the text of
                // the joined condition.
                condition += FormatSomeComponents(autoUseSimpleScheduleChecked, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTOUSESIMPLESCHEDULED, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTOUSESIMPLESCHEDULEDDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTOUSESIMPLESCHEDULED].ToString());
                condition += FormatSomeComponents(autoDeductChecked, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTODEDUCTIONTICKED, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTODEDUCTIONTICKEDDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTODEDUCTIONTICKED].ToString());
                condition += FormatSomeComponents(autoAddChecked, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTOADDTIMETICKED, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTOADDTIMETICKEDDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTOADDTIMETICKED].ToString());

                // Break deduction from overtime and the overtime threshold are the two
                // overtime-related durations.
                condition += FormatSomeComponents(deductBreakTimeFromOT, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_DEDUCTBREAKFROMOT, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_DEDUCTBREAKFROMOTDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_SPECIFIC_DEDUCTBREAKFROMOT].ToString());
                condition += FormatSomeComponents(overTimeExceed, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_OVERTIMEEXCEED, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_OVERTIMEEXCEEDDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_SPECIFIC_OVERTIMEEXCEED].ToString());

                // Break deduction from work time and the total work threshold form the work-time
                // pair.
                condition += FormatSomeComponents(deductBreakTime, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_DEDUCTBREAKFROMWORK, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_DEDUCTBREAKFROMWORKDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_SPECIFIC_DEDUCTBREAKFROMWORK].ToString());
                condition += FormatSomeComponents(totalTimeExceed, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_TOTALWORKSTIMEEXCEED, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_TOTALWORKSTIMEEXCEEDDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_SPECIFIC_TOTALWORKSTIMEEXCEED].ToString());

                // Auto-add time and the early-leave threshold close the list, so their fragments
                // end the condition string that is trimmed below.
                condition += FormatSomeComponents(autoAddTime, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTOADDTIME, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTOADDTIMEDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_SPECIFIC_AUTOADDTIME].ToString());
                condition += FormatSomeComponents(workSurpassedLeaveEarly, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_TOTALWORKSTIMEPASSEDLEAVEEARLY, DataTableColumn.SCHEDULESETTINGS_SPECIFIC_TOTALWORKSTIMEPASSEDLEAVEEARLYDEFAULT, dt.Rows[0][DataTableColumn.SCHEDULESETTINGS_SPECIFIC_TOTALWORKSTIMEPASSEDLEAVEEARLY].ToString());

                if (condition != string.Empty)
                {
                    // Uses the same trimming as the rounding step; see there for what it assumes
                    // about the final fragment.
                    condition = condition.Remove(condition.Length - 2, 2);
                    clsSQL.Schedule_Settings_UpdateSingleRecord(iScheduleID.ToString(), condition);
                }
            }
            catch (Exception ex)
            {
                // This entry also uses the general table name; only the method name tells it apart
                // from the rounding step's log.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, DataTableColumn.SCHEDULESETTINGS_GENERAL_TABLENAME, "SaveExceedandDeductSettings", ex.ToString());
            }

            // Reports step 3 whatever the outcome of the try block, just as the rounding step
            // reports step 2.
            UpdateProgress(saveType, 3);
        }
    }
}

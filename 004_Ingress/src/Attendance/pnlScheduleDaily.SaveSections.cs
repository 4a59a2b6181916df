/*
 * Saves the daily-schedule settings in three independent sections: deductions, rounding, and
 * working hours. Each section reads the screen controls into strings. It pairs each string with
 * the matching column of the first row of dtParams using CheckValueAndAddToList, collecting
 * setting names and values into two parallel lists. It sends those lists in a single
 * Schedule_Settings_UpdateMultiRecord call for iScheduleID. A section whose work throws logs the
 * error and skips its database update. The section still reports its progress step (3, 4 or 5)
 * through updateProgress, so the progress display keeps moving either way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Core;
using AppLib;
using AppLib.lib;
 
using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleDaily.xaml
    /// </summary>
    public partial class pnlScheduleDaily : UserControl
    {
        /// <summary>
        /// Saves the schedule type and the late-in and early-out deduction settings. dtParams must
        /// hold at least one row, because every stored value is read from Rows[0]. An empty table
        /// throws inside the try, so it is logged and nothing from this section is saved.
        /// </summary>
        private void SaveDailySetup_Section1(SetValueDelegate section, DataTable dtParams)
        {
            string str_OvertimeStartAfter = string.Empty, str_LateIn_AddToDeduction = string.Empty, str_LateIn_AddToExceed = string.Empty, str_LateIn_DeductionThreshold = string.Empty, str_LateIn_HowToRound = string.Empty;
            string str_EarlyOut_AddToDeduction = string.Empty, str_EarlyOut_AddToExceed = string.Empty, str_EarlyOut_DeductionThreshold = string.Empty, str_EarlyOut_HowToRound = string.Empty;

            try
            {
                // Schedule type comes only from the OT radio button. A null IsChecked counts as
                // unchecked and gives "Normal".
                string ScheduleType = string.Empty;
                if (rdbOT.IsChecked == true)
                    ScheduleType = "OT";
                else
                    ScheduleType = "Normal";

                List<string> lstParamNames = new List<string>();
                List<string> lstParamVAlues = new List<string>();

                // The schedule type is the one call in these methods that passes "1" as the third
                // argument, where every other call passes "0".
                CheckValueAndAddToList(ScheduleType, "-", "1", dtParams.Rows[0]["OVERTIMEAFTER"].ToString(), lstParamNames, lstParamVAlues);

                // Chooses between two sets of string-table entries for the second call. The choice
                // depends on whether ScheduleType equals the entry looked up here.
                if (ScheduleType == StringTable.Get(1540096))
                    CheckValueAndAddToList(StringTable.Get(1540102), StringTable.Get(1540108), StringTable.Get(1540134), dtParams.Rows[0][StringTable.Get(1540158)].ToString(), lstParamNames, lstParamVAlues);
                else
                    CheckValueAndAddToList(StringTable.Get(1540184), StringTable.Get(1540190), StringTable.Get(1540216), dtParams.Rows[0][StringTable.Get(1540240)].ToString(), lstParamNames, lstParamVAlues);

                /* Section 1 */

                str_LateIn_AddToDeduction = txtLateInDeduct.Text.Trim() == string.Empty ? "00:00" : txtLateInDeduct.Text.Trim();
                // Each time box is trimmed first, so text of only spaces also falls back to
                // "00:00". For example, "  " becomes "" and then "00:00".
                str_LateIn_AddToExceed = txtLateInExceed.Text.Trim() == string.Empty ? "00:00" : txtLateInExceed.Text.Trim();
                str_LateIn_DeductionThreshold = txtLateInHour.Text.Trim() == string.Empty ? "00:00" : txtLateInHour.Text.Trim();
                // The rounding choice comes from the combo's EditValue as is, with no default. A
                // null EditValue throws here, and the catch then skips this section's update.
                str_LateIn_HowToRound = cboLeaveLateIn.EditValue.ToString(); ;
                str_EarlyOut_AddToDeduction = txtEarlyOutDeduct.Text.Trim() == string.Empty ? "00:00" : txtEarlyOutDeduct.Text.Trim();
                str_EarlyOut_AddToExceed = txtEarlyOutExceed.Text.Trim() == string.Empty ? "00:00" : txtEarlyOutExceed.Text.Trim();
                str_EarlyOut_DeductionThreshold = txtEarlyOutHour.Text.Trim() == string.Empty ? "00:00" : txtEarlyOutHour.Text.Trim();
                str_EarlyOut_HowToRound = cboLeaveEarlyOut.EditValue.ToString();
 
                // Each call passes the entered value together with the stored column value. The
                // helper decides what goes into the two lists, and it keeps the names and values
                // at matching positions.
                CheckValueAndAddToList(str_LateIn_AddToDeduction, "-", "0", dtParams.Rows[0]["LATEINDEDUCT"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_LateIn_AddToExceed, "-", "0", dtParams.Rows[0]["LATEINEXCEED"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_LateIn_DeductionThreshold, "-", "0", dtParams.Rows[0]["LATEINTHRESHOLD"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_LateIn_HowToRound, "-", "0", dtParams.Rows[0]["LATEINROUND"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_EarlyOut_AddToDeduction, "-", "0", dtParams.Rows[0]["EARLYOUTDEDUCT"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_EarlyOut_AddToExceed, "-", "0", dtParams.Rows[0]["EARLYOUTEXCEED"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_EarlyOut_DeductionThreshold, "-", "0", dtParams.Rows[0]["EARLYOUTTHRESHOLD"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_EarlyOut_HowToRound, "-", "0", dtParams.Rows[0]["EARLYOUTROUND"].ToString(), lstParamNames, lstParamVAlues);

                // The update runs only when at least one name was collected, so an empty list
                // causes no database call. Both lists go in one call, keyed by the schedule ID as
                // text.
                if (lstParamNames.Count > 0)
                {
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), lstParamNames, lstParamVAlues);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above, including a missing column or a null control
                // value, ends up here. The error is logged and not rethrown.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, StringTable.Get(1540826), StringTable.Get(1540912), ex.ToString());
            }
            // This call sits outside the try, so progress step 3 is reported even when saving
            // failed.
            updateProgress(section, 3);

        }

        
        /// <summary>
        /// Saves the rounding settings: three rounding amounts, their three rounding methods, and
        /// two from/to/rule ranges. It uses the same collect-then-update pattern as section 1, with
        /// its own lists.
        /// </summary>
        private void SaveDailySetup_Section2(SetValueDelegate section, DataTable dtParams)
        {

            string str_RoundWork = string.Empty;
            string str_RoundOvertime = string.Empty;
            string str_RoundShort = string.Empty;
            string str_RoundWorkHowTo = string.Empty;
            string str_RoundOvertimeHowTo = string.Empty;
            string str_RoundShortHowTo = string.Empty;
            string str_RoundFrom1 = string.Empty, str_RoundTo1 = string.Empty, str_RoundRule1 = string.Empty, str_RoundFrom2 = string.Empty, str_RoundTo2 = string.Empty, str_RoundRule2 = string.Empty;
            

            /* Save section 2 - Rounding */
            try
            {
                // Blank or space-only amounts become "00:00" before they are compared with the
                // stored values.
                str_RoundWork = txtRoundWork.Text.Trim() == string.Empty ? "00:00" : txtRoundWork.Text.Trim();
                str_RoundOvertime = txtRoundOvertime.Text.Trim() == string.Empty ? "00:00" : txtRoundOvertime.Text.Trim();
                str_RoundShort = txtRoundShort.Text.Trim() == string.Empty ? "00:00" : txtRoundShort.Text.Trim();
                // As in section 1, the combo values have no fallback, so a null EditValue throws
                // and skips this section's update.
                str_RoundWorkHowTo = cboRoundWork.EditValue.ToString();
                str_RoundOvertimeHowTo = cboRoundOvertime.EditValue.ToString();
                str_RoundShortHowTo = cboRoundShort.EditValue.ToString();
                 
                // The range boxes get no "00:00" default. Their trimmed text, even when empty,
                // goes straight to ProcessDateTimeFormat with true, and whatever it returns is
                // what gets compared and saved.
                str_RoundFrom1 = AppLib.lib.clsFuncs.ProcessDateTimeFormat(txtFirstRoundFrom.Text.Trim(), true);
                str_RoundTo1 = AppLib.lib.clsFuncs.ProcessDateTimeFormat(txtFirstRoundTo.Text.Trim(), true);
                str_RoundRule1 = AppLib.lib.clsFuncs.ProcessDateTimeFormat(txtFirstRound.Text.Trim(), true);

                str_RoundFrom2 = AppLib.lib.clsFuncs.ProcessDateTimeFormat(txtLastRoundFrom.Text.Trim(), true);
                str_RoundTo2 = AppLib.lib.clsFuncs.ProcessDateTimeFormat(txtLastRoundTo.Text.Trim(), true);
                str_RoundRule2 = AppLib.lib.clsFuncs.ProcessDateTimeFormat(txtLastRound.Text.Trim(), true);

                List<string> lstParamNames = new List<string>();
                List<string> lstParamVAlues = new List<string>();

                // The order of these calls sets the order of the names and values in the update.
                // Each name is paired with the column read from Rows[0].
                CheckValueAndAddToList(str_RoundWork, "-", "0", dtParams.Rows[0]["WORKINGROUND"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_RoundOvertime, "-", "0", dtParams.Rows[0]["OVERTIMEROUND"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_RoundShort, "-", "0", dtParams.Rows[0]["SHORTROUND"].ToString(), lstParamNames, lstParamVAlues);

                CheckValueAndAddToList(str_RoundWorkHowTo, "-", "0", dtParams.Rows[0]["WORK_HOWTO"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_RoundOvertimeHowTo, "-", "0", dtParams.Rows[0]["OVERTIME_HOWTO"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_RoundShortHowTo, "-", "0", dtParams.Rows[0]["SHORT_HOWTO"].ToString(), lstParamNames, lstParamVAlues);

                CheckValueAndAddToList(str_RoundFrom1, "-", "0", dtParams.Rows[0]["ROUNDFROM1"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_RoundTo1, "-", "0", dtParams.Rows[0]["ROUNDTO1"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_RoundRule1, "-", "0", dtParams.Rows[0]["ROUNDRULE1"].ToString(), lstParamNames, lstParamVAlues);

                CheckValueAndAddToList(str_RoundFrom2, "-", "0", dtParams.Rows[0]["ROUNDFROM2"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_RoundTo2, "-", "0", dtParams.Rows[0]["ROUNDTO2"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_RoundRule2, "-", "0", dtParams.Rows[0]["ROUNDRULE2"].ToString(), lstParamNames, lstParamVAlues);

                // No database call is made when nothing was collected.
                if (lstParamNames.Count > 0)
                {
                    AppLib.lib.clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), lstParamNames, lstParamVAlues);
                }

            }
            catch (Exception ex)
            {
                // Logs with this section's own string-table entries, so failures can be told apart
                // from sections 1 and 3.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, StringTable.Get(1542110), StringTable.Get(1542198), ex.ToString());
            }

            // Reported outside the try, so step 4 follows step 3 whether or not the rounding save
            // succeeded.
            updateProgress(section, 4);
        }
        
        /// <summary>
        /// Saves the break and working-hour options: five checkboxes plus two durations. The same
        /// compare-and-collect pattern applies, and the durations are converted when the system
        /// uses the hour-minute format.
        /// </summary>
        private void SaveDailySetup_Section3(SetValueDelegate section, DataTable dtParams)
        {
            string str_DeductLuch = string.Empty;
            string str_AutoAdd = string.Empty;
            string str_Deduct = string.Empty;
            string str_DeductAfter = string.Empty;
            string str_IncludeBreak = string.Empty;

            string str_BreakHour = string.Empty;
            string str_OvertimeBHourExceed = string.Empty;
            
            /* Secton 3 - save Working hours */
            try
            {
                // Checkbox states are stored as the strings "True" and "False". A null IsChecked
                // is saved as "False".
                str_DeductLuch = chkDeductLunchHalfDay.IsChecked == true ? "True" : "False";
                str_AutoAdd = chkAutoAddBreak.IsChecked == true ? "True" : "False";
                str_Deduct = chkDeductBreakAuto.IsChecked == true ? "True" : "False";
                str_DeductAfter = chkDeductBreak.IsChecked == true ? "True" : "False";
                str_IncludeBreak = chkIncludeBreak.IsChecked == true ? "True" : "False";

                // The durations default to "00:00" when blank, before any format conversion.
                str_BreakHour = txtNoofHours.Text.Trim() == string.Empty ? "00:00" : txtNoofHours.Text.Trim();
                str_OvertimeBHourExceed = txtOvertimeExceed.Text.Trim() == string.Empty ? "00:00" : txtOvertimeExceed.Text.Trim();

                // Conversion happens only under the HourMinute setting. Because it comes after the
                // defaulting, a blank box is passed to ConvertHHTOHM as "00:00". Under any other
                // format, the trimmed text is used unchanged.
                if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                {
                    str_BreakHour = clsFuncs.ConvertHHTOHM(str_BreakHour);
                    str_OvertimeBHourExceed = clsFuncs.ConvertHHTOHM(str_OvertimeBHourExceed);
                }

                List<string> lstParamNames = new List<string>();
                List<string> lstParamVAlues = new List<string>();

                // Each option is paired with its stored column from the first row. A missing
                // column throws and is caught below.
                CheckValueAndAddToList(str_DeductLuch, "-", "0", dtParams.Rows[0]["DEDUCTLUNCH"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_AutoAdd, "-", "0", dtParams.Rows[0]["AUTOADDBREAK"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_Deduct, "-", "0", dtParams.Rows[0]["DEDUCTAUTO"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_DeductAfter, "-", "0", dtParams.Rows[0]["DEDUCTBREAK"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_IncludeBreak, "-", "0", dtParams.Rows[0]["INCLUDEBREAK"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_BreakHour, "-", "0", dtParams.Rows[0]["BREAKHOUR"].ToString(), lstParamNames, lstParamVAlues);
                CheckValueAndAddToList(str_OvertimeBHourExceed, "-", "0", dtParams.Rows[0]["OVERTIMEBHOUREXCEED"].ToString(), lstParamNames, lstParamVAlues);

                // One batched update for all collected working-hour settings, skipped when the
                // lists are empty.
                if (lstParamNames.Count > 0)
                {
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), lstParamNames, lstParamVAlues);
                }

            }
            catch (Exception ex)
            {
                // Logs the failure with this section's string-table entries and does not rethrow
                // it.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, StringTable.Get(1543162), StringTable.Get(1543248), ex.ToString());
            }


            // The last progress step, 5, is reported outside the try, so the progress sequence
            // ends even when this save failed.
            updateProgress(section, 5);
        }
        
        
    }
}

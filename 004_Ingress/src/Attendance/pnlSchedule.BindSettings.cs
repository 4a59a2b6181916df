/*
 * Saves three sections of the schedule settings panel for the selected schedule: working hours
 * with late-in and early-out tolerances, rounding, and break and overtime options. Each method
 * reads the panel's controls into strings, turning blank numeric boxes into "0". It passes each
 * new value, its setting codes and the matching column from the first row of tmpData to
 * AddChangedValue, which fills two parallel lists of setting IDs and values. When the ID list is
 * not empty, one clsSQL.Schedule_Settings_UpdateMultiRecord call writes them under iScheduleID.
 * Any exception is logged and swallowed, and each method then calls SynGetAllControlValues with
 * LoadType and its own number, whether or not the save worked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlSchedule.xaml
    /// </summary>
    public partial class pnlSchedule : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Saves the changed working hour and tolerance settings, then reloads the settings.
        /// </summary>
        private void BindScheduleSetting(Callback LoadType, System.Data.DataTable tmpData)
        {
            // The eight tolerance strings are declared before the try block but are filled and
            // read only inside it.
            string tmpLateInGrace = string.Empty;
            string tmpLateInExceed = string.Empty;
            string tmpLateInDeduct = string.Empty;
            string tmpLateInHour = string.Empty;
            string tmpEarlyOutDeduct = string.Empty;
            string tmpEarlyOutExceed = string.Empty;
            string tmpEarlyOutHour = string.Empty;
            string tmpEarlyOutLeave = string.Empty;

            try
            {
                // get selected hours type
                string hourstype;

                // IsChecked is a nullable bool, so only an explicit true selects "03"; false or
                // null falls back to "01". This code is the value for the first working-hour
                // setting, and it also picks the grace branch below.
                hourstype = rdbOT.IsChecked == true ? "03" : "01";

                // create list for settingID and current such settingID's actual value
                List<string> settingID = new List<string>();
                // settingID and settingActualValue are handed to AddChangedValue together, so
                // position n of one list belongs with position n of the other. Every read below
                // uses tmpData.Rows[0]; an empty table throws IndexOutOfRangeException, the catch
                // logs it, and nothing is written.
                List<string> settingActualValue = new List<string>();

                // set all the actual value of working hour settings from database into variable
                AddChangedValue(hourstype, "00001", "01", tmpData.Rows[0]["Work_ActWork"].ToString(), settingID, settingActualValue);

                // The grace setting goes to different codes by hours type. With rdbOT checked, the
                // value "03" is sent with codes "00011"/"01"; otherwise the value "02" is sent
                // with "00001"/"02". Both branches compare against the same Work_ActGrace column.
                if (hourstype == "03")
                    AddChangedValue("03", "00011", "01", tmpData.Rows[0]["Work_ActGrace"].ToString(), settingID, settingActualValue);
                else
                    AddChangedValue("02", "00001", "02", tmpData.Rows[0]["Work_ActGrace"].ToString(), settingID, settingActualValue);

                // Late in grace default value
                tmpLateInGrace = txtLateInDeduct.Text.Trim() == string.Empty ? "0" : txtLateInDeduct.Text.Trim();
                // As on the line above, a blank or whitespace-only box becomes "0", so an emptied
                // box is saved as zero rather than left alone; for example, "  15 " is passed on
                // as "15".
                tmpLateInExceed = txtLateInExceed.Text.Trim() == string.Empty ? "0" : txtLateInExceed.Text.Trim();
                tmpLateInDeduct = txtLateInHour.Text.Trim() == string.Empty ? "0" : txtLateInHour.Text.Trim();
                // Combo boxes are handled differently from text boxes: a null EditValue gives an
                // empty string, not "0".
                tmpLateInHour = cboLeaveLateIn.EditValue != null ? cboLeaveLateIn.EditValue.ToString() : "";

                // Early out grace default value
                tmpEarlyOutDeduct = txtEarlyOutDeduct.Text.Trim() == string.Empty ? "0" : txtEarlyOutDeduct.Text.Trim();
                tmpEarlyOutExceed = txtEarlyOutExceed.Text.Trim() == string.Empty ? "0" : txtEarlyOutExceed.Text.Trim();
                tmpEarlyOutHour = txtEarlyOutHour.Text.Trim() == string.Empty ? "0" : txtEarlyOutHour.Text.Trim();
                tmpEarlyOutLeave = cboLeaveEarlyOut.EditValue != null ? cboLeaveEarlyOut.EditValue.ToString() : "";

                // add tolerance value to keeper, which is used to update in database
                AddChangedValue(tmpLateInGrace, "00002", "", tmpData.Rows[0]["Work_ActToleranceMINS"].ToString(), settingID, settingActualValue);
                // All four late-in values use code "00002" and all four early-out values use
                // "00004", each with an empty third code. The calls differ only in the value and
                // the tmpData column it is compared against.
                AddChangedValue(tmpLateInExceed, "00002", "", tmpData.Rows[0]["Work_ActToleranceMINS_Deduct"].ToString(), settingID, settingActualValue);
                AddChangedValue(tmpLateInDeduct, "00002", "", tmpData.Rows[0]["Work_ActToleranceMINS_Hours"].ToString(), settingID, settingActualValue);
                AddChangedValue(tmpLateInHour, "00002", "", tmpData.Rows[0]["Work_ActToleranceMINS_Leave"].ToString(), settingID, settingActualValue);
                AddChangedValue(tmpEarlyOutDeduct, "00004", "", tmpData.Rows[0]["Work_ActEarlyToleranceMINS"].ToString(), settingID, settingActualValue);
                AddChangedValue(tmpEarlyOutExceed, "00004", "", tmpData.Rows[0]["Work_ActEarlyToleranceMINS_Deduct"].ToString(), settingID, settingActualValue);
                AddChangedValue(tmpEarlyOutHour, "00004", "", tmpData.Rows[0]["Work_ActEarlyToleranceMINS_Hours"].ToString(), settingID, settingActualValue);
                AddChangedValue(tmpEarlyOutLeave, "00004", "", tmpData.Rows[0]["Work_ActEarlyToleranceMINS_Leave"].ToString(), settingID, settingActualValue);

                // Skipping the call when nothing was collected means an unchanged section causes
                // no database write.
                if (settingID.Count > 0)
                {
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), settingID, settingActualValue);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under this method's name and not rethrown, so the caller sees
                // no failure. Any values collected before the exception are dropped, because the
                // update call is never reached.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlSchedule", "BindScheduleSetting", ex.ToString());
            }
            // This runs after the try/catch, so the controls are reloaded on success, on failure
            // and when nothing changed. Each of the three methods passes its own number here: 3, 4
            // or 5.
            SynGetAllControlValues(LoadType, 3);
        }

        /// <summary>
        /// Saves the changed rounding settings, then reloads the settings.
        /// </summary>
        private void BindRoundingType(Callback LoadType, System.Data.DataTable tmpData)
        {
            string tmpWork = string.Empty;
            string tmpOvertime = string.Empty;
            string tmpShort = string.Empty;
            string RoundTypeWork = string.Empty;
            string RoundTypeOvertime = string.Empty;
            string RoundTypeShort = string.Empty;
            string RoundFirstFrom = string.Empty;
            string RoundFirstTo = string.Empty;
            string RoundFirst = string.Empty;
            string RoundLastFrom = string.Empty;
            string RoundLastTo = string.Empty;
            string RoundLast = string.Empty;
            try
            {
                // Blank numeric boxes become "0", as in BindScheduleSetting.
                tmpWork = txtRoundWork.Text.Trim() == string.Empty ? "0" : txtRoundWork.Text.Trim();
                tmpOvertime = txtRoundOvertime.Text.Trim() == string.Empty ? "0" : txtRoundOvertime.Text.Trim();
                tmpShort = txtRoundShort.Text.Trim() == string.Empty ? "0" : txtRoundShort.Text.Trim();
                // There is no null check here: a null EditValue on any rounding combo throws, the
                // catch logs it, and no rounding setting is saved on that attempt.
                RoundTypeWork = cboRoundWork.EditValue.ToString();
                RoundTypeOvertime = cboRoundOvertime.EditValue.ToString();
                RoundTypeShort = cboRoundShort.EditValue.ToString();
                // The six time boxes go through clsFuncs.ProcessDateTimeFormat with true before
                // the comparison, so AddChangedValue sees the formatted string rather than the raw
                // text.
                RoundFirstFrom = clsFuncs.ProcessDateTimeFormat(txtFirstRoundFrom.Text.Trim(), true);
                RoundFirstTo = clsFuncs.ProcessDateTimeFormat(txtFirstRoundTo.Text.Trim(), true);
                RoundFirst = clsFuncs.ProcessDateTimeFormat(txtFirstRound.Text.Trim(), true);
                RoundLastFrom = clsFuncs.ProcessDateTimeFormat(txtLastRoundFrom.Text.Trim(), true);
                RoundLastTo = clsFuncs.ProcessDateTimeFormat(txtLastRoundTo.Text.Trim(), true);
                RoundLast = clsFuncs.ProcessDateTimeFormat(txtLastRound.Text.Trim(), true);
                List<string> settingID = new List<string>();
                List<string> settingActualValue = new List<string>();

                AddChangedValue(tmpWork, "00004", "01", tmpData.Rows[0]["R_Work"].ToString(), settingID, settingActualValue);
                AddChangedValue(tmpOvertime, "00004", "02", tmpData.Rows[0]["R_Overtime"].ToString(), settingID, settingActualValue);
                AddChangedValue(tmpShort, "00004", "03", tmpData.Rows[0]["R_Short"].ToString(), settingID, settingActualValue);
                AddChangedValue(RoundTypeWork, "00004", "04", tmpData.Rows[0]["R_Work_Type"].ToString(), settingID, settingActualValue);
                AddChangedValue(RoundTypeOvertime, "00004", "05", tmpData.Rows[0]["R_Overtime_Type"].ToString(), settingID, settingActualValue);
                AddChangedValue(RoundTypeShort, "00004", "06", tmpData.Rows[0]["R_Short_Type"].ToString(), settingID, settingActualValue);
                AddChangedValue(RoundFirstFrom, "00004", "07", tmpData.Rows[0]["R_First_From"].ToString(), settingID, settingActualValue);
                AddChangedValue(RoundFirstTo, "00004", "08", tmpData.Rows[0]["R_First_To"].ToString(), settingID, settingActualValue);
                // Sub-codes are passed out of numeric order (10 and 11, then 09 and 12). The lists
                // grow in call order, so the IDs reach the update call in this order as well.
                AddChangedValue(RoundLastFrom, "00004", "10", tmpData.Rows[0]["R_Last_From"].ToString(), settingID, settingActualValue);
                AddChangedValue(RoundLastTo, "00004", "11", tmpData.Rows[0]["R_Last_To"].ToString(), settingID, settingActualValue);
                AddChangedValue(RoundFirst, "00004", "09", tmpData.Rows[0]["R_First"].ToString(), settingID, settingActualValue);
                AddChangedValue(RoundLast, "00004", "12", tmpData.Rows[0]["R_Last"].ToString(), settingID, settingActualValue);
                if (settingID.Count > 0)
                {
                    // Same update call as the other sections, keyed by iScheduleID, so only the
                    // currently selected schedule group is written.
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), settingID, settingActualValue);
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed like the other sections; the reload below still runs.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlSchedule", "BindRoundingType", ex.ToString());
            }
            // Reloads with 4 after the rounding save attempt, whatever its outcome.
            SynGetAllControlValues(LoadType, 4);
        }

        /// <summary>
        /// Saves the changed break and overtime settings, then reloads the settings.
        /// </summary>
        private void BindOtherSettings(Callback LoadType, System.Data.DataTable tmpData)
        {
            string deductbreak = string.Empty;
            string autobreak = string.Empty;
            string autodeductbreak = string.Empty;
            string deduct = string.Empty;
            string includebreak = string.Empty;
            string NoOfHours = string.Empty;
            string OvertimeExceed = string.Empty;

            try
            {
                // Each checkbox maps to "01" when checked and to "02" when unchecked or
                // indeterminate (IsChecked null).
                deductbreak = chkDeductLunchHalfDay.IsChecked == true ? "01" : "02";
                autobreak = chkAutoAddBreak.IsChecked == true ? "01" : "02";
                autodeductbreak = chkDeductBreakAuto.IsChecked == true ? "01" : "02";
                deduct = chkDeductBreak.IsChecked == true ? "01" : "02";
                includebreak = chkIncludeBreak.IsChecked == true ? "01" : "02";

                // hour exceed
                NoOfHours = txtNoofHours.Text.Trim() == string.Empty ? "0" : txtNoofHours.Text.Trim();
                // Blank hour boxes default to "0" before any format conversion.
                OvertimeExceed = txtOvertimeExceed.Text.Trim() == string.Empty ? "0" : txtOvertimeExceed.Text.Trim();

                // The conversion runs before AddChangedValue, so under HourMinute the comparison
                // with F_No_Of_Hours and F_Overtime_Exceed, and the saved value, use the converted
                // text, including the "0" default.
                if (AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute) // change to company chosen time format
                {
                    // convert hours to hh:mm
                    NoOfHours = clsFuncs.ConvertHHTOHM(NoOfHours);
                    OvertimeExceed = clsFuncs.ConvertHHTOHM(OvertimeExceed);
                }

                List<string> settingID = new List<string>();
                List<string> settingActualValue = new List<string>();

                // All seven options share code "00002", with sub-codes "01" to "07" passed in
                // ascending order.
                AddChangedValue(deductbreak, "00002", "01", tmpData.Rows[0]["F_Min_Deduct"].ToString(), settingID, settingActualValue);
                AddChangedValue(autobreak, "00002", "02", tmpData.Rows[0]["F_In_Auto_Add"].ToString(), settingID, settingActualValue);
                AddChangedValue(autodeductbreak, "00002", "03", tmpData.Rows[0]["F_Out_Auto_Min"].ToString(), settingID, settingActualValue);
                AddChangedValue(deduct, "00002", "04", tmpData.Rows[0]["F_Out_Min_Deduct"].ToString(), settingID, settingActualValue);
                AddChangedValue(includebreak, "00002", "05", tmpData.Rows[0]["F_Method"].ToString(), settingID, settingActualValue);
                AddChangedValue(NoOfHours, "00002", "06", tmpData.Rows[0]["F_No_Of_Hours"].ToString(), settingID, settingActualValue);
                AddChangedValue(OvertimeExceed, "00002", "07", tmpData.Rows[0]["F_Overtime_Exceed"].ToString(), settingID, settingActualValue);
                if (settingID.Count > 0)
                {
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), settingID, settingActualValue);
                }
            }
            catch (Exception ex)
            {
                // As in the other two methods, the exception is logged and not rethrown, and a
                // partly filled list is never written.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlSchedule", "BindOtherSettings", ex.ToString());
            }
            // Reloads with 5 after the break and overtime save attempt, even when the save failed.
            SynGetAllControlValues(LoadType, 5);
        }
    }
}

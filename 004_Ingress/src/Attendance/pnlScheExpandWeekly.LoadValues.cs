/*
 * Collects the settings of one weekly schedule into local values, drawing on the form's text
 * boxes, its combo boxes, the first grid and a schedule already loaded in _objSche and
 * _objScheSettings. The code first scans the grid rows for the first non-blank entry in each of
 * six time columns, and for each kind it finds it takes grace and rounding figures from the form.
 * It then decides, kind by kind, whether the form's values or those of the schedule picked in
 * cboCopyFrom win. After that it turns rounding ranges and overtime limits into 24-hour strings
 * and maps combo selections to flag strings. The fields sName, sDesc, bReplaced, _objSche and
 * _objScheSettings are shared with the rest of the partial class, and any exception is logged and
 * ends the method.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.ServiceModel;
using System.Linq;

using DevExpress.Xpf.Core;

using AppLib;
using AppLib.lib;

using Ingress;
using Microsoft.Win32;
using Newtonsoft.Json;
using DevExpress.Xpf.Printing;
using System.Data.SqlClient;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    public partial class pnlScheExpandWeekly
    {
        /// <summary>
        /// The MethodImpl attribute asks the JIT not to inline this method, so it keeps its own
        /// stack frame, which also shows in the Ex.ToString() trace logged in the catch block.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadScheduleValues(string sArg)
        {
            string sScheduleFor = string.Empty;
            string sFreeTimeBreak = string.Empty;
            string sResumeTime = string.Empty;
            string sFreeOutTime = string.Empty;
            string sOvertimeStart = string.Empty;
            string sFreeTimeDone = string.Empty;
            // There is one flag per time kind (in, break, resume, out, overtime, done), and each
            // is set the first time its column holds a non-blank value.
            bool bIn = false;
            bool bBreak = false;
            bool bResume = false;
            bool bOut = false;
            bool bOt = false;
            bool bDone = false;
            int iIndex = 0;
            DataTable dtGrid1, dtGrid2;
            int iin = 0, irin = 0, iroin = 0, ibreak = 0, irbreak = 0, irbreakout = 0, iresume = 0, irresume = 0, irresumeout = 0;
            int iout = 0, irout = 0, iroout = 0, iot = 0, irot = 0, irotout = 0, idone = 0, irdone = 0, irdoneout = 0;
            string in_r, break_r, resume_r, out_r, ot_r, done_r, sRIN, sRBRK, sRRSM, sROUT, sROT, sRDNE;
            string firstrfrom, firstrto, firstr, lastfrom, lastto, lastr, rwm, rom, rsm;
            string deduct_break_from_ot_value, ot_exceeded_value, flexitr, intextw, diffot_start, diffot_end;
            string inlog, deductoutlog, halfday, inoutlog, wdonlog, dblogfor1st, includelog;
            int rw, ro, rs, ODApprovedHours, intfb, intext, iOTDoneToWork, mindur;
            double maxdur;
            bool double_time;
            string double_time_o, double_time_h, double_ignore, double_ignore_o, double_ignore_h;
            int rotational_qualify_min;

            try
            {
                // These two fields are set before any other step, so they are updated even if a
                // later step throws.
                sName = txtName.Text.Trim();
                sDesc = txtDesc.Text.Trim();

                dtGrid1 = new DataTable();
                // A cast with "as" gives null when ItemsSource is not a DataTable, and the foreach
                // below would then throw NullReferenceException, which the catch block logs.
                dtGrid1 = gridControl1.ItemsSource as DataTable;

                dtGrid2 = new DataTable();
                dtGrid2 = gridControl2.ItemsSource as DataTable;
                // iIndex selects the matching entry in both _objSche and _objScheSettings. Index 0
                // counts as "no copy source" in the branches below, yet the device, settings and
                // rounding reads after the copy branch still read entry iIndex, so they read entry
                // 0 in that case.
                iIndex = cboCopyFrom.SelectedIndex;

                // Scans the rows in order, and only the first row with a non-blank cell in a given
                // column counts for that kind.
                foreach (DataRow dr in dtGrid1.Rows)
                {
                    // Stops once all six kinds are found. With an empty table no flag is set and
                    // all the counters stay 0.
                    if (bIn && bBreak && bResume && bOut && bOt && bDone)
                        break;

                    #region check round

                    // A DBNull cell converts to "" through ToString(), so null cells count as
                    // blank. For example, if rows 0 and 1 both hold ScheduleFor, only row 0 sets
                    // bIn and the values are read just once.
                    sScheduleFor = dr["ScheduleFor"].ToString();
                    if (sScheduleFor != "" && !bIn)
                    {
                        bIn = true;
                        // Each of the six kinds reads the same three controls, so every kind that
                        // is found gets the same grace and rounding minutes. A blank box gives 0.
                        iin = txtDeductShortWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtDeductShortWork.Text.Trim());
                        irin = txtRoundWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtRoundWork.Text.Trim());
                        // The selected index is compared as a string, and each kind zeroes a
                        // different index (2 here, then 3 up to 7 for the later kinds). For
                        // example, with index 3 selected, iroin becomes 3 and irbreakout becomes
                        // 0.
                        iroin = cboRoundWork.SelectedIndex.ToString() == "2" ? 0 : cboRoundWork.SelectedIndex;
                    }

                    sFreeTimeBreak = dr["FreeTimeBreak"].ToString();
                    if (sFreeTimeBreak != "" && !bBreak)
                    {
                        bBreak = true;
                        ibreak = txtDeductShortWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtDeductShortWork.Text.Trim());
                        irbreak = txtRoundWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtRoundWork.Text.Trim());
                        irbreakout = cboRoundWork.SelectedIndex.ToString() == "3" ? 0 : cboRoundWork.SelectedIndex;
                    }

                    sResumeTime = dr["ResumeTime"].ToString();
                    if (sResumeTime != "" && !bResume)
                    {
                        bResume = true;
                        iresume = txtDeductShortWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtDeductShortWork.Text.Trim());
                        irresume = txtRoundWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtRoundWork.Text.Trim());
                        irresumeout = cboRoundWork.SelectedIndex.ToString() == "4" ? 0 : cboRoundWork.SelectedIndex;
                    }

                    sFreeOutTime = dr["FreeOutTime"].ToString();
                    if (sFreeOutTime != "" && !bOut)
                    {
                        bOut = true;
                        iout = txtDeductShortWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtDeductShortWork.Text.Trim());
                        irout = txtRoundWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtRoundWork.Text.Trim());
                        iroout = cboRoundWork.SelectedIndex.ToString() == "5" ? 0 : cboRoundWork.SelectedIndex;
                    }

                    sOvertimeStart = dr["OvertimeStart"].ToString();
                    if (sOvertimeStart != "" && !bOt)
                    {
                        bOt = true;
                        iot = txtDeductShortWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtDeductShortWork.Text.Trim());
                        irot = txtRoundWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtRoundWork.Text.Trim());
                        irotout = cboRoundWork.SelectedIndex.ToString() == "6" ? 0 : cboRoundWork.SelectedIndex;
                    }

                    sFreeTimeDone = dr["FreeTimeDone"].ToString();
                    if (sFreeTimeDone != "" && !bDone)
                    {
                        bDone = true;
                        idone = txtDeductShortWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtDeductShortWork.Text.Trim());
                        irdone = txtRoundWork.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtRoundWork.Text.Trim());
                        irdoneout = cboRoundWork.SelectedIndex.ToString() == "7" ? 0 : cboRoundWork.SelectedIndex;
                    }

                    #endregion

                }

                // When a copy source is picked and bReplaced is false, the stored flag is kept.
                // Otherwise the value is "false" when cboReplaceLatest is at index 0 and "true"
                // for any other index.
                in_r = cboCopyFrom.SelectedIndex != 0 && !bReplaced ? _objSche[iIndex].in_r : cboReplaceLatest.SelectedIndex == 0 ? "false" : "true";

                break_r = cboCopyFrom.SelectedIndex != 0 && !bReplaced ? _objSche[iIndex].break_r : cboReplaceLatest.SelectedIndex == 0 ? "false" : "true";

                resume_r = cboCopyFrom.SelectedIndex != 0 && !bReplaced ? _objSche[iIndex].resume_r : cboReplaceLatest.SelectedIndex == 0 ? "false" : "true";

                // The && binds tighter than ?:, so out_r is "false" only when both
                // cboReplaceLatest and cboOTDoneToWork are at index 0, and "true" otherwise.
                out_r = cboCopyFrom.SelectedIndex != 0 && !bReplaced ? _objSche[iIndex].out_r : cboReplaceLatest.SelectedIndex == 0 &&
                                                               cboOTDoneToWork.SelectedIndex == 0 ? "false" : "true";

                ot_r = cboCopyFrom.SelectedIndex != 0 && !bReplaced ? _objSche[iIndex].ot_r : cboReplaceLatest.SelectedIndex == 0 ? "false" : "true";

                done_r = cboCopyFrom.SelectedIndex != 0 && !bReplaced ? _objSche[iIndex].done_r : cboReplaceLatest.SelectedIndex == 0 ? "false" : "true";

                #region Reinitialize Varriables

                // Merges the form's values with those of the copied schedule.
                if (cboCopyFrom.SelectedIndex != 0 )
                {
                    // This works out to bIn ? iin : in_grace. For example, with in_grace 5 and 10
                    // typed in the form, bIn true gives 10 and bIn false gives 5.
                    iin = _objSche[iIndex].in_grace == iin ? _objSche[iIndex].in_grace : bIn ? iin : _objSche[iIndex].in_grace;
                    // Both branches yield break_grace (when the two are equal, ibreak already
                    // holds that value), so for break, resume, out, overtime and done the copied
                    // grace is kept whatever the form holds.
                    ibreak = _objSche[iIndex].break_grace != ibreak ? _objSche[iIndex].break_grace : ibreak;
                    iresume = _objSche[iIndex].resume_grace != iresume ? _objSche[iIndex].resume_grace : iresume;
                    iout = _objSche[iIndex].out_grace != iout ? _objSche[iIndex].out_grace : iout;
                    iot = _objSche[iIndex].ot_grace != iot ? _objSche[iIndex].ot_grace : iot;
                    idone = _objSche[iIndex].done_grace != idone ? _objSche[iIndex].done_grace : idone;

                    // Follows the same pattern as the grace values: the "in" kind keeps the form's
                    // value only when bIn is set, and the other five take the copied schedule's
                    // round minutes.
                    irin = _objSche[iIndex].round_in_min == irin ? _objSche[iIndex].round_in_min : bIn ? irin : _objSche[iIndex].round_in_min;
                    irbreak = _objSche[iIndex].round_break_min != irbreak ? _objSche[iIndex].round_break_min : irbreak;
                    irresume = _objSche[iIndex].round_resume_min != irresume ? _objSche[iIndex].round_resume_min : irresume;
                    irout = _objSche[iIndex].round_out_min != irout ? _objSche[iIndex].round_out_min : irout;
                    irot = _objSche[iIndex].round_ot_min != irot ? _objSche[iIndex].round_ot_min : irot;
                    irdone = _objSche[iIndex].round_done_min != irdone ? _objSche[iIndex].round_done_min : irdone;

                    // The round modes follow the same rule, with the form's mode kept for "in"
                    // only when found in the grid.
                    iroin = _objSche[iIndex].round_in == iroin ? _objSche[iIndex].round_in : bIn ? iroin : _objSche[iIndex].round_in;
                    irbreakout = _objSche[iIndex].round_break != irbreakout ? _objSche[iIndex].round_break : irbreakout;
                    irresumeout = _objSche[iIndex].round_resume != irresumeout ? _objSche[iIndex].round_resume : irresumeout;
                    iroout = _objSche[iIndex].round_out != iroout ? _objSche[iIndex].round_out : iroout;
                    irotout = _objSche[iIndex].round_ot != irotout ? _objSche[iIndex].round_ot : irotout;
                    irdoneout = _objSche[iIndex].round_done != irdoneout ? _objSche[iIndex].round_done : irdoneout;

                }
                else
                {
                    // With no copy source, every kind whose column was blank in all rows is reset
                    // to 0 for grace, round minutes and round mode.
                    iin = bIn ? iin : 0;
                    ibreak = bBreak ? ibreak : 0;
                    iresume = bResume ? iresume : 0;
                    iout = bOut ? iout : 0;
                    iot = bOt ? iot : 0;
                    idone = bDone ? idone : 0;

                    irin = bIn ? irin : 0;
                    irbreak = bBreak ? irbreak : 0;
                    irresume = bResume ? irresume : 0;
                    irout = bOut ? irout : 0;
                    irot = bOt ? irot : 0;
                    irdone = bDone ? irdone : 0;

                    iroin = bIn ? iroin : 0;
                    irbreakout = bBreak ? irbreakout : 0;
                    irresumeout = bResume ? irresumeout : 0;
                    iroout = bOut ? iroout : 0;
                    irotout = bOt ? irotout : 0;
                    irdoneout = bDone ? irdoneout : 0;
                }

                // Each device list is joined with commas, for example {"A","B"} gives "A,B". An
                // empty list gives the text "All Devices".
                sRIN = _objSche[iIndex].in_device.Count != 0 ? string.Join(",", _objSche[iIndex].in_device.ToArray()) : "All Devices";
                sRBRK = _objSche[iIndex].break_device.Count != 0 ? string.Join(",", _objSche[iIndex].break_device.ToArray()) : "All Devices";
                sRRSM = _objSche[iIndex].resume_device.Count != 0 ? string.Join(",", _objSche[iIndex].resume_device.ToArray()) : "All Devices";
                sROUT = _objSche[iIndex].out_device.Count != 0 ? string.Join(",", _objSche[iIndex].out_device.ToArray()) : "All Devices";
                sROT = _objSche[iIndex].ot_device.Count != 0 ? string.Join(",", _objSche[iIndex].ot_device.ToArray()) : "All Devices";
                sRDNE = _objSche[iIndex].done_device.Count != 0 ? string.Join(",", _objSche[iIndex].done_device.ToArray()) : "All Devices";

                // An empty string falls back to "15". A null value is not equal to "" and passes
                // through unchanged.
                rwm = _objScheSettings[iIndex].round_work_min != "" ? _objScheSettings[iIndex].round_work_min : "15";
                rom = _objScheSettings[iIndex].round_overtime_min != "" ? _objScheSettings[iIndex].round_overtime_min : "15";
                rsm = _objScheSettings[iIndex].round_short_min != "" ? _objScheSettings[iIndex].round_short_min : "15";

                // The three rounding modes are copied as they are from the settings entry.
                rw = _objScheSettings[iIndex].round_work;
                ro = _objScheSettings[iIndex].round_overtime;
                rs = _objScheSettings[iIndex].round_short;

                // A value of -1 marks an unset rounding bound, which becomes "". Any other value
                // is formatted by clsFuncs.Convert_ProperHourMinute.
                firstrfrom = _objSche[iIndex].first_rounding_from != -1 ? clsFuncs.Convert_ProperHourMinute(_objSche[iIndex].first_rounding_from) : "";
                firstrto = _objSche[iIndex].first_rounding_to != -1 ? clsFuncs.Convert_ProperHourMinute(_objSche[iIndex].first_rounding_to) : "";
                firstr = _objSche[iIndex].first_rounding != -1 ? clsFuncs.Convert_ProperHourMinute(_objSche[iIndex].first_rounding) : "";
                lastfrom = _objSche[iIndex].last_rounding_from != -1 ? clsFuncs.Convert_ProperHourMinute(_objSche[iIndex].last_rounding_from) : "";
                lastto = _objSche[iIndex].last_rounding_to != -1 ? clsFuncs.Convert_ProperHourMinute(_objSche[iIndex].last_rounding_to) : "";
                lastr = _objSche[iIndex].last_rounding != -1 ? clsFuncs.Convert_ProperHourMinute(_objSche[iIndex].last_rounding) : "";

                // Only non-empty bounds are converted, and only when the system time format is
                // Hour12. Otherwise the formatted text is kept as it is.
                firstrfrom = firstrfrom == "" ? "" : IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.ConvertAMPMTo2400(firstrfrom) : firstrfrom;
                firstrto = firstrto == "" ? "" : IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.ConvertAMPMTo2400(firstrto) : firstrto;
                firstr = firstr == "" ? "" : IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.ConvertAMPMTo2400(firstr) : firstr;
                lastfrom = lastfrom == "" ? "" : IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.ConvertAMPMTo2400(lastfrom) : lastfrom;
                lastto = lastto == "" ? "" : IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.ConvertAMPMTo2400(lastto) : lastto;
                lastr = lastr == "" ? "" : IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.ConvertAMPMTo2400(lastr) : lastr;

                // Both values are taken unchanged from the copied schedule and its settings.
                ODApprovedHours = _objScheSettings[iIndex].diff_ot;
                rotational_qualify_min = _objSche[iIndex].rotational_qualify_min;

                // A zero setting becomes the marker "11:11" here, and the step below replaces the
                // marker with "00:00". Non-zero settings are formatted as hours and minutes.
                deduct_break_from_ot_value = _objScheSettings[iIndex].deduct_break_from_ot != 0 ? clsFuncs.Convert_ProperHourMinute(_objScheSettings[iIndex].deduct_break_from_ot) : "11:11";

                ot_exceeded_value = _objScheSettings[iIndex].ot_exceeded != 0 ? clsFuncs.Convert_ProperHourMinute(_objScheSettings[iIndex].ot_exceeded) : "11:11";

                // Non-marker values are passed through ConvertAMPMTo2400 only under the Hour12
                // time format.
                deduct_break_from_ot_value = deduct_break_from_ot_value == "11:11" ? "00:00" : IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.ConvertAMPMTo2400(deduct_break_from_ot_value) : deduct_break_from_ot_value;
                ot_exceeded_value = ot_exceeded_value == "11:11" ? "00:00" : IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.ConvertAMPMTo2400(ot_exceeded_value) : ot_exceeded_value;

                // Strips the leading zero of the hours from the converted time, for example
                // "01:30" becomes "1:30" and "10:00" stays "10:00". "00:00", which the assignment
                // above made of the marker, passes through unchanged.
                deduct_break_from_ot_value = deduct_break_from_ot_value == "00:00" ? "00:00" : deduct_break_from_ot_value.StartsWith("0") ? deduct_break_from_ot_value.Substring(1) : deduct_break_from_ot_value;
                ot_exceeded_value = ot_exceeded_value == "00:00" ? "00:00" : ot_exceeded_value.StartsWith("0") ? ot_exceeded_value.Substring(1) : ot_exceeded_value;

                // double_time is true only for the exact string "1". The other double-time and
                // ignore settings are copied as strings without checks.
                double_time = _objScheSettings[iIndex].double_time == "1";
                double_time_o = _objScheSettings[iIndex].double_time_o;
                double_time_h = _objScheSettings[iIndex].double_time_h;
                double_ignore = _objScheSettings[iIndex].double_ignore;
                double_ignore_o = _objScheSettings[iIndex].double_ignore_o;
                double_ignore_h = _objScheSettings[iIndex].double_ignore_h;

                // A blank flexi-break box gives 0. flexitr is "0" for the first cboDeductBreakW
                // entry and "1" for any other index.
                intfb = txtFlexiBreak.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtFlexiBreak.Text.Trim());
                flexitr = cboDeductBreakW.SelectedIndex == 0 ? "0" : "1";
                mindur = txtMinOT.Text.Trim() == "" ? 0 : clsCommon.ToInt(txtMinOT.Text.Trim());
                // A blank maximum is treated as "00:00" before parsing, so maxdur always comes
                // from a string.
                string nutxt = txtMaxOT.Text.Trim() == "" ? "00:00" : txtMaxOT.Text.Trim();
                // Under the HourMinute hour format the text first goes through
                // clsFuncs.ConvertHHTOHM, and only the result is parsed as a double.
                if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                    maxdur = clsCommon.ToDouble(clsFuncs.ConvertHHTOHM(nutxt));
                else
                    maxdur = clsCommon.ToDouble(nutxt);

                // Both differential overtime bounds pass through clsFuncs.ProcessDateTimeFormat
                // with the same true flag.
                diffot_start = clsFuncs.ProcessDateTimeFormat(txtDiffOT_Start.Text.Trim(), true);
                diffot_end = clsFuncs.ProcessDateTimeFormat(txtDiffOT_End.Text.Trim(), true);

                #endregion

                // Each combo maps index 0 to its first label and any other index to the second,
                // and that includes -1 when nothing is selected.
                inlog = cboInTime.SelectedIndex == 0 ? "Force In" : "Force Out";                        
                deductoutlog = cboDeductShortOT.SelectedIndex == 0 ? "Yes" : "No";                  
                halfday = cboDeductLunchHalfDay.SelectedIndex == 0 ? "Yes" : "No";
                // Index 0 gives 1. Any other index, including -1, gives 2, which selects the first
                // branch below.
                iOTDoneToWork = cboOTDoneToWork.SelectedIndex == 0 ? 1 : 2;
                inoutlog = cboInOut.SelectedIndex == 0 ? "true" : "false";                                 
                wdonlog = cboAddRemainingBreak.SelectedIndex == 0 ? "Yes" : "No";                        
                dblogfor1st = cboDeductBreak.SelectedIndex == 0 ? "Yes" : "No";                          
                includelog = cboIncludeBreak.SelectedIndex == 0 ? "Yes" : "No";                          

                // For example, with cboOTDoneToWork at index 1 and flexi break "30", intext
                // becomes 30 and intextw takes flexitr ("0" or "1"). At index 0 the else branch
                // gives 0 and "2", a value flexitr never produces.
                if (iOTDoneToWork == 2)
                {
                    intext = intfb;
                    intextw = flexitr;
                }
                else
                {
                    intext = 0;
                    intextw = "2";
                }
            }
            catch (Exception Ex)
            {
                // The error is logged under the name "winNewSchedule". The method does not
                // rethrow, so the caller sees a normal return, and every value computed up to the
                // failure is discarded except sName and sDesc.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "winNewSchedule", "LoadScheduleValues", Ex.ToString());
            }
        }
    }
}

/*
 * Copies the flexi schedule panel's controls into the window's string fields, which are declared
 * elsewhere in the partial class, so each value can be read later as plain text. Blank text boxes
 * are replaced with defaults such as "00:00". Combo box indexes become fixed words like "Yes"/"No"
 * or code strings. When the system hour format is HourMinute, several of the duration strings are
 * passed through ConvertHHTOHM after the defaults are applied. Any exception is logged and not
 * rethrown, so fields assigned before the failure keep their new values and later ones keep their
 * old values.
 */
using System;
using System.Data;
using System.Windows;
using Ingress.Properties;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winNewSchedule.xaml
    /// </summary>
    public partial class winNewSchedule : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// read the flexi schedule page values into the schedule fields
        /// </summary>
        private void NewControl(string sStatus)
        {
            // Every control read and conversion below sits in this one try block, so the first
            // exception stops the rest of the assignments.
            try
            {
     
                    sName = pnlScheExpFlexi.txtName.Text.Trim();
                    sDesc = pnlScheExpFlexi.txtDesc.Text.Trim();
                    dtGrid = new DataTable();
                    // The cast uses "as", so ItemsSource that is not a DataTable leaves dtGrid
                    // null instead of throwing.
                    dtGrid = pnlScheExpFlexi.gridControl1.ItemsSource as DataTable;

                    // Index 0 gives "1" and any other index gives "2". This count decides which
                    // In/Out pair below keeps the panel values.
                    sFlexiBrkCount = pnlScheExpFlexi.cboRoundJobCost.SelectedIndex.ToString() == "0" ? "1" : "2";

                    // Blank text becomes ".00". A calculation-type index of 0 maps to "3", and any
                    // other index is kept as its own number string, for example 2 gives "2".
                    sWorkHours = pnlScheExpFlexi.txtRoundWork.Text == "" ? ".00" : pnlScheExpFlexi.txtRoundWork.Text;
                    sWorkHourCalType = pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString() == "0" ? "3" : pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString();

                    // With a count of "1", the first pair is forced to "Disabled"/"Working Hours".
                    // With a count of "2", the second pair is forced instead. So at most one pair
                    // carries the panel values, and neither does when the text is blank and the
                    // index is 0.
                    sFirstIn = pnlScheExpFlexi.txtRoundWork.Text == "" || sFlexiBrkCount == "1" ? "Disabled" : pnlScheExpFlexi.txtRoundWork.Text;
                    sFirstOut = pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString() == "0" || sFlexiBrkCount == "1" ? "Working Hours" : pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString();

                    sSecondIn = pnlScheExpFlexi.txtRoundWork.Text == "" || sFlexiBrkCount == "2" ? "Disabled" : pnlScheExpFlexi.txtRoundWork.Text;
                    sSecondOut = pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString() == "0" || sFlexiBrkCount == "2" ? "Working Hours" : pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString();

                    // The break fields repeat the same defaults and the same pair rule as the
                    // work-hour fields above.
                    sBreakWorkHours = pnlScheExpFlexi.txtRoundWork.Text == "" ? ".00" : pnlScheExpFlexi.txtRoundWork.Text;
                    sBreakWorkHourCalType = pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString() == "0" ? "3" : pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString();

                    sBRFirstIn = pnlScheExpFlexi.txtRoundWork.Text == "" || sFlexiBrkCount == "1" ? "Disabled" : pnlScheExpFlexi.txtRoundWork.Text;
                    sBRFirstOut = pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString() == "0" || sFlexiBrkCount == "1" ? "Working Hours" : pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString();

                    sBRSecondIn = pnlScheExpFlexi.txtRoundWork.Text == "" || sFlexiBrkCount == "2" ? "Disabled" : pnlScheExpFlexi.txtRoundWork.Text;
                    sBRSecondOut = pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString() == "0" || sFlexiBrkCount == "2" ? "Working Hours" : pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString();

                    sFlexiShiftTimeTag = pnlScheExpFlexi.txtFlexiBreak.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtFlexiBreak.Text.Trim();
                    sWorkCode = pnlScheExpFlexi.txtRoundWork.Text.Trim() == "" ? "0" : pnlScheExpFlexi.txtRoundWork.Text.Trim();
                    // Here index 0 maps to "2" rather than "3", while other indexes pass through
                    // as their number string.
                    sAbsentEntryCalType = pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString() == "0" ? "2" : pnlScheExpFlexi.cboRoundWork.SelectedIndex.ToString();
                    sFILO = pnlScheExpFlexi.cboFILO.SelectedIndex.ToString()=="0" ? "No" : "Yes";
                    // EditValue is converted with ToString directly, so a null EditValue throws
                    // and ends the read in the catch block. An empty string becomes "None".
                    sPairFirstIn = pnlScheExpFlexi.cboPairs.EditValue.ToString() == "" ? "None" : pnlScheExpFlexi.cboPairs.EditValue.ToString();
                    sInOut = pnlScheExpFlexi.cboInOut.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sAutoBreak = pnlScheExpFlexi.cboWorkCode.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sMaxWorkHours = pnlScheExpFlexi.txtMaxWorkHours.Text.Trim()=="" ? "00:00" : pnlScheExpFlexi.txtMaxWorkHours.Text.Trim();
                    sSeparationHours = pnlScheExpFlexi.txtSeparationHours.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtSeparationHours.Text.Trim();
                    sLastIn = AppLib.lib.clsFuncs.ProcessDateTimeFormat(pnlScheExpFlexi.txtLastOut.Text.Trim(), true);
                    // The blank default here is "00.00", written with a dot, unlike the "00:00"
                    // defaults of the other duration fields.
                    sDoublePunch = pnlScheExpFlexi.txtDoublePunch.Text.Trim()=="" ? "00.00" : pnlScheExpFlexi.txtDoublePunch.Text.Trim();

                    // Conversion runs after the blank defaults are applied, so a blank box is
                    // converted from "00:00". In any other hour format, the entered text is stored
                    // unchanged.
                    if(AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
                    {
                        sMaxWorkHours = AppLib.lib.clsFuncs.ConvertHHTOHM(sMaxWorkHours);
                        sSeparationHours = AppLib.lib.clsFuncs.ConvertHHTOHM(sSeparationHours);
                    }
                    sIgnoreBreakDesc = pnlScheExpFlexi.cboIgnoreBreakDesc.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sAutoAddBreak = pnlScheExpFlexi.cboAutoAddBreak.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    // Index 0 means "Paid" and every other index means "Unpaid". The other combo
                    // boxes map to "No"/"Yes" instead.
                    sBreakPaid = pnlScheExpFlexi.cboBreakPaid.SelectedIndex.ToString() == "0" ? "Paid" : "Unpaid";
                    sBreakTime = pnlScheExpFlexi.txtBreakTime.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtBreakTime.Text.Trim();
                    sIncludeBreak = pnlScheExpFlexi.cboIncludeBreak.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sExcludeBreak = pnlScheExpFlexi.cboExcludeBreak.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sDeductBreakFromOT = pnlScheExpFlexi.txtDeductBreakFromOT.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtDeductBreakFromOT.Text.Trim();
                    sOvertimeExceed = pnlScheExpFlexi.txtOvertimeExceed.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtOvertimeExceed.Text.Trim();
                    sDeductBreakFromWork = pnlScheExpFlexi.txtDeductBreakFromWork.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtDeductBreakFromWork.Text.Trim();
                    sTotalWorkExceed = pnlScheExpFlexi.txtTotalWorkExceed.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtTotalWorkExceed.Text.Trim();
                    sAutoDeduction = pnlScheExpFlexi.cboAutoDeduction.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sAutoAddTime = pnlScheExpFlexi.txtAutoAddTime.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtAutoAddTime.Text.Trim();
                    sWorkSurpassed = pnlScheExpFlexi.txtWorkSurpassed.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtWorkSurpassed.Text.Trim();
                    sAutoAddition = pnlScheExpFlexi.cboAutoAddition.SelectedIndex.ToString() == "0" ? "No" : "Yes";

                    // This block converts only the seven break and threshold durations read just
                    // above, under the same hour-format condition.
                    if (AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
                    {
                        sBreakTime = AppLib.lib.clsFuncs.ConvertHHTOHM(sBreakTime);
                        sDeductBreakFromOT = AppLib.lib.clsFuncs.ConvertHHTOHM(sDeductBreakFromOT);
                        sOvertimeExceed = AppLib.lib.clsFuncs.ConvertHHTOHM(sOvertimeExceed);
                        sDeductBreakFromWork = AppLib.lib.clsFuncs.ConvertHHTOHM(sDeductBreakFromWork);
                        sTotalWorkExceed = AppLib.lib.clsFuncs.ConvertHHTOHM(sTotalWorkExceed);
                        sAutoAddTime = AppLib.lib.clsFuncs.ConvertHHTOHM(sAutoAddTime);
                        sWorkSurpassed = AppLib.lib.clsFuncs.ConvertHHTOHM(sWorkSurpassed);
                    }

                    sWorkExceeds = pnlScheExpFlexi.txtWorkExceeds.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtWorkExceeds.Text.Trim();
                    sDifferentialOvertime = pnlScheExpFlexi.txtDifferentialOvertime.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtDifferentialOvertime.Text.Trim();
                    sMinOT = pnlScheExpFlexi.txtMinOT.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtMinOT.Text.Trim();
                    sMaxOT = pnlScheExpFlexi.txtMaxOT.Text.Trim() == "" ? "00:00" : pnlScheExpFlexi.txtMaxOT.Text.Trim();
                    sOTRestday = pnlScheExpFlexi.cboOTRestday.SelectedIndex.ToString() == "0" ? "No" : "Yes";

                    // Only sWorkExceeds, sDifferentialOvertime and sMaxOT are converted here.
                    // sMinOT stays as entered or defaulted.
                    if (AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
                    {
                        sWorkExceeds = AppLib.lib.clsFuncs.ConvertHHTOHM(sWorkExceeds);
                        sDifferentialOvertime = AppLib.lib.clsFuncs.ConvertHHTOHM(sDifferentialOvertime);                        
                        sMaxOT = AppLib.lib.clsFuncs.ConvertHHTOHM(sMaxOT);
                    }
                
            }
            catch (Exception ex)
            {
                // The log records the module name, a fixed source label, "N/A" and the full
                // exception text. Because the exception is not rethrown, the caller gets no signal
                // that the fields may be only partly updated.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winNewSchedule - NewControl Event", "N/A", ex.ToString());
            }     
        }
    }
}

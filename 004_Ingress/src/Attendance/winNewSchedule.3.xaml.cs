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
            try
            {
     
                    sName = _ucFlexiPage.txtName.Text.Trim();
                    sDesc = _ucFlexiPage.txtDesc.Text.Trim();
                    // The new DataTable is replaced on the next line. The "as" cast leaves dtGrid
                    // null when ItemsSource is not a DataTable.
                    dtGrid = new DataTable();
                    dtGrid = _ucFlexiPage.gridControl1.ItemsSource as DataTable;

                    // SelectedIndex 0 stores "1" and every other index, including -1 when nothing
                    // is selected, stores "2". The in/out fields below depend on this value.
                    sFlexiBrkCount = _ucFlexiPage.cboRoundJobCost.SelectedIndex.ToString() == "0" ? "1" : "2";

                    sWorkHours = _ucFlexiPage.txtRoundWork.Text == "" ? ".00" : _ucFlexiPage.txtRoundWork.Text;
                    // Index 0 is stored as "3" and other indexes are stored as their own number,
                    // so "0" never reaches sWorkHourCalType. For example, index 2 gives "2".
                    sWorkHourCalType = _ucFlexiPage.cboRoundWork.SelectedIndex.ToString() == "0" ? "3" : _ucFlexiPage.cboRoundWork.SelectedIndex.ToString();

                    // When the count is "1" the first pair falls back to its defaults, and when it
                    // is "2" the second pair does. So at most one pair carries the entered value.
                    sFirstIn = _ucFlexiPage.txtRoundWork.Text == "" || sFlexiBrkCount == "1" ? "Disabled" : _ucFlexiPage.txtRoundWork.Text;
                    sFirstOut = _ucFlexiPage.cboRoundWork.SelectedIndex.ToString() == "0" || sFlexiBrkCount == "1" ? "Working Hours" : _ucFlexiPage.cboRoundWork.SelectedIndex.ToString();

                    // This is the mirror of the first pair: it is disabled when the count is "2",
                    // so only a count of "1" lets the entered value through.
                    sSecondIn = _ucFlexiPage.txtRoundWork.Text == "" || sFlexiBrkCount == "2" ? "Disabled" : _ucFlexiPage.txtRoundWork.Text;
                    sSecondOut = _ucFlexiPage.cboRoundWork.SelectedIndex.ToString() == "0" || sFlexiBrkCount == "2" ? "Working Hours" : _ucFlexiPage.cboRoundWork.SelectedIndex.ToString();

                    sBreakWorkHours = _ucFlexiPage.txtRoundWork.Text == "" ? ".00" : _ucFlexiPage.txtRoundWork.Text;
                    // This follows the same mapping as sWorkHourCalType: index 0 becomes "3" and
                    // other indexes pass through.
                    sBreakWorkHourCalType = _ucFlexiPage.cboRoundWork.SelectedIndex.ToString() == "0" ? "3" : _ucFlexiPage.cboRoundWork.SelectedIndex.ToString();

                    sBRFirstIn = _ucFlexiPage.txtRoundWork.Text == "" || sFlexiBrkCount == "1" ? "Disabled" : _ucFlexiPage.txtRoundWork.Text;
                    sBRFirstOut = _ucFlexiPage.cboRoundWork.SelectedIndex.ToString() == "0" || sFlexiBrkCount == "1" ? "Working Hours" : _ucFlexiPage.cboRoundWork.SelectedIndex.ToString();

                    sBRSecondIn = _ucFlexiPage.txtRoundWork.Text == "" || sFlexiBrkCount == "2" ? "Disabled" : _ucFlexiPage.txtRoundWork.Text;
                    sBRSecondOut = _ucFlexiPage.cboRoundWork.SelectedIndex.ToString() == "0" || sFlexiBrkCount == "2" ? "Working Hours" : _ucFlexiPage.cboRoundWork.SelectedIndex.ToString();

                    sFlexiShiftTimeTag = _ucFlexiPage.txtFlexiBreak.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtFlexiBreak.Text.Trim();
                    sWorkCode = _ucFlexiPage.txtRoundWork.Text.Trim() == "" ? "0" : _ucFlexiPage.txtRoundWork.Text.Trim();
                    // This works like the work-hour type, but index 0 defaults to "2" instead of
                    // "3".
                    sAbsentEntryCalType = _ucFlexiPage.cboRoundWork.SelectedIndex.ToString() == "0" ? "2" : _ucFlexiPage.cboRoundWork.SelectedIndex.ToString();
                    // From here on, each flag stores "No" for index 0 and "Yes" for any other
                    // index, including -1 when nothing is selected.
                    sFILO = _ucFlexiPage.cboFILO.SelectedIndex.ToString()=="0" ? "No" : "Yes";
                    // EditValue is read before the empty check. If it is null, ToString throws,
                    // control jumps to the catch, and none of the later fields are assigned.
                    sPairFirstIn = _ucFlexiPage.cboPairs.EditValue.ToString() == "" ? "None" : _ucFlexiPage.cboPairs.EditValue.ToString();
                    sInOut = _ucFlexiPage.cboInOut.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sAutoBreak = _ucFlexiPage.cboWorkCode.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sMaxWorkHours = _ucFlexiPage.txtMaxWorkHours.Text.Trim()=="" ? "00:00" : _ucFlexiPage.txtMaxWorkHours.Text.Trim();
                    sSeparationHours = _ucFlexiPage.txtSeparationHours.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtSeparationHours.Text.Trim();
                    sLastIn = AppLib.lib.clsFuncs.ProcessDateTimeFormat(_ucFlexiPage.txtLastOut.Text.Trim(), true);
                    sDoublePunch = _ucFlexiPage.txtDoublePunch.Text.Trim()=="" ? "00.00" : _ucFlexiPage.txtDoublePunch.Text.Trim();

                    // The empty-field defaults are filled in before this step, so a blank entry
                    // also passes through ConvertHHTOHM as "00:00".
                    if(AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
                    {
                        sMaxWorkHours = AppLib.lib.clsFuncs.ConvertHHTOHM(sMaxWorkHours);
                        sSeparationHours = AppLib.lib.clsFuncs.ConvertHHTOHM(sSeparationHours);
                    }
                    sIgnoreBreakDesc = _ucFlexiPage.cboIgnoreBreakDesc.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sAutoAddBreak = _ucFlexiPage.cboAutoAddBreak.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    // Index 0 means "Paid" and any other index, including -1, means "Unpaid".
                    sBreakPaid = _ucFlexiPage.cboBreakPaid.SelectedIndex.ToString() == "0" ? "Paid" : "Unpaid";
                    sBreakTime = _ucFlexiPage.txtBreakTime.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtBreakTime.Text.Trim();
                    sIncludeBreak = _ucFlexiPage.cboIncludeBreak.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sExcludeBreak = _ucFlexiPage.cboExcludeBreak.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sDeductBreakFromOT = _ucFlexiPage.txtDeductBreakFromOT.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtDeductBreakFromOT.Text.Trim();
                    sOvertimeExceed = _ucFlexiPage.txtOvertimeExceed.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtOvertimeExceed.Text.Trim();
                    sDeductBreakFromWork = _ucFlexiPage.txtDeductBreakFromWork.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtDeductBreakFromWork.Text.Trim();
                    sTotalWorkExceed = _ucFlexiPage.txtTotalWorkExceed.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtTotalWorkExceed.Text.Trim();
                    sAutoDeduction = _ucFlexiPage.cboAutoDeduction.SelectedIndex.ToString() == "0" ? "No" : "Yes";
                    sAutoAddTime = _ucFlexiPage.txtAutoAddTime.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtAutoAddTime.Text.Trim();
                    sWorkSurpassed = _ucFlexiPage.txtWorkSurpassed.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtWorkSurpassed.Text.Trim();
                    sAutoAddition = _ucFlexiPage.cboAutoAddition.SelectedIndex.ToString() == "0" ? "No" : "Yes";

                    // These fields were read and defaulted just above. They must be converted
                    // here, after that read, so each converted value is the final one.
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

                    sWorkExceeds = _ucFlexiPage.txtWorkExceeds.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtWorkExceeds.Text.Trim();
                    sDifferentialOvertime = _ucFlexiPage.txtDifferentialOvertime.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtDifferentialOvertime.Text.Trim();
                    sMinOT = _ucFlexiPage.txtMinOT.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtMinOT.Text.Trim();
                    sMaxOT = _ucFlexiPage.txtMaxOT.Text.Trim() == "" ? "00:00" : _ucFlexiPage.txtMaxOT.Text.Trim();
                    sOTRestday = _ucFlexiPage.cboOTRestday.SelectedIndex.ToString() == "0" ? "No" : "Yes";

                    // Only the fields named in this block are converted in 12-hour mode. Any other
                    // time field keeps the text exactly as it was entered.
                    if (AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
                    {
                        sWorkExceeds = AppLib.lib.clsFuncs.ConvertHHTOHM(sWorkExceeds);
                        sDifferentialOvertime = AppLib.lib.clsFuncs.ConvertHHTOHM(sDifferentialOvertime);                        
                        sMaxOT = AppLib.lib.clsFuncs.ConvertHHTOHM(sMaxOT);
                    }
                
            }
            catch (Exception ex)
            {
                // The failure is only logged and the method returns normally. Fields assigned
                // before the failing line keep their new values, and the rest keep whatever they
                // held before.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winNewSchedule - NewControl Event", "N/A", ex.ToString());
            }     
        }
    }
}

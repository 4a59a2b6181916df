/*
 * Helpers of the attendance sheet control. They check whether a customer has an in-time on every
 * day of a range and, if so, fill placeholder schedule cells on the last day. They save the
 * current date choice and customer list to the system user record before redrawing the panel. They
 * build a summary text from the visible grid rows and the checked filter boxes. They also derive a
 * date span and the distinct customer IDs from a result table; the span is updated through ref
 * parameters.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Controls;
using AppLib;
using AppLib.Data;
using AppLib.lib;
using AppLib.IngressLib;

#endregion

namespace Ingress.Attendance
{
    /// <summary>
    ///     Interaction logic for AttendanceSheet.xaml
    /// </summary>
    public partial class AttendanceSheet : UserControl
    {
        #region function

        /// <summary>
        /// Walks every day from startDate to endDate. A day fails when its first matching row has
        /// an empty InTime, or when there is no row and the single-record lookup returns "NULL".
        /// The first failing day ends the loop. Only when every day passes are the endDate row's
        /// cells edited, in place on resultTable. Exceptions are logged and swallowed.
        /// </summary>
        private  void AttendanceSheet_ShowPanelByDate(DataTable resultTable, DateTime startDate, DateTime endDate, string customerID)
        {
            bool IsFullDataExist = true;
            try{
                foreach(DateTime day in clsFuncs.EachDay(startDate, endDate)){
                    //Specific range date

                    DataRow[] rows = resultTable.Select("DateValue=Convert( '" + day.ToString("MM/dd/yyyy") + "', System.DateTime) AND CustomerID='" + customerID + "'");
                    // Only rows[0] is inspected, so later rows for the same day and customer never
                    // affect the result.
                    if(rows.Length > 0){
                        if(rows[0]["InTime"].ToString() == string.Empty){
                            IsFullDataExist = false;
                            break;
                        }
                    } else{
                        // The day is missing from the in-memory table, so the database is asked
                        // for its InTime instead; the literal string "NULL" marks an absent value.
                        if(clsSQL.Attn_Sheet_GetSingleRecord(customerID, day, string.Empty, "InTime") == "NULL"){
                            IsFullDataExist = false;
                            break;
                        }
                    }
                } //end for each

                //Single row specific range date

                if(IsFullDataExist){
                    DataRow[] rows1 = resultTable.Select("DateValue=Convert( '" + endDate.ToString("MM/dd/yyyy") + "', System.DateTime) AND CustomerID='" + customerID + "'");
                    if(rows1.Length > 0){
                        // An empty ActualWorkHour or ExceptBreak counts as 0. Otherwise each
                        // string is converted by GetTotalMinuteByHour and the two results are
                        // added before GetWOSHour formats the sum.
                        var totalMinutesWoS = ((rows1[0]["ActualWorkHour"].ToString() != String.Empty) ? clsFuncs.GetTotalMinuteByHour(rows1[0]["ActualWorkHour"].ToString()) : 0) + ((rows1[0]["ExceptBreak"].ToString() != String.Empty) ? clsFuncs.GetTotalMinuteByHour(rows1[0]["ExceptBreak"].ToString()) : 0);
                        string str = clsFuncs.GetWOSHour(totalMinutesWoS, false);
                        // Only the "00:00" placeholder is replaced: ScheduleIn becomes blank and
                        // ScheduleOut takes the formatted total. Any other schedule value is kept.
                        if(rows1[0]["ScheduleIn"].ToString() == "00:00") rows1[0]["ScheduleIn"] = string.Empty;
                        if(rows1[0]["ScheduleOut"].ToString() == "00:00") rows1[0]["ScheduleOut"] = str;
                    }
                }
            }

            catch(Exception ex){
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Attendance.AttendanceSheet.AttendanceSheet_ShowPanelByDate", "IsFullDataExist/Customer ID", ex.ToString());
            }
        }

        /// <summary>
        /// Does nothing when a server configuration change is reported. Otherwise it writes the
        /// selection into the "City" column of the system user record and then redraws the panel
        /// with that same selection, passing false for both flags.
        /// </summary>
        private  void AttendanceSheet_Close()
        {
            if(MainWindow.IsServerConfigurationChange()) return;
            var whereList = new List<string>();
            var valueList = new List<string>();
            try{
                // A SystemUserID of 0 under WebAttn falls back to record 1; every other case uses
                // the current user ID.
                int       id        = SystemSettings.SystemUserID == 0 && SystemSettings.SoftwareType == TypeOfSoftware.WebAttn ? 1 : SystemSettings.SystemUserID;
                whereList.Add("City");
                // The custom value is "index|*|start|*|end|*|customerIDs", with MM/dd/yyyy dates.
                // Any other selection stores only "index|*|customerIDs", because no explicit range
                // exists.
                if(m_sDateSelection == "Custom"){
                    valueList.Add(cboDate.SelectedIndex + "|*|" + m_dTimeStart.ToString("MM/dd/yyyy") + "|*|" + m_dTimeEnd.ToString("MM/dd/yyyy") + "|*|" + GetCustomerIDs(dtUser));
                    clsSQL.SystemUser_UpdateRecord(id, whereList[0], valueList[0]);
                    ShowPanelDateRange("Custom", m_dTimeStart, m_dTimeEnd, false, false);
                } else{
                    valueList.Add(cboDate.SelectedIndex + "|*|" + GetCustomerIDs(dtUser));
                    clsSQL.SystemUser_UpdateRecord(id, whereList[0], valueList[0]);
                    ShowPanel(m_sDateSelection, false, false);
                }
            }
            catch(Exception ex){
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance.AttendanceSheet.AttendanceSheet_Close", "WhereList/ValueList", ex.ToString());
            }
        }

        /// <summary>
        /// Time columns are summed and count columns are accumulated across the grid's visible data
        /// rows. The extended-break, absent and miss-punch counts come instead from filtering all
        /// of dtAttnSheet. The text has a fixed first line of totals and an optional second line of
        /// checked items. On an exception it logs and returns an empty string.
        /// </summary>
        private  string GetGroupSummaries()
        {
            string workHour       = "0:00";
            string otHour         = "0:00";
            string diffOTHour     = "0:00";
            string breakHour      = "0:00";
            string workDays       = "0";
            string totalHour      = "0:00";
            // These start empty and reach the displayed values only inside the row loop. With no
            // visible data rows, the "0" defaults below are shown instead.
            string extendedCount  = string.Empty;
            string absentCount    = string.Empty;
            string missPunchCount = string.Empty;
            string lateIn         = "0";
            string earlyOut       = "0";
            string extendedBreak  = "0";
            string missPunch      = "0";
            string overtime       = "0";
            string leave          = "0";
            string absent         = "0";
            string diffOT         = "0";

            if(chkExtendedBreak.IsChecked == true){
                string extendedFilter = "ExtendedBreak <> '' AND ExtendedBreak <> '00:00'";
                extendedCount = Convert.ToString(dtAttnSheet.Select(extendedFilter, "DateValue").Length);
            }

            if(chkAbsent.IsChecked == true){
                // The filter syntax depends on the database type. Either way, a row counts as
                // absent only when InTime, OutTime and LeaveType are all null or empty.
                string absentFilter = SystemSettings.Database == DatabaseType.MSSQLServer
                    ? "ISNULL(InTime, '') = '' AND ISNULL(OutTime, '') = '' AND ISNULL(LeaveType, '') = ''"
                    : "(InTime IS NULL OR InTime = '') AND (OutTime IS NULL OR OutTime = '') AND (LeaveType IS NULL OR LeaveType = '')";
                absentCount = Convert.ToString(dtAttnSheet.Select(absentFilter, "DateValue").Length);
            }

            if(chkMissPunch.IsChecked == true){
                string missPunchFilter = "MissPunch <> ''";
                missPunchCount = Convert.ToString(dtAttnSheet.Select(missPunchFilter, "DateValue").Length);
            }

            try{
                // Visible indexes are turned into row handles, and group rows are skipped so group
                // headers add nothing to the totals.
                for(int visibleIndex = 0; visibleIndex < gridControl1.VisibleRowCount; visibleIndex++){
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(visibleIndex);
                    if(gridControl1.IsGroupRowHandle(rowHandle)) continue;

                    workHour   = Function.AddTwoStringTime(workHour, gridControl1.GetCellValue(rowHandle, "WorkHour").ToString(), false);
                    otHour     = Function.AddTwoStringTime(otHour, gridControl1.GetCellValue(rowHandle, "OT").ToString(), false);
                    diffOTHour = Function.AddTwoStringTime(diffOTHour, gridControl1.GetCellValue(rowHandle, "DiffOT").ToString(), false);
                    breakHour  = Function.AddTwoStringTime(breakHour, gridControl1.GetCellValue(rowHandle, "Break").ToString(), false);
                    workDays   = Function.CalculateRows(workDays, gridControl1.GetCellValue(rowHandle, "WorkDays").ToString(), false);
                    totalHour  = Function.AddTwoStringTime(totalHour, gridControl1.GetCellValue(rowHandle, "Total").ToString(), false);

                    if(chkLateIn.IsChecked == true) lateIn = Function.CalculateRows(lateIn, gridControl1.GetCellValue(rowHandle, "LateIn").ToString(), false);
                    if(chkEarlyOut.IsChecked == true) earlyOut = Function.CalculateRows(earlyOut, gridControl1.GetCellValue(rowHandle, "EarlyOut").ToString(), false);
                    // These three are overwritten with the table-wide counts on each pass rather
                    // than accumulated per row.
                    if(chkExtendedBreak.IsChecked == true) extendedBreak = extendedCount;
                    if(chkMissPunch.IsChecked == true) missPunch = missPunchCount;
                    if(chkOvertime.IsChecked == true) overtime = Function.CalculateRows(overtime, gridControl1.GetCellValue(rowHandle, "Overtime").ToString(), false);
                    if(chkLeave.IsChecked == true) leave = Function.CalculateRows(leave, gridControl1.GetCellValue(rowHandle, "LeaveType").ToString(), false);
                    if(chkAbsent.IsChecked == true) absent = absentCount;
                    if(chkDiffOT.IsChecked == true) diffOT = Function.CalculateRows(diffOT, gridControl1.GetCellValue(rowHandle, "DiffOTDay").ToString(), false);
                }

                var str = new StringBuilder();
                string space = new string(' ', 5);
                // Appends "label: value", passing every piece through PopulateMultilangual, and
                // adds five spaces after the pair when withSpace is true.
                Action<string, string, bool> appendItem = (label, value, withSpace) => {
                    str.Append(clsFuncs.PopulateMultilangual(label));
                    str.Append(clsFuncs.PopulateMultilangual(": "));
                    str.Append(clsFuncs.PopulateMultilangual(value));
                    if(withSpace) str.Append(clsFuncs.PopulateMultilangual(space));
                };

                appendItem("Work Hour", workHour, true);
                appendItem("OT Hour", otHour, true);
                // Diff OT Hour follows the checkbox's visibility, not its checked state, unlike
                // the Diff OT count on the second line.
                if(chkDiffOT.IsVisible) appendItem("Diff OT Hour", diffOTHour, true);
                appendItem("Break", breakHour, true);
                appendItem("Work Days", workDays, true);
                // Total closes the first line, so no separator follows it.
                appendItem("Total", totalHour, false);

                bool anyChecked = chkLateIn.IsChecked == true || chkEarlyOut.IsChecked == true || chkExtendedBreak.IsChecked == true || chkAbsent.IsChecked == true
                               || chkOvertime.IsChecked == true || chkLeave.IsChecked == true || chkMissPunch.IsChecked == true || chkDiffOT.IsChecked == true;
                // The newline is added only when at least one optional box is checked, so an empty
                // second line never appears. The last item on that line still ends with the five
                // spaces.
                if(anyChecked) str.Append(clsFuncs.PopulateMultilangual("\n"));

                if(chkLateIn.IsChecked == true) appendItem("Late In", lateIn, true);
                if(chkEarlyOut.IsChecked == true) appendItem("Early Out", earlyOut, true);
                if(chkExtendedBreak.IsChecked == true) appendItem("Extended Break", extendedBreak, true);
                if(chkAbsent.IsChecked == true) appendItem("Absent", absent, true);
                if(chkOvertime.IsChecked == true) appendItem("Overtime", overtime, true);
                if(chkLeave.IsChecked == true) appendItem("Leave", leave, true);
                if(chkMissPunch.IsChecked == true) appendItem("Miss Punch", missPunch, true);
                if(chkDiffOT.IsChecked == true) appendItem("Diff OT", diffOT, true);

                return str.ToString();
            }
            catch(Exception ex){
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance.FrmAttendanceSheet.GetGroupSummaries", "sum", ex.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// If the table has rows, startDate and endDate become its smallest and largest DateValue;
        /// otherwise the caller's values stay. For example, rows dated the 3rd, 5th and 4th for
        /// customers A, B and A give a range from the 3rd to the 5th and a two-row table holding A
        /// and B. Any exception returns null, even after the dates have been changed.
        /// </summary>
        private DataTable GetDistinctCustomers(DataTable resultTable, ref DateTime startDate, ref DateTime endDate)
        {
            try{
                if(resultTable.Rows.Count > 0){
                    startDate = Convert.ToDateTime(resultTable.Compute("Min(DateValue)", null));
                    endDate   = Convert.ToDateTime(resultTable.Compute("Max(DateValue)", null));
                }

                var view = new DataView(resultTable);
                return view.ToTable(true, "CustomerID");
            }
            catch{
                return null;
            }
        }

        #endregion
    }
}

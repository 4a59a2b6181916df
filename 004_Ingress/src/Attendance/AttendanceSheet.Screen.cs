using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ingress.Attendance
{
    /// <summary>
    /// The members of AttendanceSheet that its pieces call and that no piece holds.
    /// </summary>
    public partial class AttendanceSheet
    {
        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);

        // The user and date range of each user whose raw punches wait for processing.
        private class UserRange
        {
            public string userid;
            public DateTime dateStart;
            public DateTime dateEnd;
        }

        private class UserRangeList : List<UserRange>, IDisposable
        {
            public void Dispose() { Clear(); }
        }

        #region Late / early minutes on the grid row

        // Late minutes of an "in" punch on the grid row: past the grace, the full gap to the
        // scheduled time; written to the row's LateIn cell.
        private void In(int rowHandle, int sche, int total, int grace, string mode, int leave, int hour)
        {
            decimal late = 0;
            fTimeRoundOK(rowHandle, sche, total, grace, mode, leave, hour, ref late);
            gridControl1.SetCellValue(rowHandle, "LateIn", late);
        }

        // Early minutes of an "out" punch: before the grace, the full gap to the scheduled time;
        // written to the row's EarlyOut cell.
        private void Out(int rowHandle, int sche, int total, int grace, string mode, int leave, int hour)
        {
            decimal early = (sche == -1 || total == -1 || sche - grace <= total) ? 0 : Convert.ToDecimal(clsFuncs.GetTotalShort(sche - total));
            gridControl1.SetCellValue(rowHandle, "EarlyOut", early);
        }

        private void fTimeRoundOK(int rowHandle, int sche, int total, int grace, string mode, int leave, int hour, ref decimal late)
        {
            late = (sche == -1 || total == -1 || total <= sche + grace) ? 0 : Convert.ToDecimal(clsFuncs.GetTotalShort(total - sche));
        }

        // Leave and MC of the row: a day taken as leave counts no late or early minutes.
        private void SetLeaveAndMC(ObjAttendance att, ObjSche sche, int rowHandle)
        {
            if (att.leavehour <= 0) return;
            gridControl1.SetCellValue(rowHandle, "LateIn", 0m);
            gridControl1.SetCellValue(rowHandle, "EarlyOut", 0m);
        }

        #endregion

        #region Overtime over a pay period

        // Threshold overtime: the regular hours of the period's rows, in date order, count as
        // regular until they pass OT_Only_After hours; what lies beyond moves to the 1.5 rate.
        private void SetBonusOTHour(ObjRoster roster, DataTable table, DataRow[] rows, DateTime date, DateTime start, DateTime end, string user)
        {
            if (table == null || rows == null || !table.Columns.Contains("attsheet_reg_hours") || !table.Columns.Contains("att_1_5")) return;
            int limit = roster.OT_Only_After * 60, sum = 0;
            foreach (DataRow row in rows)
            {
                int reg = clsFuncs.GetTotalMinuteByHour(row["attsheet_reg_hours"].ToString());
                if (reg < 0) continue;
                int over = Math.Min(reg, Math.Max(0, sum + reg - limit));
                sum += reg;
                if (over == 0) continue;
                row["attsheet_reg_hours"] = clsFuncs.GetTotalShort(reg - over);
                row["att_1_5"] = clsFuncs.GetTotalShort(clsFuncs.GetTotalMinuteByHour(row["att_1_5"].ToString()) + over);
            }
        }

        // Seventh-day overtime: when the user worked every day of the week from start to end, the
        // regular hours of the last day move to the 2.0 rate.
        private void SetTravelBonus(DataTable table, DateTime start, DateTime end, string user)
        {
            if (table == null || !table.Columns.Contains("attsheet_reg_hours") || !table.Columns.Contains("att_2_0")) return;
            DataRow[] rows = table.Select("userid = '" + user.Replace("'", "''") + "'");
            var worked = rows.Where(r => clsFuncs.GetTotalMinuteByHour(r["attsheet_reg_hours"].ToString()) > 0)
                             .Select(r => clsCommon.ToDateTime(r["cDate"].ToString()).Date)
                             .Where(d => d >= start.Date && d <= end.Date).Distinct().Count();
            if (worked < 7) return;
            foreach (DataRow row in rows.Where(r => clsCommon.ToDateTime(r["cDate"].ToString()).Date == end.Date))
            {
                row["att_2_0"] = row["attsheet_reg_hours"];
                row["attsheet_reg_hours"] = clsFuncs.GetTotalShort(0);
            }
        }

        #endregion

        #region Job list punches

        // Appends a blank punch row at the end of the job list's punch table.
        private void AddRow(DataTable dt, int index)
        {
            dt.Rows.Add(dt.NewRow());
        }

        // A punch taken twice within a minute of the one before counts once: the repeat is cleared.
        private void doublePunch(DataTable dt, int index)
        {
            if (index <= 0 || index >= dt.Rows.Count || !dt.Columns.Contains("time")) return;
            string now = dt.Rows[index]["time"].ToString(), before = dt.Rows[index - 1]["time"].ToString();
            if (now != string.Empty && now == before) dt.Rows[index]["time"] = string.Empty;
        }

        // Writes the job-list row's punch into the punch table at index, with its type and remark.
        private void _InsertDataToDataTable(DataTable dt, int index, int rowHandle, string punchType, string remark)
        {
            if (index >= dt.Rows.Count) AddRow(dt, 0);
            DataRow row = dt.Rows[index];
            row["time"] = ((DevExpress.Xpf.Grid.DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "time");
            row["punch_type"] = punchType == clsEnum.PunchType.IN.ToString() ? Constants.PTYPE_IN : Constants.PTYPE_OUT;
            if (dt.Columns.Contains("remark")) row["remark"] = remark;
        }

        // The start and end times of the row: its first punch in and its last punch out.
        private void FindStartEndTime(DataTable dt, int index)
        {
            if (!dt.Columns.Contains("StartTime") || !dt.Columns.Contains("EndTime")) return;
            DataRow row = dt.Rows[index];
            if (row["StartTime"].ToString() == string.Empty) row["StartTime"] = row["TimeIn"];
            if (row["TimeOut"].ToString() != string.Empty) row["EndTime"] = row["TimeOut"];
        }

        #endregion

        #region Screen state

        // The remarks, by ID and text.
        private static List<Remark> Remarks_Get()
        {
            List<Remark> list = new List<Remark>();
            using (DataTable dt = clsSQL.Remark_Get())
                if (dt != null)
                    foreach (DataRow row in dt.Rows)
                        list.Add(new Remark { iRemark = clsCommon.ToInt(row["RemarkID"]), sRemark = row["Remark"].ToString(), bRemark = false });
            return list;
        }

        private void itmDayType_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ComboBoxEditItem item = sender as ComboBoxEditItem;
            if (item == null || item.Tag == null) return;
            m_dayTypeStrings = item.Tag.ToString();
            ShowPanel(m_sDateSelection, false, m_isFromOriginal);
        }

        // "DayType" is the first entry; "DayTypeN" is the entry whose tag carries day code N.
        private int DayTypeStringToInt(string dayType)
        {
            for (int i = 0; i < cboDayType.Items.Count; i++)
            {
                ComboBoxEditItem item = cboDayType.Items[i] as ComboBoxEditItem;
                if (item != null && item.Tag != null && item.Tag.ToString() == dayType) return i;
            }
            return 0;
        }

        // The index of the date choice whose tag is the stored selection; 0 when none is.
        private int GetSelectDate(string dateSelection)
        {
            for (int i = 0; i < cboDate.Items.Count; i++)
            {
                ComboBoxEditItem item = cboDate.Items[i] as ComboBoxEditItem;
                if (item != null && item.Tag != null && item.Tag.ToString() == dateSelection) return i;
            }
            return 0;
        }

        // The sheet reloads for the users now chosen.
        private void GetSheetIndex()
        {
            LoadSheet();
            ShowPanel(m_sDateSelection, false, m_isFromOriginal);
        }

        // The generate dialog that each load of the sheet hands its period and users to (ShowPanel), made with the
        // screen; owned by the main window, so that it closes with it.
        private void AttendanceSheet_Initialized(object sender, EventArgs e)
        {
            generate_sheet = new GenerateSheet { Owner = MainWindow.AppWindow };
        }

        private void AttendanceSheet_Loaded(object sender, RoutedEventArgs e)
        {
            LoadSheet();
        }

        // Run reads the rows already loaded when no day type is chosen, and adds its job-cost column
        // to them: each Run gets the sheet of the period and users chosen now, as generated so far.
        private void btnRun_LoadSheet(object sender, RoutedEventArgs e)
        {
            LoadSheet();
            btnRun_Click(sender, e);
        }

        // The sheet of the screen's users over the period picker's dates: the rows that Run shows
        // without a day type (and that the filters and totals count).
        private void LoadSheet()
        {
            DateRange range = dateRange1.EditValue;
            dtAttnSheet = clsSQL.Attn_Sheet_Get(bAllUser, userSelection, dtUser, range.Start ?? DateTime.Today, range.End ?? DateTime.Today, string.Empty);
        }

        // The readable name of a date choice.
        private string cbDescription(string dateSelection)
        {
            return clsFuncs.PopulateMultilangual(dateSelection);
        }

        // The users the sheet is shown for, as a comma list of their IDs ("All" when every user is).
        private string cbUserInfomation(DataTable users)
        {
            if (bAllUser || users == null) return clsFuncs.PopulateMultilangual("All");
            return GetCustomerIDs(users);
        }

        private string GetCustomerIDs(DataTable users)
        {
            if (users == null || !users.Columns.Contains("UserID")) return string.Empty;
            return string.Join(",", users.Rows.Cast<DataRow>().Select(r => r["UserID"].ToString()));
        }

        // Edit, generate and download stay open to an operator whose rights allow them; the
        // original punches are read only.
        private void SetAccessAttendanceAndPermission(bool isFromOriginal)
        {
            btnEdit.IsEnabled = btnEdit.IsEnabled && !isFromOriginal;
            btnGenerate.IsEnabled = btnGenerate.IsEnabled && !isFromOriginal;
            btnDownload.IsEnabled = btnDownload.IsEnabled && !isFromOriginal;
        }

        // The absent filter's caption carries the configured absent name.
        private void AddConfiguredAbsentInName()
        {
            tblAbsent.Text = clsFuncs.PopulateMultilangual("Absent");
        }

        // The summary row shows only while the total box is ticked.
        private void Toggle_ShowSummary()
        {
            tableView1.ShowTotalSummary = chkTotal.IsChecked == true;
        }

        private void Calculation_Total()
        {
            if (chkTotal.IsChecked == true) tblTotal.Text = GetTotalText();
        }

        // The number of rows shown and the totals of the group summaries.
        private string GetTotalText()
        {
            return clsFuncs.PopulateMultilangual("Total") + ": " + gridControl1.VisibleRowCount + " " + GetGroupSummaries();
        }

        // Generate is shown only when there is a sheet to generate over.
        private void Generate_Display_Hide()
        {
            btnGenerate.Visibility = gridControl1.VisibleRowCount > 0 || dtUser != null ? Visibility.Visible : Visibility.Collapsed;
        }

        // Keeps the rows that the ticked filter boxes ask for.
        private void ApplyFilter()
        {
            if (isFilterResetting) return;
            List<string> parts = new List<string>();
            if (chkAbsent.IsChecked == true) parts.Add("[Absent] <> ''");
            if (chkLateIn.IsChecked == true) parts.Add("[LateIn] NOT IN ('', '0', '0:00')");
            if (chkEarlyOut.IsChecked == true) parts.Add("[EarlyOut] NOT IN ('', '0', '0:00')");
            DataTable dt = gridControl1.ItemsSource as DataTable;
            if (dt != null) dt.DefaultView.RowFilter = string.Join(" AND ", parts.Where(p => dt.Columns.Contains(p.Substring(1, p.IndexOf(']') - 1))));
        }

        private void RefreshGridLayout()
        {
            gridControl1.RefreshData();
        }

        // Ticks (1) or clears (0) the check column of every row.
        private void Select_All_Forward_Backward(DataTable dt, int check)
        {
            if (!dt.Columns.Contains("Chk")) return;
            foreach (DataRow row in dt.Rows) row["Chk"] = check == 1;
        }

        // A caption shown in a colour: the text block takes the colour, the text is handed back.
        private static string FormatColoredText(System.Windows.Controls.TextBlock block, string text, System.Windows.Media.Color color)
        {
            block.Foreground = new System.Windows.Media.SolidColorBrush(color);
            return text;
        }

        // Lets the window draw while a long job runs on this thread.
        private void DoEvents()
        {
            Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        #endregion

        #region Progress and background runs

        private void InitProgressBar(Delegate updatePbDelegate, int maximum)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                barProgress.Minimum = 0;
                barProgress.Maximum = Math.Max(1, maximum);
                barProgress.Value = 0;
            }));
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            barProgress.Value = Math.Min(barProgress.Maximum, e.ProgressPercentage);
        }

        private void worker_WorkComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            barProgress.Visibility = Visibility.Collapsed;
            chkTotal.IsEnabled = true;
            ShowPanel(m_sDateSelection, false, false);
        }

        // Generates the sheet of the users ticked in the generate dialog over its period.
        private void w_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            List<string> users = null;
            DateTime start = DateTime.Now, end = DateTime.Now;
            Dispatcher.Invoke(new Action(() => users = generate_sheet.GetChoice(ref start, ref end)));
            int count = 0;
            foreach (string user in users)
            {
                clsFuncs.ProcessAutoGeneratev3(user, start, end);
                worker.ReportProgress(++count);
            }
        }

        private void w_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            worker_ProgressChanged(sender, e);
        }

        private void w_OnWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            worker_WorkComplete(sender, e);
        }

        // The users with unprocessed punches, each with the dates of its first and last punch;
        // start and end come back as the whole span.
        private UserRangeList ConvertTableUserFromDataTableToClass_v2(DataTable dtAttn, ref DateTime start, ref DateTime end)
        {
            UserRangeList list = new UserRangeList();
            if (dtAttn == null || dtAttn.Rows.Count == 0) return list;
            bool first = true;
            foreach (var g in dtAttn.Rows.Cast<DataRow>().GroupBy(r => r["userid"].ToString()))
            {
                DateTime from = g.Min(r => clsCommon.ToDateTime(r["checktime"].ToString())).Date;
                DateTime to = g.Max(r => clsCommon.ToDateTime(r["checktime"].ToString())).Date;
                list.Add(new UserRange { userid = g.Key, dateStart = from, dateEnd = to });
                if (first || from < start) start = from;
                if (first || to > end) end = to;
                first = false;
            }
            return list;
        }

        // The office's leave types, which the sheet's leave cells name.
        private void GetdtOfficeLeave()
        {
            dtLeave = clsSQL.LeaveType_Get();
        }

        // Works out one user's attendance from its punches over the loaded dates.
        private void CalculateUserAttendance(DataRow[] rows, bool isRowExisted, DataTable dTableSche, DataTable dTableRoster, DataTable dTableUser, DataTable dTablePlanner, DataTable dTableAttn)
        {
            if (rows == null || rows.Length == 0) return;
            string user = rows[0]["USER_ID"].ToString();
            if (SystemSettings.IsEnableNewAutoGen) clsFuncs.ProcessAutoGeneratev3(user, m_dTimeStart, m_dTimeEnd);
            else clsFuncs.ProcessAutoGeneratev2(user, m_dTimeStart, m_dTimeEnd);
        }

        #endregion
    }
}

using System;
using AppLib.lib;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>Members of pnlRosterShift that its pieces call and that no piece held.</summary>
    public partial class pnlRosterShift
    {
        /// <summary>The panel opens in view mode, its buttons shown (no load running).</summary>
        private void InitControls()
        {
            _IsEditState = false;
            EnableEdit(false);
            ControlShiftMode(false);
        }

        /// <summary>Edit mode on or off: the edit fields and the grid's cell menu follow it.</summary>
        private void RowHighlight(bool isEditing)
        {
            EnableEdit(isEditing);
        }

        /// <summary>Loads the roster's shifts of the chosen year again.</summary>
        private void PopulateData()
        {
            ListRosterShiftWithFillter();
        }

        // After an edit toggle or a refresh: the shift calendar, the roster's users, and the ID
        // column the user list shows.
        private void ListRosterShifts()
        {
            ListRosterShiftWithFillter();
        }

        private void ListRosterUsers()
        {
            ListRosterPerson(iRoster_ID);
        }

        private void ShowEmployeeColumns()
        {
            ControlEmployeeColumn();
        }

        /// <summary>One, two or three shifts a day: the day columns of shifts 2 and 3 show only when used.</summary>
        private void enabledStatus(bool oneShift, bool twoShifts, bool threeShifts)
        {
            for (int day = 1; day <= 31; day++)
            {
                if (FindName("grc2_" + day) is GridColumn shift2) shift2.Visible = twoShifts || threeShifts;
                if (FindName("grc3_" + day) is GridColumn shift3) shift3.Visible = threeShifts;
            }
        }
        /// <summary>The regeneration dialog's OK: the roster's year is written again.</summary>
        private void btnRegenerate_OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateRosterRegular();
        }

        /// <summary>The rows the roster import brought in.</summary>
        private System.Data.DataTable GetImportedRows()
        {
            return winRiss.dTableCurrent ?? new System.Data.DataTable();
        }

        /// <summary>One imported row, written on the calling thread (MS Access), as the other databases' tasks write it.</summary>
        private void SaveImportedRow(System.Data.DataRow importedRow)
        {
            if (!AppLib.IngressLib.SystemSettings.ExceptionDayOff) UpdateRosterSummaryForImportSQL(importedRow);
            if (winRiss.isImportSuccess)
            {
                UpdateNewRosterImportSQL(importedRow);
                UpdateNewRosterDetailsImportSQL(importedRow);
            }
        }

        /// <summary>The leave dialog's OK: the ticked leave type goes into the selected day's leave cell (SLV&lt;day&gt;).</summary>
        private void btnLeave_OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            GridColumn column = gridControl_Shift1.CurrentColumn as GridColumn;
            if (column == null || _SelectedRowHnadler < 0) return;
            string[] caption = column.HeaderCaption.ToString().Split('_');
            if (caption.Length < 2) return;
            foreach (LeaveType leave in winLeave._leaveCollection)
            {
                if (!leave.bLeave) continue;
                gridControl_Shift1.SetCellValue(_SelectedRowHnadler, "SLV" + caption[1], leave.iLeave);
                break;
            }
        }
        // An imported row (winImportRosterFile: userid, date_value, day_type, sche_id, leave_type,
        // leave_hour, wages_work, wages_ot, wages_diffot, remark) written to the user's planner
        // day, to this roster's calendar day, and to the planner day's details.
        private void UpdateRosterSummaryForImportSQL(System.Data.DataRow importedRow)
        {
            string code = importedRow["sche_id"].ToString().Split('|')[0];
            if (code == string.Empty) code = importedRow["leave_type"].ToString();
            if (code == string.Empty) code = importedRow["day_type"].ToString();
            clsSQL.Planner_Create(importedRow["userid"].ToString(), clsCommon.ToDateTime(importedRow["date_value"]), code);
        }

        private void UpdateNewRosterImportSQL(System.Data.DataRow importedRow)
        {
            DateTime date = clsCommon.ToDateTime(importedRow["date_value"]);
            clsSQL.Roster_Calendar_UpdateSingleRecord(iRoster_ID.ToString(), date, "SHIFT_" + date.Day, importedRow["sche_id"].ToString());
        }

        private void UpdateNewRosterDetailsImportSQL(System.Data.DataRow importedRow)
        {
            string[] fields = { "day_type", "leave_type", "leave_hour", "wages_work", "wages_ot", "wages_diffot", "remark" };
            string[] values = Array.ConvertAll(fields, f => importedRow[f].ToString());
            clsSQL.Planner_UpdateMultiRecord(importedRow["userid"].ToString(), clsCommon.ToDateTime(importedRow["date_value"]), fields, values);
        }
        /// <summary>
        /// Loads the roster's calendar of the chosen year (of the system's calendar) into the year
        /// grid's table: one row per month (Month), and per day its shift (SCH), schedule (SSCH),
        /// hours (SHRS) and leave type (SLV), from the calendar's SHIFT_, SCHEDIN_, HOURS_ and
        /// LEAVE_ fields of that day; SCH&lt;day&gt;_OLD keeps the shift as loaded.
        /// </summary>
        private void RosterShiftWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            int year = (int)Dispatcher.Invoke(new Func<int>(() => clsCommon.ToInt(cboYear_1.EditValue)));
            System.Globalization.Calendar calendar = AppLib.IngressLib.SystemSettings.CurrentCalendar;
            System.Data.DataTable grid = new System.Data.DataTable();
            grid.Columns.Add("Month", typeof(int));
            for (int day = 1; day <= 31; day++)
                foreach (string prefix in new[] { "SCH", "SSCH", "SHRS", "SLV" }) grid.Columns.Add(prefix + day, typeof(string));
            for (int day = 1; day <= 31; day++) grid.Columns.Add("SCH" + day + "_OLD", typeof(string));
            int months = calendar.GetMonthsInYear(year);
            for (int month = 1; month <= months; month++) grid.Rows.Add(month);

            DateTime first = calendar.ToDateTime(year, 1, 1, 0, 0, 0, 0);
            DateTime last = calendar.ToDateTime(year, months, calendar.GetDaysInMonth(year, months), 0, 0, 0, 0);
            using (System.Data.DataTable days = clsSQL.Roster_GetRosterCalendarDisplay(iRoster_ID.ToString(), first, last))
            {
                foreach (System.Data.DataRow monthRow in days.Rows)
                    for (DateTime date = new DateTime(Convert.ToInt32(monthRow["YearImposed"]), Convert.ToInt32(monthRow["RosterMonth"]), 1), end = date.AddMonths(1); date < end; date = date.AddDays(1))
                    {
                        if (date < first || date > last) continue;
                        System.Data.DataRow row = grid.Rows[calendar.GetMonth(date) - 1];
                        int day = calendar.GetDayOfMonth(date);
                        string[,] map = { { "SCH", "SHIFT_" }, { "SSCH", "SCHEDIN_" }, { "SHRS", "HOURS_" }, { "SLV", "LEAVE_" } };
                        for (int i = 0; i < map.GetLength(0); i++)
                            if (days.Columns.Contains(map[i, 1] + date.Day)) row[map[i, 0] + day] = monthRow[map[i, 1] + date.Day].ToString();
                        row["SCH" + day + "_OLD"] = row["SCH" + day];
                    }
            }
            e.Result = grid;
        }

        /// <summary>The loaded year is shown and the panel's buttons come back.</summary>
        private void RosterShiftWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ROSTER SHIFT", "RosterShiftWorker_DoWork", e.Error.ToString());
            else
                gridControl_Shift1.ItemsSource = e.Result;
            gridControl_Shift1.ShowLoadingPanel = false;
            ControlShiftMode(false);
        }
        // The year's regeneration steps: a changed day (its day type and shifts "1|2|3") or a
        // holiday becomes a calendar update statement, added to the batch under the lock.
        private void UpdateRosterRegularChangeShift(int sheetDay, int dayType, int shift1, int shift2, int shift3, object objLock, System.Text.StringBuilder sql)
        {
            DateTime date = RosterSheetDay(sheetDay);
            string shifts = string.Join("|", Array.FindAll(new[] { shift1, shift2, shift3 }, x => x > 0));
            string statements = clsFuncs.Roster_Calendar_ReturnUpdateQuery(iRoster_ID.ToString(), date,
                clsSQL.RosterCalendar_DayType + "='" + dayType + "', SHIFT_" + date.Day + "='" + shifts + "'");
            lock (objLock) sql.Append(statements);
        }

        private void UpdateRosterRegular_Holiday(int sheetDay, int dayType, object objLock, System.Text.StringBuilder sql)
        {
            DateTime date = RosterSheetDay(sheetDay);
            string statements = clsFuncs.Roster_Calendar_ReturnUpdateQuery(iRoster_ID.ToString(), date, clsSQL.RosterCalendar_DayType + "='" + dayType + "'");
            lock (objLock) sql.Append(statements);
        }

        /// <summary>The date of a sheet day (1 = the first day) of the chosen year of the system's calendar.</summary>
        private DateTime RosterSheetDay(int sheetDay)
        {
            int year = (int)Dispatcher.Invoke(new Func<int>(() => clsCommon.ToInt(cboYear_1.EditValue)));
            System.Globalization.Calendar calendar = AppLib.IngressLib.SystemSettings.CurrentCalendar;
            return calendar.AddDays(calendar.ToDateTime(year, 1, 1, 0, 0, 0, 0), sheetDay - 1);
        }
        /// <summary>
        /// The auto-schedule dialog's OK: its weekly pattern (the shift code of each row, in
        /// order) fills the whole chosen year of the grid, and the next apply writes the roster's
        /// auto-schedule settings.
        /// </summary>
        private void btnAutoSchedule_OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            int rows = winAutoSche.gridControl1.VisibleRowCount;
            if (rows <= 0) return;
            string[] codes = new string[31], schedules = new string[31], hours = new string[31], leaves = new string[31];
            for (int i = 0; i < 31; i++)
            {
                int handle = winAutoSche.gridControl1.GetRowHandleByVisibleIndex(i % rows);
                codes[i] = schedules[i] = Convert.ToString(winAutoSche.gridControl1.GetCellValue(handle, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER));
                hours[i] = leaves[i] = string.Empty;
            }
            int year = clsCommon.ToInt(cboYear_1.EditValue);
            System.Globalization.Calendar calendar = AppLib.IngressLib.SystemSettings.CurrentCalendar;
            int months = calendar.GetMonthsInYear(year);
            FillRosterCells(gridControl_Shift1, year, rows, 1, months, 1, calendar.GetDaysInMonth(year, months), codes, schedules, hours, leaves, true);
            isAutoScheduleSet = true;
        }

        /// <summary>Creates the roster's calendar of the coming year when it is missing, and shows the roster again.</summary>
        private void CreateNextYear()
        {
            clsFuncs.Roster_CheckNextYear(iRoster_ID, 1);
            PopulateData();
        }
        /// <summary>The day of the year grid under the selection (row, current column "..._day"), or 0.</summary>
        private int SelectedShiftDay(GridColumn column)
        {
            if (column == null || _SelectedRowHnadler < 0) return 0;
            string[] caption = column.HeaderCaption.ToString().Split('_');
            return caption.Length < 2 ? 0 : clsCommon.ToInt(caption[1]);
        }

        /// <summary>The selected day takes the roster's default (automatic) shift.</summary>
        private void BTNAutoshift()
        {
            int day = SelectedShiftDay(gridControl_Shift1.CurrentColumn as GridColumn);
            if (day > 0) gridControl_Shift1.SetCellValue(_SelectedRowHnadler, "SCH" + day, clsDbConsts.DEFAULT_SHIFT);
        }

        /// <summary>The selected day has no shift.</summary>
        private void BTUNAutoShift()
        {
            int day = SelectedShiftDay(gridControl_Shift1.CurrentColumn as GridColumn);
            if (day > 0) gridControl_Shift1.SetCellValue(_SelectedRowHnadler, "SCH" + day, string.Empty);
        }

        /// <summary>
        /// Copies the selected day's shift: "All" to the same day of every month (line), "WL" to
        /// the whole line (every day of the month), "OL"/"SLO" to the rest of the line (the
        /// following days of the month).
        /// </summary>
        private void ShiftCopyFormula(GridColumn column, string scope)
        {
            int day = SelectedShiftDay(column);
            if (day <= 0) return;
            object shift = gridControl_Shift1.GetCellValue(_SelectedRowHnadler, "SCH" + day);
            gridControl_Shift1.BeginDataUpdate();
            if (scope == "All")
            {
                for (int i = 0; i < gridControl_Shift1.VisibleRowCount; i++)
                    gridControl_Shift1.SetCellValue(gridControl_Shift1.GetRowHandleByVisibleIndex(i), "SCH" + day, shift);
            }
            else
            {
                for (int d = scope == "WL" ? 1 : day + 1; d <= 31; d++)
                    gridControl_Shift1.SetCellValue(_SelectedRowHnadler, "SCH" + d, shift);
            }
            gridControl_Shift1.EndDataUpdate();
        }
    }
}

using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>Members of pnlUserRosterRTL that its pieces call and that no piece held.</summary>
    public partial class pnlUserRosterRTL
    {
        /// <summary>The grid's cell menu is offered only while editing.</summary>
        private void SwitchGridRowCellMenu()
        {
            tableView1.IsRowCellMenuEnabled = IngressLib.SystemSettings.IsEditState;
        }

        /// <summary>Loads the user's pay class off the UI thread.</summary>
        private void worker_Load_Setting_Data(object sender, DoWorkEventArgs e, DateTime dTimeStart, DateTime dTimeEnd,
            int iStartYear, int iStartMonth, int iStartDay, int iEndYear, int iEndMonth, int iEndDay, bool isLeapYear)
        {
            e.Result = clsSQL.UserInfo_GetSingleRecord(_UserID, "PayClass");
        }

        /// <summary>Shows the user's pay class, then loads and shows the roster of the period.</summary>
        private void worker_Completed(object sender, RunWorkerCompletedEventArgs e, DateTime dTimeStart, DateTime dTimeEnd,
            int iStartYear, int iStartMonth, int iStartDay, int iEndYear, int iEndMonth, int iEndDay, bool isLeapYear)
        {
            if (e.Error == null) cboPayClass.EditValue = clsCommon.ToInt(e.Result);
            Update_UserRoster(dTimeStart, dTimeEnd, isLeapYear, _UserID, _IssueDate, _ExpiryDate);
        }

        /// <summary>Writes a day of the user's planner (month and day of the shown year): its code (first schedule, else leave, else day type) and its fields, the second and third schedules as Sche2 and Sche3.</summary>
        private void Planner_Update(int month, int day, string leaveType, string dayType, string sche1, string sche2, string sche3,
            string colLeaveType, string colDayType, string colSche1, string colSche2, string colSche3)
        {
            System.Globalization.Calendar calendar = IngressLib.SystemSettings.CurrentCalendar;
            if (month < 1 || month > calendar.GetMonthsInYear(_Year) || day < 1 || day > calendar.GetDaysInMonth(_Year, month)) return;
            DateTime date = calendar.ToDateTime(_Year, month, day, 0, 0, 0, 0);
            string code = sche1 != string.Empty ? sche1 : leaveType != string.Empty ? leaveType : dayType;
            clsSQL.Planner_Create(_UserID, date, code);
            clsSQL.Planner_UpdateMultiRecord(_UserID, date, new[] { colLeaveType, colDayType, colSche1, "Sche2", "Sche3" },
                new[] { leaveType, dayType, sche1, sche2, sche3 });
        }

        /// <summary>The auto-schedule dialog's OK: its pattern fills the shown year (AssignRoster reads the dialog's grid, rest weeks and alternate rest day).</summary>
        private void btnOK_OnEvent(object sender, RoutedEventArgs e)
        {
            int year = clsCommon.ToInt(cboYear.EditValue);
            System.Globalization.Calendar calendar = IngressLib.SystemSettings.CurrentCalendar;
            int months = calendar.GetMonthsInYear(year);
            AssignRoster(year, 1, 1, months, 1, calendar.GetDaysInMonth(year, months), 0, 0, 0, 0, 0, 0, 0,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false, string.Empty);
        }

        /// <summary>
        /// The planner day of the clicked cell (its row and day "..._day") copied: "miCopyToNextDay"
        /// to the next day, "miCopyToNext7Days" to the next seven; the "All" items do it on every
        /// month of the year.
        /// </summary>
        private void UpdateMenuCells(GridColumn column, string action)
        {
            string[] parts = column.FieldName.Split('_');
            if (parts.Length < 2) return;
            int day = clsCommon.ToInt(parts[1]);
            int count = action.Contains("7") ? 7 : 1;
            bool allMonths = action.Contains("All");
            int focused = tableView1.FocusedRowHandle;
            gridControl1.BeginDataUpdate();
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int row = gridControl1.GetRowHandleByVisibleIndex(i);
                if (!allMonths && row != focused) continue;
                foreach (string prefix in new[] { "Planner_LvType", "Planner_DayType", "Planner_Sche1", "Planner_Sche2", "Planner_Sche3" })
                {
                    object value = gridControl1.GetCellValue(row, prefix + day);
                    for (int d = day + 1; d <= Math.Min(31, day + count); d++)
                        if (gridControl1.GetCellValue(row, "ID" + d)?.ToString() != string.Empty) gridControl1.SetCellValue(row, prefix + d, value);
                }
            }
            gridControl1.EndDataUpdate();
        }

        /// <summary>Reloads the shown user's roster (period change, refresh button or a request).</summary>
        private void RefreshUsers(bool isPeriodChange, bool isRefresh, bool isRequest)
        {
            if (string.IsNullOrEmpty(_UserID)) return;
            ShowPanel(_UserID, _EmployeeID, _Name, _LastName, _Username, _DutyGroup, _RID, _DutyType,
                clsCommon.ToInt(cboYear.EditValue), _blFromUserList, _IssueDate, _ExpiryDate);
        }

        /// <summary>Days before the user's issue date or after the expiry date lose their day ID, so their cells offer no edit menu.</summary>
        private void DisableUneditedCell(DataTable roster, DateTime dTimeStart, DateTime dTimeEnd)
        {
            System.Globalization.Calendar calendar = IngressLib.SystemSettings.CurrentCalendar;
            int year = calendar.GetYear(dTimeStart);
            for (int i = 0; i < roster.Rows.Count && i < calendar.GetMonthsInYear(year); i++)
            {
                for (int d = 1; d <= calendar.GetDaysInMonth(year, i + 1); d++)
                {
                    if (!roster.Columns.Contains("ID" + d)) continue;
                    DateTime date = calendar.ToDateTime(year, i + 1, d, 0, 0, 0, 0);
                    if (date < _IssueDate.Date || date > _ExpiryDate.Date) roster.Rows[i]["ID" + d] = string.Empty;
                }
            }
        }

        /// <summary>The issue and expiry dates' parts (year/month/day of the system's calendar) in the date boxes' tooltips.</summary>
        private void TXTextControl_UserRoster1(int iStartYear, int iStartMonth, int iStartDay, int iEndYear, int iEndMonth, int iEndDay)
        {
            txtIssueDate.ToolTip = iStartYear + "/" + iStartMonth + "/" + iStartDay;
            txtExpiryDate.ToolTip = iEndYear + "/" + iEndMonth + "/" + iEndDay;
        }

        /// <summary>The years the user's planner covers, in the year box's tooltip.</summary>
        private void TXTextControl_UserRoster3(int iStartYear, int iEndYear)
        {
            cboYear.ToolTip = iStartYear + " - " + iEndYear;
        }
        // The cell menu's day actions on the selected day: another shift or several shifts (the
        // schedule dialog), a vacation (the leave type dialog), a day off (OFFDUTY).
        private void UseShiftForFewDays()
        {
            pnlUserRosterRTL_DXMouseLeftButtonDown();
        }

        private void UseMultiShiftForFewDayss()
        {
            pnlUserRosterRTL_DXMouseLeftButtonDown();
        }

        private void VacationForUsers()
        {
            pnlUserRosterRTL_DXMouseRightButtonDown();
        }

        private void DutyOffForUsers()
        {
            if (gridControl1.CurrentColumn is GridColumn column) DataReloader(column, clsDbConsts.OFFDUTY);
        }
    }
}

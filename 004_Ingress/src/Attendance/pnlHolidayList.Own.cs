using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;

namespace Ingress.Attendance
{
    /// <summary>
    /// The fields of pnlHolidayList's lost pieces, as its pieces use them.
    /// </summary>
    public partial class pnlHolidayList
    {
        private DateTime dtmDay;
        private DataTable keptHolidays;
        private bool isEditMode, isYearLoaded, skipYearUpdate, isEditHoliday, isCalendarViewChecked, isListViewChecked, isViewLoaded, wasTotalShown;
        private string lastKey = string.Empty, holidayDescription = string.Empty;
        private double calendarWidth;
        private int intDay;

        // The holidays of the list; with isSelectedOnly, only the ticked ones (isEdit).
        private int CountTotalHolidayInList(bool isSelectedOnly)
        {
            DataTable dt = gridControl1.ItemsSource as DataTable;
            if (dt == null) return 0;
            if (!isSelectedOnly || !dt.Columns.Contains("isEdit")) return dt.Rows.Count;
            int count = 0;
            foreach (DataRow row in dt.Rows) if (row["isEdit"] is bool && (bool)row["isEdit"]) count++;
            return count;
        }

        // The number of holidays a list may hold: 50 for IngressusProV2, 24 for the other types.
        private static int HolidayLimit()
        {
            return AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.IngressusProV2 ? 50 : 24;
        }

        // Whether one more holiday fits the list.
        private bool CheckTotalHoliday()
        {
            return CountTotalHolidayInList(false) < HolidayLimit();
        }

        private bool CheckTotalHolidayInImport()
        {
            return CheckTotalHoliday();
        }

        private bool CheckTotalHolidayInImportFromFile()
        {
            return CheckTotalHoliday();
        }

        // An imported holiday joins the list as a new row (saved with the list).
        private void SetDataRow(string name, int monthStart, int dayStart, int monthEnd, int dayEnd, int color, int country)
        {
            DataRow row = dtHoliday.NewRow();
            row["Description"] = name;
            row["startMonth"] = monthStart;
            row["startDay"] = dayStart;
            row["endMonth"] = monthEnd;
            row["endDay"] = dayEnd;
            row["HolidayLocale"] = country.ToString();
            row["isEdit"] = false;
            dtHoliday.Rows.Add(row);
        }

        // A holiday read from a file joins the list when the shown year lies in its years.
        private void SaveImportRow(string name, int yearFrom, int yearTo, int monthStart, int dayStart, int monthEnd, int dayEnd)
        {
            int year = getDate(false);
            if (year < yearFrom || (yearTo != 0 && year > yearTo)) return;
            SetDataRow(name, monthStart, dayStart, monthEnd, dayEnd, 0, 0);
        }

        // Delete is open while the list holds holidays.
        private void UpdateButtonState()
        {
            DataTable dt = gridControl1.ItemsSource as DataTable;
            btnDelete.IsEnabled = btnEdit.IsEnabled && dt != null && dt.Rows.Count > 0;
        }

        // The list or the calendar is shown, as the view buttons say.
        private void SetViewFlag()
        {
            isListView = rdbListView.IsChecked == true;
            isCalendarView = !isListView;
            gridControl1.Visibility = isListView ? Visibility.Visible : Visibility.Collapsed;
            gridCalendar.Visibility = isCalendarView ? Visibility.Visible : Visibility.Collapsed;
        }

        private void SetThemeColor()
        {
            TreeViewHelpers.ControlInvoker.ApplyWindowSettings(this);
        }

        // The check column's header box; ticking it ticks every holiday of the list.
        private void SetViewHeaderChecked(bool status)
        {
            grcEdit.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateCheckHeaderTemplate(status, HeaderCheck_MouseDown);
        }

        private void HeaderCheck_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DataTable dt = gridControl1.ItemsSource as DataTable;
            if (dt == null || !dt.Columns.Contains("isEdit")) return;
            bool status = !(dt.Rows.Count > 0 && dt.Rows[0]["isEdit"] is bool && (bool)dt.Rows[0]["isEdit"]);
            foreach (DataRow row in dt.Rows) row["isEdit"] = status;
            SetViewHeaderChecked(status);
        }

        // Add, edit, delete and import follow the operator's holiday privileges.
        private void Access_SetButtons()
        {
            btnAdd.IsEnabled = UserPrivilege.Attendance.AddHoliday;
            btnImport.IsEnabled = btnImportFromFile.IsEnabled = UserPrivilege.Attendance.AddHoliday;
            btnDelete.IsEnabled = UserPrivilege.Attendance.RemoveHoliday && dtHoliday.Rows.Count > 0;
        }

        // A new holiday of one day, today, joins the list when the list has room.
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckTotalHoliday()) return;
            DateTime today = DateTime.Today;
            SetDataRow(string.Empty, today.Month, today.Day, today.Month, today.Day, 0, 0);
            dtHoliday.Rows[dtHoliday.Rows.Count - 1]["isEdit"] = true;
            UpdateButtonState();
        }

        // The calendar's seven day columns share its width.
        private void SetGridCalendarColumnWidth(double width)
        {
            foreach (DevExpress.Xpf.Grid.GridColumn column in gridCalendar.Columns) column.Width = width / 7;
        }

        // Moves the calendar to a month; past December or before January the year follows.
        private bool ChangeMonth(int month)
        {
            if (month > 12) { month = 1; currentYear++; }
            if (month < 1) { month = 12; currentYear--; }
            currentMonth = month;
            return true;
        }

        private static bool IsValidDate(DateTime start, DateTime end)
        {
            return start <= end;
        }

        // The holidays of the list in the shown year, each from its first to its last day.
        private List<HolidayCalendar> GetListHolidayCalendar()
        {
            List<HolidayCalendar> list = new List<HolidayCalendar>();
            int year = getDate(false);
            foreach (DataRow row in dtHoliday.Rows)
            {
                int sm = clsCommon.ToInt(row["startMonth"]), sd = clsCommon.ToInt(row["startDay"]), em = clsCommon.ToInt(row["endMonth"]), ed = clsCommon.ToInt(row["endDay"]);
                if (sm < 1 || sd < 1 || em < 1 || ed < 1) continue;
                list.Add(new HolidayCalendar
                {
                    id = row["idHoliday"].ToString(),
                    holidayname = row["Description"].ToString(),
                    StartDate = clsFuncs.Convert_ToActualDateTime(year, sm, sd),
                    EndDate = clsFuncs.Convert_ToActualDateTime(year, em, ed)
                });
            }
            return list;
        }

        // The year the calendar shows: the chosen one, else this year.
        private int getDate(bool isNext)
        {
            if (currentYear == 0) currentYear = DateTime.Now.Year;
            return currentYear;
        }
    }
}

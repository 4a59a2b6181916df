/*
 * Collects a holiday's name and its first and last month and day in a dialog, and on OK writes
 * them into the holiday grid's DataTable. In edit mode the existing row under the given row handle
 * is overwritten; otherwise a new row is built, numbered and appended. Every accepted holiday is
 * also added to the caller's changedHolidays list, so the caller sees this edit, and DialogResult
 * tells the caller whether OK or Cancel closed the window.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using Ingress.Attendance;

namespace Ingress.Access
{
    /// <summary>
    /// Adds a holiday to the holiday list of a year, or changes one (its name and its first and
    /// last month and day); the list's grid row takes the values, and the holiday goes on the list
    /// of holidays changed in this edit.
    /// </summary>
    public partial class UpdateHoliday : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Grid whose ItemsSource DataTable receives the values; if that source is not a DataTable,
        /// only changedHolidays is updated.
        /// </summary>
        private readonly GridControl grid;
        /// <summary>
        /// rowHandle is used only in edit mode; year is stamped on both the row and the
        /// HolidaySchedule; maxNameLength caps the trimmed name.
        /// </summary>
        private readonly int rowHandle, year, maxNameLength;
        private readonly bool isEdit;
        /// <summary>
        /// Caller-owned list that this dialog only appends to; it may be null, in which case
        /// nothing is recorded.
        /// </summary>
        private readonly List<HolidaySchedule> changedHolidays;

        public UpdateHoliday(string name, int startMonth, int startDay, int endMonth, int endDay, int maxNameLength, int rowHandle, GridControl grid,
            string startFormat, string endFormat, string description, int year, bool isEdit, bool isCalendarView, bool isListView, List<HolidaySchedule> changedHolidays)
        {
            InitializeComponent();
            this.grid = grid;
            this.rowHandle = rowHandle;
            this.year = year;
            this.isEdit = isEdit;
            this.maxNameLength = maxNameLength;
            this.changedHolidays = changedHolidays;

            // The same window serves both modes, so the title is chosen from isEdit before it is
            // translated.
            Title = clsFuncs.PopulateMultilangual(isEdit ? "Edit Holiday" : "Add Holiday");
            tblName.Text = clsFuncs.PopulateMultilangual("Description");
            tblStart.Text = clsFuncs.PopulateMultilangual("Start (month, day)");
            tblEnd.Text = clsFuncs.PopulateMultilangual("End (month, day)");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");

            txtName.Text = name;
            // The spin editors hold decimals, so the ints are boxed as decimal here and read back
            // through clsCommon.ToInt on OK.
            spnStartMonth.EditValue = (decimal)startMonth;
            spnStartDay.EditValue = (decimal)startDay;
            spnEndMonth.EditValue = (decimal)endMonth;
            spnEndDay.EditValue = (decimal)endDay;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // A null text box value becomes empty, and trimming means a name of only spaces counts
            // as empty.
            string name = (txtName.Text ?? string.Empty).Trim();
            if (name == string.Empty || name.Length > maxNameLength)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The description field cannot be empty."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            HolidaySchedule holiday = new HolidaySchedule
            {
                iYear = year,
                iMonthStart = clsCommon.ToInt(spnStartMonth.EditValue),
                iDayStart = clsCommon.ToInt(spnStartDay.EditValue),
                iMonthEnd = clsCommon.ToInt(spnEndMonth.EditValue),
                iDayEnd = clsCommon.ToInt(spnEndDay.EditValue)
            };
            // Both ends are placed in the same year, and only a start later than the end is
            // refused, so a one-day holiday with equal start and end passes.
            if (clsFuncs.Convert_ToActualDateTime(year, holiday.iMonthStart, holiday.iDayStart) > clsFuncs.Convert_ToActualDateTime(year, holiday.iMonthEnd, holiday.iDayEnd))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The end date must be greater than the start date."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            DataTable table = grid.ItemsSource as DataTable;
            if (table != null)
            {
                // Edit mode reuses the grid's bound row; if the handle does not resolve to a
                // DataRowView, no row is written but the holiday is still recorded below.
                DataRow row = isEdit ? (grid.GetRow(rowHandle) as DataRowView)?.Row : table.NewRow();
                if (row != null)
                {
                    SetField(row, "Name", name);
                    SetField(row, "MonthStart", holiday.iMonthStart);
                    SetField(row, "DayStart", holiday.iDayStart);
                    SetField(row, "MonthEnd", holiday.iMonthEnd);
                    SetField(row, "DayEnd", holiday.iDayEnd);
                    SetField(row, "Year", year);
                    if (!isEdit)
                    {
                        // The index is the row count before the add plus one, so with 3 rows the
                        // new row gets Index 4.
                        SetField(row, "Index", table.Rows.Count + 1);
                        SetField(row, "Flag", false);
                        table.Rows.Add(row);
                    }
                }
            }
            // The HolidaySchedule holds the year and dates only; the name reaches the grid row
            // alone.
            changedHolidays?.Add(holiday);
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Writes only columns the table actually has, so a table without, say, Flag is left alone
        /// instead of throwing.
        /// </summary>
        private static void SetField(DataRow row, string column, object value)
        {
            if (row.Table.Columns.Contains(column)) row[column] = value;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}

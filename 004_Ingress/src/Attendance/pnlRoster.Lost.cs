using System;
using System.Windows;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>Members of pnlRoster that its pieces call and that no piece held.</summary>
    public partial class pnlRoster
    {
        /// <summary>The loading text goes away once the roster is shown; from then on a click on a day saves it.</summary>
        private void HideLoadingText()
        {
            ShowLoadingUI(false);
            bSuspendInit = true;
        }

        /// <summary>Shows the roster's calendar and its users again (after an edit or a regeneration); no click saves while it loads.</summary>
        private void LoadCompareGridAndEmployeeGrid()
        {
            bSuspendInit = false;
            GetSituation();
            Roster_PopulateRosterUser(_iRosterNo);
        }

        /// <summary>Exports the shown roster calendar to an Excel file the user chooses.</summary>
        private void ExportRoster()
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog { Filter = "Excel (*.xlsx)|*.xlsx", FileName = "Roster_" + _iRosterNo + "_" + cboYear.EditValue + ".xlsx" };
            if (dialog.ShowDialog() != true) return;
            new PrintableControlLink(tableView1).ExportToXlsx(dialog.FileName, new DevExpress.XtraPrinting.XlsxExportOptions());
        }
        /// <summary>The roster's users (the second tab) for the roster shown.</summary>
        private void Load_RosterWeekly(int rosterID)
        {
            Roster_PopulateRosterUser(rosterID);
        }

        /// <summary>After the auto schedule was emptied: the roster keeps no auto-schedule settings.</summary>
        private void Update_AutoSche()
        {
            sAutoSche_DayType = sAutoSche_Sche_1 = sAutoSche_Sche_2 = sAutoSche_Sche_3 = sAutoSche_Restday = string.Empty;
            clsSQL.Roster_UpdateSingleRecord(_iRosterNo.ToString(), "AutoSche_DayType", sAutoSche_DayType);
            clsSQL.Roster_UpdateSingleRecord(_iRosterNo.ToString(), "AutoSche_Sche_1", sAutoSche_Sche_1);
            clsSQL.Roster_UpdateSingleRecord(_iRosterNo.ToString(), "AutoSche_Restday", sAutoSche_Restday);
        }

        /// <summary>The auto-schedule dialog's OK: its alternate rest day is kept, and the next apply writes the auto schedule (ApplyEditYear).</summary>
        private void btnAutoSchedule_OK_Click(object sender, RoutedEventArgs e)
        {
            sAutoSche_Restday = Convert.ToString(asid.cboAlternateRestday.EditValue);
            isAutoScheduleSet = true;
            isEventsCleared = false;
        }

        /// <summary>The clicked day of the calendar (the row under the mouse, the day of the current column "..._day") is saved to the roster calendar and the sheet.</summary>
        private void SaveEditedRow()
        {
            GridColumn column = gridControl1.CurrentColumn as GridColumn;
            if (column == null || iSelectedHandle < 0 || !Ingress.Helpers.UiHelpers.IsValidDayColumn(column, iSelectedHandle, bLeapYear)) return;
            SaveCalendarSetting(iSelectedHandle, column.HeaderCaption.ToString().Split('_')[1], gridControl1.Columns.IndexOf(column));
        }
        /// <summary>Marks the day (the column's day, from its caption "..._day") of the selected rows (or the clicked row) with a colour; an empty colour clears the mark.</summary>
        private void SaveSelectedRow2(GridColumn column, string colour)
        {
            string[] sd = column.HeaderCaption.ToString().Split('_');
            if (sd.Length < 2) return;
            string field = "Color" + sd[1];
            System.Collections.Generic.List<System.Data.DataRow> rows = new System.Collections.Generic.List<System.Data.DataRow>();
            foreach (object item in gridControl1.SelectedItems)
                if (item is System.Data.DataRowView view) rows.Add(view.Row);
            if (rows.Count == 0 && iSelectedHandle >= 0 && gridControl1.GetRow(iSelectedHandle) is System.Data.DataRowView clicked) rows.Add(clicked.Row);
            foreach (System.Data.DataRow row in rows)
            {
                if (!row.Table.Columns.Contains(field)) row.Table.Columns.Add(field, typeof(string));
                row[field] = colour;
            }
            gridControl1.RefreshData();
        }
        /// <summary>Whether the year must be regenerated after the apply: when the calendar holds changes; returns the roster the regeneration is for.</summary>
        private string GetRegenerateRoster(ref bool isRegenerate)
        {
            isRegenerate = dtRosterChanges != null && dtRosterChanges.Rows.Count > 0;
            return isRegenerate ? _iRosterNo.ToString() : string.Empty;
        }

        /// <summary>The regeneration dialog's OK: the year is regenerated.</summary>
        private void btnRegenerate_OK_Click(object sender, RoutedEventArgs e)
        {
            ApplyEditYear();
        }

        /// <summary>The rows the roster import brought in.</summary>
        private System.Data.DataTable GetImportedRows()
        {
            return wirid.dTableCurrent ?? new System.Data.DataTable();
        }

        // The year's generation steps: a month's changed days and holidays become calendar update
        // statements; each imported row is saved as its day of the roster calendar.
        private void AppendMonthChanges(System.Data.DataRow[] monthRows, System.Text.StringBuilder sql)
        {
            sql.Append(CopyCalendarToEmployees(monthRows, false));
        }

        private void AppendHolidayChanges(System.Data.DataRow[] holidayRows, System.Text.StringBuilder sql)
        {
            string statements = CopyCalendarToEmployees(holidayRows, false);
            lock (sql) sql.Append(statements);
        }

        private void SaveImportedDay(System.Data.DataRow importedRow)
        {
            SaveCalendarSetting_UpdateSingleDay(importedRow);
        }

        private void SaveImportedDay(System.Data.DataRow importedRow, System.Text.StringBuilder sql)
        {
            SaveCalendarSetting_UpdateSingleDay(importedRow);
        }
    }
}

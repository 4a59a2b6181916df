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
        /// <summary>The loading text goes away once the roster is shown.</summary>
        private void HideLoadingText()
        {
            ShowLoadingUI(false);
        }

        /// <summary>Shows the roster's calendar and its users again (after an edit or a regeneration).</summary>
        private void LoadCompareGridAndEmployeeGrid()
        {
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
            XH1H1z1oPUj = true;
            KqSH1vOmYh9 = false;
        }

        /// <summary>The clicked day of the calendar (the row under the mouse, the current column) is saved to the roster calendar and the sheet.</summary>
        private void SaveEditedRow()
        {
            GridColumn column = gridControl1.CurrentColumn as GridColumn;
            if (column == null || iSelectedHandle < 0) return;
            SaveCalendarSetting(iSelectedHandle, gridControl1.GetCellDisplayText(iSelectedHandle, column), gridControl1.Columns.IndexOf(column));
        }
    }
}

using System;
using System.Windows;
using AppLib.lib;
using DevExpress.Xpf.Printing;

namespace Ingress.Attendance
{
    /// <summary>The handlers and popups that pnlUserRoster's pieces call and that no piece held.</summary>
    public partial class pnlUserRoster
    {
        /// <summary>The auto-schedule dialog's OK: its weekly pattern fills the whole shown year (SetControlValue reads the dialog's grid, rest weeks and alternate rest day).</summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            int year = clsCommon.ToInt(cboYear.EditValue);
            int lastDay = AppLib.IngressLib.SystemSettings.CurrentCalendar.GetDaysInMonth(year, 12);
            SetControlValue(year, 1, 1, 12, 1, lastDay, 0, 0, 0, 0, 0, 0, 0,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                false, Convert.ToString(frmAuto.cboAlternateRestday.EditValue));
        }

        /// <summary>The leave type popup of the selected day.</summary>
        private void LoadPopupLeaveType()
        {
            GridColumn_MouseDoubleClickError();
        }

        /// <summary>The pay format (wages) popup of the selected day.</summary>
        private void LoadPopupPayFormat()
        {
            GridColumn_MouseDoubleClick1();
        }

        /// <summary>The pay format popup opened to edit the in time, the out time or the whole day's pay.</summary>
        private void OpeneditPayFormatPopup(bool editInTime, bool editOutTime, bool editAll)
        {
            if (editInTime || editOutTime || editAll)
                GridColumn_MouseDoubleClick1();
        }

        /// <summary>Prints the shown roster.</summary>
        private void loadDailyReport()
        {
            System.Windows.Controls.PrintDialog dialog = new System.Windows.Controls.PrintDialog();
            if (dialog.ShowDialog() == true) dialog.PrintVisual(gridControl1, "Roster");
        }

        /// <summary>Exports the shown roster to an Excel file the user chooses.</summary>
        private void UpDateTimeAttendance()
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog { Filter = "Excel (*.xlsx)|*.xlsx", FileName = "Roster_" + cboYear.EditValue + ".xlsx" };
            if (dialog.ShowDialog() != true) return;
            new PrintableControlLink(tableView1).ExportToXlsx(dialog.FileName, new DevExpress.XtraPrinting.XlsxExportOptions());
        }
    }
}

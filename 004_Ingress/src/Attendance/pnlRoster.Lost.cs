using System;
using System.Windows;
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
    }
}

using System.Windows.Controls;

namespace Ingress.reports
{
    // The Attendance Sheet report's panel, which the main window's report list opens: it names the
    // report and shows the report panel for the sheet's mode (DAILY, WEEKLY, MONTHLY, TABULAR; no data source for this report exists yet).
    public class pnlReport_AttendanceSheet : UserControl
    {
        private readonly pnlReport pnl = new pnlReport();

        public void LoadUI(string mode)
        {
            MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Attendance Sheet") + " (" + mode + ")";
            MainWindow.layoutPanel_Inner.Content = pnl;
        }
    }
}

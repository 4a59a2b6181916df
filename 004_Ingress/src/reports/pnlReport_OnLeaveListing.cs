using System.Windows.Controls;

namespace Ingress.reports
{
    // The On Leave Listing report's panel, which the main window's report list opens: it names the
    // report and shows the report panel (no data source for this report exists yet).
    public class pnlReport_OnLeaveListing : UserControl
    {
        private readonly pnlReport pnl = new pnlReport();

        public void LoadUI()
        {
            MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("On Leave Listing");
            MainWindow.layoutPanel_Inner.Content = pnl;
        }
    }
}

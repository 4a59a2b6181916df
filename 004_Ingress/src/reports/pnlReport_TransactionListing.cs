using System.Windows.Controls;

namespace Ingress.reports
{
    // The Transaction Listing report's panel, which the main window's report list opens: it names the
    // report and shows the report panel (no data source for this report exists yet).
    public class pnlReport_TransactionListing : UserControl
    {
        private readonly pnlReport pnl = new pnlReport();

        public void LoadUI()
        {
            MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Transaction Listing");
            MainWindow.layoutPanel_Inner.Content = pnl;
        }
    }
}

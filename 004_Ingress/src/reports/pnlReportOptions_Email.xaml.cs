/*
 * WPF user control code-behind that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReportOptions_Email.xaml
    /// </summary>
    public partial class pnlReportOptions_Email : UserControl
    {
        public pnlReportOptions_Email()
        {
            // Without this call, the elements declared in XAML are never created.
            InitializeComponent();
        }
    }
}

// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.PieTotalLabel, the total shown in a doughnut's hole.
using System.Windows.Controls;

namespace DevExpress.Xpf.Charts
{
    public class PieTotalLabel : ContentControl
    {
    }
}

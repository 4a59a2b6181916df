// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.AxisTitle, the title of an axis.
using System.Windows.Controls;

namespace DevExpress.Xpf.Charts
{
    public class AxisTitle : ContentControl
    {
    }
}

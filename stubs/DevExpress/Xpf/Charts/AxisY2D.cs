// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.AxisY2D, the value axis of an XY diagram.
using System.Windows;

namespace DevExpress.Xpf.Charts
{
    public class AxisY2D : FrameworkContentElement
    {
        public AxisTitle Title { get; set; }
    }
}

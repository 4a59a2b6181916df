// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.ChartControl, a chart of its diagram's series
// over its DataSource. It draws nothing beyond the base control.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Charts
{
    public class ChartControl : Control
    {
        static ChartControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChartControl), new FrameworkPropertyMetadata(typeof(ChartControl)));
        }

        public object DataSource { get; set; }

        public Diagram Diagram { get; set; }

        public Legend Legend { get; set; }

        // No series point is drawn, so none lies under any point of the control.
        public ChartHitInfo CalcHitInfo(Point point)
        {
            return new ChartHitInfo(null);
        }
    }
}

// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.Legend, the legend of a chart.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Charts
{
    public class Legend : Control
    {
        public DataTemplate ItemTemplate { get; set; }
    }
}

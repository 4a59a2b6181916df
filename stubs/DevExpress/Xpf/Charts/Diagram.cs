// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.Diagram, the area of a chart that holds its series.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace DevExpress.Xpf.Charts
{
    public abstract class Diagram : Control
    {
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();

        public Series SeriesTemplate { get; set; }
    }
}

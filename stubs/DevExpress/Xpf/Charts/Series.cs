// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.Series, the points of a chart, given one by
// one (Points) or read from a DataSource by its data members.
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Xpf.Charts
{
    public abstract class Series : FrameworkContentElement
    {
        public ObservableCollection<SeriesPoint> Points { get; } = new ObservableCollection<SeriesPoint>();

        public object DataSource { get; set; }

        public string ArgumentDataMember { get; set; }

        public string ValueDataMember { get; set; }

        public string ColorDataMember { get; set; }

        public string CrosshairLabelPattern { get; set; }

        public bool LabelsVisibility { get; set; }
    }
}

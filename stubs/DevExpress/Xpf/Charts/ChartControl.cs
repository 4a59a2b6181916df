// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.ChartControl, a chart of its diagram's series
// over its DataSource. It shows, as lines of a list, each series' points ("argument: value", from Points
// or from the series' DataSource by its data members), then for a series template the rows of the
// chart's DataSource (their fields' values).
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DevExpress.Xpf.Charts
{
    public class ChartControl : Control
    {
        private object dataSource;
        private Diagram diagram;
        private ListBox points;

        static ChartControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChartControl), new FrameworkPropertyMetadata(typeof(ChartControl)));
        }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                ShowPointsLater();
            }
        }

        public Diagram Diagram
        {
            get { return diagram; }
            set
            {
                diagram = value;
                if (diagram != null)
                {
                    foreach (Series series in diagram.Series)
                        series.Points.CollectionChanged += (sender, e) => ShowPointsLater();
                }
                ShowPointsLater();
            }
        }

        public Legend Legend { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            points = GetTemplateChild("PART_Points") as ListBox;
            ShowPoints();
        }

        // No series point is drawn, so none lies under any point of the control.
        public ChartHitInfo CalcHitInfo(Point point)
        {
            return new ChartHitInfo(null);
        }

        // The caller sets a series' data source and members one after the other: the points are shown
        // once it is done.
        private void ShowPointsLater()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(ShowPoints));
        }

        private void ShowPoints()
        {
            if (points == null || diagram == null)
                return;
            List<string> lines = new List<string>();
            foreach (Series series in diagram.Series)
            {
                lines.AddRange(series.Points.Select(point => point.Argument + ": " + point.Value));
                lines.AddRange(Rows(series.DataSource).Select(row => Field(row, series.ArgumentDataMember) + ": " + Field(row, series.ValueDataMember)));
            }
            if (diagram.SeriesTemplate != null)
                lines.AddRange(Rows(dataSource).Select(row => string.Join("  ", TypeDescriptor.GetProperties(row).Cast<PropertyDescriptor>().Select(field => field.GetValue(row)))));
            points.ItemsSource = lines;
        }

        private static IEnumerable<object> Rows(object source)
        {
            IEnumerable rows = source is IListSource list ? list.GetList() : source as IEnumerable;
            return rows == null ? Enumerable.Empty<object>() : rows.Cast<object>();
        }

        private static object Field(object row, string member)
        {
            PropertyDescriptor field = string.IsNullOrEmpty(member) ? null : TypeDescriptor.GetProperties(row).Find(member, true);
            return field == null ? null : field.GetValue(row);
        }
    }
}

// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.SeriesPoint, one argument and value of a series.
namespace DevExpress.Xpf.Charts
{
    public class SeriesPoint
    {
        public SeriesPoint(string argument, double value)
        {
            Argument = argument;
            Value = value;
        }

        public string Argument { get; private set; }

        public double Value { get; private set; }
    }
}

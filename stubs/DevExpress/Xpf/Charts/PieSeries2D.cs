// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.PieSeries2D, a pie or doughnut series.
namespace DevExpress.Xpf.Charts
{
    public class PieSeries2D : Series
    {
        public double HoleRadiusPercent { get; set; }

        public PieTotalLabel TotalLabel { get; set; }
    }
}

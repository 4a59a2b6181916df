// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.XYDiagram2D, the diagram of a chart with axes.
namespace DevExpress.Xpf.Charts
{
    public class XYDiagram2D : Diagram
    {
        public AxisY2D AxisY { get; set; }
    }
}

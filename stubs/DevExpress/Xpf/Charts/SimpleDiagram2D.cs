// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.SimpleDiagram2D, the diagram of a pie chart.
namespace DevExpress.Xpf.Charts
{
    public class SimpleDiagram2D : Diagram
    {
    }
}

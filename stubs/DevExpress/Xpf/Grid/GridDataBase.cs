// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridDataBase, the row object (Data) behind an
// element of a grid.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public abstract class GridDataBase : DependencyObject
    {
        public object Data { get; set; }
    }
}

// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridColumnHeader, the element of a column header.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class GridColumnHeader : ContentControl
    {
    }
}

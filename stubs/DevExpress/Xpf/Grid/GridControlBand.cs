// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridControlBand, a header over a group of columns.
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Grid
{
    public class GridControlBand : BaseColumn
    {
        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();
    }
}

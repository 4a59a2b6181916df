// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridColumnCollection, the columns of a grid.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        // A column is found by its field name, else by its name.
        public GridColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.FieldName == fieldName) ?? this.FirstOrDefault(c => c.Name == fieldName); }
        }

        internal GridColumn GetColumnByFieldName(string fieldName)
        {
            return this.FirstOrDefault(c => c.FieldName == fieldName);
        }

    }
}

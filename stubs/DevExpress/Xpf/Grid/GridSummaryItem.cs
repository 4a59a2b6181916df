// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridSummaryItem, a summary of a grid's rows.
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    public class GridSummaryItem
    {
        public string FieldName { get; set; }

        public SummaryItemType SummaryType { get; set; }

        public string DisplayFormat { get; set; }
    }
}

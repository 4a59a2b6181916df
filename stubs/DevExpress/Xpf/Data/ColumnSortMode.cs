// Stand-in for DevExpress: DevExpress.Data.ColumnSortMode, how a column sorts its rows.
namespace DevExpress.Data
{
    public enum ColumnSortMode
    {
        Default,
        Value,
        DisplayText,
        Custom
    }
}

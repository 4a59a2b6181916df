// Stand-in for DevExpress: DevExpress.Data.ColumnSortOrder, the direction a column sorts in.
namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }
}

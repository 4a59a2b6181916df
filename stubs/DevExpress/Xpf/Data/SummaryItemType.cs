// Stand-in for DevExpress: DevExpress.Data.SummaryItemType, what a summary computes.
namespace DevExpress.Data
{
    public enum SummaryItemType
    {
        Sum,
        Min,
        Max,
        Count,
        Custom,
        None
    }
}

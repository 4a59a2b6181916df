// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.BandKind, the kind of a report band.
namespace DevExpress.XtraReports.UI
{
    public enum BandKind
    {
        TopMargin,
        Detail
    }
}

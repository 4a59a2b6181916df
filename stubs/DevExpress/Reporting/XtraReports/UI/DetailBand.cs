// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.DetailBand, the band printed for each data row.
namespace DevExpress.XtraReports.UI
{
    public class DetailBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.Detail; }
        }
    }
}

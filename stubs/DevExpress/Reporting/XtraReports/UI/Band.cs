// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.Band, a band of a report holding controls.
namespace DevExpress.XtraReports.UI
{
    public abstract class Band : XRControl
    {
        public abstract BandKind BandKind { get; }
    }
}

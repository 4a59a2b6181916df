// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.BandCollection, the bands of a report, found by kind.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraReports.UI
{
    public class BandCollection : Collection<Band>
    {
        public Band this[BandKind kind]
        {
            get { return this.FirstOrDefault(band => band.BandKind == kind); }
        }
    }
}

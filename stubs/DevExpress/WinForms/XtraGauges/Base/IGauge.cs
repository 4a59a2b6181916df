// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Base.IGauge): a gauge that a
// GaugeControl holds.
using System.Drawing;

namespace DevExpress.XtraGauges.Base
{
    public interface IGauge
    {
        string Name { get; set; }

        Rectangle Bounds { get; set; }
    }
}

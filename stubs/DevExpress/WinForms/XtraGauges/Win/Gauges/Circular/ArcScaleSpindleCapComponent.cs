// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent).
using DevExpress.XtraGauges.Core.Model;

namespace DevExpress.XtraGauges.Win.Gauges.Circular
{
    public class ArcScaleSpindleCapComponent : ArcScaleLayerComponent
    {
        public SpindleCapShapeType ShapeType { get; set; }
    }
}

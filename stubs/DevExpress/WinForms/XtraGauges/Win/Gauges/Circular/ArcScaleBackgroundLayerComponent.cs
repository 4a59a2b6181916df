// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent).
using DevExpress.XtraGauges.Core.Model;

namespace DevExpress.XtraGauges.Win.Gauges.Circular
{
    public class ArcScaleBackgroundLayerComponent : ArcScaleLayerComponent
    {
        public BackgroundLayerShapeType ShapeType { get; set; }
    }
}

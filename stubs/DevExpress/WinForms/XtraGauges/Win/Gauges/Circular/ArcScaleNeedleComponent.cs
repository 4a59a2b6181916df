// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent):
// a needle pointing at its scale's value.
using DevExpress.XtraGauges.Core.Model;

namespace DevExpress.XtraGauges.Win.Gauges.Circular
{
    public class ArcScaleNeedleComponent : ArcScaleLayerComponent
    {
        public NeedleShapeType ShapeType { get; set; }

        public float EndOffset { get; set; }
    }
}

// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleEffectLayerComponent).
using System.Drawing;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Model;

namespace DevExpress.XtraGauges.Win.Gauges.Circular
{
    public class ArcScaleEffectLayerComponent : ArcScaleLayerComponent
    {
        public EffectLayerShapeType ShapeType { get; set; }

        public PointF2D ScaleCenterPos { get; set; }

        public SizeF Size { get; set; }
    }
}

// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Drawing.BaseShapeAppearance):
// the brushes of a gauge shape.
namespace DevExpress.XtraGauges.Core.Drawing
{
    public class BaseShapeAppearance
    {
        public BrushObject BorderBrush { get; set; }

        public BrushObject ContentBrush { get; set; }
    }
}

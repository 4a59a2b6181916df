// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Drawing.BaseTextAppearance):
// the font and brush of a gauge's text.
using System.Drawing;

namespace DevExpress.XtraGauges.Core.Drawing
{
    public class BaseTextAppearance
    {
        public Font Font { get; set; }

        public BrushObject TextBrush { get; set; }
    }
}

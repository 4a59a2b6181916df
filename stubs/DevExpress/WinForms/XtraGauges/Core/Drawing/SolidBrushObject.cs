// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Drawing.SolidBrushObject).
namespace DevExpress.XtraGauges.Core.Drawing
{
    public class SolidBrushObject : BrushObject
    {
        public SolidBrushObject(string data) : base(data)
        {
        }
    }
}

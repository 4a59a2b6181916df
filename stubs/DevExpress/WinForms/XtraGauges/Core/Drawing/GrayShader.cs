// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Drawing.GrayShader).
namespace DevExpress.XtraGauges.Core.Drawing
{
    public class GrayShader : BaseShader
    {
        public GrayShader(string data) : base(data)
        {
        }
    }
}

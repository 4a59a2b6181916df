// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Drawing.StyleShader).
namespace DevExpress.XtraGauges.Core.Drawing
{
    public class StyleShader : BaseShader
    {
        public StyleShader(string data) : base(data)
        {
        }
    }
}

// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Drawing.BaseShader): the colour
// settings of a gauge element, kept as given.
namespace DevExpress.XtraGauges.Core.Drawing
{
    public abstract class BaseShader
    {
        protected BaseShader(string data)
        {
            Data = data;
        }

        public string Data { get; }
    }
}

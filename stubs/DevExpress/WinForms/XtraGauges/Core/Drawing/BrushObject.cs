// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Drawing.BrushObject): a brush of
// a gauge element, kept as given.
namespace DevExpress.XtraGauges.Core.Drawing
{
    public abstract class BrushObject
    {
        protected BrushObject(string data)
        {
            Data = data;
        }

        public string Data { get; }
    }
}

// Stand-in for DevExpress Windows Forms (what the layers, needles and caps of a
// DevExpress.XtraGauges circular gauge share: the scale they belong to and their order).
using System.ComponentModel;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;

namespace DevExpress.XtraGauges.Win.Gauges.Circular
{
    public abstract class ArcScaleLayerComponent : Component, ISupportInitialize
    {
        public string Name { get; set; } = string.Empty;

        public IArcScale ArcScale { get; set; }

        public BaseShader Shader { get; set; }

        public int ZOrder { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

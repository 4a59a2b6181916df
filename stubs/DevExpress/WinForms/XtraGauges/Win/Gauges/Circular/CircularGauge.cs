// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge):
// holds its scales, needles, layers and caps.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraGauges.Base;

namespace DevExpress.XtraGauges.Win.Gauges.Circular
{
    /// <summary>
    /// BeginInit and EndInit do nothing in this stub, unlike DevExpress, which holds back the
    /// gauge's updates until EndInit.
    /// </summary>
    public class CircularGauge : Component, IGauge, ISupportInitialize
    {
        public string Name { get; set; } = string.Empty;

        public Rectangle Bounds { get; set; }

        public List<ArcScaleComponent> Scales { get; } = new List<ArcScaleComponent>();

        public List<ArcScaleNeedleComponent> Needles { get; } = new List<ArcScaleNeedleComponent>();

        public List<ArcScaleBackgroundLayerComponent> BackgroundLayers { get; } = new List<ArcScaleBackgroundLayerComponent>();

        public List<ArcScaleEffectLayerComponent> EffectLayers { get; } = new List<ArcScaleEffectLayerComponent>();

        public List<ArcScaleSpindleCapComponent> SpindleCaps { get; } = new List<ArcScaleSpindleCapComponent>();

        public ArcScaleComponent AddScale()
        {
            ArcScaleComponent scale = new ArcScaleComponent();
            Scales.Add(scale);
            return scale;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent):
// a round scale; it keeps its layout and the value it is given (held between MinValue and MaxValue).
using System;
using System.ComponentModel;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;

namespace DevExpress.XtraGauges.Win.Gauges.Circular
{
    public class ArcScaleComponent : Component, IArcScale, ISupportInitialize
    {
        private float value;

        public string Name { get; set; } = string.Empty;

        public BaseShapeAppearance AppearanceMajorTickmark { get; } = new BaseShapeAppearance();

        public BaseShapeAppearance AppearanceMinorTickmark { get; } = new BaseShapeAppearance();

        public BaseTextAppearance AppearanceTickmarkText { get; } = new BaseTextAppearance();

        public PointF2D Center { get; set; }

        public float StartAngle { get; set; }

        public float EndAngle { get; set; }

        public float RadiusX { get; set; }

        public float RadiusY { get; set; }

        public int MajorTickCount { get; set; }

        public int MinorTickCount { get; set; }

        public ScaleTickmark MajorTickmark { get; } = new ScaleTickmark();

        public ScaleTickmark MinorTickmark { get; } = new ScaleTickmark();

        public BaseShader Shader { get; set; }

        public float MinValue { get; set; }

        public float MaxValue { get; set; } = 100F;

        public float Value
        {
            get { return value; }
            set { this.value = Math.Max(MinValue, Math.Min(MaxValue, value)); }
        }

        // Takes over the layout of another scale (not its value).
        public void Assign(ArcScaleComponent source)
        {
            AppearanceMajorTickmark.BorderBrush = source.AppearanceMajorTickmark.BorderBrush;
            AppearanceMajorTickmark.ContentBrush = source.AppearanceMajorTickmark.ContentBrush;
            AppearanceMinorTickmark.BorderBrush = source.AppearanceMinorTickmark.BorderBrush;
            AppearanceMinorTickmark.ContentBrush = source.AppearanceMinorTickmark.ContentBrush;
            AppearanceTickmarkText.Font = source.AppearanceTickmarkText.Font;
            AppearanceTickmarkText.TextBrush = source.AppearanceTickmarkText.TextBrush;
            Center = source.Center;
            StartAngle = source.StartAngle;
            EndAngle = source.EndAngle;
            RadiusX = source.RadiusX;
            RadiusY = source.RadiusY;
            MajorTickCount = source.MajorTickCount;
            MinorTickCount = source.MinorTickCount;
            MajorTickmark.Assign(source.MajorTickmark);
            MinorTickmark.Assign(source.MinorTickmark);
            Shader = source.Shader;
            MinValue = source.MinValue;
            MaxValue = source.MaxValue;
        }

        /// <summary>
        /// Empty here, since nothing is drawn; DevExpress holds back updates between BeginInit and
        /// EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

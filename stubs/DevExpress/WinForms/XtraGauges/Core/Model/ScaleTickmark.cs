// Stand-in for DevExpress Windows Forms (the major and minor tickmark settings of a
// DevExpress.XtraGauges scale).
namespace DevExpress.XtraGauges.Core.Model
{
    public class ScaleTickmark
    {
        public string FormatString { get; set; } = string.Empty;

        public float ShapeOffset { get; set; }

        public TickmarkShapeType ShapeType { get; set; }

        public bool ShowFirst { get; set; } = true;

        public float TextOffset { get; set; }

        public LabelOrientation TextOrientation { get; set; }

        public void Assign(ScaleTickmark source)
        {
            FormatString = source.FormatString;
            ShapeOffset = source.ShapeOffset;
            ShapeType = source.ShapeType;
            ShowFirst = source.ShowFirst;
            TextOffset = source.TextOffset;
            TextOrientation = source.TextOrientation;
        }
    }
}

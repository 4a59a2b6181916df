// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Base.PointF2D): a point.
namespace DevExpress.XtraGauges.Core.Base
{
    public struct PointF2D
    {
        public PointF2D(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }
}

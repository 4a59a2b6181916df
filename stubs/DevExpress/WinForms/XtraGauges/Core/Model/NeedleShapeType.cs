// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Model.NeedleShapeType): the
// shapes of a needle.
namespace DevExpress.XtraGauges.Core.Model
{
    public enum NeedleShapeType
    {
        Default,
        CircularFull_ClockHour,
        CircularFull_ClockMinute,
        CircularFull_ClockSecond
    }
}

// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Model.LabelOrientation).
namespace DevExpress.XtraGauges.Core.Model
{
    public enum LabelOrientation
    {
        Default,
        LeftToRight
    }
}

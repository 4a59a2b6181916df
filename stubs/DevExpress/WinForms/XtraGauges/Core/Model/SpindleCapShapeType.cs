// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Model.SpindleCapShapeType): the shapes of a spindle cap, given
// by number in the designer.
namespace DevExpress.XtraGauges.Core.Model
{
    public enum SpindleCapShapeType
    {
        Default
    }
}

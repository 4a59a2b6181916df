// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Model.TickmarkShapeType): the shapes of a tickmark, given
// by number in the designer.
namespace DevExpress.XtraGauges.Core.Model
{
    public enum TickmarkShapeType
    {
        Default
    }
}

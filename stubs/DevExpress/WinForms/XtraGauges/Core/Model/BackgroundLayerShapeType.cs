// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType): the shapes of a background layer, given
// by number in the designer.
namespace DevExpress.XtraGauges.Core.Model
{
    public enum BackgroundLayerShapeType
    {
        Default
    }
}

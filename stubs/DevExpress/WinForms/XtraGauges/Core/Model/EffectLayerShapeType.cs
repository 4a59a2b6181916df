// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Model.EffectLayerShapeType): the shapes of an effect layer, given
// by number in the designer.
namespace DevExpress.XtraGauges.Core.Model
{
    public enum EffectLayerShapeType
    {
        Default
    }
}

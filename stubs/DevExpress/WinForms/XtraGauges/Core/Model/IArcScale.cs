// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Core.Model.IArcScale): a round
// scale and the value it shows.
namespace DevExpress.XtraGauges.Core.Model
{
    public interface IArcScale
    {
        float Value { get; set; }

        float MinValue { get; set; }

        float MaxValue { get; set; }
    }
}

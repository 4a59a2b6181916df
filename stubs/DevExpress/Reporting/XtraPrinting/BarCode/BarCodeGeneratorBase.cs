// Stand-in for DevExpress printing: DevExpress.XtraPrinting.BarCode.BarCodeGeneratorBase, a bar code symbology.
namespace DevExpress.XtraPrinting.BarCode
{
    public abstract class BarCodeGeneratorBase
    {
    }
}

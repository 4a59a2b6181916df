// Stand-in for DevExpress printing: DevExpress.XtraPrinting.BarCode.QRCodeCompactionMode.
namespace DevExpress.XtraPrinting.BarCode
{
    public enum QRCodeCompactionMode
    {
        AlphaNumeric,
        Byte,
        Numeric
    }
}

// Stand-in for DevExpress printing: DevExpress.XtraPrinting.BarCode.QRCodeErrorCorrectionLevel.
namespace DevExpress.XtraPrinting.BarCode
{
    public enum QRCodeErrorCorrectionLevel
    {
        L,
        M,
        Q,
        H
    }
}

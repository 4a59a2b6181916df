// Stand-in for DevExpress printing: DevExpress.XtraPrinting.BarCode.QRCodeVersion.
namespace DevExpress.XtraPrinting.BarCode
{
    public enum QRCodeVersion
    {
        AutoVersion
    }
}

// Stand-in for DevExpress printing: DevExpress.XtraPrinting.BarCode.QRCodeGenerator, the QR code symbology.
namespace DevExpress.XtraPrinting.BarCode
{
    public class QRCodeGenerator : BarCodeGeneratorBase
    {
        public QRCodeCompactionMode CompactionMode { get; set; }

        public QRCodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; }

        public QRCodeVersion Version { get; set; }
    }
}

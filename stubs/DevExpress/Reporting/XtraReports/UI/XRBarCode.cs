// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XRBarCode, a bar code of a report; its
// document line is the encoded text.
using DevExpress.XtraPrinting.BarCode;

namespace DevExpress.XtraReports.UI
{
    public class XRBarCode : XRControl
    {
        public BarCodeGeneratorBase Symbology { get; set; }

        public bool AutoModule { get; set; }

        public bool ShowText { get; set; } = true;
    }
}

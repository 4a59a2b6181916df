// Stand-in for DevExpress WPF printing: DevExpress.Xpf.Printing.DocumentPreviewControl, the preview of a
// report (DocumentSource). It draws nothing beyond the base control.
using System.Windows.Controls;

namespace DevExpress.Xpf.Printing
{
    public class DocumentPreviewControl : Control
    {
        public object DocumentSource { get; set; }

        public bool ShowPageMargins { get; set; } = true;
    }
}

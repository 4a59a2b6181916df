// Stand-in for DevExpress WPF printing: DevExpress.Xpf.Printing.DocumentPreviewControl, the preview of a
// report (DocumentSource). It draws nothing beyond the base control.
using System.Windows.Controls;
using System.Windows;

namespace DevExpress.Xpf.Printing
{
    public class DocumentPreviewControl : Control
    {
        static DocumentPreviewControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DocumentPreviewControl), new FrameworkPropertyMetadata(typeof(DocumentPreviewControl)));
        }

        public object DocumentSource { get; set; }

        public bool ShowPageMargins { get; set; } = true;
    }
}

// Stand-in for DevExpress WPF printing: DevExpress.Xpf.Printing.DocumentPreviewControl, the preview of a
// report (DocumentSource). It shows the report's document (XtraReport.CreateDocument: the text of its
// bands, then its data rows) as lines of tab-separated text.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Printing
{
    public class DocumentPreviewControl : Control
    {
        private object documentSource;
        private TextBox text;

        static DocumentPreviewControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DocumentPreviewControl), new FrameworkPropertyMetadata(typeof(DocumentPreviewControl)));
        }

        public object DocumentSource
        {
            get { return documentSource; }
            set
            {
                documentSource = value;
                ShowDocument();
            }
        }

        public bool ShowPageMargins { get; set; } = true;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            text = GetTemplateChild("PART_Text") as TextBox;
            ShowDocument();
        }

        private void ShowDocument()
        {
            if (text == null)
                return;
            XtraReport report = documentSource as XtraReport;
            if (report != null)
                report.CreateDocument();
            text.Text = report == null ? string.Empty : string.Join(Environment.NewLine, report.PrintingSystem.Lines.Select(line => string.Join("\t", line)));
        }
    }
}

namespace Ingress.Resources
{
    // The report panel's preview of the generated report.
    public class CustomDocumentPreviewControl : DevExpress.Xpf.Printing.DocumentPreviewControl
    {
    }
}

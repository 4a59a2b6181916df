// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.ReportPrintTool, prints a report: the
// print dialog, then the report's document, one line of text a row, as many pages as it takes.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UI
{
    public class ReportPrintTool : IDisposable
    {
        private readonly XtraReport report;

        public ReportPrintTool(XtraReport report)
        {
            this.report = report;
        }

        public bool? PrintDialog()
        {
            report.CreateDocument();
            using (PrintDocument document = new PrintDocument { DocumentName = report.DisplayName })
            using (PrintDialog dialog = new PrintDialog { Document = document })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                int next = 0;
                // Each row of the document prints as plain tab-joined text in the report font, not
                // as the report's laid-out pages that DevExpress prints.
                document.PrintPage += (sender, e) =>
                {
                    float y = e.MarginBounds.Top;
                    float height = report.Font.GetHeight(e.Graphics);
                    while (next < report.PrintingSystem.Lines.Count && (y == e.MarginBounds.Top || y + height <= e.MarginBounds.Bottom))
                    {
                        e.Graphics.DrawString(string.Join("\t", report.PrintingSystem.Lines[next]), report.Font, Brushes.Black, e.MarginBounds.Left, y);
                        y += height;
                        next++;
                    }
                    e.HasMorePages = next < report.PrintingSystem.Lines.Count;
                };
                document.Print();
                return true;
            }
        }

        public void Dispose()
        {
        }
    }
}

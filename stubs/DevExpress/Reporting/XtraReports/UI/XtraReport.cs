// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XtraReport, a report over its DataSource.
// Its document is the text of its bands' controls followed by its data rows (a header of field names,
// then one line a row); exports write that document.
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : XRControl
    {
        public event PrintEventHandler BeforePrint;

        public event System.EventHandler AfterPrint;

        public object DataSource { get; set; }

        public string DataMember { get; set; } = string.Empty;

        public string DisplayName { get; set; } = string.Empty;

        public RightToLeft RightToLeft { get; set; }

        public RightToLeftLayout RightToLeftLayout { get; set; }

        public BandCollection Bands { get; } = new BandCollection();

        public XRWatermark Watermark { get; } = new XRWatermark();

        public PrintingSystem PrintingSystem { get; } = new PrintingSystem();

        public ExportOptions ExportOptions
        {
            get { return PrintingSystem.ExportOptions; }
        }

        public IEnumerable<T> AllControls<T>() where T : XRControl
        {
            return Bands.SelectMany(band => band.AllChildren()).OfType<T>();
        }

        public void CreateDocument(bool buildPagesInBackground = false)
        {
            if (BeforePrint != null)
                BeforePrint(this, new PrintEventArgs());
            PrintingSystem.Lines.Clear();
            foreach (Band band in Bands)
                PrintingSystem.Lines.AddRange(band.DocumentLines());
            PrintingSystem.Lines.AddRange(DataLines(DataSource, DataMember));
            if (AfterPrint != null)
                AfterPrint(this, System.EventArgs.Empty);
        }

        public void ExportToPdf(string path)
        {
            CreateDocument();
            PrintingSystem.ExportToPdf(path);
        }
    }
}

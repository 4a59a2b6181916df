// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XtraReport, a report over its DataSource.
// Its document is the text of its bands' controls followed by its data rows (a header of field names,
// then one line a row); exports write that document.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : XRControl
    {
        public event PrintEventHandler BeforePrint;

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
            PrintingSystem.Lines.AddRange(DataLines());
        }

        public void ExportToPdf(string path)
        {
            CreateDocument();
            PrintingSystem.ExportToPdf(path);
        }

        // The rows of DataSource (a DataSet's DataMember table, a table, a view or a list).
        private IEnumerable<string[]> DataLines()
        {
            object source = DataSource;
            if (source is DataSet set)
                source = string.IsNullOrEmpty(DataMember) ? (set.Tables.Count > 0 ? set.Tables[0] : null) : set.Tables[DataMember];
            if (source is IListSource listSource)
                source = listSource.GetList();
            IList rows = source as IList;
            if (rows == null)
                yield break;
            PropertyDescriptorCollection fields = rows is ITypedList typed ? typed.GetItemProperties(null) : rows.Count > 0 ? TypeDescriptor.GetProperties(rows[0]) : PropertyDescriptorCollection.Empty;
            yield return fields.Cast<PropertyDescriptor>().Select(field => field.Name).ToArray();
            foreach (object row in rows)
                yield return fields.Cast<PropertyDescriptor>().Select(field => System.Convert.ToString(field.GetValue(row))).ToArray();
        }
    }
}

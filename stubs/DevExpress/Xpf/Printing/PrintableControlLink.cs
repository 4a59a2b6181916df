// Stand-in for DevExpress WPF printing: DevExpress.Xpf.Printing.PrintableControlLink, the printout of a grid
// view: a header line of the visible columns' captions, then each row's display texts. Exports write it.
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Printing
{
    public class PrintableControlLink
    {
        private readonly IPrintableControl control;

        public PrintableControlLink(IPrintableControl control)
        {
            this.control = control;
        }

        public PrintingSystem PrintingSystem { get; } = new PrintingSystem();

        public void CreateDocument()
        {
            PrintingSystem.Lines.Clear();
            GridControl grid = (control as DataViewBase)?.DataControl as GridControl;
            if (grid == null)
                return;
            List<GridColumn> columns = grid.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
            PrintingSystem.Lines.Add(columns.Select(c => System.Convert.ToString(c.ActualHeader)).ToArray());
            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                int rowHandle = grid.GetRowHandleByVisibleIndex(i);
                PrintingSystem.Lines.Add(columns.Select(c => grid.GetCellDisplayText(rowHandle, c)).ToArray());
            }
        }

        public void ExportToCsv(string path, CsvExportOptions options)
        {
            CreateDocument();
            PrintingSystem.ExportToCsv(path, options);
        }

        public void ExportToXls(string path, XlsExportOptions options)
        {
            CreateDocument();
            PrintingSystem.ExportToXls(path, options);
        }

        public void ExportToXlsx(string path, XlsxExportOptions options)
        {
            CreateDocument();
            PrintingSystem.ExportToXlsx(path, options);
        }
    }
}

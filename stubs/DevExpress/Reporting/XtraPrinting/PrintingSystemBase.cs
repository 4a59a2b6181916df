// Stand-in for DevExpress printing: DevExpress.XtraPrinting.PrintingSystemBase, the document of a report
// or printable control (its lines of cells) and its exports. CSV is written as CSV; the other formats
// are written as the document's plain text, one tab-separated line per row.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace DevExpress.XtraPrinting
{
    public class PrintingSystemBase : Component
    {
        public ExportOptions ExportOptions { get; } = new ExportOptions();

        // The document: one entry a line, one string a cell.
        internal List<string[]> Lines { get; } = new List<string[]>();

        public void ExportToCsv(string path, CsvExportOptions options)
        {
            string separator = string.IsNullOrEmpty(options.Separator) ? "," : options.Separator;
            WriteLines(path, Lines.Select(line => string.Join(separator, line.Select(cell => CsvCell(cell, separator, options.QuoteStringsWithSeparators)))), options.Encoding);
        }

        public void ExportToXls(string path, XlsExportOptions options)
        {
            WriteText(path);
        }

        public void ExportToXlsx(string path, XlsxExportOptions options)
        {
            WriteText(path);
        }

        public void ExportToPdf(string path)
        {
            WriteText(path);
        }

        private void WriteText(string path)
        {
            WriteLines(path, Lines.Select(line => string.Join("\t", line)), Encoding.UTF8);
        }

        private static void WriteLines(string path, IEnumerable<string> lines, Encoding encoding)
        {
            File.WriteAllLines(path, lines, encoding ?? Encoding.UTF8);
        }

        private static string CsvCell(string cell, string separator, bool quote)
        {
            cell = cell ?? string.Empty;
            if (quote && cell.Contains(separator) || cell.Contains("\"") || cell.Contains("\n") || cell.Contains("\r"))
                return "\"" + cell.Replace("\"", "\"\"") + "\"";
            return cell;
        }
    }
}

using System;

namespace Ingress.reports
{
    public partial class wReportOptions
    {
        /// <summary>Shows the captions the options cases set in the chosen language.</summary>
        protected void ApplyMultilingual()
        {
            UiHelper.UpdateElementLanguage(this);
        }

        /// <summary>The export family of a format name from GetExportFormat ("BMP" and "TIFF" are images, "HTM" is written as MHT, "DOCX" as RTF); -1 when none.</summary>
        protected int GetExportFormatIndex(string format)
        {
            switch ((format ?? string.Empty).ToUpperInvariant())
            {
                case "PDF": return (int)ExportToType.PDF;
                case "XLS": return (int)ExportToType.Xls;
                case "XLSX": return (int)ExportToType.Xlsx;
                case "HTM":
                case "MHT": return (int)ExportToType.MHT;
                case "RTF":
                case "DOCX": return (int)ExportToType.RTF;
                case "CSV": return (int)ExportToType.CSV;
                case "TXT": return (int)ExportToType.Text;
                case "BMP":
                case "TIFF": return (int)ExportToType.Image;
                default: return -1;
            }
        }
    }
}

using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using AppLib.lib;

namespace Ingress.Attendance
{
    // Fields and small members of the export window that its pieces use and no piece declares.
    public partial class winExportAtt
    {
        /// <summary>The fields in use (Sequence In-Use grid), in export order.</summary>
        private DataTable dtFieldsInUse = new DataTable();
        /// <summary>True when the saved export format was verified.</summary>
        private bool isFormatVerified;
        /// <summary>True while the mouse button is down on the field list, before a drag starts.</summary>
        private bool isMouseDownOnList;
        /// <summary>The key held down on the user grid ("Up", "Down", "Shift", ...); empty when none.</summary>
        private string sKeyDown = string.Empty;

        /// <summary>True when Excel can be started on this computer.</summary>
        private static bool IsExcelInstalled()
        {
            return Type.GetTypeFromProgID("Excel.Application") != null;
        }

        /// <summary>
        /// Exports the records of the period, each written in the format of the Export Format tab,
        /// to the chosen file (DataXExportAuditData writes it when the records are read).
        /// </summary>
        private void ExportAuditDataToOdbcPath(string sDateFrom, string sDateTo, string sTimeFrom, string sTimeTo, string sUserList, string sDeviceList, bool bIsInvalid)
        {
            sDateFrom = datStart.DateTime.ToString("yyyy-MM-dd") + " " + clsFuncs.ProcessDateTimeFormat(sTimeFrom, true);
            string sEnd = datEnd.DateTime.ToString("yyyy-MM-dd") + " " + clsFuncs.ProcessDateTimeFormat(sTimeTo, true);
            sDateTo = clsCommon.ToDateFormat_24Hour(clsCommon.ToDateTime(sEnd).AddMinutes(1.0).ToString());
            DataTable dTableExport = new DataTable();
            DataColumn[] columns = { new DataColumn("Select", typeof(string)) };
            dTableExport.Columns.AddRange(columns);
            barProgress.Visibility = Visibility.Visible;
            DataXExportAuditData(columns, dTableExport, sUserList, sDeviceList, sDateFrom, sDateTo, bIsInvalid, SplitFormatTokens(txtExportFormat.Text.Trim()));
        }

        /// <summary>Writes the records as an HTML table, or (isHtml false) as the padded text of the PDF choice.</summary>
        private void ExportAuditDataFile(DataTable dt, string sPath, bool isHtml)
        {
            if (!isHtml)
            {
                WriteDataTablePadded(dt, sPath, "", "0", 0, 0);
                return;
            }
            StringBuilder sb = new StringBuilder("<html><body><table border=\"1\"><tr>");
            foreach (DataColumn c in dt.Columns)
                sb.Append("<th>").Append(System.Net.WebUtility.HtmlEncode(c.ColumnName)).Append("</th>");
            sb.Append("</tr>");
            foreach (DataRow row in dt.Rows)
                sb.Append("<tr>").Append(string.Concat(row.ItemArray.Select(v => "<td>" + System.Net.WebUtility.HtmlEncode(Convert.ToString(v)) + "</td>"))).Append("</tr>");
            sb.Append("</table></body></html>");
            File.WriteAllText(sPath, sb.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Writes the records one line each, the columns joined by the separator and empty values
        /// as sNull; "dat" adds them to the end of the file, any other type replaces it.
        /// </summary>
        private void RidTextFile(DataTable dt, string sPath, string sNull, string sType, char cSeparator)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow row in dt.Rows)
                sb.AppendLine(string.Join(cSeparator.ToString(), row.ItemArray.Select(v => v == null || v == DBNull.Value || v.ToString() == "" ? sNull : v.ToString())));
            if (sType == "dat") File.AppendAllText(sPath, sb.ToString(), Encoding.UTF8);
            else File.WriteAllText(sPath, sb.ToString(), Encoding.UTF8);
        }
    
        /// <summary>Lists in dt_Blocking the users of the grid whose records may not be exported (Status 0).</summary>
        private void SetBlockGridProcessingStatus()
        {
            dt_Blocking.Rows.Clear();
            if (!(gridControl1.ItemsSource is DataTable users)) return;
            foreach (DataRow row in users.Rows)
                if (clsCommon.ToInt(row["Status"]) == 0)
                    dt_Blocking.Rows.Add(dt_Blocking.Rows.Count + 1, row["ID"], row["Name"], "Export", 0);
        }
    }
}

/*
 * Lets the user pick an Excel workbook or a comma- or tab-delimited text file, loads its first two
 * columns as leave type and description into a grid, and enables Import once rows are read. The
 * flow runs from btnBrowse_Click, which detects the text delimiter and sets the file name, to
 * txtFileName_EditValueChanging, which builds a three-column table (No, LeaveType, Description).
 * That table is stored in dtGlobal for DataLeaveType and shown in gridControl1. strDelimiter is
 * shared state: Browse sets it, and the text loader reads it to choose between tab splitting and
 * quoted-comma splitting.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Windows;
using AppLib;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winImportLeaveType.xaml
    /// </summary>
    public partial class winImportLeaveType
    {

        /// <summary>
        /// Sentinel for tab-delimited text; any other value makes the text loader split on commas.
        /// It persists across browses and is not reset when an Excel file is chosen.
        /// </summary>
        string strDelimiter = "‰Ü";
        /// <summary>
        /// Holds the last table loaded; it is set even when the table has no rows.
        /// </summary>
        public System.Data.DataTable dtGlobal;
        /// <summary>
        /// Import stays disabled until a file load reads at least one line or sheet row.
        /// </summary>
        public winImportLeaveType()
        {
            InitializeComponent();
            this.DataContext = MainWindow.objMainWindow;
            initTitle();
            btnImport.IsEnabled = false;
        }
        /// <summary>
        /// Every visible string, including the resource key used for the column header templates,
        /// is passed through PopulateMultilangual before use.
        /// </summary>
        void initTitle()
        {
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Import Attendance Balance");
            tblSelect.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Click Browse button to select an excel or text file.") + "\n";
            btnBrowse.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Browse");
            tblNoteInline.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Please make sure the sheet name and file structure are the same as the sample.");
            grcNo.HeaderTemplate = this.FindResource(AppLib.lib.clsFuncs.PopulateMultilangual("columnHeaderTemplateLeft")) as DataTemplate;
            grcLeaveType.HeaderTemplate = this.FindResource(AppLib.lib.clsFuncs.PopulateMultilangual("columnHeaderTemplateLeft")) as DataTemplate;
            grcDescription.HeaderTemplate = this.FindResource(AppLib.lib.clsFuncs.PopulateMultilangual("columnHeaderTemplateLeft")) as DataTemplate;
            btnViewSample.Content = AppLib.lib.clsFuncs.PopulateMultilangual("View Example Excel...");
            btnImport.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Import");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Cancel");
        }
        /// <summary>
        /// Tries each candidate delimiter in order, reopening the file each time and parsing only
        /// the first record with quote handling on. For example, a first line
        /// "Annual&lt;TAB&gt;Yearly leave" yields one field with ',' and two with '\t', so "\t" is
        /// returned.
        /// </summary>
        protected string findDelimiter(string strFilename)
        {
            //Search for Field Designator from File
            TextFieldParser tfp;

            // Order matters: a first line that splits on both comma and tab reports comma.
            string[] delimiters = { ",", "\t" };
            try
            {
                for (int k = 0; k < delimiters.Length; k++)
                {
                    using (tfp = new TextFieldParser(strFilename))
                    {
                        tfp.TextFieldType = FieldType.Delimited;
                        tfp.SetDelimiters(delimiters[k]);
                        tfp.HasFieldsEnclosedInQuotes = true;

                        if (!tfp.EndOfData)
                        {
                            string[] fields = tfp.ReadFields();
                            // A single-field first record means this delimiter does not separate
                            // the file; the next one is tried.
                            if (fields.Length > 1) return delimiters[k];
                        }
                    }
                }
            }
            catch
            {

            }
            // An empty file, a first record that splits on neither delimiter, or any read error
            // all fall back to comma.
            return ",";
        }
        /// <summary>
        /// Shows the sample layout modally; the arguments are passed through as they stand.
        /// </summary>
        private void btnViewSample_Click(object sender, RoutedEventArgs e)
        {
            winRosterSample win = new winRosterSample(false, "LeaveBalance");
            win.ShowDialog();
        }
        /// <summary>
        /// The window closes after this handler whether or not an exception was logged.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "winImport->btnImport_Click() ", "Cannot import leave balance!", ex.Message);
            }
            this.Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// This is null until a file has been loaded without an exception, and again after a load
        /// that throws; otherwise it holds the last table built.
        /// </summary>
        public DataTable DataLeaveType
        {
            get { return dtGlobal; }
        }

        /// <summary>
        /// Rebuilds the grid from the new file name each time the editor value changes. A blank
        /// value returns early and leaves the previous table and Import state untouched.
        /// </summary>
        private void txtFileName_EditValueChanging(object sender, DevExpress.Xpf.Editors.EditValueChangingEventArgs e)
        {
            string strFileName = e.NewValue == null ? string.Empty : e.NewValue.ToString().Trim();
            if (strFileName == string.Empty) return;
            // Fresh table per load, so rows never accumulate across files.
            DataTable dtImport = new DataTable();
            dtImport.Columns.Add("No");
            dtImport.Columns.Add("LeaveType");
            dtImport.Columns.Add("Description");
            bool boolTrue = false;
            string strColumnName = string.Empty, strConnection = string.Empty;
            try
            {
                FileInfo fi = new FileInfo(strFileName);
                // The extension comparison is case-sensitive, so ".XLSX" goes through the text
                // branch.
                if (fi.Extension == ".xls" || fi.Extension == ".xlsx")
                {
                    #region Excel
                    // The connection string comes from the shared helper; the second argument is
                    // passed through unchanged.
                    strConnection = AppLib.lib.clsCommon.Excel_ConnectionString(strFileName, true);
                    using (OleDbConnection conn = new OleDbConnection(strConnection))
                    {
                        conn.Open();
                        using (DataTable dt = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                int i = 1;
                                using (DataTable dtImportExcel = new DataTable())
                                {
                                    // Only the first table listed in the schema is read. Any ']'
                                    // in its name is doubled so the bracket-quoted identifier
                                    // stays valid.
                                    OleDbDataAdapter da = new OleDbDataAdapter("SELECT * FROM [" + dt.Rows[0]["TABLE_NAME"].ToString().Replace("]", "]]") + "]", conn);
                                    da.FillSchema(dtImportExcel, SchemaType.Source);
                                    da.Fill(dtImportExcel);
                                    foreach (DataRow r in dtImportExcel.Rows)
                                    {
                                        DataRow dr = dtImport.NewRow();
                                        dr = dtImport.NewRow();
                                        dr["No"] = i;
                                        dr["LeaveType"] = r[0].ToString();
                                        dr["Description"] = r[1].ToString();
                                        // Rows with an empty first cell are dropped, but the
                                        // counter still advances, so No can skip numbers: rows
                                        // "A", "", "B" give No 1 and 3.
                                        if (r[0].ToString() != string.Empty)
                                        {
                                            dtImport.Rows.Add(dr);
                                        }
                                        i++;

                                    }
                                    if (i > 0)
                                    {
                                        boolTrue = true;
                                    }
                                }
                            }
                        }
                    }
                    // The table is published and bound only after the connection is disposed.
                    dtGlobal = dtImport;
                    gridControl1.ItemsSource = dtImport;
                    #endregion
                }
                else
                {
                    #region Text
                    // Counts every line read, including skipped ones, so No follows the file's
                    // line numbers.
                    int i = 0;
                    using (TextReader reader = new StreamReader(strFileName))
                    {
                        // Comma splitting is plain Split, so quoted fields containing commas are
                        // cut apart.
                        char[] split = { ',' };
                        string ln;

                        // strDelimiter keeps its initial value unless btnBrowse_Click detected a
                        // comma delimiter for a text filter. In that case lines are
                        // split on tabs.
                        if (this.strDelimiter.Equals("‰Ü"))
                        {
                            split = new char[] { '\t' };
                            while ((ln = reader.ReadLine()) != null)
                            {
                                string[] words = ln.Split(split);
                                DataRow dr = dtImport.NewRow();

                                words[0] = words[0];
                                // Each line must have at least two fields. A shorter line throws,
                                // and the outer catch then clears the grid and disables Import.
                                words[1] = words[1];

                                dr["No"] = i + 1;
                                dr["LeaveType"] = words[0].ToString();
                                dr["Description"] = words[1].ToString();

                                if (words[0].ToString() != string.Empty) { dtImport.Rows.Add(dr); }
                                i++;
                            }
                            if (i > 0) { boolTrue = true; };
                        }
                        else
                        {
                            while ((ln = reader.ReadLine()) != null)
                            {
                                string[] words = ln.Split(split);

                                DataRow dr = dtImport.NewRow();

                                // Removes the first and last double quote from each of the first
                                // two fields. A field with no quote makes IndexOf return -1,
                                // Remove throws, and the catch clears the grid; a field with one
                                // quote loses it once and then throws on the second removal.
                                words[0] = words[0].Remove(words[0].IndexOf("\""), 1);
                                words[0] = words[0].Remove(words[0].LastIndexOf("\""), 1);
                                words[1] = words[1].Remove(words[1].IndexOf("\""), 1);
                                words[1] = words[1].Remove(words[1].LastIndexOf("\""), 1);

                                dr["No"] = i + 1;
                                dr["LeaveType"] = words[0].ToString();
                                dr["Description"] = words[1].ToString();

                                if (words[0].ToString() != string.Empty) { dtImport.Rows.Add(dr); }
                                i++;
                            }
                            if (i > 0) { boolTrue = true; };
                        }
                    }
                    dtGlobal = dtImport;
                    gridControl1.ItemsSource = dtImport;
                    #endregion
                }

                // Import is enabled only when at least one line or sheet row was seen, even if
                // every one was skipped for an empty first field.
                if (boolTrue)
                {
                    btnImport.IsEnabled = true;
                }
                else
                {
                    btnImport.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading either format resets all three pieces of state
                // together, so a stale table from an earlier file is not left behind.
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "winImportLeaveType", "txtFileName_EditValueChanging", ex.Message);
                dtGlobal = null;
                gridControl1.ItemsSource = null;
                btnImport.IsEnabled = false;
            }
        }
        /// <summary>
        /// Only when the dialog is confirmed is the file name set, and that assignment triggers the
        /// load handler.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".txt";
            dlg.Filter = "Excel Files (Office XP)|*.xls|Excel New Workbook Files (Office 2007)|*.xLsx|Comma Delimited Files|*.csv|Text|*.txt";
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                // FilterIndex is 1-based, so 3 and 4 are the text filters in the list.
                if (dlg.FilterIndex > 2)
                {
                    // A tab result stores the tab sentinel; anything else, including the comma
                    // fallback, stores ",".
                    strDelimiter = findDelimiter(dlg.FileName) == "\t" ? "‰Ü" : ",";
                }
                txtFileName.Text = dlg.FileName;
            }
        }
    }
}

/*
 * Loads workcode and description pairs from comma or tab delimited text or an Excel sheet into a
 * three-column table for preview and import. Browsing picks a file, detects the delimiter when the
 * .csv filter is chosen, and then sets the file name text, whose change event parses the file.
 * That parse fills both the grid and dtGlobal, which is exposed through DataWorkcode, and enables
 * Import only when no exception occurs. strDelimiter is shared between browsing and parsing, so it
 * must be set before the file name text changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using AppLib.lib;
using AppLib.IngressLib;
using System.IO;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winImportWorkcode.xaml
    /// </summary>
    public partial class winImportWorkcode 
    {
        /// <summary>
        /// Field delimiter for text files. It is "," by default and becomes "\t" when findDelimiter
        /// detects tabs. Only the browse handler updates it, so a path typed by hand uses whatever
        /// was last detected.
        /// </summary>
        string strDelimiter;
        /// <summary>
        /// Last parsed table, or null after a failed parse. It is also null until a file is loaded.
        /// </summary>
        public DataTable dtGlobal;
       
        public winImportWorkcode()
        {
            strDelimiter = ",";
            this.InitializeComponent();
            TreeViewHelpers.ControlInvoker.ApplyWindowSettings(this);
            this.DataContext = MainWindow.objMainWindow;
            DisplayText();
            btnImport.IsEnabled = false;
        }

        /// <summary>
        /// Read-only view of dtGlobal for the caller. It holds only rows whose two fields are both
        /// non-empty, numbered by their source line or row.
        /// </summary>
        public DataTable DataWorkcode
        {
            get { return dtGlobal; }
        }

        private void DisplayText()
        {
            Title = clsFuncs.PopulateMultilangual("Import Workcode");
            tblSelect.Text = clsFuncs.PopulateMultilangual("Select a") + " file:";
            btnBrowse.Content = clsFuncs.PopulateMultilangual("Browse");
            tblNoteInline.Text = clsFuncs.PopulateMultilangual("Note: Top row and left correspond to EXCEL sheet format");
            grcNo.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("No"));
            grcWorkcode.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("Workcode"));
            grcDescription.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("Description"));
            btnViewSample.Content = clsFuncs.PopulateMultilangual("View Sample");
            btnImport.Content = clsFuncs.PopulateMultilangual("Import");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }
        //Determines what is the delimiter character of the sample
        protected string findDelimiter(string strFilename)
        {
            // Tried in order, so a first line that splits on both comma and tab is treated as
            // comma-delimited.
            string[] Delimiters = new string[2] { ",", "\t" };
            try
            {
                for (int i = 0; i < Delimiters.Length; i++)
                {
                    // A fresh parser for each candidate rereads the file from the start, and only
                    // the first record is examined. Example: a first line W01<tab>Day gives one
                    // field with comma and two with tab, so "\t" is returned.
                    using (Microsoft.VisualBasic.FileIO.TextFieldParser parser = new Microsoft.VisualBasic.FileIO.TextFieldParser(strFilename))
                    {
                        parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                        parser.SetDelimiters(new string[] { Delimiters[i] });
                        parser.HasFieldsEnclosedInQuotes = true;
                        if (parser.EndOfData == false)
                        {
                            //processing row
                            string[] a = parser.ReadFields();
                            //check if this separator can split the current row into more than one column
                            if (a.Length > 1)
                                return Delimiters[i];
                        }
                    }                    
                }               
            }
            catch
            {
            }
            // Fallback when neither delimiter splits the first record, the file is empty, or
            // reading fails.
            return ",";
        }
        private void txtFileName_EditValueChanging(object sender, DevExpress.Xpf.Editors.EditValueChangingEventArgs e)
        {
            // The event fires for every edit, including the path set by browsing. Blank values are
            // ignored and leave the grid unchanged.
            string strFileName = e.NewValue == null ? string.Empty : e.NewValue.ToString();
            if (strFileName.Trim() == string.Empty)
                return;
            DataTable dtWorkcode = new DataTable();
            dtWorkcode.Columns.Add("No");
            dtWorkcode.Columns.Add("Workcode");
            dtWorkcode.Columns.Add("Description");

            bool blnImportOK = false;
            string excelConectMessage = string.Empty;
            string connStr = string.Empty;
            try
            {
                System.IO.FileInfo fi = new FileInfo(strFileName.Trim());
                // The extension check is case-sensitive, so anything other than lowercase .xls or
                // .xlsx goes to the text path.
                if (fi.Extension == ".xls" || fi.Extension == ".xlsx")
                {
                    connStr = clsCommon.Excel_ConnectionString(strFileName.Trim(), true);
                    using (System.Data.OleDb.OleDbConnection Conn = new System.Data.OleDb.OleDbConnection(connStr))
                    {
                        Conn.Open();
                        //' Retrieve the first sheet name from the Excel spreadsheet.
                        using (System.Data.DataTable dt = Conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, null))
                        {
                            // Only the first entry in the schema table is read, and its TABLE_NAME
                            // is used as the sheet to select from.
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                //' Get the Data from Spreadsheet.
                                int ctBatch = 1;                                
                                using (System.Data.DataTable ds = new System.Data.DataTable())
                                {
                                    System.Data.OleDb.OleDbDataAdapter Adapter = new System.Data.OleDb.OleDbDataAdapter("Select * From [" + dt.Rows[0]["TABLE_NAME"].ToString() + "]", Conn);
                                    Adapter.FillSchema(ds, System.Data.SchemaType.Source);
                                    Adapter.Fill(ds);
                                    foreach (System.Data.DataRow row in ds.Rows)
                                    {
                                        DataRow NewRow = dtWorkcode.NewRow();
                                        NewRow = dtWorkcode.NewRow();
                                        // Only columns 0 and 1 are used. ctBatch advances for
                                        // every row, even skipped ones, so No keeps the
                                        // spreadsheet position: rows (A,B), (empty,x), (C,D) give
                                        // No 1 and 3.
                                        NewRow["No"] = ctBatch;
                                        NewRow["Workcode"] = row[0].ToString();
                                        NewRow["Description"] = row[1].ToString();
                                        if (row[0].ToString() != string.Empty && row[1].ToString() != string.Empty)
                                        {
                                            dtWorkcode.Rows.Add(NewRow);
                                        }
                                         ctBatch += 1;
                                    }
                                    if (ctBatch > 0)
                                    {
                                        blnImportOK = true;
                                    }
                                }

                            }
                        }
                    }
                    // With an empty schema table the grid shows an empty table and Import stays
                    // disabled.
                    dtGlobal = dtWorkcode;
                    gridControl1.ItemsSource = dtWorkcode;
                }
                else
                {
                    int ctRecord = 0;
                    using (TextReader reader = new StreamReader(strFileName))
                    {
                        char[] chrDelimiters = new char[1] { ',' };
                        // Tab files take this branch. Everything else, including comma CSV, takes
                        // the quote-stripping branch below.
                        if (strDelimiter.Equals("\t"))
                        {
                            chrDelimiters = new char[1] { '\t' };
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                // A plain split with no quote handling. A line with fewer than two
                                // fields throws, and the catch clears the grid and disables import.
                                string[] sValue = line.Split(chrDelimiters);
                                DataRow NewRow = dtWorkcode.NewRow();
                                sValue[0] = sValue[0]; ;
                                sValue[1] = sValue[1];
                                // No is the 1-based line number, counted before the empty check,
                                // so skipped lines leave gaps.
                                NewRow["No"] = ctRecord + 1;
                                NewRow["Workcode"] = sValue[0].ToString();
                                NewRow["Description"] = sValue[1].ToString();
                                if (sValue[0].ToString() != string.Empty && sValue[1].ToString() != string.Empty)
                                {
                                    dtWorkcode.Rows.Add(NewRow);
                                }
                                ctRecord += 1;
                            }
                            // Counts lines read, not rows kept, so a file whose lines all have an
                            // empty field still enables Import with an empty grid.
                            if (ctRecord > 0)
                            {
                                blnImportOK = true;
                            }
                        }
                        else
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                // Split ignores quoting and fields beyond the second are ignored.
                                // A line without a comma throws and lands in the catch.
                                string[] sValue = line.Split(chrDelimiters);
                                DataRow NewRow = dtWorkcode.NewRow();
                                // Removes the first and then the last double quote of each field:
                                // "W1" becomes W1, while a field with a single quote character
                                // loses only that one.
                                if (sValue[0].IndexOf("\"") >= 0)
                                    sValue[0] = sValue[0].Remove(sValue[0].IndexOf("\""), 1);
                                if (sValue[0].LastIndexOf("\"") >= 0)
                                    sValue[0] = sValue[0].Remove(sValue[0].LastIndexOf("\""), 1);

                                if (sValue[1].IndexOf("\"") >= 0)
                                    sValue[1] = sValue[1].Remove(sValue[1].IndexOf("\""), 1);
                                if (sValue[1].LastIndexOf("\"") >= 0)
                                    sValue[1] = sValue[1].Remove(sValue[1].LastIndexOf("\""), 1);
                          
                                NewRow["No"] = ctRecord + 1;
                                NewRow["Workcode"] = sValue[0].ToString();
                                NewRow["Description"] = sValue[1].ToString();
                                if (sValue[0].ToString() != string.Empty && sValue[1].ToString() != string.Empty)
                                {
                                    dtWorkcode.Rows.Add(NewRow);
                                }
                                ctRecord += 1;
                            }
                            if (ctRecord > 0)
                            {
                                blnImportOK = true;
                            }
                        }
                    }
                    // The grid and dtGlobal are assigned only after the whole file is read. A
                    // failure partway clears them in the catch below.
                    dtGlobal = dtWorkcode;
                    gridControl1.ItemsSource = dtWorkcode;
                }
                if (blnImportOK)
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
                // Logs the message, then clears dtGlobal, the grid and the Import button together,
                // so after any exception DataWorkcode returns null.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winImportWorkcode", "txtFileName_EditValueChanging", ex.Message);
                dtGlobal = null;
                gridControl1.ItemsSource = null;
                btnImport.IsEnabled = false;
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".csv"; // Default file extension
            // Filter order matters: index 1 is the CSV entry, the only one that triggers delimiter
            // detection.
            dlg.Filter = "Comma Delimited (.csv)|*.csv|Excel (.xlsx)|*.xlsx|Excel (.xls)|*.xls";

            bool? result = dlg.ShowDialog();
            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                if(dlg.FilterIndex == 1)
                {
                    // Runs before the text is set, because setting the text raises the change
                    // event that parses with strDelimiter.
                    strDelimiter = findDelimiter(dlg.FileName);
                }
                txtFileName.Text = dlg.FileName;
            }
        }
        private void btnViewSample_Click(object sender, RoutedEventArgs e)
        {
            // Shows the sample layout for the workcode import. The window is modal and its result
            // is not used.
            winRosterSample objWindow = new winRosterSample(false,"workcode");
            objWindow.ShowDialog();
        }

        /// <summary>
        /// Closes the window and leaves dtGlobal as last parsed, so DataWorkcode still returns the
        /// preview rows afterwards.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winImportWorkcode", "Button_Click_1", ex.Message);               
            }
            this.Close();
        }
        /// <summary>
        /// Closes without clearing dtGlobal, so any previously parsed table stays readable through
        /// DataWorkcode.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            this.Close();
        } 
    }
}

/*
 * Previews a holiday list from an Excel workbook or a tab- or comma-separated text file in a grid
 * before import. Browsing picks the file and records in delimiter_F5K how text lines are split,
 * using findDelimiter to sniff the first line when the "All" filter is chosen. Writing the path to
 * txtFileName then leads to txtFileName_EditValueChanging, which reads the file into a
 * string-typed table. Each kept row holds an index, a description, a start month and day, an end
 * month and an optional end day, and is stamped with the year given to the constructor. The parsed
 * table is kept in dtGlobal and shown in gridControl1; when parsing throws, both are cleared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using AppLib;
using AppLib.Data;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Microsoft.Win32;
using System.Windows.Controls;
using DevExpress.Xpf.Printing;
using Microsoft.VisualBasic.FileIO;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winImportHolidayList.xaml
    /// </summary>
    public partial class winImportHolidayList : DXWindow
    {
        /// <summary>
        /// While this holds its initial value or a tab, the text import splits on tabs. Any other
        /// value ("," or "\r\n") selects the quoted comma branch.
        /// </summary>
        private string delimiter_F5K = "LsAL93";
        /// <summary>
        /// Written into INDEX_YEAR of every preview row; the constructor always replaces the 1900
        /// default.
        /// </summary>
        private int iYear = 1900; //2021-10-19 :- To initialize the welcome year from welcome.cs
        /// <summary>
        /// Holds the last previewed table. It is set only after a file has been fully parsed; a
        /// failed parse clears it and the grid.
        /// </summary>
        public DataTable dtGlobal;

        public winImportHolidayList(int iYear)
        {
            InitializeComponent();
            WindowHelper.ApplyWindowSettings(this);
            this.DataContext = MainWindow.objMainWindow;
            // Set before any file can be chosen, since each parsed row copies it into INDEX_YEAR.
            this.iYear = iYear;
            // Runs after InitializeComponent because it writes to the named controls that call
            // creates.
            LangCulture();
        }

        /// <summary>
        /// 2021-10-01 :- To implement the multilanguage programming feature
        /// </summary>
        private void LangCulture()
        {
            this.Title = clsFuncs.PopulateMultilangual("Import_Holiday_List");
            tblSelect.Text = clsFuncs.PopulateMultilangual("Index_Right_Parenthesis") + ": ";
            btnBrowse.Content = clsFuncs.PopulateMultilangual("Browse");
            tblNoteInline.Text = clsFuncs.PopulateMultilangual("*_Csv/Text_File_Must_Use_Delimiter");
            grcNo.HeaderTemplate = WindowHelper.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("Hash"));
            btnViewSample.Content = clsFuncs.PopulateMultilangual("View_Sample");
            btnImport.Content = clsFuncs.PopulateMultilangual("Import");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            grcNo.Header = clsFuncs.PopulateMultilangual("No");
            grcDesc.Header = clsFuncs.PopulateMultilangual("Description");
            grcStartMonth.Header = clsFuncs.PopulateMultilangual("Start_Month");
            grcStartDay.Header = clsFuncs.PopulateMultilangual("Start_Day");
            grcEndMonth.Header = clsFuncs.PopulateMultilangual("End_Month");
            grcEndDay.Header = clsFuncs.PopulateMultilangual("End_Day");
        }

        /// <summary>
        /// Tries a tab, then a comma, as the separator of the first record, reopening the file for
        /// each try so that both tries read the same line. Quoted fields are honoured, and the
        /// first separator that splits the record into more than one field is returned. For
        /// example, a first line of six tab-separated values gives six fields on the tab try and
        /// returns a tab, while "1","New Year","1","1","1","1" stays one field on the tab try and
        /// returns a comma.
        /// </summary>
        protected string findDelimiter(string strFilename)
        {
            string[] delimiterList = new string[] { "\t", "," };

            try
            {
                for (int i = 0; i < delimiterList.Length; i++)
                {
                    using (TextFieldParser parser = new TextFieldParser(strFilename))
                    {
                        parser.TextFieldType = FieldType.Delimited;
                        parser.SetDelimiters(new string[] { delimiterList[i] });
                        parser.HasFieldsEnclosedInQuotes = true;

                        if (!parser.EndOfData)
                        {
                            // Read top line to determine file delimiter
                            string[] headerRow = parser.ReadFields();

                            if 
                            (headerRow.Count() > 1){ return delimiterList[i];}
                        }
                    }
                }
            }
            catch { }

            // Reached for an empty file, for a first record that stays one field under both
            // separators, or after a read error swallowed above. Such files are then read by the
            // quoted comma branch of txtFileName_EditValueChanging.
            return "\r\n";
        }


        /// <summary>
        /// Builds the preview from e.NewValue, the value being committed. The extension picks the
        /// reader: .xlsx and .xls go through OLE DB, and anything else is read line by line as
        /// text. In every branch the first five fields are required and the sixth, END_DAY, is
        /// optional. A row missing any of the five is dropped but still uses up a number.
        /// </summary>
        private void txtFileName_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            string strFile = e.NewValue == null ? string.Empty : e.NewValue.ToString();
            // A blank or whitespace-only value leaves the current preview and dtGlobal untouched.
            if (strFile.Trim() == string.Empty) return;
            // Columns are added without a type, so all are string columns and No is stored as
            // text.
            DataTable dt = new DataTable();
            dt.Columns.Add("No");
            dt.Columns.Add("INDEX_NUM");
            dt.Columns.Add("DESCRIPTION");
            dt.Columns.Add("START_MONTH");
            dt.Columns.Add("START_DAY");
            dt.Columns.Add("END_MONTH");
            dt.Columns.Add("END_DAY");
            dt.Columns.Add("INDEX_YEAR");


            string conn = string.Empty;
            string strTable = string.Empty;
            try
            {
                DataRow dr;
                FileInfo objFileInfo = new FileInfo(strFile.Trim());
                if (objFileInfo.Extension == ".xlsx" || objFileInfo.Extension == ".xls")
                {
                    conn = clsCommon.Excel_ConnectionString(strFile.Trim(), true);

                    using (OleDbConnection objXLCon = new OleDbConnection(conn))
                    {
                        objXLCon.Open();
                        using (DataTable dttables = objXLCon.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null))
                        {
                            if (dttables != null && dttables.Rows.Count > 0)
                            {
                                int iNo = 1;

                                using (DataTable dtEmp = new DataTable())
                                {
                                    // Only the first table returned by the schema query is read,
                                    // with all its columns. Fields are taken by position 0 to 5,
                                    // so a sheet with fewer than five columns throws and the catch
                                    // clears the preview.
                                    OleDbDataAdapter oleDA_Emp = new OleDbDataAdapter("select * from [" + dttables.Rows[0]["TABLE_NAME"].ToString() + "]", objXLCon);
                                    oleDA_Emp.FillSchema(dtEmp, SchemaType.Source);
                                    oleDA_Emp.Fill(dtEmp);

                                    foreach (DataRow row_Data in dtEmp.Rows)
                                    {
                                        dr = dt.NewRow();
                                        dr = dt.NewRow();
                                        dr["No"] = iNo;
                                        dr["INDEX_NUM"] = row_Data[0].ToString();
                                        dr["DESCRIPTION"] = row_Data[1].ToString();
                                        dr["START_MONTH"] = row_Data[2].ToString();
                                        dr["START_DAY"] = row_Data[3].ToString();
                                        dr["END_MONTH"] = row_Data[4].ToString();
                                        if (row_Data.Table.Columns.Count > 5) dr["END_DAY"] = row_Data[5].ToString();
                                        dr["INDEX_YEAR"] = iYear.ToString();

                                        // An empty cell in any of the first five columns drops the
                                        // row; a database null counts as empty because its
                                        // ToString is empty. iNo still advances, so numbers show
                                        // gaps: if the second sheet row lacks a description, the
                                        // grid shows No 1 and 3.
                                        if (row_Data[0].ToString() != string.Empty &&
                                            row_Data[1].ToString() != string.Empty &&
                                            row_Data[2].ToString() != string.Empty &&
                                            row_Data[3].ToString() != string.Empty &&
                                            row_Data[4].ToString() != string.Empty)
                                        {
                                            dt.Rows.Add(dr);
                                        }
                                        iNo = iNo + 1;
                                    }
                                }
                            }
                        }
                    }
                    // A workbook whose schema lists no tables gives an empty but valid preview.
                    dtGlobal = dt;
                    gridControl1.ItemsSource = dt;
                }
                else
                {
                    // Starts at 0 and writes iNo + 1, so text rows are numbered from 1 like the
                    // Excel rows.
                    int iNo = 0;
                    TextReader tr;
                    using (tr = new StreamReader(strFile))
                    {
                        string line;
                        char[] charSeparators = new char[] { ',' };
                        // The initial value and a tab both select tab splitting. A path typed in
                        // by hand before any browse gets tab splitting; later typed paths reuse
                        // whatever the last browse chose.
                        if (delimiter_F5K.Equals("LsAL93") || delimiter_F5K.Equals("\t"))
                        {
                            charSeparators = new char[] { '\t' };
                            while ((line = tr.ReadLine()) != null)
                            {
                                // Split keeps empty fields and no quotes are removed here. A line
                                // with fewer than five fields, such as a blank line, throws on
                                // indexing and the catch discards the whole preview.
                                String[] csv1 = line.Split(charSeparators);

                                dr = dt.NewRow();

                                csv1[0] = csv1[0];
                                csv1[1] = csv1[1];
                                csv1[2] = csv1[2];
                                csv1[3] = csv1[3];
                                csv1[4] = csv1[4];

                                dr["No"] = iNo + 1;
                                dr["INDEX_NUM"] = csv1[0].ToString();
                                dr["DESCRIPTION"] = csv1[1].ToString();
                                dr["START_MONTH"] = csv1[2].ToString();
                                dr["START_DAY"] = csv1[3].ToString();
                                dr["END_MONTH"] = csv1[4].ToString();
                                // END_DAY is copied untrimmed and stays empty when the line has
                                // only five fields.
                                if (csv1.Length > 5) dr["END_DAY"] = csv1[5];
                                dr["INDEX_YEAR"] = iYear.ToString();

                                if (csv1[0].ToString() != string.Empty &&
                                    csv1[1].ToString() != string.Empty &&
                                    csv1[2].ToString() != string.Empty &&
                                    csv1[3].ToString() != string.Empty &&
                                    csv1[4].ToString() != string.Empty)
                                {
                                    dt.Rows.Add(dr);
                                }

                                iNo = iNo + 1;
                            }
                        }
                        else
                        {
                            // Reached when the CSV filter was used, when findDelimiter detected a
                            // comma, or for its fallback value. Lines are split on every comma,
                            // with no regard for quotes.
                            while ((line = tr.ReadLine()) != null)
                            {
                                String[] csv1 = line.Split(charSeparators);

                                dr = dt.NewRow();

                                // Removes the first and last double quote of each of the first
                                // five fields. For "New Year", the quote at index 0 goes first,
                                // then the one now at index 8, leaving New Year. A field with
                                // fewer than two quotes makes IndexOf or LastIndexOf return -1,
                                // Remove throws, and the catch clears the preview.
                                csv1[0] = csv1[0].Remove(csv1[0].IndexOf("\""), 1);
                                csv1[0] = csv1[0].Remove(csv1[0].LastIndexOf("\""), 1);
                                csv1[1] = csv1[1].Remove(csv1[1].IndexOf("\""), 1);
                                csv1[1] = csv1[1].Remove(csv1[1].LastIndexOf("\""), 1);
                                csv1[2] = csv1[2].Remove(csv1[2].IndexOf("\""), 1);
                                csv1[2] = csv1[2].Remove(csv1[2].LastIndexOf("\""), 1);
                                csv1[3] = csv1[3].Remove(csv1[3].IndexOf("\""), 1);
                                csv1[3] = csv1[3].Remove(csv1[3].LastIndexOf("\""), 1);
                                csv1[4] = csv1[4].Remove(csv1[4].IndexOf("\""), 1);
                                csv1[4] = csv1[4].Remove(csv1[4].LastIndexOf("\""), 1);

                                dr["No"] = iNo + 1;
                                dr["INDEX_NUM"] = csv1[0].ToString();
                                dr["DESCRIPTION"] = csv1[1].ToString();
                                dr["START_MONTH"] = csv1[2].ToString();
                                dr["START_DAY"] = csv1[3].ToString();
                                dr["END_MONTH"] = csv1[4].ToString();
                                // END_DAY instead has surrounding quotes trimmed, so it may be
                                // either quoted or bare.
                                if (csv1.Length > 5) dr["END_DAY"] = csv1[5].Trim('"');
                                dr["INDEX_YEAR"] = iYear.ToString();

                                if (csv1[0].ToString() != string.Empty &&
                                    csv1[1].ToString() != string.Empty &&
                                    csv1[2].ToString() != string.Empty &&
                                    csv1[3].ToString() != string.Empty &&
                                    csv1[4].ToString() != string.Empty)
                                {
                                    dt.Rows.Add(dr);
                                }

                                iNo = iNo + 1;
                            }
                        }
                    }
                    // This is reached only if every line parsed without throwing. Otherwise the
                    // catch below clears the grid.
                    dtGlobal = dt;
                    gridControl1.ItemsSource = dt;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. The preview and dtGlobal are reset so that a failed
                // file leaves nothing from an earlier one on screen.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winImportHolidayList", "txtFileName_EditValueChanging", ex.Message);
                dtGlobal = null;
                gridControl1.ItemsSource = null;
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Open file dialog
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.DefaultExt = ".csv";
            // FilterIndex is 1-based, so 1 is All, 2 CSV, 3 TXT, 4 xls and 5 xlsx; the branch
            // below depends on this order.
            ofd.Filter = "All (*.csv;*.xls;*.xlsx,*.txt)|*.csv;*.xls;*.xlsx;*.txt" +
                "|CSV (Comma delimited)(.csv)|*.csv" +
                "|TXT (Tab delimited)" + "(.txt)|*.txt" +
                "|Microsoft Excel 97-2003 (.xls)|*.xls" +
                "|Microsoft Excel (.xlsx)|*.xlsx";

            Nullable<bool> result = ofd.ShowDialog();

            if (result == true)
            {
                // The separator is detected only for the "All" filter. The CSV filter uses commas
                // and the other filters use tabs.
                if (ofd.FilterIndex == 1)
                {
                    delimiter_F5K = findDelimiter(ofd.FileName);
                }
                else
                {
                    // TXT and both Excel filters get the initial tab value. For Excel files it has
                    // no effect, because the parser picks the OLE DB reader by extension.
                    delimiter_F5K = ofd.FilterIndex == 2 ? "," : "LsAL93";
                }

                // Set last so that the parse started by the file name change sees the separator
                // chosen above.
                txtFileName.Text = ofd.FileName;
            }
        }

        private void btnViewSample_Click(object sender, RoutedEventArgs e)
        {
            // Opens the sample window modally with the key HOLIDAY_LIST_SAMPLE_FORMAT and blocks
            // until that window closes.
            winRosterSample frm = new winRosterSample(false, "HOLIDAY_LIST_SAMPLE_FORMAT");
            frm.ShowDialog();
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // An empty path shows a localized prompt and returns before anything else runs.
            if (txtFileName.Text.Equals(string.Empty))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please_Select_The_File"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            try
            {
                
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winImportHolidayList", "btnImport_Click", ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

/*
 * Lets the user pick an Excel workbook of export schedules and preview its rows in a grid before
 * importing. Browse writes the chosen path into the file-name editor. That editor's
 * EditValueChanging handler then opens the workbook through OLE DB, reads the sheet named Sheet1
 * and copies each row into a new table bound to the grid, keeping the sheet's own table in
 * dtGlobal. Import only checks that a file name is present before going further, and Cancel closes
 * the window. Captions and grid headers are localised once, in the constructor.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace Ingress.reports.scheduler
{
    /// <summary>
    /// Plain data holder pairing display text with a value and a checked flag.
    /// </summary>
    public class ComboBoxItemCustomEnable
    {
        public string sText { get; set; }
        public string sValue { get; set; }
        public bool bIsChecked { get; set; }
    }

    /// <summary>
    /// Interaction logic for winExportImportFile.xaml
    /// </summary>
    public partial class winExportImportFile : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// InitializeComponent has to run first so the named controls exist before the window setup
        /// and SetMultilangual touch them.
        /// </summary>
        public winExportImportFile()
        {
            InitializeComponent();
            WindowHelper.InitializeWindow(this);

            SetMultilangual();
        }

        /// <summary>
        /// Each caption passes its English text through PopulateMultilangual, and grid column
        /// headers are wrapped by WindowHelper.GetHeaderTemplate so they are set as header
        /// templates, not plain strings.
        /// </summary>
        private void SetMultilangual()
        {
            Title = AppLib.lib.clsFuncs.PopulateMultilangual("Import Schedule");
            tblSelect.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Select a source file:") + " ";
            btnBrowse.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Browse");
            grcNo.HeaderTemplate = WindowHelper.GetHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("No"));
            btnViewSample.Content = AppLib.lib.clsFuncs.PopulateMultilangual("View Sample File");
            btnImport.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Import");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Cancel");
            grcNo.HeaderTemplate = WindowHelper.GetHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("No"));
            grcExportName.HeaderTemplate = WindowHelper.GetHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Export Name"));
            grcStartRun.HeaderTemplate = WindowHelper.GetHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Start Run"));
            grcRunTime.HeaderTemplate = WindowHelper.GetHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Run Time"));
            grcEvery.HeaderTemplate = WindowHelper.GetHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Every"));
            grcData.HeaderTemplate = WindowHelper.GetHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Data"));
            grcDescription.HeaderTemplate = WindowHelper.GetHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Description"));
            grcEnable.HeaderTemplate = WindowHelper.GetHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Enable"));
            grcEmail.HeaderTemplate = WindowHelper.GetHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Email"));
        }

        /// <summary>
        /// After a successful preview, holds Sheet1's table with its original columns rather than
        /// the numbered copy shown in the grid. It is an empty table until then and is replaced on
        /// each load.
        /// </summary>
        public DataTable dtGlobal = new DataTable();

        private void txtFileName_EditValueChanging(object sender, DevExpress.Xpf.Editors.EditValueChangingEventArgs e)
        {
            // Runs on EditValueChanging, so the new value is read from the event arguments rather
            // than Text; a blank name leaves the grid as it was.
            string sFileName = e.NewValue == null ? string.Empty : e.NewValue.ToString().Trim();
            if (sFileName == string.Empty) return;

            // The columns are added without a type, so they default to string and every cell,
            // including No and StartRun, is stored as text.
            DataTable dt = new DataTable();
            dt.Columns.Add("No");
            dt.Columns.Add("ExportName");
            dt.Columns.Add("StartRun");
            dt.Columns.Add("RunTime");
            dt.Columns.Add("Every");
            dt.Columns.Add("Data");
            dt.Columns.Add("Description");
            dt.Columns.Add("Email");
            dt.Columns.Add("Enable");

            string connectionString = string.Empty;

            try
            {
                DataRow dr;
                FileInfo existingFile = new FileInfo(sFileName);
                // Extension keeps the dot and is compared case-sensitively, so a file named
                // Report.XLSX falls through and the grid is left unchanged.
                if (existingFile.Extension == ".xlsx" || existingFile.Extension == ".xls")
                {
                    connectionString = AppLib.lib.clsCommon.Excel_ConnectionString(sFileName, true);
                    using (OleDbConnection oledbConn = new OleDbConnection(connectionString))
                    {
                        oledbConn.Open();
                        // The schema query only confirms that the workbook lists at least one
                        // table; the read below always targets Sheet1 by name, whichever sheets
                        // were listed.
                        using (DataTable dataSheets = oledbConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null))
                        {
                            if (dataSheets != null && dataSheets.Rows.Count > 0)
                            {
                                int Count = 1;
                                using (DataTable dt2 = new DataTable())
                                {
                                    // FillSchema applies the sheet's column types before Fill
                                    // loads the rows. Columns are then looked up by header name,
                                    // so a Sheet1 lacking any of ExportName, StartRun, RunTime,
                                    // Every, Data, Description, Email or Enable throws on its
                                    // first row. An empty Sheet1 binds an empty grid.
                                    OleDbDataAdapter cmd = new OleDbDataAdapter("select * from [Sheet1$]", oledbConn);
                                    cmd.FillSchema(dt2, SchemaType.Source);
                                    cmd.Fill(dt2);

                                    foreach (DataRow row in dt2.Rows)
                                    {
                                        dr = dt.NewRow();
                                        dr = dt.NewRow();
                                        // Count numbers rows from 1 in sheet order, regardless of
                                        // any number in the sheet; the third data row shows No 3.
                                        dr["No"] = Count;
                                        dr["ExportName"] = row["ExportName"].ToString();
                                        // A blank StartRun stays empty; otherwise the cell text
                                        // goes through ToDate and the result is kept in its string
                                        // form.
                                        dr["StartRun"] = row["StartRun"].ToString() != String.Empty ? AppLib.lib.clsCommon.ToDate(row["StartRun"].ToString()) : string.Empty;
                                        dr["RunTime"] = row["RunTime"].ToString();
                                        dr["Every"] = row["Every"].ToString();
                                        dr["Data"] = row["Data"].ToString();
                                        dr["Description"] = row["Description"].ToString();
                                        dr["Email"] = row["Email"].ToString();
                                        // Enable is shown as the flag text from the sheet; an
                                        // empty cell stays empty.
                                        dr["Enable"] = row["Enable"].ToString();
                                        dt.Rows.Add(dr);
                                        Count++;
                                    }
                                    // dtGlobal receives the sheet's table, not the display table
                                    // dt.
                                    dtGlobal = dt2;
                                }
                            }
                        }
                    }
                    // Binding is reached only for the two Excel extensions and only if nothing
                    // above threw, so a failed load keeps the previous grid contents.
                    gridControl1.ItemsSource = dt;
                }
            }
            catch (Exception ex)
            {
                // Failures such as a locked file or a missing column are written to the console
                // and not shown to the user.
                Console.WriteLine(ex.ToString());
            }
        }

        private void btnViewSample_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The path is built by plain concatenation, so SOFTWARE_PATH must end with a
                // separator for the ImportSample folder to resolve. Any failure, such as a missing
                // sample file, is swallowed.
                Process.Start(AppLib.lib.clsCommon.SOFTWARE_PATH + "ImportSample\\" + "SampleImportSchedule" + ".xlsx");
            }
            catch (Exception)
            {

            }
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // Only an empty Text is rejected; a name made of spaces passes here, whereas the
            // preview handler trims before checking.
            if (txtFileName.Text.Equals(String.Empty))
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select a file for import."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                try
                {
                }
                catch (Exception ex)
                {
                    // The error is logged under the module name, with the method name as context.
                    AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnImport_Click", clsCabinet_Camera_Setup.ErrorLog, ex.Message);
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing discards the preview and dtGlobal along with the window.
            this.Close();
        }

        /// <summary>
        /// Only a confirmed dialog (true) changes the file name; cancelling returns false and
        /// leaves the current file and grid alone.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {

            // The filter offers the same two extensions the preview handler accepts, though that
            // handler matches them in lower case only.
            Microsoft.Win32.OpenFileDialog dlgCSV = new Microsoft.Win32.OpenFileDialog();

            // Default file name 
            dlgCSV.DefaultExt = ".xlsx";
            // Filter files by extension 
            dlgCSV.Filter = "Excel 97-2013 Files (*.xlsx;*.xls)|*.xlsx;*.xls";


            // Show open file dialog box 
            bool? result = dlgCSV.ShowDialog();

            // Process open file dialog box results 
            if (result == true)
            {
                // Open document 
                txtFileName.Text = dlgCSV.FileName;


            }
        }
    }
}

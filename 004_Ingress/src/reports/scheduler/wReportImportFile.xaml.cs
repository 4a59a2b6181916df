/*
 * Lets the user pick an Excel .xls file of report schedules and previews its rows in a grid. A
 * path chosen with the browse button or typed into the box reaches the editor's EditValueChanging
 * handler. That handler opens the workbook through OLE DB, reads Sheet1, copies each row's named
 * cells into a fresh table and binds that table to the grid. The raw sheet table is also kept in
 * the public dtGlobal field. Captions are localized once at construction, and the import button
 * rejects an empty path with a message.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using Microsoft.Win32;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

using AppLib;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.reports.scheduler
{
    public partial class wReportImportFile : DXWindow
    {
        /// <summary>
        /// Holds the table filled straight from Sheet1 with the workbook's own headers, not the
        /// renamed preview table. It stays null until a file listing at least one table has been
        /// read.
        /// </summary>
        public DataTable dtGlobal;

        public wReportImportFile()
        {
            // The menu-style check runs before InitializeComponent. Loading the default style and
            // setting captions come after it because they work on the controls the XAML builds.
            clsCustomizedMenuStyle.checkCustomizeMenuBottom();
            InitializeComponent();
            clsCustomizedMenuStyle.LoadDefaultMenuStyle(this);
            SetCaption();
        }

        private void SetCaption()
        {
            // Each caption is looked up through PopulateMultilangual, so labels, buttons and grid
            // headers follow the current language. Grid headers are wrapped by ColumnCaption into
            // header templates.
            tblSelect.Text = clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.select_file) + ":";
            btnBrowse.Content = clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.btnbrowse);
            grcNo.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_No));
            btnViewSample.Content = clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.btnviewsample);
            btnImport.Content = clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.btnimport);
            btnCancel.Content = clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.btncancel);

            grcNo.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_No));
            grcReportName.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_Report_Name));
            grcStartRun.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_Start_Run));
            grcSRuntime.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_Action_Time));
            grcEvery.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_Every));
            grcData.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_Data));
            grcDescription.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_Description_Email));
            grcExportLanguage.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_Export_Language));
            grcReportFormat.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_Report_Format));
            grcEmail.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_Email));
            grcEnable.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_Enable));
            grcEmailSelectedUser.HeaderTemplate = AppLib.MenuResource.lib.clsCaption.ColumnCaption(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.caption_Email_Selected_User));
        }

        private void btnViewSample_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start("https://vendor.example/index.php/downloads/user-manual/");
            }
            catch (System.Exception)
            {
            }
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // Only an exactly empty path is rejected here, so a path made only of spaces passes
            // this check.
            if (txtFileName.Text.Equals(string.Empty))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(AppLib.MenuResource.Message.browse_file), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            try
            {
            }
            catch (System.Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wUserImport.xaml.cs - btnImport_Click", "Import Excel ", ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void txtFileName_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            // A null or blank new value returns early, so clearing the box leaves the last preview
            // in the grid.
            string newFileName = e.NewValue == null ? string.Empty : e.NewValue.ToString().Trim();
            if (newFileName == string.Empty)
                return;
            // The preview table is built anew on every change. Its columns are added without a
            // type, so every value is stored as a string.
            DataTable dt = new DataTable();
            dt.Columns.Add("no");
            dt.Columns.Add("reportname");
            dt.Columns.Add("startrun");
            dt.Columns.Add("every");
            dt.Columns.Add("data");
            dt.Columns.Add("description");
            dt.Columns.Add("email");
            dt.Columns.Add("reportformat");
            dt.Columns.Add("exportlanguage");
            dt.Columns.Add("enable");
            dt.Columns.Add("emailselecteduser");
            dt.Columns.Add("runtime");

            string connStr = string.Empty;
            // Row counter for the no column. It is set to 1 only once the workbook lists a table,
            // so the first row is numbered 1.
            int intStaffID = 0;

            try
            { 
                FileInfo f = new FileInfo(newFileName);
                // Only an extension of exactly .xls or .XLS is read. Another casing such as .Xls,
                // or any other file type, leaves the grid as it was.
                if (f.Extension == ".XLS" || f.Extension == ".xls")
                {
                    connStr = clsCommon.Excel_ConnectionString(newFileName, true);

                    using (OleDbConnection cnn = new OleDbConnection(connStr))
                    {
                        cnn.Open();
                        // The schema table lists the workbook's tables. It only serves to require
                        // at least one, because the query below always reads Sheet1 by name.
                        using (DataTable sheet = cnn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null))
                        {
                            if (sheet != null && sheet.Rows.Count > 0)
                            {
                                intStaffID = 1;

                                using (DataTable data = new DataTable())
                                {
                                    // Because the query names Sheet1, a workbook without a sheet
                                    // of that name fails here. The catch below then ends the load
                                    // and leaves the grid unchanged.
                                    OleDbDataAdapter dataAdapter = new OleDbDataAdapter("Select * from [Sheet1$]", cnn);
                                    // FillSchema first gives data the source's column layout, and
                                    // Fill then loads the rows into it.
                                    dataAdapter.FillSchema(data, SchemaType.Source);
                                    dataAdapter.Fill(data);
                                    foreach (DataRow dataRow in data.Rows)
                                    {
                                        DataRow toInsert = dt.NewRow();

                                        toInsert = dt.NewRow();
                                        toInsert["no"] = intStaffID;
                                        // Cells are looked up by exact header text. A missing
                                        // header throws an ArgumentException, which aborts the
                                        // whole load before anything is bound.
                                        toInsert["reportname"] = dataRow["Template Name"].ToString();
                                        // A blank Start Run stays an empty string; any other text
                                        // is converted by clsCommon.ToDate.
                                        toInsert["startrun"] = dataRow["Start Run"].ToString() != string.Empty ? clsCommon.ToDate(dataRow["Start Run"].ToString()) : string.Empty;
                                        toInsert["description"] = dataRow["Description"].ToString();
                                        toInsert["every"] = dataRow["Every"].ToString();
                                        // The data column is filled from the sheet's Date header.
                                        toInsert["data"] = dataRow["Date"].ToString();
                                        toInsert["email"] = dataRow["Email"].ToString();
                                        toInsert["reportformat"] = dataRow["Report Format"].ToString();
                                        toInsert["exportlanguage"] = dataRow["Report Language"].ToString();
                                        toInsert["enable"] = dataRow["Active"].ToString();
                                        toInsert["emailselecteduser"] = dataRow["Email Selected User"].ToString();

                                        // The hour cell is parsed with ToDateTime and reformatted
                                        // without seconds, while a blank cell stays empty.
                                        toInsert["runtime"] = dataRow["Hour (24 hr format)"].ToString() != string.Empty ? clsCommon.ToTimeFormat_NoSeconds(clsCommon.ToDateTime(dataRow["Hour (24 hr format)"].ToString())) : string.Empty;


                                        dt.Rows.Add(toInsert);
                                        // For example, a sheet of three rows gives no values 1, 2
                                        // and 3.
                                        intStaffID++;
                                    }

                                    dtGlobal = data;
                                }

                            }
                        }
                    }
                    // Binding happens only after every row has been mapped, so a failure partway
                    // through leaves the previous source in place. If the workbook lists no
                    // tables, the empty table is bound, which clears the grid.
                    gridControl1.ItemsSource = dt;
                }
            }
            catch { }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The filter and default extension limit the dialog to .xls, the only type the preview
            // handler reads.
            openFileDialog.DefaultExt = ".xls";
            openFileDialog.Filter = "Excel Documents (.xls)|*.xls";

            // Display OpenFileDialog by calling ShowDialog method
            Nullable<bool> result = openFileDialog.ShowDialog();

            // Get the selected file name and display in a TextBox
            if (result == true)
            {
                // The chosen path goes into the editor, whose value-change handler then loads the
                // preview.
                txtFileName.Text = openFileDialog.FileName;
            }
        }
    }
}

/*
 * Exports attendance data from a two-tab window: the first tab builds a details table row by row
 * from fetched attendance data, and the second builds a summary table user by user. On the export
 * click, the method for the selected tab checks the template, the selected users and the dates,
 * and copies the template's first database row into an ExportAttnOptions. A BackgroundWorker then
 * fills a DataTable off the UI thread and reports progress to barProgressUser. Its completion
 * handler runs on the UI thread: it sorts the table, binds it to the panel's second grid and
 * writes it out through ODBC, a delimited text writer, Excel automation or the DevExpress grid
 * exporter, chosen by template fields and the file extension. The window stays disabled from the
 * start of the export until that handler finishes, or until a synchronous exception is caught in
 * the click handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Data;
using System.IO;
using DevExpress.Xpf.Grid;
using System.ComponentModel;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using System.Reflection;
using DevExpress.Xpf.Core.Native;
using AppLib.lib;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Diagnostics;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winExport.xaml
    /// </summary>
    public partial class winExport : DXWindow
    {
        /// <summary>
        /// Panel hosted in the first tab (stackPanel1). Its gridControl1 supplies the selected
        /// users, its date controls supply the range, and its gridControl2 receives the finished
        /// details table.
        /// </summary>
        pnlExportUser pnlExportUserDetails;
        /// <summary>
        /// Panel hosted in the second tab (stackPanel2), used the same way for the summary export.
        /// </summary>
        pnlExportUser pnlExportUserSummary;
        /// <summary>
        /// Set once in the constructor from SystemSettings.CSVFormat: 0 gives "CSV", any other
        /// value gives "Excel".
        /// </summary>
        private string _ColHeader;
        #region Initializer

        /// <summary>
        /// Initialize the winExport window
        /// </summary>
        public winExport()
        {
            // InitializeComponent must run first so the generated controls (tabs, buttons, stack
            // panels, progress bar) exist before InitText and the panel setup touch them.
            InitializeComponent();
            FunctionLib.InitWindow(this);

            // Bindings in the window's XAML resolve against the main window instance rather than
            // against this window.
            DataContext = MainWindow.objMainWindow;

            // This value is read once, when the window is created. It is not used as the field
            // separator of exportToCSVFileSummary.
            this._ColHeader = SystemSettings.CSVFormat == 0 ? "CSV" : "Excel";

            // Captions are set once here, so they follow the language active when the window
            // opens.
            InitText();

            // Two separate panel instances are needed because each tab keeps its own template,
            // user selection, date choice and result grid.
            pnlExportUserDetails = new pnlExportUser(clsFuncs.MIL(206501));
            pnlExportUserSummary = new pnlExportUser(clsFuncs.MIL(206502));

            // Checking chkDate on both panels makes the preset date choice (cboDate through
            // Function.DateTime_Select) the starting mode instead of the start and end pickers.
            pnlExportUserDetails.chkDate.IsChecked = true;
            pnlExportUserSummary.chkDate.IsChecked = true;

            // The panels are added to the XAML stack panels in code, so the tab contents exist
            // only after this constructor has run.
            stackPanel1.Children.Add(pnlExportUserDetails);
            stackPanel2.Children.Add(pnlExportUserSummary);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Fills the window title, both tab headers and both button captions from
        /// PopulateMultilangual keys. Tab headers go through FunctionLib.GetTabHeader rather than
        /// taking the plain string.
        /// </summary>
        private void InitText()
        {
            this.Title = clsFuncs.PopulateMultilangual(206632);
            dXTabItem1.Header = FunctionLib.GetTabHeader(clsFuncs.PopulateMultilangual(206646));
            dXTabItem2.Header = FunctionLib.GetTabHeader(clsFuncs.PopulateMultilangual(206662));
            btnExport.Content = clsFuncs.PopulateMultilangual(206663);
            btnClose.Content = clsFuncs.PopulateMultilangual(206665);
        }


        /// <summary>
        /// Sets IsEnabled on the whole window, so every child control, both buttons included, is
        /// disabled or enabled together. The export methods call it with false before starting a
        /// worker and with true when it finishes or fails.
        /// </summary>
        private void EnableAllControl(bool visible)
        {
            this.IsEnabled = visible;
        }
        #endregion

        #region Buttons Click
        /// <summary>
        /// Handles the click event trigger from btnExport
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // When MainWindow.IsServerConfigurationChange returns true, the click does nothing and
            // no export starts.
            if (MainWindow.IsServerConfigurationChange())
                return;

            // This catch only sees exceptions raised synchronously: validation, template loading,
            // grid column generation and worker setup. Exceptions inside DoWork arrive later in
            // RunWorkerCompleted as args.Error, and completion-handler errors are caught there.
            try
            {
                // Tab index 0 runs the details export and index 1 the summary export. Any other
                // index falls through and nothing happens.
                switch (dXTabControl1.SelectedIndex)
                {
                    case 0:
                        ExportDetails();
                        break;
                    case 1:
                        ExportSummary();
                        break;

                }
            }
            catch (Exception ex)
            {
                // Logged with the same module and message keys used by the worker completion
                // handlers, so every export failure lands under one log entry type.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(206666), clsFuncs.MIL(206690), ex.ToString());
                
                // Restores the cursor and re-enables the window, which ExportDetails or
                // ExportSummary may already have disabled before the exception was thrown.
                this.Cursor = Cursors.Arrow;
                EnableAllControl(true);
            }
        }

        /// <summary>
        /// Handles the click event trigger from btnClose
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window. Because the window is disabled while an export runs, this button
            // can only be used between exports.
            Close();
        }
        #endregion

        #region Export

        /// <summary>
        /// Validates the inputs, loads the details template and then runs the export in two phases.
        /// DoWork fetches the lookup tables and the attendance rows and passes each attendance row
        /// to Function.ExportAttnDetails_ProcessRow, which adds to dtExport. RunWorkerCompleted
        /// then sorts dtExport, binds it to gridControl2 and writes the output. dtExport is shared
        /// by both phases; the UI leaves it alone meanwhile because the window is disabled.
        /// </summary>
        private void ExportDetails()
        {
            // The template combo's text is trimmed, so a blank or whitespace-only entry counts as
            // no template and only shows a message.
            if (String.IsNullOrEmpty(pnlExportUserDetails.cboTemplate.Text.Trim()))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(206709), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Only the rows selected in gridControl1 are exported. An empty selection stops the
            // export with a message, before the cursor or window state changes.
            DataTable dt = this.pnlExportUserDetails.gridControl1.GetSelectedRowsDataTable();
            

            if (dt.Rows.Count == 0)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(214191), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // The start-after-end check runs only when chkDateRange is checked, while the choice
            // between preset and picker dates below follows chkDate.
            if (this.pnlExportUserDetails.chkDateRange.IsChecked == true)
            {
                if (this.pnlExportUserDetails.datStart.DateTime > this.pnlExportUserDetails.datEnd.DateTime)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(214248), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            
            // From here on, every path must restore the cursor and call EnableAllControl(true):
            // the completion handler does so, and so does the click handler's catch for
            // synchronous errors.
            this.Cursor = Cursors.Wait;
            EnableAllControl(false);


            // Collects the template settings that are passed to the fetch, process and write
            // steps. If the template query returns null or no rows, the object keeps whatever
            // values its constructor gives it.
            ExportAttnOptions objExportOptions = new ExportAttnOptions();

            // Stays empty unless the selected row count differs from the total user count. It is
            // handed as is to every fetch call that takes a user list.
            string allUserID = string.Empty;


            string align = string.Empty;
            // Both dates are placeholders: DateTime_Select overwrites them through ref from the
            // preset text, or the pickers' values replace them.
            DateTime dTimeStart = DateTime.Now;
            DateTime dTimeEnd = DateTime.Now;

            if (this.pnlExportUserDetails.chkDate.IsChecked == true)
            {
                Function.DateTime_Select(this.pnlExportUserDetails.cboDate.EditValue.ToString(), ref dTimeStart, ref dTimeEnd);
            }
            else
            {
                dTimeStart = this.pnlExportUserDetails.datStart.DateTime;
                dTimeEnd = this.pnlExportUserDetails.datEnd.DateTime;
            }

            // Only the first row of the template result is read. The table is disposed when this
            // block ends, after every needed value has been copied out as a string.
            using (DataTable dtTemplate = clsSQL.ExportAttn_Details_Get(this.pnlExportUserDetails.cboTemplate.EditValue.ToString()))
            {
                if (dtTemplate != null && dtTemplate.Rows.Count > 0)
                {
                    objExportOptions.SelectedFields = dtTemplate.Rows[0]["Selected_fields"].ToString();
                    objExportOptions.ExportPath = dtTemplate.Rows[0]["Export_path"].ToString();
                    objExportOptions.Delimited = dtTemplate.Rows[0]["Delimited"].ToString();
                    objExportOptions.Hundredth = dtTemplate.Rows[0]["Hundredth"].ToString();
                    objExportOptions.Append = dtTemplate.Rows[0]["Append_"].ToString();
                    objExportOptions.JobCosting = dtTemplate.Rows[0]["Job_Costing"].ToString();
                    align = dtTemplate.Rows[0]["Align"].ToString();
                    objExportOptions.TerminalID = dtTemplate.Rows[0]["Terminal_ID"].ToString();
                    objExportOptions.Separated = clsFuncs.export_separated(dtTemplate.Rows[0]["Separated"].ToString());
                    objExportOptions.SplitTerminalID = dtTemplate.Rows[0]["Split_Terminal_ID"].ToString();
                    objExportOptions.MDB = dtTemplate.Rows[0]["Access_91"].ToString();
                    objExportOptions.ODBC_Username = dtTemplate.Rows[0]["ODBC_Username"].ToString();
                    objExportOptions.ODBC_Password = dtTemplate.Rows[0]["ODBC_Password"].ToString();
                    objExportOptions.ODBC_Table = dtTemplate.Rows[0]["ODBC_Table"].ToString();
                    objExportOptions.HourFormat = dtTemplate.Rows[0]["HourFormat"].ToString();
                    objExportOptions.TerminalIDLength = dtTemplate.Rows[0]["Terminal_ID_Length"].ToString();
                    objExportOptions.ColumnHeader = dtTemplate.Rows[0]["ColumnHeader"].ToString();
                    objExportOptions.DateFormat = dtTemplate.Rows[0]["DateFormat"].ToString();
                    // HourLength is filled from the ExtraClientFields column. exportToXlsFile
                    // compares it to a MIL value to decide whether more columns get Excel text
                    // format.
                    objExportOptions.HourLength = dtTemplate.Rows[0]["ExtraClientFields"].ToString();
                    objExportOptions.GroupBy = dtTemplate.Rows[0]["GroupBy"].ToString();
                }
            }

            // to split 
            string[] field = objExportOptions.SelectedFields.Split(',');
            // The extension is the text after the last dot of the last backslash-separated
            // segment. For "C:\out\attn.csv" the segments end in "attn.csv", which splits into
            // "attn" and "csv", so the extension is "csv". A name with no dot yields the whole
            // file name.
            string[] file = objExportOptions.ExportPath.Split('\\');
            string[] extensionName = file[file.Length - 1].Split('.');
            // Parsed as (Delimited == value) == true, so the separator from the template's
            // Separated column is used only when Delimited equals that MIL value. Otherwise fields
            // are written with nothing between them.
            string separator = objExportOptions.Delimited == clsFuncs.MIL(208762) == true ?
                objExportOptions.Separated : string.Empty;
            // Pad widths for the two ID columns of the text export. They stay 0, which leaves
            // values unpadded, unless SelectedFields names them.
            int sUserIDLength = 0;
            int sEmployeeIDLength = 0;
            // SelectedFields is a comma list whose entries may carry a width after a colon. An
            // entry "K:8" whose first part matches the MIL key sets the width to 8 through ToInt.
            // A matching entry must have a part after the colon, because f[1] is read.
            foreach (var item in field)
            {
                string[] f = item.Split(':');
                if (f[0] == clsFuncs.MIL(214514))
                {
                    sUserIDLength = f[1].ToInt();
                }
                if (f[0] == clsFuncs.MIL(214515))
                {
                    sEmployeeIDLength = f[1].ToInt();
                }
            }

            // allUserID is built only when the selected row count differs from User_GetTotalCount.
            // With 120 users and all 120 selected it stays empty; with 5 selected it becomes the
            // list from gridRowsToCommaSeparatedString.
            if (!clsSQL.User_GetTotalCount().Equals(dt.Rows.Count))
                allUserID = gridRowsToCommaSeparatedString(dt);

            // The grid's columns are generated from the same SelectedFields, SplitTerminalID and
            // TerminalID as the empty dtExport on the next line, so that later binding dtExport to
            // gridControl2 lines up with the generated columns.
            Function.ExportAttnDetails_GenerateReportDetailsGridControl(this.pnlExportUserDetails.gridControl2,
                objExportOptions.SelectedFields, objExportOptions.SplitTerminalID, objExportOptions.TerminalID);
            var dtExport = Function.Attendance_GenerateReportDetailsDataTable(objExportOptions.SelectedFields,
                objExportOptions.SplitTerminalID, objExportOptions.TerminalID);

            // Passed as null: each progress helper creates its own delegate, so this variable
            // stays null throughout.
            UpdateProgressBarDelegate updatePbDelegate = null;

            // set up for progressBar
            UpdateProgressBarValue(updatePbDelegate, 0);
            // The bar is shown at 0 before the worker starts. Its maximum is set from inside
            // DoWork once the number of attendance rows is known.
            this.barProgressUser.Visibility = Visibility.Visible;

            winExport winscope = this;
            using (BackgroundWorker worker = new BackgroundWorker())
            {
                // Runs on a thread-pool thread. All six lookup tables are fetched and disposed
                // inside this block. UpdateProgressBarMaximum marshals to the UI thread through
                // the Dispatcher, because the bar cannot be touched from here.
                worker.DoWork += delegate (object sender, DoWorkEventArgs args)
                {
                    using (DataTable dtUser = Function.AttnDetails_GetUser(objExportOptions.SelectedFields, allUserID))
                    using (DataTable dtUserInfo = Function.AttnDetails_GetUserInfo(objExportOptions.SelectedFields, allUserID))
                    using (DataTable dtDept = Function.AttnDetails_GetDepartment(objExportOptions.SelectedFields))
                    using (DataTable dtWorkCode = Function.AttnDetails_GetWorkCode(objExportOptions.SelectedFields))
                    using (DataTable dtLeaveType = Function.AttnDetails_GetLeaveType(objExportOptions.SelectedFields))
                    using (DataTable dtAttn = Function.AttnDetails_GetAttendance(objExportOptions, allUserID, dTimeStart, dTimeEnd))
                    {
                        //update UpdateProgressBarMaximum
                        UpdateProgressBarMaximum(updatePbDelegate, dtAttn.Rows.Count);

                        // Filled only when JobCosting equals its MIL value. Otherwise the row
                        // processor receives this empty table, as it does dtWithOutClock,
                        // dtTerminalID and dtUsersCapFace when their conditions are not met.
                        DataTable dtWorkDone = new DataTable();

                        DataTable dtWithOutClock = new DataTable();
                        DataTable dtTerminalID = new DataTable();
                        DataTable dtUsersCapFace = new DataTable();

                        // Job Code 
                        if ((objExportOptions.SelectedFields.Contains(clsFuncs.MIL(214531)))
                            || (objExportOptions.SelectedFields.Contains(clsFuncs.MIL(214532)))
                            || objExportOptions.JobCosting == clsFuncs.MIL(213702))
                        {
                            // Calc_WorkDone returns one table and fills dtUsersCapFace through
                            // ref. It runs when SelectedFields contains either MIL key or
                            // JobCosting matches, so one field is enough to trigger it.
                            dtWithOutClock = clsFuncs.Calc_WorkDone(dtAttn, ref dtUsersCapFace);
                        }

                        if (objExportOptions.JobCosting == clsFuncs.MIL(213703))
                        {
                            // Fetched with the same user list and date range as the attendance
                            // rows.
                            dtWorkDone = Function.ExportAttn_Details_JobCost(allUserID, dTimeStart, dTimeEnd, objExportOptions.SelectedFields);
                        }
                        if (objExportOptions.TerminalID == clsFuncs.MIL(187705) ||
                            objExportOptions.TerminalID == clsFuncs.MIL(187704))
                        {
                            // Terminal data is fetched for either of two TerminalID values and
                            // left empty for anything else.
                            dtTerminalID = Function.ExportAttn_Details_TerminalID(allUserID, dTimeStart, dTimeEnd);
                        }

                        // Progress is reported as rows done, not as a percentage: ReportProgress(i
                        // + 1) against a maximum of dtAttn.Rows.Count. With 400 rows, the bar
                        // stands at 400 of 400 after the last row.
                        for (int i = 0; i < dtAttn.Rows.Count; i++)
                        {
                            Function.ExportAttnDetails_ProcessRow(dtExport, dtAttn.Rows[i], dtWithOutClock, dtUsersCapFace, dtWorkDone,
                                dtTerminalID, dtUser, dtUserInfo, dtWorkCode, dtLeaveType, dtDept, objExportOptions);

                            //set progress bar
                            worker.ReportProgress(i + 1);
                        }
                    }
                };

                // ReportProgress runs on the UI thread because the worker was created there.
                // ReportProgress calls in DoWork need WorkerReportsProgress, which is set below
                // before RunWorkerAsync.
                worker.ProgressChanged += winscope.ReportProgress;

                // RunWorkerCompleted runs on the UI thread, so the grid and the message boxes can
                // be used directly. A failure inside DoWork is logged and nothing is exported.
                worker.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs args)
                {
                    // With a DoWork error, dtExport is neither bound nor written, and the handler
                    // returns after restoring the bar, cursor and window.
                    if (args.Error != null)
                    {
                        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(206666), clsFuncs.MIL(206690), args.Error.ToString());
                        this.barProgressUser.Visibility = Visibility.Collapsed;
                        this.Cursor = Cursors.Arrow;
                        EnableAllControl(true);
                        return;
                    }
                    #region Group Attandance
                    // The sort key set depends on GroupBy and on which columns SelectedFields put
                    // into dtExport. When none of the tested columns exist, Sort stays unset and
                    // rows keep insertion order.
                    if (objExportOptions.GroupBy == clsFuncs.MIL(206865))
                    {
                        if (dtExport.Columns.Contains(clsFuncs.MIL(206871)))
                        {
                            // When both of the first two tested columns exist, the five-key sort
                            // with the first MIL key leads; otherwise the alternative five-key
                            // sort is used.
                            if (dtExport.Columns.Contains(clsFuncs.MIL(206883)))
                                dtExport.DefaultView.Sort = string.Format("{0},{1},{2},{3},{4}", clsFuncs.MIL(206883), clsFuncs.MIL(206899), clsFuncs.MIL(206914), clsFuncs.MIL(206933), clsFuncs.MIL(214750));
                            else
                                dtExport.DefaultView.Sort = string.Format("{0},{1},{2},{3},{4}", clsFuncs.MIL(206959), clsFuncs.MIL(206983), clsFuncs.MIL(206989), clsFuncs.MIL(207012), clsFuncs.MIL(214754));
                        }
                        else if (dtExport.Columns.Contains(clsFuncs.MIL(207034)))
                            dtExport.DefaultView.Sort = string.Format("{0},{1},{2},{3}", clsFuncs.MIL(207050), clsFuncs.MIL(207082), clsFuncs.MIL(207088), clsFuncs.MIL(214758));
                        else if (dtExport.Columns.Contains(clsFuncs.MIL(207098)))
                            dtExport.DefaultView.Sort = string.Format("{0},{1},{2},{3}", clsFuncs.MIL(207114), clsFuncs.MIL(207122), clsFuncs.MIL(207128), clsFuncs.MIL(214762));
                    }
                    else
                    {
                        // Without the group option, the first matching column of three decides
                        // between one five-key and two four-key sorts.
                        if (dtExport.Columns.Contains(clsFuncs.MIL(207202)))
                            dtExport.DefaultView.Sort = string.Format("{0},{1},{2},{3},{4}", clsFuncs.MIL(207202), clsFuncs.MIL(207218), clsFuncs.MIL(207225), clsFuncs.MIL(207241), clsFuncs.MIL(214770));
                        else if (dtExport.Columns.Contains(clsFuncs.MIL(207259)))
                            dtExport.DefaultView.Sort = string.Format("{0},{1},{2},{3}", clsFuncs.MIL(207275), clsFuncs.MIL(207323), clsFuncs.MIL(207334), clsFuncs.MIL(214774));
                        else if (dtExport.Columns.Contains(clsFuncs.MIL(207354)))
                            dtExport.DefaultView.Sort = string.Format("{0},{1},{2},{3}", clsFuncs.MIL(207370), clsFuncs.MIL(207378), clsFuncs.MIL(207387), clsFuncs.MIL(214778));
                    }
                    #endregion

                    // DefaultView.Sort only orders the view. ToTable copies the rows in that order
                    // into a new table, which the writers need because they iterate Rows directly.
                    // The unsorted table is replaced.
                    dtExport = dtExport.DefaultView.ToTable();

                    // Binding comes before any export, because the DevExpress fallback below
                    // prints from this grid's view, not from dtExport. CommitEditing ends any
                    // pending cell edit so the view reflects the bound data.
                    this.pnlExportUserDetails.gridControl2.ItemsSource = dtExport;
                    this.pnlExportUserDetails.gridControl2.View.CommitEditing();

                    // Used only by the Xls and Xlsx fallbacks taken when
                    // FunctionLib.IsMicrosoftOfficeExcel returns false.
                    PrintableControlLink link = new PrintableControlLink((TableView)this.pnlExportUserDetails.gridControl2.View);

                    try
                    {
                    // When MDB differs from the MIL value, the whole export goes through ODBC and
                    // the file extension is ignored. The extension branch handles four values; any
                    // other extension writes nothing here, yet the success handling below still
                    // runs.
                    if (!objExportOptions.MDB.Equals(clsFuncs.MIL(214782)))
                    {
                        this.exportCSVToAccessODBC(dtExport, objExportOptions);
                    }
                    else
                    {
                        // Both the first and the third extension value go to a text writer: the
                        // first to the padded, aligned details writer, the third to the plain
                        // summary writer.
                        string extension = extensionName[extensionName.Length - 1];
                        if (extension == clsFuncs.MIL(207397))
                        {
                            this.exportToCSVFileDetial(dtExport, objExportOptions, separator, align, sUserIDLength, sEmployeeIDLength);
                        }
                        else if (extension == clsFuncs.MIL(207401))
                        {
                            // With Excel present, the file is written through Excel automation;
                            // otherwise the grid view is exported through DevExpress with a fixed
                            // sheet name. The boolean picks Xls (false) or Xlsx (true).
                            if (FunctionLib.IsMicrosoftOfficeExcel())
                            {
                                this.exportToXlsFile(dtExport, objExportOptions, false);
                            }
                            else
                            {
                                link.ExportToXls(objExportOptions.ExportPath ?? "", new XlsExportOptions
                                {
                                    SheetName = clsFuncs.MIL(214789)
                                });
                            }
                        }
                        else if (extension == clsFuncs.MIL(207405))
                        {
                            this.exportToCSVFileSummary(dtExport, objExportOptions, separator);
                        }
                        else if (extension == clsFuncs.MIL(207436))
                        {
                            if (FunctionLib.IsMicrosoftOfficeExcel())
                            {
                                this.exportToXlsFile(dtExport, objExportOptions, true);
                            }
                            else
                            {
                                link.ExportToXlsx(objExportOptions.ExportPath ?? "", new XlsxExportOptions
                                {
                                    SheetName = clsFuncs.MIL(214805)
                                });
                            }
                        }
                    }

                    // The result message follows the same MDB test as the ODBC branch. When the
                    // text equals the MIL value, the user is asked Yes/No/Cancel, and Yes hands
                    // ExportPath to Process.Start so the file opens with its associated program.
                    this.barProgressUser.Visibility = Visibility.Collapsed;
                    if (!objExportOptions.MDB.Equals(clsFuncs.MIL(214821)))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(20748), MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(207457), SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                        {
                            Process.Start(objExportOptions.ExportPath ?? "");
                        }
                    }
                    }
                    catch (Exception ex)
                    {
                        // Write errors end up here after exportToXlsFile has already logged and
                        // rethrown them, so the error is logged again. The cursor and window are
                        // still restored below.
                        this.barProgressUser.Visibility = Visibility.Collapsed;
                        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(206666), clsFuncs.MIL(206690), ex.ToString());
                    }
                    // The cursor and the window are re-enabled at the end of this handler. An
                    // exception above is logged before that.
                    this.Cursor = Cursors.Arrow;
                    EnableAllControl(true);
                };

                //report progress
                worker.WorkerReportsProgress = true;

                //run the work thread
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Follows the same validate, load template, worker, complete and write sequence as
        /// ExportDetails. Differences: the template comes from ExportAttn_Summary_Get, DoWork loops
        /// over users rather than attendance rows, and the sorted copy dtOutput, not dtExport, is
        /// bound and written. dtOutput is passed through
        /// ExportAttnSummary_GenerateReportSummaryDataTable with the leave types only on the
        /// Excel-automation and text paths.
        /// </summary>
        private void ExportSummary()
        {
            // Same rule as the details tab: a template combo left blank or holding only spaces
            // stops the export with a message.
            if (string.IsNullOrEmpty(this.pnlExportUserSummary.cboTemplate.Text.Trim()))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(207468), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Besides deciding whether allUserID is built, the selected row count becomes the
            // progress bar maximum inside DoWork.
            DataTable dtUser = this.pnlExportUserSummary.gridControl1.GetSelectedRowsDataTable();

            if (dtUser.Rows.Count == 0)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(214844), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            if (this.pnlExportUserSummary.chkDateRange.IsChecked == true)
            {
                if (this.pnlExportUserSummary.datStart.DateTime > this.pnlExportUserSummary.datEnd.DateTime)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(214887), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            
            this.Cursor = Cursors.Wait;
            EnableAllControl(false);


            string align = string.Empty;
            // Both stay empty unless the template supplies values; the summary template is read
            // from the Delimited_ column, not Delimited.
            string separator = string.Empty;

            string allUserID = string.Empty;

            DateTime dTimeStart = DateTime.Now;
            DateTime dTimeEnd = DateTime.Now;

            ExportAttnOptions objExportOptions = new ExportAttnOptions();

            // As in the details export, chkDate picks the preset range and otherwise the pickers
            // are used. The order check above follows chkDateRange.
            if (this.pnlExportUserSummary.chkDate.IsChecked == true)
            {
                Function.DateTime_Select(this.pnlExportUserSummary.cboDate.EditValue.ToString(), ref dTimeStart, ref dTimeEnd);
            }
            else
            {
                dTimeStart = this.pnlExportUserSummary.datStart.DateTime;
                dTimeEnd = this.pnlExportUserSummary.datEnd.DateTime;
            }

            // Reads fewer columns than the details template. No terminal, job costing, date
            // format, group or ExtraClientFields values are set here, so those options keep their
            // defaults.
            using (DataTable dtTemplate = clsSQL.ExportAttn_Summary_Get(this.pnlExportUserSummary.cboTemplate.EditValue.ToString()))
            {
                if (dtTemplate != null && dtTemplate.Rows.Count > 0)
                {
                    objExportOptions.SelectedFields = dtTemplate.Rows[0]["Selected_fields"].ToString();
                    objExportOptions.ExportPath = dtTemplate.Rows[0]["Export_path"].ToString();
                    objExportOptions.Delimited = dtTemplate.Rows[0]["Delimited_"].ToString();
                    objExportOptions.Hundredth = dtTemplate.Rows[0]["Hundredth"].ToString();
                    objExportOptions.Append = dtTemplate.Rows[0]["Append_"].ToString();
                    align = dtTemplate.Rows[0]["Align"].ToString();
                    objExportOptions.Separated = clsFuncs.export_separated(dtTemplate.Rows[0]["Separated"].ToString());
                    objExportOptions.LeaveHour = dtTemplate.Rows[0]["LeaveHour"].ToString();
                    objExportOptions.MDB = dtTemplate.Rows[0]["Access_91"].ToString();
                    objExportOptions.ODBC_Username = dtTemplate.Rows[0]["ODBC_Username"].ToString();
                    objExportOptions.ODBC_Password = dtTemplate.Rows[0]["ODBC_Password"].ToString();
                    objExportOptions.ODBC_Table = dtTemplate.Rows[0]["ODBC_Table"].ToString();
                    objExportOptions.HourFormat = dtTemplate.Rows[0]["HourFormat"].ToString();
                    objExportOptions.ColumnHeader = dtTemplate.Rows[0]["ColumnHeader"].ToString();
                }
            }

            // to split 
            string[] field = objExportOptions.SelectedFields.Split(',');
            // Same extension parsing as the details export: the text after the last dot of the
            // last backslash segment.
            string[] file = objExportOptions.ExportPath.Split('\\');
            string[] extensionName = file[file.Length - 1].Split('.');
            // The separator is the template's Separated value only when Delimited equals this MIL
            // value; otherwise it stays empty.
            separator = objExportOptions.Delimited == clsFuncs.MIL(214879) == true ?
                objExportOptions.Separated : string.Empty;
            int sUserIDLength = 0;
            int sEmployeeIDLength = 0;
            // Same width parsing as the details export, with this method's own MIL keys. The
            // widths only reach the text writer chosen by the first extension value.
            foreach (var item in field)
            {
                string[] f = item.Split(':');
                if (f[0] == clsFuncs.MIL(214885))
                {
                    sUserIDLength = f[1].ToInt();
                }
                if (f[0] == clsFuncs.MIL(214886))
                {
                    sEmployeeIDLength = f[1].ToInt();
                }
            }

            // Built only when the selected count differs from the total user count; otherwise the
            // fetches receive an empty list.
            if (!clsSQL.User_GetTotalCount().Equals(dtUser.Rows.Count))
                allUserID = gridRowsToCommaSeparatedString(dtUser);

            // Only the grid columns are generated here; the matching empty table is created in the
            // using statement below.
            Function.ExportAttnSummary_GenerateReportSummaryGridControl(this.pnlExportUserSummary.gridControl2, objExportOptions.SelectedFields);

            UpdateProgressBarDelegate updatePbDelegate = null;

            // set up for progressBar
            UpdateProgressBarValue(updatePbDelegate, 0);
            // Starts the bar at 0 and shows it before the worker starts.
            this.barProgressUser.Visibility = Visibility.Visible;

            winExport winscope = this;

            // dtExport and dtLeave are created on the UI thread and captured by both worker
            // handlers. DoWork fills dtExport; the completion handler sorts and writes it.
            using (DataTable dtExport = Function.Attendance_GenerateReportSummaryDataTable(objExportOptions.SelectedFields))
            //Fetch Leave type
            using (DataTable dtLeave = clsSQL.LeaveType_Get())
            using (BackgroundWorker worker = new BackgroundWorker())
            {
                // user
                worker.DoWork += delegate (object sender, DoWorkEventArgs args)
                {
                    //update UpdateProgressBarMaximum
                    UpdateProgressBarMaximum(updatePbDelegate, dtUser.Rows.Count);

                    // The progress maximum was set from the selected row count, but the loop below
                    // runs over the rows of dtEachUser and reports i + 1 for each.
                    using (DataTable dtEachUser = Function.ExportAttn_Summary_GetUser(allUserID))
                    using (DataTable dtAttn = clsSQL.ExportAttn_Summary_v2(allUserID, dTimeStart, dTimeEnd, false))
                    {
                        #region New Work Done Calc
                        // Calc_WorkDone returns the without-clock table and fills dtWorkDone
                        // through ref. Both are passed to the per-user processor along with the
                        // attendance rows for the whole range.
                        DataTable dtWorkDone = new DataTable();
                        using (DataTable dtWithOutClock = clsFuncs.Calc_WorkDone(dtAttn, ref dtWorkDone))
                        {
                            //Loop for each user
                            for (int i = 0; i < dtEachUser.Rows.Count; i++)
                            {
                                // Each user row adds its summary to dtExport, using the leave
                                // types fetched before the worker started.
                                Function.ExportAttnSummary_ProcessRow_v2(dtEachUser.Rows[i], dtAttn, dtExport, dtLeave, dtWorkDone, dtWithOutClock, objExportOptions);

                                //set progress bar
                                worker.ReportProgress(i + 1);
                            }
                        }
                        #endregion
                    }
                };

                // Progress calls go to the same UI-thread handler as the details export.
                // WorkerReportsProgress is set further down, before RunWorkerAsync.
                worker.ProgressChanged += winscope.ReportProgress;

                // Runs on the UI thread. With a DoWork error it logs, hides the bar, restores the
                // cursor and window, and returns before any sort or write.
                worker.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs args)
                {
                    if (args.Error != null)
                    {
                        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(206666), clsFuncs.MIL(206690), args.Error.ToString());
                        this.barProgressUser.Visibility = Visibility.Collapsed;
                        this.Cursor = Cursors.Arrow;
                        EnableAllControl(true);
                        return;
                    }
                    // One single-key sort chosen by which of two columns exist. With neither, Sort
                    // stays unset and user processing order is kept.
                    if (dtExport.Columns.Contains(clsFuncs.MIL(214896)))
                        dtExport.DefaultView.Sort = clsFuncs.MIL(214907);
                    else if (dtExport.Columns.Contains(clsFuncs.MIL(214956)))
                        dtExport.DefaultView.Sort = clsFuncs.MIL(214967);

                    // A new sorted copy. From here the grid, the text writers and the Excel writer
                    // use dtOutput, while the ODBC branch receives dtExport.
                    DataTable dtOutput = dtExport.DefaultView.ToTable();


                    // Bound before the fallback exports, which print from this grid's view.
                    this.pnlExportUserSummary.gridControl2.ItemsSource = dtOutput;
                    this.pnlExportUserSummary.gridControl2.View.CommitEditing();

                    PrintableControlLink link = new PrintableControlLink((TableView)this.pnlExportUserSummary.gridControl2.View);

                    try
                    {
                    // As in the details export, an MDB value other than the MIL value sends the
                    // table through ODBC and skips the extension choice.
                    if (!objExportOptions.MDB.Equals(clsFuncs.MIL(214975)))
                    {
                        this.exportCSVToAccessODBC(dtExport, objExportOptions);
                    }
                    else
                    {
                        string extension = extensionName[extensionName.Length - 1];
                        // Each file branch except the DevExpress fallbacks first runs
                        // ExportAttnSummary_GenerateReportSummaryDataTable on dtOutput. This
                        // happens after dtOutput is already bound to the grid.
                        if (extension == clsFuncs.MIL(214982))
                        {
                            Function.ExportAttnSummary_GenerateReportSummaryDataTable(dtOutput, dtLeave);
                            this.exportToCSVFileDetial(dtOutput, objExportOptions, separator, align, sUserIDLength,
                                sEmployeeIDLength);
                        }
                        else if (extension == clsFuncs.MIL(214987))
                        {
                            // Excel automation when Excel is detected, otherwise the DevExpress
                            // Xls export of the grid view with a fixed sheet name.
                            if (FunctionLib.IsMicrosoftOfficeExcel())
                            {
                                Function.ExportAttnSummary_GenerateReportSummaryDataTable(dtOutput, dtLeave);
                                this.exportToXlsFile(dtOutput, objExportOptions, false);
                            }
                            else
                            {
                                link.ExportToXls(objExportOptions.ExportPath ?? "", new XlsExportOptions
                                {
                                    SheetName = clsFuncs.MIL(215011)
                                });
                            }
                        }
                        else if (extension == clsFuncs.MIL(215018))
                        {
                            // The third extension value uses the plain summary writer with the
                            // template separator and no padding.
                            Function.ExportAttnSummary_GenerateReportSummaryDataTable(dtOutput, dtLeave);
                            this.exportToCSVFileSummary(dtOutput, objExportOptions, separator);
                        }
                        else if (extension == clsFuncs.MIL(215025))
                        {
                            if (FunctionLib.IsMicrosoftOfficeExcel())
                            {
                                Function.ExportAttnSummary_GenerateReportSummaryDataTable(dtOutput, dtLeave);
                                this.exportToXlsFile(dtOutput, objExportOptions, true);
                            }
                            else
                            {
                                link.ExportToXlsx(objExportOptions.ExportPath ?? "", new XlsxExportOptions
                                {
                                    SheetName = clsFuncs.MIL(215056)
                                });
                            }
                        }
                    }

                    // The message or the offer to open the file follows the same MDB test used for
                    // the ODBC choice.
                    this.barProgressUser.Visibility = Visibility.Collapsed;
                    if (!objExportOptions.MDB.Equals(clsFuncs.MIL(215070)))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(213225), MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(217763), SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                        {
                            Process.Start(objExportOptions.ExportPath ?? "");
                        }
                    }
                    }
                    catch (Exception ex)
                    {
                        this.barProgressUser.Visibility = Visibility.Collapsed;
                        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(206666), clsFuncs.MIL(206690), ex.ToString());
                    }
                    // Runs after a successful write and after a caught write error alike, so the
                    // window always comes back once the worker has finished.
                    this.Cursor = Cursors.Arrow;
                    EnableAllControl(true);
                };

                //report progress
                worker.WorkerReportsProgress = true;

                //run the work thread
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Writes dgvEx as delimited text. Each header and cell goes through string.Format with the
        /// format string allowedPattern + align + place, so the template's Align value sits inside
        /// the format string. Values in the two ID columns are trimmed and left-padded to the
        /// widths parsed from SelectedFields. The table is changed in place: two columns are
        /// removed before writing.
        /// </summary>
        private void exportToCSVFileDetial(DataTable dgvEx, ExportAttnOptions objExportOptions, string separator, string align,
            int sUserIDLength, int sEmployeeIDLength)
        {
            // Both parts come from MIL and are joined around align for every value written.
            string allowedPattern = clsFuncs.MIL(215079), place = clsFuncs.MIL(215082);

            string[] exportPath = objExportOptions.ExportPath.Split('\\');
            string fileName = exportPath[exportPath.Length - 1];
            // filePath is ExportPath with the file name, preceded by the MIL value, cut out.
            // Replace removes every occurrence of that text, not just the last one.
            string filePath = objExportOptions.ExportPath.Replace(clsFuncs.MIL(215087) + fileName, "");

            // An empty Align falls back to the MIL default, so the format string always holds an
            // align part.
            align = align == string.Empty ? clsFuncs.MIL(215103) : align;
            // The target folder is created when missing, so a template pointing at a new folder
            // still works.
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }

            // Columns are dropped only when the table has rows. The removal changes the caller's
            // table, not a copy.
            if (dgvEx.Rows.Count > 0)
            {
                if (dgvEx.Columns.Contains(clsFuncs.MIL(215093)))
                {
                    dgvEx.Columns.Remove(clsFuncs.MIL(215105));
                }
                if (dgvEx.Columns.Contains(clsFuncs.MIL(215129)))
                {
                    dgvEx.Columns.Remove(clsFuncs.MIL(215159));
                }
            }

            // When Append equals the MIL value, File.CreateText truncates any existing file and
            // the header is written again. Otherwise the file is created only when missing and
            // appended to when it exists.
            if (objExportOptions.Append == clsFuncs.MIL(215189))
            {
                using (var file = File.CreateText(objExportOptions.ExportPath))
                {
                    // The header row is written only when ColumnHeader matches. Each name comes
                    // from Attendance_ExportAttnDetails_ReturnColName_Text with SelectedFields and
                    // the column name.
                    if (objExportOptions.ColumnHeader == clsFuncs.MIL(215195))
                    {
                        bool isFirst = true;
                        for (int j = 0; j < dgvEx.Columns.Count; j++)
                        {
                            if (isFirst == false)
                                file.Write(separator);
                            file.Write(string.Format(allowedPattern + align + place,
                                Function.Attendance_ExportAttnDetails_ReturnColName_Text(objExportOptions.SelectedFields,
                                    dgvEx.Columns[j].ColumnName)));
                            isFirst = false;
                        }
                        file.WriteLine();
                    }

                    // isFirst puts the separator before every value but the first. For values a,
                    // b, c and separator ";" the line is a;b;c, with each value formatted by the
                    // pattern before writing.
                    foreach (DataRow dr in dgvEx.Rows)
                    {
                        bool isFirst = true;
                        foreach (DataColumn col in dgvEx.Columns)
                        {
                            if (isFirst == false)
                                file.Write(separator);
                            // PadLeft only pads: "42" with width 6 becomes four spaces then "42",
                            // while width 0 or a value already as long as the width leaves the
                            // trimmed text unchanged.
                            if (col.ColumnName == clsFuncs.MIL(215201))
                                file.Write(string.Format(allowedPattern + align + place, dr[col].ToString().Trim().PadLeft(sUserIDLength, ' ')));
                            else if (col.ColumnName == clsFuncs.MIL(215207))
                                file.Write(string.Format(allowedPattern + align + place, dr[col].ToString().Trim().PadLeft(sEmployeeIDLength, ' ')));
                            else
                                file.Write(string.Format(allowedPattern + align + place, dr[col].ToString()));
                            isFirst = false;
                        }
                        file.WriteLine();
                    }
                }
            }
            else
            {
                // A missing file is created, with the header when ColumnHeader matches, exactly as
                // in the overwrite branch.
                if (!File.Exists(objExportOptions.ExportPath))
                {
                    using (var file = File.CreateText(objExportOptions.ExportPath))
                    {
                        if (objExportOptions.ColumnHeader == clsFuncs.MIL(215213))
                        {
                            bool isFirst = true;
                            for (int j = 0; j < dgvEx.Columns.Count; j++)
                            {
                                if (isFirst == false)
                                    file.Write(separator);
                                file.Write(string.Format(allowedPattern + align + place,
                                    Function.Attendance_ExportAttnDetails_ReturnColName_Text(objExportOptions.SelectedFields,
                                    dgvEx.Columns[j].ColumnName)));
                                isFirst = false;
                            }
                            file.WriteLine();
                        }

                        foreach (DataRow dr in dgvEx.Rows)
                        {
                            bool isFirst = true;
                            foreach (DataColumn col in dgvEx.Columns)
                            {
                                if (isFirst == false)
                                    file.Write(separator);
                                if (col.ColumnName == clsFuncs.MIL(215226))
                                    file.Write(string.Format(allowedPattern + align + place, dr[col].ToString().Trim().PadLeft(sUserIDLength, ' ')));
                                else if (col.ColumnName == clsFuncs.MIL(215232))
                                    file.Write(string.Format(allowedPattern + align + place, dr[col].ToString().Trim().PadLeft(sEmployeeIDLength, ' ')));
                                else
                                    file.Write(string.Format(allowedPattern + align + place, dr[col].ToString()));
                                isFirst = false;
                            }
                            file.WriteLine();
                        }
                    }
                }
                else
                {
                    // An existing file receives only data rows, with no header, so repeated
                    // exports accumulate under the header written when the file was first created.
                    using (StreamWriter file = File.AppendText(objExportOptions.ExportPath))
                    {
                        foreach (DataRow dr in dgvEx.Rows)
                        {
                            bool isFirst = true;
                            foreach (DataColumn col in dgvEx.Columns)
                            {
                                if (isFirst == false)
                                    file.Write(separator);
                                if (col.ColumnName == clsFuncs.MIL(215246))
                                    file.Write(string.Format(allowedPattern + align + place, dr[col].ToString().Trim().PadLeft(sUserIDLength, ' ')));
                                else if (col.ColumnName == clsFuncs.MIL(215263))
                                    file.Write(string.Format(allowedPattern + align + place, dr[col].ToString().Trim().PadLeft(sEmployeeIDLength, ' ')));
                                else
                                    file.Write(string.Format(allowedPattern + align + place, dr[col].ToString()));
                                isFirst = false;
                            }
                            file.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes dgvEx as delimited text without align or padding: each value goes through
        /// string.Format with allowedPattern only. It uses the same folder creation, column removal
        /// and overwrite, create or append rules as exportToCSVFileDetial.
        /// </summary>
        private void exportToCSVFileSummary(DataTable dgvEx, ExportAttnOptions objExportOptions, string separator)
        {
            // A single MIL format string applied to every header and cell.
            string allowedPattern = clsFuncs.MIL(215279);

            string[] exportPath = objExportOptions.ExportPath.Split('\\');
            string fileName = exportPath[exportPath.Length - 1];
            // Same path handling as the details writer: the file name with its MIL prefix is
            // removed to get the folder, which is created when missing.
            string filePath = objExportOptions.ExportPath.Replace(clsFuncs.MIL(215287) + fileName, "");
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }

            if (dgvEx.Rows.Count > 0)
            {
                if (dgvEx.Columns.Contains(clsFuncs.MIL(215293)))
                {
                    dgvEx.Columns.Remove(clsFuncs.MIL(215305));
                }
                if (dgvEx.Columns.Contains(clsFuncs.MIL(215329)))
                {
                    dgvEx.Columns.Remove(clsFuncs.MIL(215359));
                }
            }

            // Matching Append overwrites the file through File.CreateText; otherwise the file is
            // created when missing and appended to, without a header, when it exists.
            if (objExportOptions.Append == clsFuncs.MIL(215389))
            {
                using (var file = File.CreateText(objExportOptions.ExportPath))
                {
                    if (objExportOptions.ColumnHeader == clsFuncs.MIL(215395))
                    {
                        bool isFirst = true;
                        for (int j = 0; j < dgvEx.Columns.Count; j++)
                        {
                            if (isFirst == false)
                                file.Write(separator);

                            // Header text comes from ExportAttn_ReturnColName_Text. When that is
                            // null, empty or whitespace, the name from ExportAttn_ReturnColName is
                            // passed through PopulateMultilangual instead.
                            string headerName = Function.ExportAttn_ReturnColName_Text(dgvEx.Columns[j].ColumnName);
                            headerName = string.IsNullOrWhiteSpace(headerName) ? 
                                clsFuncs.PopulateMultilangual(Function.ExportAttn_ReturnColName(dgvEx.Columns[j].ColumnName)) : headerName;

                            file.Write(string.Format(allowedPattern, headerName));
                            isFirst = false;
                        }
                        file.WriteLine();
                    }

                    foreach (DataRow dr in dgvEx.Rows)
                    {
                        bool isFirst = true;
                        foreach (DataColumn col in dgvEx.Columns)
                        {
                            if (isFirst == false)
                                file.Write(separator);
                            file.Write(string.Format(allowedPattern, dr[col].ToString()));
                            isFirst = false;
                        }
                        file.WriteLine();
                    }
                }
            }
            else
            {
                // Creating a missing file is the only non-overwrite case that writes the header.
                if (!File.Exists(objExportOptions.ExportPath))
                {
                    using (var file = File.CreateText(objExportOptions.ExportPath))
                    {
                        if (objExportOptions.ColumnHeader == clsFuncs.MIL(215401))
                        {
                            bool isFirst = true;
                            for (int j = 0; j < dgvEx.Columns.Count; j++)
                            {
                                if (isFirst == false)
                                    file.Write(separator);

                                string headerName = Function.ExportAttn_ReturnColName_Text(dgvEx.Columns[j].ColumnName);
                                headerName = string.IsNullOrWhiteSpace(headerName) ?
                                    clsFuncs.PopulateMultilangual(Function.ExportAttn_ReturnColName(dgvEx.Columns[j].ColumnName)) : headerName;

                                file.Write(string.Format(allowedPattern, headerName));

                                isFirst = false;
                            }
                            file.WriteLine();
                        }

                        foreach (DataRow dr in dgvEx.Rows)
                        {
                            bool isFirst = true;
                            foreach (DataColumn col in dgvEx.Columns)
                            {
                                if (isFirst == false)
                                    file.Write(separator);
                                file.Write(string.Format(allowedPattern, dr[col].ToString()));
                                isFirst = false;
                            }
                            file.WriteLine();
                        }
                    }
                }
                else
                {
                    // An existing file gets data rows only.
                    using (StreamWriter file = File.AppendText(objExportOptions.ExportPath))
                    {
                        foreach (DataRow dr in dgvEx.Rows)
                        {
                            bool isFirst = true;
                            foreach (DataColumn col in dgvEx.Columns)
                            {
                                if (isFirst == false)
                                    file.Write(separator);
                                file.Write(string.Format(allowedPattern, dr[col].ToString()));
                                isFirst = false;
                            }
                            file.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes dgvEx to exportFilePath with a single MIL format string. There is no Append
        /// option: a missing file is created, with a header when columnHeader matches, and an
        /// existing file is appended to with data rows only.
        /// </summary>
        private void exportToCSVFile(DataTable dgvEx, string exportFilePath, string separator, string columnHeader)
        {
            string allowedPattern = clsFuncs.MIL(215396);

            string[] exportPath = exportFilePath.Split('\\');
            string fileName = exportPath[exportPath.Length - 1];
            // Uses the same MIL prefix key as the details writer to strip the file name from the
            // path before creating the folder.
            string filePath = exportFilePath.Replace(clsFuncs.MIL(215087) + fileName, "");

            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }

            if (dgvEx.Rows.Count > 0)
            {
                if (dgvEx.Columns.Contains(clsFuncs.MIL(215093)))
                {
                    dgvEx.Columns.Remove(clsFuncs.MIL(215105));
                }
                if (dgvEx.Columns.Contains(clsFuncs.MIL(215129)))
                {
                    dgvEx.Columns.Remove(clsFuncs.MIL(215159));
                }
            }

            // Whether the file exists alone decides between writing with a header and appending
            // without one.
            if (!File.Exists(exportFilePath))
            {
                using (var file = File.CreateText(exportFilePath))
                {
                    if (columnHeader == clsFuncs.MIL(215408))
                    {
                        bool isFirst = true;
                        for (int j = 0; j < dgvEx.Columns.Count; j++)
                        {
                            if (isFirst == false)
                                file.Write(separator);

                            string headerName = Function.ExportAttn_ReturnColName_Text(dgvEx.Columns[j].ColumnName);
                            headerName = string.IsNullOrWhiteSpace(headerName) ?
                                clsFuncs.PopulateMultilangual(Function.ExportAttn_ReturnColName(dgvEx.Columns[j].ColumnName)) : headerName;

                            file.Write(string.Format(allowedPattern, headerName));

                            isFirst = false;
                        }
                        file.WriteLine();
                    }

                    foreach (DataRow dr in dgvEx.Rows)
                    {
                        bool isFirst = true;
                        foreach (DataColumn col in dgvEx.Columns)
                        {
                            if (isFirst == false)
                                file.Write(separator);
                            file.Write(string.Format(allowedPattern, dr[col].ToString()));
                            isFirst = false;
                        }
                        file.WriteLine();
                    }
                }
            }
            else
            {
                // Appended rows use the same separator and format as the first write, so lines
                // line up only if the column set has not changed between runs.
                using (StreamWriter file = File.AppendText(exportFilePath))
                {
                    foreach (DataRow dr in dgvEx.Rows)
                    {
                        bool isFirst = true;
                        foreach (DataColumn col in dgvEx.Columns)
                        {
                            if (isFirst == false)
                                file.Write(separator);
                            file.Write(string.Format(allowedPattern, dr[col].ToString()));
                            isFirst = false;
                        }
                        file.WriteLine();
                    }
                }
            }
        }

        /// <summary>
        /// Writes dgvEx into a new workbook through Excel COM automation, then saves it to
        /// ExportPath as Xlsx or Xls (xlExcel8) and quits Excel. With an empty ExportPath the
        /// workbook is left open in a visible Excel instead. Errors are logged and rethrown, so the
        /// caller's catch sees them too.
        /// </summary>
        private void exportToXlsFile(DataTable dgvEx, ExportAttnOptions objExportOptions, bool isXlSx)
        {
            Excel.Application excelApp = new Excel.Application();

            try
            {
                // Check whether the excel run in the machine
                if (excelApp == null)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(213223), SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel,
                        MessageBoxImage.Asterisk);
                    return;
                }

                if (dgvEx.Rows.Count > 0)
                {
                    if (dgvEx.Columns.Contains(clsFuncs.MIL(215482)))
                    {
                        dgvEx.Columns.Remove(clsFuncs.MIL(215506));
                    }
                    if (dgvEx.Columns.Contains(clsFuncs.MIL(215530)))
                    {
                        dgvEx.Columns.Remove(clsFuncs.MIL(215560));
                    }
                }

                Excel.Workbook excelBook;
                Excel.Workbooks workbooks;
                Excel.Worksheet excelSheet;
                Excel.Sheets sheets;
                object missing = Type.Missing;
                workbooks = excelApp.Workbooks;
                excelBook = excelApp.Workbooks.Add(missing);
                sheets = excelBook.Worksheets;

                // Data goes into the first worksheet of the newly added workbook; Excel
                // collections are 1-based.
                excelSheet = (Excel.Worksheet)sheets[1];

                //Export the Columns to excel file

                int sL = objExportOptions.ColumnHeader == clsFuncs.MIL(214513) ? 0 : 1;

                // Header cells go into row 1 when ColumnHeader differs from the MIL value. Two
                // named columns, and with the HourLength option eight more, get the "@" format so
                // Excel keeps their values as text instead of converting them, for example keeping
                // leading zeros.
                for (int j = 0; j < dgvEx.Columns.Count; j++)
                {
                    if (objExportOptions.ColumnHeader != clsFuncs.MIL(215590))
                    {
                        string headerName = Function.ExportAttn_ReturnColName_Text(dgvEx.Columns[j].ColumnName);
                        headerName = string.IsNullOrWhiteSpace(headerName) ?
                            clsFuncs.PopulateMultilangual(Function.ExportAttn_ReturnColName(dgvEx.Columns[j].ColumnName)) : headerName;

                        excelSheet.Cells[1, j + 1] = headerName;
                    }

                    // The column format is set before any data is written, so the values are
                    // stored as text when assigned.
                    if (dgvEx.Columns[j].ColumnName == clsFuncs.MIL(215596) || dgvEx.Columns[j].ColumnName == clsFuncs.MIL(215608))
                    {
                        excelSheet.Columns[j + 1].NumberFormat = "@";
                    }

                    // The extra text-formatted columns apply only when HourLength, which
                    // ExportDetails reads from ExtraClientFields, equals the MIL value.
                    if (objExportOptions.HourLength == clsFuncs.MIL(215621))
                    {
                        if (dgvEx.Columns[j].ColumnName == clsFuncs.MIL(215627) || dgvEx.Columns[j].ColumnName == clsFuncs.MIL(215647) || dgvEx.Columns[j].ColumnName == clsFuncs.MIL(215663)
                            || dgvEx.Columns[j].ColumnName == clsFuncs.MIL(215685) || dgvEx.Columns[j].ColumnName == clsFuncs.MIL(215719) ||
                            dgvEx.Columns[j].ColumnName == clsFuncs.MIL(215743) || dgvEx.Columns[j].ColumnName == clsFuncs.MIL(215761)
                            || dgvEx.Columns[j].ColumnName == clsFuncs.MIL(215775))
                        {
                            excelSheet.Columns[j + 1].NumberFormat = "@";
                        }
                    }
                }
                
                // sL is 0 when ColumnHeader equals the MIL value and 1 otherwise, so data starts
                // in Excel row 1 or 2. With a header, table row 0 goes to row 2, column j goes to
                // column j + 1, and every cell costs one COM assignment.
                for (int i = 0; i < dgvEx.Rows.Count; i++)
                {
                    for (int j = 0; j < dgvEx.Columns.Count; j++)
                    {
                        excelSheet.Cells[i + 1 + sL, j + 1] = dgvEx.Rows[i][j];
                    }
                }


                if (!string.IsNullOrEmpty(objExportOptions.ExportPath))
                {
                    // The Xlsx branch passes Type.Missing as the format, so Excel picks its
                    // default for the file name; the Xls branch forces xlExcel8. Close(true) saves
                    // the workbook again before Excel quits.
                    try
                    {
                        // save to datapath                                                          
                        if (isXlSx)
                            excelBook.SaveAs(objExportOptions.ExportPath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        else
                            excelBook.SaveAs(objExportOptions.ExportPath, Excel.XlFileFormat.xlExcel8, missing, missing, missing,
                                        missing, Excel.XlSaveAsAccessMode.xlNoChange, missing, missing, missing,
                                         missing, missing);

                        // Quit ends the Excel process started above, and ReleaseComObject drops
                        // each COM reference this method took, sheet first, application last.
                        excelBook.Close(true, missing, missing);
                        excelApp.Quit();

                        // memory release
                        Marshal.ReleaseComObject(excelSheet);
                        Marshal.ReleaseComObject(sheets);
                        Marshal.ReleaseComObject(excelBook);
                        Marshal.ReleaseComObject(workbooks);
                        Marshal.ReleaseComObject(excelApp);
                    }
                    catch (Exception ex)
                    {
                        AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(215815), clsFuncs.MIL(215891), ex.ToString());
                        // Rethrown after logging; the outer catch logs the same exception again
                        // and rethrows it to the export completion handler.
                        throw;
                    }
                }
                else
                {
                    // With no export path, the populated workbook is shown to the user in Excel.
                    // Quit and release are skipped on purpose because Excel stays open.
                    excelApp.Visible = true;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(215815), clsFuncs.MIL(215891), ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Converts an existing comma-delimited text file at dataPath into an Excel file at
        /// exportPath by opening it in Excel as CSV and saving it as Xlsx (xlOpenXMLWorkbook) or
        /// Xls (xlExcel8). Inner failures are written to the console and do not propagate; outer
        /// failures are logged.
        /// </summary>
        private void exportCSVToXlsFile(string dataPath, string exportPath, bool isXlSx)
        {
            //Start Excel and get Application object.
            Excel.Application excelApp = new Excel.Application();
            object missing = Type.Missing;

            try
            {
                // Check whether the excel run in the machine
                if (excelApp == null)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(213223), SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel,
                        MessageBoxImage.Asterisk);
                    return;
                }

                if (!string.IsNullOrEmpty(exportPath))
                {
                    try
                    {
                        Excel.Workbooks workbooks;
                        Excel.Workbook excelBook;

                        // save to datapath
                        if (isXlSx)
                        {
                            // An empty workbook is added before the CSV is opened; excelBook
                            // refers to that empty book, not to the opened CSV.
                            workbooks = excelApp.Workbooks;
                            excelBook = workbooks.Add(missing);

                            // Workbooks.Open is told the file is CSV with "," as delimiter, and
                            // SaveAs is called directly on the returned workbook. That SaveAs
                            // passes xlUserResolution for save conflicts.
                            workbooks.Open(dataPath, missing, missing, Excel.XlFileFormat.xlCSV, missing, missing, missing, missing, ",", missing, missing, missing, missing, missing, missing)
                                .SaveAs(exportPath, Excel.XlFileFormat.xlOpenXMLWorkbook,
                                missing, missing, false, false,
                                Excel.XlSaveAsAccessMode.xlNoChange, Excel.XlSaveConflictResolution.xlUserResolution, true,
                                missing, missing, missing);
                        }
                        else
                        {
                            workbooks = excelApp.Workbooks;
                            excelBook = workbooks.Add(missing);
                            workbooks.Open(dataPath, missing, missing, Excel.XlFileFormat.xlCSV, missing, missing, missing, missing, ",", missing, missing, missing, missing, missing, missing)
                                .SaveAs(exportPath, Excel.XlFileFormat.xlExcel8, missing, missing, missing, missing,
                                Excel.XlSaveAsAccessMode.xlNoChange, missing, missing, missing,
                                missing, missing);
                        }
                        // Closing the whole Workbooks collection closes both the blank book and
                        // the opened CSV before Excel quits.
                        excelApp.Workbooks.Close();

                        excelApp.Quit();

                        // memory release
                        Marshal.ReleaseComObject(excelBook);
                        Marshal.ReleaseComObject(workbooks);
                        Marshal.ReleaseComObject(excelApp);
                    }
                    catch (Exception ex)
                    {
                        // On a conversion error, Excel is still closed and released, and the
                        // message goes to the console rather than the error log.
                        excelApp.Workbooks.Close();
                        excelApp.Quit();
                        Marshal.ReleaseComObject(excelApp);
                        Console.WriteLine(clsFuncs.MIL(215897) + ex.ToString());
                    }
                }
                else
                {
                    // An empty exportPath only makes Excel visible; dataPath is not opened in that
                    // case.
                    excelApp.Visible = true;
                }
            }
            catch (Exception ex)
            {
                // Only errors outside the inner try reach this log call.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(215917), clsFuncs.MIL(216001), ex.ToString());
            }
        }

        /// <summary>
        /// Opens an existing workbook at filePath, renames its first worksheet to a MIL value, sets
        /// columns 1 through rowCnt to the "@" text format and saves on close. An empty path
        /// returns at once without starting Excel.
        /// </summary>
        private void BlankXLSGeneration(string filePath, int rowCnt)
        {
            if (filePath == string.Empty)
                return;

            //Start Excel and get Application object.
            Excel.Application excelApp = new Excel.Application();

            try
            {
                // Check whether the excel run in the machine

                if (excelApp == null)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(213223), SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel,
                        MessageBoxImage.Asterisk);
                    return;
                }

                Excel.Workbook excelBook;
                Excel.Worksheet excelSheet;
                Excel.Sheets sheets;
                object missing = Type.Missing;

                // Opens the file in place; no copy is made, so the rename and format changes are
                // saved into the same file.
                excelBook = excelApp.Workbooks.Open(filePath);
                sheets = excelBook.Worksheets;

                excelSheet = (Excel.Worksheet)sheets[1];

                excelSheet.Name = clsFuncs.MIL(216007);

                // Despite its name, rowCnt sets how many columns are formatted: rowCnt 3 formats
                // columns 1, 2 and 3, and 0 formats none.
                for (int i = 0; i < rowCnt; i++)
                {
                    excelSheet.Columns[i + 1].NumberFormat = "@";
                }

                // Close(true) saves the changes; Quit and the releases follow, as in
                // exportToXlsFile.
                excelBook.Close(true, missing, missing);

                excelApp.Quit();

                // memory release
                Marshal.ReleaseComObject(excelSheet);
                Marshal.ReleaseComObject(sheets);
                Marshal.ReleaseComObject(excelBook);
                Marshal.ReleaseComObject(excelApp);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(216013), clsFuncs.MIL(216091), ex.ToString());
            }
        }

        #region Export Odbc

        /// <summary>
        /// Sends dataTable to an Access database through
        /// Function.ExportAttendanceSheetToAccessDB_Odbc. Errors are logged with their message only
        /// and are not rethrown, so the caller still shows its result message.
        /// </summary>
        private void exportCSVToAccessODBC(DataTable dataTable, ExportAttnOptions objExportOptions)
        {
            try
            {
                // Parsed as (Append == value) == false, so isAppend is true exactly when Append
                // differs from the MIL value.
                bool isAppend = objExportOptions.Append == clsFuncs.MIL(213283) == false ? true : false;

                // Use new access driver
                if (objExportOptions.MDB.Equals(clsFuncs.MIL(216097)))
                {
                    // When MDB matches this MIL value, ExportPath and ODBC_Table from the template
                    // are passed unchanged as the target and table.
                    Function.ExportAttendanceSheetToAccessDB_Odbc(objExportOptions.ExportPath, objExportOptions.ODBC_Username, objExportOptions.ODBC_Password, dataTable, objExportOptions.ODBC_Table, isAppend);
                }
                else // else used the old driver
                {
                    // Used for the processing
                    string dataSource = string.Empty;
                    string tableName = string.Empty;
                    // The old path form is parsed by dropping the first two characters and
                    // splitting on backslashes. For "xxSRC\TBL" the data source is "SRC" and the
                    // table "TBL". A path shorter than two characters makes Remove throw, which
                    // the catch below logs.
                    string pathNew = objExportOptions.ExportPath.Remove(0, 2);
                    string[] accessPath = pathNew.Split('\\');
                    if (accessPath.Length > 0)
                    {
                        dataSource = accessPath[0];

                        // With one segment, tableName stays empty; segments after the second are
                        // ignored.
                        if(accessPath.Length > 1)
                        {
                            tableName = accessPath[1];
                        }
                    }

                    Function.ExportAttendanceSheetToAccessDB_Odbc(dataSource, objExportOptions.ODBC_Username, objExportOptions.ODBC_Password, dataTable, tableName, isAppend);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(216103), clsFuncs.MIL(216189), ex.Message);
            }
        }

        /// <summary>
        /// Same target parsing as the old-driver branch of exportCSVToAccessODBC, taking the path,
        /// credentials and append flag as separate arguments instead of an options object.
        /// </summary>
        private void exportTXTToAccessODBC(DataTable result, string filePath, string username, string password, string isAppend)
        {
            string exportFile = string.Empty;
            string exportTableName = string.Empty;
            bool isAppend1 = false;

            try
            {
                // isAppend1 is true when the isAppend text differs from the MIL value, and false
                // when it matches.
                isAppend1 = isAppend == clsFuncs.MIL(216199) == false ? true : false;

                // The first two characters are dropped, the first backslash segment is the source
                // and the second the table; for "xxSRC\TBL" that is "SRC" and "TBL".
                string pathNew = filePath.Remove(0, 2);
                string[] accessPath = pathNew.Split('\\');
                if (accessPath.Length > 0)
                {
                    exportFile = accessPath[0];

                    if(accessPath.Length > 1)
                    {
                        exportTableName = accessPath[1];
                    }
                }

                // An exception from the ODBC call is logged with its message only and not
                // rethrown.
                Function.ExportAttendanceSheetToAccessDB_Odbc(exportFile, username, password, result, exportTableName, isAppend1);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(216205), clsFuncs.MIL(216291), ex.Message);
            }
        }
        #endregion
        #endregion

        #region Progress Bar
        // Update the progress bar
        private delegate void UpdateProgressBarDelegate(System.Windows.DependencyProperty dp, object value);

        /// <summary>
        /// Update the progress bar
        /// </summary>
        /// <param name="updatePbDelegate"></param>
        /// <param name="value"></param>
        private void UpdateProgressBarValue(UpdateProgressBarDelegate updatePbDelegate, int value)
        {
            // Sets barProgressUser.Value through Dispatcher.Invoke at Background priority. On the
            // UI thread it runs directly; from a worker thread it blocks until the UI thread has
            // run it. The incoming delegate is replaced by a new one, so callers may pass null,
            // and the new delegate is not handed back.
            try
            {
                updatePbDelegate = new UpdateProgressBarDelegate(barProgressUser.SetValue);

                // The int is turned into a double because the bar's Value dependency property
                // holds a double and SetValue needs a value of that type.
                this.Dispatcher.Invoke(updatePbDelegate, DispatcherPriority.Background,
                    new object[]
                        {
                    ProgressBarEdit.ValueProperty,
                    double.Parse(value.ToString())
                        });
            }
            catch (Exception ex)
            {
                // A failure here is logged and swallowed, so a progress update can never stop the
                // export.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(217315), clsFuncs.MIL(217369), ex.ToString());
            }
        }

        /// <summary>
        /// Sets barProgressUser.Maximum the same way UpdateProgressBarValue sets Value. It is
        /// called from DoWork, so the Dispatcher is needed, and the worker waits until the UI
        /// thread applies the new maximum.
        /// </summary>
        private void UpdateProgressBarMaximum(UpdateProgressBarDelegate updatePbDelegate, int value)
        {
            try
            {
                // The parameter is overwritten just as in UpdateProgressBarValue; its incoming
                // value is never used.
                updatePbDelegate = new UpdateProgressBarDelegate(barProgressUser.SetValue);

                this.Dispatcher.Invoke(updatePbDelegate, DispatcherPriority.Background,
                    new object[]
                        {
                    ProgressBarEdit.MaximumProperty,
                     double.Parse(value.ToString())
                        });
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.MIL(217423), clsFuncs.MIL(217469), ex.ToString());
            }
        }

        /// <summary>
        /// ProgressPercentage carries the count passed to worker.ReportProgress (i + 1), not a
        /// percentage. It is written straight to Value, which fits only because Maximum was set to
        /// the row or user count.
        /// </summary>
        private void ReportProgress(object sender, ProgressChangedEventArgs args)
        {
            // Runs on the UI thread, because the BackgroundWorker raises ProgressChanged on the
            // thread that created it.
            this.barProgressUser.Value = args.ProgressPercentage;
        }

        #endregion

        #region Additional Functions
        // Get comma seperator value from a datatable's column
        private string gridRowsToCommaSeparatedString(DataTable dt)
        {
            // Builds the user list from the rows' MIL-named column, wrapping each value with the
            // two MIL strings. An empty table returns an empty string.
            string result = string.Empty;
            foreach (DataRow dr in dt.Rows)
            {
                // String concatenation copies the whole result on every row, so the cost grows
                // with the square of the row count.
                result += clsFuncs.MIL(217475) + dr[clsFuncs.MIL(217481)].ToString() + clsFuncs.MIL(217493);
            }
            // The final character of the built string is removed, which is the last character of
            // the last row's suffix.
            result = result != string.Empty ? result.Remove(result.Length - 1, 1) : result;
            return result;
        }

        /// <summary>
        /// Runs a nested dispatcher loop until a Background-priority callback ends it. The call
        /// returns once the dispatcher has handled all queued work of higher priority than
        /// Background, such as layout, rendering and input.
        /// </summary>
        private void WaitForFrame()
        {
            DispatcherFrame df = new DispatcherFrame();
            // The frame is passed as the callback argument, and setting Continue to false is what
            // lets PushFrame return.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate (object arg)
            {
                var f = arg as DispatcherFrame;
                f.Continue = false;
            }), df);

            // Blocks the caller inside a nested message loop; it must be called on the thread that
            // owns the dispatcher, since it uses Dispatcher.CurrentDispatcher.
            Dispatcher.PushFrame(df);
        }
        #endregion
    }
}

/*
 * Loads user records for import from a tab-separated text file, a comma- or semicolon-separated
 * text file, or an Excel sheet into DataTables, and drives the window's two-step add wizard.
 * btnAdd_Click moves from the file page (mainPageRead) to a grid page (populateUserGrid), then
 * passes the list from GetReadUserList to ExecuteRead. btnBack_Click returns to the file page.
 * Both handlers change intStep, which records the current step. ExecuteRead inserts or updates
 * each record on a BackgroundWorker and adds one row per outcome to dtSucc or dtError. It then
 * calls GenerateReport and closes the window.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using System.Data.SqlClient;
using System.Data.OleDb;
using AppLib.model;
using SystemSettings = AppLib.IngressLib.SystemSettings;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winAddRead.xaml
    /// </summary>
    public partial class winAddRead : DXWindow
    {
        /// <summary>
        /// Reads a tab-separated file whose first line holds the headers. Each trimmed, non-blank
        /// header becomes a column, and each later line becomes one row whose cell i goes to column
        /// i. isColumnError is only ever cleared here, never set: it turns false when a line has
        /// fewer non-blank cells than iValidateRow. On any exception the error is logged, INFA0103
        /// is shown and the table built so far is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        DataTable OpenFileText(string sfile, int iValidateRow, ref bool isColumnError)
        {
            DataTable dt = new DataTable();
            DataRow row;
            try
            {
                using (TextReader attendRecords = new StreamReader(sfile))
                {
                    string record;
                    char[] delimiters = new char[] { '\t' };
                    string[] records;
                    int Start = 0;
                    // Despite its name, this counts the non-blank cells of the current line, and
                    // it is reset for each data line.
                    int CountEmptyCell = 0;
                    while ((record = attendRecords.ReadLine()) != null)
                    {
                        // Split keeps empty entries, so two tabs in a row give a blank cell and
                        // cell positions stay in step with header positions.
                        records = record.Split(delimiters);
                        if (Start == 0)
                        {
                            for (int i = 0; i < records.Length; i++)
                            {
                                // Only trimmed, non-blank headers become columns, so the table can
                                // have fewer columns than the header line has tab-separated
                                // fields.
                                if (records[i].Trim() != "") dt.Columns.Add(records[i].Trim());
                            }
                        }
                        else
                        {
                            row = dt.NewRow();
                            CountEmptyCell = 0;
                            // Cells are written by position i, so a line with more cells than the
                            // table has columns throws and ends the read through the catch below.
                            for (int i = 0; i < records.Length; i++)
                            {
                                if (records[i].Trim() != "")
                                {
                                    // A cell holding only one double-quote character, or only two,
                                    // is stored as an empty string, yet it still counts as
                                    // non-blank below.
                                    if (records[i].Trim() == @"""" || records[i].Trim() == "\"\"") row[i] = string.Empty;
                                    else row[i] = records[i].Trim();
                                    CountEmptyCell++;
                                }
                                // The check runs once per line, on its last cell. Split always
                                // returns at least one element, so even an empty line reaches it.
                                // Example: with iValidateRow 3, the line "a<tab>b" has 2 non-blank
                                // cells, so isColumnError becomes false.
                                if (i == records.Length - 1)
                                {
                                    if (CountEmptyCell < iValidateRow) isColumnError = false;
                                }
                            }
                            // The row is added even when every cell was blank, which leaves those
                            // columns DBNull.
                            dt.Rows.Add(row);
                        }
                        // Start only separates the header line (0) from the data lines.
                        Start++;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod().Name, AppLib.lib.clsCommon.GetExceptionData(ex), ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("INFA0103"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            return dt;
        }
        /// <summary>
        /// Reads a delimited text file, splitting on a comma when rbnColon on mainPageRead is
        /// checked and on a semicolon otherwise. The first line gives the column names with single
        /// quotes removed, and each later line becomes one row. A field in double quotes may
        /// contain the delimiter, and the pieces Split cut it into are joined back. On any
        /// exception the error is logged, INFA0104 is shown and the partial table is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        DataTable OpenFileText(string sfile)
        {
            DataTable dt = new DataTable();
            DataRow row;
            string sText = string.Empty;
            string multiLineText = string.Empty;
            // The flag and the collected text live outside the line loop. So a quoted field that
            // does not close on its line keeps collecting pieces from the next line, joined by the
            // delimiter rather than a line break. It is stored in the row of the line where it
            // closes.
            bool isMultiLineText = false;
            string[] records = null;
            int Start = 0;
            // Index of the next column to fill. It differs from the piece index i whenever a
            // quoted field spanned several pieces.
            int CountField = 0;
            try
            {
                using (StreamReader sr = new StreamReader(sfile))
                {
                    while (!sr.EndOfStream)
                    {
                        sText = sr.ReadLine();
                        // Split ignores quotes, so a delimiter inside a quoted field cuts it here,
                        // and the loop below puts it back together.
                        records = mainPageRead.rbnColon.IsChecked == true ? sText.Split(',') : sText.Split(';');
                        if (Start == 0)
                        {
                            for (int i = 0; i < records.Length; i++)
                            {
                                records[i] = records[i].Replace("'", string.Empty);
                                // DataColumnCollection.Add gives a blank header a default column
                                // name. A repeated header throws and ends the read through the
                                // catch.
                                dt.Columns.Add(records[i].Trim());
                            }
                        }
                        else
                        {
                            row = dt.NewRow();
                            CountField = 0;
                            for (int i = 0; i < records.Length; i++)
                            {
                                // A piece of exactly two single quotes stands for an explicit
                                // empty value.
                                if (records[i] == "''")
                                {
                                    row[CountField] = string.Empty;
                                    CountField++;
                                }
                                else if (records[i].StartsWith("\"") && records[i].EndsWith("\""))
                                {
                                    // A quoted field with no delimiter inside: the opening and
                                    // closing quotes are stripped, and the inner text is kept
                                    // untrimmed.
                                    records[i] = records[i].Remove(0, 1);
                                    records[i] = records[i].Remove(records[i].Length - 1, 1);

                                    row[CountField] = records[i];
                                    CountField++;
                                }
                                else if (records[i].StartsWith("\""))
                                {
                                    // The opening piece of a quoted field that Split cut apart.
                                    // Its text is held until the closing piece arrives, and no
                                    // column is filled yet.
                                    isMultiLineText = true;
                                    multiLineText = records[i].Remove(0, 1);
                                }
                                else if (records[i].EndsWith("\"") && isMultiLineText)
                                {
                                    // The closing piece: the delimiter that Split removed is put
                                    // back in front of it, and its final quote is dropped. Example
                                    // with commas: the line a,"x,y,z",b splits into five pieces,
                                    // and columns 0 to 2 receive a, x,y,z and b.
                                    multiLineText += mainPageRead.rbnColon.IsChecked == true ? ',' + records[i].Remove(records[i].Length - 1, 1) : ';' + records[i].Remove(records[i].Length - 1, 1);
                                    row[CountField] = multiLineText;
                                    CountField++;

                                    // Reset so the next quoted field starts empty.
                                    multiLineText = string.Empty;
                                    isMultiLineText = false;
                                }
                                else if (isMultiLineText)
                                {
                                    // A middle piece of a quoted field, trimmed and appended after
                                    // the restored delimiter.
                                    multiLineText += mainPageRead.rbnColon.IsChecked == true ? "," + records[i].Trim() : ";" + records[i].Trim();
                                }
                                else
                                {
                                    // A plain unquoted field, stored trimmed.
                                    row[CountField] = records[i].Trim();
                                    CountField++;
                                }
                            }
                            dt.Rows.Add(row);
                        }
                        Start++;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod().Name, AppLib.lib.clsCommon.GetExceptionData(ex), ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("INFA0104"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            return dt;
        }
        /// <summary>
        /// Reads the sheet named in cboSheetName on mainPageRead from the Excel file through OLE
        /// DB, using the connection string from clsCommon.Excel_ConnectionString. On failure the
        /// error is logged, INFA0105 is shown and an empty or partial table is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        DataTable OpenFileExcel(string sfile)
        {
            DataTable dt = new DataTable();
            string connectionString = string.Empty;
            try
            {
                #region open excel
                FileInfo fi = new FileInfo(sfile);
                connectionString = clsCommon.Excel_ConnectionString(sfile, true);
                using (OleDbConnection conn = new OleDbConnection(connectionString))
                {
                    // Closing brackets are removed so the name cannot end the bracketed identifier
                    // in the query. The trailing $ in Excel OLE DB syntax addresses the whole
                    // worksheet.
                    string sheetname = mainPageRead.cboSheetName.Text.Trim().Replace("]", string.Empty);
                    using (OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [" + sheetname + "$]", conn))
                    {
                        // FillSchema builds the columns from the source before Fill loads the
                        // rows. Both open and close the connection themselves because it is not
                        // already open.
                        adapter.FillSchema(dt, SchemaType.Source);
                        adapter.Fill(dt);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod().Name, AppLib.lib.clsCommon.GetExceptionData(ex), ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("INFA0105"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            return dt;
        }
        /// <summary>
        /// Enables or disables the grid page's controls and the three wizard buttons together.
        /// ExecuteRead turns them off while the import runs and back on when it completes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TogglePanelEnabled(bool v)
        {
            populateUserGrid.chkReplace.IsEnabled = v;
            populateUserGrid.gridControl1.IsEnabled = v;
            btnAdd.IsEnabled = v;
            btnBack.IsEnabled = v;
            btnCancel.IsEnabled = v;
        }

        /// <summary>
        /// Advances the wizard step kept in intStep: 0 is the file page, 1 the grid page and 2 the
        /// import. Before leaving step 0, it requires a non-blank user ID and username. Exceptions
        /// are only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intStep == 0)
                {
                    if (mainPageRead.cboUserID.Text.Trim() == string.Empty)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("INFA0106"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    else if (mainPageRead.cboUsername.Text.Trim() == string.Empty)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("INFA0107"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }

                // The step stops at 2, so another click at step 2 reruns the import branch rather
                // than moving past it.
                if (intStep < 2) intStep++;
                Cursor = Cursors.Wait;
                switch (intStep)
                {
                    case 1:
                        btnBack.Visibility = Visibility.Visible;
                        this.stackPanel1.Children.Remove(mainPageRead);
                        // A new grid page is built on each move forward, so settings from an
                        // earlier grid page, such as chkReplace, are not kept.
                        populateUserGrid = new PopulateUserGrid();
                        this.stackPanel1.Children.Add(populateUserGrid);
                        btnAdd.Content = clsFuncs.PopulateMultilangual("INFA0024");
                        PopulateGrid();
                        break;
                    case 2:
                        List<ReadUser> _readTempList = GetReadUserList();
                        if (_readTempList.Count == 0)
                        {
                            Cursor = Cursors.Arrow;
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("INFA0108"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                            // Stepping back to 1 keeps intStep matching the grid page still shown.
                            // Back then returns to 0, and the next Add click moves to 2 again.
                            --intStep;
                            return;
                        }
                        hasImportWarning = false;
                        ExecuteRead(_readTempList);
                        break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod().Name, AppLib.lib.clsCommon.GetExceptionData(ex), ex.ToString());
            }
            // Restored on every path that reaches here, including a logged exception. The early
            // return at step 2 restores it first.
            Cursor = Cursors.Arrow;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Returns from the grid page to the file page and lowers intStep by one. btnAdd_Click
        /// shows btnBack on entering step 1, and this handler hides it again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                intStep--;
                btnBack.Visibility = Visibility.Hidden;
                this.stackPanel1.Children.Remove(populateUserGrid);
                // The same mainPageRead instance is put back, so the choices made on it earlier
                // remain.
                this.stackPanel1.Children.Add(mainPageRead);
                btnAdd.Content = clsFuncs.PopulateMultilangual("INFA0051");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod().Name, AppLib.lib.clsCommon.GetExceptionData(ex), ex.ToString());
            }
        }
        /// <summary>
        /// Writes each ReadUser to the database on a BackgroundWorker. Records that match rows from
        /// GetExisting are updated or reported, depending on chkReplace, and the others are
        /// validated and inserted. Each outcome adds a row to dtSucc or dtError and raises
        /// intSuccess or intError.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ExecuteRead(List<ReadUser> _read)
        {
            bool isResult = false;
            int iCount = 1;
            string strAction = string.Empty;
            string userID = string.Empty;
            DataTable tempTable;
            intError = intSuccess = 0;
            List<ReadUser> _readtemp = new List<ReadUser>();
            try
            {
                #region insert
                TogglePanelEnabled(false);
                // dtExisting is loaded once, before the loop, and each record is matched against
                // it.
                dtExisting = GetExisting(_read);
                barProgress.Visibility = Visibility.Visible;
                // Maximum equals the record count, and the worker reports a 1-based position, so
                // the bar is full after the last record.
                barProgress.Maximum = _read.Count;
                // As in ReadFromFile, isReplace is true when the box is not checked: matches are
                // then updated; with the box checked they are reported as errors and skipped.
                bool isReplace = populateUserGrid.chkReplace.IsChecked == false;
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    // DoWork runs on a thread-pool thread. It writes to dtError, dtSucc and the
                    // counters, and reuses the outer locals userID, strAction and tempTable on
                    // each pass.
                    worker.DoWork += (senderWorker, eWorker) =>
                    {
                        bool _isSucc = false;
                        int _validated = 0;
                        DataRow drow;

                        foreach (ReadUser _data in _read)
                        {
                            // ProgressPercentage carries a plain record position here, not a
                            // percentage: with 40 records it runs from 1 to 40 against Maximum 40.
                            worker.ReportProgress(iCount);
                            iCount++;
                            try
                            {
                                userID = _data.UserID;
                                _isSucc = false;
                                _validated = 0;
                                // True when the record matches existing data. tempTable then holds
                                // the matching rows, which the no-replace branch reports one by
                                // one.
                                if (DBVal.ValidateDuplicateRecord(dtExisting, _data, out tempTable))
                                {
                                    if (isReplace)
                                    {
                                        // The single-argument overload checks the record before
                                        // the update. A true result rejects the record, with the
                                        // reason in strAction.
                                        if (DBVal.ValidateDuplicateRecord(_data, out strAction))
                                        {
                                            drow = dtError.NewRow();
                                            drow[0] = userID;
                                            drow[1] = clsFuncs.PopulateMultilangual("IN0849", 1);
                                            drow[2] = strAction;
                                            drow[3] = _data.LineCount;
                                            drow[4] = _data.FullName;
                                            dtError.Rows.Add(drow);
                                            intError++;
                                            continue;
                                        }
                                        else
                                        {
                                            // Update returns 1 for a failure, reported under
                                            // IN0850, and 2 for success. Any other value records
                                            // neither outcome, so the record is not counted.
                                            _validated = DB.Update(_data, out strAction);
                                            if (_validated == 1)
                                            {
                                                drow = dtError.NewRow();
                                                drow[0] = userID;
                                                drow[1] = clsFuncs.PopulateMultilangual("IN0850", 1);
                                                drow[2] = strAction;
                                                drow[3] = _data.LineCount;
                                                drow[4] = _data.FullName;
                                                dtError.Rows.Add(drow);
                                                intError++;
                                                continue;
                                            }
                                            else if (_validated == 2)
                                            {
                                                _isSucc = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without replace, each matching existing row yields its
                                        // own error line. So one record can add several rows to
                                        // dtError and raise intError by more than one.
                                        foreach (DataRow dRow in tempTable.Rows)
                                        {
                                            drow = dtError.NewRow();
                                            drow[0] = userID;
                                            drow[1] = clsFuncs.PopulateMultilangual("IN0849", 1);

                                            drow[2] = clsFuncs.PopulateMultilangual("IN0848", 1);
                                            // Column 10 of the matching row holds a reason text.
                                            // The four known texts map to localized messages; any
                                            // other is shown after IN0569, together with column 0
                                            // of that row.
                                            if (dRow[10].ToString() == "Same sequence") drow[2] = clsFuncs.PopulateMultilangual("INSETT0061");
                                            else if (dRow[10].ToString() == "User ID is duplicate") drow[2] = clsFuncs.PopulateMultilangual("INALL0001");
                                            else if (dRow[10].ToString() == "Username already exist") drow[2] = clsFuncs.PopulateMultilangual("INALL0002");
                                            else if (dRow[10].ToString() == "Code already exist") drow[2] = clsFuncs.PopulateMultilangual("INSETT0065");
                                            else
                                            {
                                                string otherError = clsFuncs.PopulateMultilangual("IN0569");
                                                drow[2] = $"{otherError}: {dRow[10]} ({dRow[0]})";
                                            }
                                            // The line number and full name come from columns 15
                                            // and 9 of the matching row, not from the record being
                                            // imported.
                                            drow[3] = dRow[15];
                                            drow[4] = dRow[9];
                                            dtError.Rows.Add(drow);
                                            intError++;
                                        }
                                        continue;
                                    }
                                }
                                else
                                {
                                    // With no match in dtExisting, the same validation runs, then
                                    // Insert. Its return values 1 and 2 mean failure and success,
                                    // as with Update.
                                    if (DBVal.ValidateDuplicateRecord(_data, out strAction))
                                    {
                                        drow = dtError.NewRow();
                                        drow[0] = userID;
                                        drow[1] = clsFuncs.PopulateMultilangual("IN0849", 1);
                                        drow[2] = strAction;
                                        drow[3] = _data.LineCount;
                                        drow[4] = _data.FullName;
                                        dtError.Rows.Add(drow);
                                        intError++;
                                        continue;
                                    }
                                    else
                                    {
                                        _validated = DB.Insert(_data, out strAction);
                                        if (_validated == 1)
                                        {
                                            drow = dtError.NewRow();
                                            drow[0] = userID;
                                            drow[1] = clsFuncs.PopulateMultilangual("IN0849", 1);
                                            drow[2] = strAction;
                                            drow[3] = _data.LineCount;
                                            drow[4] = _data.FullName;
                                            dtError.Rows.Add(drow);
                                            intError++;
                                            continue;
                                        }
                                        else if (_validated == 2)
                                        {
                                            _isSucc = true;
                                        }
                                    }
                                }

                                // _isSucc is set only when Insert or Update returned 2. dtSucc has
                                // no reason column, so it has one column fewer than dtError.
                                if (_isSucc)
                                {
                                    drow = dtSucc.NewRow();
                                    drow[0] = userID;
                                    drow[1] = clsFuncs.PopulateMultilangual("IN0851", 1);
                                    drow[2] = _data.LineCount;
                                    drow[3] = _data.FullName;
                                    dtSucc.Rows.Add(drow);
                                    intSuccess++;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on one record is logged and the loop moves on, so that
                                // record appears in neither table.
                                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod().Name, AppLib.lib.clsCommon.GetExceptionData(ex), ex.ToString());
                                userID = string.Empty;
                            }
                        }
                    };
                    worker.ProgressChanged += (senderWorker, eWorker) =>
                    {
                        // ProgressChanged and RunWorkerCompleted are raised on the UI thread
                        // because the worker was started from it, so these handlers may touch
                        // controls.
                        barProgress.Value = Convert.ToInt32(eWorker.ProgressPercentage);
                    };
                    worker.RunWorkerCompleted += (senderWorker, eWorker) =>
                    {
                        isResult = true;
                        barProgress.Visibility = Visibility.Hidden;

                        // GenerateReport runs before dtSucc and dtError are cleared below, so it
                        // sees this run's rows.
                        GenerateReport();

                        TogglePanelEnabled(true);

                        #region clear
                        dtSucc.Clear();
                        dtError.Clear();
                        #endregion

                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                        // The window closes after every import, whatever the outcome.
                        this.Close();
                    };
                    worker.WorkerReportsProgress = true;
                    // RunWorkerAsync returns at once, so ExecuteRead ends before any record is
                    // processed, and the completion handler finishes the work.
                    worker.RunWorkerAsync();
                }
                #endregion
            }
            catch
            {
            }
        }
    }
}

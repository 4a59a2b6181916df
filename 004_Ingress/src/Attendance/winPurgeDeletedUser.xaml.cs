/*
 * Lists audit records of deleted users in a grid, lets the operator tick rows and purges the audit
 * data of the ticked user IDs. ShowPanel fills a DataTable on a BackgroundWorker and binds it when
 * the worker finishes. The "Select" cell of each row is the one source of truth for what gets
 * purged. Mouse, keyboard and header-checkbox handlers all write that cell, and each then calls
 * SetViewFlag to keep the header checkbox in step. btnOK_Click reads the ticked rows through
 * GetUserIDFromGrid, sends them to the purge call and closes the window.
 */
#pragma warning disable CS1591

namespace Ingress.Attendance
{
    using AppLib;
    using DevExpress.Data.Filtering;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Grid;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Data;
    using System.Windows;

    using System.Windows.Controls;

    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;

    using System.Windows.Markup;
    using System.Windows.Threading;

    public partial class winPurgeDeletedUser : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// A string attribute that indicates the kind of keystroke
        /// </summary>
        private string _PressKeys;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public winPurgeDeletedUser()
        {
            // Starting empty means gridControl1_PreviewMouseDown skips its key handling until a
            // KeyDown has recorded a key name.
            this._PressKeys = string.Empty;

            this.InitializeComponent();
            WindowHelper.SetDiscoveryLight(this);
            btnOK.IsDefault = true;
            btnCancel.IsCancel = true;
            // Puts the tick column first and the data columns after it in a fixed order.
            // Columns[0] in SetViewHeaderChecked is addressed by collection index, not by this
            // visible index.
            Select.VisibleIndex = 0;
            grcNo.VisibleIndex = 1;
            grcUserID.VisibleIndex = 2;
            grcLastLog.VisibleIndex = 3;
            grcLogCount.VisibleIndex = 4;

            // Translates the captions first, then starts loading the data, so the loading panel
            // appears over a grid that already has translated headers.
            ReloadLanguage();
            ShowPanel();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReloadLanguage()
        {
            // Each caption is passed to PopulateMultilangual under its English text as the lookup
            // key.
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Purge Deleted User Audit Data");
            this.grcNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("No");
            this.grcUserID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("User ID");
            this.grcLastLog.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Last Log");
            this.grcLogCount.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Log Count");

            this.tblDescription.Text = AppLib.lib.clsFuncs.PopulateMultilangual("PURGE Deleted User Attendance Data.");
            this.tblNoteInline.Text = AppLib.lib.clsFuncs.PopulateMultilangual("NOTE : You cannot undo this process!");
            this.btnOK.Content = AppLib.lib.clsFuncs.PopulateMultilangual("OK");
            this.btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Cancel");

        }

        /// <summary>
        /// Loads the rows asynchronously. The grid and OK button stay disabled from the start of
        /// the load until RunWorkerCompleted runs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowPanel()
        {



            // The table's column names are the grid field names used elsewhere in this class
            // ("UserID", "Logcount", "num"). Renaming one breaks GetCellValue lookups and the num
            // sort and display handlers.
            DataTable dtDeletedUserAuditLog = new DataTable();
            dtDeletedUserAuditLog.Columns.Add("num", typeof(int));
            dtDeletedUserAuditLog.Columns.Add("UserID", typeof(int));
            dtDeletedUserAuditLog.Columns.Add("LastLog", typeof(string));
            dtDeletedUserAuditLog.Columns.Add("FirstLog", typeof(string));
            dtDeletedUserAuditLog.Columns.Add("Logcount", typeof(int));
            try
            {
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    this.gridControl1.ShowLoadingPanel = true;
                    // Disabling the grid and OK during the load stops a purge from running against
                    // a half-filled or empty grid.
                    SetCtrlEnabled(false);
                    worker.DoWork += (s, args) =>
                    {
                        try
                        {
                            DataRow drowLog;
                            var users = AppLib.Data.Function.AuditData_GetDeletedUserAuditData();
                            foreach (var user in users)
                            {
                                // Each source record maps MaxLog and MinLog to LastLog and
                                // FirstLog. LastLog is stored as raw text, while FirstLog is
                                // reformatted by ToDateTimeFormatByCalendarType.
                                drowLog = dtDeletedUserAuditLog.NewRow();
                                drowLog["num"] = AppLib.lib.clsCommon.ToInt(user["num"]);
                                drowLog["UserID"] = AppLib.lib.clsCommon.ToInt(user["UserID"]);
                                drowLog["LastLog"] = user["MaxLog"].ToString();
                                drowLog["FirstLog"] = AppLib.lib.clsCommon.ToDateTimeFormatByCalendarType(user["MinLog"].ToString());
                                drowLog["Logcount"] = AppLib.lib.clsCommon.ToInt(user["LogCount"]);
                                dtDeletedUserAuditLog.Rows.Add(drowLog);
                            }
                            throw new Exception();
                        }

                        catch (Exception ex)
                        {
                            AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPurgeDeletedUser.ShowPanel Function", "WE002", ex.Message);
                        }
                    };
                    // This runs after DoWork, whatever its outcome. The grid is then bound to
                    // whatever rows were added, the controls are re-enabled, and the header box is
                    // cleared because the fresh rows carry no ticks.
                    worker.RunWorkerCompleted += (s, args) =>
                    {
                        this.gridControl1.ItemsSource = dtDeletedUserAuditLog;
                        this.gridControl1.ShowLoadingPanel = false;
                        SetCtrlEnabled(true);
                        SetViewHeaderChecked(false);
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Reached only if setting up or starting the worker throws. Errors inside DoWork
                // are caught and logged there, so they never arrive here.
                this.gridControl1.ItemsSource = null;
                this.gridControl1.ShowLoadingPanel = false;
                SetCtrlEnabled(true);
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPurgeDeletedUser.ShowPanel Function : Background Worker", "WE001", ex.Message);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The row number shown follows the grid's current row order, not the stored num. Row
            // handle 0 shows "1" and handle 4 shows "5", even after sorting or filtering.
            if (e.Column.FieldName == "num")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Orders num values as numbers, not as text. A shorter string sorts first, and
            // equal-length strings are compared character by character. For example, "9" against
            // "10" has length 1 against 2, giving -1, so 9 sorts before 10. A plain string sort
            // would put "10" first.
            if (e.Column.FieldName == "num")
            {
                e.Handled = true;
                string PriorityValue1 = e.Value1.ToString();
                string PriorityValue2 = e.Value2.ToString();
                if (PriorityValue1.Length > PriorityValue2.Length)
                    e.Result = 1;
                else if (PriorityValue1.Length == PriorityValue2.Length)
                    e.Result = Comparer.Default.Compare(PriorityValue1, PriorityValue2);
                else
                    e.Result = -1;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridControl1_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {


            try
            {
                gridControl1.BeginDataUpdate();
                // _PressKeys holds the name of the key last pressed and is cleared on key release.
                // This block therefore runs only while a key is held during the click.
                if (_PressKeys != "")
                {


                    int numOfSelected = gridControl1.View.FocusedRowHandle;
                    int rowCounter = 0;
                    bool selected = AppLib.lib.clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Select"));

                    // With Up or Down held, the click inverts the tick of the row focused when
                    // this preview event fires.
                    if (_PressKeys == "Up" || _PressKeys == "Down")
                    {
                        gridControl1.SetFocusedRowCellValue("Select", !selected);
                    }
                    else if (_PressKeys == "RightCtrl" || _PressKeys == "LeftCtrl")
                    {

                        // With either Ctrl held, every non-group row's tick is cleared first. Only
                        // rows in the grid's current selection are then ticked again, so the ticks
                        // mirror the selection.
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            int h = gridControl1.GetRowHandleByVisibleIndex(i);

                            if (gridControl1.IsGroupRowHandle(h))
                                continue; // if group row -> next iteration of cycle

                            gridControl1.SetCellValue(h, "Select", false);
                        }


                        // Selected rows are taken by row handle, and the check is set through the grid.
                        foreach (int sh in gridControl1.GetSelectedRowHandles())
                        {
                            gridControl1.SetCellValue(sh, "Select", true);
                            rowCounter += 1;
                        }
                    }
                }
                // Runs after every click, with or without a key held, so the header checkbox
                // reflects the ticks the click produced.
                SetViewFlag();
            }

            catch (Exception ex)
            {

                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPurgeDeletedUser.gridControl1_PreviewMouseDown Event", "WE004", ex.Message);
            }

            finally
            {

                // EndDataUpdate pairs with BeginDataUpdate above and runs even after a logged
                // error, so the grid is never left frozen. CommitEditing then pushes any pending
                // cell edit into the data.
                gridControl1.EndDataUpdate();
                this.gridControl1.View.CommitEditing();

            }

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key release clears the stored key. If two keys are held, releasing either one
            // ends the key mode.
            this._PressKeys = "";
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // Stores the WPF Key name, such as "Up", "Down", "LeftCtrl" or "RightCtrl", which is
            // the form gridControl1_PreviewMouseDown compares against.
            this._PressKeys = e.Key.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Select_Click(object sender, RoutedEventArgs e)
        {

            SetViewFlag();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // When IsServerConfigurationChange returns true, the handler does nothing and the
            // window stays open.
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                this.Cursor = Cursors.Wait;
                int rowToRemove = 0;
                // GetUserIDFromGrid adds the Logcount of each ticked row to rowToRemove, so it
                // must start at 0. The IDs are joined into a parenthesised list. For example,
                // ticked IDs 7 and 12 give "(7,12)". With nothing ticked the string is "()" and
                // the count stays 0.
                List<string> user_ids = GetUserIDFromGrid(ref rowToRemove);
                string strUserIDs = $"({string.Join(",", user_ids)})";
               
                if (!AppLib.Data.Function.AuditData_RemoveByUserID(strUserIDs))
                {
                    MainWindow.ShowMessageBox(
                        AppLib.lib.clsFuncs.PopulateMultilangual("Failed to purge the data, please try again..."),
                        AppLib.IngressLib.SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                    // Returning here skips the Close at the end, so the window stays open and the
                    // purge can be retried.
                    return;
                }
                else
                {
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("Removing Deleted User Audit Log.", strUserIDs, "", "Ingress", "", "");
                    // The placeholder is replaced after translation, so each translated text must
                    // keep the literal "<<count>>". The number shown is the summed Logcount of the
                    // ticked rows, not the number of users.
                    MainWindow.ShowMessageBox(
                        AppLib.lib.clsFuncs.PopulateMultilangual("<<count>> deleted user audit logs has been successfully purged! ").Replace("<<count>>", rowToRemove.ToString()),
                        AppLib.IngressLib.SystemSettings.SoftwareName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                }
            }

            catch (Exception ex)
            {

                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPurgeDeletedUser.btnOK_Click Event", "WE005", ex.Message);
            }

            // Reached after a successful purge or a logged exception. In both cases the window
            // then closes.
            this.Cursor = Cursors.Arrow;
            this.Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }




        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetCtrlEnabled(bool Status)
        {
            // The Cancel button is left enabled, so the window can still be closed while a load is
            // running.
            this.gridControl1.IsEnabled = Status;
            this.btnOK.IsEnabled = Status;
        }




        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectAllRowsItem(bool bStatus)
        {


            // Batches the tick writes so the grid refreshes once at the end, not once per row. The
            // finally block guarantees the matching EndDataUpdate.
            this.gridControl1.BeginDataUpdate();
            try
            {

                for (int r = 0; r <= this.gridControl1.VisibleRowCount - 1; r++)
                {
                    int h = this.gridControl1.GetRowHandleByVisibleIndex(r);

                    // Group rows have no data cells, so they are skipped. The same check appears
                    // in every row loop in this class.
                    if (gridControl1.IsGroupRowHandle(h))
                        continue;

                    gridControl1.SetCellValue(h, "Select", bStatus);
                }
            }

            catch (Exception ex)
            {

                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPurgeDeletedUser.SelectAllRowsItem Function", "WE007", ex.Message);
            }

            finally
            {

                gridControl1.EndDataUpdate();
            }

        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetViewFlag()
        {

            // Counts ticked non-group rows and re-commits their ticks. The header checkbox is
            // shown checked only when the count equals VisibleRowCount and is above zero. For
            // example, 5 rows with 5 ticked gives true, 5 rows with 4 ticked gives false, and an
            // empty grid gives false.
            int nChecked = 0;

            try
            {
                for (int r = 0; r <= this.gridControl1.VisibleRowCount - 1; r++)
                {
                    int h = this.gridControl1.GetRowHandleByVisibleIndex(r);

                    if (gridControl1.IsGroupRowHandle(h))
                        continue;

                    bool IsDatas = AppLib.lib.clsCommon.ToBoolean(this.gridControl1.GetCellValue(h, "Select"));

                    if (IsDatas)
                    {
                        nChecked += 1;
                        gridControl1.SetCellValue(h, "Select", true);
                        gridControl1.View.CommitEditing();
                    }
                }
                if (nChecked == this.gridControl1.VisibleRowCount && nChecked != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }

            catch (Exception ex)
            {

                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPurgeDeletedUser.SetViewFlag Function : ColViewFlag", "WE008", ex.Message);
            }
        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {

                // Rather than setting a flag, this swaps in a fresh header template that shows the
                // given state and is wired to SelectAll_OncheckAll.
                gridControl1.Columns[0].HeaderTemplate = WindowHelper.GetHeaderTemplate(status, this.SelectAll_OncheckAll);
            }

            catch (Exception ex)
            {

                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "winPurgeDeletedUser.SetViewHeaderChecked Function", "WE009", ex.Message);
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectAll_OncheckAll(object sender, MouseButtonEventArgs e)
        {

            try
            {
                // If the sender is not a CheckEdit, chkEdit is null. The next line then throws,
                // and the catch block below logs the error.
                var chkEdit = sender as CheckEdit;

                // The box's current state decides the action. A checked box clears every tick and
                // the selection, and an unchecked one ticks every row and selects all. Ticks and
                // selection are changed together so the Ctrl-click rule in the mouse handler stays
                // consistent with them.
                if (chkEdit.IsChecked == true)
                {
                    SelectAllRowsItem(false);
                    gridControl1.UnselectAll();
                }


                else
                {
                    SelectAllRowsItem(true);
                    gridControl1.SelectAll();
                }


                this.gridControl1.View.CommitEditing();
                // Returns focus to the grid so the key handlers keep receiving key presses after
                // the header click.
                this.gridControl1.Focus();

            }

            catch (Exception ex)
            {

                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "winPurgeDeletedUser.SelectAll_OncheckAll Function", "WE010", ex.Message);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<string> GetUserIDFromGrid(ref int rowToRemove)
        {
            
            // Walks the visible rows, so rows hidden by a filter or a collapsed group are never
            // purged, even if ticked.
            List<string> strUserIDs = new List<string>();
            for (int r = 0; r <= this.gridControl1.VisibleRowCount - 1; r++)
            {
                int h = this.gridControl1.GetRowHandleByVisibleIndex(r);

                if (gridControl1.IsGroupRowHandle(h))
                    continue;

                // The Select value is converted directly, so an empty cell counts as
                // unticked.
                if (AppLib.lib.clsCommon.ToBoolean(gridControl1.GetCellValue(h, "Select")))
                {
                    var user_id = gridControl1.GetCellValue(h, "UserID");
                    var user_count = gridControl1.GetCellValue(h, "Logcount");
                    string strID = (user_id ?? string.Empty).ToString();
                    // A ticked row with an empty or missing UserID is skipped and adds nothing to
                    // rowToRemove. For example, ticked rows with (UserID 7, Logcount 3), (UserID
                    // 12, Logcount 5) and (no UserID, Logcount 9) return ["7","12"] and add 8.
                    if (string.IsNullOrWhiteSpace(strID)) continue;
                    strUserIDs.Add(strID);
                    rowToRemove += AppLib.lib.clsCommon.ToInt(user_count);
                   
                }
            }

            return strUserIDs;
        }
    }
}
#pragma warning restore CS1591

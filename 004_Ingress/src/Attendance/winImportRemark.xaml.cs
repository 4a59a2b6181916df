/*
 * Lets the user pick a date span, finds users with remarks in the audit list for that span, and
 * shows them in a grid with a tick box, a running number, a work code and a remark. A search takes
 * the span from either a preset combo or two date pickers and builds the grid table from two audit
 * queries. It then fills remark text and ticks from the panel table given to the constructor. The
 * constructor's second table decides which users from the all-remarks query are added. The header
 * check box, row clicks and held keys all change the flag column, and the header state is then
 * recomputed from the flags. The window shrinks to a search strip when nothing is found and grows
 * to show the grid when rows exist.
 */
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;
using System;
using System.Data;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winImportRemark.xaml
    /// </summary>
    public partial class winImportRemark : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Name of the key currently held over the grid, set on key down and cleared on key up; an
        /// empty value means a row click has no key effect.
        /// </summary>
        string strlastButton = string.Empty;
        /// <summary>
        /// Panel table whose UserID and Remark columns supply the remark text and the initial tick
        /// for matching grid rows; the constructor argument replaces this empty instance.
        /// </summary>
        DataTable dtPnlRemark = new DataTable();
        /// <summary>
        /// Table whose UserID values decide which users from the all-remarks query are added to the
        /// grid; when it has no rows that query is skipped.
        /// </summary>
        DataTable dtRemarkData = new DataTable();

        /// <summary>
        /// InitializeComponent must run first because Process and the language setup touch the
        /// named controls; both tables are stored before Process so later searches can read them.
        /// </summary>
        public winImportRemark(DataTable dtPnlRemark, DataTable deleteRemark)
        {
            InitializeComponent();
            TreeViewHelpers.ControlInvoker.ApplyWindowSettings(this);
            this.DataContext = MainWindow.objMainWindow;            
            this.dtPnlRemark = dtPnlRemark;
            this.dtRemarkData = deleteRemark;
            // Process localises the text, fills the date controls, collapses the window and wires
            // the date pickers, in that order.
            Process();
        }

        private void Process()
        {
            try
            {
                Controller_MultilangualSettings();
                Controller_FormLoad();
                // Starts in the collapsed search-only layout until a search returns rows.
                Controller_SearchStatus(false);
                // Makes Enter run a search.
                btnSearch.IsDefault = true;
                // Each handler is removed before being added so that running this again does not
                // attach it twice; both pickers share one handler, which switches to the range
                // mode.
                datStart.TextBox.EditValueChanged -= new DevExpress.Xpf.Editors.EditValueChangedEventHandler(datStart_EditValueChanged);
                datStart.TextBox.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(datStart_EditValueChanged);
                datEnd.TextBox.EditValueChanged -= new DevExpress.Xpf.Editors.EditValueChangedEventHandler(datStart_EditValueChanged);
                datEnd.TextBox.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(datStart_EditValueChanged);
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Target of the extension call that fills cboDate with the preset date choices.
        /// </summary>
        private List<AppLib.model.SelectionDate> lstDate = new List<AppLib.model.SelectionDate>();
        private void Controller_FormLoad()
        {
            try
            {
                lstDate.Populate_DateSelection(cboDate);

                // Both pickers start on the current month, from its first day to its last day.
                datStart.DisplayDate_FirstDayOfMonth();
                datEnd.DisplayDate_LastDayOfMonth();
            }
            catch  
            {
            }
        }

        /// <summary>
        /// Every caption comes from the language table, so a change of language shows on all these
        /// controls.
        /// </summary>
        private void Controller_MultilangualSettings()
        {            
            this.Title = clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690136);
            grcNo.Header = clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690168);
            grcWorkcode.Header = clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690176);
            grcRemark.Header = clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690196);
            // group control
            grpDate.Header = clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690222);
            tblDateSelection.Text = clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690234);
            tblDateRange.Text = clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690246);
            // button
            btnImport.Content = clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690270);
            btnSearch.Content = clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690286);
            btnClose.Content = clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690304);
        }

        /// <summary>
        /// Query log from database and assign to grids
        /// </summary>
        private void Controller_Select()
        {
            // Both bounds start as the current time and are replaced by one of the two branches
            // below.
            DateTime sDate = DateTime.Now;
            DateTime eDate = DateTime.Now;

            try
            {
                if (rdbDateSelection.IsChecked == true)
                {
                    // The preset text from the combo is turned into a start and end through the
                    // ref arguments.
                    Function.DateTime_Select(cboDate.EditValue.ToString(), ref sDate, ref eDate);
                }
                else
                {
                    sDate = datStart.DateTime;
                    eDate = datEnd.DateTime;

                    bool blnReturn = false;

                    // A range that ends before it starts shows a message and stops here, so no
                    // query runs and the grid keeps its old contents.
                    if (eDate < sDate)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690320), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }

                // Any exception from either branch or from the processing call is logged and not
                // rethrown.
                Select_ProcessData(sDate, eDate);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Query_AttendanceLog", "winImportRemark was trying to query data from the system", ex.ToString());
            }
        }

        /// <summary>
        /// Query log from database and assign to grids
        /// </summary>
        private void Select_ProcessData(DateTime sDate, DateTime eDate)
        {
            try
            {
                // Counts grid rows that found a match in the panel table; used only to choose the
                // header tick.
                int iCount = 0;
                
                DataTable dt1;

                // In-memory table bound to the grid: a 1-based running number, the user id as work
                // code, the remark text and the tick flag.
                DataTable dtNo = new DataTable();
                dtNo.Columns.Add("no", typeof(int));
                dtNo.Columns.Add("workcode", typeof(int));
                dtNo.Columns.Add("remark", typeof(string));
                dtNo.Columns.Add("flag", typeof(bool));
                
                DataRow drNew;
                
                string strStart = sDate.ToString();
                string strEnd = eDate.ToString();
                string systemEndTime = eDate.ToString("HH:mm");
                // The start always begins at midnight of its day, while the end keeps the end
                // value's own hour and minute; an end value at 17:45 gives a span up to 17:45 on
                // the end day.
                string sDateTime = clsCommon.ToDateFormat_24Hour(clsCommon.ToDateTime(clsCommon.ToDate(strStart) +" "+ clsFuncs.ProcessDateTimeFormat("00:00", true)));
                string eDateTime = clsCommon.ToDateFormat_24Hour(clsCommon.ToDateTime(clsCommon.ToDate(strEnd) +" "+ clsFuncs.ProcessDateTimeFormat(systemEndTime, true)));

                // process data from Remark -> grdRemark 
                using (dt1 = Function.Attendance_GetRemarkFromAuditList(sDateTime, eDateTime))
                {
                    foreach (DataRow dr in dt1.Rows)
                    {
                        // Only rows with a positive UserID and a Remark of at most 8 characters
                        // are added; a 3-character remark passes and a 9-character one is skipped.
                        // Each passing row adds one grid row, so a user found in two rows appears
                        // twice.
                        if (clsCommon.ToInt(dr["UserID"]) > 0 && dr["Remark"].ToString().Length <= 8)
                        {
                            drNew = dtNo.NewRow();
                            // The running number is the row count before the add plus one, so rows
                            // are numbered 1, 2, 3 in the order they are added.
                            drNew["no"] = dtNo.Rows.Count + 1;
                            drNew["workcode"] = Convert.ToInt32(dr["UserID"]);
                            // Remark text and tick are left empty here and filled from the panel
                            // table further down.
                            drNew["remark"] = "";
                            drNew["flag"] = false;
                            dtNo.Rows.Add(drNew);
                        }
                    }
                }

                // process All Remark -> grdRemark 
                if (dtRemarkData.Rows.Count > 0)
                {
                    using (DataTable dtRemarkAll = Function.Attendance_GetAllRemarkFromAuditList(sDateTime, eDateTime))
                    {
                        foreach (DataRow drRemarkAll in dtRemarkAll.Rows)
                        {
                            // For each all-remarks row, the table passed as the constructor's
                            // second argument is scanned for the same UserID.
                            for (int i = 0; i < dtRemarkData.Rows.Count; i++)
                            {
                                DataRow[] foundRows;

                                foundRows = dtNo.Select("workcode='" + drRemarkAll["UserID"].ToString() + "'");
                                // A user already in the grid is never added again, so later
                                // all-remarks rows for that user find it present and are skipped.
                                if (foundRows.Length == 0)
                                {
                                    if (dtRemarkData.Rows[i]["UserID"].ToString() == drRemarkAll["UserID"].ToString())
                                    {
                                        drNew = dtNo.NewRow();
                                        drNew["no"] = dtNo.Rows.Count + 1;
                                        drNew["workcode"] = Convert.ToInt32(drRemarkAll["UserID"]);
                                        drNew["remark"] = "";
                                        drNew["flag"] = false;
                                        dtNo.Rows.Add(drNew);
                                        // Stops the scan once the user is added, so each
                                        // all-remarks row adds at most one grid row.
                                        break;
                                    }
                                }
                            }

                          
                        }
                    }
                }
                
                // no content
                if (dtNo.Rows.Count == 0)
                {
                    // With no rows the user is told, the count reads zero and the window returns
                    // to the collapsed layout.
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690872), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    tblResult.Text = "0 " + clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690910);

                    Controller_SearchStatus(false);
                }
                else
                {
                    tblResult.Text = dtNo.Rows.Count.ToString() + " " + clsFuncs.PopulateMultilangual(global::Languages.Language.MsgId1690944);
                    // Expands the window so the result grid can be seen.
                    Controller_SearchStatus(true);

                    using (DataTable dt = dtNo)
	                {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Each grid row takes the remark of the first panel row with the same
                            // UserID and is ticked; rows with no match keep an empty remark and no
                            // tick.
                            for (int i = 0; i <= dtPnlRemark.Rows.Count - 1; i++)
                            {
                                if (dtPnlRemark.Rows[i]["UserID"].ToString() == dr["workcode"].ToString())
                                {
                                    dr["remark"] = dtPnlRemark.Rows[i]["Remark"].ToString();
                                    dr["flag"] = true;
                                    iCount += 1;
                                    break;
                                }
                            }
                        }

                        // The header is ticked only when every grid row matched; 3 rows with 2
                        // matches leave it unticked.
                        if (iCount < dt.Rows.Count) SetViewHeaderChecked(false); else SetViewHeaderChecked(true);
                        // The grid shows the table only after remarks and flags are set, so it
                        // opens with the final values.
                        grdRemark.ItemsSource = dt;
	                }
                    
                    
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Query_Attendance_ProcessData", "winImportRemark was trying to process log data", ex.ToString());
            }
        }

        /// <summary>
        /// Controller_SearchStatus
        /// </summary>
        /// <param name="status"></param>
        private void Controller_SearchStatus(bool status)
        {
            try
            {
                if (status)
                {
                    // Expanded layout: a 500-pixel window with a 290-pixel result row; the window
                    // is re-centred after each height change.
                    this.Height = 500;
                    Controller_FormPositionCenter();
                    gRowResult.Height = new GridLength(1 * 290, GridUnitType.Pixel);
                }
                else
                {
                    // Collapsed layout: a 170-pixel window with the result row at 1 pixel, which
                    // hides the grid.
                    this.Height = 170;
                    Controller_FormPositionCenter();
                    gRowResult.Height = new GridLength(1 * 1, GridUnitType.Pixel);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Controller_SearchStatus","winImportRemark was trying to load the user interface.", ex.ToString());
            }
        }

        /// <summary>
        /// Controller_FormPositionCenter
        /// </summary>
        private void Controller_FormPositionCenter()
        {
            try
            {
                double desktopWidth = SystemParameters.PrimaryScreenWidth;
                double desktopHeight = SystemParameters.WorkArea.Height;
                double currentWindowWidth = this.Width;
                double currentWindowHeight = this.Height;

                // Centres horizontally on the primary screen width and vertically on the work area
                // height; a 600-wide window on a 1920-wide screen gets Left 660, and a 500-high
                // window in a 1040-high work area gets Top 270.
                this.Left = (desktopWidth / 2) - (currentWindowWidth / 2);
                this.Top = (desktopHeight / 2) - (currentWindowHeight / 2);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Controller_FormPositionCenter","winImportRemark was trying to load the user interface.", ex.ToString());
            }
        }

        /// <summary>
        /// Check data column checked
        /// </summary>
        private void SetViewCheck()
        {
            // Walks the visible rows, skips group rows and counts those whose flag is true.
            int rowcount = 0;

            for (int i = 0; i <= grdRemark.VisibleRowCount - 1; i++)
            {
                int rowHandle = grdRemark.GetRowHandleByVisibleIndex(i);
                if (grdRemark.IsGroupRowHandle(rowHandle)) continue;
                bool flag = Convert.ToBoolean(grdRemark.GetCellValue(rowHandle, "flag"));
                if (flag) rowcount++;
            }
        }

        /// <summary>
        /// Set check box
        /// </summary>
        /// <param name="status"></param>
        private void SetView(bool status)
        {
            // All flags are written inside one data update so the grid refreshes once; the finally
            // block closes the update even when a write fails.
            grdRemark.BeginDataUpdate();

            try
            {
                for (int i = 0; i <= grdRemark.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdRemark.GetRowHandleByVisibleIndex(i);
                    if (grdRemark.IsGroupRowHandle(rowHandle)) continue;
                    // Writes the same value to the flag of every visible data row.
                    grdRemark.SetCellValue(rowHandle, "flag", status);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetCheck_Selected","winImportRemark was trying to set all data row back to check", ex.ToString());
            }
            finally
            {
                grdRemark.EndDataUpdate();
                SetViewCheck();
            }
        }

        /// <summary>
        /// Set To Checked
        /// </summary>
        protected void SetViewFlag()
        {
            int cnt = 0;

            try
            {
                for (int i = 0; i <= grdRemark.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdRemark.GetRowHandleByVisibleIndex(i);
                 
                    if (grdRemark.IsGroupRowHandle(rowHandle)) continue;

                    // The flag is read from the cell's display text and converted, then written
                    // back as a real true and committed so that a pending edit is stored.
                    bool flag = AppLib.lib.clsCommon.ToBoolean(grdRemark.GetCellDisplayText(rowHandle, "flag"));

                    if (flag)
                    {
                        cnt += 1;
                        grdRemark.SetCellValue(rowHandle, "flag", true);
                        grdRemark.View.CommitEditing();
                    }             
                }

                // The header is ticked only when the ticked count equals the visible row count and
                // is not zero, so an empty grid leaves it unticked.
                if (cnt == grdRemark.VisibleRowCount && cnt != 0) SetViewHeaderChecked(true); else SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetView_Flag", "winImportRemark was trying to set user selected data", ex.ToString());
            }
        }

        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // Replaces the header of the first column with a check box in the given state
                // whose mouse-down runs Header_MouseDown; the header therefore has to be rebuilt
                // whenever its state should change.
                grdRemark.Columns[0].HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateCheckHeaderTemplate(status, Header_MouseDown);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "NodeDisplayGridControl_SetViewHeaderChecked", "Edit node editor -> There is problem with UI behaviour !", ex.ToString());
            }
        }

        /// <summary>
        /// Header_MouseDown checks or unchecks all rows from the header check box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Header_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.CheckEdit chk = sender as DevExpress.Xpf.Editors.CheckEdit;

                // A ticked header clears all flags and the row selection; an unticked one sets all
                // flags and selects every row.
                if (chk.IsChecked == true)
                {
                    SetView(false);
                    grdRemark.UnselectAll();
                }
                else
                {
                    SetView(true);
                    grdRemark.SelectAll();
                }
                // Commits the edits and returns focus to the grid so the new flags are shown and
                // stored.
                grdRemark.View.CommitEditing();
                grdRemark.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "HeaderMenuDown", "Edit node editor -> There is problem with UI behaviour !", ex.ToString());
            }
        }

        private void Grid_CheckedItemChanged(object sender, RoutedEventArgs e)
        {
            // Recomputes the header tick from the current flags after a row's check box changes.
            SetViewFlag();
            SetViewCheck();
        }

        private void GridDataRow_MouseClickDown(object sender, MouseButtonEventArgs e)
        {
            bool blnUpdating = false;
            try
            {
                // Row clicks change flags only while a key is held over the grid; a plain click
                // just recomputes the header state below.
                if (strlastButton != "")
                {
                    grdRemark.BeginDataUpdate();
                    // Marks that a data update is open so the finally block can close it if an
                    // exception skips the normal close.
                    blnUpdating = true;

                    int rhFocusedRow = grdRemark.View.FocusedRowHandle;
                    int iMachineCount = 0;
                    bool blnSelection = AppLib.lib.clsCommon.ToBoolean(grdRemark.GetFocusedRowCellValue("flag"));

                    // Holding A or S while clicking flips the flag of the focused row.
                    if (strlastButton == "A" || strlastButton == "S")
                    {
                        grdRemark.SetFocusedRowCellValue("flag", !blnSelection);
                    }
                    else if (strlastButton == "Home" || strlastButton == "End")
                    {
                        // Holding Home or End while clicking clears every flag and then ticks only
                        // the selected rows, so the ticks follow the current selection.
                        for (int i = 0; i <= grdRemark.VisibleRowCount - 1; i++)
                    {
                        int rowHandle = grdRemark.GetRowHandleByVisibleIndex(i);
                        if (grdRemark.IsGroupRowHandle(rowHandle)) continue;

                        grdRemark.SetCellValue(rowHandle, "flag", false);

                    }
                        foreach (DataRowView r in grdRemark.SelectedItems)
                        {
                            r["flag"] = true;
                            iMachineCount += 1;
                        }
                    }

                    // EndDataUpdate is called here, and in finally only when an exception skips
                    // this line.
                    grdRemark.EndDataUpdate();
                    blnUpdating = false;
                }
                // Runs after every click so the header tick matches the flags, whatever key was
                // held.
                SetViewFlag();
                SetViewCheck();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winImportRemark_Search_SetView","winImportRemark_Search was trying to set hightlight data after user select", ex.ToString());
            }
            finally
            {
                if (blnUpdating) grdRemark.EndDataUpdate();
                // The commit always runs, so edits from this click are stored even after a logged
                // error.
                grdRemark.View.CommitEditing();
            }
        }

        private void Grid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Stores the key name while it is held so that GridDataRow_MouseClickDown can read it.
            strlastButton = e.Key.ToString();
           
        }

        private void Grid_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Any key release clears the stored key, so a later click with no key held does not
            // change flags.
            strlastButton = "";
        }

        #region Button Event

        private void btnImport_Event(object sender, RoutedEventArgs e)
        {
        }

        private void btnClose_Event(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSearch_Event(object sender, RoutedEventArgs e)
        {
            // Returns without searching when the main window reports a changed server
            // configuration.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // Any exception that escapes Controller_Select is swallowed here, leaving the
                // window as it was.
                Controller_Select();
            }
            catch
            {
            }
        }

        #endregion

        #region DXWindow Event

        private void cbodate_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Choosing a preset switches the search to preset mode, so the next search reads the
            // combo.
            rdbDateSelection.IsChecked = true;
        }

        private void datStart_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Shared by both date pickers; changing either one switches the search to range mode,
            // so the next search reads the pickers.
            rdbDateRange.IsChecked = true;
        }

        #endregion
    }
}

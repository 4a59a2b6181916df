/*
 * Runs the commands of the yearly roster panel. It opens a leave-type dialog for the selected day
 * cell, fills repeating shift and leave patterns into the grid, flattens imported roster rows into
 * a per-day table, and handles the toolbar buttons for edit mode, reload, import, next-year
 * creation and auto-scheduling. Grid rows are addressed by a 0-based month index, and each day has
 * its own columns whose names join a prefix (SCH, SSCH, SHRS, SLV) with the day number. The panel
 * shares isEditMode, SystemSettings.IsEditState, dtRosterChanges and winRiss across handlers. The
 * import window stored in winRiss is later read by BuildImportedRosterTable.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Windows.Threading;
using AppLib.lib;
using System.Windows.Media.Animation;
using AppLib;
using DevExpress.Xpf.Core;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlRosterShift.xaml
    /// </summary>
    public partial class pnlRosterShift : UserControl
    {
        /// <summary>
        /// Finds the day behind the current grid column, reads that day's SCH value for the
        /// selected row and passes both to a new leave-type dialog. Any failure along the way is
        /// written to the error log and not rethrown.
        /// </summary>
        private void ShowLeaveTypeDialog()
        {
            int iDays = 0;
            GridColumn sgridcolumn = new GridColumn();

            string[] tCaption;
            string sColumnName = string.Empty;

            try
            {
                sgridcolumn = gridControl_Shift1.CurrentColumn as GridColumn;

                // Stops without a message when the current column is not an editable day column
                // for the selected row.
                if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(sgridcolumn, _SelectedRowHnadler, _IsAdvancedScheduleEnabled))
                    return;

                // The day number is the part after the first underscore, so a caption like X_5
                // maps to column SCH5. A caption with no underscore throws here, and the catch
                // below logs it.
                tCaption = sgridcolumn.HeaderCaption.ToString().Split('_');
                sColumnName = "SCH" + tCaption[1];

                // An empty cell leaves iDays at 0, and that is the value the dialog receives.
                if (gridControl_Shift1.GetCellValue(_SelectedRowHnadler, sColumnName).ToString() != "")
                    iDays = Convert.ToInt32(gridControl_Shift1.GetCellValue(_SelectedRowHnadler, sColumnName));

                // A new window is created on every call and replaces the one held in winLeave.
                winLeave = new winLeaveType();

                winLeave.LoadUI(iDays, 
                    _SelectedRowHnadler, 
                    iYear_Now, 
                    sgridcolumn, 
                    string.Empty, false);

                // The handler must be attached before ShowDialog, because ShowDialog blocks until
                // the window closes. The OK click therefore runs btnLeave_OK_Click while the
                // dialog is still open.
                winLeave.btnOK.Click += new RoutedEventHandler(btnLeave_OK_Click);

                winLeave.ShowDialog();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, 
                    "Attendance Roster_Mouse_RightClick()", "", ex.ToString());
            }
        }

        /// <summary>
        /// The signature matches DependencyObject.SetValue(DependencyProperty, object), so
        /// barProgress.SetValue can be wrapped in this delegate and invoked through the dispatcher.
        /// </summary>
        public delegate void UpdateProgressHandler(DependencyProperty dp, object value);
        /// <summary>
        /// Sets the progress bar to percent on the UI thread. Dispatcher.Invoke is synchronous, so
        /// the call returns only after the value has been set at Background priority.
        /// </summary>
        private void SetProgressValue(UpdateProgressHandler UpdateProgress, int percent)
        {
            try
            {
                UpdateProgress = new UpdateProgressHandler(barProgress.SetValue);
                Dispatcher.Invoke(UpdateProgress,
                    System.Windows.Threading.DispatcherPriority.Background,
                    new object[] { ProgressBarEdit.ValueProperty, Convert.ToDouble(percent) });
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "userWC_List ProgBarPopup_BeginRefresh()", "", ex.ToString());
            }
        }

        /// <summary>
        /// Lets the current dispatcher drain pending work before returning. It pushes a nested
        /// frame and queues a Background-priority callback that ends it, so higher-priority items
        /// such as input and rendering run first.
        /// </summary>
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new System.Threading.SendOrPostCallback(delegate (object parameter)
                {
                    ((DispatcherFrame)parameter).Continue = false;
                }), frame);
            Dispatcher.PushFrame(frame);

        }

        /// <summary>
        /// Writes shift and leave patterns into the grid for each day from StartMonth/StartDay to
        /// EndMonth/EndDay. Months are passed 1-based and used 0-based as grid row indexes. One
        /// position walks the pattern arrays for every day.
        /// </summary>
        private void FillRosterCells(GridControl gridControl_Shift1, int sYear, int iDays, int StartMonth, int EndMonth, int StartDay, int EndDay, string[] tShiftCode, string[] tShiftSch, string[] tShiftHrs, string[] tLvType, bool StatusRun)
        {
            int iFirstDay = 0;
            int iLastDay = 0;

            int iShiftIndex = 0;
            int iLeaveIndex = 0;

            try
            {
                // The updates are batched between BeginDataUpdate and EndDataUpdate. If an
                // exception is thrown, control jumps to the catch block and EndDataUpdate still
                // runs in the finally block.
                gridControl_Shift1.BeginDataUpdate();

                for (int iMonth = StartMonth - 1; iMonth <= EndMonth - 1; iMonth++)
                {
                    iFirstDay = StartDay;
                    iLastDay = EndDay;
                    if (EndDay < StartDay) iLastDay = CurrentCalendar.GetDaysInMonth(sYear, iMonth + 1);
                    // Only the first month starts at StartDay and only the last month ends at
                    // EndDay; the months in between cover all their days. For example, 3/20 to
                    // 4/10 fills March 20–31 and then April 1–10. If both dates fall in the same
                    // month and EndDay < StartDay, no days are written.
                    if (iMonth != StartMonth - 1) iFirstDay = 1;

                    if (iMonth == EndMonth - 1) iLastDay = EndDay;
                    else iLastDay = CurrentCalendar.GetDaysInMonth(sYear, iMonth + 1);

                    for (int iDay = iFirstDay; iDay <= iLastDay; iDay++)
                    {
                        DateTime dtDateSche = clsFuncs.Convert_ToActualDateTime(sYear, iMonth + 1, iDay);

                        // Holiday rows are keyed by the 0-based month, while dtDeptRoster's Number
                        // column below is matched with the 1-based month.
                        DataRow[] drHoliday = this.dtHolidayDays.Select("MonthIndex = " + iMonth + " and DayIndex= " + iDay + "");
                        DataRow[] drMonthIndex = dtDeptRoster.Select("Number = " + (iMonth + 1) + "");

                        string SDP_ShiftName = "SCH" + iDay.ToString();
                        string SDP_ShiftSch = "SSCH" + iDay.ToString();
                        string SDP_ShiftHrs = "SHRS" + iDay.ToString();
                        string SDP_ShiftLvType = "SLV" + iDay.ToString();
                        string SDP_ShiftSchold = "SCH" + iDay.ToString() + "_OLD";                                        

                        // Wraps the position after 31 days, so the arrays are read only at indexes
                        // 0..30. Both indexes always move together.
                        if (iShiftIndex == 31 && iLeaveIndex == 31)
                        {
                            iShiftIndex = 0;
                            iLeaveIndex = 0;
                        }
                        // When the shift code and the leave type at the current position are both
                        // blank or "r", the pattern restarts at index 0. With shift codes
                        // {"A","B",""} and no leave types, the days get A, B, A, B and so on.
                        if ((tShiftCode[iShiftIndex] == "" || tShiftCode[iShiftIndex] == "r") && (tLvType[iLeaveIndex] == "" || tLvType[iLeaveIndex] == "r"))
                        {
                            iShiftIndex = 0;
                            iLeaveIndex = 0;
                        }

                        // Cells whose leave type is IMP are skipped. The pattern position still
                        // advances for them, so later days keep their place in the cycle.
                        if (gridControl_Shift1.GetCellValue(iMonth, SDP_ShiftLvType).ToString() != "IMP")
                        {
                            // A blank or "r" entry clears the cell to null instead of writing the
                            // marker itself.
                            if (tShiftCode[iShiftIndex] == "" || tShiftCode[iShiftIndex] == "r")
                                gridControl_Shift1.SetCellValue(iMonth, SDP_ShiftName, null);
                            else
                                gridControl_Shift1.SetCellValue(iMonth, SDP_ShiftName, tShiftCode[iShiftIndex]);

                            if (tShiftSch[iShiftIndex] == "" || tShiftSch[iShiftIndex] == "r")
                                gridControl_Shift1.SetCellValue(iMonth, SDP_ShiftSch, null);
                            else
                                gridControl_Shift1.SetCellValue(iMonth, SDP_ShiftSch, tShiftSch[iShiftIndex]);

                            if (tShiftHrs[iShiftIndex] == "" || tShiftHrs[iShiftIndex] == "r")
                                gridControl_Shift1.SetCellValue(iMonth, SDP_ShiftHrs, null);
                            else
                                gridControl_Shift1.SetCellValue(iMonth, SDP_ShiftHrs, tShiftHrs[iShiftIndex]);

                            //================================== เช็คว่า กรณี แบบ Leave  =========================================
                            if (tLvType[iLeaveIndex] != "" && drHoliday.Length == 0)
                            {
                                // On a day that is not a holiday, the leave code goes straight
                                // into the grid.
                                gridControl_Shift1.SetCellValue(iMonth, SDP_ShiftLvType, tLvType[iLeaveIndex]);
                            }
                            else
                            {
                                // On a holiday, the leave code is kept in dtLeaveDays. An existing
                                // auto-scheduled row for that day is overwritten; otherwise a new
                                // row is added with only MonthIndex, DayIndex and LV_Type set.
                                if (tLvType[iLeaveIndex] != "")
                                {
                                    DataRow[] drBeingRow = dtLeaveDays.Select("MonthIndex = " + iMonth + " and DayIndex= " + iDay + " and LV_IsAutoSche_sch=1");
                                    if (drBeingRow.Length > 0)
                                    {
                                        drBeingRow[0]["LV_Type"] = tLvType[iLeaveIndex];
                                    }
                                    else
                                    {
                                        DataRow drLeaveNew = dtLeaveDays.NewRow();
                                        drLeaveNew["MonthIndex"] = iMonth;
                                        drLeaveNew["DayIndex"] = iDay;
                                        drLeaveNew["LV_Type"] = tLvType[iLeaveIndex];
                                        dtLeaveDays.Rows.Add(drLeaveNew);
                                    }
                                }
                            }

                            // Writes the leave code into the grid whenever that day's leave cell
                            // in dtDeptRoster is empty, so on a holiday the grid can still take the
                            // code. This relies on the month number matching exactly one row,
                            // because drMonthIndex[0] is read without a check.
                            if (drMonthIndex[0][SDP_ShiftLvType].ToString() == "") gridControl_Shift1.SetCellValue(iMonth, SDP_ShiftLvType, tLvType[iLeaveIndex]);



                            // Sets the day's _OLD column to 0 for each cell that was filled.
                            gridControl_Shift1.SetCellValue(iMonth, SDP_ShiftSchold, 0);

                        }//end check old Import Roster


                        // The increments sit outside the IMP check, so every day in the range uses
                        // exactly one pattern slot.
                        iShiftIndex = iShiftIndex + 1;
                        iLeaveIndex = iLeaveIndex + 1;
                    }

                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,

                    "Attendance Roster_getDataValue1()", "Error: ", ex.ToString());
            }
            finally
            {
                gridControl_Shift1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Flattens the import window's current table into one row per person per day. A day is
        /// kept only when its SCH value is neither empty nor "-1" and the person row's SY differs
        /// from the year chosen in cboYear_1. All columns are untyped. Any exception, including
        /// winRiss not yet being set, ends the loop, and the method returns the rows collected up
        /// to that point.
        /// </summary>
        private DataTable BuildImportedRosterTable()
        {

            DataTable dtColRoster = new DataTable();

            dtColRoster.Columns.Add("PERSON_CODE");
            dtColRoster.Columns.Add("PERSON_NAME");
            dtColRoster.Columns.Add("DAY_NO");

            dtColRoster.Columns.Add("SCH");
            dtColRoster.Columns.Add("SSCH");
            dtColRoster.Columns.Add("SHRS");
            dtColRoster.Columns.Add("SLV");
            dtColRoster.Columns.Add("SY");

            try
            {
                foreach (DataRow dbrPerson in winRiss.dTableCurrent.Rows)
                {
                    for (int i = 1; i <= 31; i++)
                    {
                        if (dbrPerson["SCH" + i.ToString()].ToString() != "" &&
                            dbrPerson["SCH" + i.ToString()].ToString() != "-1" &&
                            dbrPerson["SY"].ToString() != cboYear_1.EditValue.ToString())
                        {
                            DataRow drColRoster = dtColRoster.NewRow();
                            drColRoster["PERSON_CODE"] = dbrPerson["PERSON_CODE"];
                            drColRoster["PERSON_NAME"] = dbrPerson["PERSON_NAME"];
                            drColRoster["DAY_NO"] = i;
                            drColRoster["SCH"] = dbrPerson["SCH" + i.ToString()];

                            drColRoster["SSCH"] = dbrPerson["SSCH" + i.ToString()];
                            drColRoster["SHRS"] = dbrPerson["SHRS" + i.ToString()];
                            drColRoster["SLV"] = dbrPerson["SLV" + i.ToString()];
                            // Unlike the filter above, which reads the plain SY column, this
                            // copies the day-specific SY column.
                            drColRoster["SY"] = dbrPerson["SY" + i.ToString()];

                            dtColRoster.Rows.Add(drColRoster);

                        }
                    }
                }
                
            }
            catch { }

            return dtColRoster;
        }

        /// <summary>
        /// Replaces dtRosterChanges with a new empty table holding SchID (int) and MonthIndex
        /// (string) columns, clears the two event flags and flips edit mode. The change table is
        /// reset on both entering and leaving edit mode.
        /// </summary>
        private void btnEditRoster_Click(object sender, RoutedEventArgs e)
        {
            dtRosterChanges = new DataTable();
            dtRosterChanges.Columns.Add("SchID", typeof(System.Int32));
            dtRosterChanges.Columns.Add("MonthIndex", typeof(System.String));

            isEventsCleared = false;
            isAutoScheduleSet = false;

            if (isEditMode == true)
            {
                EnableEdit(false);
                isEditMode = false;
                SystemSettings.IsEditState = false;

            }
            else
            {
                EnableEdit(true);
                isEditMode = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Flips edit mode without touching dtRosterChanges, then reloads shifts, users and
        /// employee columns. The flip happens even when a server configuration change stops the
        /// reload.
        /// </summary>
        private void btnToggleAndReload_Click(object sender, RoutedEventArgs e)
        {
            if (isEditMode == true)
            {
                EnableEdit(false);
                isEditMode = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnableEdit(true);
                isEditMode = true;
                SystemSettings.IsEditState = true;
            }

            if (MainWindow.IsServerConfigurationChange()) return;

            ListRosterShifts();
            ListRosterUsers();
            ShowEmployeeColumns();
        }

        private void btnRefreshRoster_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // Reloads only when ApplyChanged returns true. Otherwise the grid keeps its
                // current contents.
                if (ApplyChanged())
                {
                    ListRosterShifts();
                    ListRosterUsers();
                    ShowEmployeeColumns();

                }// endSaveChanges

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "butRefreshRoster_Click()", "", ex.ToString());
            }
        }

        
        private void btnImportRoster_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The import window gets the grid, the selected year and the current change table.
                // It is stored in winRiss so BuildImportedRosterTable can read its dTableCurrent
                // later.
                winRiss = new winImportRosterFile(gridControl_Shift1, clsCommon.ToInt(cboYear_1.EditValue), dtRosterChanges, true);
                winRiss.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,

                    "Attendance Roster_ImportRoster()", "Error: ", ex.ToString());
            }
        }

        private void btnCreateRoster_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // Stops early if the server configuration has changed; errors from building the
                // next year are logged rather than shown.
                CreateNextYear();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,

                    "Attendance Roster_CreateRoster()", "Error: ", ex.ToString());
            }
        }

        private void btnAutoSchedule_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // Builds the dialog from the selected year, the shift count in sedShift and the
                // panel's stored auto-schedule mode, schedule and day-type settings.
                winAutoSche = new AutoSchedule(clsCommon.ToInt(cboYear_1.EditValue),
                    sAutoScheduleMode,
                    clsCommon.ToInt(sedShift.EditValue),
                    sOpenSchedule_new, iRoster_ID,
                    true,
                    sAutoSche_DayType, sAutoSche_Sche_1,
                    sAutoSche_Sche_2, sAutoSche_Sche_3, sAutoSche_DayType);

                // Wired before the modal call so the OK click is handled while the dialog is open.
                winAutoSche.btnOK.Click += new RoutedEventHandler(btnAutoSchedule_OK_Click);

                winAutoSche.ShowDialog();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,

                    "Attendance Roster_AutoSchedule()", "Error: ", ex.ToString());
            }
        }

    }
}

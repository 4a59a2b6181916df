/*
 * Fills the roster grid, one row per month and one column set per day, with shift codes and in/out
 * values for a chosen date span. The values come either from fixed per-weekday arguments, in
 * AssignRoster, or from arrays that repeat as a cycle, in AssignRosterAll. AssignRoster reads its
 * rest-day options and weekday times from the _AutoSchedule dialog, and btnAutoSchedule_OnEvent
 * creates that dialog and wires its OK button. Both fill methods wrap their cell writes in
 * BeginDataUpdate and EndDataUpdate and log any error instead of throwing it. The event handlers
 * switch between edit and view mode, reload the panel, swap in the employee list and open the
 * schedule dialogs.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

using AppLib;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlUserRosterRTL.xaml
    /// </summary>
    public partial class pnlUserRosterRTL : UserControl
    {
        #region | Methods |

        /// <summary>
        /// Applies a weekly pattern to every day from fromDay of fromMonth through toDay of toMonth
        /// in _Year. For each date it picks the weekday's shift code for the "Col" cell and the
        /// weekday's in/out string for the "cbo" cell, and it clears the "chk" cell. Days whose
        /// "cbo" cell already holds MY_TRUE are left as they are. It relies on _AutoSchedule having
        /// been created and filled by the dialog beforehand.
        /// </summary>
        private void AssignRoster(
          int _year,
          int month,
          int fromMonth,
          int toMonth,
          int fromDay,
          int toDay,
          int shiftID,
          int shiftIN,
          int shiftOUT,
          int shiftReq,
          int shiftID1,
          int shiftIN1,
          int shiftOUT1,
          string actualIn,
          string out2,
          string in3,
          string out3,
          string in4,
          string out4,
          string actualOut,
          bool isND,
          string exclDates)
        {
            int day = default;
            int endDay = default;
            string[] strExclDates = exclDates.Split(new[] {','});
            int index2 = default;
            int index3 = default;
            int index4 = default;
            int index5 = 0;
            int index6 = default;
            int index7 = default;
            int index1 = 0;
            int num1 = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            int restDays = 0;
            int tmpRest = 0;
            DateTime theDate;
            string cellName;
            string cboName;
            string chkName;
            int days;
            DataRow[] exclDays;

            try
            {
                this.gridControl1.BeginDataUpdate();
                // Grid rows are zero-based months, so fromMonth 2 to toMonth 3 visits rows 1 and
                // 2.
                for (int row = fromMonth - 1; row <= (toMonth - 1); row++)
                {
                    day = fromDay;
                    endDay = toDay;
                    if (toDay < fromDay)
                    {
                        endDay = AppLib.IngressLib.SystemSettings.CurrentCalendar.GetDaysInMonth(_year, row + 1);
                    }

                    // Only the first month starts at fromDay and only the last month stops at
                    // toDay; every other month runs over its full length. With fromDay 20 and
                    // toDay 10, February is filled from day 20 to its last day and March from day
                    // 1 to day 10.
                    if (row != fromMonth - 1) day = 1;
                    if (row == toMonth - 1) endDay = toDay;
                    else
                    {
                        endDay = AppLib.IngressLib.SystemSettings.CurrentCalendar.GetDaysInMonth(_year, row + 1);
                    }

                    // These map each weekday position, counted from the configured first day of
                    // the week, to a row in the dialog's grid, and that row holds that weekday's
                    // Act_In or Act_Out. Position 3 is stored in index7 and is used by the
                    // Wednesday case.
                    index1 = clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 0);
                    index2 = clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 1);
                    index3 = clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 2);
                    index7 = clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 3);
                    index4 = clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 4);
                    index5 = clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 5);
                    index6 = clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 6);

                    // Each flag is set to 1 when its week-of-month checkbox is ticked and is never
                    // set back to 0 inside this method. Flags 1 to 4 stand for weeks 1 to 4, and
                    // tmpRest stands for week 5.
                    num1 = _AutoSchedule.chkRestDay1.IsChecked.Value ? 1 : num1;
                    num2 = _AutoSchedule.chkRestDay2.IsChecked.Value ? 1 : num2;
                    num3 = _AutoSchedule.chkRestDay3.IsChecked.Value ? 1 : num3;
                    num4 = _AutoSchedule.chkRestDay4.IsChecked.Value ? 1 : num4;
                    tmpRest = _AutoSchedule.chkRestDay5.IsChecked.Value ? 1 : tmpRest;
                    // An empty display text keeps the alternate rest weekday at 0, so Sunday is
                    // then treated as that weekday.
                    restDays = _AutoSchedule.cboAlternateRestday.DisplayText != "" ?
                        clsCommon.ToInt(_AutoSchedule.cboAlternateRestday.EditValue) : restDays;

                    for (int d = day; d <= endDay; d++)
                    {
                        theDate = clsFuncs.Convert_ToActualDateTime(_year, row + 1, d);

                        // DayOfWeek converts to 0 for Sunday through 6 for Saturday, and the
                        // switch below selects its case by this number.
                        days = Convert.ToInt32(theDate.DayOfWeek);
                        // Each day of the month has its own trio of grid columns, named by the day
                        // number, such as Col15, cbo15 and chk15.
                        cellName = "Col" + d.ToString();
                        cboName = "cbo" + d.ToString();
                        chkName = "chk" + d.ToString();

                        int wMonth = AppLib.Data.Function.GetWeekOfMonth(theDate);

                        // The Month filter uses the zero-based row, so a January date is matched
                        // as Month = 0. Any match makes the day count as excluded, and its "cbo"
                        // cell is then set to FALSE.
                        exclDays = _dtExcludedDays.Select("Month = " + row.ToString() + " AND Day = " + d.ToString() + " AND IsActive = " + clsCommon.MY_FALSE);
                        // A day whose "cbo" cell already equals MY_TRUE is skipped entirely. A
                        // null cell value makes ToString throw here, and the catch below logs that
                        // error.
                        if (gridControl1.GetCellValue(row, cboName).ToString() != clsCommon.MY_TRUE)
                        {
                            // Each case is tied to one weekday and uses its own shift argument and
                            // string variable: Sunday uses shiftID/actualIn, Monday shiftIN/out2,
                            // Tuesday shiftOUT/in3, Wednesday shiftReq/out3, Thursday
                            // shiftID1/in4, Friday shiftIN1/out4 and Saturday shiftOUT1/actualOut.
                            switch (days)
                            {
                                case 0:
                                    // On the alternate rest weekday, a date whose week of month
                                    // has its box ticked becomes REST_ENTRY. For other weeks the
                                    // value comes from the dialog grid if that cell shows text.
                                    // The reassigned variable carries over to later dates of the
                                    // same weekday, so a REST_ENTRY stays until the dialog
                                    // supplies a non-empty value.
                                    if (days == restDays)
                                    {
                                        if ((wMonth == 1 && num1 == 1)
                                            || (wMonth == 2 && num2 == 1)
                                            || (wMonth == 3 && num3 == 1)
                                            || (wMonth == 4 && num4 == 1)
                                            || wMonth == 5 && tmpRest == 1)
                                            actualIn = clsCommon.REST_ENTRY;
                                        else actualIn = _AutoSchedule.gridControl1.GetCellDisplayText(index1, "Act_In").ToString() != "" ? _AutoSchedule.gridControl1.GetCellValue(index1, "Act_In").ToString() : actualIn;
                                    }
                                    // A shift argument of 0 clears the day's shift cell instead of
                                    // storing 0.
                                    if (shiftID != 0) gridControl1.SetCellValue(row, cellName, shiftID);
                                    else gridControl1.SetCellValue(row, cellName, null);

                                    // An empty time string and an excluded day both give the FALSE
                                    // marker.
                                    if (actualIn != "" && exclDays.Length == 0) gridControl1.SetCellValue(row, cboName, actualIn);
                                    else gridControl1.SetCellValue(row, cboName, clsCommon.FALSE);

                                    if (actualIn != "" && exclDays.Length == 0) gridControl1.SetCellValue(row, cboName, actualIn);
                                    else gridControl1.SetCellValue(row, cboName, clsCommon.FALSE);

                                    gridControl1.SetCellValue(row, chkName, null);

                                    break;
                                case 1:
                                    // This case follows the same rest-day rule as Sunday, but it
                                    // draws Act_Out from the dialog row at index2.
                                    if (days == restDays)
                                    {
                                        if ((wMonth == 1 && num1 == 1)
                                            || (wMonth == 2 && num2 == 1)
                                            || (wMonth == 3 && num3 == 1)
                                            || (wMonth == 4 && num4 == 1)
                                            || wMonth == 5 && tmpRest == 1)
                                            out2 = clsCommon.REST_ENTRY;
                                        else out2 = _AutoSchedule.gridControl1.GetCellDisplayText(index2, "Act_Out").ToString() != "" ? _AutoSchedule.gridControl1.GetCellValue(index2, "Act_Out").ToString() : out2;
                                    }
                                    if (shiftIN != 0) gridControl1.SetCellValue(row, cellName, shiftIN);
                                    else gridControl1.SetCellValue(row, cellName, null);

                                    if (out2 != "" && exclDays.Length == 0) gridControl1.SetCellValue(row, cboName, out2);
                                    else gridControl1.SetCellValue(row, cboName, clsCommon.FALSE);

                                    gridControl1.SetCellValue(row, chkName, null);

                                    break;
                                case 2:
                                    if (days == restDays)
                                    {
                                        if ((wMonth == 1 && num1 == 1)
                                            || (wMonth == 2 && num2 == 1)
                                            || (wMonth == 3 && num3 == 1)
                                            || (wMonth == 4 && num4 == 1)
                                            || wMonth == 5 && tmpRest == 1)
                                            in3 = clsCommon.REST_ENTRY;
                                        else in3 = _AutoSchedule.gridControl1.GetCellDisplayText(index3, "Act_In").ToString() != "" ? _AutoSchedule.gridControl1.GetCellValue(index3, "Act_In").ToString() : in3;
                                    }
                                    if (shiftOUT != 0) gridControl1.SetCellValue(row, cellName, shiftOUT);
                                    else gridControl1.SetCellValue(row, cellName, null);

                                    if (in3 != "" && exclDays.Length == 0) gridControl1.SetCellValue(row, cboName, in3);
                                    else gridControl1.SetCellValue(row, cboName, clsCommon.FALSE);

                                    gridControl1.SetCellValue(row, chkName, null);

                                    break;
                                case 3:
                                    if (days == restDays)
                                    {
                                        if ((wMonth == 1 && num1 == 1)
                                            || (wMonth == 2 && num2 == 1)
                                            || (wMonth == 3 && num3 == 1)
                                            || (wMonth == 4 && num4 == 1)
                                            || wMonth == 5 && tmpRest == 1)
                                            out3 = clsCommon.REST_ENTRY;
                                        else out3 = _AutoSchedule.gridControl1.GetCellDisplayText(index7, "Act_Out").ToString() != "" ? _AutoSchedule.gridControl1.GetCellValue(index7, "Act_Out").ToString() : out3;

                                    }
                                    // Wednesday's shift code comes from shiftReq, and its dialog
                                    // value is read from the row at index7.
                                    if (shiftReq != 0) gridControl1.SetCellValue(row, cellName, shiftReq);
                                    else gridControl1.SetCellValue(row, cellName, null);

                                    if (out3 != "" && exclDays.Length == 0) gridControl1.SetCellValue(row, cboName, out3);
                                    else gridControl1.SetCellValue(row, cboName, clsCommon.FALSE);

                                    gridControl1.SetCellValue(row, chkName, null);

                                    break;
                                case 4:
                                    if (days == restDays)
                                    {
                                        if ((wMonth == 1 && num1 == 1)
                                            || (wMonth == 2 && num2 == 1)
                                            || (wMonth == 3 && num3 == 1)
                                            || (wMonth == 4 && num4 == 1)
                                            || wMonth == 5 && tmpRest == 1)
                                            in4 = clsCommon.REST_ENTRY;
                                        else in4 = _AutoSchedule.gridControl1.GetCellDisplayText(index4, "Act_In").ToString() != "" ? _AutoSchedule.gridControl1.GetCellValue(index4, "Act_In").ToString() : in4;
                                    }
                                    if (shiftID1 != 0) gridControl1.SetCellValue(row, cellName, shiftID1);
                                    else gridControl1.SetCellValue(row, cellName, null);

                                    if (in4 != "" && exclDays.Length == 0) gridControl1.SetCellValue(row, cboName, in4);
                                    else gridControl1.SetCellValue(row, cboName, clsCommon.FALSE);

                                    gridControl1.SetCellValue(row, chkName, null);

                                    break;
                                case 5:
                                    if (days == restDays)
                                    {
                                        if ((wMonth == 1 && num1 == 1)
                                            || (wMonth == 2 && num2 == 1)
                                            || (wMonth == 3 && num3 == 1)
                                            || (wMonth == 4 && num4 == 1)
                                            || wMonth == 5 && tmpRest == 1)
                                            out4 = clsCommon.REST_ENTRY;
                                        else out4 = _AutoSchedule.gridControl1.GetCellDisplayText(index5, "Act_Out").ToString() != "" ? _AutoSchedule.gridControl1.GetCellValue(index5, "Act_Out").ToString() : out4;

                                    }
                                    if (shiftIN1 != 0) gridControl1.SetCellValue(row, cellName, shiftIN1);
                                    else gridControl1.SetCellValue(row, cellName, null);

                                    if (out4 != "" && exclDays.Length == 0) gridControl1.SetCellValue(row, cboName, out4);
                                    else gridControl1.SetCellValue(row, cboName, clsCommon.FALSE);

                                    gridControl1.SetCellValue(row, chkName, null);

                                    break;
                                case 6:
                                    if (days == restDays)
                                    {
                                        if ((wMonth == 1 && num1 == 1)
                                            || (wMonth == 2 && num2 == 1)
                                            || (wMonth == 3 && num3 == 1)
                                            || (wMonth == 4 && num4 == 1)
                                            || wMonth == 5 && tmpRest == 1)
                                            actualOut = clsCommon.REST_ENTRY;
                                        else actualOut = _AutoSchedule.gridControl1.GetCellDisplayText(index6, "Act_Out").ToString() != "" ? _AutoSchedule.gridControl1.GetCellValue(index6, "Act_Out").ToString() : actualOut;
                                    }
                                    if (shiftOUT1 != 0) gridControl1.SetCellValue(row, cellName, shiftOUT1);
                                    else gridControl1.SetCellValue(row, cellName, null);

                                    if (actualOut != "" && exclDays.Length == 0) gridControl1.SetCellValue(row, cboName, actualOut);
                                    else gridControl1.SetCellValue(row, cboName, clsCommon.FALSE);

                                    gridControl1.SetCellValue(row, chkName, null);

                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog(
                    AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlUserListRTL",
                    "AssignRosterAll",
                    exp.ToString());
            }
            finally
            {
                // Ends the batch update even after an error, so the grid does not stay in update
                // mode.
                this.gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Fills the given grid by stepping through the parallel arrays shiftIN, shiftOUT and
        /// inTime with _index2, and through _remark with index2, moving one entry per day across
        /// the span. With shiftIN = {"A","B",""}, days 1 and 2 get A and B, and day 3 finds the
        /// empty entry and restarts at A. The date span is worked out the same way as in
        /// AssignRoster.
        /// </summary>
        private void AssignRosterAll(
            GridControl gridControl,
            int _year,
            int month,
            int fromMonth,
            int toMonth,
            int fromDay,
            int toDay,
            string[] shiftIN,
            string[] shiftOUT,
            string[] inTime,
            string[] _remark,
            bool isND)
        {
            int day = default;
            int endDay = default;
            int _index2 = default;
            int index2 = default;
            string cellName;
            string cboName;
            string chkName;
            string cboReq;
            DataRow[] exclDates;

            try
            {
                gridControl.BeginDataUpdate();

                // Days outside the first and last month run from 1 to the month's length; see the
                // span rule in AssignRoster.
                for (int row = fromMonth - 1; row <= (toMonth - 1); row++)
                {
                    day = fromDay;
                    endDay = toDay;
                    if (toDay < fromDay) endDay = AppLib.IngressLib.SystemSettings.CurrentCalendar.GetDaysInMonth(_year, row + 1);

                    if(row != fromMonth -1) day = 1;
                    if(row == toMonth -1) endDay = toDay;
                    else endDay = AppLib.IngressLib.SystemSettings.CurrentCalendar.GetDaysInMonth(_year, row + 1);

                    for(int d = day; d <= endDay; d++)
                    {
                        cellName = "Col" + d.ToString();
                        cboName = "cbo" + d.ToString();
                        chkName = "chk" + d.ToString();
                        cboReq = "cboReq" + d.ToString();

                        // Same lookup of excluded days as in AssignRoster. A match writes FALSE
                        // into the cboReq cell.
                        exclDates = _dtExcludedDays.Select("Month = " + row.ToString() + " AND Day = " + d.ToString() + " AND IsActive = " + clsCommon.MY_FALSE);
                        // Restarts the cycle when the current shift is empty or after 31 entries.
                        // All arrays must hold at least as many elements as the positions reached,
                        // or an index error is caught and logged. The logged error stops the fill,
                        // and the data update is still ended.
                        if (_index2 == 31 || shiftIN[_index2] == "") _index2 = 0;
                        // An empty remark restarts both counters, so the remark list also limits
                        // the length of the shift cycle.
                        if (_remark[index2] == "") { index2 = 0; _index2 = 0; }
                        // Days whose cboReq cell already equals MY_TRUE keep their values, but the
                        // counters below still advance for them.
                        if (gridControl.GetCellValue(row, cboReq).ToString() != clsCommon.MY_TRUE)
                        {

                            // The Col cell is written three times in a row. The inTime write is
                            // replaced by the last shiftIN write, so the cell ends up holding
                            // shiftIN[_index2].
                            if (shiftIN[_index2] == "") gridControl.SetCellValue(row, cellName, null);
                            else gridControl.SetCellValue(row, cellName, shiftIN[_index2]);

                            if (shiftOUT[_index2] == "") gridControl.SetCellValue(row, cboName, null);
                            else gridControl.SetCellValue(row, cboName, shiftOUT[_index2]);

                            if (inTime[_index2] == "") gridControl.SetCellValue(row, cellName, null);
                            else gridControl.SetCellValue(row, cellName, inTime[_index2]);

                            if (shiftIN[_index2] == "") gridControl.SetCellValue(row, cellName, null);
                            else gridControl.SetCellValue(row, cellName, shiftIN[_index2]);

                            // The cboReq and chk cells are written to the panel's own
                            // gridControl1, not to the gridControl argument. The two are the same
                            // grid only when the caller passes gridControl1.
                            if (_remark[index2] != "" && exclDates.Length == 0) gridControl1.SetCellValue(row, cboReq, _remark[index2]);
                            else gridControl1.SetCellValue(row, cboReq, clsCommon.FALSE);

                            // The check value is copied from the saved roster row for the same
                            // month. An empty string becomes null, and any other value is
                            // converted to an int.
                            if (_dtSavedRoster.Rows[row][chkName].ToString() == string.Empty) gridControl1.SetCellValue(row, chkName, null);
                            else gridControl1.SetCellValue(row, chkName, clsCommon.ToInt(_dtSavedRoster.Rows[row][chkName].ToString()));
                        }
                        // The counters advance once per date, whether or not the date was written.
                        _index2 = _index2 + 1;
                        index2 = index2 + 1;
                    }
                }

            }
            catch (Exception exec)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlUserListRTL",
                    "AssignRosterAll",
                    exec.ToString());
            }
            finally
            {
                // Closes the batch update opened at the start, even after a logged error.
                gridControl.EndDataUpdate();
            }
        }

        /// <summary>Matches DependencyObject.SetValue, so the progress bar is set through the Dispatcher.</summary>
        private delegate void AssignRosterGridProgress(DependencyProperty dp, object value);

        /// <summary>
        /// Sets the progress bar's value from any thread by marshalling the call onto the control's
        /// dispatcher.
        /// </summary>
        private void UpdateProgressbar(
          AssignRosterGridProgress GridProgress,
          int _progress)
        {
            try
            {
                // The delegate is bound to barProgress.SetValue, so invoking it with ValueProperty
                // sets the bar's Value.
                GridProgress = new AssignRosterGridProgress(this.barProgress.SetValue);
                // Invoke blocks until the dispatcher runs the call at Background priority. The int
                // is cast to double because ValueProperty holds a double.
                this.Dispatcher.Invoke((Delegate)GridProgress, DispatcherPriority.Background, (object)RangeBaseEdit.ValueProperty, (object)(double)_progress);
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog(
                AppLib.IngressLib.SystemSettings.ModuleName,
                "pnlUserListRTL",
                "UpdateProgressbar",
                   exp.ToString());
            }
        }

        /// <summary>
        /// Lets the UI catch up, for example to redraw the progress bar, in the middle of a long
        /// run on the UI thread.
        /// </summary>
        private void WaitForUi()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // The queued action runs at Background priority, after input and render work already
            // waiting. It then ends the nested frame.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new Action(() => { frame.Continue = false; }));
            // PushFrame runs a nested message loop until Continue is false, so this call returns
            // only after the work queued ahead of the action has run.
            Dispatcher.PushFrame(frame);
        }

        #endregion

        #region | Events |

        private void CCM_OnEvent(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the duty change list for the current user and year as a modal window. Only
                // the exception message is logged, not the stack trace.
                _UserDutyChangeList = new winUserDutyChangeList(_UserID, _EmployeeID, _Username, _Year);
                _UserDutyChangeList.ShowDialog();
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog(
                    AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlUserListRTL",
                    "CCM_OnEvent",
                    exp.Message);
            }
        }

        private void cboEdit_OnEvent(object sender, RoutedEventArgs e)
        {
            // Each toggle starts a new, empty table of edited days with ParentID and EmployeeID
            // columns, so edits recorded before the toggle are dropped.
            _dtEditedDays = new DataTable();
            _dtEditedDays.Columns.Add("ParentID", typeof(int));
            _dtEditedDays.Columns.Add("EmployeeID", typeof(string));

            // Switches between edit and view mode and keeps the panel flag, the enabled state of
            // the controls and the global IsEditState in step.
            if (_blEditing == true)
            {
                EnabledController(false);
                _blEditing = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                _blEditing = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }
        }

        private void cboView_OnEvent(object sender, RoutedEventArgs e)
        {
            // Flips the mode the same way as cboEdit_OnEvent but keeps the current edited-days
            // table.
            if (_blEditing == true)
            {
                EnabledController(false);
                _blEditing = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                _blEditing = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }

            // The mode has already been switched by this point, so returning early here skips only
            // the reload.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            // Reloads the panel from the stored user fields for the current year.
            ShowPanel(
                _UserID,
                _EmployeeID,
                _Name,
                _LastName,
                _Username,
                _DutyGroup,
                _RID,
                _DutyType,
                _Year,
                true,
                _IssueDate,
                _ExpiryDate);
        }

        private void Refresh_OnEvent(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            try
            {
                // UpdateGrid runs before ShowPanel, and ShowPanel then reloads the panel from the
                // stored user fields.
                UpdateGrid();
                ShowPanel(
                    _UserID,
                    _EmployeeID,
                    _Name,
                    _LastName,
                    _Username,
                    _DutyGroup,
                    _RID,
                    _DutyType,
                    _Year,
                    true,
                    _IssueDate,
                    _ExpiryDate);
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog(
                    AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlUserListRTL",
                    "Refresh_OnEvent",
                    exp.ToString());
            }
        }

        private void UpdateCalendar_OnEvent(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            try
            {
                // Stops when the server configuration has changed; otherwise it rebuilds the
                // calendar through ResetDefaultCalendar and logs any error.
                ResetDefaultCalendar();
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog(
                    AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlUserListRTL",
                    "UpdateCalendar_OnEvent",
                    exp.ToString());
            }
        }

        private void btnShowEmployee_OnEvent(object sender, RoutedEventArgs e)
        {
            // The wait cursor is shown while the employee list loads.
            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // One employee list panel is created on first use and reused after that, so it
                // keeps its state between visits.
                if (_pnlUserList == null) _pnlUserList = new pnlUserList();
                MainWindow.MainContentPanel.Content = _pnlUserList;
                _pnlUserList.ShowPanel();
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog(
                    AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlUserListRTL",
                    "btnEmployees_OnEvent",
                    exp.ToString());
            }
            // Because the catch handles the error, the arrow cursor comes back whether or not
            // loading failed.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void btnAutoSchedule_OnEvent(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            // These defaults are used only if the company lookups below fail to replace them.
            int dutyType = 1;
            string nights = string.Empty;

            try
            {
                // The company base and nights value are read for the company in _RID.
                // Roster_GetSingleRecord receives _RID and the query text as separate arguments.
                dutyType = clsCommon.ToInt(clsSQL.Roster_GetSingleRecord(
                    _RID.ToString(),
                    "select F_CompanyBase from TM_Company where F_CompanyID="));

                nights = clsSQL.Roster_GetSingleRecord(
                    _RID.ToString(),
                    "select F_Nights from TM_Company where F_CompanyID =");

                // A new dialog is built on each click with the chosen year, the roster mode and
                // the stored colour settings. AssignRoster later reads its checkboxes, its
                // rest-day combo and its grid through this field.
                _AutoSchedule = new AutoSchedule(
                    clsCommon.ToInt(cboYear.EditValue),
                    _RosterMode,
                    dutyType,
                    nights,
                    _RID,
                    false,
                    _bgStart,
                    _bgThis,
                    _bgStartNext,
                    _bgDayBeforeRest,
                    _bgStartBeforeDay);

                // The OK handler must be attached before ShowDialog, because ShowDialog blocks
                // until the dialog closes. Each click attaches it to a new instance, so it is
                // never subscribed twice to the same button.
                _AutoSchedule.btnOK.Click += btnOK_OnEvent;

                _AutoSchedule.ShowDialog();
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog(
                    AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlUserListRTL",
                    "btnAutoSchedule_OnEvent",
                    exp.ToString());
            }
        }

        #endregion
    }
}

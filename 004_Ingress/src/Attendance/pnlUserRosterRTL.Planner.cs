/*
 * Clears, loads and saves planner day cells for the user in _UserID and the year in _Year, working
 * either on gridControl1 or on a DataTable the caller passes in. Day cells are found by joining a
 * column prefix such as "Planner_Sche1" with a day number from 1 to 31. The load methods first
 * apply the stored pay class to scheduled days and then copy rows from clsSQL.Planner_Get into
 * those cells. UpdateGrid reads the cells named by each row of _dtEditedDays and passes them to
 * Planner_Update, then toggles edit mode through _blEditing. Every method catches its exceptions
 * and logs them with clsFuncs.WriteErrorLog rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using System.Threading;
using System.Threading.Tasks;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlUserRosterRTL.xaml
    /// </summary>
    public partial class pnlUserRosterRTL : UserControl
    {
        #region Planner
        /// <summary>
        /// Clears cells in two passes. The first pass writes the "DayType"/"Schedule" columns and
        /// the second writes the "Planner_" columns. Either pass runs only when its own year
        /// argument equals _Year, and each pass clears whole rows until it reaches one boundary
        /// row, which it clears in part before stopping.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Planner_ClearAllDates__OLD(int iThisMonth, int iEndMonth_ThisMonth, int iTotalDays_ThisMonth,
            int iStartMonth_LastMonth, int iStartMonth_LastMonth_EndY, int iEndMonth_LastMonth)
        {
            int iRowHandle = 0;

            try
            {

                // Batches the cell writes below so the grid is not redrawn after each
                // SetCellValue.
                gridControl1.BeginDataUpdate();

                if (iThisMonth == _Year)
                {
                    for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                    {
                        iRowHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                        // A row is cleared for all 31 days until its handle plus one equals
                        // iEndMonth_ThisMonth. For example, with iEndMonth_ThisMonth 3 and
                        // iTotalDays_ThisMonth 20, handles 0 and 1 are cleared in full.
                        if (iRowHandle + 1 != iEndMonth_ThisMonth)
                        {
                            for (int d = 1; d <= 31; d++)
                            {
                                gridControl1.SetCellValue(iRowHandle, "DayType" + d.ToString(), clsSystemSettings.DayOffText);
                                gridControl1.SetCellValue(iRowHandle, "Schedule1" + d.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "Schedule2" + d.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "Schedule3" + d.ToString(), null);
                            }
                        }
                        else
                        {
                            // On the boundary row the loop runs while d is below
                            // iTotalDays_ThisMonth, so in the example above handle 2 gets days 1
                            // to 19 cleared.
                            for (int d = 1; d < iTotalDays_ThisMonth; d++)
                            {
                                gridControl1.SetCellValue(iRowHandle, "DayType" + d.ToString(), clsSystemSettings.DayOffText);
                                gridControl1.SetCellValue(iRowHandle, "Schedule1" + d.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "Schedule2" + d.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "Schedule3" + d.ToString(), null);
                            }

                            // Stops the pass at the boundary row, so rows below it keep their
                            // values.
                            break;
                        }
                    }
                }

                if (iStartMonth_LastMonth == _Year)
                {
                    // Walks exactly twelve visible indexes, from 11 down to 0, whatever
                    // VisibleRowCount is.
                    for (int i = 11; i >= 0; i--)
                    {
                        iRowHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                        // Rows whose handle plus one is not iStartMonth_LastMonth_EndY are cleared
                        // from day 31 down to day 1.
                        if (iRowHandle + 1 != iStartMonth_LastMonth_EndY)
                        {
                            for (int d = 31; d >= 1; d--)
                            {
                                gridControl1.SetCellValue(iRowHandle, "Planner_DayType" + d.ToString(), clsSystemSettings.DayOffText);
                                gridControl1.SetCellValue(iRowHandle, "Planner_Sche1" + d.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "Planner_Sche2" + d.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "Planner_Sche3" + d.ToString(), null);
                            }
                        }
                        else
                        {
                            // Only days above iEndMonth_LastMonth are cleared on the boundary row.
                            // If handles equal visible indexes, with EndY 10 and
                            // iEndMonth_LastMonth 5, indexes 11 and 10 are cleared in full and
                            // index 9 gets days 31 down to 6 cleared.
                            for (int d = 31; d > iEndMonth_LastMonth; d--)
                            {
                                gridControl1.SetCellValue(iRowHandle, "Planner_DayType" + d.ToString(), clsSystemSettings.DayOffText);
                                gridControl1.SetCellValue(iRowHandle, "Planner_Sche1" + d.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "Planner_Sche2" + d.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "Planner_Sche3" + d.ToString(), null);
                            }

                            break;
                        }
                    }
                }


                // RefreshData runs before EndDataUpdate, so the grid redraws once with every
                // cleared cell.
                gridControl1.RefreshData();
                gridControl1.EndDataUpdate();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }

        }
        /// <summary>
        /// Resets every data row to the day-off text in each Planner_DayType column and sets the
        /// three Planner_Sche columns to null for days 1 to 31.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Planner_ClearAllDates_DThisMonth(int iThisMonth, int iEndMonth_ThisMonth)
        {
            int iRowHandle = 0;

            try
            {
                // Clears the whole year only when _Year falls outside the range from
                // iThisMonth to iEndMonth_ThisMonth; a year inside that range keeps its cells.
                if (iThisMonth > _Year || iEndMonth_ThisMonth < _Year)
                {
                    gridControl1.BeginDataUpdate();
                    for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                    {
                        iRowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                        // Group rows are skipped so that only data rows receive the writes.
                        if (gridControl1.IsGroupRowHandle(iRowHandle) == false)
                        {
                            for (int d = 1; d <= 31; d++)
                            {
                                gridControl1.SetCellValue(iRowHandle, "Planner_DayType" + d.ToString(), clsSystemSettings.DayOffText);
                                gridControl1.SetCellValue(iRowHandle, "Planner_Sche1" + d.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "Planner_Sche2" + d.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "Planner_Sche3" + d.ToString(), null);
                            }
                        }
                    }
                    // BeginDataUpdate and EndDataUpdate both sit inside the condition, so a year
                    // that is not cleared never starts a data update.
                    gridControl1.RefreshData();
                    gridControl1.EndDataUpdate();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }

        }
        /// <summary>
        /// Works in two steps on gridControl1 inside one data update. It first stamps the stored
        /// pay class onto each day that already has a schedule, then writes the planner rows from
        /// the database for _UserID between dtStart and dtEnd into the day cells.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Planner_GetRecords_DThisMonth(DateTime dtStart, DateTime dtEnd)
        {
            string sSLeaveType;
            string sSSche;
            string sSOTSche;
            string sSPaid;

            int iRowHandle, iDay;
            int iDaysInMonth = 0, iMonth = 0, iYear = 0;

            try
            {
                gridControl1.BeginDataUpdate();

                // The pay-class step runs only when ShowPayClass is the string "1".
                if (SystemSettings.ShowPayClass == "1")
                {
                    int iPayClass_Current = clsCommon.ToInt(clsSQL.UserInfo_GetSingleRecord(_UserID, "PayClass"));

                    // A pay class of 0 is treated as not set: the message below is shown and no
                    // day type is changed.
                    if (iPayClass_Current != 0)
                    {
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            iRowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (gridControl1.IsGroupRowHandle(iRowHandle) == false)
                            {
                                for (int d = 1; d <= 31; d++)
                                {
                                    // A day gets the pay class as its day type when either its
                                    // Sche1 or its Sche2 cell has non-empty text. When both are
                                    // empty the day type is left as it was.
                                    if (gridControl1.GetCellValue(iRowHandle, "Planner_Sche1" + d.ToString()).ToString() != "" ||
                                        gridControl1.GetCellValue(iRowHandle, "Planner_Sche2" + d.ToString()).ToString() != "")
                                    {
                                        gridControl1.SetCellValue(iRowHandle, "Planner_DayType" + d.ToString(), iPayClass_Current);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Dispatcher.Invoke shows the box on the control's UI thread and blocks
                        // until it is closed. Loading the planner records still continues
                        // afterwards.
                        Dispatcher.Invoke((Action)delegate
                        {
                            DXMessageBox.Show("Please set up pay class for the employee number - " + _UserID + " first, before overwriting schedule.." + "\r\n" + "\r\n" + "Users > User Info > click PayClass > Select from LookupEdit > Save.",
                                                "Error setting up pay class", MessageBoxButton.OK, MessageBoxImage.Error,
                                                MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                        });
                    }
                }

                // This step runs after the pay-class step, so it does not stamp the pay class onto
                // schedules written below. A null or empty result leaves the grid untouched.
                using (DataTable dt = clsSQL.Planner_Get(_UserID, dtStart, dtEnd))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Keeps the raw planner rows loaded from the database in _dtPlannerRows; it
                        // is replaced only when the query returns at least one row.
                        _dtPlannerRows = dt;
                        foreach (DataRow row in dt.Rows)
                        {

                            sSLeaveType = row["AttdCode"].ToString();
                            // The schedule is formatted with "#0.00". For example 8 becomes
                            // "8.00", while 0 or 0.004 becomes "0.00" and is then not written
                            // below.
                            sSSche = clsCommon.ToDouble(row["Schedule"]).ToString("#0.00");
                            sSOTSche = row["OTSchedule"].ToString();
                            sSPaid = row["Paid"].ToString();

                            // DateTime_GetYearMonthDay fills three values by ref. Here the first
                            // is compared with _Year, the second minus one selects the row handle,
                            // and the third is added to the column names as the day number.
                            DateTime dtPlannerDate = Convert.ToDateTime(row["ScheDate"]);
                            clsFuncs.DateTime_GetYearMonthDay(dtPlannerDate, ref iDaysInMonth, ref iMonth, ref iYear);
                            // For example, if the call returns 2024, 3 and 15 and _Year is 2024,
                            // the writes go to row handle 2 in columns such as "Planner_Sche115".
                            iDay = iMonth - 1;

                            // Only records whose year matches _Year are placed; records from
                            // other years in the query range are skipped.
                            if (iDaysInMonth == _Year)
                            {
                                // Each field is written only when it has a value, so an empty
                                // field leaves whatever the cell already held.
                                if (sSLeaveType != string.Empty)
                                {
                                    gridControl1.SetCellValue(iDay, "Planner_LvType" + iYear.ToString(), sSLeaveType);
                                }
                                if (sSSche != "0.00")
                                {
                                    gridControl1.SetCellValue(iDay, "Planner_Sche1" + iYear.ToString(), sSSche);
                                }
                                if (sSOTSche != string.Empty)
                                {
                                    gridControl1.SetCellValue(iDay, "Planner_Sche2" + iYear.ToString(), sSOTSche);
                                }
                                if (sSPaid != string.Empty)
                                {
                                    gridControl1.SetCellValue(iDay, "Planner_Sche3" + iYear.ToString(), sSPaid);
                                }
                            }
                        }
                    }
                }

                // RefreshData stays inside the try, so a failed load is logged without refreshing.
                // The finally block below still ends the data update.
                gridControl1.RefreshData();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
            finally
            {
                // EndDataUpdate is in finally so the grid leaves batch mode even when a record
                // throws partway through.
                gridControl1.EndDataUpdate();
            }

        }
        /// <summary>
        /// Applies the same pay-class step and record placement as the grid overload, but writes
        /// into the caller's dtUser and leaves gridControl1 alone. Rows are chosen by index, so a
        /// computed index beyond dtUser.Rows, or a missing column, throws. The exception is logged
        /// and the remaining records are not applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Planner_GetRecords_DThisMonth(DataTable dtUser, DateTime dtStart, DateTime dtEnd)
        {
            string sSLeaveType;
            string sSSche;
            string sSOTSche;
            string sSPaid;

            int iDay;
            int iDaysInMonth = 0, iMonth = 0, iYear = 0;

            try
            {
                if (SystemSettings.ShowPayClass == "1")
                {
                    int iPayClass_Current = clsCommon.ToInt(clsSQL.UserInfo_GetSingleRecord(_UserID, "PayClass"));

                    if (iPayClass_Current != 0)
                    {
                        // Every row of dtUser is visited, because a DataTable has no group rows to
                        // skip.
                        for (int i = 0; i < dtUser.Rows.Count; i++)
                        {
                            for (int d = 1; d <= 31; d++)
                            {
                                // A DBNull cell gives an empty string from ToString, so it counts
                                // as unscheduled.
                                if (dtUser.Rows[i]["Planner_Sche1" + d.ToString()].ToString() != "" ||
                                    dtUser.Rows[i]["Planner_Sche2" + d.ToString()].ToString() != "")
                                {
                                    dtUser.Rows[i]["Planner_DayType" + d.ToString()] = iPayClass_Current;
                                }
                            }
                        }
                    }
                    else
                    {
                        Dispatcher.Invoke((Action)delegate
                        {
                            DXMessageBox.Show("Please set up pay class for the employee number - " + _UserID + " first, before overwriting schedule.." + "\r\n" + "\r\n" + "Users > User Info > click PayClass > Select from LookupEdit > Save.",
                                                "Error setting up pay class", MessageBoxButton.OK, MessageBoxImage.Error,
                                                MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                        });
                    }
                }

                // This returns _UserID's records between dtStart and dtEnd. A null or empty result
                // leaves dtUser and _dtPlannerRows as they were.
                using (DataTable dt = clsSQL.Planner_Get(_UserID, dtStart, dtEnd))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        _dtPlannerRows = dt;
                        foreach (DataRow row in dt.Rows)
                        {

                            sSLeaveType = row["AttdCode"].ToString();
                            sSSche = clsCommon.ToDouble(row["Schedule"]).ToString("#0.00");
                            sSOTSche = row["OTSchedule"].ToString();
                            sSPaid = row["Paid"].ToString();

                            DateTime dtPlannerDate = Convert.ToDateTime(row["ScheDate"]);
                            clsFuncs.DateTime_GetYearMonthDay(dtPlannerDate, ref iDaysInMonth, ref iMonth, ref iYear);
                            iDay = iMonth - 1;

                            // The year filter is the same as in the grid overload, so records from
                            // other years never reach dtUser.
                            if (iDaysInMonth == _Year)
                            {
                                if (sSLeaveType != string.Empty)
                                {
                                    // The row index is the second value minus one and the column
                                    // suffix is the third value. For example, 3 and 15 write row
                                    // 2, column "Planner_LvType15".
                                    dtUser.Rows[iDay]["Planner_LvType" + iYear.ToString()] = sSLeaveType;
                                }
                                if (sSSche != "0.00")
                                {
                                    dtUser.Rows[iDay]["Planner_Sche1" + iYear.ToString()] = sSSche;
                                }
                                if (sSOTSche != string.Empty)
                                {
                                    dtUser.Rows[iDay]["Planner_Sche2" + iYear.ToString()] = sSOTSche;
                                }
                                if (sSPaid != string.Empty)
                                {
                                    dtUser.Rows[iDay]["Planner_Sche3" + iYear.ToString()] = sSPaid;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }

        }

        /// <summary>
        /// Saves each edited day listed in _dtEditedDays and shows progress while doing so. It
        /// first saves a changed pay class, then calls Planner_Update for each edited day and
        /// finally switches edit mode. The cursor shows a wait state for the whole run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateGrid()
        {
            this.Cursor = Cursors.Wait;

            int iCtr = 1;
            int iPayClass_New = 0;

            try
            {
                Task task = null;
                // The progress maximum is the number of edited-day rows in _dtEditedDays, and each
                // finished save adds one, so the bar is full when every row is done.
                barProgress.Maximum = _dtEditedDays.Rows.Count;
                // Resets the bar to zero before showing it, so the previous run's value is not
                // shown.
                UpdateProgressbar(null, 0);
                barProgress.Visibility = Visibility.Visible;

                List<Task> lsTasks = new List<Task>();

                if (SystemSettings.ShowPayClass == "1")
                {
                    // A null EditValue is replaced with 0 before conversion, so an empty combo
                    // compares as pay class 0.
                    iPayClass_New = clsCommon.ToInt(cboPayClass.EditValue ?? 0);
                    // _PayClass is compared against the combo value; when they match, neither
                    // the update nor the audit log runs. An empty combo counts as 0.
                    if (iPayClass_New != _PayClass)
                    {
                        // The audit entry records _PayClass as the old value and the combo value
                        // as the new one. It is written only when the update call returns true.
                        if (clsSQL.UserInfo_UpdateSingleRecord(_UserID, "PayClass", "PayClass", iPayClass_New.ToString(), DbType.String) == true)
                        {
                            clsFuncs.WriteClientUserLog("UPDATE", _RecordTitle, "PayClass", "PayClass",
                                _PayClass.ToString(), iPayClass_New.ToString());
                        }
                    }
                }


                // SQLite saves run one at a time on the calling thread. For example, with three
                // edited rows the bar steps through 1, 2 and 3 against a maximum of 3.
                if (SystemSettings.Database == DatabaseType.SQLite)
                {
                    foreach (DataRow row in _dtEditedDays.Rows)
                    {
                        // EmpNo1 is used as the grid row handle and Day as the column suffix. For
                        // example, EmpNo1 2 and Day 7 read handle 2 and pass 3 to Planner_Update.
                        int iRowHandle = Convert.ToInt32(row["EmpNo1"]);
                        int iDay = Convert.ToInt32(row["Day"]);
                        string sCol_LeaveType = "Planner_LvType" + iDay.ToString();
                        string sCol_DayType = "Planner_DayType" + iDay.ToString();
                        string sCol_Sche1 = "Planner_Sche1" + iDay.ToString();
                        string sCol_Sche2 = "Planner_Sche2" + iDay.ToString();
                        string sCol_Sche3 = "Planner_Sche3" + iDay.ToString();

                        // The column names join a prefix and the day, so Day 7 reads
                        // "Planner_LvType7" and "Planner_Sche17". A null cell would make ToString
                        // throw, which is caught and logged below.
                        string sVal_LeaveType = gridControl1.GetCellValue(iRowHandle, sCol_LeaveType).ToString();
                        string sVal_DayType = gridControl1.GetCellValue(iRowHandle, sCol_DayType).ToString();
                        string sVal_Sche1 = gridControl1.GetCellValue(iRowHandle, sCol_Sche1).ToString();
                        string sVal_Sche2 = gridControl1.GetCellValue(iRowHandle, sCol_Sche2).ToString();
                        string sVal_Sche3 = gridControl1.GetCellValue(iRowHandle, sCol_Sche3).ToString();

                        Planner_Update(iRowHandle + 1, iDay, sVal_LeaveType, sVal_DayType, sVal_Sche1, sVal_Sche2, sVal_Sche3,
                                            sCol_LeaveType, sCol_DayType, sCol_Sche1, sCol_Sche2, sCol_Sche3);

                        UpdateProgressbar(null, iCtr);
                        WaitForUi();

                        iCtr++;
                    }
                }
                else
                {
                    using (SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(20))
                    {

                        // Outside SQLite every edited row starts its own Task.Run. The tasks are
                        // gathered in lsTasks and are polled below for progress.
                        foreach (DataRow row in _dtEditedDays.Rows)
                        {
                            // In this branch EmpNo1 is used directly as the row handle, while the
                            // Sqlite branch passes iRowHandle + 1 to Planner_Update. The value
                            // handed to Planner_Update is the same in both branches for the same
                            // row.
                            int iMonth = Convert.ToInt32(row["EmpNo1"]);
                            int iDay = Convert.ToInt32(row["Day"]);
                            string sCol_LeaveType = "Planner_LvType" + iDay.ToString();
                            string sCol_DayType = "Planner_DayType" + iDay.ToString();
                            string sCol_Sche1 = "Planner_Sche1" + iDay.ToString();
                            string sCol_Sche2 = "Planner_Sche2" + iDay.ToString();
                            string sCol_Sche3 = "Planner_Sche3" + iDay.ToString();

                            // The cells are read here, on the calling thread, before the task
                            // starts, so the task gets plain strings instead of reading
                            // gridControl1 itself.
                            string sVal_LeaveType = gridControl1.GetCellValue(iMonth, sCol_LeaveType).ToString();
                            string sVal_DayType = gridControl1.GetCellValue(iMonth, sCol_DayType).ToString();
                            string sVal_Sche1 = gridControl1.GetCellValue(iMonth, sCol_Sche1).ToString();
                            string sVal_Sche2 = gridControl1.GetCellValue(iMonth, sCol_Sche2).ToString();
                            string sVal_Sche3 = gridControl1.GetCellValue(iMonth, sCol_Sche3).ToString();

                            // iMonth, iDay and the strings are declared inside the loop body, so
                            // each lambda captures its own copies. For example, rows (0, 5) and
                            // (3, 12) call Planner_Update with 1, 5 and with 4, 12.
                            Task task1 = Task.Run(() => Planner_Update(iMonth + 1, iDay,
                                                                        sVal_LeaveType, sVal_DayType, sVal_Sche1, sVal_Sche2, sVal_Sche3,
                                                                        sCol_LeaveType, sCol_DayType, sCol_Sche1, sCol_Sche2, sCol_Sche3)
                                                                        );

                            lsTasks.Add(task1);
                        }

                        // Each pass of this loop finds at most one completed task in list order,
                        // advances the progress and removes it. When no task has finished yet, the
                        // pass only calls WaitForUi for each task and then repeats.
                        while (true)
                        {
                            foreach (Task t in lsTasks)
                            {
                                WaitForUi();
                                if (t.IsCompleted == true)
                                {
                                    UpdateProgressbar(null, iCtr);
                                    WaitForUi();

                                    // The break right after Remove is needed because changing a
                                    // List while foreach is enumerating it makes the next MoveNext
                                    // throw InvalidOperationException.
                                    lsTasks.Remove(t);
                                    iCtr++;
                                    break;
                                }
                            }

                            // With no edited rows lsTasks starts empty, so the first pass exits at
                            // once.
                            if (lsTasks.Count == 0)
                            {
                                break;
                            }
                        }
                    }
                }
                // The bar is hidden only after every save has finished. When an exception jumps to
                // the catch, this line is skipped.
                barProgress.Visibility = Visibility.Hidden;

                // Saving also flips edit mode. If _blEditing was true the controls are disabled
                // and edit state is cleared, otherwise the reverse, and SystemSettings.IsEditState
                // is kept equal to _blEditing.
                if (_blEditing == true)
                {
                    EnabledController(false);
                    _blEditing = false;
                    SystemSettings.IsEditState = false;
                }
                else
                {
                    EnabledController(true);
                    _blEditing = true;
                    SystemSettings.IsEditState = true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }

            // The cursor is set back after the catch block, so it is restored even when an
            // exception was logged.
            this.Cursor = Cursors.Arrow;
        }

        #endregion
    }
}

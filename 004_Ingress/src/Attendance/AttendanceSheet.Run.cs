/*
 * Loads and shows the attendance sheet for a chosen date range, and recalculates attendance for a
 * set of users. btnRun_Click either rebinds the sheet already held in dtAttnSheet or, for a
 * day-type filter, fetches a fresh sheet on a BackgroundWorker. For Access databases on a "."
 * decimal culture, that sheet's text columns are rewritten before the UI thread hands the rows to
 * GetJobCostData. CalculateAttendance loads the shared roster, schedule, user, planner and
 * attendance tables once. It then runs CalculateUserAttendance per user, sequentially or as
 * throttled tasks, and redraws the panel when every user is done.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.ServiceModel;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;


using AppLib;
using AppLib.lib;
using System.Data.SqlClient;
using AppLib.Data;
using Newtonsoft.Json;

namespace Ingress.Attendance
{
    public partial class AttendanceSheet : System.Windows.Controls.UserControl
    {
        private void btnRun_Click(object sender, RoutedEventArgs e)
        {
            dtTimeClick = DateTime.Now;
            // Only the date parts of the range are kept, so the worker compares and queries whole
            // days.
            DateTime dTimeStart = dateRange1.EditValue.Start.Value.Date;
            DateTime dTimeEnd = dateRange1.EditValue.End.Value.Date;
            bool isCheckingDecimal = false;
            bool isCheckingTime = false;

            // Index 0 means no day-type filter, so the else branch reuses the existing dtAttnSheet
            // without querying again.
            if (cboDayType.SelectedIndex != 0)
            {
                string sLimit = string.Empty;
                bool isLimit = false;
                bool isAllUser = bAllUser;
                #region DataSelection
                // The filter string is built on the UI thread because it reads editor text. Single
                // quotes in the roster text are doubled so the LIKE literal stays closed, e.g.
                // O'Neil becomes O''Neil.
                string sDateSelection = "DateString >= '" + dateRange1.EditValue.Start.Value.Date.ToString(DateFormat) + "' and DateString <= '" + dateRange1.EditValue.End.Value.Date.ToString(DateFormat) + "'";

                if (!string.IsNullOrEmpty(editWorkRoster.Text)) sDateSelection += " and RosterName like '%" + editWorkRoster.Text.Replace("'", "''") + "%'";


                // Each index from 1 to 7 appends one predefined day-status condition. Any other
                // index leaves only the date and roster conditions.
                switch (cboDayType.SelectedIndex)
                {
                    case 1:
                        sDateSelection += " and " + strDayMatchQuery;
                        break;
                    case 2:
                        sDateSelection += " and " + strDayNARostQuery;
                        break;
                    case 3:
                        sDateSelection += " and " + strDayNAUserQuery;
                        break;
                    case 4:
                        sDateSelection += " and " + strDayNAQuery;
                        break;
                    case 5:
                        sDateSelection += " and " + strDayNASchQuery;
                        break;
                    case 6:
                        sDateSelection += " and " + strDayAbsentQuery;
                        break;
                    case 7:
                        sDateSelection += " and " + strDayHolidayQuery;
                        break;
                    default:
                        break;
                }
                #endregion
                panelProgress.Visibility = System.Windows.Visibility.Visible;
                gridRecord.Visibility = System.Windows.Visibility.Hidden;

                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(delegate (object s, DoWorkEventArgs args)
                {
                    // The filter string is used here only, to count matching rows and decide
                    // whether a row limit is needed.
                    int iRowCount = Function.Attn_Sheet_Count(bAllUser, dtUser, sDateSelection, dTimeStart, dTimeEnd);

                    // The limit applies only when start and end fall on different calendar days.
                    // Example: a range of the 1st to the 31st with 5000 rows and a display count
                    // of 1000 gives sLimit = SQLGetRow(1000), while a single day is never limited.
                    if (dTimeStart.ToString("yyyyMMdd") != dTimeEnd.ToString("yyyyMMdd"))
                    {
                        isLimit = iRowCount > MainWindow.gAttendanceSheet_DisplayCount;
                        if (isLimit) sLimit = clsFuncs.SQLGetRow(MainWindow.gAttendanceSheet_DisplayCount);
                    }
                    // The fetched table is also stored in the dtAttnSheet field, so the row
                    // rewrites below change the shared sheet.
                    using (DataTable dTemp = dtAttnSheet = clsSQL.Attn_Sheet_Get(isAllUser, userSelection, dtUser, dTimeStart, dTimeEnd, sLimit))
                    {
                        // Both flags stay false unless the database is Access. isCheckingTime only
                        // has an effect inside the isCheckingDecimal block, so time columns are
                        // rewritten only when both conditions hold.
                        if (AppLib.IngressLib.SystemSettings.Database == DatabaseType.MDB)
                        {
                            if (AppLib.IngressLib.SystemSettings.CulturePC.NumberFormat.NumberDecimalSeparator == ".") isCheckingDecimal = true;
                            if (AppLib.IngressLib.SystemSettings.CulturePC.DateTimeFormat.TimeSeparator == ":") isCheckingTime = true;
                        }

                        if (isCheckingDecimal)
                        {
                            // BeginInit and EndInit bracket the bulk rewrite of every row.
                            dtAttnSheet.BeginInit();
                            for (int i = 0; i < dtAttnSheet.Rows.Count; i++)
                            {
                                if (isCheckingTime)
                                {
                                    // Time texts swap colons for dots, e.g. "08:30" becomes
                                    // "08.30".
                                    dtAttnSheet.Rows[i]["PlannerStart"] = Convert.ToString(dtAttnSheet.Rows[i]["PlannerStart"]).Replace(":", ".");
                                    dtAttnSheet.Rows[i]["PlannerEnd"] = Convert.ToString(dtAttnSheet.Rows[i]["PlannerEnd"]).Replace(":", ".");
                                    dtAttnSheet.Rows[i]["AttnIn"] = Convert.ToString(dtAttnSheet.Rows[i]["AttnIn"]).Replace(":", ".");
                                    dtAttnSheet.Rows[i]["AttnOut"] = Convert.ToString(dtAttnSheet.Rows[i]["AttnOut"]).Replace(":", ".");
                                    dtAttnSheet.Rows[i]["AttnOut_2"] = Convert.ToString(dtAttnSheet.Rows[i]["AttnOut_2"]).Replace(":", ".");
                                    dtAttnSheet.Rows[i]["AttnIn_2"] = Convert.ToString(dtAttnSheet.Rows[i]["AttnIn_2"]).Replace(":", ".");
                                }
                                // Numeric texts swap dots for commas, e.g. "12.5" becomes "12,5".
                                // This runs for every row whenever isCheckingDecimal is set,
                                // whatever isCheckingTime is.
                                dtAttnSheet.Rows[i]["StatusOT"] = Convert.ToString(dtAttnSheet.Rows[i]["StatusOT"]).Replace(".", ",");
                                dtAttnSheet.Rows[i]["DiffMinMonth"] = Convert.ToString(dtAttnSheet.Rows[i]["DiffMinMonth"]).Replace(".", ",");
                                dtAttnSheet.Rows[i]["DiffMinDay"] = Convert.ToString(dtAttnSheet.Rows[i]["DiffMinDay"]).Replace(".", ",");
                                dtAttnSheet.Rows[i]["Amount"] = Convert.ToString(dtAttnSheet.Rows[i]["Amount"]).Replace(".", ",");
                                dtAttnSheet.Rows[i]["AmoutOTMon"] = Convert.ToString(dtAttnSheet.Rows[i]["AmoutOTMon"]).Replace(".", ",");
                                dtAttnSheet.Rows[i]["AmoutOTDay"] = Convert.ToString(dtAttnSheet.Rows[i]["AmoutOTDay"]).Replace(".", ",");
                                dtAttnSheet.Rows[i]["Rate1"] = Convert.ToString(dtAttnSheet.Rows[i]["Rate1"]).Replace(".", ",");
                                dtAttnSheet.Rows[i]["Rate2"] = Convert.ToString(dtAttnSheet.Rows[i]["Rate2"]).Replace(".", ",");
                                dtAttnSheet.Rows[i]["Rate3"] = Convert.ToString(dtAttnSheet.Rows[i]["Rate3"]).Replace(".", ",");
                                dtAttnSheet.Rows[i]["Rate4"] = Convert.ToString(dtAttnSheet.Rows[i]["Rate4"]).Replace(".", ",");
                                dtAttnSheet.Rows[i]["Rate5"] = Convert.ToString(dtAttnSheet.Rows[i]["Rate5"]).Replace(".", ",");
                                dtAttnSheet.Rows[i]["Rate6"] = Convert.ToString(dtAttnSheet.Rows[i]["Rate6"]).Replace(".", ",");
                            }
                            dtAttnSheet.EndInit();
                        }

                        // For Persian or Hijri calendars, DateString is converted row by row into
                        // the calendar's display form after all other rewrites.
                        if (AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Persian || AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Hijri)
                        {
                            for (int i = 0; i < dtAttnSheet.Rows.Count; i++)
                            {
                                dtAttnSheet.Rows[i]["DateString"] = Function.ToDateFormatByCalendarType(dtAttnSheet.Rows[i]["DateString"].ToString());
                            }
                        }
                    }
                });
                // Runs on the UI thread after DoWork ends, so grid and label updates are made here
                // rather than in DoWork.
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object s, RunWorkerCompletedEventArgs args)
                {
                    // The combo is read again at completion, so its current selection picks the
                    // branch.
                    if (cboDayType.SelectedIndex != 0)
                    {
                        DataRow[] dRows;
                        // The sheet is fetched again with the same user selection, dates and
                        // limit. The rows are then filtered in memory by roster name only, and the
                        // day-type filter string is not applied to them.
                        using (DataTable dTemp = clsSQL.Attn_Sheet_Get(isAllUser, userSelection, dtUser, dTimeStart, dTimeEnd, sLimit))
                            dRows = dTemp.Select("RosterName like '%" + editWorkRoster.Text.Replace("'", "''") + "%'");
                        // CopyToDataTable throws on an empty array, so a match count of zero
                        // clears the grid instead.
                        if (dRows.Length > 0)
                            GetJobCostData(dRows.CopyToDataTable(), dTimeStart, dTimeEnd, isCheckingDecimal, isCheckingTime);
                        else
                            gridControl1.ItemsSource = null;
                    }
                    else
                        GetJobCostData(dtAttnSheet, dTimeStart, dTimeEnd, isCheckingDecimal, isCheckingTime);

                    // The totals text is rebuilt only when the totals box is ticked, after the
                    // grid has been rebound.
                    if (chkTotal.IsChecked == true)
                    {
                        tblTotal.Text = GetTotalText();
                    }

                    marqueeProgressBarEdit1.Visibility = System.Windows.Visibility.Hidden;
                    gridRecord.Visibility = System.Windows.Visibility.Visible;
                    gridControl1.ShowLoadingPanel = false;
                });

                worker.RunWorkerAsync();
            }
            else
            {
                isCheckingDecimal = false;
                isCheckingTime = false;

                if (AppLib.IngressLib.SystemSettings.Database == DatabaseType.MDB)
                {
                    if (AppLib.IngressLib.SystemSettings.CulturePC.NumberFormat.NumberDecimalSeparator == ".") isCheckingDecimal = true;
                    if (AppLib.IngressLib.SystemSettings.CulturePC.DateTimeFormat.TimeSeparator == ":") isCheckingTime = true;
                }

                // Same culture test as in the worker, run synchronously on the UI thread before
                // rebinding the existing sheet.
                GetJobCostData(dtAttnSheet, dTimeStart, dTimeEnd, isCheckingDecimal, isCheckingTime);
            }

            // RunWorkerAsync returns at once, so on the filtered path these three refresh calls
            // run on the UI thread while the worker is still fetching.
            if (!ExternalChange && !isDontScan)
            {
                GetdtOfficeLeave();
                clsSQL.Scanner_UpdateWhenOpenSpecific(MainWindow.fName, scanDate, false);
                clsSQL.Plan_InsertJobTimeCostFromM_talaSch();
            }
        }

        #region Attendance Calculation
        /// <summary>
        /// Recalculates attendance for every row of dTableUser. Each user's rows are taken from
        /// dtAttn by USER_ID and passed, with isRowExisted and the shared lookup tables, to
        /// CalculateUserAttendance. Progress is reported as the number of users finished, and the
        /// panel for m_sDateSelection is redrawn at the end.
        /// </summary>
        private void CalculateAttendance(DateTime dTimeStart, DateTime dTimeEnd, bool isRowExisted, DataTable dtAttn, DataTable dTableUser, UpdateProgressBarDelegate updatePbDelegate)
        {
            // Counts finished users. Access mode updates it in the loop and task mode updates it
            // in the polling loop, never both at once.
            int iCount = 0;
            List<Task> _task = new List<Task>();

            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += new DoWorkEventHandler(delegate (object s, DoWorkEventArgs args)
            {
                InitProgressBar(updatePbDelegate, dTableUser.Rows.Count);

                // All lookup tables are loaded once and shared by every per-user call. The using
                // block stays open until the polling loop below sees every task complete, so
                // nothing is disposed while a task still uses it.
                using (SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(20))
                using (DataTable dTableRoster = clsSQL.Roster_All_Get())
                using (DataTable dTableSche = clsSQL.Sche_All_Get())
                using (DataTable dTableU = clsSQL.User_GetUserInfo_RosterInfo())
                using (DataTable dTablePlanner = clsSQL.Planner_Get(dTimeStart, dTimeEnd))
                using (DataTable dTableAttn = clsSQL.Attn_Get_Sche(dTimeStart, dTimeEnd))
                {
                    foreach (DataRow dRowUser in dTableUser.Rows)
                    {
                        // The id is spliced into the filter unquoted, so the USER_ID comparison is
                        // numeric.
                        DataRow[] dRows = dtAttn.Select("USER_ID = " + dRowUser["USER_ID"].ToString() + "");

                        // With an Access database, users are calculated one by one on the worker
                        // thread and the task list stays empty.
                        if (AppLib.IngressLib.SystemSettings.Database == DatabaseType.MDB)
                        {
                            CalculateUserAttendance(dRows, isRowExisted, dTableSche, dTableRoster, dTableU, dTablePlanner, dTableAttn);
                            worker.ReportProgress(iCount);
                            iCount++;
                        }
                        else
                        {
                            // Every task is started at once, but the semaphore lets at most 20 of
                            // them run CalculateUserAttendance at the same time.
                            Task task = Task.Factory.StartNew(() =>
                            {
                                concurrencySemaphore.Wait();
                                try
                                {
                                    CalculateUserAttendance(dRows, isRowExisted, dTableSche, dTableRoster, dTableU, dTablePlanner, dTableAttn);
                                }
                                finally
                                {
                                    // Releasing in finally frees the slot even if a calculation
                                    // throws, so the remaining tasks can still proceed.
                                    concurrencySemaphore.Release();
                                }
                            });
                            _task.Add(task);
                        }
                    }

                    // Polls the task list, removing one completed task per pass and reporting one
                    // more finished user each time. The break right after Remove stops the
                    // enumeration before the modified list is read again. With an empty list, as
                    // in Access mode, the loop exits on its first pass.
                    while (true)
                    {
                        foreach (Task task in _task)
                        {
                            DoEvents();
                            if (task.IsCompleted)
                            {
                                worker.ReportProgress(iCount);
                                _task.Remove(task);
                                iCount++;
                                break;
                            }
                        }

                        if (_task.Count == 0) break;
                    }
                }
            });
            worker.ProgressChanged += new ProgressChangedEventHandler(delegate (object s, ProgressChangedEventArgs args)
            {
                // ProgressPercentage carries the raw count of finished users, not a percentage,
                // and is written straight into the bar's value.
                barProgress.Value = args.ProgressPercentage;
            });
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object s, RunWorkerCompletedEventArgs args)
            {
                barProgress.Visibility = System.Windows.Visibility.Hidden;
                chkTotal.IsEnabled = true;

                // "DateRange" redraws with the stored start and end dates. Any other selection
                // name goes to ShowPanel.
                if (m_sDateSelection != "DateRange")
                    ShowPanel(m_sDateSelection, false, false);
                else
                    ShowPanelDateRange("DateRange", m_dTimeStart, m_dTimeEnd, false, false);
            });

            worker.RunWorkerAsync();
        }
        #endregion
    }
}

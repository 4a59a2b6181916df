/*
 * Loads a user's roster calendar for a date range on a background worker, adds thirty-one day
 * columns and, when the culture calendar is Hijri or Persian, converts the table before handing it
 * to the roster planner. The completed handler then binds the result to the grid, records the
 * range and leap-year flag, selects the user and fills the issue and expiry date fields. Two small
 * helpers set the pay class to zero.
 */
using AppLib.lib;
using FarsiLibrary.FX.Utils;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Controls;

namespace Ingress.Attendance
{
    public partial class pnlUserRosterRTL : UserControl
    {
        #region --------------- User Roster -------------------
        private void Update_UserRoster(DateTime dTimeStart, DateTime dTimeEnd, bool isLeapYear, string sUserID, DateTime dTimeIssue, DateTime dTimeExpiry)
        {
            #region ---------- Run background worker ----------
            // These locals are captured by both delegates: DoWork assigns dtRoster, and the
            // completed handler reads it and fills the six date parts.
            DataTable dtRoster = null;
            int iStartYear = 0, iStartMonth = 0, iStartDay = 0;
            int iEndYear = 0, iEndMonth = 0, iEndDay = 0;

            BackgroundWorker bWorker = new BackgroundWorker();
            bWorker.DoWork += delegate (object s, DoWorkEventArgs args)
            {
                using (DataTable dtCalendar = AppLib.lib.clsSQL.Roster_GetRosterCalendarDisplay(_RID.ToString(),
                                                                                              dTimeStart, dTimeEnd))
                {
                    //Step 2: Add into new columns into DataTable, for upcoming roster binding
                    for (int i = 1; i <= 31; i++)
                    {
                        // Adding a column with a DefaultValue fills every row already in the
                        // table, so DAY_7 holds 7 in each row and DAY_1 to DAY_31 hold 1 to 31.
                        DataColumn colDay = new DataColumn
                        {
                            ColumnName = "DAY_" + i.ToString(),
                            DataType = typeof(System.Int32),
                            DefaultValue = i
                        };
                        dtCalendar.Columns.Add(colDay);
                    }

                    // Only the Hijri branch also passes _Year to its conversion; all three
                    // branches then update the planner and copy dtCalendar.
                    if (CultureHelper.CalendarType == CalendarType.Hijri)
                    {
                        dtRoster = clsFuncs.ProcessHijriCalendar(dtCalendar, dTimeStart, dTimeEnd, isLeapYear,
                                                                 _Year);
                        clsFuncs.Update_RosterPlanner(_RID, dTimeStart, dTimeEnd, dtRoster,
                                                      ref m_RosterPlannerResult);
                        // The copy is taken from dtCalendar, not from the converted dtRoster, and
                        // only after the planner update has run.
                        m_dtRosterOriginal = dtCalendar.Copy();
                    }
                    else if (CultureHelper.CalendarType == CalendarType.Persian)
                    {
                        dtRoster = clsFuncs.ProcessPersianCalendar(dtCalendar, dTimeStart, dTimeEnd, isLeapYear);
                        clsFuncs.Update_RosterPlanner(_RID, dTimeStart, dTimeEnd, dtRoster,
                                                      ref m_RosterPlannerResult);
                        m_dtRosterOriginal = dtCalendar.Copy();
                    }
                    else
                    {
                        // For any other calendar no conversion is done, so the grid and the
                        // planner share the same table.
                        dtRoster = dtCalendar;
                        clsFuncs.Update_RosterPlanner(_RID, dTimeStart, dTimeEnd, dtCalendar, ref m_RosterPlannerResult);
                        m_dtRosterOriginal = dtCalendar.Copy();
                    }

                    // Go through grid rows again to disable cell edit for user not in his control
                    DisableUneditedCell(dtRoster, dTimeStart, dTimeEnd);
                }
            };
            bWorker.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs args)
            {
                // On failure the error is logged, the grid is left empty and m_RosterLoaded
                // becomes false, while the range, user and date fields are still set.
                if (args.Error != null)
                    clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance - pnlUserRosterRTL", "Update_UserRoster", args.Error.ToString());
                gridControl1.ItemsSource = args.Error == null ? dtRoster : null;
                m_RosterDateStart = dTimeStart;
                m_RosterDateEnd = dTimeEnd;
                m_IsLeapYear = isLeapYear;

                cboUserID.EditValue = sUserID;
                m_RosterLoaded = args.Error == null;

                txtIssueDate.Text = clsFuncs.Process_DateTime(dTimeIssue, string.Empty, false, false);
                txtExpiryDate.Text = clsFuncs.Process_DateTime(dTimeExpiry, string.Empty, false, false);
                // Splits the issue and expiry dates into year, month and day through ref
                // arguments, which the two text-control helpers below then take.
                clsFuncs.DateTime_GetYearMonthDay(dTimeIssue, ref iStartYear, ref iStartMonth, ref iStartDay);
                clsFuncs.DateTime_GetYearMonthDay(dTimeExpiry, ref iEndYear, ref iEndMonth, ref iEndDay);
                TXTextControl_UserRoster1(iStartYear, iStartMonth, iStartDay, iEndYear, iEndMonth, iEndDay);

                TXTextControl_UserRoster3(iStartYear, iEndYear);
                // The loading panel is hidden whether or not the worker failed.
                gridControl1.ShowLoadingPanel = false;
            };

            // Returns at once; the grid and the m_ fields change only when the completed handler
            // runs.
            bWorker.RunWorkerAsync();
            #endregion
        }
        #endregion ------------------------------------------------------
        #region --------------- Schedule --------------------
        private void ResetPayClass()
        {
            // Sets _PayClass and the combo to 0 in a single chained assignment.
            cboPayClass.EditValue = _PayClass = 0;
        }

        /// <summary>
        /// Does the same as ResetPayClass: the chained assignment sets _PayClass to 0 and writes
        /// that 0 to the combo.
        /// </summary>
        private void ClearPayClass()
        {
            cboPayClass.EditValue = _PayClass = 0;
        }
        #endregion ------------------------------------------------------
    }
}

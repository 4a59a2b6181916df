/*
 * Writes one user's attendance planner into a month-by-day layout and blanks the cells for days
 * outside a from–to date range. Each row stands for one month (row handle or row index is the
 * month minus one), and each day has its own columns, named by a prefix plus the day number 1 to
 * 31. Both Load_Event overloads read the planner rows for sShownUserID from clsSQL.Planner_Get,
 * keep that table in _dtPlanner and write only dates whose year equals iShownYear. One overload
 * writes through gridControl1 and the other writes into a given DataTable.
 * RecordEventForDisableCols and LoadEventForDisableCols work only on gridControl1 and compare
 * their years with iShownYear.
 */
using System;
using System.Data;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Interop;

using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using System.Web.Script.Serialization;
using AppLib.Data;
using AppLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlUserRoster.xaml
    /// </summary>
    public partial class pnlUserRoster : UserControl
    {
        #region " Private Methods "
        /// <summary>
        /// hundle event record events to disable editc currelnt row cells when current month is other thenselected month
        /// </summary>
        /// <param name="iFromYear"></param>
        /// <param name="iFromMonth"></param>
        /// <param name="iFromDay"></param>
        /// <param name="iToYear"></param>
        /// <param name="iToMonth"></param>
        /// <param name="iToDay"></param>
        private void RecordEventForDisableCols(int iFromYear, int iFromMonth, int iFromDay, int iToYear, int iToMonth, int iToDay)
        {
            // Holds the handle of the row being edited; both passes below rely on handle + 1 being
            // that row's month number.
            int iRowHandle = 0;
            try
            {
                // Batches the cell writes so the grid refreshes once, at EndDataUpdate.
                gridControl1.BeginDataUpdate();

                //disable month columns before selected month
                if (iFromYear == iShownYear)
                {
                    // Walks rows from January onward, blanking whole months until it reaches the
                    // from-month. The break below stops it there, so later months keep their
                    // values.
                    for (int iIndex = 0; iIndex < gridControl1.VisibleRowCount; iIndex++)
                    {
                        iRowHandle = gridControl1.GetRowHandleByVisibleIndex(iIndex);

                        // Any row before the from-month falls outside the range, so every one of
                        // its 31 days is blanked.
                        if (iRowHandle + 1 != iFromMonth)
                        {
                            // Clears the in text to an empty string and the transfer, pay-class
                            // and card-number values to null for each day column of the month.
                            for (int c = 1; c <= 31; c++)
                            {
                                gridControl1.SetCellValue(iRowHandle, "colIn" + c.ToString(), "");
                                gridControl1.SetCellValue(iRowHandle, "colTran" + c.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "colPC" + c.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "colCardNo" + c.ToString(), null);
                            }
                        }
                        else
                        { 
                            // In the from-month only the days before iFromDay are blanked. For
                            // example, iFromDay = 10 clears days 1 to 9 and keeps day 10 onward.
                            for (int g = 1; g < iFromDay; g++)
                            {
                                gridControl1.SetCellValue(iRowHandle, "colIn" + g.ToString(), "");
                                gridControl1.SetCellValue(iRowHandle, "colTran" + g.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "colPC" + g.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "colCardNo" + g.ToString(), null);
                            }

                            // Leaves the loop once the from-month is handled, so no row after it
                            // is touched by this pass.
                            break;
                        }
                    }
                }


                // Runs apart from the from-year check, so a range that starts and ends in the
                // shown year has both ends trimmed.
                if (iToYear == iShownYear)
                {
                    //disable month columns after selected month
                    for (int iIndex = 11; iIndex >= 0; iIndex--)
                    {
                        // Walks from visible index 11 back to 0 (December first), blanking months
                        // that come after the to-month until it reaches the to-month itself.
                        iRowHandle = gridControl1.GetRowHandleByVisibleIndex(iIndex);

                        // This pass blanks the out column with an empty string, where the from
                        // pass blanks the in column.
                        if (iRowHandle + 1 != iToMonth)
                        {
                            for (int c = 31; c >= 1; c--)
                            {
                                gridControl1.SetCellValue(iRowHandle, "colOut" + c.ToString(), "");
                                gridControl1.SetCellValue(iRowHandle, "colTran" + c.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "colPC" + c.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "colCardNo" + c.ToString(), null);
                            }
                        }
                        else
                    { 
                            // In the to-month only the days after iToDay are blanked. For example,
                            // iToDay = 20 clears days 31 down to 21 and keeps days 1 to 20.
                            for (int g = 31; g > iToDay; g--)
                            {
                                gridControl1.SetCellValue(iRowHandle, "colOut" + g.ToString(), "");
                                gridControl1.SetCellValue(iRowHandle, "colTran" + g.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "colPC" + g.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "colCardNo" + g.ToString(), null);
                            }

                            // Stops once the to-month is handled, so earlier months keep what the
                            // from pass left.
                            break;
                        }
                    }
                }

                // Closes the batch opened at the start, and the grid shows all the cleared cells
                // at once.
                gridControl1.EndDataUpdate();
            }
            catch (Exception ex)
            {
                // Failures are logged under this method's name and not rethrown, so the caller
                // goes on as if the masking had worked.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlUserRoster", "RecordEventForDisableCols", ex.ToString());
            }
        }

        /// <summary>
        /// disable full roewof grid when month is full
        /// </summary>
        /// <param name="iFromYear"></param>
        /// <param name="iToYear"></param>
        private void LoadEventForDisableCols(int iFromYear, int iToYear)
        {
            int iRowHandle = 0;
            try
            {
                // Acts only when the shown year lies wholly outside the range. For example, with
                // iShownYear = 5 and a range from year 6, or from year 2 to year 4, every month is
                // blanked; if the shown year falls inside the range, nothing changes here.
                if (iFromYear > iShownYear || iToYear < iShownYear)
               { 
                    gridControl1.BeginDataUpdate();

                    //loop for all wrks in current page
                    for (int iIndex = 0; iIndex < gridControl1.VisibleRowCount; iIndex++)
                    {
                       iRowHandle = gridControl1.GetRowHandleByVisibleIndex(iIndex);

                        // Skips group rows, because only data rows hold the per-day cells.
                        if (!gridControl1.IsGroupRowHandle(iRowHandle))
                        { 
                            //for c = 1 to 31
                            for (int c = 1; c <= 31; c++)
                            {
                                // Blanks the in text and clears the transfer, pay-class and
                                // card-number values for all 31 days of the row.
                                gridControl1.SetCellValue(iRowHandle, "colIn" + c.ToString(), "");
                                gridControl1.SetCellValue(iRowHandle, "colTran" + c.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "colPC" + c.ToString(), null);
                                gridControl1.SetCellValue(iRowHandle, "colCardNo" + c.ToString(), null);
                            }
                        }
                    }

                    gridControl1.EndDataUpdate();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the grid may be left partly blanked.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlUserRoster", "LoadEventForDisableCols", ex.ToString());
            }
        }

        /// <summary>
        /// Load User Attnd. Planner
        /// </summary>
        /// <param name="dtFrom"></param>
        /// <param name="dtTo"></param>
        private void Load_Event(DateTime dtFrom, DateTime dtTo)
        {
            // Per-row working values, reused for each planner row in the loop below.
            string sShiftCode = string.Empty;
            string sOverTime = string.Empty;
            string sLeave = string.Empty;
            string sLate = string.Empty;
            string sLeft = string.Empty;
            string sRestrict = string.Empty;
            string sAbsent = string.Empty;
            string sDescp = string.Empty;

            string sInColName = string.Empty;
            string sOutColName = string.Empty;
            string sLeaveColName = string.Empty;
            string sLateColName = string.Empty;
            string sRestrictColName = string.Empty;
            string sAbsentColName = string.Empty;
            string sOTColName = string.Empty;

            int iRowHandle = 0;
            int iYear = 0;
            int iMonth = 0;
            int iDay = 0;

            try
            {

                // Starts a batched update that the finally block always closes, even when an
                // exception is logged.
                gridControl1.BeginDataUpdate();

                // The pay-class pass runs only when the ShowPayClass setting is the string "1".
                if (SystemSettings.ShowPayClass == "1")
                {
                    // Reads the user's PayClass value and turns it into an int through
                    // clsCommon.ToInt. A result of 0 is treated as no pay class.
                    int iUserPayClass = clsCommon.ToInt(clsSQL.UserInfo_GetSingleRecord(sShownUserID, "PayClass"));
                    #region " Show Pay Class "

                    // Stamps the pay class only on days where both the in cell and the out cell
                    // already hold text. These are the values in the grid before the planner loop
                    // below writes to it.
                    if (iUserPayClass != 0)
                    {
                        for (int iIndex = 0; iIndex < gridControl1.VisibleRowCount; iIndex++)
                        {
                            iRowHandle = gridControl1.GetRowHandleByVisibleIndex(iIndex);

                            if (!gridControl1.IsGroupRowHandle(iRowHandle))
                            { 
                                for (int iDayIndex = 1; iDayIndex <= 31; iDayIndex++)
                                { 
                                    // Compares the cell value's string form with an empty string,
                                    // so a day counts only when both of its cells have non-empty
                                    // text.
                                    if (((gridControl1.GetCellValue(iRowHandle, "colIn" + iDayIndex.ToString())).ToString() != string.Empty) &&
                                        ((gridControl1.GetCellValue(iRowHandle, "colOut" + iDayIndex.ToString())).ToString() != string.Empty))

                                        gridControl1.SetCellValue(iRowHandle, "colPC" + iDayIndex.ToString(), iUserPayClass);

                                        
                                }
                            }
                        }

                        // Dispatcher.Invoke runs the message on the control's UI thread and waits
                        // for it to close before the planner loads.
                        this.Dispatcher.Invoke(new Action(() => { clsFuncs.ShowInformationMsg(" تغییر گروه پرداخت با موفقیت صورت گرفت."); }));

                    }
                    else
                    {
                        // Shows a different information message when the user has no pay class;
                        // the planner still loads after it.
                        this.Dispatcher.Invoke(new Action(() => { clsFuncs.ShowInformationMsg(" گروه پرداخت برای پرسنل ثبت نشده است."); }));
                    }
                    #endregion
                }

                #region " Attendance Planner "

                // Fetches the planner rows for the shown user between dtFrom and dtTo. A null or
                // empty result leaves the grid as it was.
                using (DataTable _dtPlanner = clsSQL.Planner_Get(sShownUserID, dtFrom, dtTo))
                { 
                    if ((_dtPlanner != null) && (_dtPlanner.Rows.Count > 0))
                    {
                        // Keeps the fetched table in the _dtPlanner field, where other members of
                        // the class can reach it.
                        this._dtPlanner = _dtPlanner;

                        foreach (DataRow dtRow in _dtPlanner.Rows)
                        {
                            sShiftCode = dtRow["ShiftCode"].ToString();
                            // Overtime becomes a fixed two-decimal string, for example 1.5 becomes
                            // "1.50". A zero value becomes "0.00", which the test below uses to
                            // mean no overtime.
                            sOverTime = clsCommon.ToDouble(dtRow["OverTime"]).ToString("0.00");
                            sLeave = dtRow["Leave"].ToString();
                            sLate = dtRow["Late"].ToString();
                            sLeft = dtRow["Left"].ToString();
                            // Restrict is left empty only when all three error texts equal the
                            // three fixed texts tested here. Any other mix is joined with ", "
                            // into one string, for example "A, B, C".
                            sRestrict = (((dtRow["Err1_Text"]).ToString() == "بدون ثبت کارت ورود") && ((dtRow["Err2_Text"]).ToString() == "بدون ثبت کارت خروج") && ((dtRow["Err3_Text"]).ToString() == "رکورد کارتی وجود ندارد")) ? string.Empty : dtRow["Err1_Text"].ToString() + ", " + dtRow["Err2_Text"].ToString() + ", " + dtRow["Err3_Text"].ToString();
                            sAbsent = dtRow["Absent"].ToString();
                            sDescp = dtRow["Descp"].ToString();

                            // Only in Decimal hour format is the overtime string passed through
                            // clsFuncs.ConvertHMToHH; otherwise the two-decimal text is kept.
                            sOverTime = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? clsFuncs.ConvertHMToHH(sOverTime) : sOverTime;
                            // Appends a non-zero overtime on a new line under the description. For
                            // example, "Work" with "1.50" becomes "Work\r\n1.50".
                            sDescp = sOverTime != "0.00" ? sDescp + "\r\n" + sOverTime : sDescp;


                            // Splits the planner date into the year, month and day that
                            // DateTime_GetYearMonthDay returns; these three values pick the target
                            // row and columns.
                            DateTime dtDate = Convert.ToDateTime(dtRow["Date"]);
                            clsFuncs.DateTime_GetYearMonthDay(dtDate, ref iYear, ref iMonth, ref iDay);


                            string sTmp = string.Empty;
                            // For a "Cls" shift that has error text, the result of
                            // AttendanceAlgorithm.GetOriginalDayType is placed in front of the
                            // errors with a colon.
                            if(sShiftCode == "Cls" && sRestrict != string.Empty)
                            {
                                sTmp = AttendanceAlgorithm.GetOriginalDayType(sShownUserID, dtDate);
                                sRestrict = sTmp + ":" + sRestrict;
                            }



                            // The row is the month minus one. For example, a date that resolves to
                            // month 3, day 14 goes to row 2 and to the columns ending in 14, such
                            // as colIn14.
                            iRowHandle = iMonth - 1;

                            sInColName = "colIn" + iDay.ToString();
                            sOutColName = "colOut" + iDay.ToString();
                            sLeaveColName = "colLeave" + iDay.ToString();
                            sLateColName = "colLate" + iDay.ToString();
                            sRestrictColName = "colRestrict" + iDay.ToString();
                            sAbsentColName = "colAbsent" + iDay.ToString();
                            // The column named for overtime uses the colTran prefix, and it
                            // receives the Left value, not sOverTime.
                            sOTColName = "colTran" + iDay.ToString();

                            // Only dates whose year equals iShownYear are written; planner rows
                            // from other years are read but ignored.
                            if (iYear == iShownYear)
                            {
                                if (sShiftCode != string.Empty) gridControl1.SetCellValue(iRowHandle, sOutColName, sShiftCode);
                                // A description of exactly "Day-Off" is not written, so that day's
                                // in cell keeps its previous text.
                                if (sDescp != "Day-Off") gridControl1.SetCellValue(iRowHandle, sInColName, sDescp); //--- if not dayoff set descptntext
                                if (sLeave != string.Empty) gridControl1.SetCellValue(iRowHandle, sLeaveColName, sLeave);
                                if (sLate != string.Empty) gridControl1.SetCellValue(iRowHandle, sLateColName, sLate);
                                // Every write in this block is skipped when its value is empty, so
                                // existing cell contents are never overwritten with blanks.
                                if (sLeft != string.Empty) gridControl1.SetCellValue(iRowHandle, sOTColName, sLeft);
                                if (sRestrict != string.Empty) gridControl1.SetCellValue(iRowHandle, sRestrictColName, sRestrict);
                                if (sAbsent != string.Empty) gridControl1.SetCellValue(iRowHandle, sAbsentColName, sAbsent);
                            }
                        }

                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlUserRoster", "Load_Event", ex.ToString());
            }
            finally
            {
                // Always pairs with the BeginDataUpdate at the top, so the grid is not left in
                // update mode after an error.
                gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Load User Attnd. Planner into the given table
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dtFrom"></param>
        /// <param name="dtTo"></param>
        private void Load_Event(DataTable dt, DateTime dtFrom, DateTime dtTo)
        {
            // Works like the grid overload but writes into dt, which must have at least twelve
            // rows indexed by month minus one and the same per-day column names. This overload
            // does not batch grid updates.
            string sShiftCode = string.Empty;
            string sOverTime = string.Empty;
            string sLeave = string.Empty;
            string sLate = string.Empty;
            string sLeft = string.Empty;
            string sRestrict = string.Empty;
            string sAbsent = string.Empty;
            string sDescp = string.Empty;

            string sInColName = string.Empty;
            string sOutColName = string.Empty;
            string sLeaveColName = string.Empty;
            string sLateColName = string.Empty;
            string sRestrictColName = string.Empty;
            string sAbsentColName = string.Empty;
            string sOTColName = string.Empty;

            int iRowIndex = 0;
            int iYear = 0;
            int iMonth = 0;
            int iDay = 0;

            try
            {
                // Same pay-class pass as the grid overload, here reading and writing dt's rows
                // directly.
                if (SystemSettings.ShowPayClass == "1")
                {
                    int iUserPayClass = clsCommon.ToInt(clsSQL.UserInfo_GetSingleRecord(sShownUserID, "PayClass"));
                    #region " Show Pay Class "

                    if (iUserPayClass != 0)
                    {
                        // Visits every row of dt, group rows included, since a plain DataTable has
                        // no group rows.
                        for (int iIndex = 0; iIndex < dt.Rows.Count; iIndex++)
                        {
                            for (int iDayIndex = 1; iDayIndex <= 31; iDayIndex++)
                            {
                                // Sets colPC for a day only when both its colIn and colOut values
                                // have non-empty text.
                                if (((dt.Rows[iIndex]["colIn" + iDayIndex.ToString()]).ToString() != string.Empty) &&
                                    ((dt.Rows[iIndex]["colOut" + iDayIndex.ToString()]).ToString() != string.Empty))

                                    dt.Rows[iIndex]["colPC" + iDayIndex.ToString()] = iUserPayClass;
                            }
                        }

                        // The message runs on the control's dispatcher thread, so this overload
                        // may be called from another thread.
                        this.Dispatcher.Invoke(new Action(() => { clsFuncs.ShowInformationMsg(" تغییر گروه پرداخت با موفقیت صورت گرفت."); }));

                    }
                    else
                    {
                        this.Dispatcher.Invoke(new Action(() => { clsFuncs.ShowInformationMsg(" گروه پرداخت برای پرسنل ثبت نشده است."); }));
                    }
                    #endregion
                }

                #region " Attendance Planner "
                // Loads the same planner data as the grid overload for the shown user and date
                // range.
                using (DataTable dt1 = clsSQL.Planner_Get(sShownUserID, dtFrom, dtTo))
                {
                    if ((dt1 != null) && (dt1.Rows.Count > 0))
                    {
                        // Replaces the _dtPlanner field with this fetch, as the grid overload
                        // does.
                        _dtPlanner = dt1;

                        foreach (DataRow dtRow in dt1.Rows)
                        {
                            sShiftCode = dtRow["ShiftCode"].ToString();
                            sOverTime = clsCommon.ToDouble(dtRow["OverTime"]).ToString("0.00");
                            sLeave = dtRow["Leave"].ToString();
                            sLate = dtRow["Late"].ToString();
                            sLeft = dtRow["Left"].ToString();

                            // Same rule as the grid overload: three exact matches give an empty
                            // restrict, and anything else is joined with ", ".
                            sRestrict = (((dtRow["Err1_Text"]).ToString() == "بدون ثبت کارت ورود") && ((dtRow["Err2_Text"]).ToString() == "بدون ثبت کارت خروج") && ((dtRow["Err3_Text"]).ToString() == "رکورد کارتی وجود ندارد")) ? string.Empty : dtRow["Err1_Text"].ToString() + ", " + dtRow["Err2_Text"].ToString() + ", " + dtRow["Err3_Text"].ToString();
                            
                            sAbsent = dtRow["Absent"].ToString();
                            sDescp = dtRow["Descp"].ToString();

                            // Converts the overtime only in Decimal hour format, and then attaches
                            // it to the description when it is not "0.00".
                            sOverTime = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? clsFuncs.ConvertHMToHH(sOverTime) : sOverTime;
                            sDescp = sOverTime != "0.00" ? sDescp + "\r\n" + sOverTime : sDescp;


                            DateTime dtDate = Convert.ToDateTime(dtRow["Date"]);
                            clsFuncs.DateTime_GetYearMonthDay(dtDate, ref iYear, ref iMonth, ref iDay);

                            string sTmp = string.Empty;
                            if (sShiftCode == "Cls" && sRestrict != string.Empty)
                            {
                                sTmp = AttendanceAlgorithm.GetOriginalDayType(sShownUserID, dtDate);
                                sRestrict = sTmp + ":" + sRestrict;
                            }



                            // Row index is month minus one, so dt.Rows must hold at least as many
                            // rows as the highest month in the planner data.
                            iRowIndex = iMonth - 1;

                            sInColName = "colIn" + iDay.ToString();
                            sOutColName = "colOut" + iDay.ToString();
                            sLeaveColName = "colLeave" + iDay.ToString();
                            sLateColName = "colLate" + iDay.ToString();
                            sRestrictColName = "colRestrict" + iDay.ToString();
                            sAbsentColName = "colAbsent" + iDay.ToString();
                            sOTColName = "colTran" + iDay.ToString();

                            // Only dates whose year equals iShownYear are written; planner rows
                            // from other years are read but ignored.
                            if (iYear == iShownYear)
                            {
                                // Empty values are skipped, so cells already in dt keep their
                                // contents.
                                if (sShiftCode != string.Empty)     dt.Rows[iRowIndex][sOutColName] = sShiftCode;
                                // A "Day-Off" description leaves colIn unchanged for that day.
                                if (sDescp != "Day-Off") dt.Rows[iRowIndex][sInColName] = sDescp; //--- if not dayoff set descptntext
                                if (sLeave != string.Empty)         dt.Rows[iRowIndex][sLeaveColName] = sLeave;
                                if (sLate != string.Empty)          dt.Rows[iRowIndex][sLateColName] = sLate;
                                if (sLeft != string.Empty)          dt.Rows[iRowIndex][sOTColName] = sLeft;
                                if (sRestrict != string.Empty)      dt.Rows[iRowIndex][sRestrictColName] = sRestrict;
                                if (sAbsent != string.Empty)        dt.Rows[iRowIndex][sAbsentColName] = sAbsent;
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are logged under the name Load_Event and swallowed, so dt may be only
                // partly filled when this returns.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlUserRoster", "Load_Event", ex.ToString());
            }
        }


        #endregion
    }
}

/*
 * Fills the user panel's roster month view and its time-log view. Load_Schedule builds one entry
 * per day of the chosen month from the stored roster calendar and overlays the user's planner rows
 * onto those entries. It then pours the entries into a week-by-week table of seven day positions
 * and binds that table to gridSche. It reads iCurrentMonth and objUser, writes iShiftCount, and
 * ends by calling ResetAttendanceSetting so the day editor starts blank after each reload.
 * Load_LogTime loads the user's event log for the current monthly payroll period into
 * gridControlLog, and both loaders log exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using AppLib.IngressLib;
using AppLib;
using AppLib.lib;
using DevExpress.Utils;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Grid;
using FarsiLibrary.FX.Win;
using DevExpress.XtraReports.UI;
using AppLib.model;
using AppLib.core;
using AppLib.Data;
using System.Windows.Threading;
using FarsiLibrary.FX;
using FarsiLibrary.FX.Utils;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {
        #region Procedures
        #region Initailize
        /// <summary>
        /// Rebuilds the month grid from scratch on every call by binding a fresh DataTable. The
        /// steps must run in order: every day entry must exist before the planner overlay, and the
        /// overlay must finish before cells are written, because cells read the list by position
        /// dayIndex - 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Load_Schedule()
        {
            // Gets 28 string columns. The cell loop below writes four prefixed columns for each
            // weekday position 1 to 7, so the names added here must match those prefix-plus-number
            // names, or the DataRow indexer throws for the unknown column.
            System.Data.DataTable dtTable = new System.Data.DataTable();

            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墾"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墺"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墜"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墠"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墤"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墠墡墡增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墠墡墲增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墠墴增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墠墴墲增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墷"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墷墲增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墾"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墾墲增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墸墯墠增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墸墯墠增墲增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墸墯墡墡增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墸墯墡墡增墲增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墸墯墲增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墸墯墲增墲增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墸墯墴增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墜墸墯墴墲增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸增墠增"), typeof(string));
            dtTable.Columns.Add(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸増墠增"), typeof(string));
            dtTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(521928), typeof(string));
            dtTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(521952), typeof(string));
            dtTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(521976), typeof(string));

            // The week row being filled. It is reused across days and only added to dtTable when a
            // week closes or the month ends.
            DataRow drow;
            string strLocale = string.Empty;
            DateTime dtStartDate = DateTime.MinValue;
            DateTime dtEndDate = DateTime.MinValue;
            // One entry per day of the month, in date order. The cell loop indexes it by dayIndex
            // - 1, so it must end with exactly iDaysInMonth entries.
            List<RosterCalendar> objAttendance = new List<RosterCalendar>();
            // Row of the roster calendar table being read. It only ever moves from 0 to 1.
            int iRow = 0;
            // Day number that picks the per-day roster columns. It can restart at 1 independently
            // of dayIndex.
            int iDay = 0;
            // Zero-based position, 0 to 6, of the next day inside the week row.
            int iFirstStateOfWeek = 0;
            int iYear = 0;
            int iDaysInMonth = 0;

            try
            {
                // Seven weekday captions for the configured first day of week. arrLocale[0] heads
                // grcOne and so on, so the headers must line up with the column offset computed
                // later from the same setting.
                string[] arrLocale = clsFuncs.TimeZone_GetLanguageDayOfWeek(SystemSettings.FirstDayOfWeek);
                grcOne.HeaderTemplate = AppLib.Data.Function.DayHeader(arrLocale[0]);
                grcTwo.HeaderTemplate = AppLib.Data.Function.DayHeader(arrLocale[1]);
                grcThree.HeaderTemplate = AppLib.Data.Function.DayHeader(arrLocale[2]);
                grcFour.HeaderTemplate = AppLib.Data.Function.DayHeader(arrLocale[3]);
                grcFive.HeaderTemplate = AppLib.Data.Function.DayHeader(arrLocale[4]);
                grcSix.HeaderTemplate = AppLib.Data.Function.DayHeader(arrLocale[5]);
                grcSeven.HeaderTemplate = AppLib.Data.Function.DayHeader(arrLocale[6]);

                // The month is always taken in the current year of the culture calendar, so a
                // non-Gregorian year such as a Persian one stays consistent with iCurrentMonth.
                dtStartDate = new DateTime(CultureHelper.CurrentCalendar.GetYear(DateTime.Now), iCurrentMonth, 1, CultureHelper.CurrentCalendar);
                // The year is read back through the culture calendar, so tblYear shows that
                // calendar's year number and not the Gregorian one.
                iYear = CultureHelper.CurrentCalendar.GetYear(dtStartDate);
                iDaysInMonth = CultureHelper.CurrentCalendar.GetDaysInMonth(iYear, iCurrentMonth);
                // Start plus iDaysInMonth days gives the first day of the following month. Both
                // roster queries receive it as the end of their range.
                dtEndDate = dtStartDate.AddDays(iDaysInMonth);

                // Shift count for the user's roster, converted with clsCommon.ToInt. It decides
                // further down how many schedule pickers are shown.
                iShiftCount = clsCommon.ToInt(clsSQL.Roster_GetSingleRecord(objUser.sRoster, TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墸墥墩增")));

                // The combo lists months in order, so month 1 maps to index 0 and month 12 to
                // index 11.
                cboRosterMonth.SelectedIndex = iCurrentMonth - 1;
                tblYear.Text = iYear.ToString();

                // Roster calendar for the month. The table is disposed once the day list is built.
                using (System.Data.DataTable dtRoster = clsFuncs.Roster_GetRosterCalendar_SingleMonth(objUser.sRoster, dtStartDate, dtEndDate))
                {
                    // With no roster rows, the else branch gives every day an empty entry, so
                    // later steps still find one entry per day.
                    if (dtRoster != null && dtRoster.Rows.Count > 0)
                    {
                        // dtStartDate is always the 1st, so iDay starts at 1.
                        iDay = dtStartDate.Day;

                        for (int dayIndex = 1; dayIndex <= iDaysInMonth; dayIndex++)
                        {
                            if (iDay <= 31)
                            {
                                // A per-day cell equal to the marker string switches reading to
                                // row 1 and restarts day numbering at 1. This day's entry is then
                                // taken from row 1's columns that carry no day suffix.
                                if (dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾墨增") + iDay.ToString()].ToString() == TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾墨"))
                                {
                                    iDay = 1;
                                    iRow = 1;
                                    objAttendance.Add(new RosterCalendar
                                    {
                                        iSche1 = clsCommon.ToInt(dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾墳增")]),
                                        iSche2 = clsCommon.ToInt(dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾墲增")]),
                                        iSche3 = clsCommon.ToInt(dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾墴增")]),
                                        sDayType = dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾墡增")].ToString(),
                                        sDate = dtStartDate.AddDays(dayIndex - 1).ToString(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾墡增墡增")),
                                        sLeaveType = dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾墠增")].ToString(),
                                    });
                                    // After the switch iDay becomes 2, so the next day reads row
                                    // 1's day-2 columns.
                                    iDay++;
                                }
                                else if (dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾墨增") + iDay.ToString()].ToString() == "")
                                {
                                    // An empty per-day cell yields an all-zero entry with blank
                                    // day and leave types. The cell loop shows such a day as
                                    // having no schedule.
                                    objAttendance.Add(new RosterCalendar
                                    {
                                        iSche1 = 0,
                                        iSche2 = 0,
                                        iSche3 = 0,
                                        sDayType = "",
                                        sDate = dtStartDate.AddDays(dayIndex - 1).ToString(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾墠增墡增")),
                                        sLeaveType = "",
                                    });
                                    iDay++;
                                }
                                else
                                {
                                    // Normal case: the three schedule ids, the day type and the
                                    // leave type come from columns whose names end in the current
                                    // iDay. For example, iDay 5 reads the day-5 columns of row
                                    // iRow.
                                    objAttendance.Add(new RosterCalendar
                                    {
                                        iSche1 = clsCommon.ToInt(dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾墨增") + iDay.ToString()]),
                                        iSche2 = clsCommon.ToInt(dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾増墰墡墜增") + iDay.ToString()]),
                                        iSche3 = clsCommon.ToInt(dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾増墰墡墝增") + iDay.ToString()]),
                                        sDayType = dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾増墰墡墟增") + iDay.ToString()].ToString(),
                                        sDate = dtStartDate.AddDays(dayIndex - 1).ToString(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾増墰墡墡增墡增")),
                                        sLeaveType = dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾増墰墡墠增墡增") + iDay.ToString()].ToString(),
                                    });
                                    iDay++;
                                }
                            }
                            else
                            {
                                // An iDay above 31 has no per-day column, so reading wraps to row
                                // 1, day 1, and the entry comes from row 1's day-1 columns.
                                iDay = 1;
                                iRow = 1;
                                objAttendance.Add(new RosterCalendar
                                {
                                    iSche1 = clsCommon.ToInt(dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾墨增") + iDay.ToString()]),
                                    iSche2 = clsCommon.ToInt(dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾増墰墡墜增") + iDay.ToString()]),
                                    iSche3 = clsCommon.ToInt(dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾増墰墡墝增") + iDay.ToString()]),
                                    sDayType = dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾増墰墡墟增") + iDay.ToString()].ToString(),
                                    sDate = dtStartDate.AddDays(dayIndex - 1).ToString(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾増墰墡墡增墡增")),
                                    sLeaveType = dtRoster.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾増墰墡墠增墡增") + iDay.ToString()].ToString(),
                                });
                                iDay++;
                            }
                        }
                    }
                    else
                    {
                        // One blank entry per day keeps the list length equal to iDaysInMonth.
                        for (int dayIndex = 1; dayIndex <= iDaysInMonth; dayIndex++)
                        {
                            objAttendance.Add(new RosterCalendar
                            {
                                iSche1 = 0,
                                iSche2 = 0,
                                iSche3 = 0,
                                sDayType = "",
                                sDate = dtStartDate.AddDays(dayIndex - 1).ToString(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾墠增墡墷墡")),
                                sLeaveType = "",
                            });
                        }
                    }
                }

                // The user's planner rows for the same range override the roster entries built
                // above.
                using (DataTable dt = clsSQL.Roster_GetUserPlanner(objUser.sUserID, dtStartDate, dtEndDate))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // Each planner row is checked against every day entry, so the cost
                            // grows with planner rows times days. When a date has several planner
                            // rows, they apply in row order.
                            foreach (var attendance in objAttendance)
                            {
                                // The match is a text comparison, so the planner date and sDate
                                // must use the same format pattern for any override to apply.
                                if (attendance.sDate == clsCommon.ToDateTime(row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾墡墠增墡傭墢")].ToString()).ToString(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾墡墡增墡增")))
                                {
                                    // Empty planner fields keep the roster value; non-empty ones
                                    // replace it.
                                    attendance.iSche1 = row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾增墰墡墜增")].ToString() != "" ? clsCommon.ToInt(row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾増墰墡墜增")]) : attendance.iSche1;
                                    attendance.iSche2 = row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾増墰墡墝增")].ToString() != "" ? clsCommon.ToInt(row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾増墰墡墝增")]) : attendance.iSche2;
                                    attendance.iSche3 = row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾増增墡墡墔墷墻增墱墸墲墡增")].ToString() != "" ? clsCommon.ToInt(row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾増增墡墡墔墷墻增墱墸墲墡增")]) : attendance.iSche3;
                                    attendance.sDayType = row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾墡增")].ToString() != "" ? row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾墡增")].ToString() : attendance.sDayType;
                                    // Leave types accumulate instead of replacing: the planner
                                    // value is appended to the existing text after a separator, so
                                    // two leave rows on one date both appear.
                                    attendance.sLeaveType = row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾墠增")].ToString() != "" ? attendance.sLeaveType + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸傭墢優墸墻增") + row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾墠增")].ToString() : attendance.sLeaveType;
                                    // The leave hour is always overwritten on a match. A value
                                    // equal to Guid.Empty's text becomes an empty string.
                                    attendance.sLeaveHour = row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾墣增")].ToString() != Guid.Empty.ToString() ? row[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡墾墣增")].ToString() : "";
                                }
                            }
                        }
                    }
                }

                // The first week row is created before the loop so that leading filler cells can
                // be set in it.
                drow = dtTable.NewRow();

                // The month's first day as an int, from Sunday = 0 to Saturday = 6.
                iFirstStateOfWeek = Convert.ToInt32(dtStartDate.DayOfWeek);
                // clsFuncs.Roster_GetOrderFirstDayOfWeek converts it, using the configured first
                // day of week, into the zero-based grid position where day 1 falls.
                iFirstStateOfWeek = clsFuncs.Roster_GetOrderFirstDayOfWeek(SystemSettings.FirstDayOfWeek, iFirstStateOfWeek);

                if (iFirstStateOfWeek != 0)
                {
                    // Positions 1 to offset before day 1 get a filler value. With offset 3,
                    // positions 1, 2 and 3 are filled and day 1 lands in position 4.
                    for (int iCol = 1; iCol <= iFirstStateOfWeek; iCol++)
                    {
                        drow[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墾增墾增墟增") + iCol.ToString()] = TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墡");
                    }
                }


                // Localized text placed in each scheduled day's cell. It is fetched once for the
                // whole month.
                strLocale = clsFuncs.PopulateMultilangual(TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣叴冹儷堈匿厖厬勴"));

                for (int dayIndex = 1; dayIndex <= iDaysInMonth; dayIndex++)
                {
                    // At offset 0 a new week row starts. The previous row was already added when
                    // the offset reached 6.
                    if (iFirstStateOfWeek == 0) drow = dtTable.NewRow();

                    // The cell text depends on the leading non-zero schedules: all three, the
                    // first two, the first only, or none. A day with iSche1 = 0 falls to the last
                    // branch even if iSche2 or iSche3 is set. A day with iSche1 and iSche3 set but
                    // iSche2 = 0 shows only iSche1.
                    if (objAttendance[dayIndex - 1].iSche1 != 0 && objAttendance[dayIndex - 1].iSche2 != 0 && objAttendance[dayIndex - 1].iSche3 != 0)
                        drow[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾增墰墡墜墾墰墠增") + (iFirstStateOfWeek + 1).ToString()] = dayIndex.ToString() + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣憸露墱墡墯墻墝墭墥增") + strLocale + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奛墛增") + objAttendance[dayIndex - 1].iSche1.ToString() + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奜墛增") + objAttendance[dayIndex - 1].iSche2.ToString() + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奝墛增") + objAttendance[dayIndex - 1].iSche3.ToString() + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奞墠墤增");
                    else if (objAttendance[dayIndex - 1].iSche1 != 0 && objAttendance[dayIndex - 1].iSche2 != 0)
                        drow[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾增墰墡墜墾墰墠增") + (iFirstStateOfWeek + 1).ToString()] = dayIndex.ToString() + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣憸露墱墡墯墻墝墭墥增") + strLocale + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奟墛增") + objAttendance[dayIndex - 1].iSche1.ToString() + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奠墛增") + objAttendance[dayIndex - 1].iSche2.ToString() + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奡墠墤增");
                    else if (objAttendance[dayIndex - 1].iSche1 != 0)
                        drow[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾增墰墡墜墾墰墠增") + (iFirstStateOfWeek + 1).ToString()] = dayIndex.ToString() + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣憸露墱墡墯墻墝墭墥增") + strLocale + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣妛墛增") + objAttendance[dayIndex - 1].iSche1.ToString() + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奥墠墤增");
                    else
                        drow[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾增墰墡墜墾墰墠增") + (iFirstStateOfWeek + 1).ToString()] = dayIndex.ToString() + TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣憸露墱墡墯墻墝墭墥墠墠墦");

                    // Day type, leave type and leave hour go to the same weekday position as the
                    // display text.
                    drow[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾增墰墡墟墥增") + (iFirstStateOfWeek + 1).ToString()] = objAttendance[dayIndex - 1].sDayType;
                    drow[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾增墰墡墠墥增") + (iFirstStateOfWeek + 1).ToString()] = objAttendance[dayIndex - 1].sLeaveType;
                    drow[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墼墾增墰墡墣墥增") + (iFirstStateOfWeek + 1).ToString()] = objAttendance[dayIndex - 1].sLeaveHour;

                    // Offset 6 (position 7) closes the week: the row is added and the offset wraps
                    // to 0. For example, a 30-day month starting at offset 3 puts days 1 to 4 in
                    // the first row, then 5 to 11, 12 to 18 and 19 to 25. Days 26 to 30 then sit
                    // in positions 1 to 5 with the offset left at 5.
                    if (iFirstStateOfWeek == 6) dtTable.Rows.Add(drow);

                    if (iFirstStateOfWeek == 6) iFirstStateOfWeek = 0;
                    else iFirstStateOfWeek += 1;
                }

                // A non-zero offset means the last week is incomplete. Positions after the last
                // day get the filler value, counting down from 7; offset 5 fills positions 7 and
                // 6.
                if (iFirstStateOfWeek != 0)
                {
                    for (int iCol = 7; iCol > iFirstStateOfWeek; iCol--)
                    {
                        drow[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧弱套絣帾弸墾增墾愸增") + iCol.ToString()] = TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣奧");
                    }
                }

                // Without this add, the last partial week would not appear in the grid.
                if (iFirstStateOfWeek != 0) dtTable.Rows.Add(drow);

                gridSche.ItemsSource = dtTable;

                // The first GridColumnHeader in gridSche's visual tree supplies the header height.
                // If none is found, for instance before layout, row heights are left as they are.
                GridColumnHeader columnHeader = DevExpress.Xpf.Core.Native.LayoutHelper.FindElement(gridSche, b => b is GridColumnHeader) as GridColumnHeader;

                if (columnHeader != null)
                {
                    // The usable height is split over the row count, capped at six rows. For
                    // example, with ActualHeight 600 and a 40 header, 5 rows get 112 each and 6
                    // rows get about 93.3 each. The table always has at least one row, so the
                    // division never uses zero.
                    if (dtTable.Rows.Count < 6)
                        SetupRowHeight((gridSche.ActualHeight - columnHeader.ActualHeight) / dtTable.Rows.Count);
                    else SetupRowHeight((gridSche.ActualHeight - columnHeader.ActualHeight) / 6);
                }

                cboAttendanceSchedule1.Visibility = Visibility.Visible;

                // Picker 1 is always visible, picker 2 appears for two or three shifts, and picker
                // 3 only for three. Any other count, such as 0 or 4, shows only picker 1.
                cboAttendanceSchedule2.Visibility = iShiftCount == 2 || iShiftCount == 3 ? Visibility.Visible : Visibility.Collapsed;
                cboAttendanceSchedule3.Visibility = iShiftCount == 3 ? Visibility.Visible : Visibility.Collapsed;

                // Clears the day editor so that no earlier selection refers to a day of the
                // previous month.
                ResetAttendanceSetting();
            }
            catch (Exception ex)
            {
                // The error is logged with ex.ToString() and not rethrown. If the failure comes
                // before binding, the grid keeps the table bound earlier.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣楣曮冾儕圑厑厞勼"), TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣敟旖儩偯匏厗厤勾"), ex.ToString());
            }
        }
        #endregion

        #region Attendance
        /// <summary>
        /// Returns the day editor to its blank state. objEditedDay's fields are zeroed or emptied
        /// in place, with the object itself kept, and the editors are cleared to match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ResetAttendanceSetting()
        {
            objEditedDay.iSche1 = 0;
            objEditedDay.iSche2 = 0;
            objEditedDay.iSche3 = 0;
            objEditedDay.sDate = "";
            objEditedDay.sDayType = "";
            objEditedDay.sLeaveType = "";
            objEditedDay.sLeaveHour = "";

            // -1 leaves the day-type combo with no selection, while the leave-type combo is put on
            // its first item.
            cboAttendanceDaytype.SelectedIndex = -1;
            cboAttendanceLeaveType.SelectedIndex = 0;

            // The schedule pickers are emptied with an empty-string EditValue, not null.
            cboAttendanceSchedule1.EditValue = "";
            cboAttendanceSchedule2.EditValue = "";
            cboAttendanceSchedule3.EditValue = "";

            txtAttendanceDate.Text = "";
            txtLeaveHour.Text = "";
        }
        #endregion

        #region Log Attendance
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Load_LogAttendance()
        {
        }
        #endregion

        #region Log Time
        /// <summary>
        /// Loads the user's event log for the payroll period around today and binds it to
        /// gridControlLog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Load_LogTime()
        {
            // Both dates start as now and are passed by ref below to receive the period bounds.
            DateTime startDate = DateTime.Now;
            DateTime endDate = DateTime.Now;
    
            try
            {
                // Applies time masks to the two boxes, then sets default start and end texts
                // matching the 24-hour or 12-hour setting.
                Ingress.Defines.SetAttendanceTimeMasks(txtStartTime, txtEndTime);

                if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24) { txtStartTime.Text = TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣兄卬墳墾墷墡墲墻墥增"); txtEndTime.Text = TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣兄卿墜墾墷墦墲墻墥增"); }
                else {txtStartTime.Text = TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣兄厰趩墾墷墣墩墫墫墭墠增"); txtEndTime.Text = TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣兄厬趩墜墾墷墯墧墲墠增"); }

                DayOfWeek iWeek = SystemSettings.FirstDayOfWeek;

                // Works out a monthly period from SystemSettings.PayrollDate, DateTime.Now and the
                // first day of week. The resulting startDate and endDate drive both the date
                // pickers and the event query.
                AttendanceAlgorithm.GetNextAndLastPaymentDate(SystemSettings.PayrollDate, DateTime.Now, PaymentFrequency.Monthly, iWeek, ref startDate, ref endDate);

                datStart.DisplayDate(startDate);
                datEnd.DisplayDate(endDate);

                grcDoorName.Visible = false;

                using (System.Data.DataTable dtTable = clsSQL.User_GetEventLog(objUser.sUserID, startDate, endDate))
                {
                    // A null table leaves the grid's earlier ItemsSource in place.
                    if (dtTable != null)
                    {
                        // BeginInit and EndInit bracket the per-row rewrites.
                        dtTable.BeginInit();
                        for (int iRow = 0; iRow < dtTable.Rows.Count; iRow++)
                        {
                            // Each row's display column is rewritten from a stored date-time. The
                            // value passes through clsFuncs.Process_DateTime together with another
                            // column's text and the flags false and true.
                            dtTable.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣庌厞厙勭")] = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dtTable.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣厞厙厴勔")].ToString()), dtTable.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣原混厓厤压勡")].ToString(), false, true);
                            // When one column equals the marker string, the target column becomes
                            // empty; otherwise it takes another column's text.
                            dtTable.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣厣厗勜")] = (dtTable.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣原匯厄厰厏勶")].ToString() == TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣厑厫勠") ? string.Empty : dtTable.Rows[iRow][TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣原勋勒")].ToString());
                        }
                        dtTable.EndInit();

                        // The verify-type column's combo items are assigned after this block, even
                        // when the query returned null.
                        gridControlLog.ItemsSource = dtTable;
                    }
                }

                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)gridControlLog.Columns[TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣厣厥勜")].EditSettings).ItemsSource = _ltVerifyType;
            }
            catch (Exception ex)
            {
                // Also reached when the verify-type column's EditSettings is missing or of another
                // type, since the explicit cast or the property access then throws.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣楣曮卆厩厷勻"), TDxGxZgWAacW3gf61YjH.zEaJ8vdVgq5RdUVoZmJ("夣敟旖儩偯匏厗厤勾"), ex.ToString());
            }
        }
        #endregion
        #endregion
    }
}

/*
 * Loads one roster's header settings and its yearly calendar grid on a background thread, then
 * fills the panel's editors after loading ends. A BackgroundWorker's DoWork reads the roster row
 * into the *_old fields and refreshes the shared holiday and leave-type tables. It then fetches
 * the calendar rows for the year, creates missing month rows and shapes the table for the active
 * calendar type. RunWorkerCompleted runs only after DoWork returns, so it can read those fields
 * and the locals both lambdas capture. It copies them into the controls, binds the grid, stores
 * the year range and may offer to clear the auto schedule.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using AppLib;
using AppLib.lib;
using AppLib.Data;
using FarsiLibrary.FX.Utils;
using AppLib.IngressLib;
using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlRoster.xaml
    /// </summary>
    public partial class pnlRoster : UserControl
    {
        /// <summary>
        /// Reads from the database off the UI thread and touches controls only in the completion
        /// handler.
        /// </summary>
        private void GetSituation()
        {
            // These locals are captured by both lambdas: DoWork fills them and RunWorkerCompleted
            // reads them.
            DateTime dTimeStart = DateTime.MinValue;
            DateTime dTimeEnd = DateTime.MinValue;
            bool isLeapYear = false;
            DataTable dTableBackUp = null;
            bool isShowAutoSchedule = false;
            DataTable dtRoster = null;
            bool isShowHoliday = false;

            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
            worker.DoWork += (sender, args) =>
            {
                // When the roster has no row, none of the *_old fields is assigned, so they keep
                // whatever values they already held.
                using (DataTable roster = clsSQL.Roster_GetAllInfo(_iRosterNo.ToString()))
                {
                    if (roster.Rows.Count > 0)
                    {
                        sID_old = _iRosterNo.ToString();
                        sName_old = roster.Rows[0]["RosterName"].ToString();
                        sDesc_old = roster.Rows[0]["Descr"].ToString();
                        sType_old = roster.Rows[0]["RosterType"].ToString();
                        // The edited open-schedule value starts out equal to the loaded one.
                        sOpenSchedule_new = sOpenSchedule_old = roster.Rows[0]["OpenBreakHour"].ToString();
                        sOTOnlyAfter_old = roster.Rows[0]["OTOnlyAfter"].ToString();
                        sOTOnlyAfterIf_old = roster.Rows[0]["OTAfterStatus"].ToString();

                        sDiffOTOnlyAfter_old = roster.Rows[0]["DiffOTOnlyAfter"].ToString();
                        sDiffOTOnlyAfterIf_old = roster.Rows[0]["DiffOTOnlyAfterStatus"].ToString();
                        
                        sDailyTotals_old = roster.Rows[0]["DailyTotals"].ToString();
                        sAutoCalcOT_old = roster.Rows[0]["AutoCalcOT"].ToString();

                        s7thDayOT_old = roster.Rows[0]["AutoCalSnDayOT"].ToString();
                        sAutoSche_DayType = roster.Rows[0]["AutoSchedule"].ToString();
                        sAutoSche_Sche_1 = roster.Rows[0]["AutoSchedule_Schedule_1"].ToString();
                        sAutoSche_Sche_2 = roster.Rows[0]["AutoSchedule_Schedule_2"].ToString();
                        sAutoSche_Sche_3 = roster.Rows[0]["AutoSchedule_Schedule_3"].ToString();
                        sAutoSche_Restday = roster.Rows[0]["AutoSchedule_Rest"].ToString();
                    }
                }

                // Holidays and leave types are stored in Global, so every screen reading them sees
                // the values for _iYear.
                clsRosterGlobal.gHoliday = Function.Attendance_GetHoliday(_iYear.ToString());
                clsRosterGlobal.gLeavetype = clsFuncs.GetAllLeaveType();

                // Fills the year's start, end and leap flag through ref, and the calendar query
                // below uses that range.
                clsFuncs.Get_CurrentYearStartEnd(_iYear, ref dTimeStart, ref dTimeEnd, ref isLeapYear);
                using (DataTable dt = clsSQL.Roster_GetRosterCalendarDisplay(_iRosterNo.ToString(), dTimeStart, dTimeEnd))
                {
                    // No calendar rows exist, so weekly rows are created for _iYear. The table is
                    // reloaded only when creation reports success; otherwise dTableBackUp stays
                    // null.
                    if (dt.Rows.Count == 0)
                    {
                        if (clsSQL.Roster_Weekly_Create_Simple(_iRosterNo.ToString(), _iYear))
                            dTableBackUp = clsSQL.Roster_GetRosterCalendarDisplay(_iRosterNo.ToString(), dTimeStart, dTimeEnd);
                    }
                    else
                    {
                        // Fewer than 12 rows means some months are missing, so each of the 12
                        // months from dTimeStart is checked by year and month.
                        if (dt.Rows.Count < 12)
                        {
                            for (int m = 0; m < 12; m++)
                            {
                                // The year can change inside the loop: if dTimeStart falls in
                                // March of year Y, m = 10 gives January of Y+1, and rows are
                                // created for Y+1.
                                DateTime monthIndex = dTimeStart.AddMonths(m);
                                DataRow[] dRows = dt.Select("YearImposed = '" + monthIndex.Year + "' AND RosterMonth = '" + monthIndex.Month + "'");
                                if (dRows.Length == 0)
                                {
                                    clsSQL.Roster_Weekly_Create_Simple(_iRosterNo.ToString(), monthIndex.Year);
                                    // The table is reloaded after each creation, so dTableBackUp
                                    // holds the latest rows while dt keeps the rows read first.
                                    dTableBackUp = clsSQL.Roster_GetRosterCalendarDisplay(_iRosterNo.ToString(), dTimeStart, dTimeEnd);
                                }
                            }
                        }
                        else
                        {
                            // With 12 or more rows, one column W1..W31 is added per day, typed
                            // Int32 and defaulting to its day number.
                            int iEmptyCount = 0;
                            for (int day = 1; day <= 31; day++)
                            {
                                DataColumn dColAdd = new DataColumn();
                                dColAdd.ColumnName = "W" + day.ToString();
                                dColAdd.DataType = typeof(System.Int32);
                                dColAdd.DefaultValue = day;
                                
                                dt.Columns.Add(dColAdd);

                                // Only days 1 to 28 are counted for empty cells.
                                if (day <= 28)
                                {
                                    if (!isShowAutoSchedule)
                                    {
                                        // Reads rows 0 to 11, which this branch guarantees exist.
                                        for (int monthItem = 0; monthItem < 12; monthItem++)
                                        {
                                            string sW = dt.Rows[monthItem]["W" + day.ToString()].ToString();
                                            if (string.IsNullOrEmpty(sW) == true)
                                            {
                                                iEmptyCount++;
                                            }
                                        }
                                    }
                                }
                                // The threshold applies to the running total across all months and
                                // days. For example, one month with its first 28 cells empty is
                                // enough, and once the flag is set the counting above is skipped.
                                if (iEmptyCount >= 28)
                                {
                                    isShowAutoSchedule = true;
                                }
                            }
                        }
                    }

                    // Picks how the raw calendar table becomes the grid table, based on the active
                    // calendar type.
                    switch (CultureHelper.CalendarType)
                    {
                        case FarsiLibrary.FX.Utils.CalendarType.Hijri:
                            // When rows were missing, the reloaded dTableBackUp is used, because
                            // dt lacks the months created above.
                            if (dt.Rows.Count == 0 || dt.Rows.Count < 12)
                            {
                                dtRoster = clsFuncs.ProcessHijriCalendar(dTableBackUp, dTimeStart, dTimeEnd, isLeapYear, _iYear);

                                if (!isShowHoliday)
                                    clsFuncs.Update_RosterPlanner(_iRosterNo, dTimeStart, dTimeEnd, dTableBackUp, ref TableBackup_RosterPlanner);

                                dTableRoster_KeepUnchanged = dTableBackUp.Copy();
                            }
                            else
                            {
                                dtRoster =  clsFuncs.ProcessHijriCalendar(dt, dTimeStart, dTimeEnd, isLeapYear, _iYear);
                                if (!isShowHoliday)
                                    clsFuncs.Update_RosterPlanner(_iRosterNo, dTimeStart, dTimeEnd, dtRoster, ref TableBackup_RosterPlanner);
                                dTableRoster_KeepUnchanged = dtRoster.Copy();
                            }
                            break;
                        case FarsiLibrary.FX.Utils.CalendarType.Persian:
                            // The Persian branch always converts dt, whatever its row count.
                            dtRoster = clsFuncs.ProcessPersianCalendar(dt, dTimeStart, dTimeEnd, isLeapYear);
                            if (!isShowHoliday)
                                clsFuncs.Update_RosterPlanner(_iRosterNo, dTimeStart, dTimeEnd, dtRoster, ref TableBackup_RosterPlanner);
                            dTableRoster_KeepUnchanged = dtRoster.Copy();
                            break;
                        case FarsiLibrary.FX.Utils.CalendarType.Gregorian:
                        default:
                            if (dt.Rows.Count == 0 || dt.Rows.Count < 12)
                            {
                                // Gregorian uses the table as loaded, with no conversion.
                                dtRoster = dTableBackUp;
                                if (!isShowHoliday)
                                    clsFuncs.Update_RosterPlanner(_iRosterNo, dTimeStart, dTimeEnd, dTableBackUp, ref TableBackup_RosterPlanner);
                                dTableRoster_KeepUnchanged = dTableBackUp.Copy();
                            }
                            else
                            {
                                dtRoster = dt;
                                if (!isShowHoliday)
                                    clsFuncs.Update_RosterPlanner(_iRosterNo, dTimeStart, dTimeEnd, dt, ref TableBackup_RosterPlanner);
                                // Copy gives a separate snapshot, so edits made through the
                                // grid-bound table do not change dTableRoster_KeepUnchanged.
                                dTableRoster_KeepUnchanged = dt.Copy();
                            }
                            break;
                    }
                }
            };

            // BackgroundWorker raises this through the synchronization context captured by
            // RunWorkerAsync, so controls can be set here when GetSituation is called from the UI
            // thread.
            worker.RunWorkerCompleted += (sender, args) =>
            { 
                txtRosterID.Text = _iRosterNo.ToString();
                txtName.Text = sName_old;
                txtDesc.Text = sDesc_old;
                txtRoster.Text = clsFuncs.ReturnStringRosterType(clsCommon.ToInt(sType_old));
                txtOpenSche.Text = sOpenSchedule_old;

                // "0" means no threshold and shows as empty. Any other value is shown as stored in
                // hour-minute mode, or passed through ConvertHMToHH otherwise.
                txtOvertime.Text = sOTOnlyAfter_old == "0" ? string.Empty : SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute ? sOTOnlyAfter_old : clsFuncs.ConvertHMToHH(sOTOnlyAfter_old);
                cboOvertime.EditValue = clsCommon.ToInt(sOTOnlyAfterIf_old);
                
                txtDiffOT.Text = sDiffOTOnlyAfter_old == "0" ? string.Empty : SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute ? sDiffOTOnlyAfter_old : clsFuncs.ConvertHMToHH(sDiffOTOnlyAfter_old);
                cboDiffOT.EditValue = clsCommon.ToInt(sDiffOTOnlyAfterIf_old);
                
                // Only "Y" checks a box, so any other text, including empty, leaves it unchecked.
                chkDailyTotals.IsChecked = (sDailyTotals_old == "Y" ? true : false);
                chkAutoCalcOT.IsChecked = (sAutoCalcOT_old == "Y" ? true : false);
                chk7thDayOT.IsChecked = (s7thDayOT_old == "Y" ? true : false);

                gridControl1.ItemsSource = dtRoster;

                Load_RosterWeekly(_iRosterNo);

                // Keeps the year range and leap flag in fields for use outside this method.
                dTimeStart_Roster = dTimeStart;
                dTimeEnd_Roster = dTimeEnd;
                isLeapYear_Roster = isLeapYear;

                sCurrentRoster = _iRosterNo.ToString() + " - " + sName_old + " ]";

                // The prompt appears only when empty cells reached the threshold and the roster
                // has an auto-schedule day type. Choosing Yes empties the year's auto schedule and
                // then refreshes it.
                if (isShowAutoSchedule && sAutoSche_DayType != string.Empty)
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("strAttn_ClearAutoSchedule"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                    {
                        clsFuncs.Roster_AutoSchedule_Empty(_iRosterNo, _iYear);
                        Update_AutoSche();
                    }
                }

                // The loading panel is hidden last, after the grid and the prompt are done.
                gridControl1.ShowLoadingPanel = false;
                HideLoadingText();
            };

            // Starts DoWork on a thread-pool thread, so this method returns before any data is
            // loaded.
            worker.RunWorkerAsync();
        }
    }
}

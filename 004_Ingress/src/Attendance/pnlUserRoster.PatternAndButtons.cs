/*
 * Fills a per-month roster grid and handles the roster panel's buttons. In both grids used here,
 * row i is the zero-based month and per-day columns are named with the day number. One
 * SetControlValue overload writes cells from a weekday pattern: the weekday codes come in as
 * arguments, and the rest-week checkboxes, alternate rest day combo and pattern grid are read from
 * the frmAuto window. btnAutoSchedule_Click creates that window, so it must exist first. A second
 * overload cycles through parallel duty arrays day by day, and a third pushes progress values to
 * barProgress through the dispatcher. The click handlers toggle edit mode via bEditMode and the
 * global IsEditState, reload the panel from the sShown/iShown fields, reset, or switch panels.
 */
#pragma warning disable 1591

namespace Ingress.Attendance
{
    partial class pnlUserRoster
    {
        
        #region メソッド

        /// <summary>
        /// コントロールを設定
        /// </summary>
        /// <param name="intYear"></param>
        /// <param name="intMonth"></param>
        /// <param name="intMonthFrom"></param>
        /// <param name="intMonthTo"></param>
        /// <param name="intDayFrom"></param>
        /// <param name="intDayTo"></param>
        /// <param name="intSunday"></param>
        /// <param name="intMonday"></param>
        /// <param name="intTuesday"></param>
        /// <param name="intWednesday"></param>
        /// <param name="intThursday"></param>
        /// <param name="intFriday"></param>
        /// <param name="intSaturday"></param>
        /// <param name="strSunday"></param>
        /// <param name="strMonday"></param>
        /// <param name="strTuesday"></param>
        /// <param name="strWednesday"></param>
        /// <param name="strThursday"></param>
        /// <param name="strFriday"></param>
        /// <param name="strSaturday"></param>
        /// <param name="blnJump"></param>
        /// <param name="strRestday"></param>
        private void SetControlValue(
            System.Int32 intYear,
            System.Int32 intMonth,
            System.Int32 intMonthFrom,
            System.Int32 intMonthTo,
            System.Int32 intDayFrom,
            System.Int32 intDayTo,
            System.Int32 intSunday,
            System.Int32 intMonday,
            System.Int32 intTuesday,
            System.Int32 intWednesday,
            System.Int32 intThursday,
            System.Int32 intFriday,
            System.Int32 intSaturday,
            System.String strSunday,
            System.String strMonday,
            System.String strTuesday,
            System.String strWednesday,
            System.String strThursday,
            System.String strFriday,
            System.String strSaturday,
            System.Boolean blnJump,
            System.String strRestday)
        {
            // intElement1 is the first zero-based month row and intElement2 is the one-based last
            // month, so the month loop runs from intMonthFrom-1 through intMonthTo-1.
            System.Int32 intElement1 = intMonthFrom - 1;
            System.Int32 intElement2 = intMonthTo;
            System.Int32 intElement3 = 0;
            System.Int32 intElement4 = 0;
            System.String[] strRestDay = strRestday.Split(',');

            // Flags for the five week-of-month checkboxes in frmAuto, set to 1 when checked. Once
            // set they stay 1 for the rest of this call, and they are tested against
            // GetWeekOfMonth for the alternate rest day only.
            System.Int32 intRestWeek1 = 0;
            System.Int32 intRestWeek2 = 0;
            System.Int32 intRestWeek3 = 0;
            System.Int32 intRestWeek4 = 0;
            System.Int32 intRestWeek5 = 0;
            // Stays 0 (Sunday's DayOfWeek value) when the alternate rest day combo shows no text,
            // so Sunday is then the weekday that gets the rest-week test.
            System.Int32 intAlternateRestday = 0;

            try
            {
                // Holds back grid refreshes while many cells are written. EndDataUpdate below is
                // reached only when no exception is thrown.
                this.gridControl1.BeginDataUpdate();

                // Example: months 3 to 5 with days 10 to 20 give i = 2 (days 10..31 of March), i =
                // 3 (days 1..30) and i = 4 (days 1..20).
                for (int i = intElement1; i <= intElement2 - 1; i++)
                {
                    // Starts from the requested day range. The lines below adjust it by the
                    // month's position: the first month keeps intDayFrom, later months start at 1,
                    // and the last month ends at intDayTo.
                    intElement3 = intDayFrom;
                    intElement4 = intDayTo;

                    if (intDayTo < intDayFrom)
                    {
                        intElement4 = AppLib.IngressLib.SystemSettings.CurrentCalendar.GetDaysInMonth(intYear, (i + 1));
                    }

                    if (!(i == intElement1))
                    {
                        intElement3 = 1;
                    }

                    // The end day is decided here for every month: intDayTo for the last month and
                    // the full month length otherwise. When from and to are the same month, the
                    // range is intDayFrom..intDayTo, and the day loop runs zero times if intDayTo
                    // is smaller.
                    if (i == (intElement2 - 1))
                    {
                        intElement4 = intDayTo;
                    }

                    else
                    {
                        intElement4 = AppLib.IngressLib.SystemSettings.CurrentCalendar.GetDaysInMonth(intYear, (i + 1));
                    }

                    // Each weekday number (0 = Sunday … 6 = Saturday, as in System.DayOfWeek) is
                    // mapped to a row in frmAuto's pattern grid, taking the configured first day
                    // of the week into account. These rows are read in the switch below.
                    int SaturdayRow = AppLib.lib.clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 6);
                    int SundayRow = AppLib.lib.clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 0);
                    int MondayRow = AppLib.lib.clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 1);
                    int TuesdayRow = AppLib.lib.clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 2);
                    int WednesdayRow = AppLib.lib.clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 3);
                    int ThursdayRow = AppLib.lib.clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 4);
                    int FridayRow = AppLib.lib.clsFuncs.Roster_GetOrderFirstDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek, 5);

                    //自動ダイヤ作成ウィンドウのチェックボックジが選択されてたら1とする
                    if (frmAuto.chkRestDay1.IsChecked == true) intRestWeek1 = 1;
                    if (frmAuto.chkRestDay2.IsChecked == true) intRestWeek2 = 1;
                    if (frmAuto.chkRestDay3.IsChecked == true) intRestWeek3 = 1;
                    if (frmAuto.chkRestDay4.IsChecked == true) intRestWeek4 = 1;
                    if (frmAuto.chkRestDay5.IsChecked == true) intRestWeek5 = 1;

                    // The combo's EditValue is read only when something is displayed. Otherwise
                    // the previous value, or 0, is kept.
                    if (frmAuto.cboAlternateRestday.DisplayText != string.Empty)
                    {
                        intAlternateRestday = AppLib.lib.clsCommon.ToInt(frmAuto.cboAlternateRestday.EditValue);
                    }
                    
                    // j is the calendar day. It builds the grid column names and the actual date
                    // for weekday and week-of-month lookups.
                    for (int j = intElement3; j <= intElement4; j++)
                    {
                        // DayOfWeek converted to int gives 0 for Sunday through 6 for Saturday,
                        // matching the case labels of the switch.
                        System.DateTime dateResult = AppLib.lib.clsFuncs.Convert_ToActualDateTime(intYear, (i + 1), j);
                        //現在日の曜日を求める
                        int intFromDayOfWeek = System.Convert.ToInt32(dateResult.DayOfWeek);

                        // The "d" column takes the numeric weekday value, "DutyName" the code
                        // text, and "TotalHour" is cleared.
                        System.String strCurrentDay = "d" + j.ToString();
                        System.String strControlName2 = "DutyName" + j.ToString();
                        System.String strControlName3 = "TotalHour" + j.ToString();

                        // The week number 1..5 is matched against the five rest-week flags. Any
                        // other value matches no flag, so the pattern grid value is used.
                        int element = AppLib.Data.Function.GetWeekOfMonth(dateResult);
                        // Finds planner rows whose column for this month ("m" plus the zero-based
                        // month) holds this day. If any row matches, the DutyName cell gets the
                        // time setting instead of the weekday code.
                        System.Data.DataRow[] drNone = dtRosterPlanner.Select(("m" + i.ToString()) + (" = '" + (j.ToString() + "'")));

                        #region 自動ダイヤ作成を実行する処理

                        // Cells whose DutyName already holds AUTO_SCHEDULE_START_CHARACTER are
                        // left untouched. Example: a start marker on day 5 keeps that day as it
                        // was, while days 4 and 6 are overwritten.
                        if (gridControl1.GetCellValue(i, strControlName2).ToString() != global::Ingress.Properties.Settings.Default.AUTO_SCHEDULE_START_CHARACTER)
                        {
                            switch (intFromDayOfWeek)
                            {
                                case (int)System.DayOfWeek.Sunday:
                                    {
                                        #region 日曜日の処理
                                        // Only the weekday chosen as the alternate rest day has
                                        // its code replaced here. Every other weekday keeps the
                                        // strSunday…strSaturday value passed in.
                                        if (intFromDayOfWeek == intAlternateRestday)
                                        {
                                            // When the day falls in a checked week, it gets
                                            // DEFAULT_ATTENDANCE_CODE. Example: with weeks 2 and 4
                                            // checked and Sunday as the rest day, the 2nd and 4th
                                            // Sundays of the month get the default code.
                                            if ((((element == 1) && (intRestWeek1 == 1))
                                                || ((element == 2) && (intRestWeek2 == 1))
                                                || ((element == 3) && (intRestWeek3 == 1))
                                                || ((element == 4) && (intRestWeek4 == 1))
                                                || ((element == 5) && (intRestWeek5 == 1))))
                                            {
                                                strSunday = global::Ingress.Properties.Settings.Default.DEFAULT_ATTENDANCE_CODE;
                                            }

                                            else
                                            {
                                                // Outside checked weeks, the value comes from the
                                                // Sunday row of frmAuto's pattern grid. If that cell
                                                // shows nothing, strSunday keeps its last value,
                                                // which may be the default code set for an earlier
                                                // Sunday, because strSunday is reused across all
                                                // days of the call.
                                                strSunday = frmAuto.gridControl1.GetCellDisplayText(SundayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() != string.Empty ? frmAuto.gridControl1.GetCellValue(SundayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() : strSunday;
                                            }
                                        }

                                        // The incoming weekday number goes into the "d" column,
                                        // and 0 means the cell is emptied.
                                        if (intSunday != 0)
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, intSunday);
                                        }
                                        else
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, null);
                                        }

                                        // The code is written only when it is non-empty and no
                                        // planner row matched. Otherwise SYSTEM_TIME_00 is
                                        // written.
                                        if (strSunday != "" && drNone.Length == 0)
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, strSunday);
                                        }

                                        else
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, global::Ingress.Properties.Settings.Default.SYSTEM_TIME_00);
                                        }

                                        // This second write runs right after the one above. For
                                        // Sundays the cell ends with strSunday or the literal
                                        // "00:00", whatever SYSTEM_TIME_00 holds.
                                        if (strSunday != "" && drNone.Length == 0)
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, strSunday);
                                        }
                                        else
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, "00:00");
                                        }

                                        // The hours column is cleared for every day written by the
                                        // weekday pattern.
                                        gridControl1.SetCellValue(i, strControlName3, null);
                                        #endregion
                                        break;
                                    }
                                // Monday follows the same steps as Sunday, using MondayRow,
                                // intMonday and strMonday, with a single DutyName write.
                                case (int)System.DayOfWeek.Monday:
                                    {
                                        #region 月曜日の処理
                                        if (intFromDayOfWeek == intAlternateRestday)
                                        {
                                            if ((((element == 1) && (intRestWeek1 == 1))
                                                || ((element == 2) && (intRestWeek2 == 1))
                                                || ((element == 3) && (intRestWeek3 == 1))
                                                || ((element == 4) && (intRestWeek4 == 1))
                                                || ((element == 5) && (intRestWeek5 == 1))))
                                            {
                                                strMonday = global::Ingress.Properties.Settings.Default.DEFAULT_ATTENDANCE_CODE;
                                            }

                                            else
                                            {
                                                strMonday = frmAuto.gridControl1.GetCellDisplayText(MondayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() != string.Empty ? frmAuto.gridControl1.GetCellValue(MondayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() : strMonday;
                                            }
                                        }

                                        if (intMonday != 0)
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, intMonday);
                                        }
                                        else
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, null);
                                        }

                                        if (strMonday != "" && drNone.Length == 0)
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, strMonday);
                                        }

                                        else
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, global::Ingress.Properties.Settings.Default.SYSTEM_TIME_00);
                                        }

                                        gridControl1.SetCellValue(i, strControlName3, null);
                                        #endregion
                                        break;
                                    }
                                // Tuesday repeats the Monday steps with its own row, number and
                                // code.
                                case (int)System.DayOfWeek.Tuesday:
                                    {
                                        #region 火曜日の処理
                                        if (intFromDayOfWeek == intAlternateRestday)
                                        {
                                            if ((((element == 1) && (intRestWeek1 == 1))
                                                || ((element == 2) && (intRestWeek2 == 1))
                                                || ((element == 3) && (intRestWeek3 == 1))
                                                || ((element == 4) && (intRestWeek4 == 1))
                                                || ((element == 5) && (intRestWeek5 == 1))))
                                            {
                                                strTuesday = global::Ingress.Properties.Settings.Default.DEFAULT_ATTENDANCE_CODE;
                                            }

                                            else
                                            {
                                                strTuesday = frmAuto.gridControl1.GetCellDisplayText(TuesdayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() != string.Empty ? frmAuto.gridControl1.GetCellValue(TuesdayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() : strTuesday;
                                            }
                                        }

                                        if (intTuesday != 0)
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, intTuesday);
                                        }
                                        else
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, null);
                                        }

                                        if (strTuesday != "" && drNone.Length == 0)
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, strTuesday);
                                        }

                                        else
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, global::Ingress.Properties.Settings.Default.SYSTEM_TIME_00);
                                        }

                                        gridControl1.SetCellValue(i, strControlName3, null);
                                        #endregion
                                        break;
                                    }
                                // Wednesday repeats the Monday steps with its own row, number and
                                // code.
                                case (int)System.DayOfWeek.Wednesday:
                                    {
                                        #region 水曜日の処理
                                        if (intFromDayOfWeek == intAlternateRestday)
                                        {
                                            if ((((element == 1) && (intRestWeek1 == 1))
                                                || ((element == 2) && (intRestWeek2 == 1))
                                                || ((element == 3) && (intRestWeek3 == 1))
                                                || ((element == 4) && (intRestWeek4 == 1))
                                                || ((element == 5) && (intRestWeek5 == 1))))
                                            {
                                                strWednesday = global::Ingress.Properties.Settings.Default.DEFAULT_ATTENDANCE_CODE;
                                            }

                                            else
                                            {
                                                strWednesday = frmAuto.gridControl1.GetCellDisplayText(WednesdayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() != string.Empty ? frmAuto.gridControl1.GetCellValue(WednesdayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() : strWednesday;
                                            }
                                        }

                                        if (intWednesday != 0)
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, intWednesday);
                                        }
                                        else
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, null);
                                        }

                                        if (strWednesday != "" && drNone.Length == 0)
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, strWednesday);
                                        }

                                        else
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, global::Ingress.Properties.Settings.Default.SYSTEM_TIME_00);
                                        }

                                        gridControl1.SetCellValue(i, strControlName3, null);
                                        #endregion
                                        break;
                                    }
                                // Thursday repeats the Monday steps with its own row, number and
                                // code.
                                case (int)System.DayOfWeek.Thursday:
                                    {
                                        #region 木曜日の処理
                                        if (intFromDayOfWeek == intAlternateRestday)
                                        {
                                            if ((((element == 1) && (intRestWeek1 == 1))
                                                || ((element == 2) && (intRestWeek2 == 1))
                                                || ((element == 3) && (intRestWeek3 == 1))
                                                || ((element == 4) && (intRestWeek4 == 1))
                                                || ((element == 5) && (intRestWeek5 == 1))))
                                            {
                                                strThursday = global::Ingress.Properties.Settings.Default.DEFAULT_ATTENDANCE_CODE;
                                            }

                                            else
                                            {
                                                strThursday = frmAuto.gridControl1.GetCellDisplayText(ThursdayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() != string.Empty ? frmAuto.gridControl1.GetCellValue(ThursdayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() : strThursday;
                                            }
                                        }

                                        if (intThursday != 0)
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, intThursday);
                                        }
                                        else
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, null);
                                        }

                                        if (strThursday != "" && drNone.Length == 0)
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, strThursday);
                                        }

                                        else
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, global::Ingress.Properties.Settings.Default.SYSTEM_TIME_00);
                                        }

                                        gridControl1.SetCellValue(i, strControlName3, null);
                                        #endregion
                                        break;
                                    }
                                // Friday repeats the Monday steps with its own row, number and
                                // code.
                                case (int)System.DayOfWeek.Friday:
                                    {
                                        #region 金曜日の処理
                                        if (intFromDayOfWeek == intAlternateRestday)
                                        {
                                            if ((((element == 1) && (intRestWeek1 == 1))
                                                || ((element == 2) && (intRestWeek2 == 1))
                                                || ((element == 3) && (intRestWeek3 == 1))
                                                || ((element == 4) && (intRestWeek4 == 1))
                                                || ((element == 5) && (intRestWeek5 == 1))))
                                            {
                                                strFriday = global::Ingress.Properties.Settings.Default.DEFAULT_ATTENDANCE_CODE;
                                            }

                                            else
                                            {
                                                strFriday = frmAuto.gridControl1.GetCellDisplayText(FridayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() != string.Empty ? frmAuto.gridControl1.GetCellValue(FridayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() : strFriday;
                                            }
                                        }

                                        if (intFriday != 0)
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, intFriday);
                                        }
                                        else
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, null);
                                        }

                                        if (strFriday != "" && drNone.Length == 0)
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, strFriday);
                                        }

                                        else
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, global::Ingress.Properties.Settings.Default.SYSTEM_TIME_00);
                                        }

                                        gridControl1.SetCellValue(i, strControlName3, null);
                                        #endregion
                                        break;
                                    }
                                // Saturday repeats the Monday steps with its own row, number and
                                // code.
                                case (int)System.DayOfWeek.Saturday:
                                    {
                                        #region 土曜日の処理
                                        if (intFromDayOfWeek == intAlternateRestday)
                                        {
                                            if ((((element == 1) && (intRestWeek1 == 1))
                                                || ((element == 2) && (intRestWeek2 == 1))
                                                || ((element == 3) && (intRestWeek3 == 1))
                                                || ((element == 4) && (intRestWeek4 == 1))
                                                || ((element == 5) && (intRestWeek5 == 1))))
                                            {
                                                strSaturday = global::Ingress.Properties.Settings.Default.DEFAULT_ATTENDANCE_CODE;
                                            }

                                            else
                                            {
                                                strSaturday = frmAuto.gridControl1.GetCellDisplayText(SaturdayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() != string.Empty ? frmAuto.gridControl1.GetCellValue(SaturdayRow, global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER).ToString() : strSaturday;
                                            }
                                        }

                                        if (intSaturday != 0)
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, intSaturday);
                                        }
                                        else
                                        {
                                            gridControl1.SetCellValue(i, strCurrentDay, null);
                                        }

                                        if (strSaturday != "" && drNone.Length == 0)
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, strSaturday);
                                        }

                                        else
                                        {
                                            gridControl1.SetCellValue(i, strControlName2, global::Ingress.Properties.Settings.Default.SYSTEM_TIME_00);
                                        }

                                        gridControl1.SetCellValue(i, strControlName3, null);
                                        #endregion
                                        break;
                                    }
                            }
                        }
                        #endregion
                    }
                }
               
                this.gridControl1.EndDataUpdate();
            }
            
            catch (System.Exception eMessage)
            {
                // Any failure is logged under the class name "clsUserRoster" with the full
                // exception text and is not rethrown to the caller.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "clsUserRoster", "SetControlValue", eMessage.ToString());
            }
        }

        /// <summary>
        /// コントロールを設定
        /// </summary>
        /// <param name="gridRoster"></param>
        /// <param name="intYear"></param>
        /// <param name="intMonth"></param>
        /// <param name="intMonthFrom"></param>
        /// <param name="intMonthTo"></param>
        /// <param name="intFreeDayFrom"></param>
        /// <param name="intFreeDayTo"></param>
        /// <param name="strDutyID"></param>
        /// <param name="strDutyName"></param>
        /// <param name="strDutyTime"></param>
        /// <param name="strAttendanceCode"></param>
        /// <param name="blnJump"></param>
        private void SetControlValue(
            DevExpress.Xpf.Grid.GridControl gridRoster,
            System.Int32 intYear,
            System.Int32 intMonth,
            System.Int32 intMonthFrom,
            System.Int32 intMonthTo,
            System.Int32 intFreeDayFrom,
            System.Int32 intFreeDayTo,
            System.String[] strDutyID,
            System.String[] strDutyName,
            System.String[] strDutyTime,
            System.String[] strAttendanceCode,
            System.Boolean blnJump)
        {
            // intElement0 indexes strAttendanceCode and intElement5 indexes the duty arrays. Both
            // are declared outside the loops, so the pattern position carries over from one month
            // into the next instead of restarting on the 1st.
            System.Int32 intElement0 = 0;
            System.Int32 intElement1 = intMonthFrom - 1;
            System.Int32 intElement2 = intMonthTo;
            System.Int32 intElement3 = 0;
            System.Int32 intElement4 = 0;
            System.Int32 intElement5 = 0;

            try
            {
                // Only gridRoster's updates are batched here. The DutyName and TotalHour writes
                // further down go to gridControl1.
                gridRoster.BeginDataUpdate();


                // The month and day ranges follow the same rules as the weekday overload: the
                // first month starts at intFreeDayFrom, middle months run in full, and the last
                // month ends at intFreeDayTo.
                for (int i = intElement1; i <= intElement2 - 1; i++)
                {
                    intElement3 = intFreeDayFrom;
                    intElement4 = intFreeDayTo;

                    if (intFreeDayTo < intFreeDayFrom)
                    {
                        intElement4 = AppLib.IngressLib.SystemSettings.CurrentCalendar.GetDaysInMonth(intYear, (i + 1));
                    }

                    if (!(i == intElement1))
                    {
                        intElement3 = 1;
                    }

                    if (i == (intElement2 - 1))
                    {
                        intElement4 = intFreeDayTo;
                    }

                    else
                    {
                        intElement4 = AppLib.IngressLib.SystemSettings.CurrentCalendar.GetDaysInMonth(intYear, (i + 1));
                    }

                    for (int j = intElement3; j <= intElement4; j++)
                    {
                        // "d" gets the duty ID, "CalendarDay" the duty name, "TotalHour" the duty
                        // time, and "DutyName" the attendance code.
                        System.String strSetControlValue1 = "d" + j.ToString();
                        System.String strControlName1 = "CalendarDay" + j.ToString();
                        System.String strControlName3 = "TotalHour" + j.ToString();
                        System.String strControlName2 = "DutyName" + j.ToString();
                        // Finds planner rows whose column for this month holds this day. A match
                        // makes the DutyName cell get SYSTEM_TIME_05 instead of an attendance
                        // code.
                        System.Data.DataRow[] drNone = dtRosterPlanner.Select(("m" + i.ToString()) + (" = '" + (j.ToString() + "'")));

                        // The duty pattern restarts at index 0 on its first empty ID or after 31
                        // entries. Example: IDs {"A","B",""} give A, B, A, B, A for days 1..5.
                        if (strDutyID[intElement5] == "" || intElement5 == 31)
                        {
                            intElement5 = 0;
                        }

                        // An empty attendance code restarts both indexes at 0, so the end of the
                        // attendance sequence also realigns the duty sequence with it.
                        if (strAttendanceCode[intElement0] == "")
                        {
                            intElement0 = 0;
                            intElement5 = 0;
                        }

                        // Days whose DutyName holds AUTO_SCHEDULE_START_CHARACTER are skipped, but
                        // the indexes still advance at the bottom. The pattern therefore stays
                        // tied to calendar position.
                        if (gridRoster.GetCellValue(i, strControlName2).ToString() != global::Ingress.Properties.Settings.Default.AUTO_SCHEDULE_START_CHARACTER)
                        {
                            // Empty strings become null so the grid shows an empty cell rather
                            // than an empty text value.
                            if (strDutyID[intElement5] == "")
                            {
                                gridRoster.SetCellValue(i, strSetControlValue1, null);
                            }

                            else
                            {
                                gridRoster.SetCellValue(i, strSetControlValue1, strDutyID[intElement5]);
                            }

                            if (strDutyName[intElement5] == "")
                            {
                                gridRoster.SetCellValue(i, strControlName1, null);
                            }

                            else
                            {
                                gridRoster.SetCellValue(i, strControlName1, strDutyName[intElement5]);
                            }

                            if (strDutyTime[intElement5] == "")
                            {
                                gridRoster.SetCellValue(i, strControlName3, null);
                            }

                            else
                            {
                                gridRoster.SetCellValue(i, strControlName3, strDutyTime[intElement5]);
                            }

                            // The "d" column is written again with the same duty ID as above.
                            if (strDutyID[intElement5] == "")
                            {
                                gridRoster.SetCellValue(i, strSetControlValue1, null);
                            }

                            else
                            {
                                gridRoster.SetCellValue(i, strSetControlValue1, strDutyID[intElement5]);
                            }

                            // This write goes to gridControl1 whichever grid was passed in as
                            // gridRoster. The code is used only when it is non-empty and no
                            // planner row matched the day.
                            if (strAttendanceCode[intElement0] != ""  && drNone.Length == 0)
                            {
                                gridControl1.SetCellValue(i, strControlName2, strAttendanceCode[intElement0]);
                            }
                            
                            else
                            {
                                gridControl1.SetCellValue(i, strControlName2, global::Ingress.Properties.Settings.Default.SYSTEM_TIME_05);
                            }

                            // The hours cell is then taken from the same row and column of
                            // dtRosterOriginal, converted to int, or set to null when that source
                            // is empty. On gridControl1 this replaces the duty time written above.
                            if (dtRosterOriginal.Rows[i][strControlName3].ToString() == System.String.Empty)
                            {
                                gridControl1.SetCellValue(i, strControlName3, null);
                            }

                            else
                            {
                                gridControl1.SetCellValue(i, strControlName3, AppLib.lib.clsCommon.ToInt(dtRosterOriginal.Rows[i][strControlName3].ToString()));
                            }
                        }

                        // Both indexes advance once per calendar day, written or skipped. The wrap
                        // checks at the top of the next day decide whether they restart.
                        intElement5 = intElement5 + 1;
                        intElement0 = intElement0 + 1;
                    }
                }

                // On an exception this call is skipped and the error is only logged below.
                gridRoster.EndDataUpdate();
            }

            catch (System.Exception eMessage)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "clsUserRoster", "SetControlValue", eMessage.ToString());
            }
        }

        /// <summary>
        /// Has the shape of DependencyObject.SetValue, so it can be bound to barProgress.SetValue
        /// and marshalled through the dispatcher.
        /// </summary>
        private delegate void SetControlValue2(System.Windows.DependencyProperty dp, System.Object value);

        /// <summary>
        /// 自動ダイヤ作成を実行した時に表示されるプログレスバーの設定を行います。
        /// </summary>
        /// <param name="dp"></param>
        /// <param name="value"></param>
        private void SetControlValue(SetControlValue2 dp, System.Int32 value)
        {
            try
            {
                // The incoming delegate is ignored and replaced, so callers can pass null. The
                // target is always barProgress.
                dp = new SetControlValue2(this.barProgress.SetValue);
                // Dispatcher.Invoke blocks until the UI thread runs the call, so the progress bar
                // can be updated from a worker thread. The value is cast to double because
                // ValueProperty is a double property, and WPF rejects a boxed int for it.
                this.Dispatcher.Invoke(dp, System.Windows.Threading.DispatcherPriority.Background, new object[] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, (double)value });
            }

            catch (System.Exception eMessage)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "clsUserRoster", "SetControlValue", eMessage.ToString());
            }
        }

        /// <summary>
        /// DoEventを行います。
        /// </summary>
        private void DoEvents()
        {
            // Runs a nested message loop until a Background-priority callback stops it. Work
            // queued at higher priority, such as input and rendering, is processed before the
            // method returns.
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
            // The frame is stopped only from inside the dispatcher, so PushFrame below returns
            // after the queue has drained down to Background priority.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.SendOrPostCallback(delegate { frame.Continue = false; }), frame);
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// 担当者変更ログ ボタンクリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void btnList_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // A new change-log window is built on each click from the currently shown user and
                // year, and is shown modally.
                this.formDutyChangeLst = new winUserDutyChangeList(sShownUserID, sShownEmployeeID, sShownUsername, iShownYear);
                this.formDutyChangeLst.ShowDialog();
            }

            catch (System.Exception eMessage)
            {
                // Only the exception message is logged here, unlike the other handlers, which log
                // the full exception text.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "clsUserRoster", "btnList_Click",eMessage.Message);
            }
        }

        /// <summary>
        /// 手動ダイヤ作成 ボタンクリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void btnEdit_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // Both edit-mode transitions start with a fresh change table having an int ID column
            // and a string name column. Any changes recorded before the toggle are dropped.
            dtChangedCells = new System.Data.DataTable();
            dtChangedCells.Columns.Add(global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ID, typeof(int));
            dtChangedCells.Columns.Add(global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_NAME, typeof(System.String));

            // Each click flips edit mode. The controls, bEditMode and the application-wide
            // IsEditState are kept in step.
            if (bEditMode == true)
            {
                this.EnabledController(false);
                this.bEditMode = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }

            else
            {
                this.EnabledController(true);
                this.bEditMode = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// ダイヤ設定 ボタンクリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void btnShift_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // This button flips edit mode in the same way as btnEdit_Click, but does not reset
            // dtChangedCells.
            if (bEditMode == true)
            {
                this.EnabledController(false);
                this.bEditMode = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }

            else
            {
                this.EnabledController(true);
                this.bEditMode = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }

            // The toggle above has already run when this check returns early during a server
            // configuration change.
            if (MainWindow.IsServerConfigurationChange()) return;
            // Reloads the panel from the fields saved when it was last shown, passing true for the
            // tenth argument.
            this.ShowPanel(
                sShownUserID,
                sShownEmployeeID,
                sShownName,
                sShownLastName,
                sShownUsername,
                sShownDutyGroup,
                iShownDutyGroup,
                iShownDutyType,
                iShownYear,
                true,
                dShownIssue,
                dShownExpiry);
        }

        /// <summary>
        /// データ更新 ボタンクリック
        /// </summary>
        private void btnUpdate_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // The grid is saved first and then redrawn from the stored fields. If UpdateGrid
                // throws, the reload is skipped and the error is logged.
                this.UpdateGrid();
                this.ShowPanel(
                    sShownUserID,
                    sShownEmployeeID,
                    sShownName,
                    sShownLastName,
                    sShownUsername,
                    sShownDutyGroup,
                    iShownDutyGroup,
                    iShownDutyType,
                    iShownYear,
                    true,
                    dShownIssue,
                    dShownExpiry);
            }

            catch (System.Exception eMessage)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "clsUserRoster", "btnUpdate_Click", eMessage.ToString());
            }
        }

        /// <summary>
        /// 初期値に戻す ボタンクリック時
        /// </summary>
        private void btnReset_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // Errors from restoring the default calendar are logged and not shown to the user.
                this.ResetDefaultCalendar();
            }

            catch (System.Exception eMessage)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "clsUserRoster", "btnReset_Click", eMessage.ToString());
            }
        }

        /// <summary>
        /// パターン ボタンクリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void btnPattern_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {

            // The wait cursor is restored after the try/catch, so it returns to the arrow even
            // when an exception is logged.
            this.Cursor = System.Windows.Input.Cursors.Wait;

            try
            {
                // The user list panel is created only once and reused on later clicks, so its
                // state persists between visits.
                if (this.userlist == null)
                {
                    this.userlist = new pnlUserList();
                }

                // The user list replaces this panel as the main window content and is then
                // refreshed through its ShowPanel.
                MainWindow.MainPanel.Content = this.userlist;
                this.userlist.ShowPanel();
            }

            catch (System.Exception eMessage)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "clsUserRoster", "btnPattern_Click", eMessage.ToString());
            }

            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// 自動ダイヤ作成 ボタンクリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void btnAutoSchedule_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            //サーバーコンフィグの切替中はイベントをキャンセルする
            if (MainWindow.IsServerConfigurationChange()) return;
            // These defaults are passed to the auto-schedule window only if the record lookups
            // below fail after the first assignment. Any exception also stops the window from
            // opening.
            System.Int32 intMonthHoliday = 1;
            System.String strAlternateRestday = string.Empty;
            try
            {
                //カレンダー情報テーブルから、自動ダイヤ作成の"休日数"と"休日指定"を取得する
                intMonthHoliday = AppLib.lib.clsCommon.ToInt(AppLib.lib.clsSQL.Roster_GetSingleRecord(this.iShownDutyGroup.ToString(), global::Ingress.Properties.Settings.Default.ROSTER_GETSINGLERECORD_MONTH_HOLIDAY));
                // The alternate rest day record is passed to the window as a raw string. The
                // window later exposes it through cboAlternateRestday, which the weekday
                // SetControlValue reads.
                strAlternateRestday = AppLib.lib.clsSQL.Roster_GetSingleRecord(this.iShownDutyGroup.ToString(), global::Ingress.Properties.Settings.Default.ROSTER_GETSINGLERECORD_ALTERNATE_RESTDAY);
                // A new window replaces frmAuto on every click. The weekday SetControlValue reads
                // checkboxes, the combo and the pattern grid from whichever instance this field
                // last held.
                frmAuto = new AutoSchedule(AppLib.lib.clsCommon.ToInt(cboYear.EditValue), sViewMode, intMonthHoliday, strAlternateRestday, iShownDutyGroup, false, sShiftName1, sShiftName2, sShiftName3, sShiftName4, sShiftName5);
                // btnOK_Click is attached to the new instance's OK button, so only that window's
                // OK triggers this panel's handler.
                this.frmAuto.btnOK.Click += new System.Windows.RoutedEventHandler(this.btnOK_Click);
                // ShowDialog blocks this handler until the auto-schedule window closes.
                this.frmAuto.ShowDialog();
            }

            catch (System.Exception eMessage)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "clsUserRoster", "btnAutoSchedule_Click", eMessage.ToString());
            }
        }
        
        #endregion
    }
}

#pragma warning restore 1591

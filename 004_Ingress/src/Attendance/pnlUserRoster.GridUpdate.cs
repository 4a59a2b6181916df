/*
 * Saves the day cells edited in the user roster grid to the planner tables, then switches the
 * panel between edit and view mode. UpdateGrid goes through the rows of dtChangedCells. For each
 * one it reads that day's leave, day-type, schedule and punch cells from gridControl1, works out
 * the calendar date, and picks the matching shared roster, public holiday and personal planner
 * rows from three tables loaded once per call. UpdateRosterValue merges those sources and writes
 * the day through clsSQL. On MDB databases days are processed one after another on the UI thread.
 * Otherwise each day runs as a pool task while the UI thread polls for finished tasks to move the
 * progress bar. UpdateDayTypeCell sets a day-type cell in the grid for the current row.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Ingress.Attendance;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Attendance
{
    public partial class pnlUserRoster : UserControl
    {
        #region " Function "

        /// <summary>
        /// Sets the wait cursor for the whole save. Every exception is caught below, so the arrow
        /// cursor at the end is restored even when the save fails partway.
        /// </summary>
        public void UpdateGrid()
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            // Starts at 1 so the first finished day sets the bar to 1 and the last sets it to the
            // row count, which is the bar's Maximum.
            int iCount = 1;
            int iPayClass = 0;

            try
            {
                SetControlValue2 pBar = null;
                
                // One progress step per changed day cell, whichever branch processes it.
                barProgress.Maximum = dtChangedCells.Rows.Count;
                SetControlValue(pBar, 0);
                barProgress.Visibility = Visibility.Visible;
                List<Task> lstTask = new List<Task>();

                // The pay class is saved only when the ShowPayClass setting is "1". A null editor
                // value is treated as class 0.
                if (AppLib.IngressLib.SystemSettings.ShowPayClass == "1")
                {
                    iPayClass = AppLib.lib.clsCommon.ToInt(cboPayClass.EditValue ?? 0);
                    // The WAGES_CLASS field is written only when the chosen class differs from
                    // iCurrentPayClass. The user log entry records the old and new class and is
                    // written only after the update reports success.
                    if (iPayClass != iCurrentPayClass)
                    {
                        bool bResult = AppLib.lib.clsSQL.UserInfo_UpdateSingleRecord(sShownUserID, "WAGES_CLASS", Comm.WAIT, iPayClass.ToString(), DbType.String);
                        if (bResult)
                        {
                            bool bLog_Result = AppLib.lib.clsFuncs.WriteClientUserLog(Ingress.Comm.Log_Function.USER_INFO, sLogRecordNo, AppLib.LogFunction.EDIT, Comm.WAIT,
                                            iCurrentPayClass.ToString(), iPayClass.ToString());
                        }
                    }
                }
                // The three lookup tables are loaded once per call rather than once per day. The
                // polling loop further down waits for every task before this block ends, so the
                // rows handed to tasks are never used after their tables are disposed.
                using (DataTable dtRoster = AppLib.lib.clsSQL.Roster_Calendar_Get(iShownDutyGroup.ToString(), iShownYear))
                using (DataTable dtPublic = AppLib.lib.clsSQL.Planner_GetPublic())
                using (DataTable dtUserRos = AppLib.lib.clsSQL.Planner_GetUserAll(sShownUserID))
                {
                    if (AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.MDB)
                    {
                        for (int iRow = 0; iRow < dtChangedCells.Rows.Count; iRow++)
                        {
                            // MONTH_ID is used directly as the grid row handle and plus one as the
                            // month number. For example, MONTH_ID 2 with DAY_ID 15 reads row 2,
                            // columns such as COL_LEAVE_TYPE15, and gives month 3, day 15.
                            int iMonth = Convert.ToInt32(dtChangedCells.Rows[iRow]["MONTH_ID"]);
                            int iDay = Convert.ToInt32(dtChangedCells.Rows[iRow]["DAY_ID"]);
                            string sCol_LeaveType = "COL_LEAVE_TYPE" + (iDay).ToString();
                            string sCol_DayType = "COL_DAY_TYPE" + (iDay).ToString();
                            // These column names also index the shared roster row in
                            // UpdateRosterValue, so the roster calendar table must have columns
                            // with the same day-suffixed names.
                            string sCol_Sche1 = "COL_REAL_PUNCH_1" + (iDay).ToString();
                            string sCol_Sche2 = "COL_REAL_PUNCH_2" + (iDay).ToString();
                            string sCol_Sche3 = "COL_REAL_PUNCH_3" + (iDay).ToString();
                            string sCol_Punch1 = "COL_PUNCH_1" + (iDay).ToString();
                            string sCol_Punch2 = "COL_PUNCH_2" + (iDay).ToString();

                            // ToString is called directly on each cell value, so a null cell
                            // throws. That exception ends the whole loop in the outer catch, which
                            // also skips hiding the bar and switching the edit mode.
                            string sVal_LeaveType = ((object)gridControl1.GetCellValue(iMonth, sCol_LeaveType)).ToString();
                            string sVal_DayType = ((object)gridControl1.GetCellValue(iMonth, sCol_DayType)).ToString();
                            string sVal_Sche1 = ((object)gridControl1.GetCellValue(iMonth, sCol_Sche1)).ToString();
                            string sVal_Sche2 = ((object)gridControl1.GetCellValue(iMonth, sCol_Sche2)).ToString();
                            string sVal_Sche3 = ((object)gridControl1.GetCellValue(iMonth, sCol_Sche3)).ToString();
                            string sVal_Punch1 = ((object)gridControl1.GetCellValue(iMonth, sCol_Punch1)).ToString();
                            string sVal_Punch2 = ((object)gridControl1.GetCellValue(iMonth, sCol_Punch2)).ToString();

                            // The roster lookup filters on the year and month of the date this
                            // returns, not on iShownYear and iMonth directly.
                            DateTime dTimeNow = AppLib.lib.clsFuncs.Convert_ToActualDateTime(iShownYear, iMonth + 1, iDay);
                            int iYear = dTimeNow.Year;
                            int simonth = dTimeNow.Month;
                            int iDayMonth = dTimeNow.Day;
                            // The year is compared as quoted text and the month as a number. Month
                            // 3 therefore gives the filter ROSTER_YEAR = '<year>' AND ROSTER_MONTH
                            // = 3.
                            DataRow[] dRowRoster = dtRoster.Select("ROSTER_YEAR = '" + iYear + "' AND ROSTER_MONTH = " + simonth + "");
                            // The filters match the public holiday and personal planner rows on
                            // the exact date, written in yyyy-MM-dd form inside # delimiters with
                            // a "0" in front.
                            DataRow[] dRowPublic = dtPublic.Select("PUBLIC_DATE = #0" + dTimeNow.ToString("yyyy-MM-dd") + "#");
                            DataRow[] dRowUserRoster = dtUserRos.Select("PLANNING_DATE = #0" + dTimeNow.ToString("yyyy-MM-dd") + "#");

                            // The month is passed as 1-based, and UpdateRosterValue receives it as
                            // iRow.
                            UpdateRosterValue(iMonth + 1, iDay, sVal_LeaveType, sVal_DayType, sVal_Sche1, sVal_Sche2, sVal_Sche3, sVal_Punch1, sVal_Punch2, sCol_LeaveType, sCol_DayType, sCol_Sche1, sCol_Sche2, sCol_Sche3
                                                                , dRowRoster, dRowPublic, dRowUserRoster, dTimeNow);
                            SetControlValue(pBar, iCount);
                            // The work runs on the UI thread, so DoEvents lets the progress bar
                            // repaint between days.
                            DoEvents();
                            iCount += 1;
                        }

                    }
                    else
                    {
                        #region " Task "

                        SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(20);
                        try
                        {
                            for (int iRow = 0; iRow < dtChangedCells.Rows.Count; iRow++)
                            {
                                int iMonth = Convert.ToInt32(dtChangedCells.Rows[iRow]["MONTH_ID"]);
                                int iDay = Convert.ToInt32(dtChangedCells.Rows[iRow]["DAY_ID"]);
                                string sCol_LeaveType = "COL_LEAVE_TYPE" + iDay.ToString();
                                string sCol_DayType = "COL_DAY_TYPE" + iDay.ToString();
                                string sCol_Sche1 = "COL_REAL_PUNCH_1" + iDay.ToString();
                                string sCol_Sche2 = "COL_REAL_PUNCH_2" + iDay.ToString();
                                string sCol_Sche3 = "COL_REAL_PUNCH_3" + iDay.ToString();
                                string sCol_Punch1 = "COL_PUNCH_1" + iDay.ToString();
                                string sCol_Punch2 = "COL_PUNCH_2" + iDay.ToString();

                                // All grid reads and row selections happen here on the UI thread.
                                // The tasks get only strings, row arrays and a date, so none of
                                // them touch gridControl1.
                                string sVal_LeaveType = ((object)gridControl1.GetCellValue(iMonth, sCol_LeaveType)).ToString();
                                string sVal_DayType = ((object)gridControl1.GetCellValue(iMonth, sCol_DayType)).ToString();
                                string sVal_Sche1 = ((object)gridControl1.GetCellValue(iMonth, sCol_Sche1)).ToString();
                                string sVal_Sche2 = ((object)gridControl1.GetCellValue(iMonth, sCol_Sche2)).ToString();
                                string sVal_Sche3 = ((object)gridControl1.GetCellValue(iMonth, sCol_Sche3)).ToString();
                                string sVal_Punch1 = ((object)gridControl1.GetCellValue(iMonth, sCol_Punch1)).ToString();
                                string sVal_Punch2 = ((object)gridControl1.GetCellValue(iMonth, sCol_Punch2)).ToString();

                                DateTime dTimeNow = AppLib.lib.clsFuncs.Convert_ToActualDateTime(iShownYear, iMonth + 1, iDay);
                                int iYear = dTimeNow.Year;
                                int simonth = dTimeNow.Month;
                                int iDayMonth = dTimeNow.Day;
                                
                                DataRow[] dRowRoster = dtRoster.Select("ROSTER_YEAR = '" + iYear + "' AND ROSTER_MONTH = " + simonth + "");
                                DataRow[] dRowPublic = dtPublic.Select("PUBLIC_DATE = #0" + dTimeNow.ToString("yyyy-MM-dd") + "#");
                                DataRow[] dRowUserRoster = dtUserRos.Select("PLANNING_DATE = #0" + dTimeNow.ToString("yyyy-MM-dd") + "#");

                                // The captured locals are declared inside the loop body, so each
                                // task sees its own day's values. Every task is started before any
                                // is awaited. Each one reads sShownUserID and iShownDutyGroup when
                                // it runs.
                                Task task = Task.Run(() => UpdateRosterValue(iMonth + 1, iDay, sVal_LeaveType, sVal_DayType, sVal_Sche1, sVal_Sche2, sVal_Sche3
                                                            , sVal_Punch1, sVal_Punch2, sCol_LeaveType, sCol_DayType, sCol_Sche1, sCol_Sche2, sCol_Sche3
                                                            , dRowRoster, dRowPublic, dRowUserRoster, dTimeNow));
                                lstTask.Add(task);
                            }

                            // Busy-polls until the list is empty. Each pass removes at most one
                            // finished task and then leaves the foreach, because removing an item
                            // during enumeration would invalidate the enumerator. Progress
                            // therefore counts completions in whatever order they finish.
                            while (true)
                            {
                                foreach (Task t in lstTask)
                                {
                                    DoEvents();
                                    if (t.IsCompleted)
                                    {
                                        SetControlValue(pBar, iCount);
                                        DoEvents();
                                        lstTask.Remove(t);
                                        iCount += 1;
                                        break;
                                    }
                                }
                                // With no changed cells the list is already empty, so the loop
                                // exits on its first pass.
                                if (lstTask.Count == 0)
                                {
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            if (concurrencySemaphore != null)
                                concurrencySemaphore.Dispose();
                        }

                        #endregion
                    }
                }

                // Every call that gets this far flips the mode, even when nothing was changed. If
                // the panel was in edit mode it disables the controls and leaves edit mode;
                // otherwise it enables them and enters edit mode. The global IsEditState flag is
                // kept in step with bEditMode.
                barProgress.Visibility = Visibility.Hidden;
                if (bEditMode)
                {
                    EnabledController(false);
                    bEditMode = false;
                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                }
                else
                {
                    EnabledController(true);
                    bEditMode = true;
                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                }
            }
            catch (Exception ex)
            {
                // Only logged. The progress bar may stay visible and bEditMode keeps its old
                // value.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "User Roster", "pnlUserRoster_UpdateGrid", ex.ToString());
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Builds and stores one day's planner row. The shared roster calendar gives the defaults,
        /// the employee's own plan overrides them, and a public holiday adds its leave and wages.
        /// Any exception is written to the error log, and a failed day still counts as done in the progress bar.
        /// </summary>
        private void UpdateRosterValue(int iRow, int iDay, string sVal_LeaveType, string sVal_DayType, string sVal_Sche1, string sVal_Sche2, string sVal_Sche3
                                            , string sVal_Punch1, string sVal_Punch2, string sCol_LeaveType, string sCol_DayType, string sCol_Sche1, string sCol_Sche2, string sCol_Sche3
                                            , DataRow[] dRowRoster, DataRow[] dRowPublic, DataRow[] dRowUserRoster, DateTime dTimeNow)
        {
            // This colour/schedule value and the empty strings below stay in place when a day has
            // neither a shared roster row nor a personal planner row.
            string sRoster_NewSche_Color = "F0F0F0";
            string sCol_NewInTime = String.Empty;
            string sCol_NewOutTime = String.Empty;
            string sCol_NewOffDay = String.Empty;
            string sCol_NewOTTime = String.Empty;
            string sCol_NewWages = String.Empty;
            string sCol_NewColumn = String.Empty;
            string sVal_LeaveUnit = String.Empty;
            string sVal_Wages = String.Empty;
            string sVal_ArrangeType = String.Empty;
            string sVal_AllowPunch = String.Empty;
            string sVal_SheType = String.Empty;
            string sPublicName = String.Empty;
            string sAllowSheType = String.Empty;
            string sAllowOT = String.Empty;
            string sAllowWages = String.Empty;
            string sPublic_Name = String.Empty;
            string sRemark = String.Empty;
            string sVal_Remark = String.Empty;
            int[] iNewSche = new int[3];

            try
            {
                // Uses only the first matching calendar row. The day's three REAL_PUNCH columns
                // supply the schedule/colour value, the in time and the out time, in that order.
                if (dRowRoster.Length > 0)
                {
                    sRoster_NewSche_Color = dRowRoster[0][sCol_Sche1].ToString();
                    sCol_NewInTime = dRowRoster[0][sCol_Sche2].ToString();
                    sCol_NewOutTime = dRowRoster[0][sCol_Sche3].ToString();
                    sCol_NewOTTime = dRowRoster[0]["COL_OT_PLANNER"].ToString();
                    sCol_NewWages = dRowRoster[0]["COL_WAGES"].ToString();
                    sCol_NewOffDay = dRowRoster[0]["COL_OFF"].ToString();
                }

                // Has Rostering
                if (dRowUserRoster.Length > 0)
                {
                    // The personal plan's two colours are joined with a comma. Every other field
                    // replaces the roster default only when it is non-empty, and DBNull reads as
                    // an empty string. The in time is stored as IN_TIME|IN_TIME2.
                    sRoster_NewSche_Color = dRowUserRoster[0]["SCHE_COLOR"] + "," + dRowUserRoster[0]["SCHE_COLOR2"];
                    sCol_NewInTime = dRowUserRoster[0]["IN_TIME"].ToString() != string.Empty ? dRowUserRoster[0]["IN_TIME"].ToString() + "|" + dRowUserRoster[0]["IN_TIME2"].ToString() : sCol_NewInTime;
                    sCol_NewOutTime = dRowUserRoster[0]["OUT_TIME"].ToString() != string.Empty ? dRowUserRoster[0]["OUT_TIME"].ToString() : sCol_NewOutTime;
                    sCol_NewOTTime = dRowUserRoster[0]["OT_TIME"].ToString() != string.Empty ? dRowUserRoster[0]["OT_TIME"].ToString() : sCol_NewOTTime;
                    sCol_NewOffDay = dRowUserRoster[0]["ADDON_VALUE"].ToString() != string.Empty ? dRowUserRoster[0]["ADDON_VALUE"].ToString() : sCol_NewOffDay;
                    sCol_NewWages = dRowUserRoster[0]["ALLOW_VALUE"].ToString() != string.Empty ? dRowUserRoster[0]["ALLOW_VALUE"].ToString() : sCol_NewWages;
                }

                // For Specific Wages Class
                if (AppLib.IngressLib.SystemSettings.ShowPayClass == "1")
                {
                    // Queried once for every day processed. Any stored class other than the NEG_1
                    // sentinel overrides the wages value from the roster or the plan.
                    string sClass = AppLib.lib.clsSQL.UserInfo_GetSingleRecord(sShownUserID, "WAGES_CLASS");
                    sCol_NewWages = sClass != AppLib.DefaultValue.NEG_1 ? sClass : sCol_NewWages;
                }

                // A public holiday supplies the leave name as "code-type", the leave unit and the
                // wages. Only non-holiday days get a Planner_Create call for the date.
                if (dRowPublic.Length > 0)
                {
                    sPublicName = dRowPublic[0]["LEAVE_CODE"] + "-" + dRowPublic[0]["LEAVE_TYPE"];
                    sVal_LeaveUnit = dRowPublic[0]["LEAVE_UNIT"].ToString();
                    sVal_Wages = dRowPublic[0]["PUBLIC_WAGES"].ToString();
                }
                else
                {
                    AppLib.lib.clsSQL.Planner_Create(sShownUserID, dTimeNow, iShownDutyGroup.ToString());
                }

                // Empty grid values become the NEG_1 sentinel, which the removal check below
                // relies on.
                sVal_LeaveType = string.IsNullOrEmpty(sVal_LeaveType) ? AppLib.DefaultValue.NEG_1 : sVal_LeaveType;
                sVal_DayType = string.IsNullOrEmpty(sVal_DayType) ? AppLib.DefaultValue.NEG_1 : sVal_DayType;
                sVal_Sche1 = string.IsNullOrEmpty(sVal_Sche1) ? AppLib.DefaultValue.NEG_1 : sVal_Sche1;
                sVal_Sche2 = string.IsNullOrEmpty(sVal_Sche2) ? AppLib.DefaultValue.NEG_1 : sVal_Sche2;
                sVal_Sche3 = string.IsNullOrEmpty(sVal_Sche3) ? AppLib.DefaultValue.NEG_1 : sVal_Sche3;
                sVal_Punch1 = string.IsNullOrEmpty(sVal_Punch1) ? AppLib.DefaultValue.NEG_1 : sVal_Punch1;

                // Every argument passed by ref may be rewritten by this call. The column writes
                // below use whatever values it leaves.
                AppLib.lib.clsSQL.Planner_UpdateAttendanceSheet(iShownDutyGroup.ToString(), sShownUserID, dTimeNow, ref iNewSche,
                                                        ref sCol_NewColumn, sVal_LeaveType, ref sCol_NewOffDay, sVal_DayType, ref sCol_NewWages, sVal_Sche1,
                                                        ref sCol_NewInTime, sVal_Sche2, ref sCol_NewOutTime, sVal_Sche3,
                                                        ref sRoster_NewSche_Color, sPublicName);

                // These are parallel lists: the column at each index is written with the value at
                // the same index, so additions must stay paired.
                List<string> lstColumn = new List<string>();
                List<object> lstValues = new List<object>();

                lstColumn.Add("TW_NIGHT_TYPE");
                lstColumn.Add("LEAVE_UNIT");
                lstColumn.Add("DAY_TYPE");
                lstColumn.Add("WAGES_TYPE");

                // The off-day value goes into TW_NIGHT_TYPE.
                lstValues.Add(sCol_NewOffDay);
                // A sentinel is stored as its text and any other value is converted with ToInt.
                // When there is no holiday, sVal_LeaveUnit is still empty here and goes through
                // ToInt.
                if (sVal_LeaveUnit == AppLib.DefaultValue.NEG_1) lstValues.Add(sVal_LeaveUnit); else lstValues.Add(AppLib.lib.clsCommon.ToInt(sVal_LeaveUnit));
                if (sVal_DayType == AppLib.DefaultValue.NEG_1) lstValues.Add(sVal_DayType); else lstValues.Add(AppLib.lib.clsCommon.ToInt(sVal_DayType));
                if (sCol_NewWages == AppLib.DefaultValue.NEG_1) lstValues.Add(sCol_NewWages); else lstValues.Add(AppLib.lib.clsCommon.ToInt(sCol_NewWages));

                // The OT schedule columns are written only when the OT value has exactly three "|"
                // parts. For example, "1|0|1" writes 1, 0 and 1.
                string[] sAllowOTSche = sCol_NewOTTime.Split('|');
                if (sAllowOTSche.Length == 3)
                {
                    lstColumn.Add("OT_SCHE1");
                    lstColumn.Add("OT_SCHE2");
                    lstColumn.Add("OT_SCHE3");
                    lstValues.Add(AppLib.lib.clsCommon.ToInt(sAllowOTSche[0]));
                    lstValues.Add(AppLib.lib.clsCommon.ToInt(sAllowOTSche[1]));
                    lstValues.Add(AppLib.lib.clsCommon.ToInt(sAllowOTSche[2]));
                }

                // DAY_TYPE is added again here, so the list names that column twice. With no "|"
                // the schedule type is written as 0.0. Otherwise the second part is stored, first
                // converted with ConvertHHTOHM when the hour format is HourMinute.
                string[] sNewSche = sRoster_NewSche_Color.Split('|');
                if (sNewSche.Length == 1)
                {
                    lstColumn.Add("DAY_TYPE");
                    lstValues.Add(AppLib.lib.clsCommon.ToInt(sNewSche[0]));
                    lstColumn.Add("SCHE_TYPE");
                    lstValues.Add(0.0);
                }
                else
                {
                    lstColumn.Add("DAY_TYPE");
                    lstValues.Add(AppLib.lib.clsCommon.ToInt(sNewSche[0]));
                    lstColumn.Add("SCHE_TYPE");
                    if (AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute) lstValues.Add(AppLib.lib.clsCommon.ToDouble(AppLib.lib.clsFuncs.ConvertHHTOHM(sNewSche[1])));
                    else lstValues.Add(AppLib.lib.clsCommon.ToDouble(sNewSche[1]));
                }

                if (sVal_Remark != sVal_AllowPunch)
                {
                    lstColumn.Add(AppLib.lib.clsFuncs.SQLEscape("ALLOW_PUNCH"));
                    lstValues.Add(AppLib.lib.clsCommon.AddSlashToSpecialChar(sVal_Remark));
                }

                AppLib.lib.clsSQL.Planner_UpdateMultiRecord(sShownUserID, dTimeNow, lstColumn, lstValues);

                // The planner row is deleted right after being written when the leave type is
                // NEG_1 or NEG_2, the day type and all three schedule values are NEG_1, and the
                // remark and allow-punch values are empty.
                if ((sVal_LeaveType == AppLib.DefaultValue.NEG_1 || sVal_LeaveType == AppLib.DefaultValue.NEG_2) &&
                    (sVal_DayType == AppLib.DefaultValue.NEG_1 && sVal_Sche1 == AppLib.DefaultValue.NEG_1 && sVal_Sche2 == AppLib.DefaultValue.NEG_1 && sVal_Sche3 == AppLib.DefaultValue.NEG_1) &&
                    (sVal_Remark == AppLib.DefaultValue.NEG_1 || sVal_Remark == String.Empty) && sVal_AllowPunch == String.Empty)
                {
                    // Just Remove
                    AppLib.lib.clsSQL.Planner_Remove(sShownUserID, dTimeNow);
                }

                // One attendance log entry per processed day, keyed by the date as yyyy-MM-dd.
                AppLib.lib.clsFuncs.WriteClientAttendanceLog(Ingress.Comm.Log_Function.USER_ROSTER, sShownUserID, AppLib.LogFunction.EDIT, String.Empty,
                                            "START", "END", dTimeNow.ToString("yyyy-MM-dd"));
            }
            catch (Exception ex)
            {
                // A failure stops only this day. Its task still completes, and the other days
                // continue.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "User Roster", "pnlUserRoster_UpdateRosterValue", ex.ToString());
            }
        }

        private void UpdateDayTypeCell(GridColumn column, string sValue)
        {
            string sheader = column.HeaderCaption.ToString();
            // The part after the first "_" in the header caption is used as the day suffix. A
            // caption ending in "_15", for example, targets DAY_TYPE15 and LEAVE_UNIT15.
            string[] headername = sheader.Split('_');
            if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(column, iCurrentRowHandle, bIsLeapYear))
                return;
            string sOldVal = Convert.ToString(gridControl1.GetCellValue(iCurrentRowHandle, "LEAVE_UNIT" + headername[1]));
            // A day whose leave unit holds the NEG_2 sentinel is left unchanged.
            if (sOldVal == AppLib.DefaultValue.NEG_2) return;

            // The set, the clear and the refresh happen inside one BeginDataUpdate/EndDataUpdate
            // pair.
            gridControl1.BeginDataUpdate();
            gridControl1.SetCellValue(iCurrentRowHandle, "DAY_TYPE" + headername[1], sValue);
            // Setting a day type clears any leave unit on the same day, so the cell keeps the day
            // type rather than both values.
            string objdattyp = gridControl1.GetCellValue(iCurrentRowHandle, "LEAVE_UNIT" + headername[1]) != null ? gridControl1.GetCellValue(iCurrentRowHandle, "LEAVE_UNIT" + headername[1]).ToString() : String.Empty;
            if (objdattyp != String.Empty)
                gridControl1.SetCellValue(iCurrentRowHandle, "LEAVE_UNIT" + headername[1], null);
            gridControl1.RefreshData();
            gridControl1.EndDataUpdate();
        }

        #endregion " Function "
    }
}

/*
 * Turns edits in the roster grid into attendance updates, and runs the dialog that fills a day
 * cell. For each changed row, clsFuncs_UpdateAttendanceRecord compares the values cached in
 * _dtRosterSchedule with the live gridControl_Shift1 cells. It issues per-field updates through
 * clsSQL and builds SET fragments quoted by ToSqlText and ToSqlNumber. The regenerate and
 * recalculate wrappers resolve a schedule or an employee's data and hand off to clsFuncs,
 * discarding any exception. gridControl_Shift1_EditorShowingEditor opens winSchedule, whose OK
 * button runs BtnOK_Click and then ShowEntryColumns on the shared rowHandle field.
 * ShowEntryColumns_Delete clears day cells and sets _IsPreloadingState, which suppresses the
 * Start, End and Flag log entries.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using AppLib.core;
using AppLib.lib;
using DevExpress.Xpf.Grid;


namespace Ingress.Attendance
{
    public partial class pnlRosterShift : UserControl
    {

        /// <summary>
        /// Wraps a value in single quotes for a SQL literal and doubles any embedded quote, so
        /// O'Neil becomes 'O''Neil'; null is treated as an empty string.
        /// </summary>
        private static string ToSqlText(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Emits a bare integer when the text parses as a long, otherwise falls back to a quoted
        /// literal. NumberStyles.Integer allows surrounding spaces and a sign, so " -7 " gives -7,
        /// while "4a" gives '4a'.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            long parsed;
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed)
                ? parsed.ToString(CultureInfo.InvariantCulture)
                : ToSqlText(value);
        }

        private string clsFuncs_UpdateAttendanceRecord(DataRow[] drChanged, bool IsBranchChange, ref string OtherUpdQry)
        {
            string CalendarUpdQry = string.Empty, CalendarUpdQry1 = string.Empty, ReturnEdited = string.Empty, strEmpName, strCardNo, strEmpGuid, strDeptId,
                strPDate, strShiftStart, strShiftEnd, strShiftFlags, strGridTA, strGridIM, strCol, strCurDay,
                strQryE, strQryIM, strQryH, strQryS;

            int RowHandle = 0, i = 0;
            // Holds the date of the row being processed; after the loop it keeps the last row's
            // date, and that date is the one passed for both calendar queries.
            DateTime dt_Actual = DateTime.Now;

            clsCommon.SetLocale();

            // Update Calendar
            try
            {
                // An empty array skips the loop, leaves both fragment strings empty and returns an
                // empty string without touching OtherUpdQry.
                i = drChanged.Length;
                for (int j = 0; j < i; j++)
                {
                    RowHandle = clsCommon.ToInt(drChanged[j]["_RowHandle"]);
                    strPDate = drChanged[j]["_PDate"].ToString();
                    // RowHandle is zero-based, so the month passed is RowHandle + 1; grid row 0
                    // maps to month 1 of iYear_Now.
                    dt_Actual = clsFuncs.Convert_ToActualDateTime(iYear_Now, RowHandle + 1, clsCommon.ToInt(strPDate));
                    // The _dtRosterSchedule values read here are the stored state that each grid
                    // cell below is compared against.
                    strGridTA = _dtRosterSchedule.Rows[RowHandle]["_Dept_" + strPDate].ToString();
                    strGridIM = _dtRosterSchedule.Rows[RowHandle]["_Code_" + strPDate].ToString();
                    strShiftStart = _dtRosterSchedule.Rows[RowHandle]["_TimeIn_" + strPDate].ToString();
                    strShiftEnd = _dtRosterSchedule.Rows[RowHandle]["_TimeOut_" + strPDate].ToString();
                    strShiftFlags = _dtRosterSchedule.Rows[RowHandle]["_Flag_" + strPDate].ToString();
                    // A cell whose value is null makes ToString throw; the catch below then ends
                    // the method, and updates already sent for earlier fields stay applied.
                    strCol = gridControl_Shift1.GetCellValue(RowHandle, "_S_" + strPDate).ToString();
                    // On a branch change the department comes from the changed row's _BranchId
                    // instead of the grid cell, so it differs from the stored _Dept_ value and
                    // takes the department branch below.
                    strDeptId = IsBranchChange ? drChanged[j]["_BranchId"].ToString() : gridControl_Shift1.GetCellValue(RowHandle, "_Dept_" + strPDate).ToString();
                    strEmpName = gridControl_Shift1.GetCellValue(RowHandle, "_Name_" + strPDate).ToString();
                    strEmpGuid = gridControl_Shift1.GetCellValue(RowHandle, "_Guid_" + strPDate).ToString();
                    strCardNo = gridControl_Shift1.GetCellValue(RowHandle, "_Card_" + strPDate).ToString();
                    // Calendar column names are a letter plus the day of month, so day 14 gives
                    // A14, E14, I14, H14 and S14.
                    strCurDay = "A" + dt_Actual.Day.ToString();
                    strQryE = "E" + dt_Actual.Day.ToString();
                    strQryIM = "I" + dt_Actual.Day.ToString();
                    strQryH = "H" + dt_Actual.Day.ToString();
                    strQryS = "S" + dt_Actual.Day.ToString();
                    // Split before strCol is normalised, so aparr[0] is the text before the first
                    // '|'; "12|Night" gives 12, and an empty cell gives a single empty element.
                    string[] aparr = strCol.Split('|');

                    // This test uses the department before it is defaulted to "0" below, so an
                    // empty department never matches "3" here.
                    if ((strEmpName == "#" || strEmpName == string.Empty) && strDeptId == "3")
                    {
                        CalendarUpdQry += strQryIM + " = '#', ";
                    }

                    if (strGridTA != strDeptId)
                    {
                        // An empty department is written to the calendar as '0', then turned back
                        // into an empty string for the per-record update.
                        strDeptId = strDeptId == string.Empty ? "0" : strDeptId;
                        if (strDeptId == "#")
                            CalendarUpdQry += strQryIM + " = " + ToSqlText(strDeptId) + ", ";
                        else
                            CalendarUpdQry += strQryIM + " = " + ToSqlText(strDeptId) + ", ";

                        // The per-record update and log run only when a stored value existed; a
                        // first-time entry only adds the calendar fragment.
                        if (strDeptId != "#" && strGridTA != "")
                        {
                            strDeptId = strDeptId == "0" ? "" : strDeptId;
                            // The second call runs only if the first returns true, and the log
                            // entry needs both to succeed.
                            if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), dt_Actual, "Edi", strDeptId)
                             && clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), dt_Actual, "B", "NULL"))
                            {
                                clsFuncs.WriteClientAttendanceLog("Initiated from Shift Planner", _HexaCode, strPDate, "Department",
                                                                  strGridTA, strDeptId);
                            }
                        }
                    }

                    if (strGridIM != strCol)
                    {
                        if (strDeptId != "#" && strDeptId != "Dept" && strCol != "#" && strCol != string.Empty)
                            CalendarUpdQry += strQryIM + " = '#', ";

                        strCol = strCol == string.Empty ? "NULL" : strCol;
                        // An empty first segment becomes "0", so clearing a cell writes A{day} =
                        // 0.
                        aparr[0] = aparr[0] == "" ? "0" : aparr[0];
                        if (strCol == "OFF")
                            CalendarUpdQry += strCurDay + " = " + ToSqlNumber(aparr[0]) + ", ";
                        else
                            CalendarUpdQry += strCurDay + " = " + ToSqlNumber(aparr[0]) + ", ";
                        if (strGridIM != "")
                        {
                            // The NULL marker used for the calendar becomes "0" for the per-record
                            // update.
                            strCol = strCol == "NULL" ? "0" : strCol;
                            if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), dt_Actual, "A", strCol))
                            {
                                clsFuncs.WriteClientAttendanceLog("Initiated from Shift Planner", _HexaCode, strPDate, "Code",
                                                                  strGridIM, strCol);
                            }
                        }
                    }

                    // The stored _TimeIn_ value is compared with the grid's _Name_ cell; an empty
                    // cell is written as the unquoted NULL keyword, while other values are quoted.
                    if (strShiftStart != strEmpName)
                    {
                        strEmpName = strEmpName == string.Empty ? "NULL" : strEmpName;
                        if (strEmpName == "NULL")
                            CalendarUpdQry += strQryS + " = " + strEmpName + ", ";
                        else
                            CalendarUpdQry += strQryS + " = " + ToSqlText(strEmpName) + ", ";

                        if (strShiftStart != "")
                        {
                            if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), dt_Actual, "S", strEmpName))
                            {
                                // Logging is skipped while either loading flag is set, for example
                                // after ShowEntryColumns_Delete sets _IsPreloadingState; the
                                // database update itself still runs.
                                if (!_IsPreloadingState && !_IsPostLoadingState)
                                    clsFuncs.WriteClientAttendanceLog("Initiated from Shift Planner", _HexaCode, strPDate, "Start",
                                                                      strShiftStart, strEmpName);
                            }
                        }
                    }

                    // E fragments go into the second query, which reaches the caller only through
                    // OtherUpdQry.
                    if (strShiftEnd != strEmpGuid)
                    {
                        strEmpGuid = strEmpGuid == string.Empty ? "NULL" : strEmpGuid;
                        if (strEmpGuid == "NULL")
                            CalendarUpdQry1 += strQryE + " = " + strEmpGuid + ", ";
                        else
                            CalendarUpdQry1 += strQryE + " = " + ToSqlText(strEmpGuid) + ", ";

                        if (strShiftEnd != "")
                        {
                            if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), dt_Actual, "E", strEmpGuid))
                            {
                                if (!_IsPreloadingState && !_IsPostLoadingState)
                                    clsFuncs.WriteClientAttendanceLog("Initiated from Shift Planner", _HexaCode, strPDate, "End",
                                                                      strShiftEnd, strEmpGuid);
                            }
                        }
                    }

                    if (strShiftFlags != strCardNo)
                    {
                        // An empty card value is written as an unquoted 0, any other value as a
                        // quoted literal.
                        strCardNo = strCardNo == string.Empty ? "0" : strCardNo;
                        if (strCardNo == "0")
                            CalendarUpdQry1 += strQryH + " = " + strCardNo + ", ";
                        else
                            CalendarUpdQry1 += strQryH + " = " + ToSqlText(strCardNo) + ", ";

                        if (strShiftFlags != "")
                        {
                            if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), dt_Actual, "H", strCardNo))
                            {
                                if (!_IsPreloadingState && !_IsPostLoadingState)
                                    clsFuncs.WriteClientAttendanceLog("Initiated from Shift Planner", _HexaCode, strPDate, "Flag",
                                                                      strShiftFlags, strCardNo);
                            }
                        }
                    }

                } //-- end for j

                // The fragments from every changed row are joined into one query, built with the
                // last row's dt_Actual.
                if (CalendarUpdQry != string.Empty)
                {
                    // Drops the trailing ", " left by the last fragment, so "I5 = '#', A5 = 3, "
                    // becomes "I5 = '#', A5 = 3".
                    CalendarUpdQry = CalendarUpdQry.Remove(CalendarUpdQry.Length - 2, 2); //-- trim comma
                    ReturnEdited = clsFuncs.Roster_Calendar_ReturnUpdateQuery(iRoster_ID.ToString(), dt_Actual, CalendarUpdQry);
                }

                if (CalendarUpdQry1 != string.Empty)
                {
                    CalendarUpdQry1 = CalendarUpdQry1.Remove(CalendarUpdQry1.Length - 2, 2); //-- trim comma
                    // OtherUpdQry is assigned only when E or H fragments exist; otherwise the
                    // caller's value is left as it was.
                    OtherUpdQry = clsFuncs.Roster_Calendar_ReturnUpdateQuery(iRoster_ID.ToString(), dt_Actual, CalendarUpdQry1);
                }

            }
            catch
            {
            }

            return ReturnEdited;

        }

        /// <summary>
        /// Rebuilds one employee's sheet in three steps: generate the rows, regenerate from
        /// attendance and audit data, then recalculate each day within the employment window.
        /// </summary>
        private void clsFuncs_RegenerateAttendanceSheet(DataTable dtBasic, DataTable dtSettings,
                                                        DataTable dtHoliday, DataTable dtLeave, DataTable dtTime,
                                                        DataRow dr, DateTime Dt_Start, DateTime Dt_End, int[] sched,
                                                        bool twopair_flag_new)
        {

            string EmployeeCode, DateOfJoin, DateOfLeave;
            DataRow[] dra;

            clsCommon.SetLocale();

            try
            {
                EmployeeCode = dr["Code"].ToString();
                DateOfJoin = dr["DateOfJoin"].ToString();
                DateOfLeave = dr["DateOfLeave"].ToString();
                // Matched by inserting the code straight into a DataTable filter expression.
                dra = dtLeave.Select("Code = '" + EmployeeCode + "'");

                clsFuncs.GenerateAttendanceRow(dtBasic, dtHoliday, dtLeave, dtTime, EmployeeCode, Dt_Start, Dt_End,
                                               DateOfJoin, DateOfLeave, sched, twopair_flag_new);
                // Each fetched table is disposed when its using block ends.
                using (System.Data.DataTable dtAttn = clsSQL.Attn_Get(EmployeeCode, Dt_Start, Dt_End))
                {
                    using (System.Data.DataTable dtAudt = clsSQL.AttnSheet_GetAuditData(EmployeeCode, Dt_Start, Dt_End))
                    {
                        clsFuncs.RegenerateAttendanceSheet(dtSettings, dtBasic, dtLeave, dtAttn,
                                                           dtHoliday, dtAudt, dr, Dt_Start, Dt_End, sched,
                                                           twopair_flag_new);
                    }
                }
                // Attendance is queried again instead of reusing the first table, so the per-day
                // pass reads whatever the regeneration step stored.
                using (System.Data.DataTable dtAttn = clsSQL.Attn_Get(EmployeeCode, Dt_Start, Dt_End))
                {
                    foreach (DateTime day in clsFuncs.EachDay(Dt_Start, Dt_End))
                    {
                        // The window is widened by one day on each side: joining on day 10 gives
                        // day 9, so day 9 is processed and day 8 skipped; leaving on day 20 lets
                        // day 21 through and skips day 22.
                        if (clsCommon.ToDateTime(DateOfJoin).AddDays(-1) > day || clsCommon.ToDateTime(DateOfLeave).AddDays(1) < day)
                            continue;
                        clsFuncs.ReCalculateAttendanceSheet(dtSettings, dtBasic, dtLeave, dtAttn,
                                                            dtHoliday, EmployeeCode, day, sched,
                                                            twopair_flag_new);
                    }
                }

            }
            catch
            {
            }

        }

        /// <summary>
        /// Resolves the branch's schedule for a single day and regenerates that day's sheet; any
        /// exception is discarded.
        /// </summary>
        private void clsFuncs_RegenerateAttendanceSheet(string BranchId, DateTime Dt_Day, bool twopair_flag_new,
                                                        DataTable dtBasic, DataTable dtSettings, DataTable dtLeave,
                                                        DataTable dtHoliday, DataTable dtTime)
        {

            int[] iSchedArr = new int[3];
            bool[] IsShifted = new bool[3];
            bool IsScheduled = false;

            try
            {
                // Every slot is seeded with -1 before GetCurrentSchedule; its returned array, not
                // this seed, is what gets passed on. The IsShifted and IsScheduled outputs are not
                // used afterwards.
                int[] sched = new int[3] { -1, -1, -1 };
                iSchedArr = AttendanceAlgorithm.GetCurrentSchedule(BranchId, Dt_Day, dtSettings, dtLeave, dtHoliday, dtTime, sched, ref IsShifted, ref IsScheduled);
                clsFuncs.RegenerateAttendanceSheet(dtBasic, dtSettings, dtLeave, dtTime, dtHoliday, BranchId, Dt_Day, iSchedArr,
                                                   twopair_flag_new);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Returns at once for an inverted range. Otherwise the schedule and the recalculation both
        /// use dtTo only, and dtFrom serves just the guard.
        /// </summary>
        private void clsFuncs_ReCalculateAttendanceSheet(string BranchId, DateTime dtFrom, DateTime dtTo, bool twopair_flag_new,
                                                         DataTable dtBasic, DataTable dtSettings, DataTable dtLeave,
                                                         DataTable dtHoliday, DataTable dtTime)
        {
            int[] iSchedArr = new int[3];
            bool[] IsShifted = new bool[3];
            bool IsScheduled = false;
            if (dtFrom > dtTo) return;
            try
            {
                int[] sched = new int[3] { -1, -1, -1 };
                iSchedArr = AttendanceAlgorithm.GetCurrentSchedule(BranchId, dtTo, dtSettings, dtLeave, dtHoliday, dtTime, sched, ref IsShifted, ref IsScheduled);
                clsFuncs.ReCalculateAttendanceSheet(dtBasic, dtSettings, dtLeave, dtTime, dtHoliday, BranchId, dtTo, iSchedArr,
                                                    twopair_flag_new);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes a schedule id into the _Dept_ cell of the current rowHandle's day and clears its
        /// _Col_ cell. Columns that are not valid day columns, and days with a constraint row, are
        /// left unchanged.
        /// </summary>
        private void ShowEntryColumns(GridColumn columns, string EntryVal)
        {
            // The day number is the second '_'-separated part of the caption, so "Day_14" yields
            // 14; a caption without '_' throws, and the exception reaches the caller.
            var SplitColName = columns.HeaderCaption.ToString().Split('_');
            if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(columns, rowHandle, _IsAdvancedScheduleEnabled)) return;
            // Any row in _dtRosterConstraint for this row and day locks the cell against entry.
            DataRow[] drb = _dtRosterConstraint.Select("_RowHandle = " + rowHandle.ToString() + " AND [_PDate] = " + SplitColName[1] + "");
            if (drb.Length != 0) return;
            // Begin/EndDataUpdate batch both cell writes into a single grid refresh.
            gridControl_Shift1.BeginDataUpdate();
            gridControl_Shift1.SetCellValue(rowHandle, "_Dept_" + SplitColName[1], EntryVal);
            string sDeptId = gridControl_Shift1.GetCellValue(rowHandle, "_Col_" + SplitColName[1]) != null ? gridControl_Shift1.GetCellValue(rowHandle, "_Col_" + SplitColName[1]).ToString() : String.Empty;
            gridControl_Shift1.SetCellValue(rowHandle, "_Col_" + SplitColName[1], null);
            gridControl_Shift1.RefreshData();
            gridControl_Shift1.EndDataUpdate();
        }

        /// <summary>
        /// Clears every day cell on all visible data rows whose department is not "0", but keeps
        /// the department where a constraint row exists. It then reloads the year bounds and sets
        /// the loading flags.
        /// </summary>
        private void ShowEntryColumns_Delete()
        {
            string StartCol = string.Empty, EndCol = string.Empty, ColCol = string.Empty,
                HolCol = string.Empty, BreCol = string.Empty;

            try
            {
                gridControl_Shift1.BeginDataUpdate();
                for (var i = 0; i < gridControl_Shift1.VisibleRowCount; ++i)
                {
                    var RowHandle = gridControl_Shift1.GetRowHandleByVisibleIndex(i);
                    // Visible indexes include group rows, which have no day cells and are skipped.
                    if (gridControl_Shift1.IsGroupRowHandle(RowHandle)) continue;
                    // Always scans days 1 to 31, whatever the length of the month.
                    for (int x = 1; x <= 31; x++)
                    {
                        StartCol = "_Dept_" + x.ToString();
                        EndCol = "_Code_" + x.ToString();
                        ColCol = "_Col_" + x.ToString();
                        HolCol = "_HA_" + x.ToString();
                        BreCol = "_BR_" + x.ToString();
                        // A null department cell throws here; the catch logs the error, and the
                        // clearing stops partway.
                        if (gridControl_Shift1.GetCellValue(RowHandle, StartCol).ToString() != "0")
                        {
                            gridControl_Shift1.SetCellValue(RowHandle, EndCol, null);
                            gridControl_Shift1.SetCellValue(RowHandle, ColCol, null);
                            gridControl_Shift1.SetCellValue(RowHandle, HolCol, null);
                            gridControl_Shift1.SetCellValue(RowHandle, BreCol, null);
                            DataRow[] drb = _dtRosterConstraint.Select("_RowHandle = " + RowHandle + " AND [_PDate] = " + x + "");
                            // The constraint check only protects the department value; code,
                            // colour, HA and BR are cleared either way.
                            if (drb.Length == 0)
                                gridControl_Shift1.SetCellValue(RowHandle, StartCol, null);
                        }
                    }
                }
                gridControl_Shift1.EndDataUpdate();

                clsFuncs.Get_CurrentYearStartEnd(iYear_Now, ref _StartDate, ref _EndDate, ref _IsAdvancedScheduleEnabled);
                // Setting the preloading flag stops clsFuncs_UpdateAttendanceRecord from logging
                // Start, End and Flag changes until the flag is cleared.
                _IsPreloadingState = true;
                _IsPostLoadingState = false;
            }
            catch (Exception exc)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name + ":" + System.Reflection.MethodBase.GetCurrentMethod().Name + "()", exc.Message, exc.ToString());
            }

        }

        /// <summary>The schedule ticked in the schedule dialog is entered in the selected day.</summary>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GridColumn gcol = gridControl_Shift1.CurrentColumn as GridColumn;
                // Only the first ticked schedule is applied; the loop breaks after it.
                foreach (AppLib.model.Schedule sche in winS._scheCollection)
                    if (sche.bIsChecked)
                    {
                        ShowEntryColumns(gcol, sche.iSchedule.ToString());
                        break;
                    }
            }
            catch (Exception exc)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name + ":BtnOK_Click()", exc.Message, exc.ToString());
            }
        }

        /// <summary>
        /// Opens the schedule dialog for the current day cell, seeded with that cell's present
        /// schedule id or 0 when the cell is empty.
        /// </summary>
        private void gridControl_Shift1_EditorShowingEditor()
        {
            int ShiftId = 0;
            GridColumn gcol = new GridColumn();

            try
            {
                gcol = gridControl_Shift1.CurrentColumn as GridColumn;

                if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(gcol, rowHandle, _IsAdvancedScheduleEnabled)) return;

                // A non-numeric cell makes Convert.ToInt32 throw; the error is logged and the
                // dialog is not shown.
                if (gridControl_Shift1.GetCellValue(rowHandle, gcol).ToString() != "") ShiftId = Convert.ToInt32(gridControl_Shift1.GetCellValue(rowHandle, gcol));
                // winS is a field because BtnOK_Click reads its _scheCollection while the modal
                // dialog is still open.
                winS = new winSchedule(ShiftId, rowHandle, gcol, _HexaCode);
                // Removing the handler before adding it keeps a single subscription, so one OK
                // press applies the entry once.
                winS.btnOK.Click -= BtnOK_Click;
                winS.btnOK.Click += BtnOK_Click;
                winS.ShowDialog();
            }
            catch (Exception exc)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name + ":" + System.Reflection.MethodBase.GetCurrentMethod().Name + "()", exc.Message, exc.ToString());
            }
        }

    }

}

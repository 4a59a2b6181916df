/*
 * Saves roster planner edits to the database. SaveRosterToEmployees writes the roster number into
 * each ticked employee's user record. CopyCalendarToEmployees and SaveCalendarSetting compare each
 * day's grid cells with the matching cells in dTableRoster_KeepUnchanged, and only the differences
 * are written. Changed values go to the roster calendar's per-day "班DE", "日DE" and "選DE" columns
 * and to the attendance sheet. CopyCalendarToEmployees writes attendance changes at once but
 * returns the calendar update as a query string for the caller to run. pnlRosterEvents_ClearEvent
 * resets planner cells and sets the isEventsCleared and isAutoScheduleSet flags, which later event
 * saves check before writing audit logs.
 */
#pragma warning disable CS1591

namespace Ingress.Attendance
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Data;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Printing;
    using DevExpress.Xpf.Ribbon;
    using AppLib;
    using AppLib.lib;
    using DevExpress.XtraReports;
    using System.Text;
    using AppLib.IngressLib;


    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Linq;

    #region Public Class

    public partial class pnlRoster : UserControl
    {
        #region Private Methods

        /// <summary>
        /// Assign the current roster to the selected employees and return the list of updated employees.
        /// </summary>
        /// <param name="isSucceeded"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string SaveRosterToEmployees(ref bool isSucceeded)
        {
            string logContent = string.Empty;
            string employeeID = string.Empty;
            string exactShiftID = string.Empty;
            string employeeName = string.Empty;

            int isSelected = 0;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            try
            {
                // The roster number itself is the value stored in each selected user's "默認班次"
                // field.
                exactShiftID = _iRosterNo.ToString();

                // User info is loaded once, before the loop, and each selected row is then looked
                // up in it by "身份證" rather than queried one at a time.
                using (DataTable dt = clsSQL.User_GetUserInfo())
                {
                    using (DataTable summaryTable = gridControl2.ItemsSource as DataTable)
                    {
                        // Each row of the summary grid's source table is one employee, and only
                        // rows whose "選取" value converts to 1 are processed.
                        foreach (DataRow dr in summaryTable.Rows)
                        {
                            employeeID = dr["用戶名"].ToString();
                            isSelected = clsCommon.ToInt(dr["選取"]);

                            if (isSelected == 1)
                            {
                                logContent = employeeID + " - " + employeeID;
                                // ToSqlTextLiteral quotes the ID so that an apostrophe in it
                                // cannot break the DataTable filter expression. A row with no
                                // matching user is skipped and does not appear in the returned
                                // list.
                                DataRow[] matchedRows = dt.Select("身份證=" + ToSqlTextLiteral(employeeID));
                                if (matchedRows.Length > 0)
                                {
                                    employeeName = matchedRows[0]["姓名"].ToString();
                                    // Both the audit log and the success flag depend on this
                                    // update returning true.
                                    if (clsSQL.UserInfo_UpdateSingleRecord(employeeID, "默認班次", "單個人更新行班", exactShiftID, System.Data.DbType.String))
                                    {
                                        clsFuncs.WriteClientUserLog("用戶屬性更新", logContent, "用戶","更新", employeeName, exactShiftID);
                                        // isSucceeded is only ever set to true here and never to
                                        // false, so the caller's initial value survives when no
                                        // update succeeds.
                                        isSucceeded = true;
                                    }

                                    // The ID is appended for every matched employee, whether or
                                    // not the update above succeeded.
                                    sb.Append("[" + employeeID + "],");
                                }
                            }
                        }
                    }
                }

                // Drops the trailing comma, so selecting A and B gives "[A],[B]" instead of
                // "[A],[B],". An empty builder is left alone.
                if (sb.Length != 0) sb.Length--;
            }
            catch (Exception ex)
            {
                // On an exception the method still returns whatever the builder holds at that
                // point, possibly with its trailing comma.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlRoster:SaveRosterToEmployees():", "Ingress.Attendance.pnlRoster.cs", ex.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// This function will copy the roster setting to other employees.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CopyCalendarToEmployees(DataRow[] drArray, bool isMoveBlock)
        {
            string returnQuery = string.Empty;
            string sqlCommand = string.Empty;
            string showDateValue = string.Empty;

            string userShiftID = string.Empty;
            string shiftID = string.Empty;
            string evtID = string.Empty;
            string blockEmployeeID = string.Empty;
            string exactShiftID = string.Empty;
            string blockEvtID = string.Empty;

            string employeeField = string.Empty;
            string shiftField = string.Empty;
            string eventField = string.Empty;

            int totalLength = 0;
            int beginIndex = 0;

            DateTime dateTime = DateTime.Now;

            // The locale is set before any date is built from the year, month and day numbers.
            clsCommon.SetLocale();

            try
            {
                // Every row in drArray holds a planner row index in "序號" and a day number in
                // "刷卡時間". The day number is also the suffix of the per-day grid columns.
                totalLength = drArray.Length;

                for (int i = 0; i < totalLength; i++)
                {
                    beginIndex = clsCommon.ToInt(drArray[i]["序號"]);

                    showDateValue = drArray[i]["刷卡時間"].ToString();
                    // The row index plus one is passed as the month, so row 0 is January. For
                    // example, row 2 with day 15 gives 15 March of _iYear.
                    dateTime = clsFuncs.Convert_ToActualDateTime(_iYear, beginIndex + 1, clsCommon.ToInt(showDateValue));

                    // The current employee shift.
                    userShiftID = dTableRoster_KeepUnchanged.Rows[beginIndex]["班次_" + showDateValue].ToString();
                    // The original values from dTableRoster_KeepUnchanged are the baseline, and
                    // the grid cells read below are compared against them to find what changed.
                    shiftID = dTableRoster_KeepUnchanged.Rows[beginIndex]["原始班次_" + showDateValue].ToString();
                    evtID = dTableRoster_KeepUnchanged.Rows[beginIndex]["事件_" + showDateValue].ToString();

                    blockEmployeeID = gridControl1.GetCellValue(beginIndex, "用戶名_" + showDateValue).ToString();
                    // In a block move the target shift comes from the dragged row's own "選取班次".
                    // Otherwise it comes from the grid cell for that day.
                    exactShiftID = isMoveBlock ? drArray[i]["選取班次"].ToString() : gridControl1.GetCellValue(beginIndex, "選取班次_" + showDateValue).ToString();
                    blockEvtID = gridControl1.GetCellValue(beginIndex, "事件_" + showDateValue).ToString();

                    // Column names use the day of the built date. For day 7 they are "日DE7",
                    // "班DE7" and "選DE7".
                    employeeField = "日DE" + dateTime.Day.ToString();
                    shiftField = "班DE" + dateTime.Day.ToString();
                    eventField = "選DE" + dateTime.Day.ToString();

                    // The employee cell may hold several '|'-separated parts, and only the first
                    // part is written to the calendar.
                    string[] employeeParts = blockEmployeeID.Split(new char[] { '|' });

                    // Records whether Step 1 will change the shift before exactShiftID is
                    // rewritten below. Step 2 uses it to avoid adding a second shift assignment.
                    bool shiftAssigned = userShiftID != exactShiftID;

                    // Step 1. Update the employee's shift roster.
                    if (userShiftID != exactShiftID)
                    {
                        // An empty selection is stored as "(默認)". Any other value is stored with a
                        // "(共用)" prefix, so shift "A" becomes '(共用)A'.
                        exactShiftID = exactShiftID == string.Empty ? "(默認)" : exactShiftID;

                        if (exactShiftID == "(默認)")
                            sqlCommand = sqlCommand + shiftField + "=" + ToSqlTextLiteral(exactShiftID) + ", ";
                        else
                            sqlCommand = sqlCommand + shiftField + "=" + ToSqlTextLiteral("(共用)" + exactShiftID) + ", ";

                        // The attendance sheet is only updated when a real shift replaces an
                        // existing one. Clearing to the default, or filling a previously empty
                        // cell, changes only the calendar query.
                        if (exactShiftID != "(默認)" && userShiftID != "")
                        {
                            // The marker value "更新" is written to the attendance sheet as an empty
                            // shift.
                            exactShiftID = exactShiftID == "更新" ? "" : exactShiftID;

                            // Save the system user shift.
                            if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(_iRosterNo.ToString(), dateTime, "名冊行班", exactShiftID) &&
                                clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(_iRosterNo.ToString(), dateTime, "自動計算出勤", "暫不使用"))
                            {
                                // The log is written only when both calls succeed. The && operator
                                // means the "自動計算出勤" update runs only after the "名冊行班" update
                                // succeeds.
                                clsFuncs.WriteClientAttendanceLog("班次設置", sAuditCaption, "出勤", "更新", userShiftID, exactShiftID);
                            }
                        }
                    }

                    // Step 2. Update the employee's cypher roster.
                    if (shiftID != blockEmployeeID)
                    {
                        // When Step 1 left the shift untouched and a non-default employee is being
                        // set, the day's shift is reset to '(默認)'. This does not happen if the
                        // shift value is the marker "更新" or "移動中".
                        if (!shiftAssigned && exactShiftID != "更新" && exactShiftID != "移動中" && blockEmployeeID != "(默認)" && blockEmployeeID != string.Empty) sqlCommand = sqlCommand + shiftField + "='(默認)', ";

                        blockEmployeeID = blockEmployeeID == string.Empty ? "(默認)" : blockEmployeeID;
                        // An empty first part becomes "(默認)", just as blockEmployeeID does on the
                        // line above. Both are compared below to choose the prefix.
                        employeeParts[0] = employeeParts[0] == "" ? "(默認)" : employeeParts[0];

                        if (blockEmployeeID == "(默認)")
                            sqlCommand = sqlCommand + employeeField + "=" + ToSqlTextLiteral(employeeParts[0]) + ", ";
                        else
                            sqlCommand = sqlCommand + employeeField + "=" + ToSqlTextLiteral("(共用)" + employeeParts[0]) + ", ";

                        // The attendance sheet is only touched when the day previously had an
                        // original value. A new default is stored there as "暫不使用".
                        if (shiftID != "")
                        {
                            blockEmployeeID = blockEmployeeID == "(默認)" ? "暫不使用" : blockEmployeeID;

                            // Save the CypherRoster profile.
                            if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(_iRosterNo.ToString(), dateTime, "密文名冊", blockEmployeeID))
                            {
                                clsFuncs.WriteClientAttendanceLog("密文名冊設置", sAuditCaption, "出勤", "更新", shiftID, blockEmployeeID);
                            }
                        }
                    }

                    // Step 3. Update the employee's event roster.
                    if (evtID != blockEvtID)
                    {
                        // Events follow the same rule as shifts: an empty value becomes "(默認)",
                        // and anything else gets the "(共用)" prefix in the query.
                        blockEvtID = blockEvtID == string.Empty ? "(默認)" : blockEvtID;

                        if (blockEvtID == "(默認)")
                            sqlCommand = sqlCommand + eventField + "=" + ToSqlTextLiteral(blockEvtID) + ", ";
                        else
                            sqlCommand = sqlCommand + eventField + "=" + ToSqlTextLiteral("(共用)" + blockEvtID) + ", ";

                        if (evtID != "")
                        {
                            if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(_iRosterNo.ToString(), dateTime, "事件名冊", blockEvtID))
                            {
                                // The event audit log is skipped while the planner is in the
                                // cleared state or while an auto schedule has been set.
                                if (!isEventsCleared && !isAutoScheduleSet)
                                    clsFuncs.WriteClientAttendanceLog("事件設置", sAuditCaption, "出勤", "更新", evtID, blockEvtID);
                            }
                        }
                    }
                }

                // sqlCommand collects SET fragments from every row. If two rows share a day, that
                // day's column appears more than once.
                if (sqlCommand != string.Empty)
                {
                    // Removes the final ", " left by the last fragment.
                    sqlCommand = sqlCommand.Remove(sqlCommand.Length - 2, 2);
                    // The query is built with the date from the last row processed. It is returned
                    // rather than run, so the caller must execute it.
                    returnQuery = clsFuncs.Roster_Calendar_ReturnUpdateQuery(_iRosterNo.ToString(), dateTime, sqlCommand);
                }
            }
            catch (Exception ex)
            {
                // If an exception occurs before the query is built, an empty string is returned.
                // Attendance sheet updates made for earlier rows stay in place.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlRoster:CopyCalendarToEmployees():", "Ingress.Attendance.pnlRoster.cs", ex.ToString());
            }

            return returnQuery;
        }

        /// <summary>
        /// Return the value as a quoted SQL text literal.
        /// </summary>
        private static string ToSqlTextLiteral(string value)
        {
            // Single quotes are doubled and null becomes empty, so O'Neil becomes 'O''Neil' and
            // null becomes ''.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Save the employee, shift and event of a single day to the roster calendar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveCalendarSetting_UpdateSingleDay(DataRow dr)
        {
            int year = 0;
            int month = 0;
            int day = 0;

            string employeeID = string.Empty;
            string shiftID = string.Empty;
            string eventID = string.Empty;

            string employeeField = string.Empty;
            string shiftField = string.Empty;
            string eventField = string.Empty;

            clsCommon.SetLocale();

            try
            {
                // Here year, month and day come from the row itself, not from _iYear and a grid
                // row index as in the other save methods.
                year = clsCommon.ToInt(dr["年份"]);
                month = clsCommon.ToInt(dr["月份"]);
                day = clsCommon.ToInt(dr["刷卡時間"]);

                DateTime dateTime = clsFuncs.Convert_ToActualDateTime(year, month, day);

                employeeID = dr["用戶名"].ToString();
                shiftID = dr["選取班次"].ToString();
                eventID = dr["事件"].ToString();

                employeeField = "日DE" + dateTime.Day.ToString();
                shiftField = "班DE" + dateTime.Day.ToString();
                eventField = "選DE" + dateTime.Day.ToString();

                List<string> field = new List<string>();
                List<string> values = new List<string>();

                // All three fields are always written, with no comparison against earlier values.
                // Empty values become "(默認)".
                shiftID = shiftID == string.Empty ? "(默認)" : shiftID;
                field.Add(shiftField);
                values.Add(shiftID);

                employeeID = employeeID == string.Empty ? "(默認)" : employeeID;
                field.Add(employeeField);
                values.Add(employeeID);

                eventID = eventID == string.Empty ? "(默認)" : eventID;
                field.Add(eventField);
                values.Add(eventID);

                // The return value is ignored, and no attendance sheet update or audit log
                // follows.
                clsSQL.Roster_Calendar_UpdateMultiRecord(_iRosterNo.ToString(), dateTime, field, values);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlRoster:SaveCalendarSetting_UpdateSingleDay():", "Ingress.Attendance.pnlRoster.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Save the changes of a single calendar cell to the roster calendar and the attendance sheet.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="showDateValue"></param>
        /// <param name="columnIndex"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveCalendarSetting(int rowIndex, string showDateValue, int columnIndex)
        {
            string shiftID = string.Empty;
            string userShiftID = string.Empty;
            string evtID = string.Empty;
            string publicShiftID = string.Empty;

            string blockEmployeeID = string.Empty;
            string exactShiftID = string.Empty;
            string blockEvtID = string.Empty;

            string employeeField = string.Empty;
            string shiftField = string.Empty;
            string eventField = string.Empty;

            try
            {
                // As in CopyCalendarToEmployees, the row index plus one is used as the month, and
                // showDateValue is both the day number and the column suffix.
                DateTime dateTime = clsFuncs.Convert_ToActualDateTime(_iYear, rowIndex + 1, clsCommon.ToInt(showDateValue));

                userShiftID = publicShiftID = dTableRoster_KeepUnchanged.Rows[rowIndex]["班次_" + showDateValue].ToString();
                shiftID = dTableRoster_KeepUnchanged.Rows[rowIndex]["原始班次_" + showDateValue].ToString();
                evtID = dTableRoster_KeepUnchanged.Rows[rowIndex]["事件_" + showDateValue].ToString();

                // A non-empty "班次" in the first row of the public planner for that date replaces
                // publicShiftID. Otherwise publicShiftID keeps the employee's shift.
                using (DataTable dt = clsSQL.Planner_GetPublic(dateTime))
                {
                    if (dt.Rows.Count > 0)
                    {
                        publicShiftID = dt.Rows[0]["班次"].ToString() != string.Empty ? dt.Rows[0]["班次"].ToString() : publicShiftID;
                    }
                }

                blockEmployeeID = gridControl1.GetCellValue(rowIndex, "用戶名_" + showDateValue).ToString();
                exactShiftID = gridControl1.GetCellValue(rowIndex, "選取班次_" + showDateValue).ToString();
                blockEvtID = gridControl1.GetCellValue(rowIndex, "事件_" + showDateValue).ToString();

                employeeField = "日DE" + dateTime.Day.ToString();
                shiftField = "班DE" + dateTime.Day.ToString();
                eventField = "選DE" + dateTime.Day.ToString();

                List<string> field = new List<string>();
                List<string> values = new List<string>();

                // The split happens before the empty default is applied, so an empty employee cell
                // is written to the calendar as "" rather than "(默認)".
                string[] employeeParts = blockEmployeeID.Split(new char[] { '|' });

                // Only fields whose grid value differs from the baseline are added. When nothing
                // changed, the update receives empty lists.
                if (userShiftID != exactShiftID)
                {
                    exactShiftID = exactShiftID == string.Empty ? "(默認)" : exactShiftID;
                    field.Add(shiftField);
                    values.Add(exactShiftID);
                }

                // The employee cell is compared with the original-shift baseline, and only the
                // part before the first '|' is stored.
                if (shiftID != blockEmployeeID)
                {
                    blockEmployeeID = blockEmployeeID == string.Empty ? "(默認)" : blockEmployeeID;
                    field.Add(employeeField);
                    values.Add(employeeParts[0]);
                }

                if (evtID != blockEvtID)
                {
                    blockEvtID = blockEvtID == string.Empty ? "(默認)" : blockEvtID;
                    field.Add(eventField);
                    values.Add(blockEvtID);
                }

                // Attendance sheet updates and audit logs happen only after the calendar update
                // reports success.
                if (clsSQL.Roster_Calendar_UpdateMultiRecord(_iRosterNo.ToString(), dateTime, field, values))
                {
                    if (shiftID != blockEmployeeID)
                    {
                        // A default employee value is stored on the attendance sheet as "暫不使用".
                        blockEmployeeID = blockEmployeeID == "(默認)" ? "暫不使用" : blockEmployeeID;

                        if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(_iRosterNo.ToString(), dateTime, "密文名冊", blockEmployeeID))
                        {
                            clsFuncs.WriteClientAttendanceLog("密文名冊設置", sAuditCaption, "出勤", "更新", shiftID, blockEmployeeID);
                        }
                    }

                    if (userShiftID != exactShiftID)
                    {
                        // Unlike CopyCalendarToEmployees, this does not check for an empty
                        // previous shift. Any change to a non-default shift updates the sheet.
                        if (exactShiftID != "(默認)")
                        {
                            exactShiftID = exactShiftID == "更新" ? "" : exactShiftID;

                            if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(_iRosterNo.ToString(), dateTime, "名冊行班", exactShiftID) &&
                                clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(_iRosterNo.ToString(), dateTime, "自動計算出勤", "暫不使用"))
                            {
                                clsFuncs.WriteClientAttendanceLog("班次設置", sAuditCaption, "出勤", "更新", userShiftID, exactShiftID);
                            }
                        }
                    }

                    if (evtID != blockEvtID)
                    {
                        // An event marked "更新" is written to the attendance sheet as empty.
                        blockEvtID = blockEvtID == "更新" ? "" : blockEvtID;

                        if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(_iRosterNo.ToString(), dateTime, "事件名冊", blockEvtID))
                        {
                            // Logging is skipped while isEventsCleared or isAutoScheduleSet is
                            // true, which matches CopyCalendarToEmployees.
                            if (!isEventsCleared && !isAutoScheduleSet)
                                clsFuncs.WriteClientAttendanceLog("事件設置", sAuditCaption, "出勤", "更新", evtID, blockEvtID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlRoster:SaveCalendarSetting():", "Ingress.Attendance.pnlRoster.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Save a single field of the roster calendar.
        /// </summary>
        /// <param name="shiftName"></param>
        /// <param name="cypherRoster"></param>
        /// <param name="dateTime"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveBasicCalendarSetting(string shiftName, string cypherRoster, DateTime dateTime)
        {
            // Writes one named calendar field for the given date. The result is not acted on.
            if (clsSQL.Roster_Calendar_UpdateSingleRecord(_iRosterNo.ToString(), dateTime, shiftName, cypherRoster))
            {
            }
        }

        /// <summary>
        /// Clear the unsaved calendar changes on the planner.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pnlRosterEvents_ClearEvent()
        {
            string showDateValue;
            string shiftID;
            string calendarEventID;

            try
            {
                // Grid refreshes are suspended until EndDataUpdate, so the many cell writes below
                // produce one refresh.
                gridControl1.BeginDataUpdate();

                // Visible indexes are turned into row handles. Group rows are skipped because they
                // hold no employee cells.
                for (int visibleIndex = 0; visibleIndex < gridControl1.VisibleRowCount; visibleIndex++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(visibleIndex);
                    if (gridControl1.IsGroupRowHandle(rowHandle) != true)
                    {
                        // Every day column from 1 to 31 is visited in each month row. The column
                        // names are built from the day number.
                        for (int i = 1; i <= 31; i++)
                        {
                            shiftID = "沒員工" + i.ToString();
                            calendarEventID = "班 DE " + i.ToString();
                            showDateValue = "日 DE " + i.ToString();

                            // Cells holding "沒有該名員工" are left untouched. All other cells have
                            // their event cleared and their day value set to 0.
                            string cellValue = gridControl1.GetCellValue(rowHandle, shiftID).ToString();

                            // This line of code will be executed only when the employee is exist on the planner system.
                            if (cellValue != "沒有該名員工")
                            {
                                gridControl1.SetCellValue(rowHandle, calendarEventID, null);
                                gridControl1.SetCellValue(rowHandle, showDateValue, 0);

                                // When dtDayTotals has a record for this row and day, the main
                                // cell keeps its value. Otherwise it is cleared.
                                DataRow[] matchedRows = dtDayTotals.Select("序號=" + rowHandle + " and 刷卡時間=" + i.ToString() + "");

                                // If the source match then do not delete the calendar item.
                                if (matchedRows.Length == 0) gridControl1.SetCellValue(rowHandle, shiftID, null);
                            }
                        }
                    }
                }

                gridControl1.EndDataUpdate();

                // Refreshes dtYearStart, dtYearEnd and bLeapYear for _iYear through ref
                // parameters.
                clsFuncs.Get_CurrentYearStartEnd(_iYear, ref dtYearStart, ref dtYearEnd, ref bLeapYear);
                // These flags suppress event audit logging in later saves until they are changed
                // elsewhere.
                isEventsCleared = true;
                isAutoScheduleSet = false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Attendance:PlannerRouter.xaml.cs (pnlRosterEvents_ClearEvent)", "Error occurs at pnlRosterEvents_ClearEvent() function.", ex.ToString());
            }
        }

        #endregion
    }

    #endregion
}

#pragma warning restore CS1591

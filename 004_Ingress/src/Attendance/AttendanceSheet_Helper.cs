/*
 * Handles edits in the attendance totaling grid and keeps the backing "WorkSheet_Result" table,
 * the focused grid row and a change list in step. After guard checks on shared flags, an edited
 * column name is split on '_' to find its companion flag columns (suffixes _H, _HOF, _INFIX),
 * which are set or cleared, and RecalculateField is called where needed. An OUT_GATE edit
 * recomputes four summary values through clsFuncs and writes them, plus gate and remark details,
 * into the focused row before calling SetLeaveAndMC. An AttnRemark edit refreshes Remark by
 * lookup. Every processed edit ends by recording the focused row's worker, date and attendance
 * code in changedRows, once per key.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Grid;
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Ingress.Attendance
{
    public partial class AttendanceSheet
    {
        /// <summary>
        /// Reads and writes the shared fields isEditState, firstComboChangeIgnored,
        /// suppressCellChanges, sheetParams, focusedRowHandle, changedRows and newChangeRow. Edits
        /// to the table use the event's row handle, while the recalculation and change-tracking
        /// steps use focusedRowHandle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GridTotaling_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Returns before the first-change check, so an event skipped here does not use up the
            // one-time swallow below.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // The first change event after load is swallowed when both flags are false. It
                // only sets firstComboChangeIgnored, so the next edit is processed normally.
                if (!isEditState && !firstComboChangeIgnored)
                {
                    firstComboChangeIgnored = true;
                    return;
                }

                // While suppressCellChanges is set, changes pass through without updating any data.
                if (suppressCellChanges) return;

                #region Update data

                // The operands are typed object, so this is a reference comparison: it returns
                // only when both are the same instance or both are null.
                if (e.Value == e.OldValue) return;

                // Splitting on '_' decides the branch: "HOF01_H" gives ["HOF01","H"], which the
                // two-part branch skips, while "AttnRemark" gives one part.
                string[] arrCol = e.Column.FieldName.ToString().Split('_');
                int inRowHandle = e.RowHandle;
                // The `as` cast gives null if the entry is missing or not a DataTable; the first
                // row access then throws and the outer catch logs it.
                DataTable workSheet = sheetParams["WorkSheet_Result"] as DataTable;

                #region Field

                // For two-part names outside HOF01/HOF02/HOF04, the flag columns are keyed on the
                // second part, not the first.
                if (arrCol.Length == 2 && arrCol[1] != "H" && arrCol[1] != "HOF")
                {
                    // Non-string values become null here and are treated as empty.
                    string val = e.Value as string;
                    // For these three prefixes the _H flag is keyed on the first part and is 1 for
                    // a non-empty value, 0 otherwise.
                    if (arrCol[0] == "HOF01" || arrCol[0] == "HOF02" || arrCol[0] == "HOF04")
                        workSheet.Rows[inRowHandle][arrCol[0] + "_H"] = string.IsNullOrEmpty(val) ? 0 : 1;
                    else
                    {
                        if (!string.IsNullOrEmpty(val))
                        {
                            // A null old value throws on ToString; the outer catch logs it and the
                            // remaining steps, including change tracking, are skipped.
                            if (e.OldValue.ToString() == string.Empty)
                            {
                                // A previously empty cell that now has a value is recalculated
                                // first, then marked with _H = 1.
                                RecalculateField(workSheet, inRowHandle, arrCol[1], e.Value.ToString(),
                                    e.OldValue.ToString());
                                workSheet.Rows[inRowHandle][arrCol[1] + "_H"] = 1;
                            }
                            else
                            {
                                // Both paths recalculate with the same arguments; the only
                                // difference is that _HOF is set to 1 when it is not already "1".
                                if (workSheet.Rows[inRowHandle][arrCol[1] + "_HOF"].ToString() == "1")
                                {
                                    RecalculateField(workSheet, inRowHandle, arrCol[1], e.Value.ToString(),
                                        e.OldValue.ToString());
                                }
                                else
                                {
                                    RecalculateField(workSheet, inRowHandle, arrCol[1], e.Value.ToString(),
                                        e.OldValue.ToString());
                                    workSheet.Rows[inRowHandle][arrCol[1] + "_HOF"] = 1;
                                }
                            }
                        }
                        else
                        {
                            // When the _INFIX flag is "1", clearing is undone by writing the old
                            // value back into the table, and no recalculation runs.
                            if (workSheet.Rows[inRowHandle][arrCol[1] + "_INFIX"].ToString() == "1")
                            {
                                workSheet.Rows[inRowHandle][e.Column.FieldName.ToString()] = e.OldValue;
                            }
                            else
                            {
                                // _H is cleared before RecalculateField runs; Convert.ToString
                                // turns a null value into an empty string.
                                workSheet.Rows[inRowHandle][arrCol[1] + "_H"] = 0;
                                RecalculateField(workSheet, inRowHandle, arrCol[1], Convert.ToString(e.Value),
                                    e.OldValue.ToString());
                            }
                        }
                    }
                }
                else if (arrCol.Length == 1)
                {
                    // Convert.ToString yields an empty string for null, so a cleared cell sets the
                    // flag to 0.
                    string val = Convert.ToString(e.Value);
                    if (arrCol[0] == "HOF01" || arrCol[0] == "HOF02" || arrCol[0] == "HOF04")
                        workSheet.Rows[inRowHandle][arrCol[0] + "_H"] = !string.IsNullOrEmpty(val) ? 1 : 0;
                    else if (arrCol[0] != "RD_START")
                    {
                        // RD_START gets no flag update; every other single-part name has its _H
                        // mirror whether the value is empty.
                        if (!string.IsNullOrEmpty(val)) workSheet.Rows[inRowHandle][arrCol[0] + "_H"] = 1;
                        else workSheet.Rows[inRowHandle][arrCol[0] + "_H"] = 0;
                    }
                }
                #endregion

                #region Recalculate Finish Time

                // Only a gate change triggers the finish, overtime and short-time recalculation.
                // All reads and writes in this block use row focusedRowHandle, not inRowHandle.
                if (arrCol[0] == "OUT_GATE")
                {
                    ObjSche sche = new ObjSche();
                    ObjScheSettings scheSettings = new ObjScheSettings();
                    // WorkDay is read as a cell value, while SetupTime and the minute count of
                    // BreakTime come from display text; a display text that is not an integer
                    // makes Convert.ToInt32 throw into the catch.
                    DateTime workDay = AppLib.lib.clsCommon.ToDateTime(gridControl1.GetCellValue(focusedRowHandle, "WorkDay").ToString());
                    int setupTime = Convert.ToInt32(gridControl1.GetCellDisplayText(focusedRowHandle, "SetupTime"));
                    string breakTime_Time = gridControl1.GetCellValue(focusedRowHandle, "BreakTime").ToString();
                    int breakTime_Minute = clsFuncs.GetTotalMinuteByHour(gridControl1.GetCellDisplayText(focusedRowHandle, "BreakTime"));
                    string workTime_Time = gridControl1.GetCellValue(focusedRowHandle, "WorkTime").ToString();

                    clsFuncs.SetObjectSchedule(sche, scheSettings, workDay, setupTime);
                    // Indices 0, 1 and 2 of the result are used below; index 1 may hold two values
                    // joined by '|'.
                    string[] result = clsFuncs.CalculateWorkOTShortJobCosting(sche, workSheet, setupTime, breakTime_Time, breakTime_Minute, workTime_Time);
                    string[] result1 = result[1].Split('|');
                    string HOF05 = "00:00";
                    string HOF08 = "00:00";
                    // For "01:30|00:45", HOF05 = "01:30" and HOF08 = "00:45"; for "02:00", HOF05 =
                    // "02:00" and HOF08 stays "00:00".
                    if (result1.Length == 2)
                    {
                        HOF05 = result1[0];
                        HOF08 = result1[1];
                    }
                    else HOF05 = result1[0];

                    // "00:00" is left unconverted so the zero checks further down still recognise
                    // it after decimal conversion.
                    if (AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.Decimal)
                    {
                        // Every row of the worksheet table has its three _DL columns converted,
                        // not only the edited one.
                        foreach (DataRow item in workSheet.Rows)
                        {
                            item["LogIn_Time_DL"] = item["LogIn_Time_DL"].ToString() != string.Empty ? clsFuncs.ConvertHMToHH(item["LogIn_Time_DL"].ToString()) : string.Empty;
                            item["LogOut_Time_DL"] = item["LogOut_Time_DL"].ToString() != string.Empty ? clsFuncs.ConvertHMToHH(item["LogOut_Time_DL"].ToString()) : string.Empty;
                            item["OUT_GATE_DL"] = item["OUT_GATE_DL"].ToString() != string.Empty ? clsFuncs.ConvertHMToHH(item["OUT_GATE_DL"].ToString()) : string.Empty;
                        }

                        result[0] = result[0] != "00:00" ? clsFuncs.ConvertHMToHH(result[0]) : result[0];
                        HOF05 = HOF05 != "00:00" ? clsFuncs.ConvertHMToHH(HOF05) : HOF05;
                        HOF08 = HOF08 != "00:00" ? clsFuncs.ConvertHMToHH(HOF08) : HOF08;
                        result[2] = result[2] != "00:00" ? clsFuncs.ConvertHMToHH(result[2]) : result[2];
                    }
                    // The finally block makes sure EndDataUpdate runs even when a SetCellValue or
                    // SetLeaveAndMC call throws.
                    gridControl1.BeginDataUpdate();
                    try
                    {
                    // The same pattern repeats for HOF01, HOF05, HOF08 and HOF20: "00:00" is shown
                    // as an empty cell, and the _H flag is reset to 0 in both cases.
                    if (result[0] != "00:00")
                    {
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF01", result[0]);
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF01_H", 0);
                    }
                    else
                    {
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF01", "");
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF01_H", 0);
                    }
                    if (HOF05 != "00:00")
                    {
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF05", HOF05);
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF05_H", 0);
                    }
                    else
                    {
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF05", "");
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF05_H", 0);
                    }

                    if (HOF08 != "00:00")
                    {
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF08", HOF08);
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF08_H", 0);
                    }
                    else
                    {
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF08", "");
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF08_H", 0);
                    }
                    if (result[2] != "00:00")
                    {
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF20", result[2]);
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF20_H", 0);
                    }
                    else
                    {
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF20", "");
                        this.gridControl1.SetCellValue(focusedRowHandle, "HOF20_H", 0);
                    }

                    // total_in and total_out are set only when the table has rows; otherwise
                    // SetLeaveAndMC receives the object with its defaults.
                    ObjAttendance objAt = new ObjAttendance();
                    if (workSheet.Rows.Count > 0)
                    {
                        string out_gate = string.Empty;
                        string remark = string.Empty;
                        string absent = "F";

                        // The last row with an OUT_GATE value supplies the three values, but a
                        // later row with only LogIn_Time resets them to empty and "F"; rows with
                        // neither leave them unchanged. Rows [OUT_GATE set], [LogIn_Time only] end
                        // with out_gate empty.
                        foreach (DataRow item in workSheet.Rows)
                        {
                            if (item["OUT_GATE"].ToString() != string.Empty && item["LogIn_Time"].ToString() != string.Empty)
                            {
                                out_gate = item["OUT_GATE"].ToString();
                                remark = item["AttnRemark"].ToString();
                                absent = item["Absent"].ToString();
                            }
                            else
                            {
                                if (item["OUT_GATE"].ToString() != string.Empty)
                                {
                                    out_gate = item["OUT_GATE"].ToString();
                                    remark = item["AttnRemark"].ToString();
                                    absent = item["Absent"].ToString();

                                }
                                else
                                    if (item["LogIn_Time"].ToString() != string.Empty)
                                {
                                    out_gate = string.Empty;
                                    remark = string.Empty;
                                    absent = "F";
                                }
                            }
                        }
                        // The _DL cells always come from the first table row, while AttnRemark,
                        // Remark_DL and Absent take the values chosen by the loop.
                        this.gridControl1.SetCellValue(focusedRowHandle, "LogIn_Time_DL", workSheet.Rows[0]["LogIn_Time"].ToString());
                        this.gridControl1.SetCellValue(focusedRowHandle, "LogOut_Time_DL", workSheet.Rows[0]["LogOut_Time"].ToString());
                        this.gridControl1.SetCellValue(focusedRowHandle, "OUT_GATE_DL", workSheet.Rows[0]["OUT_GATE"].ToString());
                        this.gridControl1.SetCellValue(focusedRowHandle, "AttnRemark", out_gate);
                        this.gridControl1.SetCellValue(focusedRowHandle, "Remark_DL", remark);
                        this.gridControl1.SetCellValue(focusedRowHandle, "Absent", absent);
                        // total_in is derived from row 0's LogOut_Time and total_out from the
                        // out_gate string chosen above.
                        objAt.total_in = clsFuncs.GetTotalMinute(clsFuncs.ProcessDateTimeFormat(workSheet.Rows[0]["LogOut_Time"].ToString(), true));
                        objAt.total_out = clsFuncs.GetTotalMinute(clsFuncs.ProcessDateTimeFormat(out_gate, true));
                    }
                    else
                    {
                        // With an empty table the text cells are cleared, but OUT_GATE_DL and
                        // Absent are set to the number 0.
                        this.gridControl1.SetCellValue(focusedRowHandle, "LogIn_Time_DL", string.Empty);
                        this.gridControl1.SetCellValue(focusedRowHandle, "LogOut_Time_DL", string.Empty);
                        this.gridControl1.SetCellValue(focusedRowHandle, "OUT_GATE_DL", 0);
                        this.gridControl1.SetCellValue(focusedRowHandle, "AttnRemark", string.Empty);
                        this.gridControl1.SetCellValue(focusedRowHandle, "Remark_DL", string.Empty);
                        this.gridControl1.SetCellValue(focusedRowHandle, "Absent", 0);
                    }
                    SetLeaveAndMC(objAt, sche, focusedRowHandle);
                    }
                    finally
                    {
                        gridControl1.EndDataUpdate();
                    }
                }
                #endregion

                #region Recalculate Remark

                // The Remark text is looked up from the code, except for "N", which clears it.
                if (arrCol[0] == "AttnRemark")
                {
                    workSheet.Rows[inRowHandle]["Remark"] = workSheet.Rows[inRowHandle]["AttnRemark"].ToString() != "N" ? AppLib.lib.clsSQL.Remark_GetSingleRecord_ByWorkCode(workSheet.Rows[inRowHandle]["AttnRemark"].ToString(), "NAME") : string.Empty;
                }
                #endregion

                #region Work time insert to database

                // Change tracking keys on the focused row's BadgeNumber, WorkDay and AttnCode,
                // regardless of which branch ran above.
                string worker = gridControl1.GetCellValue(focusedRowHandle, "BadgeNumber").ToString();
                string workDate = gridControl1.GetCellValue(focusedRowHandle, "WorkDay").ToString();
                string attnenceCode = gridControl1.GetCellValue(focusedRowHandle, "AttnCode").ToString();
                var se = gridControl1.GetCellDisplayText(focusedRowHandle, "WorkHourToday").ToString();
                // Single quotes are doubled so the DataTable.Select filter stays valid; a value
                // a'b becomes 'a''b' in the expression.
                DataRow[] drRowCheck = changedRows.Select("WORKER_ID='" + worker.Replace("'", "''")
                                            + "' AND WORK_DATE='" + workDate.Replace("'", "''")
                                            + "' AND ATTNCODE='" + attnenceCode.Replace("'", "''")
                                            + "'");
                // Only one change entry exists per worker, date and attendance code; a repeated
                // edit adds nothing. newChangeRow keeps the most recently added row.
                if (drRowCheck.Length == 0)
                {
                    newChangeRow = changedRows.NewRow();
                    newChangeRow["WORKER_ID"] = worker;
                    newChangeRow["WORK_DATE"] = workDate;
                    newChangeRow["ATTNCODE"] = attnenceCode;
                    changedRows.Rows.Add(newChangeRow);
                }
                #endregion

                #endregion
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so table and grid updates made before
                // the failure remain in place.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance", "GridTotaling_CellValueChanged", ex.ToString());
            }
        }
    }
}

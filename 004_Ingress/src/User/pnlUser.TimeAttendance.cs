/*
 * This partial class of the user panel handles two grids. On the card grid (gridControl1), checked
 * rows are dropped into the dtRemovedCards field, the check column can be set on all rows at once,
 * and the last checked row can be found. UpdateTimeAndAttendance goes through each day in
 * lstEditedDays and finds that day's cell in the month grid gridSche. It compares the cell's
 * schedule, leave and day-type values with the stored RosterCalendar and logs each difference. It
 * then updates or deletes that day's planner record through clsSQL. It reads shared state set
 * elsewhere: objUser, iShiftCount, sTargetID, cboRosterMonth and tblYear.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using FarsiLibrary.FX.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using TreeViewHelpers;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {
        //Binding ItemSource on Grid
        private void InitImgBTN()
        {
            // The new table's column names match the grid fields read below, because the grid is
            // rebound to this table at the end.
            DataTable dtOrg = new DataTable();
            dtOrg.Columns.Add("UID", typeof(int));
            dtOrg.Columns.Add("chkUser", typeof(bool));
            dtOrg.Columns.Add("iUserID", typeof(int));
            dtOrg.Columns.Add("sUserName", typeof(string));
            dtOrg.Columns.Add("EmployeeID", typeof(string));
            dtOrg.Columns.Add("OrgCol1", typeof(string));
            dtOrg.Columns.Add("OrgCol2", typeof(string));
            dtOrg.Columns.Add("IsActive", typeof(bool));

            DataRow newRow;
            // Rows are reached through visible indices and turned into row handles. Only rows that
            // are reached this way are copied into the new table.
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int row = gridControl1.GetRowHandleByVisibleIndex(i);
                // Group rows hold no user data, so they are neither copied nor treated as removed.
                if (!gridControl1.IsGroupRowHandle(row))
                {
                    // Unchecked rows are kept. The check value is read as a raw cell value, not as
                    // display text, so Convert.ToBoolean receives the stored bool.
                    bool chk = Convert.ToBoolean(gridControl1.GetCellValue(row, "chkUser"));
                    if (chk == false)
                    {
                        newRow = dtOrg.NewRow();
                        // UID and iUserID are rebuilt from the cell's display text through
                        // clsCommon.ToInt, so the displayed text must still parse as the number.
                        newRow["UID"] = clsCommon.ToInt(gridControl1.GetCellDisplayText(row, "UID"));

                        newRow["chkUser"] = Convert.ToBoolean(gridControl1.GetCellValue(row, "chkUser"));
                        newRow["iUserID"] = clsCommon.ToInt(gridControl1.GetCellDisplayText(row, "iUserID"));
                        newRow["sUserName"] = gridControl1.GetCellDisplayText(row, "sUserName").ToString();
                        newRow["EmployeeID"] = gridControl1.GetCellDisplayText(row, "EmployeeID").ToString();
                        newRow["OrgCol1"] = gridControl1.GetCellDisplayText(row, "OrgCol1").ToString();
                        newRow["OrgCol2"] = gridControl1.GetCellDisplayText(row, "OrgCol2").ToString();

                        newRow["IsActive"] = Convert.ToBoolean(gridControl1.GetCellValue(row, "IsActive"));
                        dtOrg.Rows.Add(newRow);
                    }
                    else
                    {
                        // Checked rows are not carried into the new grid. Only their UID is
                        // appended to dtRemovedCards.
                        this.drRemovedCard = this.dtRemovedCards.NewRow();
                        // dtRemovedCards is a field and is not cleared here, so repeated calls
                        // keep adding UIDs. Unlike the copy branch, this conversion uses
                        // Convert.ToInt32 on the display text.
                        this.drRemovedCard["UID"] = Convert.ToInt32(gridControl1.GetCellDisplayText(row, "UID"));
                        this.dtRemovedCards.Rows.Add(this.drRemovedCard);
                    }
                }
            }

            // The header checkbox is reset because every checked row has just been left out of the
            // new source.
            SetViewHeaderChecked(false);
            // Swapping ItemsSource inside BeginDataUpdate/EndDataUpdate batches the rebind into
            // one refresh. UpdateCardButtons then sees the reduced row set.
            gridControl1.BeginDataUpdate();
            gridControl1.ItemsSource = dtOrg;
            gridControl1.RefreshData();
            gridControl1.EndDataUpdate();
            UpdateCardButtons();
        }

        //Check CheckBox True/False In All Rows Grid
        private void CheckedBoxChecked(bool a)
        {
            // Each SetCellValue in the loop runs inside one data-update batch, so the grid
            // refreshes once instead of once per row.
            gridControl1.BeginDataUpdate();
            try
            {
                // Group rows are skipped because only data rows have a chkUser cell.
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int row = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(row))
                    {
                        gridControl1.SetCellValue(row, "chkUser", (object)a);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop partway, so rows before the failing one keep the new
                // value. The error is only logged.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "CheckedBoxChecked", "", ex.ToString());
            }
            finally
            {
                // This runs in finally so the update batch is always closed and the buttons are
                // refreshed, even after an exception.
                gridControl1.EndDataUpdate();
                UpdateCardButtons();
            }
        }

        /// <summary>
        /// Despite the name, this returns a row handle and not a count. It gives the handle of the
        /// last checked data row in visible order, or -1 when no row is checked.
        /// </summary>
        private int CountChecked()
        {
            // -1 is the "none checked" result. It is also what callers get if an exception occurs
            // before any checked row is found.
            int oldRow = -1;
            try
            {
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int row = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(row))
                    {
                        bool chk = Convert.ToBoolean(gridControl1.GetCellValue(row, "chkUser"));
                        if (chk == true)
                        {
                            // Each later checked row overwrites the earlier one. With rows 0 and 3
                            // checked, the result is the handle of row 3.
                            oldRow = row;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "CountChecked", "", ex.ToString());
            }
            // After a caught exception, the handle found so far is returned, not -1.
            return oldRow;
        }

        // انتخاب کردن تعطیل ها و برنامه هایشان . تنظیمات زمان حضور-غیاب
        protected void UpdateTimeAndAttendance()
        {
            // The whole loop over edited days sits in one try. One exception ends the processing
            // of all remaining days, and planner writes already made stay in place.
            try
            {
                bool done = false;
                // Each edited day is matched to at most one calendar cell. The done flag stops the
                // row loop once a match has been written.
                foreach (RosterCalendar item in lstEditedDays)
                {
                    for (int i = 0; i < gridSche.VisibleRowCount; i++)
                    {
                        for (int j = 1; j <= 7; j++)
                        {
                            // The loop index i is passed directly as the row handle, and the week
                            // is read from the seven cells Col1 to Col7. Empty cells are skipped.
                            string sText = gridSche.GetCellValue(i, "Col" + j.ToString()) as string;
                            if (!String.IsNullOrEmpty(sText))
                            {
                                // The cell text is split into lines. Line one holds the day of the
                                // month and line two holds the schedule list parsed further below.
                                string[] lstTemp1 = sText.Split('\n');
                                string sDay = lstTemp1[0].PadLeft(2, '0');
                                string sMonth = (cboRosterMonth.SelectedIndex + 1).ToString().PadLeft(2, '0');
                                string sYear = tblYear.Text;
                                // The date key is built from the grid's own controls. With
                                // cboRosterMonth.SelectedIndex 2 and a first line of "5", sMonth
                                // is "03" and sDay is "05", giving the tblYear text followed by
                                // "-03-05".
                                string sDate = sYear + "-" + sMonth + "-" + sDay;
                                // dt is parsed before the match test, on every non-empty cell. It
                                // is the date used for all planner calls and log entries.
                                DateTime dt = clsCommon.ToDateTime(sDate);
                                // This is a plain string comparison, so item.sDate must use the
                                // same zero-padded year-month-day form and the same year numbering
                                // as tblYear.
                                if (sDate == item.sDate)
                                {
                                    #region تبدیل سال
                                    string sPersianDate = sDate;
                                    if (CultureHelper.CalendarType != 0)
                                    {
                                        string[] sTemp = sPersianDate.Split('-');
                                        sDate = (new DateTime(clsCommon.ToInt(sTemp[0]), clsCommon.ToInt(sTemp[1]), clsCommon.ToInt(sTemp[2]), CultureHelper.CurrentCalendar)).ToString("yyyy-MM-dd");
                                    }

                                    #endregion
                                    bool IsChanged = false;
                                    List<string> lstKey = new List<string>();
                                    List<object> lstValue = new List<object>();
                                    // A planner row is created from the user's roster when none
                                    // exists. Either the update or the remove at the end then acts
                                    // on it, so a created row with no changes is deleted again.
                                    if (!clsSQL.Planner_CheckExisted(objUser.sUserID, dt))
                                    {
                                        clsSQL.Planner_Create(objUser.sUserID, dt, objUser.sRoster);
                                    }
                                    // The schedule IDs come after the first colon in line two,
                                    // minus its last character. For example, "x:12,4,0;" becomes
                                    // "12,4,0;", then "12,4,0", then the values 12, 4 and 0.
                                    string s1 = lstTemp1[1].Substring(lstTemp1[1].IndexOf(':') + 1);
                                    s1 = s1.Remove(s1.Length - 1, 1);
                                    string[] sData = s1.Split(',');

                                    // iShiftCount selects how many schedule slots are compared: 3
                                    // compares sData[0..2], 2 compares sData[0..1], and any other
                                    // value compares only sData[0]. sData must hold at least that
                                    // many entries.
                                    if (iShiftCount == 3)
                                    {
                                        if (clsCommon.ToInt(sData[0]) != item.iSche1)
                                        {
                                            IsChanged = true;
                                            lstKey.Add("sSche1");
                                            lstValue.Add(clsCommon.ToInt(sData[0]));
                                            clsFuncs.WriteClientAttendanceLog("تغییر جدول اول", sTargetID, dt.ToString("yyyy/MM/dd"), objUser.sUsername, item.iSche1.ToString(), clsCommon.ToInt(sData[0]).ToString());
                                        }
                                        if (clsCommon.ToInt(sData[1]) != item.iSche2)
                                        {
                                            IsChanged = true;
                                            lstKey.Add("sSche2");
                                            lstValue.Add(clsCommon.ToInt(sData[1]));
                                            clsFuncs.WriteClientAttendanceLog("تغییر جدول دوم", sTargetID, dt.ToString("yyyy/MM/dd"), objUser.sUsername, item.iSche2.ToString(), clsCommon.ToInt(sData[1]).ToString());
                                        }
                                        if (clsCommon.ToInt(sData[2]) != item.iSche3)
                                        {
                                            IsChanged = true;
                                            lstKey.Add("sSche3");
                                            lstValue.Add(clsCommon.ToInt(sData[2]));
                                            clsFuncs.WriteClientAttendanceLog("تغییر جدول سوم", sTargetID, dt.ToString("yyyy/MM/dd"), objUser.sUsername, item.iSche3.ToString(), clsCommon.ToInt(sData[2]).ToString());
                                        }
                                    }
                                    else if (iShiftCount == 2)
                                    {
                                        if (clsCommon.ToInt(sData[0]) != item.iSche1)
                                        {
                                            IsChanged = true;
                                            lstKey.Add("sSche1");
                                            lstValue.Add(clsCommon.ToInt(sData[0]));
                                            clsFuncs.WriteClientAttendanceLog("تغییر جدول اول", sTargetID, dt.ToString("yyyy/MM/dd"), objUser.sUsername, item.iSche1.ToString(), clsCommon.ToInt(sData[0]).ToString());
                                        }
                                        if (clsCommon.ToInt(sData[1]) != item.iSche2)
                                        {
                                            IsChanged = true;
                                            lstKey.Add("sSche2");
                                            lstValue.Add(clsCommon.ToInt(sData[1]));
                                            clsFuncs.WriteClientAttendanceLog("تغییر جدول دوم", sTargetID, dt.ToString("yyyy/MM/dd"), objUser.sUsername, item.iSche2.ToString(), clsCommon.ToInt(sData[1]).ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (clsCommon.ToInt(sData[0]) != item.iSche1)
                                        {
                                            IsChanged = true;
                                            lstKey.Add("sSche1");
                                            lstValue.Add(clsCommon.ToInt(sData[0]));
                                            clsFuncs.WriteClientAttendanceLog("تغییر جدول", sTargetID, dt.ToString("yyyy/MM/dd"), objUser.sUsername, item.iSche1.ToString(), clsCommon.ToInt(sData[0]).ToString());
                                        }
                                    }

                                    // s2 is the day type shown in the cell. A leave alert below
                                    // can replace it before it is compared with the stored value.
                                    string s2 = gridSche.GetCellValue(i, "sDayType" + j.ToString()) as string;
                                    string sAlert = gridSche.GetCellValue(i, "HoursAlert" + j.ToString()) as string;
                                    int leaveType = 0;
                                    // An alert with two or more comma-separated parts marks leave.
                                    // Its second part is the leave type, and the day type is
                                    // forced to the leave text.
                                    if (!string.IsNullOrEmpty(sAlert))
                                    {
                                        string[] alert = sAlert.Split(',');
                                        if (alert.Length > 1)
                                        {
                                            IsChanged = true;
                                            leaveType = clsCommon.ToInt(alert[1]);
                                            s2 = "مرخصی";
                                        }
                                    }

                                    // A changed leave type is always queued. However, only a
                                    // nonzero new type sets IsChanged, so clearing a leave does
                                    // not by itself keep the record.
                                    if (clsCommon.ToInt(item.sLeaveType) != leaveType)
                                    {
                                        if (leaveType != 0)
                                            IsChanged = true;

                                        lstKey.Add("sLeaveType");
                                        lstValue.Add(leaveType);

                                        // The combo is set to the old value and then the new one
                                        // only to read their display names for the log. As a side
                                        // effect, it is left showing the new leave type.
                                        cboAttendanceLeaveType.EditValue = clsCommon.ToInt(item.sLeaveType);
                                        string temp1 = cboAttendanceLeaveType.DisplayText;
                                        cboAttendanceLeaveType.EditValue = leaveType;
                                        string temp2 = cboAttendanceLeaveType.DisplayText;
                                        clsFuncs.WriteClientAttendanceLog("تغییر نوع مرخصی", sTargetID, dt.ToString("yyyy/MM/dd"), objUser.sUsername, temp1, temp2);
                                    }

                                    // A changed day type is always queued. A change to "X" does
                                    // not set IsChanged and is not logged.
                                    if (item.sDayType != s2)
                                    {
                                        lstKey.Add("sDayType");
                                        lstValue.Add(s2);

                                        // Only changes to a day type other than "X" count as real
                                        // edits and write a log entry.
                                        if (s2 != "X")
                                        {
                                            IsChanged = true;
                                            clsFuncs.WriteClientAttendanceLog("تغییر نوع روز", sTargetID, dt.ToString("yyyy/MM/dd"), objUser.sUsername, ControlInvoker.GetDayTypeName(item.sDayType), ControlInvoker.GetDayTypeName(s2));
                                        }
                                    }
                                    else
                                    {
                                        // When the day type is unchanged and there is no leave, a
                                        // zero leave type is still queued. It is written only if
                                        // some other change causes an update.
                                        if (leaveType == 0 && !lstKey.Contains("sLeaveType"))
                                        {
                                            lstKey.Add("sLeaveType");
                                            lstValue.Add(leaveType);
                                        }
                                    }

                                    // A leave-hour change is logged with the raw cell text. A null
                                    // cell is treated as empty.
                                    string s3 = gridSche.GetCellValue(i, "LeaveHour" + j.ToString()) as string;
                                    if (s3 != item.sLeaveHour)
                                    {
                                        if (String.IsNullOrEmpty(s3))
                                        {
                                            s3 = string.Empty;
                                            clsFuncs.WriteClientAttendanceLog("تغییر ساعت مرخصی", sTargetID, dt.ToString("yyyy/MM/dd"), objUser.sUsername, item.sLeaveHour, "");
                                        }
                                        else
                                        {
                                            clsFuncs.WriteClientAttendanceLog("تغییر ساعت مرخصی", sTargetID, dt.ToString("yyyy/MM/dd"), objUser.sUsername, item.sLeaveHour, s3);
                                        }
                                        // In hour-minute mode the text is converted with
                                        // ConvertHHTOHM before being stored as a double in
                                        // dHourLeave.
                                        if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute) s3 = clsFuncs.ConvertHHTOHM(s3);
                                        IsChanged = true;
                                        lstKey.Add("dHourLeave");
                                        lstValue.Add(clsCommon.ToDouble(s3));
                                    }

                                    // All queued keys are written in one call, and only when at
                                    // least one change counted.
                                    if (IsChanged)
                                    {
                                        clsSQL.Planner_UpdateMultiRecord(objUser.sUserID, dt, lstKey, lstValue);
                                    }
                                    else
                                    {
                                        // With no counted change, the day's planner record is
                                        // deleted.
                                        clsSQL.Planner_Remove(objUser.sUserID, dt);
                                    }

                                    // Breaking here ends the column loop. The check after the row
                                    // loop then ends the row loop, so the search moves on to the
                                    // next edited day.
                                    done = true;
                                    break;
                                }
                            }
                        }
                        if (done) break;
                    }
                    // The flag is reset so the next edited day starts a fresh search.
                    done = false;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the caller gets no sign that some days were not
                // saved.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UpdateTimeAndAttendance", "", ex.ToString());
            }
        }

        public void ReloadFPGrid()
        {
        }
    }
}

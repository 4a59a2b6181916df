/*
 * Saves this panel's pay class edits and updates the related UI. Schedule_RecordUpdate checks each
 * overtime field and double-time/deduct checkbox against the stored settings row. It builds one
 * column list from the changed values only, using FormatSomeComponents, which also logs each
 * change, and then runs one update. User_RecordUpdate gives iScheduleID to every non-group row
 * visible in gridControl2, sets each user in dtSelectedUsers to "0", and logs each assignment that
 * succeeds. Both methods report progress through UpdateProgress, which sets barProgress on the
 * dispatcher and then pumps queued work so the bar can repaint.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

using AppLib;
using AppLib.lib;
using System.Windows.Markup;
using DevExpress.Xpf.Grid;
using System.Threading;
using System.Windows.Threading;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    public partial class pnlPayClass : UserControl
    {
        /// <summary>
        /// Stored values are read from dtSettings.Rows[0], so the table needs at least one row. If
        /// it has none, the code throws into the catch, no update runs, and progress still moves to
        /// 4.
        /// </summary>
        private void Schedule_RecordUpdate(DoThreadDelegate1 del, DataTable dtSettings)
        {
            string sSQL = "";
            string sWorkExceeds = "";
            string sTotalWorkAddOT = "";
            string sMinOT = "";
            string sMaxOT = "";

            try
            {
                // Blank fields fall back to "0.00", or to "0" for MinOT, so the comparison always
                // has a concrete value to check against the stored one.
                sWorkExceeds = txtWorkExceeds.Text.Trim() == string.Empty ? "0.00" : txtWorkExceeds.Text.Trim();
                sTotalWorkAddOT = txtDifferentialOvertime.Text.Trim() == string.Empty ? "0.00" : txtDifferentialOvertime.Text.Trim();
                sMinOT = txtMinOT.Text.Trim() == string.Empty ? "0" : txtMinOT.Text.Trim();
                sMaxOT = txtMaxOT.Text.Trim() == string.Empty ? "0.00" : txtMaxOT.Text.Trim();

                // In hour-minute mode the thresholds and MaxOT are converted to HH:mm before
                // comparison; MinOT is left as typed.
                if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                {
                    sWorkExceeds = clsFuncs.ConvertHHTOHM(sWorkExceeds);
                    sTotalWorkAddOT = clsFuncs.ConvertHHTOHM(sTotalWorkAddOT);
                    sMaxOT = clsFuncs.ConvertHHTOHM(sMaxOT);
                }

                // In comma-decimal cultures only MaxOT is normalised, so "1,50" becomes "1.50"
                // before it is compared and stored.
                if (SystemSettings.CulturePC.NumberFormat.NumberDecimalSeparator == ",")
                    sMaxOT = sMaxOT.Replace(",", ".");

                // Checkboxes map to "1" or "0". An indeterminate (null) state counts as "0",
                // because only IsChecked == true gives "1".
                string chkConditionDoubleTime = (chkDoubleTime.IsChecked == true) ? "1" : "0";
                string chkConditionDoubleTime_O = (chkDoubleTime_O.IsChecked == true) ? "1" : "0";
                string chkConditionDoubleTime_H = (chkDoubleTime_H.IsChecked == true) ? "1" : "0";
                string chkConditionDeduct = (chkDoubleIgnore.IsChecked == true) ? "1" : "0";
                string chkConditionDeduct_O = (chkDoubleIgnore_O.IsChecked == true) ? "1" : "0";
                string chkConditionDeduct_H = (chkDoubleIgnore_H.IsChecked == true) ? "1" : "0";

                // Each call returns "Column = 'value', " only when the value changed, and an empty
                // string otherwise. So sSQL holds only the changed columns, and if nothing changed
                // it stays empty and no update is sent.
                sSQL += FormatSomeComponents(sWorkExceeds, "AddOvertimeFrom", "Work exceeds", dtSettings.Rows[0]["AddOvertimeFrom"].ToString());
                sSQL += FormatSomeComponents(sTotalWorkAddOT, "TotalWorkAddOT", "Total work", dtSettings.Rows[0]["TotalWorkAddOT"].ToString());
                sSQL += FormatSomeComponents(sMinOT, "MinOT", "Minimum OT", dtSettings.Rows[0]["MinOT"].ToString());
                sSQL += FormatSomeComponents(sMaxOT, "MaxOT", "Maximum OT", dtSettings.Rows[0]["MaxOT"].ToString());
                sSQL += FormatSomeComponents(chkConditionDoubleTime, "RestdayDoubleTime", grpDouble.Header.ToString() + " - " + MainWindow.gContentRestday, dtSettings.Rows[0]["RestdayDoubleTime"].ToString());
                sSQL += FormatSomeComponents(chkConditionDoubleTime_O, "OffdayDoubleTime", grpDouble.Header.ToString() + " - " + MainWindow.gContentOffday, dtSettings.Rows[0]["OffdayDoubleTime"].ToString());
                sSQL += FormatSomeComponents(chkConditionDoubleTime_H, "HolidayDoubleTime", grpDouble.Header.ToString() + " - " + MainWindow.gContentHoliday, dtSettings.Rows[0]["HolidayDoubleTime"].ToString());
                sSQL += FormatSomeComponents(chkConditionDeduct, "RestdayDeductBreakTime", tblDoubleIgnore_H.Text + " - " + MainWindow.gContentRestday, dtSettings.Rows[0]["RestdayDeductBreakTime"].ToString());
                sSQL += FormatSomeComponents(chkConditionDeduct_O, "OffdayDeductBreakTime", tblDoubleIgnore_H.Text + " - " + MainWindow.gContentOffday, dtSettings.Rows[0]["OffdayDeductBreakTime"].ToString());
                sSQL += FormatSomeComponents(chkConditionDeduct_H, "HolidayDeductBreakTime", tblDoubleIgnore_H.Text + " - " + MainWindow.gContentHoliday, dtSettings.Rows[0]["HolidayDeductBreakTime"].ToString());

                if (sSQL != string.Empty)
                {
                    // Removes the trailing ", " left by the last fragment, so "MinOT = '2', MaxOT
                    // = '3.00', " becomes "MinOT = '2', MaxOT = '3.00'".
                    sSQL = sSQL.Remove(sSQL.Length - 2, 2);
                    clsSQL.Schedule_Settings_UpdateSingleRecord(iScheduleID.ToString(), sSQL);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the progress call below still runs.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlPayClass.Schedule_RecordUpdate", "Schedule_Settings_UpdateSingleRecord", ex.ToString());
            }

            UpdateProgress(del, 4);
        }

        private void User_RecordUpdate(DoThreadDelegate1 del)
        {
            string sUserID = "";

            try
            {
                // Walks visible indexes rather than the data source, so the rows handled are the
                // ones the grid shows after its filtering and grouping.
                for (int i = 0; i < gridControl2.VisibleRowCount; i++)
                {
                    var rHandle = gridControl2.GetRowHandleByVisibleIndex(i);
                    // Group header rows are skipped, since only data rows carry a UserID.
                    if (gridControl2.IsGroupRowHandle(rHandle) == false)
                    {
                        sUserID = gridControl2.GetCellDisplayText(rHandle, "UserID").ToString();

                        // The audit entry is written only when the update reports success. It
                        // records "Add" with the full name as the new value.
                        if (clsSQL.UserInfo_UpdateSingleRecord(sUserID, "SchedulePair_ID", "@PayClass", iScheduleID.ToString(), DbType.String))
                        {
                            string sUsernameOrID = gridControl2.GetCellDisplayText(rHandle, "FullName").ToString();

                            clsFuncs.WriteClientAttendanceLog("PayClass", sAuditCaption, "User List", "Add", "", sUsernameOrID);
                        }
                    }
                }

                // Each user in dtSelectedUsers gets SchedulePair_ID "0", and each successful reset
                // logs "Delete" with the name as the old value.
                foreach (DataRow dr in dtSelectedUsers.Rows)
                {
                    if (clsSQL.UserInfo_UpdateSingleRecord(dr["UserID"].ToString(), "SchedulePair_ID", "@PayClass", "0", DbType.String))
                    {
                        string sUsernameOrID = dr["FullName"].ToString();
                        clsFuncs.WriteClientAttendanceLog("PayClass", sAuditCaption, "User List", "Delete", sUsernameOrID, "");
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlPayClass.User_RecordUpdate", "", ex.ToString());
            }

            UpdateProgress(del, 5);
        }

        /// <summary>
        /// Compares the stored value chgText with the form value curText. If they differ, it logs
        /// the change from old to new under the label compareItem and returns an assignment
        /// fragment for column newText.
        /// </summary>
        private string FormatSomeComponents(string curText, string newText, string compareItem, string chgText)
        {
            if (newText == "MaxOT")
            {
                // For MaxOT the last character of the stored text is dropped before comparing, so
                // stored "2.000" compares as "2.00". An empty stored MaxOT makes Remove throw, and
                // the caller's catch handles it.
                chgText = chgText.Remove(chgText.Length - 1, 1);
            }

            if (chgText != curText)
            {
                clsFuncs.WriteClientAttendanceLog("PayClass", sAuditCaption, compareItem, "Update", chgText, curText);
                // Single quotes are doubled for the SQL literal, so "it's" becomes 'it''s'.
                return newText + " = '" + curText.Replace("'", "''") + "', ";
            }
            return string.Empty;
        }

        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Every key press in the panel is passed by key name, together with the sender, to
            // TimeInput.ConvertToHourMinute.
            TimeInput.ConvertToHourMinute(e.Key.ToString(), sender);
        }

        private void UpdateProgress(DoThreadDelegate1 del, int iProgressValue)
        {
            // The delegate passed in is replaced with one bound to barProgress.SetValue. It is
            // then invoked synchronously at Background priority with ValueProperty and the step as
            // a double.
            del = new DoThreadDelegate1(barProgress.SetValue);
            Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)iProgressValue });
            DoEvents();
        }

        /// <summary>
        /// Queues a Background-priority callback that ends a nested frame, then pushes that frame.
        /// The nested loop runs queued higher-priority work, such as rendering, until the callback
        /// runs, so the bar repaints while this thread is still busy.
        /// </summary>
        private void DoEvents()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(state => ((DispatcherFrame)state).Continue = false), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// At 0.5 opacity the four label/box pairs look dimmed, and at 1 they look normal.
        /// </summary>
        private void SetOvertimeStartPoint(bool enabled)
        {
            tblDeductBreakFromOT.Opacity = enabled ? 1d : 0.5;
            txtDeductBreakFromOT.Opacity = enabled ? 1d : 0.5;
            tblOvertimeExceed.Opacity = enabled ? 1d : 0.5;
            txtOvertimeExceed.Opacity = enabled ? 1d : 0.5;
            tblDeductBreakFromWork.Opacity = enabled ? 1d : 0.5;
            txtDeductBreakFromWork.Opacity = enabled ? 1d : 0.5;
            tblTotalWorkExceed.Opacity = enabled ? 1d : 0.5;
            txtTotalWorkExceed.Opacity = enabled ? 1d : 0.5;

            // Outside edit state only the appearance changes, and the tab-stop and hit-test
            // settings keep whatever values they already have.
            if (!isEditState) return;

            txtDeductBreakFromOT.IsTabStop = enabled;
            txtDeductBreakFromOT.IsHitTestVisible = enabled;
            txtOvertimeExceed.IsTabStop = enabled;
            txtOvertimeExceed.IsHitTestVisible = enabled;
            txtDeductBreakFromWork.IsTabStop = enabled;
            txtDeductBreakFromWork.IsHitTestVisible = enabled;
            txtTotalWorkExceed.IsTabStop = enabled;
            txtTotalWorkExceed.IsHitTestVisible = enabled;
        }

        /// <summary>
        /// Uses the same dim-then-enable pattern as SetOvertimeStartPoint, applied to the auto-add
        /// and work-surpassed pairs.
        /// </summary>
        private void SetAutoAddTime(bool enabled)
        {
            tblAutoAddTime.Opacity = enabled ? 1d : 0.5;
            txtAutoAddTime.Opacity = enabled ? 1d : 0.5;
            tblWorkSurpassed.Opacity = enabled ? 1d : 0.5;
            txtWorkSurpassed.Opacity = enabled ? 1d : 0.5;

            if (!isEditState) return;

            txtAutoAddTime.IsTabStop = enabled;
            txtAutoAddTime.IsHitTestVisible = enabled;
            txtWorkSurpassed.IsTabStop = enabled;
            txtWorkSurpassed.IsHitTestVisible = enabled;
        }
    }
}

/*
 * Saves a daily schedule's settings and runs the panel's edit, cancel, save, tab and time-editor
 * handlers. UpdateSchedule_Settings reads the form, fills blank boxes with defaults and reshapes
 * MaxOT. It then hands each value to CheckValueAndAddToList, which compares it with row 0 of the
 * loaded settings table, writes an audit entry for each difference and collects only the changed
 * columns for one update keyed by iScheduleID. updateProgress and frameProcess set barProgress and
 * let the dispatcher repaint while long work runs on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using AppLib;
using AppLib.lib;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleDaily.xaml
    /// </summary>
    public partial class pnlScheduleDaily : UserControl
    {
        /// <summary>
        /// Matches the signature of DependencyObject.SetValue, so barProgress.SetValue can be
        /// wrapped and passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void SetValueDelegate(DependencyProperty property, object value);

        # region "Save Schedule"
        // update sys_Schedules_SETTINGS
        private void UpdateSchedule_Settings(SetValueDelegate method, DataTable dtSettings)
        {
            string strMaxOT = "";
            string strDiffOT_From = "";
            string strDiffOT_To = "";
            string strInTime = "";
            string strEarlyTimeExceed = "";
            string strDeductShort = "";
            string strAddOT = "";
            string strAddOTExceed = "";
            string strDoubleTime = "";
            string strDoubleTime_O = "";
            string strDoubleTime_H = "";
            string strDoubleIgnore = "";
            string strDoubleIgnore_O = "";
            string strDoubleIgnore_H = "";

            try
            {
                // A blank box takes a default (MinOT "00:45", MaxOT "04:00", EarlyTimeExceed and
                // AddOT "15", AddOTExceed "00:15"), so clearing a box writes the default if the
                // stored value differs.
                string strMinOT = (this.txtMinOT.Text.Trim() == string.Empty ? "00:45" : this.txtMinOT.Text.Trim());
                strMaxOT = (this.txtMaxOT.Text.Trim() == string.Empty ? "04:00" : this.txtMaxOT.Text.Trim());
                strDiffOT_From = clsFuncs.ProcessDateTimeFormat(txtDiffOT_Start.DisplayText.Trim(), true);
                strDiffOT_To = clsFuncs.ProcessDateTimeFormat(txtDiffOT_End.DisplayText.Trim(), true);

                // Each setting is stored in its own words ("Include In Time"/"Exclude In Time",
                // "True"/"False", "Yes"/"No"), and comparison is exact, so these literals must
                // match the stored text. IsChecked == true counts an indeterminate box as
                // unchecked.
                strInTime = (this.chkInTime.IsChecked == true ? "Include In Time" : "Exclude In Time");
                strEarlyTimeExceed = (this.txtEarlyTimeExceed.Text.Trim() == string.Empty ? "15" : this.txtEarlyTimeExceed.Text.Trim());
                strDeductShort = (this.chkDeductShort.IsChecked == true ? "True" : "False");

                strAddOT = (this.txtAddOT.Text.Trim() == string.Empty ? "15" : this.txtAddOT.Text.Trim());
                strAddOTExceed = (this.txtAddOTExceed.Text.Trim() == string.Empty ? "00:15" : this.txtAddOTExceed.Text.Trim());
                strDoubleTime = (this.chkDoubleTime.IsChecked == true ? "Yes" : "No");
                strDoubleTime_O = (this.chkDoubleTime_O.IsChecked == true ? "Yes" : "No");
                strDoubleTime_H = (this.chkDoubleTime_H.IsChecked == true ? "Yes" : "No");

                strDoubleIgnore = (this.chkDoubleIgnore.IsChecked == true ? "True" : "False");
                strDoubleIgnore_O = (this.chkDoubleIgnore_O.IsChecked == true ? "True" : "False");
                strDoubleIgnore_H = (this.chkDoubleIgnore_H.IsChecked == true ? "True" : "False");
                // Only MaxOT is reshaped: with a "." decimal separator, "04:00" becomes "04.00"
                // before it is compared and saved, while MinOT and AddOTExceed keep their typed
                // text.
                if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                    strMaxOT = clsFuncs.ConvertHHTOHM(strMaxOT);
                if (IngressLib.SystemSettings.CulturePC.NumberFormat.NumberDecimalSeparator == ".")
                {
                    strMaxOT = strMaxOT.Replace(":", ".");
                }

                // Parallel lists: the column at index i is written with the value at the same
                // index.
                List<string> colName = new List<string>();
                List<string> strValue = new List<string>();

                // The enum name is both the database column and the audit caption, and it also
                // picks the stored value out of row 0 for the comparison.
                CheckValueAndAddToList(strMinOT, Attendance.Col.AppSchedule_Settings.MinOT.ToString(), Attendance.Col.AppSchedule_Settings.MinOT.ToString(), dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.MinOT.ToString()].ToString(), colName, strValue);
                CheckValueAndAddToList(strMaxOT, Attendance.Col.AppSchedule_Settings.MaxOT.ToString(), Attendance.Col.AppSchedule_Settings.MaxOT.ToString(), dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.MaxOT.ToString()].ToString(), colName, strValue);
                CheckValueAndAddToList(strDiffOT_From, Attendance.Col.AppSchedule_Settings.DiffOT_From.ToString(), Attendance.Col.AppSchedule_Settings.DiffOT_From.ToString(), dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.DiffOT_From.ToString()].ToString(), colName, strValue);
                CheckValueAndAddToList(strDiffOT_To, Attendance.Col.AppSchedule_Settings.DiffOT_To.ToString(), Attendance.Col.AppSchedule_Settings.DiffOT_To.ToString(), dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.DiffOT_To.ToString()].ToString(), colName, strValue);

                CheckValueAndAddToList(strInTime, Attendance.Col.AppSchedule_Settings.InTime.ToString(), Attendance.Col.AppSchedule_Settings.InTime.ToString(), dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.InTime.ToString()].ToString(), colName, strValue);
                CheckValueAndAddToList(strEarlyTimeExceed, Attendance.Col.AppSchedule_Settings.EarlyTimeExceed.ToString(), Attendance.Col.AppSchedule_Settings.EarlyTimeExceed.ToString(), dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.EarlyTimeExceed.ToString()].ToString(), colName, strValue);
                CheckValueAndAddToList(strDeductShort, Attendance.Col.AppSchedule_Settings.DeductShort.ToString(), Attendance.Col.AppSchedule_Settings.DeductShort.ToString(), dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.DeductShort.ToString()].ToString(), colName, strValue);
                CheckValueAndAddToList(strAddOT, Attendance.Col.AppSchedule_Settings.AddOT.ToString(), Attendance.Col.AppSchedule_Settings.AddOT.ToString(), dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.AddOT.ToString()].ToString(), colName, strValue);

                CheckValueAndAddToList(strAddOTExceed, Attendance.Col.AppSchedule_Settings.AddOTExceed.ToString(), Attendance.Col.AppSchedule_Settings.AddOTExceed.ToString(), dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.AddOTExceed.ToString()].ToString(), colName, strValue);
                // The double-time and double-ignore settings pass an empty caption, so their audit
                // entries carry no column caption.
                CheckValueAndAddToList(strDoubleTime, Attendance.Col.AppSchedule_Settings.DoubleTime.ToString(), "", dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.DoubleTime.ToString()].ToString(), colName, strValue);
                CheckValueAndAddToList(strDoubleTime_O, Attendance.Col.AppSchedule_Settings.DoubleTime_O.ToString(), "", dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.DoubleTime_O.ToString()].ToString(), colName, strValue);
                CheckValueAndAddToList(strDoubleTime_H, Attendance.Col.AppSchedule_Settings.DoubleTime_H.ToString(),"" , dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.DoubleTime_H.ToString()].ToString(), colName, strValue);


                CheckValueAndAddToList(strDoubleIgnore, Attendance.Col.AppSchedule_Settings.DoubleIgnore.ToString(), "", dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.DoubleIgnore.ToString()].ToString(), colName, strValue);
                CheckValueAndAddToList(strDoubleIgnore_O, Attendance.Col.AppSchedule_Settings.DoubleIgnore_O.ToString(), "", dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.DoubleIgnore_O.ToString()].ToString(), colName, strValue);
                CheckValueAndAddToList(strDoubleIgnore_H, Attendance.Col.AppSchedule_Settings.DoubleIgnore_H.ToString(), "", dtSettings.Rows[0][Attendance.Col.AppSchedule_Settings.DoubleIgnore_H.ToString()].ToString(), colName, strValue);

                // Skipping the call when nothing changed means an unchanged form causes no
                // database write.
                if (colName.Count > 0)
                {
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), colName, strValue);
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller is not told the save failed;
                // writes already made by the helper for hour_double_total stay in place.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "UpdateSchedule_Settings", "[UpdateSchedule_Settings]", ex.ToString());
            }
        }

        /// <summary>
        /// Builds an update fragment of the form col = 'value', followed by a newline, doubling
        /// single quotes; for example O'Neil gives 'O''Neil'. A null value becomes empty quotes. It
        /// returns an empty string when the value is unchanged and writes an audit entry when it
        /// differs.
        /// </summary>
        private string CheckValueAndAddToList(string value, string colName, string ColumnName, string Current_Data)
        {
            if (Current_Data != value)
            {
                clsFuncs.WriteClientAttendanceLog("Schedule", sAuditCaption, ColumnName, "sys_Schedules_Settings", Current_Data, value);
                return colName + " = '" + (value ?? string.Empty).Replace("'", "''") + "'" + "," + "\n";
            }
            else return String.Empty;
        }

        /// <summary>
        /// Adds colName and value to the two lists only when the form value differs from
        /// Current_Data, after writing an audit entry with the old and new text.
        /// </summary>
        private void CheckValueAndAddToList(string value, string colName, string ColumnName, string Current_Data, List<string> strColName, List<string> strValue)
        {
            // For MaxOT the last character of the stored text is dropped before the comparison, so
            // "04.000" matches a form value of "04.00". An empty stored value makes Remove throw,
            // and the caller's catch stops the whole save.
            if (colName == "MaxOT")
            {
                Current_Data = Current_Data.Remove(Current_Data.Length - 1, 1);
            }

            if (Current_Data != value)
            {

                clsFuncs.WriteClientAttendanceLog("Schedule", sAuditCaption, ColumnName, "sys_Schedules_Settings", Current_Data, value);
                // When this column changes to "0", four related columns are set to "FALSE" at once
                // in a separate write that runs before the main batch update.
                if (colName == "hour_double_total" && value == "0")
                {
                    List<string> colName1 = new List<string>();
                    List<string> strValue1 = new List<string>();
                    colName1.Add("ignore_double_total");
                    colName1.Add("ignore_double_total_o");
                    colName1.Add("ignore_double_total_h");
                    colName1.Add("deduct_short");
                    strValue1.Add("FALSE");
                    strValue1.Add("FALSE");
                    strValue1.Add("FALSE");
                    strValue1.Add("FALSE");
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), colName1, strValue1);
                }
                // Only changed columns reach the lists, so the batch update touches nothing else.
                strColName.Add(colName);
                strValue.Add(value);
            }
        }
        #endregion
        /// <summary>
        /// Blanks one column in every row of the grid's DataTable. Begin/EndDataUpdate around the
        /// loop make the grid refresh once instead of once per row. ItemsSource must be a
        /// DataTable.
        /// </summary>
        private void ClearGridColumn(string columnName)
        {
            gridControl2.BeginDataUpdate();

            using (DataTable dt = gridControl2.ItemsSource as DataTable)
            {
                foreach (DataRow dr in dt.Rows)
                    dr[columnName] = "";
            }

            gridControl2.EndDataUpdate();
        }

        /// <summary>
        /// Sets barProgress.Value synchronously on the control's dispatcher at Background priority;
        /// for example, progress 40 becomes 40.0. frameProcess then lets the change render before
        /// the caller continues.
        /// </summary>
        private void updateProgress(SetValueDelegate method, int progress)
        {
            method = new SetValueDelegate(barProgress.SetValue);
            this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, Convert.ToDouble(progress) });
            frameProcess();
        }

        /// <summary>
        /// Pushes a nested dispatcher frame and queues a Background-priority callback that ends it.
        /// PushFrame returns only after the work queued ahead of that callback, including layout
        /// and render, has run. It must be called on the UI thread, since it uses
        /// CurrentDispatcher.
        /// </summary>
        private void frameProcess()
        {
            var frame = new System.Windows.Threading.DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                                               new System.Threading.SendOrPostCallback(delegate(object f)
                                                { ((System.Windows.Threading.DispatcherFrame)f).Continue = false; }), frame);
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        # region "Event"
        /// <summary>
        /// Toggles edit mode, keeping the panel's isEditState and the global
        /// SystemSettings.IsEditState in step with EnabledController.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (isEditState)
            {
                EnabledController(false);
                isEditState = false;
                IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                isEditState = true;
                IngressLib.SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Flips edit mode exactly as Edit does, then reloads the panel from the stored schedule.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (isEditState)
            {
                EnabledController(false);
                isEditState = false;
                IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                isEditState = true;
                IngressLib.SystemSettings.IsEditState = true;
            }

            // The toggle has already happened, so even when this returns early the edit state has
            // been flipped.
            if (MainWindow.IsServerConfigurationChange()) return;

            // Status "US" reloads through ShowPanel; any other status reopens the current schedule
            // by iScheduleID.
            if (this.status == "US")
            {
                ShowPanel();
            }
            else
            {
                ShowPanelByDoubleClick(iScheduleID);
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Returns before any save when the server configuration has changed.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // The panel reloads only when ApplyChanged returns true; otherwise it stays as it
                // is. Edit state is not changed here.
                if (ApplyChanged())
                {
                    if (this.status == "US")
                    {
                        ShowPanel();
                    }
                    else
                    {
                        ShowPanelByDoubleClick(iScheduleID);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "btnSaveSchedule_Click", "Apply Schedule Error", ex.ToString());
            }
        }

        private void AttendanceManagement_SelectionChanging(object sender, DevExpress.Xpf.Core.TabControlSelectionChangingEventArgs e)
        {
        }
         
        private void AttendanceManagement_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            // The first selection event is passed over; after that, SelectedIndex is set from the
            // event's new index.
            if(isTabLoaded)
                AttendanceManagement.SelectedIndex = e.NewSelectedIndex;

            // Horizontal scrolling is enabled only on the tab at index 2 (the third tab).
            if (AttendanceManagement.SelectedIndex.Equals(2))
            {
                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
            else
            {
                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }

            isTabLoaded = true;
        }
        # endregion

        private void TimeEdit_GotFocus(object sender, RoutedEventArgs e)
        {
            // The sender must be a TextEdit; any other control leaves txt null and throws at the
            // Name check.
            DevExpress.Xpf.Editors.TextEdit txt = sender as DevExpress.Xpf.Editors.TextEdit;
            AppLib.lib.clsFuncs.TextEditSelectAll(txt);

            // For the first-round box, replace-latest-clocking is enabled only while the box is
            // empty.
            if (txt.Name == "txtFirstRound")
            {
                if (string.IsNullOrEmpty(txt.Text)) EnabledReplaceLatestClocking(true);
                else EnabledReplaceLatestClocking(false);
            }
        }

        private void txt_loaded(object sender, RoutedEventArgs e)
        {
            DevExpress.Xpf.Editors.TextEdit txt = sender as DevExpress.Xpf.Editors.TextEdit;
            // Hooks up click-to-focus behaviour for the editor through the shared helper, naming
            // the double-click handler.
            clsXCommon.GotFocusWhenClick(txt, "Edit_MouseDoubleClick");
        }

        private void txtTime_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Key-up input is forwarded for time handling only when the 12-hour time format is
            // active.
            if (IngressLib.SystemSettings.TimeFormat != DateTimeFormat_TimeFormat.Hour12) return;
                    TreeViewHelpers.ControlInvoker.HandleTimeInputKey(e.Key.ToString(), sender);
        }

        private void txtTime_AutoComplete(object sender, KeyEventArgs e)
        {
            // Passes the key name so the helper can move focus on Enter in time fields.
            clsXCommon.EnterKeyForNavigationTimeFormat(sender, e.Key.ToString());
        }
        private void pnlScheduleDaily_Loaded(object sender, RoutedEventArgs e)
        {
            // The prefill runs only when the panel loads in edit state.
            if (!isEditState) return;
            try
            {
                using (DataTable sourceTable = gridControl1.ItemsSource as DataTable)
                {
                    // Takes the "Block Time" rows, groups them by date and orders the groups by
                    // row count, largest first. Equal-count groups keep their first-appearance
                    // order. For each date it keeps the greatest ClockIn and ClockOut string,
                    // compared as strings and not as times. Field<string> throws if those columns
                    // are not strings, which the catch logs.
                    var BlockTime = from rw in sourceTable.AsEnumerable()
                                    where rw[Col.AppSchedule_Time.Type.ToString()].ToString() == "Block Time"
                                    group rw by rw[Col.AppSchedule_Time.Date.ToString()].ToString() into g
                                    orderby g.Count() descending
                                    select new
                                    {
                                        date = g.Key,
                                        sche_in = g.Max(r => r.Field<string>(Col.AppSchedule_Time.ClockIn.ToString())),
                                        sche_out = g.Max(r => r.Field<string>(Col.AppSchedule_Time.ClockOut.ToString()))
                                    };

                    foreach (var time in BlockTime)
                    {
                        // Uses the first group with a clock-in time. For example, "08:00" gives
                        // From "07:00" and To "09:00", or "07:00 AM" and "09:00 AM" in 12-hour
                        // format.
                        if (time.sche_in != null)
                        {
                            DateTime dtPreIn = clsCommon.ToDateTime(time.sche_in).AddHours(-1);
                            DateTime dtNextOut = clsCommon.ToDateTime(time.sche_in).AddHours(1);

                            txtFirstRound.Text = time.sche_in;
                            txtFirstRound.Focus();
                            txtFirstRound.SelectAll();
                            txtFirstRoundFrom.Text = (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsCommon.ToDateFormat(dtPreIn, "hh:mm tt") : clsCommon.ToDateFormat(dtPreIn, "HH:mm"));
                            txtFirstRoundFrom.SelectAll();

							txtFirstRoundTo.Text = (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsCommon.ToDateFormat(dtNextOut, "hh:mm tt") : clsCommon.ToDateFormat(dtNextOut, "HH:mm"));
                            txtFirstRoundTo.SelectAll();
                            // Later dates are ignored once one group has filled the fields.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "pnlScheduleDaily_Loaded", "[pnlScheduleDaily_Loaded]", ex.ToString());
            }
        }
    }
}

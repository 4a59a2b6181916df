/*
 * Shared helpers for the user panel: they set the time-input masks, build the user-defined fields
 * tab, fill the schedule, day-type and leave-type pickers, step through months, and keep the
 * date-preset combo and the start/end date pickers in step. Load_UserDefined first calls
 * UDThului_Status to reset ten fixed control slots, then fills slots through the Get_* lookups and
 * records each shown value in _lstrField. The preset combo and the date pickers drive each other:
 * choosing a preset writes both dates, and LoadSelectedDateComboBox reads the dates back to pick
 * the matching preset. The edit buttons flip bEdit and copy it into SystemSettings.IsEditState, so
 * the flag and the setting always change together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using AppLib.model;
using System.Windows.Markup;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {
        #region Common Function

        void LoadTimeFormat()
        {
            // Both branches give the start and end editors the same mask type and pattern, and
            // both default to the same times (14:10 to 20:00) written in the chosen format. In the
            // patterns the backslashes make ':' and the space literal, so only the hour, minute
            // and, for 12-hour input, the AM/PM part are edited.
            if (SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24)
            {
                txtStartTime.MaskType = MaskType.DateTimeAdvancingCaret;
                txtStartTime.DisplayFormatString = @"HH\:mm";
                txtStartTime.Mask = @"HH\:mm";

                txtEndTime.MaskType = MaskType.DateTimeAdvancingCaret;
                txtEndTime.DisplayFormatString = @"HH\:mm";
                txtEndTime.Mask = @"HH\:mm";
                txtStartTime.Text = @"14:10";
                txtEndTime.Text = @"20:00";
            }
            else
            {
                // Any setting other than Hour24 gets 12-hour input, where "tt" adds the AM/PM
                // designator.
                txtStartTime.MaskType = MaskType.DateTimeAdvancingCaret;
                txtStartTime.DisplayFormatString = @"hh\:mm\ tt";
                txtStartTime.Mask = @"hh\:mm\ tt";

                txtEndTime.MaskType = MaskType.DateTimeAdvancingCaret;
                txtEndTime.DisplayFormatString = @"hh\:mm\ tt";
                txtEndTime.Mask = @"hh\:mm\ tt";
                txtStartTime.Text = @"02:10 PM";
                txtEndTime.Text = @"08:00 PM";
            }
        }

        /// <summary>
        /// Builds the user-defined fields tab for objUser: each definition row takes the next
        /// control slot (1, 2, 3, ...), gets its label, and shows one editor chosen by FIELD_TYPE,
        /// filled with the user's stored value. _lstrField is rebuilt with one entry per field of a
        /// known type, in definition order. Any exception is caught and logged, so a failure leaves
        /// the tab only partly filled.
        /// </summary>
        void Load_UserDefined()
        {
            int i = 1;
            _lstrField = new List<string>();
            try
            {
                // Hides and clears all ten slots first, so editors left over from a previously
                // shown user are not left visible when this user has fewer fields.
                UDThului_Status();
                dXTabItem10.Visibility = Visibility.Visible;
                using (DataTable dtUserDefined = clsSQL.User_GetUserDefined())
                {
                    if (dtUserDefined != null && dtUserDefined.Rows.Count > 0)
                    {
                        string sFieldName = string.Empty;
                        // Builds the column list for User_GetOthers by prefixing each field name
                        // with "UD_"; for fields Dept and Grade the loop gives "UD_Dept, UD_Grade,
                        // ", and the Remove call below trims the trailing ", ".
                        for (int j = 0; j < dtUserDefined.Rows.Count; j++)
                            sFieldName += "UD_" + dtUserDefined.Rows[j][UserDefinedStore.FIELD_NAME]?.ToString() + ", ";
                        if (sFieldName.Length > 0)
                            sFieldName = sFieldName.Remove(sFieldName.Length - 2, 2);
                        using (DataTable dtUser = AppLib.Data.Function.User_GetOthers(objUser.sUserID, sFieldName))
                        {
                            foreach (DataRow dr in dtUserDefined.Rows)
                            {
                                TextBlock tblName = Get_Tbl(i);
                                tblName.Text = dr[UserDefinedStore.FIELD_NAME].ToString();
                                // Reads only the first row of the result, so the query is expected
                                // to return the row for this user; if it returns no rows the index
                                // throws and the catch below logs it.
                                string value = dtUser.Rows[0]["UD_" + dr[UserDefinedStore.FIELD_NAME].ToString()].ToString();
                                // FIELD_TYPE 0 is free text, 1 a pick list, 2 a checkbox and 3 a
                                // date; any other value shows no editor and adds nothing to
                                // _lstrField, but the slot counter still advances.
                                switch (Convert.ToInt32(dr[UserDefinedStore.FIELD_TYPE]))
                                {
                                    case 0:
                                        TextEdit tb = Get_Txt(i);
                                        tb.Visibility = Visibility.Visible;
                                        tb.Text = value;
                                        _lstrField.Add(value);
                                        break;
                                    case 1:
                                        // For a pick list, FIELD_VALUE holds the options separated
                                        // by ';', and each option's zero-based position becomes
                                        // its value. The stored user value is that position, so
                                        // "Red;Green;Blue" with a stored "1" selects Green and
                                        // adds "Green" to _lstrField. An empty stored value adds
                                        // "" and clears the selection.
                                        string[] drSelection = null;
                                        List<AppLib.model.Combo> lst = new List<AppLib.model.Combo>();
                                        int ii = 0;
                                        if (dr[UserDefinedStore.FIELD_VALUE].ToString() != "")
                                        {
                                            drSelection = dr[UserDefinedStore.FIELD_VALUE].ToString().Split(';');
                                            foreach (string str in drSelection)
                                            {
                                                lst.Add(new AppLib.model.Combo { sDisplay = str, iValue = ii });
                                                ii++;
                                            }
                                        }
                                        ComboBoxEdit cbo = Get_Cbo(i);
                                        cbo.Visibility = Visibility.Visible;
                                        cbo.ItemsSource = lst;
                                        cbo.DisplayMember = "sDisplay";
                                        cbo.ValueMember = "iValue";
                                        if (drSelection != null && drSelection.Length > 0 && value != "")
                                            _lstrField.Add(drSelection[clsCommon.ToInt(value)]);
                                        else
                                            _lstrField.Add(value);
                                        if (value != "")
                                            cbo.EditValue = Convert.ToInt32(value);
                                        else
                                            cbo.EditValue = null;
                                        break;
                                    case 2:
                                        CheckEdit chk = Get_Chk(i);
                                        chk.Visibility = Visibility.Visible;
                                        _lstrField.Add(value);
                                        // Only the exact text "True" checks the box; any other
                                        // stored text, including an empty one, leaves it
                                        // unchecked.
                                        chk.IsChecked = value == "True";
                                        break;
                                    case 3:
                                        FarsiDateControl dat = Get_Dat(i);
                                        dat.Visibility = Visibility.Visible;
                                        _lstrField.Add(value);
                                        // An empty stored value shows a blank date rather than
                                        // being converted.
                                        if (value != "")
                                            dat.DisplayDate(clsCommon.ToDateTime(value));
                                        else
                                            dat.DisplayDate_Empty();
                                        break;
                                }
                                i++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "LoadInitAlternativeForm", "apStaff_DoubleClick", ex.ToString());
            }
        }

        /// <summary>
        /// Maps a one-based slot number to the matching label; Get_Txt, Get_Cbo, Get_Chk and
        /// Get_Dat below follow the same pattern for their editor types. Any number outside 1 to 10
        /// falls back to slot 1, so an eleventh definition row would reuse the first slot's
        /// controls.
        /// </summary>
        TextBlock Get_Tbl(int position)
        {
            switch (position)
            {
                case 1: return tbl1;
                case 2: return tbl2;
                case 3: return tbl3;
                case 4: return tbl4;
                case 5: return tbl5;
                case 6: return tbl6;
                case 7: return tbl7;
                case 8: return tbl8;
                case 9: return tbl9;
                case 10: return tbl10;
                default: return tbl1;
            }
        }
        TextEdit Get_Txt(int position)
        {
            switch (position)
            {
                case 1: return txt1;
                case 2: return txt2;
                case 3: return txt3;
                case 4: return txt4;
                case 5: return txt5;
                case 6: return txt6;
                case 7: return txt7;
                case 8: return txt8;
                case 9: return txt9;
                case 10: return txt10;
                default: return txt1;
            }
        }
        ComboBoxEdit Get_Cbo(int position)
        {
            switch (position)
            {
                case 1: return cbo1;
                case 2: return cbo2;
                case 3: return cbo3;
                case 4: return cbo4;
                case 5: return cbo5;
                case 6: return cbo6;
                case 7: return cbo7;
                case 8: return cbo8;
                case 9: return cbo9;
                case 10: return cbo10;
                default: return cbo1;
            }
        }
        CheckEdit Get_Chk(int position)
        {
            switch (position)
            {
                case 1: return chk1;
                case 2: return chk2;
                case 3: return chk3;
                case 4: return chk4;
                case 5: return chk5;
                case 6: return chk6;
                case 7: return chk7;
                case 8: return chk8;
                case 9: return chk9;
                case 10: return chk10;
                default: return chk1;
            }
        }
        FarsiDateControl Get_Dat(int position)
        {
            switch (position)
            {
                case 1: return dat1;
                case 2: return dat2;
                case 3: return dat3;
                case 4: return dat4;
                case 5: return dat5;
                case 6: return dat6;
                case 7: return dat7;
                case 8: return dat8;
                case 9: return dat9;
                case 10: return dat10;
                default: return dat1;
            }
        }

        void Set_Precision(TextEdit txt, int iPrecision)
        {
        }

        /// <summary>
        /// Resets every slot to empty: labels are cleared and all four editor kinds are hidden.
        /// Hidden, unlike Collapsed, keeps each control's layout space, so the slot grid keeps its
        /// shape. Date controls are also set to IgnoreBlank before any of them is filled.
        /// </summary>
        void UDThului_Status()
        {
            tbl1.Text = string.Empty;
            tbl2.Text = string.Empty;
            tbl3.Text = string.Empty;
            tbl4.Text = string.Empty;
            tbl5.Text = string.Empty;
            tbl6.Text = string.Empty;
            tbl7.Text = string.Empty;
            tbl8.Text = string.Empty;
            tbl9.Text = string.Empty;
            tbl10.Text = string.Empty;

            txt1.Visibility = Visibility.Hidden;
            txt2.Visibility = Visibility.Hidden;
            txt3.Visibility = Visibility.Hidden;
            txt4.Visibility = Visibility.Hidden;
            txt5.Visibility = Visibility.Hidden;
            txt6.Visibility = Visibility.Hidden;
            txt7.Visibility = Visibility.Hidden;
            txt8.Visibility = Visibility.Hidden;
            txt9.Visibility = Visibility.Hidden;
            txt10.Visibility = Visibility.Hidden;

            cbo1.Visibility = Visibility.Hidden;
            cbo2.Visibility = Visibility.Hidden;
            cbo3.Visibility = Visibility.Hidden;
            cbo4.Visibility = Visibility.Hidden;
            cbo5.Visibility = Visibility.Hidden;
            cbo6.Visibility = Visibility.Hidden;
            cbo7.Visibility = Visibility.Hidden;
            cbo8.Visibility = Visibility.Hidden;
            cbo9.Visibility = Visibility.Hidden;
            cbo10.Visibility = Visibility.Hidden;

            chk1.Visibility = Visibility.Hidden;
            chk2.Visibility = Visibility.Hidden;
            chk3.Visibility = Visibility.Hidden;
            chk4.Visibility = Visibility.Hidden;
            chk5.Visibility = Visibility.Hidden;
            chk6.Visibility = Visibility.Hidden;
            chk7.Visibility = Visibility.Hidden;
            chk8.Visibility = Visibility.Hidden;
            chk9.Visibility = Visibility.Hidden;
            chk10.Visibility = Visibility.Hidden;

            dat1.Visibility = Visibility.Hidden;
            dat2.Visibility = Visibility.Hidden;
            dat3.Visibility = Visibility.Hidden;
            dat4.Visibility = Visibility.Hidden;
            dat5.Visibility = Visibility.Hidden;
            dat6.Visibility = Visibility.Hidden;
            dat7.Visibility = Visibility.Hidden;
            dat8.Visibility = Visibility.Hidden;
            dat9.Visibility = Visibility.Hidden;
            dat10.Visibility = Visibility.Hidden;

            dat1.IgnoreBlank = true;
            dat2.IgnoreBlank = true;
            dat3.IgnoreBlank = true;
            dat4.IgnoreBlank = true;
            dat5.IgnoreBlank = true;
            dat6.IgnoreBlank = true;
            dat7.IgnoreBlank = true;
            dat8.IgnoreBlank = true;
            dat9.IgnoreBlank = true;
            dat10.IgnoreBlank = true;
        }

        /// <summary>
        /// Builds the new row style on top of the current one, so its existing setters are kept and
        /// only the height is replaced. The height is the requested value minus 0.6, so 30 gives
        /// rows 29.4 units high.
        /// </summary>
        void SetupRowHeight(double rowHeight)
        {
            var rowStyle = new Style(typeof(RowControl), tableViewSche.RowStyle);
            rowStyle.Setters.Add(new Setter(HeightProperty, rowHeight - 0.6));
            tableViewSche.RowStyle = rowStyle;
        }
        /// <summary>
        /// Fills the attendance pickers. All three schedule combos share one list, with each item
        /// labelled "in - out" from the schedule's times. The day-type combo gets four fixed
        /// entries in workday, rest day, off day, holiday order, and the leave-type combo is bound
        /// to the full leave-type list by name and code.
        /// </summary>
        protected void PopulateTimeAttendanceComboBox()
        {
            List<AppLib.model.Schedule> lstSchedule = new List<AppLib.model.Schedule>();

            using (DataTable dtSchedule = clsSQL.Schedule_Get())
            {
                // With no schedules the combos still receive the empty list, so earlier items do
                // not remain.
                if (dtSchedule != null && dtSchedule.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtSchedule.Rows)
                    {
                        lstSchedule.Add(new AppLib.model.Schedule { iSchedule = clsCommon.ToInt(dr[ScheduleStore.COL_SCHEDULE]), sSchedule = dr[ScheduleStore.COL_INTIME].ToString() + " - " + dr[ScheduleStore.COL_OUTTIME].ToString(), bIsChecked = false });

                    }
                }
                cboAttendanceSchedule1.ItemsSource = lstSchedule;
                cboAttendanceSchedule1.DisplayMember = AppLib.model.ScheduleStore.COL_SCHEDULE;
                cboAttendanceSchedule1.ValueMember = AppLib.model.ScheduleStore.COL_SCHEDULE;

                cboAttendanceSchedule2.ItemsSource = lstSchedule;
                cboAttendanceSchedule2.DisplayMember = AppLib.model.ScheduleStore.COL_SCHEDULE;
                cboAttendanceSchedule2.ValueMember = AppLib.model.ScheduleStore.COL_SCHEDULE;

                cboAttendanceSchedule3.ItemsSource = lstSchedule;
                cboAttendanceSchedule3.DisplayMember = AppLib.model.ScheduleStore.COL_SCHEDULE;
                cboAttendanceSchedule3.ValueMember = AppLib.model.ScheduleStore.COL_SCHEDULE;
            }

            cboAttendanceDaytype.Items.Clear();
            cboAttendanceDaytype.Items.Add(MainWindow.gContentWorkday);
            cboAttendanceDaytype.Items.Add(MainWindow.gContentRestday);
            cboAttendanceDaytype.Items.Add(MainWindow.gContentOffday);
            cboAttendanceDaytype.Items.Add(MainWindow.gContentHoliday);

            // Items is cleared before ItemsSource is set, since a WPF ItemsControl cannot take an
            // ItemsSource while it still holds items added directly.
            cboAttendanceLeaveType.Items.Clear();

            cboAttendanceLeaveType.ItemsSource = clsFuncs.List_GetAllLeaveType();
            cboAttendanceLeaveType.DisplayMember = nameof(AppLib.model.LeaveType.sLeaveTypeName);
            cboAttendanceLeaveType.ValueMember = nameof(AppLib.model.LeaveType.iLeaveTypeCode);
        }
        /// <summary>
        /// Updates the month arrows for iMonth and stores it as the current selection. Both arrows
        /// are enabled first; 12 then disables next and 1 disables previous. For 0 or 13 it returns
        /// false without storing, and both arrows stay enabled. Any other value, for example 5, is
        /// stored and returns true.
        /// </summary>
        bool MonthSelection(int iMonth)
        {
            try
            {
                imgPreviousMonth.IsEnabled = true;
                imgNextMonth.IsEnabled = true;

                if (iMonth == 12) { imgNextMonth.IsEnabled = false; }
                else if (iMonth == 1) { imgPreviousMonth.IsEnabled = false; }
                else if (iMonth == 13 || iMonth == 0) { return false; }

                _iCurrentDateSelection = iMonth;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Picks the preset in cboDate that matches the dates in datStart and datEnd. Each preset's
        /// range is computed fresh from the current date, and the first exact match in order Today,
        /// current month, this week, last week, last month, next month, yesterday, this year wins.
        /// If none matches, LoadCustomDateRange handles the range.
        /// </summary>
        protected void LoadSelectedDateComboBox()
        {
            DateTime dtDate;
            DateTime dtTo;
            DateTime dtDateLastMonth;
            DateTime dtToLastMonth;
            DateTime dtDateCurMonth;
            DateTime dtToCurMonth;
            DateTime dtDateNextMonth;
            DateTime dtToNextMonth;
            DateTime dtDateThisYear;
            DateTime dtToThisYear;
            DateTime dtDateThisWeek;
            DateTime dtToThisWeek;
            DateTime dtDateLastWeek;
            DateTime dtToLastWeek;
            DateTime dtDateYesterday;
            DateTime dtToYesterday;

            // These values are all replaced below. They are needed only because a variable passed
            // by ref must be definitely assigned before the call.
            dtDate = dtDateCurMonth = dtDateLastMonth = dtDateNextMonth =
            dtDateThisWeek = dtDateLastWeek = dtDateYesterday = dtDateThisYear = DateTime.Now;

            dtTo = dtToCurMonth = dtToLastMonth = dtToNextMonth =
            dtToThisWeek = dtToLastWeek = dtToYesterday = dtToThisYear = DateTime.Now;

            // Today is compared with midnight values, so the Today preset is chosen only when both
            // pickers hold today's date with a zero time.
            dtDate = DateTime.Today;
            dtTo = DateTime.Today;

            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.ThisMonth, ref dtDateCurMonth, ref dtToCurMonth);
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.LastMonth, ref dtDateLastMonth, ref dtToLastMonth);
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.NextMonth, ref dtDateNextMonth, ref dtToNextMonth);
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.ThisWeek, ref dtDateThisWeek, ref dtToThisWeek);
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.LastWeek, ref dtDateLastWeek, ref dtToLastWeek);
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.Yesterday, ref dtDateYesterday, ref dtToYesterday);
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.ThisYear, ref dtDateThisYear, ref dtToThisYear);

            if (datStart.DateTime == dtDate && datEnd.DateTime == dtTo)
                cboDate.SelectedIndex = (int)CommonRange.Today;
            else if (datStart.DateTime == dtDateCurMonth && datEnd.DateTime == dtToCurMonth)
                cboDate.SelectedIndex = (int)CommonRange.CurrentMonth;
            else if (datStart.DateTime == dtDateThisWeek && datEnd.DateTime == dtToThisWeek)
                cboDate.SelectedIndex = (int)CommonRange.ThisWeek;
            else if (datStart.DateTime == dtDateLastWeek && datEnd.DateTime == dtToLastWeek)
                cboDate.SelectedIndex = (int)CommonRange.LastWeek;
            else if (datStart.DateTime == dtDateLastMonth && datEnd.DateTime == dtToLastMonth)
                cboDate.SelectedIndex = (int)CommonRange.LastMonth;
            else if (datStart.DateTime == dtDateNextMonth && datEnd.DateTime == dtToNextMonth)
                cboDate.SelectedIndex = (int)CommonRange.NextMonth;
            else if (datStart.DateTime == dtDateYesterday && datEnd.DateTime == dtToYesterday)
                cboDate.SelectedIndex = (int)CommonRange.Yesterday;
            else if (datStart.DateTime == dtDateThisYear && datEnd.DateTime == dtToThisYear)
                cboDate.SelectedIndex = (int)CommonRange.ThisYear;
            else
                LoadCustomDateRange();
        }
        #endregion




        /// <summary>
        /// Re-reads the pickers whenever the date range changes, so the preset combo follows dates
        /// typed by hand.
        /// </summary>
        void cboDateRange_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            LoadSelectedDateComboBox();
        }
        /// <summary>
        /// Writes the chosen preset's range into both pickers; the None index leaves them
        /// untouched. The preset is found by its text rather than its index. Today uses the current
        /// moment, the other presets take their range from GetDateSelection, and text that matches
        /// no case shows the current moment in both pickers.
        /// </summary>
        void cboDate_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DateTime FromDate = DateTime.Now;
            DateTime ToDate = DateTime.Now;
            DayOfWeek WeekStart = SystemSettings.FirstDayOfWeek;

            if (cboDate.SelectedIndex != (int)CommonRange.None)
            {
                switch (cboDate.EditValue.ToString())
                { 
                    case clsConst.TODAY:
                        FromDate = DateTime.Now; ToDate = DateTime.Now;
                        break;
                    case clsConst.THISMONTH:
                        AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.ThisMonth, ref FromDate, ref ToDate);
                        break;
                    case clsConst.LASTMONTH:
                        AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.LastMonth, ref FromDate, ref ToDate);
                        break;
                    case clsConst.NEXTMONTH:
                        AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.NextMonth, ref FromDate, ref ToDate);
                        break;
                    case clsConst.THISWEEK:
                        AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.ThisWeek, ref FromDate, ref ToDate);
                        break;
                    case clsConst.LASTWEEK:
                        AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.LastWeek, ref FromDate, ref ToDate);
                        break;
                    case clsConst.YESTERDAY:
                        AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.Yesterday, ref FromDate, ref ToDate);
                        break;
                    case clsConst.THISYEAR:
                        AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.ThisYear, ref FromDate, ref ToDate);
                        break;
                }
                datStart.DisplayDate(FromDate);
                datEnd.DisplayDate(ToDate);
            }
        }
        #region Button Event

        #region EDIT & SAVE & CANCEL BUTTON EVENT
        /// <summary>
        /// Returns early when MainWindow reports a server configuration change; otherwise it flips
        /// edit mode, calling DisabledController with the new state and copying it into
        /// SystemSettings.IsEditState. Clicking twice returns to the starting state.
        /// </summary>
        void btnEdit_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            if (bEdit)
            {
                DisabledController(false);
                bEdit = false;
                SystemSettings.IsEditState = false;

            }
            else
            {
                DisabledController(true);
                bEdit = true;
                SystemSettings.IsEditState = true;
            }
        }
        /// <summary>
        /// Flips edit mode like btnEdit_PreviewMouseDown, but does so before the
        /// server-configuration check, so the mode changes even when the method returns early. It
        /// then opens the general panel, through ShowPanel when sExpandGeneralState is "Minus" and
        /// otherwise through ShowPanelByDoubleClick for the current user.
        /// </summary>
        void btnEditGeneral_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            if (bEdit)
            {
                DisabledController(false);
                bEdit = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                DisabledController(true);
                bEdit = true;
                SystemSettings.IsEditState = true;
            }
            if (MainWindow.IsServerConfigurationChange()) return;

            if (sExpandGeneralState == "Minus")
            {
                ShowPanel();
            }
            else
            {
                ShowPanelByDoubleClick(objUser.sUserID);
            }
        }

        #endregion
        #endregion
    }
}

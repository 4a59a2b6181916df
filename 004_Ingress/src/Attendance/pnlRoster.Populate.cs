/*
 * Fills the roster panel's captions, editors and grids, and switches the panel between view mode
 * and edit mode. PopulateMultilingual sets the captions from translated text. PopulateUI
 * configures the overtime editors and chooses which user columns show. Populate_Roster rebuilds
 * the day-total table on a background worker and hands grid updates back to the UI thread through
 * the Dispatcher. EnabledController flips the shared isEditState flag, which is mirrored in
 * SystemSettings.IsEditState, and calls Roster_EnableDisableController to lock or unlock the
 * editors and to swap the Edit button for Apply and Cancel. ShowLoadingUI shows a progress bar
 * while the worker runs.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Attendance
{
    public partial class pnlRoster : UserControl
    {
        /// <summary>
        /// Sets the panel's captions by passing each English text to clsFuncs.PopulateMultilangual
        /// and using its result.
        /// </summary>
        public void PopulateMultilingual()
        {
            // This caption belongs to MainWindow.gLayoutPanel, which is shared, so showing this
            // panel also renames a panel owned by MainWindow.
            MainWindow.gLayoutPanel.Caption = clsFuncs.PopulateMultilangual("Command");
            groupBox1.Header = clsFuncs.PopulateMultilangual("General Settings");
            tblRosterID.Text = clsFuncs.PopulateMultilangual("Roster ID");
            tblName.Text = clsFuncs.PopulateMultilangual("Name");
            tblRoster.Text = clsFuncs.PopulateMultilangual("Roster");
            tblDesc.Text = clsFuncs.PopulateMultilangual("Description");
            tblchkHoliday.Text = clsFuncs.PopulateMultilangual("Show Holiday");

            // The four day-type buttons take their text from MainWindow's gContent values rather
            // than from the translator. In WPF content an underscore marks the next character as
            // the access key, so " (_1)" displays as "(1)" with 1 as the key.
            Workday.Content = MainWindow.gContentWorkday + " (_1)";
            Restday.Content = MainWindow.gContentRestday + " (_2)";
            Offday.Content = MainWindow.gContentOffday + " (_3)";
            Holiday.Content = MainWindow.gContentHoliday + " (_4)";
            Schedule.Content = clsFuncs.PopulateMultilangual("&Schedule") + " (S)";
            LeaveType.Content = clsFuncs.PopulateMultilangual("&Leave Type") + " (L)";

            // The pipe-separated key is translated first, and any pipe in the result then becomes
            // a slash, so an untranslated "Roster | User" displays as "Roster / User".
            dXTabItem1.Header = clsFuncs.PopulateMultilangual("Roster | User").Replace("|", "/");
            dXTabItem2.Header = clsFuncs.PopulateMultilangual("Roster | Daily Plan").Replace("|", "/");

            tblOvertime.Text = clsFuncs.PopulateMultilangual("OverTime :");
            tblDiffOT.Text = clsFuncs.PopulateMultilangual("Diff OT :");
            tblDailyTotals.Text = clsFuncs.PopulateMultilangual("Comp Working Hrs Under Daily Totals :");
            tblAutoCalcOT.Text = clsFuncs.PopulateMultilangual("Auto Computation OT :");
            tbl7thDayOT.Text = clsFuncs.PopulateMultilangual("7th Day OT :");
            tblOpenSche.Text = clsFuncs.PopulateMultilangual("Auto Menu Schedule :");

            grcMonth.Header = clsFuncs.PopulateMultilangual("Month Calendar");
            btnAdd1.Content = clsFuncs.PopulateMultilangual("Add / Remove");
            grcNo1.Header = clsFuncs.PopulateMultilangual("No");
            grcUserID.Header = clsFuncs.PopulateMultilangual("User ID");
            grcEmployeeID.Header = clsFuncs.PopulateMultilangual("Employee ID");
            grcName.Header = clsFuncs.PopulateMultilangual("Name");
            grcLastName.Header = clsFuncs.PopulateMultilangual("Last Name");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("Department");
            btnAuto.Content = clsFuncs.PopulateMultilangual("Auto Generate");
            btnDefault.Content = clsFuncs.PopulateMultilangual("Load Preset");
            btnImport.Content = clsFuncs.PopulateMultilangual("Import");
            btnEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            btnApply.Content = clsFuncs.PopulateMultilangual("Apply");
        }

        /// <summary>
        /// Exceptions are logged and not rethrown, so a failure part-way leaves the later settings
        /// unapplied.
        /// </summary>
        public void PopulateUI()
        {
            try
            {
                // Each overtime combo box gets the result of its own List_GetOvertime call and
                // binds the Clock property for both display and value.
                cboOvertime.ItemsSource = clsFuncs.List_GetOvertime();
                cboOvertime.DisplayMember = "Clock";
                cboOvertime.ValueMember = "Clock";
                cboDiffOT.ItemsSource = clsFuncs.List_GetOvertime();
                cboDiffOT.DisplayMember = "Clock";
                cboDiffOT.ValueMember = "Clock";
                txtOvertime.MaskType = DevExpress.Xpf.Editors.MaskType.RegEx;
                // With the Decimal hour format the mask accepts 24-hour times with hours 00–23,
                // such as 17:30:00. Otherwise it accepts 12-hour times with hours 00–12, followed
                // by a space and one of the four listed suffixes, such as 05:30:00 PM.
                txtOvertime.Mask = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? "(0[0-9]|1[0-9]|2[0-3]):([0-5][0-9]):([0-5][0-9])" : "(0[0-9]|1[0-2]):[0-5][0-9]:[0-5][0-9] (AM|PM|An|Sh)";
                txtOvertime.MaskUseAsDisplayFormat = true;
                txtOvertime.MaskAutoComplete = DevExpress.Xpf.Editors.AutoCompleteType.Optimistic;
                // txtDiffOT gets the same mask rules as txtOvertime, so both editors accept the
                // same time format.
                txtDiffOT.MaskType = DevExpress.Xpf.Editors.MaskType.RegEx;
                txtDiffOT.Mask = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? "(0[0-9]|1[0-9]|2[0-3]):([0-5][0-9]):([0-5][0-9])" : "(0[0-9]|1[0-2]):[0-5][0-9]:[0-5][0-9] (AM|PM|An|Sh)";
                txtDiffOT.MaskUseAsDisplayFormat = true;
                txtDiffOT.MaskAutoComplete = DevExpress.Xpf.Editors.AutoCompleteType.Optimistic;

                // Today's day and month are joined with whatever text cboYear holds, which gives
                // dd-MM-yyyy when the box holds a four-digit year; an empty box yields only
                // "dd-MM-".
                sCurrentDate = DateTime.Now.ToString("dd-MM-") + cboYear.Text;

                // The overtime editors and all four checkboxes are made visible on every call,
                // whatever their earlier state.
                tblOvertime.Visibility = Visibility.Visible;
                tblSymbol.Visibility = Visibility.Visible;
                txtOvertime.Visibility = Visibility.Visible;
                cboOvertime.Visibility = Visibility.Visible;
                tblDiffOT.Visibility = Visibility.Visible;
                tblSymbol_2.Visibility = Visibility.Visible;
                txtDiffOT.Visibility = Visibility.Visible;
                cboDiffOT.Visibility = Visibility.Visible;
                chkDailyTotals.Visibility = Visibility.Visible;
                chkAutoCalcOT.Visibility = Visibility.Visible;
                chk7thDayOT.Visibility = Visibility.Visible;
                chkHoliday.Visibility = Visibility.Visible;

                // All six columns are hidden and then shown again, leaving No, Name, Last Name and
                // Department visible plus exactly one of the two ID columns.
                grcNo1.Visible = false;
                grcUserID.Visible = false;
                grcEmployeeID.Visible = false;
                grcName.Visible = false;
                grcLastName.Visible = false;
                grcDepartment.Visible = false;

                grcDepartment.Visible = true;
                grcLastName.Visible = true;
                grcName.Visible = true;
                // Employee ID shows when SystemUserIDMode is EmployeeID, and User ID shows for any
                // other mode, so exactly one ID column is visible.
                grcEmployeeID.Visible = (SystemSettings.SystemUserIDMode == SystemUserIDMode.EmployeeID) ? true : false;
                grcUserID.Visible = (SystemSettings.SystemUserIDMode == SystemUserIDMode.EmployeeID) ? false : true;
                grcNo1.Visible = true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlRoaster", "PopulateUI", ex.ToString());
            }
        }

        /// <summary>
        /// Loads the day totals into gridControl1 on a background worker, so the call returns
        /// before the data arrives.
        /// </summary>
        private void Populate_Roster()
        {
            // Both total tables are recreated on every call, so rows from an earlier load never
            // carry over; dtHolidayTotals gets its columns here but no rows.
            dtDayTotals = new DataTable();
            dtDayTotals.Columns.Add("Types");
            dtDayTotals.Columns.Add("Total");

            dtHolidayTotals = new DataTable();
            dtHolidayTotals.Columns.Add("Types");
            dtHolidayTotals.Columns.Add("Remarks");
            dtHolidayTotals.Columns.Add("Total");

            DateTime dTimeStart = DateTime.Now;
            DateTime dTimeEnd = DateTime.Now;

            bool isLeapYear = false;

            DataTable dTableBackUp = new DataTable();
            DataTable dtRoster = new DataTable();
            bool isShowAutoSchedule = false;
            bool isShowHoliday = false;

            // IsChecked is a nullable bool and only an explicit false clears the flag, so an
            // indeterminate (null) checkbox counts as showing holidays.
            if (chkHoliday.IsChecked == false)
                isShowHoliday = false;
            else
                isShowHoliday = true;

            try
            {
                // The grid is cleared and the loading state shown on the UI thread before the
                // worker starts; RunWorkerCompleted undoes the loading state.
                gridControl1.ItemsSource = null;
                gridControl1.ShowLoadingPanel = true;
                ShowLoadingUI(true);
                using (System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker())
                {
                    worker.DoWork += delegate
                    {
                        // mode records which query step is running so the error log can name it;
                        // for example, a failure in the second call is logged as
                        // "Roster_Populate(102)".
                        int mode = 0;
                        int dRet = 0;
                        System.Threading.Thread.Sleep(100);
                        try
                        {
                            DataTable dt = new DataTable();
                            dt.Columns.Add("Type");
                            dt.Columns.Add("Day");
                            DataRow dr1 = dt.NewRow();

                            mode = 101;
                            // Each step calls usp_Roster through GetValue with a "return"
                            // parameter and continues only when the result equals 1. Any other
                            // result returns from DoWork; if the first step fails, nothing is
                            // bound and the grid stays empty.
                            List<AppParameter> pList = new List<AppParameter>();
                            pList.Add(new AppParameter("seluserid", RosterService.selRosterUserId, AppParameter.ParameterType.TInteger));
                            pList.Add(new AppParameter("return", dRet, AppParameter.ParameterType.TReturnValue));
                            var r1 = clsAppDBHandler.GetDBHandler().GetValue(AppEnum.StoreProcedure.usp_Roster, pList, "return");
                            if (r1.Equals(1))
                            {
                                dr1 = dtDayTotals.NewRow();
                                dr1["Types"] = MainWindow.gContentWorkday;
                                // "{0:0 days}" is a custom numeric format, so a value of 5 renders
                                // as "5 days".
                                dr1["Total"] = string.Format("{0:0 days}", dRet);
                                dtDayTotals.Rows.Add(dr1);
                            }
                            else
                            {
                                return;
                            }

                            mode = 102;
                            List<AppParameter> pList2 = new List<AppParameter>();
                            pList2.Add(new AppParameter("seluserid", RosterService.selRosterUserId, AppParameter.ParameterType.TInteger));
                            pList2.Add(new AppParameter("return", dRet, AppParameter.ParameterType.TReturnValue));
                            var r2 = clsAppDBHandler.GetDBHandler().GetValue(AppEnum.StoreProcedure.usp_Roster, pList2, "return");
                            if (r2.Equals(1))
                            {
                                dr1 = dtDayTotals.NewRow();
                                dr1["Types"] = MainWindow.gContentOffday;
                                dr1["Total"] = string.Format("{0:0 days}", dRet);
                                dtDayTotals.Rows.Add(dr1);

                                // DoWork runs off the UI thread, so binding the grid and fitting
                                // its columns are queued to the Dispatcher; dtDayTotals is bound
                                // only after both of its rows are added.
                                Dispatcher.BeginInvoke((Action)(() => gridControl1.ItemsSource = dtDayTotals));
                                Dispatcher.BeginInvoke((Action)(() => tableView1.BestFitColumns()));

                                mode = 103;
                                List<AppParameter> pList3 = new List<AppParameter>();
                                pList3.Add(new AppParameter("selrosterid", RosterService.selRosterId, AppParameter.ParameterType.TInteger));
                                pList3.Add(new AppParameter("return", dRet, AppParameter.ParameterType.TReturnValue));
                                var r3 = clsAppDBHandler.GetDBHandler().GetValue(AppEnum.StoreProcedure.usp_Roster, pList3, "return");
                            }
                            else
                            {
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions are caught inside DoWork, so RunWorkerCompleted still
                            // fires normally and the grid keeps whatever was bound before the
                            // failure.
                            clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlRoaster", "Roster_Populate(" + mode.ToString() + ")", ex.ToString());
                        }
                    };
                    // RunWorkerCompleted runs on the thread that called RunWorkerAsync, which is
                    // the UI thread here, so ShowLoadingUI is called directly while the grid
                    // changes still go through the Dispatcher.
                    worker.RunWorkerCompleted += delegate
                    {
                        Dispatcher.BeginInvoke((Action)(() => gridControl1.ShowLoadingPanel = false));
                        // Columns are fitted again after completion, which covers the case where
                        // DoWork stopped before its own fit was queued.
                        Dispatcher.BeginInvoke((Action)(() => tableView1.BestFitColumns()));
                        ShowLoadingUI(false);
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlRoaster", "Roster_Populate", ex.ToString());
            }
        }

        /// <summary>
        /// Loads the users of the given roster into dtRosterUsers and gridControl2, then clears the
        /// selection so no row chosen for the previous roster stays selected. Errors are logged and
        /// swallowed.
        /// </summary>
        private void Roster_PopulateRosterUser(int pRosterID)
        {
            try
            {
                dtRosterUsers = Roster_GetUserDisplay(pRosterID);
                gridControl2.ItemsSource = dtRosterUsers;
                gridControl2.UnselectAll();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlRoaster", "Roster_PopulateRosterUser", ex.ToString());
            }
        }

        /// <summary>
        /// Toggles the mode. When isEditState is true the controls are locked and the flag cleared;
        /// otherwise they are unlocked and the flag set, so two calls return to the starting mode.
        /// SystemSettings.IsEditState is set to the same value each time.
        /// </summary>
        public void EnabledController()
        {
            if (isEditState)
            {
                Roster_EnableDisableController(false);
                isEditState = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                Roster_EnableDisableController(true);
                isEditState = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// A pEnabled value of true means edit mode: the editors unlock and Apply and Cancel
        /// replace Edit.
        /// </summary>
        private void Roster_EnableDisableController(Boolean pEnabled)
        {
            txtRosterID.IsEnabled = pEnabled;
            txtName.IsEnabled = pEnabled;
            txtDesc.IsEnabled = pEnabled;
            // Add / Remove is enabled only in edit mode and only when the user holds the
            // RosterAddUser privilege; without that privilege it stays disabled in both modes.
            btnAdd1.IsEnabled = (UserPrivilege.Attendance.RosterAddUser) ? pEnabled : false;
            // The overtime editors and checkboxes are not disabled. Instead they ignore mouse
            // input and are skipped by Tab, so they keep their normal look while locked.
            txtOvertime.IsHitTestVisible = pEnabled;
            cboOvertime.IsHitTestVisible = pEnabled;
            txtDiffOT.IsHitTestVisible = pEnabled;
            cboDiffOT.IsHitTestVisible = pEnabled;
            chkDailyTotals.IsHitTestVisible = pEnabled;
            chkAutoCalcOT.IsHitTestVisible = pEnabled;
            chk7thDayOT.IsHitTestVisible = pEnabled;
            txtOvertime.IsTabStop = pEnabled;
            cboOvertime.IsTabStop = pEnabled;
            txtDiffOT.IsTabStop = pEnabled;
            cboDiffOT.IsTabStop = pEnabled;
            chkDailyTotals.IsTabStop = pEnabled;
            chkAutoCalcOT.IsTabStop = pEnabled;
            chk7thDayOT.IsTabStop = pEnabled;
            // Year and Show Holiday work the other way round: they are usable only outside edit
            // mode, so the displayed year and holiday view can't change during an edit.
            cboYear.IsEnabled = !pEnabled;
            cboYear.IsTabStop = !pEnabled;
            chkHoliday.IsEnabled = !pEnabled;
            chkHoliday.IsTabStop = !pEnabled;
            tableView1.IsRowCellMenuEnabled = pEnabled;

            if ((pEnabled == true))
            {
                // In edit mode, Auto Generate, Load Preset and Import appear only when
                // AttendanceManagement.SelectedIndex1 is 0; for any other index they stay hidden
                // while Apply and Cancel show.
                btnAuto.Visibility = AttendanceManagement.SelectedIndex1 == 0 ? Visibility.Visible : Visibility.Hidden;
                btnDefault.Visibility = AttendanceManagement.SelectedIndex1 == 0 ? Visibility.Visible : Visibility.Hidden;
                btnImport.Visibility = AttendanceManagement.SelectedIndex1 == 0 ? Visibility.Visible : Visibility.Hidden;
                btnEdit.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                btnAuto.Visibility = Visibility.Hidden;
                btnDefault.Visibility = Visibility.Hidden;
                btnImport.Visibility = Visibility.Hidden;
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The progress bar shows while busy. The chained assignment gives Auto Generate, Load
        /// Preset and Import the same visibility, visible whenever not busy, which replaces
        /// whatever Roster_EnableDisableController last set for them.
        /// </summary>
        private void ShowLoadingUI(Boolean pIsBusy)
        {
            barProgress.Visibility = pIsBusy ? Visibility.Visible : Visibility.Hidden;
            btnAuto.Visibility = btnDefault.Visibility = btnImport.Visibility = !pIsBusy ? Visibility.Visible : Visibility.Hidden;
        }
    }
}

/*
 * Sets up the roster shift panel's view: it fills captions from multilingual text codes, chooses
 * which employee grid columns show, loads the shift and roster person grids, and switches controls
 * between viewing and editing. EnabledController flips isEditMode and SystemSettings.IsEditState
 * together, then has EnableEdit enable the entry fields and lock the year and holiday selectors
 * while editing. ListRosterShiftWithFillter resets the holiday and leave day tables, then loads
 * the shift grid on a BackgroundWorker. ControlShiftMode swaps the progress bar with the auto,
 * default and import buttons while that load is running. ListRosterPerson binds the person grid
 * and then resets its columns through ControlEmployeeColumn.
 */
using System;
using AppLib;
using AppLib.lib;
using System.Data;
using System.Windows;
using Newtonsoft.Json;
using AppLib.IngressLib;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    #region >>> Partial Class pnlRosterShift <<<

    public partial class pnlRosterShift : UserControl
    {
        #region >>> Procedure To Control <<<

        /// <summary>
        /// Each caption is looked up by code through clsFuncs.PopulateMultilangual, but the four
        /// day-type legend entries reuse MainWindow's shared content strings and only add their
        /// bracketed letter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ControlTranslation()
        {
            MainWindow.dxMain.Caption = clsFuncs.PopulateMultilangual("5002");
            groupBox1.Header = clsFuncs.PopulateMultilangual("5008");

            tblRosterID.Text = clsFuncs.PopulateMultilangual("5013");
            tblName.Text = clsFuncs.PopulateMultilangual("1068");
            tblRoster.Text = clsFuncs.PopulateMultilangual("5109");
            tblDesc.Text = clsFuncs.PopulateMultilangual("5019");
            tblchkHoliday.Text = clsFuncs.PopulateMultilangual("5024");

            dXTabItem1.Header = clsFuncs.PopulateMultilangual("5006") + " ";
            dXTabItem2.Header = clsFuncs.PopulateMultilangual("1688");
            Workday_1.Content = MainWindow.gContentWorkday + " : (W)";
            Restday_1.Content = MainWindow.gContentRestday + " : (R)";
            Offday_1.Content = MainWindow.gContentOffday + " : (O)";
            Holiday_1.Content = MainWindow.gContentHoliday + " : (H)";
            Schedule_1.Content = clsFuncs.PopulateMultilangual("1150") + " (S)";
            LeaveType_1.Content = clsFuncs.PopulateMultilangual("5009") + " (L)";

            btnAuto.Content = clsFuncs.PopulateMultilangual("1148");
            btnDefault.Content = clsFuncs.PopulateMultilangual("1149");
            btnImport.Content = clsFuncs.PopulateMultilangual("1153");

            grcMonth.Header = clsFuncs.PopulateMultilangual("1156");
            tblShiftDay.Text = clsFuncs.PopulateMultilangual("1157") + Environment.NewLine + clsFuncs.PopulateMultilangual("1158");
            rdbShift_1.Content = clsFuncs.PopulateMultilangual("1151") + " (1)";
            rdbShift_2.Content = clsFuncs.PopulateMultilangual("1152") + " (2)";
            rdbShift_3.Content = clsFuncs.PopulateMultilangual("1153") + " (3)";

            btnAdd1.Content = clsFuncs.PopulateMultilangual("5015");
            grcNo1.Header = clsFuncs.PopulateMultilangual("1137");
            grcUserID.Header = clsFuncs.PopulateMultilangual("2007");
            grcEmployeeID.Header = clsFuncs.PopulateMultilangual("1728");
            grcName.Header = clsFuncs.PopulateMultilangual("4093");
            grcLastName.Header = clsFuncs.PopulateMultilangual("1068");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("5020");

            btnEdit.Content = clsFuncs.PopulateMultilangual("1797");
            btnCancel.Content = clsFuncs.PopulateMultilangual("1705");
            btnApply.Content = clsFuncs.PopulateMultilangual("1789");
        }

        /// <summary>
        /// Clears sAutoScheduleMode, hides every employee column and then shows them again from
        /// department back to number. Failures are logged, not rethrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ControlEmployeeColumn()
        {
            try
            {
                sAutoScheduleMode = "";
                grcNo1.Visible = false;
                grcUserID.Visible = false;
                grcEmployeeID.Visible = false;
                grcName.Visible = false;
                grcLastName.Visible = false;
                grcDepartment.Visible = false;

                grcDepartment.Visible = true;
                grcLastName.Visible = true;
                grcName.Visible = true;
                // Exactly one ID column is shown. In EmployeeID mode the EmployeeID column is
                // visible and UserID is hidden; in any other mode it is the reverse.
                grcEmployeeID.Visible = SystemSettings.SystemUserIDMode == SystemUserIDMode.EmployeeID ? true : false;
                grcUserID.Visible = SystemSettings.SystemUserIDMode == SystemUserIDMode.EmployeeID ? false : true;
                grcNo1.Visible = true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ROSTER SHIFT", "ControlEmployeeColumn()", ex.ToString());
            }
        }

        #endregion

        #region >>> Procedure List <<<

        /// <summary>
        /// Starts the shift grid load without blocking the UI; the caught exceptions are only
        /// logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ListRosterShiftWithFillter()
        {
            // Both tables are rebuilt empty before the worker starts, so day entries from an
            // earlier load never carry over. Their columns have no type given and so default to
            // string; the leave table adds a Status column.
            dtHolidayDays = new DataTable();
            dtHolidayDays.Columns.Add("Day");
            dtHolidayDays.Columns.Add("Month");

            dtLeaveDays = new DataTable();
            dtLeaveDays.Columns.Add("Day");
            dtLeaveDays.Columns.Add("Month");
            dtLeaveDays.Columns.Add("Status");

            try
            {
                // Unbinding first leaves an empty grid with a loading panel.
                // ControlShiftMode(true) shows the progress bar and hides the auto, default and
                // import buttons.
                gridControl_Shift1.ItemsSource = null;
                gridControl_Shift1.ShowLoadingPanel = true;
                ControlShiftMode(true);

                // RunWorkerAsync returns at once: DoWork runs on a pool thread, and
                // RunWorkerCompleted is raised back on the UI thread's synchronization context,
                // because the worker is started from the UI.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += RosterShiftWorker_DoWork;
                    worker.RunWorkerCompleted += RosterShiftWorker_RunWorkerCompleted;
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ROSTER SHIFT", "ListRosterShiftWithFillter()", ex.ToString());
            }
        }

        /// <summary>
        /// isAssign is passed straight to RosterShift_GetUserDisplay. The result is kept in
        /// dtRosterUsers and bound to gridControl2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ListRosterPerson(int isAssign)
        {
            try
            {
                dtRosterUsers = RosterShift_GetUserDisplay(isAssign);
                gridControl2.ItemsSource = dtRosterUsers;
                // Clears any selection left over from the previous list, so a stale selection is
                // not applied to the new rows.
                gridControl2.UnselectAll();

                ControlEmployeeColumn();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ROSTER SHIFT", "ListRosterPerson()", ex.ToString());
            }
        }

        #endregion

        #region >>> Procedure More <<<

        /// <summary>
        /// Public toggle: each call flips the panel between view and edit mode. It keeps isEditMode
        /// and the shared SystemSettings.IsEditState in step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EnabledController()
        {
            if (isEditMode == true)
            {
                EnableEdit(false);
                isEditMode = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnableEdit(true);
                isEditMode = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Entry fields follow isEnabled, while the year combo and holiday checkbox take the
        /// opposite value. This means the year or holiday filter cannot change while a roster is
        /// being edited.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableEdit(Boolean isEnabled)
        {
            txtRosterID.IsEnabled = isEnabled;
            txtName.IsEnabled = isEnabled;
            txtDesc.IsEnabled = isEnabled;
            // Add user is enabled only when the RosterAddUser privilege is granted; without it the
            // button stays disabled even in edit mode.
            btnAdd1.IsEnabled = (UserPrivilege.Attendance.RosterAddUser == false) ? false : isEnabled;
            // sedShift is blocked through hit testing and tab stops instead of IsEnabled, so it
            // ignores mouse and keyboard without taking on the disabled look.
            sedShift.IsTabStop = isEnabled;
            sedShift.IsHitTestVisible = isEnabled;
            cboYear_1.IsEnabled = !isEnabled;
            cboYear_1.IsTabStop = !isEnabled;
            chkHoliday.IsEnabled = !isEnabled;
            chkHoliday.IsTabStop = !isEnabled;
            tableView_Shift1.IsRowCellMenuEnabled = isEnabled;

            if (isEnabled == true)
            {
                // Auto, default and import appear only when AttendanceManagement.SelectedIndex1 is
                // 0. Hidden, unlike Collapsed, keeps their layout space.
                btnAuto.Visibility = (AttendanceManagement.SelectedIndex1 == 0 ? Visibility.Visible : Visibility.Hidden);
                btnDefault.Visibility = (AttendanceManagement.SelectedIndex1 == 0 ? Visibility.Visible : Visibility.Hidden);
                btnImport.Visibility = (AttendanceManagement.SelectedIndex1 == 0 ? Visibility.Visible : Visibility.Hidden);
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
        /// For example, true shows barProgress and hides the three buttons; false hides the bar and
        /// shows all three, whatever the edit state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ControlShiftMode(Boolean isLoadingShift)
        {
            barProgress.Visibility = (isLoadingShift == true) ? Visibility.Visible : Visibility.Hidden;
            btnAuto.Visibility = btnDefault.Visibility = btnImport.Visibility = (isLoadingShift == false) ? Visibility.Visible : Visibility.Hidden;
        }

        #endregion
    }

    #endregion
}

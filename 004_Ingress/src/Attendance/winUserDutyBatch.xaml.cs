/*
 * Sets up a batch-editing window that lists users in a grid and offers date, schedule, day-type,
 * leave-type, wage-hour and remark inputs to apply to them. The constructor gives the user table
 * its column layout and starts a background worker. InitForm picks one of three selection modes
 * (user, roster or designation) from RadioMode() and switches the grid between user-ID and
 * employee-ID display. Lang fills every caption from multilingual keys, with the group-box header
 * chosen by the same mode. InitVariable sets both dates to today, loads the pickers and restores
 * the remembered work, OT and diff-OT values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.model;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using static System.String;
using DevExpress.Xpf.Core;
using Microsoft.CSharp.RuntimeBinder;

namespace Ingress.Attendance
{
    public partial class winUserDutyBatch : DXWindow
    {
        /// <summary>
        /// Built by InitVariable with an absent entry first, then one entry per schedule row;
        /// cboAttendanceSchedule1, 2 and 3 all share this one list instance.
        /// </summary>
        private List<Schedule> posOffSchedules;
        /// <summary>
        /// Replaced in the constructor by a new table that has the full column schema, so this
        /// initial empty table is never filled.
        /// </summary>
        private DataTable dtUser = new DataTable();
        private DataTable dtDepartmentUser = new DataTable();
        /// <summary>
        /// Field initializers run before the constructor body, so this query runs before
        /// InitializeComponent and before the window exists.
        /// </summary>
        private DataTable dtTreeViewItem = AppLib.lib.clsSQL.User_GetUser_TreeViewItem();
        private string filterDepartment = string.Empty;
        private string filterRoster = string.Empty;
        private string filterDesignation = string.Empty;
        private string filterUser = string.Empty;
        private string filterSearch = string.Empty;
        private string modeUserColumn = string.Empty;
        private string modeUserColumn_Value = string.Empty;
        private string selectedIDs = string.Empty;
        /// <summary>
        /// Set by InitVariable to the same texts it puts into txtWork, txtOT and txtDiffOT; they
        /// stay empty when the remembered section does not return exactly three values.
        /// </summary>
        private string rememberWork = string.Empty;
        private string rememberOT = string.Empty;
        private string rememberDiffOT = string.Empty;
        private bool isSearchUseEmployeeID = false;
        private bool allowTreeRefresh = true;
        private bool allowGridRefresh = true;
        private bool allowScheduleChange = true;
        private bool allowDayTypeChange = true;
        private bool allowLeaveTypeChange = true;

        internal RowDefinition fRowSelect;
        internal TextBlock lblUserSelection;
        internal StackPanel ugRdSelection;
        internal RadioButton rdUser;
        internal RadioButton rdRoster;
        internal RadioButton rdDesignation;
        internal CheckEdit chkSearch;
        internal GroupBox grpDepartment;
        internal TreeView DepartmentTreeView;
        internal RowDefinition rdfBottom;
        internal GridControl gridControl1;
        internal GridColumn Select;
        internal GridColumn grcNo;
        internal GridColumn grcUserID;
        internal GridColumn grcEmployeeID;
        internal GridColumn grcName;
        internal GridColumn grcDepartment;
        internal GridColumn grcIssueDate;
        internal GridColumn grcExpiryDate;
        internal GridColumn grcUserGroup;
        internal GridColumn grcDutyGroup;
        internal GridColumn grcDesignation;
        internal GridColumn grcSearchMatch;
        internal TextBlock tblAttendanceDate;
        internal TextBlock tblAttendanceSchedule;
        internal TextBlock tblAttendanceDayType;
        internal TextBlock tblAttendanceLeaveType;
        internal TextBlock tblAttendanceWages;
        internal TextBlock tblAttendanceRemark;
        internal FarsiDateControl datStart;
        internal FarsiDateControl datEnd;
        internal CheckEdit chkSche;
        internal ComboBoxEdit cboAttendanceSchedule1;
        internal ComboBoxEdit cboAttendanceSchedule2;
        internal ComboBoxEdit cboAttendanceSchedule3;
        internal CheckEdit chkDayType;
        internal ComboBoxEdit cboAttendanceDaytype;
        internal CheckEdit chkLeaveType;
        internal ComboBoxEdit cboAttendanceLeaveType;
        internal TextEdit txtAttendanceLeaveHour;
        internal CheckEdit chkWages;
        internal TextBlock tblWorkHour;
        internal TextBlock tblOTHour;
        internal TextBlock tblDiffOTHour;
        internal SpinEdit txtWork;
        internal SpinEdit txtOT;
        internal SpinEdit txtDiffOT;
        internal Button btnReset;
        internal CheckEdit chkRemark;
        internal TextEdit txtRemark;
        internal ProgressBarEdit barProgress;
        internal Button btnSetCont;
        internal Button btnSet;
        internal Button btnClose;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public winUserDutyBatch()
        {
            // The controls must exist before the next lines touch the window, and binding to
            // MainWindow.objMainWindow makes XAML bindings resolve against the main window object
            // rather than this window.
            InitializeComponent();
            TreeViewHelpers.ControlInvoker.InitWindow(this);
            base.DataContext = MainWindow.objMainWindow;

            dtDepartmentUser = new DataTable();
            dtDepartmentUser.Columns.Add("User_ID", typeof(int));
            dtDepartmentUser.Columns.Add("User_CheckIn_ID", typeof(string));
            dtDepartmentUser.Columns.Add("Name", typeof(string));
            dtDepartmentUser.Columns.Add("Department", typeof(string));
            dtDepartmentUser.Columns.Add("Designation", typeof(string));
            // Select is an int flag column, while IsChecked below is a separate bool column.
            dtDepartmentUser.Columns.Add("Select", typeof(int));
            dtDepartmentUser.Columns.Add("Fixed_Schedule", typeof(int));
            dtDepartmentUser.Columns.Add("Fixed_DateIn", typeof(string));
            dtDepartmentUser.Columns.Add("Fixed_DateOut", typeof(string));
            dtDepartmentUser.Columns.Add("Remark", typeof(string));

            dtDepartmentUser.Columns.Add("IsChecked", typeof(bool));
            // The third argument is a column expression, so Work and OT become computed, read-only
            // columns that evaluate to 0 on every row; DiffOT has no expression and stays
            // assignable.
            dtDepartmentUser.Columns.Add("Work", typeof(int), "0");
            dtDepartmentUser.Columns.Add("OT", typeof(int), "0");
            dtDepartmentUser.Columns.Add("DiffOT", typeof(int));

            // RunWorkerAsync returns at once, so the constructor finishes while worker_DoWork runs
            // on a pool thread; worker_RunWorkerCompleted is raised once DoWork ends.
            using (BackgroundWorker backgroundWorker = new BackgroundWorker())
            {
                backgroundWorker.DoWork += worker_DoWork;
                backgroundWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
                backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// NoInlining keeps InitForm as its own stack frame, so MethodInfo.GetCurrentMethod() in
        /// the catch block reports this method rather than a caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitForm()
        {
            Cursor = Cursors.Wait;
        
            try
            {
                btnClose.IsCancel = true;

                // Exactly one radio button ends up checked for modes 0, 1 and 2; any other value
                // from RadioMode() leaves all three unchecked and skips the switch below.
                rdUser.IsChecked = !(RadioMode() == 0) ? false : true;
                rdRoster.IsChecked = (RadioMode() == 1);
                rdDesignation.IsChecked = (RadioMode() == 2);
                isSearchUseEmployeeID = Function.SystemUserIDModeIsEmployeeID(); 
                // Both values follow the same setting: employee-ID mode gives column "Employee_ID"
                // with flag "1", otherwise "User_ID" with flag "0".
                modeUserColumn = isSearchUseEmployeeID ? "Employee_ID" : "User_ID";
                modeUserColumn_Value = isSearchUseEmployeeID ? "1" : "0";

                grcUserID.Visible = isSearchUseEmployeeID ? false : true;
                grcEmployeeID.Visible = isSearchUseEmployeeID ? true : false;
                // Grid search does not use the shown ID column in user-ID mode: it searches "Name"
                // there and "User_Employee_ID" only in employee-ID mode.
                string modeSearchColumns = isSearchUseEmployeeID ? "User_Employee_ID" : "Name";
                gridControl1.View.SearchColumns = modeSearchColumns;

                // Each case first adjusts the selection panel and then loads the data for that
                // mode.
                switch (RadioMode())
                {
                    case 0:
                        ShowUserSelection();
                        InitUserDutyBatch();
                        break;
                    case 1:
                        ShowRosterSelection();
                        InitRosterDutyBatch();
                        break;
                    case 2:
                        ShowDesignationSelection();
                        InitDesignationDutyBatch();
                        break;
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a failing mode init leaves the window
                // open with whatever was set up before the failure.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MethodInfo.GetCurrentMethod().GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message);
            }
            finally
            {
                // Runs on success and on failure alike, so the wait cursor set at the start never
                // sticks.
                Cursor = Cursors.Arrow;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Lang()
        {
            base.Title = clsFuncs.PopulateMultilangual("@DUTYBATCH_TITLE");
            lblUserSelection.Text = clsFuncs.PopulateMultilangual("@DUTYBATCH_SELECTTYPE");
            rdUser.Content = clsFuncs.PopulateMultilangual("@DUTYBATCH_USER");
            rdRoster.Content = clsFuncs.PopulateMultilangual("@DUTYBATCH_ROSTER");
            rdDesignation.Content = clsFuncs.PopulateMultilangual("@DUTYBATCH_DESIGNATION");
            chkSearch.Content = clsFuncs.PopulateMultilangual("@DUTYBATCH_SEARCHFROMTREEVIEW");
            // Only the group-box header changes with the mode; all the other captions are the same
            // in every mode.
            switch (RadioMode())
            {
                case 0: //User
                    grpDepartment.Header = clsFuncs.PopulateMultilangual("@DUTYBATCH_GROUP");
                    break;
                case 1: //Roster
                    grpDepartment.Header = clsFuncs.PopulateMultilangual("@DUTYBATCH_ROSTERGROUP");
                    break;
                case 2: //Designation
                    grpDepartment.Header = clsFuncs.PopulateMultilangual("@DUTYBATCH_DESIGNATIONGROUP");
                    break;
            }
            grcNo.Header = clsFuncs.PopulateMultilangual("@DUTYBATCH_NO");
            grcName.Header = clsFuncs.PopulateMultilangual("@DUTYBATCH_NAME");
            grcUserID.Header = clsFuncs.PopulateMultilangual("@DUTYBATCH_USERID");
            grcEmployeeID.Header = clsFuncs.PopulateMultilangual("@DUTYBATCH_EMPLOYEEID");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("@DUTYBATCH_DEPARTMENT");
            tblAttendanceDate.Text = clsFuncs.PopulateMultilangual("@DUTYBATCH_DATE");
            tblAttendanceSchedule.Text = clsFuncs.PopulateMultilangual("@DUTYBATCH_SCHEDULE");
            tblAttendanceDayType.Text = clsFuncs.PopulateMultilangual("@DUTYBATCH_DAYTYPE");
            tblAttendanceLeaveType.Text = clsFuncs.PopulateMultilangual("@DUTYBATCH_LEAVETYPE");
            tblAttendanceWages.Text = clsFuncs.PopulateMultilangual("@DUTYBATCH_WAGE");
            tblAttendanceRemark.Text = clsFuncs.PopulateMultilangual("@DUTYBATCH_REMARK");
            tblWorkHour.Text = clsFuncs.PopulateMultilangual("@DUTYBATCH_WORKHOUR");
            tblOTHour.Text = clsFuncs.PopulateMultilangual("@DUTYBATCH_OT");
            tblDiffOTHour.Text = clsFuncs.PopulateMultilangual("@DUTYBATCH_DIFFOT");
            btnReset.Content = clsFuncs.PopulateMultilangual("@DUTYBATCH_RESET");
            btnSet.Content = clsFuncs.PopulateMultilangual("@DUTYBATCH_SET");
            btnSetCont.Content = clsFuncs.PopulateMultilangual("@DUTYBATCH_SETCONT");
            btnClose.Content = clsFuncs.PopulateMultilangual("@DUTYBATCH_CLOSE");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitVariable()
        {
            // Both pickers start on today, so the default range covers a single day.
            datStart.DisplayDate_Today();
            datEnd.DisplayDate_Today();

            posOffSchedules = new List<Schedule>();
            // The absent entry has iSchedule 0 and sits at index 0, so SelectedIndex = 0 below
            // selects absent in all three combos.
            posOffSchedules.Add(new Schedule()
            {
                iSchedule = 0,
                sSchedule = clsFuncs.PopulateMultilangual("@DUTYBATCH_ABSENT"),
                bIsChecked = false
            });
            // The using block disposes the table once the Schedule objects hold copies of its id
            // and name values.
            using (DataTable dataTable = clsSQL.Sche_Get())
            {
                // A null or empty result leaves the absent entry as the only choice in each
                // schedule combo.
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        int iSched = clsCommon.ToInt(row["Schedule_ID"]);
                        // Display text is the id and name joined by a hyphen: Schedule_ID 3 with
                        // Name "Day" shows as "3-Day", with value 3.
                        string sSched = iSched.ToString() + "-" + row["Name"].ToString();
                        posOffSchedules.Add(new Schedule()
                        {
                            iSchedule = iSched,
                            sSchedule = sSched,
                            bIsChecked = false
                        });
                    }
                }
            }

            // DisplayMember and ValueMember name Schedule properties, so the combo shows sSchedule
            // and returns iSchedule as the selected value.
            cboAttendanceSchedule1.ItemsSource = posOffSchedules;
            cboAttendanceSchedule1.DisplayMember = "sSchedule";
            cboAttendanceSchedule1.ValueMember = "iSchedule";

            cboAttendanceSchedule2.ItemsSource = posOffSchedules;
            cboAttendanceSchedule2.DisplayMember = "sSchedule";
            cboAttendanceSchedule2.ValueMember = "iSchedule";

            cboAttendanceSchedule3.ItemsSource = posOffSchedules;
            cboAttendanceSchedule3.DisplayMember = "sSchedule";
            cboAttendanceSchedule3.ValueMember = "iSchedule";

            cboAttendanceSchedule1.SelectedIndex = 0;
            cboAttendanceSchedule2.SelectedIndex = 0;
            cboAttendanceSchedule3.SelectedIndex = 0;

            // The blank first item means index 0 stands for no day type chosen; the four named day
            // types follow at indexes 1 to 4.
            cboAttendanceDaytype.Items.Clear();
            cboAttendanceDaytype.Items.Add("");
            cboAttendanceDaytype.Items.Add(MainWindow.gContentWorkday);
            cboAttendanceDaytype.Items.Add(MainWindow.gContentRestday);
            cboAttendanceDaytype.Items.Add(MainWindow.gContentOffday);
            cboAttendanceDaytype.Items.Add(MainWindow.gContentHoliday);
            cboAttendanceDaytype.SelectedIndex = 0;

            cboAttendanceLeaveType.Items.Clear();
            // Leave types are bound by LeaveTypeName for display and LeaveTypeID for the value,
            // and index 0 selects the first entry of that list.
            cboAttendanceLeaveType.ItemsSource = clsFuncs.List_GetAllLeaveType();
            cboAttendanceLeaveType.DisplayMember = "LeaveTypeName";
            cboAttendanceLeaveType.ValueMember = "LeaveTypeID";
            cboAttendanceLeaveType.SelectedIndex = 0;
            // The remembered values are read from a section keyed by this window's full type name,
            // one value per named control.
            var allremark = ControlExtension.ReadUIControlRememberSection(this.GetType().ToString(),
                "txtWork", "txtOT", "txtDiffOT");
            // Exactly three values are required; with any other count the spin edits keep their
            // designer defaults.
            if (allremark.Count == 3)
            {
                // The chained assignment puts the same string into the editor and into its
                // remember field.
                txtWork.Text = rememberWork = allremark[0];
                txtOT.Text = rememberOT = allremark[1];
                txtDiffOT.Text = rememberDiffOT = allremark[2];
            }
        }

    }

}

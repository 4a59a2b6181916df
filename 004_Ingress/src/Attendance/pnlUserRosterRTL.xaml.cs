/*
 * Holds the state and setup code for a user roster panel: a WPF user control whose fields track
 * the selected user, the roster dates and several working tables, and whose methods fill captions
 * from multilingual keys and load the year list. The constructor must run first, because it builds
 * the named controls that SetMultilingualText and SetData_Year write to. SetData_Year wraps its
 * control updates in the _blLoaded flag, and SetData_CheckNextYear passes the roster id _RID and a
 * month to a shared library routine. Both data methods log errors through clsFuncs.WriteErrorLog
 * instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using AppLib;
using AppLib.lib;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    public partial class pnlUserRosterRTL : UserControl
    {
        #region Definition
        #region List
        List<UserID> _lisUserID;
        #endregion

        #region DataTable
        /// <summary>
        /// _dt starts null and must be assigned before use, while _dtEdit is created empty here.
        /// </summary>
        DataTable _dt;
        DataTable _dtEdit = new DataTable();
        #endregion

        #region DataRow
        /// <summary>
        /// Starts null until a user row is assigned.
        /// </summary>
        DataRow _drUser;
        #endregion

        #region Window
        winSchedule _schedule;
        winLeaveType _leaveType;
        winWages _wages;
        winRemark _remark;
        winUserDutyChangeList _UserDutyChangeList;
        #endregion
        #region Component
        AutoSchedule _AutoSchedule;
        #endregion
        #region UserControl
        pnlUserList _pnlUserList;
        #endregion

        #region Int
        /// <summary>
        /// _RID starts at 0, so SetData_CheckNextYear passes 0 if it runs before a roster id is
        /// set.
        /// </summary>
        int _RID = 0;
        int _CurrentMonth = 0;
        int _Year = 0;
        int _Month = 0;
        int _RowIndex = 0;
        int _MonthIndex = 0;
        #endregion

        #region String
        string _Roster_WorkDay = string.Empty;
        string _Roster_OffDay = string.Empty;
        string _Roster_RestDay = string.Empty;
        string _Roster_Holiday = string.Empty;
        string _Roster_xWorkDay = string.Empty;
        string _Roster_xOffDay = string.Empty;
        string _Roster_xRestDay = string.Empty;
        string _Roster_xHoliday = string.Empty;
        string _Key = string.Empty;
        #endregion

        #region Boolean
        Boolean _blEdit = false;
        Boolean _blAuto = false;
        Boolean _blEndDateChanged = false;
        Boolean _blShiftMode = false;
        Boolean _blEditMode = false;
        Boolean _blHRMS = false;
        Boolean _blNextYear = false;
        Boolean _blLoaded = false;
        #endregion

        #region String
        string _UserID = string.Empty;
        string _WorkScheduleName = string.Empty;
        string _WorkScheduleID = string.Empty;
        string _PayClassID = string.Empty;
        string _PayClassNam = string.Empty;
        string _EmploymentID = string.Empty;
        string _Msg = string.Empty;
        #endregion

        #region DateTime
        /// <summary>
        /// _ChangeDate starts at DateTime.MinValue, and _StartDate and _EndDate take the clock time
        /// at the moment the control is built. The _n and _l dates start at default(DateTime),
        /// which is also MinValue.
        /// </summary>
        DateTime _ChangeDate = DateTime.MinValue;
        DateTime _StartDate = DateTime.Now;
        DateTime _EndDate = DateTime.Now;
        DateTime _StartDate_n;
        DateTime _EndDate_n;
        DateTime _StartDate_l;
        DateTime _EndDate_l;
        #endregion

        #region DataTable
        /// <summary>
        /// These three tables are created empty here, unlike the DataTable fields declared below,
        /// which stay null until assigned.
        /// </summary>
        DataTable _dtRuntime = new DataTable();
        DataTable _dtMonthlyHours = new DataTable();
        DataTable m_RosterPlannerResult = new DataTable();   // the planner days that Update_RosterPlanner put over the calendar
        #endregion

        #region State shared by the pieces
        // The user and roster the panel shows (set by ShowPanel), and the working state of the grid.
        int selectedRowHandle, RowHandle, _DutyType, _PayClass;
        /// <summary>
        /// None of these fields is initialised, so each holds its type's default until code assigns
        /// it: false for the flags, null for strings and tables, 0 for ints and DateTime.MinValue
        /// for dates.
        /// </summary>
        bool IsFormLoaded, _blEditing, bLoadingData, _blFromUserList, m_IsLeapYear, m_RosterLoaded;
        string _EmployeeID, _Username, _Name, _LastName, _DutyGroup, _RecordTitle, _RosterMode, _LoadedUserIDMode, _LoadedLanguage, _LoadedCalendar, usFlowDirectionRTL;
        string _bgStart, _bgThis, _bgStartNext, _bgDayBeforeRest, _bgStartBeforeDay;
        DateTime _IssueDate, _ExpiryDate, m_RosterDateStart, m_RosterDateEnd;
        DataTable _dtSavedRoster, _dtEditedDays, _dtExcludedDays, dtRosterShift, m_dtRosterOriginal, _dtPlannerRows;
        DataRow drUpdate;
        #endregion
        #endregion

        #region Constructor
        public pnlUserRosterRTL()
        {
            #region InitializeComponent();
            // Builds the controls declared in the XAML. Any method that touches a named control,
            // such as cboYear or grpUser, must run after this call.
            this.InitializeComponent();
            #endregion
        }
        #endregion

        #region Function
        #region Component
        #region SetMultilingualText
        void SetMultilingualText()
        {
            #region Window
            // Sets the caption on the shared MainWindow.gLayoutPanel rather than on this control,
            // so it changes the title of the panel that hosts it.
            MainWindow.gLayoutPanel.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Menu.Roster");
            #endregion
            #region Content
            #region GroupBox
            grpUser.Header = AppLib.lib.clsFuncs.PopulateMultilangual("spn.User");
            #endregion
            #region TextBlock
            tblUserID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("spn.ID");
            tblName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Name");
            tblLName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("spn.FamilyName");
            tblDutyGroup.Text = AppLib.lib.clsFuncs.PopulateMultilangual("spn.DutyGroup");
            tblIssueDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("spn.IssueDate");
            tblExpiryDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("spn.ExpiryDate");
            tblPayClass.Text = AppLib.lib.clsFuncs.PopulateMultilangual("spn.PayClass");
            #endregion
            #region MenuItem
            // These four labels join a text kept on MainWindow with gspn.Day instead of looking up
            // a key, so they show whatever MainWindow holds when this runs.
            Workday.Content = MainWindow.gContentWorkday + gspn.Day;
            Restday.Content = MainWindow.gContentRestday + gspn.Day;
            Offday.Content = MainWindow.gContentOffday + gspn.Day;
            Holiday.Content = MainWindow.gContentHoliday + gspn.Day;
            Schedule.Content = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Schedule") + gspn.Setting;
            LeaveType.Content = AppLib.lib.clsFuncs.PopulateMultilangual("spn.LeaveType") + gspn.Setting;
            Wages.Content = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Wages") + gspn.Setting;
            Remark.Content = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Remark") + gspn.Setting;
            // Schedule, Wages and Remark get glyphs from gspn image paths. LeaveType gets its text
            // above but no glyph here.
            Schedule.Glyph = AppLib.lib.clsFuncs.GetImageSource(gspn.ImgSchedule);
            Wages.Glyph = AppLib.lib.clsFuncs.GetImageSource(gspn.ImgWages);
            Remark.Glyph = AppLib.lib.clsFuncs.GetImageSource(gspn.ImgRemark);
            #endregion
            #region GridColumn
            grcMonth.Header = AppLib.lib.clsFuncs.PopulateMultilangual("spn.StaffId");
            #endregion
            #region Button
            btnAuto.Content = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Auto");
            btnDefault.Content = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Default");
            btnBack.Content = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Back");
            btnViewChanges.Content = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Changes");
            btnEdit.Content = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Edit");
            btnApply.Content = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Apply");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("spn.Cancel");
            #endregion
            #endregion
        }
        #endregion

        #region SetData
        #region SetData_CheckNextYear
        void SetData_CheckNextYear(int Month)
        {
            try
            {
                // The library call receives the current _RID together with the month that was
                // passed in, so _RID must be set before this runs.
                clsFuncs.Roster_CheckNextYear(_RID, Month);
            }
            catch (Exception ex)
            {
                // Logs the module name, the namespace and the method name, which it finds by
                // reflection. The method then returns normally, so callers get no sign that the
                // call failed.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, GetType().Namespace, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }
        #endregion

        #region SetData_Year
        void SetData_Year()
        {
            try
            {
                #region Boolean
                // _blLoaded is true only while the year combo is being filled. An exception before
                // the reset below leaves it true, because the catch block does not clear it.
                _blLoaded = true;
                #endregion

                #region Int
                // The year comes from a globalization helper rather than DateTime.Now, so it
                // follows that helper's calendar.
                _Year = clsFuncs.GetCurrentYear_Globalization();
                #endregion

                #region Controls
                // List_GetYear builds the year list around _Year. DisplayMember and ValueMember
                // name the same field, so the text shown and the edit value are both the year.
                cboYear.ItemsSource = clsFuncs.List_GetYear(_Year);
                cboYear.DisplayMember = gspn.DataMember_Year;
                cboYear.ValueMember = gspn.DataMember_Year;
                // Selects the current year once the list is in place.
                cboYear.EditValue = _Year;
                #endregion

                #region Boolean
                _blLoaded = false;
                #endregion
            }
            catch (Exception ex)
            {
                // Logs the error the same way as SetData_CheckNextYear and returns normally, so
                // the combo may stay unfilled with no sign to the caller.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, GetType().Namespace, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}

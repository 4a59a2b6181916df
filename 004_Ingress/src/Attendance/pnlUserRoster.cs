/*
 * Defines a user control for viewing and editing a user's yearly duty roster, split across partial
 * class files. The constructor builds the XAML-defined controls, and the methods here prepare
 * them. PopulateMultilangual fills captions and button text from localized lookups,
 * InitializeCombos loads the year selector with the current year, and Roster_CheckNextYear hands
 * the next-year roster check to clsFuncs. Most fields hold shared panel state: the shown user and
 * year, edit and progress flags, cached tables and child windows.
 */
#pragma warning disable CS0108 // 成员隐藏继承的成员；缺少关键字 new
#pragma warning disable CS0114 // 成员隐藏继承的成员；缺少关键字 override
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    public partial class pnlUserRoster : UserControl
    {
        /// <summary>
        /// List of UserID entries kept at class level so any part of the partial class can reach
        /// it.
        /// </summary>
        List<UserID> uIDLst;
        string txtName_OldValue, txtLName_OldValue, txtDutyGroup_OldValue;

        /// <summary>
        /// Year, user number and the leave, wages and holiday IDs all start at 0 until code sets
        /// them.
        /// </summary>
        int curYear = 0, userNo = 0, iYear = 0, iLeaveTypeID = 0, iWagesID = 0, iHolidayID = 0;
        string userID = string.Empty, userName = string.Empty, userLName = string.Empty;
        string rosterMonth = string.Empty, rosterYear = string.Empty; string rowYear = string.Empty;
        DataTable dtDuty, dtroster;
        DataRow dRow;
        bool bIsEdit = false, bIsnewUser = false, bIsLeaveComepleted = false, bIsAbsComepleted = false;
        bool bIsNormalCompleted = false, bIsEveCompleted = false, bIschanged = false, bIsLoaded = false;
        string cboPayClass_OldValue, leaveMon, absMon, progressText;
        string txtIssueDate_OldValue, txtExpiryDate_OldValue, cboUserID_OldValue;
        /// <summary>
        /// These dates all start at the clock time when the control is constructed, not when it is
        /// later shown.
        /// </summary>
        DateTime dNow = DateTime.Now, dNextYearJan1 = DateTime.Now, dMonth = DateTime.Now, dAutoExpire = DateTime.Now;
        /// <summary>
        /// dIssued starts at DateTime.MinValue, unlike the neighbouring dates, which start at the
        /// current time.
        /// </summary>
        DateTime dIssued = default(DateTime);
        DateTime dt_NextYearDec1 = DateTime.Now, dt_NextYearDec;
        winSchedule formSch;
        winLeaveType formLeaveType;
        winWages formWages;
        winRemark formHoliday;
        winUserDutyChangeList formDutyChangeLst;
        DataTable dtLeave, dtabs;
        AutoSchedule frmAuto;
        pnlUserList userlist;
        // The user, duty group and year the panel shows (set by ShowPanel), and the working state
        // of the roster grid.
        int iShownDutyGroup, iShownYear, iShownDutyType, iCurrentRowHandle, iCurrentPayClass;
        string sShownUserID, sShownEmployeeID, sShownName, sShownLastName, sShownUsername, sShownDutyGroup, sLogRecordNo;
        string sLoadedLanguage, sLoadedCalendar, sLoadedUserIDMode, sViewMode, sShiftName1, sShiftName2, sShiftName3, sShiftName4, sShiftName5;
        DateTime dShownIssue, dShownExpiry, dPlannerStart, dPlannerEnd;
        bool bEditMode, bIgnoreCellChanges, bInTimeChecked, bFromUserList, bIsLeapYear;
        DataTable dtRosterPlanner, dtRosterOriginal, dtChangedCells, _dtPlanner;
        DataRow drChangedCell;

        public pnlUserRoster()
        {
            InitializeComponent();
        }

        void PopulateMultilangual()
        {
            // Writes to a static member of MainWindow, so this changes the shared main window's
            // roster menu caption, not a control inside this panel.
            MainWindow.barRoster.Caption = clsFuncs.PopulateMultilangual("Menu_" + Lists.Menu.Roster.ToString());
            grpUser.Header = clsFuncs.PopulateMultilangual("User"); 
            tblUserID.Text = clsFuncs.PopulateMultilangual("User_ID");
            tblName.Text = clsFuncs.PopulateMultilangual("User_Name"); 
            tblLName.Text = clsFuncs.PopulateMultilangual("User_LName");
            tblDutyGroup.Text = clsFuncs.PopulateMultilangual("DutyGroup");
            tblIssueDate.Text = clsFuncs.PopulateMultilangual("IssueDate");
            tblExpiryDate.Text = clsFuncs.PopulateMultilangual("ExpiryDate"); 
            tblPayClass.Text = clsFuncs.PopulateMultilangual("PayClass");
            // Day-type labels use MainWindow's global strings plus a fixed code in brackets, for
            // example the workday text followed by "(W)".
            Workday.Content = MainWindow.gContentWorkday + "(W)";
            Restday.Content = MainWindow.gContentRestday + "(R)";
            Offday.Content = MainWindow.gContentOffday + "(OFF)";
            Holiday.Content = MainWindow.gContentHoliday + "(H)";
            // Lookup keys are "Menu_" plus the enum member name. Wages uses the DayType key and
            // Remark uses the Holiday key, so their captions follow those menu entries.
            Schedule.Content = clsFuncs.PopulateMultilangual("Menu_"+ Lists.Menu.Schedule.ToString()) + "(D)";
            LeaveType.Content = clsFuncs.PopulateMultilangual("Menu_"+ Lists.Menu.LeaveType.ToString()) + "(L)";
            Wages.Content = clsFuncs.PopulateMultilangual("Menu_"+ Lists.Menu.DayType.ToString()) + "(Q)";
            Remark.Content = clsFuncs.PopulateMultilangual("Menu_"+ Lists.Menu.Holiday.ToString()) + "(RRR)"; 
            Schedule.Glyph = clsFuncs.GetImageSource("rosterSchedule.png");
            Wages.Glyph = clsFuncs.GetImageSource("RosterHoliday.png");
            Remark.Glyph = clsFuncs.GetImageSource("rostercomment.png");                
            grcMonth.Header = clsFuncs.PopulateMultilangual("month");
            btnAuto.Content = clsFuncs.PopulateMultilangual("AUTO_ROSTER");
            btnDefault.Content = clsFuncs.PopulateMultilangual("Default");
            btnBack.Content = clsFuncs.PopulateMultilangual("Back");
            btnViewChanges.Content = clsFuncs.PopulateMultilangual("ViewChanges");
            btnEdit.Content = clsFuncs.PopulateMultilangual("Modify");
            btnApply.Content = clsFuncs.PopulateMultilangual("Apply");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        void Roster_CheckNextYear(int a)
        {
            DateTime dStart = DateTime.Now;
            try
            {
                // Passes the curYear field and the caller's argument unchanged to clsFuncs.
                clsFuncs.Roster_CheckNextYear(curYear, a);
            }
            catch (Exception ex)
            {
                // Errors are logged under the module name and this class name and then swallowed,
                // so the caller carries on as if the check succeeded.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name + " / Check Next Year Error: ", "Error", ex.ToString());
            }
        }

        void InitializeCombos()
        {
            try
            {
                // bIsLoaded is true only while the year combo is being filled. If an exception
                // occurs first, the catch block does not reset it and it stays true.
                bIsLoaded = true;
                iYear = clsFuncs.GetCurrentYear_Globalization();
                // The list is built around the localized current year and shows YearText while
                // storing YearNo, so EditValue below must be a year number, not display text.
                cboYear.ItemsSource = clsFuncs.List_GetYear(iYear);
                cboYear.DisplayMember = "YearText";         // Need displayMember because now MultiLangual.
                cboYear.ValueMember = "YearNo";
                cboYear.EditValue = iYear;
                bIsLoaded = false;
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name + " / Initialize Combos Error: ", "Error", ex.ToString()); }
        }
    }
}

/*
 * Displays and manages the shift roster for one roster ID. ShowPanel takes that ID from the
 * current menu button's tag, and ShowPanelByDoubleClick is given it. Either one then runs LoadForm
 * and ListRosterShiftWithFillter, in that order. LoadForm re-translates the controls only when the
 * language has changed, checks the roster's next year, fills the year list, sets the legend glyphs
 * and applies the edit privilege. The static RosterShift_GetUserDisplay builds a table of a
 * roster's users, and Button_Click_42 opens a modal user window over gridControl2's table. Every
 * method here logs its exceptions instead of rethrowing them.
 */
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Attendance
{
    public partial class pnlRosterShift : UserControl
    {
        #region "Variables"
        /// <summary>
        /// Language code the labels were last translated into, so LoadForm can skip translating
        /// again when the language has not changed.
        /// </summary>
        string sLang_Old = string.Empty;
        string sSch1_Color = string.Empty;
        string sSch2_Color = string.Empty;
        string sSch3_Color = string.Empty;
        /// <summary>
        /// Roster being shown; ShowPanel or ShowPanelByDoubleClick sets it before LoadForm reads
        /// it.
        /// </summary>
        int iRoster_ID = 0;
        /// <summary>
        /// Current year under the system calendar, which LoadForm sets and selects in cboYear_1.
        /// </summary>
        int iYear_Now = 0;
        int iYear_Old = 0;
        int iMonth_Old = 0;
        //-- old data
        public string sName_old = String.Empty;
        public string sDesc_old = String.Empty;
        public string sID_old = String.Empty;
        public string sType_old = String.Empty;
        public string sOpenSchedule_old = String.Empty;
        public string sOpenSchedule_new = String.Empty;
        public string sDailyTotals_old = String.Empty;
        public string sAutoCalcOT_old = String.Empty;
        public string s7thDayOT_old = String.Empty;
        public string sShiftsDay_old = String.Empty;
        public string sOTOnlyAfter_old = String.Empty;
        public string sOTOnlyAfterIf_old = String.Empty;
        public string sDiffOTOnlyAfter_old = String.Empty;
        public string sDiffOTOnlyAfterIf_old = String.Empty;
        public string sAutoSche_DayType = String.Empty;
        public string sAutoSche_Sche_1 = String.Empty;
        public string sAutoSche_Sche_2 = String.Empty;
        public string sAutoSche_Sche_3 = String.Empty;
        //-- end old data
        bool bLoad_1 = false;
        bool bLoad_2 = false;
        bool bLoad_3 = false;
        bool bFirstTime_1 = false;
        bool bFirstTime_2 = false;
        bool bFirstTime_3 = false;
        bool bFirstTime_User = false;
        bool bNew = false;

        DataTable dtLeaveType;
        DataTable dtSchedule;
        DataTable dtRoster = new DataTable();
        DataTable dtRosterShift = new DataTable();
        DataTable dtRosterShiftUser = new DataTable();
        DataRow drwIndex;

        DateTime dProcessDate;
        DateTime AutoSche_StartDate; // for Auto Schedule
        DateTime AutoSche_EndDate; // for Auto Schedule
        DateTime CheckDailyAutoSchedule_Date_Start = DateTime.Now;
        DateTime CheckDailyAutoSchedule_Date_Stop = DateTime.Now;

        Ingress.User.winRegenerateSheet win;
        winSchedule winS;
        winLeaveType winLeave;
        AutoSchedule winAutoSche;
        winImportRosterFile winRiss;
        // The selected cells and the working state of the shift grid.
        int rowHandle, _SelectedRowHnadler;
        string sAuditCaption, _HexaCode, sAutoScheduleMode, sAffectedRoster;
        bool isEditMode, isAutoScheduleSet, isEventsCleared, _IsPreloadingState, _IsPostLoadingState, _IsAdvancedScheduleEnabled, _IsEditState, _IsStart, _IsYearState, _IsRosterChange;
        DataTable dtLeaveDays, dtDeptRoster, dtRosterChanges, _dtRosterSchedule, dtHolidayDays, tblDate, dtRosterUsers, _dtRosterConstraint;
        DataRow rwDate;
        DateTime _StartDate, _EndDate;
        /// <summary>The calendar of the system's settings, whose months the roster's rows are.</summary>
        System.Globalization.Calendar CurrentCalendar { get { return clsFuncs.GetSystemCalendar(); } }
        #endregion End-Variables
        //------------------------------------------------
        public pnlRosterShift()
        {
            // Only builds the XAML controls; no data loads until ShowPanel or
            // ShowPanelByDoubleClick is called.
            InitializeComponent();
        }
        //------------------------------------------------
        #region "Method"
        //------------------------------------------------
        #region "Members Usage"
        //------------------------------------------------       
        //---------------------------------
        public static DataTable RosterShift_GetUserDisplay(int iRoster)
        {
            // Builds a fresh table so the caller always gets the same columns, even when nothing
            // is found. ROSTER_SHIFT_USER_ID is never assigned here, so it stays DBNull in every
            // row.
            DataTable dtUser = new DataTable();
            dtUser.Columns.Add(DBField.ROSTER_SHIFT_USER_ID, typeof(int));
            dtUser.Columns.Add(DBField.SELECT, typeof(bool));
            dtUser.Columns.Add(DBField.ENROLLNUMBER, typeof(string));
            dtUser.Columns.Add(DBField.ENROLLCODE, typeof(string));
            dtUser.Columns.Add(DBField.NAME, typeof(string));
            dtUser.Columns.Add(DBField.LASTNAME, typeof(string));
            dtUser.Columns.Add(DBField.DEPARTMENTNAME, typeof(string));
            dtUser.Columns.Add(DBField.USERGROUP_ID, typeof(int));
            dtUser.Columns.Add(DBField.ROSTER_SHIFT_ID, typeof(int));
            dtUser.Columns.Add(DBField.FLAG, typeof(int));
            // A constant expression makes YEAR and MONTH computed, read-only columns, so every row
            // reads 2000 and 1 and those columns cannot be assigned.
            dtUser.Columns.Add(DBField.YEAR, typeof(int), "2000");
            dtUser.Columns.Add(DBField.MONTH, typeof(int), "1");
            try
            {
                DataRow drw;

                // The using block disposes the fetched table once its rows have been copied into
                // dtUser.
                using (DataTable dt = Function.Roster_GetUser(iRoster.ToString()))
                {
                    // A null result gives back the empty table with its full set of columns.
                    if(dt == null)
                    {
                        return dtUser;
                    }

                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow drow in dt.Rows)
                        {
                            // Each fetched user becomes one row that starts unselected with FLAG 0
                            // and is tied to iRoster. For example, two users fetched for roster 5
                            // give two rows whose ROSTER_SHIFT_ID is 5.
                            drw = dtUser.NewRow();
                            drw[DBField.SELECT] = false;
                            drw[DBField.ENROLLNUMBER] = drow[DBField.ENROLLNUMBER].ToString();
                            drw[DBField.ENROLLCODE] = drow[DBField.ENROLLCODE].ToString();
                            drw[DBField.NAME] = drow[DBField.NAME].ToString();
                            drw[DBField.LASTNAME] = drow[DBField.LASTNAME].ToString();
                            drw[DBField.DEPARTMENTNAME] = drow[DBField.DEPARTMENTNAME].ToString();
                            drw[DBField.USERGROUP_ID] = clsCommon.ToInt(drow[DBField.USERGROUP_ID]);
                            drw[DBField.ROSTER_SHIFT_ID] = iRoster;
                            drw[DBField.FLAG] = 0;
                            dtUser.Rows.Add(drw);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After a failure, any rows added before the exception stay in the returned table.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "RosterShift_GetUserDisplay", ex.ToString(), ex.Message);
            }
            return dtUser;
        }       
        //---------------------------------
        #endregion End - Usage Members
        //-----------------------------------------------
        #region "Events"
        //------------------------------------------------        
        private void Button_Click_42(object sender, RoutedEventArgs e)
        {
            // When this check returns true, the user window never opens.
            if (MainWindow.IsServerConfigurationChange())
                return;
            try
            {
                // If ItemsSource holds something other than a DataTable, the as cast yields null,
                // and null is passed on.
                DataTable dtUser = gridControl2.ItemsSource as DataTable;

                winRosterUser winDis = new winRosterUser();
                winDis.ShowPanel(gridControl2, dtUser);
                // ShowDialog is modal, so this handler waits until the user window closes.
                winDis.ShowDialog();
            }
            catch (Exception ex)
            {
                // The error is logged under the name Import_Display, not under this handler's
                // name.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Import_Display", ex.ToString(), ex.Message);
            }
        }
        #endregion End-Events
        //------------------------------------------------
        #region "Functions"
        //------------------------------------------------
        public void ShowPanel()
        {
            try
            {
                // The holiday filter is cleared on every menu open, but ShowPanelByDoubleClick
                // leaves it as it was.
                chkHoliday.IsChecked = false;
                // The tag must be an object array whose first item converts to an int; a tag of
                // "12" gives roster 12. A bad tag throws, the error is logged, and the panel does
                // not load.
                iRoster_ID = Convert.ToInt32(((object[])MainWindow.CurrentMenuButton.Tag)[0]);
                LoadForm();
                ListRosterShiftWithFillter();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ShowPanel", "pnlRosterShift", ex.ToString());
            }
        }
        public void ShowPanelByDoubleClick(int iRoster)
        {
            try
            {
                // The ID must be set before LoadForm, because Roster_CheckNextYear reads
                // iRoster_ID.
                iRoster_ID = iRoster;
                LoadForm();
                ListRosterShiftWithFillter();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ShowPanelByDoubleClick", "pnlRosterShift", ex.ToString());
            }
        }        
        //---------------------------------
        //Load form for control manage.
        private void LoadForm()
        {
            // Translation runs only when the language code differs from the last one applied. The
            // new code is stored afterwards, so later loads in the same language skip it.
            if (sLang_Old != SystemSettings.LanguageCode)
            {
                ControlTranslation();
                sLang_Old = SystemSettings.LanguageCode;
            }
            InitControls();

            // Runs for the roster chosen by the caller, so it depends on iRoster_ID already being
            // set.
            clsFuncs.Roster_CheckNextYear(iRoster_ID, 1);

            // Assigning twice leaves the same result as assigning once.
            iYear_Now = iYear_Now = clsFuncs.GetCurrentYear_Globalization();

            cboYear_1.ItemsSource = clsFuncs.List_GetYear(iYear_Now);
            cboYear_1.DisplayMember = "Text";
            cboYear_1.ValueMember = "Value";

            // The year is selected only after ItemsSource, DisplayMember and ValueMember are set,
            // so the value can match an item.
            cboYear_1.EditValue = iYear_Now;

            // The legend glyphs come from the shared day-type colours in MainWindow, so they
            // follow any change to those settings on every load.
            Holiday_1.Glyph = clsFuncs.ConvertColor(MainWindow.gColorHoliday);
            LeaveType_1.Glyph = clsFuncs.ConvertColor(MainWindow.gColorLeaveType);
            Offday_1.Glyph = clsFuncs.ConvertColor(MainWindow.gColorOffday);
            Restday_1.Glyph = clsFuncs.ConvertColor(MainWindow.gColorRestday);
            Workday_1.Glyph = clsFuncs.ConvertColor(MainWindow.gColorWorkday);
            Schedule_1.Glyph = clsFuncs.GetImageSource("Images/Schedule.png");

            // Editing is allowed only when the user's attendance privilege includes editing
            // rosters.
            btnEdit.IsEnabled = UserPrivilege.Attendance.EditRoster;
            // The tab index is shared with AttendanceManagement, so this panel opens on the tab it
            // last recorded.
            dXTabControl1.SelectedIndex = Ingress.Attendance.AttendanceManagement.SelectedIndex1;
        }       
        #endregion End-Functions
        //------------------------------------------------
        #endregion End-Method
    }
}

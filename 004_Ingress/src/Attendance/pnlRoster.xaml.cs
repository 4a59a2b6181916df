/*
 * Shows one roster and its users: the roster number is first stored in _iRosterNo, either read
 * from the Tag of MainWindow.spnlRoster or passed in on a double-click, and only then is
 * PopulateGrid run, followed by Roster_PopulateRosterUser. PopulateGrid reloads language text only
 * when the language has changed, then refreshes the UI, the year list, the legend colours and the
 * Edit button's privilege. Roster_GetUserDisplay turns a roster's users into a table with a fixed
 * set of columns, and btnAdd1_Click hands the user grid and its table to winRosterUser.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Ingress.User;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    public partial class pnlRoster : UserControl
    {
        /// <summary>
        /// PopulateGrid compares _sCurrentLanguageCode with SystemSettings.LanguageCode, so the
        /// multilingual text is reloaded only when the two differ.
        /// </summary>
        string _sLanguageCode = string.Empty, _sLoginName = string.Empty, _sCurrentLanguageCode = string.Empty, _sRosterID = string.Empty;

        public string sName_old = string.Empty, sDesc_old = string.Empty, sID_old = string.Empty, sType_old = string.Empty, sOpenSchedule_old = string.Empty, sOpenSchedule_new = string.Empty;
        public string sDailyTotals_old = string.Empty, sAutoCalcOT_old = string.Empty, s7thDayOT_old = string.Empty;
        public string sOTOnlyAfter_old = string.Empty, sOTOnlyAfterIf_old = string.Empty, sDiffOTOnlyAfter_old = string.Empty, sDiffOTOnlyAfterIf_old = string.Empty;
        public string sAutoSche_DayType = string.Empty, sAutoSche_Sche_1 = string.Empty, sAutoSche_Sche_2 = string.Empty, sAutoSche_Sche_3 = string.Empty, sAutoSche_Restday = string.Empty;

        /// <summary>
        /// ShowPanel and ShowPanelByDoubleClick set _iRosterNo before PopulateGrid passes it to
        /// Roster_CheckNextYear.
        /// </summary>
        int _iRosterNo = 0, _iYear = 0, _iPrivilegeFlag = 0, _iRosterType = 0;
        bool IsLoaded = false, _hasShift = false, _isSave = false, _editMode = false, _isChanged = false, _isImport = false;
        DataTable TableBackup_RosterPlanner = new DataTable();        // the planner days that Update_RosterPlanner put over the calendar

        private System.Data.DataTable _dtRoster, _dtRosterFilterColor, _dtUser = new System.Data.DataTable(), _dtRoster2 = new System.Data.DataTable(), _dtLeaveType = new System.Data.DataTable();
        System.Data.DataRow _drRoster;
        DateTime _dtApprove1 = default(DateTime), _dtApprove2, _dtApprove3asOfDate, _dtCreatedDate = DateTime.Now, _dtFinapprovedasOfDate = DateTime.Now;

        private Ingress.User.winRegenerateSheet wid;
        private winSchedule wsid;
        private winLeaveType wltid;
        private AutoSchedule asid;
        private winImportRosterFile wirid;
        // The selected cells and the working state of the roster grid.
        int iSelectedHandleMonth, iSelectedHandle;
        string sAuditCaption, sRegenerateRoster, sCurrentDate, sCurrentRoster;
        bool isEditState, isEventsCleared, isAutoScheduleSet, bSuspendInit, bLeapYear, isLeapYear_Roster;
        DataTable dtDayTotals, dtRosterChanges, dtHolidayTotals, dTableRoster_KeepUnchanged, dtRosterUsers;
        DateTime dtYearStart, dtYearEnd, dTimeStart_Roster, dTimeEnd_Roster;

        /// <summary>
        /// Return Datatable of roster
        /// </summary>
        /// <param name="iRoster">Roster ID</param>
        /// <returns>Roster User</returns>
        public static DataTable Roster_GetUserDisplay(int iRoster)
        {
            // The schema is built before the try block, so callers always get a table with these
            // columns; null or empty input, or an exception, gives back zero or only partly filled
            // rows.
            DataTable dtDisplay = new DataTable();
            dtDisplay.Columns.Add("UserID", typeof(int));
            dtDisplay.Columns.Add("Flag", typeof(Boolean));
            dtDisplay.Columns.Add("EmployeeID", typeof(string));
            dtDisplay.Columns.Add("Name", typeof(string));
            dtDisplay.Columns.Add("LastName", typeof(string));
            dtDisplay.Columns.Add("Department", typeof(string));
            dtDisplay.Columns.Add("UserGroup", typeof(string));
            dtDisplay.Columns.Add("RosterId", typeof(int));
            dtDisplay.Columns.Add("RosterType", typeof(int));
            dtDisplay.Columns.Add("AdminFlag", typeof(int));
            // These are expression columns worked out over all rows: with three users on roster 5,
            // TotalGroup is 5+5+5 = 15 and Total is 3 in every row.
            dtDisplay.Columns.Add("TotalGroup", typeof(int), "Sum(RosterId)");
            dtDisplay.Columns.Add("Total", typeof(int), "Count(UserID)");
            try
            {
                DataRow drDisplay;
                // The using block disposes the source table once its rows have been copied into
                // dtDisplay.
                using (DataTable dtRosterUser = Function.Roster_GetUser(iRoster.ToString()))
                {
                    if (dtRosterUser == null)
                        return dtDisplay;
                    if (dtRosterUser.Rows.Count <= 0)
                        return dtDisplay;
                    foreach (DataRow dr in dtRosterUser.Rows)
                    {
                        drDisplay = dtDisplay.NewRow();
                        // Every row starts unflagged with AdminFlag 0, and RosterId is the
                        // requested roster rather than a value read from the source row.
                        drDisplay["Flag"] = false;
                        drDisplay["EmployeeID"] = dr["EmployeeID"].ToString();
                        drDisplay["Name"] = dr["Name"].ToString();
                        drDisplay["LastName"] = dr["LastName"].ToString();
                        drDisplay["Department"] = dr["DepartmentName"].ToString();
                        drDisplay["UserGroup"] = dr["GroupName"].ToString();
                        drDisplay["UserID"] = clsCommon.ToInt(dr["UserID"]);
                        drDisplay["RosterId"] = iRoster;
                        drDisplay["AdminFlag"] = 0;
                        dtDisplay.Rows.Add(drDisplay);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and any rows added before the exception stay in the
                // table that is returned.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "pnlRoster.Roster_GetUserDisplay", "Error", ex.Message);
            }
            return dtDisplay;
        }

        /// <summary>
        /// Open the roster user window to add users to the roster
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd1_Click(object sender, RoutedEventArgs e)
        {
            // When IsServerConfigurationChange returns true, the window is not opened at all.
            if (MainWindow.IsServerConfigurationChange())
                return;
            try
            {
                // The as cast gives null if ItemsSource is not a DataTable, and that null is
                // passed on to the window.
                DataTable dtUsers = gridControl2.ItemsSource as DataTable;
                winRosterUser wRosterUser = new winRosterUser();
                // The window gets both the grid and its table, and ShowDialog blocks until the
                // user closes it.
                wRosterUser.ShowPanel(gridControl2, dtUsers);
                wRosterUser.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "pnlRoster.btnAdd1_Click", "Error", ex.Message);
            }
        }

        /// <summary>
        /// Form Load
        /// Instance variables
        /// </summary>
        public pnlRoster()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Populate Grid and list 
        /// </summary>
        public void ShowPanel()
        {
            try
            {
                chkHoliday.IsChecked = false;
                // The Tag must be an object array whose first element converts to an int; if it
                // does not, the exception skips PopulateGrid and the user load and is only logged.
                _iRosterNo = Convert.ToInt32(((object[])MainWindow.spnlRoster.Tag)[0]);
                PopulateGrid();
                Roster_PopulateRosterUser(_iRosterNo);
            }
            catch (Exception ex)
            {
                // Here ex.ToString() is logged, which includes the stack trace, whereas
                // Roster_GetUserDisplay logs only the message.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "pnlRoster.ShowPanel", "Error", ex.ToString());
            }
        }
        /// <summary>
        /// Populate grid by double click
        /// </summary>
        /// <param name="iRoster">Roster ID</param>
        public void ShowPanelByDoubleClick(int iRoster)
        {
            try
            {
                // Unlike ShowPanel, this path leaves chkHoliday as it was.
                _iRosterNo = iRoster;
                PopulateGrid();
                Roster_PopulateRosterUser(_iRosterNo);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "pnlRoster.ShowPanelByDoubleClick", "Error", ex.ToString());
            }
        }

        /// <summary>
        /// Call faucntion Populate Multilingual and Populate UI 
        /// Populate List Years
        /// </summary>
        private void PopulateGrid()
        {
            // _sCurrentLanguageCode is updated only after PopulateMultilingual has returned, so if
            // that call throws, the codes still differ and the next call tries again.
            if (_sCurrentLanguageCode != IngressLib.SystemSettings.LanguageCode) //must be always be the first statement of this function
            {
                PopulateMultilingual();
                _sCurrentLanguageCode = IngressLib.SystemSettings.LanguageCode;
            }
            PopulateUI();   //always needs to be 2nd line of code

            // Called with the roster chosen by ShowPanel or ShowPanelByDoubleClick and 0, before
            // the year list is built.
            clsFuncs.Roster_CheckNextYear(_iRosterNo, 0);
            _iYear = clsFuncs.GetCurrentYear_Globalization();
            // The year list is built around the current year from GetCurrentYear_Globalization,
            // and EditValue then selects that year through the Year value column.
            cboYear.ItemsSource = clsFuncs.List_GetYear(_iYear);
            cboYear.DisplayMember = "YearList";
            cboYear.ValueMember = "Year";
            cboYear.EditValue = _iYear;

            // The legend glyphs are rebuilt from MainWindow's colour settings on every call, so
            // any changed colour shows the next time the panel is populated.
            Holiday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorHoliday);
            this.LeaveType.Glyph = clsFuncs.ConvertColor(MainWindow.gColorLeaveType);
            Offday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorOffday);
            Restday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorRestday);
            Workday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorWorkday);
            Schedule.Glyph = clsFuncs.ConvertColorToGlyph("bar_schedule");
            // Editing is allowed only when the user's EditRoster privilege is set, and it is
            // checked again each time the grid is populated.
            btnEdit.IsEnabled = IngressLib.UserPrivilege.Attendance.EditRoster;

            // The selected tab is restored from AttendanceManagement.SelectedIndex1.
            dXTabControl1.SelectedIndex = AttendanceManagement.SelectedIndex1;
        }
    }
}

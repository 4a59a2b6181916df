/*
 * Loads one user's yearly duty roster into a grid panel and switches the panel between view and
 * edit states. ShowPanel is the entry point. It refreshes language- and calendar-dependent
 * controls only when those settings changed since the last call, then runs LoadInitialData to set
 * up the shift buttons, pay class and user combos, and legend colours. It stores the shown user's
 * details in panel fields and fetches the roster rows on a BackgroundWorker.
 * TemporaryDisableControl locks the combos and buttons while the worker runs, and the completion
 * handler binds SystemSettings.lstAttendanceRoster to the grid and unlocks them. The parameterless
 * EnabledController toggles bEditMode and SystemSettings.IsEditState together, and its bool
 * overload swaps which toolbar buttons are visible.
 */
using AppLib;
using AppLib.Data;
using AppLib.model;
using AppLib.IngressLib;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using DevExpress.Xpf.Bars;
using System.Windows.Threading;

namespace Ingress.Attendance
{
    public partial class pnlUserRoster : UserControl
    {
        #region Method
        #region Data Access

        /// <summary>
        /// Configures the panel controls for a duty group and shift type. Only the first row
        /// returned by Roster_GetAllInfo is read; with no rows the shift-name fields keep their
        /// earlier values. A shiftType other than 0 or 1 leaves the shift buttons and sViewMode as
        /// they were. Exceptions are logged and not rethrown, so a failure part-way leaves the
        /// later controls unconfigured.
        /// </summary>
        private void LoadInitialData(int dutyGroup, int shiftType) // เพิ่ม Shift Type
        {
            // Stays empty when the duty group has no roster row, which sends the switch below to
            // its default case.
            string sRosterCode = string.Empty;
            try
            {
                // Load Data
                #region Table_Duty_Shift_Type
                using (DataTable dtShift = clsSQL.Roster_GetAllInfo(dutyGroup.ToString()))
                {
                    if (dtShift.Rows.Count > 0)
                    {
                        // The roster code picks how many shift buttons are enabled; the five names
                        // go into fields shared with the rest of the class.
                        sRosterCode = dtShift.Rows[0]["RosterCode"].ToString();
                        sShiftName1 = dtShift.Rows[0]["Name_1"].ToString();
                        sShiftName2 = dtShift.Rows[0]["Name_2"].ToString();
                        sShiftName3 = dtShift.Rows[0]["Name_3"].ToString();
                        sShiftName4 = dtShift.Rows[0]["Name_4"].ToString();
                        sShiftName5 = dtShift.Rows[0]["Name_5"].ToString();
                    }
                }
                #endregion

                if (shiftType == 0)
                {
                    // A 10-pixel row keeps the hidden buttons from taking space, while shift 1
                    // stays checked so a shift is still selected.
                    rowShift.Height = new GridLength(10);
                    rdbShift_1.IsChecked = true;

                    // Value Shift
                    rdbShift_1.Visibility = Visibility.Hidden;
                    rdbShift_2.Visibility = Visibility.Hidden;
                    rdbShift_3.Visibility = Visibility.Hidden;

                    sViewMode = RosterViewMode.Roster.ToString();
                }
                else if (shiftType == 1)
                {
                    rowShift.Height = new GridLength(35);

                    rdbShift_1.IsChecked = true;
                    // The code enables a leading run of buttons: "05" gives one, "06" two, "07"
                    // all three. Any other code, including an empty one, behaves like "05".
                    switch (sRosterCode)
                    {
                        case "05":
                            rdbShift_1.IsEnabled = true;
                            rdbShift_2.IsEnabled = false;
                            rdbShift_3.IsEnabled = false;
                            break;
                        case "06":
                            rdbShift_1.IsEnabled = true;
                            rdbShift_2.IsEnabled = true;
                            rdbShift_3.IsEnabled = false;
                            break;
                        case "07":
                            rdbShift_1.IsEnabled = true;
                            rdbShift_2.IsEnabled = true;
                            rdbShift_3.IsEnabled = true;
                            break;
                        default:
                            rdbShift_1.IsEnabled = true;
                            rdbShift_2.IsEnabled = false;
                            rdbShift_3.IsEnabled = false;
                            break;
                    }
                    //
                    rdbShift_1.Visibility = Visibility.Visible;
                    rdbShift_2.Visibility = Visibility.Visible;
                    rdbShift_3.Visibility = Visibility.Visible;

                    sViewMode = RosterViewMode.Duty.ToString();
                }

                // แสดงคอลัมน์ Payclass ถ้าระบบเปิดการใช้งาน
                if (SystemSettings.ShowPayClass == "1")
                {
                    // The column shows only when the setting string is exactly "1"; any other
                    // value falls to the Collapsed branch.
                    tblPayClass.Visibility = Visibility.Visible;
                    cboPayClass.Visibility = Visibility.Visible;

                    // Combobox Data Type ใส่ค่า Dumy
                    List<Schedule> lstPayClass = new List<Schedule>();
                    // A blank entry with value 0 heads the list so the combo can hold no pay
                    // class.
                    lstPayClass.Add(new Schedule() { sSchedule = "", iSchedule = 0 });

                    using (DataTable dt = clsSQL.PayClass_Get())
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                // The shown text joins record number and description, so iRecNo 3
                                // with description "Day" reads "3 : Day"; the stored value comes
                                // from iCode, not iRecNo.
                                lstPayClass.Add(new Schedule() { sSchedule = clsCommon.ToInt(row["iRecNo"]).ToString() + " : " + row["sDescription"].ToString(), iSchedule = clsCommon.ToInt(row["iCode"]) });
                            }
                        }
                    }

                    cboPayClass.ItemsSource = lstPayClass;
                    cboPayClass.DisplayMember = "sSchedule";
                    cboPayClass.ValueMember = "iSchedule";
                }
                else // ซ่อน
                {
                    tblPayClass.Visibility = Visibility.Collapsed;
                    cboPayClass.Visibility = Visibility.Collapsed;
                }

                // Combobox Data User ID
                if (sLoadedUserIDMode != SystemSettings.SystemUserIDMode.ToString())
                {
                    // The user list is rebuilt only when the ID mode differs from
                    // sLoadedUserIDMode; otherwise the existing uIDLst and combo binding are kept.
                    uIDLst = new List<UserID>();
                    using (DataTable dt = clsSQL.User_GetTransferList_New(string.Empty))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                // The label uses the Ingress account columns in UserID mode and
                                // the network account columns otherwise, but the value is iUserID
                                // in both modes.
                                uIDLst
                                    .Add(new UserID
                                    {
                                        sUserName = SystemSettings.SystemUserIDMode == SystemUserIDMode.UserID ? row["IngressUserUsername"].ToString() + " : " + row["IngressUserName"].ToString() : row["NetworkUserUsername"].ToString() + " : " + row["NetworkUserName"].ToString(),
                                        sUserID = row["iUserID"].ToString()
                                    });
                            }
                        }
                    }

                    cboUserID.ItemsSource = uIDLst;
                    cboUserID.DisplayMember = "sUserName";
                    cboUserID.ValueMember = "sUserID";
                }

                // The caption follows the current ID mode even when the list above was not
                // rebuilt.
                tblUserID.Text = SystemSettings.SystemUserIDMode == SystemUserIDMode.UserID ? clsFuncs.PopulateMultilangual("IngressUserAccount") : clsFuncs.PopulateMultilangual("NetworkUserAccount");

                // Legend
                Holiday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorHoliday);
                LeaveType.Glyph = clsFuncs.ConvertColor(MainWindow.gColorLeaveType);
                Offday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorOffday);
                Restday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorRestday);
                Workday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorWorkday);
            }
            catch (Exception ex)
            {
                // Logged only, so ShowPanel carries on after a failure here.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Page Roster -> LoadInitialData", "LoadInitialData", ex.ToString());
            }
        }
        #endregion

        #region User Interface

        /// <summary>
        /// Shows one user's roster for the year chosen in cboYear, not the iYear argument. The grid
        /// is filled asynchronously, so the method returns before the data arrives. An empty
        /// sUserID stops after the controls are refreshed, leaving the previous user's fields and
        /// grid in place.
        /// </summary>
        public void ShowPanel(string sUserID, string sEmployeeID, string sName, string sLastName, string sUsername, string sDutyGroup, int iDutyGroup, int iDutyType, int iYear, bool isFromUserList, DateTime dTimeIssue, DateTime dTimeExpiry) // เพิ่ม Shift Type
        {
            DateTime dTimeStart = DateTime.Now;
            DateTime dTimeEnd = DateTime.Now;
            DataTable dtRoster = new DataTable();
            Boolean isLeapYear = false;
            int iStartYear = 0;
            int iStartMonth = 0;
            int iStartDay = 0;
            int iEndYear = 0;
            int iEndMonth = 0;
            int iEndDay = 0;

            // Recreated on every call with only the date and weekday columns.
            this.dtRosterPlanner = new DataTable();
            dtRosterPlanner.Columns.Add("DateTime");
            dtRosterPlanner.Columns.Add("WeekDay");

            try
            {
                #region Control Language
                // Check Language ว่ามีการเปลี่ยนภาษาหรือไม่
                if (this.sLoadedLanguage != SystemSettings.LanguageCode)
                {
                    // Recorded before the refresh so a later call in the same language skips it.
                    this.sLoadedLanguage = SystemSettings.LanguageCode;

                    // Method
                    PopulateMultilangual(); // เพิ่ม Shift Type

                    // SQL เพราใน List Control จะมี 2 ภาษาเดี่ยว กับ Extend ต้อง Refresh ทุกครั้ง
                    LoadInitialData(iDutyGroup, iDutyType); // เพิ่ม Shift Type
                }
                #endregion
                #region Check Calendar
                if (this.sLoadedCalendar != SystemSettings.Calendar.ToString())
                {
                    this.sLoadedCalendar = SystemSettings.Calendar.ToString();

                    // Year and related combos are rebuilt only after the calendar setting changes.
                    InitializeCombos();
                }
                #endregion

                // Overrides the iYear argument, so the holiday lookup, year range and roster query
                // below all use the combo's year.
                iYear = AppLib.lib.clsCommon.ToInt(cboYear.EditValue);

                // Flag User on this page
                btnEdit.IsEnabled = UserPrivilege.Attendance.EditUserDutyPlanner;
                btnBack.IsEnabled = true;
                btnViewChanges.IsEnabled = true;

                this.bFromUserList = isFromUserList;

                // Runs on every call so the controls match the current duty group and type. After
                // a language change it has already run once above.
                LoadInitialData(iDutyGroup, iDutyType);

                // Leaves the early-enabled buttons as set above and does not touch the grid.
                if (sUserID == "") return;

                txtName.Text = sName;
                txtLName.Text = sLastName;
                txtDutyGroup.Text = sDutyGroup;

                #region Assign Value to Attendance Data

                // Original
                this.iShownDutyGroup = iDutyGroup;
                this.sShownEmployeeID = sEmployeeID;
                this.sShownName = sName;
                this.sShownLastName = sLastName;
                this.sShownUsername = sUsername;
                this.sShownUserID = sUserID;
                this.iShownYear = iYear;
                this.sShownDutyGroup = sDutyGroup;
                this.iShownDutyType = iDutyType;
                this.dShownIssue = dTimeIssue;
                this.dShownExpiry = dTimeExpiry;

                // RecNo
                this.sLogRecordNo = sUserID + "-" + sUsername;
                #endregion

                // Get Holiday
                clsRosterGlobal.gHoliday = Function.Attendance_GetHoliday(iYear.ToString());

                // Get Leave Type
                clsRosterGlobal.gLeavetype = AppLib.lib.clsFuncs.GetAllLeaveType();
                //
                AppLib.lib.clsFuncs.Get_CurrentYearStartEnd(iYear, ref dTimeStart, ref dTimeEnd, ref isLeapYear);
                //
                gridControl1.ItemsSource = null;
                // The loading panel and control lock are both reversed in RunWorkerCompleted,
                // whether or not the work failed.
                gridControl1.ShowLoadingPanel = true;
                TemporaryDisableControl(false);

                // Leaving the using block disposes the worker but does not stop the started work;
                // its handlers still fire.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += delegate
                    {
                        #region Assign Data to RosterData
                        // Runs off the UI thread and replaces a shared static list. The grid was
                        // unbound above, so it does not see the list until completion.
                        SystemSettings.lstAttendanceRoster = AppLib.Data.Roster.GetUserRosterReport_CurrentYear(iYear.ToString(), sUserID, sUsername, iDutyType, iDutyGroup);

                        // Index  ล่าสุด
                        if (SystemSettings.lstAttendanceRoster.Count >= 1)
                        {
                            if (iDutyType == 0) // On-Dmand
                            {
                                // For duty type 0, start and end are the dates of the first and
                                // last rows that carry the largest iShiftIndex. For indexes
                                // 1,1,2,2,2, these are the first and last of the three rows with
                                // 2.
                                dTimeStart = SystemSettings.lstAttendanceRoster.Where(l => l.iShiftIndex == clsCommon.ToInt(SystemSettings.lstAttendanceRoster.Max(n => n.iShiftIndex))).FirstOrDefault().dTime; // วันแรก PBI
                                dTimeEnd = SystemSettings.lstAttendanceRoster.Where(l => l.iShiftIndex == clsCommon.ToInt(SystemSettings.lstAttendanceRoster.Max(n => n.iShiftIndex))).LastOrDefault().dTime; // ให้ดึงถึงวันสุดท้าย
                            }
                            else
                            {
                                // iOtherRoundDays equals the largest iRoundIndex, and iNewDuties
                                // is the iDayIndex of the last row in that round. With rounds 1 to
                                // 3 and the final round-3 row at day 5, both dates come from rows
                                // with round 3 and day 5.
                                int iOtherRoundDays = clsCommon.ToInt(SystemSettings.lstAttendanceRoster.Where(l => l.iRoundIndex == clsCommon.ToInt(SystemSettings.lstAttendanceRoster.Max(n => n.iRoundIndex))).LastOrDefault().iRoundIndex); // จำนวนวัน
                                int iNewDuties = clsCommon.ToInt(SystemSettings.lstAttendanceRoster.Where(l => l.iRoundIndex == clsCommon.ToInt(SystemSettings.lstAttendanceRoster.Max(n => n.iRoundIndex))).LastOrDefault().iDayIndex); // มากเกิน

                                // The row found above matches both conditions, so these lookups
                                // always find at least one row.
                                dTimeStart = SystemSettings.lstAttendanceRoster.Where(l => l.iRoundIndex == iOtherRoundDays && l.iDayIndex == iNewDuties).FirstOrDefault().dTime; // วันแรก PBI
                                dTimeEnd = SystemSettings.lstAttendanceRoster.Where(l => l.iRoundIndex == iOtherRoundDays && l.iDayIndex == iNewDuties).LastOrDefault().dTime; // ให้ดึงถึงวันสุดท้าย
                            }
                        }
                        #endregion

                        #region Update State
                        // These out values are overwritten by the two SplitSpecialDate calls that
                        // follow.
                        AppLib.lib.clsFuncs.Get_CurrentYearStartEnd(iYear, out iStartYear, out iStartMonth, out iStartDay, out iEndYear, out iEndMonth, out iEndDay);

                        // Split Day, Month, Year
                        AppLib.lib.clsFuncs.SplitSpecialDate(dTimeStart.ToString(), out iStartYear, out iStartMonth, out iStartDay);
                        AppLib.lib.clsFuncs.SplitSpecialDate(dTimeEnd.ToString(), out iEndYear, out iEndMonth, out iEndDay);

                        // dtRoster is local to ShowPanel and shared with this delegate through the
                        // closure.
                        dtRoster.Columns.Add("DateTime");
                        dtRoster.Columns.Add("WeekDay");

                        // สร้าง Line Column ตั้งต้น 367 วัน, เพิ่ม Column เวลา จะทำให้ Column นั้น เพิ่มไปเรื่อยๆ 
                        // ในการใส่ Calendar เป็นการใส่ Tag ให้ Row รู้ว่า Tag ไหน เป็น Type ไหน ใน Calendar 
                        for (int i = clsCommon.ToInt(dTimeStart.Day) - 1; i <= 366; i++)
                        {
                            // The column count depends on the start day: a start on day 1 adds
                            // column_0 to column_366 (367 columns), and a start on day 15 adds
                            // column_14 to column_366.
                            dtRoster.Columns.Add("column_" + (i)); /* 0 -> Day 1 ... 366 -> Day 367 for 366.99 days */
                        }

                        #endregion
                    };
                    // Exceptions thrown in DoWork arrive here as e.Error rather than reaching
                    // ShowPanel's catch block.
                    worker.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs e)
                    {
                        if (e.Error != null)
                            AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Page Roster -> LoadData", "LoadData", e.Error.ToString());
                        // On error the grid is left empty instead of showing a partly filled list.
                        gridControl1.ItemsSource = e.Error == null ? SystemSettings.lstAttendanceRoster : null;
                        gridControl1.ShowLoadingPanel = false;
                        TemporaryDisableControl(true);
                        // TemporaryDisableControl(true) enables Edit unconditionally, so the
                        // user's privilege is applied again here.
                        btnEdit.IsEnabled = UserPrivilege.Attendance.EditUserDutyPlanner;
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Catches only the synchronous part; failures in the background work are handled
                // in RunWorkerCompleted.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Page Roster -> LoadData", "LoadData", ex.ToString());
            }
        }

        /// <summary>
        /// Toggles between view and edit, keeping bEditMode and the global
        /// SystemSettings.IsEditState in step. Starting from bEditMode false, the first call enters
        /// edit mode.
        /// </summary>
        public void EnabledController()
        {
            if (bEditMode)
            {
                EnabledController(false);
                bEditMode = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                bEditMode = true;
                SystemSettings.IsEditState = true;
            }
        }
        #endregion

        #region Policy Controler
        /// <summary>Disable or Enable on top-row</summary>
        /// <param name="isEnabled">true = Enable || false = Disable</param>
        protected void EnabledController(bool isEnabled)
        {
            #region Control Lock or Unlock
            // In edit mode the user and year combos are locked and pay class is unlocked; view
            // mode reverses all three.
            cboUserID.IsEnabled = !isEnabled;
            cboYear.IsEnabled = !isEnabled;
            cboPayClass.IsEnabled = isEnabled;

            #region Grid
            // The grid's row cell menu is available only while editing.
            tableView1.IsRowCellMenuEnabled = isEnabled;
            #endregion

            #region Top-Right
            // Edit mode shows Default, Auto, Apply and Cancel and hides Back, View Changes and
            // Edit. Hidden keeps each button's layout space, so the toolbar does not shift.
            if (isEnabled) /* Edit */
            {
                btnDefault.Visibility = Visibility.Visible;
                btnAuto.Visibility = Visibility.Visible;
                btnBack.Visibility = Visibility.Hidden;
                btnViewChanges.Visibility = Visibility.Hidden;
                btnEdit.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else /* Done */
            {
                btnDefault.Visibility = Visibility.Hidden;
                btnAuto.Visibility = Visibility.Hidden;
                btnBack.Visibility = Visibility.Visible;
                btnViewChanges.Visibility = Visibility.Visible;
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
            }
            #endregion

            #endregion
        }
        /// <summary>
        /// Changes only IsEnabled, not visibility, so it works alongside EnabledController's button
        /// layout. cboPayClass is not touched. Passing true enables every button regardless of
        /// privilege, which is why callers re-apply the Edit privilege afterwards.
        /// </summary>
        protected void TemporaryDisableControl(bool isEnabled)
        {
            #region Control Lock or Unlock
            cboUserID.IsEnabled = isEnabled;
            cboYear.IsEnabled = isEnabled;

            btnAuto.IsEnabled = isEnabled;
            btnDefault.IsEnabled = isEnabled;
            btnBack.IsEnabled = isEnabled;
            btnViewChanges.IsEnabled = isEnabled;
            btnEdit.IsEnabled = isEnabled;
            btnApply.IsEnabled = isEnabled;
            btnCancel.IsEnabled = isEnabled;
            #endregion
        }
        #endregion
        #endregion
    }
}

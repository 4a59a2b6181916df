/*
 * Prepares and switches the roster panel for one user and year. PopulateXML_Translation reads the
 * duty group's roster settings into the `_bg*` fields and `_RosterMode`, sets up the shift radio
 * buttons, fills the pay class and user combos, and recolours the legend glyphs. ShowPanel reloads
 * language- and calendar-dependent content when those settings have changed, copies the chosen
 * user's details into the panel's fields, and loads holidays and leave types into clsRosterGlobal.
 * It then works out the year's bounds and starts a BackgroundWorker that runs
 * worker_Load_Setting_Data and then worker_Completed. EnabledController flips between view and
 * edit mode, and TemporaryDisableControl turns the selectors and buttons on or off together
 * without changing which of them are visible.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using AppLib.model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using DevExpress.Xpf.Grid;


using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlUserRosterRTL.xaml
    /// </summary>
    public partial class pnlUserRosterRTL : UserControl
    {
        /// <summary>
        /// Only the first row of the duty group's roster info is read. The "Days" value decides how
        /// many shift buttons can be picked, and the `_bg*` fields are the background settings for
        /// the grid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void PopulateXML_Translation(int dutyGroup, int dutyType)
        {
            try
            {
                // When the query returns no rows, AA stays empty, so the switch below falls to its
                // default branch and only shift 1 is enabled.
                string AA = string.Empty;
                using (DataTable dtRosterTypeData = clsSQL.Roster_GetAllInfo(dutyGroup.ToString()))
                {
                    // With no rows, the `_bg*` fields keep whatever values an earlier call left in
                    // them.
                    if (dtRosterTypeData.Rows.Count > 0)
                    {
                        AA = dtRosterTypeData.Rows[0]["Days"].ToString();
                        _bgStart = dtRosterTypeData.Rows[0]["bgStart"].ToString();
                        _bgThis = dtRosterTypeData.Rows[0]["bgThis"].ToString();
                        _bgStartNext = dtRosterTypeData.Rows[0]["bgStartNext"].ToString();
                        _bgDayBeforeRest = dtRosterTypeData.Rows[0]["bgDayBeforeRest"].ToString();
                        _bgStartBeforeDay = dtRosterTypeData.Rows[0]["bgStartBeforeDay"].ToString();
                    }
                }


                // A dutyType of 0 means a single shift: the shift row shrinks to 10 and every
                // radio is hidden. A dutyType of 1 shows all three radios. Any other value leaves
                // the shift controls and `_RosterMode` unchanged.
                if (dutyType == 0)
                {
                    this.rowShift.Height = new GridLength(10.0);
                    rdbShift_1.IsChecked = true;
                    rdbShift_1.Visibility = Visibility.Hidden;
                    rdbShift_2.Visibility = Visibility.Hidden;
                    rdbShift_3.Visibility = Visibility.Hidden;
                    // Shift 1 is still checked while hidden, so any code that reads the selected
                    // shift sees shift 1.
                    _RosterMode = clsConstants.Roster_1 + usFlowDirectionRTL;
                }
                else if (dutyType == 1)
                {
                    this.rowShift.Height = new GridLength(35.0);
                    rdbShift_1.IsChecked = true;
                    // Number_1 enables shift 1 only, Number_2 enables shifts 1 and 2, and Number_3
                    // enables all three. Any other Days value behaves like Number_1.
                    switch (AA)
                    {
                        case clsConstants.Number_1:
                            rdbShift_1.IsEnabled = true;
                            rdbShift_2.IsEnabled = false;
                            rdbShift_3.IsEnabled = false;
                            break;
                        case clsConstants.Number_2:
                            rdbShift_1.IsEnabled = true;
                            rdbShift_2.IsEnabled = true;
                            rdbShift_3.IsEnabled = false;
                            break;
                        case clsConstants.Number_3:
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
                    rdbShift_1.Visibility = Visibility.Visible;
                    rdbShift_2.Visibility = Visibility.Visible;
                    rdbShift_3.Visibility = Visibility.Visible;
                    _RosterMode = clsConstants.Roster_2 + usFlowDirectionRTL;
                }

                #region Population User name:
                if(IngressLib.SystemSettings.ShowPayClass == clsConstants.GlobalValue_True)
                {
                    tblPayClass.Visibility = Visibility.Visible;
                    cboPayClass.Visibility = Visibility.Visible;
                    List<Schedule> lstPayClass = new List<Schedule>();
                    // The leading blank entry with value 0 lets the user leave the pay class
                    // unselected.
                    lstPayClass.Add(new Schedule { sSchedule = "", iSchedule = 0 });
                    using (DataTable dt = clsSQL.PayClass_Get())
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                // The display text is the numeric ID, then the separator, then the
                                // name. For example, ID 5 is shown as "5" followed by
                                // GlobalValue_DotSpace and the name, while its value is the
                                // integer 5.
                                lstPayClass.Add(new Schedule {
                                    sSchedule = clsCommon.ToInt(row[clsConstants.Field_psPayClass_ID]) + clsConstants.GlobalValue_DotSpace + row[clsConstants.Field_cName] ,
                                    iSchedule = clsCommon.ToInt(row[clsConstants.Field_psPayClass_ID])
                                });
                            }
                        }
                    }
                    cboPayClass.ItemsSource = lstPayClass;
                    cboPayClass.DisplayMember = clsConstants.GlobalValue_sSchedule;
                    cboPayClass.ValueMember = clsConstants.GlobalValue_iSchedule;
                }
                else
                {
                    tblPayClass.Visibility = Visibility.Hidden;
                    cboPayClass.Visibility = Visibility.Hidden;
                }

                // The user list is only rebuilt when the loaded mode differs from the current
                // system user-ID mode. Otherwise the combo keeps its earlier items.
                if (_LoadedUserIDMode != IngressLib.SystemSettings.SystemUserIDMode.ToString())
                {
                    _lisUserID = new List<UserID>();
                    using (DataTable dt = clsSQL.User_GetTransferList_New(string.Empty))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow Dr in dt.Rows)
                            {
                                _lisUserID.Add(new UserID
                                {
                                    sUserName = IngressLib.SystemSettings.SystemUserIDMode == SystemUserIDMode.Username ? Dr[clsConstants.Field_User_CName].ToString() + clsConstants.GlobalValue_DotSpace + Dr[clsConstants.Field_User_UserName].ToString() 
                                    : Dr[clsConstants.Field_User_UserName].ToString() + clsConstants.GlobalValue_SpaceDash + Dr[clsConstants.Field_User_CName].ToString(),
                                    sUserID = Dr[clsConstants.DatabaseValue_sUserID].ToString()
                                });
                            }
                        }
                    }
                    cboUserID.ItemsSource = _lisUserID;
                    cboUserID.DisplayMember = clsConstants.GlobalValue_sUserName;
                    cboUserID.ValueMember = clsConstants.DatabaseValue_sUserID;
                }
                // The label follows the same mode switch as the combo items, so the caption
                // matches the format of the entries.
                tblUserID.Text = IngressLib.SystemSettings.SystemUserIDMode == SystemUserIDMode.Username ? clsFuncs.PopulateMultilangual(clsConstants.Language_PersonNameRTL) : clsFuncs.PopulateMultilangual(clsConstants.Language_UserID);
                #endregion

                #region Update Color:
                // The legend colours are read from MainWindow on every call, so colour changes
                // made elsewhere show up the next time the panel is shown.
                Holiday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorHoliday);
                LeaveType.Glyph = clsFuncs.ConvertColor(MainWindow.gColorLeaveType);
                Offday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorOffday);
                Restday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorRestday);
                Workday.Glyph = clsFuncs.ConvertColor(MainWindow.gColorWorkday);
                #endregion

            }
            catch (Exception ExceptionErrorLog)
            {
                // Errors are logged and swallowed. Controls set before the failure keep their new
                // state.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, clsConstants.Header_Roster_Code, clsConstants.Errorlog_PopulateXML_Translation, ExceptionErrorLog.ToString());
            }
        }

        /// <summary>
        /// Sets up the panel for one user. A blank sUserID stops after the controls are set up, so
        /// no user data is stored and the grid is not reloaded. The actual roster loading happens
        /// asynchronously after this method returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowPanel(string sUserID, string sEmployeeID, string sName, string sLastName, string sUsername, string sDutyGroup, int iDutyGroup, int iDutyType, int iYear, bool isFromUserList, DateTime dTimeIssue, DateTime dTimeExpiry)
        {
            // These are placeholders only. Get_CurrentYearStartEnd overwrites both dates and the
            // leap flag through ref.
            DateTime dTimeStart = System.DateTime.Now;
            DateTime dTimeEnd = System.DateTime.Now;
            DataTable dtRoster = new DataTable();
            bool isLeapYear = false;

            // These bounds stay 0 here and are handed unchanged to both worker handlers.
            int iStartYear = 0;
            int iStartMonth = 0;
            int iStartDay = 0;
            int iEndYear = 0;
            int iEndMonth = 0;
            int iEndDay = 0;
            // The excluded-days table is rebuilt empty on every call, before the try block, so it
            // is reset even if a later step fails.
            _dtExcludedDays = new DataTable();
            _dtExcludedDays.Columns.Add(clsConstants.Field_CodeText);
            _dtExcludedDays.Columns.Add(clsConstants.Field_sCode);

            try
            {
                // After a language change PopulateXML_Translation runs here and then again below,
                // so on that path it executes twice.
                if (_LoadedLanguage != IngressLib.SystemSettings.LanguageCode)
                {
                    _LoadedLanguage = IngressLib.SystemSettings.LanguageCode;
                    SetMultilingualText();
                    PopulateXML_Translation(iDutyGroup, iDutyType);
                }
                // The year list is refilled only when the calendar setting has changed since it
                // was last loaded.
                if (_LoadedCalendar != IngressLib.SystemSettings.Calendar.ToString())
                {
                    _LoadedCalendar = IngressLib.SystemSettings.Calendar.ToString();
                    SetData_Year();
                }

                // The iYear argument is replaced by the year selected in cboYear, so whatever
                // value the caller passes is ignored.
                iYear = clsCommon.ToInt(cboYear.EditValue);
                // Whether Edit is enabled follows the user's privilege, while Back and View
                // Changes are always re-enabled here.
                btnEdit.IsEnabled = IngressLib.UserPrivilege.Attendance.EditUserDutyPlanner;
                btnBack.IsEnabled = true;
                btnViewChanges.IsEnabled = true;
                _blFromUserList = isFromUserList;

                PopulateXML_Translation(iDutyGroup, iDutyType);

                if (sUserID == clsConstants.GlobalValue_Blank)
                    return;

                txtName.Text = sName;
                txtLName.Text = sLastName;
                txtDutyGroup.Text = sDutyGroup;

                _RID = iDutyGroup;
                _EmployeeID = sEmployeeID;
                _Name = sName;
                _LastName = sLastName;
                _Username = sUsername;
                _UserID = sUserID;
                _Year = iYear;
                _DutyGroup = sDutyGroup;
                _DutyType = iDutyType;
                _IssueDate = dTimeIssue;
                _ExpiryDate = dTimeExpiry;

                // The title has the form user ID, separator, username, dash, roster title.
                _RecordTitle = sUserID + clsConstants.GlobalValue_DotSpace + sUsername + clsConstants.GlobalValue_SpaceDash + clsConstants.Header_Roster_Title;


                // Holidays and leave types are written to shared globals before the worker starts,
                // so the background load reads the values for the chosen year.
                clsRosterGlobal.gHoliday = Function.Attendance_GetHoliday(iYear.ToString());
                clsRosterGlobal.gLeavetype = clsFuncs.GetAllLeaveType();
                clsFuncs.Get_CurrentYearStartEnd(iYear, ref dTimeStart, ref dTimeEnd, ref isLeapYear);

                // The grid is emptied and its loading panel shown before the background load
                // begins.
                gridControl1.ItemsSource = null;
                this.gridControl1.ShowLoadingPanel = true;
                SwitchGridRowCellMenu();

                // RunWorkerAsync returns at once. An exception inside DoWork does not reach the
                // catch below; BackgroundWorker passes it to RunWorkerCompleted in e.Error
                // instead.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (sender1, e1) => worker_Load_Setting_Data(sender1, e1, dTimeStart, dTimeEnd, iStartYear, iStartMonth, iStartDay, iEndYear, iEndMonth, iEndDay, isLeapYear);
                    worker.RunWorkerCompleted += (sender1, e1) => worker_Completed(sender1, e1, dTimeStart, dTimeEnd, iStartYear, iStartMonth, iStartDay, iEndYear, iEndMonth, iEndDay, isLeapYear);
                    worker.RunWorkerAsync();
                }

            }
            catch (Exception ExceptionErrorLog)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, clsConstants.Header_Roster_Code, clsConstants.Errorlog_ShowPanel, ExceptionErrorLog.ToString());
            }
        }

        /// <summary>
        /// Toggles between view and edit mode and mirrors the new state into the global IsEditState
        /// flag. Calling it twice returns to the starting mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EnabledController()
        {
            if (_blEditing)
            {
                EnabledController(false);
                _blEditing = false;
                IngressLib.SystemSettings.IsEditState = false;

            }
            else
            {
                EnabledController(true);
                _blEditing = true;
                IngressLib.SystemSettings.IsEditState = true;

            }
        }

        /// <summary>
        /// A value of true means edit mode: the user and year selectors lock, pay class and the row
        /// cell menu open up, and Default, Auto, Apply and Cancel replace Back, View Changes and
        /// Edit. A value of false reverses all of this.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void EnabledController(bool isEnabled)
        {
            cboUserID.IsEnabled = !isEnabled;

            cboYear.IsEnabled = !isEnabled;
            cboPayClass.IsEnabled = isEnabled;

            this.tableView1.IsRowCellMenuEnabled = isEnabled;

            if (isEnabled)
            {
                btnDefault.Visibility = Visibility.Visible;
                btnAuto.Visibility = Visibility.Visible;
                btnBack.Visibility = Visibility.Hidden;
                btnViewChanges.Visibility = Visibility.Hidden;
                btnEdit.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                btnDefault.Visibility = Visibility.Hidden;
                btnAuto.Visibility = Visibility.Hidden;
                btnBack.Visibility = Visibility.Visible;
                btnViewChanges.Visibility = Visibility.Visible;
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// Changes only IsEnabled, never Visibility, so the edit or view layout set by
        /// EnabledController stays as it is. cboPayClass is not affected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void TemporaryDisableControl(bool isEnabled)
        {
            cboUserID.IsEnabled = isEnabled;
            cboYear.IsEnabled = isEnabled;

            btnAuto.IsEnabled = isEnabled;
            btnDefault.IsEnabled = isEnabled;

            btnBack.IsEnabled = isEnabled;
            btnViewChanges.IsEnabled = isEnabled;
            btnEdit.IsEnabled = isEnabled;
            btnApply.IsEnabled = isEnabled;
            btnCancel.IsEnabled = isEnabled;
        }


    }
}

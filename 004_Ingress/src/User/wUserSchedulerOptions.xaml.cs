/*
 * Backs a window that creates, edits or duplicates a scheduled upload or delete of user data to
 * devices, with optional filters by device and by department or user list. LoadUI is the entry
 * point: it refreshes localized text and theme only when they changed, resets the controls, then
 * LoadDefault fills them from a stored record, from an object passed earlier through
 * LoadAddFromWinDevice, or leaves the defaults, and snapshots the starting values into
 * objScheduler. On OK, StoreUserScheduler inserts or updates the record and WriteAuditLog logs
 * each field that differs from that snapshot. The checkbox handlers keep each select-all box in
 * step with its children, and closing usually hides the window so the same instance can be shown
 * again.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ingress.reports.popup;
using DevExpress.Xpf.Core;
using TreeViewHelpers;
using static AppLib.Data.Function;
using static AppLib.lib.clsConst;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    public partial class wUserSchedulerOptions : DXWindow
    {
        /// <summary>
        /// Selected departments. The constructor defines two columns, but LoadDefault and
        /// btnUserDept_Click replace the whole table with the one returned by the lookup or the
        /// dialog, so the columns in use come from that source.
        /// </summary>
        DataTable dtDept = new DataTable();
        /// <summary>
        /// Selected users. Like dtDept, it is replaced wholesale by the user lookup in LoadDefault
        /// or by the dialog result in btnUserDept_Click, so its columns depend on whichever source
        /// filled it last.
        /// </summary>
        DataTable dtUser = new DataTable();

        /// <summary>
        /// True means no department or user filter. GetUser and GetDepartment then return an empty
        /// string, which LoadDefault reads back as "everyone".
        /// </summary>
        bool bAllDept = true;
        /// <summary>
        /// Chooses which table holds the current selection: true means dtUser, false means dtDept.
        /// btnUserDept_Click passes a copy of that table to the dialog and clears the other table
        /// after it closes.
        /// </summary>
        bool bAllUser = false;

        string sDevice = string.Empty;
        /// <summary>
        /// Localized "all device" text set in PopulateMultilangual. It is also shown in the
        /// user/department box when nothing specific is chosen, so it must be loaded before
        /// InitControlSettings runs.
        /// </summary>
        string sAllDevice = string.Empty;
        string sLang = string.Empty;
        string sTheme = string.Empty;

        /// <summary>
        /// Device codes handed to wDevice and saved by GetDevice. When bAllDevice is true,
        /// GetDevice ignores this field and saves an empty string.
        /// </summary>
        string sDeviceCode = string.Empty;
        /// <summary>
        /// Starts true so a new schedule targets every device until btnDevice_Click or LoadDefault
        /// narrows it.
        /// </summary>
        bool bAllDevice = true;
        string sDeviceName = string.Empty;
        string sDeviceDisplay = string.Empty;
        string sDeviceToolTip = string.Empty;

        /// <summary>
        /// Device names split on commas. These feed the short display text and the one-per-line
        /// tooltip for txtDevice.
        /// </summary>
        List<string> vDeviceName = new List<string>();

        string sDeptDisplay = string.Empty;
        string sDeptToolTip = string.Empty;

        List<string> vDepartmentName = new List<string>();

        /// <summary>
        /// Holds the values as they were when the form was loaded. InitObjectClass fills it, and
        /// WriteAuditLog compares it with the current controls to decide which changes to log.
        /// </summary>
        objUserScheduler objScheduler = new objUserScheduler();
        /// <summary>
        /// Zero means the form is creating a new schedule, so OK inserts a record and the audit log
        /// type is INSERT. Any other value is the ID of the record being edited, so OK updates that
        /// record and the log type is UPDATE.
        /// </summary>
        int iSchedulerID = 0;

        /// <summary>
        /// Holds whether the last save succeeded and is exposed through ReloadData. LoadUI and
        /// Cancel reset it to false, and btnOK_Click sets it from StoreUserScheduler.
        /// </summary>
        bool bCancelAction = false;

        string sUserID = string.Empty;
        string sUser = string.Empty;
        string sUserDisplay = string.Empty;
        string sUserToolTip = string.Empty;

        List<string> vUserName = new List<string>();

        bool bNewWindow = false;

        /// <summary>
        /// Prefilled schedule passed in through LoadAddFromWinDevice. When it is set and
        /// iSchedulerID is zero, LoadDefault fills the form from it, and Window_Closing lets the
        /// window really close instead of hiding. No shown code sets it back to null.
        /// </summary>
        objUserScheduler _userScheduler = null;

        /// <summary>
        /// Upload option boxes. InitControlSettings rebuilds this list, and btnOK_Click requires at
        /// least one box in the list for the chosen action to be checked.
        /// </summary>
        List<CheckBox> chectboxUploadAccess = new List<CheckBox>();
        /// <summary>
        /// Delete option boxes. There is no photo box here, which matches StoreUserScheduler always
        /// saving OptPhoto as 0 for a delete.
        /// </summary>
        List<CheckBox> chectboxDeleteAccess = new List<CheckBox>();

        /// <summary>
        /// Builds the window once. The data-dependent setup is left to LoadUI, which callers run
        /// each time the window is shown.
        /// </summary>
        public wUserSchedulerOptions()
        {
            InitializeComponent();

            ControlInvoker.GenerateLocalizationForWindow(this);
            
            // The action combo gets its theme here. The window as a whole is themed later in
            // LoadUI, and only when the theme name changes.
            ControlInvoker.SetTheme(cboAction);
            this.DataContext = MainWindow.objMainWindow;

            bNewWindow = ControlInvoker.GetHardwareIDUserSchedulerSupportStatus();
            txtActionDate.IgnoreBlank = true;

            //For Keyboard Action
            btnOK.IsDefault = true;
            // With IsDefault and IsCancel set, Enter presses OK and Escape presses Cancel, so
            // keyboard use goes through the same validation and closing paths as the mouse.
            btnCancel.IsCancel = true;
            //---------End----------

            dtUser.Columns.Clear();
            // "DeptSchedulerDetailID" is the column GetUser serializes when it builds the saved
            // user list.
            dtUser.Columns.Add("DeptSchedulerDetailID");
            dtUser.Columns.Add(FieldName.USER_ID);
            dtUser.Columns.Add(FieldName.USER_EMPLOYEE_CODE);

            dtDept.Columns.Clear();
            dtDept.Columns.Add(FieldName.DEPT_ID);
            dtDept.Columns.Add(FieldName.DEPT_NAME);
        }

        /// <summary>
        /// Resets the form to a new schedule: controls enabled, first action selected, run at
        /// midnight tomorrow, enabled checked, and all devices and departments. LoadDefault runs
        /// after this and overrides these values when a record or a prefilled object exists.
        /// </summary>
        protected void InitControlSettings()
        {
            this.EnableDisableControl(true);
            cboAction.SelectedIndex = 0;

            DateTime dt = DateTime.Now.AddDays(1);
            // The time is cut to midnight, so a call at 15:30 gives the start of the next day at
            // 00:00, shown as "00:00" in the time box.
            DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);

            txtActionDate.DisplayDate(dt2.Date);
            txtActionTime.Text = clsCommon.ToTimeFormat_NoSeconds(dt2);

            chkEnabled.IsChecked = true;
            txtDesc.Text = string.Empty;

            dtDept.Clear();
            dtUser.Clear();

            // These reset to the "everything" state. bAllUser is left as it is, so it keeps the
            // value from the previous load.
            bAllDevice = true;
            bAllDept = true;

            txtDevice.Text = sAllDevice;
            txtUserDept.Text = sAllDevice;

            txtDevice.ToolTip = null;
            txtUserDept.ToolTip = null;

            // This follows EnableDisableControl(true). Attendance builds gate access on the
            // upload-user right; other builds gate it on the transfer-access-group right.
            chkAccessUpload.IsEnabled = chkAccessUpload.IsTabStop = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.PCATTENDANCE ? IngressLib.UserPrivilege.User.UploadUser : IngressLib.UserPrivilege.AccessLevel.TransferAccessGroup;
            chkAccessDelete.IsEnabled = chkAccessDelete.IsTabStop = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.PCATTENDANCE ? IngressLib.UserPrivilege.User.UploadUser : IngressLib.UserPrivilege.AccessLevel.TransferAccessGroup;
            chkSelectDataUpload.IsChecked = true;
            chkSelectDataDelete.IsChecked = true;

            // The lists are rebuilt on every reset. The upload list has six boxes and the delete
            // list has five, because delete has no photo option.
            chectboxUploadAccess = new List<CheckBox>() { chkUserInfoUpload, chkFingerprintUpload, chkFaceIDUpload, chkCardIDUpload, chkPhotoUpload, chkAccessUpload };
            chectboxDeleteAccess = new List<CheckBox>() { chkFingerprintDelete, chkFaceIDDelete, chkCardIDDelete, chkAccessDelete, chkUserInfoDelete };
        }

        /// <summary>
        /// Snapshots the form for the audit log. A new schedule gets an empty snapshot, so every
        /// filled field counts as a change. An existing one copies the current controls, which is
        /// why LoadDefault calls this only after it has filled them.
        /// </summary>
        protected void InitObjectClass()
        {
            if (iSchedulerID == 0)
            {
                objScheduler.Action = "";
                objScheduler.iAction = 0;
                objScheduler.iEnabled = 0;
                objScheduler.RunTime = "";
                objScheduler.StartRun = "";
                objScheduler.Enabled = "";
                objScheduler.Description = "";
            }
            else
            {
                // SelectedItem is the localized text added by LoadDropdownlist, so the stored
                // Action text follows the current language.
                objScheduler.Action = cboAction.SelectedItem.ToString();
                objScheduler.iAction = cboAction.SelectedIndex;
                objScheduler.iEnabled = GetCheckEditValue(chkEnabled);
                objScheduler.RunTime = GetRunTime();
                objScheduler.StartRun = GetStartRun();
                // Enabled is stored twice: as a 0/1 number and as its localized yes/no text from
                // GetYesNoDesc.
                objScheduler.Enabled = GetYesNoDesc(GetCheckEditValue(chkEnabled));
                objScheduler.Description = txtDesc.Text.Trim();
            }
        }

        /// <summary>
        /// Sets every caption from the current language. LoadUI calls it only when the language
        /// code changes. It also fills sAllDevice, which later steps use as the "everything"
        /// display text.
        /// </summary>
        protected void PopulateMultilangual()
        {
            Title = clsFuncs.PopulateMultilangual(nameof(LanguageKey.title_user_scheduler));
            sAllDevice = clsFuncs.PopulateMultilangual(nameof(LanguageKey.all_device));

            groupBoxUserScheduler.Header = clsFuncs.PopulateMultilangual(nameof(LanguageKey.group_scheduler));
            groupBoxOption.Header = clsFuncs.PopulateMultilangual(nameof(LanguageKey.group_option));

            lblAction.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.action));
            // The date label adds a left bracket and the localized name of the configured date
            // format, so users can see the expected input pattern.
            lblActionDateTime.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.action_date_time)) + Constructor.Text.BracketLeft + clsFuncs.PopulateMultilangual(IngressLib.SystemSettings.DateFormatInText);
            lblDesc.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.description));
            lblEnabled.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.enabled));

            lblDevice.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.device));
            lblUserDept.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.user_dept)) + Constructor.Text.BracketLeft + clsFuncs.PopulateMultilangual(nameof(LanguageKey.click_to_select));

            lblUserDataUpload.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.upload));
            chkSelectDataUpload.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.select_all));
            tblUserInfoUpload.Text = clsFuncs.PopulateMultilangual(nameof(LanguageKey.biodata));
            // Attendance builds show the plain fingerprint caption. Other builds add a bracketed
            // "biometric" qualifier.
            tblFingerprintUpload.Text = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.PCATTENDANCE
                                      ? clsFuncs.PopulateMultilangual(nameof(LanguageKey.fingerprint))
                                      : clsFuncs.PopulateMultilangual(nameof(LanguageKey.fingerprint)) + Constructor.Text.BracketLeft + clsFuncs.PopulateMultilangual(nameof(LanguageKey.biometric));
            tblFaceIDUpload.Text = clsFuncs.PopulateMultilangual(nameof(LanguageKey.face));
            tblCardIDUpload.Text = clsFuncs.PopulateMultilangual(nameof(LanguageKey.cardno));
            tblPhotoUpload.Text = clsFuncs.PopulateMultilangual(nameof(LanguageKey.photo));
            // The access caption follows the same build split as the privilege gate in
            // InitControlSettings: transfer-access-group text for attendance builds and
            // access-level text for others.
            tblAccessUpload.Text = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.PCATTENDANCE
                                 ? clsFuncs.PopulateMultilangual(nameof(LanguageKey.transfer_access_group))
                                 : clsFuncs.PopulateMultilangual(nameof(LanguageKey.access_level));

            lblUserDataDelete.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.delete));
            chkSelectDataDelete.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.select_all));
            tblFingerprintDelete.Text = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.PCATTENDANCE
                                      ? clsFuncs.PopulateMultilangual(nameof(LanguageKey.fingerprint))
                                      : clsFuncs.PopulateMultilangual(nameof(LanguageKey.fingerprint)) + Constructor.Text.BracketLeft + clsFuncs.PopulateMultilangual(nameof(LanguageKey.biometric));
            tblFaceIDDelete.Text = clsFuncs.PopulateMultilangual(nameof(LanguageKey.face));
            tblCardIDDelete.Text = clsFuncs.PopulateMultilangual(nameof(LanguageKey.cardno));
            tblAccessDelete.Text = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.PCATTENDANCE
                                 ? clsFuncs.PopulateMultilangual(nameof(LanguageKey.transfer_access_group))
                                 : clsFuncs.PopulateMultilangual(nameof(LanguageKey.access_level));
            tblUserInfoDelete.Text = clsFuncs.PopulateMultilangual(nameof(LanguageKey.biodata));

            btnOK.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.button_ok));
            btnDuplicate.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.button_duplicate));
            btnCancel.Content = clsFuncs.PopulateMultilangual(nameof(LanguageKey.button_close));
        }

        /// <summary>
        /// Sets every child box in both the upload and delete groups, not just the visible one. A
        /// disabled access box is forced unchecked, so an option the user has no right to cannot
        /// end up selected.
        /// </summary>
        private void SelectAllUploadAndDelete(bool bEnabled)
        {
            chkFingerprintUpload.IsChecked = bEnabled;
            chkFaceIDUpload.IsChecked = bEnabled;
            chkCardIDUpload.IsChecked = bEnabled;
            chkUserInfoUpload.IsChecked = bEnabled;
            chkPhotoUpload.IsChecked = bEnabled;
            chkAccessUpload.IsChecked = chkAccessUpload.IsEnabled ? bEnabled : false;

            chkFingerprintDelete.IsChecked = bEnabled;
            chkFaceIDDelete.IsChecked = bEnabled;
            chkCardIDDelete.IsChecked = bEnabled;
            chkUserInfoDelete.IsChecked = bEnabled;
            chkAccessDelete.IsChecked = chkAccessDelete.IsEnabled ? bEnabled : false;
        }

        /// <summary>
        /// Prepares the window each time it is shown. iSchedulerID is zero for a new schedule or
        /// the ID of a stored one. Captions, combo items and theme are rebuilt only when the cached
        /// language or theme name differs from the current setting; both caches start empty.
        /// </summary>
        public void LoadUI(int iSchedulerID)
        {
            if (sLang != IngressLib.SystemSettings.LanguageCode)
            {
                sLang = IngressLib.SystemSettings.LanguageCode;
                PopulateMultilangual();
                // The combo items are localized strings, so they are reloaded together with the
                // captions. This also resets the action to index 0.
                LoadDropdownlist();
            }

            if (sTheme != IngressLib.SystemSettings.ThemeName)
            {
                sTheme = IngressLib.SystemSettings.ThemeName;
                ControlInvoker.SetTheme(this);
            }

            // Stored before LoadDefault, which reads the field to pick its branch and may reset it
            // to zero.
            this.iSchedulerID = iSchedulerID;
            bCancelAction = false;

            // The time mask is applied first. InitControlSettings then writes the default time,
            // and LoadDefault may overwrite it with the stored value.
            LoadDateControl();
            InitControlSettings();

            LoadDefault();

            // Runs last, so the user-scheduler privilege decides whether OK can be clicked,
            // overriding what LoadDefault set. Visibility changes made by LoadDefault are kept.
            btnOK.IsEnabled = IngressLib.UserPrivilege.User.UserSchedular;
        }

        /// <summary>
        /// Chooses the data source. With no ID and no prefilled object, the defaults stay. With an
        /// ID and no prefilled object, the stored record is read. With a prefilled object and no
        /// ID, that object is used. Any other combination fills nothing. Every path ends with the
        /// audit snapshot.
        /// </summary>
        protected void LoadDefault()
        {
            try
            {
                if (iSchedulerID == 0 && _userScheduler == null)
                {
                    cboAction.SelectedIndex = 0;
                }
                else if (iSchedulerID != 0 && _userScheduler == null)
                {
                    // Load UI from Windows Scheduler
                    objUserScheduler obj = GetUserSchedulerByUserSchedulerID(iSchedulerID);
                    if (obj != null)
                    {
                        // If the action change handler fires here, it rechecks every box. For that
                        // reason the stored options are assigned further down, after this line.
                        cboAction.SelectedIndex = obj.iAction;

                        // When both command strings are present, the record is opened read-only
                        // and only Duplicate is offered. EnableDisableControl(false) hides OK and
                        // shows Duplicate.
                        bool IsDisable = !string.IsNullOrWhiteSpace(obj.CommandStart) && !string.IsNullOrWhiteSpace(obj.CommandExecute);
                        this.EnableDisableControl(!IsDisable);

                        // Exactly one command string being present makes the record unusable. All
                        // inputs are disabled and both OK and Duplicate are hidden, leaving only
                        // Cancel.
                        bool IsInvalid = (string.IsNullOrWhiteSpace(obj.CommandStart) != string.IsNullOrWhiteSpace(obj.CommandExecute));
                        if (IsInvalid)
                        {
                            this.EnableDisableControl(false);
                            btnOK.IsEnabled = false;
                            btnDuplicate.IsEnabled = false;

                            btnOK.Visibility = Visibility.Collapsed;
                            btnDuplicate.Visibility = Visibility.Collapsed;
                        }

                        chkEnabled.IsChecked = obj.iEnabled == 1;
                        txtDesc.Text = obj.Description;

                        DateTime dt = DateTime.Now.AddDays(1);
                        DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);

                        // Blank stored values fall back to midnight tomorrow, the same default
                        // InitControlSettings uses.
                        if (string.IsNullOrWhiteSpace(obj.RunTime))
                            txtActionTime.Text = clsCommon.ToTimeFormat_NoSeconds(dt2);
                        else
                            txtActionTime.Text = obj.RunTime;

                        if (string.IsNullOrWhiteSpace(obj.StartRun))
                            txtActionDate.DisplayDate(dt2.Date);
                        else
                            txtActionDate.DisplayDate(obj.StartRun);

                        // An empty device option means all devices, which is the reverse of how
                        // GetDevice saves that state.
                        if (string.IsNullOrWhiteSpace(obj.OptDevice))
                        {
                            bAllDevice = true;
                            txtDevice.Text = sDevice = sAllDevice;
                            sDeviceCode = sDeviceName = sAllDevice;

                            txtDevice.ToolTip = null;
                        }
                        else
                        {
                            bAllDevice = false;
                            sDeviceCode = obj.OptDevice;
                            // The stored codes are turned into comma-separated names, which are
                            // split for the display text and tooltip.
                            sDevice = sDeviceName = GetReportSchedulerDetail_Device(sDeviceCode);
                            vDeviceName = sDeviceName.Split(',').ToList();

                            sDeviceDisplay = Report_tbDisplayFormat_Text(vDeviceName);
                            sDeviceToolTip = Report_tbDisplayFormat_List(vDeviceName);
                            txtDevice.Text = sDeviceDisplay;
                            txtDevice.ToolTip = sDeviceToolTip;
                        }

                        // A department filter takes priority over a user list. When both are
                        // empty, the schedule covers everyone.
                        if (obj.OptDepartment != "")
                        {
                            bAllDept = false;
                            bAllUser = false;

                            dtDept = GetDepartmentNameByDepartmentId(obj.OptDepartment);

                            // Only the department name column is used for display. dtDept itself
                            // is kept as the selection that the dialog and GetDepartment read.
                            vDepartmentName = (from d in dtDept.AsEnumerable() select d.Field<string>(FieldName.DEPT_NAME)).ToList();
                            sDeptDisplay = Report_tbDisplayFormat_Text(vDepartmentName);
                            sDeptToolTip = Report_tbDisplayFormat_List(vDepartmentName);
                            txtUserDept.Text = sDeptDisplay;
                            txtUserDept.ToolTip = clsFuncs.PopulateMultilangual(nameof(LanguageKey.include_subdept)) + Constructor.Text.BracketLeft + Environment.NewLine + sDeptToolTip;
                        }
                        else if (obj.OptUser != "")
                        {
                            bAllDept = false;
                            bAllUser = true;

                            // The "All user:" prefix is removed before splitting, so "All
                            // user:a,b" gives the two IDs "a" and "b".
                            List<string> vUserID = obj.OptUser.Replace("All user:", "").Split(',').ToList();

                            dtUser = clsFuncs.GetReportSchedulerDetail_User(obj.OptUser);

                            // If the lookup returns fewer rows than there are stored IDs, a row
                            // holding only the user ID is added for each missing ID. For example,
                            // with IDs a, b, c and rows for a and c only, a row for b is added so
                            // it still appears in the list.
                            if (dtUser.Rows.Count != vUserID.Count)
                            {
                                List<string> lstUserID = (from DataRow d in dtUser.AsEnumerable() where vUserID.Contains(d.Field<string>(FieldName.USER_ID)) select d.Field<string>(FieldName.USER_ID)).ToList();
                                foreach (string id in vUserID)
                                {
                                    if (!lstUserID.Contains(id))
                                    {
                                        DataRow dr = dtUser.NewRow();
                                        dr[FieldName.USER_ID] = id;
                                        dtUser.Rows.Add(dr);
                                    }
                                }
                            }

                            // A row whose first and last name are both empty, such as a
                            // placeholder added above, is shown with GetDisplayForNonExistingUser
                            // using the ID and employee code. Other rows go through GetNameOrder.
                            vUserName = (from d in dtUser.AsEnumerable()
                                         select string.IsNullOrWhiteSpace(d.Field<string>(FieldName.USER_FIRST_NAME) + " " + d.Field<string>(FieldName.USER_LAST_NAME))
                                              ? GetDisplayForNonExistingUser(d.Field<string>(FieldName.USER_ID), d.Field<string>(FieldName.USER_EMPLOYEE_CODE))
                                              : GetNameOrder(d.Field<string>(FieldName.USER_FIRST_NAME), d.Field<string>(FieldName.USER_LAST_NAME))).ToList();

                            sUserDisplay = Report_tbDisplayFormat_Text(vUserName);
                            sUserToolTip = Report_tbDisplayFormat_List(vUserName);
                            txtUserDept.Text = sUserDisplay;
                            // The tooltip starts with the localized users heading, then lists one
                            // name per line.
                            txtUserDept.ToolTip = clsFuncs.PopulateMultilangual(nameof(LanguageKey.users_detail_view)) + Constructor.Text.BracketLeft + Environment.NewLine + sUserToolTip;
                        }
                        else
                        {
                            txtUserDept.Text = sAllDevice;
                            txtUserDept.ToolTip = null;
                            bAllDept = true;
                            bAllUser = true;
                        }

                        // Action 0 is upload, and any other value is delete. Only the matching
                        // group is set; the other group keeps the all-checked state from the
                        // reset.
                        if (obj.iAction == 0)
                        {
                            chkUserInfoUpload.IsChecked = obj.OptUserInfo == 1;
                            chkFingerprintUpload.IsChecked = obj.OptFp == 1;
                            chkFaceIDUpload.IsChecked = obj.OptFace == 1;
                            chkCardIDUpload.IsChecked = obj.OptCardNo == 1;
                            chkPhotoUpload.IsChecked = obj.OptPhoto == 1;
                            chkAccessUpload.IsChecked = obj.OptAccess == 1;
                        }
                        else
                        {
                            chkFingerprintDelete.IsChecked = obj.OptFp == 1;
                            chkFaceIDDelete.IsChecked = obj.OptFace == 1;
                            chkCardIDDelete.IsChecked = obj.OptCardNo == 1;
                            chkAccessDelete.IsChecked = obj.OptAccess == 1;
                            chkUserInfoDelete.IsChecked = obj.OptUserInfo == 1;
                        }
                    }
                    else
                    {
                        // The ID was not found, so the form is treated as new. InitObjectClass
                        // then takes an empty snapshot and OK inserts a new record.
                        iSchedulerID = 0;
                    }
                }
                else if (iSchedulerID == 0 && _userScheduler != null)
                {
                    // Load UI from Windows Device popup
                    cboAction.SelectedIndex = _userScheduler.iAction;

                    chkEnabled.IsChecked = true;
                    txtDesc.Text = _userScheduler.Description;

                    DateTime dt = DateTime.Now.AddDays(1);
                    DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);

                    if (string.IsNullOrWhiteSpace(_userScheduler.RunTime))
                        txtActionTime.Text = clsCommon.ToTimeFormat_NoSeconds(dt2);
                    else
                        txtActionTime.Text = _userScheduler.RunTime;

                    if (string.IsNullOrWhiteSpace(_userScheduler.StartRun))
                        txtActionDate.DisplayDate(dt2.Date);
                    else
                        txtActionDate.DisplayDate(_userScheduler.StartRun);

                    if (string.IsNullOrWhiteSpace(_userScheduler.OptDevice))
                    {
                        txtDevice.Text = sDevice = sAllDevice;
                        sDeviceCode = sDeviceName = sAllDevice;
                        txtDevice.ToolTip = null;
                        bAllDevice = true;
                    }
                    else
                    {
                        bAllDevice = false;
                        sDeviceCode = _userScheduler.OptDevice;
                        sDevice = sDeviceName = GetReportSchedulerDetail_Device(sDeviceCode);
                        vDeviceName = sDeviceName.Split(',').ToList();
                        sDeviceDisplay = Report_tbDisplayFormat_Text(vDeviceName);
                        sDeviceToolTip = Report_tbDisplayFormat_List(vDeviceName);
                        txtDevice.Text = sDeviceDisplay;
                        txtDevice.ToolTip = sDeviceToolTip;
                    }

                    if (_userScheduler.OptDepartment != "")
                    {
                        bAllDept = false;
                        bAllUser = false;

                        dtDept = GetDepartmentNameByDepartmentId(_userScheduler.OptDepartment);

                        vDepartmentName = (from d in dtDept.AsEnumerable() select d.Field<string>(FieldName.DEPT_NAME)).ToList();
                        sDeptDisplay = Report_tbDisplayFormat_Text(vDepartmentName);
                        sDeptToolTip = Report_tbDisplayFormat_List(vDepartmentName);
                        txtUserDept.Text = sDeptDisplay;
                        txtUserDept.ToolTip = clsFuncs.PopulateMultilangual(nameof(LanguageKey.include_subdept)) + Constructor.Text.BracketLeft + Environment.NewLine + sDeptToolTip;
                    }
                    else if (_userScheduler.OptUser != "")
                    {
                        bAllDept = false;
                        bAllUser = true;

                        // This prefix includes a trailing space, so "All user: a,b" also splits
                        // into "a" and "b".
                        List<string> vUserID = _userScheduler.OptUser.Replace("All user: ", "").Split(',').ToList();

                        dtUser = clsFuncs.GetReportSchedulerDetail_User(_userScheduler.OptUser);
                        // Same padding as in the stored-record branch: IDs that the lookup did not
                        // return get a row holding only the ID, so the display lists every
                        // requested user.
                        if (dtUser.Rows.Count != vUserID.Count)
                        {
                            List<string> lstUserID = (from DataRow d in dtUser.AsEnumerable() where vUserID.Contains(d.Field<string>(FieldName.USER_ID)) select d.Field<string>(FieldName.USER_ID)).ToList();
                            foreach (string id in vUserID)
                            {
                                if (!lstUserID.Contains(id))
                                {
                                    DataRow dr = dtUser.NewRow();
                                    dr[FieldName.USER_ID] = id;
                                    dtUser.Rows.Add(dr);
                                }
                            }
                        }

                        vUserName = (from d in dtUser.AsEnumerable()
                                     select string.IsNullOrWhiteSpace(d.Field<string>(FieldName.USER_FIRST_NAME) + " " + d.Field<string>(FieldName.USER_LAST_NAME))
                                          ? GetDisplayForNonExistingUser(d.Field<string>(FieldName.USER_ID), d.Field<string>(FieldName.USER_EMPLOYEE_CODE))
                                          : GetNameOrder(d.Field<string>(FieldName.USER_FIRST_NAME), d.Field<string>(FieldName.USER_LAST_NAME))).ToList();

                        sUserDisplay = Report_tbDisplayFormat_Text(vUserName);
                        sUserToolTip = Report_tbDisplayFormat_List(vUserName);
                        txtUserDept.Text = sUserDisplay;
                        txtUserDept.ToolTip = clsFuncs.PopulateMultilangual(nameof(LanguageKey.users_detail_view)) + Constructor.Text.BracketLeft + Environment.NewLine + sUserToolTip;
                    }
                    else
                    {
                        txtUserDept.Text = sAllDevice;
                        txtUserDept.ToolTip = null;
                        bAllUser = true;
                        bAllDept = true;
                    }

                    if (_userScheduler.iAction == 0)
                    {
                        chkUserInfoUpload.IsChecked = _userScheduler.OptUserInfo == 1;
                        chkFingerprintUpload.IsChecked = _userScheduler.OptFp == 1;
                        chkFaceIDUpload.IsChecked = _userScheduler.OptFace == 1;
                        chkCardIDUpload.IsChecked = _userScheduler.OptCardNo == 1;
                        chkPhotoUpload.IsChecked = _userScheduler.OptPhoto == 1;
                        chkAccessUpload.IsChecked = _userScheduler.OptAccess == 1;
                    }
                    else
                    {
                        chkFingerprintDelete.IsChecked = _userScheduler.OptFp == 1;
                        chkFaceIDDelete.IsChecked = _userScheduler.OptFace == 1;
                        chkCardIDDelete.IsChecked = _userScheduler.OptCardNo == 1;
                        chkAccessDelete.IsChecked = _userScheduler.OptAccess == 1;
                        chkUserInfoDelete.IsChecked = _userScheduler.OptUserInfo == 1;
                    }
                }

                // Taken after the controls are filled, so for an existing record the snapshot
                // reflects the loaded values.
                this.InitObjectClass();
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The form stays as far as it got, and the
                // snapshot may not be taken.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, nameof(wUserSchedulerOptions), nameof(LoadDefault), ex.Message);
            }
        }

        /// <summary>
        /// Item order matters: index 0 is upload and index 1 is delete. The selected index is saved
        /// as iAction and read back by GetActionDesc and LoadDefault. Errors here are ignored.
        /// </summary>
        protected void LoadDropdownlist()
        {
            try
            {
                cboAction.Items.Clear();
                cboAction.Items.Add(clsFuncs.PopulateMultilangual(nameof(LanguageKey.upload)));
                cboAction.Items.Add(clsFuncs.PopulateMultilangual(nameof(LanguageKey.delete)));
                cboAction.SelectedIndex = 0;
            }
            catch { }
        }

        protected void LoadDateControl()
        {
            // Twelve-hour mode masks input like "09:05 PM"; otherwise the mask is 24-hour, like
            // "21:05".
            string strFormat = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "hh:mm tt" : "HH:mm";
            ControlInvoker.MaskTime(txtActionTime, strFormat);
        }

        /// <param name="obj">Fill the user scheduler object to be use to populate the UI</param>
        public void LoadAddFromWinDevice(objUserScheduler obj)
        {
            _userScheduler = obj;
        }

        /// <summary>
        /// True gives an editable form with OK shown. False gives a read-only view with Duplicate
        /// shown in place of OK. Cancel stays available either way. The access boxes also need the
        /// build-specific privilege to be enabled.
        /// </summary>
        private void EnableDisableControl(bool bEnabled)
        {
            cboAction.IsEnabled = bEnabled;
            txtActionDate.IsEnabled = bEnabled;
            txtActionTime.IsEnabled = bEnabled;
            txtDesc.IsEnabled = bEnabled;
            chkEnabled.IsEnabled = bEnabled;
            txtDevice.IsEnabled = bEnabled;
            btnDevice.IsEnabled = bEnabled;
            txtUserDept.IsEnabled = bEnabled;
            btnUserDept.IsEnabled = bEnabled;

            // The group box headers are expected to be CheckBox controls. If a header is not, the
            // cast returns null and the next line throws.
            CheckBox parentUpload = groupBoxUserDataUpload.Header as CheckBox;
            parentUpload.IsEnabled = bEnabled;
            chkUserInfoUpload.IsEnabled = bEnabled;
            chkFingerprintUpload.IsEnabled = bEnabled;
            chkFaceIDUpload.IsEnabled = bEnabled;
            chkCardIDUpload.IsEnabled = bEnabled;
            chkPhotoUpload.IsEnabled = bEnabled;
            chkAccessUpload.IsEnabled = bEnabled && (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.PCATTENDANCE ? IngressLib.UserPrivilege.User.UploadUser : IngressLib.UserPrivilege.AccessLevel.TransferAccessGroup);

            CheckBox parentDelete = groupBoxUserDataDelete.Header as CheckBox;
            parentDelete.IsEnabled = bEnabled;
            chkFingerprintDelete.IsEnabled = bEnabled;
            chkFaceIDDelete.IsEnabled = bEnabled;
            chkCardIDDelete.IsEnabled = bEnabled;
            chkAccessDelete.IsEnabled = bEnabled && (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.PCATTENDANCE ? IngressLib.UserPrivilege.User.UploadUser : IngressLib.UserPrivilege.AccessLevel.TransferAccessGroup);
            chkUserInfoDelete.IsEnabled = bEnabled;

            btnOK.IsEnabled = bEnabled;

            // Duplicate is offered only in read-only mode, where it turns the loaded record into a
            // new editable copy.
            btnDuplicate.IsEnabled = !bEnabled;
            btnOK.Visibility = bEnabled ? Visibility.Visible : Visibility.Collapsed;
            btnDuplicate.Visibility = bEnabled ? Visibility.Collapsed : Visibility.Visible;
            btnCancel.IsEnabled = true;
            btnCancel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows only the option group for the chosen action, then rechecks every box in both
        /// groups. Switching action therefore discards individual choices.
        /// </summary>
        private void cboAction_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.ComboBoxEdit cbo = sender as DevExpress.Xpf.Editors.ComboBoxEdit;

            if (cbo.SelectedIndex == 0)
            {
                lblUserDataUpload.Visibility = Visibility.Visible;
                groupBoxUserDataUpload.Visibility = Visibility.Visible;
                lblUserDataDelete.Visibility = Visibility.Collapsed;
                groupBoxUserDataDelete.Visibility = Visibility.Collapsed;
            }
            else
            {
                lblUserDataUpload.Visibility = Visibility.Collapsed;
                groupBoxUserDataUpload.Visibility = Visibility.Collapsed;
                lblUserDataDelete.Visibility = Visibility.Visible;
                groupBoxUserDataDelete.Visibility = Visibility.Visible;
            }

            this.SelectAllUploadAndDelete(true);
        }

        /// <summary>
        /// On Select All parent Check Box Checked Event
        /// Check all the child
        /// </summary>
        private void ChkSelectAllUploadChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Although named for upload, this selects both groups. The hidden group ends up
                // checked too, but StoreUserScheduler reads only the group for the current action.
                this.SelectAllUploadAndDelete(true);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, nameof(wUserSchedulerOptions), nameof(ChkSelectAllUploadChecked), ex.ToString());
            }
        }

        /// <summary>
        /// On Select All parent Check Box UnChecked Event
        /// Uncheck all the child
        /// </summary>
        private void ChkSelectAllUploadUnchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.SelectAllUploadAndDelete(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, nameof(wUserSchedulerOptions), nameof(ChkSelectAllUploadUnchecked), ex.ToString());
            }
        }

        /// <summary>
        /// On any child Check Box Checked Event
        /// If all the others are checked, check the Select All Control
        /// </summary>
        private void UCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // When the user ticks a child box, the matching select-all box is checked once every
            // other box in that group is also ticked. A disabled access box counts as ticked, so
            // without the access right, ticking the last of the other boxes is enough.
            try
            {
                CheckBox ChkCurrent = sender as CheckBox;
                bool bAccessUploadView = false;
                bool bAccessDeleteView = false;

                if (chkAccessUpload.IsEnabled)
                    bAccessUploadView = chkAccessUpload.IsChecked == true;
                else
                    bAccessUploadView = true;

                if (chkAccessDelete.IsEnabled)
                    bAccessDeleteView = chkAccessDelete.IsChecked == true;
                else
                    bAccessDeleteView = true;

                // The match is on the control's Name, so renaming a box in the layout drops it
                // from this logic without any error.
                switch (ChkCurrent.Name)
                {
                    case "chkFingerprintUpload":
                        if (chkFaceIDUpload.IsChecked == true && chkCardIDUpload.IsChecked == true && chkUserInfoUpload.IsChecked == true && chkPhotoUpload.IsChecked == true && bAccessUploadView)
                            chkSelectDataUpload.IsChecked = true;
                        break;
                    case "chkFaceIDUpload":
                        if (chkFingerprintUpload.IsChecked == true && chkCardIDUpload.IsChecked == true && chkUserInfoUpload.IsChecked == true && chkPhotoUpload.IsChecked == true && bAccessUploadView)
                            chkSelectDataUpload.IsChecked = true;
                        break;
                    case "chkCardIDUpload":
                        if (chkFingerprintUpload.IsChecked == true && chkFaceIDUpload.IsChecked == true && chkUserInfoUpload.IsChecked == true && chkPhotoUpload.IsChecked == true && bAccessUploadView)
                            chkSelectDataUpload.IsChecked = true;
                        break;
                    case "chkUserInfoUpload":
                        if (chkFingerprintUpload.IsChecked == true && chkFaceIDUpload.IsChecked == true && chkCardIDUpload.IsChecked == true && chkPhotoUpload.IsChecked == true && bAccessUploadView)
                            chkSelectDataUpload.IsChecked = true;
                        break;
                    case "chkPhotoUpload":
                        if (chkFingerprintUpload.IsChecked == true && chkFaceIDUpload.IsChecked == true && chkCardIDUpload.IsChecked == true && chkUserInfoUpload.IsChecked == true && bAccessUploadView)
                            chkSelectDataUpload.IsChecked = true;
                        break;
                    case "chkAccessUpload":
                        // The access case needs no access test because the box just checked is the
                        // access box itself.
                        if (chkFingerprintUpload.IsChecked == true && chkFaceIDUpload.IsChecked == true && chkCardIDUpload.IsChecked == true && chkPhotoUpload.IsChecked == true && chkUserInfoUpload.IsChecked == true)
                            chkSelectDataUpload.IsChecked = true;
                        break;
                    case "chkCardIDDelete":
                        if (chkFingerprintDelete.IsChecked == true && chkFaceIDDelete.IsChecked == true && chkUserInfoDelete.IsChecked == true && (bAccessDeleteView))
                            chkSelectDataDelete.IsChecked = true;
                        break;
                    case "chkFingerprintDelete":
                        if (chkCardIDDelete.IsChecked == true && chkFaceIDDelete.IsChecked == true && chkUserInfoDelete.IsChecked == true && (bAccessDeleteView))
                            chkSelectDataDelete.IsChecked = true;
                        break;
                    case "chkFaceIDDelete":
                        if (chkFingerprintDelete.IsChecked == true && chkCardIDDelete.IsChecked == true && chkUserInfoDelete.IsChecked == true && (bAccessDeleteView))
                            chkSelectDataDelete.IsChecked = true;
                        break;
                    // The delete group has four other boxes to test, since it has no photo option.
                    case "chkAccessDelete":
                        if (chkFingerprintDelete.IsChecked == true && chkCardIDDelete.IsChecked == true && chkFaceIDDelete.IsChecked == true && chkUserInfoDelete.IsChecked == true)
                            chkSelectDataDelete.IsChecked = true;
                        break;
                    case "chkUserInfoDelete":
                        if (chkFingerprintDelete.IsChecked == true && chkCardIDDelete.IsChecked == true && (bAccessDeleteView) && chkFaceIDDelete.IsChecked == true)
                            chkSelectDataDelete.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, nameof(wUserSchedulerOptions), nameof(UCheckBox_Checked), ex.ToString());
            }
        }

        /// <summary>
        /// On any child Check Box UnChecked Event
        /// Unchecked the parent Select All Control
        /// </summary>
        private void UCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // When the user clears one child, the group's select-all box is unchecked. All child
            // states are read first and written back afterwards, so if clearing the parent runs
            // the select-all handler and unticks every child, only the box the user cleared stays
            // unchecked.
            try
            {
                CheckBox ChkCurrent = sender as CheckBox;

                bool bFingerprintUpload = chkFingerprintUpload.IsChecked == true;
                bool bFaceUpload = chkFaceIDUpload.IsChecked == true;
                bool bCardIDUpload = chkCardIDUpload.IsChecked == true;
                bool bUserInfoUpload = chkUserInfoUpload.IsChecked == true;
                bool bPhotoUpload = chkPhotoUpload.IsChecked == true;
                bool bAccessUpload = chkAccessUpload.IsChecked == true;

                bool bFingerprintDelete = chkFingerprintDelete.IsChecked == true;
                bool bFaceDelete = chkFaceIDDelete.IsChecked == true;
                bool bCardIDDelete = chkCardIDDelete.IsChecked == true;
                bool bUserInfoDelete = chkUserInfoDelete.IsChecked == true;
                bool bAccessDelete = chkAccessDelete.IsChecked == true;

                switch (ChkCurrent.Name)
                {
                    case "chkFingerprintUpload":
                        // Example: clearing fingerprint while the other five are ticked unchecks
                        // select-all, then writes true back to those five, leaving only
                        // fingerprint cleared.
                        chkSelectDataUpload.IsChecked = false;
                        chkFaceIDUpload.IsChecked = bFaceUpload;
                        chkCardIDUpload.IsChecked = bCardIDUpload;
                        chkUserInfoUpload.IsChecked = bUserInfoUpload;
                        chkPhotoUpload.IsChecked = bPhotoUpload;
                        chkAccessUpload.IsChecked = bAccessUpload;
                        break;
                    case "chkFaceIDUpload":
                        chkSelectDataUpload.IsChecked = false;
                        chkFingerprintUpload.IsChecked = bFingerprintUpload;
                        chkCardIDUpload.IsChecked = bCardIDUpload;
                        chkUserInfoUpload.IsChecked = bUserInfoUpload;
                        chkPhotoUpload.IsChecked = bPhotoUpload;
                        chkAccessUpload.IsChecked = bAccessUpload;
                        break;
                    case "chkCardIDUpload":
                        chkSelectDataUpload.IsChecked = false;
                        chkFingerprintUpload.IsChecked = bFingerprintUpload;
                        chkFaceIDUpload.IsChecked = bFaceUpload;
                        chkUserInfoUpload.IsChecked = bUserInfoUpload;
                        chkPhotoUpload.IsChecked = bPhotoUpload;
                        chkAccessUpload.IsChecked = bAccessUpload;
                        break;
                    case "chkUserInfoUpload":
                        chkSelectDataUpload.IsChecked = false;
                        chkFingerprintUpload.IsChecked = bFingerprintUpload;
                        chkFaceIDUpload.IsChecked = bFaceUpload;
                        chkCardIDUpload.IsChecked = bCardIDUpload;
                        chkPhotoUpload.IsChecked = bPhotoUpload;
                        chkAccessUpload.IsChecked = bAccessUpload;
                        break;
                    case "chkPhotoUpload":
                        chkSelectDataUpload.IsChecked = false;
                        chkFingerprintUpload.IsChecked = bFingerprintUpload;
                        chkFaceIDUpload.IsChecked = bFaceUpload;
                        chkCardIDUpload.IsChecked = bCardIDUpload;
                        chkUserInfoUpload.IsChecked = bUserInfoUpload;
                        chkAccessUpload.IsChecked = bAccessUpload;
                        break;
                    case "chkAccessUpload":
                        chkSelectDataUpload.IsChecked = false;
                        chkFingerprintUpload.IsChecked = bFingerprintUpload;
                        chkFaceIDUpload.IsChecked = bFaceUpload;
                        chkCardIDUpload.IsChecked = bCardIDUpload;
                        chkPhotoUpload.IsChecked = bPhotoUpload;
                        chkUserInfoUpload.IsChecked = bUserInfoUpload;
                        break;

                    case "chkCardIDDelete":
                        chkSelectDataDelete.IsChecked = false;
                        chkFingerprintDelete.IsChecked = bFingerprintDelete;
                        chkFaceIDDelete.IsChecked = bFaceDelete;
                        chkUserInfoDelete.IsChecked = bUserInfoDelete;
                        chkAccessDelete.IsChecked = bAccessDelete;
                        break;

                    case "chkFingerprintDelete":
                        chkSelectDataDelete.IsChecked = false;
                        chkFaceIDDelete.IsChecked = bFaceDelete;
                        chkCardIDDelete.IsChecked = bCardIDDelete;
                        chkUserInfoDelete.IsChecked = bUserInfoDelete;
                        chkAccessDelete.IsChecked = bAccessDelete;
                        break;

                    case "chkFaceIDDelete":
                        chkSelectDataDelete.IsChecked = false;
                        chkFingerprintDelete.IsChecked = bFingerprintDelete;
                        chkCardIDDelete.IsChecked = bCardIDDelete;
                        chkUserInfoDelete.IsChecked = bUserInfoDelete;
                        chkAccessDelete.IsChecked = bAccessDelete;
                        break;

                    case "chkAccessDelete":
                        chkSelectDataDelete.IsChecked = false;
                        chkFingerprintDelete.IsChecked = bFingerprintDelete;
                        chkFaceIDDelete.IsChecked = bFaceDelete;
                        chkCardIDDelete.IsChecked = bCardIDDelete;
                        chkUserInfoDelete.IsChecked = bUserInfoDelete;
                        break;

                    case "chkUserInfoDelete":
                        chkSelectDataDelete.IsChecked = false;
                        chkFingerprintDelete.IsChecked = bFingerprintDelete;
                        chkFaceIDDelete.IsChecked = bFaceDelete;
                        chkCardIDDelete.IsChecked = bCardIDDelete;
                        chkAccessDelete.IsChecked = bAccessDelete;
                        break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, nameof(wUserSchedulerOptions), nameof(UCheckBox_Unchecked), ex.ToString());
            }
        }

        private void btnDevice_Click(object sender, RoutedEventArgs e)
        {
            // The current codes and the all-device flag are passed in so the dialog opens with the
            // existing choice. Nothing changes unless the dialog returns true.
            wDevice f = new wDevice(sDeviceCode, bAllDevice, true, true, true, true, true);
            if (f.ShowDialog() == true)
            {
                bAllDevice = f.AllSelected;
                sDeviceCode = f.DevSerialNo;
                sDevice = sDeviceName = f.DevName;

                sDeviceDisplay = string.Empty;
                sDeviceToolTip = string.Empty;

                // When all devices are selected, the dialog's name text is shown as is, with no
                // tooltip. Otherwise the names are split into a short display text and a
                // one-per-line tooltip.
                if (bAllDevice)
                {
                    sDeviceDisplay = sDevice;
                    sDeviceToolTip = null;
                }
                else
                {
                    vDeviceName = sDevice.Split(',').ToList();
                    if (vDeviceName.Count > 0)
                    {
                        sDeviceDisplay = Report_tbDisplayFormat_Text(vDeviceName);
                        sDeviceToolTip = Report_tbDisplayFormat_List(vDeviceName);
                    }
                    else
                    {
                        // Incase something wrong, we select all device instead.
                        bAllDevice = true;
                        // The fallback stores a fixed serial-number key and the "all communication
                        // devices" name in place of a code list, and shows the localized
                        // all-device text.
                        sDeviceCode = Constructor.KeyValuePair.SERIAL_NO;
                        sDevice = Constructor.KeyValuePair.ALL_COMM_DEVICE;
                        sDeviceDisplay = clsFuncs.PopulateMultilangual(nameof(LanguageKey.all_device));
                        sDeviceToolTip = null;
                    }
                }

                txtDevice.Text = sDeviceDisplay;
                txtDevice.ToolTip = sDeviceToolTip;
            }
        }

        private void btnUserDept_Click(object sender, RoutedEventArgs e)
        {
            DataTable dd = new DataTable();
            // The dialog gets a copy of the table for the current mode, so edits made in the
            // dialog do not touch the form's data until OK.
            dd = bAllUser == false ? dtDept.Copy() : dtUser.Copy();

            wUserDept frm = new wUserDept(dd, txtUserDept.Text.Trim(), bAllUser, bAllDept, true, true) { };

            if (frm.ShowDialog() == true)
            {
                // UserSelection switches between user mode and department mode. IsSelected marks
                // "everything" and makes GetUser and GetDepartment save empty strings.
                bAllUser = frm.UserSelection;
                bAllDept = frm.IsSelected;

                // Whichever table is not in use is cleared, so only one kind of filter is saved.
                if (!bAllUser)
                {
                    dtUser.Clear();
                    dtDept = frm.DeptInfo;
                    dd = frm.DeptInfo;
                    sUser = frm.DeptName;
                }
                else
                {
                    dtUser = frm.UserInfo;
                    dd = frm.UserInfo;
                    dtDept.Clear();
                    sUser = frm.FullName;
                }

                // Both modes share the department display fields. The text shown comes from the
                // dialog's department or user names.
                if (bAllDept)
                {
                    sDeptDisplay = sUser;
                    sDeptToolTip = null;
                }
                else
                {
                    vDepartmentName = sUser.Split(',').ToList();
                    if (vDepartmentName.Count > 0)
                    {
                        sDeptDisplay = Report_tbDisplayFormat_Text(vDepartmentName);
                        sDeptToolTip = Report_tbDisplayFormat_List(vDepartmentName);

                        // The tooltip heading tells the two modes apart: departments get the
                        // include-sub-department heading and users get the users heading.
                        sDeptToolTip = bAllUser == false ? clsFuncs.PopulateMultilangual(nameof(LanguageKey.include_subdept)) + Constructor.Text.BracketLeft + Environment.NewLine + sDeptToolTip : clsFuncs.PopulateMultilangual(nameof(LanguageKey.users_detail_view)) + Constructor.Text.BracketLeft + Environment.NewLine + sDeptToolTip;
                    }
                }

                txtUserDept.Text = sDeptDisplay;
                txtUserDept.ToolTip = sDeptToolTip;
            }
        }

        /// <summary>
        /// Refuses to save when no data type is ticked for the chosen action, showing a message and
        /// leaving the window open. Otherwise it saves and closes. An exception during saving is
        /// ignored and the window closes with ReloadData unchanged.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<CheckBox> Listchk = new List<CheckBox>();
                bool bActionChecked = false;

                // Only the visible group is checked, so ticks left in the hidden group do not
                // count.
                if (cboAction.SelectedIndex == 0)
                    Listchk = chectboxUploadAccess;
                else
                    Listchk = chectboxDeleteAccess;

                foreach (CheckBox chk in Listchk)
                {
                    if (chk.IsChecked == true)
                    {
                        bActionChecked = true;
                        break;
                    }
                }

                if (!bActionChecked)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(nameof(LanguageKey.chk_scheduler_action)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // The save result becomes ReloadData, so the caller reloads only after a
                // successful insert or update.
                bCancelAction = StoreUserScheduler();
            }
            catch { }

            this.Close();
        }

        /// <summary>
        /// Turns the read-only view into a new, editable copy. Controls are enabled, the ID becomes
        /// zero so OK inserts, and the run date resets to midnight tomorrow. Other fields keep the
        /// loaded values.
        /// </summary>
        private void btnDuplicate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.EnableDisableControl(true);
                iSchedulerID = 0;

                DateTime dt = DateTime.Now.AddDays(1);
                DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);

                txtActionDate.DisplayDate(dt2.Date);
                txtActionTime.Text = clsCommon.ToTimeFormat_NoSeconds(dt2);
            }
            catch { }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling always reports no reload, even if an earlier OK had set it.
            bCancelAction = false;
            this.Close();
        }

        /// <summary>
        /// Normally the close is cancelled and the window is hidden, so the instance can be shown
        /// again through LoadUI. It really closes when it was filled from a prefilled object or
        /// when the global allow-close setting is on.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_userScheduler != null) return;
            if (IngressLib.SystemSettings.IsAllowCloseWindow) return;

            e.Cancel = true;
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The run time is the trimmed time text passed through the shared date-time formatter.
        /// </summary>
        protected string GetRunTime()
        {
            return clsFuncs.ProcessDateTimeFormat(txtActionTime.Text.Trim(), true);
        }

        /// <summary>
        /// An empty date gives an empty string, which LoadDefault later reads as "use midnight
        /// tomorrow".
        /// </summary>
        protected string GetStartRun()
        {
            if (string.IsNullOrWhiteSpace(txtActionDate.DisplayDateTime))
                return string.Empty;
            else
                return clsCommon.ToDate(txtActionDate.DateTime);
        }

        /// <summary>
        /// An empty string means all devices, which is how LoadDefault reads a blank device option.
        /// </summary>
        protected string GetDevice()
        {
            if (bAllDevice)
                return "";
            else
                return sDeviceCode.Trim();
        }

        /// <summary>
        /// Returns an empty string when everything is selected. Otherwise it quotes each user row's
        /// detail ID and joins them with commas, then drops the final comma, so IDs 5 and 9 give
        /// "'5','9'". Any exception gives an empty string.
        /// </summary>
        protected string GetUser()
        {
            try
            {
                if (bAllDept)
                {
                    return "";
                }
                else
                {
                    string sMode = "";


                    foreach (DataRow d in dtUser.Rows)
                    {
                        sMode = sMode + "'";
                        sMode = sMode + d["DeptSchedulerDetailID"].ToString();
                        sMode = sMode + "',";
                    }

                    return clsCommon.RemoveLastChar(sMode, 1);
                }
            }
            catch { return ""; }
        }

        /// <summary>
        /// Same format as GetUser, built from the department rows. For example, rows 3 and 7 give
        /// "'3','7'". An exception also yields an empty string.
        /// </summary>
        protected string GetDepartment()
        {
            try
            {
                if (bAllDept)
                {
                    return "";
                }
                else
                {
                    string sDeptID = "";

                    foreach (DataRow d in dtDept.Rows)
                    {
                        sDeptID = sDeptID + "'";
                        sDeptID = sDeptID + d["DeptSchedulerDetailID"].ToString();
                        sDeptID = sDeptID + "',";
                    }

                    return clsCommon.RemoveLastChar(sDeptID, 1);
                }
            }
            catch { return ""; }
        }

        /// <summary>
        /// Turns the action index into localized text for the audit log. The order matches
        /// LoadDropdownlist, and any other value gives the "unknown" text.
        /// </summary>
        protected string GetActionDesc(int action)
        {
            switch (action)
            {
                case 0:
                    return clsFuncs.PopulateMultilangual(nameof(LanguageKey.upload));

                case 1:
                    return clsFuncs.PopulateMultilangual(nameof(LanguageKey.delete));

                default:
                    return clsFuncs.PopulateMultilangual(nameof(LanguageKey.unknown));
            }
        }

        /// <summary>
        /// Unchecked and indeterminate both give 0. Only a definite check gives 1.
        /// </summary>
        protected int GetCheckBoxValue(CheckBox chk)
        {
            if (chk.IsChecked == true)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Same rule as GetCheckBoxValue, for the themed check editor used by the Enabled box.
        /// </summary>
        protected int GetCheckEditValue(DevExpress.Xpf.Editors.CheckEdit chk)
        {
            if (chk.IsChecked == true)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// 1 gives the yes text and 0 gives the no text. Any other value gives an empty string,
        /// which InsertAuditLog compares like any other value.
        /// </summary>
        protected string GetYesNoDesc(int index)
        {
            if (index == 1)
            {
                return clsLanguage.YesNo_Yes;
            }
            else if (index == 0)
            {
                return clsLanguage.YesNo_No;
            }
            else
                return "";
        }

        /// <summary>
        /// Builds a new record entirely from the controls. The option flags come from the group for
        /// the chosen action, and photo is forced to 0 for delete. A new schedule is inserted, and
        /// the nonzero number returned is used as the audit ID. An existing one is updated under
        /// its own ID. Any exception gives false.
        /// </summary>
        protected bool StoreUserScheduler()
        {
            try
            {
                Int64 rows = 0;
                bool result = false;

                string sCmdStart = string.Empty;
                string sCmdExec = string.Empty;
                objUserScheduler obj = new objUserScheduler();

                obj.iAction = cboAction.SelectedIndex;
                obj.RunTime = GetRunTime();
                obj.StartRun = GetStartRun();
                obj.iEnabled = GetCheckEditValue(chkEnabled);
                obj.Description = txtDesc.Text.Trim();
                obj.OptDevice = GetDevice();
                obj.OptUser = GetUser();
                obj.OptDepartment = GetDepartment();

                if (obj.iAction == 0) //Upload
                {
                    obj.OptUserInfo = GetCheckBoxValue(chkUserInfoUpload);
                    obj.OptFp = GetCheckBoxValue(chkFingerprintUpload);
                    obj.OptFace = GetCheckBoxValue(chkFaceIDUpload);
                    obj.OptCardNo = GetCheckBoxValue(chkCardIDUpload);
                    obj.OptPhoto = GetCheckBoxValue(chkPhotoUpload);
                    obj.OptAccess = GetCheckBoxValue(chkAccessUpload);
                }
                else
                {
                    obj.OptUserInfo = GetCheckBoxValue(chkUserInfoDelete);
                    obj.OptFp = GetCheckBoxValue(chkFingerprintDelete);
                    obj.OptFace = GetCheckBoxValue(chkFaceIDDelete);
                    obj.OptCardNo = GetCheckBoxValue(chkCardIDDelete);
                    obj.OptPhoto = 0;
                    obj.OptAccess = GetCheckBoxValue(chkAccessDelete);
                }

                if (iSchedulerID == 0)
                {
                    rows = InsertUserScheduler(obj);
                    // A zero return from the insert counts as a failed insert, so no audit is
                    // written.
                    result = rows != 0;
                }
                else
                {
                    result = UpdateUserScheduler(obj, iSchedulerID);
                    rows = clsCommon.ToLong(iSchedulerID);
                }

                if (result)
                {
                    // The audit log is written only after a successful save and uses the new or
                    // existing ID.
                    this.WriteAuditLog(rows.ToString());
                    return true;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// True only after OK saved successfully since the last LoadUI or Cancel.
        /// </summary>
        public bool ReloadData { get { return bCancelAction; } }

        protected void WriteAuditLog(string sID)
        {
            // The audit module follows the current action: upload and delete schedules are logged
            // under different table names.
            string sModule = cboAction.SelectedIndex == 0 ? ClientLog_TableName.USER_SCHEDULER.ToString() : ClientLog_TableName.USER_SCHEDULER_DELETE.ToString();
            // Each line compares the loaded snapshot with the current value. InsertAuditLog drops
            // the pairs that did not change.
            InsertAuditLog(sID, sModule, "Action", GetActionDesc(objScheduler.iAction), GetActionDesc(cboAction.SelectedIndex));
            InsertAuditLog(sID, sModule, "Run Time", objScheduler.RunTime, GetRunTime());
            InsertAuditLog(sID, sModule, "Start Run", objScheduler.StartRun, GetStartRun());
            InsertAuditLog(sID, sModule, "Description", objScheduler.Description, txtDesc.Text.Trim());
            InsertAuditLog(sID, sModule, "Enabled", GetYesNoDesc(objScheduler.iEnabled), GetYesNoDesc(GetCheckEditValue(chkEnabled)));
        }

        /// <summary>
        /// Writes one audit row for a changed field and skips unchanged ones. New schedules are
        /// logged as INSERT with the old value blanked. For example, a new schedule with run time
        /// "00:00" logs "" to "00:00". Editing a description from "A" to "B" logs an UPDATE from
        /// "A" to "B".
        /// </summary>
        protected void InsertAuditLog(string sID, string SchedulerName, string audit, string from, string to)
        {
            // The unchanged check runs before the old value is blanked for inserts, so on a new
            // schedule a field that is still empty is not logged.
            if (from == to) return;

            string sClientLogAction = "User Scheduling : ";
            string logType = iSchedulerID == 0 ? ClientLog_ActionType.INSERT.ToString() : ClientLog_ActionType.UPDATE.ToString();

            if (iSchedulerID == 0)
                from = "";

            // The row always goes to the scheduler-option table. The upload or delete module name
            // travels in the scheduler name argument.
            clsFuncs.WriteAuditTrail(ClientLog_TableName.USER_SCHEDULER_OPTION.ToString(), sClientLogAction, sID, SchedulerName, audit, from, to, logType);
        }
    }


}

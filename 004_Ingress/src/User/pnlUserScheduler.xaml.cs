/*
 * Shows user scheduler entries in a grid on the first tab and edits scheduler options, such as the
 * job-run switches and status colors, on the second. LoadUI re-translates labels when the language
 * changes, applies privilege-based visibility, then calls LoadDefault. LoadDefault reloads user,
 * device and scheduler data, fills each scheduler's display fields, and has PopulateGrid filter
 * the list into the bound observable collection. The Option tab's edit mode is one flag,
 * IsEditable, mirrored into SystemSettings.IsEditState. Edit, Apply, Cancel and tab switching all
 * flip it together with CheckBox_Enabled, and SaveOptionTab writes the stored settings and the
 * shared MainWindow color brushes. A single reusable dialog handles add and edit, and the buttons
 * can run due schedulers at once by building a start-time filter clause.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.lib;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Ingressus;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUserScheduler.xaml
    /// </summary>
    public partial class pnlUserScheduler : UserControl
    {

        #region Local declaration

        /// <summary>
        /// cLanguageCode holds the language the labels were last translated into, so LoadUI can
        /// skip translation when it is unchanged. sActionOn, sActionAssigned and sUnknown cache
        /// translated texts for GetActionDescription, ConstructDataQueryString and the lookup
        /// methods; they stay empty until PopulateMultilangual runs.
        /// </summary>
        string cLanguageCode, sActionType, sActionOn, sActionAssigned, sUnknown;

        /// <summary>
        /// True while the Option tab is in edit mode; every code path that flips it also calls
        /// CheckBox_Enabled and sets SystemSettings.IsEditState to the same value.
        /// </summary>
        bool IsEditable;
        /// <summary>
        /// bIsFirstLoad stays true until LoadUI has finished, so tab selection changes raised
        /// during the first load are ignored. bViewAll and bIsExpressWithoutLogin are recomputed at
        /// the start of PopulateGrid and then read by CheckColumns.
        /// </summary>
        bool bIsFirstLoad, bViewAll, bIsExpressWithoutLogin;

        /// <summary>
        /// Lookup tables reloaded on each scheduler-tab load; the lookup methods match IDs against
        /// their SerialNo, UserID, DeptID and GroupID columns and read DeviceName, Name and
        /// Username from them.
        /// </summary>
        DataTable dtUser, dtDevice;
        /// <summary>
        /// One dialog instance reused for both add and edit; LoadUI replaces it with a new instance
        /// whenever the language changes.
        /// </summary>
        wUserSchedulerOptions wScheduler;

        #region properties
        /// <summary>
        /// Every scheduler from the last LoadDefault with its display fields already filled;
        /// PopulateGrid filters it without going back to the database.
        /// </summary>
        private List<ObjGridUserScheduler> LstObjUserScheduler { get; set; }
        /// <summary>
        /// Grid source bound through DataContext. The property raises no change notification, so
        /// PopulateGrid keeps one instance and refills it, letting the grid follow the collection's
        /// own change events.
        /// </summary>
        public ObservableCollection<ObjGridUserScheduler> UserSchedulerObsCollection { get; set; }
        #endregion
        #endregion

        #region Init

        /// <summary>
        /// Sets starting state before InitializeComponent. Data is not loaded here; the owner calls
        /// LoadUI.
        /// </summary>
        public pnlUserScheduler()
        {
            // Cached texts start empty and are filled by PopulateMultilangual. A non-empty current
            // language code will differ from this, so the first LoadUI translates.
            cLanguageCode = sActionType = sActionOn = sActionAssigned = sUnknown = "";

            IsEditable = false;
            bIsFirstLoad = true;
            bViewAll = false;
            bIsExpressWithoutLogin = false;

            InitializeComponent();
            // Lets the XAML bind to UserSchedulerObsCollection on this control.
            DataContext = this;

            // The field has no initializer, so this check always passes in the constructor and the
            // dialog is created here.
            if (wScheduler == null)
            {
                wScheduler = new wUserSchedulerOptions();
            }
        }

        /// <summary>
        /// Method to load multilanguage to User Control.
        /// </summary>
        protected void PopulateMultilangual()
        {
            // Only the two tab headers go through UiDecoder.Decode; most other captions below take
            // the translated text directly.
            dXTabItem1.Header = UiDecoder.Decode(clsFuncs.PopulateMultilangual("User Scheduler"));
            dxTabItem2.Header = UiDecoder.Decode(clsFuncs.PopulateMultilangual("Option"));

            // Upload and Download texts are cached because GetActionDescription is called once per
            // scheduler row in LoadDefault.
            sActionOn = clsFuncs.PopulateMultilangual("Upload");
            sActionAssigned = clsFuncs.PopulateMultilangual("Download");
            // Shown wherever a scheduler has no device or no recipients, and as the Data text when
            // every option flag is set.
            sUnknown = clsFuncs.PopulateMultilangual("Unknown");

            // Each header is found in the grid's column collection by the column's FieldName and
            // replaced with a template built from the translated text.
            grdUserScheduler.Columns[grcSysUsername.FieldName].HeaderTemplate = UiDecoder.DecodeTemplate(clsFuncs.PopulateMultilangual("System User"));
            grdUserScheduler.Columns[grcID.FieldName].HeaderTemplate = UiDecoder.DecodeTemplate(clsFuncs.PopulateMultilangual("ID"));
            grdUserScheduler.Columns[grcDeviceSN.FieldName].HeaderTemplate = UiDecoder.DecodeTemplate(clsFuncs.PopulateMultilangual("Device Serial No."));
            grdUserScheduler.Columns[grcDeviceName.FieldName].HeaderTemplate = UiDecoder.DecodeTemplate(clsFuncs.PopulateMultilangual("Device Name"));
            grdUserScheduler.Columns[grcUserID.FieldName].HeaderTemplate = UiDecoder.DecodeTemplate(clsFuncs.PopulateMultilangual("User ID"));
            grdUserScheduler.Columns[grcUserName.FieldName].HeaderTemplate = UiDecoder.DecodeTemplate(clsFuncs.PopulateMultilangual("Recipient"));
            grdUserScheduler.Columns[grcData.FieldName].HeaderTemplate = UiDecoder.DecodeTemplate(clsFuncs.PopulateMultilangual("Data"));
            grdUserScheduler.Columns[grcAction.FieldName].HeaderTemplate = UiDecoder.DecodeTemplate(clsFuncs.PopulateMultilangual("Action"));
            grdUserScheduler.Columns[grcActionDateTime.FieldName].HeaderTemplate = UiDecoder.DecodeTemplate(clsFuncs.PopulateMultilangual("Action Date/Time"));
            // Description takes its label from clsLanguage instead of a translation lookup.
            grdUserScheduler.Columns[grcDescription.FieldName].HeaderTemplate = UiDecoder.DecodeTemplate(clsLanguage.Label_Description);
            grdUserScheduler.Columns[grcStatus.FieldName].HeaderTemplate = UiDecoder.DecodeTemplate(clsFuncs.PopulateMultilangual("Status"));

            btnAddUserScheduler.Content = clsFuncs.PopulateMultilangual("Add");
            btnEditUserScheduler.Content = clsFuncs.PopulateMultilangual("Edit");
            btnRemoveUserScheduler.Content = clsFuncs.PopulateMultilangual("Remove");

            txtViewAll.Text = clsFuncs.PopulateMultilangual("View All");
            txtGroupByActionDateTime.Text = clsFuncs.PopulateMultilangual("Group By Action Date/Time");

            grpOptions.Header = clsFuncs.PopulateMultilangual("Options");
            txtPerformUserJob.Text = clsFuncs.PopulateMultilangual("Perform scheduled user job");
            txtPerformOverdueUserJob.Text = clsFuncs.PopulateMultilangual("Perform overdue scheduled user job");
            txtDeleteCompletedScheduler.Text = clsFuncs.PopulateMultilangual("Delete completed user scheduler");
            btnDeleteCompletedScheduler.Content = clsFuncs.PopulateMultilangual("Delete");
            lblColor.Text = clsFuncs.PopulateMultilangual("Color");
            tblColorOnHold.Text = clsFuncs.PopulateMultilangual("On Hold");
            tblColorPending.Text = clsFuncs.PopulateMultilangual("Pending");
            tblColorOverdue.Text = clsFuncs.PopulateMultilangual("Overdue");
            tblColorFailed.Text = clsFuncs.PopulateMultilangual("Failed");
            tblColorComplete.Text = clsFuncs.PopulateMultilangual("Complete");

            // The tooltip gets a translated title and a translated body.
            lblColorDesc.ToolTip = UiDecoder.DecodeToolTip(clsFuncs.PopulateMultilangual("Color"), clsFuncs.PopulateMultilangual("Color shown for each user scheduler status"));

            btnApply.Content = clsFuncs.PopulateMultilangual("Apply");
            btnEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        /// <summary>
        /// Method to Load General UI
        /// </summary>
        public void LoadUI()
        {
            //Multilingual - Check language changes
            if (cLanguageCode != SystemSettings.LanguageCode)
            {
                // Recorded first, so later LoadUI calls in the same language skip all of this
                // block.
                cLanguageCode = SystemSettings.LanguageCode;
                PopulateMultilangual();
                // Combo items are rebuilt because their labels are part of the language-dependent
                // setup.
                LoadDropdownColor();

                // A fresh dialog is created so that later add and edit actions use an instance
                // made after the language change.
                wScheduler = new wUserSchedulerOptions();
            }

            // Only users with ViewScheduledUserJob see the View All box. For everyone else it is
            // also unchecked, so PopulateGrid shows only their own records.
            if (UserPrivilege.User.ViewScheduledUserJob == true)
            {
                chkViewAll.Visibility = Visibility.Visible;
                chkViewAll.IsEnabled = true;
            }
            else
            {
                chkViewAll.Visibility = Visibility.Hidden;
                chkViewAll.IsEnabled = false;
                chkViewAll.IsChecked = false;
            }

            // Sets the caption of the main window's inner layout panel.
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Logs");
            LoadDefault();

            // Cleared only after LoadDefault, so tab selection events raised while loading are
            // still ignored.
            bIsFirstLoad = false;

            // These run after LoadDefault, so Edit and Remove end up following the UserSchedular
            // privilege alone, whatever the row count. The Edit and Remove handlers still return
            // when no row is focused.
            btnAddUserScheduler.IsEnabled = UserPrivilege.User.UserSchedular;
            btnEditUserScheduler.IsEnabled = UserPrivilege.User.UserSchedular;
            btnRemoveUserScheduler.IsEnabled = UserPrivilege.User.UserSchedular;
        }

        /// <summary>
        /// Method to Load Default setup
        /// </summary>
        protected void LoadDefault()
        {
            try
            {
                // Scheduler data is reloaded only while the first tab is selected. The Option tab
                // controls below are refreshed in both cases.
                if (dXTabControl1.SelectedIndex == 0)
                {
                    // The lookup tables and the scheduler list are fetched again on every load, so
                    // edits made in the dialog or elsewhere show up here.
                    dtUser = AppLib.Data.Function.GetUserNameByMultipleUserDeptID("", true, false);
                    dtDevice = AppLib.Data.Function.GetDeviceNameByMultipleSerialNo("");
                    LstObjUserScheduler = AppLib.Data.Function.GetAllListObjUserScheduler();

                    // Each scheduler object is decorated in place with text for display;
                    // PopulateGrid later shows these same objects.
                    foreach (ObjGridUserScheduler x in LstObjUserScheduler)
                    {
                        // Translates the scheduler's stored device serials and user or department
                        // IDs into display names using the tables loaded above.
                        List<string> listDevice = CheckDeviceSNExists(dtDevice, x);
                        List<string> listUserName = CheckUserIDOrDeptIDExists(dtUser, x);

                        // Each name list is turned into one display string for its grid cell.
                        string sGridDevice = AppLib.Data.Function.Report_tbDisplayFormat_Text(listDevice);
                        string sGridUserName = AppLib.Data.Function.Report_tbDisplayFormat_Text(listUserName);

                        x.DeviceName = sGridDevice;
                        x.UserName = sGridUserName;
                        // Every numeric field goes through clsCommon.ToInt before
                        // ConstructDataQueryString, which builds the Data text from the action and
                        // its option flags.
                        x.Data = ConstructDataQueryString(clsCommon.ToInt(x.iAction), clsCommon.ToInt(x.OptUserInfo), clsCommon.ToInt(x.OptFp),
                                    clsCommon.ToInt(x.OptFace), clsCommon.ToInt(x.OptCardNo), clsCommon.ToInt(x.OptPhoto), clsCommon.ToInt(x.OptAccess));
                        x.Action = GetActionDescription(clsCommon.ToInt(x.iAction));
                        // The status is computed from the raw StartRun and RunTime values, so this
                        // has to happen before the two fields are reformatted below. Running it
                        // afterwards would parse display-formatted text in the overdue comparison.
                        x.iStatus = CheckScheduleOverdueBasedOnTimeExecutionDefined(x.CommandStart.ToString(), x.CommandExecute.ToString(),
                                                        x.StartRun, x.RunTime, clsCommon.ToInt(x.iEnabled));
                        // The numeric status stays in iStatus for sorting and grouping; Status
                        // holds the translated text that btnScheduler_Click compares against.
                        x.Status = PopulateStatusDescription(clsCommon.ToInt(x.iStatus));
                        // A blank start date becomes an empty string; otherwise it is reformatted
                        // for the configured calendar type.
                        x.StartRun = string.IsNullOrWhiteSpace(x.StartRun) ? string.Empty : clsCommon.ToDateFormatByCalendarType_NoDDD(x.StartRun);
                        // RunTime is parsed as 12-hour "hh:mm tt" only when 24-hour display is
                        // set, so "02:30 PM" becomes "14:30". In 12-hour mode it is kept as
                        // stored. A value in any other form throws here, and the outer catch logs
                        // it. The remaining rows, PopulateGrid and the Option tab refresh are then
                        // skipped.
                        if (!string.IsNullOrWhiteSpace(x.RunTime))
                            if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24)
                                x.RunTime = DateTime.ParseExact(x.RunTime, "hh:mm tt", System.Globalization.CultureInfo.InvariantCulture).ToString("HH:mm");
                        // Joins date and time with a space; for example a formatted start date
                        // plus "14:30". When both are empty the result is a single space.
                        x.ActionDateTime = x.StartRun + " " + x.RunTime;
                    }

                    PopulateGrid();

                    // Edit and Remove need at least one visible row as well as the UserSchedular
                    // privilege.
                    bool _enable = UserSchedulerObsCollection.Count > 0 && UserPrivilege.User.UserSchedular ? true : false;
                    btnEditUserScheduler.IsEnabled = _enable;
                    btnRemoveUserScheduler.IsEnabled = _enable;
                }

                // Each combo shows the index that GetCurrentColorID derives from the shared
                // MainWindow brush for that status.
                cboColorOnHold.SelectedIndex = GetCurrentColorID(MainWindow.gColorOnHold);
                cboColorPending.SelectedIndex = GetCurrentColorID(MainWindow.gColorPending);
                cboColorOverdue.SelectedIndex = GetCurrentColorID(MainWindow.gColorOverdue);
                cboColorFailed.SelectedIndex = GetCurrentColorID(MainWindow.gColorFailed);
                cboColorComplete.SelectedIndex = GetCurrentColorID(MainWindow.gColorComplete);

                // A checkbox is ticked only when the stored setting is exactly "1"; any other
                // value leaves it unchecked.
                chkPerformUserJob.IsChecked = (clsFuncs.GetSystemSettingsValue("isExecuteScheduledJob") == "1");
                chkPerformOverdueUserJob.IsChecked = (clsFuncs.GetSystemSettingsValue("isExecuteOverdueScheduledJob") == "1");
            }
            catch (Exception ex)
            {
                // Failures are only logged, so controls set before the failure keep their new
                // values and the rest keep their old ones.
                clsFuncs.WriteErrorLog("User", "LoadDefault", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message);
            }
        }

        /// <summary>
        /// Method to populate gridview
        /// </summary>
        private void PopulateGrid()
        {
            try
            {
                // Express software with no login screen always shows every record and hides the
                // System User column.
                bIsExpressWithoutLogin = SystemSettings.SoftwareType == TypeOfSoftware.Express && !SystemSettings.IsEnableLoginScreen;
                bViewAll = chkViewAll.IsChecked == true;
                // Column layout depends on the two flags just computed, so it must run after them.
                CheckColumns(); // Show Hide column based on condition

                // A local copy keeps bViewAll equal to the checkbox state while
                // Express-without-login forces all rows to be shown.
                bool _viewAll = bViewAll;
                if (bIsExpressWithoutLogin) _viewAll = true;

                // Without view all, only the records of the current system user are shown
                List<int> SystemUserIDList;
                // A specific system user sees only their own rows; for example SystemUserID 5
                // shows only rows whose SystemUserID is 5. IDs 0 and 1 are treated as one group
                // and see rows owned by either.
                if (SystemSettings.SystemUserID != 1 && SystemSettings.SystemUserID != 0)
                {
                    SystemUserIDList = new List<int>() { SystemSettings.SystemUserID };
                }
                else
                {
                    SystemUserIDList = new List<int>() { 0, 1 }; // Unknown, Admin ServerUser
                }

                // The filter is lazy and runs during the foreach below, against the list
                // LoadDefault built.
                IEnumerable<ObjGridUserScheduler> displayList = _viewAll ?
                    LstObjUserScheduler : LstObjUserScheduler.Where(x => SystemUserIDList.Contains(x.SystemUserID)).Select(x => x);

                if (UserSchedulerObsCollection == null) UserSchedulerObsCollection = new ObservableCollection<ObjGridUserScheduler>();
                // Cleared and refilled rather than replaced, so the grid keeps its binding to the
                // same instance.
                UserSchedulerObsCollection.Clear();
                foreach (ObjGridUserScheduler row in displayList)
                    UserSchedulerObsCollection.Add(row);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("User", "PopulateGrid", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message);
            }
        }

        /// <summary>
        /// Method to fill the color selection dropdowns.
        /// </summary>
        protected void LoadDropdownColor()
        {
            // The list position is the color index: 0 is "Default", 1 "Light Gray" and so on up to
            // 8 "Light Coral". Each item's color comes from getColorFrom with that same index, and
            // StoreStatusColor later stores the selected index and rebuilds the brush from it.
            // Reordering this list would change which color a stored index means.
            List<ComboBoxEditItem> colorList = new List<ComboBoxEditItem>();
            colorList.Add(UiDecoder.CreateColorItem("Default", clsFuncs.getColorFrom("0"), true));
            colorList.Add(UiDecoder.CreateColorItem("Light Gray", clsFuncs.getColorFrom("1"), true));
            colorList.Add(UiDecoder.CreateColorItem("Violet", clsFuncs.getColorFrom("2"), true));
            colorList.Add(UiDecoder.CreateColorItem("Aqua", clsFuncs.getColorFrom("3"), true));
            colorList.Add(UiDecoder.CreateColorItem("Light Blue", clsFuncs.getColorFrom("4"), true));
            colorList.Add(UiDecoder.CreateColorItem("Light Green", clsFuncs.getColorFrom("5"), true));
            colorList.Add(UiDecoder.CreateColorItem("Light Yellow", clsFuncs.getColorFrom("6"), true));
            colorList.Add(UiDecoder.CreateColorItem("Light Salmon", clsFuncs.getColorFrom("7"), true));
            colorList.Add(UiDecoder.CreateColorItem("Light Coral", clsFuncs.getColorFrom("8"), true));

            // Any existing items are cleared before the list is assigned as the source.
            cboColorOnHold.Items.Clear();
            cboColorPending.Items.Clear();
            cboColorOverdue.Items.Clear();
            cboColorFailed.Items.Clear();
            cboColorComplete.Items.Clear();

            // All five combos share one list instance, so each item carries the same label and
            // color in every combo.
            cboColorOnHold.ItemsSource = colorList;
            cboColorPending.ItemsSource = colorList;
            cboColorOverdue.ItemsSource = colorList;
            cboColorFailed.ItemsSource = colorList;
            cboColorComplete.ItemsSource = colorList;
        }

        /// <summary>
        /// Method to set visibility, order and width of the gridview columns.
        /// </summary>
        private void CheckColumns()
        {
            // The System User column appears only with View All checked and never in
            // Express-without-login mode.
            bool IsShow = bViewAll;
            IsShow = bIsExpressWithoutLogin ? false : IsShow;

            // The counter hands out positions in order. With System User hidden, Device Name is 0
            // and Status is 7; with it shown, System User is 0 and Status is 8. The ID, serial
            // number and user ID columns get no position here.
            int i = 0;
            grcSysUsername.Visible = false;

            if (IsShow)
            {
                grcSysUsername.Visible = true;
                grcSysUsername.VisibleIndex = i++;
                grcSysUsername.Width = 40;
            }

            grcDeviceName.VisibleIndex = i++; // Device Name
            grcUserName.VisibleIndex = i++; // Recipient
            grcData.VisibleIndex = i++; // Data
            grcAction.VisibleIndex = i++; // Action

            grcActionDateTime.VisibleIndex = i++; // Action Date/Time
            imgEnabled.VisibleIndex = i++; // Enabled

            grcDescription.VisibleIndex = i++; // Description
            grcStatus.VisibleIndex = i++; // Status

            // Widths are set on every call, so any resizing the user did is reset whenever the
            // grid is repopulated.
            grcDeviceName.Width = 60;
            grcUserName.Width = 60;
            grcData.Width = 60;
            grcAction.Width = 40;
            grcActionDateTime.Width = 55;
            imgEnabled.Width = 30;
            grcDescription.Width = 85;
            grcStatus.Width = 30;
        }

        /// <summary>
        /// Method to enable or disable checkbox and color selection.
        /// </summary>
        /// <param name="a"></param>
        private void CheckBox_Enabled(bool a)
        {
            // The two job checkboxes also need the RunScheduledUserJob privilege, and the delete
            // button needs SystemParamenterSettings. Without the privilege they stay disabled even
            // in edit mode. Tab stops follow the enabled state so disabled controls are skipped by
            // the keyboard.
            chkPerformUserJob.IsEnabled = chkPerformUserJob.IsTabStop = UserPrivilege.User.RunScheduledUserJob ? a : false;
            chkPerformOverdueUserJob.IsEnabled = chkPerformOverdueUserJob.IsTabStop = UserPrivilege.User.RunScheduledUserJob ? a : false;
            btnDeleteCompletedScheduler.IsEnabled = btnDeleteCompletedScheduler.IsTabStop = UserPrivilege.SystemSettings.SystemParamenterSettings ? a : false;

            // Color combos follow the edit mode alone, with no privilege check.
            cboColorOnHold.IsEnabled = a;
            cboColorPending.IsEnabled = a;
            cboColorOverdue.IsEnabled = a;
            cboColorFailed.IsEnabled = a;
            cboColorComplete.IsEnabled = a;

            // Edit is shown in read mode; Apply and Cancel replace it in edit mode.
            if (a == true)
            {
                btnEdit.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        #region Check User/Dept/Device Exists in DB

        /// <summary>
        /// Method to return the device names of the device serial numbers in the row.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private List<string> CheckDeviceSNExists(DataTable a, DataRow b)
        {
            // The Device column holds serial numbers separated by commas and possibly quoted, such
            // as "'A1','B2'".
            string deviceList = b["Device"].ToString();

            // A blank list yields one translated Unknown entry instead of an empty list.
            if (String.IsNullOrWhiteSpace(deviceList)) return new List<string>() { sUnknown };

            // Quotes are stripped and the text is split on commas without trimming. "'A1','B2'"
            // becomes A1 and B2, but "A1, B2" leaves " B2" with a leading space, which matches no
            // serial.
            var ListDeviceSN = deviceList.Replace("'", "").Split(',').ToList();

            // Only serials found in the table give a name, so unknown serials are dropped
            // silently. Names come out in table-row order, and the result can be empty.
            var dbList = a.AsEnumerable().Where(x => ListDeviceSN.Contains(x.Field<string>("SerialNo"))).Select(x => x.Field<string>("DeviceName")).ToList();
            return dbList;
        }

        /// <summary>
        /// Method to return the user names of the user or department IDs in the row.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private List<string> CheckUserIDOrDeptIDExists(DataTable a, DataRow b)
        {
            // Works like the device lookup but resolves recipients from the User and Department
            // columns.
            string userList = b["User"].ToString();
            string departmentList = b["Department"].ToString();

            if (String.IsNullOrWhiteSpace(userList) && String.IsNullOrWhiteSpace(departmentList)) return new List<string>() { sUnknown };

            // A non-blank department list takes precedence; the user list is used only when the
            // department list is blank.
            var ListID = (String.IsNullOrWhiteSpace(departmentList) ? userList.Replace("'", "").Split(',').ToList() : departmentList.Replace("'", "").Split(',').ToList());
            var sIDType = (String.IsNullOrWhiteSpace(departmentList) ? "UserID" : "DeptID");

            // Each matching row gives its Name, or its Username when Name is blank.
            var dbs = a.AsEnumerable().Where(x => ListID.Contains(x.Field<string>(sIDType)))
                .Select(x => string.IsNullOrWhiteSpace(x.Field<string>("Name")) ? x.Field<string>("Username") : x.Field<string>("Name")).ToList();
            return dbs;
        }

        /// <summary>
        /// Method to return the device names of the device serial numbers in the scheduler.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private List<string> CheckDeviceSNExists(DataTable a, ObjGridUserScheduler b)
        {
            // Same lookup as the DataRow overload, reading serials from OptDevice; LoadDefault
            // uses this overload.
            if (String.IsNullOrWhiteSpace(b.OptDevice)) return new List<string>() { sUnknown };

            var ListDeviceSN = b.OptDevice.Replace("'", "").Split(',').ToList();

            var dbList = a.AsEnumerable().Where(x => ListDeviceSN.Contains(x.Field<string>("SerialNo"))).Select(x => x.Field<string>("DeviceName")).ToList();
            return dbList;
        }

        /// <summary>
        /// Method to return the user names of the user or department IDs in the scheduler.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private List<string> CheckUserIDOrDeptIDExists(DataTable a, ObjGridUserScheduler b)
        {
            // Only when both the user list and the department list are blank does the result
            // become the single Unknown entry.
            if (String.IsNullOrWhiteSpace(b.OptUser) && String.IsNullOrWhiteSpace(b.OptDepartment)) return new List<string>() { sUnknown };

            // Department IDs win when present, and sIDType names the table column the IDs are
            // matched against.
            var ListID = (String.IsNullOrWhiteSpace(b.OptDepartment) ? b.OptUser.Replace("'", "").Split(',').ToList() : b.OptDepartment.Replace("'", "").Split(',').ToList());
            var sIDType = (String.IsNullOrWhiteSpace(b.OptDepartment) ? "UserID" : "DeptID");

            // The query is lazy and is enumerated twice below, once for names and once for group
            // IDs.
            var dbList = a.AsEnumerable().Where(x => ListID.Contains(x.Field<string>(sIDType)));
            var dbs = dbList.Select(x => string.IsNullOrWhiteSpace(x.Field<string>("Name")) ? x.Field<string>("Username") : x.Field<string>("Name")).ToList();
            // For department lists only, a mismatch between matched row count and requested ID
            // count triggers a placeholder pass. For example, IDs "3" and "7" with one user in
            // department 3 gives 1 against 2. If that user's GroupID is "3", then "7" gets a
            // placeholder from GetDisplayForNonExistingUser.
            if (dbs.Count != ListID.Count && sIDType.Equals("DeptID"))
            {
                var ids = dbList.Select(x => x.Field<string>("GroupID")).ToList();
                foreach (var id in ListID)
                {
                    if (!ids.Contains(id)) dbs.Add(AppLib.Data.Function.GetDisplayForNonExistingUser(id, string.Empty));
                }
            }
            return dbs;
        }

        #endregion

        #region Others

        /// <summary>
        /// Method to construct query string for Data column
        /// </summary>
        /// <param name="action"></param>
        /// <param name="optUserInfo"></param>
        /// <param name="optFp"></param>
        /// <param name="optFace"></param>
        /// <param name="optCardNo"></param>
        /// <param name="optPhoto"></param>
        /// <param name="optAccess"></param>
        /// <returns></returns>
        private string ConstructDataQueryString(int action, int optUserInfo, int optFp, int optFace, int optCardNo, int optPhoto, int optAccess)
        {
            // Builds the Data text as translated labels, each followed by a figure in parentheses
            // and a separator. The order of the checks sets the order of the labels.
            string strData = string.Empty;
            switch (action)
            {
                #region Upload
                // Only action codes 0 and 1 are handled; any other code gives empty text.
                case 0:
                    // When all six upload flags are set, the text is the Unknown label with its
                    // figure instead of a list.
                    if (optUserInfo == 1 && optFp == 1 && optFace == 1 && optCardNo == 1 && optPhoto == 1 && optAccess == 1)
                    {
                        strData = sUnknown + " (5000)";
                        break;
                    }
                    // Each set flag appends one "label (figure), " entry. For example, only user
                    // info and card number set gives the user information entry followed by the
                    // card number entry.
                    if (optUserInfo == 1) strData = strData + clsFuncs.PopulateMultilangual("User Information") + " (128), ";
                    if (optFp == 1) strData = strData + clsFuncs.PopulateMultilangual("Fingerprint Template") + " (128), ";
                    if (optFace == 1) strData = strData + clsFuncs.PopulateMultilangual("Face Template") + " (128), ";
                    if (optCardNo == 1) strData = strData + clsFuncs.PopulateMultilangual("Card No") + " (64), ";
                    if (optPhoto == 1) strData = strData + clsFuncs.PopulateMultilangual("User Photo") + " (4), ";
                    // Express software uses a different label for the access entry; the figure
                    // text is the same.
                    if (optAccess == 1)
                        strData += SystemSettings.SoftwareType == TypeOfSoftware.Express ?
                                    clsFuncs.PopulateMultilangual("User Access Express") + " (150Kb/User)" + ", " :
                                    clsFuncs.PopulateMultilangual("User Access") + " (150Kb/User)" + ", ";
                    break;
                #endregion
                #region Download
                case 1:
                    // The download shortcut checks five flags; the photo flag plays no part in
                    // downloads.
                    if (optFp == 1 && optFace == 1 && optCardNo == 1 && optAccess == 1 && optUserInfo == 1)
                    {
                        strData = sUnknown + " (5000)";
                        break;
                    }
                    if (optFp == 1) strData = strData + clsFuncs.PopulateMultilangual("Fingerprint Template") + " (128), ";
                    if (optFace == 1) strData = strData + clsFuncs.PopulateMultilangual("Face Template") + " (128), ";
                    if (optCardNo == 1) strData = strData + clsFuncs.PopulateMultilangual("Card No") + " (64), ";
                    if (optAccess == 1) strData += SystemSettings.SoftwareType == TypeOfSoftware.Express ?
                                    clsFuncs.PopulateMultilangual("User Access Express") + " (150Kb/User)" + ", " :
                                    clsFuncs.PopulateMultilangual("User Access") + " (150Kb/User)" + ", ";
                    // In downloads the user info flag is shown last and labelled "Users List".
                    if (optUserInfo == 1) strData = strData + clsFuncs.PopulateMultilangual("Users List") + " (128), ";
                    break;
                    #endregion
            }
            // Empty text is returned as empty; otherwise clsCommon.RemoveLastChar is applied to
            // the accumulated text, which ends with the separator added after each entry.
            strData = string.IsNullOrWhiteSpace(strData) ? string.Empty : clsCommon.RemoveLastChar(strData, 1);
            return strData;
        }

        /// <summary>
        /// Method to get action name based on action code
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        protected string GetActionDescription(int action)
        {
            // Any code other than Upload or Download falls back to the Upload text.
            switch (action)
            {
                case (int)UserSchedulerAction.Upload: return sActionOn;
                case (int)UserSchedulerAction.Download: return sActionAssigned;
            }
            return sActionOn;
        }

        /// <summary>
        /// Method to return count for users and departments.
        /// </summary>
        /// <returns></returns>
        protected string GetUserDeptCount(string sUserList, string sDeptList)
        {
            // "All Users" is returned when both lists are empty, when both are non-empty, and when
            // anything throws.
            string returnString = clsFuncs.PopulateMultilangual("All Users");
            try
            {
                // Counts comma-separated entries, so a department list "3,7" with an empty user
                // list gives "2 Dept" plus the translated " Selected". The word Dept or User
                // itself is not translated.
                if (sDeptList != "" && sUserList == "")
                {
                    string[] sDeptListCount = sDeptList.Split(',');
                    returnString = sDeptListCount.Length.ToString() + " Dept" + clsFuncs.PopulateMultilangual(" Selected");
                }
                else if (sDeptList == "" && sUserList != "")
                {
                    string[] sUserListCount = sUserList.Split(',');
                    returnString = sUserListCount.Length.ToString() + " User" + clsFuncs.PopulateMultilangual(" Selected");
                }
            }
            catch
            {

            }
            return returnString;
        }

        /// <summary>
        /// Method to calculate status
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private int CheckScheduleOverdueBasedOnTimeExecutionDefined(string a, string b, string c, string d, int e)
        {
            // Checked in order: a disabled scheduler (e is 0) is On Hold, and so is one missing
            // its start date or run time. Both command timestamps set means Complete, and exactly
            // one set means Failed. Otherwise it is Overdue once the current time has passed the
            // start date plus run time, and Pending before that.
            if (e == 0) return (int)UserScheduler_Status.OnHold;
            if (String.IsNullOrWhiteSpace(c) || String.IsNullOrWhiteSpace(d)) return (int)UserScheduler_Status.OnHold;

            if (!String.IsNullOrWhiteSpace(a) && !String.IsNullOrWhiteSpace(b)) return (int)UserScheduler_Status.Complete;
            if (!String.IsNullOrWhiteSpace(a) || !String.IsNullOrWhiteSpace(b)) return (int)UserScheduler_Status.Failed;

            // Both sides go through clsCommon.ToDateTime. With RunTime "09:00" and today's
            // StartRun, a current time of 10:15 gives Overdue and 08:30 gives Pending.
            if (clsCommon.ToDateTime(clsCommon.GetCurrentDateTime()) > clsCommon.ToDateTime(c + " " + d))
                return (int)UserScheduler_Status.Overdue;

            return (int)UserScheduler_Status.Pending;
        }

        /// <summary>
        /// Method to populate status description based on iStatus id.
        /// </summary>
        /// <param name="iStatus"></param>
        /// <returns></returns>
        private string PopulateStatusDescription(int iStatus)
        {
            // Status codes outside the five known values give empty text.
            string sVal = string.Empty;
            switch (iStatus)
            {
                case (int)UserScheduler_Status.OnHold:
                    sVal = clsFuncs.PopulateMultilangual("On Hold");
                    break;
                case (int)UserScheduler_Status.Pending:
                    sVal = clsFuncs.PopulateMultilangual("Pending");
                    break;
                case (int)UserScheduler_Status.Overdue:
                    sVal = clsFuncs.PopulateMultilangual("Overdue");
                    break;
                case (int)UserScheduler_Status.Failed:
                    sVal = clsFuncs.PopulateMultilangual("Failed");
                    break;
                case (int)UserScheduler_Status.Complete:
                    sVal = clsFuncs.PopulateMultilangual("Complete");
                    break;
                default:
                    sVal = string.Empty;
                    break;
            }
            return sVal;
        }

        /// <summary>
        /// Method to convert the status color to its index in the color dropdown
        /// </summary>
        /// <returns></returns>
        private int GetCurrentColorID(System.Windows.Media.SolidColorBrush currentColor)
        {
            // Comparison is by reference against the shared Brushes instances, because
            // SolidColorBrush does not overload ==. A brush with the same color but a different
            // instance falls through to Unknow.
            if (currentColor == null) return (int)ColorTable.Unknow;
            else if (currentColor == Brushes.LightGray) return (int)ColorTable.LightGray;
            else if (currentColor == Brushes.Violet) return (int)ColorTable.Violet;
            else if (currentColor == Brushes.Aqua) return (int)ColorTable.Aqua;
            else if (currentColor == Brushes.LightBlue) return (int)ColorTable.LightBlue;
            else if (currentColor == Brushes.LightGreen) return (int)ColorTable.LightGreen;
            else if (currentColor == Brushes.LightYellow) return (int)ColorTable.LightYellow;
            else if (currentColor == Brushes.LightSalmon) return (int)ColorTable.LightSalmon;
            else if (currentColor == Brushes.LightCoral) return (int)ColorTable.LightCoral;
            else return (int)ColorTable.Unknow;
        }

        /// <summary>
        /// Method to convert color integer value to string
        /// </summary>
        /// <param name="iColor"></param>
        /// <returns></returns>
        private string ConvertColorIntegerToString(int iColor)
        {
            // Gives translated color names for the audit trail in StoreStatusColor. The enum name
            // is passed through translation, and unmatched values, including the default entry,
            // give an empty string.
            switch (iColor)
            {
                case (int)ColorTable.LightGray:
                    return clsFuncs.PopulateMultilangual(ColorTable.LightGray.ToString());
                case (int)ColorTable.Violet:
                    return clsFuncs.PopulateMultilangual(ColorTable.Violet.ToString());
                case (int)ColorTable.Aqua:
                    return clsFuncs.PopulateMultilangual(ColorTable.Aqua.ToString());
                case (int)ColorTable.LightBlue:
                    return clsFuncs.PopulateMultilangual(ColorTable.LightBlue.ToString());
                case (int)ColorTable.LightGreen:
                    return clsFuncs.PopulateMultilangual(ColorTable.LightGreen.ToString());
                case (int)ColorTable.LightYellow:
                    return clsFuncs.PopulateMultilangual(ColorTable.LightYellow.ToString());
                case (int)ColorTable.LightSalmon:
                    return clsFuncs.PopulateMultilangual(ColorTable.LightSalmon.ToString());
                case (int)ColorTable.LightCoral:
                    return clsFuncs.PopulateMultilangual(ColorTable.LightCoral.ToString());
                default:
                    return "";
            }
        }

        /// <summary>
        /// Edit user scheduler from grid
        /// </summary>
        protected void EditUserScheduler()
        {
            // Nothing can be edited while the server configuration is changing.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                if (grdUserScheduler.VisibleRowCount == 0) return;

                // A missing ID cell becomes an empty string so the check below returns quietly.
                string id = ((object)grdUserScheduler.GetFocusedRowCellValue("ID") ?? string.Empty).ToString();

                if (string.IsNullOrWhiteSpace(id)) return;
                // The cell text is converted with clsCommon.ToInt and passed to the dialog as the
                // scheduler to edit.
                ShowUserSchedulerOptions(clsCommon.ToInt(id));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("User", "EditUserScheduler", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message);
            }
        }

        /// <summary>
        /// Method to open up window showing user scheduler settings.
        /// </summary>
        /// <param name="iUserSchedulerID"></param>
        protected void ShowUserSchedulerOptions(int iUserSchedulerID)
        {
            // An ID of 0 opens the dialog for a new scheduler, as btnAddUserScheduler_Click does.
            try
            {
                // A wait cursor covers the dialog's own loading and is reset before the modal
                // dialog opens.
                Cursor = Cursors.Wait;
                wScheduler.LoadUI(iUserSchedulerID);
                Cursor = Cursors.Arrow;
                // Blocks until the dialog closes; only when it reports ReloadData is the grid
                // reloaded.
                wScheduler.ShowDialog();
                if (wScheduler.ReloadData)
                {
                    Cursor = Cursors.Wait;
                    LoadDefault();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("User", "ShowUserSchedulerOptions", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message);
            }
            // Runs after both success and failure, so the cursor always returns to the arrow.
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Method to close the user scheduler options window.
        /// </summary>
        public void DisposeUserSchedulerOptions()
        {
            try
            {
                // Any exception from closing is swallowed, so callers never see a failure here.
                if (wScheduler != null)
                {
                    wScheduler.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Method to save Option tab setting when toggling edit button.
        /// </summary>
        /// <returns></returns>
        public bool SaveOptionTab()
        {
            try
            {
                // Both checkbox states are written as integer strings through ConvertBoolToInt
                // before the colors are saved.
                clsFuncs.UpdateSystemSettings("isExecuteScheduledJob", clsCommon.ConvertBoolToInt(chkPerformUserJob.IsChecked).ToString());
                clsFuncs.UpdateSystemSettings("isExecuteOverdueScheduledJob", clsCommon.ConvertBoolToInt(chkPerformOverdueUserJob.IsChecked).ToString());

                // Colors are saved status by status. The first failure returns false, leaving
                // colors saved before it in place and the edit mode unchanged.
                if (!StoreStatusColor(cboColorOnHold.SelectedIndex, (int)UserScheduler_Status.OnHold, ref MainWindow.gColorOnHold)) return false;
                if (!StoreStatusColor(cboColorPending.SelectedIndex, (int)UserScheduler_Status.Pending, ref MainWindow.gColorPending)) return false;
                if (!StoreStatusColor(cboColorOverdue.SelectedIndex, (int)UserScheduler_Status.Overdue, ref MainWindow.gColorOverdue)) return false;
                if (!StoreStatusColor(cboColorFailed.SelectedIndex, (int)UserScheduler_Status.Failed, ref MainWindow.gColorFailed)) return false;
                if (!StoreStatusColor(cboColorComplete.SelectedIndex, (int)UserScheduler_Status.Complete, ref MainWindow.gColorComplete)) return false;

                // After a successful save the edit mode is flipped. From edit mode, which is how
                // Apply and tab switching call this, it returns to read mode.
                if (IsEditable)
                {
                    CheckBox_Enabled(false);
                    IsEditable = false;
                    SystemSettings.IsEditState = false;
                }
                else
                {
                    CheckBox_Enabled(true);
                    IsEditable = true;
                    SystemSettings.IsEditState = true;
                }
            }
            catch 
            { 
                // Any exception reports failure without flipping the edit mode.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method to store the color of a status when it was changed
        /// </summary>
        /// <param name="iNewColor"></param>
        /// <param name="iStatusID"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        protected bool StoreStatusColor(int iNewColor, int iStatusID, ref System.Windows.Media.SolidColorBrush color)
        {
            // The stored color's index is compared with the newly selected combo index; when they
            // are equal nothing is written and true is returned.
            int iCurColor = GetCurrentColorID(color);
            if (iCurColor != iNewColor)
            {
                string newColor = (iNewColor == 0 ? "" : iNewColor.ToString());

                // Writes the selected index as the status's Color value. On success the change is
                // audited with old and new color names. The shared brush is replaced through the
                // ref parameter, so later calls to GetCurrentColorID see the new color; for
                // example index 3 rebuilds the brush listed as "Aqua".
                if (AppLib.Data.Function.UpdateUserSchedulerStatus(iStatusID.ToString(), "Color", iNewColor.ToString()))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblUserScheduler.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, "", "AT_UserSchedEdit", "AT_UserSchedStatus",
                                              ConvertColorIntegerToString(iCurColor), ConvertColorIntegerToString(iNewColor), "AT_UserSchedStatus_Desc");
                    color = clsFuncs.getColorFrom(iNewColor.ToString());
                }
                else
                {
                    // A failed database update leaves the shared brush unchanged and stops
                    // SaveOptionTab.
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Events

        /// <summary>
        /// Method to ask for saving the Option tab and reload the scheduler tab on tab selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tcScheduled_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            // Tab changes are ignored while the server configuration is changing and before the
            // first load has finished.
            if (MainWindow.IsServerConfigurationChange()) return;
            if (bIsFirstLoad) return;      // Do nothing before the first load is done

            // Leaving the tab while editing asks whether to save. Yes saves through SaveOptionTab,
            // which also ends edit mode. No ends edit mode and reloads the checkbox values from
            // storage.
            if (IsEditable)
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Do you want to save your value(s) on exit?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    SaveOptionTab();
                }
                else
                {
                    // IsEditable is already known to be true here, so this branch switches to read
                    // mode.
                    if (IsEditable)
                    {
                        CheckBox_Enabled(false);
                        IsEditable = false;
                        SystemSettings.IsEditState = false;
                    }
                    else
                    {
                        CheckBox_Enabled(true);
                        IsEditable = true;
                        SystemSettings.IsEditState = true;
                    }

                    chkPerformUserJob.IsChecked = (clsFuncs.GetSystemSettingsValue("isExecuteScheduledJob") == "1");
                    chkPerformOverdueUserJob.IsChecked = (clsFuncs.GetSystemSettingsValue("isExecuteOverdueScheduledJob") == "1");
                }
            }

            // Reloading the scheduler tab also resets the color combos to the stored brushes,
            // which discards any unsaved color choices.
            if (dXTabItem1.IsSelected) LoadDefault();
        }

        /// <summary>
        /// Method to deselect row when clicked on blank area in grid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdUserScheduler_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A negative handle means the click did not land on a data row, so the selection
                // is cleared.
                int rowHandle = grdUserScheduler.View.GetRowHandleByMouseEventArgs(e);
                if (rowHandle < 0) grdUserScheduler.SelectedItem = null;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("User", "grdSchedulerOutcall_PreviewMouseUp", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message);
            }
        }

        /// <summary>
        /// Method to sort row in Status column.
        /// </summary>
        private void gridView1_CustomColumnGroup(object sender, CustomColumnSortEventArgs e)
        {
            // Statuses are sorted into two buckets: values below Overdue's numeric value, and
            // values at or above it. Two values in the same bucket compare as equal and group
            // together; values in different buckets keep their normal numeric order.
            if (e.Column.FieldName == "iStatus")
            {
                int value1 = clsCommon.ToInt(e.Value1);
                int value2 = clsCommon.ToInt(e.Value2);

                int result = Comparer.Default.Compare(value1, value2);
                if (value1 < (int)UserScheduler_Status.Overdue && value2 < (int)UserScheduler_Status.Overdue)
                    result = 0;

                if (value1 >= (int)UserScheduler_Status.Overdue && value2 >= (int)UserScheduler_Status.Overdue)
                    result = 0;

                e.Result = result;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Method to show group display text based on selection
        /// </summary>
        private void gridView1_CustomGroupDisplayText(object sender, CustomGroupDisplayTextEventArgs e)
        {
            // Only the group row at the iStatus grouping level gets new text; all other rows keep
            // the grid's default.
            if (e.Column.FieldName != "iStatus") return;

            int rowLevel = grdUserScheduler.GetRowLevelByRowHandle(e.RowHandle);
            if (rowLevel != e.Column.GroupIndex) return;

            // The group label follows the same two buckets as the custom grouping: below Overdue
            // shows the translated Fail text, otherwise Success.
            string strLanSignal = (clsCommon.ToInt(e.Value) < (int)UserScheduler_Status.Overdue ? UserResult.Fail : UserResult.Success);
            e.DisplayText = clsFuncs.PopulateMultilangual(strLanSignal);
        }

        /// <summary>
        /// Method to execute scheduler method manually.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScheduler_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // The row is found from the button element clicked inside it; a negative handle
                // means it is not in a data row.
                int rowHandle = tableView1.GetRowHandleByTreeElement(sender as DependencyObject);
                if (rowHandle < 0) return;

                // Compares the translated Status text of the row with the translated "Overdue", so
                // only overdue rows can be run manually.
                if (!grdUserScheduler.GetCellValue(rowHandle, grcStatus.FieldName).ToString().Equals(clsFuncs.PopulateMultilangual("Overdue")))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Unable to execute user scheduler. Execute time is not meeting."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                Cursor = Cursors.Wait;

                // A missing ID becomes 0 and ends the handler; finally still resets the cursor.
                int iSchedulerID = clsCommon.ToInt(grdUserScheduler.GetCellValue(rowHandle, "ID") ?? 0);
                if (iSchedulerID == 0) return;

                // This modal message blocks until it is dismissed, and the run starts only after
                // that.
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please wait for Scheduler to run."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                System.Diagnostics.Trace.WriteLine(clsConst.SQL_TraceScheduleStart);

                // When the overdue setting is "1", the filter takes every start time up to now
                // instead of only the current minute.
                bool IsShow = clsFuncs.GetSystemSettingsValue("isExecuteOverdueScheduledJob") == "1" ? true : false;

                string sDate = clsCommon.GetCurrentDate();
                string sTime = string.Empty;

                // At exactly 00:00 only start time "00:00" is matched, whatever the overdue
                // setting. At 14:05 the clause is " and SCH.StartRun <= '14:05'" with overdue on
                // and "= '14:05'" with it off. Two-digit padding keeps the string comparison in
                // time order.
                if (DateTime.Now.Hour == 0 && DateTime.Now.Minute == 0)
                {
                    sTime = " and SCH.StartRun= '00:00'";
                }
                else
                {
                    sTime = IsShow ?
                        " and SCH.StartRun <= '" + DateTime.Now.Hour.ToString().PadLeft(2, '0') + ":" + DateTime.Now.Minute.ToString().PadLeft(2, '0') + "'" :
                        " and SCH.StartRun = '" + DateTime.Now.Hour.ToString().PadLeft(2, '0') + ":" + DateTime.Now.Minute.ToString().PadLeft(2, '0') + "'";
                }

                // The table is disposed when the block ends; a null or empty result ends the
                // handler.
                using (DataTable dtSchedulerList = AppLib.Data.Function.GetUserSchedulerCurrentRow(iSchedulerID, sDate, sTime, IsShow))
                {
                    if (dtSchedulerList == null) return;
                    if (dtSchedulerList.Rows.Count <= 0) return;

                    foreach (DataRow row in dtSchedulerList.Rows)
                    {
                        // Each returned row is checked against its command timestamps and the
                        // current time before it runs, and each run gets a new
                        // UserSchedulerFunction.
                        if (AppLib.Data.Function.IsSchedulerValidTask_MDB(row["CommandStart"].ToString(), row["CommandExecute"].ToString(), DateTime.Now))
                        {
                            AppLib.Data.UserSchedulerFunction runScheduler = new AppLib.Data.UserSchedulerFunction();
                            runScheduler.ExecuteUserScheduler(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("User", "btnScheduler_Click", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }
        
        /// <summary>
        /// Method to execute all user schedulers that are due.
        /// </summary>
        private void btnExecuteAllUserScheduler_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only a stored "0" stops execution; any other value, including a missing setting,
                // lets it proceed.
                if (clsFuncs.GetSystemSettingsValue("isExecuteScheduledJob") == "0")
                {
                    System.Diagnostics.Trace.WriteLine("Scheduled user job execution is disabled.");
                    return;
                }

                System.Diagnostics.Trace.WriteLine(clsConst.SQL_TraceScheduleStart);
                this.Cursor = Cursors.Wait;

                // Same overdue switch and time clause as the single-row handler, but applied to
                // every scheduler due today.
                bool isExecuteOverdue = clsFuncs.GetSystemSettingsValue("isExecuteOverdueScheduledJob") == "1";

                string dt = clsCommon.GetCurrentDate();
                string sTime = string.Empty;

                if (DateTime.Now.Hour == 0 && DateTime.Now.Minute == 0)
                {
                    sTime = " and SCH.StartRun='00:00'";
                }
                else
                {
                    sTime = isExecuteOverdue ?
                        " and SCH.StartRun <= '" + DateTime.Now.Hour.ToString().PadLeft(2, '0') + ":" + DateTime.Now.Minute.ToString().PadLeft(2, '0') + "'" :
                        " and SCH.StartRun = '" + DateTime.Now.Hour.ToString().PadLeft(2, '0') + ":" + DateTime.Now.Minute.ToString().PadLeft(2, '0') + "'";
                }

                // The table is disposed when the block ends, and every valid row is executed in
                // turn.
                using (DataTable dtScheduler = AppLib.Data.Function.GetUserSchedulerTask(dt, sTime, isExecuteOverdue))
                {
                    if (dtScheduler == null) return;
                    if (dtScheduler.Rows.Count <= 0) return;

                    foreach (DataRow row in dtScheduler.Rows)
                    {
                        if (AppLib.Data.Function.IsSchedulerValidTask_MDB(row["CommandStart"].ToString(), row["CommandExecute"].ToString(), DateTime.Now))
                        {
                            AppLib.Data.UserSchedulerFunction runScheduler = new AppLib.Data.UserSchedulerFunction();
                            runScheduler.ExecuteUserScheduler(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("User", "btnExecuteAllUserScheduler_Click", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }
        
        /// <summary>
        /// Method to invoke userscheduler class to open up window.
        /// </summary>
        private void btnAddUserScheduler_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            // ID 0 opens the dialog for a new scheduler.
            ShowUserSchedulerOptions(0);
        }

        /// <summary>
        /// Method to edit selected row.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEditUserScheduler_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A negative focused handle means no data row is focused.
                if (grdUserScheduler.View.FocusedRowHandle < 0) return;
                EditUserScheduler();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("User", "btnEditUserScheduler_Click", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message);
            };
        }

        /// <summary>
        /// Method to invoke remove user scheduler function.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemUserScheduler_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                if (grdUserScheduler.View.FocusedRowHandle < 0) return;

                // The focused row's ID is read as text; a missing or non-numeric value ends the
                // handler.
                string gvID = ((object)grdUserScheduler.GetFocusedRowCellValue("ID") ?? string.Empty).ToString();
                if (string.IsNullOrWhiteSpace(gvID)) return;

                int userSchedulerId = clsCommon.ToInt(gvID);
                if (userSchedulerId == 0) return;

                // The description is kept for the audit trail, with "Scheduler" used when the cell
                // is null.
                string sSchedulerName = (((object)grdUserScheduler.GetFocusedRowCellValue(grcDescription.FieldName) ?? "Scheduler").ToString());
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Do you want to delete the selected user scheduler") + "?", SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    this.Cursor = Cursors.Wait;
                    // Only a successful removal is audited and announced. After confirmation the
                    // grid is reloaded either way.
                    if (AppLib.Data.Function.RemoveUserScheduler(userSchedulerId))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblUserScheduler.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, gvID, "AT_UserSchedDelete", "AT_UserSchedDeleteDesc", sSchedulerName, "AT_UserSchedIsTemplate", "AT_No");
                        // The cursor is reset before the message box so it does not sit under a
                        // wait cursor.
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("User scheduler deleted successfully."), MessageBoxImage.Information);
                    }

                    LoadDefault();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("User", "btnRemUserScheduler_Click", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message);
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Method to remove User Scheduler with status tag "Complete"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteCompletedScheduler_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens unless the user confirms with Yes.
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Continue deleting user scheduled entries with status of Complete?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;

                this.Cursor = Cursors.Wait;
                string strSchedulerID = string.Empty;
                int intDeletedCount = 0;

                // Collects the IDs of completed schedulers into one comma-separated string; null
                // and empty results each get their own message.
                using (DataTable dtScheduler = AppLib.Data.Function.GetUserSchedulerAllCompleted())
                {
                    if (dtScheduler == null) {
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No completed user scheduler found."), MessageBoxImage.Information);
                        return;
                    }

                    if (!(dtScheduler.Rows.Count > 0)) {
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No completed user scheduler to delete."), MessageBoxImage.Information);
                        return;
                    }

                    foreach (DataRow row in dtScheduler.Rows)
                    {
                        // IDs 4 and 9 build "4, 9, ", which is then passed through
                        // clsCommon.RemoveLastChar.
                        strSchedulerID += row["iUserSchedulerID"].ToString() + ", ";
                    }
                    strSchedulerID = string.IsNullOrWhiteSpace(strSchedulerID) ? string.Empty : clsCommon.RemoveLastChar(strSchedulerID, 1);
                    // The count is taken from the rows just read, not from the delete call, and is
                    // used in the message below.
                    intDeletedCount = dtScheduler.Rows.Count;
                }

                // All collected IDs go to the data layer in one call; a failure reports it and
                // skips the audit.
                if (!AppLib.Data.Function.RemoveUserSchedulerAllCompleted(strSchedulerID))
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Failed to delete completed user scheduler."), MessageBoxImage.Information);
                    return;
                }

                this.Cursor = Cursors.Arrow;
                // The @1 marker in the translated message is replaced with the number of rows
                // found.
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("@1 completed user scheduler(s) deleted.").Replace("@1", intDeletedCount.ToString()), MessageBoxImage.Information);

                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblUserScheduler.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, strSchedulerID, "", string.Empty, "AT_completedOutcallStatus", string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                // This handler logs the full exception text with a different argument order from
                // the other handlers' logging.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, "User", ex.ToString());

            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Method to make controls editable when edit button is toggled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            // Toggles edit mode in both directions; the Edit button is normally visible only in
            // read mode.
            if (IsEditable)
            {
                CheckBox_Enabled(false);
                IsEditable = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                CheckBox_Enabled(true);
                IsEditable = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Method to save settings in DB
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // After a successful save the checkboxes are re-read from storage, so they show
                // exactly what was stored.
                if (SaveOptionTab())
                {
                    chkPerformUserJob.IsChecked = (clsFuncs.GetSystemSettingsValue("isExecuteScheduledJob") == "1");
                    chkPerformOverdueUserJob.IsChecked = (clsFuncs.GetSystemSettingsValue("isExecuteOverdueScheduledJob") == "1");
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, "User", ex.ToString());
            }
        }

        /// <summary>
        /// Method to cancel changes (reload records in Option tab and disable edit)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Edit mode is flipped before the server-configuration check, so the mode changes even
            // when the rest of the handler returns early.
            if (IsEditable)
            {
                CheckBox_Enabled(false);
                IsEditable = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                CheckBox_Enabled(true);
                IsEditable = true;
                SystemSettings.IsEditState = true;
            }

            if (MainWindow.IsServerConfigurationChange()) return;

            // Checkboxes are restored from storage. The color combos keep their edited selections
            // until LoadDefault runs again.
            chkPerformUserJob.IsChecked = (clsFuncs.GetSystemSettingsValue("isExecuteScheduledJob") == "1");
            chkPerformOverdueUserJob.IsChecked = (clsFuncs.GetSystemSettingsValue("isExecuteOverdueScheduledJob") == "1");
        }
        
        /// <summary>
        /// Method for double click event to trigger edit for schedule
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdUserScheduler_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Double-clicks outside a data row do nothing.
                int rowHandle = grdUserScheduler.View.GetRowHandleByMouseEventArgs(e);
                if (rowHandle < 0) return;

                EditUserScheduler();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("User", "grdUserScheduler_MouseDoubleClick", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message);
            }
        }

        /// <summary>
        /// Re-filters the list already loaded, without reading from the database again.
        /// </summary>
        private void chkViewAll_Click(object sender, RoutedEventArgs e)
        {
            PopulateGrid();
        }

        private void chkGroupByActionDateTime_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking removes both the grouping and any group summaries.
            if (chkGroupByActionDateTime.IsChecked == false)
            {
                grdUserScheduler.ClearGrouping();
                grdUserScheduler.GroupSummary.Clear();
            }
            else
            {
                grdUserScheduler.GroupBy(grcActionDateTime.FieldName, false);
                // A count summary on the Description column is added per group only when
                // IsDisplayCountTreeView is set.
                GridSummaryItem summary = new GridSummaryItem()
                {
                    FieldName = grcDescription.FieldName,
                    DisplayFormat = clsFuncs.PopulateMultilangual("Report_tbTime") + " ({0})",
                    SummaryType = SummaryItemType.Count
                };
                if (SystemSettings.IsDisplayCountTreeView) grdUserScheduler.GroupSummary.Add(summary);
            }
        }
        #endregion

    }
}

/*
 * Hosts an ExportToCloud control in a window and sends the staff rows ticked in its grid to one or
 * both cloud services, as chosen by the chkUploadTA and chkUploadVMS check boxes. LoadUI must run
 * before any button is used, because every handler reaches the grid, check boxes and status area
 * through the ctrl field that it creates. A click checks the server configuration and the check
 * boxes. UploadOnClick then locks the UI and, for each chosen service, builds a list from the
 * grid, logs in, uploads, reports each user into the shared resultMsg builder and moves
 * barProgressDevice through UpdateProgress. The TA part sends users in awaited batches of ten, and
 * the VMS part sends one staff record per synchronous call and then logs out. Counts from both
 * parts are added together into a closing message box, after which the click handler hides the bar
 * and re-enables the UI.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winUploadCloudUser.xaml
    /// </summary>
    public partial class winUploadCloudUser : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Created by LoadUI and added to stackPanel1; all other methods read the grid, check boxes
        /// and status output through it, so it is null until LoadUI has run.
        /// </summary>
        ExportToCloud ctrl;
        /// <summary>
        /// Source table for the ExportToCloud constructor in LoadUI; while it has no rows, LoadUI
        /// uses the parameterless constructor instead.
        /// </summary>
        DataTable dtExport = new DataTable();
        /// <summary>
        /// Status log that is passed to every ShowCurrentUpdateStatus call, so login messages,
        /// per-user results and totals from both upload parts collect in one builder.
        /// </summary>
        StringBuilder resultMsg = new StringBuilder();
        /// <summary>
        /// Login state kept between calls: TA_Login fills the two _ta_ fields and VMS_Login fills
        /// the three _vms_ fields. They are instance fields, so values from an earlier run stay in
        /// place when a settings query returns no row.
        /// </summary>
        string _ta_Email = string.Empty, _ta_OrgId = string.Empty, _vms_Email = string.Empty, _vms_AccessPwd = string.Empty, _vms_Session = string.Empty;

        /// <summary>
        /// Builds the window, applies the tree-view helper and binds the DataContext. The
        /// ExportToCloud control is not added here; the caller adds it by calling LoadUI.
        /// </summary>
        public winUploadCloudUser()
        {
            InitializeComponent();
            TreeViewHelpers.ControlInvoker.Apply(this);
            //One common MainWindow object throughout this application
            this.DataContext = MainWindow.objMainWindow;
            // Captions are translated once at construction, so a language change made later does
            // not reach an open window.
            LoadingText();
        }

        /// <summary>
        /// Passes the title and both button captions through PopulateMultilangual so they show in
        /// the current application language.
        /// </summary>
        private void LoadingText()
        {
            this.Title = clsFuncs.PopulateMultilangual("Upload to Cloud");
            btnUpload.Content = clsFuncs.PopulateMultilangual("Upload");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        /// <summary>
        /// Must be called after construction and before the user can click Upload, since
        /// btnUpload_Click and disableUI dereference ctrl without a null check.
        /// </summary>
        public void LoadUI()
        {
            // With rows present the control is seeded from dtExport; an empty table and a null
            // table both fall through to the parameterless constructor.
            if (dtExport != null && dtExport.Rows.Count > 0)
            { 
                ctrl = new ExportToCloud(dtExport);
                stackPanel1.Children.Add(ctrl);
            }            
            else
            {
                ctrl = new ExportToCloud();
                stackPanel1.Children.Add(ctrl);
            }
        }

        /// <summary>
        /// async void because it is a WPF event handler. Exceptions inside UploadOnClick are caught
        /// and logged there, so the await that follows returns normally.
        /// </summary>
        private async void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            // When MainWindow reports a server configuration change, the click ends at once,
            // before any UI is locked.
            if (MainWindow.IsServerConfigurationChange())
                return;
            // IsChecked is a bool?, so each comparison with false matches only an unchecked box; a
            // null (indeterminate) box is not treated as unchecked and lets the click continue.
            if (ctrl.chkUploadTA.IsChecked == false && ctrl.chkUploadVMS.IsChecked == false)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select a Cloud Solution to upload."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // UploadOnClick disables the UI itself. The two lines after this run on every way out
            // of it, including early returns and logged exceptions, so the bar is hidden and the
            // controls unlocked again.
            await UploadOnClick();
            barProgressDevice.Visibility = System.Windows.Visibility.Hidden;
            disableUI(true);
        }

        /// <summary>
        /// The argument is the IsEnabled value: false locks the bottom button grid, the staff grid,
        /// the time option box, groupBox2 and the department tree for the upload, and true restores
        /// them.
        /// </summary>
        private void disableUI(bool a)
        {
            GridBottom.IsEnabled = a;
            ctrl.gridControl1.IsEnabled = a;
            ctrl.cboTimeOption.IsEnabled = a;
            ctrl.groupBox2.IsEnabled = a;
            ctrl.DepartmentTreeView.IsEnabled = a;
        }

        /// <summary>
        /// Reads the TimeAttendance login row and signs in through the awaited LoginAsync API. It
        /// returns true only on a successful login; missing settings, a rejected login and
        /// exceptions all give false, and only a rejected login posts a "Login Failed." status.
        /// </summary>
        public async Task<bool> TA_Login()
        {
            try
            {
                string TA_Email = string.Empty;
                // Only the first row is used. With no rows, _ta_Email and _ta_OrgId keep their
                // earlier values, while the local TA_Email stays empty and so blocks the login
                // below.
                using (DataTable dtSettings = AppLib.Data.Function.GetWebsterInfo_login(WelbeRixCloudSolutions.TimeAttendance))
                    if (dtSettings.Rows.Count > 0)
                    {
                        _ta_Email = dtSettings.Rows[0][clsWelbeRixAPISettings.Website].ToString();
                        // The local TA_Email is filled from the Password column and passed as the
                        // second argument of LoginAsync.
                        TA_Email = dtSettings.Rows[0][clsWelbeRixAPISettings.Password].ToString();
                        _ta_OrgId = dtSettings.Rows[0][clsWelbeRixAPISettings.CloudUserReference].ToString();
                    }

                // Both values must be non-empty before anything is shown or sent. Otherwise the
                // method skips to the final return false without a status message.
                if (!string.IsNullOrEmpty(_ta_Email) && !string.IsNullOrEmpty(TA_Email))
                {
                    ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Logging In"), false, resultMsg);
                    if (await WelbeRixApi.LoginAsync(_ta_Email, TA_Email, _ta_OrgId))
                    {
                        ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Login Successfully."), false, resultMsg);
                        return true;
                    }

                    ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Login Failed."), true, resultMsg);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Logged with the window name and method name; the caller only sees false.
                clsFuncs.WriteErrorLog(SystemSettings.SoftwareName, this.Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Synchronous counterpart of TA_Login for the VisitorManagement settings. A true result
        /// also requires WelbeRixVMSApi.Session to be non-empty after Login, and that value is
        /// stored in _vms_Session for the staff records.
        /// </summary>
        protected bool VMS_Login()
        {
            try
            {
                // The first row supplies the Website and Login columns. With no rows, the fields
                // keep whatever an earlier call left in them.
                using (DataTable dtSettings = AppLib.Data.Function.GetWebsterInfo_login(WelbeRixCloudSolutions.VisitorManagement))
                    if (dtSettings.Rows.Count > 0)
                    {
                        _vms_Email = dtSettings.Rows[0][clsWelbeRixAPISettings.Website].ToString();
                        _vms_AccessPwd = dtSettings.Rows[0][clsWelbeRixAPISettings.Login].ToString();
                    }

                if (!string.IsNullOrEmpty(_vms_Email) && !string.IsNullOrEmpty(_vms_AccessPwd))
                {
                    ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Logging In"), false, resultMsg);
                    // When Login returns false, no status is posted and control falls to the final
                    // return false.
                    if (WelbeRixVMSApi.Login(_vms_Email, _vms_AccessPwd))
                    {
                        _vms_Session = WelbeRixVMSApi.Session;
                        // A successful Login that leaves no session is reported as "Login Failed."
                        // and treated as a failure.
                        if (!string.IsNullOrEmpty(_vms_Session))
                        {
                            ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Login Successfully."), false, resultMsg);
                            return true;
                        }

                        ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Login Failed."), true, resultMsg);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.SoftwareName, this.Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Walks the grid in visible order and turns every ticked data row into a UserModel for the
        /// TA upload. It returns an empty list when nothing is ticked, and null when a ticked row
        /// is incomplete or an exception occurs; UploadOnClick treats null as a reason to abort.
        /// </summary>
        private List<UserModel> GetUserList()
        {
            try
            {
                List<UserModel> uploadEmp = new List<UserModel>();
                // VisibleRowCount and GetRowHandleByVisibleIndex follow the grid's current filter,
                // sort and grouping, so rows hidden by a filter or a collapsed group are not
                // uploaded.
                for (int i = 0; i < ctrl.gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = ctrl.gridControl1.GetRowHandleByVisibleIndex(i);
                    // Group header rows carry no cell data and are skipped.
                    if (!ctrl.gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        // Rows whose colRow value converts to 1 are never uploaded, whether or not
                        // they are ticked.
                        int colidx = AppLib.lib.clsCommon.ToInt(ctrl.gridControl1.GetCellValue(rowHandle, ctrl.colRow));
                        if (colidx == 1)
                            continue;

                        // Convert.ToBoolean returns false for a null cell, so an unset selection
                        // counts as not ticked.
                        bool blSelected = Convert.ToBoolean(ctrl.gridControl1.GetCellValue(rowHandle, ctrl.colSel));
                        if (blSelected == true)
                        {
                            UserModel objEmp = new UserModel();
                            // Display text is used rather than raw values, so each field holds
                            // what the grid shows, after any formatting.
                            objEmp.userID = ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colUserId).ToString();
                            objEmp.name = ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colName).ToString();
                            objEmp.email = ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colEmail).ToString();
                            // A blank expiry cell leaves expiryDate unset. Otherwise the shown
                            // text is parsed with the current culture and written as
                            // year-month-day plus 23:59:59, where ':' is the culture's time
                            // separator; text that cannot be parsed throws and ends in the catch,
                            // which returns null.
                            if (ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colExpDate).ToString() != string.Empty)
                                objEmp.expiryDate = Convert.ToDateTime(ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colExpDate).ToString()).ToString("yyyy-MM-dd 23:59:59");

                            // User ID, name and email are all required. One incomplete ticked row
                            // shows a warning and returns null, which drops the rows already
                            // collected and stops the whole upload.
                            if (!string.IsNullOrEmpty(objEmp.userID) && !string.IsNullOrEmpty(objEmp.name) && !string.IsNullOrEmpty(objEmp.email))
                                uploadEmp.Add(objEmp);
                            else
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Staff") + " " + clsFuncs.PopulateMultilangual("Information is Incomplete."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                                return null;
                            }
                        }
                    }
                }
                return uploadEmp;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.SoftwareName, this.Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Same grid walk as GetUserList, but it builds StaffData records for the VMS upload. Each
        /// record carries the stored _vms_Session string and more columns, and it returns null on
        /// the first incomplete ticked row or on an exception.
        /// </summary>
        private List<StaffData> GetStaffList()
        {
            try
            {
                List<StaffData> uploadEmp = new List<StaffData>();
                for (int i = 0; i < ctrl.gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = ctrl.gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!ctrl.gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        int colidx = AppLib.lib.clsCommon.ToInt(ctrl.gridControl1.GetCellValue(rowHandle, ctrl.colRow));
                        // As in GetUserList, a colRow value of 1 excludes the row.
                        if (colidx == 1)
                            continue;

                        bool blSelected = Convert.ToBoolean(ctrl.gridControl1.GetCellValue(rowHandle, ctrl.colSel));
                        if (blSelected == true)
                        {
                            StaffData objEmp = new StaffData();
                            objEmp.Session = _vms_Session;
                            objEmp.UserId = ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colUserId).ToString();
                            objEmp.Email = ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colEmail).ToString();
                            objEmp.Name = ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colName).ToString();
                            // Only the exact text "M" maps to MALE; any other text, including
                            // empty, maps to FEMALE, so the Gender check further down cannot
                            // reject a row.
                            objEmp.Gender = (ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colGender).ToString() == "M" ? "MALE" : "FEMALE");
                            objEmp.Position = ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colPosition).ToString();
                            objEmp.Mobile = ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colContact).ToString();
                            // The second mobile number is always sent empty.
                            objEmp.Mobile2 = "";
                            objEmp.Photo = ctrl.gridControl1.GetCellDisplayText(rowHandle, ctrl.colPhoto).ToString();

                            // User ID, name, email and mobile must be present. A missing one
                            // aborts the whole list with a warning, as in GetUserList.
                            if (!string.IsNullOrEmpty(objEmp.UserId) && !string.IsNullOrEmpty(objEmp.Name) && !string.IsNullOrEmpty(objEmp.Email) && !string.IsNullOrEmpty(objEmp.Gender) && !string.IsNullOrEmpty(objEmp.Mobile))
                                uploadEmp.Add(objEmp);
                            else
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Staff") + " " + clsFuncs.PopulateMultilangual("Information is Incomplete."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                                return null;
                            }
                        }
                    }
                }
                return uploadEmp;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.SoftwareName, this.Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Sets barProgressDevice's value to b. The passed-in delegate is replaced by a new one
        /// bound to SetValue, so callers can pass null.
        /// </summary>
        private void UpdateProgress(ProgressSetter a, int b)
        {
            try
            {
                a = new ProgressSetter(barProgressDevice.SetValue);
                // The value is converted to double because the bar's ValueProperty is
                // double-typed, and WPF rejects a boxed int for such a property in SetValue.
                Dispatcher.Invoke(a, DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, Convert.ToDouble(b) });
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.SoftwareName, this.Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Maps the count of reported users onto 0–80 of the bar's 0–100 range, rounded to the
        /// nearest whole step. For example, current 3 of total 12 gives 80*3/12 = 20, and 7 of 9
        /// gives 62.22, which rounds to 62. Callers pass total only from a non-empty list.
        /// </summary>
        private int UploadProgress(int current, int total)
        {
            int PgB = (int)Math.Round((double)(80 * current) / total);
            return PgB;
        }

        /// <summary>
        /// Runs the TA part and then the VMS part for whichever boxes are ticked, then shows one
        /// combined summary. It returns true when it reaches that summary, and false on any early
        /// return or logged exception. An early return in the TA part also skips the VMS part and
        /// the summary.
        /// </summary>
        private async Task<bool> UploadOnClick()
        {
            try
            {
                disableUI(false);
                // Bar values used in both parts: 0 at start, 5 before login, 15 after a successful
                // login, then 80*k/n as each of n users is reported, 90 after the totals, and 100
                // at the end.
                barProgressDevice.Maximum = 100;
                ProgressSetter update_progress = null;
                // SuccessCount and IgnoreCount total the TA results across all batches, and
                // _YesCount and _NoCount count the VMS results; the closing summary adds the pairs
                // together.
                int SuccessCount = 0, IgnoreCount = 0, _YesCount = 0, _NoCount = 0;
                if (ctrl.chkUploadTA.IsChecked == true)
                {
                    int UploadedCount = 0;

                    List<UserModel> listUploadEmp = new List<UserModel>();
                    listUploadEmp = GetUserList();
                    // A null list means GetUserList has already shown a warning or logged an
                    // error, so the method only returns.
                    if (listUploadEmp == null)
                        return false;
                    else if (listUploadEmp.Count == 0)
                    {

                        // An empty list ends the method here, so a ticked VMS box is not processed
                        // either in this run.
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No new staff to be uploaded to Cloud."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }

                    barProgressDevice.Visibility = System.Windows.Visibility.Visible;
                    int currProgress = 0;
                    UpdateProgress(update_progress, currProgress);

                    if (listUploadEmp.Count > 0)
                    {
                        int progress = currProgress += 5;
                        UpdateProgress(update_progress, progress);
                        // A failed login skips the batches and totals, but the bar still goes to
                        // 100 and "Done." is posted below.
                        if (await TA_Login())
                        {
                            progress = currProgress += 10;
                            UpdateProgress(update_progress, progress);

                            // Batches of ten: 23 users give Skip 0, 10 and 20, which send 10, 10
                            // and 3 users in three AddUser calls.
                            for (int i = 0; i < listUploadEmp.Count; i += 10)
                            {
                                var batch = listUploadEmp.Skip(i).Take(10).ToList(); // 10 records per batch
                                var objUploadEmp = new WelbeRix_User();
                                var objWelbeRixUser = new List<UserModel>();
                                objWelbeRixUser = batch;
                                objUploadEmp.calledBy = "ingress";
                                objUploadEmp.users = objWelbeRixUser;

                                var objTTResult = await WelbeRixApi.AddUser(objUploadEmp);
                                // The API sorts each batch into SuccessUser or one of six
                                // rejection lists. Every user in any of these lists advances
                                // UploadedCount, so the bar reaches 80 once all n users have been
                                // reported.
                                if (objTTResult.result.SuccessUser.Count > 0)
                                {
                                    foreach (UserModel item in objTTResult.result.SuccessUser)
                                    {
                                        UpdateProgress(update_progress, UploadProgress(++UploadedCount, AppLib.lib.clsCommon.ToInt(listUploadEmp.Count)));
                                        // The "{~}" placeholder in the translated text is replaced
                                        // with the user's ID.
                                        ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Staff [{~}] is added.").Replace("{~}", item.userID), false, resultMsg);
                                    }
                                }
                                // Sum of every rejection list for this batch; it is added to
                                // IgnoreCount at the end of the loop body.
                                int IgnoreRecord = objTTResult.result.InsufficientLicense.Count
                                                + objTTResult.result.DuplicateUserIDSameCompany.Count
                                                + objTTResult.result.DuplicateEmailSameCompany.Count
                                                + objTTResult.result.EmailExistOtherCompany.Count
                                                + objTTResult.result.DuplicateUsersInList.Count
                                                + objTTResult.result.UserIDZero.Count;
                                // Each rejection list has its own block with its own error text.
                                // Each block posts an error status per user and advances the bar,
                                // and the blocks run in a fixed order, so the log groups skipped
                                // users by reason within a batch.
                                if (objTTResult.result.InsufficientLicense.Count > 0)
                                {
                                    foreach (UserModel item in objTTResult.result.InsufficientLicense)
                                    {
                                        UpdateProgress(update_progress, UploadProgress(++UploadedCount, AppLib.lib.clsCommon.ToInt(listUploadEmp.Count)));
                                        ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, AppLib.Data.Function.MultiLang_WelbeRixCloudAPIError("Insufficient License.") + "Cloud: " + AppLib.lib.clsFuncs.PopulateMultilangual("User [{~}] skipped.").Replace("{~}", item.userID), true, resultMsg);
                                    }
                                }
                                // Block for rejected IDs already used within the same company.
                                if (objTTResult.result.DuplicateUserIDSameCompany.Count > 0)
                                {
                                    foreach (UserModel item in objTTResult.result.DuplicateUserIDSameCompany)
                                    {
                                        UpdateProgress(update_progress, UploadProgress(++UploadedCount, AppLib.lib.clsCommon.ToInt(listUploadEmp.Count)));
                                        ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, AppLib.Data.Function.MultiLang_WelbeRixCloudAPIError("Duplicate User ID.") + "Cloud: " + AppLib.lib.clsFuncs.PopulateMultilangual("User [{~}] skipped.").Replace("{~}", item.userID), true, resultMsg);
                                    }
                                }
                                // Block for emails already used within the same company.
                                if (objTTResult.result.DuplicateEmailSameCompany.Count > 0)
                                {
                                    foreach (UserModel item in objTTResult.result.DuplicateEmailSameCompany)
                                    {
                                        UpdateProgress(update_progress, UploadProgress(++UploadedCount, AppLib.lib.clsCommon.ToInt(listUploadEmp.Count)));
                                        ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, AppLib.Data.Function.MultiLang_WelbeRixCloudAPIError("Duplicate Email.") + "Cloud: " + AppLib.lib.clsFuncs.PopulateMultilangual("User [{~}] skipped.").Replace("{~}", item.userID), true, resultMsg);
                                    }
                                }
                                // Block for emails already held by another company.
                                if (objTTResult.result.EmailExistOtherCompany.Count > 0)
                                {
                                    foreach (UserModel item in objTTResult.result.EmailExistOtherCompany)
                                    {
                                        UpdateProgress(update_progress, UploadProgress(++UploadedCount, AppLib.lib.clsCommon.ToInt(listUploadEmp.Count)));
                                        ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, AppLib.Data.Function.MultiLang_WelbeRixCloudAPIError("Email Exist in Other Company.") + "Cloud: " + AppLib.lib.clsFuncs.PopulateMultilangual("User [{~}] skipped.").Replace("{~}", item.userID), true, resultMsg);
                                    }
                                }
                                // Block for users repeated within the uploaded list itself.
                                if (objTTResult.result.DuplicateUsersInList.Count > 0)
                                {
                                    foreach (UserModel item in objTTResult.result.DuplicateUsersInList)
                                    {
                                        UpdateProgress(update_progress, UploadProgress(++UploadedCount, AppLib.lib.clsCommon.ToInt(listUploadEmp.Count)));
                                        ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, AppLib.Data.Function.MultiLang_WelbeRixCloudAPIError("Duplicate User in List.") + "Cloud: " + AppLib.lib.clsFuncs.PopulateMultilangual("User [{~}] skipped.").Replace("{~}", item.userID), true, resultMsg);
                                    }
                                }
                                // Block for users rejected because their ID is zero.
                                if (objTTResult.result.UserIDZero.Count > 0)
                                {
                                    foreach (UserModel item in objTTResult.result.UserIDZero)
                                    {
                                        UpdateProgress(update_progress, UploadProgress(++UploadedCount, AppLib.lib.clsCommon.ToInt(listUploadEmp.Count)));
                                        ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, AppLib.Data.Function.MultiLang_WelbeRixCloudAPIError("User ID is 0.") + "Cloud: " + AppLib.lib.clsFuncs.PopulateMultilangual("User [{~}] skipped.").Replace("{~}", item.userID), true, resultMsg);
                                    }
                                }
                                SuccessCount = SuccessCount + objTTResult.result.SuccessUser.Count;
                                IgnoreCount = IgnoreCount + IgnoreRecord;
                            }

                            // When the batches returned any result at all, the added count is
                            // posted, and the skipped count too when it is non-zero. With none,
                            // "Upload failed" is posted, using the non-error flag.
                            if (SuccessCount > 0 || IgnoreCount > 0)
                            {
                                UpdateProgress(update_progress, 90);
                                ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("[{~}] Staff added successful.").Replace("{~}", SuccessCount.ToString()), false, resultMsg);
                                if (IgnoreCount > 0)
                                    ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("[{~}] Staff skipped.").Replace("{~}", IgnoreCount.ToString()), true, resultMsg);
                            }
                            else
                            {
                                UpdateProgress(update_progress, 90);
                                ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Upload failed"), false, resultMsg);
                            }
                        }
                    }
                    // Reached whether the TA login succeeded or not, so the bar always ends the TA
                    // part at 100.
                    UpdateProgress(update_progress, 100);
                    ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Done."), false, resultMsg);
                }

                //VMS
                if (ctrl.chkUploadVMS.IsChecked == true)
                {
                    // VMS counterpart of the TA block, using a fresh UploadedCount and progress
                    // sequence; its results go into _YesCount and _NoCount.
                    int UploadedCount = 0;

                    List<StaffData> listUploadEmp = new List<StaffData>();
                    listUploadEmp = GetStaffList();
                    // As with the TA list, null or empty ends the whole method before the summary.
                    if (listUploadEmp == null)
                        return false;
                    else if (listUploadEmp.Count == 0)
                    {

                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No new staff to be uploaded to Visitor Management."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }

                    barProgressDevice.Visibility = System.Windows.Visibility.Visible;
                    int currProgress = 0;
                    UpdateProgress(update_progress, currProgress);

                    if (listUploadEmp.Count > 0)
                    {
                        int progress = currProgress += 5;
                        UpdateProgress(update_progress, progress);
                        // VMS_Login is synchronous, so the UI thread is held for the duration of
                        // the login call.
                        if (VMS_Login())
                        {
                            progress = currProgress += 10;
                            UpdateProgress(update_progress, progress);

                            // One AddEditStaff call per record, in list order, with no batching.
                            for (int i = 0; i < listUploadEmp.Count; ++i)
                            {
                                AppLib.Data.api.VMSMessage response = WelbeRixVMSApi.AddEditStaff(listUploadEmp[i]);
                                // An empty response Message counts as success; any other text is
                                // passed through MultiLang_WelbeRixCloudAPIError and logged as the
                                // reason the user was skipped.
                                if (string.IsNullOrEmpty(response.Message))
                                {
                                    UpdateProgress(update_progress, UploadProgress(++UploadedCount, AppLib.lib.clsCommon.ToInt(listUploadEmp.Count)));
                                    ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Staff [{~}] is added.").Replace("{~}", listUploadEmp[i].UserId), false, resultMsg);
                                    ++_YesCount;
                                }
                                else
                                {
                                    UpdateProgress(update_progress, UploadProgress(++UploadedCount, AppLib.lib.clsCommon.ToInt(listUploadEmp.Count)));
                                    ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, AppLib.Data.Function.MultiLang_WelbeRixCloudAPIError(response.Message) + ": " + clsFuncs.PopulateMultilangual("User [{~}] skipped.").Replace("{~}", listUploadEmp[i].UserId), true, resultMsg);
                                    ++_NoCount;
                                }
                            }
                            if (_YesCount > 0 || _NoCount > 0)
                            {
                                UpdateProgress(update_progress, 90);
                                ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("[{~}] Staff added successful.").Replace("{~}", _YesCount.ToString()), false, resultMsg);
                                if (_NoCount > 0)
                                    ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("[{~}] Staff skipped.").Replace("{~}", _NoCount.ToString()), true, resultMsg);
                            }
                            else
                            {
                                UpdateProgress(update_progress, 90);
                                ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Upload failed"), false, resultMsg);
                            }
                        }
                    }
                    // Called after the VMS part whether the login succeeded or not, as long as the
                    // list was non-empty.
                    WelbeRixVMSApi.Logout();
                    UpdateProgress(update_progress, 100);
                    ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, clsFuncs.PopulateMultilangual("Done."), false, resultMsg);
                }

                // Adds an empty status entry after all chosen parts have finished.
                ctrl.ShowCurrentUpdateStatus(SystemSettings.SoftwareName, "", false, resultMsg);

                string result = string.Empty;
                // Totals from both services are added together. For example, 7 TA successes and 3
                // VMS successes report 10 added staff. A zero total leaves its line out, so with
                // nothing added or skipped only the completion text is shown.
                if (SuccessCount + _YesCount > 0)
                    result += "\n" + clsFuncs.PopulateMultilangual("Added [{~}] Staff into Cloud system.").Replace("{~}", (SuccessCount + _YesCount).ToString());
                if (IgnoreCount + _NoCount > 0)
                    result += "\n" + clsFuncs.PopulateMultilangual("Skipped [{~}] Staff due to invalid/duplicate information.").Replace("{~}", (IgnoreCount + _NoCount).ToString());

                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Upload process completed.") + result, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception in either part lands here, skipping the remaining part and the
                // summary; the click handler still restores the UI afterwards.
                clsFuncs.WriteErrorLog(SystemSettings.SoftwareName, this.Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Closes the window without any check on upload state; the buttons in GridBottom are
        /// disabled while an upload runs.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Signature that matches DependencyObject.SetValue(DependencyProperty, object), so
        /// UpdateProgress can bind the bar's SetValue to it and pass it to Dispatcher.Invoke.
        /// </summary>
        private delegate void ProgressSetter(DependencyProperty dp, Object value);
    }
}

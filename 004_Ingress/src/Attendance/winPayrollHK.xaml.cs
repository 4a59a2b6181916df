/*
 * Exports attendance for a chosen date range and set of employees through
 * AppLib.Data.ReckonPayroll, and saves those choices as export settings under the action key "C".
 * On construction it sets localized captions and defaults the date pickers to the current month.
 * It then fills the template combo, and any saved settings overwrite the dates, the employee
 * selection and the template index. Export reads the chosen template's file paths into the m_
 * fields, packs them with the on-screen selection into objReckon, checks that a configuration
 * exists, runs the export and closes the window on success. Save writes the dates, selected user
 * IDs and template index back in the colon-separated form that the loader parses; export, save and
 * the user list act only when tab index 0 is selected.
 */
using System;

using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.model;
using DevExpress.Xpf.Editors;
using Ingress.reports.popup;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winPayrollHK.xaml
    /// </summary>
    public partial class winPayrollHK : DevExpress.Xpf.Core.DXWindow
    {
        #region Init/Load 
        /// <summary>
        /// SetDatetwoDates first sets month defaults and then loads saved settings, which may
        /// replace them. The input controls follow the ExportPayroll_Edit privilege, while btnSave
        /// follows TemplateConfiguration_Payroll_Edit.
        /// </summary>
        public winPayrollHK()
        {
            #region Template >> 20150217 >> Ver. 1.0.0.0
            InitializeComponent();
            // Bindings in the XAML resolve against the shared main window object.
            DataContext = MainWindow.objMainWindow;

            SetMultilanguage();
            SetDatetwoDates();

            SetControlsEnabled(AppLib.IngressLib.UserPrivilege.Attendance.ExportPayroll_Edit);
            btnSave.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.TemplateConfiguration_Payroll_Edit;

            #endregion
        }

        List<SelectionDate> FillCombo_Company = new List<SelectionDate>();

        private List<DayType> FillCombo_Company_ProRorted;
        /// <summary>
        /// Selected employees, with columns fUserID, sUserName and fEmpNo.
        /// GetCurrentUserConfigDates rebuilds it, the wUser dialog replaces it, and saving and
        /// exporting read it.
        /// </summary>
        private DataTable dtbl_Users_Selected;
        /// <summary>
        /// True when no specific employees are chosen; it goes together with the "All Users" text
        /// in txtEmpNoReckon.
        /// </summary>
        private bool IsSelectAll = true;

        /// <summary>
        /// ActionFillUp_Attn_Reckon fills these from the chosen template, and they keep their last
        /// values if the lookup returns no rows. m_ExportFilePath is also the file offered for
        /// opening after a successful export.
        /// </summary>
        string m_ExportFilePath = string.Empty;
        string m_OutFilePath = string.Empty;
        string m_OutFileFormat = string.Empty;

        /// <summary>
        /// Replaced on each export by the object built in GetReckonDataInfo.
        /// </summary>
        AppLib.Data.ObjExportReckonPayroll objReckon = new AppLib.Data.ObjExportReckonPayroll();

        private void SetMultilanguage()
        {
            Title = AppLib.lib.clsFuncs.PopulateMultilangual("Templates Export Attendance");
            btnSave.Content = AppLib.lib.clsFuncs.PopulateMultilangual("\tSave\n\tConfigurations");
            btnExport.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Export >>");
            btnClose.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Close");
            dXTabItem1.Header = AppLib.lib.clsFuncs.PopulateMultilangual("\t\tReckon Online\t\t");
            tblTemplateReckon.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Template");
            tblEmpNoReckon.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Employee No");
            tblDateReckon.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Select Date");
            btnConfigureReckon.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Configure >>");
            // Starts on the first tab, the only one the export, save and user-list code acts on.
            dXTabControl1.SelectedIndex = 0;
        }
        private void SetDatetwoDates()
        {
            try
            {
                // These month defaults remain when no saved settings exist or the saved date part
                // is empty; LoadCombo_Template may replace them.
                datStartReckon.DisplayDate_FirstDayOfMonth();
                datEndReckon.DisplayDate_LastDayOfMonth();
                LoadCombo_Template();

            }
            catch (Exception ex)
            {
                // Errors are only logged, so the window still opens with whatever state was
                // reached.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPayrollHK.SetDatePicker", "v.5.0.0", ex.ToString());
            }
        }
        public void LoadCombo_Template()
        {
            try
            {
                // The combo is filled first so that the saved index set by
                // GetCurrentUserConfigDates selects an existing item.
                SetComboData_ExportTemplate("C", "ET0002", cboTemplateReckon);
                GetCurrentUserConfigDates("C", ref dtbl_Users_Selected, txtEmpNoReckon, ref IsSelectAll, cboTemplateReckon, datStartReckon,
                                               datEndReckon);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "frmPayrollNew.LoadCombo_Template", "v.5.0.0", ex.ToString());
            }
        }
        /// <summary>
        /// Any exception is swallowed, so toggling controls cannot stop the caller.
        /// </summary>
        private void SetControlsEnabled(bool mode)
        {
            try
            {
                #region Template >> 20150217 >> Ver. 1.0.0.0

                txtEmpNoReckon.IsEnabled = mode;
                btnEmpNoReckon.IsEnabled = mode;
                datStartReckon.IsEnabled = mode;
                datEndReckon.IsEnabled = mode;
                
                #endregion
                #region Template >> 20150318 >> Ver 1.0.0.0
                // This button follows its own view privilege and ignores mode, so disabling the
                // inputs during export leaves its state unchanged.
                btnConfigureReckon.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.TemplateConfiguration_View;
                #endregion
            }
            catch { }
        }
        #endregion

        #region function
        /// <summary>
        /// Rebuilds dtUser from the stored settings for sAction and pushes the saved dates,
        /// employee list and template index into the given controls. The stored sValue has the form
        /// "I,&lt;start&gt;,&lt;end&gt;:&lt;user IDs or A&gt;". When no settings row exists, it
        /// creates one and shows all users with the first template.
        /// </summary>
        private void GetCurrentUserConfigDates(string sAction, ref DataTable dtUser, TextBox txtUser, ref bool IsAllSelect, ComboBoxEdit c, FarsiDateControl dt1, FarsiDateControl dt2)
        {
            // A fresh table replaces the caller's through ref, so earlier selections are dropped
            // even if no saved row is read.
            dtUser = new DataTable();
            dtUser.Columns.Add("fUserID");
            dtUser.Columns.Add("sUserName");
            dtUser.Columns.Add("fEmpNo");

            if (AppLib.lib.clsSQL.Export_Settings_CheckExisted(sAction))
            {
                using (DataTable dtbl_Data = AppLib.lib.clsSQL.Export_Settings_Get(sAction))
                {
                    if (dtbl_Data != null && dtbl_Data.Rows.Count > 0)
                    {
                        // For "I,<start>,<end>:12,15", Split(':') gives "I,<start>,<end>" and
                        // "12,15". The next split gives "I", "<start>", "<end>", so indexes 1 and
                        // 2 below are the saved dates.
                        string[] strs_Values_1 = dtbl_Data.Rows[0]["sValue"].ToString().Split(':');
                        string[] strs_Values_2 = strs_Values_1[0].Split(',');

                        System.DateTime dtcurrent = DateTime.Now;
                        System.DateTime dt_current1 = new System.DateTime(dtcurrent.Year, dtcurrent.Month, 1);
                        // Day one of next month minus one day is the last day of this month; for a
                        // 30-day month it gives day 30.
                        System.DateTime dt_current2 = dt_current1.AddMonths(1).AddDays(-1);

                        string str_StartDate = dt_current1.ToString();
                        string str_EndDate = dt_current2.ToString();


                        // An empty date part falls back to the current month.
                        if (strs_Values_1[0] == string.Empty)
                        {
                            dt1.DisplayDate(AppLib.lib.clsCommon.ToDateTime(str_StartDate));
                            dt2.DisplayDate(AppLib.lib.clsCommon.ToDateTime(str_EndDate));
                        }
                        else
                        {
                            dt1.DisplayDate(AppLib.lib.clsCommon.ToDateTime(strs_Values_2[1]));
                            dt2.DisplayDate(AppLib.lib.clsCommon.ToDateTime(strs_Values_2[2]));
                        }

                        // "A" is the all-users marker written by
                        // ExportSettingsUpdate_GetBetweenUsers and Export_Settings_Create. Any
                        // other text is passed on as the stored user ID list.
                        if (strs_Values_1[1] != "A")
                        {
                            DataRow drUser;
                            string strUsrNames = string.Empty;
                            using (DataTable dtbl_Usr = AppLib.lib.clsSQL.User_GetTransferList_New(strs_Values_1[1]))
                            {
                                // If the lookup returns no users, the screen falls back to all
                                // users rather than showing an empty selection.
                                if (dtbl_Usr != null && dtbl_Usr.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in dtbl_Usr.Rows)
                                    {
                                        drUser = dtUser.NewRow();
                                        drUser["fUserID"] = dr["fUserId"];
                                        drUser["sUserName"] = dr["sFirstName"];
                                        drUser["fEmpNo"] = dr["sEmployeeNo"];
                                        dtUser.Rows.Add(drUser);
                                        strUsrNames = strUsrNames + dr["sEmployeeNo"].ToString() + ", ";
                                    }
                                    // Drops the trailing ", " left by the loop, so "E1, E2, "
                                    // becomes "E1, E2".
                                    strUsrNames = strUsrNames != string.Empty ? strUsrNames.Remove(strUsrNames.Length - 2) : strUsrNames;
                                    txtUser.Text = strUsrNames;
                                    IsAllSelect = false;
                                }
                                else
                                {
                                    txtUser.Text = AppLib.lib.clsFuncs.PopulateMultilangual("All Users");
                                    IsAllSelect = true;
                                }
                            }
                        }
                        else
                        {
                            txtUser.Text = AppLib.lib.clsFuncs.PopulateMultilangual("All Users");
                            IsAllSelect = true;
                        }
                        // iTemplateID holds the combo's index, not its value.
                        // ExportSettingsUpdate_Multi saves SelectedIndex, so saving and loading
                        // stay in step.
                        c.SelectedIndex = AppLib.lib.clsCommon.ToInt(dtbl_Data.Rows[0]["iTemplateID"]);
                    }
                }
            }
            else
            {
                // Seeds a settings row for sAction with the all-users marker "A". The date pickers
                // keep the month defaults set by SetDatetwoDates.
                AppLib.lib.clsSQL.Export_Settings_Create(sAction, ",", "A");
                txtUser.Text = AppLib.lib.clsFuncs.PopulateMultilangual("All Users");
                IsAllSelect = true;
                c.SelectedIndex = 0;
            }
        }
        private void txtEmpNo_Click(object sender, RoutedEventArgs e)
        {
            // Each action handler returns without doing anything when
            // MainWindow.IsServerConfigurationChange() is true.
            if (MainWindow.IsServerConfigurationChange())
                return;
            try
            {
                // The dialog starts from the current selection and text, and only a confirmed
                // dialog replaces them.
                wUser wu = new wUser(dtbl_Users_Selected, txtEmpNoReckon.Text.Trim(), IsSelectAll, true, true, false);
                if (wu.ShowDialog() == true)
                {
                    IsSelectAll = wu.AllSelected;
                    dtbl_Users_Selected = wu.UserInfo;
                    // Shows the chosen names joined by ", ", the same separator the loader uses
                    // for employee numbers.
                    txtEmpNoReckon.Text = string.Join(", ", wu.UserName);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPayrollHK.txtEmpNo_Click", "v.5.0.0", ex.ToString());
            }
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;
            try
            {
                // Answering No stops before anything is written.
                if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Are you sure to save your configurations?"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                SaveSystemConfiguration();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPayrollHK.btnSave_Click", "v.5.0.0", ex.ToString());
            }
        }
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;
            // When another tab is selected, both values stay at their equal defaults, so the date
            // check below passes and nothing is exported.
            DateTime dtStart = new DateTime();
            DateTime dtEnd = new DateTime();

            bool IsSuccess = false;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    dtStart = datStartReckon.DateTime;
                    dtEnd = datEndReckon.DateTime;
                }

                if (dtEnd < dtStart)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("End date should not be less than Start Date."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // Inputs stay disabled during the export and are restored at the end of the method
                // according to the edit privilege, including after a logged exception.
                this.Cursor = System.Windows.Input.Cursors.Wait;
                SetControlsEnabled(false);

                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    // ActionFillUp_Attn_Reckon must run before GetReckonDataInfo, which copies the
                    // m_ fields it fills. IsValidate_Attn_Reckon then checks those same fields.
                    ActionFillUp_Attn_Reckon();
                    objReckon = GetReckonDataInfo();
                    if (IsValidate_Attn_Reckon())
                    {
                        if ((IsSuccess = AppLib.Data.ReckonPayroll.ExportToReckonPayroll(objReckon)) == true)
                        {
                            // Process.Start opens the exported file with the program the shell
                            // associates with it.
                            if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Do you want to open file?"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                                System.Diagnostics.Process.Start(m_ExportFilePath);
                        }
                        else
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Failed to export data."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    }
                }
                // The window closes only after a successful export; failure and validation
                // messages leave it open.
                if (IsSuccess)
                    this.Close();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPayrollHK.btnExport_Click", "v.5.0.0", ex.ToString());
            }

            // Runs after both success and logged errors. The early return on bad dates happens
            // before the controls are disabled, so that path needs no restore.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            SetControlsEnabled(AppLib.IngressLib.UserPrivilege.Attendance.ExportPayroll_Edit);
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btnConfigure_Click(object sender, RoutedEventArgs e)
        {
            // iTemplate is 2 for the first tab and 0 otherwise, and winTemplate receives it
            // unchanged.
            int iTemplate = 0;
            if (dXTabControl1.SelectedIndex.Equals(0))
            {
                iTemplate = 2;
            }
            winTemplate window_PayrollTemplate = new winTemplate(iTemplate);
            // Removing before adding keeps a single subscription. Clicking the template window's
            // close button reruns SetDatetwoDates, so the combo and saved settings are reloaded
            // after template edits.
            window_PayrollTemplate.btnClose.Click -= new System.Windows.RoutedEventHandler(this.btnConfigure_Refresh_Click);
            window_PayrollTemplate.btnClose.Click += new System.Windows.RoutedEventHandler(this.btnConfigure_Refresh_Click);
            window_PayrollTemplate.ShowDialog();
        }
        private void btnConfigure_Refresh_Click(object sender, RoutedEventArgs e)
        {
            SetDatetwoDates();
        }
        /// <summary>
        /// Checks date order before writing anything. The success message appears whenever no
        /// exception occurs, including when a tab other than index 0 is selected and nothing is
        /// written.
        /// </summary>
        private void SaveSystemConfiguration()
        {
            #region Template >> 20150305 >> Ver. 1.0.0.0
            DateTime current_From = System.DateTime.Now;
            DateTime current_To = System.DateTime.Now;

            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    current_From = datStartReckon.DateTime;
                    current_To = datEndReckon.DateTime;
                    if (current_To < current_From)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("End date should not be less than Start Date."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    ExportSettingsUpdate_Multi("C", datStartReckon, datEndReckon, cboTemplateReckon);
                }

                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Your configuration has been saved successfully."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPayrollHK.cmdSave_Click", "v.5.0.0", ex.ToString());
            }
            #endregion
        }
        /// <summary>
        /// Builds the value that GetCurrentUserConfigDates parses. For dates d1 and d2 and users 12
        /// and 15 it stores "I,d1,d2:12,15" as sValue and the combo's SelectedIndex as iTemplateID.
        /// Dates use yyyy-MM-dd, so the text does not depend on the current culture.
        /// </summary>
        private void ExportSettingsUpdate_Multi(string sActions, FarsiDateControl dt1, FarsiDateControl dt2, ComboBoxEdit c1)
        {
            #region Template >> 20150318 >> Ver 1.0.0.0
            string strSortBy = string.Empty;
            try
            {
                strSortBy = "I," + dt1.DateTime.ToString("yyyy-MM-dd") + "," + dt2.DateTime.ToString("yyyy-MM-dd");
                string strValue = strSortBy + ":" + ExportSettingsUpdate_GetBetweenUsers_Multi();
                string strTemplate = c1.SelectedIndex.ToString();

                List<string> Columns = new List<string>();
                List<string> Cvalue = new List<string>();

                Columns.Add("sValue");
                Columns.Add("iTemplateID");
                Cvalue.Add(strValue);
                Cvalue.Add(strTemplate);
                AppLib.lib.clsSQL.Export_Settings_UpdateMultiRecord(sActions, Columns, Cvalue);
            }
            catch
            {
                // Rethrown so that SaveSystemConfiguration logs it and skips the success message.
                throw;
            }
            #endregion
        }
        /// <summary>
        /// Returns an empty user part when a tab other than index 0 is selected.
        /// </summary>
        private string ExportSettingsUpdate_GetBetweenUsers_Multi()
        {
            #region Template >> 20150524 >> Ver. 1.0.0.0
            string sResult = string.Empty;

            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    sResult = ExportSettingsUpdate_GetBetweenUsers(txtEmpNoReckon, dtbl_Users_Selected);
                }

            }
            catch { throw; }
            return sResult;
            #endregion
        }
        /// <summary>
        /// Returns "A" when the text box shows the localized "All Users" text, otherwise the
        /// fUserID values joined by commas; rows 12 and 15 give "12,15". The comparison uses the
        /// same translated text that GetCurrentUserConfigDates writes into the box.
        /// </summary>
        private string ExportSettingsUpdate_GetBetweenUsers(TextBox txtUser, DataTable dtUser)
        {
            string strResult = string.Empty;

            if (txtUser.Text != AppLib.lib.clsFuncs.PopulateMultilangual("All Users"))
            {
                foreach (DataRow dr in dtUser.Rows)
                {
                    strResult = strResult + dr["fUserID"].ToString() + ",";
                }
                strResult = strResult.Remove(strResult.Length - 1);
            }
            else
                strResult = "A";

            return strResult;
        }
        /// <summary>
        /// Looks up the template whose key is the combo's EditValue, the fExportKey set by
        /// SetComboData_ExportTemplate. It copies that template's export path, output path and
        /// output format into the m_ fields. It returns false only when an exception is caught; an
        /// empty result leaves the fields unchanged.
        /// </summary>
        private bool ActionFillUp_Attn_Reckon()
        {
            int iTemplateID = 0;
            try
            {
                iTemplateID = AppLib.lib.clsCommon.ToInt(cboTemplateReckon.EditValue);

                using (DataTable dtbl = AppLib.Data.ReckonPayroll.ExportAttn_ReckonPayroll_Get(iTemplateID.ToString()))
                {
                    if (dtbl != null && dtbl.Rows.Count > 0)
                    {
                        m_ExportFilePath = dtbl.Rows[0]["sExportFilePath"].ToString();
                        m_OutFilePath = dtbl.Rows[0]["sOutFilesPath"].ToString();
                        m_OutFileFormat = dtbl.Rows[0]["sOutFilesFormat"].ToString();
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// The parameterless lookup must return at least one configuration row, and the export path
        /// loaded by ActionFillUp_Attn_Reckon must not be empty. Either failure shows the configure
        /// message and returns false, while an exception returns false without a message.
        /// </summary>
        private bool IsValidate_Attn_Reckon()
        {
            try
            {
                using (DataTable dtbl = AppLib.Data.ReckonPayroll.ExportAttn_ReckonPayroll_Get())
                {
                    if (dtbl.Rows.Count == 0)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(lib.PayrollData.Msg_PleaseConfigure), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                }

                if (string.IsNullOrEmpty(m_ExportFilePath) || m_ExportFilePath == "")
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(lib.PayrollData.Msg_PleaseConfigure), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Packs the current screen selection and the m_ fields into a new export object, and
        /// returns null if construction throws.
        /// </summary>
        protected AppLib.Data.ObjExportReckonPayroll GetReckonDataInfo()
        {
            try
            {
                AppLib.Data.ObjExportReckonPayroll objReckon = new AppLib.Data.ObjExportReckonPayroll(
                                                                                                                        AppLib.lib.clsCommon.ToInt(cboTemplateReckon.EditValue),
                                                                                                                        txtEmpNoReckon.Text,
                                                                                                                        dtbl_Users_Selected,
                                                                                                                        datStartReckon.DateTime,
                                                                                                                        datEndReckon.DateTime,
                                                                                                                        IsSelectAll,
                                                                                                                        m_ExportFilePath,
                                                                                                                        m_OutFilePath,
                                                                                                                        m_OutFileFormat);
                return objReckon;
            }
            catch
            {
                return null;
            }
        }
        #region combo data
        /// <summary>
        /// Fills cboTemplate with the templates returned for the two keys, using DayType as a
        /// key/text pair. fDayType holds fExportKey and is the value; sDayType holds sExportKey and
        /// is displayed. EditValue therefore yields the key that ActionFillUp_Attn_Reckon and
        /// GetReckonDataInfo convert with ToInt.
        /// </summary>
        private void SetComboData_ExportTemplate(string strTimeZone, string strTemplateType, ComboBoxEdit cboTemplate)
        {
            List<DayType> Items = new List<DayType>();

            using (DataTable dtbl = AppLib.lib.clsSQL.ExportAttn_GetTemplate_Check(strTimeZone, strTemplateType))
            {
                foreach (DataRow dr in dtbl.Rows)
                {
                    Items.Add(new DayType()
                    {
                        fDayType = dr["fExportKey"].ToString(),
                        sDayType = dr["sExportKey"].ToString()
                    });
                }
            }
            cboTemplate.ItemsSource = Items;
            cboTemplate.DisplayMember = "sDayType";
            cboTemplate.ValueMember = "fDayType";
        }
        #endregion
        #endregion
    }
}

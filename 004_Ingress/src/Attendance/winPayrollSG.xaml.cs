/*
 * Exports attendance to a Million Payroll file from the tab at index 0, labelled Singapore. It
 * lists templates, restores the last saved date range, user selection and template choice, lets
 * the user change and save them, and runs the export. On construction and after the template
 * window closes, Me_Load_DefaultDate sets the current month. Me_Load_Template then fills the
 * template combo and applies the saved settings, which also refill dtUser and blnAll. Saving
 * writes a colon-separated rule plus the combo index through clsSQL, in the shape loadTransferData
 * parses back. Export copies the chosen template's settings into the strXxxSp fields, checks them,
 * packs them with the dates and users into an ObjExportMillionPayroll and hands it to
 * MillionPayroll.
 */
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using Ingress.reports.popup;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace Ingress.Attendance
{
    public partial class winPayrollSG : DXWindow, IComponentConnector
    {
        private List<SelectionDate> selectionDates = new List<SelectionDate>();
        private List<DayType> lstDayTypes = null;
        /// <summary>
        /// Selected users. loadTransferData and the user picker each replace this table whole, and
        /// GetMillionDataInfo passes it to the export object.
        /// </summary>
        private DataTable dtUser = null;
        /// <summary>
        /// True when every user is exported; it is kept in step with the user text box showing the
        /// localized #All.
        /// </summary>
        private bool blnAll = true;
        /// <summary>
        /// The strXxxSp fields and strCompanyCode are filled by Load_ControlSettings for the chosen
        /// template. They keep their previous values when that lookup returns no rows.
        /// </summary>
        private string strReportLocationSp = string.Empty;
        private string strExportFolderSp = string.Empty;
        private string strFilenameSp = string.Empty;
        private string strT3Sp = string.Empty;
        private string strT4Sp = string.Empty;
        private string strCompanyCode = string.Empty;
        /// <summary>
        /// Replaced by a new object from GetMillionDataInfo on each export.
        /// </summary>
        private ObjExportMillionPayroll objMillionPayroll = new ObjExportMillionPayroll();

        // Constructor
        public winPayrollSG()
        {
            this.InitializeComponent();
            this.DataContext = MainWindow.objMainWindow;

            // Language comes first so the captions exist. Me_Load_DefaultDate then sets the
            // current month and loads templates and saved settings, which may replace those dates.
            Me_Load_Language();
            Me_Load_DefaultDate();
            // The user and date inputs follow the export edit right; the Configure save button
            // follows the template configuration edit right.
            GetUserPrivilleges(UserPrivilege.Attendance.ExportPayroll_Edit);
            btnSave.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_Payroll_Edit;
        }

        #region Page Related Events
        private void Me_Load_Language()
        {
            base.Title = clsFuncs.PopulateMultilangual("Export to Million Payroll");
            btnSave.Content = clsFuncs.PopulateMultilangual("Configure");
            btnExport.Content = clsFuncs.PopulateMultilangual("Export");
            btnClose.Content = clsFuncs.PopulateMultilangual("Close");
            dXTabItem1.Header = "Singapore" + clsFuncs.PopulateMultilangual("#___ctlExportMillionSG");
            grpContentTab1.Header = clsFuncs.PopulateMultilangual("Export Transform Input Template Configurations");
            tblTemplateMillionSp.Text = clsFuncs.PopulateMultilangual("Template");
            tblEmpNoMillionSp.Text = clsFuncs.PopulateMultilangual("User");
            tblDateMillionSp.Text = clsFuncs.PopulateMultilangual("Date");
            btnConfigureMillionSp.Content = clsFuncs.PopulateMultilangual("Configure");
        }

        private void Me_Load_DefaultDate()
        {
            try
            {
                // Defaults to the current month; loadTransferData may replace it with saved dates
                // when the saved rule has a start date.
                datStartMillionSp.DisplayDate_FirstDayOfMonth();
                datEndMillionSp.DisplayDate_LastDayOfMonth();
                Me_Load_Template();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Me_Load_DateControl", "Error on load default date", ex.ToString());
            }
        }
        #endregion
        #region Template Related

        private void Me_Load_Template()
        {
            try
            {
                // The template list must be filled before loadTransferData, because that method
                // restores the saved selected index into it.
                loadTemplate(clsCommon.REPORT_EXPORT_MILLION_SG, SystemSettings.ExportMillionReportingFolder, cboTemplateMillionSp);
                // The dtUser and blnAll passed here are only starting values; loadTransferData
                // writes its results back into both fields.
                loadTransferData(clsCommon.REPORT_EXPORT_MILLION_SG, dtUser, txtEmpNoMillionSp, blnAll, cboTemplateMillionSp, datStartMillionSp, datEndMillionSp);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Me_Load_Template", "Error on load template", ex.ToString());
            }
        }

        private void loadTemplate(String sCompanyCode, String sReportingFolder, DevExpress.Xpf.Editors.ComboBoxEdit cboTemplate)
        {
            List<DayType> lstDayType = new List<DayType>();

            // Each row is reused as a DayType display/value pair: the report name is shown and the
            // report id is the value.
            using (DataTable dt = Function.ExportAttn_GetTemplate_Million(sCompanyCode, sReportingFolder))
            {
                foreach (DataRow row in dt.Rows)
                {
                    // For the AMANO code, only rows whose updater is the system-wide marker are
                    // listed; every other code lists all rows.
                    if (sCompanyCode == clsCommon.REPORT_EXPORT_AMANO)
                    {
                        if (row[clsCommon.REPORT_UPDATE_BY].ToString() == clsCommon.SYSTEM_WIDE)
                            lstDayType.Add(new DayType()
                            {
                                fDayType = row[clsCommon.REPORT_NAME].ToString(),
                                sDayType = row[clsCommon.REPORT_ID].ToString()
                            });
                    }
                    else
                        lstDayType.Add(new DayType()
                        {
                            fDayType = row[clsCommon.REPORT_NAME].ToString(),
                            sDayType = row[clsCommon.REPORT_ID].ToString()
                        });
                }
            }
            // The combo's EditValue is therefore the report id, which Load_ControlSettings and
            // GetMillionDataInfo convert to an int.
            cboTemplate.ItemsSource = lstDayType;
            cboTemplate.DisplayMember = "fDayType";
            cboTemplate.ValueMember = "sDayType";
        }

        /// <summary>
        /// Restores the saved export settings for sCode into the given controls, or creates a
        /// settings record when none exists. The tblControl argument is replaced at once by a new
        /// table with export id, user name and first name columns, so the passed table is never
        /// read. blnAll is a value copy, so its final value is written back to the field at the
        /// end.
        /// </summary>
        private void loadTransferData(String sCode, DataTable tblControl, System.Windows.Controls.TextBox txtUser, bool blnAll, DevExpress.Xpf.Editors.ComboBoxEdit cboTemplate, FarsiDateControl datStart, FarsiDateControl datEnd)
        {
            DataRow drEach;
            tblControl = new DataTable();
            tblControl.Columns.Add(clsCommon.EXPORT_ID);
            tblControl.Columns.Add(clsCommon.SAM_USER_NAME);
            tblControl.Columns.Add(clsCommon.SAM_USER_FIRST_NAME);

            if (clsSQL.Export_Settings_CheckExisted(sCode))
            {
                using (DataTable tblTemp = clsSQL.Export_Settings_Get(sCode))
                {
                    if (tblTemp != null && tblTemp.Rows.Count > 0)
                    {
                        // The rule is split on colons. saveSetting writes dates as dd/MM/yyyy, so
                        // each date contains no colon and stays in one part.
                        String[] sRule = tblTemp.Rows[0][clsCommon.EXPORT_RULE].ToString().Split(':');
                        // Saved layout is "Date:<start>:<end>:<users>".
                        String[] sDate = sRule.Length >= 4 ? new String[] { sRule[0], sRule[1], sRule[2] } : sRule[0].Split(',');
                        // With four or more parts, the users are the fourth part. Otherwise the
                        // first part is split by commas to get the dates, and the second part
                        // holds the users.
                        String sUsers = sRule.Length >= 4 ? sRule[3] : sRule[1];

                        DateTime dtMinDate = DateTime.Now;
                        // The default range is the current month: the 1st, plus one month, minus
                        // one day gives the last day, for example day 30 in a 30-day month.
                        DateTime dtStart = new DateTime(dtMinDate.Year, dtMinDate.Month, 1);
                        DateTime dtEnd = dtStart.AddMonths(1).AddDays(-1);

                        String defStartDate = dtStart.ToString();
                        String defEndDate = dtEnd.ToString();

                        // An empty first part means no dates were saved, so the current month is
                        // shown; otherwise positions 1 and 2 of sDate are the start and end.
                        if (sRule[0] == "")
                        {
                            datStart.DisplayDate(clsCommon.ToDateTime(defStartDate));
                            datEnd.DisplayDate(clsCommon.ToDateTime(defEndDate));
                        }
                        else
                        {
                            datStart.DisplayDate(clsCommon.ToDateTime(sDate[1]));
                            datEnd.DisplayDate(clsCommon.ToDateTime(sDate[2]));
                        }

                        // ATTENDANCE_ALL_USER is what getUser writes when the box shows #All. Any
                        // other value is a user list resolved through User_GetTransferList_New.
                        if (sUsers != clsCommon.ATTENDANCE_ALL_USER)
                        {
                            String strUserNames = string.Empty;

                            using (DataTable tblEmployee = clsSQL.User_GetTransferList_New(sUsers))
                            {
                                if (tblEmployee != null && tblEmployee.Rows.Count > 0)
                                {
                                    foreach (DataRow row in tblEmployee.Rows)
                                    {
                                        drEach = tblControl.NewRow();

                                        drEach[clsCommon.EXPORT_ID] = row[clsCommon.E_EMPLOYEE_ID];
                                        drEach[clsCommon.SAM_USER_NAME] = row[clsCommon.SAM_USER_NAME];
                                        drEach[clsCommon.SAM_USER_FIRST_NAME] = row[clsCommon.SAM_USER_FIRST_NAME];
                                        tblControl.Rows.Add(drEach);
                                        // Names are joined with a trailing separator that is
                                        // trimmed below: "a, b, " becomes "a, b".
                                        strUserNames += row[clsCommon.SAM_USER_NAME].ToString() + ", ";
                                    }
                                    strUserNames = strUserNames != string.Empty ? strUserNames.Remove(strUserNames.Length - 2) : strUserNames;
                                    txtUser.Text = strUserNames;
                                    blnAll = false;
                                }
                                else
                                {
                                    // If the saved list resolves to no users, the window falls
                                    // back to all users.
                                    txtUser.Text = clsFuncs.PopulateMultilangual("#All");
                                    blnAll = true;
                                }
                            }
                        }
                        else
                        {
                            txtUser.Text = clsFuncs.PopulateMultilangual("#All");
                            blnAll = true;
                        }

                        // EXPORT_LOADING holds the combo index saved by saveSetting; it is applied
                        // after loadTemplate has filled the items.
                        cboTemplate.SelectedIndex = clsCommon.ToInt(tblTemp.Rows[0][clsCommon.EXPORT_LOADING]);
                    }
                }
            }
            else
            {
                // With no saved record, one is created with a loading value of "0", matching the
                // first template selected below.
                clsSQL.Export_Settings_Create(sCode, clsCommon.REPORT_EXPORT_AMANO, "0");
                txtUser.Text = clsFuncs.PopulateMultilangual("#All");
                blnAll = true;
                cboTemplate.SelectedIndex = 0;
            }
            // Results are copied back to the fields because tblControl and blnAll are locals here.
            dtUser = tblControl;
            this.blnAll = blnAll;
        }

        /// <summary>
        /// Enables or disables the user and date inputs as one group. It is called with false to
        /// lock them during export and with the edit right to unlock them. The configure button
        /// follows the template view right whatever flg is, and any exception is ignored.
        /// </summary>
        private void GetUserPrivilleges(bool flg)
        {
            try
            {
                txtEmpNoMillionSp.IsEnabled = flg;
                btnEmpNoMillionSp.IsEnabled = flg;
                datStartMillionSp.IsEnabled = flg;
                datEndMillionSp.IsEnabled = flg;
                btnConfigureMillionSp.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_View;
            }
            catch { }
        }
        #endregion
        #region Event Methods

        private void btnEmpNoMillionSp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Nothing happens while the server configuration has changed; the user, save and
            // export handlers each check this first.
            if (MainWindow.IsServerConfigurationChange()) { return; }
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    // The picker receives the current table, text and all-flag so it opens with
                    // the present selection.
                    wUser wnd = new wUser(dtUser, txtEmpNoMillionSp.Text.Trim(), blnAll, true, true, false);
                    if (wnd.ShowDialog() == true)
                    {
                        // The fields change only when the dialog returns true; cancelling keeps
                        // the old selection.
                        blnAll = wnd.AllSelected;
                        dtUser = wnd.UserInfo;
                        txtEmpNoMillionSp.Text = String.Join(", ", wnd.UserName);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnEmpNoMillionSp_Click", "Error on Button Export Click", ex.ToString());
            }
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) { return; }
            try
            {
                // Answering No leaves the stored settings untouched.
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("#Export Payroll settings once the existing setting replaced."), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                saveMillionSingapore();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnSave_Click", "Export Template", ex.ToString());

            }
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) { return; }
            DateTime dtStart;
            DateTime dtEnd;
            dtStart = new DateTime();
            dtEnd = new DateTime();
            // blnSuccess decides at the end whether the window closes.
            bool blnSuccess = false;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    dtStart = datStartMillionSp.DateTime;
                    dtEnd = datEndMillionSp.DateTime;
                }
                // Dates are validated before the cursor and controls change, so returning here
                // needs nothing restored.
                if (dtEnd < dtStart)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("#_msgAttt2_ExportM"), SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    return;
                }

                this.Cursor = Cursors.Wait;
                // Inputs stay locked during the export and are unlocked below according to the
                // edit right.
                GetUserPrivilleges(false);

                // Order matters here. Load_ControlSettings fills the strXxxSp fields, and
                // GetMillionDataInfo copies them along with the dates and users. checkSettings
                // then validates the company code and report location before
                // MillionPayroll.ExportToMillionPayroll runs.
                if (dXTabControl1.SelectedIndex.Equals(0))//Singapore Control
                {
                    // Get Settings
                    Load_ControlSettings();
                    // Initialize Data
                    objMillionPayroll = GetMillionDataInfo();
                    // Export Payroll file

                    if (checkSettings())
                    {

                        // The assignment records the export result for the Close check below. On
                        // Yes, the report location is opened with Process.Start.
                        if (blnSuccess = MillionPayroll.ExportToMillionPayroll(objMillionPayroll))
                        {
                            if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("#_msgAtt6_Export"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                                Process.Start(strReportLocationSp);
                        }
                        else
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("#_msgAtt5_Export"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    }
                }
                // The window closes only after a successful export; after a failed check or export
                // it stays open for correction.
                if (blnSuccess) Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnExport_Click", "Export Template", ex.ToString());
            }
            // These lines run after both normal completion and logged exceptions, restoring the
            // cursor and the inputs.
            this.Cursor = Cursors.Arrow;
            GetUserPrivilleges(UserPrivilege.Attendance.ExportPayroll_Edit);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnConfigureMillionSp_Click(object sender, RoutedEventArgs e)
        {
            // Tab index 0 opens the template window with type 2; any other tab leaves the type at
            // 0.
            int intType = 0;
            if (dXTabControl1.SelectedIndex.Equals(0))
            {
                intType = 2;
            }
            winTemplate wTemplate = new winTemplate(intType);
            // Removing the handler before adding it ensures it is attached only once to this close
            // button.
            wTemplate.btnClose.Click -= new RoutedEventHandler(reLoadTemplate_Click);
            wTemplate.btnClose.Click += new RoutedEventHandler(reLoadTemplate_Click);
            wTemplate.ShowDialog();
        }

        private void reLoadTemplate_Click(object sender, RoutedEventArgs e)
        {
            // Reruns the full load: the dates go back to the month default, the template list is
            // rebuilt and saved settings are reapplied. Closing the template window by any means
            // other than its close button does not trigger this.
            Me_Load_DefaultDate();
        }
        #endregion
        #region Save Settings
        private void saveMillionSingapore()
        {
            DateTime dtStart = DateTime.Now;
            DateTime dtEnd = DateTime.Now;
            try
            {
                // Only the index-0 tab is validated and saved.
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    dtStart = datStartMillionSp.DateTime;
                    dtEnd = datEndMillionSp.DateTime;
                    if (dtEnd < dtStart)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("End date cannot be earlier than start date."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    saveSetting(clsCommon.REPORT_EXPORT_MILLION_SG, datStartMillionSp, datEndMillionSp, cboTemplateMillionSp);
                }
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Settings saved."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "saveMillionSingapore", "Error on save settings", ex.ToString());
            }
        }

        /// <summary>
        /// Writes the rule as "Date:" + start + ":" + end + ":" + user path, with dates in
        /// dd/MM/yyyy. It also saves the template combo index as EXPORT_LOADING, and both go in one
        /// update for sCode. Exceptions are rethrown to saveMillionSingapore, which logs them.
        /// </summary>
        private void saveSetting(String sCode, FarsiDateControl datStart, FarsiDateControl datEnd, DevExpress.Xpf.Editors.ComboBoxEdit cboTemplate)
        {
            String strSetting = string.Empty;
            try
            {
                strSetting = "Date:" + datStart.DateTime.ToString("dd/MM/yyyy") + ":" + datEnd.DateTime.ToString("dd/MM/yyyy");
                String strRules = strSetting + ":" + getPath();
                String strLoading = cboTemplate.SelectedIndex.ToString();

                List<String> lstFields = new List<string>();
                List<String> lstValues = new List<string>();

                lstFields.Add(clsCommon.EXPORT_RULE);
                lstFields.Add(clsCommon.EXPORT_LOADING);

                lstValues.Add(strRules);
                lstValues.Add(strLoading);

                clsSQL.Export_Settings_UpdateMultiRecord(sCode, lstFields, lstValues);
            }
            catch { throw; }
        }

        /// <summary>
        /// Returns the user part of the rule for tab 0, or an empty string for other tabs or on any
        /// exception.
        /// </summary>
        private String getPath()
        {
            String strPath = string.Empty;

            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0)) { strPath = getUser(txtEmpNoMillionSp, dtUser); }
            }
            catch { }
            return strPath;
        }

        /// <summary>
        /// Encodes the user selection for the rule string that loadTransferData reads back. When
        /// the box shows the localized #All, it returns ATTENDANCE_ALL_USER.
        /// </summary>
        private String getUser(System.Windows.Controls.TextBox txtEmpNo, DataTable TblEmployee)
        {
            String strEmpNo = string.Empty;
            if (txtEmpNo.Text != AppLib.lib.clsFuncs.PopulateMultilangual("#All"))
            {
                foreach (DataRow row in TblEmployee.Rows)
                {
                    // Each SAM_USER_ID is wrapped in commas and the final comma dropped below: ids
                    // 5 and 7 give ",5,,7," and then ",5,,7".
                    strEmpNo += "," + row[clsCommon.SAM_USER_ID].ToString() + ","; ;
                }
                strEmpNo = strEmpNo.Remove(strEmpNo.Length - 1);
            }
            else
                strEmpNo = clsCommon.ATTENDANCE_ALL_USER;

            return strEmpNo;
        }
        #endregion

        #region Export

        /// <summary>
        /// Reads the settings of the template selected in the combo, whose EditValue is the report
        /// id. It copies the location, export folder, file name, T3, T4 and company code into
        /// fields. It returns false only on an exception; an empty result leaves the fields
        /// unchanged and still returns true.
        /// </summary>
        private bool Load_ControlSettings()
        {
            int intTemplateID = 0;
            String sCode = string.Empty;
            try
            {
                intTemplateID = clsCommon.ToInt(cboTemplateMillionSp.EditValue);
                sCode = clsCommon.REPORT_EXPORT_MILLION_SG;

                using (DataTable tblInfo = MillionPayroll.ExportAttn_MillionPayroll_Get(intTemplateID.ToString(), sCode))
                {
                    if (tblInfo != null && tblInfo.Rows.Count > 0)
                    {
                        strReportLocationSp = tblInfo.Rows[0][clsCommon.REPORT_LOCATION].ToString();
                        strExportFolderSp = tblInfo.Rows[0][clsCommon.REPORT_EXPORT].ToString();
                        strFilenameSp = tblInfo.Rows[0][clsCommon.REPORT_FILENAME].ToString();
                        strT3Sp = tblInfo.Rows[0][clsCommon.REPORT_ATT_T3].ToString();
                        strT4Sp = tblInfo.Rows[0][clsCommon.REPORT_ATT_T4].ToString();
                        strCompanyCode = tblInfo.Rows[0][clsCommon.REPORT_COMPANY_CODE].ToString();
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
        /// The export may go ahead only if a record exists for strCompanyCode and a report location
        /// is set; each failure shows its own message. Any exception, including one from a null
        /// table, returns false without a message.
        /// </summary>
        private bool checkSettings()
        {
            try
            {
                using (DataTable tblOt = MillionPayroll.ExportAttn_MillionPayroll_Get(strCompanyCode))
                {
                    if (tblOt.Rows.Count == 0)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("#_msgAtt1Export"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                }
                if (string.IsNullOrEmpty(strReportLocationSp) || strReportLocationSp == "")
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("No export location defined.\r\nPlease go to Settings windows to setup the export location for Export Template To Singapore Million Payroll"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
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
        /// Packs the current combo value, user text, dtUser, dates, blnAll and the fields from
        /// Load_ControlSettings into a new export object. It returns null if building the object
        /// throws.
        /// </summary>
        protected ObjExportMillionPayroll GetMillionDataInfo()
        {
            try
            {
                ObjExportMillionPayroll objMP = new ObjExportMillionPayroll(
                                                clsCommon.ToInt(cboTemplateMillionSp.EditValue),
                                                txtEmpNoMillionSp.Text,
                                                dtUser,
                                                datStartMillionSp.DateTime,
                                                datEndMillionSp.DateTime,
                                                blnAll,
                                                strReportLocationSp,
                                                strExportFolderSp,
                                                strFilenameSp,
                                                strT3Sp,
                                                strT4Sp,
                                                strCompanyCode);
                return objMP;
            }
            catch { return null; }
        }
        #endregion

    }
}

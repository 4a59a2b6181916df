/*
 * Drives a two-tab window that exports attendance to the Australian payroll formats Unipay (tab
 * index 0) and MYOB (tab index 1). On construction it loads captions, defaults each tab's date
 * range to the current month, fills the template combos and restores the saved date range,
 * template position and employee selection from the settings store. Every button handler picks its
 * controls and fields by the selected tab index. Save writes the tab's settings string and the
 * template's employee list. Export reads the chosen template's row into the per-format fields,
 * validates it, packs everything into an ObjExportAusPayroll and passes it to that format's
 * exporter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using Ingress.reports.popup;
using DevExpress.Xpf.Editors;
using TreeViewHelpers;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winPayrollAU.xaml
    /// </summary>
    public partial class winPayrollAU
    {
        #region Variables

        #region Australia

        #region unipay
        private List<SelectionDate> sd = new List<SelectionDate>();
        /// <summary>
        /// Employees chosen on each tab, with columns dblUserId, strUserName and strDepartment.
        /// They are replaced by the employee picker and by GetSelection, and read when saving and
        /// exporting.
        /// </summary>
        private DataTable dtEmpCodesUnipay, dtEmpCodesMyob;
        /// <summary>
        /// True when the tab has no explicit employee list, that is, all employees are meant.
        /// GetSelection sets it back to true whenever a stored list is "All", empty, or matches no
        /// users.
        /// </summary>
        private bool AllEmpUnipay = true, AllEmpMyob = true;

        /// <summary>
        /// Unipay template settings filled by Populate_UnipayTemplateDataInfo from the template
        /// row. Check_UnipayTemplate reads the directory value and GetUnipayDataInfo reads them
        /// all, so they must be populated first on every export.
        /// </summary>
        string unipay_xmlDirLocation = string.Empty, unipay_clientRef = string.Empty, unipay_fromDate = string.Empty;
        string unipay_toDate = string.Empty, unipay_dayTypeCol = string.Empty, unipay_RDOCol = string.Empty, unipay_SICKCol = string.Empty, unipay_HLMCol = string.Empty;
        string unipay_UPLFCol = string.Empty, unipay_LSLPCol = string.Empty, unipay_PPLLCol = string.Empty, unipay_IPPLCol = string.Empty;
        string unipay_BRVMCol = string.Empty, unipay_LWOPCol = string.Empty, unipay_SPRSCol = string.Empty, unipay_PPPLCol = string.Empty;
        string unipay_JSDRCol = string.Empty, unipay_CCFRCol = string.Empty, unipay_SLOTCol = string.Empty;

        /// <summary>
        /// Holds the object built by the most recent Unipay export attempt. It is reassigned from
        /// GetUnipayDataInfo on each export.
        /// </summary>
        ObjExportAusPayroll objExportAusPayrollUnipay = new ObjExportAusPayroll();
        #endregion

        #region myob
        /// <summary>
        /// MYOB template settings filled by Populate_MyobTemplateDataInfo and read by
        /// Check_MyobTemplate and GetMyobDataInfo, following the same order as the Unipay fields.
        /// </summary>
        string myob_xmlDirLocation = string.Empty, myob_ImportFile_Name = string.Empty, myob_empIDCol = string.Empty, myob_workedTimeCol = string.Empty, myob_RDOAdjustCol = string.Empty, myob_sickLeaveCol = string.Empty;
        string myob_annualLeaveCol = string.Empty, myob_holidayLeaveCol = string.Empty, myob_lslAccrualCol = string.Empty, myob_ppllAccruedCol = string.Empty;
        string myob_ippllAccruedCol = string.Empty, myob_spraAccruedCol = string.Empty, myob_unpaidLeaveCol = string.Empty, myob_spreadCol = string.Empty;
        string myob_defLeaveCol = string.Empty, myob_cumaCol = string.Empty, myob_jurswRDOCol = string.Empty, myob_lslTakenCol = string.Empty;
        string myob_shiftAllowanceCol = string.Empty;

        /// <summary>
        /// Holds the object built by the most recent MYOB export attempt.
        /// </summary>
        ObjExportAusPayroll objExportAusPayrollMyob = new ObjExportAusPayroll();
        #endregion

        #endregion

        #endregion Variables


        #region winPayrollAU
        /// <summary>
        /// Captions are set before Window_Loaded loads data. Control_Enabled runs last so that the
        /// export privilege decides whether the inputs can be edited; the Save button follows the
        /// separate template-configuration edit privilege.
        /// </summary>
        public winPayrollAU()
        {
            InitializeComponent();
            ControlInvoker.ApplyWindowSettings(this);
            DataContext = MainWindow.objMainWindow;

            Load_LanguageSetting();
            Window_Loaded();
            Control_Enabled(UserPrivilege.Attendance.ExportPayroll_Edit);
            btnSave.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_Payroll_Edit;
        }
        #endregion winPayrollAU

        #region Load_LanguageSetting
        /// <summary>
        /// All captions come from PopulateMultilangual, keyed by numeric text IDs, so changing a
        /// label means changing its ID, not the literal text here.
        /// </summary>
        private void Load_LanguageSetting()
        {
            //Form caption
            this.Title = clsFuncs.PopulateMultilangual(57158);

            //Button
            btnSave.Content = clsFuncs.PopulateMultilangual(28002);
            btnExport.Content = clsFuncs.PopulateMultilangual(57170);
            btnClose.Content = clsFuncs.PopulateMultilangual(57186);

            //Australia - unipay
            dXTabItem1.Header = clsFuncs.PopulateMultilangual(57194).ToHeaderText();
            tblTemplateUnipay.Text = clsFuncs.PopulateMultilangual(57225);
            tblEmpNoUnipay.Text = clsFuncs.PopulateMultilangual(57246);
            tblDateUnipay.Text = clsFuncs.PopulateMultilangual(57259);
            btnConfigureUnipay.Content = clsFuncs.PopulateMultilangual(57271);

            //Australia - myob
            dXTabItem2.Header = clsFuncs.PopulateMultilangual(57315).ToHeaderText();
            tblTemplateMyob.Text = clsFuncs.PopulateMultilangual(57341);
            tblEmpNoMyob.Text = clsFuncs.PopulateMultilangual(57361);
            tblDateMyob.Text = clsFuncs.PopulateMultilangual(57373);
            btnConfigureMyob.Content = clsFuncs.PopulateMultilangual(57385);
        }
        #endregion Load_LanguageSetting

        #region Window_Loaded
        private void Window_Loaded()
        {
            // The dates are first set to the current month and then may be overwritten by the
            // saved range inside Check_DefaultTemplate. This is also run again when the template
            // configuration window's Close button is clicked, which reloads the combos and saved
            // settings.
            try
            {
                //From date to date
                datStartUnipay.DisplayDate_FirstDayOfMonth();
                datEndUnipay.DisplayDate_LastDayOfMonth();

                datStartMyob.DisplayDate_FirstDayOfMonth();
                datEndMyob.DisplayDate_LastDayOfMonth();

                //Default Template
                Check_DefaultTemplate();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPayrollAU.Window_Loaded", ex.Message, ex.ToString());
            }
        }
        #endregion Window_Loaded

        #region Check_DefaultTemplate
        /// <summary>
        /// Shows or hides the tabs according to SystemSettings.DefaultPayroll and then loads, for
        /// both formats, the template list followed by the saved settings. The hidden tab is still
        /// loaded.
        /// </summary>
        private void Check_DefaultTemplate()
        {
            try
            {
                // Value 0 shows both tabs and leaves the selected tab alone. Value 4 shows only
                // the MYOB tab. Value 7 and every other value show only the Unipay tab, and select
                // it.
                switch (SystemSettings.DefaultPayroll)
                {
                    case 0: //default
                        dXTabItem1.Visibility = Visibility.Visible;
                        dXTabItem2.Visibility = Visibility.Visible;
                        break;

                    case 7:
                        dXTabItem1.Visibility = Visibility.Visible;
                        dXTabItem2.Visibility = Visibility.Collapsed;
                        dXTabControl1.SelectedItem = dXTabItem1;
                        break;

                    case 4:
                        dXTabItem1.Visibility = Visibility.Collapsed;
                        dXTabItem2.Visibility = Visibility.Visible;
                        dXTabControl1.SelectedItem = dXTabItem2;
                        break;

                    default:
                        dXTabItem1.Visibility = Visibility.Visible;
                        dXTabItem2.Visibility = Visibility.Collapsed;
                        dXTabControl1.SelectedItem = dXTabItem1;
                        break;
                }

                //Template
                SetTemplate(clsSQL.UNIPAY_GetTemplate_Check, clsSQL.UNIPAY_GetTemplate_Check, cboTemplateUnipay);
                // SetTemplate must run before this call because the saved Template_Def is applied
                // as a SelectedIndex, which needs the combo's items already loaded.
                Export_Populate_Settings(clsSQL.UNIPAY_Settings_Check, dtEmpCodesUnipay, txtEmpNoUnipay, AllEmpUnipay, cboTemplateUnipay, datStartUnipay, datEndUnipay);

                SetTemplate(clsSQL.MYOB_GetTemplate_Check, clsSQL.MYOB_GetTemplate_Check, cboTemplateMyob);
                Export_Populate_Settings(clsSQL.MYOB_Settings_Check, dtEmpCodesMyob, txtEmpNoMyob, AllEmpMyob, cboTemplateMyob, datStartMyob, datEndMyob);

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPayrollAU.Check_DefaultTemplate", ex.Message, ex.ToString());
            }
        }
        #endregion Check_DefaultTemplate

        #region SetTemplate
        /// <summary>
        /// Fills a template combo from rows with TemplateID and TemplateName, reusing DayType as a
        /// value/label pair: the ID goes into fDayType (the combo value) and the name into sDayType
        /// (the shown text). The DataTable is disposed once the list is built.
        /// </summary>
        private void SetTemplate(string tableName, string queryName, ComboBoxEdit comboTemplate)
        {
            List<DayType> templates = new List<DayType>();
            using (DataTable dt = clsSQL.ExportAttn_GetTemplate_Check(tableName, queryName))
            {
                foreach (System.Data.DataRow drw in dt.Rows)
                {
                    // Both columns are converted with ToString, so the combo value is the template
                    // ID as a string.
                    templates.Add(new DayType() { fDayType = drw["TemplateID"].ToString(), sDayType = drw["TemplateName"].ToString() });
                }
            }
            comboTemplate.ItemsSource = templates;
            comboTemplate.DisplayMember = "sDayType";
            comboTemplate.ValueMember = "fDayType";
        }
        #endregion SetTemplate

        #region Export_Populate_Settings
        /// <summary>
        /// Restores one tab's saved date range, employee selection and template position from the
        /// settings row named by queryName. If no row exists yet, it creates one holding ":All" and
        /// template index 0 and shows the all-employees text.
        /// </summary>
        private void Export_Populate_Settings(string queryName, DataTable dtEmpCodes, TextBox txtEmpNo, bool AllEmp, ComboBoxEdit comboTemplate, FarsiDateControl dateFrom, FarsiDateControl dateTo)
        {
            // A fresh table is created here, but the employee list that is kept comes from
            // GetSelection below, which writes through ref to the tab's own field.
            dtEmpCodes = new DataTable();
            dtEmpCodes.Columns.Add("dblUserId");
            dtEmpCodes.Columns.Add("strUserName");
            dtEmpCodes.Columns.Add("strDepartment");

            if (clsSQL.Export_Settings_CheckExisted(queryName))
            {
                using (DataTable dt = clsSQL.Export_Settings_Get(queryName))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The stored Template value has the form "<dates>:<employees>". The dates
                        // carry colons of their own, so the part before the last colon holds the
                        // date range and the part after it holds the employee list written by
                        // Save_EachSettings, or "All".
                        string template = dt.Rows[0]["Template"].ToString();
                        string[] settings = { template.Substring(0, Math.Max(template.LastIndexOf(':'), 0)), template.Substring(template.LastIndexOf(':') + 1) };
                        // For a saved value "|A,B:'x','y'", settings[0] is "|A,B" and splitting on
                        // '|' and ',' gives "", "A", "B". This is why the start date is at index 1
                        // and the end date at index 2.
                        string[] dates = settings[0].Split('|', ',');
                        DateTime now = DateTime.Now;
                        // Current-month bounds used when no dates are stored: the first of this
                        // month, and the first of next month minus one day. For a 30-day month
                        // that gives the 30th.
                        DateTime firstDay = new DateTime(now.Year, now.Month, 1);
                        DateTime lastDay = firstDay.AddMonths(1).AddDays(-1);
                        string sFirstDay = firstDay.ToString();
                        string sLastDay = lastDay.ToString();

                        // A stored value of ":All" has its last colon at position 0, so
                        // settings[0] is empty and settings[1] is "All". If there is no colon at
                        // all, Math.Max keeps settings[0] empty and settings[1] becomes the whole
                        // string.
                        if (settings[0] == string.Empty)
                        {
                            dateFrom.DisplayDate(clsCommon.ToDateTime(sFirstDay));
                            dateTo.DisplayDate(clsCommon.ToDateTime(sLastDay));
                        }
                        else
                        {
                            dateFrom.DisplayDate(clsCommon.ToDateTime(dates[1]));
                            dateTo.DisplayDate(clsCommon.ToDateTime(dates[2]));
                        }

                        // The employee list is routed to the matching tab's fields by comparing
                        // queryName. A queryName that matches neither leaves the employee
                        // selection unchanged.
                        if (queryName == clsSQL.UNIPAY_Settings_Check)
                        {
                            GetSelection(settings[1], ref dtEmpCodesUnipay, txtEmpNoUnipay, ref AllEmpUnipay);
                        }
                        else if (queryName == clsSQL.MYOB_Settings_Check)
                        {
                            GetSelection(settings[1], ref dtEmpCodesMyob, txtEmpNoMyob, ref AllEmpMyob);
                        }

                        // Template_Def is stored as a combo position, not a template ID. The
                        // restored selection therefore depends on SetTemplate returning the
                        // templates in the same order as when they were saved.
                        comboTemplate.SelectedIndex = clsCommon.ToInt(dt.Rows[0]["Template_Def"]);
                    }
                }
            }
            else
            {
                // Seeds the settings row with an empty date part and "All" employees. This is the
                // same form Save_EachSettings writes, so the next load takes the branch above.
                clsSQL.Export_Settings_Create(queryName, ":All", "0");
                txtEmpNo.Text = clsFuncs.PopulateMultilangual(57657);
                AllEmp = true;
                comboTemplate.SelectedIndex = 0;
            }
        }
        #endregion Export_Populate_Settings

        #region Control_Enabled
        /// <summary>
        /// Enables or disables each tab's employee and date inputs together. It is called with
        /// false while an export runs and restored from the privilege afterwards. Exceptions are
        /// ignored.
        /// </summary>
        private void Control_Enabled(bool isEnabled)
        {
            try
            {
                txtEmpNoUnipay.IsEnabled = isEnabled;
                btnEmpNoUnipay.IsEnabled = isEnabled;
                datStartUnipay.IsEnabled = isEnabled;
                datEndUnipay.IsEnabled = isEnabled;
                // The configure buttons ignore isEnabled and follow only the view privilege, so
                // they stay clickable during an export.
                btnConfigureUnipay.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_View;

                txtEmpNoMyob.IsEnabled = isEnabled;
                btnEmpNoMyob.IsEnabled = isEnabled;
                datStartMyob.IsEnabled = isEnabled;
                datEndMyob.IsEnabled = isEnabled;
                btnConfigureMyob.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_View;
            }
            catch { }
        }
        #endregion Control_Enabled


        #region btnSelectEmp_Click
        /// <summary>
        /// Opens the employee picker for the selected tab, seeded with its current table, text and
        /// all-employees flag. The tab's state is replaced only when the dialog returns true.
        /// </summary>
        private void btnSelectEmp_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    wUser user = new wUser(dtEmpCodesUnipay, txtEmpNoUnipay.Text.Trim(), AllEmpUnipay, true, true, false);
                    if (user.ShowDialog() == true)
                    {
                        AllEmpUnipay = user.AllSelected;
                        dtEmpCodesUnipay = user.UserInfo;
                        // Names are joined with "; ", the same separator GetSelection uses, so the
                        // text box looks the same whether it was filled here or restored from
                        // storage.
                        txtEmpNoUnipay.Text = string.Join("; ", user.UserName);
                    }
                }
                else if (dXTabControl1.SelectedIndex.Equals(1))
                {
                    wUser user = new wUser(dtEmpCodesMyob, txtEmpNoMyob.Text.Trim(), AllEmpMyob, true, true, false);
                    if (user.ShowDialog() == true)
                    {
                        AllEmpMyob = user.AllSelected;
                        dtEmpCodesMyob = user.UserInfo;
                        txtEmpNoMyob.Text = string.Join("; ", user.UserName);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPayrollAU.btnSelectEmp_Click", ex.Message, ex.ToString());
            }
        }
        #endregion btnSelectEmp_Click

        #region Btn_SAVE_Click
        /// <summary>
        /// Asks for confirmation and, on Yes, saves the settings of the selected tab only.
        /// </summary>
        private void Btn_SAVE_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57461), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
                Save_Settings();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wPayroll.Btn_SAVE_Click", ex.Message, ex.ToString());
            }
        }
        #endregion Btn_SAVE_Click

        #region Btn_Export_Click
        /// <summary>
        /// Exports the selected tab. The date check runs before the cursor and controls are
        /// changed, so its early return needs no restore. Any exception is logged and the code
        /// after the catch still resets the cursor and re-enables the controls.
        /// </summary>
        private void Btn_Export_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            DateTime dtStart = new DateTime(), dtEnd = new DateTime();
            bool result = false;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    dtStart = datStartUnipay.DateTime;
                    dtEnd = datEndUnipay.DateTime;
                }
                else if (dXTabControl1.SelectedIndex.Equals(1))
                {
                    dtStart = datStartMyob.DateTime;
                    dtEnd = datEndMyob.DateTime;
                }

                // Rejects a range whose end is before its start. Equal dates are allowed.
                if (dtEnd < dtStart)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57479), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                Cursor = Cursors.Wait;
                Control_Enabled(false);

                //UNIPAY
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    // Order matters: Populate fills the template fields that both
                    // GetUnipayDataInfo and Check_UnipayTemplate read. The object is built before
                    // the check, but it is only passed on if the check passes.
                    Populate_UnipayTemplateDataInfo();
                    objExportAusPayrollUnipay = GetUnipayDataInfo();
                    if (Check_UnipayTemplate())
                    {
                        // result takes the exporter's return value. On success the user may open
                        // the export directory through Process.Start.
                        if (result = UnipayPayroll.ExportToUnipayPayroll(objExportAusPayrollUnipay))
                        {
                            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57501), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes) Process.Start(unipay_xmlDirLocation);
                        }
                        else MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57523), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }

                //MYOB
                else if (dXTabControl1.SelectedIndex.Equals(1))
                {
                    Populate_MyobTemplateDataInfo();
                    objExportAusPayrollMyob = GetMyobDataInfo();
                    if (Check_MyobTemplate())
                    {
                        if (result = MyobPayroll.ExportToMyobPayroll(objExportAusPayrollMyob))
                        {
                            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57545), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes) Process.Start(myob_xmlDirLocation);
                        }
                        else MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57567), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }

                // The window closes only after a successful export. A failed check or export
                // leaves it open with result still false.
                if (result) Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wPayroll.Btn_Export_Click", ex.Message, ex.ToString());
            }
            Cursor = Cursors.Arrow;
            Control_Enabled(UserPrivilege.Attendance.ExportPayroll_Edit);
        }
        #endregion Btn_Export_Click

        #region Btn_Close_Click
        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion Btn_Close_Click

        #region btnConfigure_AU_Click
        /// <summary>
        /// Picks the template type to configure, 2 for the Unipay tab and 3 for the MYOB tab. When
        /// DefaultPayroll is above 0, 2 is used regardless of the tab.
        /// </summary>
        private void btnConfigure_AU_Click(object sender, RoutedEventArgs e)
        {
            int temType = 0;
            if (dXTabControl1.SelectedIndex.Equals(0))
            {
                temType = 2;
            }
            else if (dXTabControl1.SelectedIndex.Equals(1))
            {
                temType = 3;
            }

            if (SystemSettings.DefaultPayroll > 0)
            {
                temType = 2;
            }

            winTemplate window = new winTemplate(temType);
            // Removing the handler before adding it ensures it is attached exactly once. When the
            // dialog's Close button is clicked, the combos and saved settings of this window are
            // reloaded.
            window.btnClose.Click -= new RoutedEventHandler(winAUTemplateCfg_Button);
            window.btnClose.Click += new RoutedEventHandler(winAUTemplateCfg_Button);
            window.ShowDialog();
        }
        #endregion

        #region winAUTemplateCfg_Button
        /// <summary>
        /// Reloads dates, templates and saved settings after template configuration. Any unsaved
        /// date or employee edits in this window are replaced.
        /// </summary>
        void winAUTemplateCfg_Button(object sender, RoutedEventArgs e)
        {
            Window_Loaded();
        }
        #endregion

        #region cboTemplate_SelectedIndexChanged
        /// <summary>
        /// When a template is chosen, loads that template's stored EmpCode list into the tab's
        /// employee selection. With DefaultPayroll 0 the source follows the selected tab. Otherwise
        /// it follows DefaultPayroll, 7 or 4, using different lookups; any other value does
        /// nothing. A failure is logged.
        /// </summary>
        private void cboTemplate_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SystemSettings.DefaultPayroll == 0)
                {
                    switch (dXTabControl1.SelectedIndex)
                    {
                        case 0:
                            using (DataTable dt = UnipayPayroll.ExportAttn_UnipayPayroll_Get(cboTemplateUnipay.EditValue.ToString()))
                            {
                                GetSelection(dt, ref dtEmpCodesUnipay, ref AllEmpUnipay, txtEmpNoUnipay);
                            }
                            break;

                        case 1:
                            using (DataTable dt = MyobPayroll.ExportAttn_MyobPayroll_Get(cboTemplateMyob.EditValue.ToString()))
                            {
                                GetSelection(dt, ref dtEmpCodesMyob, ref AllEmpMyob, txtEmpNoMyob);
                            }
                            break;
                    }
                }
                else
                {
                    // Here the tab index is ignored: value 7 always reads the Unipay combo and
                    // value 4 always reads the MYOB combo.
                    switch (SystemSettings.DefaultPayroll)
                    {
                        case 7:
                            using (DataTable dt = clsSQL.ExportAttn_Payroll_Get(cboTemplateUnipay.EditValue.ToString()))
                            {
                                GetSelection(dt, ref dtEmpCodesUnipay, ref AllEmpUnipay, txtEmpNoUnipay);
                            }
                            break;

                        case 4:
                            using (DataTable dt = GarleroPayroll.ExportAttn_Payroll_Get(cboTemplateMyob.EditValue.ToString()))
                            {
                                GetSelection(dt, ref dtEmpCodesMyob, ref AllEmpMyob, txtEmpNoMyob);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wPayroll.cboTemplate_SelectedIndexChanged", ex.Message, ex.ToString());
            }
        }
        #endregion cboTemplate_SelectedIndexChanged

        #region Save_Settings
        /// <summary>
        /// Validates the selected tab's date order and then writes two things: the settings row
        /// (dates, employees, template position) and the EmpCode column of the selected template.
        /// The success message is shown whenever no exception or date error occurs.
        /// </summary>
        void Save_Settings()
        {
            DateTime dtStart = DateTime.Now;
            DateTime dtEnd = DateTime.Now;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    dtStart = datStartUnipay.DateTime;
                    dtEnd = datEndUnipay.DateTime;

                    if (dtEnd < dtStart)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57595), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    Save_EachSettings(clsSQL.UNIPAY_Settings_CheckExisted, datStartUnipay, datEndUnipay, cboTemplateUnipay);
                    // The template's EmpCode gets the same quoted list or "All" that
                    // Save_EachSettings put after the colon. GetSelection reads that list back
                    // when this template is chosen.
                    UnipayPayroll.ExportAttn_UnipayPayroll_UpdateSingleRecord(cboTemplateUnipay.EditValue.ToString(), "EmpCode", Get_EmployeeIDList());
                }
                else if (dXTabControl1.SelectedIndex.Equals(1))
                {
                    dtStart = datStartMyob.DateTime;
                    dtEnd = datEndMyob.DateTime;

                    if (dtEnd < dtStart)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57611), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    Save_EachSettings(clsSQL.MYOB_Settings_CheckExisted, datStartMyob, datEndMyob, cboTemplateMyob);
                    MyobPayroll.ExportAttn_MyobPayroll_UpdateSingleRecord(cboTemplateMyob.EditValue.ToString(), "Empcode", Get_EmployeeIDList());
                }

                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57633), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wPayroll.Save_Settings", ex.Message, ex.ToString());
            }
        }
        #endregion Save_Settings

        #region Save_EachSettings
        /// <summary>
        /// Writes the Template and Template_Def fields of the settings row named by queryName in a
        /// single update. The two field names and the two values are paired by position in the
        /// lists.
        /// </summary>
        void Save_EachSettings(string queryName, FarsiDateControl dateFrom, FarsiDateControl dateTo, ComboBoxEdit comboTemplat)
        {
            string s_date = string.Empty;
            try
            {
                // Produces "|start,end" in the database date format. The leading '|' makes the
                // start date land at index 1 when Export_Populate_Settings splits the string.
                s_date = "|" + dateFrom.DateTime.ToString(clsSQL.DATABASE_DATE_FORMAT) + "," + dateTo.DateTime.ToString(clsSQL.DATABASE_DATE_FORMAT);
                string empIDs = s_date + ":" + Get_EmployeeIDList();
                // The combo position is stored rather than the selected template ID, matching how
                // Export_Populate_Settings restores it.
                string selectedItem = comboTemplat.SelectedIndex.ToString();

                List<string> eachSettingField = new List<string>();
                List<string> eachSettingVal = new List<string>();
                eachSettingField.Add("Template");
                eachSettingField.Add("Template_Def");
                eachSettingVal.Add(empIDs);
                eachSettingVal.Add(selectedItem);
                clsSQL.Export_Settings_UpdateMultiRecord(queryName, eachSettingField, eachSettingVal);
            }
            catch { throw; }
        }
        #endregion Save_EachSettings

        #region Get_EmployeeIDList
        /// <summary>
        /// Returns the selected tab's employee list in stored form. If neither tab matches, or if
        /// an exception occurs, it returns an empty string.
        /// </summary>
        string Get_EmployeeIDList()
        {
            string userList = string.Empty;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    userList = Check_EmployeeIDList(txtEmpNoUnipay, dtEmpCodesUnipay);
                }
                else if (dXTabControl1.SelectedIndex.Equals(1))
                {
                    userList = Check_EmployeeIDList(txtEmpNoMyob, dtEmpCodesMyob);
                }
            }
            catch { }
            return userList;
        }
        #endregion Get_EmployeeIDList

        #region Check_EmployeeIDList
        /// <summary>
        /// Turns a tab's selection into the stored form. If the text box shows the all-employees
        /// text (ID 57657), the result is "All". Otherwise each strUserName is quoted and joined
        /// with commas: rows A and B give "'A','B'".
        /// </summary>
        string Check_EmployeeIDList(TextBox txtEmpNo, DataTable dtEmpCodes)
        {
            string userList = string.Empty;
            // Detection relies on the exact localized text that Export_Populate_Settings writes
            // for a new row, not on the AllEmp flag.
            if (txtEmpNo.Text != clsFuncs.PopulateMultilangual(57657))
            {
                foreach (System.Data.DataRow drw in dtEmpCodes.Rows)
                {
                    userList += "'" + drw["strUserName"].ToString() + "'" + ",";
                }
                // Drops the trailing comma. With no rows the string is empty and Remove(-1)
                // throws; when called through Get_EmployeeIDList this ends as an empty string.
                userList = userList.Remove(userList.Length - 1);
            }
            else userList = "All";
            return userList;
        }
        #endregion Check_EmployeeIDList

        #region SetSelection
        /// <summary>
        /// Applies a template row's EmpCode to a tab. "All" or empty sets the all-employees text.
        /// Otherwise the users are looked up, and the table, names and flag are replaced. If the
        /// row table is empty, nothing changes.
        /// </summary>
        void GetSelection(DataTable dt, ref DataTable dtEmpCodes, ref bool AllEmp, TextBox txtEmpNo)
        {
            DataTable dtemp = new DataTable();
            dtemp.Columns.Add("dblUserId");
            dtemp.Columns.Add("strUserName");
            dtemp.Columns.Add("strDepartment");

            if (dt.Rows.Count > 0)
            {
                // Only row 0 is read; any further template rows are ignored.
                if (dt.Rows[0]["EmpCode"].ToString() != "All" && dt.Rows[0]["EmpCode"].ToString() != "")
                {
                    DataRow drowEmp;
                    string fullname = string.Empty;

                    using (DataTable dt2 = clsSQL.User_GetTransferList_New(dt.Rows[0]["EmpCode"].ToString()))
                    {
                        if (dt2 != null && dt2.Rows.Count > 0)
                        {
                            foreach (System.Data.DataRow drowDt in dt2.Rows)
                            {
                                drowEmp = dtemp.NewRow();
                                drowEmp["dblUserId"] = drowDt["dblUserId"];
                                drowEmp["strUserName"] = drowDt["strUserName"];
                                drowEmp["strDepartment"] = drowDt["strDepartment"];
                                dtemp.Rows.Add(drowEmp);

                                fullname = fullname + drowDt["strUserName"].ToString() + "; ";
                            }

                            // Removes the final "; " (two characters), so "A; B; " becomes "A; B".
                            fullname = fullname != string.Empty ? fullname.Remove(fullname.Length - 2) : fullname;
                            txtEmpNo.Text = fullname;
                            dtEmpCodes = dtemp;
                            AllEmp = false;
                        }
                        else
                        {
                            // No users were found for the stored list. The tab is switched to all
                            // employees, but dtEmpCodes keeps its earlier rows.
                            txtEmpNo.Text = clsFuncs.PopulateMultilangual(57675);
                            AllEmp = true;
                        }
                    }
                }
                else
                {
                    txtEmpNo.Text = clsFuncs.PopulateMultilangual(57687);
                    AllEmp = true;
                }
            }
        }
        #endregion SetSelection

        #region SetEmployee
        /// <summary>
        /// Restores a tab's selection from the employee part of the saved settings string. Unlike
        /// the DataTable overload, it always starts with a fresh empty table, so the "All" and
        /// no-match cases leave the tab with no employee rows. Exceptions are ignored.
        /// </summary>
        void GetSelection(string userIDs, ref DataTable dtEmpCodes, TextBox txtEmpNo, ref bool AllEmp)
        {
            dtEmpCodes = new DataTable();
            dtEmpCodes.Columns.Add("dblUserId");
            dtEmpCodes.Columns.Add("strUserName");
            dtEmpCodes.Columns.Add("strDepartment");
            try
            {
                // "All" comes from Check_EmployeeIDList or the seeded ":All". An empty string
                // comes from a failed list build. Both mean all employees.
                if (userIDs != "All" && userIDs != "")
                {
                    DataRow drowEmp;
                    string fullname = string.Empty;

                    using (DataTable dt = clsSQL.User_GetTransferList_New(userIDs))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (System.Data.DataRow drowDt in dt.Rows)
                            {
                                drowEmp = dtEmpCodes.NewRow();
                                drowEmp["dblUserId"] = drowDt["dblUserId"];
                                drowEmp["strUserName"] = drowDt["strUserName"];
                                drowEmp["strDepartment"] = drowDt["strDepartment"];
                                dtEmpCodes.Rows.Add(drowEmp);

                                fullname = fullname + drowDt["strUserName"].ToString() + "; ";
                            }
                            fullname = fullname != string.Empty ? fullname.Remove(fullname.Length - 2) : fullname;
                            txtEmpNo.Text = fullname;
                            AllEmp = false;
                        }
                        else
                        {
                            txtEmpNo.Text = clsFuncs.PopulateMultilangual(57717);
                            AllEmp = true;
                        }
                    }
                }
                else
                {
                    txtEmpNo.Text = clsFuncs.PopulateMultilangual(57731);
                    AllEmp = true;
                }
            }
            catch { }
        }
        #endregion SetEmployee

        #region UNIPAY
        #region Populate_UnipayTemplateDataInfo
        /// <summary>
        /// Copies the Unipay template selected in the combo into the unipay_ fields. If no row
        /// matches, the fields keep their values from an earlier export. It returns false only when
        /// an exception occurs, and Btn_Export_Click ignores the return value.
        /// </summary>
        private bool Populate_UnipayTemplateDataInfo()
        {
            int temID = 0;

            try
            {
                // A missing or non-numeric combo value is converted by clsCommon.ToInt before
                // lookup.
                temID = clsCommon.ToInt(cboTemplateUnipay.EditValue);
                using (DataTable dtTem = UnipayPayroll.ExportAttn_UnipayPayroll_Get(temID.ToString()))
                {
                    if (dtTem != null && dtTem.Rows.Count > 0)
                    {
                        this.unipay_xmlDirLocation = dtTem.Rows[0]["XMLDirLocation"].ToString();
                        this.unipay_clientRef = dtTem.Rows[0]["ClientRef"].ToString();
                        this.unipay_fromDate = dtTem.Rows[0]["FromDate"].ToString();

                        this.unipay_toDate = dtTem.Rows[0]["ToDate"].ToString();
                        // The day type value is taken from the template's Week1Mon column.
                        this.unipay_dayTypeCol = dtTem.Rows[0]["Week1Mon"].ToString();
                        this.unipay_RDOCol = dtTem.Rows[0]["RDOCol"].ToString();
                        this.unipay_SICKCol = dtTem.Rows[0]["SICKCol"].ToString();
                        this.unipay_HLMCol = dtTem.Rows[0]["HLMCol"].ToString();

                        this.unipay_UPLFCol = dtTem.Rows[0]["UPLFCol"].ToString();
                        this.unipay_LSLPCol = dtTem.Rows[0]["LSLPCol"].ToString();
                        this.unipay_PPLLCol = dtTem.Rows[0]["PPLLCol"].ToString();
                        this.unipay_IPPLCol = dtTem.Rows[0]["IPPLCol"].ToString();

                        this.unipay_BRVMCol = dtTem.Rows[0]["BRVMCol"].ToString();
                        this.unipay_LWOPCol = dtTem.Rows[0]["LWOPCol"].ToString();
                        this.unipay_SPRSCol = dtTem.Rows[0]["SPRSCol"].ToString();
                        this.unipay_PPPLCol = dtTem.Rows[0]["PPPLCol"].ToString();

                        this.unipay_JSDRCol = dtTem.Rows[0]["JSDRCol"].ToString();
                        this.unipay_CCFRCol = dtTem.Rows[0]["CCFRCol"].ToString();
                        this.unipay_SLOTCol = dtTem.Rows[0]["SLOTCol"].ToString();
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion Populate_UnipayTemplateDataInfo

        #region Check_UnipayTemplate
        /// <summary>
        /// Blocks an export with a message when no Unipay templates exist at all, or when the
        /// populated export directory is empty. An exception returns false without any message.
        /// </summary>
        private bool Check_UnipayTemplate()
        {
            try
            {
                // This overload without an argument lists all templates. It checks that some
                // exist, not that the selected one exists; the directory check below covers a
                // selection that populated nothing.
                using (DataTable dt = UnipayPayroll.ExportAttn_UnipayPayroll_Get())
                {
                    if (dt.Rows.Count == 0)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57743), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }
                }

                if (string.IsNullOrEmpty(unipay_xmlDirLocation) || unipay_xmlDirLocation == "")
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57787), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion Check_UnipayTemplate

        #region GetUnipayDataInfo
        /// <summary>
        /// Get Auto Export to Payroll data information.
        /// </summary>
        /// <returns>Auto Export data info object</returns>
        protected ObjExportAusPayroll GetUnipayDataInfo()
        {
            try
            {
                // Packs the template ID, the tab's employee text, table and flag, the date range
                // and every unipay_ field into the export object. The arguments are positional, so
                // their order must match the constructor. Any exception returns null.
                ObjExportAusPayroll objInfo = new ObjExportAusPayroll(clsCommon.ToInt(cboTemplateUnipay.EditValue), txtEmpNoUnipay.Text, dtEmpCodesUnipay,
                    datStartUnipay.DateTime, datEndUnipay.DateTime, AllEmpUnipay,
                    unipay_xmlDirLocation, unipay_clientRef, unipay_fromDate, unipay_toDate,
                    unipay_dayTypeCol, unipay_RDOCol, unipay_SICKCol, unipay_HLMCol,
                    unipay_UPLFCol, unipay_LSLPCol, unipay_PPLLCol, unipay_IPPLCol,
                    unipay_BRVMCol, unipay_LWOPCol, unipay_SPRSCol, unipay_PPPLCol,
                    unipay_JSDRCol, unipay_CCFRCol, unipay_SLOTCol);
                return objInfo;
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #endregion

        #region MYOB
        #region Populate_MyobTemplateDataInfo
        /// <summary>
        /// The MYOB counterpart of Populate_UnipayTemplateDataInfo. It fills the myob_ fields from
        /// the selected template's row, keeps the old values when no row matches, and returns false
        /// only on an exception.
        /// </summary>
        private bool Populate_MyobTemplateDataInfo()
        {
            int temID = 0;
            try
            {
                // The combo value is converted with clsCommon.ToInt and turned back into a string
                // for the lookup.
                temID = clsCommon.ToInt(cboTemplateMyob.EditValue);
                using (DataTable dtTem = MyobPayroll.ExportAttn_MyobPayroll_Get(temID.ToString()))
                {
                    if (dtTem != null && dtTem.Rows.Count > 0)
                    {
                        this.myob_xmlDirLocation = dtTem.Rows[0]["XMLDirLocation"].ToString();
                        this.myob_ImportFile_Name = dtTem.Rows[0]["ImportFile_Name"].ToString();
                        this.myob_empIDCol = dtTem.Rows[0]["EmpIDCol"].ToString();

                        this.myob_workedTimeCol = dtTem.Rows[0]["WorkedTimeCol"].ToString();
                        this.myob_RDOAdjustCol = dtTem.Rows[0]["RDOAdjustCol"].ToString();
                        this.myob_sickLeaveCol = dtTem.Rows[0]["SickLeaveCol"].ToString();
                        this.myob_annualLeaveCol = dtTem.Rows[0]["AnnualLeaveCol"].ToString();
                        this.myob_holidayLeaveCol = dtTem.Rows[0]["HolidayLeaveCol"].ToString();

                        this.myob_lslAccrualCol = dtTem.Rows[0]["LSLAccruedCol"].ToString();
                        this.myob_ppllAccruedCol = dtTem.Rows[0]["PPLLAccruedCol"].ToString();
                        this.myob_ippllAccruedCol = dtTem.Rows[0]["IPPLAccruedCol"].ToString();
                        this.myob_spraAccruedCol = dtTem.Rows[0]["SPRAccruedCol"].ToString();
                        this.myob_unpaidLeaveCol = dtTem.Rows[0]["UnpaidLeaveCol"].ToString();

                        this.myob_spreadCol = dtTem.Rows[0]["Spread"].ToString();
                        this.myob_defLeaveCol = dtTem.Rows[0]["DeferredLeaveCol"].ToString();
                        this.myob_cumaCol = dtTem.Rows[0]["CumaCol"].ToString();
                        this.myob_jurswRDOCol = dtTem.Rows[0]["JurswRDOCol"].ToString();
                        this.myob_lslTakenCol = dtTem.Rows[0]["LSLTakenCol"].ToString();

                        this.myob_shiftAllowanceCol = dtTem.Rows[0]["ShiftAllowanceCol"].ToString();
                    }
                }
                // Returns true even when no template row was found; Check_MyobTemplate then
                // catches an empty directory.
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion Populate_MyobTemplateDataInfo

        #region Check_MyobTemplate
        /// <summary>
        /// Uses the same two checks as Check_UnipayTemplate, against MYOB's template list and
        /// directory, with its own message IDs.
        /// </summary>
        private bool Check_MyobTemplate()
        {
            try
            {
                using (DataTable dt = MyobPayroll.ExportAttn_MyobPayroll_Get())
                {
                    if (dt.Rows.Count == 0)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57749), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }
                }

                // This reads the field filled by Populate_MyobTemplateDataInfo, so the check is
                // only meaningful after that call.
                if (string.IsNullOrEmpty(myob_xmlDirLocation) || myob_xmlDirLocation == "")
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(57793), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion Check_MyobTemplate

        #region GetMyobDataInfo
        /// <summary>
        /// Get Auto Export to Payroll data information.
        /// </summary>
        /// <returns>Auto Export data info object</returns>
        protected ObjExportAusPayroll GetMyobDataInfo()
        {
            try
            {
                // Packs the MYOB tab's state and every myob_ field, in constructor order, into the
                // export object. MYOB passes the import file name where Unipay passes its client
                // reference. Any exception returns null.
                ObjExportAusPayroll objInfo = new ObjExportAusPayroll(clsCommon.ToInt(cboTemplateMyob.EditValue), txtEmpNoMyob.Text, dtEmpCodesMyob,
                                                                        datStartMyob.DateTime, datEndMyob.DateTime, AllEmpMyob, myob_xmlDirLocation, myob_ImportFile_Name,
                                                                        myob_empIDCol, myob_workedTimeCol, myob_RDOAdjustCol, myob_sickLeaveCol, myob_annualLeaveCol,
                                                                        myob_holidayLeaveCol, myob_lslAccrualCol, myob_ppllAccruedCol, myob_ippllAccruedCol,
                                                                        myob_spraAccruedCol, myob_unpaidLeaveCol, myob_spreadCol, myob_defLeaveCol, myob_cumaCol,
                                                                        myob_jurswRDOCol, myob_lslTakenCol, myob_shiftAllowanceCol);
                return objInfo;
            }
            catch
            {
                return null;
            }
        }
        #endregion GetMyobDataInfo
        #endregion
    }
}

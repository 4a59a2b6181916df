/*
 * Lets a user choose a date period, a payroll template, company and batch text and a set of staff,
 * save those choices as one export settings record, and run a payroll export with them. The
 * constructor fills the date-preset and template combos in VariableValue, then AutoLoadSetting
 * restores the saved record or creates one. Save_Config packs the choices into a colon-separated
 * Description plus the template combo index, and AutoLoadSetting parses that same layout back, so
 * the two must change together. btnExport_Click resolves the period into _StartDate_Selected and
 * _EndDate_Selected before GetUSADataInfo reads them. It then pairs the chosen template's database
 * settings with that data for USAPayroll.ExportToUSAPayroll.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using AppLib.Data;
using AppLib.lib;
using Application = System.Windows.Application;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winPayrollUS.xaml
    /// </summary>
    public partial class winPayrollUS
    {
        /// <summary>
        /// Passed with cboDate to DisplayDayType_Date, which fills the preset-period combo whose
        /// selected index is saved and restored.
        /// </summary>
        private List<AppLib.model.SelectionDate> _Date = new List<AppLib.model.SelectionDate>();
        /// <summary>
        /// Template ID/name pairs bound to cboTemplatePayroll: fDayType holds TemplateID (the
        /// ValueMember read back through EditValue) and sDayType holds TemplateName (the
        /// DisplayMember).
        /// </summary>
        private List<AppLib.model.DayType> _ListTemplate;

        /// <summary>
        /// Staff picked for the export, with columns TransferID, IDCode and UserName. It is rebuilt
        /// by AutoLoadSetting, replaced by the user picker, and its TransferIDs are written to the
        /// saved record unless the text box shows the all-staff label.
        /// </summary>
        private DataTable _TransferUser;
        /// <summary>
        /// True means every staff member is exported. It starts true and becomes false only when a
        /// saved list or the picker yields specific users.
        /// </summary>
        private bool _AllSelected = true;
        /// <summary>
        /// Set only in btnExport_Click, just before GetUSADataInfo copies them into the export
        /// object.
        /// </summary>
        private DateTime _StartDate_Selected, _EndDate_Selected;

        /// <summary>
        /// Replaced on every export by the result of GetUSADataInfo, which can be null if building
        /// it throws.
        /// </summary>
        private AppLib.Data.ObjExportUSAPayroll objpayrollusa = new ObjExportUSAPayroll();

        public winPayrollUS()
        {
            // Order matters: VariableValue and PrivilegeChecking touch named controls, so they run
            // only after InitializeComponent has created them.
            InitializeComponent();
            TreeViewHelpers.ControlInvoker.Common(this);
            DataContext = MainWindow.objMainWindow;
            Load_Languages();
            VariableValue();
            // The export-edit privilege enables the company, batch and staff inputs. The Save
            // button follows a separate template-configuration privilege.
            PrivilegeChecking(AppLib.IngressLib.UserPrivilege.Attendance.ExportPayroll_Edit);
            btnSave.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.TemplateConfiguration_Payroll_Edit;
        }

        private void Load_Languages()
        {
            // Every visible caption goes through PopulateMultilangual, so the all-staff and
            // select-staff texts compared later are the same localised strings.
            Title = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Title);
            btnSave.Content = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Save);
            btnExport.Content = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Export);
            btnClose.Content = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Close);
            grpDate.Header = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.grpDate_Payroll);
            tblTemplatePayroll.Text = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.tblTemplatePayroll);
            tblUserPayroll.Text = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.tblUserPayroll);
            tblDateSelection.Text = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.tblDateSelection);
            tblDateRange.Text = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.tblDateRange);
            tblCompanyPayroll.Text = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.tblCompanyPayroll);
            tblBatchPayroll.Text = AppLib.lib.clsFuncs.PopulateMultilangual(".tblBatchPayroll");
            btnConfigure.Content = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.btnConfigure);

            dXTabItem1.Header = TreeViewHelpers.ControlInvoker.PopulateMultilangual(M00745.tabItemPayroll);
            // Tab index 0 is the payroll tab. btnExport_Click, Save_Config, btnConfigure_Click and
            // TranferUser_Selection_Payroll only act when this index is 0.
            dXTabControl1.SelectedIndex = 0;
        }

        /// <summary>
        /// Also runs again after the template window is closed. It then rebuilds the template list
        /// from the database and reapplies the saved record, replacing any on-screen choices that
        /// were not saved.
        /// </summary>
        private void VariableValue()
        {
            try
            {
                TreeViewHelpers.ControlInvoker.DisplayDayType_Date(_Date, cboDate);

                // The range controls get month defaults here. AutoLoadSetting overwrites them only
                // when the saved record was in range mode.
                datStartPayroll.DisplayDate_FirstDayOfMonth();
                datEndPayroll.DisplayDate_LastDayOfMonth();

                _ListTemplate = new List<AppLib.model.DayType>();
                using (DataTable dt = AppLib.lib.clsSQL.ExportAttn_Template_Get(string.Empty))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Each template row becomes one DayType entry. Its TemplateID string is
                        // what GetData_USA_PayrollInfo later converts back to an int through the
                        // combo's EditValue.
                        foreach (DataRow dr in dt.Rows) _ListTemplate.Add(new AppLib.model.DayType { fDayType = dr["TemplateID"].ToString(), sDayType = dr["TemplateName"].ToString() });
                    }
                    else
                    {
                        // With no templates, a single blank entry keeps index 0 valid for the
                        // SelectedIndex assignments in AutoLoadSetting.
                        _ListTemplate.Add(new AppLib.model.DayType { fDayType = string.Empty, sDayType = string.Empty });
                    }
                }

                cboTemplatePayroll.ItemsSource = _ListTemplate;
                cboTemplatePayroll.DisplayMember = "sDayType";
                cboTemplatePayroll.ValueMember = "fDayType";

                // Must follow the ItemsSource assignment, because AutoLoadSetting sets
                // cboTemplatePayroll.SelectedIndex from the saved position.
                AutoLoadSetting();
            }
            catch (Exception ex)
            {
                // Failures are only logged. The window stays open with whatever controls were
                // filled before the exception.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    _ModuleName, "VariableValue", ex.ToString());
            }
        }

        private void AutoLoadSetting()
        {
            try
            {
                // Removing before adding keeps exactly one subscription when AutoLoadSetting runs
                // again. Any edit to either range date then switches the radio to range mode.
                datStartPayroll.TextBox.EditValueChanged -= System_Selection_EditValueChanged1;
                datStartPayroll.TextBox.EditValueChanged += System_Selection_EditValueChanged1;
                datEndPayroll.TextBox.EditValueChanged -= System_Selection_EditValueChanged1;
                datEndPayroll.TextBox.EditValueChanged += System_Selection_EditValueChanged1;

                // A fresh table on every load discards any earlier picker selection. Only the
                // saved list can repopulate it.
                _TransferUser = new DataTable();
                _TransferUser.Columns.Add("TransferID");
                _TransferUser.Columns.Add("IDCode");
                _TransferUser.Columns.Add("UserName");

                if (AppLib.lib.clsSQL.Export_Settings_CheckExisted(_SubModuleName))
                {
                    using (DataTable dt = AppLib.lib.clsSQL.Export_Settings_Get(_SubModuleName))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // The Description layout is "index,from,to:company:batch:users". For
                            // example, "2,d1,d2:C1:B7:ALL" splits into str[0]="2,d1,d2",
                            // str[1]="C1", str[2]="B7" and str[3]="ALL".
                            string[] str = dt.Rows[0]["Description"].ToString().Split(':');

                            var firstHalf = str[0].Split(',');
                            if (firstHalf.Length > 0)
                            {
                                // Save_Config leaves the combo index empty when the range radio is
                                // checked, so the saved range is restored when the text starts with a comma.
                                // Otherwise the range controls keep the month defaults from
                                // VariableValue.
                                if (firstHalf[0] != string.Empty)
                                {
                                    // Preset mode re-selects the saved combo index and checks the
                                    // preset radio. The range controls keep their defaults in this
                                    // branch.
                                    cboDate.SelectedIndex = AppLib.lib.clsCommon.ToInt(firstHalf[0]);
                                    rdbDateSelection.IsChecked = true;
                                }
                                else
                                {
                                    datStartPayroll.DisplayDate(AppLib.lib.clsCommon.ToDateTime(firstHalf[1]));
                                    datEndPayroll.DisplayDate(AppLib.lib.clsCommon.ToDateTime(firstHalf[2]));
                                    rdbDateRange.IsChecked = true;
                                }
                            }

                            // Company and batch text are restored as saved, already trimmed by
                            // Save_Config.
                            txtCompanyPayroll.Text = str[1];
                            txtBatchPayroll.Text = str[2];
                            // str[3] is either "ALL" or the quoted list built by
                            // TranferUser_Output_Tag, such as "'12','15'". The list is handed to
                            // User_GetTransferList_New to fetch the matching rows.
                            if (str[3] != "ALL")
                            {
                                string sUser = string.Empty;
                                using (DataTable _dtTransfer = AppLib.lib.clsSQL.User_GetTransferList_New(str[3]))
                                {
                                    if (_dtTransfer != null && _dtTransfer.Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in _dtTransfer.Rows)
                                        {
                                            DataRow _ldr = _TransferUser.NewRow();
                                            _ldr["TransferID"] = dr["TransferID"];
                                            _ldr["IDCode"] = dr["IDCode"];
                                            _ldr["UserName"] = dr["UserName"];
                                            _TransferUser.Rows.Add(_ldr);

                                            // Names are appended with a trailing ", ", so rows A
                                            // and B build "A, B, ".
                                            sUser += dr["UserName"].ToString() + ", ";
                                        }

                                        // Dropping the last two characters turns "A, B, " into "A,
                                        // B", which is the same format the picker result is joined
                                        // into in btnUserPayroll_Click.
                                        sUser = sUser != string.Empty ? sUser.Remove(sUser.Length - 2) : sUser;
                                        txtUserPayroll.Text = sUser;
                                        // Specific-user mode is set only when at least one saved
                                        // user still comes back from the query.
                                        _AllSelected = false;
                                    }
                                    else
                                    {
                                        // When none of the saved users are found, the box shows
                                        // the select-staff prompt and the flag returns to all
                                        // staff.
                                        txtUserPayroll.Text = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Select_Staff);
                                        _AllSelected = true;
                                    }
                                }
                            }
                            else
                            {
                                txtUserPayroll.Text = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.All_Staff);
                                _AllSelected = true;
                            }

                            // SubDescription1 holds a combo position, not a TemplateID, so it
                            // restores the right template only while _ListTemplate keeps the same
                            // order.
                            cboTemplatePayroll.SelectedIndex = AppLib.lib.clsCommon.ToInt(dt.Rows[0]["SubDescription1"]);
                        }
                    }
                }
                else
                {
                    // With no saved record, one is created. The window then falls back to all
                    // staff and the first template, and the date controls keep the VariableValue
                    // defaults.
                    AppLib.lib.clsSQL.Export_Settings_Create(_SubModuleName, "NA", "AAA");

                    txtUserPayroll.Text = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.All_Staff);
                    _AllSelected = true;

                    cboTemplatePayroll.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    _ModuleName, "AutoLoadSetting", ex.ToString());
            }
        }

        /// <summary>
        /// _access toggles only the company, batch and staff-picker inputs. btnConfigure always
        /// follows the view privilege, whatever is passed. Exceptions are swallowed.
        /// </summary>
        private void PrivilegeChecking(bool _access)
        {
            try
            {
                txtCompanyPayroll.IsEnabled = _access;
                txtBatchPayroll.IsEnabled = _access;
                btnUserPayroll.IsEnabled = _access;
                btnConfigure.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.TemplateConfiguration_View;
            }
            catch
            { }
        }

        private void btnUserPayroll_Click(object sender, RoutedEventArgs e)
        {
            // When MainWindow.IsServerConfigurationChange returns true, the handler does nothing.
            // The Save and Export handlers use the same guard.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // The picker receives the current table, text and all-staff flag. All three are
                // replaced only when the dialog returns true, and cancelling leaves the previous
                // selection.
                Ingress.reports.popup.wUser win = new Ingress.reports.popup.wUser(_TransferUser, txtUserPayroll.Text.Trim(), _AllSelected, true, true, false);
                if (win.ShowDialog() == true)
                {
                    _AllSelected = win.AllSelected;
                    _TransferUser = win.UserInfo;
                    // The picker's names are joined with ", ". TranferUser_Output_Tag later
                    // compares this text with the all-staff label to decide whether to store
                    // "ALL".
                    txtUserPayroll.Text = string.Join(", ", win.UserName);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    _ModuleName, "btnUserPayroll_Click", ex.ToString());
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // Answering No leaves without saving. Save_Config does its own date check and
                // shows the success message.
                if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Msg_Save), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                Save_Config();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    _ModuleName, "btnSave_Click", ex.ToString());
            }
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            // Both defaults are always overwritten by one of the branches below.
            DateTime _sDSelectedTime;
            _sDSelectedTime = DateTime.Now;
            DateTime _eDSelectedTime;
            _eDSelectedTime = DateTime.Now;

            bool _execute = false;

            try
            {
                if (rdbDateSelection.IsChecked == true)
                {
                    // Preset mode: DateTime_Select turns the combo's EditValue text into a start
                    // and an end, written through the ref arguments.
                    AppLib.Data.Function.DateTime_Select(cboDate.EditValue.ToString(), ref _sDSelectedTime, ref _eDSelectedTime);
                }
                else
                {
                    _sDSelectedTime = datStartPayroll.DateTime;
                    _eDSelectedTime = datEndPayroll.DateTime;
                }

                // Stored before validation because GetUSADataInfo reads these fields, not local
                // variables.
                _StartDate_Selected = _sDSelectedTime;
                _EndDate_Selected = _eDSelectedTime;

                // An end before the start stops here, before the wait cursor and the input lock
                // are applied, so there is nothing to undo.
                if (_eDSelectedTime < _sDSelectedTime)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Msg_Date), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                Cursor = System.Windows.Input.Cursors.Wait;
                PrivilegeChecking(false);

                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    //Payroll USA
                    AppLib.model.ObjPayrollUSA _PayrollUSValue = GetData_USA_PayrollInfo();
                    bool _warnmiss = false;
                    // The flag is an exact, case-sensitive string match. Any stored value other
                    // than lowercase "true" leaves the miss-punch warning off.
                    if (_PayrollUSValue.warn_miss_punch == "true")
                    {
                        _warnmiss = true;
                    }
                    // Built only after the selected dates are stored, because the constructor call
                    // in GetUSADataInfo copies them.
                    objpayrollusa = GetUSADataInfo();

                    // Returns false when no payroll data is found, when the user declines the
                    // data-download warning, or on an error. The export is then skipped, _execute
                    // stays false and the window stays open.
                    if (Check_USAPayroll_TemplateExported())
                    {
                        if (_execute = USAPayroll.ExportToUSAPayroll(_PayrollUSValue, objpayrollusa))
                        {
                            if (_warnmiss)
                            {
                                USAPayroll.MissPunchResult MissResult = USAPayroll.GetMissPunchResult();

                                // Miss-punch details are shown only when the result text is
                                // non-empty.
                                if (MissResult.sMissPunchResult != string.Empty)
                                {
                                    string _msg = AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Msg_ResultExport) + "\n\n" + MissResult.sMissPunchResult;
                                    MainWindow.ShowMessageBox(_msg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                }
                            }

                            // For a single output, the user may open the template's configured
                            // path with Process.Start. When separate_file is "true", only an
                            // informational message is shown.
                            if (_PayrollUSValue.separate_file != "true")
                            {
                                if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Msg_OpenPath), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                                {
                                    System.Diagnostics.Process.Start(_PayrollUSValue.path);
                                }
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Msg_Separate), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                        }
                        else
                        {
                            // A false export result shows the export message and keeps the window
                            // open for another try.
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Msg_Export), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                }

                if (_execute) this.Close();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    _ModuleName, "btnExport_Click", ex.ToString());
            }

            Cursor = System.Windows.Input.Cursors.Arrow;
            PrivilegeChecking(AppLib.IngressLib.UserPrivilege.Attendance.ExportPayroll_Edit);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Index 0 passes submenu 2 to winTemplate. Any other tab passes 0.
        /// </summary>
        private void btnConfigure_Click(object sender, RoutedEventArgs e)
        {
            int _SubMenu = 0;
            if (dXTabControl1.SelectedIndex.Equals(0)) //Payroll USA
            {
                _SubMenu = 2; //USA Payroll
            }

            winTemplate win = new winTemplate(_SubMenu);
            // Only the dialog's own close button triggers the reload. Closing it another way
            // leaves the template list as it was.
            win.btnClose.Click -= Win_btnClose_Click;
            win.btnClose.Click += Win_btnClose_Click;
            win.ShowDialog();
        }

        private void Win_btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Reloads the templates, which may have been edited in winTemplate, and reapplies the
            // saved record.
            VariableValue();
        }

        private void System_Selection_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Switches to preset mode whenever the editor raising this event changes value.
            rdbDateSelection.IsChecked = true;
        }

        private void System_Selection_EditValueChanged1(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Wired to both range date boxes in AutoLoadSetting, so editing a range date selects
            // range mode.
            rdbDateRange.IsChecked = true;
        }

        private void Save_Config()
        {
            DateTime _Dtl1 = DateTime.Now;
            DateTime _Dtl2 = DateTime.Now;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0)) //USA Payroll
                {
                    // The check uses the range controls whichever radio is checked, since both
                    // range dates are always written into the record.
                    _Dtl1 = datStartPayroll.DateTime;
                    _Dtl2 = datEndPayroll.DateTime;
                    if (_Dtl2 < _Dtl1)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Msg_Date), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    Save_Config(_SubModuleName, datStartPayroll, datEndPayroll, cboTemplatePayroll);
                }

                // Not reached when the date check returns early or the overload throws. A thrown
                // error goes to the log instead.
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Success_Save), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    _ModuleName, "Save_Config", ex.ToString());
            }
        }

        /// <summary>
        /// Builds the Description and SubDescription1 values and writes both in a single
        /// Export_Settings_UpdateMultiRecord call for the given sub-module.
        /// </summary>
        private void Save_Config(string _oSubModule, FarsiDateControl _FromDateControl, FarsiDateControl _ToDateControl, DevExpress.Xpf.Editors.ComboBoxEdit _cboTemplate)
        {
            string _SettingValue = string.Empty;
            try
            {
                // Dates use the invariant "yyyy-MM-dd" shape so ToDateTime can read them back in
                // AutoLoadSetting. The combo index is left empty when the range radio is
                // checked, and it is -1 when nothing is selected.
                _SettingValue = (rdbDateRange.IsChecked == true ? string.Empty : cboDate.SelectedIndex.ToString()) + "," + _FromDateControl.DateTime.ToString("yyyy-MM-dd") + "," + _ToDateControl.DateTime.ToString("yyyy-MM-dd");
                // The parts are joined by ':' in the order AutoLoadSetting reads str[0] to str[3].
                // For example, preset index 3 with users 12 and 15 gives
                // "3,from,to:C1:B7:'12','15'", and range mode with all staff gives
                // ",from,to:C1:B7:ALL".
                string _Description = _SettingValue + ":" + txtCompanyPayroll.Text.Trim() + ":" + txtBatchPayroll.Text.Trim() + ":" + TranferUser_Selection_Payroll() + "";
                // Stores the combo position, which AutoLoadSetting feeds straight back into
                // SelectedIndex.
                string _SubDescription1 = _cboTemplate.SelectedIndex.ToString();

                // Names and values are matched by position, so "Description" pairs with
                // _Description and "SubDescription1" with the template index.
                List<string> _SettingName = new List<string>();
                List<string> _Detail = new List<string>();

                _SettingName.Add("Description");
                _SettingName.Add("SubDescription1");

                _Detail.Add(_Description);
                _Detail.Add(_SubDescription1);

                AppLib.lib.clsSQL.Export_Settings_UpdateMultiRecord(_oSubModule, _SettingName, _Detail);
            }
            catch
            { throw; }
        }

        /// <summary>
        /// Returns the staff part of the Description only for the payroll tab, and an empty string
        /// for any other tab or on any exception.
        /// </summary>
        private string TranferUser_Selection_Payroll()
        {
            string _TransferID = string.Empty;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    _TransferID = TranferUser_Output_Tag(txtUserPayroll, _TransferUser);
                }
            }
            catch
            { }

            return _TransferID;
        }

        private string TranferUser_Output_Tag(DevExpress.Xpf.Editors.TextEdit thisTXT, DataTable thisDT)
        {
            string _transferID = string.Empty;
            // The decision rests on the text box matching the localised all-staff label, not on
            // _AllSelected.
            if (thisTXT.Text != AppLib.lib.clsFuncs.PopulateMultilangual(M00745.All_Staff))
            {
                foreach (DataRow dr in thisDT.Rows)
                {
                    // Each TransferID is quoted and followed by a comma. Rows 12 and 15 give
                    // "'12','15',", and the Remove below drops the final comma to give
                    // "'12','15'".
                    _transferID += "'" + dr["TransferID"].ToString() + "',";
                }
                _transferID = _transferID.Remove(_transferID.Length - 1);
            }
            else _transferID = "ALL";

            return _transferID;
        }

        /// <summary>
        /// Loads the settings of the template selected in cboTemplatePayroll. If no row is found or
        /// an error occurs, the object keeps its default values. An export calls this twice, once
        /// directly and once inside Check_USAPayroll_TemplateExported.
        /// </summary>
        private AppLib.model.ObjPayrollUSA GetData_USA_PayrollInfo()
        {
            int _nUsa = 0;
            AppLib.model.ObjPayrollUSA _USA_info = new AppLib.model.ObjPayrollUSA();

            try
            {
                // EditValue is the TemplateID string from fDayType. ToInt converts it, and the
                // value goes back to text for the query.
                _nUsa = AppLib.lib.clsCommon.ToInt(cboTemplatePayroll.EditValue);

                using (DataTable dt = AppLib.lib.clsSQL.ExportAttn_USPayroll_Get(_nUsa.ToString()))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only the first returned row is read. Every column is copied as a string,
                        // and flags are compared later against "true".
                        _USA_info.template_id = AppLib.lib.clsCommon.ToInt(dt.Rows[0]["TemplateID"]);
                        _USA_info.template_name = dt.Rows[0]["TemplateName"].ToString();
                        _USA_info.path = dt.Rows[0]["Path"].ToString();
                        _USA_info.export_type = dt.Rows[0]["ExportType"].ToString();
                        _USA_info.sort_order = dt.Rows[0]["SortOrder"].ToString();
                        _USA_info.pay_period = dt.Rows[0]["PayPeriod"].ToString();
                        _USA_info.separate_file = dt.Rows[0]["SeparateFile"].ToString();
                        _USA_info.warn_miss_punch = dt.Rows[0]["Warn_MissPunch"].ToString();
                        _USA_info.warn_data_download = dt.Rows[0]["Warn_DataDownload"].ToString();
                        _USA_info.include_no_hours = dt.Rows[0]["IncludeNoHours"].ToString();
                        _USA_info.wd_work = dt.Rows[0]["WD_Work"].ToString();
                        _USA_info.wd_ot = dt.Rows[0]["WD_OT"].ToString();
                        _USA_info.wd_diffot = dt.Rows[0]["WD_DiffOT"].ToString();
                        _USA_info.hd_work = dt.Rows[0]["HD_Work"].ToString();
                        _USA_info.hd_ot = dt.Rows[0]["HD_OT"].ToString();
                        _USA_info.hd_diffot = dt.Rows[0]["HD_DiffOT"].ToString();
                        _USA_info.rd_work = dt.Rows[0]["RD_Work"].ToString();
                        _USA_info.rd_ot = dt.Rows[0]["RD_OT"].ToString();
                        _USA_info.rd_diffot = dt.Rows[0]["RD_DiffOT"].ToString();
                        _USA_info.od_work = dt.Rows[0]["OD_Work"].ToString();
                        _USA_info.od_ot = dt.Rows[0]["OD_OT"].ToString();
                        _USA_info.od_diffot = dt.Rows[0]["OD_DiffOT"].ToString();
                        _USA_info.export_empty = dt.Rows[0]["ExportEmpty"].ToString();
                        _USA_info.add_amount = dt.Rows[0]["AddAmount"].ToString();
                        _USA_info.absent = dt.Rows[0]["Absent"].ToString();
                        _USA_info.leave_1 = dt.Rows[0]["Leave_1"].ToString();
                        _USA_info.leave_2 = dt.Rows[0]["Leave_2"].ToString();
                        _USA_info.leave_3 = dt.Rows[0]["Leave_3"].ToString();
                        _USA_info.leave_4 = dt.Rows[0]["Leave_4"].ToString();
                        _USA_info.leave_5 = dt.Rows[0]["Leave_5"].ToString();
                        _USA_info.leave_6 = dt.Rows[0]["Leave_6"].ToString();
                        _USA_info.leave_7 = dt.Rows[0]["Leave_7"].ToString();
                        _USA_info.leave_8 = dt.Rows[0]["Leave_8"].ToString();
                        _USA_info.leave_9 = dt.Rows[0]["Leave_9"].ToString();
                        _USA_info.leave_10 = dt.Rows[0]["Leave_10"].ToString();
                        _USA_info.leave_11 = dt.Rows[0]["Leave_11"].ToString();
                        _USA_info.leave_12 = dt.Rows[0]["Leave_12"].ToString();
                        _USA_info.leave_13 = dt.Rows[0]["Leave_13"].ToString();
                        _USA_info.leave_14 = dt.Rows[0]["Leave_14"].ToString();
                        _USA_info.leave_15 = dt.Rows[0]["Leave_15"].ToString();
                        _USA_info.leave_16 = dt.Rows[0]["Leave_16"].ToString();
                        _USA_info.leave_17 = dt.Rows[0]["Leave_17"].ToString();
                        _USA_info.leave_18 = dt.Rows[0]["Leave_18"].ToString();
                        _USA_info.leave_19 = dt.Rows[0]["Leave_19"].ToString();
                        _USA_info.leave_20 = dt.Rows[0]["Leave_20"].ToString();
                        _USA_info.leave_21 = dt.Rows[0]["Leave_21"].ToString();
                        _USA_info.leave_22 = dt.Rows[0]["Leave_22"].ToString();
                        _USA_info.leave_23 = dt.Rows[0]["Leave_23"].ToString();
                        _USA_info.leave_24 = dt.Rows[0]["Leave_24"].ToString();
                        _USA_info.leave_25 = dt.Rows[0]["Leave_25"].ToString();
                        _USA_info.leave_26 = dt.Rows[0]["Leave_26"].ToString();
                        _USA_info.leave_27 = dt.Rows[0]["Leave_27"].ToString();
                        _USA_info.leave_28 = dt.Rows[0]["Leave_28"].ToString();
                        _USA_info.leave_29 = dt.Rows[0]["Leave_29"].ToString();
                        _USA_info.leave_30 = dt.Rows[0]["Leave_30"].ToString();
                        _USA_info.salary_include = dt.Rows[0]["Salary_Include"].ToString();
                        _USA_info.salary_column = dt.Rows[0]["Salary_AddAmountColumn"].ToString();
                        _USA_info.salary_code = dt.Rows[0]["Salary_PayrollCode"].ToString();
                        _USA_info.holiday_pay_non = dt.Rows[0]["HolidayPayNon"].ToString();
                        _USA_info.holiday_hours = dt.Rows[0]["HolidayHours"].ToString();
                        _USA_info.holiday_code = dt.Rows[0]["Holiday_PayrollCode"].ToString();
                        _USA_info.export_department = dt.Rows[0]["Export_Department"].ToString();
                        _USA_info.export_detail = dt.Rows[0]["Export_Detail"].ToString();
                    }
                }
            }
            catch
            { }

            return _USA_info;
        }

        /// <summary>
        /// Two gates before export. The parameterless ExportAttn_USPayroll_Get must return rows,
        /// and if the template's data-download warning is "true", the user must answer Yes. A null
        /// table throws on Rows, which the catch turns into false.
        /// </summary>
        private bool Check_USAPayroll_TemplateExported()
        {
            try
            {
                AppLib.model.ObjPayrollUSA _USA_obj = GetData_USA_PayrollInfo();

                using (DataTable dt = AppLib.lib.clsSQL.ExportAttn_USPayroll_Get())
                {
                    if (dt.Rows.Count == 0)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Msg_DataNotFound), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                }

                if (_USA_obj.warn_data_download == "true")
                {
                    if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(M00745.Msg_DataNotExported), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.No)
                    {
                        return false;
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
        /// Packs the template ID, staff text and table, the selected period, the all-staff flag and
        /// the trimmed company and batch text into the export object. It returns null if building
        /// the object throws.
        /// </summary>
        protected AppLib.Data.ObjExportUSAPayroll GetUSADataInfo()
        {
            try
            {
                AppLib.Data.ObjExportUSAPayroll _obj2 = new ObjExportUSAPayroll(AppLib.lib.clsCommon.ToInt(cboTemplatePayroll.EditValue), txtUserPayroll.Text, _TransferUser, _StartDate_Selected, _EndDate_Selected, _AllSelected, txtCompanyPayroll.Text.Trim(), txtBatchPayroll.Text.Trim());

                return _obj2;
            }
            catch
            { return null; }
        }
    }
}

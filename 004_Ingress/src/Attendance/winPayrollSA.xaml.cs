/*
 * Exports attendance to one of two payroll formats, Pastel and VIP. Each format has its own tab
 * with a template combo, an employee selection and a date range. On load the window shows the tabs
 * allowed by SystemSettings.DefaultPayroll and fills each combo from its template table. It then
 * restores the saved filter (date range plus user ID list) and the template index from the export
 * settings, creating a default settings record when none exists. The per-tab user tables and
 * all-users flags are shared state: the loaders, the user picker and template changes write them,
 * and save and export read them back.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

using AppLib.Data;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.model;

namespace Ingress.Attendance
{
    public partial class winPayrollSA : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Users picked for the Pastel tab, with columns fUserID, fEnrollNumber and fName. The
        /// whole table is replaced by the user dialog, GetUserPayrollPastel or LoadInfoEmployee
        /// rather than edited in place. GetUserIsSelected reads its fUserID values when the text
        /// box does not show "All".
        /// </summary>
        DataTable dtPastelUsers;
        DataTable dtVipUsers;
        /// <summary>
        /// Starts true so the user dialog opens in all-users mode until saved settings or a
        /// template say otherwise.
        /// </summary>
        bool isPastelAllUsers = true;
        bool isVIPAllUsers = true;
        /// <summary>
        /// Set by LoadTemplateCheck to whether any Pastel template row exists; Btn_Export_Click
        /// refuses to export the Pastel tab while it is false.
        /// </summary>
        bool isPastelActive = false;
        bool isVIPActive = false;

        #region " INITIALIZE "
        /// <summary>
        /// Load_Default runs before frozen_control, so the controls are already filled when their
        /// enabled state is applied. The Save button follows a separate template-configuration
        /// privilege from the export-edit privilege used by frozen_control.
        /// </summary>
        public winPayrollSA()
        {
            InitializeComponent();
            TreeViewHelpers.ControlInvoker.Apply(this);
            base.DataContext = MainWindow.objMainWindow;

            this.Init_Language();
            Load_Default();
            frozen_control(UserPrivilege.Attendance.ExportPayroll_Edit);
            btnSave.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_Payroll_Edit;
        }

        /// <summary>
        /// The tab headers go through CreateHeader; all other captions go through the multilingual
        /// lookup.
        /// </summary>
        void Init_Language()
        {
            base.Title = clsFuncs.PopulateMultilangual("Payroll");
            btnSave.Content = clsFuncs.PopulateMultilangual("Save");
            btnExport.Content = clsFuncs.PopulateMultilangual("Export");
            btnClose.Content = clsFuncs.PopulateMultilangual("Close");
            dXTabItem1.Header = TreeViewHelpers.ControlInvoker.CreateHeader("Pastel");
            tblTemplatePastel.Text = clsFuncs.PopulateMultilangual("Template");
            tblEmpNoPastel.Text = clsFuncs.PopulateMultilangual("Employee");
            tblDatePastel.Text = clsFuncs.PopulateMultilangual("Date");
            btnConfigurePastel.Content = clsFuncs.PopulateMultilangual("Configure");
            dXTabItem2.Header = TreeViewHelpers.ControlInvoker.CreateHeader("VIP Payroll");
            tblTemplateVip.Text = clsFuncs.PopulateMultilangual("Template");
            tblEmpNoVip.Text = clsFuncs.PopulateMultilangual("Employee");
            tblDateVip.Text = clsFuncs.PopulateMultilangual("Date");
            btnConfigureVip.Content = clsFuncs.PopulateMultilangual("Configure");
        }

        /// <summary>
        /// The date pickers are first set to the current calendar month. LoadPayrollTab may then
        /// overwrite them with the range saved in the export settings. BtnCloseConfig_Click also
        /// calls this method, so closing the template window resets both tabs the same way.
        /// </summary>
        void Load_Default()
        {
            try
            {
                datStartPastel.DisplayDate_FirstDayOfMonth();
                datEndPastel.DisplayDate_LastDayOfMonth();
                datStartVip.DisplayDate_FirstDayOfMonth();
                datEndVip.DisplayDate_LastDayOfMonth();
                LoadPayrollTab();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPayrollSA", "Load_Default", ex.ToString()); }
        }

        /// <summary>
        /// DefaultPayroll 0 shows both tabs without changing the selection. 10 shows only Pastel
        /// and 11 only VIP, and any other value behaves like 10. The template combos are filled
        /// before LoadEmployeeSelected runs, because that method sets cbo.SelectedIndex from the
        /// saved index, which needs the items to be present.
        /// </summary>
        void LoadPayrollTab()
        {
            try
            {
                switch (SystemSettings.DefaultPayroll)
                {
                    case 0:
                        dXTabItem1.Visibility = Visibility.Visible;
                        dXTabItem2.Visibility = Visibility.Visible;
                        break;
                    case 10:
                        dXTabItem1.Visibility = Visibility.Visible;
                        dXTabItem2.Visibility = Visibility.Collapsed;
                        dXTabControl1.SelectedItem = dXTabItem1;
                        break;
                    case 11:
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

                // The first argument is matched in LoadTemplateCheck to decide which active flag
                // to set.
                LoadTemplateCheck(TableName.TblPayrollPastel, TableName.TblPastelTemplate, cboTemplatePastel);
                LoadEmployeeSelected(nameof(PayrollTemplateType.PastelPayroll), dtPastelUsers, txtEmpNoPastel, isPastelAllUsers, cboTemplatePastel, datStartPastel, datEndPastel);
                LoadTemplateCheck(TableName.TblPayrollVIP, TableName.TblVIPTemplate, cboTemplateVip);
                LoadEmployeeSelected(nameof(PayrollTemplateType.VipPayroll), dtVipUsers, txtEmpNoVip, isVIPAllUsers, cboTemplateVip, datStartVip, datEndVip);
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPayrollSA", "LoadPayrollTab", ex.ToString()); }
        }

        /// <summary>
        /// Each template row becomes a DayType item with fCaption as the shown text and fID as the
        /// value. The combo's EditValue is therefore the template ID string that later goes to
        /// GetByTemplateId and UpdateSingleRecord. When the query returns no rows, the combo is
        /// left empty and the tab's active flag is cleared.
        /// </summary>
        void LoadTemplateCheck(string type, string tableName, DevExpress.Xpf.Editors.ComboBoxEdit cbo)
        {
            List<DayType> _lstDayTypes = new List<DayType>();

            using (DataTable dtTemp = clsSQL.ExportAttn_GetTemplate_Check(type, tableName))
            {
                foreach (DataRow dr in dtTemp.Rows)
                {
                    _lstDayTypes.Add(new DayType { fDayType = dr["fCaption"].ToString(), sDayType = dr["fID"].ToString() });
                }

                // Only the two payroll table names set a flag; any other type fills the combo and
                // changes neither flag.
                switch (type)
                {
                    case TableName.TblPayrollPastel:
                        isPastelActive = dtTemp.Rows.Count > 0 ? true : false;
                        break;
                    case TableName.TblPayrollVIP:
                        isVIPActive = dtTemp.Rows.Count > 0 ? true : false;
                        break;
                }
            }

            cbo.ItemsSource = _lstDayTypes;
            cbo.DisplayMember = "fDayType";
            cbo.ValueMember = "sDayType";
        }

        /// <summary>
        /// When a settings record exists for the type, the date pickers, the per-tab user table,
        /// the all-users flag, the text box and the template index are restored from it. The user
        /// state goes through GetUserPayrollPastel into the fields by reference. When no record
        /// exists, one is created with an empty filter and the all-users marker, and the tab shows
        /// "All" with the first template selected.
        /// </summary>
        void LoadEmployeeSelected(string type, DataTable dt, TextBox txtEmpNo, bool isAllUsers, DevExpress.Xpf.Editors.ComboBoxEdit cbo, FarsiDateControl datStart, FarsiDateControl datEnd)
        {
            dt = new DataTable();
            dt.Columns.Add("fUserID");
            dt.Columns.Add("fEnrollNumber");
            dt.Columns.Add("fName");

            if (clsSQL.Export_Settings_CheckExisted(type))
            {
                using (DataTable _dtSetting = clsSQL.Export_Settings_Get(type))
                {
                    if (_dtSetting != null && _dtSetting.Rows.Count > 0)
                    {
                        // fFilter has the form ",start,end:users", as written by SavePayroll. For
                        // ",S,E:'5','7'", splitting on ':' gives [",S,E", "'5','7'"]. Splitting
                        // the first part on ',' gives ["", "S", "E"], which is why the dates are
                        // read from indexes 1 and 2.
                        string[] _parameter = _dtSetting.Rows[0]["fFilter"].ToString().Split(':');
                        string[] _startEndDate = _parameter[0].Split(',');
                        DateTime dt_now = DateTime.Now;
                        DateTime firstDayOfMonth = new DateTime(dt_now.Year, dt_now.Month, 1);
                        DateTime lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1);
                        string firstDay = firstDayOfMonth.ToString();
                        string lastDay = lastDayOfMonth.ToString();
                        // An empty date part falls back to the first and last day of the current
                        // month. lastDayOfMonth is computed as the first of the next month minus
                        // one day, so month lengths and leap years are handled.
                        if (_parameter[0] == string.Empty)
                        {
                            datStart.DisplayDate(clsCommon.ToDateTime(firstDay));
                            datEnd.DisplayDate(clsCommon.ToDateTime(lastDay));
                        }
                        else
                        {
                            datStart.DisplayDate(clsCommon.ToDateTime(_startEndDate[1]));
                            datEnd.DisplayDate(clsCommon.ToDateTime(_startEndDate[2]));
                        }

                        // Both types share GetUserPayrollPastel; only the target table, text box
                        // and flag differ.
                        switch (type)
                        {
                            case nameof(PayrollTemplateType.PastelPayroll):
                                GetUserPayrollPastel(_parameter[1], ref dtPastelUsers, txtEmpNoPastel, ref isPastelAllUsers);
                                break;
                            case nameof(PayrollTemplateType.VipPayroll):
                                GetUserPayrollPastel(_parameter[1], ref dtVipUsers, txtEmpNoVip, ref isVIPAllUsers);
                                break;
                        }

                        // The saved value is a list position, not a template ID. If templates are
                        // added or removed in a way that changes the order, a different template
                        // is selected.
                        cbo.SelectedIndex = clsCommon.ToInt(_dtSetting.Rows[0]["fTemplateSelected"]);
                    }
                }
            }
            else
            {
                // Saves the all-users marker as the filter so the next load takes the
                // existing-record branch.
                clsSQL.Export_Settings_Create(type, "", Other.Report_Default_EmpNoAll);
                txtEmpNo.Text = clsFuncs.PopulateMultilangual("All");
                isAllUsers = true;
                cbo.SelectedIndex = 0;
            }
        }
 
        /// <summary>
        /// Enables or disables the employee and date inputs on both tabs together. The Configure
        /// buttons ignore the argument and always follow the template-view privilege, so they stay
        /// as they are while an export temporarily disables the inputs.
        /// </summary>
        void frozen_control(bool isEnable)
        {
            try
            {
                txtEmpNoPastel.IsEnabled = isEnable;
                btnEmpNoPastel.IsEnabled = isEnable;
                datStartPastel.IsEnabled = isEnable;
                datEndPastel.IsEnabled = isEnable;
                btnConfigurePastel.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_View;

                txtEmpNoVip.IsEnabled = isEnable;
                btnEmpNoVip.IsEnabled = isEnable;
                datStartVip.IsEnabled = isEnable;
                datEndVip.IsEnabled = isEnable;
                btnConfigureVip.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_View;
            }
            catch { }
        }
        #endregion

        #region " EVENTS "
        /// <summary>
        /// The picker starts from the current user table, the displayed text and the all-users flag
        /// of the active tab. Only when the dialog returns true are all three replaced from its
        /// results, so cancelling keeps the previous selection.
        /// </summary>
        void Env_EmpNo_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    Ingress.reports.popup.wUser _objUser = new reports.popup.wUser(dtPastelUsers, txtEmpNoPastel.Text.Trim(), isPastelAllUsers, true, true, false);
                    if (_objUser.ShowDialog() == true)
                    {
                        isPastelAllUsers = _objUser.AllSelected;
                        dtPastelUsers = _objUser.UserInfo;
                        txtEmpNoPastel.Text = AppLib.Data.Function.GetSelectedUsersNameDisplay(_objUser.UserName, true);
                    }
                }
                else if (dXTabControl1.SelectedIndex.Equals(1))
                {
                    Ingress.reports.popup.wUser _objUser = new reports.popup.wUser(dtVipUsers, txtEmpNoVip.Text.Trim(), isVIPAllUsers, true, true, false);
                    if (_objUser.ShowDialog() == true)
                    {
                        isVIPAllUsers = _objUser.AllSelected;
                        dtVipUsers = _objUser.UserInfo;
                        txtEmpNoVip.Text = AppLib.Data.Function.GetSelectedUsersNameDisplay(_objUser.UserName, true);
                    }
                }
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPayrollSA", "Env_EmpNo_Click", ex.ToString()); }
        }

        /// <summary>
        /// Nothing is saved unless the user confirms with Yes. Any exception from SaveConfiguration
        /// is logged here only if SaveConfiguration itself lets it through.
        /// </summary>
        void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Are you sure want to save this configuration?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                    return;

                SaveConfiguration();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPayrollSA", "Btn_Save_Click", ex.ToString()); }
        }

        /// <summary>
        /// Validation covers three things: the active tab has at least one template, and the end
        /// date is not before the start date. These early returns happen before the wait cursor is
        /// set and before the inputs are disabled, so there is nothing to undo. If the selected
        /// index is neither 0 nor 1, both dates stay at DateTime's default and validation passes.
        /// </summary>
        void Btn_Export_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            DateTime startDate = new DateTime();
            DateTime endDate = new DateTime();
            bool flgDelete = false;
            try
            {
                #region Validate
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    if (!isPastelActive)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No payroll template."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    startDate = datStartPastel.DateTime;
                    endDate = datEndPastel.DateTime;
                }
                else if (dXTabControl1.SelectedIndex.Equals(1))
                {
                    if (!isVIPActive)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No payroll template."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    startDate = datStartVip.DateTime;
                    endDate = datEndVip.DateTime;
                }
                if (endDate < startDate)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Start Date must be less than or equal to End Date."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                #endregion

                // The inputs stay disabled while ExportToFile runs on the UI thread. The cursor
                // and the controls are restored after the try/catch, so this runs after a failed
                // export, a logged exception or a missing path alike.
                this.Cursor = System.Windows.Input.Cursors.Wait;
                frozen_control(false);

                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    // EditValue is the template fID set by LoadTemplateCheck; the Pastel info
                    // object is built from that template row and the current pickers.
                    ObjExportPastelPayroll obj = GetInfoPastelPayroll(cboTemplatePastel.EditValue.ToString());
                    // An empty path means GetInfoPastelPayroll found no template row, or failed
                    // before reading fPath.
                    if (string.IsNullOrEmpty(obj.Path))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please configure Pastel payroll template!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        // The assignment keeps the export result in flgDelete, which decides below
                        // whether the window closes.
                        if (flgDelete = PastelPayroll.ExportToFile(obj))
                        {
                            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Export successful. Do you want to open it?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information) == System.Windows.MessageBoxResult.Yes)
                            {
                                // Opens the exported file with whatever program the system
                                // associates with it.
                                System.Diagnostics.Process.Start(obj.Path);
                            }
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Export is not success!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
                else if (dXTabControl1.SelectedIndex.Equals(1))
                {
                    // Same flow as the Pastel branch, using the VIP template row and the VIP date
                    // pickers.
                    ObjExportVIPPayroll obj = GetInfoVipPayroll(cboTemplateVip.EditValue.ToString());
                    if (string.IsNullOrEmpty(obj.Path))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please configure VIP payroll template!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        if (flgDelete = VIPPayroll.ExportToFile(obj))
                        {
                            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Export successful. Do you want to open it?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information) == System.Windows.MessageBoxResult.Yes)
                            {
                                System.Diagnostics.Process.Start(obj.Path);
                            }
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Export is not success!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }

                // The window closes only after a successful export, whether or not the user chose
                // to open the file.
                if (flgDelete)
                {
                    base.Close();
                }
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPayrollSA", "Btn_Export_Click", ex.ToString()); }

            this.Cursor = System.Windows.Input.Cursors.Arrow;
            frozen_control(UserPrivilege.Attendance.ExportPayroll_Edit);
        }

        void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// The selected tab maps to winTemplate type 2 for Pastel and 3 for VIP. Whenever
        /// DefaultPayroll is above zero, type 2 is used whichever tab is shown.
        /// </summary>
        void Btn_Configure_Click(object sender, RoutedEventArgs e)
        {
            int type = 0;
            if (dXTabControl1.SelectedIndex.Equals(0)) { type = 2; }
            else if (dXTabControl1.SelectedIndex.Equals(1)) { type = 3; }
            if (SystemSettings.DefaultPayroll > 0) { type = 2; }
            winTemplate _objWin = new winTemplate(type);
            // Removing the handler before adding it keeps BtnCloseConfig_Click from being attached
            // twice to the same button.
            _objWin.btnClose.Click -= BtnCloseConfig_Click; _objWin.btnClose.Click += BtnCloseConfig_Click;
            _objWin.ShowDialog();
        }

        /// <summary>
        /// Reloads the tab visibility, templates, dates and saved user selection after the template
        /// window is closed with its Close button. Active flags and combo items then reflect any
        /// templates changed there.
        /// </summary>
        void BtnCloseConfig_Click(object sender, RoutedEventArgs e)
        {
            Load_Default();
        }

        /// <summary>
        /// Replaces the tab's user selection with the fUserID list stored on the newly chosen
        /// template. When both tabs are shown (DefaultPayroll 0), the selected tab decides which
        /// template is read. Otherwise DefaultPayroll decides, and codes other than 10 and 11 do
        /// nothing.
        /// </summary>
        void TemplateSelectedChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SystemSettings.DefaultPayroll == 0)
                {
                    switch (dXTabControl1.SelectedIndex)
                    {
                        case 0:
                            using (DataTable _dataTable = PastelPayroll.GetByTemplateId(cboTemplatePastel.EditValue.ToString()))
                            {
                                LoadInfoEmployee(_dataTable, ref dtPastelUsers, ref isPastelAllUsers, txtEmpNoPastel);
                            }
                            break;
                        case 1:
                            using (DataTable _dataTable = VIPPayroll.GetByTemplateId(cboTemplateVip.EditValue.ToString()))
                            {
                                LoadInfoEmployee(_dataTable, ref dtVipUsers, ref isVIPAllUsers, txtEmpNoVip);
                            }
                            break;
                    }
                }
                else
                {
                    switch (SystemSettings.DefaultPayroll)
                    {
                        case 10:
                            using (DataTable _dataTable = PastelPayroll.GetByTemplateId(cboTemplatePastel.EditValue.ToString()))
                            {
                                LoadInfoEmployee(_dataTable, ref dtPastelUsers, ref isPastelAllUsers, txtEmpNoPastel);
                            }
                            break;
                        case 11:
                            using (DataTable _dataTable = VIPPayroll.GetByTemplateId(cboTemplateVip.EditValue.ToString()))
                            {
                                LoadInfoEmployee(_dataTable, ref dtVipUsers, ref isVIPAllUsers, txtEmpNoVip);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPayrollSA", "TemplateSelectedChanged", ex.ToString()); }
        }
        #endregion

        #region " EXPORT "
        /// <summary>
        /// Both the export settings (dates, users, template index) and the chosen template's
        /// fUserID column are written, in that order. The success message appears after either tab
        /// branch completes, and also when neither tab index matches. An exception in either write
        /// is logged and the message is skipped.
        /// </summary>
        void SaveConfiguration()
        {
            DateTime startDate = DateTime.Now;
            DateTime endDate = DateTime.Now;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    startDate = datStartPastel.DateTime;
                    endDate = datEndPastel.DateTime;
                    if (endDate < startDate)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Start Date must be less than or equal to End Date."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    SavePayroll(nameof(PayrollTemplateType.PastelPayroll), datStartPastel, datEndPastel, cboTemplatePastel);
                    PastelPayroll.UpdateSingleRecord(cboTemplatePastel.EditValue.ToString(), "fUserID", GetUserSelected());
                }
                else if (dXTabControl1.SelectedIndex.Equals(1))
                {
                    startDate = datStartVip.DateTime;
                    endDate = datEndVip.DateTime;
                    if (endDate < startDate)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Start Date must be less than or equal to End Date."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    SavePayroll(nameof(PayrollTemplateType.VipPayroll), datStartVip, datEndVip, cboTemplateVip);
                    VIPPayroll.UpdateSingleRecord(cboTemplateVip.EditValue.ToString(), "fUserID", GetUserSelected());
                }
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Saved successfully!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPayrollSA", "SaveConfiguration", ex.ToString()); }
        }

        /// <summary>
        /// Builds the same ",start,end:users" string that LoadEmployeeSelected parses, with dates
        /// formatted as yyyy-MM-dd, and stores it alongside the combo's position index.
        /// </summary>
        void SavePayroll(string type, FarsiDateControl datStart, FarsiDateControl datEnd, DevExpress.Xpf.Editors.ComboBoxEdit cbo)
        {
            try
            {
                string filter = "," + datStart.DateTime.ToString("yyyy-MM-dd") + "," + datEnd.DateTime.ToString("yyyy-MM-dd") + ":" + GetUserSelected();
                string template = cbo.SelectedIndex.ToString();
                List<string> col = new List<string>();
                List<string> val = new List<string>();
                col.Add("fFilter"); col.Add("fTemplateSelected");
                val.Add(filter); val.Add(template);
                clsSQL.Export_Settings_UpdateMultiRecord(type, col, val);
            }
            catch { throw; }
        }

        /// <summary>
        /// Picks the user list of the active tab; for any other index, or if an exception occurs,
        /// it returns an empty string.
        /// </summary>
        string GetUserSelected()
        {
            string LstEmpNo = string.Empty;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    LstEmpNo = GetUserIsSelected(txtEmpNoPastel, dtPastelUsers);
                }
                else if (dXTabControl1.SelectedIndex.Equals(1))
                {
                    LstEmpNo = GetUserIsSelected(txtEmpNoVip, dtVipUsers);
                }
            }
            catch { }

            return LstEmpNo;
        }

        /// <summary>
        /// The "All" state is taken from the displayed text, not from the all-users flag. Otherwise
        /// each fUserID is quoted and joined with commas and the trailing comma is removed. For
        /// example, IDs 5 and 7 give "'5','7'".
        /// </summary>
        string GetUserIsSelected(TextBox txt, DataTable dt)
        {
            string LstEmpNo = string.Empty;
            if (txt.Text != clsFuncs.PopulateMultilangual("All"))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    LstEmpNo = LstEmpNo + "'" + dr["fUserID"].ToString() + "',";
                }
                LstEmpNo = LstEmpNo.Remove(LstEmpNo.Length - 1);
            }
            else
            {
                LstEmpNo = Other.Report_Default_EmpNoAll;
            }

            return LstEmpNo;
        }

        /// <summary>
        /// Rebuilds the user table from a template row's fUserID. When the row holds a real list,
        /// the matching users are fetched, the flag is cleared and the text box shows their names
        /// through GetSelectedUsersNameDisplay. An unmatched list shows "None" with the flag set,
        /// and the marker or an empty value shows "All". If dt has no rows, the user table is
        /// emptied but the text box and flag are left unchanged.
        /// </summary>
        void LoadInfoEmployee(DataTable dt, ref DataTable dtUserList, ref bool isAllUsers, TextBox txtEmp)
        {
            dtUserList = new DataTable();
            dtUserList.Columns.Add("fUserID");
            dtUserList.Columns.Add("fEnrollNumber");
            dtUserList.Columns.Add("fName");
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["fUserID"].ToString() != Other.Report_Default_EmpNoAll && dt.Rows[0]["fUserID"].ToString() != "")
                {
                    DataRow _drNewRow;
                    List<string> _lstUsers = new List<string>();
                    using (DataTable _dtUserList = clsSQL.User_GetTransferList_New(dt.Rows[0]["fUserID"].ToString()))
                    {
                        if (_dtUserList != null && _dtUserList.Rows.Count > 0)
                        {
                            foreach (DataRow dr in _dtUserList.Rows)
                            {
                                _drNewRow = dtUserList.NewRow();
                                _drNewRow["fUserID"] = dr["fUserID"];
                                _drNewRow["fEnrollNumber"] = dr["fEnrollNumber"];
                                _drNewRow["fName"] = dr["fName"];
                                dtUserList.Rows.Add(_drNewRow);
                                _lstUsers.Add(dr["fEnrollNumber"].ToString());
                            }
                            txtEmp.Text = AppLib.Data.Function.GetSelectedUsersNameDisplay(_lstUsers, true);
                            isAllUsers = false;
                        }
                        else
                        {
                            txtEmp.Text = clsFuncs.PopulateMultilangual("None");
                            isAllUsers = true;
                        }
                    }
                }
                else
                {
                    txtEmp.Text = clsFuncs.PopulateMultilangual("All");
                    isAllUsers = true;
                }
            }
        }

        /// <summary>
        /// Works like LoadInfoEmployee but takes the user list string directly, and the text box
        /// shows enrollment numbers joined by ", ". For 101 and 102 the loop builds "101, 102, "
        /// and the last two characters are removed, giving "101, 102". Any exception leaves the
        /// table empty and the text and flag as they were.
        /// </summary>
        void GetUserPayrollPastel(string strUsers, ref DataTable dtUserList, TextBox txtEmp, ref bool isAllUsers)
        {
            dtUserList = new DataTable();
            dtUserList.Columns.Add("fUserID");
            dtUserList.Columns.Add("fEnrollNumber");
            dtUserList.Columns.Add("fName");
            try
            {
                if (strUsers != Other.Report_Default_EmpNoAll && strUsers != "")
                {
                    DataRow _drNewRow;
                    string _strMultiInfo = string.Empty;
                    using (DataTable _dtUserList = clsSQL.User_GetTransferList_New(strUsers))
                    {
                        if (_dtUserList != null && _dtUserList.Rows.Count > 0)
                        {
                            foreach (DataRow dr in _dtUserList.Rows)
                            {
                                _drNewRow = dtUserList.NewRow();
                                _drNewRow["fUserID"] = dr["fUserID"];
                                _drNewRow["fEnrollNumber"] = dr["fEnrollNumber"];
                                _drNewRow["fName"] = dr["fName"];
                                dtUserList.Rows.Add(_drNewRow);
                                _strMultiInfo = _strMultiInfo + dr["fEnrollNumber"].ToString() + ", ";
                            }
                            _strMultiInfo = (_strMultiInfo != string.Empty) ? _strMultiInfo.Remove(_strMultiInfo.Length - 2) : _strMultiInfo;
                            txtEmp.Text = _strMultiInfo;
                            isAllUsers = false;
                        }
                        else
                        {
                            txtEmp.Text = clsFuncs.PopulateMultilangual("None");
                            isAllUsers = true;
                        }
                    }
                }
                else
                {
                    txtEmp.Text = clsFuncs.PopulateMultilangual("All");
                    isAllUsers = true;
                }
            }
            catch { }
        }
        #endregion

        #region " GET PAYROLL PASTEL "
        /// <summary>
        /// TemplateId and the all-users flag are set before the lookup, so they are present even
        /// when the template row is missing. In that case Path stays unset, which Btn_Export_Click
        /// treats as an unconfigured template. Exceptions are swallowed and the partly filled
        /// object is returned.
        /// </summary>
        ObjExportPastelPayroll GetInfoPastelPayroll(string templateId)
        {
            ObjExportPastelPayroll obj = new ObjExportPastelPayroll()
                                            {
                                                TemplateId = clsCommon.ToInt(templateId),
                                                IsAllUsersSelected = isPastelAllUsers
                                            };
            
            try
            {
                // Reads the active tab's user list. The export handler only calls this from the
                // Pastel tab, so the Pastel users are used.
                obj.UsersSelected = GetUserSelected();
                using (DataTable dt = PastelPayroll.GetByTemplateId(templateId))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        obj.StartDate = datStartPastel.DateTime;
                        obj.EndDate = datEndPastel.DateTime;
                        obj.Path = dt.Rows[0]["fPath"].ToString();
                        obj.IdType = clsCommon.ToInt(dt.Rows[0]["fIDType"]);
                        obj.HourFormat = clsCommon.ToInt(dt.Rows[0]["fHourFormat"]);
                        //Weekday
                        obj.WDayWork = dt.Rows[0]["fWDayWork"].ToString();
                        obj.WDayOvertime = dt.Rows[0]["fWDayOvertime"].ToString();
                        obj.WDayDiffOT = dt.Rows[0]["fWDayDiffOT"].ToString();
                        //Rest
                        obj.RDayWork = dt.Rows[0]["fRDayWork"].ToString();
                        obj.RDayOvertime = dt.Rows[0]["fRDayOvertime"].ToString();
                        obj.RDayDiffOT = dt.Rows[0]["fRDayDiffOT"].ToString();
                        //Off Days
                        obj.ODayWork = dt.Rows[0]["fODayWork"].ToString();
                        obj.ODayOvertime = dt.Rows[0]["fODayOvertime"].ToString();
                        obj.ODayDiffOT = dt.Rows[0]["fODayDiffOT"].ToString();
                        //Holidays
                        obj.HDayWork = dt.Rows[0]["fHDayWork"].ToString();
                        obj.HDayOvertime = dt.Rows[0]["fHDayOvertime"].ToString();
                        obj.HDayDiffOT = dt.Rows[0]["fHDayDiffOT"].ToString();
                    }
                }
            }
            catch { }

            return obj;
        }
        #endregion

        #region " GET PAYROLL VIP "
        /// <summary>
        /// Mirrors GetInfoPastelPayroll for the VIP template, adding the company code and four
        /// on/off options in place of the per-day-type fields.
        /// </summary>
        ObjExportVIPPayroll GetInfoVipPayroll(string templateId)
        {
            ObjExportVIPPayroll obj = new ObjExportVIPPayroll()
                                            {
                                                TemplateId = clsCommon.ToInt(templateId),
                                                IsAllUsersSelected = isVIPAllUsers
                                            };
            
            try
            {
                obj.UsersSelected = GetUserSelected();
                using (DataTable dt = VIPPayroll.GetByTemplateId(templateId))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        obj.StartDate = datStartVip.DateTime;
                        obj.EndDate = datEndVip.DateTime;
                        obj.Path = dt.Rows[0]["fPath"].ToString();
                        obj.IdType = clsCommon.ToInt(dt.Rows[0]["fIDType"]);
                        obj.CompanyCode = dt.Rows[0]["fCompanyCode"].ToString();

                        // Only the text "1" turns an option on; any other value, including empty,
                        // leaves it off.
                        obj.AllowOvertime = dt.Rows[0]["fIsOvertime"].ToString() == "1" ? true : false;
                        obj.AllowRestday = dt.Rows[0]["fIsRestday"].ToString() == "1" ? true : false;
                        obj.AllowOffday = dt.Rows[0]["fIsOffday"].ToString() == "1" ? true : false;
                        obj.AllowHoliday = dt.Rows[0]["fIsHolidays"].ToString() == "1" ? true : false;
                    }
                }
            }
            catch { }

            return obj;
        }
        #endregion
    }
}

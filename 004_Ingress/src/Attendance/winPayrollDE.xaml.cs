/*
 * Keeps the settings of a payroll text export (date range, employee selection, template position)
 * in a stored settings record under the purpose "Payroll DE", and builds the export file from
 * attendance data. On opening, the window localizes its captions, sets the date pickers to the
 * current month and fills the template combo. LoadEmployees then replaces the dates, the employee
 * text and the combo position with the stored DateRange and DayType fields, or creates a default
 * record when none exists. Saving writes those same two fields back in the colon-separated layout
 * that LoadEmployees splits, so the two methods must change together. tblUserInfo and
 * blnAllSelected are shared by the stored settings, the employee popup and the export.
 * SaveEmployeeList first loads the chosen template's file path and header values into fields, then
 * builds one header row and one row per attendance record and passes both tables to SaveFile.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Attendance
{
    public partial class winPayrollDE : DevExpress.Xpf.Core.DXWindow
    {
        private System.Collections.Generic.List<AppLib.model.SelectionDate> listDates = new System.Collections.Generic.List<AppLib.model.SelectionDate>();
        private System.Collections.Generic.List<AppLib.model.DayType> listDayType;
        /// <summary>
        /// Selected employees with UserInfoID, EmployeeCode and Name columns; built by
        /// LoadEmployees from the stored setting, replaced by the employee popup, and read by
        /// ConvertUserListToString and SaveEmployeeList.
        /// </summary>
        private System.Data.DataTable tblUserInfo;
        /// <summary>
        /// True when every employee counts as selected; SaveEmployeeList then takes ids from the
        /// full user list instead of tblUserInfo.
        /// </summary>
        private bool blnAllSelected = true;

        /// <summary>
        /// Filled by LoadPayrollTemplate from the chosen template row. SaveEmployeeList stops with
        /// a message while the path is empty, and the two id fields go into the header row built by
        /// transferdata_ONA. A template lookup with no row leaves earlier values in place.
        /// </summary>
        private string filePath_PayrollDE = string.Empty;
        private string ArbnehmerId_PayrollDE = string.Empty;
        private string ZahlungID_PayrollDE = string.Empty;

        /// <summary>
        /// Order matters: InitializeComponentVariables loads stored settings into the captioned
        /// controls, and UserPrivilegeAccessiblity then locks the inputs if the user lacks edit
        /// rights for the export.
        /// </summary>
        public winPayrollDE()
        {
            InitializeComponent();
            DataContext = MainWindow.objMainWindow;

            LocalizeComponent();            // applying multilangual
            InitializeComponentVariables(); // initiallize default values
            UserPrivilegeAccessiblity(AppLib.IngressLib.UserPrivilege.Attendance.ExportPayroll_Edit);

            // Saving is gated by the template configuration right, which is separate from the
            // export edit right that governs the input controls.
            btnSave.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.TemplateConfiguration_Payroll_Edit;
        }
      

        #region Local Functions
        private void LocalizeComponent()
        {
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsXMLIni.MultiLangualWord.GetValue("PayrollDE"));
         
            btnSave.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsXMLIni.MultiLangualWord.GetValue("PayrollPE"));
            btnExport.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsXMLIni.MultiLangualWord.GetValue("PayrollLE"));
            btnClose.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsXMLIni.MultiLangualWord.GetValue("Close"));
            dXTabItem1.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsXMLIni.MultiLangualWord.GetValue("PayrollDE"));
            tblTemplateDatev.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsXMLIni.MultiLangualWord.GetValue("ExportShiftTemplate"));
            tblEmpNoDatev.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsXMLIni.MultiLangualWord.GetValue("EmpNo"));
            tblDateDatev.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsXMLIni.MultiLangualWord.GetValue("Date"));
            tblDatevYear.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsXMLIni.MultiLangualWord.GetValue("Year"));
            tblDatevMonth.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsXMLIni.MultiLangualWord.GetValue("Month"));
            btnConfigureDatev.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsXMLIni.MultiLangualWord.GetValue("ConfigureTemplate"));
            // Export, save and GetEmployeeNo only act when the first tab is selected, so it is
            // forced here.
            dXTabControl1.SelectedIndex = 0;

        }
        private void InitializeComponentVariables()
        {
            try
            {
                // These month defaults stay only when no stored range exists; LoadExportSettings
                // overwrites them when there is one.
                datStartDatev.DisplayDate_FirstDayOfMonth();
                datEndDatev.DisplayDate_LastDayOfMonth();

                LoadExportSettings();
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the window still opens with whatever
                // values were set before the error.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "porExportPayroll", "InitializeComponentVariables", ex.ToString());
            }
        }
        private void LoadExportSettings()
        {
            try
            {
                // The combo must be filled before LoadEmployees, which sets its SelectedIndex from
                // the stored setting.
                LoadDayTypeTemplate("Payroll DE", "Template", cboTemplateDatev);
                LoadEmployees("Payroll DE", ref tblUserInfo, txtEmpNoDatev, ref blnAllSelected, cboTemplateDatev, datStartDatev, datEndDatev);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "porExportPayroll", "LoadExportSettings", ex.ToString());
            }
        }

        private void UserPrivilegeAccessiblity(bool isAccessible)
        {
            try
            {
                txtEmpNoDatev.IsEnabled = isAccessible;
                btnEmpNoDatev.IsEnabled = isAccessible;
                datStartDatev.IsEnabled = isAccessible;
                datEndDatev.IsEnabled = isAccessible;
                // The template button follows its own view right and ignores isAccessible, so it
                // stays enabled while btnExport_Click disables the other inputs.
                btnConfigureDatev.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.TemplateConfiguration_View;
            }
            catch { }
        }

        /// <summary>
        /// Adds one item per row of the template query. The text comes from DayTypeList and the
        /// value from DayTypeShortForm, which LoadPayrollTemplate later reads back through
        /// EditValue as an integer template id.
        /// </summary>
        private void LoadDayTypeTemplate(string prupose, string isTemp, DevExpress.Xpf.Editors.ComboBoxEdit comboBox)
        {
            List<AppLib.model.DayType> items = new List<AppLib.model.DayType>();

            using (System.Data.DataTable dtSource = AppLib.lib.clsSQL.ExportAttn_GetTemplate_Check(prupose, isTemp))
            {
                foreach (System.Data.DataRow o in dtSource.Rows)
                {
                    items.Add(new AppLib.model.DayType()
                    {
                        fDayType = o["DayTypeList"].ToString(),
                        sDayType = o["DayTypeShortForm"].ToString()
                    });
                }
            }
            comboBox.ItemsSource = items;
            comboBox.DisplayMember = "fDayType";
            comboBox.ValueMember = "sDayType";
        }

        /// <summary>
        /// Rebuilds tblMachineUser from scratch, then restores the date range, employee text,
        /// all-selected flag and combo position from the first stored settings row for purpose.
        /// When no record exists, it creates one with default formats and selects all employees and
        /// the first combo item. If a record exists but the query returns no rows, the controls
        /// keep their current values.
        /// </summary>
        private void LoadEmployees(string purpose, ref System.Data.DataTable tblMachineUser, TextBox txtBox, ref bool isAllUser, DevExpress.Xpf.Editors.ComboBoxEdit comboBox, FarsiDateControl drFeiertagStart, FarsiDateControl drFeiertagEnd)
        {
            tblMachineUser = new System.Data.DataTable();

            tblMachineUser.Columns.Add("UserInfoID", typeof(string));
            tblMachineUser.Columns.Add("EmployeeCode", typeof(string));
            tblMachineUser.Columns.Add("Name", typeof(string));

            if (AppLib.lib.clsSQL.Export_Settings_CheckExisted(purpose))
            {
                using (System.Data.DataTable dt = AppLib.lib.clsSQL.Export_Settings_Get(purpose))
                {
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        // DateRange is split on ':'. In the layout SaveExportSetting writes, items 2
                        // and 3 hold the start and end dates, and the last part is the employee list
                        // that is passed to User_GetTransferList_New.
                        string[] array = dt.Rows[0]["DateRange"].ToString().Split(':');
                        // With the layout SaveExportSetting writes, e.g. hh:mm:S,:E:'12','15', the
                        // parts are "hh", "mm", "S,", "E" and "'12','15'", so dates becomes "hh",
                        // "S" and "E", and dates[1] and dates[2] give the start and end.
                        string[] dates = (array.Length > 3) ? new string[] { array[0], array[2].TrimEnd(','), array[3] } : array[0].Split(',');
                        System.DateTime now = System.DateTime.Now;
                        System.DateTime firstDayOfMonth = new System.DateTime(now.Year, now.Month, 1);
                        // Adding one month to the first day and stepping back a day gives the last
                        // day of the month, whatever its length, e.g. day 30 for a 30-day month.
                        System.DateTime lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1);
                        string tempFrom = firstDayOfMonth.ToString();
                        string tempTo = lastDayOfMonth.ToString();

                        // An empty first part means no stored range, so the current month is shown
                        // instead of parsed dates.
                        if (array[0] == string.Empty)
                        {
                            drFeiertagStart.DisplayDate(AppLib.lib.clsCommon.ToDateTime(tempFrom));
                            drFeiertagEnd.DisplayDate(AppLib.lib.clsCommon.ToDateTime(tempTo));
                        }
                        else
                        {
                            drFeiertagStart.DisplayDate(AppLib.lib.clsCommon.ToDateTime(dates[1]));
                            drFeiertagEnd.DisplayDate(AppLib.lib.clsCommon.ToDateTime(dates[2]));
                        }

                        // The last part holds the stored employee id list; an empty part means all
                        // employees.
                        if (array[array.Length - 1] != "")
                        {
                            System.Data.DataRow dr;

                            string tempUser = string.Empty;
                            using (System.Data.DataTable user = AppLib.lib.clsSQL.User_GetTransferList_New(array[array.Length - 1]))
                            {
                                if (user != null && user.Rows.Count > 0)
                                {
                                    foreach (System.Data.DataRow dr2 in user.Rows)
                                    {
                                        dr = tblMachineUser.NewRow();
                                        dr["UserInfoID"] = dr2["User_Id"];
                                        dr["EmployeeCode"] = dr2["ProximityCode"];
                                        dr["Name"] = dr2["Name"];
                                        tblMachineUser.Rows.Add(dr);
                                        // The text box shows Employee_Id values, while the table
                                        // keeps ProximityCode as EmployeeCode. For example, ids E1
                                        // and E2 give "E1, E2, ", and the next line drops the
                                        // trailing comma and space to leave "E1, E2".
                                        tempUser = tempUser + dr2["Employee_Id"].ToString() + ", ";
                                    }
                                    tempUser = (tempUser != string.Empty) ? tempUser.Remove(tempUser.Length - 2) : tempUser;
                                    txtBox.Text = tempUser;
                                    isAllUser = false;
                                }
                                else
                                {
                                    // A stored list that matches no users falls back to treating
                                    // everyone as selected, under a different caption.
                                    txtBox.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Keine Auswahl");
                                    isAllUser = true;
                                }
                            }
                        }
                        else
                        {
                            txtBox.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Alle Mitarbeiter");
                            isAllUser = true;
                        }
                        // DayType holds the combo position that SaveExportSetting stored, not a
                        // template id, so reordering the template rows shifts the restored
                        // selection.
                        comboBox.SelectedIndex = AppLib.lib.clsCommon.ToInt(dt.Rows[0]["DayType"]);
                    }
                }
            }
            else
            {
                AppLib.lib.clsSQL.Export_Settings_Create(purpose, "HH:mm", "dd.MM.yyyy");
                txtBox.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Alle Mitarbeiter");
                isAllUser = true;
                comboBox.SelectedIndex = 0;
            }

        }

        #endregion

        #region Event Functions
        /// <summary>
        /// Opens the employee picker seeded with the current table, text and all-selected flag.
        /// Only an OK result replaces them, and the text then becomes the picked names joined by ",
        /// "; cancelling keeps the previous selection.
        /// </summary>
        private void btnEmpNo_Click(object sender, RoutedEventArgs e)
        {
            // Each handler returns at once while MainWindow reports a server configuration change.
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                Ingress.reports.popup.wUser ssUser = new Ingress.reports.popup.wUser(
                    tblUserInfo,
                    txtEmpNoDatev.Text.Trim(),
                    blnAllSelected,
                    true,
                    true,
                    false
                 );
                if (ssUser.ShowDialog() == true)
                {
                    blnAllSelected = ssUser.AllSelected;
                    tblUserInfo = ssUser.UserInfo;
                    txtEmpNoDatev.Text = string.Join(", ", ssUser.UserName);
                }
            }

            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winExportAttn", "cmdUsers_Click", ex.ToString());
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // Answering No leaves the stored settings untouched.
                if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Wollen Sie diese Einstellungen speichern?"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
                SaveSettings();
            }

            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winExportAttn", "cmdSave_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Checks the chosen range, then shows the wait cursor and disables the inputs. The two
        /// lines after the try restore the cursor and the privilege-based enablement, both after a
        /// completed run and after a logged exception.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            // Both start at DateTime.MinValue and are read from the pickers only on the first tab.
            System.DateTime dtFrom = new System.DateTime();
            System.DateTime dtTo = new System.DateTime();
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    dtFrom = datStartDatev.DateTime;
                    dtTo = datEndDatev.DateTime;
                }

                // An end date before the start stops here; equal dates pass.
                if (dtTo < dtFrom)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Enddatum muss heute oder später sein."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                this.Cursor = System.Windows.Input.Cursors.Wait;
                UserPrivilegeAccessiblity(false);
            }

            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "porExportPayroll", "cmdRun_Click", ex.ToString());
            }

            this.Cursor = System.Windows.Input.Cursors.Arrow;
            UserPrivilegeAccessiblity(AppLib.IngressLib.UserPrivilege.Attendance.ExportPayroll_Edit);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the template dialog with purpose 2 for the first tab and 0 otherwise.
        /// </summary>
        private void CalcTemplate_Click(object sender, RoutedEventArgs e)
        {
            int purpose = 0;

            if (dXTabControl1.SelectedIndex.Equals(0))
            {
                purpose = 2;
            }

            winTemplate dlg = new winTemplate(purpose);
            // Removing the handler before adding it keeps the reload from being attached twice to
            // the same button.
            dlg.btnClose.Click -= new RoutedEventHandler(CalcTemplate_Click_Completed);
            dlg.btnClose.Click += new RoutedEventHandler(CalcTemplate_Click_Completed);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Runs when the dialog's close button is clicked and reloads the template list and stored
        /// settings, so edits made in the dialog show in the combo.
        /// </summary>
        private void CalcTemplate_Click_Completed(object sender, RoutedEventArgs e)
        {
            InitializeComponentVariables();
        }

        #endregion

        #region Save and Finish Functions
        /// <summary>
        /// Validates and stores the current range, employee selection and template position. An end
        /// date before the start shows a message and stores nothing. The confirmation message also
        /// appears when another tab is selected, although nothing is stored then.
        /// </summary>
        private void SaveSettings()
        {
            System.DateTime dtFrom = System.DateTime.Now;
            System.DateTime dtTo = System.DateTime.Now;

            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    dtFrom = datStartDatev.DateTime;
                    dtTo = datEndDatev.DateTime;

                    if (dtTo < dtFrom)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Enddatum muss heute oder später sein."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    SaveExportSetting("Payroll DE", datStartDatev, datEndDatev, cboTemplateDatev);
                }

                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Einstellungen gespeichert."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }

            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "porExportPayroll", "SaveSettings", ex.ToString());
            }
        }

        /// <summary>
        /// Writes DateRange as the hh:mm prefix, start date, a comma, end date and the employee
        /// list, joined by colons, which LoadEmployees splits back. DayType receives the combo's
        /// SelectedIndex as text. Exceptions are rethrown to SaveSettings, which logs them.
        /// </summary>
        private void SaveExportSetting(string purpose, FarsiDateControl drStart, FarsiDateControl drEnd, DevExpress.Xpf.Editors.ComboBoxEdit comboBox)
        {
            string strDate = string.Empty;
            try
            {
                // Dates are written with no leading zeros in month and day.
                strDate = ("hh:mm" + ":") + drStart.DateTime.ToString("yyyy/M/d") + ("," + ":") + drEnd.DateTime.ToString("yyyy/M/d");

                string userInfo = strDate + (":") + GetEmployeeNo();

                string tempMode = comboBox.SelectedIndex.ToString();

                System.Collections.Generic.List<string> fieldList = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> dataList = new System.Collections.Generic.List<string>();

                fieldList.Add("DateRange");
                fieldList.Add("DayType");

                dataList.Add(userInfo);
                dataList.Add(tempMode);

                AppLib.lib.clsSQL.Export_Settings_UpdateMultiRecord(purpose, fieldList, dataList);
            }

            catch { throw; }
        }

        /// <summary>
        /// Returns the quoted id list for the first tab, and an empty string for any other tab or
        /// when the conversion throws.
        /// </summary>
        private string GetEmployeeNo()
        {
            string str = string.Empty;
            try
            {
                if (dXTabControl1.SelectedIndex.Equals(0))
                {
                    str = ConvertUserListToString(txtEmpNoDatev, tblUserInfo);
                }
            }

            catch { }

            return str;
        }

        /// <summary>
        /// Compares the text box against the localized all-employees caption. A match gives '0';
        /// otherwise each UserInfoID is quoted and comma-joined, e.g. rows 12 and 15 give '12','15'
        /// once the last comma is removed.
        /// </summary>
        private string ConvertUserListToString(TextBox txtBox, System.Data.DataTable tblMachineUser)
        {
            string tempUser = string.Empty;

            if (txtBox.Text != AppLib.lib.clsFuncs.PopulateMultilangual("Alle Mitarbeiter"))
            {
                foreach (System.Data.DataRow dr2 in tblMachineUser.Rows)
                {
                    tempUser = tempUser + ("'") + dr2["UserInfoID"].ToString() + ("'") + (",");
                }
                tempUser = tempUser.Remove(tempUser.Length - 1);
            }

            else tempUser = ("'0'");

            return tempUser;
        }

        /// <summary>
        /// Header table; SaveFile writes its rows first, with fields in column order.
        /// </summary>
        private System.Data.DataTable CreateDataTablePayrollDE()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("PersNr", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Data", typeof(string));
            return dt;
        }

        /// <summary>
        /// Body table; SaveFile writes columns by index, so this column order is the field order in
        /// each output line.
        /// </summary>
        private System.Data.DataTable CreateDataTableBody_ZLA()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("Tag", typeof(string));
            dt.Columns.Add("Stunden", typeof(string));
            dt.Columns.Add("Zeitart", typeof(string));
            dt.Columns.Add("Halbtag", typeof(string));
            return dt;
        }

        /// <summary>
        /// Builds and writes the export for the range. Returns false when no template exists or the
        /// chosen template has no file path, and true otherwise, including when no attendance rows
        /// were found.
        /// </summary>
        private bool SaveEmployeeList(System.DateTime dtFrom, System.DateTime dtTo)
        {
            System.Data.DataTable tblUsers = AppLib.Data.Function.User_GetAllUserInfo();
            System.Data.DataTable tblBuild_ZLA = CreateDataTableBody_ZLA();
            System.Data.DataTable tblBuild_ONA = CreateDataTablePayrollDE();
            System.Data.DataTable tblScheHour = AppLib.Data.Function.ExportAttn_ScheduleWeekday_Get();

            string strAbsent = string.Empty;
            string[] absT;

            using (System.Data.DataTable tblPayrollDE = AppLib.Data.Function.ExportAttn_DatevPayroll_Get())
            {
                // Checks that any template exists at all before the chosen one is loaded.
                if (tblPayrollDE.Rows.Count == 0)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Keine Vorlage wurde eingerichtet."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
            }

            // Require file to save on 
            LoadPayrollTemplate();

            // Proceed to work        
            if (string.IsNullOrEmpty(filePath_PayrollDE) || filePath_PayrollDE == "")
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Kein Ziel angegeben."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            else
            {
                List<string> selectedIds = new List<string>();
                // Ids come from all users when blnAllSelected is set, and otherwise from the
                // stored or picked selection.
                foreach (System.Data.DataRow drUser in (blnAllSelected ? tblUsers : tblUserInfo).Rows)
                {
                    selectedIds.Add(drUser["UserInfoID"].ToString());
                }
                // The comma-joined ids feed the attendance query, and the split copy drives one
                // pass per employee, e.g. 12 and 15 give "12,15" and two passes.
                strAbsent = string.Join(",", selectedIds);
                absT = strAbsent.Split(',');

                if (!string.IsNullOrEmpty(strAbsent))
                {
                    // One query fetches attendance for all ids; each pass then filters it by
                    // UserInfoID.
                    using (System.Data.DataTable tblAttnDE = AppLib.lib.clsSQL.Attn_Sheet_Get(strAbsent, dtFrom, dtTo))
                    {
                        foreach (string sTemp in absT)
                        {
                            string temp = sTemp;

                            System.Data.DataRow[] temp1 = tblUsers.Select("UserInfoID = '" + temp.ToString() + "'");
                            System.Data.DataRow[] temp2 = tblAttnDE.Select("UserInfoID = '" + temp.ToString() + "'");
                            transferdata_ZLA(tblBuild_ZLA, temp2, temp1, tblScheHour);
                        }
                        // The header row is added once, after all employees, not once per
                        // employee.
                        transferdata_ONA(tblBuild_ONA);
                    }
                }

                // The file is written only when at least one attendance row was built; otherwise a
                // message is shown and any existing file is left as it was.
                if (tblBuild_ZLA != null && tblBuild_ZLA.Rows.Count > 0)
                {
                    SaveFile(tblBuild_ONA, tblBuild_ZLA, filePath_PayrollDE);
                    if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Wollen Sie diese Datei jetzt öffnen?"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                    {
                        // Process.Start opens the file with the program associated with its
                        // extension.
                        System.Diagnostics.Process.Start(filePath_PayrollDE);
                    }
                }

                else
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Keine Mitarbeiter!"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                }

                return true;
            }
        }

        /// <summary>
        /// Adds the single header row: the two template ids, and the month and year text boxes
        /// joined by a dash.
        /// </summary>
        private void transferdata_ONA(System.Data.DataTable tblBuild_ONA)
        {
            System.Data.DataRow NewRow = tblBuild_ONA.NewRow();
            NewRow["PersNr"] = ArbnehmerId_PayrollDE;
            NewRow["Name"] = ZahlungID_PayrollDE;
            NewRow["Data"] = txtDatevMonth.Text + "-" + txtDatevYear.Text;
            tblBuild_ONA.Rows.Add(NewRow);
        }

        /// <summary>
        /// Appends one row per attendance record. Tag gets Employee_Id, Stunden gets the day of
        /// month of AttendanceDate, Zeitart gets TotalHoursWorked with colons turned into dots, and
        /// Halbtag gets worked hours divided by the scheduled length, to one decimal.
        /// </summary>
        private void transferdata_ZLA(
            System.Data.DataTable tblBuild_ZLA,
            System.Data.DataRow[] dr_attnDE,
            System.Data.DataRow[] dr_userDE,
            System.Data.DataTable tblScheHour
        )
        {
            System.Data.DataRow NewRow;
            string val_emp_id = string.Empty;
            string val_attDate = string.Empty;
            string val_stimeStr = string.Empty;
            string val_etimeStr = string.Empty;
            string val_stimeFormat = string.Empty;
            string val_etimeFormat = string.Empty;
            string val_time = string.Empty;
            string val_schedule = string.Empty;
            string val_weekday;
            int val_weekdayInt;
            string val_weekHour;
            double val_weekDecimal;
            val_weekHour = string.Empty;

            foreach (System.Data.DataRow dr2 in dr_attnDE)
            {
                val_emp_id = dr2["Employee_Id"].ToString();
                val_etimeStr = dr2["AttendanceDate"].ToString();
                val_stimeStr = System.Convert.ToString(AppLib.lib.clsCommon.ToDateTime(val_etimeStr).Day);
                val_attDate = dr2["TotalHoursWorked"].ToString();

                System.DateTime objDt1 = AppLib.lib.clsCommon.ToDateTime(dr2["AttendanceDate"].ToString());
                val_schedule = dr2["Type_Id"].ToString();
                // DayOfWeek counts Sunday as 0, so the weekday used for lookup runs from 1 for
                // Sunday to 7 for Saturday.
                val_weekdayInt = (int)objDt1.DayOfWeek + 1;
                val_weekday = System.Convert.ToString(val_weekdayInt);

                // If several schedule rows match, the last one wins. If none match, the start and
                // finish from the previous record are used, or empty strings for the first record.
                System.Data.DataRow[] drScheHour = tblScheHour.Select("Schedule_Id = " + val_schedule + " and Weekday = " + val_weekday + "");
                foreach (System.Data.DataRow drDayType in drScheHour)
                {
                    val_stimeFormat = drDayType["TimeTableStart"].ToString();
                    val_etimeFormat = drDayType["TimeTableFinish"].ToString();
                }

                System.DateTime tempStart, tempFinish;
                System.TimeSpan diff;

                tempStart = AppLib.lib.clsCommon.ToDateTime(val_stimeFormat);
                tempFinish = AppLib.lib.clsCommon.ToDateTime(val_etimeFormat);
                // Example: a schedule from 08:00 to 16:00 gives an 8-hour diff.
                diff = tempFinish.Subtract(tempStart);
                val_time = diff.Hours.ToString("00") + ":" + diff.Minutes.ToString("00");

                System.TimeSpan worked;
                double workedHours = (val_attDate.Contains(":") && System.TimeSpan.TryParse(val_attDate, out worked)) ? worked.TotalHours : AppLib.lib.clsCommon.ToDouble(val_attDate);
                val_weekDecimal = (workedHours / diff.TotalHours);
                val_weekHour = string.Format("{0:0.0}", (val_weekDecimal));
                val_attDate = val_attDate.Replace(":", ".");
                // A culture with a decimal comma would print 0,5; the replace keeps a dot. In the
                // same example, Zeitart becomes 04.00.
                val_weekHour = val_weekHour.Replace(",", ".");

                NewRow = tblBuild_ZLA.NewRow();
                NewRow["Tag"] = val_emp_id;
                NewRow["Stunden"] = val_stimeStr;
                NewRow["Zeitart"] = val_attDate;
                NewRow["Halbtag"] = val_weekHour;
                tblBuild_ZLA.Rows.Add(NewRow);
            }
        }
        /// <summary>
        /// Reads the template id from the combo's EditValue and copies FilePath, ArbnehmerId and
        /// ZahlungID from the first matching row. A missing row leaves the fields unchanged, and
        /// any exception returns false. SaveEmployeeList does not check this result and relies on
        /// its empty-path check.
        /// </summary>
        private bool LoadPayrollTemplate()
        {
            int tempTemp = 0;
            try
            {
                tempTemp = AppLib.lib.clsCommon.ToInt(cboTemplateDatev.EditValue);

                using (System.Data.DataTable tblTemp = AppLib.Data.Function.ExportAttn_DatevPayroll_Get(tempTemp.ToString()))
                {
                    if (tblTemp != null && tblTemp.Rows.Count > 0)
                    {
                        filePath_PayrollDE = tblTemp.Rows[0]["FilePath"].ToString();
                        ArbnehmerId_PayrollDE = tblTemp.Rows[0]["ArbnehmerId"].ToString();
                        ZahlungID_PayrollDE = tblTemp.Rows[0]["ZahlungID"].ToString();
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
        /// Overwrites filePath with the header rows first and the body rows after. Fields are
        /// separated by four spaces, and each row ends with the writer's NewLine. A missing folder
        /// is created and the open retried once; other failures are logged and not rethrown, so the
        /// caller still offers to open the file.
        /// </summary>
        private void SaveFile(System.Data.DataTable tblONA, System.Data.DataTable tblZLA, string filePath)
        {
            try
            {
                System.IO.StreamWriter file = null;

                try { file = new System.IO.StreamWriter(filePath, false); }

                catch (System.IO.DirectoryNotFoundException)
                {
                    System.IO.Directory.CreateDirectory(System.IO.Directory.GetParent(filePath).FullName);
                    file = new System.IO.StreamWriter(filePath, false);
                }

                //Write First record                
                int columnCountONA = tblONA.Columns.Count;
                foreach (System.Data.DataRow dataRow in tblONA.Rows)
                {
                    for (int i = 0; i < columnCountONA; i++)
                    {
                        file.Write(dataRow[i].ToString());
                        // No separator follows the last field, so a four-column row has three
                        // gaps.
                        if (i < columnCountONA - 1)
                        {
                            file.Write("    ");
                        }
                    }
                    file.Write(file.NewLine);
                }

                //Write Second record
                int columnCountZLA = tblZLA.Columns.Count;
                foreach (System.Data.DataRow dataRow in tblZLA.Rows)
                {
                    for (int i = 0; i < columnCountZLA; i++)
                    {
                        file.Write(dataRow[i].ToString());
                        if (i < columnCountZLA - 1)
                        {
                            file.Write("    ");
                        }
                    }
                    file.Write(file.NewLine);
                }

                file.Close();
            }

            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "porExportPayroll", "SaveFile", ex.ToString());
            }
        }
        #endregion
    }
}

/*
 * A WPF panel that shows one payroll export template and lets the user switch its inputs between
 * read-only and editable. ShowPanel reads the template ID from the selected item in winTemplate
 * and picks an hour mask; ShowPanelByDoubleClick takes the ID directly. Both then call
 * GetSelectedItem, which loads a header row and a settings row for that ID. Each loaded value goes
 * into its control and into a matching *_old field, so later code can compare edits with what was
 * loaded. EnabledController flips the inputs and the shared IsEditState flag, and the browse
 * button fills the path box from a file dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Data;
using AppLib;
using Microsoft.Win32;
using AppLib.lib;
using AppLib.model;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlTemplatePayrollWc7.xaml
    /// </summary>
    public partial class pnlTemplatePayrollWc7 : UserControl
    {
        /// <summary>
        /// Language code the labels and update-info items were last built for; starting empty
        /// forces them to be built on the first load.
        /// </summary>
        string _curr_lang = string.Empty;
        /// <summary>
        /// Whether the inputs are currently enabled; the parameterless EnabledController reads it
        /// to decide which way to toggle.
        /// </summary>
        bool _grp_enabled = false;
        /// <summary>
        /// Template shown by the panel; ShowPanel or ShowPanelByDoubleClick must set it before
        /// GetSelectedItem runs.
        /// </summary>
        public int lstrTemplateID = 0;
        /// <summary>
        /// RowID and LastUpdateTime joined by a pipe, e.g. RowID 5 gives "5|" followed by the
        /// stored time text; it keeps its earlier value when no header row is found.
        /// </summary>
        public string sTargetID = string.Empty;

        #region "Collect de data for save"

        /// <summary>
        /// Values from the database
        /// </summary>
        public string sName_old = string.Empty;
        /// <summary>
        /// Each of these is assigned next to its control in GetSelectedItem, so a control whose
        /// text differs from its field has been edited since the load.
        /// </summary>
        public string sPath_old = string.Empty;
        public string sEmploymentID_old = string.Empty;
        public string sUserID_old = string.Empty;
        /// <summary>
        /// Holds the hour after any decimal conversion, so it matches the format shown in txtHour
        /// rather than the stored text.
        /// </summary>
        public string sHour_old = string.Empty;
        /// <summary>
        /// Holds "0" when the stored value was "1" or empty, because GetSelectedItem remaps those
        /// before saving it here.
        /// </summary>
        public string sUpdateInfo_old = string.Empty;
        public string sDeductionCode_old = string.Empty;
        public string sLeaveCode_old = string.Empty;
        public string sWd_old = string.Empty;
        public string sWdo_old = string.Empty;
        public string sHd_old = string.Empty;
        public string sHdo_old = string.Empty;
        public string sRd_old = string.Empty;
        public string sRdo_old = string.Empty;
        public string sOd_old = string.Empty;
        public string sOdo_old = string.Empty;
        public string sWorkHour_old = string.Empty;
        public string sOvertime_old = string.Empty;
        public string sShortMinutes_old = string.Empty;
        public string sAbsent_old = string.Empty;
        #endregion

        

        public pnlTemplatePayrollWc7()
        {
            InitializeComponent();
        }

        public void ShowPanel()
        {
            // The selected item's Tag must be an object array whose first element is the template
            // ID.
            lstrTemplateID = clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);
            // The mask follows the hour format: decimal mode takes "99.99" and any other mode
            // takes "00:00".
            if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
            {
                txtHour.Mask = "99.99";
            }
            else
            {
                txtHour.Mask = "00:00";
            }
            this.GetSelectedItem();
        }

        /// <summary>
        /// Unlike ShowPanel, this leaves txtHour's mask as it already is.
        /// </summary>
        public void ShowPanelByDoubleClick(int idTemplate)
        {
            lstrTemplateID = idTemplate;
            this.GetSelectedItem();
        }

        private void GetSelectedItem()
        {
            try
            {
                string Path = string.Empty;
                // Defaults for when no settings row exists: "0" and "False" never equal "1", so
                // every check box ends unchecked and the user ID option is selected.
                string UserID = "0";
                string EmploymentID = "";
                string UD = string.Empty;
                string UI = string.Empty;
                string DC = string.Empty;
                string LC = string.Empty;
                string WD = string.Empty;
                string WDO = string.Empty;
                string HD = string.Empty;
                string HDO = string.Empty;
                string RD = string.Empty;
                string RDO = string.Empty;
                string OD = string.Empty;
                string ODO = string.Empty;
                string sWorkHour = "False";
                string sOvertime = "False";
                string sShortMinutes = "False";
                string sAbsent = "False";

                // Labels and combo items are rebuilt only on the first load or after the language
                // changes; the combo items must exist before EditValue is set below.
                if (_curr_lang != IngressLib.SystemSettings.LanguageCode)
                {
                    this.language_setup();
                    this.load_com_update_info();
                    _curr_lang = IngressLib.SystemSettings.LanguageCode;
                }

                // Only the first row is read; with no row, txtName, txtLastUpdate and sTargetID
                // keep whatever the previous template left in them.
                using (DataTable dt = clsSQL.ExportAttn_Template_Get(lstrTemplateID.ToString(), "1"))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        txtName.Text = sName_old = dt.Rows[0]["Name"].ToString();
                        txtLastUpdate.Text = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dt.Rows[0]["LastUpdateTime"].ToString()), dt.Rows[0]["LastUpdateBy"].ToString(),true,true);
                        sTargetID = dt.Rows[0]["RowID"].ToString() + "|"
                            + dt.Rows[0]["LastUpdateTime"].ToString() + "";
                    }
                }

                // With no settings row the locals keep their defaults, so, unlike the header
                // fields, these controls are cleared rather than left holding the previous
                // template's values.
                using (DataTable dt = AppLib.Data.Wc7Payroll.ExportAttn_Wc7Payroll_Get(lstrTemplateID.ToString()))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        Path = dt.Rows[0]["FilePath"].ToString();
                        UserID = dt.Rows[0]["UserID"].ToString();
                        EmploymentID = dt.Rows[0]["EmploymentID"].ToString();
                        UI = dt.Rows[0]["UpdateInfo"].ToString();
                        UD = dt.Rows[0]["Hour"].ToString();
                        DC = dt.Rows[0]["DeductionCode"].ToString();
                        LC = dt.Rows[0]["LeaveCode"].ToString();
                        sWorkHour = dt.Rows[0]["WorkingHours"].ToString();
                        sOvertime = dt.Rows[0]["Overtime"].ToString();
                        sShortMinutes = dt.Rows[0]["ShortMinutes"].ToString();
                        sAbsent = dt.Rows[0]["Absent"].ToString();
                        WD = dt.Rows[0]["WD"].ToString();
                        WDO = dt.Rows[0]["WDO"].ToString();
                        HD = dt.Rows[0]["HD"].ToString();
                        HDO = dt.Rows[0]["HDO"].ToString();
                        RD = dt.Rows[0]["RD"].ToString();
                        RDO = dt.Rows[0]["RDO"].ToString();
                        OD = dt.Rows[0]["OD"].ToString();
                        ODO = dt.Rows[0]["ODO"].ToString();
                    }
                }
                sPath_old = Path;
                txtPath.Text = Path;

                sDeductionCode_old = DC;
                txtDeductionCode.Text = DC;
                sLeaveCode_old = LC;
                txtLeaveCode.Text = LC;
                sWd_old = WD; txtWD.Text = WD;
                sWdo_old = WDO; txtWDO.Text = WDO;
                sHd_old = HD; txtHD.Text = HD;
                sHdo_old = HDO; txtHDO.Text = HDO;
                sRd_old = RD; txtRD.Text = RD;
                sRdo_old = RDO; txtRDO.Text = RDO;
                sOd_old = OD; txtOD.Text = OD;
                sOdo_old = ODO; txtODO.Text = ODO;

                // In decimal mode the stored hour is converted before it is both remembered and
                // shown, so sHour_old and txtHour agree.
                if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                    UD = clsFuncs.ConvertHMToHH(UD);
                sHour_old = UD;
                // "0" and "0.00" show an empty box; any other value is shown with two decimals,
                // e.g. "7.5" becomes "7.50".
                txtHour.Text = UD != "0" && UD != "0.00" ? string.Format("{0:F2}", clsCommon.ToDouble(UD)) : string.Empty;

                // Both "1" and an empty value are shown as "0", the first combo item; "2" or any
                // other value is passed through unchanged.
                if (UI == "1" || UI == "")
                {
                    UI = "0";
                    cboUpdateInfo.EditValue = UI;
                }
                else
                    cboUpdateInfo.EditValue = UI;

                sUpdateInfo_old = UI;

                sUserID_old = UserID;
                // Each option is checked only when its stored value is exactly "1"; the block
                // below selects user ID when neither is.
                rdbUserID.IsChecked = UserID == "1" ? true : false;

                sEmploymentID_old = EmploymentID;
                rdbEmploymentID.IsChecked = EmploymentID == "1" ? true : false;

                // default
                if (rdbUserID.IsChecked == false && rdbEmploymentID.IsChecked == false)
                    rdbUserID.IsChecked = true;

                sWorkHour_old = sWorkHour;
                // Each flag checks its box only for "1"; the "False" default and any other text
                // leave it unchecked.
                chkWorkHour.IsChecked = sWorkHour == "1" ? true : false;

                sOvertime_old = sOvertime;
                chkOvertimeHour.IsChecked = sOvertime == "1" ? true : false;

                sShortMinutes_old = sShortMinutes;
                chkShortMinutes.IsChecked = sShortMinutes == "1" ? true : false;

                chkAbsent.IsChecked = sAbsent == "1" ? true : false;
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failure partway leaves some controls
                // with new values and the rest with earlier ones.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "pnlTemplatePayrollWc7", "GetSelectedItem", ex.ToString());
            }
        }

        /// <summary>
        /// Most texts come from language keys; the four day-type labels come from MainWindow and
        /// the absent label from system settings.
        /// </summary>
        private void language_setup()
        {
            groupBox.Header = clsFuncs.PopulateMultilangual("WC7_Payroll_Header");
            tblName.Text = clsFuncs.PopulateMultilangual("TEMPLATE_NAME");
            tblLastUpdate.Text = clsFuncs.PopulateMultilangual("LAST_UPDATE_TIME");
            tblPath.Text = clsFuncs.PopulateMultilangual("FILE_PATH");
            btnPath.Content = clsFuncs.PopulateMultilangual("BROWSE");
            tblID.Text = clsFuncs.PopulateMultilangual("USER_EMPLOYEE_ID");
            tblUserID.Text = clsFuncs.PopulateMultilangual("USERID");
            tblEmploymentID.Text = clsFuncs.PopulateMultilangual("EMPLOYMENTID");
            tblHour.Text = clsFuncs.PopulateMultilangual("HOUR");
            tblUpdateInfo.Text = clsFuncs.PopulateMultilangual("UPDATE_INFO");
            tblDeductionCode.Text = clsFuncs.PopulateMultilangual("DEDUCTION_CODE");
            tblLeaveCode.Text = clsFuncs.PopulateMultilangual("LEAVE_CODE");
            tblWDay.Text = MainWindow.gContentWorkday;
            tblHDay.Text = MainWindow.gContentHoliday;
            tblRDay.Text = MainWindow.gContentRestday;
            tblODay.Text = MainWindow.gContentOffday;
            tblWork.Text = clsFuncs.PopulateMultilangual("WORK");
            tblOvertime.Text = clsFuncs.PopulateMultilangual("OVERTIME_OT");
            tblWorkHour.Text = clsFuncs.PopulateMultilangual("IS_WORKING_HOURS");
            tblOvertimeHour.Text = clsFuncs.PopulateMultilangual("IS_OVERTIME_HOURS");
            tblShortMinutes.Text = clsFuncs.PopulateMultilangual("IS_SHORT_MINUTES");
            tblAbsent.Text = IngressLib.SystemSettings.ContentAbsent;
        }

        /// <summary>
        /// Builds three update-info choices with values "0", "1" and "2" and translated headers;
        /// ValueMember is ActualHeader, so EditValue is matched against those strings.
        /// </summary>
        private void load_com_update_info()
        {
            try
            {
                System.Collections.Generic.List<DefaultColumnName> lstDefaultColumnUpdateInfo = new System.Collections.Generic.List<DefaultColumnName>();

                lstDefaultColumnUpdateInfo.Add(new DefaultColumnName()
                {
                    Header = clsFuncs.PopulateMultilangual("USER"),
                    ActualHeader = "0"
                });

                lstDefaultColumnUpdateInfo.Add(new DefaultColumnName()
                {
                    Header = clsFuncs.PopulateMultilangual("EMPLOYEE"),
                    ActualHeader = "1"
                });

                lstDefaultColumnUpdateInfo.Add(new DefaultColumnName()
                {
                    Header = clsFuncs.PopulateMultilangual("USER/EMPLOYEE"),
                    ActualHeader = "2"
                });

                cboUpdateInfo.ItemsSource = lstDefaultColumnUpdateInfo;
                cboUpdateInfo.ValueMember = "ActualHeader";
                cboUpdateInfo.DisplayMember = "Header";
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "pnlTemplatePayrollWc7", "pnlTemplatePayrollWc7_Loaded", ex.ToString());
            }
        }

        /// <summary>
        /// Toggles the inputs and mirrors the new state in the shared IsEditState flag, which the
        /// overload below does not touch.
        /// </summary>
        public void EnabledController()
        {
            if (_grp_enabled)
            {
                this.EnabledController(false);
                _grp_enabled = false;
                IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                this.EnabledController(true);
                _grp_enabled = true;
                IngressLib.SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Also writes _grp_enabled, so calling this directly keeps the toggle above in step;
        /// txtLastUpdate is not listed and stays read-only.
        /// </summary>
        public void EnabledController(bool isEnabled)
        {
            txtName.IsEnabled = isEnabled;
            cboUpdateInfo.IsEnabled = isEnabled;
            btnPath.IsEnabled = isEnabled;
            txtPath.IsEnabled = isEnabled;
            rdbUserID.IsEnabled = isEnabled;
            rdbEmploymentID.IsEnabled = isEnabled;
            _grp_enabled = isEnabled;
            txtHour.IsEnabled = isEnabled;
            cboUpdateInfo.IsEnabled = isEnabled;
            txtDeductionCode.IsEnabled = isEnabled;
            txtLeaveCode.IsEnabled = isEnabled;
            txtWD.IsEnabled = isEnabled;
            txtWDO.IsEnabled = isEnabled;
            txtHD.IsEnabled = isEnabled;
            txtHDO.IsEnabled = isEnabled;
            txtRD.IsEnabled = isEnabled;
            txtRDO.IsEnabled = isEnabled;
            txtOD.IsEnabled = isEnabled;
            txtODO.IsEnabled = isEnabled;
            chkWorkHour.IsEnabled = isEnabled;
            chkOvertimeHour.IsEnabled = isEnabled;
            chkShortMinutes.IsEnabled = isEnabled;
            chkAbsent.IsEnabled = isEnabled;
        }

        #region "Control events"

        private void btnPath_Click(object sender, RoutedEventArgs e)
        {
            string filter = string.Empty;

            try
            {
                // Only .txt files are offered.
                filter = "TXT File (*.txt)|*.txt";

                // A save dialog allows a file that does not exist yet to be chosen;
                // OverwritePrompt is off so picking an existing file gives no warning, and nothing
                // is written here.
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                saveFileDialog.Title = clsFuncs.PopulateMultilangual("SELECT_FILE_PATH");
                saveFileDialog.Filter = filter;
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.OverwritePrompt = false;

                // ShowDialog returns a nullable bool, and only true (OK) updates the path;
                // cancelling leaves the box unchanged.
                if (saveFileDialog.ShowDialog() == true)
                {
                    txtPath.Text = saveFileDialog.FileName;
                    txtPath.ToolTip = saveFileDialog.FileName;
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "pnlTemplatePayrollWc7", "btnPath_Click", ex.ToString());
            }
        }

        #endregion
    }
}

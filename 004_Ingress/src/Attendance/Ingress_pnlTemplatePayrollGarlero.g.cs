#pragma warning disable CS1591

namespace Ingress.Attendance {
    
    
    /// <summary>
    /// pnlTemplatePayrollGarlero
    /// </summary>
    public partial class pnlTemplatePayrollGarlero : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        public System.Data.DataTable dTableUserRemove;
        public System.Data.DataTable dtUser;
        public System.Data.DataTable dTableUserList;
        
        private bool _isEditable = false;
        private string _languageCode = string.Empty;
        
        public int lstrTemplateID = 0;
        public string sTargetID = string.Empty;
        public string oldname = string.Empty;
        public string oldpath = string.Empty;
        public string old_options = string.Empty;
        public string old_users = string.Empty;
        public string old_general = string.Empty;
        public string old_meal = string.Empty;
        public string old_transport = string.Empty;
        public string old_phone = string.Empty;
        public string old_claims = string.Empty;
        public string old_commission = string.Empty;
        public string old_bonus = string.Empty;
        public string old_petro = string.Empty;
        public string old_parking = string.Empty;
        public string old_incentive = string.Empty;
        public string old_laudry = string.Empty;
        public string old_cashhandling = string.Empty;
        public string old_wagesarrears = string.Empty;
        public string old_others = string.Empty;
        
        public pnlTemplatePayrollGarlero() {
            InitializeComponent();
        }
        
        public void ShowPanel() {
            lstrTemplateID = AppLib.lib.clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);
            LoadTemplate();
        }
        
        public void ShowPanelByDoubleClick(int idTemplate) {
            lstrTemplateID = idTemplate;
            LoadTemplate();
        }
        
        private void LoadTemplate() {
            try {
                if (_languageCode != AppLib.IngressLib.SystemSettings.LanguageCode) {
                    ApplyLanguage();
                    _languageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }
                
                using (System.Data.DataTable template = AppLib.lib.clsSQL.ExportAttn_Template_Get(lstrTemplateID.ToString(), "")) {
                    if (template != null && template.Rows.Count > 0) {
                        System.Data.DataRow row = template.Rows[0];
                        oldname = row[""].ToString();
                        txtName.Text = oldname;
                        txtLastUpdate.Text = AppLib.lib.clsFuncs.Process_DateTime(AppLib.lib.clsCommon.ToDateTime(row[""].ToString()), row[""].ToString(), true, true);
                        sTargetID = row[""].ToString() + "" + row[""].ToString() + "";
                    }
                }
                
                oldpath = old_options = old_users = old_general = old_meal = old_transport = old_phone = old_claims = old_commission = string.Empty;
                old_bonus = old_petro = old_parking = old_incentive = old_laudry = old_cashhandling = old_wagesarrears = old_others = string.Empty;
                using (System.Data.DataTable payroll = AppLib.Data.GarleroPayroll.ExportAttn_Payroll_Get(lstrTemplateID.ToString())) {
                    if (payroll.Rows.Count > 0) {
                        System.Data.DataRow row = payroll.Rows[0];
                        oldpath = row[""].ToString();
                        old_options = row[""].ToString();
                        old_users = row[""].ToString();
                        old_general = row[""].ToString();
                        old_meal = row[""].ToString();
                        old_transport = row[""].ToString();
                        old_phone = row[""].ToString();
                        old_claims = row[""].ToString();
                        old_commission = row[""].ToString();
                        old_bonus = row[""].ToString();
                        old_petro = row[""].ToString();
                        old_parking = row[""].ToString();
                        old_incentive = row[""].ToString();
                        old_laudry = row[""].ToString();
                        old_cashhandling = row[""].ToString();
                        old_wagesarrears = row[""].ToString();
                        old_others = row[""].ToString();
                    }
                }
                
                txtPath.Text = oldpath;
                
                string[] options = old_options.Split(',');
                chkAllowanceGeneral.IsChecked = options.Length > 0 && options[0] == "";
                chkAllowanceMeal.IsChecked = options.Length > 1 && options[1] == "";
                chkAllowanceTransport.IsChecked = options.Length > 2 && options[2] == "";
                chkAllowancePhone.IsChecked = options.Length > 3 && options[3] == "";
                chkClaims.IsChecked = options.Length > 4 && options[4] == "";
                chkCommission.IsChecked = options.Length > 5 && options[5] == "";
                chkBonus.IsChecked = options.Length > 6 && options[6] == "";
                chkAllowancePetro.IsChecked = options.Length > 7 && options[7] == "";
                chkAllowanceParking.IsChecked = options.Length > 8 && options[8] == "";
                chkAllowanceIncentive.IsChecked = options.Length > 9 && options[9] == "";
                chkAllowanceLaudry.IsChecked = options.Length > 10 && options[10] == "";
                chkAllowanceCashHandling.IsChecked = options.Length > 11 && options[11] == "";
                chkWagesArrears.IsChecked = options.Length > 12 && options[12] == "";
                chkAllowanceOthers.IsChecked = options.Length > 13 && options[13] == "";
                
                txtAllowanceGeneral.Text = old_general;
                txtAllowanceMeal.Text = old_meal;
                txtAllowanceTransport.Text = old_transport;
                txtAllowancePhone.Text = old_phone;
                txtClaims.Text = old_claims;
                txtCommission.Text = old_commission;
                txtBonus.Text = old_bonus;
                txtAllowancePetro.Text = old_petro;
                txtAllowanceParking.Text = old_parking;
                txtAllowanceIncentive.Text = old_incentive;
                txtAllowanceLaudry.Text = old_laudry;
                txtAllowanceCashHandling.Text = old_cashhandling;
                txtWagesArrears.Text = old_wagesarrears;
                txtAllowanceOthers.Text = old_others;
            } catch (System.Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "", "", ex.ToString());
            }
        }
        
        private void ApplyLanguage() {
            groupBox.Header = AppLib.lib.clsFuncs.PopulateMultilangual("");
            tblName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("");
            tblLastUpdate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("");
            tblPath.Text = AppLib.lib.clsFuncs.PopulateMultilangual("");
            btnPath.Content = AppLib.lib.clsFuncs.PopulateMultilangual("");
        }
        
        public void EnabledController(bool isEnabled) {
            _isEditable = isEnabled;
            
            txtName.IsEnabled = txtName.IsTabStop = isEnabled;
            btnPath.IsEnabled = isEnabled;
            
            txtAllowanceGeneral.IsEnabled = txtAllowanceGeneral.IsTabStop = chkAllowanceGeneral.IsChecked == true && isEnabled;
            txtAllowanceMeal.IsEnabled = txtAllowanceMeal.IsTabStop = chkAllowanceMeal.IsChecked == true && isEnabled;
            txtAllowanceTransport.IsEnabled = txtAllowanceTransport.IsTabStop = chkAllowanceTransport.IsChecked == true && isEnabled;
            txtAllowancePhone.IsEnabled = txtAllowancePhone.IsTabStop = chkAllowancePhone.IsChecked == true && isEnabled;
            txtClaims.IsEnabled = txtClaims.IsTabStop = chkClaims.IsChecked == true && isEnabled;
            txtCommission.IsEnabled = txtCommission.IsTabStop = chkCommission.IsChecked == true && isEnabled;
            txtBonus.IsEnabled = txtBonus.IsTabStop = chkBonus.IsChecked == true && isEnabled;
            txtAllowancePetro.IsEnabled = txtAllowancePetro.IsTabStop = chkAllowancePetro.IsChecked == true && isEnabled;
            txtAllowanceParking.IsEnabled = txtAllowanceParking.IsTabStop = chkAllowanceParking.IsChecked == true && isEnabled;
            txtAllowanceIncentive.IsEnabled = txtAllowanceIncentive.IsTabStop = chkAllowanceIncentive.IsChecked == true && isEnabled;
            txtAllowanceLaudry.IsEnabled = txtAllowanceLaudry.IsTabStop = chkAllowanceLaudry.IsChecked == true && isEnabled;
            txtAllowanceCashHandling.IsEnabled = txtAllowanceCashHandling.IsTabStop = chkAllowanceCashHandling.IsChecked == true && isEnabled;
            txtWagesArrears.IsEnabled = txtWagesArrears.IsTabStop = chkWagesArrears.IsChecked == true && isEnabled;
            txtAllowanceOthers.IsEnabled = txtAllowanceOthers.IsTabStop = chkAllowanceOthers.IsChecked == true && isEnabled;
            
            chkAllowanceGeneral.IsEnabled = chkAllowanceGeneral.IsTabStop = isEnabled;
            chkAllowanceMeal.IsEnabled = chkAllowanceMeal.IsTabStop = isEnabled;
            chkAllowanceTransport.IsEnabled = chkAllowanceTransport.IsTabStop = isEnabled;
            chkAllowancePhone.IsEnabled = chkAllowancePhone.IsTabStop = isEnabled;
            chkClaims.IsEnabled = chkClaims.IsTabStop = isEnabled;
            chkCommission.IsEnabled = chkCommission.IsTabStop = isEnabled;
            chkBonus.IsEnabled = chkBonus.IsTabStop = isEnabled;
            chkAllowancePetro.IsEnabled = chkAllowancePetro.IsTabStop = isEnabled;
            chkAllowanceParking.IsEnabled = chkAllowanceParking.IsTabStop = isEnabled;
            chkAllowanceIncentive.IsEnabled = chkAllowanceIncentive.IsTabStop = isEnabled;
            chkAllowanceLaudry.IsEnabled = chkAllowanceLaudry.IsTabStop = isEnabled;
            chkAllowanceCashHandling.IsEnabled = chkAllowanceCashHandling.IsTabStop = isEnabled;
            chkWagesArrears.IsEnabled = chkWagesArrears.IsTabStop = isEnabled;
            chkAllowanceOthers.IsEnabled = chkAllowanceOthers.IsTabStop = isEnabled;
        }
        
        private void btnPath_Click(object sender, System.Windows.RoutedEventArgs e) {
            string filter = "";
            try {
                Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                dialog.Title = AppLib.lib.clsFuncs.PopulateMultilangual("");
                dialog.Filter = filter;
                dialog.RestoreDirectory = true;
                dialog.OverwritePrompt = false;
                if (dialog.ShowDialog() == true) {
                    txtPath.Text = dialog.FileName;
                    txtPath.ToolTip = dialog.FileName;
                }
            } catch (System.Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "", "", ex.ToString());
            }
        }
        
        private void chkAllowanceGeneral_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceGeneral.IsEnabled = txtAllowanceGeneral.IsTabStop = true;
        }
        
        private void chkAllowanceGeneral_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceGeneral.IsEnabled = txtAllowanceGeneral.IsTabStop = false;
        }
        
        private void chkAllowanceMeal_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceMeal.IsEnabled = txtAllowanceMeal.IsTabStop = true;
        }
        
        private void chkAllowanceMeal_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceMeal.IsEnabled = txtAllowanceMeal.IsTabStop = false;
        }
        
        private void chkAllowanceTransport_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceTransport.IsEnabled = txtAllowanceTransport.IsTabStop = true;
        }
        
        private void chkAllowanceTransport_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceTransport.IsEnabled = txtAllowanceTransport.IsTabStop = false;
        }
        
        private void chkAllowancePhone_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowancePhone.IsEnabled = txtAllowancePhone.IsTabStop = true;
        }
        
        private void chkAllowancePhone_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowancePhone.IsEnabled = txtAllowancePhone.IsTabStop = false;
        }
        
        private void chkClaims_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtClaims.IsEnabled = txtClaims.IsTabStop = true;
        }
        
        private void chkClaims_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtClaims.IsEnabled = txtClaims.IsTabStop = false;
        }
        
        private void chkCommission_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtCommission.IsEnabled = txtCommission.IsTabStop = true;
        }
        
        private void chkCommission_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtCommission.IsEnabled = txtCommission.IsTabStop = false;
        }
        
        private void chkBonus_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtBonus.IsEnabled = txtBonus.IsTabStop = true;
        }
        
        private void chkBonus_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtBonus.IsEnabled = txtBonus.IsTabStop = false;
        }
        
        private void chkAllowancePetro_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowancePetro.IsEnabled = txtAllowancePetro.IsTabStop = true;
        }
        
        private void chkAllowancePetro_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowancePetro.IsEnabled = txtAllowancePetro.IsTabStop = false;
        }
        
        private void chkAllowanceParking_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceParking.IsEnabled = txtAllowanceParking.IsTabStop = true;
        }
        
        private void chkAllowanceParking_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceParking.IsEnabled = txtAllowanceParking.IsTabStop = false;
        }
        
        private void chkAllowanceIncentive_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceIncentive.IsEnabled = txtAllowanceIncentive.IsTabStop = true;
        }
        
        private void chkAllowanceIncentive_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceIncentive.IsEnabled = txtAllowanceIncentive.IsTabStop = false;
        }
        
        private void chkAllowanceLaudry_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceLaudry.IsEnabled = txtAllowanceLaudry.IsTabStop = true;
        }
        
        private void chkAllowanceLaudry_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceLaudry.IsEnabled = txtAllowanceLaudry.IsTabStop = false;
        }
        
        private void chkAllowanceCashHandling_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceCashHandling.IsEnabled = txtAllowanceCashHandling.IsTabStop = true;
        }
        
        private void chkAllowanceCashHandling_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceCashHandling.IsEnabled = txtAllowanceCashHandling.IsTabStop = false;
        }
        
        private void chkWagesArrears_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtWagesArrears.IsEnabled = txtWagesArrears.IsTabStop = true;
        }
        
        private void chkWagesArrears_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtWagesArrears.IsEnabled = txtWagesArrears.IsTabStop = false;
        }
        
        private void chkAllowanceOthers_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceOthers.IsEnabled = txtAllowanceOthers.IsTabStop = true;
        }
        
        private void chkAllowanceOthers_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (!_isEditable) return;
            txtAllowanceOthers.IsEnabled = txtAllowanceOthers.IsTabStop = false;
        }
    }
}

#pragma warning restore CS1591

/*
 * Shows one row of company and dealer details in a WPF panel, lets a user with the right privilege
 * edit it, and writes back only the fields whose trimmed text changed. The constructor fills the
 * country and time-zone lists once. LoadUI refreshes the labels when the language changes, reloads
 * the row into dtCompany and locks the controls. Edit unlocks them, Cancel locks them and reloads,
 * and Apply runs StoreSettingInfo (ErrorFree, then StoreInfo) and reloads only on success.
 * dtCompany is the snapshot StoreInfo compares against, so LoadUI must have loaded a row before
 * any save.
 */
using AppLib.lib;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using AppLib;
using AppLib.IngressLib;
using AppLib.Data;

namespace Ingress.systemsetting
{
    public partial class pnlCompany : UserControl
    {
        /// <summary>
        /// Snapshot of the company row from the last LoadUI. StoreInfo reads Rows[0] of it as the
        /// "before" value for every comparison and audit entry, so it must hold at least one row
        /// when a save runs.
        /// </summary>
        private DataTable dtCompany = new DataTable();
        /// <summary>
        /// Language code the labels were last filled for. It starts empty, so the first LoadUI
        /// fills the labels for any non-empty language code, and later calls refill them only after
        /// the code changes.
        /// </summary>
        private string strLanCode = string.Empty;

        public pnlCompany()
        {
            // The lists below are filled once per control instance, not on every LoadUI.
            InitializeComponent();

            // Load country names to combobox when this is exposured
            this.cboCountry.Items.Clear();
            // The first column of each row becomes a trimmed string item, and LoadUI selects a
            // country by its trimmed text, so the two must match exactly for a selection to take.
            using (DataTable dt = clsFuncs.GetAllCounrtyName())
            {
                foreach (DataRow dr in dt.Rows)
                    this.cboCountry.Items.Add(dr[0].ToString().Trim());
            }

            //Clear the combo and set the source to TimeZone list
            cboTimezone.Items.Clear();
            // Items must be empty before ItemsSource is set, or WPF throws, which is why the clear
            // comes first. LoadUI selects a time zone by its string, and that takes effect only
            // when an equal item exists in this list.
            cboTimezone.ItemsSource = clsTimeZoneHelper.GetTimeZoneList();
        }

        /// <summary>
        /// Refreshes the panel from the stored company row and returns it to read-only mode. Any
        /// exception, such as a table with no rows, is caught and ignored, so the controls keep
        /// whatever they showed before. The Edit button is then enabled only when the user holds
        /// the company-info privilege.
        /// </summary>
        public void LoadUI()
        {
            try
            {
                // Populate multilangual content
                if (strLanCode != SystemSettings.LanguageCode)
                {
                    // The labels are filled before the code is recorded, so if filling throws, the
                    // next call tries again.
                    PopulateMultilangual();
                    strLanCode = SystemSettings.LanguageCode;
                }

                // Select none first
                clsTimeZoneHelper.ClearSelection(this.cboCountry);
                // Setting SelectedItem to a value that is not in the list leaves the old selection
                // in place, so clearing first makes sure a stale country or zone does not survive
                // when the stored value has no match.
                clsTimeZoneHelper.ClearSelection(this.cboTimezone);

                // The table is kept in dtCompany as the baseline for StoreInfo. Only the first row
                // is read, and no rows makes Rows[0] throw into the outer catch.
                using (DataTable dt = clsFuncs.GetAllCompanyInfo())
                {
                    dtCompany = dt;
                    // Each text box mirrors one column of the first row. These column names must
                    // stay the same as the ones StoreInfo compares and passes to
                    // UpdateSystemCompanyInfo.
                    this.txtCompanyName.Text = dt.Rows[0]["Company"].ToString();
                    this.txtEmail.Text = dt.Rows[0]["Email"].ToString();
                    this.txtAdd1.Text = dt.Rows[0]["Add1"].ToString();
                    this.txtAdd2.Text = dt.Rows[0]["Add2"].ToString();
                    this.txtCity.Text = dt.Rows[0]["City"].ToString();
                    this.txtZip.Text = dt.Rows[0]["Zip"].ToString();
                    this.txtState.Text = dt.Rows[0]["State"].ToString();
                    this.txtContact.Text = dt.Rows[0]["Contact"].ToString();
                    this.txtDName.Text = dt.Rows[0]["D_name"].ToString();
                    this.txtDAdd.Text = dt.Rows[0]["D_add"].ToString();
                    this.txtDState.Text = dt.Rows[0]["D_state"].ToString();
                    this.txtDCity.Text = dt.Rows[0]["D_city"].ToString();
                    this.txtPhone.Text = dt.Rows[0]["Phone"].ToString();
                    this.txtFax.Text = dt.Rows[0]["Fax"].ToString();
                    // An empty stored country falls back to the application's current country
                    // name, so a first-time setup still shows a selection if that name is in the
                    // list.
                    if (string.IsNullOrEmpty(dt.Rows[0]["Country"].ToString()))
                    {
                        this.cboCountry.SelectedItem = SystemSettings.CountryName;
                        this.cboCountry.Text = SystemSettings.CountryName;
                    }
                    else
                    {
                        this.cboCountry.Text = dt.Rows[0]["Country"].ToString().Trim();
                        this.cboCountry.SelectedItem = dt.Rows[0]["Country"].ToString().Trim();
                    }
                    // The Timezone column is optional. When it is missing or blank, the local
                    // offset is used: "zzz" formats as sign, hours and minutes, so a machine at
                    // UTC+05:30 gives "GMT+05:30", and it is selected only if the list holds that
                    // exact string.
                    if (dt.Columns.Contains("Timezone"))
                        this.cboTimezone.SelectedItem = (string.IsNullOrWhiteSpace(dt.Rows[0]["Timezone"].ToString()) ? "GMT" + DateTime.Now.ToString("zzz") : dt.Rows[0]["Timezone"].ToString().Trim());
                    else
                        this.cboTimezone.SelectedItem = ("GMT" + DateTime.Now.ToString("zzz"));
                }

                // Control state
                ShowControlEditState(false);

                // Check access right
                btnEdit.IsEnabled = UserPrivilege.SystemSettings.CompanyInfo;
            }
            catch { }
        }

        /// <summary>
        /// Fills the group headers, labels and buttons with text for the current language. LoadUI
        /// calls it only when the language code has changed.
        /// </summary>
        protected void PopulateMultilangual()
        {
            //groupbox
            this.gbCompany.Header = clsFuncs.PopulateMultilangual("gbCompany");
            // Every label takes the text returned for its key. The keys are the control names,
            // apart from the time-zone and dealer-name labels, which use their own keys.
            this.gbDealer.Header = clsFuncs.PopulateMultilangual("gbDealer");

            //CompanyInfo
            this.lblCompanyName.Text = clsFuncs.PopulateMultilangual("lblCompanyName");
            this.lblEmail.Text = clsFuncs.PopulateMultilangual("lblEmail");
            this.lblCountry.Text = clsFuncs.PopulateMultilangual("lblCountry");
            this.lblContact.Text = clsFuncs.PopulateMultilangual("lblContact");
            this.lblState.Text = clsFuncs.PopulateMultilangual("lblState");
            this.lblCity.Text = clsFuncs.PopulateMultilangual("lblCity");
            this.lblZip.Text = clsFuncs.PopulateMultilangual("lblZip");
            this.lblAdd1.Text = clsFuncs.PopulateMultilangual("lblAdd1");
            this.lblAdd2.Text = clsFuncs.PopulateMultilangual("lblAdd2");
            this.lblPhone.Text = clsFuncs.PopulateMultilangual("lblPhone");
            this.lblFax.Text = clsFuncs.PopulateMultilangual("lblFax");
            this.lblTimezone.Text = clsFuncs.PopulateMultilangual("lblTimeZone");

            //buttons
            this.btnApply.Content = clsLanguage.Label_Apply;
            // The button captions come from shared language constants rather than per-key lookups.
            this.btnEdit.Content = clsLanguage.Label_Edit;
            this.btnCancel.Content = clsLanguage.Label_Cancel;

            //Dealer Info
            this.lblDName.Text = clsFuncs.PopulateMultilangual("lblName");
            // The dealer state, city and address labels copy the company labels just set, so these
            // lines must stay after them.
            this.lblDState.Text = lblState.Text;
            this.lblDCity.Text = lblCity.Text;
            this.lblDAdd.Text = lblAdd1.Text;
        }

        /// <summary>
        /// Switches every editable field between enabled and disabled and swaps the buttons, so
        /// Edit shows alone or Apply and Cancel show together. It also records the mode in the
        /// shared SystemSettings.IsEditState, where code outside this panel can read it.
        /// </summary>
        protected void ShowControlEditState(bool status)
        {
            // The global flag is set before the controls change, so it reflects the requested mode
            // even if a later line throws.
            SystemSettings.IsEditState = status;
            // Company Info
            this.txtCompanyName.IsEnabled = status;
            this.cboCountry.IsEnabled = status;
            this.txtEmail.IsEnabled = status;

            // Dealer Info
            this.txtDName.IsEnabled = status;
            this.txtDAdd.IsEnabled = status;
            this.txtDState.IsEnabled = status;
            this.txtDCity.IsEnabled = status;

            // Company Info
            this.txtAdd1.IsEnabled = status;
            this.txtAdd2.IsEnabled = status;
            this.txtCity.IsEnabled = status;
            this.txtZip.IsEnabled = status;
            this.txtState.IsEnabled = status;
            this.txtContact.IsEnabled = status;
            this.txtPhone.IsEnabled = status;
            this.txtFax.IsEnabled = status;
            this.cboTimezone.IsEnabled = status;

            // The Edit button and the Apply/Cancel pair are never visible at the same time.
            if (status == true)
            {
                this.btnApply.Visibility = Visibility.Visible;
                this.btnCancel.Visibility = Visibility.Visible;
                this.btnEdit.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.btnApply.Visibility = Visibility.Collapsed;
                this.btnCancel.Visibility = Visibility.Collapsed;
                this.btnEdit.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Save entry point used by Apply. Validation runs first and shows its own warning without
        /// touching the cursor. Otherwise the wait cursor is shown and restored on each path, a
        /// failed update shows the save-failed message, and an exception shows a general error and
        /// is logged. It returns true only when every changed field was written.
        /// </summary>
        public bool StoreSettingInfo()
        {
            if (ErrorFree() == false)
                return false;

            this.Cursor = Cursors.Wait;
            try
            {
                // A false return from StoreInfo means one UpdateSystemCompanyInfo call failed.
                // Fields processed before it may already be written, because no rollback happens
                // here.
                if (StoreInfo() == true)
                {
                    this.Cursor = Cursors.Arrow;
                    return true;
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgSaveFail"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgError"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // The exception message is logged along with the file and method names.
                clsFuncs.WriteErrorLog("RefreshFrmGallery", "pnlCompany.xaml.cs", "StoreSettingInfo", ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Compares each field's trimmed text with the trimmed value in dtCompany and calls
        /// UpdateSystemCompanyInfo for that one column only when they differ. Each successful
        /// update writes an audit entry with the old and new values and a "{0} to {1}" template. It
        /// returns false at the first failed update. For example, if Company and City both changed
        /// and the City update fails, the company name is already saved and audited, Zip and the
        /// later fields are skipped, and the method returns false.
        /// </summary>
        protected bool StoreInfo()
        {
            // Trimmed comparison means a change in surrounding spaces alone does not trigger an
            // update.
            if (dtCompany.Rows[0]["Company"].ToString().Trim() != this.txtCompanyName.Text.Trim())
            {
                // The untrimmed text is what gets stored, while the audit entry records the
                // trimmed text.
                if (clsFuncs.UpdateSystemCompanyInfo("Company", this.txtCompanyName.Text) == true)
                {
                    // The audit user is the system user ID, and the location is the second element
                    // of the object array in the selected tree node's Tag.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Company Name", dtCompany.Rows[0]["Company"].ToString().Trim(), this.txtCompanyName.Text.Trim(), "Company name modified from {0} to {1}.");

                    // Besides the stored row, a new company name updates the shared setting and
                    // the main window title straight away.
                    SystemSettings.CompanyName = this.txtCompanyName.Text.Trim();
                    // The title is built in two ways: right-to-left languages get name, version,
                    // two spaces and the company, and other languages get name, version, " - ",
                    // the company and the application name again.
                    if (clsFuncs.IsRightToLeftLanguage())
                        MainWindow.objMainWindow.SoftwareTitle = clsConst.Application_Name + " " + clsConst.Application_Version_Display +
                            "  " + SystemSettings.CompanyName;
                    else
                        MainWindow.objMainWindow.SoftwareTitle = clsConst.Application_Name + " " + clsConst.Application_Version_Display + " - " +
                            SystemSettings.CompanyName + " " + clsConst.Application_Name;
                }
                else
                {
                    return false;
                }
            }

            // Address 1, Address 2, City, Zip and State follow the same update-then-audit pattern,
            // in this order.
            if (dtCompany.Rows[0]["Add1"].ToString().Trim() != this.txtAdd1.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("Add1", this.txtAdd1.Text))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Address 1", dtCompany.Rows[0]["Add1"].ToString().Trim(), this.txtAdd1.Text.Trim(),
                        "Address 1 modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            if (dtCompany.Rows[0]["Add2"].ToString().Trim() != this.txtAdd2.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("Add2", this.txtAdd2.Text))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Address 2", dtCompany.Rows[0]["Add2"].ToString().Trim(), this.txtAdd2.Text.Trim(),
                        "Address 2 modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            if (dtCompany.Rows[0]["City"].ToString().Trim() != this.txtCity.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("City", this.txtCity.Text))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "City", dtCompany.Rows[0]["City"].ToString().Trim(), this.txtCity.Text.Trim(), "City modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            if (dtCompany.Rows[0]["Zip"].ToString().Trim() != this.txtZip.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("Zip", this.txtZip.Text))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Zip", dtCompany.Rows[0]["Zip"].ToString().Trim(), this.txtZip.Text.Trim(), "Zip modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            if (dtCompany.Rows[0]["State"].ToString().Trim() != this.txtState.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("State", this.txtState.Text))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "State", dtCompany.Rows[0]["State"].ToString().Trim(), this.txtState.Text.Trim(), "State modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            // Country is compared only when something is selected, so an empty selection leaves
            // the stored country as it is.
            if (this.cboCountry.SelectedItem != null)
            {
                if (dtCompany.Rows[0]["Country"].ToString().Trim() != this.cboCountry.SelectedItem.ToString().Trim())
                {
                    // A country change does more than the other fields. It updates the shared
                    // country name, calls ShowPayrollControl, sets bChangeCountry and updates the
                    // default payroll, and all of that happens before the audit entry is written.
                    if (clsFuncs.UpdateSystemCompanyInfo("Country", this.cboCountry.SelectedItem.ToString()))
                    {
                        SystemSettings.CountryName = this.cboCountry.SelectedItem.ToString().Trim();
                        MainWindow.ShowPayrollControl();
                        MainWindow.bChangeCountry = true;

                        //update the default payroll
                        Function.UpdateDefaultPayroll();

                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                            AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "Country", dtCompany.Rows[0]["Country"].ToString().Trim(), this.cboCountry.SelectedItem.ToString(), "Country modified from {0} to {1}.");
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // Contact, Email and the four dealer fields use the same pattern as the address
            // fields.
            if (dtCompany.Rows[0]["Contact"].ToString().Trim() != this.txtContact.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("Contact", this.txtContact.Text))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Contact",
                        dtCompany.Rows[0]["Contact"].ToString().Trim(), this.txtContact.Text.Trim(), "Contact modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            if (dtCompany.Rows[0]["Email"].ToString().Trim() != this.txtEmail.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("Email", this.txtEmail.Text))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Email", dtCompany.Rows[0]["Email"].ToString().Trim(), this.txtEmail.Text.Trim(), "Email modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            if (dtCompany.Rows[0]["D_name"].ToString().Trim() != this.txtDName.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("D_name", this.txtDName.Text))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Dealer Name", dtCompany.Rows[0]["D_name"].ToString().Trim(), this.txtDName.Text.Trim(), "Dealer name modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            if (dtCompany.Rows[0]["D_add"].ToString().Trim() != this.txtDAdd.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("D_add", this.txtDAdd.Text))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Dealer Address", dtCompany.Rows[0]["D_add"].ToString().Trim(), this.txtDAdd.Text.Trim(), "Dealer address modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            if (dtCompany.Rows[0]["D_city"].ToString().Trim() != this.txtDCity.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("D_city", this.txtDCity.Text))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Dealer City", dtCompany.Rows[0]["D_city"].ToString().Trim(), this.txtDCity.Text.Trim(), "Dealer city modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            if (dtCompany.Rows[0]["D_state"].ToString().Trim() != this.txtDState.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("D_state", this.txtDState.Text))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Dealer State", dtCompany.Rows[0]["D_state"].ToString().Trim(), this.txtDState.Text.Trim(), "Dealer state modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            if (dtCompany.Rows[0]["Phone"].ToString().Trim() != this.txtPhone.Text.Trim())
            {
                // Phone and Fax are stored trimmed, unlike the earlier fields, which pass the raw
                // text.
                if (clsFuncs.UpdateSystemCompanyInfo("Phone", this.txtPhone.Text.Trim()))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Phone", dtCompany.Rows[0]["Phone"].ToString().Trim(), this.txtPhone.Text.Trim(), "Phone modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            if (dtCompany.Rows[0]["Fax"].ToString().Trim() != this.txtFax.Text.Trim())
            {
                if (clsFuncs.UpdateSystemCompanyInfo("Fax", this.txtFax.Text.Trim()))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Fax", dtCompany.Rows[0]["Fax"].ToString().Trim(), this.txtFax.Text.Trim(), "Fax modified from {0} to {1}.");
                }
                else
                {
                    return false;
                }
            }

            // The time zone is saved only when a zone is selected and the loaded table has a
            // Timezone column, so LoadUI's GMT fallback is never written to a table without that
            // column.
            if (cboTimezone.SelectedItem != null && dtCompany.Columns.Contains("Timezone"))
            {
                if (dtCompany.Rows[0]["Timezone"].ToString().Trim() != cboTimezone.SelectedItem.ToString().Trim())
                {
                    if (clsFuncs.UpdateSystemCompanyInfo("Timezone", cboTimezone.SelectedItem.ToString()))
                    {
                        // A saved time zone also updates the shared company time-zone setting.
                        SystemSettings.CompanyTimeZone = cboTimezone.SelectedItem.ToString().Trim();
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.System.ToString(), "System",
                            AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "Timezone", dtCompany.Rows[0]["Timezone"].ToString().Trim(), cboTimezone.SelectedItem.ToString(), "Timezone modified from {0} to {1}.");
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Maps a flag string to the localized Yes/No text. Only "N" gives No, and anything else,
        /// including empty or other letters, gives Yes.
        /// </summary>
        protected string GetTrueFalseDesc(string index)
        {
            if (index == "N")
                return clsLanguage.YesNo_No;
            else
                return clsLanguage.YesNo_Yes;
        }

        /// <summary>
        /// Checks the required fields in a fixed order: company name, address 1, city, zip, state,
        /// contact, email, phone. It warns about the first one that is empty after trimming, so
        /// whitespace counts as empty, and it stops there. Address 2, fax, country, time zone and
        /// all dealer fields are not checked.
        /// </summary>
        protected bool ErrorFree()
        {
            if (this.txtCompanyName.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgNoCompany"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else if (this.txtAdd1.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgNoAdd1"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else if (this.txtCity.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgNoCity"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else if (this.txtZip.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgNoZip"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else if (this.txtState.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgNoState"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else if (this.txtContact.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgNoContact"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else if (this.txtEmail.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgNoEmail"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else if (this.txtPhone.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgNoPhone"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Only unlocks the controls. Nothing is reloaded, so the values shown are still the ones
        /// from the last LoadUI, which matches dtCompany.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            ShowControlEditState(true);
        }

        /// <summary>
        /// Locks the controls and reloads from storage, which discards any unsaved edits. LoadUI
        /// locks them again as well.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ShowControlEditState(false);
            LoadUI();
        }

        /// <summary>
        /// LoadUI runs only after a fully successful save, which refreshes dtCompany and returns to
        /// read-only mode. After a failure the edits and edit mode stay, but dtCompany still holds
        /// the old values, so fields already written will compare as changed again on the next
        /// Apply.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (StoreSettingInfo() == true)
            {
                LoadUI();
            }
        }
    }
}

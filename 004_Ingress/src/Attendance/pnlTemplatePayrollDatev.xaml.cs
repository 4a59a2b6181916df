/*
 * A WPF panel that loads, shows and lets the user edit one export template's payroll settings:
 * name, last update, target path, consultant number and company number. A caller sets the template
 * ID through ShowPanel or ShowPanelByDoubleClick, and both then call Retrieve_Data. Retrieve_Data
 * reads the template header and the payroll row, fills the text boxes and copies the loaded values
 * into the public *_old fields. The parameterless EnabledController switches edit mode and sets
 * the global SystemSettings.IsEditState. btnPath_Click fills the path box from a save dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;

using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaktionslogik für pnlTemplatePayrollDatev.xaml
    /// </summary>
    public partial class pnlTemplatePayrollDatev : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the language code whose captions were last applied, so Set_Language runs only when
        /// SystemSettings.LanguageCode differs from it.
        /// </summary>
        private string lstrLanguageCode = string.Empty;
        /// <summary>
        /// The parameterless EnabledController reads this flag to pick the direction of its toggle.
        /// </summary>
        private bool _isControlsEnabled = false;

        /// <summary>
        /// The template ID that Retrieve_Data passes, as a string, to both queries.
        /// </summary>
        public int lstrTemplateID = 0;
        public string sTargetID = string.Empty;
        /// <summary>
        /// These fields keep the values as loaded, apart from the text boxes, which the user may
        /// change.
        /// </summary>
        public string sName_old = string.Empty;
        public string sPath_old = string.Empty;
        public string sConsultantNumber_old = string.Empty;
        public string sCompanyNumber_old = string.Empty;

        public pnlTemplatePayrollDatev()
        {
            InitializeComponent();
        }

        public void ShowPanel()
        {
            // The selected item's Tag must be an object array whose first element is the template
            // ID; a Tag of another type makes this cast throw, and the line sits outside any try
            // block.
            lstrTemplateID = clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);

            Retrieve_Data();
        }

        public void ShowPanelByDoubleClick(int idTemplate)
        {
            lstrTemplateID = idTemplate;

            Retrieve_Data();

        }

        private void Retrieve_Data()
        {
            try
            {
                string sPath = string.Empty;
                string sConsultantNumber = string.Empty;
                string sCompanyNumber = string.Empty;

                // Captions are reloaded only on the first load or after a language switch, not on
                // every retrieval.
                if (lstrLanguageCode != SystemSettings.LanguageCode)
                {
                    Set_Language();
                    lstrLanguageCode = SystemSettings.LanguageCode;
                }

                // Only the first row is used. If no row comes back, txtName and txtLastUpdate keep
                // the text from the previously shown template.
                using (DataTable dtTemplateMaster = clsSQL.ExportAttn_Template_Get(lstrTemplateID.ToString(), AppLib.IngressLib.CommonModules.TablePrefix()))
                {
                    if (dtTemplateMaster != null && dtTemplateMaster.Rows.Count > 0)
                    {

                        txtName.Text = sName_old = dtTemplateMaster.Rows[0]["Name"].ToString();
                        // The date is formatted with the format string stored in the same row.
                        txtLastUpdate.Text = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dtTemplateMaster.Rows[0]["LastUpdate"].ToString()), dtTemplateMaster.Rows[0]["DateTimeFormat"].ToString(), true, true);

                        sTargetID = dtTemplateMaster.Rows[0]["TargetID"].ToString()
                            + " - " + dtTemplateMaster.Rows[0]["TargetName"].ToString()
                            + ")";
                    }
                }

                // If this query returns no row, the three locals stay empty, so the path and
                // number boxes are cleared. This differs from the name fields above.
                using (DataTable dt = AppLib.Data.Function.ExportAttn_DatevPayroll_Get(lstrTemplateID.ToString()))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        sPath = dt.Rows[0]["Path"].ToString();
                        sConsultantNumber = dt.Rows[0]["ConsultantNumber"].ToString();
                        sCompanyNumber = dt.Rows[0]["CompanyNumber"].ToString();
                    }
                }

                sPath_old = sPath;
                this.txtPath.Text = sPath;

                sConsultantNumber_old = sConsultantNumber;
                this.txtConsultantNumber.Text = sConsultantNumber;

                sCompanyNumber_old = sCompanyNumber;
                this.txtCompanyNumber.Text = sCompanyNumber;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so any fields set before the failure
                // keep their new values.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "User Interface", "Function = [Retrieve_Data()]", ex.ToString());
            }
        }

        private void Set_Language()
        {
            #region "GROUPBOX" -------------------------------------------------

            // Each caption is looked up by the table prefix joined to a fixed key.
            groupBox.Header = clsFuncs.PopulateMultilangual(CommonModules.TablePrefix() + "166");

            #endregion "GROUPBOX" ----------------------------------------------

            #region "LABELS" ---------------------------------------------------

            tblName.Text = clsFuncs.PopulateMultilangual(CommonModules.TablePrefix() + "04");
            tblLastUpdate.Text = clsFuncs.PopulateMultilangual(CommonModules.TablePrefix() + "05");
            tblPath.Text = clsFuncs.PopulateMultilangual(CommonModules.TablePrefix() + "118");
            btnPath.Content = clsFuncs.PopulateMultilangual(CommonModules.TablePrefix() + "119");
            tblConsultantNumber.Text = clsFuncs.PopulateMultilangual(CommonModules.TablePrefix() + "167");
            tblCompanyNumber.Text = clsFuncs.PopulateMultilangual(CommonModules.TablePrefix() + "168");

            #endregion "LABELS" ------------------------------------------------

        }

        /// <summary>
        /// Toggles edit mode. For example, with the flag false, the first call enables the inputs
        /// and sets IsEditState to true, and a second call reverses both.
        /// </summary>
        public void EnabledController()
        {
            if (_isControlsEnabled == true)
            {
                EnabledController(false);
                _isControlsEnabled = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                _isControlsEnabled = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Sets the inputs and the flag directly and leaves SystemSettings.IsEditState unchanged.
        /// </summary>
        public void EnabledController(bool isEnabled)
        {
            txtName.IsEnabled = isEnabled;
            btnPath.IsEnabled = isEnabled;
            txtPath.IsEnabled = isEnabled;

            _isControlsEnabled = isEnabled;

            txtConsultantNumber.IsEnabled = isEnabled;
            txtCompanyNumber.IsEnabled = isEnabled;
        }

        private void btnPath_Click(object sender, RoutedEventArgs e)
        {
            string sFilter = string.Empty;

            try
            {
                sFilter += "All files (*.*)|*.*";

                Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                dialog.Title = clsFuncs.PopulateMultilangual(CommonModules.TablePrefix() + "004");
                dialog.Filter = sFilter;
                dialog.RestoreDirectory = true;
                // The dialog only picks a path and writes no file here, so picking an existing
                // file does not ask for confirmation.
                dialog.OverwritePrompt = false;

                // ShowDialog returns a nullable bool; a cancelled dialog leaves the path and
                // tooltip unchanged.
                if (dialog.ShowDialog() == true)
                {
                    this.txtPath.Text = dialog.FileName;
                    this.txtPath.ToolTip = dialog.FileName;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "User Interface", "Function = [btnPath_Click()]", ex.ToString());
            }
        }
    }
}

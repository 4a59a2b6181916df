/*
 * Shows and edits the settings of one payroll export template: its name, last-update stamp, export
 * file path and identity type. A caller first sets the template id through ShowPanel, which reads
 * it from the tree selection's Tag, or through ShowPanelByDoubleClick. Both then run the shared
 * loader, which fills the controls from two queries and records the loaded values in the public
 * *_old fields for later comparison. EnabledController switches the editable controls together
 * with the application-wide edit flag, and the path button picks an output file.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

using AppLib.lib;
using DevExpress.Xpf.Editors;
using AppLib.IngressLib;
using AppLib.Data;

namespace Ingress.Attendance
{
    public partial class pnlTemplatePayrollReckon : UserControl
    {
        /// <summary>
        /// Language the labels were last built in; starting empty makes the first load build them
        /// unless the current code is also empty.
        /// </summary>
        private string _PreviousLanguageCode = string.Empty;
        private bool _IsEditMode = false;

        // Transfered Data
        public int lstrTemplateID = 0;
        /// <summary>
        /// Built as version + "_" + language + "_", so version 3 and language EN give "3_EN_"; it
        /// keeps its previous value when the template query returns no row.
        /// </summary>
        public string sTargetID = string.Empty;
        /// <summary>
        /// The *_old fields hold the values as loaded and are overwritten on each load.
        /// </summary>
        public string sName_old = string.Empty;
        public string sPath_old = string.Empty;
        public string sEmploymentID_old = string.Empty;
        public string sUserID_old = string.Empty;

        public pnlTemplatePayrollReckon()
        {
            InitializeComponent();
        }

        public void ShowPanel()
        {
            // Expects the selected item's Tag to be an object array whose first element is the
            // template id; any other shape throws here.
            lstrTemplateID = clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);

            dspShowPanel();
        }

        public void ShowPanelByDoubleClick(int idTemplate)
        {
            lstrTemplateID = idTemplate;

            dspShowPanel();
        }

        private void dspShowPanel()
        {
            try
            {
                string sPath = string.Empty;
                // With these defaults, when no archive row exists, both identity radio checks end
                // up set true.
                string sEmploymentID = "T";
                string sUserID = "1";

                // Check language
                if (_PreviousLanguageCode != SystemSettings.LanguageCode)
                {
                    dspPopulateControls();
                    _PreviousLanguageCode = SystemSettings.LanguageCode;
                }

                using (DataTable dtTemplate = clsSQL.ExportAttn_Template_Get(lstrTemplateID.ToString(), SystemSettings.UserName))
                {
                    if ((dtTemplate != null) && (dtTemplate.Rows.Count > 0))
                    {
                        txtName.Text = sName_old = dtTemplate.Rows[0]["ed_Name"].ToString();
                        txtLastUpdate.Text = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dtTemplate.Rows[0]["ed_UpdateDate"].ToString()), dtTemplate.Rows[0]["ed_UpdatedBy"].ToString(), true, true);
                        sTargetID = dtTemplate.Rows[0]["ed_Version"].ToString() + "_" + dtTemplate.Rows[0]["ed_Language"].ToString() + "_";
                    }
                }

                using (DataTable dtTemplateInfo = AppLib.Data.ReckonPayroll.ExportAttn_ReckonPayroll_Get(this.lstrTemplateID.ToString()))
                {
                    if ((dtTemplateInfo != null) && (dtTemplateInfo.Rows.Count > 0))
                    {
                        sPath = dtTemplateInfo.Rows[0]["ArchiveFolderPath"].ToString();
                        // Both identity values come from the same IdentityType column, so a stored
                        // "1" checks only the user-ID button and a stored "T" only the
                        // employment-ID button.
                        sUserID = dtTemplateInfo.Rows[0]["IdentityType"].ToString();
                        sEmploymentID = dtTemplateInfo.Rows[0]["IdentityType"].ToString();
                    }
                }

                sPath_old = sPath;
                txtPath.Text = sPath;

                sUserID_old = sUserID;
                rdbUserID.IsChecked = sUserID == "1" ? true : false;

                sEmploymentID_old = sEmploymentID;
                rdbEmploymentID.IsChecked = sEmploymentID == "T" ? true : false;

                // Any other stored value leaves both unchecked, so user ID becomes the fallback
                // choice.
                if (rdbUserID.IsChecked == false && rdbEmploymentID.IsChecked == false)
                    rdbUserID.IsChecked = true;
            }
            catch (Exception ex)
            {
                // Errors are only logged; controls keep whatever was filled before the failure.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
        }

        private void dspPopulateControls()
        {
            groupBox.Header = clsFuncs.PopulateMultilangual("设置模板");

            tblName.Text = clsFuncs.PopulateMultilangual("模板名称");
            tblLastUpdate.Text = clsFuncs.PopulateMultilangual("上次更新");

            tblPath.Text = clsFuncs.PopulateMultilangual("导出至");
            btnPath.Content = clsFuncs.PopulateMultilangual("浏览");

            tblID.Text = clsFuncs.PopulateMultilangual("ID类型");
            tblUserID.Text = clsFuncs.PopulateMultilangual("用户ID");
            tblEmploymentID.Text = clsFuncs.PopulateMultilangual("工号");
        }
        
        public void EnabledController()
        {
            // Flips between edit and view mode and mirrors the result into the application-wide
            // edit flag.
            if (_IsEditMode)
            {
                EnabledController(false);
                _IsEditMode = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                _IsEditMode = true;
                SystemSettings.IsEditState = true;
            }
        }

        public void EnabledController(bool isEnabled)
        {
            txtName.IsEnabled = isEnabled;
            btnPath.IsEnabled = isEnabled;
            txtPath.IsEnabled = isEnabled;
            rdbUserID.IsEnabled = isEnabled;
            rdbEmploymentID.IsEnabled = isEnabled;

            // Sets the mode flag as well, so calling this overload directly keeps the toggle above
            // in step.
            _IsEditMode = isEnabled;
        }

        private void btnPath_Click(object sender, RoutedEventArgs e)
        {
            string fileTypes = string.Empty;

            try
            {
                fileTypes += "XML格式 (*.xml)|*.xml";

                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Title = clsFuncs.PopulateMultilangual("选择SaveFolder");
                dialog.Filter = fileTypes;
                dialog.RestoreDirectory = true;
                // With overwrite prompting off, picking an existing file gives no warning; the
                // path is only placed in the text box here.
                dialog.OverwritePrompt = false;

                bool? Result = dialog.ShowDialog();

                // ShowDialog returns false or null on cancel; only true updates the path and its
                // tooltip.
                if (Result == true)
                {
                    txtPath.Text = dialog.FileName;
                    txtPath.ToolTip = dialog.FileName;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
        }
    }
}

/*
 * Shows and edits one payroll export template in a WPF panel. ShowPanel or ShowPanelByDoubleClick
 * sets the template id, and ShowPanel_Process then reads the template header and its payroll
 * settings from the database. It fills the text boxes, check boxes and radio buttons, and keeps
 * each loaded value in a matching _old field. EnabledController switches the panel between view
 * and edit mode, and the check box handlers let each export path box and its browse button be used
 * only while edit mode is on and that export is ticked. The browse buttons pick an .xls file name
 * through a save dialog and write it into the path box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using AppLib.lib;
using Microsoft.Win32;
using AppLib.Data;
using AppLib.IngressLib;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for pnlTemplatePayrollSQL.xaml
    /// </summary>
    public partial class pnlTemplatePayrollSQL : UserControl
    {
        #region VARIABLE DEFINITION
        /// <summary>
        /// Language code whose labels SetLabelLanguage last applied; ShowPanel_Process compares it
        /// with SystemSettings.LanguageCode so labels are rebuilt only after the language changes.
        /// </summary>
        string lLanguageCode = string.Empty;
        /// <summary>
        /// True while the panel is in edit mode; both EnabledController overloads set it, and the
        /// Checked handlers read it to decide whether the path controls may be enabled.
        /// </summary>
        bool flagEditMode ;

        /// <summary>
        /// Id of the template being shown, set by ShowPanel or ShowPanelByDoubleClick;
        /// ShowPanel_Process passes it as a string to both database reads.
        /// </summary>
        public int lstrTemplateID=0;
        /// <summary>
        /// Built in ShowPanel_Process as UserName, a dash, LocationName and a trailing dash, so
        /// user admin at location HQ gives admin-HQ-. It is left unchanged when the header read
        /// returns no row.
        /// </summary>
        public string  sTargetID=string .Empty ;

        //--old from binding
        public string sName_old = string.Empty;
        /// <summary>
        /// Snapshot of each value as ShowPanel_Process loaded it, written next to the matching
        /// control; this file only writes these fields. From here down they reset to empty or
        /// default values whenever the payroll settings read returns no row.
        /// </summary>
        public string sEmploymentID_old = string.Empty;
        public string sUserID_old = string.Empty;
        public string sPathLeave_old = string.Empty;
        public string sPathOT_old = string.Empty;
        public string sPathShort_old = string.Empty;
        public string sExportOT_old = string.Empty;
        public string sExportLeave_old = string.Empty;
        public string sExportShort_old = string.Empty;
        public string sWdw_old = string.Empty;
        public string sWdo_old = string.Empty;
        public string sWddo_old = string.Empty;
        public string sOdw_old = string.Empty;
        public string sOdo_old = string.Empty;
        public string sOddo_old = string.Empty;
        public string sHdw_old = string.Empty;
        public string sHdo_old = string.Empty;
        public string sHddo_old = string.Empty;
        public string sRdw_old = string.Empty;
        public string sRdo_old = string.Empty;
        public string sRddo_old = string.Empty;
        public string sAb_code_old = string.Empty;
        /// <summary>
        /// Holds the raw ExportOTWorkUnit text before it is mapped onto rdb1 or rdb2, so it can
        /// differ from what the radio buttons show.
        /// </summary>
        public string sExportOTWorkUnit_old = string.Empty;
        #endregion VARIABLE DEFINITION
        #region FUNCTION

        public pnlTemplatePayrollSQL()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ADDITIONAL FUNCTION : Show Panel DEFAULT IN Client
        /// </summary>
        public void ShowPanel()
        {
            //--check selected item in WinTemplate
            lstrTemplateID = clsCommon.ToInt(((object[])Attendance.winTemplate.mySelectedItem.Tag)[0]);
            // The line above expects the selected item's Tag in Attendance.winTemplate to be an
            // object array whose first element is the template id. The cast and the indexing throw
            // if no item is selected or the Tag has another shape, and nothing here catches that.
            this.ShowPanel_Process();
        }

        /// <summary>
        /// ADDITIONAL FUNCTION : Show Panel DEFAULT IN Client
        /// </summary>
        public void ShowPanelByDoubleClick(int idTemplate)
        {
            // Unlike ShowPanel, this takes the id directly and does not read the selected item's
            // Tag.
            lstrTemplateID = idTemplate;
            this.ShowPanel_Process();
        }

        /// <summary>
        /// PROCESS FUCTION : Get Template one record byStrTemplateID
        /// </summary>
        private void ShowPanel_Process()
        {
            // Any exception is logged and not rethrown, so a failure part-way leaves the controls
            // filled only up to the step that failed.
            try
            {
                string sRefPath_Short = string.Empty;
                string sRefPath_Leave = string.Empty;
                string sRefPath_OT = string.Empty;
                // All three export flags start as Constants.EXPORT_OT and keep that value when the
                // settings read returns no row; each is later compared with its own constant,
                // EXPORT_OT, EXPORT_LEAVE or EXPORT_SHORT.
                string sExportOT_Short = Constants.EXPORT_OT;
                string sExportLeave = Constants.EXPORT_OT;
                string sExportOT = Constants.EXPORT_OT;

                string sWdw = string.Empty;
                string sWdo = string.Empty;
                string sWddo = string.Empty;
                string sHdw = string.Empty;
                string sHdo = string.Empty;
                string sHddo = string.Empty;
                string sRdw = string.Empty;
                string sRdo = string.Empty;
                string sRddo = string.Empty;
                string sOdw = string.Empty;
                string sOdo = string.Empty;
                string sOddo = string.Empty;
                string sAb_code = string.Empty;

                string sUserID = string.Empty;
                string sEmploymentID = string.Empty;

                string strExportOTWorkUnit = string.Empty;

                // Labels are rebuilt before any data is read, so they are current even if a read
                // below fails.
                if (lLanguageCode != SystemSettings.LanguageCode)
                {
                    SetLabelLanguage();
                    lLanguageCode = SystemSettings.LanguageCode;
                }
                // Reads the template header and uses only the first row. When the result is null
                // or empty, txtName, txtLastUpdate, sName_old and sTargetID keep what the
                // previously shown template left in them.
                using (DataTable dt1 = clsSQL.ExportAttn_Template_Get (lstrTemplateID.ToString (), "Ref"))
                {
                    if (dt1 != null)
                    {
                        if (dt1.Rows.Count > 0)
                        {
                            // The chained assignment gives the box and its snapshot the same text.
                            sName_old = this.txtName.Text = dt1.Rows[0]["ExportName"].ToString();

                            // The insert time is formatted by clsFuncs.Process_DateTime, using the
                            // row's own dateDMY value as the date order.
                            this.txtLastUpdate.Text = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dt1.Rows[0]["InsertDateTime"].ToString()), dt1.Rows[0]["dateDMY"].ToString(), true, true);
                            this.sTargetID = dt1.Rows[0]["UserName"].ToString() + "-" + dt1.Rows[0]["LocationName"].ToString() + "-";
                        }
                    }
                }
                // Reads the payroll settings for the same id and uses only row 0. Each column is
                // taken with ToString, so a DBNull arrives as an empty string.
                using (DataTable dt = SqlPayroll.ExportAttn_SQLPayroll_Get(lstrTemplateID.ToString()))
                {
                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            sRefPath_Leave = dt.Rows[0]["RefPath_Leave"].ToString();
                            sRefPath_OT = dt.Rows[0]["RefPath_OT"].ToString();
                            sRefPath_Short = dt.Rows[0]["RefPath_Short"].ToString();
                            sExportOT = dt.Rows[0]["ExportOT"].ToString();
                            sExportLeave = dt.Rows[0]["ExportLeave"].ToString();
                            sExportOT_Short = dt.Rows[0]["ExportShort"].ToString();
                            sWdw = dt.Rows[0]["WdW"].ToString();
                            sWdo = dt.Rows[0]["WdO"].ToString();
                            sWddo = dt.Rows[0]["WddO"].ToString();
                            sHdw = dt.Rows[0]["HdW"].ToString();
                            sHdo = dt.Rows[0]["HdO"].ToString();
                            sHddo = dt.Rows[0]["HddO"].ToString();
                            sRdw = dt.Rows[0]["RdW"].ToString();
                            sRdo = dt.Rows[0]["RdO"].ToString();
                            sRddo = dt.Rows[0]["RddO"].ToString();
                            sOdw = dt.Rows[0]["OdW"].ToString();
                            sOdo = dt.Rows[0]["OdO"].ToString();
                            sOddo = dt.Rows[0]["OddO"].ToString();
                            sAb_code = dt.Rows[0]["AB"].ToString();
                            sUserID= dt.Rows[0]["UserID"].ToString();
                            sEmploymentID= dt.Rows[0]["EmploymentID"].ToString();
                            strExportOTWorkUnit=dt.Rows[0]["ExportOTWorkUnit"].ToString();
                        }
                    }
                }
                // Unlike the header fields, the path boxes are always overwritten, with empty
                // strings when no settings row was found.
                sPathLeave_old = this.txtPathLeave.Text = sRefPath_Leave;
                sPathOT_old = this.txtPathOT.Text = sRefPath_OT;
                sPathShort_old = this.txtPathShort.Text = sRefPath_Short;
                // Cuts the OT flag at its first dot before comparing, so a stored 1.0 is compared
                // as 1; the leave and short flags are compared exactly as read.
                if (sExportOT.Contains(".")) sExportOT = sExportOT.Remove(sExportOT.IndexOf('.'));
                
                sExportOT_old = sExportOT;
                // The snapshot keeps the truncated text, not the raw column value.
                chkExportOT.IsChecked = (sExportOT_old == Constants.EXPORT_OT);

                sExportLeave_old = sExportLeave;
                chkExportLeave.IsChecked = (sExportLeave == Constants.EXPORT_LEAVE);

                sExportShort_old = sExportOT_Short;
                chkExportShort.IsChecked = (sExportOT_Short == Constants.EXPORT_SHORT);

                sExportOTWorkUnit_old = strExportOTWorkUnit;
                // Hour or Hours selects rdb1 and Minute selects rdb2. An empty unit defaults to
                // rdb1, while any other non-empty text sets both buttons unchecked, so neither is
                // selected.
                if (strExportOTWorkUnit!="")
                {
                    rdb1.IsChecked = (strExportOTWorkUnit=="Hour" || strExportOTWorkUnit=="Hours");
                    rdb2.IsChecked = (strExportOTWorkUnit == "Minute");
                }
                else
                    rdb1.IsChecked = true;

                //--handle user id format if null set with UserID
                sUserID_old= sUserID;
                // When the stored values match neither Constants.USERID nor
                // Constants.EMPLOYEMENTID, both buttons end unchecked and the fallback below picks
                // rdbUserID. The snapshots still hold the raw stored values.
                rdbUserID.IsChecked = (sUserID == Constants.USERID);
                sEmploymentID_old = sEmploymentID;
                rdbEmploymentID.IsChecked = (sEmploymentID == Constants.EMPLOYEMENTID);
                if (rdbUserID.IsChecked == false && rdbEmploymentID.IsChecked == false) rdbUserID.IsChecked = true;

                // Each day type gets three boxes, filled from its W, O and ddO columns read above,
                // and each value is also kept in its snapshot.
                sWdw_old = sWdw;
                this.txtWD.Text = sWdw;
                sWdo_old = sWdo;
                this.txtWDO.Text = sWdo;
                sWddo_old = sWddo;
                this.txtWDDO.Text = sWddo;

                sOdw_old = sOdw;
                this.txtOD.Text = sOdw;
                sOdo_old = sOdo;
                this.txtODO.Text = sOdo;
                sOddo_old = sOddo;
                this.txtODDO.Text = sOddo;

                sHdw_old = sHdw;
                this.txtHD.Text = sHdw;
                sHdo_old = sHdo;
                this.txtHDO.Text = sHdo;
                sHddo_old = sHddo;
                this.txtHDDO.Text = sHddo;

                sRdw_old = sRdw;
                this.txtRD.Text = sRdw;
                sRdo_old = sRdo;
                this.txtRDO.Text = sRdo;
                sRddo_old = sRddo;
                this.txtRDDO.Text = sRddo;

                // The absent code has a single box, labelled with SystemSettings.ContentAbsent in
                // SetLabelLanguage.
                sAb_code_old = sAb_code;
                this.txtAbsent.Text = sAb_code;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }


        #region SETUP MULTILANGUAL
        /// <summary>
        /// FUNCTION PROCESS : SETUP MULTILANGUANGUAL
        /// </summary>
        private void SetLabelLanguage()
        {
            // Each label text is looked up by a Template|number key through
            // clsFuncs.PopulateMultilangual.
            this.groupBox.Header = clsFuncs.PopulateMultilangual("Template|6900");
            this.tblName.Text = clsFuncs.PopulateMultilangual("Template|1361");
            this.tblLastUpdate.Text = clsFuncs.PopulateMultilangual("Template|6914");
            this.btnPathLeave.Content = clsFuncs.PopulateMultilangual("Template|6920");
            this.btnPathOT.Content = clsFuncs.PopulateMultilangual("Template|6921");
            this.btnPathShort.Content = clsFuncs.PopulateMultilangual("Template|6922");
            this.tblExportOT.Text = clsFuncs.PopulateMultilangual("Template|6908");
            this.tblExportLeave.Text = clsFuncs.PopulateMultilangual("Template|6910");
            this.tblExportShort.Text = clsFuncs.PopulateMultilangual("Template|6923");            
            tblID.Text = clsFuncs.PopulateMultilangual("Template|6911");
            this.tblUserID.Text = clsFuncs.PopulateMultilangual("Template|6912");
            this.tblEmploymentID.Text = clsFuncs.PopulateMultilangual("Template|6913");

            // Day-type labels take shared texts from MainWindow and SystemSettings rather than
            // keys, so they show whatever those values hold when this runs.
            tblWDay.Text = MainWindow.gContentWorkday;
            tblHDay.Text=MainWindow.gContentHoliday;
            tblRDay.Text=MainWindow.gContentRestday;
            tblODay.Text = MainWindow.gContentOffday;
            tblADay.Text = SystemSettings.ContentAbsent;

            tblWork.Text = clsFuncs.PopulateMultilangual("Template|6924");
            tblOvertime.Text = clsFuncs.PopulateMultilangual("Template|6925");
            tblDiffOvertime.Text = clsFuncs.PopulateMultilangual("Template|6927");
            tblExportOTWorkUnit.Text = clsFuncs.PopulateMultilangual("Template|6928");
            
        }
        #endregion SETUP MULTILANGUAL
        #region ENABLED TOGGLE CONTROLER
        /// <summary>
        /// ADDITIONAL FUNCTION : EDIT MODE Controller
        /// </summary>
        public void EnabledController()
        {
            // Flips edit mode: the overload below does the control work, and
            // SystemSettings.IsEditState is a global that follows the new mode.
            if (this.flagEditMode == true)
            {
                // The overload already sets flagEditMode; the assignment after it repeats the same
                // value.
                EnabledController(false);
                this.flagEditMode = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                this.flagEditMode = true;
                SystemSettings.IsEditState = true ;
            }
        }
        /// <summary>
        /// ADDITIONAL FUNCTION : Enabled Controller
        /// </summary>
        /// <param name="isEnabled">True or False Controller</param>
        public void EnabledController(bool isEnabled)
        {
            // First sets every editable control to isEnabled. It also sets flagEditMode but,
            // unlike the toggle above, leaves SystemSettings.IsEditState untouched.
            this.txtName.IsEnabled = isEnabled;

            this.btnPathLeave.IsEnabled = isEnabled;
            this.txtPathLeave.IsEnabled = isEnabled;
            this.btnPathOT.IsEnabled = isEnabled;
            this.txtPathOT.IsEnabled = isEnabled;

            this.btnPathShort.IsEnabled = isEnabled;
            this.txtPathShort.IsEnabled = isEnabled;

            this.flagEditMode = isEnabled;
            this.chkExportOT.IsEnabled = isEnabled;
            this.chkExportLeave.IsEnabled = isEnabled;
            this.chkExportShort.IsEnabled = isEnabled;
            this.rdbUserID.IsEnabled = isEnabled;
            this.rdbEmploymentID.IsEnabled = isEnabled;

            this.txtWD.IsEnabled = isEnabled;
            this.txtWDO.IsEnabled = isEnabled;
            this.txtWDDO.IsEnabled = isEnabled;
            this.txtOD.IsEnabled = isEnabled;
            this.txtODO.IsEnabled = isEnabled;
            this.txtODDO.IsEnabled = isEnabled;
            this.txtHD.IsEnabled = isEnabled;
            this.txtHDO.IsEnabled = isEnabled;
            this.txtHDDO.IsEnabled = isEnabled;
            this.txtRD.IsEnabled = isEnabled;
            this.txtRDO.IsEnabled = isEnabled;
            this.txtRDDO.IsEnabled = isEnabled;
            this.txtAbsent.IsEnabled = isEnabled;

            this.rdb1.IsEnabled = isEnabled;
            this.rdb2.IsEnabled = isEnabled;
            // Only when enabling, each path box and browse button is narrowed to whether its
            // export is ticked, since the lines above enabled them unconditionally. When
            // disabling, everything stays disabled.
            if (isEnabled == true)
            {
                if (chkExportLeave.IsChecked == true)
                { this.txtPathLeave.IsEnabled = true; this.btnPathLeave.IsEnabled = true; }
                else
                { this.txtPathLeave.IsEnabled = false; this.btnPathLeave.IsEnabled = false; }
            
                if (chkExportOT.IsChecked == true)
                { this.txtPathOT.IsEnabled = true; this.btnPathOT.IsEnabled = true; }
                else
                { this.txtPathOT.IsEnabled = false; this.btnPathOT.IsEnabled = false; }

                if (chkExportShort.IsChecked == true)
                { this.txtPathShort.IsEnabled = true; this.btnPathShort.IsEnabled = true; }
                else
                { this.txtPathShort.IsEnabled = false; this.btnPathShort.IsEnabled = false; }
            }
        }
        #endregion ENABLED TOGGLE CONTROLER
        #region EXPORT PATH CLICKED
        private void exportPathLeave_Click(object sender, RoutedEventArgs e)
        {
            // Opens a save dialog limited to .xls names. OverwritePrompt is off, so choosing an
            // existing file asks for no confirmation, and RestoreDirectory puts the working
            // directory back afterwards. The dialog only picks a name; no file is written here.
            string exportFilter = string.Empty;
            try
            {
                exportFilter += "Excel XML(*.xls)|*.xls"; // Filter file xls..;

                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.Title = clsFuncs.PopulateMultilangual("Template|6929");
                saveFile.Filter = exportFilter;
                saveFile.RestoreDirectory = true;
                saveFile.OverwritePrompt = false;

                // ShowDialog returns false or null on cancel, leaving the current path text
                // unchanged; on OK the full name goes into both the box and its tooltip.
                if (saveFile.ShowDialog() == true)
                {
                    this.txtPathLeave.Text = saveFile.FileName;
                    this.txtPathLeave.ToolTip = saveFile.FileName;
                }
            }
            catch (Exception ex)
            {
                // A failure while building or showing the dialog is logged and the path text is
                // left as it was.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }
        /// <summary>
        /// Same flow as exportPathLeave_Click, but it writes into txtPathOT and uses its own title
        /// key.
        /// </summary>
        private void exportPathOT_Click(object sender, RoutedEventArgs e)
        {
            string exportFilter = string.Empty;
            try
            {
                exportFilter += "Excel XML(*.xls)|*.xls"; // Filter file xls..;

                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.Title = clsFuncs.PopulateMultilangual("Template|6930");
                saveFile.Filter = exportFilter;
                saveFile.RestoreDirectory = true;
                saveFile.OverwritePrompt = false;

                if (saveFile.ShowDialog() == true)
                {
                    this.txtPathOT.Text = saveFile.FileName;
                    this.txtPathOT.ToolTip = saveFile.FileName;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }
        /// <summary>
        /// Same flow again, writing into txtPathShort with its own title key.
        /// </summary>
        private void exportPathShort_Click(object sender, RoutedEventArgs e)
        {
            string exportFilter = string.Empty;
            try
            {
                exportFilter += "Excel XML(*.xls)|*.xls"; // Filter file xls..;

                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.Title = clsFuncs.PopulateMultilangual("Template|6931");
                saveFile.Filter = exportFilter;
                saveFile.RestoreDirectory = true;
                saveFile.OverwritePrompt = false;

                if (saveFile.ShowDialog() == true)
                {
                    this.txtPathShort.Text = saveFile.FileName;
                    this.txtPathShort.ToolTip = saveFile.FileName;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }
        #endregion EXPORT PATH
        #region TOGGLE EXPORT OT
        private void chkExportOT_Checked(object sender, RoutedEventArgs e)
        {
            // Checked also fires when ShowPanel_Process sets IsChecked during loading. Outside
            // edit mode the path controls stay disabled, so loading a template never unlocks them.
            if (this.flagEditMode == false)
            {
                this.btnPathOT.IsEnabled = false;
                this.txtPathOT.IsEnabled = false;
            }
            else
            {
                // In edit mode the path controls follow the check box; the else branch covers
                // IsChecked being false or null.
                if (chkExportOT.IsChecked == true)
                {
                    this.btnPathOT.IsEnabled = true;
                    this.txtPathOT.IsEnabled = true;
                }
                else
                {
                    this.btnPathOT.IsEnabled = false;
                    this.txtPathOT.IsEnabled = false;
                }
            }
        }
        #endregion TOGGLE EXPORT OT
        #region TOGGLE EXPORT LEAVE
        /// <summary>
        /// Same rule as chkExportOT_Checked, applied to the leave path box and button.
        /// </summary>
        private void chkExportLeave_Checked(object sender, RoutedEventArgs e)
        {
            if (this.flagEditMode == false)
            {
                this.btnPathLeave.IsEnabled = false;
                this.txtPathLeave.IsEnabled = false;
            }
            else
            {
                if (chkExportLeave.IsChecked == true)
                {
                    this.btnPathLeave.IsEnabled = true;
                    this.txtPathLeave.IsEnabled = true;
                }
                else
                {
                    this.btnPathLeave.IsEnabled = false;
                    this.txtPathLeave.IsEnabled = false;
                }
            }
        }
        #endregion TOGGLE EXPORT LEAVE
        #region TOGGLE EXPORT OT SHORT
        /// <summary>
        /// Same rule, applied to the short path box and button through chkExportShort.
        /// </summary>
        private void chkExportOTShort_Checked(object sender, RoutedEventArgs e)
        {
            if (this.flagEditMode == false)
            {
                this.btnPathShort.IsEnabled = false;
                this.txtPathShort.IsEnabled = false;
            }
            else
            {
                if (this.chkExportShort.IsChecked == true)
                {
                    this.btnPathShort.IsEnabled = true;
                    this.txtPathShort.IsEnabled = true;
                }
                else
                {
                    this.btnPathShort.IsEnabled = false;
                    this.txtPathShort.IsEnabled = false;
                }
            }
        }
        #endregion TOGGLE EXPORT OT SHORT

        #region TOGGLE UNCHECKED
        /// <summary>
        /// Unticking disables the path controls in any mode without checking flagEditMode, and the
        /// entered path text is kept.
        /// </summary>
        private void chkExportOT_Unchecked(object sender, RoutedEventArgs e)
        {
            this.btnPathOT.IsEnabled = false;
            this.txtPathOT.IsEnabled = false;
        }
        /// <summary>
        /// Same as the OT case, for the leave path controls.
        /// </summary>
        private void chkExportLeave_Unchecked(object sender, RoutedEventArgs e)
        {
            this.btnPathLeave.IsEnabled = false;
            this.txtPathLeave.IsEnabled = false;
        }
        /// <summary>
        /// Same as the OT case, for the short path controls.
        /// </summary>
        private void chkExportOTShort_Unchecked(object sender, RoutedEventArgs e)
        {
            this.btnPathShort.IsEnabled = false;
            this.txtPathShort.IsEnabled = false;
        }
        #endregion TOGGLE UNCHECKED


        #endregion FUNCTION
    }
}

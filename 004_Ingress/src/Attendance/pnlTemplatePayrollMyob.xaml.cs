/*
 * Lets the user view and edit one MYOB payroll export template: its name, output path, ID choice,
 * fifteen day/hour code boxes and per-leave-type hours. ShowPanel and ShowPanelByDoubleClick set
 * the template ID and call Process_RefreshData. That method relabels the controls if the language
 * changed and fills a leave-type grid from clsSQL.LeaveType_Get. It then loads the template row
 * and its MYOB settings row, copying each value into both a control and a public *_old field.
 * Finally it parses the saved leave-type string into the grid, dropping entries whose IDs no
 * longer exist. EnabledController switches the panel between read-only and edit mode.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Controls;

using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlTemplatePayrollMyob.xaml
    /// </summary>
    public partial class pnlTemplatePayrollMyob : UserControl
    {
        #region Fields

        /// <summary>
        /// Compared with SystemSettings.LanguageCode on each refresh; the labels are rebuilt only
        /// when the two differ.
        /// </summary>
        private string mLanguageCode = string.Empty;
        /// <summary>
        /// Tracks the current edit mode so the parameterless EnabledController can flip it.
        /// </summary>
        private bool  mIsEnabledGroupBox = false;
        /// <summary>
        /// Stays false until the first tab selection change, so that first change is not copied
        /// into winTemplate.mySelectedIndex.
        /// </summary>
        private bool mIsMoveController = false;

        /// <summary>
        /// ID of the template being shown; set by ShowPanel or ShowPanelByDoubleClick before every
        /// refresh.
        /// </summary>
        public int lstrTemplateID = 0;
        /// <summary>
        /// Set to the template's LastUpdate and LastUpdateUser joined by ':', with a trailing ':'.
        /// </summary>
        public string sTargetID = string.Empty;

        /// <summary>
        /// The *_old fields hold each value as it was loaded by the last refresh, so they keep that
        /// copy while the user edits the controls.
        /// </summary>
        public string sName_old = string.Empty;
        public string sPath_old = string.Empty;       
        public string sEmploymentID_old = string.Empty;
        public string sUserID_old = string.Empty;
        public string sWd_old = string.Empty;
        public string sWdo_old = string.Empty;
        public string sWddo_old = string.Empty;
        public string sHd_old = string.Empty;
        public string sHdo_old = string.Empty;
        public string sHddo_old = string.Empty;
        public string sRd_old = string.Empty;
        public string sRdo_old = string.Empty;
        public string sRddo_old = string.Empty;
        public string sOd_old = string.Empty;
        public string sOdo_old = string.Empty;
        public string sOddo_old = string.Empty;
        public string sAd_old = string.Empty;
        public string sAdo_old = string.Empty;
        public string sAddo_old = string.Empty;
        /// <summary>
        /// Holds the leave-type string as read from the database, before entries with unknown
        /// leave-type IDs are pruned.
        /// </summary>
        public string sLeaveType_old = string.Empty;        

        #endregion

        #region Constructor

        public pnlTemplatePayrollMyob()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        public void ShowPanel()
        {
            // The selected item's Tag is an object array whose first element is the template ID.
            lstrTemplateID =  clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);
            Process_RefreshData();
        }

        public void ShowPanelByDoubleClick(int idTemplate)
        {
            lstrTemplateID = idTemplate;
            Process_RefreshData();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each step reads from the database, so calling this again discards unsaved edits in the
        /// controls. Any exception is logged and the remaining steps are skipped, which can leave
        /// the panel partly filled.
        /// </summary>
        private void Process_RefreshData()
        {
            try
            {
                DataTable ldtbEmployee;
                string[] larrTmpParameter;
                string[] larrTmpValue;
                char[] lcharSeparators;
                char[] lcharValueSeparators;
                int lintCountDelete = 0;
                int lintCountLength = 0;
                int lintCountValue = 0;
                int lintCountCC = 0;
                string lstrPath = string.Empty;

                // Defaults used when the template has no MYOB settings row; a loaded row replaces
                // them.
                string lstrEmploymentID = SystemSettings.GetMessageSystem(1362970);
                string lstrUserID = SystemSettings.GetMessageSystem(1362976);
                string lstrWd = string.Empty;
                string lstrWdo = string.Empty;
                string lstrWddo = string.Empty;
                string lstrHd = string.Empty;
                string lstrHdo = string.Empty;
                string lstrHddo = string.Empty;
                string lstrRd = string.Empty;
                string lstrRdo = string.Empty;
                string lstrRddo = string.Empty;
                string lstrOd = string.Empty;
                string lstrOdo = string.Empty;
                string lstrOddo = string.Empty;
                string lstrAd = string.Empty;
                string lstrAdo = string.Empty;
                string lstrAddo = string.Empty;
                string lstrLeaveType = string.Empty;

                
                // The labels are rebuilt before the data is loaded, and only when the language has
                // changed since the last refresh.
                if (mLanguageCode != SystemSettings.LanguageCode)
                {
                    Process_PopulateControl();
                    mLanguageCode = SystemSettings.LanguageCode;
                }

                #region Get Data Leave Type                               

                // The grid gets a new table on every refresh. LeaveHour starts empty and is filled
                // later from the template's saved string.
                DataTable ldtbLeaveHour = new DataTable();
                ldtbLeaveHour.Columns.Add("No", typeof(int));
                ldtbLeaveHour.Columns.Add("ID", typeof(int));
                ldtbLeaveHour.Columns.Add("LeaveType", typeof(string));
                ldtbLeaveHour.Columns.Add("LeaveHour", typeof(string));
                

                DataRow ldtRow;
                using (DataTable ldtbListLeaveType = clsSQL.LeaveType_Get())
                {
                    foreach (DataRow ldtRowListLeaveType in ldtbListLeaveType.Rows)
                    {
                        ldtRow = ldtbLeaveHour.NewRow();

                        // No takes the source row's ID, but the grid shows each row's position
                        // instead (see grdLeaveType_CustomColumnDisplayText).
                        ldtRow["No"] = ldtRowListLeaveType["ID"];
                        ldtRow["ID"] = Convert.ToInt32(ldtRowListLeaveType["LeaveType_ID"]);
                        ldtRow["LeaveType"] = ldtRowListLeaveType["Name"].ToString();
                        ldtRow["LeaveHour"] = "";                    
                        ldtbLeaveHour.Rows.Add(ldtRow);                    
                    }
                }

                // The grid must be bound here, because the parsing loop below reads and writes its
                // cells by row index.
                grdLeaveType.ItemsSource = ldtbLeaveHour;

                #endregion

                using (DataTable dt = clsSQL.ExportAttn_Template_Get(lstrTemplateID.ToString(), "Myob"))
                {
                    // With no template row, the name and last-update boxes keep whatever the
                    // previous template put there.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        txtName.Text = sName_old = dt.Rows[0]["Name"].ToString();
                        txtLastUpdate.Text = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dt.Rows[0]["LastUpdate"].ToString()), dt.Rows[0]["LastUpdateUser"].ToString(), true, true);
                        // The template row's LastUpdate and LastUpdateUser are joined with ':' and
                        // stored in sTargetID.
                        sTargetID = dt.Rows[0]["LastUpdate"].ToString() + ":" + dt.Rows[0]["LastUpdateUser"].ToString() + ":";
                    }
                }

                // Only the first row is read. With no row, every code box and the path are
                // cleared, and the ID choice falls back to the defaults above.
                using (DataTable dt = AppLib.Data.MyobPayroll.ExportAttn_MyobPayroll_Get(lstrTemplateID.ToString()))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        lstrPath = dt.Rows[0]["PathID"].ToString();
                        lstrUserID = dt.Rows[0]["UserID"].ToString();
                        lstrEmploymentID = dt.Rows[0]["EmploymentID"].ToString();
                        lstrWd = dt.Rows[0]["Wd"].ToString();
                        lstrWdo = dt.Rows[0]["Wdo"].ToString();
                        lstrWddo = dt.Rows[0]["Wddo"].ToString();
                        lstrHd = dt.Rows[0]["Hd"].ToString();
                        lstrHdo = dt.Rows[0]["Hdo"].ToString();
                        lstrHddo = dt.Rows[0]["Hddo"].ToString();
                        lstrRd = dt.Rows[0]["Rd"].ToString();
                        lstrRdo = dt.Rows[0]["Rdo"].ToString();
                        lstrRddo = dt.Rows[0]["Rddo"].ToString();
                        lstrOd = dt.Rows[0]["Od"].ToString();
                        lstrOdo = dt.Rows[0]["Odo"].ToString();
                        lstrOddo = dt.Rows[0]["Oddo"].ToString();
                        lstrAd = dt.Rows[0]["Ad"].ToString();
                        lstrAdo = dt.Rows[0]["Ado"].ToString();
                        lstrAddo = dt.Rows[0]["Addo"].ToString();
                        lstrLeaveType = dt.Rows[0]["LeaveType"].ToString();
                    }
                }

                // Each loaded value goes both into its *_old field and into its text box, so the
                // two match right after a refresh.
                sPath_old = lstrPath;
                txtPath.Text = lstrPath;

                sWd_old = lstrWd;
                txtWD.Text = lstrWd;

                sWdo_old = lstrWdo;
                txtWDO.Text = lstrWdo;

                sWddo_old = lstrWddo;
                txtWDDO.Text = lstrWddo;

                sHd_old = lstrHd;
                txtHD.Text = lstrHd;

                sHdo_old = lstrHdo;
                txtHDO.Text = lstrHdo;

                sHddo_old = lstrHddo;
                txtHDDO.Text = lstrHddo;

                sRd_old = lstrRd;
                txtRD.Text = lstrRd;

                sRdo_old = lstrRdo;
                txtRDO.Text = lstrRdo;

                sRddo_old = lstrRddo;
                txtRDDO.Text = lstrRddo;

                sOd_old = lstrOd;
                txtOD.Text = lstrOd;

                sOdo_old = lstrOdo;
                txtODO.Text = lstrOdo;

                sOddo_old = lstrOddo;
                txtODDO.Text = lstrOddo;

                sAd_old = lstrAd;
                txtAD.Text = lstrAd;

                sAdo_old = lstrAdo;
                txtADO.Text = lstrAdo;

                sAddo_old = lstrAddo;
                txtADDO.Text = lstrAddo;

                //Employee ID dan User ID
                sUserID_old = lstrUserID;
                // A stored "U" selects User ID and a stored "E" selects Employment ID.
                rdbUserID.IsChecked = (lstrUserID == "U" ? true : false);
                sEmploymentID_old = lstrEmploymentID;
                rdbEmploymentID.IsChecked = (lstrEmploymentID == "E" ? true : false);

                // If the stored values are neither "U" nor "E", User ID is checked so one option
                // is always selected.
                if (rdbUserID.IsChecked == false && rdbEmploymentID.IsChecked == false)
                    rdbUserID.IsChecked = true;
                
                lcharSeparators = new char[] { '|' };
                lcharValueSeparators = new char[] { ',' };
                sLeaveType_old = lstrLeaveType;
                // The saved string holds entries separated by '|', each being a leave-type ID and
                // an hour value separated by ','. For example, "3,8|9,4" puts 8 on the row with ID
                // 3 and 4 on the row with ID 9.
                larrTmpParameter = lstrLeaveType.Split(lcharSeparators, StringSplitOptions.None);
                // A second copy of the leave-type table, used only to check whether a saved ID
                // still exists.
                ldtbEmployee = clsSQL.LeaveType_Get();

                // lintCountCC is a forward-only cursor into the grid rows, shared across all
                // entries. Entries must appear in grid-row order, because a row the cursor has
                // passed is never checked again.
                foreach (string element in larrTmpParameter)
                {
                    larrTmpValue = element.Split(lcharValueSeparators, StringSplitOptions.None);                    

                    // lintCountValue only bounds the loop; the row actually compared is
                    // lintCountCC, and both advance together.
                    for (lintCountValue = lintCountCC; lintCountValue < grdLeaveType.VisibleRowCount; lintCountValue++)
                    {
                        if (larrTmpValue != null)
                        {   
                            //Check ulang nama leave type dan id leave type nya apakah sama antara di grid leave type dengan yang di template
                            if (grdLeaveType.GetCellValue(lintCountCC, "ID").ToString() == larrTmpValue[0].ToString())
                            {
                                // On a match the hours go into this row, and the cursor moves past
                                // it so the next entry starts at the following row.
                                grdLeaveType.SetCellValue(lintCountCC, "LeaveHour", larrTmpValue[1].ToString());
                                larrTmpValue = null;
                                lintCountCC++;

                                break;
                            }
                            else
                            {
                                // An entry with an empty ID is skipped, so the cursor just moves
                                // on to the next row.
                                if (larrTmpValue[0].ToString() != "")
                                {
                                    //Check id apakah ada di S_LeaveType
                                    DataRow[] dr = ldtbEmployee.Select("LeaveType_ID = '" + larrTmpValue[0].ToString() + "'");

                                    //Kalo tidak ada di  S_LeaveType.
                                    if (dr.Length == 0)                             
                                    {
                                        // The entry is removed from the string only when its ID
                                        // has no row in the leave-type table. If the ID exists but
                                        // belongs to a later row, the loop moves the cursor
                                        // forward and tries again.
                                        if (lstrLeaveType.Contains(element))
                                        {
                                            // Padding the string with '|' at both ends makes a
                                            // match at the start or end look the same as one in
                                            // the middle. The padded index of the leading '|'
                                            // equals the entry's start in the real string. In
                                            // "3,8|9,4|5,2", entry "9,4" gives index 4 and length
                                            // 4, so "9,4|" is removed, leaving "3,8|5,2".
                                            lintCountDelete = ("|" + lstrLeaveType + "|").IndexOf("|" + element + "|", 0, StringComparison.Ordinal);
                                            lintCountLength = element.Length + 1;
                                            if (lintCountDelete + lintCountLength > lstrLeaveType.Length)
                                            {
                                                // The last entry has no '|' after it, so the one before it is taken instead.
                                                lintCountLength = lstrLeaveType.Length - lintCountDelete;
                                                if (lintCountDelete > 0)
                                                {
                                                    lintCountDelete--;
                                                    lintCountLength++;
                                                }
                                            }

                                            // For the last entry "5,2" in the same string, index 8
                                            // and length 4 run past the end, so the range becomes
                                            // 7 and 4 and removes "|5,2". A lone entry is removed
                                            // whole.
                                            lstrLeaveType = lstrLeaveType.Remove(lintCountDelete, lintCountLength);
                                            larrTmpValue = null;
                                            break;
                                        }
                                    }
                                }                                                                
                            }
                        }

                        // This row did not match, so the cursor moves on to the next row.
                        lintCountCC++;
                    }
                }

                // The pruned leave-type string is written back only when at least one entry was
                // removed.
                if (sLeaveType_old != lstrLeaveType)
                {
                    AppLib.Data.MyobPayroll.ExportAttn_MyobPayroll_UpdateSingleRecord(lstrTemplateID.ToString(), "LeaveType", lstrLeaveType);
                }

                grdLeaveType.RefreshData();

                // Restores the tab that was last chosen, as stored in winTemplate.mySelectedIndex.
                dXTabControl1.SelectedIndex = winTemplate.mySelectedIndex;
            }
            catch (Exception ex)
            {
                // Errors are logged under this module's name with the "T_MyobPayroll.cs" label.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "T_MyobPayroll.cs", "Process_RefreshData", ex.ToString());
            }
        }

        /// <summary>
        /// Fills every caption from the multilingual lookup. The day-type labels come from
        /// MainWindow and SystemSettings values instead.
        /// </summary>
        private void Process_PopulateControl()
        {
            dXTabItem1.Header = SystemSettings.PopulateControl(clsFuncs.PopulateMultilangual("Detail"));
            dXTabItem2.Header = SystemSettings.PopulateControl(clsFuncs.PopulateMultilangual("LeaveType"));
           
            groupBox.Header = clsFuncs.PopulateMultilangual("General");
            tblName.Text = clsFuncs.PopulateMultilangual("Name"); 
            tblLastUpdate.Text = clsFuncs.PopulateMultilangual("Last Update");
            tblPath.Text = clsFuncs.PopulateMultilangual("Path"); 
            btnPath.Content = clsFuncs.PopulateMultilangual("..."); 
            tblID.Text = clsFuncs.PopulateMultilangual("ID");
            tblUserID.Text = clsFuncs.PopulateMultilangual("User ID"); 
            tblEmploymentID.Text = clsFuncs.PopulateMultilangual("Employment ID"); 
            tblWDay.Text = MainWindow.gContentWorkday;
            tblHDay.Text = MainWindow.gContentHoliday;
            tblRDay.Text = MainWindow.gContentRestday;
            tblODay.Text = MainWindow.gContentOffday;
            tblADay.Text = SystemSettings.ContentAbsent;
            tblWork.Text = clsFuncs.PopulateMultilangual("Work");
            tblOvertime.Text = clsFuncs.PopulateMultilangual("Overtime");
            tblDiffOvertime.Text = clsFuncs.PopulateMultilangual("Different Overtime");
            grcNo.Header = clsFuncs.PopulateMultilangual("No");
            grcLeaveType.Header = clsFuncs.PopulateMultilangual("Leave Type");
            grcLeaveHour.Header = clsFuncs.PopulateMultilangual("Leave Hour");            
        }

        /// <summary>
        /// Flips edit mode and sets SystemSettings.IsEditState to match, so each call reverses the
        /// previous one.
        /// </summary>
        public void EnabledController()
        {
            if (mIsEnabledGroupBox)
            {
                EnabledController(false);
                mIsEnabledGroupBox = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                mIsEnabledGroupBox = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Also stores isEnabled in mIsEnabledGroupBox, so a later parameterless call toggles from
        /// this state.
        /// </summary>
        public void EnabledController(bool isEnabled)
        {
            //General
            txtName.IsEnabled = isEnabled;

            //Output
            btnPath.IsEnabled = isEnabled;
            txtPath.IsEnabled = isEnabled;
            rdbUserID.IsEnabled = isEnabled;
            rdbEmploymentID.IsEnabled = isEnabled;
            mIsEnabledGroupBox = isEnabled;            
            txtWD.IsEnabled = isEnabled;
            txtWDO.IsEnabled = isEnabled;
            txtWDDO.IsEnabled = isEnabled;
            txtHD.IsEnabled = isEnabled;
            txtHDO.IsEnabled = isEnabled;
            txtHDDO.IsEnabled = isEnabled;
            txtRD.IsEnabled = isEnabled;
            txtRDO.IsEnabled = isEnabled;
            txtRDDO.IsEnabled = isEnabled;
            txtOD.IsEnabled = isEnabled;
            txtODO.IsEnabled = isEnabled;
            txtODDO.IsEnabled = isEnabled;
            txtAD.IsEnabled = isEnabled;
            txtADO.IsEnabled = isEnabled;
            txtADDO.IsEnabled = isEnabled;
            // Leave-hour editing needs both switches: the column's AllowEditing, which takes a
            // DevExpress DefaultBoolean, and the view's plain bool.
            grcLeaveHour.AllowEditing = isEnabled == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False; 
            tableView1.AllowEditing = isEnabled;
        }

        private void grdLeaveType_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
           
            // The No column shows each row's position counting from 1, so row handle 0 is shown as
            // "1".
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void btnPath_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string lstrFiler = string.Empty;

            try
            {
                // Limits the dialog to .csv files.
                lstrFiler += "Myob Files(*.csv)|*.csv";

                // A save dialog is used only to pick an output path; nothing is written here, so
                // the overwrite prompt is turned off.
                var sDialog = new Microsoft.Win32.SaveFileDialog()
                {
                    Title = clsFuncs.PopulateMultilangual("Save Myob Format As"),
                    Filter = lstrFiler,
                    RestoreDirectory = true,
                    OverwritePrompt = false

                };

                var result = sDialog.ShowDialog();
                // ShowDialog returns a nullable bool, so only an explicit OK changes the path box
                // and its tooltip.
                if (result == true)
                {
                    txtPath.Text = sDialog.FileName;
                    txtPath.ToolTip = sDialog.FileName;
                }
            
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "T_MyobPayroll.cs", "btnPath_Click", ex.ToString());
            }
        }

        private void dXTabControl1_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            // From the second selection change on, the chosen tab is stored in
            // winTemplate.mySelectedIndex so Process_RefreshData can restore it.
            if (mIsMoveController)
                winTemplate.mySelectedIndex = e.NewSelectedIndex;

            mIsMoveController = true;
        }

        #endregion
    }
}

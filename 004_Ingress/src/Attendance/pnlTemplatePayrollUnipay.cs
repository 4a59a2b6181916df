/*
 * Shows and edits one Unipay payroll export template in a WPF panel. A public entry point picks
 * the template id, either from winTemplate's selected item or from a double-clicked id, and the
 * private ShowPanel loads the template header and its Unipay settings into text boxes, radio
 * buttons and a leave-type grid, keeping each loaded value in an _old field. The stored leave-type
 * string is laid over a grid built from all current leave types, and entries whose code matches no
 * LeaveTypeHashed value are cut out, with the shortened string saved back. EnabledController
 * switches the inputs between view and edit, and the tab control writes its selected index to
 * winTemplate so ShowPanel can restore it.
 */
using System;
using System.Xml.Serialization;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.ServiceModel;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Shapes;
using Ingress;
using AppLib;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlTemplatePayrollUnipay.xaml
    /// </summary>
    public partial class pnlTemplatePayrollUnipay : UserControl
    {
        /// <summary>
        /// Id of the template on display, set by both public ShowPanel entry points before loading
        /// and passed on as a string to every data call.
        /// </summary>
        public int lstrTemplateID;
        /// <summary>
        /// Built by ShowPanel as TemplateTypeID, the directory separator, ID and a trailing dot; it
        /// keeps its previous value when the template query returns no row.
        /// </summary>
        public string sTargetID;

        /// <summary>
        /// Snapshot of each value as ShowPanel last loaded it; within this class only
        /// sLeaveType_old is read back, to decide whether the cleaned leave-type string must be
        /// saved.
        /// </summary>
        public string sName_old, sPath_old, sEmploymentID_old, sUserID_old, sWd_old, sWdo_old, sWddo_old, sHd_old, sHdo_old, sHddo_old, sRd_old, sRdo_old, sRddo_old, sOd_old
                        , sOdo_old, sOddo_old, sAd_old, sAdo_old, sAddo_old, sLeaveType_old;

        /// <summary>
        /// Language used for the last label refresh; starting empty means the first ShowPanel call
        /// always applies the labels.
        /// </summary>
        private string sLanguageCode_old;
        /// <summary>
        /// Current edit state, flipped by the parameterless EnabledController and also set by the
        /// bool overload.
        /// </summary>
        private bool bEnabledController;
        /// <summary>
        /// Stays false until the first tab selection change, so that first event does not overwrite
        /// winTemplate.mySelectedIndex.
        /// </summary>
        private bool bInitialBehavior;

        public pnlTemplatePayrollUnipay()
        {
            // All fields are given their start values before InitializeComponent, so they are
            // already set when the XAML is loaded.
            sLanguageCode_old = string.Empty;
            bEnabledController = false;
            bInitialBehavior = false;

            lstrTemplateID = 0;
            sTargetID = string.Empty;

            sName_old = string.Empty;
            sPath_old = string.Empty;
            sEmploymentID_old = string.Empty;
            sUserID_old = string.Empty;
            sWd_old = string.Empty;
            sWdo_old = string.Empty;
            sWddo_old = string.Empty;
            sHd_old = string.Empty;
            sHdo_old = string.Empty;
            sHddo_old = string.Empty;
            sRd_old = string.Empty;
            sRdo_old = string.Empty;
            sRddo_old = string.Empty;
            sOd_old = string.Empty;
            sOdo_old = string.Empty;
            sOddo_old = string.Empty;
            sAd_old = string.Empty;
            sAdo_old = string.Empty;
            sAddo_old = string.Empty;
            sLeaveType_old = string.Empty;

            InitializeComponent();
        }

        public void ShowPanel()
        {

            // The selected item's Tag is expected to be an object array whose first element is the
            // template id; a missing item or a different Tag type throws here, outside the try
            // block of the loader.
            lstrTemplateID = AppLib.lib.clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);
            ShowPanel(lstrTemplateID);
        }

        public void ShowPanelByDoubleClick(int idTemplate)
        {
            // Sets the field as well, so later code reading lstrTemplateID sees the double-clicked
            // template.
            lstrTemplateID = idTemplate; 
            ShowPanel(lstrTemplateID);
        }
        /// <summary>
        /// The parameter has the field's name and hides it inside this method; both callers pass
        /// the field itself, so the two hold the same value. Any exception, such as a malformed
        /// leave-type entry, is caught below and logged, leaving the panel partly filled.
        /// </summary>
        private void ShowPanel(int lstrTemplateID)
        {
            try
            {
                int startIdx = 0;
                int rowIdx = 0;
                int indexSearch = 0;
                int loopIndex;
                string sFileBankTransfer = string.Empty;
                // If no Unipay row exists this error code stays, matches neither radio option, and
                // the user-ID option is checked as the default.
                string sUserOrEmployeeID = AppLib.lib.clsCommon.sSW_ERROR_CODE;
                string sLeaveType = string.Empty;
                string sLeaveDays = string.Empty;
                string sLeaveDays_DayOff = string.Empty;
                string sLeaveDays_DayOff_DayOff = string.Empty;
                string sLeaveHours = string.Empty;
                string sLeaveHours_DayOff = string.Empty;
                string sLeaveHours_DayOff_DayOff = string.Empty;
                string sLeaveOvertime = string.Empty;
                string sLeaveOvertime_DayOff = string.Empty;
                string sLeaveOvertime_DayOff_DayOff = string.Empty;
                string sLeaveDiffOvertime = string.Empty;
                string sLeaveDiffOvertime_DayOff = string.Empty;
                string sLeaveDiffOvertime_DayOff_DayOff = string.Empty;
                string sLeaveAbsent = string.Empty;
                string sLeaveAbsent_DayOff = string.Empty;
                string sLeaveAbsent_DayOff_DayOff = string.Empty;
                string sLeaveTypeData = string.Empty;

                // Labels are rebuilt only when the global language has changed since the last
                // load.
                if (sLanguageCode_old != IngressLib.SystemSettings.LanguageCode)
                {
                    GridToMultiLanguage();
                    sLanguageCode_old = IngressLib.SystemSettings.LanguageCode;
                }

                // One row per leave type with blank pay columns; the grid is bound to it first so
                // the stored settings can be laid over it by row position.
                DataTable dtbLeaveTypeInit = new DataTable();
                dtbLeaveTypeInit.Columns.Add("LeaveTypeID", Type.GetType("System.Int32"));
                dtbLeaveTypeInit.Columns.Add("LeaveTypeHashed", Type.GetType("System.Int32"));
                dtbLeaveTypeInit.Columns.Add("sPayCategory", Type.GetType("System.String"));
                dtbLeaveTypeInit.Columns.Add("sPayWorkday", Type.GetType("System.String"));
                dtbLeaveTypeInit.Columns.Add("sPayRestday", Type.GetType("System.String"));
                dtbLeaveTypeInit.Columns.Add("sPayOvertime", Type.GetType("System.String"));
                foreach (DataRow drrLeaveTypes in AppLib.lib.clsSQL.LeaveType_Get().Rows)
                {
                    DataRow drrLeaveType = dtbLeaveTypeInit.NewRow();
                    drrLeaveType["LeaveTypeID"] = drrLeaveTypes["LeaveTypeID"];
                    // Convert.ToInt32 throws on a non-numeric value, which ends the load through
                    // the catch block.
                    drrLeaveType["LeaveTypeHashed"] = Convert.ToInt32(drrLeaveTypes["LeaveTypeHashed"]);
                    drrLeaveType["sPayCategory"] = drrLeaveTypes["LeaveTypeName"].ToString();
                    drrLeaveType["sPayWorkday"] = "";
                    drrLeaveType["sPayRestday"] = "";
                    drrLeaveType["sPayOvertime"] = "";
                    dtbLeaveTypeInit.Rows.Add(drrLeaveType);
                }
                grdLeaveType.ItemsSource = dtbLeaveTypeInit;

              

                using (DataTable myDataTable = AppLib.lib.clsSQL.ExportAttn_Template_Get(lstrTemplateID.ToString(), clsDefinition.FORMAT_BANKTRANSFER_UNIPAY))
                {
                    if (myDataTable != null && myDataTable.Rows.Count > 0)
                    {
                        txtName.Text = sName_old = myDataTable.Rows[0]["Name"].ToString();
                        // The last-update time is formatted with the date format stored on the
                        // same template row.
                        txtLastUpdate.Text = AppLib.lib.clsFuncs.Process_DateTime(AppLib.lib.clsCommon.ToDateTime(myDataTable.Rows[0]["LastUpdated"].ToString()), myDataTable.Rows[0]["DateFormat"].ToString(), true, true);
                        // Example: TemplateTypeID 5 and ID 12 give "5\12." on Windows.
                        sTargetID = myDataTable.Rows[0]["TemplateTypeID"].ToString() + System.IO.Path.DirectorySeparatorChar + myDataTable.Rows[0]["ID"].ToString() + Convert.ToString('.');
                    }
                }

                using (DataTable myData = AppLib.Data.UnipayPayroll.ExportAttn_UnipayPayroll_Get(lstrTemplateID.ToString()))
                {
                    if (myData != null && myData.Rows.Count > 0)
                    {
                        sFileBankTransfer = myData.Rows[0]["FileBankTransfer"].ToString();
                        sUserOrEmployeeID = myData.Rows[0]["UserOrEmployeeID"].ToString();
                        sLeaveType = myData.Rows[0]["LeaveType"].ToString();
                        sLeaveDays = myData.Rows[0]["AdditionalLeaveWorkday"].ToString();
                        sLeaveDays_DayOff = myData.Rows[0]["AdditionalLeaveDayoff"].ToString();
                        sLeaveDays_DayOff_DayOff = myData.Rows[0]["AdditionalLeaveDayoffHoliday"].ToString();
                        sLeaveHours = myData.Rows[0]["UnpaidLeaveWorkday"].ToString();
                        sLeaveHours_DayOff = myData.Rows[0]["UnpaidLeaveDayoff"].ToString();
                        sLeaveHours_DayOff_DayOff = myData.Rows[0]["UnpaidLeaveDayoffHoliday"].ToString();
                        sLeaveOvertime = myData.Rows[0]["OvertimeNormal"].ToString();
                        sLeaveOvertime_DayOff = myData.Rows[0]["OvertimeRestday"].ToString();
                        sLeaveOvertime_DayOff_DayOff = myData.Rows[0]["OvertimeHoliday"].ToString();
                        sLeaveDiffOvertime = myData.Rows[0]["DiffTime"].ToString();
                        sLeaveDiffOvertime_DayOff = myData.Rows[0]["DiffDayoff"].ToString();
                        sLeaveDiffOvertime_DayOff_DayOff = myData.Rows[0]["DiffHoliday"].ToString();
                        sLeaveAbsent = myData.Rows[0]["AbsentWorkday"].ToString();
                        sLeaveAbsent_DayOff = myData.Rows[0]["AbsentDayoff"].ToString();
                        sLeaveAbsent_DayOff_DayOff = myData.Rows[0]["AbsentHoliday"].ToString();
                        sLeaveTypeData = myData.Rows[0]["LeaveTypeData"].ToString();
                    }
                }

                // Each loaded value goes both to its _old field and to its text box, so the two
                // start equal; with no Unipay row all of them are empty.
                sPath_old = sFileBankTransfer;
                txtPath.Text = sFileBankTransfer;
                sWd_old = sLeaveDays;
                txtWD.Text = sLeaveDays;
                sWdo_old = sLeaveDays_DayOff;
                txtWDO.Text = sLeaveDays_DayOff;
                sWddo_old = sLeaveDays_DayOff_DayOff;
                txtWDDO.Text = sLeaveDays_DayOff_DayOff;
                sHd_old = sLeaveHours;
                txtHD.Text = sLeaveHours;
                sHdo_old = sLeaveHours_DayOff;
                txtHDO.Text = sLeaveHours_DayOff;
                sHddo_old = sLeaveHours_DayOff_DayOff;
                txtHDDO.Text = sLeaveHours_DayOff_DayOff;
                sRd_old = sLeaveOvertime;
                txtRD.Text = sLeaveOvertime;
                sRdo_old = sLeaveOvertime_DayOff;
                txtRDO.Text = sLeaveOvertime_DayOff;
                sRddo_old = sLeaveOvertime_DayOff_DayOff;
                txtRDDO.Text = sLeaveOvertime_DayOff_DayOff;
                sOd_old = sLeaveDiffOvertime;
                txtOD.Text = sLeaveDiffOvertime;
                sOdo_old = sLeaveDiffOvertime_DayOff;
                txtODO.Text = sLeaveDiffOvertime_DayOff;
                sOddo_old = sLeaveDiffOvertime_DayOff_DayOff;
                txtODDO.Text = sLeaveDiffOvertime_DayOff_DayOff;
                sAd_old = sLeaveAbsent;
                txtAD.Text = sLeaveAbsent;
                sAdo_old = sLeaveAbsent_DayOff;
                txtADO.Text = sLeaveAbsent_DayOff;
                sAddo_old = sLeaveAbsent_DayOff_DayOff;
                txtADDO.Text = sLeaveAbsent_DayOff_DayOff;
                sUserID_old = sUserOrEmployeeID;
                // The user-ID option is checked only when the stored value equals the enum name of
                // UserID exactly.
                rdbUserID.IsChecked = (sUserOrEmployeeID == System.Enum.GetName(typeof(clsDefinition.EnumIngressAttnTemplateID), clsDefinition.EnumIngressAttnTemplateID.UserID) ? true : false);
                sEmploymentID_old = sLeaveType;
                // The employment-ID option is tested against the LeaveType column, and
                // sEmploymentID_old holds that same value.
                rdbEmploymentID.IsChecked = (sLeaveType == System.Enum.GetName(typeof(clsDefinition.EnumIngressAttnTemplateID), clsDefinition.EnumIngressAttnTemplateID.EmploymentID) ? true : false);
                // If neither option matched, user ID is checked so one option is always selected.
                if (rdbUserID.IsChecked == false && rdbEmploymentID.IsChecked == false)
                    this.rdbUserID.IsChecked = true;

                char[] delimiter1 = { '|' };
                char[] delimiter2 = { ',' };

                // Keeps the string as read, so changes made by the cleanup loop can be found by
                // comparison afterwards.
                sLeaveType_old = sLeaveTypeData;

                // The string holds entries separated by '|', each of four comma parts: leave-type
                // code, then the values for the pay category, workday and rest-day grid columns.
                string[] arrLeaveTypeData = sLeaveTypeData.Split(delimiter1);
                DataTable dtbLeaveType = AppLib.lib.clsSQL.LeaveType_Get();

                
                // Grid rows are searched only forward from indexSearch, so entries are matched in
                // grid row order. Example: for "3,A,B,C" with row 0 holding 3, row 0 gets A, B and
                // C and the next entry is searched from row 1.
                foreach (string sleaveType in arrLeaveTypeData)
                {
                    string[] arrSubLeaveType = sleaveType.Split(delimiter2);
                    // rowIdx and indexSearch start equal and both rise by one per pass, so the
                    // cell read through indexSearch is the row being tested.
                    for (rowIdx = indexSearch; rowIdx < grdLeaveType.VisibleRowCount; rowIdx++)
                    {
                        if (arrSubLeaveType != null)
                        {
                            // An entry with fewer than four parts throws when the matching row is
                            // filled, which is caught by the outer handler.
                            if ((grdLeaveType.GetCellValue(indexSearch, clsDefinition.FIELD_LEAVE_TYPE)).ToString() == arrSubLeaveType[0].ToString())
                            {
                                grdLeaveType.SetCellValue(indexSearch, clsDefinition.iFIELD_LEAVE_PAYCATEGORY, arrSubLeaveType[1].ToString());
                                grdLeaveType.SetCellValue(indexSearch, clsDefinition.iFIELD_LEAVE_PAYWORKDAY, arrSubLeaveType[2].ToString());
                                grdLeaveType.SetCellValue(indexSearch, clsDefinition.iFIELD_LEAVE_PAYRESTDAY, arrSubLeaveType[3].ToString());

                                // Clearing the array together with the break moves on to the next
                                // stored entry.
                                arrSubLeaveType = null;
                                indexSearch = indexSearch + 1;
                                break;
                            }
                            else if (arrSubLeaveType[0].ToString() != "")
                            {
                                // A fresh leave-type table is queried by code; a match means the
                                // type still exists but is not at this row, so the search
                                // continues with the next row.
                                DataRow[] dtRow = dtbLeaveType.Select("LeaveTypeHashed='" + arrSubLeaveType[0].ToString() + "'");
                                if (dtRow.Length == 0)
                                {
                                    // The stale entry is cut out of the stored string together
                                    // with the one character after it, its '|' separator, if any. For an
                                    // entry "9,D,E,F" the length is 7, so 8 characters are
                                    // removed. IndexOf finds the first occurrence, so an identical
                                    // earlier entry would be removed instead.
                                    if (sLeaveTypeData.Contains(sleaveType))
                                    {
                                        // Wrapping both strings in '|' matches whole entries only,
                                        // so "1,A,B,C" is not found inside "11,A,B,C"; the index
                                        // in the wrapped string equals the entry's start in the
                                        // original.
                                        startIdx = ("|" + sLeaveTypeData + "|").IndexOf("|" + sleaveType + "|", 0, StringComparison.Ordinal);
                                        // Math.Min keeps the length within the string when the
                                        // entry is last and has no '|' after it.
                                        loopIndex = Math.Min(sleaveType.Length + 1, sLeaveTypeData.Length - startIdx);
                                        sLeaveTypeData = sLeaveTypeData.Remove(startIdx, loopIndex);
                                        arrSubLeaveType = null;
                                        break;
                                    }
                                }
                            }
                        }
                        indexSearch = indexSearch + 1;
                    }
                }

                // The database is written only when an entry was removed.
                if (sLeaveType_old != sLeaveTypeData)
                {
                    AppLib.Data.UnipayPayroll.ExportAttn_UnipayPayroll_UpdateSingleRecord(lstrTemplateID.ToString(), "LeaveTypeData", sLeaveTypeData);
                }


                // Forces the grid to show the values set cell by cell above.
                grdLeaveType.RefreshData();
                // Restores the tab last chosen by the user, which dXTabControl1_SelectionChanged
                // recorded.
                dXTabControl1.SelectedIndex = winTemplate.mySelectedIndex;


            }
            catch (Exception err)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name + " : ShowPanel", "", err.ToString());
            }
        }

        /// <summary>
        /// Sets tab headers, captions and grid column headers from the multilingual lookup; the
        /// day-type captions come from MainWindow and SystemSettings instead.
        /// </summary>
        private void GridToMultiLanguage()
        {
            dXTabItem1.Header = TabHeaderHelper.CreateHeader(AppLib.lib.clsFuncs.PopulateMultilangual("55WA6Hfy57ZxX4ysWiB"));
            dXTabItem2.Header = TabHeaderHelper.CreateHeader(AppLib.lib.clsFuncs.PopulateMultilangual("55WA55e555K2X3N35a2"));
            groupBox.Header = AppLib.lib.clsFuncs.PopulateMultilangual("xKLanSoKKG"); 

            tblName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("4GíqoI4Pb5");
            tblLastUpdate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("xzf2D4hLWi");
            tblPath.Text = AppLib.lib.clsFuncs.PopulateMultilangual("%KB5Ca5cpNä");
            btnPath.Content = AppLib.lib.clsFuncs.PopulateMultilangual("VZ2eJWT+H5");
            tblID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("SKPZ1D%nXP");
            tblUserID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("R6eF1fDiP1");
            tblEmploymentID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("yLNQ5líNxQ");

            tblWDay.Text = MainWindow.gContentWorkday;
            tblHDay.Text = MainWindow.gContentHoliday;
            tblRDay.Text = MainWindow.gContentRestday;
            tblODay.Text = MainWindow.gContentOffday;
            tblADay.Text = IngressLib.SystemSettings.ContentAbsent;
            tblWork.Text = AppLib.lib.clsFuncs.PopulateMultilangual("CDëMeW7i60");
            tblOvertime.Text = AppLib.lib.clsFuncs.PopulateMultilangual("JdfY6zï5pn");
            tblDiffOvertime.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Dy4E6Fj59S");

            grcNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("dñbm%9boKÜ");
            grcLeaveType.Header = AppLib.lib.clsFuncs.PopulateMultilangual("ADug8QeqqR4");
            grcWork.Header = AppLib.lib.clsFuncs.PopulateMultilangual("FChaoLsGMá");
            grcOvertime.Header = AppLib.lib.clsFuncs.PopulateMultilangual("JI7DhKpFnj");
            grcDOvertime.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Jk8V7HqHK7");
        }

        /// <summary>
        /// Toggles between view and edit and also sets the global IsEditState, which the bool
        /// overload leaves unchanged.
        /// </summary>
        public void EnabledController()
        {
            if (bEnabledController)
            {
                this.EnabledController(false);
                bEnabledController = false;
                IngressLib.SystemSettings.IsEditState = false;

            }
            else
            {
                this.EnabledController(true);
                bEnabledController = true;
                IngressLib.SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Enables or disables every input, including the three editable grid columns and the table
        /// view.
        /// </summary>
        public void EnabledController(bool isEnabled)
        {
            txtName.IsEnabled = isEnabled;
            btnPath.IsEnabled = isEnabled;
            txtPath.IsEnabled = isEnabled;
            rdbUserID.IsEnabled = isEnabled;
            rdbEmploymentID.IsEnabled = isEnabled;
            bEnabledController = isEnabled;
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
            grcWork.AllowEditing = isEnabled ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            grcOvertime.AllowEditing = isEnabled ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            grcDOvertime.AllowEditing = isEnabled ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            tableView1.AllowEditing = isEnabled;
        }

        private void grdLeaveType_CustomColumnDisplayText(Object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // Shows a running number in the record-number column: row handle 0 is displayed as 1.
            if (e.Column.FieldName == clsDefinition.FIELD_ROW_RECORDNO)
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void btnPath_Click(Object sender, RoutedEventArgs e)
        {
            String sFilter = string.Empty;
            try
            {
                sFilter += "Text Files (.txt)|*.txt";
                Microsoft.Win32.SaveFileDialog sfdTargetLog = new Microsoft.Win32.SaveFileDialog();
                sfdTargetLog.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Other025");
                sfdTargetLog.Filter = sFilter;
                sfdTargetLog.RestoreDirectory = true;
                // With the overwrite prompt off, choosing an existing file raises no warning; the
                // dialog only fills the path box and writes nothing to disk.
                sfdTargetLog.OverwritePrompt = false;
                // A cancelled dialog leaves the path and tooltip unchanged.
                if (sfdTargetLog.ShowDialog() == true)
                {
                    txtPath.Text = sfdTargetLog.FileName;
                    txtPath.ToolTip = sfdTargetLog.FileName;
                }
            }
            catch (System.Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name + ":btnPath_Click", "", ex.ToString());
            }
        }

        private void dXTabControl1_SelectionChanged(Object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        { 
            // The first selection change is skipped, so it cannot replace the stored index; every
            // later change is written back for ShowPanel to restore.
            if (bInitialBehavior) 
                winTemplate.mySelectedIndex = e.NewSelectedIndex;
            bInitialBehavior = true; 
        }
    }
}

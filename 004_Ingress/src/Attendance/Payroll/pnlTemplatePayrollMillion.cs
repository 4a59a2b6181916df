/*
 * Loads one payroll export template into a WPF panel and lets the user switch it into edit mode.
 * ShowPanel or ShowPanelByDoubleClick sets lstrTemplateID, then ShowData fills six OT combo boxes
 * from a fixed column list and builds a grid of fixed attendance symbols followed by the database
 * leave types. It then reads the template header and the country-specific payroll settings and
 * applies them to the controls. The saved export template string overrides grid headers, and
 * entries it cannot place are stripped and the shorter string is written back. EnabledController
 * toggles edit mode and mirrors it into the global SystemSettings.IsEditState.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Attendance.Payroll
{
    public partial class pnlTemplatePayrollMillion : UserControl
    {
        /// <summary>
        /// Id of the template on show; it is set by ShowPanel or ShowPanelByDoubleClick before
        /// ShowData runs, and passed as a string to every data call.
        /// </summary>
        public int lstrTemplateID = 0;
        /// <summary>
        /// Built by ShowData as AppModuleID and ModuleID joined with a trailing separator, e.g.
        /// "3|7|".
        /// </summary>
        public string sTargetID = string.Empty;
        /// <summary>
        /// These *_old fields hold the values exactly as ShowData loaded them; sExportTemplate_old
        /// keeps the string from before unplaceable entries were removed.
        /// </summary>
        public string sName_old = string.Empty;
        public string sPath_old = string.Empty;
        public string sEmploymentID_old = string.Empty;
        public string sUserID_old = string.Empty;
        public string sExportTemplate_old = string.Empty;
        public string sSelectedOT_old = string.Empty;
        /// <summary>
        /// Rebuilt on every ShowData and shared as ItemsSource by all six OT combo boxes, so a list
        /// position is the number stored for each box in SelectedOT.
        /// </summary>
        List<AppLib.model.DefaultColumnName> lstDefaultColumns;
        /// <summary>
        /// Language whose captions were last applied; starting empty makes the first ShowData
        /// translate the captions.
        /// </summary>
        string gLanguageCode = string.Empty;
        /// <summary>
        /// Payroll format key chosen from the country setting and passed to the MillionPayroll
        /// settings query.
        /// </summary>
        string gFormat = string.Empty;
        /// <summary>
        /// Local edit flag, kept in step with SystemSettings.IsEditState by the parameterless
        /// EnabledController.
        /// </summary>
        bool bIsEditState = false;
        /// <summary>
        /// Stays false until the first tab SelectionChanged, so that first event does not overwrite
        /// winTemplate.mySelectedIndex.
        /// </summary>
        bool isControlLoaded = false;

        public pnlTemplatePayrollMillion()
        {
            gLanguageCode = string.Empty;
            gFormat = string.Empty;
            bIsEditState = false;
            isControlLoaded = false;

            lstrTemplateID = 0;
            sTargetID = string.Empty;
            sName_old = string.Empty;
            sPath_old = string.Empty;
            sEmploymentID_old = string.Empty;
            sUserID_old = string.Empty;
            sExportTemplate_old = string.Empty;
            sSelectedOT_old = string.Empty;

            InitializeComponent();
        }

        public void ShowPanel()
        {
            // The selected item's Tag is an object array whose first element is the template id,
            // converted with ToInt.
            lstrTemplateID = AppLib.lib.clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);
            ShowData();
        }

        public void ShowPanelByDoubleClick(int idTemplate)
        {
            lstrTemplateID = idTemplate;
            ShowData();
        }

        /// <summary>
        /// Builds the panel for lstrTemplateID; any exception is logged and the steps after the
        /// failing one are skipped, leaving the panel partly filled.
        /// </summary>
        private void ShowData()
        {
            try
            {
                DataTable dt;

                int k = 0;
                int firstIndex = 0;
                int lastIndex = 0;
                int idxID = 0;

                // Fallbacks used when no settings row is found: with sUserID "UserID" the UserID
                // option ends up checked and the EmployeeCode option unchecked.
                string sSelectedOT = string.Empty;
                string sEmploymentID = "OTHeader";
                string sUserID = "UserID";
                string reason = string.Empty;
                string sExportTemplate = string.Empty;

                char[] charSeparators1 = new char[] { ',' };
                char[] charSeparators2 = new char[] { '|' };
                string[] cols;
                string[] arritems;

                // Captions are only re-translated when the system language differs from the one
                // last applied.
                if (gLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    RefreshMultilananguageWinTemplate();
                    gLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }

                //combobox
                lstDefaultColumns = new List<AppLib.model.DefaultColumnName>();
                // The first entry has an empty header; index 0 is what every OT box selects by
                // default and when no SelectedOT is stored.
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = "", ActualHeader = "EmployeeID" });
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = AppLib.lib.clsFuncs.PopulateMultilangual("Employee No"), ActualHeader = "EmployeeNo" });
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = AppLib.lib.clsFuncs.PopulateMultilangual("Employee Name"), ActualHeader = "EmployeeName" });
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = AppLib.lib.clsFuncs.PopulateMultilangual("Department"), ActualHeader = "DepartmentName" });
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = AppLib.lib.clsFuncs.PopulateMultilangual("Work Type"), ActualHeader = "WorkTypeName_1" });
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = AppLib.lib.clsFuncs.PopulateMultilangual("Attn In"), ActualHeader = "ActualIN" });
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = AppLib.lib.clsFuncs.PopulateMultilangual("Attn Out"), ActualHeader = "ActualOUT" });
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = AppLib.lib.clsFuncs.PopulateMultilangual("Payroll In"), ActualHeader = "PayrollIn" });
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = AppLib.lib.clsFuncs.PopulateMultilangual("Payroll Out"), ActualHeader = "PayrollOut" });
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = AppLib.lib.clsFuncs.PopulateMultilangual("Normal Days"), ActualHeader = "NormalDays" });
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = AppLib.lib.clsFuncs.PopulateMultilangual("Absent"), ActualHeader = "Absent" });
                lstDefaultColumns.Add(new AppLib.model.DefaultColumnName { Header = AppLib.lib.clsFuncs.PopulateMultilangual("Late In"), ActualHeader = "LateIn" });

                SetDefaultColumn(cboOT1);
                SetDefaultColumn(cboOT2);
                SetDefaultColumn(cboOT3);
                SetDefaultColumn(cboOT4);
                SetDefaultColumn(cboOT5);
                SetDefaultColumn(cboOT6);

                //grid
                DataTable dt1 = new DataTable();
                // "No" is stored as 0 on every row; the grid shows a running number through
                // grdExport_CustomColumnDisplayText.
                dt1.Columns.Add(new DataColumn("No", typeof(Int32)));
                dt1.Columns.Add(new DataColumn("LeaveTypeID", typeof(Int32)));
                dt1.Columns.Add(new DataColumn("SymbolCode", typeof(string)));
                dt1.Columns.Add(new DataColumn("Description", typeof(string)));

                DataRow dRow;

                // The 13 fixed rows leave LeaveTypeID null and hold a default export header in
                // Description; they always sit at grid positions 0 to 12, before any leave types.
                DataRow dRow1 = dt1.NewRow();
                dRow1["No"] = 0;
                dRow1["SymbolCode"] = "Late Deduction";
                dRow1["Description"] = "A";
                dt1.Rows.Add(dRow1);

                DataRow dRow2 = dt1.NewRow();
                dRow2["No"] = 0;
                dRow2["SymbolCode"] = "Early Deduction";
                dRow2["Description"] = "B";
                dt1.Rows.Add(dRow2);

                DataRow dRow3 = dt1.NewRow();
                dRow3["No"] = 0;
                dRow3["SymbolCode"] = "Absent Day";
                dRow3["Description"] = "AB";
                dt1.Rows.Add(dRow3);

                DataRow dRow4 = dt1.NewRow();
                dRow4["No"] = 0;
                dRow4["SymbolCode"] = "Half Day";
                dRow4["Description"] = "HD";
                dt1.Rows.Add(dRow4);

                DataRow dRow5 = dt1.NewRow();
                dRow5["No"] = 0;
                dRow5["SymbolCode"] = "Paid Leave";
                dRow5["Description"] = "PL";
                dt1.Rows.Add(dRow5);

                DataRow dRow6 = dt1.NewRow();
                dRow6["No"] = 0;
                dRow6["SymbolCode"] = "Unpaid Leave";
                dRow6["Description"] = "UL";
                dt1.Rows.Add(dRow6);

                DataRow dRow7 = dt1.NewRow();
                dRow7["No"] = 0;
                dRow7["SymbolCode"] = "Holiday";
                dRow7["Description"] = "H";
                dt1.Rows.Add(dRow7);

                DataRow dRow8 = dt1.NewRow();
                dRow8["No"] = 0;
                dRow8["SymbolCode"] = "WeeklyOff";
                dRow8["Description"] = "OD";
                dt1.Rows.Add(dRow8);

                DataRow dRow9 = dt1.NewRow();
                dRow9["No"] = 0;
                dRow9["SymbolCode"] = "Attn IN";
                dRow9["Description"] = "(In)";
                dt1.Rows.Add(dRow9);

                DataRow dRow10 = dt1.NewRow();
                dRow10["No"] = 0;
                dRow10["SymbolCode"] = "Attn OUT";
                dRow10["Description"] = "(Out)";
                dt1.Rows.Add(dRow10);

                DataRow dRow11 = dt1.NewRow();
                dRow11["No"] = 0;
                dRow11["SymbolCode"] = "Payroll IN";
                dRow11["Description"] = "(P_In)";
                dt1.Rows.Add(dRow11);

                DataRow dRow12 = dt1.NewRow();
                dRow12["No"] = 0;
                dRow12["SymbolCode"] = "Payroll OUT";
                dRow12["Description"] = "(P_Out)";
                dt1.Rows.Add(dRow12);

                DataRow dRow13 = dt1.NewRow();
                dRow13["No"] = 0;
                dRow13["SymbolCode"] = "Weekly OT Late";
                dRow13["Description"] = "WKLT";
                dt1.Rows.Add(dRow13);

                // Leave types are appended in the order returned; the finally block disposes the
                // table even if a row conversion throws.
                DataTable dtLeaveType = AppLib.lib.clsSQL.LeaveType_Get();
                try
                {
                    foreach (DataRow dr in dtLeaveType.Rows)
                    {
                        dRow = dt1.NewRow();
                        // Convert.ToInt32 throws on a DBNull id, which the outer catch logs.
                        dRow["LeaveTypeID"] = Convert.ToInt32(dr["LeaveTypeID"]);
                        dRow["SymbolCode"] = dr["SymbolCode"].ToString();
                        dRow["Description"] = dr["Description"].ToString();
                        dt1.Rows.Add(dRow);
                    }
                }
                finally
                {
                    if (dtLeaveType != null)
                        dtLeaveType.Dispose();
                }

                grdExport.ItemsSource = dt1;

                //show
                using (dt = AppLib.lib.clsSQL.ExportAttn_Template_Get(lstrTemplateID.ToString(), "MILLION_PAYROLL"))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        txtName.Text = sName_old = dt.Rows[0]["TemplateName"].ToString();
                        txtLastUpdate.Text = AppLib.lib.clsFuncs.Process_DateTime(AppLib.lib.clsCommon.ToDateTime(dt.Rows[0]["LastUpdate"].ToString())
                            , dt.Rows[0]["CalendarType"].ToString()
                            , true, true);
                        // Trailing "|" is part of the value, e.g. modules 3 and 7 give "3|7|".
                        sTargetID = dt.Rows[0]["AppModuleID"].ToString() + "|" + dt.Rows[0]["ModuleID"].ToString() + "|";
                    }
                }

                // Country "MY" selects the PAYDATA settings, any other country ESP.
                if (AppLib.IngressLib.SystemSettings.CountryName == "MY") gFormat = "PAYDATA";
                else gFormat = "ESP";

                using (dt = AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_Get(lstrTemplateID.ToString(), gFormat))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // "reason" holds the saved export file path.
                        reason = dt.Rows[0]["FilePath"].ToString();
                        sUserID = dt.Rows[0]["UserID"].ToString();
                        sEmploymentID = dt.Rows[0]["EmploymentID"].ToString();
                        sSelectedOT = dt.Rows[0]["SelectedOT"].ToString();
                        sExportTemplate = dt.Rows[0]["ExportTemplate"].ToString();
                    }
                }

                sPath_old = reason;
                txtPath.Text = reason;

                //OT
                sSelectedOT_old = sSelectedOT;
                // SelectedOT is a comma list of six combo indexes; e.g. "0,3,0,0,0,1" puts cboOT2
                // on Department and cboOT6 on Employee No. With fewer than six items the indexing
                // throws and the rest of ShowData is skipped via the catch.
                arritems = sSelectedOT != "" && sSelectedOT != null ? sSelectedOT.Split(charSeparators1, StringSplitOptions.None) : null;
                cboOT1.SelectedIndex = arritems != null ? AppLib.lib.clsCommon.ToInt(arritems[0]) : 0;
                cboOT2.SelectedIndex = arritems != null ? AppLib.lib.clsCommon.ToInt(arritems[1]) : 0;
                cboOT3.SelectedIndex = arritems != null ? AppLib.lib.clsCommon.ToInt(arritems[2]) : 0;
                cboOT4.SelectedIndex = arritems != null ? AppLib.lib.clsCommon.ToInt(arritems[3]) : 0;
                cboOT5.SelectedIndex = arritems != null ? AppLib.lib.clsCommon.ToInt(arritems[4]) : 0;
                cboOT6.SelectedIndex = arritems != null ? AppLib.lib.clsCommon.ToInt(arritems[5]) : 0;

                //用户代号        
                sUserID_old = sUserID;
                rdbUserID.IsChecked = sUserID == "UserID" ? true : false;

                //员工代码        
                sEmploymentID_old = sEmploymentID;
                rdbEmploymentID.IsChecked = sEmploymentID == "EmployeeCode" ? true : false;

                // If the stored values match neither option, UserID is checked so one option is
                // always selected.
                if (rdbUserID.IsChecked == false & rdbEmploymentID.IsChecked == false)
                    rdbUserID.IsChecked = true;

                //part 4 : processing columns
                sExportTemplate_old = sExportTemplate;
                // Export template format is "symbol,header" pairs joined by '|'; an empty string
                // means no overrides.
                cols = sExportTemplate != "" ? sExportTemplate.Split(charSeparators2, StringSplitOptions.None) : null;

                // dt is reused for a fresh leave-type table, used below only for Select lookups.
                dt = AppLib.lib.clsSQL.LeaveType_Get();

                if (cols != null)
                {
                    // idxID is a grid-row cursor shared by all entries and only moves forward, so
                    // entries must appear in grid order. Each entry scans rows from the cursor: a
                    // symbol match applies the header and moves past that row; a non-match whose
                    // symbol is not a leave type removes the entry and keeps the cursor; otherwise
                    // the row is skipped.
                    foreach (string col in cols)
                    {
                        arritems = col.Split(charSeparators1, StringSplitOptions.None);

                        // k and idxID start equal and both step once per pass, so the loop stops
                        // at the last visible row.
                        for (k = idxID; k < grdExport.VisibleRowCount; k++)
                        {
                            if (arritems != null)
                            {
                                if (grdExport.GetCellValue(idxID, "SymbolCode").ToString() == arritems[0].ToString())
                                {
                                    // An empty header in the entry keeps the grid default; e.g.
                                    // "Early Deduction," leaves "B" in place.
                                    if (arritems[1].ToString() != "" && arritems[1].ToString() != grdExport.GetCellValue(idxID, "Description").ToString())
                                        grdExport.SetCellValue(idxID, "Description", arritems[1].ToString());
                                    arritems = null;
                                    idxID++;
                                    break;
                                }
                                else
                                {
                                    if (arritems[0].ToString() != "")
                                    {
                                        // Single quotes are doubled so the symbol can sit inside a
                                        // DataTable.Select string literal.
                                        DataRow[] drLeaveType = dt.Select("SymbolCode = '" + arritems[0].ToString().Replace("'", "''") + "'");

                                        if (drLeaveType.Length == 0)
                                        {
                                            if (sExportTemplate.Contains(col))
                                            {
                                                // Removes the first occurrence of the entry plus the
                                                // one character after it, the '|' separator; e.g.
                                                // "Foo,X" removes 6 characters ("Foo,X|").
                                                firstIndex = sExportTemplate.IndexOf(col, 0);
                                                lastIndex = col.Length + 1;
                                                sExportTemplate = sExportTemplate.Remove(firstIndex, lastIndex);
                                                arritems = null;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            idxID++;
                        }
                    }
                }

                //for update SP
                if (sExportTemplate_old != sExportTemplate)
                {
                    AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_UpdateExportTemplate(lstrTemplateID.ToString(), sExportTemplate);
                }
                // Redraws the grid after the SetCellValue header changes above.
                grdExport.RefreshData();

                // Restores the tab last chosen by the user, which dXTabControl1_SelectionChanged
                // stores in winTemplate.mySelectedIndex.
                dXTabControl1.SelectedIndex = winTemplate.mySelectedIndex;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName
                    , "Ingress.Attendance.Payroll"
                    , "pnlTemplatePosition.xaml.cs ShowData"
                    , ex.ToString());
            }
        }

        /// <summary>
        /// Binds a combo to the shared lstDefaultColumns, showing Header and yielding ActualHeader,
        /// and selects the empty first entry.
        /// </summary>
        private void SetDefaultColumn(DevExpress.Xpf.Editors.ComboBoxEdit cboColumnName)
        {
            cboColumnName.ItemsSource = lstDefaultColumns;
            cboColumnName.DisplayMember = "Header";
            cboColumnName.ValueMember = "ActualHeader";
            cboColumnName.SelectedIndex = 0;
        }

        /// <summary>
        /// Re-applies translated captions; "..." is stripped from the two tab headers.
        /// </summary>
        private void RefreshMultilananguageWinTemplate()
        {
            dXTabItem1.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Configuration").Replace("...", "");
            dXTabItem2.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Option").Replace("...", "");

            groupBox.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Template");
            tblName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Template Name");
            tblLastUpdate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Last Update");
            tblPath.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Exported File Path");
            btnPath.Content = AppLib.lib.clsFuncs.PopulateMultilangual("&Change");

            tblID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("By");
            tblUserID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("UserID");
            tblEmploymentID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Employment ID");

            tblOT1.Text = AppLib.lib.clsFuncs.PopulateMultilangual("OT") + " 1";
            tblOT2.Text = AppLib.lib.clsFuncs.PopulateMultilangual("OT") + " 2";
            tblOT3.Text = AppLib.lib.clsFuncs.PopulateMultilangual("OT") + " 3";
            tblOT4.Text = AppLib.lib.clsFuncs.PopulateMultilangual("OT") + " 4";
            tblOT5.Text = AppLib.lib.clsFuncs.PopulateMultilangual("OT") + " 5";
            tblOT6.Text = AppLib.lib.clsFuncs.PopulateMultilangual("OT") + " 6";

            grcNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("No.");
            grcLeaveType.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Attendance Type");
            grcHeader.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Header");
        }

        /// <summary>
        /// Flips edit mode: calls the overload with the opposite state and mirrors the new state
        /// into the global IsEditState flag.
        /// </summary>
        public void EnabledController()
        {
            if (bIsEditState)
            {
                EnabledController(false);
                bIsEditState = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                bIsEditState = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Enables or disables every editable control and sets bIsEditState, but leaves
        /// SystemSettings.IsEditState unchanged.
        /// </summary>
        public void EnabledController(bool isEnabled)
        {
            txtName.IsEnabled = isEnabled;
            btnPath.IsEnabled = isEnabled;
            txtPath.IsEnabled = isEnabled;

            rdbUserID.IsEnabled = isEnabled;
            rdbEmploymentID.IsEnabled = isEnabled;

            bIsEditState = isEnabled;

            cboOT1.IsEnabled = isEnabled;
            cboOT2.IsEnabled = isEnabled;
            cboOT3.IsEnabled = isEnabled;
            cboOT4.IsEnabled = isEnabled;
            cboOT5.IsEnabled = isEnabled;
            cboOT6.IsEnabled = isEnabled;

            // The Header column is allowed explicitly, while the whole view's AllowEditing decides
            // whether any cell can be edited.
            grcHeader.AllowEditing = isEnabled ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            tableView1.AllowEditing = isEnabled;
        }

        /// <summary>
        /// Lets the user pick a .txt path and only writes it into txtPath and its tooltip;
        /// OverwritePrompt is off, so an existing file can be picked without a warning.
        /// </summary>
        private void btnPath_Click(object sender, RoutedEventArgs e)
        {
            string filter = string.Empty;

            try
            {
                filter += "Text File (*.txt)|*.txt";

                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Export Attendance Log");
                dlg.Filter = filter;
                dlg.RestoreDirectory = true;
                dlg.OverwritePrompt = false;

                if (dlg.ShowDialog() == true)
                {
                    txtPath.Text = dlg.FileName;
                    txtPath.ToolTip = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName
                    , "Ingress.Attendance.Payroll"
                    , "pnlTemplatePosition.xaml.cs btnPath_Click"
                    , ex.ToString());
            }
        }

        private void grdExport_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // The grid shows a 1-based row number from the row handle, e.g. handle 0 shows "1",
            // while the stored value stays 0.
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void dXTabControl1_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            // The first SelectionChanged after construction is ignored; every later one stores the
            // new tab index for ShowData to restore.
            if (isControlLoaded) winTemplate.mySelectedIndex = e.NewSelectedIndex;
            isControlLoaded = true;
        }
    }
}

/*
 * Runs a reusable dialog that creates or edits one scheduled export. The host calls LoadUI with a
 * schedule key, or an empty key for a new schedule, and may first pass a prefilled row through
 * LoadAddFromWinTemplate. LoadUI refreshes the translated text and lists when the language or
 * theme has changed, then resets the controls and fills the report, template and device lists.
 * After that, LoadDefault copies the stored row into the controls, and InitObjectClass snapshots
 * the starting values. Picking a report maps its id to a template name in sReportTemplate, and
 * LoadComboBox rebuilds the layout, the templates and the suggested path from that name. On OK the
 * inputs are checked, and StoreReport saves the schedule, its recipients and an audit trail of the
 * changed fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Microsoft.Win32;

using AppLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;

using Ingress;
using Ingress.Attendance;
using Ingress.reports.popup;

using TreeViewHelpers;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using objEmail = Ingress.systemsetting.objActivityEmail;

using Strings = StringResources.StringResources;

namespace Ingress.reports.scheduler
{
    public partial class wExportOptions : DXWindow
    {
        /// <summary>
        /// Current user and department selections. The constructor gives them the columns that the
        /// selection dialogs, GetUser and GetDepartment read. Dialog results or lookups in
        /// LoadDefault replace these tables as a whole, so other code must not hold on to an older
        /// reference.
        /// </summary>
        DataTable dt_Users = new DataTable();
        DataTable dtODBC = new DataTable();
        DataTable dt_Deps = new DataTable();
        DataTable dt_ExportSchduler_User = new DataTable();
        DataTable dt_ExportSchduler_Dept = new DataTable();

        Dictionary<string, string> dictEvery = new Dictionary<string, string>();
        Dictionary<string, string> dictData = new Dictionary<string, string>();
        Dictionary<string, string> dictEnabled = new Dictionary<string, string>();
        Dictionary<string, string> dictTemplate = new Dictionary<string, string>();

        /// <summary>
        /// When bUserSelectAll is true, no user or department filter is stored, because GetUser and
        /// GetDepartment both return empty. bDeptUserSelect chooses which table the combined
        /// selector edits: false means departments in dt_Deps, true means users in dt_Users.
        /// </summary>
        bool bUserSelectAll = true;
        bool bDeptUserSelect = false;

        /// <summary>
        /// Translated message texts and captions. PopulateMultilangual fills them again whenever
        /// the language code changes, so they always match the current language.
        /// </summary>
        string sSelectionRequire = string.Empty;
        string sFileLocation = string.Empty;
        string sODBC = string.Empty;
        string sLTS = string.Empty;
        string sActAss = string.Empty;
        string sAcura = string.Empty;
        string sMyob = string.Empty;
        string sWc7 = string.Empty;
        string sUnipay = string.Empty;
        string sReckon = string.Empty;
        string sMillion = string.Empty;
        string sSqlPayroll = string.Empty;
        string sUsPayroll = string.Empty;
        string sPastel = string.Empty;
        string sAlloy = string.Empty;
        string sAttnListing = string.Empty;
        string sAttnMonthlySummary = string.Empty;
        string sDaily = string.Empty;
        string sWeekly = string.Empty;
        string sFortnightly = string.Empty;
        string sMonthly = string.Empty;
        string sAccess = string.Empty;
        string sRemark = string.Empty;
        /// <summary>
        /// Translated all caption shown for an unfiltered user, department or device selection.
        /// InitControlSettings, LoadDevice and LoadDefault read it, so PopulateMultilangual must
        /// have run first or the caption is empty.
        /// </summary>
        string sDepartMentName = string.Empty;
        /// <summary>
        /// Language code and theme name that were last applied. LoadUI compares them with
        /// SystemSettings, so translation and theming run only on the first show and after a
        /// change.
        /// </summary>
        string sAL = string.Empty;
        string sTheme = string.Empty;
        string sErrorMsg = string.Empty;
        string sUserProperty = string.Empty;
        /// <summary>
        /// Snapshot of the schedule's displayed values, taken by InitObjectClass when the form
        /// loads. WriteAuditLog compares it with the current controls so that only changed fields
        /// are logged.
        /// </summary>
        AppLib.Data.model.objExportReport objResult = new AppLib.Data.model.objExportReport();
        /// <summary>
        /// Direct and CC recipients. LoadDefault fills them from stored rows of type 0 and of any
        /// other type. btn_Email replaces them, and StoreRecipient writes them back with type codes
        /// 0 and 1.
        /// </summary>
        ObservableCollection<objEmail> lisRecipient = new ObservableCollectionCore<objEmail>();
        ObservableCollection<objEmail> lisRecipient_CC = new ObservableCollectionCore<objEmail>();

        /// <summary>
        /// Email subject and body. They are passed into the email dialog, taken back from it on OK,
        /// and saved by StoreReport.
        /// </summary>
        string sSubject = string.Empty;
        string sBody = string.Empty;
        /// <summary>
        /// Value exposed through ReloadData. Only a successful StoreReport sets it, and LoadUI and
        /// Cancel clear it.
        /// </summary>
        bool bReloadData = false;

        /// <summary>
        /// Key of the schedule being edited; an empty key means a new schedule. An empty key makes
        /// StoreReport insert and makes InsertAuditLog use the added-new wording.
        /// </summary>
        string sReportName = string.Empty;
        /// <summary>
        /// Id returned by the first successful insert in this session. LoadUI resets it to 0, so
        /// each new schedule starts with an insert and not an update of an earlier one.
        /// </summary>
        long nInsertedId = 0;
        /// <summary>
        /// Stored export path of a schedule whose file type is WIN. When editing the audit report,
        /// LoadComboBox shows this path instead of a template path.
        /// </summary>
        string sExportPath;
        /// <summary>
        /// Template name that ShowReportFilterOption derives from the report id. LoadComboBox, the
        /// template handler, btnConfigure_Click and GetPayrollTemploteNo all branch on it. The
        /// starting value set in the constructor matches none of their cases.
        /// </summary>
        string sReportTemplate = string.Empty;
        /// <summary>
        /// False until the template combo has raised its first value change. That first change
        /// therefore skips the layout switch in ddlTemplate_SelectedIndexChanged.
        /// </summary>
        bool bTemplateLoaded = false;

        /// <summary>
        /// Items bound to cboTemplate. Each LoadComboBox call builds a new list.
        /// </summary>
        List<Ingress.Attendance.TemplateDetails> lisTemplateDetails;

        string sDSN = string.Empty;

        /// <summary>
        /// Caption and tooltip text for the user-only selector, built by btn_User from the names
        /// that the user dialog returns.
        /// </summary>
        string sUserFilter = string.Empty;
        string sUserFilterList = string.Empty;
        List<string> lisUser = new List<string>();
        string sTemplateId = string.Empty;
        string sFullNameUser = string.Empty;
        string sFullNameUserList = string.Empty;
        List<string> lisFullName = new List<string>();

        /// <summary>
        /// Caption, tooltip and source names for the combined department/user selector. LoadDefault
        /// and btnUserDept_Click keep them in step with txtUserDept.
        /// </summary>
        string sDepartmentNames = string.Empty;
        string sDepHeader = string.Empty;
        string sDepValue = string.Empty;
        List<string> lisDepartmentName = new List<string>();

        /// <summary>
        /// Export-scheduler right, read once in the constructor. It controls the export-path button
        /// and whether one entry in the report list is flagged as available.
        /// </summary>
        bool bExportPathAllowed = false;
        /// <summary>
        /// Row passed in through LoadAddFromWinTemplate. While it is set, LoadDefault fills the
        /// form from it and the Closing handler lets the window really close.
        /// </summary>
        DataTable dtRecoveryFromWinTemplate = null;

        #region wExportOption_Constructor

        /// <summary>
        /// Sets the binding context and reads the export right. It also gives dt_Users and dt_Deps
        /// their columns, so the selection dialogs receive tables of a known shape before anything
        /// is chosen. The export-path button starts disabled; LoadUI sets it from the right on
        /// every show.
        /// </summary>
        public wExportOptions()
        {
            InitializeComponent();

            ControlInvoker.InitWindow(this);
            ControlInvoker.LoadTheme(cboReportName);

            this.DataContext = MainWindow.objMainWindow;

            bExportPathAllowed = ControlInvoker.GetExportSchedulerRight();

            // Placeholder template name. ShowReportFilterOption replaces it once a known report id
            // is selected.
            sReportTemplate = "Sunsuper(*.sty)";

            // Enter triggers OK and Escape triggers Cancel; both end in Close, which the Closing
            // handler usually turns into hiding the window.
            btnOK.IsDefault = true;
            btnCancel.IsCancel = true;
            // Start Run may be left blank. GetStartRun then saves an empty value, and btnOK_Click
            // rejects a blank only for the Every positions it checks.
            txtStartRun.IgnoreBlank = true;

            btnExportPath.IsEnabled = false;

            dt_Users.Columns.Clear();
            dt_Users.Columns.Add("UserId");
            dt_Users.Columns.Add("SysUserId");
            dt_Users.Columns.Add("ModuleName");

            dt_Deps.Columns.Clear();
            dt_Deps.Columns.Add("Display_ID");
            dt_Deps.Columns.Add("Short_Name");
        }

        #endregion

        #region LoadUI

        /// <summary>
        /// Prepares the hidden, reused window for one add or edit session. The order of calls
        /// matters. PopulateMultilangual sets the all caption that InitControlSettings and
        /// LoadDevice show. LoadDropdownlist fills cboEvery and cboData before LoadDefault selects
        /// stored indexes in them. The report list must exist before LoadDefault selects a report
        /// by value. The last two lines override whatever button states the loaders set along the
        /// way.
        /// </summary>
        public void LoadUI(string reportName)
        {
            // Translation and list rebuilding run only when the language differs from the one last
            // applied, because every item in the lists is translated text.
            if (sAL != SystemSettings.LanguageCode)
            {
                sAL = SystemSettings.LanguageCode;

                PopulateMultilangual();
                LoadDropdownlist();
            }

            if (sTheme != SystemSettings.ThemeName)
            {
                sTheme = SystemSettings.ThemeName;

                ControlInvoker.LoadTheme(this);
            }

            // Clearing the selection first makes the later reselection of the first report in
            // ReloadExportNameDropDownList a real change for the control, even if the same item
            // was selected in the previous session.
            cboReportName.SelectedIndex = -1;
            sReportName = reportName;
            // Forgets any id from an insert in an earlier session, so StoreReport inserts again
            // for a new schedule.
            nInsertedId = 0;

            bReloadData = false;
            LoadDateControl();
            InitControlSettings();

            ReloadExportNameDropDownList();

            // Rebuilds the layout and the template list for whatever sReportTemplate holds at this
            // point. LoadDefault may run the same rebuild again for a stored report type.
            LoadComboBox();
            LoadDevice();
            LoadDefault();

            // OK follows the user's scheduler privilege. The export-path button follows the right
            // read in the constructor, whatever LoadComboBox set for the current report type.
            btnOK.IsEnabled = UserPrivilege.Attendance.ExportSchedular;
            btnExportPath.IsEnabled = bExportPathAllowed;
        }

        #endregion

        #region LoadDefault

        /// <summary>
        /// Fills the form in one of three cases. A new schedule without a prefilled row selects the
        /// first report. An existing key loads its stored row, recipients and filters. A new
        /// schedule with a recovery row copies most settings from that row but resets Every, Data
        /// and Enabled to defaults. A recovery row together with a non-empty key matches no branch
        /// and leaves the form as reset. Errors are only logged.
        /// </summary>
        protected void LoadDefault()
        {
            try
            {
                // Email settings are cleared first, so recipients from a previous session never
                // carry over into a new schedule.
                objResult.Email_body = "";
                objResult.Email_subject = "";
                lisRecipient_CC.Clear();
                lisRecipient.Clear();
                sSubject = "";
                sBody = "";

                // Default audit filter. An edited or recovered schedule overwrites it with its
                // stored AuditListID.
                txtAuditId.Text = "ALL";

                if (sReportName == "" && dtRecoveryFromWinTemplate == null)
                {
                    cboReportName.SelectedIndex = 0;
                }
                else if (sReportName != "" && dtRecoveryFromWinTemplate == null)
                {
                    // Loads the stored schedule; only the first returned row is read.
                    using (DataTable dt = AppLib.Data.Function.GetExportScheduler(sReportName))
                    {
                        if (dt.Rows.Count > 0)
                        {
                            // The report type must be selected, and its templates built by
                            // ShowReportFilterOption, before cboTemplate is set by key further
                            // down, because LoadComboBox replaces the template items.
                            cboReportName.SelectedValue = clsCommon.ToInt(dt.Rows[0][Strings.GetString2(983324)]);
                            ShowReportFilterOption();
                            // Every and Data are saved as combo positions (see StoreReport) and
                            // restored by position here. The item order in LoadEveryDefault and
                            // LoadDropdownlist must stay stable, or saved schedules reopen with
                            // different choices.
                            cboEvery.SelectedIndex = clsCommon.ToInt(dt.Rows[0]["Every"]);
                            cboData.SelectedIndex = clsCommon.ToInt(dt.Rows[0]["Data"]);
                            cboEnabled.IsChecked = dt.Rows[0]["Enabled"].ToString() == clsConst.YesNo_Yes;
                            txtDesc.Text = dt.Rows[0]["Description"].ToString();
                            txtRuntime.Text = dt.Rows[0]["RunTime"].ToString();
                            // FileUsage holds one of two text constants. Any value other than the
                            // new-file constant, including blank, selects Replace.
                            if (dt.Rows[0]["FileUsage"].ToString() == clsLanguage.ExportUserToSchedular_FileUsageNewFile)
                            {
                                rdNewFile.IsChecked = true;
                                rdReplace.IsChecked = false;
                            }
                            else
                            {
                                rdNewFile.IsChecked = false;
                                rdReplace.IsChecked = true;
                            }
                            // A blank Start_Run clears the date editor instead of passing an empty
                            // string to DisplayDate.
                            if (dt.Rows[0]["Start_Run"].ToString() == "")
                            {
                                txtStartRun.DisplayDate_Empty();
                            }
                            else
                            {
                                txtStartRun.DisplayDate(dt.Rows[0]["Start_Run"].ToString());
                            }
                            txtCompany.Text = dt.Rows[0]["CompanyName"].ToString();
                            txtBatch.Text = dt.Rows[0]["Batch"].ToString();

                            objResult.Email_body = dt.Rows[0]["Email_Body"].ToString();
                            objResult.Email_subject = dt.Rows[0]["Email_Subject"].ToString();


                            sSubject = dt.Rows[0]["Email_Subject"].ToString();
                            sBody = dt.Rows[0]["Email_Body"].ToString();


                            // Rebuilds the recipients from the detail rows. Type "0" goes to the
                            // direct list and any other type to the CC list, matching the codes
                            // StoreRecipient writes.
                            using (DataTable dtSub = AppLib.Data.Function.GetExportSchedulerDetail_Email(sReportName))
                            {
                                if (dtSub.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in dtSub.Rows)
                                    {
                                        if (dr["Type"].ToString() == "0")
                                        {
                                            lisRecipient.Add(new objEmail()
                                            {
                                                Email = dr["Email"].ToString(),
                                                Display = dr["Display"].ToString(),
                                                Name = dr["User_Name"].ToString(),
                                                Color = Brushes.Black
                                            });
                                        }
                                        else
                                        {
                                            lisRecipient_CC.Add(new objEmail()
                                            {
                                                Email = dr["Email"].ToString(),
                                                Display = dr["Display"].ToString(),
                                                Name = dr["User_Name"].ToString(),
                                                Color = Brushes.Black
                                            });
                                        }

                                    }
                                }
                            }

                            // TemplateType is the template id saved from cboTemplate.EditValue, so
                            // GetIndexByKeyValue turns it back into a position in the freshly
                            // built template list.
                            cboTemplate.SelectedIndex = cboTemplate.GetIndexByKeyValue(clsCommon.ToInt(dt.Rows[0]["TemplateType"].ToString()));

                            // Only WIN rows carry a path the user chose. For other file types
                            // sExportPath is cleared, and the path text stays as LoadComboBox set
                            // it from the template.
                            if (dt.Rows[0]["FileType"].ToString() == "WIN")
                            {
                                sExportPath = dt.Rows[0]["ExportPath"].ToString();
                                txtExportPath.Text = sExportPath;
                                if (sExportPath != "")
                                {
                                    txtExportPath.ToolTip = sExportPath;
                                }
                                else
                                {
                                    txtExportPath.ToolTip = null;
                                }

                                // When TemplateType is not 3, the stored Every value is also
                                // looked up as a cboEveryAudit key. Id 3 matches the third fixed
                                // audit template, whose schedule uses cboEvery, so its audit id
                                // box is disabled.
                                if (dt.Rows[0]["TemplateType"].ToString() != "3")
                                {
                                    cboEveryAudit.SelectedIndex = cboEveryAudit.GetIndexByKeyValue(dt.Rows[0]["Every"].ToString());
                                    txtAuditId.IsEnabled = true;
                                }
                                else
                                {
                                    txtAuditId.IsEnabled = false;
                                }
                            }
                            else
                            {
                                sExportPath = "";
                            }

                            // Shows the stored audit id list even where the box was just disabled.
                            txtAuditId.Text = dt.Rows[0]["AuditListID"].ToString();

                            // Decides Append from the path's extension. "C:\exp\att.csv" gives the
                            // last path piece "att.csv" and then "csv", so Append is enabled with
                            // its stored value. "DSN=Main" has no backslash or dot, so its last
                            // piece is the whole text, and the DSN prefix check below keeps Append
                            // available. Any other path, or an empty one, disables and clears
                            // Append.
                            string[] names = txtExportPath.Text.Split('\\');
                            string[] names2 = names[names.Length - 1].Split('.');

                            if (names2[names2.Length - 1] == "csv")
                            {
                                chkAppend.IsEnabled = true;
                                chkAppend.IsChecked = dt.Rows[0]["Append"].ToString() == "1";
                            }
                            else if (names2[names2.Length - 1] == "txt")
                            {
                                chkAppend.IsEnabled = true;
                                chkAppend.IsChecked = dt.Rows[0]["Append"].ToString() == "1";
                            }
                            else
                            {
                                if (txtExportPath.Text.Trim().StartsWith("DSN="))
                                {
                                    chkAppend.IsEnabled = true;
                                    chkAppend.IsChecked = dt.Rows[0]["Append"].ToString() == "1";
                                }
                                else
                                {
                                    chkAppend.IsEnabled = false;
                                    chkAppend.IsChecked = false;
                                }
                            }

                            // The filter is stored either as a department list or as a user list.
                            // A non-empty Opt_department wins and puts the selector in department
                            // mode. A non-empty Opt_user selects user mode. Neither means all.
                            if (dt.Rows[0]["Opt_department"].ToString() != "") //dept
                            {
                                bUserSelectAll = false;
                                bDeptUserSelect = false;

                                // Resolves the stored department ids to rows. dt_Deps is replaced
                                // by this result, which btnUserDept_Click later passes to the
                                // picker.
                                dt_Deps = AppLib.Data.Function.GetDepartmentNameByDepartmentId(dt.Rows[0]["Opt_department"].ToString());

                                // Department full names feed both the short caption text and the
                                // longer tooltip list.
                                lisDepartmentName = dt_Deps.AsEnumerable().Select(m => m.Field<string>("Dep_FullName")).ToList();

                                sDepHeader = AppLib.Data.Function.Report_tbDisplayFormat_Text(lisDepartmentName);
                                sDepValue = AppLib.Data.Function.Report_tbDisplayFormat_List(lisDepartmentName);

                                txtUserDept.Text = sDepHeader;
                                txtUserDept.ToolTip = clsFuncs.PopulateMultilangual(clsLanguage.ReportOptions_User_DepartmentHeader) + clsLanguage.ReportOptions_User_Department + Environment.NewLine + sDepValue;
                            }
                            else if (dt.Rows[0]["Opt_user"].ToString() != "") // user
                            {
                                bUserSelectAll = false;
                                bDeptUserSelect = true;

                                // Resolves the stored user ids to rows. dt_Users becomes this
                                // result, which GetUser reads when the schedule is saved again.
                                dt_Users = clsFuncs.GetReportSchedulerDetail_User(dt.Rows[0]["Opt_user"].ToString());

                                // Each display name is built from columns whose names come from
                                // the string resource. When two name columns joined with a
                                // resource separator are blank, a fallback column is used;
                                // otherwise GetNameOrder combines the two name parts.
                                lisFullName = dt_Users.AsEnumerable().Select(m =>
                                    string.IsNullOrWhiteSpace(m.Field<string>(Strings.GetString2(2016758)) + Strings.GetString2(2016780) + m.Field<string>(Strings.GetString2(2016786)))
                                        ? m.Field<string>(Strings.GetString2(2016848))
                                        : AppLib.Data.Function.GetNameOrder(m.Field<string>(Strings.GetString2(2016806)), m.Field<string>(Strings.GetString2(2016828)))).ToList();

                                sFullNameUser = AppLib.Data.Function.Report_tbDisplayFormat_Text(lisFullName);
                                sFullNameUserList = AppLib.Data.Function.Report_tbDisplayFormat_List(lisFullName);

                                txtUserDept.Text = sFullNameUser;
                                txtUserDept.ToolTip = clsFuncs.PopulateMultilangual(clsLanguage.ReportOptions_User_UserHeader) + clsLanguage.ReportOptions_User_User + Environment.NewLine + sFullNameUserList;
                            }
                            else
                            {
                                // No stored filter: the all caption is shown, with no tooltip, and
                                // the selector stays in user mode with everything selected.
                                txtUserDept.Text = sDepartMentName;
                                txtUserDept.ToolTip = null;
                                bUserSelectAll = true;

                                bDeptUserSelect = true;
                            }

                            chkFalseLog.IsChecked = dt.Rows[0]["FalseLog"].ToString() == "1";
                            // Restores the device filter, with the translated all caption as the
                            // text when no device was stored.
                            cboDevice.SetValue(dt.Rows[0]["DeviceId"].ToString(), sDepartMentName);
                        }
                        else
                        {
                            // The key no longer matches a stored schedule, so the form falls back
                            // to a new schedule and the next OK inserts.
                            cboReportName.SelectedIndex = 0;
                            sReportName = "";
                        }
                    }
                }
                else if (sReportName == "" && dtRecoveryFromWinTemplate != null)
                {
                    // The recovery branch follows the edit branch but uses defaults instead of
                    // stored values for Every, Data and Enabled. It selects the first audit
                    // interval. It sets the ODBC button itself from the template position:
                    // position 0 shows it.
                    if (dtRecoveryFromWinTemplate.Rows.Count > 0)
                    {
                        cboReportName.SelectedValue = clsCommon.ToInt(dtRecoveryFromWinTemplate.Rows[0][Strings.GetString2(984250)]);
                        ShowReportFilterOption();
                        // Recovery rows always start at the first Every and Data entries and
                        // enabled, whatever the row holds.
                        cboEvery.SelectedIndex = 0;
                        cboData.SelectedIndex = 0;
                        cboEnabled.IsChecked = true;

                        if (dtRecoveryFromWinTemplate.Rows[0]["FileUsage"].ToString() == clsLanguage.ExportUserToSchedular_FileUsageNewFile)
                        {
                            rdNewFile.IsChecked = true;
                            rdReplace.IsChecked = false;
                        }
                        else
                        {
                            rdNewFile.IsChecked = false;
                            rdReplace.IsChecked = true;
                        }
                        if (dtRecoveryFromWinTemplate.Rows[0]["Start_Run"].ToString() == "")
                        {
                            txtStartRun.DisplayDate_Empty();
                        }
                        else
                        {
                            txtStartRun.DisplayDate(dtRecoveryFromWinTemplate.Rows[0]["Start_Run"].ToString());
                        }
                        txtCompany.Text = dtRecoveryFromWinTemplate.Rows[0]["CompanyName"].ToString();
                        txtBatch.Text = dtRecoveryFromWinTemplate.Rows[0]["Batch"].ToString();

                        objResult.Email_body = dtRecoveryFromWinTemplate.Rows[0]["Email_Body"].ToString();
                        objResult.Email_subject = dtRecoveryFromWinTemplate.Rows[0]["Email_Subject"].ToString();


                        sSubject = dtRecoveryFromWinTemplate.Rows[0]["Email_Subject"].ToString();
                        sBody = dtRecoveryFromWinTemplate.Rows[0]["Email_Body"].ToString();

                        cboTemplate.SelectedIndex = cboTemplate.GetIndexByKeyValue(clsCommon.ToInt(dtRecoveryFromWinTemplate.Rows[0]["TemplateType"].ToString()));

                        if (dtRecoveryFromWinTemplate.Rows[0]["FileType"].ToString() == "WIN")
                        {
                            sExportPath = dtRecoveryFromWinTemplate.Rows[0]["ExportPath"].ToString();
                            txtExportPath.Text = sExportPath;
                            if (sExportPath != "")
                            {
                                txtExportPath.ToolTip = sExportPath;
                            }
                            else
                            {
                                txtExportPath.ToolTip = null;
                            }

                            if (dtRecoveryFromWinTemplate.Rows[0]["TemplateType"].ToString() != "3")
                            {
                                cboEveryAudit.SelectedIndex = 0;
                                txtAuditId.IsEnabled = true;
                            }
                            else
                            {
                                txtAuditId.IsEnabled = false;
                            }

                            if (cboTemplate.SelectedIndex == 0)
                            {
                                btnOdbcPath.Visibility = System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                btnOdbcPath.Visibility = System.Windows.Visibility.Hidden;
                            }
                        }
                        else
                        {
                            sExportPath = "";
                        }

                        txtAuditId.Text = dtRecoveryFromWinTemplate.Rows[0]["AuditListID"].ToString();

                        string[] names = txtExportPath.Text.Split('\\');
                        string[] names2 = names[names.Length - 1].Split('.');

                        // Unlike the edit branch, there is no DSN prefix check here, so only .csv
                        // and .txt paths keep Append.
                        if (names2[names2.Length - 1] == "csv")
                        {
                            chkAppend.IsEnabled = true;
                            chkAppend.IsChecked = dtRecoveryFromWinTemplate.Rows[0]["Append"].ToString() == "1";
                        }
                        else if (names2[names2.Length - 1] == "txt")
                        {
                            chkAppend.IsEnabled = true;
                            chkAppend.IsChecked = dtRecoveryFromWinTemplate.Rows[0]["Append"].ToString() == "1";
                        }
                        else
                        {
                            chkAppend.IsEnabled = false;
                            chkAppend.IsChecked = false;
                        }

                        if (dtRecoveryFromWinTemplate.Rows[0]["Opt_department"].ToString() != "") //dept
                        {
                            bUserSelectAll = false;
                            bDeptUserSelect = false;

                            dt_Deps = AppLib.Data.Function.GetDepartmentNameByDepartmentId(dtRecoveryFromWinTemplate.Rows[0]["Opt_department"].ToString());

                            // In this branch the department list is projected from the Dep_Id
                            // column, so the caption and tooltip show those values.
                            lisDepartmentName = dt_Deps.AsEnumerable().Select(m => m.Field<string>("Dep_Id")).ToList();

                            sDepHeader = AppLib.Data.Function.Report_tbDisplayFormat_Text(lisDepartmentName);
                            sDepValue = AppLib.Data.Function.Report_tbDisplayFormat_List(lisDepartmentName);

                            txtUserDept.Text = sDepHeader;
                            txtUserDept.ToolTip = clsFuncs.PopulateMultilangual(clsLanguage.ReportOptions_User_DepartmentHeader) + clsLanguage.ReportOptions_User_Department + Environment.NewLine + sDepValue;
                        }
                        else if (dtRecoveryFromWinTemplate.Rows[0]["Opt_user"].ToString() != "") // user
                        {
                            bUserSelectAll = false;
                            bDeptUserSelect = true;

                            dt_Users = clsFuncs.GetReportSchedulerDetail_User(dtRecoveryFromWinTemplate.Rows[0]["Opt_user"].ToString());

                            lisFullName = dt_Users.AsEnumerable().Select(m =>
                                string.IsNullOrWhiteSpace(m.Field<string>(Strings.GetString2(2016892)) + Strings.GetString2(2016914) + m.Field<string>(Strings.GetString2(2016920)))
                                    ? m.Field<string>(Strings.GetString2(2016982))
                                    : AppLib.Data.Function.GetNameOrder(m.Field<string>(Strings.GetString2(2016940)), m.Field<string>(Strings.GetString2(2016962)))).ToList();

                            sFullNameUser = AppLib.Data.Function.Report_tbDisplayFormat_Text(lisFullName);
                            sFullNameUserList = AppLib.Data.Function.Report_tbDisplayFormat_List(lisFullName);

                            txtUserDept.Text = sFullNameUser;
                            txtUserDept.ToolTip = clsFuncs.PopulateMultilangual(clsLanguage.ReportOptions_User_UserHeader) + clsLanguage.ReportOptions_User_User + Environment.NewLine + sFullNameUserList;
                        }
                        else
                        {
                            txtUserDept.Text = sDepartMentName;
                            txtUserDept.ToolTip = null;
                            bUserSelectAll = true;

                            bDeptUserSelect = true;
                        }

                        chkFalseLog.IsChecked = dtRecoveryFromWinTemplate.Rows[0]["FalseLog"].ToString() == "1";
                        cboDevice.SetValue(dtRecoveryFromWinTemplate.Rows[0]["DeviceId"].ToString(), sDepartMentName);
                    }
                }

                // The snapshot is taken after all controls are set, so the audit trail compares
                // against the values the user saw on opening.
                InitObjectClass();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wExportOptions.LoadDefault()", clsConst.ErrorLog_MessageCategory_Error, ex.Message);
            }
        }

        /// <summary>
        /// Stores a prefilled row for the next LoadUI. This class never clears it, so later
        /// sessions on the same instance also use it. While it is set, the window really closes
        /// instead of hiding.
        /// </summary>
        public void LoadAddFromWinTemplate(DataTable dtData)
        {
            dtRecoveryFromWinTemplate = dtData;
        }

        #endregion

        #region InitObjectClass

        /// <summary>
        /// Records the starting display values that WriteAuditLog compares against. For a new
        /// schedule every field is empty, so any non-empty current value is logged as added. For an
        /// edit, Data and Every are taken as item text rather than the positions StoreReport saves,
        /// which matches what WriteAuditLog reads from the same combos.
        /// </summary>
        protected void InitObjectClass()
        {
            if (sReportName == "")
            {
                objResult.ExportType = "";
                objResult.Data = "";
                objResult.Description = "";
                objResult.Enabled = "";
                objResult.Every = "";
                objResult.Runtime = "";
                objResult.StartRun = "";
            }
            else
            {
                // The report caption is trimmed text. WriteAuditLog compares it with the selected
                // item's string form to decide whether the report type changed.
                objResult.ExportType = cboReportName.Text.Trim();
                objResult.Data = cboData.SelectedItem.ToString();
                objResult.Description = txtDesc.Text.Trim();
                objResult.Enabled = GetYesNoDesc(GetCheckBoxValue(cboEnabled));
                objResult.Every = cboEvery.SelectedItem.ToString();
                objResult.Runtime = GetRunTime();
                objResult.StartRun = GetStartRun();
            }
        }

        #endregion

        #region InitControlSettings

        /// <summary>
        /// Resets the detail inputs and the user/department selection to all before LoadDefault
        /// fills them. Enabled ends up checked for a new schedule, because the last assignment
        /// wins.
        /// </summary>
        protected void InitControlSettings()
        {
            cboEvery.SelectedIndex = 0;
            cboData.SelectedIndex = 0;
            cboEnabled.IsChecked = false;
            txtDesc.Text = string.Empty;

            txtRuntime.Text = string.Empty;

            // Row 6 is hidden by giving it zero height.
            fRow6.Height = new GridLength(0, GridUnitType.Pixel);

            dt_Users.Clear();
            dt_Deps.Clear();

            bUserSelectAll = true;
            txtUserDept.Text = sDepartMentName;
            // Leaves a new schedule enabled by default; LoadDefault overwrites this from a stored
            // or recovery row.
            cboEnabled.IsChecked = true;
        }

        #endregion

        #region ReloadExportNameDropDownList

        /// <summary>
        /// Fills the report list from the export-type table. Column 0 becomes the value used
        /// everywhere else: 1 to 14 in ShowReportFilterOption, and 5 for the audit checks. Column 1
        /// becomes the shown text. Selects the first entry at the end.
        /// </summary>
        protected void ReloadExportNameDropDownList()
        {
            List<ComboBoxItemCustomEnable> combo = new List<ComboBoxItemCustomEnable>();

            using (DataTable dt = AppLib.Data.Function.ExportScheduler_GetAllExportType())
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The entry whose text equals the translated attendance summary export name
                    // gets bIsChecked set from the export right. Every other entry gets true.
                    if (dt.Rows[i][1].ToString() == clsFuncs.PopulateMultilangual(clsLanguage.ReportName_AttendanceSummary_Export))
                    {
                        if (bExportPathAllowed)
                        {
                            combo.Add(new ComboBoxItemCustomEnable() { sValue = dt.Rows[i][0].ToString(), sText = dt.Rows[i][1].ToString(), bIsChecked = true });
                        }
                        else
                        {
                            combo.Add(new ComboBoxItemCustomEnable() { sValue = dt.Rows[i][0].ToString(), sText = dt.Rows[i][1].ToString(), bIsChecked = false });
                        }
                    }
                    else
                    {
                        combo.Add(new ComboBoxItemCustomEnable() { sValue = dt.Rows[i][0].ToString(), sText = dt.Rows[i][1].ToString(), bIsChecked = true });
                    }
                }
            }

            // Binding through sValue lets LoadDefault select a report by its stored id with
            // SelectedValue.
            cboReportName.ItemsSource = combo;
            cboReportName.DisplayMemberPath = "sText";
            cboReportName.SelectedValuePath = "sValue";

            cboReportName.SelectedIndex = 0;
        }

        #endregion

        #region PopulateMultilangual

        /// <summary>
        /// Applies translated captions and message texts; it runs only when the language code
        /// changes. Besides labels, it sets the message strings and sDepartMentName, so it must run
        /// before any code that shows the all caption.
        /// </summary>
        protected void PopulateMultilangual()
        {
            this.Title = clsFuncs.PopulateMultilangual("Scheduler Export");

            groupBox1.Header = clsFuncs.PopulateMultilangual("Report Details");
            groupBox2.Header = clsFuncs.PopulateMultilangual("Report Filter Options");

            lblReportName.Content = clsFuncs.PopulateMultilangual("Report Name");
            lblData.Content = clsFuncs.PopulateMultilangual("Data");
            lblEvery.Content = clsFuncs.PopulateMultilangual("Every");
            lblEveryAudit.Content = clsFuncs.PopulateMultilangual("Every Audit");
            lblRuntime.Content = clsFuncs.PopulateMultilangual("Run Time");
            lblStartRun.Content = clsFuncs.PopulateMultilangual("Start Run");
            lblDesc.Content = clsFuncs.PopulateMultilangual("Description");
            lblEnabled.Content = clsFuncs.PopulateMultilangual("Enabled");
            lblExportPath.Content = clsFuncs.PopulateMultilangual("Export Path");
            lblDevice.Content = clsFuncs.PopulateMultilangual("Device");

            // The same translated word serves as the all caption for users, departments and
            // devices. AddDeviceFilterSelection compares the device value against it.
            sDepartMentName = clsFuncs.PopulateMultilangual("All");
            sSelectionRequire = clsFuncs.PopulateMultilangual("Company Name");
            sFileLocation = clsFuncs.PopulateMultilangual("CSV File Export needs to have Filelocation");
            sODBC = clsFuncs.PopulateMultilangual("ODBC needs to have Filelocation");
            sLTS = clsFuncs.PopulateMultilangual("Navigo File Export needs to have Filelocation");
            sActAss = clsFuncs.PopulateMultilangual("Acutime File Export needs to have Filelocation");
            sAcura = clsFuncs.PopulateMultilangual("Acura File Export needs to have Filelocation");
            sMyob = clsFuncs.PopulateMultilangual("MYOB Export needs to have Filelocation");
            sWc7 = clsFuncs.PopulateMultilangual("Wc7 File Export needs to have Filelocation");
            sUnipay = clsFuncs.PopulateMultilangual("Uni Payroll Export needs to have Filelocation");
            sReckon = clsFuncs.PopulateMultilangual("Reckon Export needs to have Filelocation");
            sMillion = clsFuncs.PopulateMultilangual("Million Export needs to have Filelocation");
            sSqlPayroll = clsFuncs.PopulateMultilangual("SQL Payroll Export needs to have Filelocation");
            sUsPayroll = clsFuncs.PopulateMultilangual("US Payroll Export needs to have Filelocation");
            sPastel = clsFuncs.PopulateMultilangual("Pastel Export needs to have Filelocation");
            sAlloy = clsFuncs.PopulateMultilangual("Alloy HPFM File Export needs to be .csv");
            sAttnListing = clsFuncs.PopulateMultilangual("Attendance Listing Export needs to have Filelocation");
            sAttnMonthlySummary = clsFuncs.PopulateMultilangual("Attendance Monthly Summary Export needs to have Filelocation");
            sDaily = clsFuncs.PopulateMultilangual("Day");
            sWeekly = clsFuncs.PopulateMultilangual("Week");
            sFortnightly = clsFuncs.PopulateMultilangual("Fortnightly");
            sMonthly = clsFuncs.PopulateMultilangual("Month");
            sAccess = clsFuncs.PopulateMultilangual("Acer Access File Export needs to have Filelocation");
            sRemark = clsFuncs.PopulateMultilangual(Strings.GetString2(985840));

            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");

            lblEmail.Content = clsFuncs.PopulateMultilangual("Recipient");

            txtUser.Text = clsFuncs.PopulateMultilangual("All");
            lblUser.Content = clsFuncs.PopulateMultilangual("User");
            // The caption joins the department and user words with a separator taken from the
            // string resource.
            lblUserDept.Content = clsFuncs.PopulateMultilangual("Department") + Strings.GetString2(985960) + clsFuncs.PopulateMultilangual("User");
            lblAuditListId.Content = clsFuncs.PopulateMultilangual("Audit ID");
            lblAppendAudit.Content = clsFuncs.PopulateMultilangual("Append To Old");

            tblTemplate.Text = clsFuncs.PopulateMultilangual("Template");
            btnConfigure.Content = clsFuncs.PopulateMultilangual("Configure");

            lblFileReplace.Content = clsFuncs.PopulateMultilangual("File Option");
            rdReplace.Content = clsFuncs.PopulateMultilangual("Replace");
            rdNewFile.Content = clsFuncs.PopulateMultilangual("New File");
        }

        #endregion

        #region ShowReportFilterOption

        /// <summary>
        /// Maps the selected report id to the template name the rest of the window branches on,
        /// then rebuilds layout and templates through LoadComboBox. Example: SelectedValue "5"
        /// gives ExportAudit, which switches to the audit layout and the three fixed audit
        /// templates. Id 12, and any id outside 1 to 14, leaves sReportTemplate unchanged, so
        /// LoadComboBox reruns for the previous type. Any exception is swallowed.
        /// </summary>
        protected void ShowReportFilterOption()
        {
            try
            {
                if (cboReportName.SelectedValue != null)
                {
                    // SelectedValue is the report id text from column 0 of the export-type table,
                    // converted with ToInt.
                    switch (clsCommon.ToInt(cboReportName.SelectedValue.ToString()))
                    {
                        case 1:
                            sReportTemplate = "AttendanceListing";
                            break;

                        case 2:
                            sReportTemplate = "AttendanceListingByUser";
                            break;

                        case 3:
                            sReportTemplate = "AttendanceListingWinTemplate";
                            break;

                        case 4:
                            sReportTemplate = "AttendanceMonthlySummary";
                            break;

                        case 5:
                            sReportTemplate = "ExportAudit";
                            break;

                        case 6:
                            sReportTemplate = "AttendanceMonthlySummaryWinTemplate";
                            break;

                        case 7:
                            sReportTemplate = "AttendanceDailySummary";
                            break;

                        case 8:
                            sReportTemplate = "AttendanceSummaryByUser";
                            break;

                        case 9:
                            sReportTemplate = "LateComing";
                            break;

                        case 10:
                            sReportTemplate = "EarlyDeparture";
                            break;

                        case 11:
                            sReportTemplate = "AccessControlMovement";
                            break;

                        case 13:
                            sReportTemplate = "AccessControlFirstLastEntry";
                            break;

                        case 14:
                            sReportTemplate = "AccessControlException";
                            break;
                    }

                    // Runs for every non-null selection, even when the name did not change, so
                    // templates and path are always refreshed.
                    LoadComboBox();
                }
            }
            catch
            {
            }
        }

        #endregion

        #region LoadDropdownlist

        /// <summary>
        /// Rebuilds the Every, audit interval and Data lists in the new language. StoreReport saves
        /// cboData by position, so each Data item's position is what stored schedules refer to; new
        /// items belong at the end.
        /// </summary>
        protected void LoadDropdownlist()
        {
            try
            {
                LoadEveryDefault();

                LoadExportEveryAudit();

                // Clearing first keeps a language switch from doubling the entries.
                cboData.Items.Clear();
                cboData.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.AttendanceData_ReportAndOT));
                cboData.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.AttendanceData_Report));
                cboData.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.AttendanceData_OT));
                cboData.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.AttendanceData_Attendees));
                cboData.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.AbsentData_Absentees));

                cboData.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.AttendanceData_IN_OUT));
                cboData.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.ExportAuditScheduler_PayrollCodes));

                cboData.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.AttendanceData_AutoClockout));
                cboData.SelectedIndex = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills cboEvery. Its selected position is saved as Every for non-audit schedules and
        /// restored by LoadDefault. btnOK_Click checks positions 8 to 14, which here are
        /// Schedule_Friday through Schedule_ThursdayWeekday, so entries must keep their order.
        /// LoadComboBox calls this again for the two listing reports, which resets the selection to
        /// the first entry.
        /// </summary>
        protected void LoadEveryDefault()
        {
            cboEvery.Items.Clear();
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_Once));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_Hourly));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_Daily));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_Sunday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_Monday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_Tuesday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_Wednesday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_Thursday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_Friday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_Saturday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_SundayWeekday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_MondayWeekday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_TuesdayWeekday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_WednesdayWeekday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_ThursdayWeekday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_FridayWeekday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_SaturdayWeekday));

            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_FirstDayofWeek));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_LastDayofWeek));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_FirstDayofMonth));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_LastDayofMonth));

            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_SundayAndSaturday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_SundayAndMonday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_SundayAndTuesday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_SundayAndWednesday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_SundayAndThursday));

            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_MondayAndSaturday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_MondayAndSunday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_MondayAndTuesday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_MondayAndWednesday));

            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_TuesdayAndSaturday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_TuesdayAndSunday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_TuesdayAndMonday));

            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_WednesdayAndSaturday));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_WednesdayAndSunday));

            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(clsLanguage.Schedule_ThursdayAndSaturday));

            // The last ten entries take their text from the string resource and sit at positions
            // 36 to 45.
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Strings.GetString2(987182)));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Strings.GetString2(987194)));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Strings.GetString2(987206)));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Strings.GetString2(987218)));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Strings.GetString2(987230)));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Strings.GetString2(987242)));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Strings.GetString2(987254)));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Strings.GetString2(987266)));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Strings.GetString2(987278)));
            cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Strings.GetString2(987290)));

            // Once, the first entry, is the default for a fresh list.
            cboEvery.SelectedIndex = 0;
        }

        /// <summary>
        /// Sets the run-time edit mask to a 12- or 24-hour pattern from the system time format.
        /// GetRunTime then converts the typed text through ProcessDateTimeFormat.
        /// </summary>
        protected void LoadDateControl()
        {
            if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
            {
                ControlInvoker.SetTimeTextEditMask(txtRuntime, clsLanguage.TIME12_HH_MM_PATTERN);
            }
            else
            {
                ControlInvoker.SetTimeTextEditMask(txtRuntime, clsLanguage.TIME24_HH_MM_PATTERN);
            }
        }

        #endregion

        /// <summary>
        /// Loads the device selector, ticks its header entry and shows the translated all caption.
        /// AddDeviceFilterSelection reads that caption as no device filter.
        /// </summary>
        private void LoadDevice()
        {
            cboDevice.GetDeviceID(Strings.GetString2(987336));
            cboDevice.SetHeaderChecked(true);
            cboDevice.cbo.Text = sDepartMentName;
        }

        /// <summary>
        /// Each report change rebuilds the filter layout and the template list.
        /// </summary>
        private void cboReportName_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ShowReportFilterOption();
        }

        /// <summary>
        /// Opens the email editor on the current subject, body and lists. Only an OK result
        /// replaces them, and the lists the dialog returns become the ones StoreRecipient writes.
        /// </summary>
        private void btn_Email(object sender, RoutedEventArgs e)
        {
            wReportOptions_Email win = new wReportOptions_Email(sSubject, sBody, lisRecipient, lisRecipient_CC);
            if (win.ShowDialog() == true)
            {
                sSubject = win.Subject;
                sBody = win.Message;
                // The field now refers to the dialog's list, so later edits through the dialog and
                // saving both use that instance.
                lisRecipient = win.ListEmail;
                lisRecipient_CC = win.ListEmail_CC;
            }
        }

        /// <summary>
        /// Adjusts the form when the template changes, except on the first change after
        /// construction. For non-audit reports it only enables Configure. For the audit report, the
        /// third template switches to the cboEvery and Data rows with the audit id box disabled;
        /// the other two show the audit interval rows. An exception skips setting bTemplateLoaded,
        /// so the next change is also treated as the first.
        /// </summary>
        private void ddlTemplate_SelectedIndexChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                if (bTemplateLoaded)
                {
                    if (sReportTemplate != "ExportAudit")
                    {
                        btnConfigure.IsEnabled = true;
                    }
                    else
                    {
                        // Position 2 is the third fixed audit template, id 3, the same id
                        // LoadDefault tests when it disables the audit id box.
                        if (cboTemplate.SelectedIndex == 2)
                        {
                            btnConfigure.IsEnabled = false;
                            cboEveryAudit.Visibility = System.Windows.Visibility.Hidden;
                            cboEvery.Visibility = System.Windows.Visibility.Visible;
                            txtAuditId.IsEnabled = false;
                            fRowData.Height = new GridLength(30, GridUnitType.Pixel);
                            cboData.Visibility = System.Windows.Visibility.Visible;
                            fRow8.Height = new GridLength(0, GridUnitType.Pixel);
                            fRow11.Height = new GridLength(0, GridUnitType.Pixel);
                            fRow12.Height = new GridLength(0, GridUnitType.Pixel);
                            fRowEveryAudit.Height = new GridLength(0, GridUnitType.Pixel);
                            fRowEvery.Height = new GridLength(30, GridUnitType.Pixel);
                        }
                        else
                        {
                            btnConfigure.IsEnabled = true;
                            cboEveryAudit.Visibility = System.Windows.Visibility.Visible;
                            cboEvery.Visibility = System.Windows.Visibility.Hidden;
                            txtAuditId.IsEnabled = true;
                            fRowData.Height = new GridLength(0, GridUnitType.Pixel);
                            cboData.Visibility = System.Windows.Visibility.Hidden;
                            fRow8.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow11.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow12.Height = new GridLength(30, GridUnitType.Pixel);
                            fRowEveryAudit.Height = new GridLength(30, GridUnitType.Pixel);
                            fRowEvery.Height = new GridLength(0, GridUnitType.Pixel);
                        }

                        if (sReportTemplate == "ExportAudit")
                        {
                            // e.NewValue is the ValueMember id, not the position, so 1 here means
                            // the first audit template. This matches the position 0 test in
                            // LoadComboBox.
                            if ((int)e.NewValue == 1)
                            {
                                btnOdbcPath.Visibility = System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                btnOdbcPath.Visibility = System.Windows.Visibility.Hidden;
                            }
                        }
                    }
                }

                bTemplateLoaded = true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Strings.GetString2(987370), clsConst.ErrorLog_MessageCategory_Error, ex.Message);
            }
        }

        /// <summary>
        /// Opens the template editor for the current report type. The audit report gets the audit
        /// scheduler window with the template position as text. The two listing reports use
        /// template numbers 0 and 1, and every other type asks GetPayrollTemploteNo. After the
        /// non-audit editor closes, LoadComboBox reloads the templates and resets the path text
        /// from the first template.
        /// </summary>
        private void btnConfigure_Click(object sender, RoutedEventArgs e)
        {
            int iTemplateNo = 0;

            if (sReportTemplate == "ExportAudit")
            {
                winExportAttScheduler win = new winExportAttScheduler(cboTemplate.SelectedIndex.ToString());
                win.ShowDialog();
            }
            else
            {
                if (sReportTemplate == "AttendanceListing")
                {
                    iTemplateNo = 0;
                }
                else if (sReportTemplate == "AttendanceListingByUser")
                {
                    iTemplateNo = 1;
                }
                else
                {
                    // Example: with DefaultPayroll at 0, an Australia setting and LateComing, this
                    // gives template number 5.
                    iTemplateNo = GetPayrollTemploteNo();
                }

                winTemplate win = new winTemplate(iTemplateNo);
                win.ShowDialog();
                LoadComboBox();
            }
        }

        /// <summary>
        /// Runs the user picker on the current dt_Users and stores its result for the user-only
        /// selector. Choosing all sets the all caption with no tooltip. A non-all result without
        /// user names falls back to all and clears dt_Users, so an empty selection is saved as no
        /// filter. The caption comes from the dialog's full names, while sUserFilter is built from
        /// its user names.
        /// </summary>
        private void btn_User(object sender, RoutedEventArgs e)
        {
            wUser win = new wUser(dt_Users, txtUser.Text.Trim(), bUserSelectAll, true, true, false);
            if (win.ShowDialog() == true)
            {
                bUserSelectAll = win.AllSelected;
                dt_Users = win.UserInfo;
                // All four text fields are cleared before rebuilding, so no text from an earlier
                // selection survives a smaller one.
                sUserFilter = string.Empty;
                sUserFilterList = string.Empty;
                sFullNameUser = string.Empty;
                sFullNameUserList = string.Empty;

                if (bUserSelectAll)
                {
                    sUserFilter = clsFuncs.PopulateMultilangual("All");
                    sUserFilterList = null;
                    sFullNameUser = clsFuncs.PopulateMultilangual("All");
                    sFullNameUserList = null;
                }
                else
                {
                    lisUser = win.UserName;
                    if (lisUser.Count > 0)
                    {
                        sUserFilter = AppLib.Data.Function.Report_tbDisplayFormat_Text(lisUser);
                        sUserFilterList = AppLib.Data.Function.Report_tbDisplayFormat_List(lisUser);
                    }
                    else
                    {
                        // Nothing was picked, so the selection counts as all; GetUser will then
                        // return empty.
                        bUserSelectAll = true;
                        if (dt_Users != null)
                        {
                            dt_Users.Clear();
                        }
                        sUserFilter = clsFuncs.PopulateMultilangual("All");
                        sUserFilterList = null;
                    }

                    lisFullName = win.FullName;
                    if (lisFullName.Count > 0)
                    {
                        sFullNameUser = AppLib.Data.Function.Report_tbDisplayFormat_Text(lisFullName);
                        sFullNameUserList = AppLib.Data.Function.Report_tbDisplayFormat_List(lisFullName);
                    }
                }

                // When no full names came back, the caption stays empty.
                txtUser.Text = sFullNameUser;
                txtUser.ToolTip = sFullNameUserList;
            }
        }

        /// <summary>
        /// Opens the combined department/user picker on a copy of the table for the current mode,
        /// so cancelling leaves dt_Deps and dt_Users untouched. On OK the dialog decides the mode,
        /// and the table for the other mode is cleared so the saved record holds only one kind of
        /// filter. With everything selected, the raw names string becomes the caption and there is
        /// no tooltip.
        /// </summary>
        private void btnUserDept_Click(object sender, RoutedEventArgs e)
        {
            // bDeptUserSelect false means department mode, so the department table is passed;
            // otherwise the user table is passed.
            DataTable dtSelected = !bDeptUserSelect ? dt_Deps.Copy() : dt_Users.Copy();

            wUserDept win = new wUserDept(dtSelected, txtUser.Text.Trim(), bDeptUserSelect, bUserSelectAll, true, false);
            if (win.ShowDialog() == true)
            {
                bDeptUserSelect = win.UserSelection;
                bUserSelectAll = win.IsSelected;

                if (!bDeptUserSelect)
                {
                    dt_Users.Clear();
                    dt_Deps = win.DeptInfo;
                    sDepartmentNames = win.DeptName;
                }
                else
                {
                    dt_Users = win.UserInfo;
                    dt_Deps.Clear();
                    sDepartmentNames = win.FullName;
                }

                if (bUserSelectAll)
                {
                    sDepHeader = sDepartmentNames;
                    sDepValue = null;
                }
                else
                {
                    // The dialog returns names as one comma list: "Sales,Stores" splits into two
                    // entries. Their formatted text becomes the caption, and their list, under a
                    // department or user header, becomes the tooltip.
                    lisDepartmentName = sDepartmentNames.Split(',').ToList();
                    if (lisDepartmentName.Count > 0)
                    {
                        sDepHeader = AppLib.Data.Function.Report_tbDisplayFormat_Text(lisDepartmentName);
                        sDepValue = AppLib.Data.Function.Report_tbDisplayFormat_List(lisDepartmentName);
                        sDepValue = !bDeptUserSelect
                            ? clsFuncs.PopulateMultilangual(clsLanguage.ReportOptions_User_DepartmentHeader) + clsLanguage.ReportOptions_User_Department + Environment.NewLine + sDepValue
                            : clsFuncs.PopulateMultilangual(clsLanguage.ReportOptions_User_UserHeader) + clsLanguage.ReportOptions_User_User + Environment.NewLine + sDepValue;
                    }
                }

                txtUserDept.Text = sDepHeader;
                txtUserDept.ToolTip = sDepValue;
            }
        }

        /// <summary>
        /// Closing handler. In normal use, unless closing is globally allowed, the close is
        /// cancelled and the window is hidden, so the same instance can be shown again through
        /// LoadUI. A window opened with a recovery row always closes.
        /// </summary>
        private void loading(object sender, CancelEventArgs e)
        {
            if (dtRecoveryFromWinTemplate == null)
            {
                if (!SystemSettings.IsAllowCloseWindow)
                {
                    e.Cancel = true;
                    // Hiding keeps every field value, which is why LoadUI and LoadDefault reset
                    // them at the start of each session.
                    this.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Marks nothing saved before closing. The close goes through the Closing handler and
        /// usually only hides the window.
        /// </summary>
        private void btn_Cancel(object sender, RoutedEventArgs e)
        {
            bReloadData = false;
            this.Close();
        }

        /// <summary>
        /// Validates, saves and closes. Any failed check returns with the window still open.
        /// Unexpected errors are logged and shown, and the window also stays open for another
        /// attempt.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A start-run date is required for cboEvery positions 8 to 14. The message names
                // the chosen Every entry.
                if (cboEvery.SelectedIndex >= 8 && cboEvery.SelectedIndex <= 14)
                {
                    if (txtStartRun.DisplayDateTime == "")
                    {
                        MainWindow.ShowMessageBox(clsCommon.ShowStringMessage_AddItemName_NoBorder(clsFuncs.PopulateMultilangual(Strings.GetString2(987716)), cboEvery.DisplayText), MessageBoxImage.Exclamation);
                        return;
                    }
                }

                // Report id 5 writes to a path the user chose. The path must be filled, and its
                // folder must exist unless the path is a DSN string: Path.GetDirectoryName of
                // "DSN=Main" is empty, and Directory.Exists rejects that, hence the prefix
                // exception.
                if (cboReportName.SelectedValue.ToString() == "5")
                {
                    string sDirectory = string.Empty;
                    if (txtExportPath.Text == "")
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Strings.GetString2(987766)), MessageBoxImage.Asterisk);
                        return;
                    }

                    sDirectory = Path.GetDirectoryName(txtExportPath.Text.Trim());
                    if (!Directory.Exists(sDirectory))
                    {
                        if (!txtExportPath.Text.Trim().StartsWith("DSN="))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Strings.GetString2(987822)), MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                }
                else
                {
                    // Other reports need a selected template whose edit value differs from a value
                    // in the string resource.
                    if (cboTemplate.EditValue == null || cboTemplate.EditValue.ToString() == Strings.GetString2(987862))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Strings.GetString2(987868)), MessageBoxImage.Asterisk);
                        return;
                    }
                }

                // Only a successful StoreReport sets ReloadData, which the caller reads after the
                // window closes. If saving raised an error, it is shown and the window stays open.
                bReloadData = StoreReport();
                if (!bReloadData && sErrorMsg != string.Empty)
                {
                    MainWindow.ShowMessageBox(sErrorMsg, MessageBoxImage.Error);
                    return;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wExportOptions.btnOK_Click()", clsConst.ErrorLog_MessageCategory_Error, ex.Message);
                MainWindow.ShowMessageBox(ex.Message, MessageBoxImage.Error);
                return;
            }

            this.Close();
        }

        /// <summary>
        /// Lets the user pick an export file. When the chosen name has no extension, one is taken
        /// from the selected filter's description. The extension may also become the default export
        /// format. Append is then enabled only for .csv and .txt; other types also clear it.
        /// </summary>
        private void btn_FileLocation1(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = clsFuncs.PopulateMultilangual(Strings.GetString2(987908));
                dlg.Filter = AppLib.Data.Function.GetExtensionFilterOrder();
                // The audit report's third template gets its own filter from the string resource.
                if (cboReportName.SelectedValue.ToString() == "5" && cboTemplate.SelectedIndex == 2)
                {
                    dlg.Filter = Strings.GetString2(987930);
                }
                dlg.RestoreDirectory = true;
                // No overwrite prompt appears for an existing file, and RestoreDirectory puts the
                // working folder back after the dialog.
                dlg.OverwritePrompt = false;

                if (dlg.ShowDialog() == true)
                {
                    string[] filters = dlg.Filter.Split('|');
                    // Filter strings alternate description and pattern, so entry (FilterIndex − 1)
                    // × 2 is the description for the 1-based FilterIndex. For a description ending
                    // in "(*.csv)", the last dot piece is "csv)", and removing one character gives
                    // "csv".
                    string[] extension = filters[(dlg.FilterIndex - 1) * 2].Split('.');
                    if (Path.GetExtension(dlg.FileName).Equals(string.Empty))
                    {
                        dlg.FileName = string.Concat(dlg.FileName, ".", clsCommon.RemoveLastChar(extension[extension.Length - 1], 1));
                    }

                    ExportFormat format = default(ExportFormat);
                    // A recognised extension also becomes the system default export format.
                    if (AppLib.Data.Function.SaveFavouriteExportExtension(Path.GetExtension(dlg.FileName), ref format))
                    {
                        SystemSettings.DefaultExportFormat = format;
                    }

                    txtExportPath.Text = dlg.FileName;
                    txtExportPath.ToolTip = dlg.FileName;
                    // The path becomes read-only once picked, so the user cannot type over it.
                    txtExportPath.IsReadOnly = true;

                    string[] names = txtExportPath.Text.Split('\\');
                    string[] names2 = names[names.Length - 1].Split('.');

                    if (names2[names2.Length - 1] == "csv")
                    {
                        chkAppend.IsEnabled = true;
                    }
                    else if (names2[names2.Length - 1] == "txt")
                    {
                        chkAppend.IsEnabled = true;
                    }
                    else
                    {
                        chkAppend.IsEnabled = false;
                        chkAppend.IsChecked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Strings.GetString2(988092), clsConst.ErrorLog_MessageCategory_Error, ex.Message);
            }
        }

        /// <summary>
        /// Opens the ODBC setup on the current path. On OK it stores the chosen data source as
        /// "DSN=" plus its name, a form that btnOK_Click, LoadDefault and the Append rules
        /// recognise by prefix. The text built here always starts with that prefix, so Append is
        /// enabled.
        /// </summary>
        private void btnOdbcPath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winODBCSetup win = new winODBCSetup(txtExportPath.Text.Trim());
                if (win.ShowDialog() == true)
                {
                    txtExportPath.Text = "DSN=" + win.dsnName;
                    if (txtExportPath.Text.Trim().StartsWith("DSN="))
                    {
                        chkAppend.IsEnabled = true;
                    }
                    else
                    {
                        chkAppend.IsEnabled = false;
                        chkAppend.IsChecked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Strings.GetString2(988234), clsConst.ErrorLog_MessageCategory_Error, ex.Message);
            }
        }

        /// <summary>
        /// Ties the file option radio buttons to a checkbox. While the sending checkbox is checked,
        /// both radios are disabled; unchecking enables them. A source that is not a CheckEdit, or
        /// an undetermined check state, throws inside the try and is ignored.
        /// </summary>
        private void RefreshReplaceNew(object sender, RoutedEventArgs e)
        {
            CheckEdit chk = e.Source as CheckEdit;
            try
            {
                if (!chk.IsChecked.Value)
                {
                    rdNewFile.IsEnabled = true;
                    rdReplace.IsEnabled = true;
                }
                else
                {
                    rdNewFile.IsEnabled = false;
                    rdReplace.IsEnabled = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows and hides rows by setting Grid row heights, where zero pixels means hidden. Normal
        /// reports show Data, the email row and cboEvery, plus the company and batch rows when
        /// bShowCompany is true. The audit layout hides Data, email and company, and shows rows 2
        /// and 8 to 12 with the audit interval combo. bShowCompany has no effect when bAudit is
        /// true.
        /// </summary>
        private void SetFilterLayout(bool bShowCompany, bool bAudit)
        {
            try
            {
                if (!bAudit)
                {
                    fRowData.Height = new GridLength(28, GridUnitType.Pixel);
                    fRowEmail.Height = new GridLength(28, GridUnitType.Pixel);
                    fRow2.Height = new GridLength(0, GridUnitType.Pixel);
                    cboData.Visibility = System.Windows.Visibility.Visible;

                    if (bShowCompany)
                    {
                        txtCompany.Visibility = System.Windows.Visibility.Visible;
                        txtBatch.Visibility = System.Windows.Visibility.Visible;
                        lblCompany.Visibility = System.Windows.Visibility.Visible;
                        lblBatch.Visibility = System.Windows.Visibility.Visible;
                        fRow3.Height = new GridLength(30, GridUnitType.Pixel);
                        fRow4.Height = new GridLength(30, GridUnitType.Pixel);
                        fRow5.Height = new GridLength(0, GridUnitType.Pixel);
                    }
                    else
                    {
                        txtCompany.Visibility = System.Windows.Visibility.Collapsed;
                        txtBatch.Visibility = System.Windows.Visibility.Collapsed;
                        lblCompany.Visibility = System.Windows.Visibility.Collapsed;
                        lblBatch.Visibility = System.Windows.Visibility.Collapsed;
                        fRow3.Height = new GridLength(0, GridUnitType.Pixel);
                        fRow4.Height = new GridLength(0, GridUnitType.Pixel);
                        fRow5.Height = new GridLength(0, GridUnitType.Pixel);
                    }

                    fRow8.Height = new GridLength(0, GridUnitType.Pixel);
                    fRow9.Height = new GridLength(0, GridUnitType.Pixel);
                    fRow10.Height = new GridLength(0, GridUnitType.Pixel);
                    fRow11.Height = new GridLength(0, GridUnitType.Pixel);
                    fRow12.Height = new GridLength(0, GridUnitType.Pixel);
                    fRowEveryAudit.Height = new GridLength(0, GridUnitType.Pixel);
                    fRowEvery.Height = new GridLength(30, GridUnitType.Pixel);
                    cboEveryAudit.Visibility = System.Windows.Visibility.Hidden;
                    cboEvery.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    fRowEmail.Height = new GridLength(0, GridUnitType.Pixel);
                    txtCompany.Visibility = System.Windows.Visibility.Collapsed;
                    txtBatch.Visibility = System.Windows.Visibility.Collapsed;
                    lblCompany.Visibility = System.Windows.Visibility.Collapsed;
                    lblBatch.Visibility = System.Windows.Visibility.Collapsed;
                    fRow3.Height = new GridLength(0, GridUnitType.Pixel);
                    fRow4.Height = new GridLength(0, GridUnitType.Pixel);
                    fRow5.Height = new GridLength(0, GridUnitType.Pixel);
                    fRowData.Height = new GridLength(0, GridUnitType.Pixel);
                    cboData.Visibility = System.Windows.Visibility.Hidden;
                    fRow8.Height = new GridLength(30, GridUnitType.Pixel);
                    fRow9.Height = new GridLength(30, GridUnitType.Pixel);
                    fRow2.Height = new GridLength(30, GridUnitType.Pixel);
                    fRow10.Height = new GridLength(30, GridUnitType.Pixel);
                    fRow11.Height = new GridLength(30, GridUnitType.Pixel);
                    fRow12.Height = new GridLength(30, GridUnitType.Pixel);
                    fRowEveryAudit.Height = new GridLength(30, GridUnitType.Pixel);
                    fRowEvery.Height = new GridLength(0, GridUnitType.Pixel);
                    cboEveryAudit.Visibility = System.Windows.Visibility.Visible;
                    cboEvery.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Layout for the two listing reports. It matches the normal SetFilterLayout without
        /// company rows, except that row 10 stays visible.
        /// </summary>
        private void LoadDefaultEveryView()
        {
            try
            {
                fRowData.Height = new GridLength(28, GridUnitType.Pixel);
                fRowEmail.Height = new GridLength(28, GridUnitType.Pixel);
                fRow2.Height = new GridLength(0, GridUnitType.Pixel);
                cboData.Visibility = System.Windows.Visibility.Visible;

                txtCompany.Visibility = System.Windows.Visibility.Collapsed;
                txtBatch.Visibility = System.Windows.Visibility.Collapsed;
                lblCompany.Visibility = System.Windows.Visibility.Collapsed;
                lblBatch.Visibility = System.Windows.Visibility.Collapsed;
                fRow3.Height = new GridLength(0, GridUnitType.Pixel);
                fRow4.Height = new GridLength(0, GridUnitType.Pixel);
                fRow5.Height = new GridLength(0, GridUnitType.Pixel);

                fRow8.Height = new GridLength(0, GridUnitType.Pixel);
                fRow9.Height = new GridLength(0, GridUnitType.Pixel);
                // Row 10 is the one row this view keeps open that the normal non-audit layout
                // hides.
                fRow10.Height = new GridLength(30, GridUnitType.Pixel);
                fRow11.Height = new GridLength(0, GridUnitType.Pixel);
                fRow12.Height = new GridLength(0, GridUnitType.Pixel);
                fRowEveryAudit.Height = new GridLength(0, GridUnitType.Pixel);
                fRowEvery.Height = new GridLength(30, GridUnitType.Pixel);
                cboEveryAudit.Visibility = System.Windows.Visibility.Hidden;
                cboEvery.Visibility = System.Windows.Visibility.Visible;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the audit interval combo with eight entries whose keys and captions come from the
        /// string resource. StoreReport saves the selected key as Every for audit schedules, and
        /// LoadDefault selects it back by that key.
        /// </summary>
        private void LoadExportEveryAudit()
        {
            List<ModuleName> lisEveryAudit = new List<ModuleName>();
            lisEveryAudit.Add(new ModuleName() { iModuleName = Strings.GetString2(988376), sModuleName = clsFuncs.PopulateMultilangual(Strings.GetString2(988382)) });
            lisEveryAudit.Add(new ModuleName() { iModuleName = Strings.GetString2(988394), sModuleName = clsFuncs.PopulateMultilangual(Strings.GetString2(988400)) });
            lisEveryAudit.Add(new ModuleName() { iModuleName = Strings.GetString2(988414), sModuleName = clsFuncs.PopulateMultilangual(Strings.GetString2(988420)) });
            lisEveryAudit.Add(new ModuleName() { iModuleName = Strings.GetString2(988434), sModuleName = clsFuncs.PopulateMultilangual(Strings.GetString2(988440)) });
            lisEveryAudit.Add(new ModuleName() { iModuleName = Strings.GetString2(988454), sModuleName = clsFuncs.PopulateMultilangual(Strings.GetString2(988460)) });
            lisEveryAudit.Add(new ModuleName() { iModuleName = Strings.GetString2(988474), sModuleName = clsFuncs.PopulateMultilangual(Strings.GetString2(988480)) });
            lisEveryAudit.Add(new ModuleName() { iModuleName = Strings.GetString2(988494), sModuleName = clsFuncs.PopulateMultilangual(Strings.GetString2(988500)) });
            lisEveryAudit.Add(new ModuleName() { iModuleName = Strings.GetString2(988516), sModuleName = clsFuncs.PopulateMultilangual(Strings.GetString2(988522)) });

            // Binding by ValueMember is what lets EditValue and GetIndexByKeyValue work with the
            // stored key.
            cboEveryAudit.ItemsSource = lisEveryAudit;
            cboEveryAudit.DisplayMember = "sModuleName";
            cboEveryAudit.ValueMember = "iModuleName";
            cboEveryAudit.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the form for the current sReportTemplate; it runs on report change, after
        /// Configure and from LoadUI. Each type first sets its layout, the export-path button and,
        /// for non-audit types, the template table name. Then the template list is rebuilt and the
        /// first template selected. Non-audit types show that template's file path from a store
        /// specific to their type; the audit type gets three fixed templates. Errors are only
        /// logged.
        /// </summary>
        private void LoadComboBox()
        {
            string sWhereCondition = string.Empty;
            string sRetTable = string.Empty;

            try
            {
                lisTemplateDetails = new List<Ingress.Attendance.TemplateDetails>();

                switch (sReportTemplate)
                {
                    case "AttendanceListing":
                        sWhereCondition = clsSQL.ExportAttn_Details_GetSingleRecord(string.Empty, "Numeric");
                        sRetTable = clsLanguage.ReportOptions_Attendance_AttendanceListingTable;

                        LoadDefaultEveryView();
                        LoadEveryDefault();
                        btnExportPath.IsEnabled = false;
                        break;

                    case "AttendanceListingByUser":
                        sWhereCondition = clsSQL.ExportAttn_Summary_GetSingleRecord(string.Empty, "AttendanceListingByUser");
                        sRetTable = clsLanguage.ReportOptions_Attendance_AttendanceListingTable;

                        LoadDefaultEveryView();
                        LoadEveryDefault();
                        btnExportPath.IsEnabled = false;
                        break;

                    case "AttendanceListingWinTemplate":
                        // The template table for this type depends on the country setting. Other
                        // countries leave the table name empty and keep the current layout.
                        if (SystemSettings.CountryName == "Australia" || SystemSettings.CountryName == "USA")
                        {
                            sRetTable = clsLanguage.ReportOptions_Attendance_ExportADPTable;
                            SetFilterLayout(true, false);
                        }
                        else if (SystemSettings.CountryName == "Taiwan")
                        {
                            sRetTable = Strings.GetString2(989034);
                            SetFilterLayout(false, false);
                        }
                        btnExportPath.IsEnabled = false;
                        break;

                    case "ExportAudit":
                        SetFilterLayout(false, true);

                        if (cboTemplate.SelectedIndex == 0)
                        {
                            btnOdbcPath.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            btnOdbcPath.Visibility = System.Windows.Visibility.Hidden;
                        }
                        btnExportPath.IsEnabled = true;
                        break;

                    case "AttendanceMonthlySummaryWinTemplate":
                        sRetTable = clsLanguage.ReportOptions_Attendance_AttendanceListingTemplateTable;

                        SetFilterLayout(false, false);
                        btnExportPath.IsEnabled = false;
                        break;

                    case "AttendanceDailySummary":
                        sRetTable = clsLanguage.ReportOptions_Attendance_ExportDailyTable;

                        SetFilterLayout(false, false);
                        btnExportPath.IsEnabled = false;
                        break;

                    case "AttendanceSummaryByUser":
                        sRetTable = clsLanguage.ReportOptions_Attendance_AttendanceSummaryByUserTable;

                        // This type and the two access-control types below leave the export-path
                        // button as it was.
                        SetFilterLayout(false, false);
                        break;

                    case "LateComing":
                        sRetTable = clsLanguage.ReportOptions_Attendance_ExportLATETable;

                        SetFilterLayout(false, false);
                        btnExportPath.IsEnabled = false;
                        break;

                    case "EarlyDeparture":
                        sRetTable = clsLanguage.ReportOptions_Attendance_ExportEarlyDepTable;

                        SetFilterLayout(false, false);
                        btnExportPath.IsEnabled = false;
                        break;

                    case "AccessControlMovement":
                        sRetTable = clsLanguage.ReportOptions_Attendance_ExportAccessControlMovement_Table;

                        SetFilterLayout(false, false);
                        btnExportPath.IsEnabled = false;
                        break;

                    case "AccessControlFirstLastEntry":
                        sRetTable = clsLanguage.ReportOptions_Attendance_ExportAccessControlFirstLastEntry_Table;

                        SetFilterLayout(false, false);
                        break;

                    case "AccessControlException":
                        sRetTable = clsLanguage.ReportOptions_Attendance_ExportAccessControlException_Table;

                        SetFilterLayout(false, false);
                        break;
                }

                // Only non-audit types keep their templates in a table; the audit templates are
                // built in code in the else branch.
                if (sReportTemplate != "ExportAudit")
                {
                    using (DataTable dt = clsSQL.ExportAttn_GetTemplate(sRetTable))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                lisTemplateDetails.Add(new Ingress.Attendance.TemplateDetails()
                                {
                                    iTemplateDetails = clsCommon.ToInt(dr["ID"]),
                                    sTemplateDetails = dr["Description"].ToString()
                                });
                            }
                        }
                    }

                    cboTemplate.ItemsSource = lisTemplateDetails;
                    cboTemplate.DisplayMember = "sTemplateDetails";
                    cboTemplate.ValueMember = "iTemplateDetails";

                    cboTemplate.SelectedIndex = 0;
                    // The first template's edit value is its ID from the template table, or empty
                    // when there are no templates. It keys the path lookups below.
                    string sTemplateType = Convert.ToString(cboTemplate.EditValue ?? string.Empty);
                    string sFilePathFromDSN = string.Empty;

                    if (sReportTemplate == "AttendanceListing")
                    {
                        sFilePathFromDSN = clsSQL.ExportAttn_Details_GetSingleRecord(sTemplateType, "Numeric");
                        txtExportPath.Text = sFilePathFromDSN;
                    }
                    else if (sReportTemplate == "AttendanceListingByUser")
                    {
                        sFilePathFromDSN = clsSQL.ExportAttn_Summary_GetSingleRecord(sTemplateType, "AttendanceListingByUser");
                        txtExportPath.Text = sFilePathFromDSN;
                    }
                    else if (sReportTemplate == "AttendanceListingWinTemplate")
                    {
                        using (DataTable dt = AppLib.Data.MyobPayroll.ExportAttn_MyobPayroll_Get(sTemplateType))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                sFilePathFromDSN = dt.Rows[0]["FilePath"].ToString();
                            }
                        }

                        txtExportPath.Text = sFilePathFromDSN;
                    }
                    else if (sReportTemplate == "AttendanceMonthlySummaryWinTemplate")
                    {
                        using (DataTable dt = AppLib.Data.Wc7Payroll.ExportAttn_Wc7Payroll_Get(sTemplateType))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                sFilePathFromDSN = dt.Rows[0]["FilePath"].ToString();
                            }
                        }

                        txtExportPath.Text = sFilePathFromDSN;
                    }
                    else if (sReportTemplate == "AttendanceDailySummary")
                    {
                        using (DataTable dt = AppLib.Data.UnipayPayroll.ExportAttn_UnipayPayroll_Get(sTemplateType))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                sFilePathFromDSN = dt.Rows[0]["FilePath"].ToString();
                            }
                        }

                        txtExportPath.Text = sFilePathFromDSN;
                    }
                    else if (sReportTemplate == "AttendanceSummaryByUser")
                    {
                        using (DataTable dt = AppLib.Data.ReckonPayroll.ExportAttn_ReckonPayroll_Get(sTemplateType))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                sFilePathFromDSN = dt.Rows[0]["FilePath"].ToString();
                            }
                        }

                        txtExportPath.Text = sFilePathFromDSN;
                    }
                    else if (sReportTemplate == "LateComing")
                    {
                        using (DataTable dt = AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_Get(sTemplateType))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                sFilePathFromDSN = dt.Rows[0]["FilePath"].ToString();
                            }
                        }

                        txtExportPath.Text = sFilePathFromDSN;
                    }
                    else if (sReportTemplate == "EarlyDeparture")
                    {
                        using (DataTable dt = AppLib.Data.SqlPayroll.ExportAttn_SQLPayroll_Get(sTemplateType))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                sFilePathFromDSN = dt.Rows[0]["FilePath"].ToString();
                            }
                        }

                        txtExportPath.Text = sFilePathFromDSN;
                    }
                    else if (sReportTemplate == "AccessControlMovement")
                    {
                        // The path source again depends on the country. For any other country the
                        // path text becomes empty.
                        if (SystemSettings.CountryName == "Australia" || SystemSettings.CountryName == "USA")
                        {
                            using (DataTable dt = clsSQL.ExportAttn_USPayroll_Get(sTemplateType))
                            {
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    sFilePathFromDSN = dt.Rows[0]["FilePath"].ToString();
                                }
                            }
                        }
                        else if (SystemSettings.CountryName == "Taiwan")
                        {
                            using (DataTable dt = clsSQL.ExportAttn_Payroll_Get(sTemplateType))
                            {
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    sFilePathFromDSN = dt.Rows[0]["FilePath"].ToString();
                                }
                            }
                        }

                        txtExportPath.Text = sFilePathFromDSN;
                    }
                    else if (sReportTemplate == "AccessControlFirstLastEntry")
                    {
                        using (DataTable dt = AppLib.Data.PastelPayroll.GetByTemplateId(sTemplateType))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                sFilePathFromDSN = dt.Rows[0]["FilePath"].ToString();
                            }
                        }

                        txtExportPath.Text = sFilePathFromDSN;
                    }
                    else if (sReportTemplate == "AccessControlException")
                    {
                        using (DataTable dt = AppLib.Data.VIPPayroll.GetByTemplateId(sTemplateType))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                sFilePathFromDSN = dt.Rows[0]["FilePath"].ToString();
                            }
                        }

                        txtExportPath.Text = sFilePathFromDSN;
                    }

                    // The tooltip is cleared although the text now shows a template path.
                    txtExportPath.ToolTip = null;
                }
                else
                {
                    // Audit templates are fixed with ids 1, 2 and 3. Each caption is a translated
                    // name followed by its key in parentheses. Id 1 shows the ODBC button and id 3
                    // uses cboEvery, as handled by the template handler.
                    lisTemplateDetails.Add(new Ingress.Attendance.TemplateDetails()
                    {
                        iTemplateDetails = 1,
                        sTemplateDetails = clsFuncs.PopulateMultilangual(clsLanguage.ReportOptions_Attendance_ExportAudit_ExportTimeDate) + " (" + clsLanguage.ReportOptions_Attendance_ExportAudit_ExportTimeDate_Key + ")"
                    });
                    lisTemplateDetails.Add(new Ingress.Attendance.TemplateDetails()
                    {
                        iTemplateDetails = 2,
                        sTemplateDetails = clsFuncs.PopulateMultilangual(clsLanguage.ReportOptions_Attendance_ExportAudit_ExportDate) + " (" + clsLanguage.ReportOptions_Attendance_ExportAudit_ExportDate_Key + ")"
                    });
                    lisTemplateDetails.Add(new Ingress.Attendance.TemplateDetails()
                    {
                        iTemplateDetails = 3,
                        sTemplateDetails = clsFuncs.PopulateMultilangual(clsLanguage.ReportOptions_Attendance_ExportAudit_ExportMonth) + " (" + clsLanguage.ReportOptions_Attendance_ExportAudit_ExportMonth_Key + ")"
                    });

                    cboTemplate.ItemsSource = lisTemplateDetails;
                    cboTemplate.DisplayMember = "sTemplateDetails";
                    cboTemplate.ValueMember = "iTemplateDetails";

                    cboTemplate.SelectedIndex = 0;

                    // A new audit schedule starts with an empty path. An edited one shows
                    // sExportPath, which LoadDefault sets only for WIN rows.
                    if (sReportName == "")
                    {
                        txtExportPath.Text = "";
                        txtExportPath.ToolTip = null;
                    }
                    else
                    {
                        if (sExportPath != "")
                        {
                            txtExportPath.Text = sExportPath;
                            txtExportPath.ToolTip = sExportPath;
                        }
                        else
                        {
                            txtExportPath.Text = "";
                            txtExportPath.ToolTip = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wExportOptions.LoadComboBox()", clsConst.ErrorLog_MessageCategory_Error, ex.Message);
            }
        }

        #region StoreReport

        /// <summary>
        /// Builds the record from the controls, then inserts or updates it. It then rewrites the
        /// recipients and, on success, the audit trail. Returns true only when the database call
        /// reported success. A thrown error leaves its message in sErrorMsg for btnOK_Click to
        /// show, and the method returns false.
        /// </summary>
        protected bool StoreReport()
        {
            sErrorMsg = string.Empty;
            try
            {
                long nNewId = 0;
                System.Boolean bRes = false;
                string sUserProperty = string.Empty;
                string sFilePath = string.Empty;
                string sExportEvery = string.Empty;

                int reportIndex = 0;
                reportIndex = clsCommon.ToInt(cboReportName.SelectedValue.ToString());

                // A report value of 0 saves an empty path.
                if (reportIndex == 0)
                {
                    sFilePath = "";
                }
                else
                {
                    // to handle file path save with '\' special characters
                    sFilePath = clsCommon.AddSlashToSpecialChar(txtExportPath.Text);
                }

                // For the audit report, Every is the audit interval key unless the third template
                // is chosen; otherwise it is the cboEvery position, as LoadDefault expects when
                // restoring.
                if (reportIndex == 5 && cboTemplate.SelectedIndex != 2)
                {
                    sExportEvery = cboEveryAudit.EditValue.ToString();
                }
                else
                {
                    sExportEvery = cboEvery.SelectedIndex.ToString();
                }

                AppLib.Data.model.objExportReport exportObj = new AppLib.Data.model.objExportReport();
                exportObj.ExportType = reportIndex.ToString();
                exportObj.Every = sExportEvery;
                exportObj.Runtime = GetRunTime();
                exportObj.Data = cboData.SelectedIndex.ToString();
                exportObj.StartRun = GetStartRun();
                exportObj.Enabled = GetCheckBoxValue(cboEnabled).ToString();
                exportObj.Opt_user = GetUser();

                // Saves the template id from the value member; LoadDefault turns it back into a
                // position with GetIndexByKeyValue.
                exportObj.TemplateType = cboTemplate.EditValue.ToString();
                exportObj.CompanyName = txtCompany.Text.Trim();
                exportObj.Batch = txtBatch.Text.Trim();
                exportObj.Description = txtDesc.Text.Trim();

                exportObj.Email_subject = sSubject;
                exportObj.Email_body = sBody;

                exportObj.Export_Path = sFilePath;

                // A blank audit id is stored as ALL, the same default LoadDefault shows.
                exportObj.AuditListID = txtAuditId.Text.Trim() == "" ? "ALL" : txtAuditId.Text.Trim();

                // Append is stored as integer text, and LoadDefault treats "1" as checked.
                exportObj.Append = clsCommon.ConvertBoolToInt(chkAppend.IsChecked).ToString();
                exportObj.Opt_department = GetDepartment();

                // FileMode stores the same text constants that LoadDefault compares FileUsage
                // with.
                exportObj.FileMode = rdNewFile.IsChecked == true ? clsLanguage.ExportUserToSchedular_FileUsageNewFile : clsLanguage.ExportUserToSchedular_FileUsageReplace;
                exportObj.FalseLog = chkFalseLog.IsChecked == true ? clsConst.YesNo_Y : clsConst.YesNo_N;
                exportObj.Opt_device = AddDeviceFilterSelection();

                // A new schedule whose insert succeeded before a later step failed is updated under
                // that insert's id when OK is pressed again, not inserted a second time.
                if (sReportName == string.Empty && nInsertedId == 0)
                {
                    nNewId = nInsertedId = AppLib.Data.Function.InsertSchedulerExport(exportObj);

                    bRes = nNewId != 0;
                }
                else
                {
                    // nNewId becomes the key that the recipients and audit rows are written under.
                    bRes = AppLib.Data.Function.UpdateSchedulerExport(exportObj, sReportName == string.Empty ? nInsertedId.ToString() : sReportName);

                    nNewId = sReportName == string.Empty ? nInsertedId : clsCommon.ToLong(sReportName);
                }

                // Recipients are written whatever bRes is; only the audit trail waits for success.
                // An exception here goes to the catch below, so the method returns false even if
                // the schedule row was saved.
                StoreRecipient(nNewId.ToString());

                if (bRes)
                {
                    WriteAuditLog(nNewId.ToString());

                    return true;
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message;
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wExportOptions.StoreReport()", clsConst.ErrorLog_MessageCategory_Error, ex.Message);
            }

            return false;
        }

        #endregion

        #region StoreRecpient

        /// <summary>
        /// Replaces the schedule's recipients. Then each address not yet in the system email table
        /// is added, with the address used for both values. Errors are rethrown to StoreReport,
        /// which logs them and reports failure.
        /// </summary>
        protected void StoreRecipient(string sID)
        {
            try
            {
                // All existing rows for the id are removed first, so a recipient dropped in the
                // dialog disappears and re-saving never duplicates rows.
                AppLib.Data.Function.RemoveEmailExportScheduler(sID);
                //Insert recipient Default
                foreach (objEmail obj in lisRecipient)
                {
                    AppLib.Data.Function.InsertExportSchedulerEmail(sID, obj.Email, 0);
                }

                //Insert recipient CC
                foreach (objEmail obj in lisRecipient_CC)
                {
                    AppLib.Data.Function.InsertExportSchedulerEmail(sID, obj.Email, 1);
                }

                //Insert email if not exists
                using (DataTable dtEmail = clsFuncs.GetAllSystemEmail())
                {
                    foreach (objEmail obj in lisRecipient)
                    {
                        // Single quotes are doubled so the address is a valid DataTable.Select
                        // literal: "o'neil" becomes 'o''neil'. A null address is matched as empty.
                        DataRow[] drEmail = dtEmail.Select("Name='" + (obj.Email ?? string.Empty).Replace("'", "''") + "'");
                        if (drEmail.Length == 0)
                            clsFuncs.InsertSystemEmailRecipient(obj.Email, obj.Email);
                    }

                    foreach (objEmail obj in lisRecipient_CC)
                    {
                        // CC addresses are matched against the Value column, while direct ones are
                        // matched against Name.
                        DataRow[] drEmail = dtEmail.Select("Value='" + (obj.Email ?? string.Empty).Replace("'", "''") + "'");
                        if (drEmail.Length == 0)
                            clsFuncs.InsertSystemEmailRecipient(obj.Email, obj.Email);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region GetRunTime

        /// <summary>
        /// Converts the run-time text through ProcessDateTimeFormat. Saving, the snapshot and the
        /// audit comparison all use this, so an unchanged time compares equal.
        /// </summary>
        protected string GetRunTime()
        {
            return clsFuncs.ProcessDateTimeFormat(txtRuntime.Text.Trim(), true);
        }

        #endregion

        #region GetStartRun

        /// <summary>
        /// Returns empty when no date is shown, otherwise the date formatted by ToDate.
        /// InitObjectClass and WriteAuditLog use the same method, so an unchanged date compares
        /// equal.
        /// </summary>
        protected string GetStartRun()
        {
            if (txtStartRun.DisplayDateTime == "")
                return "";
            else
            {
                return clsCommon.ToDate(txtStartRun.DateTime);
            }
        }

        #endregion

        #region GetUser

        /// <summary>
        /// An empty result means no user filter. Otherwise each UserID in dt_Users is appended as
        /// ",'id'", and the result is passed to RemoveLastChar with 1. Any error also returns
        /// empty, which StoreReport saves as no filter.
        /// </summary>
        protected string GetUser()
        {
            try
            {
                if (bUserSelectAll)
                {
                    return "";
                }
                else
                {
                    string strhidden = string.Empty;
                    foreach (DataRow dr in dt_Users.Rows)
                    {
                        strhidden = strhidden + ",'" + dr["UserID"].ToString() + "'";
                    }
                    return clsCommon.RemoveLastChar(strhidden, 1);
                }
            }
            catch
            {
                return "";
            }
        }

        #endregion

        #region GetDepartment

        /// <summary>
        /// Same shape as GetUser, over the Display_ID column of dt_Deps. It also returns empty
        /// whenever bUserSelectAll is set, so the all flag clears both filters at once.
        /// </summary>
        protected string GetDepartment()
        {
            try
            {
                if (bUserSelectAll)
                {
                    return "";
                }
                else
                {
                    string strhidden = string.Empty;
                    foreach (DataRow dr in dt_Deps.Rows)
                    {
                        strhidden = strhidden + ",'" + dr["Display_ID"].ToString() + "'";
                    }
                    return clsCommon.RemoveLastChar(strhidden, 1);
                }
            }
            catch
            {
                return "";
            }
        }

        #endregion

        #region GetCheckBoxValue

        /// <summary>
        /// A checked box maps to 1; unchecked or undetermined maps to 0.
        /// </summary>
        protected int GetCheckBoxValue(CheckEdit chk)
        {
            if (chk.IsChecked == true)
                return 1;
            else return 0;
        }

        #endregion

        #region GetYesNoDesc

        /// <summary>
        /// Turns 1 or 0 into the Yes or No text; any other number gives an empty string. Used for
        /// Enabled in both the snapshot and the audit comparison.
        /// </summary>
        protected string GetYesNoDesc(int index)
        {
            if (index == 1)
            {
                return clsLanguage.YesNo_Yes;
            }
            else if (index == 0)
            {
                return clsLanguage.YesNo_No;
            }
            else return "";
        }

        /// <summary>
        /// The same mapping applied directly to a CheckEdit; an undetermined state gives No.
        /// </summary>
        protected string GetYesNoDesc(DevExpress.Xpf.Editors.CheckEdit chk)
        {
            if (chk.IsChecked == true)
            {
                return clsLanguage.YesNo_Yes;
            }
            else
            {
                return clsLanguage.YesNo_No;
            }
        }

        #endregion

        #region GetPayrollTemploteNo


        /// <summary>
        /// Picks the template number for winTemplate when the report is neither a listing nor an
        /// audit type. Any positive DefaultPayroll wins with 2. Otherwise the country and template
        /// decide. Australia maps AttendanceMonthlySummaryWinTemplate to 3, AttendanceSummaryByUser
        /// to 4 and LateComing to 5. Taiwan maps AccessControlMovement to 3. Every other
        /// combination gives 2.
        /// </summary>
        protected int GetPayrollTemploteNo()
        {
            if (SystemSettings.DefaultPayroll > 0)
                return 2;

            switch (SystemSettings.CountryName)
            {
                case "Australia":
                    switch (sReportTemplate)
                    {
                        case "AttendanceListingWinTemplate":
                            return 2;
                        case "AttendanceMonthlySummaryWinTemplate":
                            return 3;
                        case "AttendanceSummaryByUser":
                            return 4;
                        case "LateComing":
                            return 5;
                        default:
                            return 2;
                    }
                case "Taiwan":
                    switch (sReportTemplate)
                    {
                        case "EarlyDeparture":
                            return 2;
                        case "AccessControlMovement":
                            return 3;
                        default:
                            return 2;
                    }
                default:
                    return 2;
            }
        }
        #endregion

        /// <summary>
        /// True only when the last OK saved successfully. The caller reads it after the window
        /// closes or hides.
        /// </summary>
        public bool ReloadData
        {
            get { return bReloadData; }
        }

        /// <summary>
        /// Converts the device selector into the stored device filter. Otherwise the selected ids
        /// "3,7" become "(3,7)" for a DataTable.Select IN filter over the device table. The third
        /// column of each matching row is then quoted and joined with commas, giving "'a','b'" once
        /// RemoveLastChar trims the trailing comma. Ids with no matching device are dropped.
        /// </summary>
        private string AddDeviceFilterSelection()
        {
            string sText = string.Empty;
            string sId = cboDevice.ReturnValue.ToString();

            // The all caption returns empty, which means no device filter.
            if (sId == clsFuncs.PopulateMultilangual("All"))
                return string.Empty;

            string deviceid = string.Empty;
            List<string> items = sId.Trim().Split(',').ToList();
            deviceid = "(" + string.Join(",", items) + ")";

            DataTable dtDev = AppLib.Data.Function.DeviceID();
            StringBuilder sb = new StringBuilder();
            // The ids go into the filter expression unquoted, so Device_ID is compared with them
            // as numbers or as the column's type allows.
            DataRow[] drSelect = dtDev.Select("Device_ID in " + deviceid);
            foreach (DataRow dr in drSelect)
            {
                sb.Append("'" + dr[2]?.ToString() + "'").Append(",");
            }
            sText = sb.ToString();
            sText = clsCommon.RemoveLastChar(sText, 1);
            return sText;

        }

        /// <summary>
        /// Writes one audit entry per changed field. The old value is the snapshot from
        /// InitObjectClass, and the new value comes from the current controls. The first entry
        /// records the add, or a change of report type on update. The rest cover Data, Every, run
        /// time, start run, description and Enabled.
        /// </summary>
        protected void WriteAuditLog(string sID)
        {
            string sChild = cboReportName.SelectedItem.ToString();
            if (sReportName == "")
            {
                InsertAuditLog(sID, sChild, clsLanguage.ExportUserToSchedular_Add, "", sChild);
            }
            else
            {
                InsertAuditLog(sID, sChild, clsLanguage.ExportUserToSchedular_Update, objResult.ExportType, sChild);
            }

            // Data and Every are compared as item text on both sides, because InitObjectClass also
            // took them from SelectedItem.
            InsertAuditLog(sID, sChild, clsLanguage.ExportUserToSchedular_Data, objResult.Data, cboData.SelectedItem.ToString());
            InsertAuditLog(sID, sChild, clsLanguage.ExportUserToSchedular_Every, objResult.Every, cboEvery.SelectedItem.ToString());
            InsertAuditLog(sID, sChild, clsLanguage.ExportUserToSchedular_Runtime, objResult.Runtime, GetRunTime());
            InsertAuditLog(sID, sChild, clsLanguage.ExportUserToSchedular_StartRun, objResult.StartRun, GetStartRun());
            InsertAuditLog(sID, sChild, clsLanguage.ExportUserToSchedular_Description, objResult.Description, txtDesc.Text.Trim());
            InsertAuditLog(sID, sChild, clsLanguage.ExportUserToSchedular_Enabled, objResult.Enabled, GetYesNoDesc(GetCheckBoxValue(cboEnabled)));

        }

        /// <summary>
        /// Skips fields whose value did not change. For a new schedule the old value is blanked and
        /// the entry is marked added; for an edit it is marked modified from the old value.
        /// Example: editing a description from "Weekly" to "Night" writes one modified entry
        /// holding both texts, while an unchanged description writes nothing.
        /// </summary>
        protected void InsertAuditLog(string sID, string reportName, string audit, string from, string to)
        {
            if (from != to)
            {
                string sInsert = string.Empty;
                if (sReportName != "")
                {
                    sInsert = clsLanguage.AuditTrail_ModifiedFrom;
                }
                else
                {
                    from = "";
                    sInsert = clsLanguage.AuditTrail_AddedNew;
                }
                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tbExportScheduler.ToString(), clsLanguage.ReportName_ExportScheduler, sID, reportName, audit, from, to, sInsert);
            }
        }

        /// <summary>
        /// Follows the same rules as the five-argument overload, but also records a child name. It
        /// writes through the child-aware audit call with an empty extra field.
        /// </summary>
        protected void InsertAuditLog(string sID, string reportName, string child, string audit, string from, string to)
        {
            if (from != to)
            {

                string sInsert = string.Empty;
                if (sReportName != "")
                {
                    sInsert = clsLanguage.AuditTrail_ModifiedFrom;
                }
                else
                {
                    from = "";
                    sInsert = clsLanguage.AuditTrail_AddedNew;
                }
                clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.tbExportScheduler.ToString(), clsLanguage.ReportName_ExportScheduler, sID, reportName, child, "", audit, from, to, sInsert);
            }
        }
    }
}

/*
 * Backs a WPF panel with three tabs for scheduled reports: a grid of scheduled report jobs, a
 * history grid of their runs, and global scheduler options. LoadUI is the entry point. It relabels
 * the panel when the language changes and applies privileges. It then calls LoadDefault, which
 * fills whichever tab is selected, and LoadSettings, which reads the output folder and the run
 * flag. Code columns in rows returned by Function and clsFuncs are rewritten in place into display
 * text before binding. The btnEdit_Clicked flag, mirrored into SystemSettings.IsEditState, drives
 * the options tab's Edit, Apply and Cancel cycle.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using AppLib;
using AppLib.IngressLib;
using Ingress.reports.scheduler;
using Ingress.Resources;
using AppLib.Data;
using AppLib.lib;
using System.Windows.Input;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReportScheduler.xaml
    /// </summary>
    public partial class pnlReportScheduler : UserControl
    {
        // Object Handler
        wReportOptions objReportOption = null;
        /// <summary>
        /// A new instance is created on each Import click and closed when its dialog returns;
        /// btnImport_Click reads the rows it loaded into dtGlobal.
        /// </summary>
        wReportImportFile objReportImportFile = null;

        // Variable Handler
        string strLanguageCode = string.Empty;
        /// <summary>
        /// Compared with the current calendar setting in LoadUI; a mismatch sets isViewHistory so
        /// the history tab goes back to today's default range.
        /// </summary>
        string strCalendarType = string.Empty;
        /// <summary>
        /// Last time format applied to the history time editors; LoadUI reapplies the format only
        /// when the setting text differs.
        /// </summary>
        string timeFormat = string.Empty;
        /// <summary>
        /// Translated labels cached by PopulateMultilangual and returned by GetDataDescription;
        /// they hold empty strings until PopulateMultilangual runs.
        /// </summary>
        string strReportSchedular_Daily = string.Empty;
        string strReportSchedular_Weekly = string.Empty;
        string strReportSchedular_Monthly = string.Empty;
        /// <summary>
        /// Day1 to Day5 hold the translations of Sat, Sun, Mon, Tue and Wed, in that order,
        /// matching runtime codes 3 to 7.
        /// </summary>
        string strReportSchedular_Day1 = string.Empty;
        string strReportSchedular_Day2 = string.Empty;
        string strReportSchedular_Day3 = string.Empty;
        string strReportSchedular_Day4 = string.Empty;
        string strReportSchedular_Day5 = string.Empty;
        /// <summary>
        /// True means the next history load uses LoadHistory with today's range; LoadHistory sets
        /// it false so later loads read the date and time editors instead.
        /// </summary>
        bool isViewHistory = true;
        /// <summary>
        /// Edit-mode flag for the options tab; every place that flips it also calls ToggleEditState
        /// and copies the value into SystemSettings.IsEditState.
        /// </summary>
        bool btnEdit_Clicked = false;
        /// <summary>
        /// Company info table kept by LoadSettings; Store_Option compares the path text against its
        /// first row to decide whether the folder changed.
        /// </summary>
        DataTable dt = new DataTable();

        /// <summary>
        /// Builds the XAML tree and one report options window that ShowReportOptions reuses for
        /// every add and edit.
        /// </summary>
        public pnlReportScheduler()
        {
            InitializeComponent();
            objReportOption = new wReportOptions();
        }

        /// <summary>
        /// Sets every visible label through clsFuncs.PopulateMultilangual and caches the
        /// schedule-type labels; LoadUI calls it only when the language code changes.
        /// </summary>
        protected void PopulateMultilangual()
        {
            /// Tab Item
            dXTabItem1.Header = clsFuncs.PopulateMultilangual("Reports");
            dXTabItem2.Header = clsFuncs.PopulateMultilangual("History");
            dxTabItem3.Header = clsFuncs.PopulateMultilangual("Option");
            /// Grid       
            grcUsername.Header = clsFuncs.PopulateMultilangual("Username");
            // Grid headers are set by column position, so reordering columns in the XAML moves
            // these labels onto other columns.
            grdReport.Columns[1].Header = clsLanguage.Label_Name;
            grdReport.Columns[2].Header = clsFuncs.PopulateMultilangual("Description");
            grdReport.Columns[3].Header = clsFuncs.PopulateMultilangual("Type");
            grdReport.Columns[4].Header = clsFuncs.PopulateMultilangual("Every");
            grdReport.Columns[5].Header = clsFuncs.PopulateMultilangual("Time");
            grdReport.Columns[7].Header = clsFuncs.PopulateMultilangual("StartRun");
            grdReport.Columns[8].Header = clsLanguage.Label_Description;
            // Column 10 gets a combined header joining two translated phrases with a slash.
            grdReport.Columns[10].Header = clsFuncs.PopulateMultilangual("Keep Run") + " / " + clsFuncs.PopulateMultilangual("Last Generate");
            grdReport.Columns[11].Header = clsFuncs.PopulateMultilangual("Last Generate");
            /// Grid Email
            grdReportEmail.Columns[0].Header = clsFuncs.PopulateMultilangual("To");
            grdReportEmail.Columns[1].Header = clsFuncs.PopulateMultilangual("CC");
            grdReportEmail.Columns[2].Header = clsFuncs.PopulateMultilangual("Subject");
            grdReportEmail.Columns[3].Header = clsFuncs.PopulateMultilangual("Content");
            /// Button
            btnAddReport.Content = clsFuncs.PopulateMultilangual("Add New");
            btnEditReport.Content = clsFuncs.PopulateMultilangual("Edit");
            btnRemoveReport.Content = clsFuncs.PopulateMultilangual("Remove");
            btnImportFile.Content = clsFuncs.PopulateMultilangual("Import");
            txtViewAll.Text = clsFuncs.PopulateMultilangual("View scheduled reports of other users");
            txtGroupByReportName.Text = clsFuncs.PopulateMultilangual("Count of reports group by report name");
            /// ReportType
            strReportSchedular_Daily = clsFuncs.PopulateMultilangual("Daily");
            strReportSchedular_Weekly = clsFuncs.PopulateMultilangual("Weekly");
            strReportSchedular_Monthly = clsFuncs.PopulateMultilangual("Monthly");
            strReportSchedular_Day1 = clsFuncs.PopulateMultilangual("Sat");
            strReportSchedular_Day2 = clsFuncs.PopulateMultilangual("Sun");
            strReportSchedular_Day3 = clsFuncs.PopulateMultilangual("Mon");
            strReportSchedular_Day4 = clsFuncs.PopulateMultilangual("Tue");
            strReportSchedular_Day5 = clsFuncs.PopulateMultilangual("Wed");
            // Option
            grpOptions.Header = clsFuncs.PopulateMultilangual("Global Options");
            txtPerformReportJob.Text = clsFuncs.PopulateMultilangual("Keep Run Scheduled Report Job");
            lblReportSchedularPath.Text = clsFuncs.PopulateMultilangual("Report Schedular Path");            
            btnApply.Content = clsFuncs.PopulateMultilangual("Apply");
            btnEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            
            /// History
            lblPeriod.Text = clsFuncs.PopulateMultilangual("Period");
            btnSearch.Content = clsFuncs.PopulateMultilangual("Search");
            grcUsername_history.Header = clsFuncs.PopulateMultilangual("Username");
            grdHistory.Columns[1].Header = clsLanguage.Label_Name;
            grdHistory.Columns[2].Header = clsLanguage.Label_Description;
            grdHistory.Columns[3].Header = clsFuncs.PopulateMultilangual("Type");
            grdHistory.Columns[4].Header = clsFuncs.PopulateMultilangual("Every");
            grdHistory.Columns[5].Header = clsFuncs.PopulateMultilangual("Time");
            grdHistory.Columns[6].Header = clsFuncs.PopulateMultilangual("Data");
            grdHistory.Columns[7].Header = clsFuncs.PopulateMultilangual("StartRun");
            txtViewAllHistory.Text = clsFuncs.PopulateMultilangual("View scheduled report jobs of other users");
        }

        /// <summary>
        /// Each settings-dependent step is skipped when its cached value still matches; afterwards
        /// the selected tab and the options are reloaded, and the buttons are gated by privileges.
        /// </summary>
        public void LoadUI()
        {
            // Language Code -Start
            if (strLanguageCode != SystemSettings.LanguageCode)
            {
                // The code is stored first so that repeated LoadUI calls in the same language skip
                // relabelling; the options window is recreated after the labels change.
                strLanguageCode = SystemSettings.LanguageCode;
                PopulateMultilangual();
                objReportOption = new wReportOptions();
            }
            // Calendar
            if (strCalendarType != SystemSettings.Calendar.ToString())
            {
                // Forces the next history load back to today's range.
                isViewHistory = true;
            }

            // Only users with ViewScheduledReportJob may see other users' jobs; without it both
            // view-all boxes are hidden, disabled and unchecked, so LoadDefault filters to the
            // current user.
            if (UserPrivilege.Report.ViewScheduledReportJob == true)
            {
                chkViewAll.Visibility = Visibility.Visible;
                chkViewAll.IsEnabled = true;
                chkViewAllHistory.Visibility = Visibility.Visible;
                chkViewAllHistory.IsEnabled = true;
            }
            else
            {
                chkViewAll.Visibility = Visibility.Collapsed;
                chkViewAll.IsEnabled = false;
                chkViewAll.IsChecked = false;
                chkViewAllHistory.Visibility = Visibility.Collapsed;
                chkViewAllHistory.IsEnabled = false;
                chkViewAllHistory.IsChecked = false;
            }

            // Sets the caption of the shared inner layout panel in MainWindow.
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Report Email Setting");

            // Time Format - Start
            if (timeFormat != SystemSettings.TimeFormat.ToString())
            {
                // Applies the current time format to both history time editors, then records it so
                // the next call skips this step.
                clsCommon.SetTimeFormat(txtStartTime, txtEndTime);
                timeFormat = SystemSettings.TimeFormat.ToString();
            }

            // LoadDefault sets Edit and Remove from the row count; the assignments below run later
            // and set them from the privilege alone.
            LoadDefault();
            LoadSettings();

            btnAddReport.IsEnabled = UserPrivilege.Report.ReportSchedular;
            btnEditReport.IsEnabled = UserPrivilege.Report.ReportSchedular;
            btnRemoveReport.IsEnabled = UserPrivilege.Report.ReportSchedular;
            btnImportFile.IsEnabled = UserPrivilege.Report.ReportSchedular;
            // Hides the Run column for users without the RunScheduledReportJob privilege.
            grcRun.Visible = UserPrivilege.Report.RunScheduledReportJob;
        }

        /// <summary>
        /// Reads the output folder from the company info table and the run flag from a system
        /// setting, whose text must be exactly True to check the box; any exception leaves the
        /// controls as they were.
        /// </summary>
        protected void LoadSettings()
        {
            try
            {
                using (DataTable dtTable = clsFuncs.GetAllCompanyInfo())
                {
                    // Keeps the table for Store_Option's change check; with no rows the path box
                    // keeps its old text.
                    dt = dtTable;

                    if (dtTable.Rows.Count > 0)
                    {
                        // Only the first company info row is read.
                        txtReportSchedularPath.Text = dtTable.Rows[0]["report_schedular_output"].ToString();
                    }
                }

                chkPerformReportJob.IsChecked = (clsFuncs.GetSystemSettingsValue("Report_Scheduler_Run") == "True");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the selected tab. For tab 0 it loads scheduler rows, rewrites codes into text,
        /// adds computed selection-count, last-run and email columns, then binds grdReport. Any
        /// other tab loads history instead. Errors are logged, not shown.
        /// </summary>
        protected void LoadDefault()
        {
            try
            {
                string strWhere = string.Empty;
                // Starts empty, so when no branch below loads rows (the history tab) the final row
                // count is zero and Edit and Remove are disabled.
                DataTable dtTable = new DataTable();

                // A client without a login screen has no per-user filter: all rows with list_order
                // >= 0 are shown, the username column stays hidden, and chkViewAll is ignored.
                if (((SystemSettings.SoftwareType == TypeOfSoftware.Client) && (SystemSettings.IsEnableLoginScreen == false)))
                {
                    if (dXTabControl1.SelectedIndex == 0)
                    {
                        grcUsername.Visible = false;
                        strWhere = " : list_order >= 0 ";

                        using (dtTable = Function.GetAllReportScheduler(strWhere))
                        {
                            foreach (DataRow objRow in dtTable.Rows)
                            {
                                // Each code column is overwritten with display text in place:
                                // reportid becomes a type name, every and runtime become labels,
                                // and a non-empty startrun becomes a calendar-formatted date.
                                objRow["id"] = objRow["id"].ToString();
                                objRow["reportid"] = Function.GetSchedulerReportTypeName(objRow["reportid"].ToString());
                                objRow["every"] = GetEveryDescription(objRow["every"].ToString());
                                objRow["runtime"] = GetDataDescription(objRow["runtime"].ToString());
                                // An empty startrun stays empty instead of being formatted.
                                objRow["startrun"] = (objRow["startrun"].ToString() != "") ? clsCommon.ToDateFormatByCalendarType_NoDDD(objRow["startrun"].ToString()) : "";
                            }
                        }
                    }
                }
                else
                {
                    if (dXTabControl1.SelectedIndex == 0)
                    {
                        // With view all checked, the username column is shown and no creator
                        // filter is added.
                        if (chkViewAll.IsChecked == true)
                        {
                            strWhere = " : list_order >= 0 ";
                            // Username Column Visible
                            grcUsername.Visible = true;
                            // VisibleIndex 0 places the username column first.
                            grcUsername.VisibleIndex = 0;

                            using (dtTable = Function.GetAllReportScheduler(strWhere))
                            {
                                foreach (DataRow objRow in dtTable.Rows)
                                {
                                    objRow["id"] = objRow["id"].ToString();
                                    objRow["reportid"] = Function.GetSchedulerReportTypeName(objRow["reportid"].ToString());
                                    objRow["every"] = GetEveryDescription(objRow["every"].ToString());
                                    objRow["runtime"] = GetDataDescription(objRow["runtime"].ToString());
                                    objRow["startrun"] = (objRow["startrun"].ToString() != "") ? clsCommon.ToDateFormatByCalendarType_NoDDD(objRow["startrun"].ToString()) : "";
                                }
                            }
                        }
                        else
                        {
                            // Username Column Invisible
                            grcUsername.Visible = false;
                            // Restricts rows to those created by the signed-in user; for user 42
                            // the filter text ends in ri.created_by = 42.
                            strWhere = " : list_order >= 0 AND ri.created_by = " + SystemSettings.SystemUserID.ToString();

                            using (dtTable = Function.GetAllReportScheduler(strWhere))
                            {
                                foreach (DataRow objRow in dtTable.Rows)
                                {
                                    objRow["reportid"] = Function.GetSchedulerReportTypeName(objRow["reportid"].ToString());
                                    objRow["every"] = GetEveryDescription(objRow["every"].ToString());
                                    objRow["runtime"] = GetDataDescription(objRow["runtime"].ToString());
                                    objRow["startrun"] = (objRow["startrun"].ToString() != "") ? clsCommon.ToDateFormatByCalendarType_NoDDD(objRow["startrun"].ToString()) : "";
                                }
                            }
                        }
                    }
                }

                if (dXTabControl1.SelectedIndex == 0)
                {
                    // The computed columns are added after loading, so they exist only in this
                    // in-memory table.
                    dtTable.Columns.Add("selectcount", typeof(string));
                    dtTable.Columns.Add("lastgenerate", typeof(string));

                    foreach (DataRow drRow in dtTable.Rows)
                    {
                        bool isManualSelection = true;
                        string strCount = string.Empty;

                        // Only report types with a user or department selection get a count; all
                        // others show a dash.
                        if (Function.Report_HasUserDeptSelection(drRow["reportid"].ToString()) == true)
                        {
                            // userselection All counts users and Department counts departments;
                            // any other value counts users if userbyip has text, otherwise
                            // departments.
                            if (drRow["userselection"].ToString().Equals("All"))
                            {
                                isManualSelection = false;
                            }
                            else if (drRow["userselection"].ToString().Equals("Department"))
                            {
                                isManualSelection = true;
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(drRow["userbyip"].ToString()))
                                {
                                    isManualSelection = false;
                                }
                                else if (!string.IsNullOrWhiteSpace(drRow["departmentids"].ToString()))
                                {
                                    isManualSelection = true;
                                }
                                else
                                {
                                    isManualSelection = true;
                                }
                            }

                            // The label and the ID list follow the same choice: departments use
                            // departmentids, users use userbyip.
                            string strTypeOfDescription = isManualSelection ? clsFuncs.PopulateMultilangual("Department") : clsFuncs.PopulateMultilangual("User");
                            string strCountIds = isManualSelection ? drRow["departmentids"].ToString().Trim() : drRow["userbyip"].ToString().Trim();
                            // Example: departmentids ' 3, 7,9' is trimmed and split on commas into
                            // 3 parts, giving '3 Department'; 'ALL' or blank gives the translated
                            // 'All' plus the label, so a blank userbyip with userselection All
                            // shows 'All User'.
                            string strSelectedCount = ((strCountIds == "ALL") || string.IsNullOrWhiteSpace(strCountIds)) ? clsFuncs.PopulateMultilangual("All") : strCountIds.Split(',').Length.ToString();
                            strCount = strSelectedCount + " " + strTypeOfDescription;
                        }
                        else
                        {
                            strCount = "-";
                        }
                        drRow["selectcount"] = strCount;
                    }

                    // Last-generate times are loaded once and matched to rows in memory by
                    // comparing reportscheduler_id with the row's list_order as text.
                    DataTable dtTableLastGenerate = Function.GetReportSchedulerLastGenerate();
                    foreach (DataRow drRow in dtTable.Rows)
                    {
                        // list_order, not id, is the key used to match both runs and email rows.
                        string reportscheduler_id = drRow["list_order"].ToString();
                        string strRun = string.Empty;

                        var lastGenerates = dtTableLastGenerate.AsEnumerable().Where(dt => dt.Field<int>("reportscheduler_id").ToString() == reportscheduler_id);
                        if (lastGenerates.Any())
                        {
                            // When several runs match, the latest creationdate wins; Persian and
                            // Hijri calendars reformat it, while others keep the default DateTime
                            // text.
                            var lastGenerate = lastGenerates.OrderByDescending(x => x.Field<DateTime>("creationdate")).FirstOrDefault();
                            if ((SystemSettings.Calendar == CalendarType.Persian) || (SystemSettings.Calendar == CalendarType.Hijri))
                                strRun = Function.ToDateTimeFormatByCalendarType(lastGenerate["creationdate"].ToString());
                            else
                                strRun = lastGenerate["creationdate"].ToString();
                        }
                        // Rows with no recorded run get an empty string.
                        drRow["lastgenerate"] = strRun;
                    }

                    // Email Configuration
                    string strEmailToAddress = string.Empty;
                    string strEmailCCAddress = string.Empty;

                    // The first added column holds a one-row nested table of cc, to, subject and
                    // content for each scheduler row; reportemail_able holds the text Visible or
                    // Collapsed.
                    dtTable.Columns.Add("reportsheduler_toaddress_행렬", typeof(DataTable));
                    dtTable.Columns.Add("reportemail_able");
                    if (dtTable.Rows.Count > 0)
                    {
                        foreach (DataRow itmRow in dtTable.Rows)
                        {
                            // Email rows are fetched separately for each scheduler row, one call
                            // each.
                            using (DataTable dtTableEmail = clsFuncs.GetReportSchedulerDetail_Email(itmRow["list_order"].ToString()))
                            {
                                foreach (DataRow dtRow in dtTableEmail.Rows)
                                {
                                    // Addresses with email_type To or CC are joined with a '; '
                                    // separator; other types are ignored.
                                    if (dtRow["email_type"].ToString() == "To")
                                    {
                                        strEmailToAddress = strEmailToAddress + dtRow["email_address"].ToString() + "; ";
                                    }
                                    else if (dtRow["email_type"].ToString() == "CC")
                                    {
                                        strEmailCCAddress = strEmailCCAddress + dtRow["email_address"].ToString() + "; ";
                                    }
                                }
                            }

                            // Drops the trailing separator: 'a@x; b@y; ' becomes 'a@x; b@y'.
                            if (strEmailToAddress.Length > 0)
                                strEmailToAddress = strEmailToAddress.Remove(strEmailToAddress.Length - 2);
                            if (strEmailCCAddress.Length > 0)
                                strEmailCCAddress = strEmailCCAddress.Remove(strEmailCCAddress.Length - 2);

                            // The nested table's column order is cc, to, subject, content, and the
                            // row is filled by position in that same order.
                            DataTable dtTableRCEmail = new DataTable();
                            dtTableRCEmail.Columns.Add("email_cc", typeof(string));
                            dtTableRCEmail.Columns.Add("email_to", typeof(string));
                            dtTableRCEmail.Columns.Add("email_subject", typeof(string));
                            dtTableRCEmail.Columns.Add("email_content", typeof(string));
                            DataRow drRowRCEmail = dtTableRCEmail.NewRow();
                            drRowRCEmail[0] = strEmailCCAddress;
                            drRowRCEmail[1] = strEmailToAddress;
                            drRowRCEmail[2] = itmRow["email_subject"].ToString();
                            drRowRCEmail[3] = itmRow["email_content"].ToString();
                            dtTableRCEmail.Rows.Add(drRowRCEmail);

                            // The nested table is attached only if at least one of the four fields
                            // has text; otherwise that cell stays empty and the flag is Collapsed.
                            if ((strEmailToAddress != string.Empty) || (strEmailCCAddress != string.Empty) || (itmRow["email_subject"].ToString() != string.Empty) || (itmRow["email_content"].ToString() != string.Empty))
                            {
                                itmRow["reportsheduler_toaddress_행렬"] = dtTableRCEmail;
                                itmRow["reportemail_able"] = "Visible";
                            }
                            else
                            {
                                itmRow["reportemail_able"] = "Collapsed";
                            }

                            // Reset so that addresses from this row do not carry into the next
                            // one.
                            strEmailToAddress = string.Empty;
                            strEmailCCAddress = string.Empty;
                        }
                    }

                    grdReport.ItemsSource = dtTable;
                }
                else
                {
                    // Any tab other than 0 loads history: the first time with today's range, and
                    // after that from the date and time editors with no empty-result message.
                    if (isViewHistory)
                    {
                        LoadHistory();
                    }
                    else
                    {
                        LoadHistory_NoDateTime(false);
                    }
                }

                // On the history tab dtTable is still the empty table, so Edit and Remove end up
                // disabled.
                bool isEnableButton = ((dtTable.Rows.Count > 0) && UserPrivilege.Report.ReportSchedular);
                btnEditReport.IsEnabled = isEnableButton;
                btnRemoveReport.IsEnabled = isEnableButton;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlReportScheduler.LoadDefault", "Read", ex.ToString());
            }
        }

        /// <summary>
        /// Loads today's history, from 00:00:00 to 23:59:59, sets the date editors to today and
        /// tomorrow for later searches, then clears isViewHistory.
        /// </summary>
        private void LoadHistory()
        {
            string strWhere = string.Empty;
            int iUserID = 0;
            if (chkViewAllHistory.IsChecked == true)
            {
                // Username Column Visible
                grcUsername_history.Visible = true;
                grcUsername_history.VisibleIndex = 0;
                strWhere = "";
            }
            else
            {
                // Username Column Invisible
                grcUsername_history.Visible = false;
                // A user ID of 0 is treated as 1, and ISNULL maps jobs with no creator to 1, so
                // those jobs show for that user.
                iUserID = (SystemSettings.SystemUserID == 0) ? 1 : SystemSettings.SystemUserID;
                strWhere = " WHERE ISNULL(ri.created_by,1) = " + iUserID.ToString() + " ";
            }

            // These lines only set the editors; the query below uses today's bounds, not the
            // editor values.
            datStart.DisplayDate_Today();
            datEnd.DisplayDate(DateTime.Now.AddDays(1));


            DateTime dtStart = DateTime.Now;
            DateTime dtEnd = DateTime.Now;

            dtStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            // The range covers today only, whatever the editors show.
            dtEnd = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

            using (DataTable dtTable = Function.GetReportSchedulerHistory(dtStart, dtEnd, strWhere))
            {
                foreach (DataRow objRow in dtTable.Rows)
                {
                    objRow["reportid"] = Function.GetSchedulerReportTypeName(objRow["reportid"].ToString());
                    objRow["every"] = GetEveryDescription(objRow["every"].ToString());
                    objRow["runtime"] = GetDataDescription(objRow["runtime"].ToString());
                    objRow["startrun"] = (objRow["startrun"].ToString() != "") ? clsCommon.ToDateFormatByCalendarType_NoDDD(objRow["startrun"].ToString()) : "";
                    // createdate is reformatted only for Persian and Hijri calendars; other
                    // calendars keep the stored text.
                    if ((SystemSettings.Calendar == CalendarType.Persian) || (SystemSettings.Calendar == CalendarType.Hijri))
                        objRow["createdate"] = Function.ToDateTimeFormatByCalendarType(objRow["createdate"].ToString());
                }

                if (dtTable != null)
                {
                    grdHistory.ItemsSource = dtTable;
                }
                isViewHistory = false;
            }
        }

        /// <summary>
        /// Loads history between the dates and times in the editors, checking their order first.
        /// isShowMsg is true only from the Search button, so only searches report an empty result.
        /// </summary>
        private void LoadHistory_NoDateTime(bool isShowMsg)
        {
            string strWhere = string.Empty;
            int iUserID = 0;
            string strStartDate = string.Empty;
            string strStartTime = string.Empty;
            string strEndDate = string.Empty;
            string strEndTime = string.Empty;
            string strGetStartDate = string.Empty;
            string strGetEndDate = string.Empty;
            try
            {
                if (chkViewAllHistory.IsChecked == true)
                {
                    // Username Column Visible
                    grcUsername_history.Visible = true;
                    grcUsername_history.VisibleIndex = 0;
                    strWhere = "";
                }
                else
                {
                    // Username Column Invisible
                    grcUsername_history.Visible = false;
                    // Same user mapping as LoadHistory: ID 0 becomes 1 and jobs without a creator
                    // count as user 1.
                    iUserID = (SystemSettings.SystemUserID == 0) ? 1 : SystemSettings.SystemUserID;
                    strWhere = " WHERE ISNULL(ri.created_by,1) = " + iUserID.ToString() + " ";
                }

                // Editor values are read as text and passed through the clsCommon and clsFuncs
                // formatters to build the query bounds.
                strStartDate = datStart.DateTime.ToString();
                strEndDate = datEnd.DateTime.ToString();
                strStartTime = txtStartTime.EditValue.ToString();
                strEndTime = txtEndTime.EditValue.ToString();

                if ((strStartDate == string.Empty) || (strEndDate == string.Empty))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please Insert Date !!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The start bound is the start date joined with the processed start time.
                strGetStartDate = clsCommon.ToDate(strStartDate) + " " + clsFuncs.ProcessDateTimeFormat(strStartTime, true);
                DateTime dtGetEndDate = clsCommon.ToDateTime(clsCommon.ToDate(strEndDate) + " " + clsFuncs.ProcessDateTimeFormat(strEndTime, true));
                // One minute is added to the end so the chosen end minute is included; an end time
                // of 17:30 queries up to 17:31, written as 24-hour text.
                dtGetEndDate = dtGetEndDate.AddMinutes(1);
                strGetEndDate = clsCommon.ToDateFormat_24Hour(dtGetEndDate.ToString());                

                DateTime dateTime1 = datStart.DateTime;
                DateTime dateTime2 = datEnd.DateTime;

                // The date editor values are compared first; times are compared only when both
                // values are equal, so 10:00 to 09:00 is rejected on one day but allowed across
                // two days.
                if (dateTime1 > dateTime2)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Invalid Date !!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (dateTime1 == dateTime2)
                {
                    // Times are parsed with Convert.ToDateTime, which uses the current culture.
                    DateTime dtTime1 = Convert.ToDateTime(strStartTime);
                    DateTime dtTime2 = Convert.ToDateTime(strEndTime);

                    if (dtTime1 > dtTime2)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Invalid Time !!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }

                DateTime dtStart = clsCommon.ToDateTime(strGetStartDate);
                DateTime dtEnd = clsCommon.ToDateTime(strGetEndDate);

                using (DataTable dtTable = Function.GetReportSchedulerHistory(dtStart, dtEnd, strWhere))
                {
                    foreach (DataRow objRow in dtTable.Rows)
                    {
                        objRow["reportid"] = Function.GetSchedulerReportTypeName(objRow["reportid"].ToString());
                        objRow["every"] = GetEveryDescription(objRow["every"].ToString());
                        objRow["runtime"] = GetDataDescription(objRow["runtime"].ToString());
                        objRow["startrun"] = (objRow["startrun"].ToString() != "") ? clsCommon.ToDateFormatByCalendarType_NoDDD(objRow["startrun"].ToString()) : "";
                        if ((SystemSettings.Calendar == CalendarType.Persian) || (SystemSettings.Calendar == CalendarType.Hijri))
                            objRow["createdate"] = Function.ToDateTimeFormatByCalendarType(objRow["createdate"].ToString());
                    }

                    if (dtTable != null)
                    {
                        grdHistory.ItemsSource = dtTable;
                    }

                    // The non-short-circuit & evaluates both sides; the message appears only for
                    // searches that return no rows.
                    if ((dtTable.Rows.Count <= 0) & isShowMsg)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No record found !!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlReportScheduler.LoadHistory_NoDateTime", "Read", ex.ToString());
            }
        }

        /// <summary>
        /// Each option control is enabled, and reachable by Tab, only when editing and when the
        /// matching privilege is held; without the privilege it stays disabled even in edit mode.
        /// </summary>
        private void ToggleEditState(bool isEditable)
        {
            txtReportSchedularPath.IsEnabled = txtReportSchedularPath.IsTabStop = UserPrivilege.SystemSettings.SystemParamenterSettings ? isEditable : false;
            btnReportSchedularPathBrowse.IsEnabled = btnReportSchedularPathBrowse.IsTabStop = UserPrivilege.SystemSettings.SystemParamenterSettings ? isEditable : false;
            chkPerformReportJob.IsEnabled = chkPerformReportJob.IsTabStop = UserPrivilege.Report.RunScheduledReportJob ? isEditable : false;

            // Edit mode shows Apply and Cancel and hides Edit; leaving edit mode does the reverse.
            if (isEditable)
            {
                btnEdit.Visibility = Visibility.Collapsed;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Collapsed;
                btnCancel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Opens the focused grid row in the options window; returns quietly if the server
        /// configuration is changing, the grid shows no rows, or the focused row has no id.
        /// </summary>
        protected void EditReportScheduler()
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                if (grdReport.VisibleRowCount == 0) return;

                // A null id cell becomes an empty string, which the next check rejects.
                string reportSchedulerId = (grdReport.GetFocusedRowCellValue("id") ?? string.Empty).ToString();
                if (string.IsNullOrWhiteSpace(reportSchedulerId)) return;

                ShowReportOptions(reportSchedulerId);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.SoftwareName, "EditReportScheduler", "Edit", ex.Message);
            }
        }

        /// <summary>
        /// Shows the shared options window modally for the given ID, where Add New passes an empty
        /// ID, and reloads the grid only when the window sets ReloadData.
        /// </summary>
        protected void ShowReportOptions(string reportID)
        {
            try
            {
                // The wait cursor covers only LoadUI; it is back to the arrow before the modal
                // dialog blocks.
                this.Cursor = Cursors.Wait;
                objReportOption.LoadUI(reportID);
                this.Cursor = Cursors.Arrow;
                objReportOption.ShowDialog();

                // ReloadData is read after the window closes; if it is not set, the grid keeps its
                // current rows.
                if (objReportOption.ReloadData)
                {
                    this.Cursor = Cursors.Wait;
                    LoadDefault();
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception e)
            {
                clsFuncs.WriteErrorLog("pnlReportScheduler", "ShowReportOptions()", "", e.Message);
            }
        }

        /// <summary>
        /// Saves the run flag, then the output folder if it changed, offers a restart when the
        /// folder was saved, and flips the edit state. Returns false only when the folder update
        /// fails or an exception is caught; by then the run flag has already been written.
        /// </summary>
        protected bool Store_Option()
        {
            bool isLicenseUpdated = false;

            try
            {
                // Report Scheduler
                clsFuncs.UpdateReportSchedulerPerformJob(chkPerformReportJob.IsChecked == true);

                // strLicenseKey holds the trimmed folder text; it is compared with the value
                // LoadSettings read, so unchanged text skips the update, the audit entry and the
                // restart prompt.
                string strLicenseKey = txtReportSchedularPath.Text.Trim();
                if (dt.Rows[0]["report_schedular_output"].ToString().Trim() != strLicenseKey)
                {
                    if (clsFuncs.UpdateSystemCompanyInfo("report_schedular_output", strLicenseKey))
                    {
                        // The audit entry records the old folder value and the new one.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.system_company_info.ToString(),
                            "", "", strLicenseKey,
                            "",
                            dt.Rows[0]["report_schedular_output"].ToString().Trim(), strLicenseKey, "");
                        isLicenseUpdated = true;
                    }
                    else
                        return false;
                }

                // Server installs are asked to restart the service and clients the server; a Yes
                // to either prompt calls the same Function.restartServices.
                if ((SystemSettings.SoftwareType == TypeOfSoftware.Server) & isLicenseUpdated)
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Do you want to restart the service now?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Function.restartServices();
                    }
                }

                if (isLicenseUpdated && (SystemSettings.SoftwareType == TypeOfSoftware.Client))
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Do you want to restart the server now?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Function.restartServices();
                    }
                }

                // Flips the edit state; when called from Apply the panel is in edit mode, so the
                // options return to read-only.
                if (btnEdit_Clicked)
                {
                    ToggleEditState(false);
                    btnEdit_Clicked = false;
                    SystemSettings.IsEditState = false;
                }
                else
                {
                    ToggleEditState(true);
                    btnEdit_Clicked = true;
                    SystemSettings.IsEditState = true;
                }
            }   
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlReportScheduler.Store_Option", "Validate", ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes the shared report options window; failures are only logged.
        /// </summary>
        public void DisposeReportOptions()
        {
            try
            {
                if (objReportOption != null)
                    objReportOption.Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlReportScheduler.DisposeNameListOptions", "Close", ex.Message);
            }
        }

        /// <summary>
        /// Maps a stored every code to its translated label: 0 to 14 are intervals, 15 to 21
        /// weekdays, 22 weekend, and 23 to 45 Day 1 to Day 23. Any other code, including an empty
        /// one, gives an empty string.
        /// </summary>
        protected string GetEveryDescription(string every)
        {
            switch (every)
            {
                case "0": return clsFuncs.PopulateMultilangual("Daily");
                case "1": return clsFuncs.PopulateMultilangual("Weekdays");
                case "2": return clsFuncs.PopulateMultilangual("Weekly");
                case "3": return clsFuncs.PopulateMultilangual("Biweekly");
                case "4": return clsFuncs.PopulateMultilangual("Monthly");
                case "5": return clsFuncs.PopulateMultilangual("Bimonthly");
                case "6": return clsFuncs.PopulateMultilangual("Yearly");
                case "7": return clsFuncs.PopulateMultilangual("Quarterly");
                case "8": return clsFuncs.PopulateMultilangual("Every 2 Days");
                case "9": return clsFuncs.PopulateMultilangual("Every 3 Days");
                case "10": return clsFuncs.PopulateMultilangual("Every 2 Months");
                case "11": return clsFuncs.PopulateMultilangual("Every 6 Months");
                case "12": return clsFuncs.PopulateMultilangual("First Day of Month");
                case "13": return clsFuncs.PopulateMultilangual("Last Day of Month");
                case "14": return clsFuncs.PopulateMultilangual("Every 15 Days");
                // Codes 15 to 21 run Sat through Fri.
                case "15": return clsFuncs.PopulateMultilangual("Sat");
                case "16": return clsFuncs.PopulateMultilangual("Sun");
                case "17": return clsFuncs.PopulateMultilangual("Mon");
                case "18": return clsFuncs.PopulateMultilangual("Tue");
                case "19": return clsFuncs.PopulateMultilangual("Wed");
                case "20": return clsFuncs.PopulateMultilangual("Thu");
                case "21": return clsFuncs.PopulateMultilangual("Fri");
                case "22": return clsFuncs.PopulateMultilangual("Weekend");
                case "23": return clsFuncs.PopulateMultilangual("Day 1");
                case "24": return clsFuncs.PopulateMultilangual("Day 2");
                case "25": return clsFuncs.PopulateMultilangual("Day 3");
                case "26": return clsFuncs.PopulateMultilangual("Day 4");
                case "27": return clsFuncs.PopulateMultilangual("Day 5");
                case "28": return clsFuncs.PopulateMultilangual("Day 6");
                case "29": return clsFuncs.PopulateMultilangual("Day 7");
                case "30": return clsFuncs.PopulateMultilangual("Day 8");
                case "31": return clsFuncs.PopulateMultilangual("Day 9");
                case "32": return clsFuncs.PopulateMultilangual("Day 10");
                case "33": return clsFuncs.PopulateMultilangual("Day 11");
                case "34": return clsFuncs.PopulateMultilangual("Day 12");
                case "35": return clsFuncs.PopulateMultilangual("Day 13");
                case "36": return clsFuncs.PopulateMultilangual("Day 14");
                case "37": return clsFuncs.PopulateMultilangual("Day 15");
                case "38": return clsFuncs.PopulateMultilangual("Day 16");
                case "39": return clsFuncs.PopulateMultilangual("Day 17");
                case "40": return clsFuncs.PopulateMultilangual("Day 18");
                case "41": return clsFuncs.PopulateMultilangual("Day 19");
                case "42": return clsFuncs.PopulateMultilangual("Day 20");
                case "43": return clsFuncs.PopulateMultilangual("Day 21");
                case "44": return clsFuncs.PopulateMultilangual("Day 22");
                case "45": return clsFuncs.PopulateMultilangual("Day 23");
            }
            return "";
        }

        /// <summary>
        /// Maps runtime codes 0 to 7 to the labels cached by PopulateMultilangual; for example, 4
        /// gives the Sun label. Any other value falls back to the Daily label rather than blank.
        /// </summary>
        protected string GetDataDescription(string data)
        {
            switch (data)
            {
                case "0": return strReportSchedular_Daily;
                case "1": return strReportSchedular_Weekly;
                case "2": return strReportSchedular_Monthly;
                case "3": return strReportSchedular_Day1;
                case "4": return strReportSchedular_Day2;
                case "5": return strReportSchedular_Day3;
                case "6": return strReportSchedular_Day4;
                case "7": return strReportSchedular_Day5;
            }
            return strReportSchedular_Daily;
        }

        /// <summary>
        /// Runs before a tab switch. In edit mode it asks whether to save: Yes calls Store_Option,
        /// which saves and leaves edit mode; No leaves edit mode and reloads the stored settings,
        /// dropping typed changes. The switch itself is not cancelled.
        /// </summary>
        private void dXTabControl1_SelectionChanging(object sender, TabControlSelectionChangingEventArgs e)
        {
            // Returns before prompting while the server configuration is changing.
            if (MainWindow.IsServerConfigurationChange()) return;

            if (btnEdit_Clicked)
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Do you want to save changes?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    Store_Option();
                }
                else
                {
                    if (btnEdit_Clicked)
                    {
                        ToggleEditState(false);
                        btnEdit_Clicked = false;
                        SystemSettings.IsEditState = false;
                    }
                    else
                    {
                        ToggleEditState(true);
                        btnEdit_Clicked = true;
                        SystemSettings.IsEditState = true;
                    }
                    LoadSettings();
                }
            }
        }

        /// <summary>
        /// Reloads the newly selected tab; exceptions are swallowed.
        /// </summary>
        private void dXTabControl1_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            try
            {
                LoadDefault();
            }
            catch
            {
            }
        }

        /// <summary>
        /// A click outside any row, where the handle is negative, clears the selection.
        /// </summary>
        private void grdReport_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (grdReport.View.GetRowHandleByMouseEventArgs(e) < 0)
                    grdReport.SelectedItem = null;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlReportScheduler", "grdReport_PreviewMouseUp", "Select", ex.Message);
            }
        }

        /// <summary>
        /// Double-clicking a data row edits it; clicks on headers or empty space give a negative
        /// handle and do nothing.
        /// </summary>
        private void grdReport_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int rowHandle = grdReport.View.GetRowHandleByMouseEventArgs(e);
            if (rowHandle < 0) return;

            EditReportScheduler();
        }

        /// <summary>
        /// Queues an immediate run of the clicked row's job by inserting a scheduler command; jobs
        /// whose enabled cell is not the text True are refused with a message.
        /// </summary>
        private void btnRun_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // The row comes from the button element itself, not from focus, so Run acts on the
                // row that holds the clicked button.
                int rowHandle = tableView1.GetRowHandleByTreeElement((DependencyObject)sender);
                if (rowHandle < 0) return;

                if (!grdReport.GetCellValue(rowHandle, "enabled").ToString().Equals("True"))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Scheduled report is disabled !!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                this.Cursor = Cursors.Wait;
                string reportSchedulerId = grdReport.GetCellValue(rowHandle, "id").ToString();
                if (reportSchedulerId != "")
                {
                    // A success message appears only when the command is inserted; a false result
                    // shows nothing.
                    if (clsFuncs.InsertReportSchedulerCommand(reportSchedulerId))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Report job has been sent to run !!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlReportScheduler", "btnRun_Click", "Run", ex.Message);
            }
            // Restores the cursor after both success and a logged failure.
            this.Cursor = Cursors.Arrow;
        }

        private void btnAddReport_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            // An empty ID asks the options window for a new report.
            ShowReportOptions("");
        }

        private void btnEditReport_Click(object sender, RoutedEventArgs e)
        {
            EditReportScheduler();
        }

        /// <summary>
        /// Removes the focused job after confirmation: email rows first, then
        /// Function.UpdateReportScheduler. Only a successful email removal leads to the update and
        /// the audit entry. The grid reloads after either outcome.
        /// </summary>
        private void btnRemoveReport_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                if (grdReport.View.FocusedRowHandle >= 0)
                {
                    string reportSchedulerId = grdReport.GetFocusedRowCellValue("id").ToString();
                    string reportName = grdReport.GetFocusedRowCellValue("name").ToString();

                    // Any answer other than Yes returns before anything is changed.
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Are you sure you want to remove") + " '" + reportName + "' ?", SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    {
                        return;
                    }

                    this.Cursor = Cursors.Wait;
                    if (clsFuncs.RemoveReportSchedulerEmail(reportSchedulerId))
                    {
                        Function.UpdateReportScheduler(reportSchedulerId);
                        // The audit entry is written under the system_company_info table name with
                        // the removed report's name.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.system_company_info.ToString(), "Report Scheduler", reportSchedulerId, reportName, "", "", "", "Removed");
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Remove success"), MessageBoxImage.Information);
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Remove failed"), MessageBoxImage.Information);
                    }

                    LoadDefault();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlReportScheduler", "btnRemoveReport_Click", "Remove", ex.Message);
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Opens a fresh import dialog whose Import button is wired to btnImport_Click, then closes
        /// it once ShowDialog returns.
        /// </summary>
        private void btnImportFile_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            this.Cursor = Cursors.Wait;
            try
            {
                objReportImportFile = new wReportImportFile();
                objReportImportFile.btnImport.Click += btnImport_Click;
                // ShowDialog blocks until the dialog closes; btnImport_Click runs while it is
                // still open.
                objReportImportFile.ShowDialog();
            }
            catch
            {
            }
            objReportImportFile.Close();
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Imports each row the dialog loaded into dtGlobal and counts only the rows that
        /// Function.ImportFileIntoReportScheduler accepts. The dialog is then closed and the grid
        /// reloaded.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            int iCount = 0;
            try
            {
                // A null or empty dtGlobal imports nothing and shows no message.
                if ((objReportImportFile.dtGlobal != null) && (objReportImportFile.dtGlobal.Rows.Count > 0))
                {
                    foreach (DataRow drRow in objReportImportFile.dtGlobal.Rows)
                    {
                        if (Function.ImportFileIntoReportScheduler(drRow))
                        {
                            iCount++;
                        }
                    }
                }

                if (iCount > 0)
                {
                    // Three accepted rows give '3 Record Imported' in the current language; a
                    // count of zero shows nothing.
                    MainWindow.ShowMessageBox(iCount.ToString() + " " + clsFuncs.PopulateMultilangual("Record") + " " + clsFuncs.PopulateMultilangual("Imported"), MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlReportScheduler.btnImport_Click", "Import", ex.Message);
            }
            objReportImportFile.Close();
            LoadDefault();
        }

        /// <summary>
        /// Toggling view all reloads the current tab, which reads the box again.
        /// </summary>
        private void chkViewAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadDefault();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Groups the report grid by name, adding the count summary only when
        /// SystemSettings.IsDisplayCountTreeView is set; unchecking removes the grouping and all
        /// group summaries.
        /// </summary>
        private void chkGroupByReportName_Click(object sender, RoutedEventArgs e)
        {
            if (chkGroupByReportName.IsChecked == false)
            {
                grdReport.ClearGrouping();
                grdReport.GroupSummary.Clear();
            }
            else
            {
                grdReport.GroupBy("name", false);
                GridSummaryItem summaryItem = new GridSummaryItem();
                summaryItem.FieldName = "name";
                summaryItem.DisplayFormat = clsFuncs.PopulateMultilangual("Count") + ": {0}";
                summaryItem.SummaryType = SummaryItemType.Count;
                if (SystemSettings.IsDisplayCountTreeView)
                    grdReport.GroupSummary.Add(summaryItem);
            }
        }

        /// <summary>
        /// Puts the chosen folder into the path box without saving it, since Apply stores it;
        /// cancelling the dialog leaves the text as it was.
        /// </summary>
        private void btnReportSchedularPathBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FolderSelectDialog folderDialog = new FolderSelectDialog();
                if (folderDialog.ShowDialog(IntPtr.Zero))
                {
                    txtReportSchedularPath.Text = folderDialog.FileName;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Toggles edit mode on the options tab; the same four-line flip appears in Store_Option,
        /// Cancel and the tab-change handler.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            if (btnEdit_Clicked)
            {
                ToggleEditState(false);
                btnEdit_Clicked = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                ToggleEditState(true);
                btnEdit_Clicked = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Saves through Store_Option and, on success, rereads the stored settings so the controls
        /// show what was written.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                if (Store_Option())
                {
                    LoadSettings();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlReportScheduler.btnApply_Click", "Apply", ex.ToString());
            }
        }

        /// <summary>
        /// Flips edit mode first and then reloads the stored settings, discarding unsaved edits.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (btnEdit_Clicked)
            {
                ToggleEditState(false);
                btnEdit_Clicked = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                ToggleEditState(true);
                btnEdit_Clicked = true;
                SystemSettings.IsEditState = true;
            }

            // While the server configuration is changing, the flip above still happens but the
            // reload is skipped.
            if (MainWindow.IsServerConfigurationChange()) return;

            LoadSettings();
        }

        /// <summary>
        /// Runs a history search over the editor range; passing true lets an empty result show a
        /// message.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            this.Cursor = Cursors.Wait;
            try
            {
                LoadHistory_NoDateTime(true);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlReportScheduler.btnSearch_Click", "Search", ex.ToString());
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Reloads through LoadDefault, which for the history tab calls LoadHistory or
        /// LoadHistory_NoDateTime depending on isViewHistory.
        /// </summary>
        private void chkViewAllHistory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadDefault();
            }
            catch
            {
            }
        }
    }
}

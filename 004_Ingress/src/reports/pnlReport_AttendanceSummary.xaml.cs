/*
 * A WPF user control that drives six attendance reports from one options panel. LoadUI takes a
 * report type, restores the options last saved for the signed-in user, and shows only the
 * checkboxes that type uses. Generate copies the control values into the gSession fields, checks
 * the date range, splits it into chunks of about three months, and starts a BackgroundWorker. The
 * worker fetches a DataSet for the chosen type, sending progress-bar, dialog and message-box work
 * to the UI thread through the dispatcher. The completion handler builds the matching report,
 * hands it to the shared pnlReport panel and, for most types, stores the options. Add to Scheduler
 * copies the current options into a scheduler row and opens the report options dialog instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using System.Windows.Media.Animation;
using System.Windows.Input;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReport_AttendanceSummary.xaml
    /// </summary>
    public partial class pnlReport_AttendanceSummary : UserControl
    {
        /// <summary>
        /// The language code the labels were last loaded for. LoadUI compares it with the system
        /// language and reloads the labels only when the two differ, so switching report types does
        /// not reapply the same texts.
        /// </summary>
        private string    gSessionLanguageCode    = string.Empty;
        /// <summary>
        /// The report type passed to LoadUI. Layout, restored settings, data source and report
        /// class all branch on this one value, so it must be set before anything else in LoadUI
        /// runs.
        /// </summary>
        private string    gSessionReportType      = string.Empty;
        /// <summary>
        /// The attendance-summary option string restored from saved settings. It is passed to the
        /// summary options dialog and replaced by whatever that dialog returns when it is accepted.
        /// </summary>
        private string    gSessionAttSummaryOptions = string.Empty;
        private string    gSessionOrderBy         = string.Empty;
        private string    gSessionSortOrder       = string.Empty;
        private string    gSessionStartDate       = string.Empty;
        private string    gSessionEndDate         = string.Empty;
        /// <summary>
        /// The gSession fields from here down are copies taken when Generate is clicked. The worker
        /// thread reads these copies rather than the controls, so values changed while a report is
        /// running do not affect that run.
        /// </summary>
        private bool      gSessionGroupByRoster   = false;
        private bool      gSessionGroupBy         = false;
        private bool      gSessionWorkDoneInDays  = false;
        private bool      gSessionWorkOTTotal     = false;
        private bool      gSessionOriClocking     = false;
        /// <summary>
        /// Set in LoadUI to the system user ID. It keys both the restored settings and the saved
        /// settings, so each user keeps their own options per report type.
        /// </summary>
        private int       gSessionEmpID = 0;
        /// <summary>
        /// Selected indexes of the two sort combos, copied into objReport.iOrderBy and iDirection.
        /// The text values used for sorting are kept separately in gSessionOrderBy and
        /// gSessionSortOrder.
        /// </summary>
        private int       gSessionCboOrderBy;
        private int       gSessionCboDirection;
        /// <summary>
        /// The raw DateTime bounds from the date selector, used for range checks and chunking.
        /// gSessionStartDate and gSessionEndDate hold the same bounds converted to strings by
        /// clsCommon.ToDate.
        /// </summary>
        private DateTime  gSessionDateFrom;
        private DateTime  gSessionDateTo;
        /// <summary>
        /// 2 when the original-clocking box is checked, otherwise 0. It is passed to
        /// Report_GetCorrection and written into the scheduler row.
        /// </summary>
        private int       iSessionCorrectionFilterNotValidOnly = 0;

        /// <summary>
        /// Parallel lists of chunk start and end dates built on each Generate click. Entry i of one
        /// list pairs with entry i of the other. The worker sets both to null once it finishes, so
        /// they are valid only between a Generate click and the end of that run.
        /// </summary>
        private List<string> gDayByDaySessionStartDate = new List<string>();
        private List<string> gDayByDaySessionEndDate = new List<string>();
        /// <summary>
        /// Per-option flags returned by the summary options dialog and passed to the
        /// rAttnSummaryReport constructor.
        /// </summary>
        private List<bool>   gAttnSummarySelectedOption = new List<bool>();


        /// <summary>
        /// The preview panel that hosts every generated report. LoadUI places it in the main
        /// window's inner layout panel, and the completion handler loads each new report into it.
        /// </summary>
        pnlReport pnl = new pnlReport();
        /// <summary>
        /// Report settings shared by every report type. Generate replaces it with a fresh instance
        /// each time, and the worker clears HasData when no rows come back.
        /// </summary>
        AppLib.model.Report objReport = new AppLib.model.Report();
        /// <summary>
        /// One worker reused across Generate clicks. Its handlers are detached and reattached on
        /// every click so they never stack up.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker();

        /// <summary>
        /// Holds the last overtime-approval report built, so a reference to it survives after the
        /// completion handler returns.
        /// </summary>
        AppLib.Data.reports.rOvertimeApproval previewOT = null;

        /// <summary>
        /// The DataSet behind the last report shown. The export button reads its first table.
        /// </summary>
        private DataSet dtReport = null;

        public pnlReport_AttendanceSummary()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Prepares the panel for the given report type. The order of steps matters: the type is
        /// stored first because PopulateSortOrderOptions branches on it, and the sort combos are
        /// filled before the restore methods set their SelectedIndex.
        /// </summary>
        public void LoadUI(string type)
        {
            gSessionReportType = type;
            // Initialises the three selector controls before any saved values are written into
            // them.
            DateSel.init();
            UserSel.init(false);
            SortOrderSel.init();
            // Collapses the progress row to zero height. Generate opens it to 40 pixels and the
            // completion handler closes it again.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            // Hidden until a printed overtime report with data makes AfterPrint show it again.
            btnExportSeparateUser.Visibility = Visibility.Collapsed;

            // Only these three boxes are cleared here; the others keep their states unless the
            // restore method for the type sets them.
            chkGroupByRoster.IsChecked = false;
            chkGroupByDepartment.IsChecked = false;
            chkWorkOTTotal.IsChecked = false;

            // The settings restored below and saved later are keyed by this ID.
            gSessionEmpID = AppLib.IngressLib.SystemSettings.SystemUserID;

            // Labels are reloaded only when the language has changed since the last load.
            if(gSessionLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                LoadLanguage();
                gSessionLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
            }

            // Must run before the LoadPreviouslyEntered methods, which set SelectedIndex on the
            // combos this fills.
            PopulateSortOrderOptions();

            // Each branch sets the inner panel caption and restores that type's saved options. An
            // unknown type matches no branch, so the caption and options stay as they were.
            if(gSessionReportType == "AttendanceSummary")
            {
                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Attendance Summary Report");

                LoadPreviouslyEnteredAttendaceSummaryReport();
            }
            else if(gSessionReportType == "AttendanceAnalysis")
            {
                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Attendance Analysis Report");
                LoadPreviouslyEnteredAttendaceAnalysisReport();

            }
            else if(gSessionReportType == "DayByDay")
            {
                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Day By Day Analysis Report");
                LoadPreviouslyEnteredDayByDayReport();

            }
            else if(gSessionReportType == "MonthByMonth")
            {
                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Month By Month Analysis Report");
                LoadPreviouslyEnteredMonthByMonthReport();
            }
            else if(gSessionReportType == "OvertimeApproval")
            {
                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Overtime Approval Worksheet");
                LoadPreviouslyEnteredOvertimeApprovalReport();
            }
            else if(gSessionReportType == "Correction")
            {
                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Correction Report");
                LoadPreviouslyEnteredCorrectionReport();
            }

            // Runs after the restore so that visibility depends only on the report type, not on
            // the restored values.
            hideAndShowItem();
            // Shows the shared preview panel, which fills when a report is generated.
            MainWindow.layoutPanel_Inner.Content = pnl;

            // Passes the type on to the date selector.
            DateSel.ReportType = gSessionReportType;
        }

        /// <summary>
        /// Hides all five option checkboxes, then shows and places back in the grid only those the
        /// current type uses. For example, DayByDay shows just the OT-total box in row 0 and also
        /// hides the sort selector.
        /// </summary>
        private void hideAndShowItem()
        {
            // Everything starts hidden so that no checkbox from a previously loaded type stays
            // visible.
            chkGroupByRoster.Visibility = Visibility.Collapsed;
            chkGroupByDepartment.Visibility = Visibility.Collapsed;
            chkWorkOTTotal.Visibility = Visibility.Collapsed;
            chkWorkDoneInDays.Visibility = Visibility.Collapsed;
            chkOriClocking.Visibility = Visibility.Collapsed;

            // The sort selector is visible by default; DayByDay and MonthByMonth hide it again
            // below.
            SortOrderSel.Visibility = Visibility.Visible;
            // Grid rows are set explicitly because the same checkbox appears in different rows for
            // different types.
            Grid.SetRow(SortOrderSel, 2);

            if(gSessionReportType == "AttendanceSummary")
            {
                chkGroupByRoster.Visibility     = Visibility.Visible;
                chkGroupByDepartment.Visibility = Visibility.Visible;
                chkWorkOTTotal.Visibility       = Visibility.Visible;
                chkWorkDoneInDays.Visibility    = Visibility.Visible;

                Grid.SetRow(chkGroupByRoster     , 0);
                Grid.SetRow(chkGroupByDepartment , 1);
                Grid.SetRow(chkWorkOTTotal       , 2);
                Grid.SetRow(chkWorkDoneInDays     , 3);
                // fRow2 sizes to its content when the sort selector is shown and is set to zero
                // height when the selector is hidden.
                fRow2.Height = GridLength.Auto;
            }
            else if(gSessionReportType == "AttendanceAnalysis")
            {
                chkGroupByRoster.Visibility = Visibility.Visible;
                chkGroupByDepartment.Visibility = Visibility.Visible;

                Grid.SetRow(chkGroupByRoster     , 0);
                Grid.SetRow(chkGroupByDepartment , 1);
                fRow2.Height = GridLength.Auto;
            }
            else if(gSessionReportType == "DayByDay")
            {
                chkWorkOTTotal.Visibility = Visibility.Visible;
                // No sort options for this type, which matches its restore and save methods
                // reading and writing no sort indexes.
                SortOrderSel.Visibility = Visibility.Collapsed;

                Grid.SetRow(chkWorkOTTotal,   0);

                // A zero-height row removes the space the hidden sort selector would take.
                fRow2.Height = new GridLength(0, GridUnitType.Pixel);
            }
            else if(gSessionReportType == "MonthByMonth")
            {
                chkGroupByDepartment.Visibility = Visibility.Visible;
                chkWorkOTTotal.Visibility = Visibility.Visible;
                SortOrderSel.Visibility = Visibility.Collapsed;

                Grid.SetRow(chkGroupByDepartment, 1);
                Grid.SetRow(chkWorkOTTotal,       2);


                fRow2.Height = new GridLength(0, GridUnitType.Pixel);
            }
            else if(gSessionReportType == "OvertimeApproval")
            {

                chkGroupByDepartment.Visibility = Visibility.Visible;
                chkWorkOTTotal.Visibility = Visibility.Visible;

                Grid.SetRow(chkGroupByDepartment, 1);
                Grid.SetRow(chkWorkOTTotal,       2);
                fRow2.Height = GridLength.Auto;
            }
            else if(gSessionReportType == "Correction")
            {
                chkGroupByDepartment.Visibility = Visibility.Visible;
                chkWorkOTTotal.Visibility       = Visibility.Visible;
                chkOriClocking.Visibility       = Visibility.Visible;

                Grid.SetRow(chkGroupByDepartment , 1);
                Grid.SetRow(chkWorkOTTotal       , 2);
                Grid.SetRow(chkOriClocking       , 3);

                fRow2.Height = GridLength.Auto;
            }
        }

        /// <summary>
        /// Sets the group header, checkbox and button texts from resource strings translated by
        /// PopulateMultilangual.
        /// </summary>
        private void LoadLanguage()
        {
            // The all-users text is shown only when the user selector is in all-users mode; an
            // explicit user list keeps its own display.
            string strAllUser = AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940048));
            if(UserSel.bAllUser)
                UserSel.DisplayText(strAllUser);

            gbOption.Header             = AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940060));
            chkGroupByRoster.Content    = AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940078));
            chkGroupByDepartment.Content= AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940128));
            chkWorkOTTotal.Content      = AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940156));
            chkWorkDoneInDays.Content   = AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940184));
            chkOriClocking.Content      = AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940216));
            btnGenerate.Content         = AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940252));
            btnAddToScheduler.Content   = AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940272));
            btnExportSeparateUser.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940296));
        }

        /// <summary>
        /// Builds the sort-by dictionary of key to display text and hands it to the sort selector.
        /// Two entries are added only when the report type equals a given resource string.
        /// </summary>
        private void PopulateSortOrderOptions()
        {
            try
            {
                Dictionary<string,string> dictionarySortOrderOptions = new Dictionary<string,string>();

                // The user-ID mode text and value come from the data layer, so these entries
                // depend on system configuration.
                string strSystemUserIDModeLangugage = AppLib.Data.Function.GetSystemUserIDModeLanguage();
                string strSystemUserModeValue       = AppLib.Data.Function.GetSystemUserIDModeValue();
                dictionarySortOrderOptions.Add(StringResources.StringResources.GetString2(940342), strSystemUserIDModeLangugage);
                dictionarySortOrderOptions.Add(StringResources.StringResources.GetString2(940372), AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940402)));
                dictionarySortOrderOptions.Add(StringResources.StringResources.GetString2(940414), strSystemUserModeValue);
                dictionarySortOrderOptions.Add(StringResources.StringResources.GetString2(940440), StringResources.StringResources.GetString2(940466));
                // Compared with a resource string rather than a literal, so which report type gets
                // the two extra entries depends on that resource.
                if(gSessionReportType == StringResources.StringResources.GetString2(940478))
                {
                    dictionarySortOrderOptions.Add(StringResources.StringResources.GetString2(940518), AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940548)));
                    dictionarySortOrderOptions.Add(StringResources.StringResources.GetString2(940570), StringResources.StringResources.GetString2(940596));
                }

                dictionarySortOrderOptions.Add(StringResources.StringResources.GetString2(940616), AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940654)));
                dictionarySortOrderOptions.Add(StringResources.StringResources.GetString2(940676), AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(940714)));
                dictionarySortOrderOptions.Add(StringResources.StringResources.GetString2(940738), StringResources.StringResources.GetString2(940772));
                dictionarySortOrderOptions.Add(StringResources.StringResources.GetString2(940782), StringResources.StringResources.GetString2(940816));

                // The combo is filled only after every entry has been added, so a failed Add
                // leaves it unpopulated.
                SortOrderSel.PopulateComboBox(dictionarySortOrderOptions);
            }
            catch(Exception ex)
            {
                // Dictionary.Add throws on a duplicate key; that error, like any other here, is
                // logged and the panel keeps loading.
                AppLib.lib.clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(940828), StringResources.StringResources.GetString2(940846), StringResources.StringResources.GetString2(940924), ex.ToString());
            }
        }

        /// <summary>
        /// Restores the correction report's saved options for the current user: user selection,
        /// sort indexes, date preset or custom range, and the three checkbox states.
        /// </summary>
        protected void LoadPreviouslyEnteredCorrectionReport()
        {
            // The model is built from the user ID, and its properties hold that user's stored
            // options.
            AppLib.Data.model.CorrectionReport clRPT = new AppLib.Data.model.CorrectionReport(gSessionEmpID);


            UserSel.dtUser      = clRPT.dtUser;
            UserSel.bAllUser    = clRPT.bAllUser;

            SortOrderSel.cboOrderBy.SelectedIndex       = clRPT.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex     = clRPT.CboDirection;

            // Preset index 0 means a custom range, so the stored start and end are parsed and
            // shown. Any other index selects a preset and the stored dates are not used.
            // DateTime.Parse throws if a stored date cannot be read with the current culture.
            if(clRPT.CboDateSelectedIndex == 0)
            {


                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(clRPT.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(clRPT.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = clRPT.CboDateSelectedIndex;
            }

            // Called after dtUser and bAllUser are set so the selector shows the restored
            // selection.
            UserSel.DisplayUser();

            chkGroupByDepartment.IsChecked       = clRPT.ChkGroupByDept;
            chkWorkOTTotal.IsChecked = clRPT.ChkWorkOtTotal;
            chkOriClocking.IsChecked = clRPT.ChkOriginalClock;
        }

        /// <summary>
        /// Works like the correction restore but without the original-clocking checkbox.
        /// </summary>
        protected void LoadPreviouslyEnteredOvertimeApprovalReport()
        {
            AppLib.Data.model.OvertimeApprovalWorksheetReport clRPT = new AppLib.Data.model.OvertimeApprovalWorksheetReport(gSessionEmpID);


            UserSel.dtUser      = clRPT.dtUser;
            UserSel.bAllUser    = clRPT.bAllUser;

            SortOrderSel.cboOrderBy.SelectedIndex       = clRPT.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex     = clRPT.CboDirection;

            if(clRPT.CboDateSelectedIndex == 0)
            {


                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(clRPT.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(clRPT.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = clRPT.CboDateSelectedIndex;
            }

            UserSel.DisplayUser();

            chkGroupByDepartment.IsChecked     = clRPT.ChkGroupByDept;
            chkWorkOTTotal.IsChecked           = clRPT.ChkWorkOtTotal;
        }

        /// <summary>
        /// Works like the correction restore, and also restores the roster and work-done-in-days
        /// boxes and the summary option string used by the summary dialog.
        /// </summary>
        protected void LoadPreviouslyEnteredAttendaceSummaryReport()
        {
            AppLib.Data.model.AttendanceSummaryReport clRPT = new AppLib.Data.model.AttendanceSummaryReport(gSessionEmpID);


            UserSel.dtUser      = clRPT.dtUser;
            UserSel.bAllUser    = clRPT.bAllUser;

            SortOrderSel.cboOrderBy.SelectedIndex       = clRPT.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex     = clRPT.CboDirection;

            if(clRPT.CboDateSelectedIndex == 0)
            {


                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(clRPT.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(clRPT.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = clRPT.CboDateSelectedIndex;
            }

            UserSel.DisplayUser();

            chkGroupByRoster.IsChecked         = clRPT.ChkGroupByRoster;
            chkGroupByDepartment.IsChecked     = clRPT.ChkGroupByDept;
            chkWorkOTTotal.IsChecked           = clRPT.ChkWorkOtTotal;
            chkWorkDoneInDays.IsChecked        = clRPT.ChkWorkDoneInDays;

            // Kept in a field instead of a control because it is used only when the summary
            // options dialog opens during generation.
            gSessionAttSummaryOptions    = clRPT.AttSummaryOptions;

        }

        /// <summary>
        /// Restores the analysis report's options: the same user, sort and date steps as the other
        /// restore methods, plus the roster and department grouping boxes.
        /// </summary>
        protected void LoadPreviouslyEnteredAttendaceAnalysisReport()
        {
            AppLib.Data.model.AttendanceAnalysisReport clRPT = new AppLib.Data.model.AttendanceAnalysisReport(gSessionEmpID);


            UserSel.dtUser      = clRPT.dtUser;
            UserSel.bAllUser    = clRPT.bAllUser;

            SortOrderSel.cboOrderBy.SelectedIndex       = clRPT.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex     = clRPT.CboDirection;

            if(clRPT.CboDateSelectedIndex == 0)
            {


                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(clRPT.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(clRPT.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = clRPT.CboDateSelectedIndex;
            }

            UserSel.DisplayUser();

            chkGroupByRoster.IsChecked         = clRPT.ChkGroupByRoster;
            chkGroupByDepartment.IsChecked     = clRPT.ChkGroupByDept;
        }

        /// <summary>
        /// Restores no sort indexes, since this type hides the sort selector; only the users, dates
        /// and OT-total box come back.
        /// </summary>
        protected void LoadPreviouslyEnteredDayByDayReport()
        {
            AppLib.Data.model.DayByDayAnalysisReport clRPT = new AppLib.Data.model.DayByDayAnalysisReport(gSessionEmpID);


            UserSel.dtUser      = clRPT.dtUser;
            UserSel.bAllUser    = clRPT.bAllUser;


            if(clRPT.CboDateSelectedIndex == 0)
            {


                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(clRPT.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(clRPT.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = clRPT.CboDateSelectedIndex;
            }

            UserSel.DisplayUser();

            chkWorkOTTotal.IsChecked           = clRPT.ChkWorkOtTotal;

        }

        /// <summary>
        /// Like the day-by-day restore, it skips the sort indexes; it restores the department and
        /// OT-total boxes.
        /// </summary>
        protected void LoadPreviouslyEnteredMonthByMonthReport()
        {
            AppLib.Data.model.MonthByMonthAnalysisReport clRPT = new AppLib.Data.model.MonthByMonthAnalysisReport(gSessionEmpID);


            UserSel.dtUser      = clRPT.dtUser;
            UserSel.bAllUser    = clRPT.bAllUser;

            if(clRPT.CboDateSelectedIndex == 0)
            {


                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(clRPT.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(clRPT.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = clRPT.CboDateSelectedIndex;
            }

            UserSel.DisplayUser();

            chkGroupByDepartment.IsChecked     = clRPT.ChkGroupByDept;
            chkWorkOTTotal.IsChecked           = clRPT.ChkWorkOtTotal;
        }

        /// <summary>
        /// Serialises the current correction options into one delimited string and stores it for
        /// this user, updating the stored row when one exists and inserting one otherwise. Fields
        /// are written in a fixed order, so changing the order changes the stored layout.
        /// </summary>
        protected void SaveSettingsCorrectionReport()
        {
            // The date selector's preset index, which the restore methods read back into cboDate.
            string strCboDate      = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dtStart       = DateSel.datStart.DateTime;
            DateTime dtEnd         = DateSel.datEnd.DateTime;
            string strOrderBy      = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string strDirection    = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string strUserSelected = string.Empty;

            // Users are stored either as a single all-users token or as a list built from the IDs.
            if(UserSel.bAllUser)
            {
                strUserSelected = StringResources.StringResources.GetString2(940976);
            }
            else
            {
                // Each row's ID is wrapped in a resource prefix and suffix and followed by a
                // separator. The department and position values are read but not included.
                foreach(DataRow dr in UserSel.dtUser.Rows)
                {
                    string strId       = dr[StringResources.StringResources.GetString2(940986)].ToString();
                    string strDept     = dr[StringResources.StringResources.GetString2(941002)].ToString();
                    string strPosition = dr[StringResources.StringResources.GetString2(941014)].ToString();

                    string strUser = StringResources.StringResources.GetString2(941038) + strId + StringResources.StringResources.GetString2(941044);
                    strUserSelected = strUserSelected + strUser + StringResources.StringResources.GetString2(941050);
                }

                // Removes the one trailing character left after the last separator was appended.
                strUserSelected = AppLib.lib.clsCommon.RemoveLastChar(strUserSelected, 1);

            }

            // Booleans are stored as 0 or 1. Convert.ToInt32 turns a null IsChecked into 0, so an
            // indeterminate box is saved as unchecked.
            string strValue        = strCboDate + StringResources.StringResources.GetString2(941056) + 
                                     dtStart.ToString(StringResources.StringResources.GetString2(941062)) +
                                     StringResources.StringResources.GetString2(941086) + dtEnd.ToString(StringResources.StringResources.GetString2(941092)) +
                                     StringResources.StringResources.GetString2(941116) + strUserSelected +
                                     StringResources.StringResources.GetString2(941122) + strOrderBy +
                                     StringResources.StringResources.GetString2(941128) + strDirection + StringResources.StringResources.GetString2(941134) + 
                                     Convert.ToInt32(chkGroupByDepartment.IsChecked).ToString() + StringResources.StringResources.GetString2(941140) +
                                     Convert.ToInt32(chkWorkOTTotal.IsChecked).ToString() + StringResources.StringResources.GetString2(941146) +
                                     Convert.ToInt32(chkOriClocking.IsChecked).ToString();
            
            // Decides between update and insert so each user has one stored settings row per
            // report key.
            if(AppLib.Data.Function.CheckReportExisted(gSessionEmpID, StringResources.StringResources.GetString2(941152)))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(941160));
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(941168));
            }
        }

        /// <summary>
        /// Same layout as the correction settings string without the original-clocking flag.
        /// </summary>
        protected void SaveSettingsOvertimeApprovalReport()
        {
            string strCboDate      = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dtStart       = DateSel.datStart.DateTime;
            DateTime dtEnd         = DateSel.datEnd.DateTime;
            string strOrderBy      = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string strDirection    = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string strUserSelected = string.Empty;

            if(UserSel.bAllUser)
            {
                strUserSelected = StringResources.StringResources.GetString2(941176);
            }
            else
            {
                foreach(DataRow dr in UserSel.dtUser.Rows)
                {
                    string strId       = dr[StringResources.StringResources.GetString2(941186)].ToString();
                    string strDept     = dr[StringResources.StringResources.GetString2(941202)].ToString();
                    string strPosition = dr[StringResources.StringResources.GetString2(941214)].ToString();

                    string strUser = StringResources.StringResources.GetString2(941238) + strId + StringResources.StringResources.GetString2(941244);
                    strUserSelected = strUserSelected + strUser + StringResources.StringResources.GetString2(941250);
                }

                strUserSelected = AppLib.lib.clsCommon.RemoveLastChar(strUserSelected, 1);

            }

            string strValue        = strCboDate + StringResources.StringResources.GetString2(941256) + 
                                     dtStart.ToString(StringResources.StringResources.GetString2(941262)) +
                                     StringResources.StringResources.GetString2(941286) + dtEnd.ToString(StringResources.StringResources.GetString2(941292)) +
                                     StringResources.StringResources.GetString2(941316) + strUserSelected +
                                     StringResources.StringResources.GetString2(941322) + strOrderBy +
                                     StringResources.StringResources.GetString2(941328) + strDirection + StringResources.StringResources.GetString2(941334) + 
                                     Convert.ToInt32(chkGroupByDepartment.IsChecked).ToString() + StringResources.StringResources.GetString2(941340) +
                                     Convert.ToInt32(chkWorkOTTotal.IsChecked).ToString();
            
            if(AppLib.Data.Function.CheckReportExisted(gSessionEmpID, StringResources.StringResources.GetString2(941346)))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(941354));
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(941362));
            }
        }

        /// <summary>
        /// Takes the option string from the summary dialog because those options do not live in a
        /// control. It is called from the worker through the dispatcher, right after the dialog is
        /// accepted and before any data is fetched.
        /// </summary>
        protected void SaveSettingsAttendanceSummaryReport(string sAttSummaryOptions)
        {
            string strCboDate      = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dtStart       = DateSel.datStart.DateTime;
            DateTime dtEnd         = DateSel.datEnd.DateTime;
            string strOrderBy      = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string strDirection    = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string strUserSelected = string.Empty;

            if(UserSel.bAllUser)
            {
                strUserSelected = StringResources.StringResources.GetString2(941370);
            }
            else
            {
                foreach(DataRow dr in UserSel.dtUser.Rows)
                {
                    string strId       = dr[StringResources.StringResources.GetString2(941380)].ToString();
                    string strDept     = dr[StringResources.StringResources.GetString2(941396)].ToString();
                    string strPosition = dr[StringResources.StringResources.GetString2(941408)].ToString();

                    string strUser = StringResources.StringResources.GetString2(941432) + strId + StringResources.StringResources.GetString2(941438);
                    strUserSelected = strUserSelected + strUser + StringResources.StringResources.GetString2(941444);
                }

                strUserSelected = AppLib.lib.clsCommon.RemoveLastChar(strUserSelected, 1);

            }

            // Adds work-done-in-days, the dialog option string and the roster flag after the two
            // flags the other reports share.
            string strValue        = strCboDate + StringResources.StringResources.GetString2(941450) + 
                                     dtStart.ToString(StringResources.StringResources.GetString2(941456)) +
                                     StringResources.StringResources.GetString2(941480) + dtEnd.ToString(StringResources.StringResources.GetString2(941486)) +
                                     StringResources.StringResources.GetString2(941510) + strUserSelected +
                                     StringResources.StringResources.GetString2(941516) + strOrderBy +
                                     StringResources.StringResources.GetString2(941522) + strDirection + StringResources.StringResources.GetString2(941528) + 
                                     Convert.ToInt32(chkGroupByDepartment.IsChecked).ToString() + StringResources.StringResources.GetString2(941534) +
                                     Convert.ToInt32(chkWorkOTTotal.IsChecked).ToString() + StringResources.StringResources.GetString2(941540) +
                                     Convert.ToInt32(chkWorkDoneInDays.IsChecked).ToString() + StringResources.StringResources.GetString2(941546) +
                                     sAttSummaryOptions + StringResources.StringResources.GetString2(941552) +
                                     Convert.ToInt32(chkGroupByRoster.IsChecked).ToString();
            
            if(AppLib.Data.Function.CheckReportExisted(gSessionEmpID, StringResources.StringResources.GetString2(941558)))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(941566));
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(941574));
            }
        }

        /// <summary>
        /// Writes the analysis layout, which ends with the department and roster grouping flags.
        /// </summary>
        protected void SaveSettingsAttendaceAnalysisReport()
        {
            string strCboDate      = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dtStart       = DateSel.datStart.DateTime;
            DateTime dtEnd         = DateSel.datEnd.DateTime;
            string strOrderBy      = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string strDirection    = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string strUserSelected = string.Empty;

            if(UserSel.bAllUser)
            {
                strUserSelected = StringResources.StringResources.GetString2(941582);
            }
            else
            {
                foreach(DataRow dr in UserSel.dtUser.Rows)
                {
                    string strId       = dr[StringResources.StringResources.GetString2(941592)].ToString();
                    string strDept     = dr[StringResources.StringResources.GetString2(941608)].ToString();
                    string strPosition = dr[StringResources.StringResources.GetString2(941620)].ToString();

                    string strUser = StringResources.StringResources.GetString2(941644) + strId + StringResources.StringResources.GetString2(941650);
                    strUserSelected = strUserSelected + strUser + StringResources.StringResources.GetString2(941656);
                }

                strUserSelected = AppLib.lib.clsCommon.RemoveLastChar(strUserSelected, 1);

            }

            string strValue        = strCboDate + StringResources.StringResources.GetString2(941662) + 
                                     dtStart.ToString(StringResources.StringResources.GetString2(941668)) +
                                     StringResources.StringResources.GetString2(941692) + dtEnd.ToString(StringResources.StringResources.GetString2(941698)) +
                                     StringResources.StringResources.GetString2(941722) + strUserSelected +
                                     StringResources.StringResources.GetString2(941728) + strOrderBy +
                                     StringResources.StringResources.GetString2(941734) + strDirection + StringResources.StringResources.GetString2(941740) + 
                                     Convert.ToInt32(chkGroupByDepartment.IsChecked).ToString() + StringResources.StringResources.GetString2(941746) +
                                     Convert.ToInt32(chkGroupByRoster.IsChecked).ToString();
            
            if(AppLib.Data.Function.CheckReportExisted(gSessionEmpID, StringResources.StringResources.GetString2(941752)))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(941760));
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(941768));
            }
        }

        /// <summary>
        /// Stores no sort indexes even though they are read above; the layout ends with the users
        /// and the OT-total flag.
        /// </summary>
        protected void SaveSettingsDayByDayReport()
        {
            string strCboDate      = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dtStart       = DateSel.datStart.DateTime;
            DateTime dtEnd         = DateSel.datEnd.DateTime;
            string strOrderBy      = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string strDirection    = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string strUserSelected = string.Empty;

            if(UserSel.bAllUser)
            {
                strUserSelected = StringResources.StringResources.GetString2(941776);
            }
            else
            {
                foreach(DataRow dr in UserSel.dtUser.Rows)
                {
                    string strId       = dr[StringResources.StringResources.GetString2(941786)].ToString();
                    string strDept     = dr[StringResources.StringResources.GetString2(941802)].ToString();
                    string strPosition = dr[StringResources.StringResources.GetString2(941814)].ToString();

                    string strUser = StringResources.StringResources.GetString2(941838) + strId + StringResources.StringResources.GetString2(941844);
                    strUserSelected = strUserSelected + strUser + StringResources.StringResources.GetString2(941850);
                }

                strUserSelected = AppLib.lib.clsCommon.RemoveLastChar(strUserSelected, 1);

            }

            // Layout: date preset, start, end, users, then the OT-total flag.
            string strValue        = strCboDate + StringResources.StringResources.GetString2(941856) + 
                                     dtStart.ToString(StringResources.StringResources.GetString2(941862)) +
                                     StringResources.StringResources.GetString2(941886) + dtEnd.ToString(StringResources.StringResources.GetString2(941892)) +
                                     StringResources.StringResources.GetString2(941916) + strUserSelected +
                                     StringResources.StringResources.GetString2(941922) +
                                     Convert.ToInt32(chkWorkOTTotal.IsChecked).ToString();
            
            if(AppLib.Data.Function.CheckReportExisted(gSessionEmpID, StringResources.StringResources.GetString2(941928)))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(941936));
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(941944));
            }
        }

        /// <summary>
        /// Called only after a month-by-month report has been built; the layout holds no sort
        /// fields.
        /// </summary>
        protected void SaveSettingsMonthByMonthReport()
        {
            string strCboDate      = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dtStart       = DateSel.datStart.DateTime;
            DateTime dtEnd         = DateSel.datEnd.DateTime;
            string strOrderBy      = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string strDirection    = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string strUserSelected = string.Empty;

            if(UserSel.bAllUser)
            {
                strUserSelected = StringResources.StringResources.GetString2(941952);
            }
            else
            {
                foreach(DataRow dr in UserSel.dtUser.Rows)
                {
                    string strId       = dr[StringResources.StringResources.GetString2(941962)].ToString();
                    string strDept     = dr[StringResources.StringResources.GetString2(941978)].ToString();
                    string strPosition = dr[StringResources.StringResources.GetString2(941990)].ToString();

                    string strUser = StringResources.StringResources.GetString2(942014) + strId + StringResources.StringResources.GetString2(942020);
                    strUserSelected = strUserSelected + strUser + StringResources.StringResources.GetString2(942026);
                }

                strUserSelected = AppLib.lib.clsCommon.RemoveLastChar(strUserSelected, 1);

            }

            string strValue        = strCboDate + StringResources.StringResources.GetString2(942032) + 
                                     dtStart.ToString(StringResources.StringResources.GetString2(942038)) +
                                     StringResources.StringResources.GetString2(942062) + dtEnd.ToString(StringResources.StringResources.GetString2(942068)) +
                                     StringResources.StringResources.GetString2(942092) + strUserSelected +
                                     StringResources.StringResources.GetString2(942098) +
                                     Convert.ToInt32(chkGroupByDepartment.IsChecked).ToString() + StringResources.StringResources.GetString2(942104) +
                                     Convert.ToInt32(chkWorkOTTotal.IsChecked).ToString();
            
            if(AppLib.Data.Function.CheckReportExisted(gSessionEmpID, StringResources.StringResources.GetString2(942110)))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(942118));
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(gSessionEmpID, strValue, StringResources.StringResources.GetString2(942126));
            }
        }

        /// <summary>
        /// Validates the options, copies them into the gSession fields and objReport, builds the
        /// date chunks and starts the worker. Every validation failure shows a message and returns
        /// before the worker or the progress bar is touched.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Hidden again for every run; AfterPrint decides whether the new report shows it.
                btnExportSeparateUser.Visibility = Visibility.Collapsed;
                // Passing null stops any running value animation so that the reset to 0 takes
                // effect.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;

                // Snapshot step: from here on the worker and completion handler read these fields,
                // not the controls.
                gSessionDateFrom   = DateSel.DateFrom_DateTime;
                gSessionDateTo     = DateSel.DateTo_DateTime;
                gSessionStartDate  = AppLib.lib.clsCommon.ToDate(gSessionDateFrom);
                gSessionEndDate    = AppLib.lib.clsCommon.ToDate(gSessionDateTo);
                // The DevExpress combos' edit values rather than their indexes. ToString throws if
                // no item is selected, and the catch below handles that.
                gSessionOrderBy    = ((DevExpress.Xpf.Editors.BaseEdit)SortOrderSel.cboOrderBy).EditValue.ToString();
                gSessionSortOrder  = ((DevExpress.Xpf.Editors.BaseEdit)SortOrderSel.cboDirection).EditValue.ToString();
                gSessionCboOrderBy = SortOrderSel.cboOrderBy.SelectedIndex;
                gSessionCboDirection = SortOrderSel.cboDirection.SelectedIndex;
                // Roster grouping also requires the box to be visible, so a checked box that
                // hideAndShowItem hid for this type does not group. The other flags do not test
                // visibility.
                gSessionGroupByRoster   = chkGroupByRoster.IsChecked == true && chkGroupByRoster.Visibility == System.Windows.Visibility.Visible;
                gSessionGroupBy         = chkGroupByDepartment.IsChecked == true;
                gSessionWorkDoneInDays  = chkWorkDoneInDays.IsChecked == true;
                gSessionWorkOTTotal     = chkWorkOTTotal.IsChecked == true;
                gSessionOriClocking     = chkOriClocking.IsChecked == true;

                // Recomputed here so the correction fetch matches the box state at this click.
                iSessionCorrectionFilterNotValidOnly = gSessionOriClocking ? 2 : 0;

                DateTime startDate = gSessionDateFrom;
                DateTime endDate   = gSessionDateTo;

                // A reversed range stops here, before the progress row opens or the controls are
                // disabled.
                if (startDate > endDate)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_EndDateStartDate, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // Counts calendar months touched, inclusive. For example, month 3 to month 2 of
                // the next year gives (1 × 12) + (2 − 3 + 1) = 12, which passes; month 3 to month
                // 3 of the next year gives 13.
                int numOfMonth = ((endDate.Year - startDate.Year ) * 12) + (endDate.Month - startDate.Month+1);
                if (numOfMonth>12)
                {
                    // Exactly 13 counted months is allowed only when the start is not the 1st and
                    // the end day is earlier than the start day; in effect the range is then
                    // shorter than a full year. Fourteen or more always fails.
                    if (numOfMonth < 14)
                    {
                        // A 13-month count starting on the 1st must run past one full year, so it
                        // is rejected with its own message.
                        if (startDate.Day == 1)
                        {
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.SystemSettings.LanguageCode, StringResources.StringResources.GetString2(942182)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                        else if (endDate.Day >= startDate.Day)
                        {
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.SystemSettings.LanguageCode, StringResources.StringResources.GetString2(942226)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    else
                    {
                        // Ranges of 14 or more counted months are rejected outright.
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.SystemSettings.LanguageCode, StringResources.StringResources.GetString2(942270)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }

                // Only a warning: with neither roster nor leave options enabled, the message shows
                // but generation still continues.
                if (chkWorkOTTotal.IsChecked == true)
                {
                    bool isRoster = false, isLeave = false, isHoliday = false;
                    // Fills the three flags by reference from the roster setup; isHoliday is read
                    // but not checked.
                    AppLib.Data.Function.Roster_CheckOptions(ref isRoster, ref isLeave, ref isHoliday);
                    if (!isRoster && !isLeave)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("include_leave_absent_upon_roster_setup_msg"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }


                // Opens the progress row; the completion handler, or the declined summary dialog,
                // sets it back to zero.
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                // Progress updates are skipped for the single report type equal to this resource
                // string; the same check guards each step below.
                if(gSessionReportType != StringResources.StringResources.GetString2(942366))
                    AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                // True means a run is in progress: the buttons are disabled and a wait cursor is
                // shown until the completion handler passes false.
                SetControlEnable(true);

                // A fresh Report per run, so HasData and the other settings from an earlier run do
                // not carry over.
                objReport = new AppLib.model.Report();
                AppLib.lib.clsFuncs.SetObjectReport(objReport, gSessionDateFrom, gSessionDateTo, gSessionGroupByRoster, gSessionOrderBy, gSessionSortOrder);

                objReport.sLanguageCode       = AppLib.IngressLib.SystemSettings.LanguageCode;
                objReport.sUserName           = AppLib.IngressLib.SystemSettings.SystemUserName;
                objReport.gContentInName      = MainWindow.gContentInName;
                objReport.gContentBreakName   = MainWindow.gContentBreakName;
                objReport.gContentResumeName  = MainWindow.gContentResumeName;
                objReport.gContentOutName     = MainWindow.gContentOutName;
                objReport.gContentOTName      = MainWindow.gContentOTName;
                objReport.gContentDoneName    = MainWindow.gContentDoneName;
                objReport.gContentHoliday     = MainWindow.gContentHoliday;
                objReport.gContentOffday      = MainWindow.gContentOffday;
                objReport.gContentRestday     = MainWindow.gContentRestday;
                objReport.gContentWorkday     = MainWindow.gContentWorkday;

                // Grouping code: 3 when both roster and department grouping apply, 2 for roster
                // only, 1 for department only, 0 for none.
                if(gSessionGroupByRoster && gSessionGroupBy) objReport.iGroupType = 3;
                else if(gSessionGroupByRoster) objReport.iGroupType = 2;
                else if(gSessionGroupBy) objReport.iGroupType = 1;
                else objReport.iGroupType = 0;
                objReport.iOrderBy = gSessionCboOrderBy;
                objReport.iDirection = gSessionCboDirection;

                // Assumed true until the worker finds no rows.
                objReport.HasData = true;

                if(gSessionReportType != StringResources.StringResources.GetString2(942406))
                    AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 20, 1);



                    // Splits the range into chunks. The first chunk runs from the start date to
                    // the end of the month two months later, each later chunk covers three months,
                    // and a remainder chunk runs up to the end date. All chunks are clipped to the
                    // end date.
                    DateTime startDt, endDt;
                    gDayByDaySessionStartDate = new List<string>();
                    gDayByDaySessionEndDate   = new List<string>();

                    // For example, day 10 of month 3 to day 20 of month 9 gives numOfMonth 7, so
                    // iMonth = 2 and iMonthRemaining = 1. The chunks are month 3 day 10 to the end
                    // of month 5, month 6 day 1 to the end of month 8, and month 9 day 1 to day
                    // 20.
                    int iMonth = numOfMonth / 3;
                    int iMonthRemaining = 0;
                    if (numOfMonth % 3 != 0)
                    {
                        iMonthRemaining = numOfMonth % 3;
                    }

                    // Fewer than three counted months gives iMonth 0, so the else branch makes the
                    // whole range one chunk.
                    if (iMonth > 0)
                    {
                        startDt = DateSel.DateFrom_DateTime;
                        // Two months ahead of the start, then moved to the last day of that month
                        // below.
                        endDt = startDt.AddMonths(2);

                        // Midnight on the last day of endDt's month.
                        DateTime lastDayofMonth = new DateTime(endDt.Year, endDt.Month, DateTime.DaysInMonth(endDt.Year, endDt.Month));

                        // Adding the fractional day difference lands exactly on lastDayofMonth,
                        // which also drops any time-of-day from endDt.
                        endDt = endDt.AddDays((lastDayofMonth - endDt).TotalDays);
                        // Chunks are appended in order, so index i of the start list always pairs
                        // with index i of the end list.
                        for (int p = 0; p < iMonth; p++)
                        {
                            if (p == 0)
                            {
                                if (endDt > DateSel.DateTo_DateTime)
                                {
                                    endDt = DateSel.DateTo_DateTime;
                                }
                                gDayByDaySessionStartDate.Add(gSessionStartDate);
                                gDayByDaySessionEndDate.Add(AppLib.lib.clsCommon.ToDate(endDt));
                            }
                            else
                            {
                                // Each later chunk starts the day after the previous one ended and
                                // ends the day before the same date three months on. Starting from
                                // the 1st, that is the last day of the third month.
                                startDt = endDt.AddDays(1);
                                endDt = startDt.AddMonths(3).AddDays(-1);

                                if (endDt > DateSel.DateTo_DateTime)
                                {
                                    endDt = DateSel.DateTo_DateTime;
                                }
                                gDayByDaySessionStartDate.Add(AppLib.lib.clsCommon.ToDate(startDt));
                                gDayByDaySessionEndDate.Add(AppLib.lib.clsCommon.ToDate(endDt));
                            }
                        }
                        // The leftover one or two months become a final chunk that always ends on
                        // the selected end date.
                        if (iMonthRemaining != 0)
                        {
                            startDt = endDt.AddDays(1);
                            gDayByDaySessionStartDate.Add(AppLib.lib.clsCommon.ToDate(startDt));
                            gDayByDaySessionEndDate.Add(AppLib.lib.clsCommon.ToDate(DateSel.DateTo_DateTime));
                        }

                    }
                    else
                    {
                        // A single chunk covering the whole selected range.
                        gDayByDaySessionStartDate.Add(AppLib.lib.clsCommon.ToDate(DateSel.DateFrom_DateTime));
                        gDayByDaySessionEndDate.Add(AppLib.lib.clsCommon.ToDate(DateSel.DateTo_DateTime));
                    }
                if(gSessionReportType != StringResources.StringResources.GetString2(942446))
                    AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 50, 2);

                // Removing before adding keeps exactly one subscription per handler, however many
                // times Generate is clicked.
                bw.DoWork -= new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
                bw.DoWork += new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // If a run is still busy, this click starts nothing; the controls were already
                // disabled above and are re-enabled when the running worker completes.
                if(!bw.IsBusy)
                {
                    bw.RunWorkerAsync();
                }


            }
            catch(Exception ex)
            {
                // Any failure before the worker starts shows the no-record message, logs the error
                // and re-enables the controls.
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(942486), StringResources.StringResources.GetString2(942566), StringResources.StringResources.GetString2(942584), ex.ToString());
                SetControlEnable(false);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It fetches the DataSet for the current type, flags an empty
        /// result, and passes the DataSet to the completion handler through e.Result. Control,
        /// dialog and progress work goes through Application.Current.Dispatcher.Invoke, because WPF
        /// controls can only be touched on the UI thread.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Sets the worker thread's culture and UI culture from resource-named cultures, so
            // number and date formatting during the fetch does not depend on the thread's default
            // culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(StringResources.StringResources.GetString2(942648));
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(StringResources.StringResources.GetString2(942662));

            try
            {
                if(gSessionReportType != StringResources.StringResources.GetString2(942676))
                {
                    // Invoke blocks the worker until the UI thread has updated the bar.
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                    });
                }

                // Starts as an empty DataSet, so a type with no matching branch, or a declined
                // summary dialog, leaves zero tables.
                DataSet dsSource = new DataSet();
                // The summary options dialog opens first, on the UI thread. Its result decides
                // whether data is fetched at all.
                if(gSessionReportType == StringResources.StringResources.GetString2(942716)){
                    bool showdialog = false;

                    // Invoke is synchronous, so showdialog is set before the check below reads it.
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        // The dialog gets the report settings, the selected users, the saved
                        // option string, the OT-total flag and the preview panel.
                        winReport_AttnSummaryReport dlg = new winReport_AttnSummaryReport(objReport, UserSel.GetUser(), gSessionAttSummaryOptions, gSessionWorkOTTotal, pnl);

                        System.Nullable<bool> dialogResult = dlg.ShowDialog();
                        if(dialogResult == true)
                        {
                            // Options are saved as soon as the dialog is accepted, before the
                            // fetch, and kept for the report constructor in the completion
                            // handler.
                            SaveSettingsAttendanceSummaryReport(dlg.GetAttSummaryOptions());
                            gSessionAttSummaryOptions  = dlg.GetAttSummaryOptions();
                            gAttnSummarySelectedOption = dlg.selectedOptions;
                            showdialog = true;

                            AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                        }
                        else
                        {
                            // Declining marks the run cancelled; the completion handler then only
                            // re-enables the controls. The progress row is closed here because
                            // that handler returns before its own collapse.
                            e.Cancel = true;
                            showdialog = false;
                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                        }
                    });

                    // Fetch only after acceptance; otherwise dsSource stays the empty DataSet.
                    if(showdialog)
                    {
                        dsSource = AppLib.Data.Function.Report_GetAttendanceSummary(gSessionStartDate,
                                                                                    gSessionEndDate,
                                                                                    UserSel.GetUser(),
                                                                                    gSessionWorkOTTotal,
                                                                                    gSessionWorkDoneInDays,
                                                                                    AppLib.IngressLib.SystemSettings.UserRoleDepartment,
                                                                                    true);
                    }
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(942756))
                {
                    // Analysis uses the single start/end strings, not the chunk lists.
                    dsSource = AppLib.Data.Function.Report_GetAttendanceAnalysis(gSessionStartDate, 
                                                                                gSessionEndDate,
                                                                                UserSel.GetUser(),
                                                                                AppLib.IngressLib.SystemSettings.UserRoleDepartment,
                                                                                true);
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(942798))
                {

                    // Day-by-day, month-by-month and overtime approval read the chunk lists built
                    // on the Generate click.
                    dsSource = AppLib.Data.Function.Report_GetDayByDayAnalysis(gDayByDaySessionStartDate, 
                                                                                gDayByDaySessionEndDate,
                                                                                UserSel.GetUser(), 
                                                                                gSessionWorkOTTotal, 
                                                                                AppLib.IngressLib.SystemSettings.UserRoleDepartment,
                                                                                AppLib.IngressLib.SystemSettings.LanguageCode,
                                                                                true);
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(942840))
                {

                    dsSource = AppLib.Data.Function.Report_GetMonthByMonthAnalysis(gDayByDaySessionStartDate, 
                                                                                    gDayByDaySessionEndDate,
                                                                                    UserSel.GetUser(),
                                                                                    gSessionGroupBy, 
                                                                                    gSessionWorkOTTotal,
                                                                                    AppLib.IngressLib.SystemSettings.UserRoleDepartment,
                                                                                    true);
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(942890))
                {

                    dsSource = AppLib.Data.Function.Report_GetOvertimeApproval(gDayByDaySessionStartDate, 
                                                                                gDayByDaySessionEndDate,
                                                                                UserSel.GetUser(),
                                                                                gSessionWorkOTTotal, 
                                                                                AppLib.IngressLib.SystemSettings.UserRoleDepartment,
                                                                                AppLib.IngressLib.SystemSettings.LanguageCode,
                                                                                true);
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(942948))
                {

                    dsSource = AppLib.Data.Function.Report_GetCorrection(gSessionStartDate, 
                                                                        gSessionEndDate,
                                                                        UserSel.GetUser(),
                                                                        gSessionWorkOTTotal,
                                                                        iSessionCorrectionFilterNotValidOnly,
                                                                        AppLib.IngressLib.SystemSettings.UserRoleDepartment,
                                                                        AppLib.IngressLib.SystemSettings.LanguageCode,
                                                                        true);
                }

                // Despite its name, hasRecord ends up true when there is no table or the first
                // table has no rows, and true is what triggers the no-record message below.
                bool hasRecord = false;
                Application.Current.Dispatcher.Invoke(delegate
                {
                    AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
                });

                // Only the first table is checked for rows.
                if(dsSource.Tables.Count > 0)
                {
                    if(dsSource.Tables[0].Rows.Count == 0)
                        hasRecord = true;
                    else
                        hasRecord = false;
                }
                else
                    hasRecord = true;

                // For every type except the one named by this resource string, an empty result
                // shows the message and clears HasData; the report is still built in the
                // completion handler.
                if(gSessionReportType != StringResources.StringResources.GetString2(942986) && hasRecord)
                {
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    });

                    // AfterPrint reads this to keep the export button hidden when there is no
                    // data.
                    objReport.HasData = false;
                }

                // The completion handler casts e.Result back to a DataSet.
                if (dsSource != null)
                    e.Result = dsSource;

            }
            catch(Exception ex)
            {
                Application.Current.Dispatcher.Invoke(delegate 
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    AppLib.lib.clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(2014042), StringResources.StringResources.GetString2(2014060), StringResources.StringResources.GetString2(2014118), ex.ToString());
                });

                // A failed fetch marks the run cancelled, so the completion handler skips building
                // a report and only re-enables the controls.
                e.Cancel = true;
            }

            // Cleared at the end of every run, whatever its outcome; the next Generate click
            // builds new lists before the worker reads them.
            gDayByDaySessionStartDate = null;
            gDayByDaySessionEndDate = null;
        }

        /// <summary>
        /// Runs on the UI thread once the worker ends. It builds the report class for the current
        /// type, binds the DataSet, applies right-to-left settings, shows the report in pnl and
        /// saves the options.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A declined summary dialog and a fetch error both arrive here; either way only
                // the controls are re-enabled.
                if (e.Cancelled)
                {
                    SetControlEnable(false);
                    return;
                }

#region "set layout"
                DevExpress.XtraReports.UI.RightToLeft setRTLInReport = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout setRTLInReportLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                // Right-to-left text and layout are switched on together for right-to-left
                // languages.
                if(AppLib.lib.clsFuncs.IsRightToLeftLanguage())
                {
                    setRTLInReport = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    setRTLInReportLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

#endregion

                // Progress is set to 100 for every type here, including the one the earlier steps
                // skip.
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                DataSet dsSource = (DataSet)e.Result;

                // Kept for btnExportSeparateUser_Click, which reads its first table.
                dtReport = dsSource;

                // Each branch follows the same sequence: construct the report with objReport, set
                // DataSource and DataMember, set right-to-left, load it into pnl, call
                // CreateDocument, then save settings. The summary branch saves nothing here
                // because its options were saved in the worker.
                if(gSessionReportType == StringResources.StringResources.GetString2(943026))
                {
                    AppLib.Data.reports.rAttnSummaryReport rptSummary = new AppLib.Data.reports.rAttnSummaryReport(objReport, gAttnSummarySelectedOption);
                    rptSummary.DataSource = dsSource;
                    rptSummary.DataMember = StringResources.StringResources.GetString2(943296);
                    rptSummary.RightToLeft = setRTLInReport;
                    rptSummary.RightToLeftLayout = setRTLInReportLayout;

                    // Loads the report into the panel that LoadUI put in the inner layout panel.
                    pnl.LoadUI(rptSummary, StringResources.StringResources.GetString2(115012));
                    // The document is created after the report has been handed to the panel.
                    rptSummary.CreateDocument(true);
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(943066))
                {
                    AppLib.Data.reports.rAttendanceAnalysis rptAnalysis = new AppLib.Data.reports.rAttendanceAnalysis(objReport);
                    rptAnalysis.DataSource = dsSource;
                    rptAnalysis.DataMember = StringResources.StringResources.GetString2(943320);
                    rptAnalysis.RightToLeft = setRTLInReport;
                    rptAnalysis.RightToLeftLayout = setRTLInReportLayout;

                    pnl.LoadUI(rptAnalysis, StringResources.StringResources.GetString2(115012));
                    rptAnalysis.CreateDocument(true);

                    // Settings are stored only after the report was built without throwing.
                    SaveSettingsAttendaceAnalysisReport();
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(943108))
                {
                    AppLib.Data.reports.rDayAnalysis rptDay = new AppLib.Data.reports.rDayAnalysis(objReport);
                    rptDay.DataSource = dsSource;
                    rptDay.DataMember = StringResources.StringResources.GetString2(943344);
                    rptDay.RightToLeft = setRTLInReport;
                    rptDay.RightToLeftLayout = setRTLInReportLayout;

                    pnl.LoadUI(rptDay, StringResources.StringResources.GetString2(115012));
                    rptDay.CreateDocument(true);

                    SaveSettingsDayByDayReport();
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(943150))
                {
                    AppLib.Data.reports.rMonthAnalysis rptMonth = new AppLib.Data.reports.rMonthAnalysis(objReport);
                    rptMonth.DataSource = dsSource;
                    rptMonth.DataMember = StringResources.StringResources.GetString2(943368);
                    rptMonth.RightToLeft = setRTLInReport;
                    rptMonth.RightToLeftLayout = setRTLInReportLayout;

                    pnl.LoadUI(rptMonth, StringResources.StringResources.GetString2(115012));
                    rptMonth.CreateDocument(true);

                    SaveSettingsMonthByMonthReport();
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(943200))
                {
                    AppLib.Data.reports.rOvertimeApproval rptOvertime = new AppLib.Data.reports.rOvertimeApproval(objReport);
                    rptOvertime.DataSource = dsSource;
                    rptOvertime.DataMember = StringResources.StringResources.GetString2(943392);
                    rptOvertime.RightToLeft = setRTLInReport;
                    rptOvertime.RightToLeftLayout = setRTLInReportLayout;

                    pnl.LoadUI(rptOvertime, StringResources.StringResources.GetString2(115012));
                    rptOvertime.CreateDocument(true);
                    // Keeps a field reference to the overtime report.
                    previewOT = rptOvertime;
                    // Each run builds a new report object, so this handler is attached once per
                    // report.
                    rptOvertime.AfterPrint += new EventHandler(AfterPrint);

                    SaveSettingsOvertimeApprovalReport();
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(943258))
                {
                    AppLib.Data.reports.rCorrection rptCorrection = new AppLib.Data.reports.rCorrection(objReport);
                    rptCorrection.DataSource = dsSource;
                    rptCorrection.DataMember = StringResources.StringResources.GetString2(943416);
                    rptCorrection.RightToLeft = setRTLInReport;
                    rptCorrection.RightToLeftLayout = setRTLInReportLayout;
                    pnl.LoadUI(rptCorrection, StringResources.StringResources.GetString2(115012));
                    rptCorrection.CreateDocument(true);

                    SaveSettingsCorrectionReport();
                }

            }
            catch(Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(943440), StringResources.StringResources.GetString2(943458), StringResources.StringResources.GetString2(943530), ex.ToString());
            }

            // Reached after success or a caught error, but not on the cancelled path, which
            // returns earlier.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetControlEnable(false);
        }

        /// <summary>
        /// Shows the export-by-user button after the overtime report prints, but only when the
        /// worker found data for it.
        /// </summary>
        private void AfterPrint(object sender, EventArgs e)
        {
            if(objReport.HasData)
                btnExportSeparateUser.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// This fills the scheduler template row from the current control values, not from the last
        /// Generate click, then opens the report options dialog with it. Any exception is
        /// logged, and the cursor is set back to Arrow.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            string strUserList = string.Empty;
            // The wait cursor covers reading the scheduler template and filling it; it goes back
            // to Arrow before the modal dialog opens.
            this.Cursor = Cursors.Wait;

            try
            {
                // The template table; only its first row is filled below, once for the current
                // report type.
                DataTable dtAddReport = AppLib.Data.Function.GetAddReportScheduler();

                int iGroupType;

                // Also updates the shared gSession field, so a later Generate recomputes it from
                // the box anyway.
                gSessionOriClocking     = chkOriClocking.IsChecked == true;
                iSessionCorrectionFilterNotValidOnly = gSessionOriClocking ? 2 : 0;

                // Same 0–3 grouping code as Generate, but from the checked states only; a hidden
                // roster box that is checked still counts here.
                if(chkGroupByRoster.IsChecked == true && chkGroupByDepartment.IsChecked == true) iGroupType = 3;
                else if(chkGroupByRoster.IsChecked == true) iGroupType = 2;
                else if(chkGroupByDepartment.IsChecked == true) iGroupType = 1;
                else iGroupType = 0;

                if(gSessionReportType == StringResources.StringResources.GetString2(943576))
                {
                    // Each branch sets the report identifier, the user list, and the sort indexes
                    // and flags that type uses. An unmatched type leaves the row as the template
                    // returned it.
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(943846)] = StringResources.StringResources.GetString2(943872);
                    if(UserSel.bAllUser)
                    {
                        // An empty user list stands for all users in the scheduler row.
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(943880)] = "";
                    }
                    else
                    {
                        foreach(DataRow dr in UserSel.dtUser.Rows)
                        {
                            string strId       = dr[StringResources.StringResources.GetString2(943900)].ToString();
                            string strDept     = dr[StringResources.StringResources.GetString2(943916)].ToString();
                            string strPosition = dr[StringResources.StringResources.GetString2(943928)].ToString();

                            string strUser = StringResources.StringResources.GetString2(943952) + strId + StringResources.StringResources.GetString2(943958);
                            strUserList = strUserList + strUser + StringResources.StringResources.GetString2(943964);
                        }

                        // Drops the trailing separator, as in the settings strings.
                        strUserList = AppLib.lib.clsCommon.RemoveLastChar(strUserList, 1);
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(943970)] = strUserList;
                    }

                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(943990)] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944016)] = SortOrderSel.cboDirection.SelectedIndex.ToString();


                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944046)] = Convert.ToInt32(iGroupType);
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944072)] = Convert.ToInt32(chkWorkOTTotal.IsChecked);
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944110)] = Convert.ToInt32(chkWorkDoneInDays.IsChecked);
                }
                else if (gSessionReportType == StringResources.StringResources.GetString2(943616))
                {
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944156)] = StringResources.StringResources.GetString2(944182);
                    if (UserSel.bAllUser)
                    {
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(944190)] = "";
                    }
                    else
                    {
                        foreach (DataRow dr in UserSel.dtUser.Rows)
                        {
                            string strId = dr[StringResources.StringResources.GetString2(944210)].ToString();
                            string strDept = dr[StringResources.StringResources.GetString2(944226)].ToString();
                            string strPosition = dr[StringResources.StringResources.GetString2(944238)].ToString();

                            string strUser = StringResources.StringResources.GetString2(944262) + strId + StringResources.StringResources.GetString2(944268);
                            strUserList = strUserList + strUser + StringResources.StringResources.GetString2(944274);
                        }

                        strUserList = AppLib.lib.clsCommon.RemoveLastChar(strUserList, 1);
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(944280)] = strUserList;
                    }

                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944300)] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944326)] = SortOrderSel.cboDirection.SelectedIndex.ToString();


                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944356)] = Convert.ToInt32(iGroupType);
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(943658))
                {
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944382)] = StringResources.StringResources.GetString2(944408);
                    if(UserSel.bAllUser)
                    {
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(944416)] = "";
                    }
                    else
                    {
                        foreach(DataRow dr in UserSel.dtUser.Rows)
                        {
                            string strId       = dr[StringResources.StringResources.GetString2(944436)].ToString();
                            string strDept     = dr[StringResources.StringResources.GetString2(944452)].ToString();
                            string strPosition = dr[StringResources.StringResources.GetString2(944464)].ToString();

                            string strUser = StringResources.StringResources.GetString2(944488) + strId + StringResources.StringResources.GetString2(944494);
                            strUserList = strUserList + strUser + StringResources.StringResources.GetString2(944500);
                        }

                        strUserList = AppLib.lib.clsCommon.RemoveLastChar(strUserList, 1);
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(944506)] = strUserList;
                    }

                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944526)] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944552)] = SortOrderSel.cboDirection.SelectedIndex.ToString();


                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944582)] = Convert.ToInt32(iGroupType);
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944608)] = Convert.ToInt32(chkWorkOTTotal.IsChecked);
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(943700))
                {
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944646)] = StringResources.StringResources.GetString2(944672);
                    if(UserSel.bAllUser)
                    {
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(944680)] = "";
                    }
                    else
                    {
                        foreach(DataRow dr in UserSel.dtUser.Rows)
                        {
                            string strId       = dr[StringResources.StringResources.GetString2(944700)].ToString();
                            string strDept     = dr[StringResources.StringResources.GetString2(944716)].ToString();
                            string strPosition = dr[StringResources.StringResources.GetString2(944728)].ToString();

                            string strUser = StringResources.StringResources.GetString2(944752) + strId + StringResources.StringResources.GetString2(944758);
                            strUserList = strUserList + strUser + StringResources.StringResources.GetString2(944764);
                        }

                        strUserList = AppLib.lib.clsCommon.RemoveLastChar(strUserList, 1);
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(944770)] = strUserList;
                    }

                    // This branch writes no sort fields, in line with the type's save method
                    // storing no sort indexes.
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944790)] = Convert.ToInt32(iGroupType);
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944816)] = Convert.ToInt32(chkWorkOTTotal.IsChecked);

                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(943750))
                {
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944854)] = StringResources.StringResources.GetString2(944880);
                    if(UserSel.bAllUser)
                    {
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(944888)] = "";
                    }
                    else
                    {
                        foreach(DataRow dr in UserSel.dtUser.Rows)
                        {
                            string strId       = dr[StringResources.StringResources.GetString2(944908)].ToString();
                            string strDept     = dr[StringResources.StringResources.GetString2(944924)].ToString();
                            string strPosition = dr[StringResources.StringResources.GetString2(944936)].ToString();

                            string strUser = StringResources.StringResources.GetString2(944960) + strId + StringResources.StringResources.GetString2(944966);
                            strUserList = strUserList + strUser + StringResources.StringResources.GetString2(944972);
                        }

                        strUserList = AppLib.lib.clsCommon.RemoveLastChar(strUserList, 1);
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(944978)] = strUserList;
                    }

                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(944998)] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(945024)] = SortOrderSel.cboDirection.SelectedIndex.ToString();


                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(945054)] = Convert.ToInt32(iGroupType);
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(945080)] = Convert.ToInt32(chkWorkOTTotal.IsChecked);
                }
                else if(gSessionReportType == StringResources.StringResources.GetString2(943808))
                {
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(945118)] = StringResources.StringResources.GetString2(945144);
                    if(UserSel.bAllUser)
                    {
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(945152)] = "";
                    }
                    else
                    {
                        foreach(DataRow dr in UserSel.dtUser.Rows)
                        {
                            string strId       = dr[StringResources.StringResources.GetString2(945172)].ToString();
                            string strDept     = dr[StringResources.StringResources.GetString2(945188)].ToString();
                            string strPosition = dr[StringResources.StringResources.GetString2(945200)].ToString();

                            string strUser = StringResources.StringResources.GetString2(945224) + strId + StringResources.StringResources.GetString2(945230);
                            strUserList = strUserList + strUser + StringResources.StringResources.GetString2(945236);
                        }

                        strUserList = AppLib.lib.clsCommon.RemoveLastChar(strUserList, 1);
                        dtAddReport.Rows[0][StringResources.StringResources.GetString2(945242)] = strUserList;
                    }

                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(945262)] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(945288)] = SortOrderSel.cboDirection.SelectedIndex.ToString();


                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(945318)] = Convert.ToInt32(iGroupType);
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(945344)] = Convert.ToInt32(chkWorkOTTotal.IsChecked);
                    // Only the correction branch stores the original-clocking filter value.
                    dtAddReport.Rows[0][StringResources.StringResources.GetString2(945382)] = iSessionCorrectionFilterNotValidOnly;
                }

                // The options dialog is loaded with the filled row before it is shown.
                wReportOptions dlg = new wReportOptions();
                dlg.LoadAddFromReport(dtAddReport);
                dlg.LoadUI(StringResources.StringResources.GetString2(917));
                // Reset here because ShowDialog blocks until the dialog closes.
                this.Cursor = Cursors.Arrow;

                System.Nullable<bool> dialogResult = dlg.ShowDialog();
                if(dialogResult == true)
                {
                    // The confirmation message shows only when the dialog was accepted and reports
                    // that it reloaded data.
                    if(dlg.ReloadData)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(945418)), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // The cursor is restored on failure too, since the Arrow reset in the try block
                // may not have run.
                this.Cursor = Cursors.Arrow;
                AppLib.lib.clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
           
            
        }

        /// <summary>
        /// True means a run is starting: it sets the global IsGenerateReport flag, shows a wait
        /// cursor on the host window and disables Generate and Add to Scheduler. False reverses all
        /// three.
        /// </summary>
        private void SetControlEnable(bool type)
        {
            // The cursor is set on the host window, not this control, so it covers the whole
            // window.
            Window thisWindow = Window.GetWindow(this);
            if (type)
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = true;
                thisWindow.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = false;
                thisWindow.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }

        /// <summary>
        /// Opens the export-by-user window for the last generated report's first table, together
        /// with the report settings and the selected users.
        /// </summary>
        private void btnExportSeparateUser_Click(object sender, RoutedEventArgs e)
        {
            reports.popup.wExportSelectedUser window = new popup.wExportSelectedUser();
            // dtReport comes from the last completed run; the button is visible only after
            // AfterPrint runs with data, and each Generate click hides it again.
            window.LoadUI(dtReport.Tables[0], StringResources.StringResources.GetString2(945478), false, false, objReport, UserSel.GetUser(),false);

            bool exportStatus = window.ShowDialog().Value;
            if (exportStatus)
            {

            }
        }
    }
}

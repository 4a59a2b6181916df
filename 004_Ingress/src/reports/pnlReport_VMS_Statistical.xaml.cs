/*
 * Lets the user pick a date range, optional company and name filters, a grouping (daily, monthly
 * or yearly) and an output form, then fetches visit counts through clsSQL.VMS_Report_Statistical
 * and shows them as a DevExpress table, spline chart or bar chart. LoadUI must run before use: it
 * fills the localized labels and dropdowns, resets the filters and places the shared report panel
 * into the main window. btnGenerate_Click passes the raw query result through
 * GetStatisticalReport, which regroups it by the selected range into ReportDate/Value/Name rows,
 * hands the report to ShowReport and then stores the chosen settings for the current user. The
 * range dropdown and the date pickers are kept in step through iSelectedIndex, which SetDate, the
 * popup handler and SetDateRangeType read or update.
 */
using AppLib.IngressLib;
using AppLib.model;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReport_VMS_Statistical.xaml
    /// </summary>
    public partial class pnlReport_VMS_Statistical : UserControl
    {
        /// <summary>
        /// Language code the labels and dropdown items were last built for; LoadUI rebuilds them
        /// only when the current system language differs from it.
        /// </summary>
        String strLanguageCode;
        /// <summary>
        /// Range index last applied to the date pickers, so that closing the range popup without a
        /// change leaves user-edited dates alone.
        /// </summary>
        int iSelectedIndex;
        int iUserID;
        /// <summary>
        /// Report viewer panel created once and reused: each generated report is loaded into it,
        /// and LoadUI places it as the main window's inner content.
        /// </summary>
        pnlReport pnl;
        public pnlReport_VMS_Statistical()
        {
            strLanguageCode = "";
            iSelectedIndex = 0;
            iUserID = 0;
            pnl = new pnlReport();
            // Errors while building the XAML tree are swallowed here, so later calls run against
            // whatever controls were created.
            try
            {
                this.InitializeComponent();
            }
            catch (Exception)
            {
            }
        }

        public void LoadUI()
        {
            try
            {
                this.DateSel.init();
                // A zero-pixel row height hides the progress bar row until it is needed.
                this.fRowPrgBar.Height = new System.Windows.GridLength(0, GridUnitType.Pixel);
                this.iUserID = SystemSettings.SystemUserID;
                // Rebuilding labels and dropdowns is skipped when the language is unchanged since
                // the last call, so the existing dropdown items are kept instead of being cleared
                // and refilled.
                if (this.strLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    this.PopulateMultilangual();
                    this.LoadDropdown();
                    // Recorded only after both rebuilds succeed; if either throws, the catch
                    // leaves the old code in place and the next LoadUI tries again.
                    this.strLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }

                // Every LoadUI resets both dropdowns to their first item, sets the pickers to the
                // range SetDate gives for index 0, and clears both text filters.
                this.iSelectedIndex = 0;
                this.cboReportOutput.SelectedIndex = 0;
                this.cboReportRangeSelection.SelectedIndex = 0;
                DateTime dt1 = DateTime.MinValue;
                DateTime dt2 = DateTime.MinValue;
                this.SetDate(this.iSelectedIndex, out dt1, out dt2);
                this.DateSel.datStart.DisplayDate(dt1);
                this.DateSel.datEnd.DisplayDate(dt2);
                this.txtCompany.Text = "";
                this.txtName.Text = "";
                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("rpt_vms_statistical"); //init doc
                MainWindow.layoutPanel_Inner.Content = this.pnl;
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Sets group box headers and button captions from multilingual lookup keys; LoadUI calls
        /// it only when the language changes.
        /// </summary>
        protected void PopulateMultilangual()
        {
            this.gbCompany.Header = AppLib.lib.clsFuncs.PopulateMultilangual("lpr_ft_company_name"); // Company Name
            this.gbName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("ccf_user_name"); // Name
            this.gbOutput.Header = AppLib.lib.clsFuncs.PopulateMultilangual("rpt_gb_output"); //"Output
            this.gbType.Header = AppLib.lib.clsFuncs.PopulateMultilangual("type"); //"Type";

            //btn
            this.btnGenerate.Content = AppLib.lib.clsFuncs.PopulateMultilangual("btn_generate"); //"Generate";
            this.btnAddToScheduler.Content = AppLib.lib.clsFuncs.PopulateMultilangual("add_to_scheduler"); //"Add to Scheduler";
        }

        /// <summary>
        /// Item order matters: btnGenerate_Click, GetStatisticalReport, GetChartTitleName and
        /// SetDateRangeType branch on indexes 0, 1 and 2 of these two dropdowns, so inserting or
        /// reordering items changes which branch runs.
        /// </summary>
        protected void LoadDropdown()
        {
            this.cboReportOutput.Items.Clear();
            this.cboReportOutput.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual("tbl")); //"Table"
            this.cboReportOutput.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual("spline_chart")); // "Spline Chart"
            this.cboReportOutput.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual("bar_chart")); //"Bar Chart"
            this.cboReportOutput.SelectedIndex = 0;

            this.cboReportRangeSelection.Items.Clear();
            this.cboReportRangeSelection.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual("daily")); //"Daily"
            this.cboReportRangeSelection.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual("monthly")); //"Monthly"
            this.cboReportRangeSelection.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual("yearly")); //"Yearly"
            this.cboReportRangeSelection.SelectedIndex = 0;
        }

        /// <summary>
        /// Restores the range, name, company and output selections from the StatisticalReport
        /// object built for the current user ID; saved start and end dates are not applied here.
        /// </summary>
        protected void LoadPreviously()
        {

            AppLib.Data.model.StatisticalReport objStatisticalReport = new AppLib.Data.model.StatisticalReport(this.iUserID);

            this.cboReportRangeSelection.SelectedIndex = objStatisticalReport.CboDateSelectedIndex;
            this.txtName.Text = objStatisticalReport.Name;
            this.txtCompany.Text = objStatisticalReport.CompanyName;
            this.cboReportOutput.SelectedIndex = objStatisticalReport.CboOutput;
        }

        protected void SaveSettings()
        {
            // Fields are joined with "[sep]" in a fixed order: range index, start, end, name,
            // company, output index, with dates as dd/MM/yyyy HH:mm:ss. Anything that parses this
            // string back must use the same order and format.
            string strCboDateSelectedIndex = this.cboReportRangeSelection.SelectedIndex.ToString();
            string strCboOutput = this.cboReportOutput.SelectedIndex.ToString();
            DateTime dtStart = this.DateSel.datStart.DateTime;
            DateTime dtEnd = this.DateSel.datEnd.DateTime;
            string strSaveDetails = (strCboDateSelectedIndex + "[sep]" + dtStart.ToString("dd/MM/yyyy HH:mm:ss") + "[sep]" + dtEnd.ToString("dd/MM/yyyy HH:mm:ss") +
                                     "[sep]" + this.txtName.Text + "[sep]" + this.txtCompany.Text + "[sep]" + strCboOutput);
            // One settings row per user and report key: an existing row is updated, otherwise a
            // new one is inserted.
            if (AppLib.Data.Function.CheckReportExisted(this.iUserID, "VMS_Statistical"))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(this.iUserID, strSaveDetails, "VMS_Statistical");
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(this.iUserID, strSaveDetails, "VMS_Statistical");
            }
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                AppLib.model.Report configreport = new AppLib.model.Report();
                DateTime dtStart = this.DateSel.datStart.DateTime;
                DateTime dtEnd = this.DateSel.datEnd.DateTime;
                DateTime dtNow = DateTime.Now;
                DataTable dtResult = null;
                // An unset picker yields DateTime.MinValue; the start then defaults to the first
                // day of the current month and the end to its last day, e.g. day 30 in a 30-day
                // month.
                if (dtStart.Date == DateTime.MinValue)
                {
                    dtStart = new DateTime(dtNow.Year, dtNow.Month, 1);
                }
                if (dtEnd.Date == DateTime.MinValue)
                {
                    dtEnd = new DateTime(dtNow.Year, dtNow.Month, DateTime.DaysInMonth(dtNow.Year, dtNow.Month));
                }
                // Any running animation on Value is cleared first because an animated dependency
                // property ignores local values, so the reset to 0 would otherwise not show.
                this.prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                this.prgBarGenerate.Value = 0;
                AppLib.Data.Function.SetPercentPrgBar(this.prgBarGenerate, 50, 1);
                // Company and name are trimmed before the query. A null result skips report
                // display, the progress update and saving settings, without any message.
                dtResult = AppLib.lib.clsSQL.VMS_Report_Statistical(dtStart, dtEnd, this.txtCompany.Text.Trim(), this.txtName.Text.Trim());
                if (dtResult != null)
                {
                    configreport.iTotalRecord = dtResult.Rows.Count;
                    configreport.sUserName = AppLib.IngressLib.SystemSettings.SystemUserName;
                    configreport.sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                    // Output index 0 is the table, 1 the spline chart and anything else the bar
                    // chart, matching LoadDropdown's item order.
                    if (this.cboReportOutput.SelectedIndex == 0)
                    {
                        configreport.sTableName = string.Empty;
                        // The table caption follows the range index: 1 monthly, 2 yearly, anything
                        // else daily.
                        if (this.cboReportRangeSelection.SelectedIndex == 1)
                        {
                            configreport.sTableName = AppLib.lib.clsFuncs.PopulateMultilangual("monthly");
                        }
                        else if (this.cboReportRangeSelection.SelectedIndex == 2)
                        {
                            configreport.sTableName = AppLib.lib.clsFuncs.PopulateMultilangual("Yearly");
                        }
                        else
                        {
                            configreport.sTableName = AppLib.lib.clsFuncs.PopulateMultilangual("daily");
                        }
                        //Table
                        AppLib.Data.reports.Statistical_Table report = new AppLib.Data.reports.Statistical_Table(configreport);
                        // The regrouped table, not the raw query result, is the data source;
                        // GetStatisticalReport also adds a Name column to dtResult itself.
                        report.DataSource = GetStatisticalReport(dtResult, dtStart, dtEnd);
                        report.DataMember = "Data";

                        ShowReport(report);
                    }
                    else if (this.cboReportOutput.SelectedIndex == 1)
                    {
                        //Spline Chart
                        AppLib.Data.reports.Statistical report = new AppLib.Data.reports.Statistical(configreport);

                        // Same regrouping as the table branch, bound to the chart; a title from
                        // GetChartTitleName is added and the series template gets a stacked line
                        // view.
                        report.xrChart1.DataSource = GetStatisticalReport(dtResult, dtStart, dtEnd);
                        report.xrChart1.DataMember = "Data";

                        DevExpress.XtraCharts.ChartTitle titleChartTitle = new DevExpress.XtraCharts.ChartTitle();
                        titleChartTitle.Text = this.GetChartTitleName();
                        report.xrChart1.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] { titleChartTitle });

                        DevExpress.XtraCharts.StackedLineSeriesView view = new DevExpress.XtraCharts.StackedLineSeriesView();
                        report.xrChart1.SeriesTemplate.View = view;

                        ShowReport(report);
                    }
                    else
                    {
                        //Bar Chart
                        AppLib.Data.reports.Statistical_Bar report = new AppLib.Data.reports.Statistical_Bar(configreport);

                        // The bar report keeps its own series view; only data and title are set
                        // here.
                        report.xrChart1.DataSource = GetStatisticalReport(dtResult, dtStart, dtEnd);
                        report.xrChart1.DataMember = "Data";

                        DevExpress.XtraCharts.ChartTitle titleChartTitle = new DevExpress.XtraCharts.ChartTitle();
                        titleChartTitle.Text = this.GetChartTitleName();
                        report.xrChart1.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] { titleChartTitle });

                        ShowReport(report);
                    }

                    // Settings are saved only after a report was built and shown, so a failed
                    // query or an exception leaves the stored settings as they were.
                    AppLib.Data.Function.SetPercentPrgBar(this.prgBarGenerate, 100, 0);
                    this.fRowPrgBar.Height = new System.Windows.GridLength(0, GridUnitType.Pixel);
                    //output report
                    SaveSettings();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the query, regrouping or report building ends here and is
                // only written to the error log; no message is shown to the user.
                AppLib.lib.clsFuncs.WriteErrorLog("{SRV}[Report_Statistical CLASS]{btnGenerate_Click METHOD}", "[CATCH]",
                                     "Failed to show data", ex.ToString());
            }
        }

        /// <summary>
        /// The report is handed to the panel before its document is created, so the viewer is
        /// attached by the time pages are produced.
        /// </summary>
        protected void ShowReport(XtraReport report)
        {
            this.pnl.LoadUI(report, "");
            report.CreateDocument(true); ; // showing only some pages/pageno first, prior to LoadDocument
        }

        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            try
            {
                // Only the first row of the scheduler template table is filled, so
                // GetAddReportScheduler must return at least one row; the options dialog is then
                // preloaded from that table.
                DataTable dt = AppLib.Data.Function.GetAddReportScheduler();
                dt.Rows[0]["ReportType"] = "VMS_Report_Statistical";
                dt.Rows[0]["Description"] = this.txtName.Text;
                dt.Rows[0]["CompanyName"] = this.txtCompany.Text;
                dt.Rows[0]["Output"] = this.cboReportOutput.SelectedIndex;
                wReportOptions wROs = new wReportOptions();
                wROs.LoadAddFromReport(dt);
                wROs.LoadUI("");
                // The wait cursor is reset before the modal dialog opens, and again in the catch,
                // so it stays on neither while the user works in the dialog nor after an error.
                this.Cursor = Cursors.Arrow;
                if ((wROs.ShowDialog() == true))
                {
                    // The success message needs both a true dialog result and the dialog's
                    // ReloadData flag.
                    if (wROs.ReloadData)
                    {
                        // After Save, then Load
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("successfully_added_to_scheduler"), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                AppLib.lib.clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }

        private void cboReportRangeSelection_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
            try
            {
                // Only an actual change of range index resets the pickers to SetDate's range for
                // that index; reopening the popup and keeping the same item leaves edited dates
                // untouched.
                if (this.iSelectedIndex != cboReportRangeSelection.SelectedIndex)
                {
                    this.iSelectedIndex = this.cboReportRangeSelection.SelectedIndex;
                    DateTime dt1 = DateTime.MinValue;
                    // These initial values are overwritten by SetDate's out parameters.
                    DateTime dt2 = DateTime.MaxValue;
                    this.SetDate(this.cboReportRangeSelection.SelectedIndex, out dt1, out dt2);
                    this.DateSel.datStart.DisplayDate(dt1);
                    this.DateSel.datEnd.DisplayDate(dt2);
                }
            }
            catch (Exception)
            {
            }
        }

        private void txtCompany_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Editing the company text re-derives the range type from the currently picked dates.
            this.SetDateRangeType();
        }
        #region "Report Method"
        /// <summary>
        /// Regroups the raw query rows into ReportDate, Value and Name rows according to the range
        /// dropdown. It adds a Name column to dtData itself and clones that schema, so dtData must
        /// already carry ReportDate, Value and TotalCount (plus ReportMonth for yearly), and the
        /// same table cannot be passed twice, because the second Add would clash with the existing
        /// Name column.
        /// </summary>
        protected DataTable GetStatisticalReport(DataTable dtData, DateTime dtDateFrom, DateTime dtDateTo)
        {
            dtData.Columns.Add("Name");
            DataTable dtReport = dtData.Clone();
            DateTime dt = DateTime.MinValue;
            int iTotalCount = 0;
            if (this.cboReportRangeSelection.SelectedIndex == 1) //Monthly
            {
                int iJan = 0;
                int iFeb = 0;
                int iMar = 0;
                int iApr = 0;
                int iMay = 0;
                int iJun = 0;
                int iJul = 0;
                int iAug = 0;
                int iSep = 0;
                int iOct = 0;
                int iNov = 0;
                int iDec = 0;
                // Counts are summed by month number alone, so rows from different years land in
                // the same month bucket.
                foreach (DataRow row in dtData.Rows)
                {
                    dt = AppLib.lib.clsCommon.ToDateTime(row["ReportDate"].ToString());
                    iTotalCount = AppLib.lib.clsCommon.ToInt(row["TotalCount"].ToString());
                    switch (dt.Month)
                    {
                        case 1:
                            iJan += iTotalCount;
                            break;
                        case 2:
                            iFeb += iTotalCount;
                            break;
                        case 3:
                            iMar += iTotalCount;
                            break;
                        case 4:
                            iApr += iTotalCount;
                            break;
                        case 5:
                            iMay += iTotalCount;
                            break;
                        case 6:
                            iJun += iTotalCount;
                            break;
                        case 7:
                            iJul += iTotalCount;
                            break;
                        case 8:
                            iAug += iTotalCount;
                            break;
                        case 9:
                            iSep += iTotalCount;
                            break;
                        case 10:
                            iOct += iTotalCount;
                            break;
                        case 11:
                            iNov += iTotalCount;
                            break;
                        case 12:
                            iDec += iTotalCount;
                            break;

                    }
                }
                // Only months from the start month to the end month, by number, get a row; e.g. a
                // March start and June end gives March to June. If the start month number is above
                // the end month's, no row is added.
                int iStartM = dtDateFrom.Month;
                int iEndM = dtDateTo.Month;
                if (iStartM <= 1 && 1 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("january"), iJan));
                if (iStartM <= 2 && 2 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("february"), iFeb));
                if (iStartM <= 3 && 3 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("march"), iMar));
                if (iStartM <= 4 && 4 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("april"), iApr));
                if (iStartM <= 5 && 5 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("may"), iMay));
                if (iStartM <= 6 && 6 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("june"), iJun));
                if (iStartM <= 7 && 7 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("july"), iJul));
                if (iStartM <= 8 && 8 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("august"), iAug));
                if (iStartM <= 9 && 9 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("september"), iSep));
                if (iStartM <= 10 && 10 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("october"), iOct));
                if (iStartM <= 11 && 11 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("november"), iNov));
                if (iStartM <= 12 && 12 <= iEndM) dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, AppLib.lib.clsFuncs.PopulateMultilangual("december"), iDec));
            }
            else if (this.cboReportRangeSelection.SelectedIndex == 2) //Yearly
            {
                // Every year from start to end is seeded with 0 so years without data still get a
                // row; years are added in ascending order.
                Dictionary<int, int> dictData = new Dictionary<int, int>();
                int iStartM = dtDateFrom.Year;
                int iEndM = dtDateTo.Year;
                for (int i = iStartM; i <= iEndM; i++)
                {
                    dictData.Add(i, 0);
                }
                foreach (DataRow row in dtData.Rows)
                {
                    dt = AppLib.lib.clsCommon.ToDateTime(row["ReportMonth"].ToString());
                    iTotalCount = AppLib.lib.clsCommon.ToInt(row["TotalCount"].ToString());
                    // A row whose ReportMonth year lies outside the seeded range makes the indexer
                    // throw KeyNotFoundException, which reaches the caller's catch.
                    dictData[dt.Year] += iTotalCount;
                }
                foreach (KeyValuePair<int, int> entry in dictData)
                {
                    dtReport.Rows.Add(this.GetStatisticalDataRow(dtReport, entry.Key.ToString(), entry.Value));
                }
            }
            else
            { //Daily
                // One row per calendar day from start to end inclusive, ignoring time parts; e.g.
                // the 1st to the 3rd yields three rows.
                for (DateTime i = dtDateFrom.Date; i.Date <= dtDateTo.Date; i = i.AddDays(1))
                {
                    DataRow dr = dtReport.NewRow();
                    // The filter compares ReportDate with the day written as yyyy-MM-dd; only the
                    // first match's TotalCount is used, and a day with no match gets "0".
                    DataRow[] foundRows = dtData.Select("ReportDate = '" + i.ToString("yyyy-MM-dd") + "'");

                    if (foundRows.Length > 0)
                    {
                        dr["ReportDate"] = AppLib.lib.clsCommon.ToDateFormat(i);
                        dr["Value"] = foundRows[0]["TotalCount"].ToString();
                        // Name mirrors Value here, whereas monthly and yearly rows repeat the
                        // label in Name.
                        dr["Name"] = dr["Value"];
                    }
                    else
                    {
                        dr["ReportDate"] = AppLib.lib.clsCommon.ToDateFormat(i);
                        dr["Value"] = "0";
                        dr["Name"] = dr["Value"];
                    }
                    dtReport.Rows.Add(dr);
                }
            }
            return dtReport;
        }

        /// <summary>
        /// Builds one row whose label goes into both ReportDate and Name and whose total goes into
        /// Value; the row is returned unattached, so the caller must add it.
        /// </summary>
        protected DataRow GetStatisticalDataRow(DataTable dtReport, string name, int total)
        {
            DataRow dtRow = dtReport.NewRow();
            dtRow["ReportDate"] = name;
            dtRow["Value"] = total;
            dtRow["Name"] = name;
            return dtRow;
        }

        /// <summary>
        /// Builds the chart title from a localized template holding [DATE1] and [DATE2], filled
        /// from the pickers per range: month names plus the start year for monthly, years for
        /// yearly, formatted dates for daily. Any failure, such as a missing placeholder, returns
        /// an empty title.
        /// </summary>
        protected String GetChartTitleName()
        {
            try
            {
                DateTime dateStart = this.DateSel.datStart.DateTime;
                DateTime dateEnd = this.DateSel.datEnd.DateTime;
                string strTitle = string.Empty;
                if (this.cboReportRangeSelection.SelectedIndex == 1)
                {
                    //Monthly
                    strTitle = AppLib.lib.clsFuncs.PopulateMultilangual("rpt_statistical_title");
                    strTitle = ReplaceFirstOccurrence(strTitle, "[DATE1]", AppLib.lib.clsFuncs.GetMultilangualMonth(dateStart.Month, SystemSettings.LanguageCode));
                    strTitle = ReplaceFirstOccurrence(strTitle, "[DATE2]", AppLib.lib.clsFuncs.GetMultilangualMonth(dateEnd.Month, SystemSettings.LanguageCode));
                    // Only the start year is appended, so a monthly title names a single year.
                    strTitle = strTitle + " " + dateStart.Year.ToString();
                }
                else if (this.cboReportRangeSelection.SelectedIndex == 2)
                {
                    //Yearly
                    strTitle = AppLib.lib.clsFuncs.PopulateMultilangual("rpt_statistical_title2");
                    strTitle = ReplaceFirstOccurrence(strTitle, "[DATE1]", dateStart.Year.ToString());
                    strTitle = ReplaceFirstOccurrence(strTitle, "[DATE2]", dateEnd.Year.ToString());
                }
                else
                {
                    //Daily
                    strTitle = AppLib.lib.clsFuncs.PopulateMultilangual("rpt_statistical_title3");
                    strTitle = ReplaceFirstOccurrence(strTitle, "[DATE1]", AppLib.lib.clsCommon.ToDateFormat(dateStart));
                    strTitle = ReplaceFirstOccurrence(strTitle, "[DATE2]", AppLib.lib.clsCommon.ToDateFormat(dateEnd));
                }
                return strTitle;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Replaces only the first match by cutting it out and inserting the replacement at the
        /// same index; e.g. Source "From [DATE1]" with Find "[DATE1]" gives Place 5, removes seven
        /// characters and inserts Replace there. If Find is absent, IndexOf returns -1 and Remove
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        protected String ReplaceFirstOccurrence(String Source, String Find, String Replace)
        {
            int Place = Source.IndexOf(Find);
            return Source.Remove(Place, Find.Length).Insert(Place, Replace);
        }

        /// <summary>
        /// Gives the default range for a range index: 0 the current week, 1 the current calendar
        /// year, 2 from the start of last year to the end of next year, anything else the current
        /// moment for both ends. It always returns true.
        /// </summary>
        private bool SetDate(int index, out DateTime datStart, out DateTime datEnd)
        {
            datStart = DateTime.MinValue;
            datEnd = DateTime.MinValue;
            DateTime dt = System.DateTime.Now;
            int iYear = dt.Year;
            switch (index)
            {
                case 0: //This Week
                    // diff counts days back to the configured first day of the week; e.g. if
                    // FirstDayOfWeek casts to 1 and today is Wednesday (3), diff is 2, giving a
                    // seven-day span starting two days ago; on Sunday (0) the raw -1 becomes 6,
                    // reaching back six days.
                    int diff = (int)dt.DayOfWeek - (int)SystemSettings.FirstDayOfWeek;
                    if (diff < 0) diff += 7;
                    datStart = dt.AddDays(-1 * diff).Date;
                    datEnd = dt.AddDays(-1 * diff + 6).Date;
                    break;
                case 1: // This Year
                    datStart = new DateTime(iYear, 1, 1);
                    datEnd = new DateTime(iYear, 12, 31);
                    break;
                case 2:
                    datStart = new DateTime(iYear - 1, 1, 1);
                    datEnd = new DateTime(iYear + 1, 12, 31);
                    break;
                default: //(Custom Range)
                    datStart = dt;
                    datEnd = dt;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Picks the range index from the picked dates: different years give 2, a span over 30
        /// whole days within one year gives 1, otherwise 0; e.g. 1 January to 15 February is 45
        /// days, so 1. The choice is then stored in iSelectedIndex so the popup handler does not
        /// reset the dates.
        /// </summary>
        private void SetDateRangeType()
        {
            try
            {
                DateTime dtStart = this.DateSel.datStart.DateTime;
                DateTime dtEnd = this.DateSel.datEnd.DateTime;

                if (dtStart.Year != dtEnd.Year)
                {
                    this.cboReportRangeSelection.SelectedIndex = 2;
                }
                else
                {
                    // Days is the whole-day part of the difference, so a span of exactly 30 days
                    // stays daily and 31 switches to monthly.
                    if (dtEnd.Subtract(dtStart).Days > 30)
                    {
                        this.cboReportRangeSelection.SelectedIndex = 1;
                    }
                    else
                    {
                        this.cboReportRangeSelection.SelectedIndex = 0;
                    }
                }
                this.iSelectedIndex = this.cboReportRangeSelection.SelectedIndex;
            }
            catch
            {
            }
        }
        #endregion

    }
}

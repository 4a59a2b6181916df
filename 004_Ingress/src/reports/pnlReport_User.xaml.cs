/*
 * Builds and shows a listing report of selected users. LoadUI fills the user picker, sort and
 * group-by lists, restores the last saved choices and places the report panel in the main window.
 * The Generate button snapshots the chosen order, direction and grouping, disables the form and
 * starts a BackgroundWorker that fetches the data table. The completion handler then builds an
 * rUserListing report and shows it in the panel, saves the choices for next time and re-enables
 * the form. A separate button copies the same choices into a row that is passed to the report
 * scheduler dialog.
 */
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AppLib;
using AppLib.IngressLib;
using AppLib.Data;
using AppLib.lib;
using AppLib.Data.model;
using AppLib.Data.reports;
using System.Windows.Input;
using AppLib.model;
using System.Globalization;
using System.Threading;

namespace Ingress.reports
{
    public partial class pnlReport_User : UserControl
    {
        /// <summary>
        /// Starts empty so that the first LoadUI call always fills the group-by list and the
        /// translated captions.
        /// </summary>
        string sLastLanguageCode = string.Empty;
        string sMessage = string.Empty;
        /// <summary>
        /// Set from SystemSettings.SystemUserID in LoadUI. It keys both the restored settings and
        /// the saved settings, so LoadUI must run before either.
        /// </summary>
        int iUserID = 0;
        /// <summary>
        /// Copied from the combo boxes when Generate is clicked and read later by the completion
        /// handler to build the report model.
        /// </summary>
        int iOrderBy, iDirection, iGroupBy;
        /// <summary>
        /// The report viewer panel, created once and reused; each generated report is loaded into
        /// it.
        /// </summary>
        pnlReport pnl;
        /// <summary>
        /// One worker is reused for every Generate click; its handlers are re-attached on each
        /// click.
        /// </summary>
        BackgroundWorker bw;
        /// <summary>
        /// Reset to true on each Generate click and cleared by the worker when the query returns no
        /// rows; it is passed to the report as HasData.
        /// </summary>
        bool hasData = true;

        public pnlReport_User()
        {
            InitializeComponent();
            // Insert code required on object creation below this point.
            pnl = new pnlReport();
            bw = new BackgroundWorker();
        }

        public void LoadUI()
        {
            try
            {
                // Resets the pickers before the saved values are restored further down; any
                // exception in this method is swallowed.
                UserSel.init(false);
                SortOrderSel.init();

                // Keeps the progress bar row collapsed until a report is generated.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

                iUserID = SystemSettings.SystemUserID;
                // Group-by texts and captions are rebuilt only when the language has changed since
                // the last load; the sort list below is rebuilt every time.
                if (sLastLanguageCode != SystemSettings.LanguageCode)
                {
                    LoadDropdownlistGroupBy();
                    PopulateMultilangual();

                    sLastLanguageCode = SystemSettings.LanguageCode;
                }

                LoadDropdownlist();

                // Must run after both lists are filled, because it restores the selections by
                // index.
                LoadPreviouslyEntered();

                //update header
                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Listing");
                // Shows the report panel in the inner layout area next to this selection panel.
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch
            {
            }
        }

        protected void LoadDropdownlistGroupBy()
        {
            try
            {
                cboGroupBy.Items.Clear();

                // Index 0 is the blank entry, meaning no grouping.
                cboGroupBy.Items.Add("");
                cboGroupBy.Items.Add(clsFuncs.PopulateMultilangual("Group by Status"));
                // The Access Group entry is left out for ACCESS_CONTROL software. Department is
                // then index 2 rather than 3, so a saved group-by index can mean a different entry
                // depending on the software type.
                if (SystemSettings.SoftwareType != TypeOfSoftware.ACCESS_CONTROL)
                {
                    cboGroupBy.Items.Add(clsFuncs.PopulateMultilangual("Group by Access Group"));
                }
                cboGroupBy.Items.Add(clsFuncs.PopulateMultilangual("Group by Department"));
                cboGroupBy.SelectedItem = "";
                cboGroupBy.Text = "";
            }
            catch
            {
            }
        }

        void LoadDropdownlist()
        {
            try
            {
                // Each key is paired with the text to show for that sort field. Dictionary.Add
                // throws on a duplicate key; that exception is caught and logged, and the sort
                // list is then not repopulated.
                Dictionary<string, string> _dicSettings = new Dictionary<string, string>();

                string sLanguage = Function.GetSystemUserIDModeLanguage();
                string sEmployeeID = Function.GetSystemUserIDModeValue_employeeidversion();
                _dicSettings.Add("EmployeeID", sLanguage);
                _dicSettings.Add(WorkingPerson.VALBELOR_ID, clsFuncs.PopulateMultilangual("Valbelor ID"));
                _dicSettings.Add("UserID", sEmployeeID);
                _dicSettings.Add(WorkingPerson.BADGE_NO, WorkingPerson.BADGE_NO);
                _dicSettings.Add(WorkingPerson.CARD_NUMBER, clsFuncs.PopulateMultilangual("Campus ID"));
                _dicSettings.Add(WorkingPerson.NATIONAL_ID, clsFuncs.PopulateMultilangual("National ID"));
                _dicSettings.Add(WorkingPerson.ACCESS_GROUP, "Access Group");
                _dicSettings.Add(WorkingPerson.DEPARTMENT, "Department");

                SortOrderSel.PopulateComboBox(_dicSettings);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlReport_User", "LoadDropdownlist()", "Load sort order list", ex.Message);
            }
        }

        protected void PopulateMultilangual()
        {
            string sAll = clsFuncs.PopulateMultilangual("All");
            // The "All" text is written only when every user is selected; otherwise the picker
            // keeps its own display.
            if (UserSel.bAllUser)
            {
                UserSel.DisplayText(sAll);
            }
            gbGroupBy.Header = clsFuncs.PopulateMultilangual("Group By");
            btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("Add to Scheduler");
        }

        protected void LoadPreviouslyEntered()
        {
            // The saved choices are read for the current system user. The order, direction and
            // group-by values are combo box indices, as written by SaveSettings.
            UserListingReport previousReportData = new UserListingReport(iUserID);
            UserSel.dtUser = previousReportData.dtUser;
            UserSel.bAllUser = previousReportData.bAllUser;
            SortOrderSel.cboOrderBy.SelectedIndex = previousReportData.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = previousReportData.CboDirection;
            cboGroupBy.SelectedIndex = previousReportData.CboGroupBy;
            // Refreshes the picker text after its table and all-users flag have been replaced.
            UserSel.DisplayUser();
        }

        protected void SaveSettings()
        {
            string sCboOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string sCboDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string sCboGroupBy = cboGroupBy.SelectedIndex.ToString();
            string section = string.Empty;
            // When all users are selected, a fixed marker string is stored instead of a user list.
            if (UserSel.bAllUser)
            {
                section = "0000000000&";
            }
            else
            {
                // Each selected user adds "," + CardID + "," + ",". For example, users A1 and B2
                // give ",A1,,,B2,," before clsCommon.RemoveLastChar is applied with a count of 1.
                foreach (DataRow row in UserSel.dtUser.Rows)
                {
                    string sCardID = row["CardID"].ToString();
                    string sCackID = row["CackID"].ToString();
                    string sStatus = row["Status"].ToString();
                    string sString = "," + sCardID + ",";
                    section = section + sString + ",";
                }
                section = clsCommon.RemoveLastChar(section, 1);
            }

            // Fields are joined with "&" in the order users, order by, direction, group by. With
            // all users, order 2, direction 0 and group 1 this gives "0000000000&&2&0&1", because
            // the marker already ends in "&".
            string sSection = section + "&" +
                            sCboOrderBy + "&" +
                            sCboDirection + "&" +
                            sCboGroupBy;

            // Updates the existing settings record for this user and report type, or inserts one
            // if none exists yet.
            if (Function.CheckReportExisted(iUserID, ReportType.ReportUserListing))
            {
                Function.SaveReportSettingsSelectedField(iUserID, sSection, ReportType.ReportUserListing);
            }
            else
            {
                Function.InsertReportSettingSelectedField(iUserID, sSection, ReportType.ReportUserListing);
            }
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passing null removes any animation still running on the bar from an earlier run,
                // so the value can be reset to 0.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;

                //set progress bar
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                iOrderBy = SortOrderSel.cboOrderBy.SelectedIndex;
                iDirection = SortOrderSel.cboDirection.SelectedIndex;
                iGroupBy = cboGroupBy.SelectedIndex;
                // Cleared by the worker if the query returns nothing.
                hasData = true;

                Function.SetPercentPrgBar(prgBarGenerate, 20, 1);

                //set form properties
                SetFormProperties(true);

                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Each handler is removed before it is added, so repeated clicks never attach it
                // twice and the report is built once per run.
                bw.DoWork -= bw_DoWork;
                bw.DoWork += bw_DoWork;
                bw.RunWorkerCompleted -= bw_RunWorkerCompleted;
                bw.RunWorkerCompleted += bw_RunWorkerCompleted;

                // If a run is still in progress, no second run starts; the running one's
                // completion re-enables the form.
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                //message: No record found
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);

                clsFuncs.WriteErrorLog("pnlReport_User", "btnGenerate_Click()", "Generate report", ex.Message);
                SetFormProperties(false);
            }
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker thread uses a fixed en-GB culture for any culture-dependent formatting
            // while it fetches the data.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
            try
            {
                // Runs on the worker thread, so progress bar updates are sent to the UI thread
                // through the dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(delegate
                {
                    Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                });

                DataTable dt = Function.Report_GetUserListing(UserSel.GetUser(), SystemSettings.UserRoleDepartment, SystemSettings.LanguageCode, true);

                //no result found
                if (dt.Rows.Count <= 0)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(delegate
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    });

                    this.Dispatcher.Invoke((Action)(() => { MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information); }));
                    hasData = false;
                }

                if (dt != null)
                    e.Result = dt;
            }
            catch (Exception ex)
            {
                //message: No record found
                this.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog("pnlReport_User", "process()", "Get user listing", ex.Message);
                }));
                // Setting Cancel makes RunWorkerCompleted see Cancelled as true, so no report is
                // built after a failed query.
                e.Cancel = true;
            }

            // Runs on both the success and the error path.
            System.Windows.Application.Current.Dispatcher.Invoke(delegate
            {
                Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
            });
        }

        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // When the worker was cancelled, the handler only re-enables the buttons and
                // returns before the progress row is collapsed.
                if (!e.Cancelled)
                {
                    //set RightToLeft & RightToLeftLayout
                    DevExpress.XtraReports.UI.RightToLeft rightToLeft = DevExpress.XtraReports.UI.RightToLeft.No;
                    DevExpress.XtraReports.UI.RightToLeftLayout rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;
                    // Right-to-left text and layout are used together for right-to-left languages.
                    if (clsFuncs.IsRightToLeftLanguage())
                    {
                        rightToLeft = DevExpress.XtraReports.UI.RightToLeft.Yes;
                        rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                    }

                    Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                    DataTable dt = (DataTable)e.Result;

                    AppLib.model.Report rptModel = new AppLib.model.Report()
                    {
                        iTotalRecord = dt.Rows.Count,
                        iOrderBy = iOrderBy,
                        iDirection = iDirection,
                        iGroupType = iGroupBy,
                        sLanguageCode = SystemSettings.LanguageCode,
                        sUserName = SystemSettings.SystemUserName,
                        HasData = hasData
                    };
                    rUserListing rpt = new rUserListing(rptModel);
                    rpt.DataSource = dt;
                    // The report binds to the member "DV" of the returned table.
                    rpt.DataMember = "DV";
                    rpt.RightToLeft = rightToLeft;
                    rpt.RightToLeftLayout = rightToLeftLayout;
                    pnl.LoadUI(rpt, "");
                    // The report is placed in the viewer first, then its document is built; the
                    // true argument asks DevExpress to build pages in the background.
                    rpt.CreateDocument(true);

                    // Settings are saved only after the report was built without an exception, so
                    // a failed build keeps the previous saved choices.
                    SaveSettings();
                }
                else
                {
                    SetFormProperties(false);
                    return;
                }
            }
            catch (Exception ex)
            {
                //message: No record found
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_User", "bw_RunWorkerCompleted()", "Show report", ex.Message);
            }

            // Reached after both success and a caught exception, so the bar is hidden and the
            // buttons re-enabled in either case.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

            SetFormProperties(false);
        }
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            string ouList = string.Empty;

            try
            {
                //get schedule listing data
                DataTable dt = Function.GetAddReportScheduler();
                //add new data
                dt.Rows[0]["ReportType"] = "UR";
                //get selected OU values
                if (UserSel.bAllUser)
                {
                    // All users is sent as an empty OU value here, not the marker string that
                    // SaveSettings stores.
                    dt.Rows[0]["OU"] = "";
                }
                else
                {
                    // The OU list is built the same way as the user list in SaveSettings.
                    foreach (DataRow row in UserSel.dtUser.Rows)
                    {
                        string sCardID = row["CardID"].ToString();
                        string sCackID = row["CackID"].ToString();
                        string sStatus = row["Status"].ToString();
                        string sString = "," + sCardID + ",";
                        ouList = ouList + sString + ",";
                    }
                    ouList = clsCommon.RemoveLastChar(ouList, 1);
                    dt.Rows[0]["OU"] = ouList;
                }
                // Only the sort index and direction are passed; the group-by choice is not given
                // to the scheduler.
                dt.Rows[0]["SortField"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dt.Rows[0]["Direction"] = SortOrderSel.cboDirection.SelectedIndex.ToString();

                //open window to add to scheduler
                wReportOptions wLog = new wReportOptions();
                wLog.LoadAddFromReport(dt);
                wLog.LoadUI("");
                // The wait cursor is cleared before the modal dialog opens, so it is not shown
                // while the dialog is up.
                this.Cursor = Cursors.Arrow;
                if (wLog.ShowDialog() == true)
                {
                    // The confirmation appears only when the dialog returned true and reports that
                    // data was added.
                    if (wLog.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Report has been added to Report Scheduler."), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                // Logs using this control's type name and the current method name taken by
                // reflection.
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }

        /// <summary>
        /// Sets the global report-generation flag, the window cursor and both buttons together, so
        /// they always change at the same time.
        /// </summary>
        private void SetFormProperties(bool IsGenerate)
        {
            Window window = Window.GetWindow(this);
            //set window cursor and buttons
            if (IsGenerate)
            {
                SystemSettings.IsGenerateReport = true;

                window.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                window.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}

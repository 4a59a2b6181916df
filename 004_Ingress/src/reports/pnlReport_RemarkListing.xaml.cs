/*
 * Shows a "Remark Listing" report: the user picks a sort field and direction, the data is loaded
 * on a background thread, and the result is drawn as a DevExpress report inside a shared report
 * panel. LoadUI prepares the sort selector, restores the user's saved choice and puts that panel
 * into the main window. The Generate click captures the sort values, locks the buttons and starts
 * the worker. The worker fetches a DataSet and moves the progress bar through the dispatcher. Its
 * completion handler builds the report, saves the sort choice and unlocks the buttons. The
 * scheduler button passes the same sort choice to a scheduling dialog instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Data;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using AppLib.lib;
using AppLib.Data.reports;
using AppLib.Data.model;
using AppLib.IngressLib;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReport_RemarkListing.xaml
    /// </summary>
    public partial class pnlReport_RemarkListing : UserControl
    {
    #region "Variable Declaration"
        /// <summary>
        /// Language last applied to the combo items and button captions; LoadUI rebuilds them only
        /// when the system language differs from this.
        /// </summary>
        string CurrentLanguage = "";
        /// <summary>
        /// Sort field and direction text, captured on the UI thread when Generate is clicked and
        /// read later by the completion handler to fill the report model.
        /// </summary>
        string sOrderBy=string.Empty;
        string sDirection=string.Empty;
        int userid = 0;
        /// <summary>
        /// Shared between the worker and the completion handler: reset to true on each Generate,
        /// set false by the worker when no rows come back.
        /// </summary>
        bool hasdata = true;
        /// <summary>
        /// One report panel reused for every run; LoadUI places it in the layout and the completion
        /// handler loads each new report into it.
        /// </summary>
        pnlReport pnl = new pnlReport();
        /// <summary>
        /// A single worker reused across runs, so its handlers are detached and reattached on each
        /// click rather than stacked.
        /// </summary>
        BackgroundWorker LoadReportWorker = new BackgroundWorker();
    #endregion

        public pnlReport_RemarkListing()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception) { }
        }

    #region "Events"
        public void LoadUI()
        {
            try
            {
                SortOrderSel.init();
                // Collapses the progress-bar row until a report is generated.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                userid = SystemSettings.SystemUserID;

                if (CurrentLanguage!= SystemSettings.LanguageCode)
                {
                    FillCombobox();
                    PopulateMultilangual();
                    CurrentLanguage = SystemSettings.LanguageCode;
                }
                // Runs after FillCombobox so the saved indexes point into populated combo lists.
                LoadPreviouslyEntered();

                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Remark Listing");
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch (Exception) { }
        }

        protected void PopulateMultilangual()
        {
            btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("Add To Scheduler");
        }

        private void FillCombobox()
        {
            try
            {
                // Keys are item identifiers and values are the shown text; some texts are
                // translated and others passed as written. A repeated key would make Add throw,
                // which is logged and leaves the combo unfilled.
                Dictionary<string, string> list = new Dictionary<string, string>();
                list.Add("Option1", clsFuncs.PopulateMultilangual("Name"));
                list.Add("Option2", clsFuncs.PopulateMultilangual("Created Date"));
                list.Add("Option3", "Status");
                list.Add("Option4", "Type");
                list.Add("Cancel", clsFuncs.PopulateMultilangual("Cancel"));
                list.Add("Clear", clsFuncs.PopulateMultilangual("Clear"));
                list.Add("Restart", "Restart All Option");
                list.Add("Reloop", "Relooping");
                SortOrderSel.PopulateComboBox(list);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());                
            }
        }

        protected void LoadPreviouslyEntered()
        {
            // Loads this user's stored combo indexes and applies them to the order-by and
            // direction selectors.
            AppLib.Data.model.RemarkListingReport cPrev = new AppLib.Data.model.RemarkListingReport(userid);
            SortOrderSel.cboOrderBy.SelectedIndex = cPrev.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = cPrev.CboDirection;            
        }

        protected void SaveSettings()
        {
            // Stores combo indexes rather than texts, joined by a comma: order index 1 with
            // direction 0 is saved as "1,0".
            string sorderby = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string sdirection = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string s = sorderby +","+ sdirection;

            // Updates the user's existing RemarkListing record if there is one, otherwise inserts
            // it, so each user keeps one saved setting.
            if (AppLib.Data.Function.CheckReportExisted(userid, "RemarkListing"))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(userid, s, "RemarkListing");
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(userid, s, "RemarkListing");
            }            
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing any animation on Value first lets the direct reset to 0 take effect
                // instead of being overridden by a running animation.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 10    , 1);

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 20, 1);
                // If a combo has no value, ToString throws; the catch below then shows the
                // message, logs the error and unlocks the buttons.
                sOrderBy = SortOrderSel.cboOrderBy.EditValue.ToString();
                sDirection = SortOrderSel.cboDirection.EditValue.ToString();
                hasdata = true;
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 50, 1);       
                // Locks both buttons and shows the wait cursor until bw_RunWorkerCompleted or the
                // catch below unlocks them.
                GenerateControl(true);

                // Removing before adding keeps exactly one subscription, so repeated clicks do not
                // run the handlers several times per run.
                LoadReportWorker.DoWork -= new DoWorkEventHandler(LoadReportWorker_DoWork);
                LoadReportWorker.DoWork += new DoWorkEventHandler(LoadReportWorker_DoWork);

                LoadReportWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                LoadReportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                if (!LoadReportWorker.IsBusy)
                {
                    LoadReportWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());

                GenerateControl(false);
            }
        }

        private void LoadReportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cultures are set on the worker thread only, so culture-sensitive work during the
            // fetch uses them regardless of the UI thread's settings.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ms-MY");

            try
            {
                // Controls belong to the UI thread, so every progress update from here goes
                // through the dispatcher; Invoke blocks the worker until it has run.
                Application.Current.Dispatcher.Invoke(
                    new Action(delegate
                    {
                        AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                    })
                );

                DataSet ds = AppLib.Data.Function.Report_GetRemarkListing();
                // A DataSet with no tables and one whose first table is empty are handled alike:
                // hide the progress row, tell the user, and mark hasdata false. The result is
                // still passed on, so a report is built with HasData false.
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count <= 0)
                    {
                        Application.Current.Dispatcher.Invoke(
                            new Action(delegate
                            {
                                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                            })
                        );
                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }));
                        hasdata = false;
                    }
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(
                        new Action(delegate
                        {
                            AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                        })
                    );

                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }));
                    hasdata = false;
                }

                if (ds != null)
                {
                    e.Result = ds;
                }
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                    fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                }));

                this.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
                }));
                // Marks the run as cancelled, which makes bw_RunWorkerCompleted skip building the
                // report and only unlock the controls.
                e.Cancel = true;
            }

            // Runs after both the success path and the error path.
            Application.Current.Dispatcher.Invoke(
                new Action(delegate
                {
                    AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
                })
            );
        }

        /// <summary>
        /// Runs on the UI thread when the worker finishes, so it can touch controls directly.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled)
                {
                    GenerateControl(false);
                    return;
                }

                DevExpress.XtraReports.UI.RightToLeft l = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout j = DevExpress.XtraReports.UI.RightToLeftLayout.No;
                // Text direction and layout direction are switched together for right-to-left
                // languages.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    l = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    j = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                DataSet ds = (DataSet)e.Result;

                // Carries the sort choice, language, user name and data flag into the report.
                AppLib.model.Report model = new AppLib.model.Report();
                model.sSortBy = sOrderBy;
                model.sDirection = sDirection;
                model.sLanguageCode = SystemSettings.LanguageCode;
                model.sUserName = SystemSettings.SystemUserName;
                model.HasData = hasdata;

                rRemark rRemark = new rRemark(model);
                rRemark.DataSource = ds;
                // Binds the report to the table named "Remark_DB" inside the returned DataSet.
                rRemark.DataMember = "Remark_DB";
                rRemark.RightToLeft = l;
                rRemark.RightToLeftLayout = j;
                // The report is handed to the panel before its document is created, and
                // CreateDocument(true) builds the pages in the background.
                pnl.LoadUI(rRemark, clsFuncs.PopulateMultilangual("Remark Listing"));
                rRemark.CreateDocument(true);

                // Sort settings are saved only after the report was built without an exception.
                SaveSettings();
            } catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }     
            // Runs whether or not the report was built, hiding the progress row and unlocking the
            // buttons.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            GenerateControl(false);
        }

        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // Fills the first row of the scheduler table; if that table has no rows, the
                // indexing throws and the error is only logged.
                DataTable dtAddTo = AppLib.Data.Function.GetAddReportScheduler();
                dtAddTo.Rows[0]["sReportCode"] = "RemarkListing";
                // Unlike Generate, which takes the combos' EditValue text, the scheduler stores
                // selected indexes.
                dtAddTo.Rows[0]["sOrderBy"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dtAddTo.Rows[0]["sDirection"] = SortOrderSel.cboDirection.SelectedIndex.ToString();

                wReportOptions wfrm = new wReportOptions();
                wfrm.LoadAddFromReport(dtAddTo);
                wfrm.LoadUI("");

                // The wait cursor is cleared before the modal dialog opens; the catch clears it as
                // well on failure.
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                var s = wfrm.ShowDialog();
                // The success message appears only when the dialog returns true and reports that
                // data should be reloaded.
                if (s == true)
                {
                    if (wfrm.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("\tSuccessfully added to Scheduler\n\tKindly reload main window to get latest report."), MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }
        

        /// <summary>
        /// True locks the UI for a running report: sets the global generating flag, shows the wait
        /// cursor on the hosting window and disables both buttons. False reverses each step.
        /// </summary>
        private void GenerateControl(Boolean bool1)
        {
            Window oTopLevelWnd = Window.GetWindow(this);

            if (bool1)
            {
                SystemSettings.IsGenerateReport = bool1;
                oTopLevelWnd.Cursor = System.Windows.Input.Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = bool1;
                oTopLevelWnd.Cursor = System.Windows.Input.Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    #endregion

    }
}

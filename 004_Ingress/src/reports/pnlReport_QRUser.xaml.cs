/*
 * Lets a user pick users, an order-by field, a sort direction and department grouping, then builds
 * a QR code user listing report on a background worker and shows it in a shared report viewer
 * panel. LoadUI must run first: it initialises the selectors, refreshes translated labels when the
 * language has changed, fills the sort combo and restores the saved selections. A Generate click
 * copies the chosen indexes into fields, shows the progress row, disables the buttons and starts
 * the worker. The worker fetches the data table, and the completion handler feeds it into the
 * report together with those fields, renders it and saves the current selections. The hasData
 * field carries a "no rows" outcome from the worker to the completion handler, so a report is
 * still built and settings still saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.ComponentModel;
using System.Threading;

using DevExpress.Xpf.Charts;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Editors;

using AppLib.Data;
using AppLib.Data.reports;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.reports
{
    public partial class pnlReport_QRUser : UserControl
    {
        #region Field Declaration
        /// <summary>
        /// Language code last used to translate the labels; it starts empty, so the first LoadUI
        /// call always translates.
        /// </summary>
        private string strCurrLanguageCode = string.Empty;
        private string strCurrPath = string.Empty;

        /// <summary>
        /// Signed-in user's ID, set in LoadUI; it keys both the restore of saved settings and the
        /// save after each generation.
        /// </summary>
        private int iCurrUserID = 0;
        /// <summary>
        /// These selections are captured on the UI thread when Generate is clicked, and the
        /// completion handler passes them to the report model.
        /// </summary>
        private int iOrderBy = 0;
        private int iDirection = 0;
        private int iGroupType = 0;

        /// <summary>
        /// Reset to true on each Generate click and set to false by the worker when the query
        /// returns no rows.
        /// </summary>
        private bool hasData = true;
        /// <summary>
        /// A single viewer panel is reused for every generation; LoadUI places it in the inner
        /// layout panel and the completion handler loads each new report into it.
        /// </summary>
        pnlReport pnl = new pnlReport();
        /// <summary>
        /// One worker is reused for every Generate click; its handlers are detached and reattached
        /// on each click so each stays subscribed exactly once.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker();
        #endregion

        #region Constructor
        /// <summary>
        /// Class constructor.
        /// </summary>
        public pnlReport_QRUser()
        {
            //UI initialization
            try
            {
                InitializeComponent();
            }
            catch { }
        }
        #endregion

        #region Procedure & Function
        /// <summary>
        /// Loads the UI.
        /// </summary>
        public void LoadUI()
        {
            // Any exception in these loading steps ends LoadUI silently, and the later steps do
            // not run.
            try
            {
                // The selectors are initialised before LoadPreviouslyEntered writes restored
                // values into them.
                UserSel.init(false);
                SortOrderSel.init();
                // A zero-height row hides the progress bar until a report is generated.
                fRowPrgBar.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);

                //assign UI controls variable.
                iCurrUserID = SystemSettings.SystemUserID;

                //set multilangual.
                if (strCurrLanguageCode != SystemSettings.LanguageCode)
                {
                    // Labels are translated only when the language differs from the one last
                    // applied, so after a language switch the next LoadUI refreshes them.
                    PopulateMultilangual();
                    strCurrLanguageCode = SystemSettings.LanguageCode;
                }

                // The combo items must exist before LoadPreviouslyEntered sets SelectedIndex,
                // because the saved indexes point into this list.
                FillCboComponent();

                //load user able data.
                LoadPreviouslyEntered();

                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("QR Code User Listing");

                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch { }
        }

        /// <summary>
        /// Fills the Order By, Sort Direction, Group Type combobox.
        /// </summary>
        private void FillCboComponent()
        {
            try
            {
                // Keys are column expressions and values are display text. The order of the Add
                // calls fixes each item's combo index, and that index is what gets saved and
                // passed on as iOrderBy, so inserting or reordering entries shifts the meaning of
                // indexes already stored.
                Dictionary<string, string> dctCbo1 = new Dictionary<string, string>();
                string strModeLanguage = Function.GetSystemUserIDModeLanguage();
                string strModeValueEmployeeIDVersion = Function.GetSystemUserIDModeValue_employeeidversion();

                // Dictionary.Add throws on a duplicate key; if a suffix produces a key already
                // added, the catch only logs the error and the combo stays unfilled.
                dctCbo1.Add("Employee.EmployeeID", strModeLanguage);
                dctCbo1.Add("Employee.EmployeeName", clsFuncs.PopulateMultilangual("Employee Name"));
                dctCbo1.Add("Employee.EmployeeID" + strModeValueEmployeeIDVersion, strModeValueEmployeeIDVersion);
                dctCbo1.Add("Employee.DepartmentCode", "Department");
                dctCbo1.Add("Employee.DepartmentDesp", clsFuncs.PopulateMultilangual("Department Name"));
                dctCbo1.Add("CONCAT(Department.DepartmentCode,Department.DepartmentName)", clsFuncs.PopulateMultilangual("Department"));
                dctCbo1.Add("Employee.StaffCode", "Staff Code");
                dctCbo1.Add("Employee.StaffCode" + strModeLanguage, "Staff Code " + strModeLanguage);
                SortOrderSel.PopulateComboBox(dctCbo1);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlReport_QRUser", "FillCboComponent", ex.ToString(), ex.Message);
            }
        }

        /// <summary>
        /// Populates the multilangual.
        /// </summary>
        protected void PopulateMultilangual()
        {
            // The "All User" text replaces the displayed selection only in all-user mode; a list
            // of specific users keeps its displayed names.
            string strAllUser = clsFuncs.PopulateMultilangual("All User");

            if (UserSel.bAllUser)
            {
                UserSel.DisplayText(strAllUser);
            }

            gbOption.Header = clsFuncs.PopulateMultilangual("Option");

            chkGroupBy.Content = clsFuncs.PopulateMultilangual("Group By Department");
            btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("Add To Scheduler");
        }

        /// <summary>
        /// Loads the previously entered.
        /// </summary>
        protected void LoadPreviouslyEntered()
        {
            // The model is built for the current user and exposes that user's previously saved
            // selections.
            AppLib.Data.model.QRUserListingReport report = new AppLib.Data.model.QRUserListingReport(iCurrUserID);

            UserSel.dtUser = report.dtUser;
            UserSel.bAllUser = report.bAllUser;

            // The saved indexes are applied directly, so they must fall within the items added by
            // FillCboComponent.
            SortOrderSel.cboOrderBy.SelectedIndex = report.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = report.CboDirection;

            chkGroupBy.IsChecked = report.ChkGroupByDept;

            // This runs after dtUser and bAllUser are assigned, so the display reflects the
            // restored selection.
            UserSel.DisplayUser();
        }

        /// <summary>
        /// Save the settings.
        /// </summary>
        protected void SaveSettings()
        {
            // Selections are stored as combo indexes, not as the column expressions behind them.
            string strOrderByIndex = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string strDirectionIndex = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string strGroupByIndex = clsCommon.ConvertBoolToInt(chkGroupBy.IsChecked).ToString();
            string Users = string.Empty;
            if (UserSel.bAllUser)
            {
                Users = "ALL_USER";
            }
            else
            {
                // Each selected user becomes "~ID|" followed by "*"; for example, IDs 5 and 9 give
                // "~5|*~9|*".
                foreach (DataRow dr in UserSel.dtUser.Rows)
                {
                    //get user information here
                    string UserSystemID = dr["UserSystemID"].ToString();
                    string DepartmentCode = dr["DepartmentCode"].ToString();
                    string DepartmentDesp = dr["DepartmentDesp"].ToString();

                    string groupData = "~" + UserSystemID + "|";
                    Users += groupData + "*";
                }

                // Trimming one trailing character turns "~5|*~9|*" into "~5|*~9|". The parts are
                // then joined with "&" as users&orderIndex&directionIndex&groupFlag, for example
                // "~5|*~9|&2&0&1". The result updates the existing settings row for this report
                // name or inserts a new one.
                Users = clsCommon.RemoveLastChar(Users, 1);
            }
           
            //items combobox.
            string FinalData = Users + "&" + strOrderByIndex + "&" + strDirectionIndex + "&" + strGroupByIndex;

            //Save to the database.            
            if (Function.CheckReportExisted(iCurrUserID, "QR Code User Listing"))
                Function.SaveReportSettingsSelectedField(iCurrUserID, FinalData, "QR Code User Listing");
            else
                Function.InsertReportSettingSelectedField(iCurrUserID, FinalData, "QR Code User Listing");
        }

        #region Generate report

        /// <summary>
        /// Handles the Click event of the btnGenerate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passing null removes any animation still holding the Value property; otherwise
                // the reset to 0 would be overridden by that animation.
                prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;

                //get all the selected value to variable.
                iOrderBy = SortOrderSel.cboOrderBy.SelectedIndex;
                // The selections are read here on the UI thread because the worker and the
                // completion handler use these fields rather than the controls.
                iDirection = SortOrderSel.cboDirection.SelectedIndex;
                iGroupType = clsCommon.ConvertBoolToInt(chkGroupBy.IsChecked);
                // This clears a "no data" outcome left over from a previous run.
                hasData = true;
                //set the percentage.
                fRowPrgBar.Height = new System.Windows.GridLength(40, System.Windows.GridUnitType.Pixel);
                // The progress row is made visible at 40 pixels before the first percentage is
                // shown.
                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                //set the cursor to busy cursor.
                EnableControls(true);

                //set the percentage.
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                //for loading this process without hang the system.
                bw.DoWork -= new DoWorkEventHandler(LoadGenerate_DoWork);
                // Removing before adding leaves one subscription no matter how many clicks occur;
                // removing a delegate that is not attached does nothing.
                bw.DoWork += new DoWorkEventHandler(LoadGenerate_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                // While a run is in progress, a click does not start another run.
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // If setup fails, a message is shown, the error is logged and the buttons and
                // cursor are restored.
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound,
                                          SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_QRUser", "btnGenerate_Click", ex.ToString(), ex.Message);
                EnableControls(false);
            }
        }

        /// <summary>
        /// Loads the generate report.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
        private void LoadGenerate_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker thread's culture is fixed to en-US for the work in this method,
            // regardless of the UI language.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                //call the transaction data through locally function.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action((Action)(delegate()
                {
                    // Progress updates go through the dispatcher because the bar belongs to the UI
                    // thread.
                    Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                })));

                //get the dt value through fuction.
                DataTable dtResult = Function.Report_GetQRCodeUserListing(UserSel.GetUser(), SystemSettings.UserRoleDepartment, true);

                //if there no data found then stop the process.
                if (dtResult.Rows.Count <= 0)
                {
                    // On an empty result the bar is completed, the row is hidden and a message is
                    // shown. The method then continues, so the empty table still reaches the
                    // completion handler, which builds the report and saves the settings.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action((Action)(delegate()
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
                    })));
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound,
                                  SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }));
                    //no need stop , just prompt for no record found .. then continue until the process is completed.
                    //because if stop here , will not saved the default one for report.
                    hasData = false;
                }
                //set the return value.
                if (dtResult != null)
                    e.Result = dtResult;
            }
            catch (Exception ex)
            {
                // The message and the log call run on the UI thread. Setting e.Cancel makes
                // e.Cancelled true in the completion handler, which then restores the controls
                // without building a report.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound,
                                              SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog("pnlReport_QRUser", "LoadGenerate_DoWork", ex.ToString(), ex.Message);
                }));
                e.Cancel = true;
            }
            // This runs whether or not the try block completed.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action((Action)(delegate()
            {
                Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
            })));
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the bw control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this event on the UI thread that started it, so controls are
            // touched directly here.
            try
            {
                //handle for error.
                if (e.Cancelled)
                {
                    //set the default view setting.
                    EnableControls(false);
                    // A cancelled run is one where the worker hit an exception; no report is built
                    // and the settings are not saved.
                    return;
                }

                //set the RTL to report and pnl report viewer.
                DevExpress.XtraReports.UI.RightToLeft report_lang = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout report_layout = DevExpress.XtraReports.UI.RightToLeftLayout.No;
                // Right-to-left languages switch both the text direction and the layout mirroring
                // of the report.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    report_lang = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    report_layout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                //set the progress bar.
                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                //assigned the returned value.
                DataTable dt = (DataTable)e.Result;

                //call the report class function.
                rQRCodeUserListing objReport = new rQRCodeUserListing(new AppLib.model.Report
                {
                    iTotalRecord = dt.Rows.Count,
                    iOrderBy = iOrderBy,
                    iDirection = iDirection,
                    iGroupType = iGroupType,
                    sLanguageCode = SystemSettings.LanguageCode,
                    sUserName = SystemSettings.SystemUserName,
                    HasData = hasData
                });

                // The table from the worker becomes the report's data source; on the no-data path
                // it has zero rows and HasData is false.
                objReport.DataSource = dt;
                objReport.DataMember = "Generic";
                objReport.RightToLeft = report_lang;
                objReport.RightToLeftLayout = report_layout;
                // The report is handed to the viewer panel first, and CreateDocument(true) then
                // builds its pages in the background.
                pnl.LoadUI(objReport, "");
                objReport.CreateDocument(true);
                // Settings are saved only after the report is set up; an exception before this
                // point skips the save.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound,
                                          SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_QRUser", "bw_RunWorkerCompleted", ex.ToString(), ex.Message);
            }

            //set the default view setting.
            fRowPrgBar.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
            // This is reached after success or after a caught exception, which returns the cursor
            // and buttons to their idle state.
            EnableControls(false);
        }
        #endregion

        /// <summary>
        /// Handles the Click event of the btnAddToScheduler control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Enables the controls.
        /// </summary>
        private void EnableControls(bool isEnable)
        {
            Window win = Window.GetWindow(this);

            if (isEnable)
            {
                // The global flag is true while a report is being generated and is cleared when
                // generation ends.
                SystemSettings.IsGenerateReport = true;

                // The wait cursor is set on the hosting window, so it covers the whole window and
                // not just this control.
                win.Cursor = Cursors.Wait;

                // Both buttons stay disabled until the completion handler or an error path calls
                // EnableControls(false).
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;

                win.Cursor = Cursors.Arrow;

                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
        #endregion
    }
}

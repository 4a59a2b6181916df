/*
 * Builds and shows a monthly pay-class report. LoadUI restores the user's saved date, pay-class
 * and sort choices through LoadData, and places the shared report panel in the main window. A
 * generate click checks the dates, shows the progress row, disables the buttons and starts a
 * BackgroundWorker. The worker fetches the rows with the pay-class filter from GetUserRoster. The
 * completion handler builds an rMonthlyStaffRoster report, hands it to the panel and saves the
 * choices under the same report key that the scheduler button uses. The fields dt, bAllPayClass,
 * dtStart, dtEnd, sSortBy, sDirection and dataHasData carry state between these steps.
 */
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.Data.reports;
using System.ComponentModel;
using Ingress.reports.popup;
using AppLib.model;
using System.Collections.Generic;
using DevExpress.Xpf.Editors;
using DevExpress.XtraReports.UI;
using AppLib.Data.model;

namespace Ingress.reports
{
    public partial class pnlReport_MonthlyPayClass : UserControl
    {
        #region "Variable"
        /// <summary>
        /// Language code last used for the labels and sort combo, so LoadUI rebuilds them only when
        /// the system language has changed.
        /// </summary>
        string sLang = "";
        /// <summary>
        /// Sort field and direction, read from the combos' EditValue on each generate click and
        /// passed into the report parameters once the worker completes.
        /// </summary>
        string sSortBy = string.Empty;
        string sDirection = string.Empty;
        /// <summary>
        /// Set from SystemSettings in LoadUI; keys both the stored report settings and the data
        /// loaded by LoadData.
        /// </summary>
        int iUserID = 0;

        /// <summary>
        /// Reset to true on every generate click and set false by the worker when the query returns
        /// no rows; it reaches the report as HasData.
        /// </summary>
        bool dataHasData = true;

        /// <summary>
        /// Written on the UI thread before the worker starts, then read by bw_DoWork on the worker
        /// thread and by the completion handler.
        /// </summary>
        DateTime dtStart = new DateTime();
        DateTime dtEnd = new DateTime();
        /// <summary>
        /// Current pay-class selection. LoadData and the selection popup replace this table, and
        /// later code reads its spay_class_code and spay_class_name columns.
        /// </summary>
        DataTable dt = new DataTable();
        /// <summary>
        /// True means no pay-class filter: GetUserRoster returns an empty string and SaveSettings
        /// stores "All".
        /// </summary>
        bool bAllPayClass = true;

        /// <summary>
        /// One report viewer panel, reused for every generation; LoadUI puts it into the main
        /// window and the completion handler loads each new report into it.
        /// </summary>
        Ingress.reports.pnlReport pnl = new pnlReport();
        /// <summary>
        /// One worker reused across clicks; its handlers are re-attached on each generate click.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker();
        #endregion


        public pnlReport_MonthlyPayClass()
        {
            try
            {
                InitializeComponent();

                // Gives the selection table a schema before any saved settings are loaded.
                dt.Columns.Clear();
                dt.Columns.Add("user_roster_id");
                dt.Columns.Add("user_roster");

                // Hooked here so that every edit of the start date moves the end-date calendar to
                // the matching month end.
                DateSel.datStart.TextBox.EditValueChanged += datStart_EditValueChanged;
            }
            catch
            {
            }
        }//eom

        /// <summary>
        /// Selectors are initialised and the sort combo is filled before LoadData, so the saved
        /// selected indices apply to populated controls. LoadData then overwrites the pay-class
        /// text set by PopulateScreenItem.
        /// </summary>
        public void LoadUI()
        {
            DateSel.init();
            SortOrderSel.init();

            // A zero-height row hides the progress bar until a report is generated.
            fRowPrgBar.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);

            iUserID = SystemSettings.SystemUserID;

            if (sLang != SystemSettings.LanguageCode)
            {
                PopulateScreenItem();
                PopulateCombo();
                sLang = SystemSettings.LanguageCode;
            }

            LoadData();
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("SLE_WQ_PAY_CLASS");
            MainWindow.layoutPanel_Inner.Content = pnl;
        }//eom

        private void PopulateScreenItem()
        {
            var sAllPayClass = clsFuncs.PopulateMultilangual($"SYSTEM_ALLXXX");
            // The "all" text is written only when no specific pay classes are selected, so a
            // selection summary is kept.
            if (bAllPayClass) { txtPayClass.Text = sAllPayClass; }
            gbPayClass.Header = clsFuncs.PopulateMultilangual("SLE_WQ_PAY_CLASS");
            btnGenerate.Content = clsFuncs.PopulateMultilangual("GEN_WQ_GENERATE");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("SLE_MTXXX_ADD_TO_SCHEDULER_30");
        }//eom

        /// <summary>
        /// Keys are field names and values are display captions, and four entries have an empty
        /// caption. The settings and the scheduler store the combo's SelectedIndex, not the key, so
        /// the position of each entry is what persists.
        /// </summary>
        private void PopulateCombo()
        {
            try
            {
                Dictionary<string, string> sortBy = new Dictionary<string, string>();
                sortBy.Add("nemployee_no", clsFuncs.PopulateMultilangual("SLE_MTXXX_ORDER_BY_16"));
                sortBy.Add("ncheck_date2", clsFuncs.PopulateMultilangual("SLE_MTXXX_ORDER_BY_26"));
                sortBy.Add("scheck_timezone", "");
                sortBy.Add("sclass_code", "");
                sortBy.Add("susername", clsFuncs.PopulateMultilangual("SLE_SHAXX_ORDER_BY_72"));
                sortBy.Add("srostername", clsFuncs.PopulateMultilangual("SLE_SHAXX_ORDER_BY_70"));
                sortBy.Add("sUserRoleGroupName", "");
                sortBy.Add("sDepartmentName", "");

                SortOrderSel.PopulateComboBox(sortBy);
            }
            catch (Exception ex)
            {
                // The error is only logged, so the sort combo can stay empty without a message to
                // the user.
                clsFuncs.WriteErrorLog(
                    "Error_PopulateSortBy",
                    "File: " + this.GetType().Name,
                    "0000",
                    ex.ToString());
            }
        }//eom

        private void LoadData()
        {
            // Loads the user's stored report settings; its properties supply every restored
            // control value below.
            MonthlyPayClassReport data = new MonthlyPayClassReport(iUserID);

            DateSel.cboDate.SelectedIndex = data.CboDateSelectedIndex;
            dt = data.dtPayClass;
            bAllPayClass = data.bAllPayClass;

            SortOrderSel.cboOrderBy.SelectedIndex = data.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = data.CboDirection;

            if (bAllPayClass)
            {
                txtPayClass.Text = clsFuncs.PopulateMultilangual("SYSTEM_ALLXXX");
                txtPayClass.ToolTip = null;
            }
            else
            {
                string returnText = string.Empty;
                string returnFullText = string.Empty;
                List<string> selectedItems = new List<string>();

                // The display text and tooltip come from the pay-class codes, while SaveSettings
                // and the scheduler use the names.
                selectedItems = data.dtPayClass.AsEnumerable().Select(r => r.Field<string>("spay_class_code")).ToList();

                returnText = Function.Report_tbDisplayFormat_Text(selectedItems);
                returnFullText = Function.Report_tbDisplayFormat_List(selectedItems);

                txtPayClass.Text = returnText;
                txtPayClass.ToolTip = returnFullText;
            }
        }//eom

        /// <summary>
        /// Stores the screen state as one string of five sections joined by ":=:": the date option
        /// index, the start and end dates as yyyy-MM-dd joined by "|", the pay-class names or
        /// "All", the order-by index and the direction index. For example, names A and B with order
        /// index 1 and direction 0 end the string with "A,B:=:1:=:0".
        /// </summary>
        protected void SaveSettings()
        {
            string sDateSelectIndex = DateSel.GetCboDateSelectedIndex().ToString();

            DateTime dt1 = DateSel.datStart.DateTime;
            DateTime dt2 = DateSel.datEnd.DateTime;

            string sOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string sDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();

            string listSelectedUserName = string.Empty;

            if (bAllPayClass)
            {
                listSelectedUserName = "All";
            }
            else
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string user_username = dt.Rows[i]["spay_class_name"].ToString();
                    string user_userroster = dt.Rows[i]["spay_class_code"].ToString();

                    string conCatUsername = user_username;
                    // Each name is followed by a comma, and RemoveLastChar then drops the final
                    // one.
                    listSelectedUserName += conCatUsername + ",";
                }

                listSelectedUserName = clsCommon.RemoveLastChar(listSelectedUserName, 1);
            }

            string sComb = sDateSelectIndex
                + ":=:"
                + dt1.ToString("yyyy-MM-dd")
                + "|"
                + dt2.ToString("yyyy-MM-dd")
                + ":=:"
                + listSelectedUserName
                + ":=:"
                + sOrderBy
                + ":=:"
                + sDirection;

            // Updates the existing row for this report key or inserts one, so each user keeps a
            // single saved configuration.
            if (Function.CheckReportExisted(iUserID, "system_SchedulerReport_MonthlyPayPunchClock"))
            {
                Function.SaveReportSettingsSelectedField(iUserID, sComb, "system_SchedulerReport_MonthlyPayPunchClock");
            }
            else
            {
                Function.InsertReportSettingSelectedField(iUserID, sComb, "system_SchedulerReport_MonthlyPayPunchClock");
            }
        }//eom

        #region "Selection"

        //select pay class click
        private void btnSelectPayClass_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The popup receives the current table, text and all-flag so that it opens with
                // the existing selection.
                popup.wAttendance _popup = new popup.wAttendance(dt, txtPayClass.Text.Trim(), bAllPayClass, true, "SLE_MTXXX_ADD_TO_SCHEDULER_11");
                bool? result = _popup.ShowDialog();
                if (result == true)
                {
                    string returnText = string.Empty;
                    List<string> selectedItems = new List<string>();

                    bAllPayClass = _popup.AllSelected;
                    dt = _popup.ScheInfo;
                    // When everything is selected this text is shown verbatim; otherwise it is a
                    // comma-separated list that gets reformatted.
                    returnText = _popup.ScheduleName;

                    if (bAllPayClass)
                    {
                        txtPayClass.Text = returnText;
                        txtPayClass.ToolTip = null;
                    }
                    else
                    {
                        // For example, "A,B,C" becomes three items, giving a short display text
                        // and a full list for the tooltip.
                        selectedItems = returnText.Split(',').ToList();
                        txtPayClass.Text = Function.Report_tbDisplayFormat_Text(selectedItems);
                        txtPayClass.ToolTip = Function.Report_tbDisplayFormat_List(selectedItems);
                    }
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(
                    "Error_btnSelectPayClass_Click",
                    "File: " + this.GetType().Name,
                    "0000",
                    ex.ToString());

                // Restores the cursor and re-enables the buttons after a failure.
                SetCursorAndEnableButton(false);
            }
        }//eom
        #endregion

        #region "Function"
        #region "Get Data for Report"

        //sender from click event
        //setup loading bar and run renderer by background worker
        private void btnGenerateReport_Click(object sender, RoutedEventArgs e)
        {
            // Every early return happens before the buttons are disabled, so those paths need no
            // reset.
            try
            {
                //setting loading bar
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                // Clearing any running animation first lets the direct assignment of 0 take
                // effect, because an active animation would override the base value.
                prgBarGenerate.Value = 0;


                //get header data from controls

                dtStart = DateSel.datStart.DateTime;
                dtEnd = DateSel.datEnd.DateTime;

                sSortBy = SortOrderSel.cboOrderBy.EditValue.ToString();
                sDirection = SortOrderSel.cboDirection.EditValue.ToString();

                dataHasData = true;
                #region "Validate"
                if (dtStart == null)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("RPT_PERIODXX"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // A start date after the end date stops the click with a warning.
                if (dtStart > dtEnd)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("basicFormat_daterange"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                #endregion

                // Shows the 40-pixel progress row and moves the bar through its early steps while
                // the UI is prepared.
                fRowPrgBar.Height = new System.Windows.GridLength(40, System.Windows.GridUnitType.Pixel);
                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);
                Function.SetPercentPrgBar(prgBarGenerate, 20, 1);

                // Disables both buttons and sets the global IsGenerateReport flag until the
                // completion handler or a catch block clears them.
                SetCursorAndEnableButton(true);

                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Detaching before attaching leaves exactly one subscription per handler. Without
                // it, every click would add another handler and the fetch would run once per
                // accumulated subscription.
                bw.DoWork -= bw_DoWork;
                bw.DoWork += bw_DoWork;
                bw.RunWorkerCompleted -= bw_RunWorkerCompleted;
                bw.RunWorkerCompleted += bw_RunWorkerCompleted;

                // A run already in progress is not restarted.
                if (!bw.IsBusy)
                {
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(
                    "Error_btnGenerateReport_Click",
                    "File: " + this.GetType().Name,
                    "0000",
                    ex.ToString());

                SetCursorAndEnableButton(false);
            }
        }//eom

        //Background worker do work pull data from server
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker thread runs the query under en-GB culture, whatever the UI culture is.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");

            try
            {
                // Controls belong to the UI thread, so every progress update from this thread goes
                // through the dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => Function.SetPercentPrgBar(prgBarGenerate, 80, 4)));

                // This local table hides the field; the field still holds the pay-class selection
                // that GetUserRoster reads.
                DataTable dt = Function.Report_GetMonthlyPayClass(
                                                    dtStart, 
                                                    dtEnd, 
                                                    GetUserRoster(), 
                                                    SystemSettings.UserRoleDepartment);

                // An empty result hides the progress row and shows a message, but the empty table
                // is still returned, so a report is rendered with HasData false.
                if (dt.Rows.Count == 0)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
                    }));

                    // No data found!
                    this.Dispatcher.Invoke(() =>
                    {
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    });

                    dataHasData = false;
                }

                if (dt != null)
                {
                    e.Result = dt;
                }
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog(
                        "Error_bw_DoWork",
                        "File: " + this.GetType().Name,
                        "0000",
                        ex.ToString());
                });

                // Setting Cancel makes e.Cancelled true in the completion handler, which then only
                // restores the buttons.
                e.Cancel = true;
            }

            // Runs after both a successful fetch and a caught failure.
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => Function.SetPercentPrgBar(prgBarGenerate, 90, 1)));
        }//eom

        //After background work finish, render the report
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread, so controls are touched directly here.
            try
            {
                if (e.Cancelled) { SetCursorAndEnableButton(false); return; }

                DevExpress.XtraReports.UI.RightToLeft rightToLeft = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;
                // A right-to-left language flips both the text direction and the layout of the
                // report.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    rightToLeft = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                DataTable dt = (DataTable)e.Result;

                #region Add Parameter
                // The sort values are the EditValues captured at click time, and only the start
                // date is passed to the report.
                rMonthlyStaffRoster rpt = new rMonthlyStaffRoster(new AppLib.model.Report()
                {
                    sSortBy = sSortBy,
                    sDirection = sDirection,
                    dStartDate = dtStart,
                    sLanguageCode = SystemSettings.LanguageCode,
                    sUserName = SystemSettings.SystemUserName,
                    HasData = dataHasData
                }, "pnlReport_MonthlyPayClass");

                // The report binds to the table returned by the worker through the member name
                // "Table".
                rpt.DataSource = dt;
                rpt.DataMember = "Table";
                rpt.RightToLeft = rightToLeft;
                rpt.RightToLeftLayout= rightToLeftLayout;
                #endregion

                // The report is loaded into the panel before CreateDocument(true) builds its pages
                // in the background.
                pnl.LoadUI(rpt, "");
                rpt.CreateDocument(true);
                // Settings are saved only when rendering gets this far without an exception.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(
                    "Error_bw_RunWorkerCompleted",
                    "File: " + this.GetType().Name,
                    "0000",
                    ex.ToString());
            }
            
            // Runs after both success and a caught error, hiding the progress row and restoring
            // the cursor and buttons.
            fRowPrgBar.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
            SetCursorAndEnableButton(false);
        }//eom

        //after rendered, click this button to add configuration to schedule report;
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            // Fills the first row of the scheduler template with this report's key, the order-by
            // and direction indices and the comma-joined pay-class names, then opens the options
            // dialog with it. The names come from the field dt whatever the value of bAllPayClass,
            // unlike SaveSettings, which writes "All".
            string listSelectedUserName = string.Empty;

            Cursor = System.Windows.Input.Cursors.Wait;

            try
            {
                DataTable dt = Function.GetAddReportScheduler();
                dt.Rows[0]["report_type"] = "system_SchedulerReport_MonthlyPayPunchClock";

                for (int i = 0; i < this.dt.Rows.Count; i++)
                {
                    string user_username = this.dt.Rows[i]["spay_class_name"].ToString();
                    string conCatUsername = user_username;
                    listSelectedUserName += conCatUsername + ",";
                }

                // remove ","
                listSelectedUserName = clsCommon.RemoveLastChar(listSelectedUserName, 1);

                dt.Rows[0]["selected_fields"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dt.Rows[0]["extend_decode1"] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                dt.Rows[0]["basic_search"] = listSelectedUserName;

                wReportOptions w = new wReportOptions();

                w.LoadAddFromReport(dt);

                w.LoadUI("");
                
                // The cursor is reset before the modal dialog so the user can work in it.
                Cursor = System.Windows.Input.Cursors.Arrow;

                bool? result = w.ShowDialog();

                if (result == true)
                {
                    // The success message needs both a true dialog result and ReloadData.
                    if (w.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MSG_ADD_TO_SCHEDULER_SUCCESS"), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor = System.Windows.Input.Cursors.Arrow;
                // Failures here are logged only, with no message box.
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }//eom

        //event to change end date's calendar;
        private void datStart_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // Moves the end-date editor's calendar to the last day of the start date's month
                // for the current calendar type; any error is ignored.
                DateSel.datEnd.DisplayDate(clsCommon.GetLastDayOfMonthByCalendarType(DateSel.datStart.DateTime));
            }
            catch { }
        }//eom

        #endregion

        #region "Sender Paramenter"
        /// <summary>
        /// Returns an empty string for "all", otherwise the codes joined by ", " with the final two
        /// characters removed. For example, codes P1 and P2 give "P1, P2, " and then "P1, P2".
        /// </summary>
        protected string GetUserRoster()
        {
            if (bAllPayClass) { return ""; }

            string listSelectedUserRoster = string.Empty;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string user_userroster = dt.Rows[i]["spay_class_code"].ToString();
                listSelectedUserRoster += user_userroster + ", ";
            }
            return clsCommon.RemoveLastChar(listSelectedUserRoster, 2);
        }//eom
        #endregion

        #region "Cursor"

        /// <summary>
        /// True shows the wait cursor on the host window, disables both buttons and sets
        /// IsGenerateReport; false reverses each of these.
        /// </summary>
        private void SetCursorAndEnableButton(bool state)
        {
            Window window = Window.GetWindow(this);

            if (state)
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
        }//eom

        #endregion
        #endregion
    }
}

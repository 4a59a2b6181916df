/*
 * Lets the user choose doors, a sort order and a grouping, then builds a door listing report on a
 * background worker and shows it in a shared report panel. LoadUI fills the selectors, rebuilds
 * language-dependent text only when the language has changed, restores the user's saved choices
 * and places the report panel in the main window. Generate copies the selections into fields on
 * the UI thread, disables the buttons and starts the worker; DoWork fetches the data table and the
 * completion handler binds it to rDoorListing, builds the document, saves the settings and
 * re-enables the buttons. Add to Scheduler packs the same selections into a scheduler row and
 * opens the report options dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.Data.reports;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.model;

using DevExpress.XtraReports.UI;

namespace Ingress.reports
{
    public partial class pnlReport_Door : UserControl
    {
        /// <summary>
        /// Compared with SystemSettings.LanguageCode in LoadUI, so the dropdowns and captions are
        /// rebuilt only when the language differs from the one they were last built for.
        /// </summary>
        string sLoadedLanguageCode = "";

        int iUserID = 0;
        /// <summary>
        /// Order, direction and group indexes are copied from the combo boxes in btnGenerate_Click,
        /// so the worker and the completion handler read plain fields instead of controls.
        /// </summary>
        int iOrderBy = 0;
        int iDirection = 0;
        int iGroupBy = 0;
        /// <summary>
        /// Reset to true on each Generate, and set to false by DoWork when the query returns no
        /// rows; it reaches the report as Report.HasData.
        /// </summary>
        bool bHasData = true;

        /// <summary>
        /// A single report viewer panel, reused for every generation; LoadUI makes it the inner
        /// panel's content and the completion handler loads each new report into it.
        /// </summary>
        pnlReport pnl = new pnlReport();
        /// <summary>
        /// A single worker reused across clicks; btnGenerate_Click re-wires its handlers each time.
        /// </summary>
        BackgroundWorker bwPrintReport = new BackgroundWorker();

        public pnlReport_Door()
        {
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        public void LoadUI()
        {
            try
            {
                DoorSel.init();
                SortOrderSel.init();

                // The progress row has zero height, which keeps it hidden until Generate gives it
                // a height.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

                iUserID = SystemSettings.SystemUserID;

                if (sLoadedLanguageCode != SystemSettings.LanguageCode)
                {
                    LoadDropdownlistOrderBy();

                    LoadDropdownlistGroupBy();
                    PopulateMultilangual();

                    sLoadedLanguageCode = SystemSettings.LanguageCode;
                }

                // Runs after the combo boxes are filled, because it restores selections by index
                // into their item lists.
                LoadPreviouslyEntered();

                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(clsLanguageCommon.ReportWindowName);
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch { }
        }

        /// <summary>
        /// Index 0 is a blank entry for no grouping, 1 is title and 2 is car tag. The selected
        /// index is sent to the query and to Report.iGroupType, so choosing car tag gives iGroupBy
        /// 2.
        /// </summary>
        protected void LoadDropdownlistGroupBy()
        {
            try
            {
                string sTitle = clsFuncs.PopulateMultilangual(clsLanguageCommon.Title);
                string sCarTag = clsFuncs.PopulateMultilangual(clsLanguageCommon.CarTag);

                cboGroupBy.Items.Clear();

                cboGroupBy.Items.Add("");
                cboGroupBy.Items.Add(sTitle);
                cboGroupBy.Items.Add(sCarTag);

                cboGroupBy.SelectedItem = "";
                cboGroupBy.Text = "";
            }
            catch { }
        }

        /// <summary>
        /// Keys are language constants and values are display text. Some values go through
        /// PopulateMultilangual and others are used as they are. Add throws on a duplicate key; the
        /// catch then logs the error, and the sort combo is not filled by this call.
        /// </summary>
        void LoadDropdownlistOrderBy()
        {
            try
            {
                Dictionary<string, string> dicOrderBy = new Dictionary<string, string>();

                dicOrderBy.Add(clsLanguageCommon.DoorName, clsFuncs.PopulateMultilangual(clsLanguageCommon.DoorNameShort));
                dicOrderBy.Add(clsLanguageCommon.Status, clsFuncs.PopulateMultilangual(clsLanguageCommon.StatusShort));
                dicOrderBy.Add(clsLanguageCommon.DateTime, clsLanguageCommon.DateTime);
                dicOrderBy.Add(clsLanguageCommon.OperatorName, clsLanguageCommon.InCharge);
                dicOrderBy.Add(clsLanguageCommon.EntryName, clsFuncs.PopulateMultilangual(clsLanguageCommon.EntryNameShort));
                dicOrderBy.Add(clsLanguageCommon.ExitName, clsFuncs.PopulateMultilangual(clsLanguageCommon.ExitNameShort));
                dicOrderBy.Add(clsLanguageCommon.Title, clsLanguageCommon.TitleShort);
                dicOrderBy.Add(clsLanguageCommon.CarTag, clsLanguageCommon.CarTagShort);

                SortOrderSel.PopulateComboBox(dicOrderBy);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlReport_DoorListing", "LoadDropdownlistOrderBy", "", ex.ToString());
            }
        }

        /// <summary>
        /// Has no try block of its own, so an exception here goes to LoadUI's catch. The door
        /// selector's text is rewritten only in all-doors mode.
        /// </summary>
        protected void PopulateMultilangual()
        {
            string sAllDoorText = clsFuncs.PopulateMultilangual(clsLanguageCommon.AllText);
            if (DoorSel.bAllDoor)
            {
                DoorSel.DisplayText(sAllDoorText);
            }

            gbGroupBy.Header = clsFuncs.PopulateMultilangual(clsLanguageCommon.GroupBy);
            btnGenerate.Content = clsFuncs.PopulateMultilangual(clsLanguageCommon.Generate);
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual(clsLanguageCommon.AddScheduler);
        }

        /// <summary>
        /// DoorListingReport, built from the user ID, supplies the saved door table, the all-doors
        /// flag and the three combo indexes. DisplayDoor runs last, so the selector shows the
        /// restored state.
        /// </summary>
        protected void LoadPreviouslyEntered()
        {
            var model = new DoorListingReport(iUserID);

            DoorSel.dtDoor = model.dtDoor;
            DoorSel.bAllDoor = model.bAllDoor;

            SortOrderSel.cboOrderBy.SelectedIndex = model.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = model.CboDirection;

            cboGroupBy.SelectedIndex = model.CboGroupBy;

            DoorSel.DisplayDoor();
        }

        /// <summary>
        /// Builds the stored string as doors, GroupSeparator, order and direction joined by
        /// RecordSeparator, GroupSeparator, group. For example, doors 3 and 7 with order 2,
        /// direction 1 and group 0 give 3 RS 7 GS 2 RS 1 GS 0. In all-doors mode, Door_All takes
        /// the place of the ID list.
        /// </summary>
        protected void SaveSettings()
        {
            string sOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string sDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string sGroupBy = cboGroupBy.SelectedIndex.ToString();
            string sSelectedField = string.Empty;
            string sSettings;

            if (DoorSel.bAllDoor)
            {
                sSelectedField = clsCommon.Door_All;
            }
            else
            {
                foreach (DataRow dr in DoorSel.dtDoor.Rows)
                {
                    string sDoorID = dr[clsCommon.DoorIDKey].ToString();
                    string sDoorName = dr[clsCommon.DoorNameKey].ToString();
                    string sCenterName = dr[clsCommon.CenterNameKey].ToString();

                    string sDataKey = sDoorID;
                    sSelectedField += sDataKey + clsCommon.RecordSeparator;
                }

                // Removes the final RecordSeparator that the loop appends after the last door ID.
                sSelectedField = clsCommon.RemoveLastChar(sSelectedField, 1);
            }

            sSettings = sSelectedField + clsCommon.GroupSeparator +
                        sOrderBy + clsCommon.RecordSeparator +
                        sDirection + clsCommon.GroupSeparator +
                        sGroupBy;

            // Updates the user's existing door listing settings if there are any, and inserts them
            // otherwise.
            if (Function.CheckReportExisted(iUserID, clsCommon.ContentName_DoorListing))
            {
                Function.SaveReportSettingsSelectedField(iUserID, sSettings, clsCommon.ContentName_DoorListing);
            }
            else
            {
                Function.InsertReportSettingSelectedField(iUserID, sSettings, clsCommon.ContentName_DoorListing);
            }
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing the animation lets the local Value of 0 take effect; a running
                // animation would otherwise override it.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;
                // 40 is the row height of rowPrgBar
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);
                Function.SetPercentPrgBar(prgBarGenerate, 20, 1);

                // These values are taken before the worker starts, because the worker thread must
                // not read the combo boxes.
                iOrderBy = SortOrderSel.cboOrderBy.SelectedIndex;
                iDirection = SortOrderSel.cboDirection.SelectedIndex;
                iGroupBy = cboGroupBy.SelectedIndex;
                bHasData = true;

                SetGeneratingState(true);

                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Detaching before attaching keeps exactly one subscription for each handler,
                // however many times Generate is clicked.
                bwPrintReport.DoWork -= new DoWorkEventHandler(bwPrintReport_DoWork);
                bwPrintReport.DoWork += new DoWorkEventHandler(bwPrintReport_DoWork);
                bwPrintReport.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bwPrintReport.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                // If a run is still busy, no new run starts; the buttons stay disabled until that
                // run's completion handler resets them.
                if (!bwPrintReport.IsBusy)
                {
                    bwPrintReport.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // If setup fails, the message is shown, the error is logged and the buttons are
                // re-enabled, because no completion handler will run.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                clsFuncs.WriteErrorLog("pnlReport_Door", "btnGenerate_Click", "", ex.ToString());
                SetGeneratingState(false);
            }
        }

        void bwPrintReport_DoWork(object sender, DoWorkEventArgs e)
        {
            // Fixes the worker thread's culture, so culture-sensitive formatting during the fetch
            // does not depend on the UI language.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");


            try
            {
                // The progress bar belongs to the UI thread, so every update from the worker is
                // sent through the dispatcher.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                }));

                //**Get data
                DataTable dtDoor = Function.Report_GetDoorListing(iGroupBy, DoorSel.GetDoor(), SystemSettings.UserRoleDoorGroup, iOrderBy.ToString(), iDirection.ToString());

                // When there are no rows, the progress row is hidden and a message is shown. The
                // empty table is still returned below, so the completion handler builds a report
                // with HasData false.
                if (dtDoor.Rows.Count <= 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        // set row height to 0 to hide rowPrgBar
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    }));

                    this.Dispatcher.Invoke(() =>
                    {
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    });

                    bHasData = false;
                }

                if (dtDoor != null)
                {
                    e.Result = dtDoor;
                }
            }
            catch (Exception ex)
            {
                // Setting e.Cancel makes e.Cancelled true in the completion handler, which then
                // only resets the generating state.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    clsFuncs.WriteErrorLog("pnlReport_Door", "Bw_d32PrintDoc", "", ex.ToString());
                }));

                e.Cancel = true;
            }

            // Runs on both the success path and the failure path.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
            }));
        }
        /// <summary>
        /// The Cancelled check comes first, because reading e.Result after a cancelled run throws.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Cill report when kill cause by error
                if (e.Cancelled)
                {
                    SetGeneratingState(false);
                    return;
                }

                DevExpress.XtraReports.UI.RightToLeft rtlForm = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout rtlLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;
                // The report's text direction and layout follow the current UI language.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    rtlForm = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    rtlLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                DataTable dtDoor = (DataTable)e.Result;

                // The report gets the group type, language, user name and data flag that were
                // captured for this run.
                rDoorListing doorListing = new rDoorListing(new Report() { iGroupType = iGroupBy, sLanguageCode = SystemSettings.LanguageCode, sUserName = SystemSettings.SystemUserName, HasData = bHasData });
                doorListing.DataSource = dtDoor;
                // Names the table in the data source that the report binds to.
                doorListing.DataMember = "Door";
                doorListing.RightToLeft = rtlForm;
                doorListing.RightToLeftLayout = rtlLayout;

                pnl.LoadUI(doorListing, "");
                // SaveSettings runs only after the document is created without an exception, so a
                // failed generation leaves the stored selections unchanged.
                doorListing.CreateDocument(true);

                //**save current settings
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                clsFuncs.WriteErrorLog("pnlReport_Door", "Bw_d32PrintDoc", "", ex.ToString());
            }

            // Runs after success and after an exception, hiding the progress row and re-enabling
            // the buttons.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

            SetGeneratingState(false);
        }

        /// <summary>
        /// Fills the first row of the table that GetAddReportScheduler returns. In all-doors mode,
        /// both the ID filter and the dimension ID stay empty; otherwise both get the joined door
        /// IDs. The sort order and direction are stored as combo indexes.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            string sSelectedDoorID = string.Empty;

            this.Cursor = Cursors.Wait;

            try
            {
                DataTable dtScheduler = Function.GetAddReportScheduler();

                dtScheduler.Rows[0][clsCommon.ReportNameKey] = clsCommon.ContentName_DoorListing;

                if (DoorSel.bAllDoor)
                {
                    dtScheduler.Rows[0][clsCommon.IDFilterKey] = "";
                }
                else
                {
                    foreach (DataRow dr in DoorSel.dtDoor.Rows)
                    {
                        string sDoorID = dr[clsCommon.DoorIDKey].ToString();
                        string sDoorName = dr[clsCommon.DoorNameKey].ToString();
                        string sCenterName = dr[clsCommon.CenterNameKey].ToString();

                        string sDataKey = sDoorID;
                        sSelectedDoorID += sDataKey + clsCommon.RecordSeparator;
                    }

                    sSelectedDoorID = clsCommon.RemoveLastChar(sSelectedDoorID, 1);
                    dtScheduler.Rows[0][clsCommon.IDFilterKey] = sSelectedDoorID;
                }

                dtScheduler.Rows[0][clsCommon.DimensionIDKey] = sSelectedDoorID;
                dtScheduler.Rows[0][clsCommon.SortOrderByKey] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dtScheduler.Rows[0][clsCommon.SortOrderByDirectionKey] = SortOrderSel.cboDirection.SelectedIndex.ToString();

                wReportOptions wndReportOption = new wReportOptions();
                wndReportOption.LoadAddFromReport(dtScheduler);
                wndReportOption.LoadUI("");

                // The cursor is restored before the modal dialog opens, so it does not stay as a
                // wait cursor while the dialog is shown.
                this.Cursor = Cursors.Arrow;

                bool? bReturn = wndReportOption.ShowDialog();
                // Comparing the nullable result with true treats null the same as false.
                if (bReturn == true)
                {
                    if (wndReportOption.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.ParameterSaved_Header), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // The cursor is reset here as well, because the reset in the try block may not
                // have run.
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }

        /// <summary>
        /// Switches the global IsGenerateReport flag, the host window's cursor and both buttons
        /// together, so Generate and Add to Scheduler cannot start while a report is being built.
        /// </summary>
        void SetGeneratingState(bool bEnable)
        {
            Window wndCurrentWindow = Window.GetWindow(this);

            if (bEnable)
            {
                SystemSettings.IsGenerateReport = true;

                wndCurrentWindow.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;

                wndCurrentWindow.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}

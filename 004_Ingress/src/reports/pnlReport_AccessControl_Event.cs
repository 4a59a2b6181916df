/*
 * Collects filters for an access-control event log report (date range, doors, users, event types,
 * sort order and grouping), runs the query on a BackgroundWorker and hands the resulting DataTable
 * to a DevExpress report shown in a report viewer panel placed in the main window's inner layout
 * panel. LoadUI initialises the selector controls, rebuilds captions only when the language has
 * changed, then restores the user's last saved filters. The Generate click copies control values
 * into fields on the UI thread, the worker reads those fields to run the query, and the completion
 * handler builds the report and saves the filters as a "<@>"-delimited string. The event-type
 * state (two "all" flags and two key dictionaries) is shared by the event dialog, the query, the
 * saved settings and the scheduler export.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using Ingress.reports.popup;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;

namespace Ingress.reports
{
    public partial class pnlReport_AccessControl_Event : UserControl
    {
        /// <summary>
        /// Language whose captions were last applied; it starts empty so the first LoadUI under a
        /// non-empty language code fills the group-by list and captions.
        /// </summary>
        private string _sLanguageCode = string.Empty;
        /// <summary>
        /// Localised "All" text, set by PopulateMultilangual and shown in the event box whenever
        /// both event kinds are unrestricted.
        /// </summary>
        private string _sAll = string.Empty;
        /// <summary>
        /// Query-format dates produced by clsCommon.ToDate on the UI thread, so the worker never
        /// has to read the date controls.
        /// </summary>
        private string _str_StartDate = string.Empty;
        private string _str_EndDate = string.Empty;
        /// <summary>
        /// Display date strings from DateSel, passed to the report header; an empty value stops
        /// generation as invalid input.
        /// </summary>
        private string _sampleDateStart = string.Empty;
        private string _sampleDateEnd = string.Empty;
        /// <summary>
        /// System user whose saved report settings are loaded and written back.
        /// </summary>
        private int _iUserID = 0;
        /// <summary>
        /// Group-by, direction and sort indices are copied from the combos when Generate is
        /// clicked; the worker and the completion handler use these copies.
        /// </summary>
        private int _iGroupType = 0;
        private int _iDirection = 0;
        private int _iSortBy = 0;        
        /// <summary>
        /// Reset to true on each Generate; the worker sets it to false when the query returns no
        /// rows, and the value reaches the report model as HasData.
        /// </summary>
        private bool _bHasData = true;

        /// <summary>
        /// True means every event of that kind is included; false means only the keys held in the
        /// matching dictionary below. The box shows "All" only when both flags are true.
        /// </summary>
        private bool _bAllEvent_Ingressus = true;
        private bool _bAllEvent_Stand = true;
        
        private DateTime _dtStartDate;
        private DateTime _dtEndDate;
        /// <summary>
        /// Event key to display text. Keys feed the query, the saved settings and the scheduler
        /// row; values feed the event text box and its tooltip.
        /// </summary>
        private Dictionary<string, string> _dIngressus = new Dictionary<string, string>();
        private Dictionary<string, string> _dStandAlone = new Dictionary<string, string>();

        /// <summary>
        /// One report viewer, reused by every generation and placed into the main window's content
        /// each time LoadUI runs.
        /// </summary>
        private pnlReport pnl = new pnlReport();
        /// <summary>
        /// One worker reused across clicks; its handlers are detached and reattached on every
        /// Generate so that each handler stays subscribed once.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker();

        public pnlReport_AccessControl_Event()
        {
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        #region "Load UI"
        /// <summary>
        /// Order matters: the selectors are initialised and the order-by list is filled before
        /// LoadPreviouslyEntered writes saved indices and tables into them. Any exception stops the
        /// remaining steps silently.
        /// </summary>
        public void LoadUI()
        {
            try
            {
                DateSel.init();

                DoorSel.init();

                UserSel.init(false);

                SortOrderSel.init();

                // The progress row stays collapsed at zero height until a generation starts.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                _iUserID = SystemSettings.SystemUserID;

                // The group-by list and captions are rebuilt only after a language change; the
                // code is stored afterwards, so a failure during the rebuild leaves the old code
                // and the rebuild runs again on the next load.
                if (_sLanguageCode != SystemSettings.LanguageCode)
                {
                    LoadDropdownlistGroupBy();
                    PopulateMultilangual();
                    _sLanguageCode = SystemSettings.LanguageCode;
                }

                InitializeComboList();
                LoadPreviouslyEntered();

                ((BaseLayoutItem)MainWindow.layoutPanel_Inner).Caption = clsFuncs.PopulateMultilangual("Event");
                ((ContentItem)MainWindow.layoutPanel_Inner).Content = pnl;

            }
            catch { }
        }

        #region "InitializeComboList"
        /// <summary>
        /// Each entry's position in the list becomes the index that is saved and sent to the query
        /// as the sort key, so inserting or reordering entries shifts the meaning of indices that
        /// users have already saved.
        /// </summary>
        private void InitializeComboList()
        {
            try
            {
                Dictionary<string, string> sOrderBy = new Dictionary<string, string>();
                sOrderBy.Add("0", clsFuncs.PopulateMultilangual("User"));
                // The label for key "1" and the label for key "4" depend on the system user ID
                // mode, as given by Function.
                sOrderBy.Add("1", Function.GetSystemUserIDModeLanguage());
                sOrderBy.Add("2", clsFuncs.PopulateMultilangual("Date & Time"));
                sOrderBy.Add("3", "Door Name");
                sOrderBy.Add("4", Function.GetSystemUserIDModeValue());
                sOrderBy.Add("5", "Event ID");
                sOrderBy.Add("6", clsFuncs.PopulateMultilangual("Access Name"));
                sOrderBy.Add("7", clsFuncs.PopulateMultilangual("Card Format"));
                sOrderBy.Add("8", "Event Group");
                sOrderBy.Add("9", "Event Description");

                SortOrderSel.PopulateComboBox(sOrderBy);
            }
            catch (Exception ex)
            {
                // A failure is only logged, and the order-by combo keeps whatever it held before.
                clsFuncs.WriteErrorLog(clsLanguage.Msg_Error, clsFuncs.GetCaptionColon(LanguageCaption.CAPTION_VALIDATION_ERROR_MODULE),
                        clsFuncs.GetCaptionColon(LanguageCaption.CAPTION_VALIDATION_ERROR_MODULE),
                        ex.ToString());
            }
        }
        #endregion

        #region "LoadDropdownlistGroupBy"
        /// <summary>
        /// Position 0 is a blank entry meaning no grouping. Positions 0 to 4 become _iGroupType,
        /// which reaches the report model, and they are also written to the scheduler row.
        /// </summary>
        protected void LoadDropdownlistGroupBy()
        {
            try
            {
                string departmentCaption = clsFuncs.PopulateMultilangual("Department");
                string userNameCaption = clsFuncs.PopulateMultilangual("User Name");
                string controllerNameCaption = clsFuncs.PopulateMultilangual("Controller Name");
                string eventDescriptionCaption = clsFuncs.PopulateMultilangual("Event Description");

                cboGroupBy.Items.Clear();
                cboGroupBy.Items.Add("");
                cboGroupBy.Items.Add(departmentCaption);
                cboGroupBy.Items.Add(userNameCaption);
                cboGroupBy.Items.Add(controllerNameCaption);
                cboGroupBy.Items.Add(eventDescriptionCaption);

                // Starts on the blank entry, so a fresh list means no grouping.
                this.cboGroupBy.SelectedItem = "";
                this.cboGroupBy.Text = "";

            }
            catch { }
        }
        #endregion

        #region "PopulateMultilangual"
        /// <summary>
        /// _sAll is refreshed first because the checks below show it. Only selectors that are in
        /// their "all" state are relabelled; a specific selection keeps its own text.
        /// </summary>
        protected void PopulateMultilangual()
        {
            _sAll = clsFuncs.PopulateMultilangual("All");

            if (_bAllEvent_Ingressus && _bAllEvent_Stand)
            {
                txtEvent.Text = _sAll;
            }

            if (DoorSel.bAllDoor)
            {
                DoorSel.DisplayText(_sAll);
            }
            if (UserSel.bAllUser)
            {
                UserSel.DisplayText(_sAll);
            }

            btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("Add To Scheduler");
            gbEvent.Header = clsFuncs.PopulateMultilangual("Event");
            gbGroupBy.Header = clsFuncs.PopulateMultilangual("Group By");
        }
        #endregion

        #region "Load_Settings"
        /// <summary>
        /// Reads this user's stored filters back into the selectors and the event state. The event
        /// dictionaries are replaced by the instances that the settings object holds.
        /// </summary>
        protected void LoadPreviouslyEntered()
        {
            EventLogReport settings = new EventLogReport(_iUserID);

            UserSel.dtUser = settings.dtUser;
            UserSel.bAllUser = settings.bAllUser;
            DoorSel.bAllDoor = settings.bAllDoor;
            DoorSel.dtDoor = settings.dtDoor;

            _bAllEvent_Ingressus = settings.bAllIngressus;
            _bAllEvent_Stand = settings.bAllStand;
            _dIngressus = settings.IngressusList;
            _dStandAlone = settings.StandaloneList;
            SortOrderSel.cboOrderBy.SelectedIndex = settings.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = settings.CboDirection;

            // Index 0 is the custom range, the only case that applies the stored start and end
            // dates. Any other index only selects the combo entry. A stored date that
            // DateTime.Parse cannot read throws, and LoadUI's catch then skips the restore steps
            // that follow.
            if (settings.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;

                DateSel.datStart.DisplayDate(DateTime.Parse(settings.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(settings.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = settings.CboDateSelectedIndex;
            }

            // Refreshes the selector text only after the tables and flags have been assigned
            // above.
            UserSel.DisplayUser();
            DoorSel.DisplayDoor();

            if (_bAllEvent_Ingressus && _bAllEvent_Stand)
            {
                txtEvent.Text = clsFuncs.PopulateMultilangual("All");
                txtEvent.ToolTip = null;
            }
            else
            {
                string sDisplayText = string.Empty;
                string sListIngressus = string.Empty;

                // Union drops repeated display names, so a description present in both
                // dictionaries appears once. For example, ["Door Open","Alarm"] and ["Door Open"]
                // give ["Door Open","Alarm"].
                List<string> ingressus = new List<string>(_dIngressus.Values);
                List<string> standalone = new List<string>(_dStandAlone.Values);
                List<string> list = new List<string>();

                list = ingressus.Union(standalone).ToList();

                // The same merged list is formatted twice: once for the box text and once for the
                // fuller tooltip.
                sDisplayText = Function.Report_tbDisplayFormat_Text(list);
                sListIngressus = Function.Report_tbDisplayFormat_List(list);

                txtEvent.Text = sDisplayText;
                txtEvent.ToolTip = sListIngressus;
            }
        }
        #endregion

        #region "Save_Settings"
        /// <summary>
        /// Serialises the current filters into nine "&lt;@&gt;"-separated fields in this order:
        /// date index, start, end, event section, doors, users, order-by index, direction index,
        /// and the order-by index again. The saved-settings reader depends on this order.
        /// </summary>
        protected void SaveSettings()
        {
            string dateIndex = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dateStart = DateSel.datStart.DateTime;
            DateTime dateEnd = DateSel.datEnd.DateTime;

            string cboOrderbySelectedIndex = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string cboDirectionSelectedIndex = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string cboGroupBySelectedIndex = cboGroupBy.SelectedIndex.ToString();

            string allUser = string.Empty;
            string Door_txt = string.Empty;
            string Controller_txt = string.Empty;
            string Stand_txt = string.Empty;
            string Controller_tooltip = string.Empty;
            string Stand_tooltip = string.Empty;
            string Event_Controller = string.Empty;

            // The event section has four ";"-separated parts: controller all-flag, standalone
            // all-flag, controller keys and standalone keys. For example, controller keys 5 and 7
            // with standalone key 2, and neither kind set to all, give "False;True;5,7;2" only if
            // the standalone flag is true; with both flags false they give "False;False;5,7;2".
            if (_bAllEvent_Ingressus) // Controller
            {
                Controller_txt = "True";
            }
            else
            {
                Controller_txt = "False";
            }

            if (_bAllEvent_Stand) // Standalone
            {
                Stand_txt = "True";
            }
            else
            {
                Stand_txt = "False";
            }

            // Key lists are written only when at least one kind is restricted; with both kinds set
            // to all the section becomes "True;True;;".
            if (_bAllEvent_Ingressus && _bAllEvent_Stand) // Both
            {
                Controller_tooltip = "";
                Stand_tooltip = "";
            }
            else
            {
                foreach (KeyValuePair<string, string> entry in _dIngressus)
                {
                    string key = entry.Key;
                    string keySaved = key;
                    Controller_tooltip += keySaved + ",";
                }

                // Each key was appended with a comma, so one trailing character is cut. For
                // example, "5,7," becomes "5,7".
                Controller_tooltip = clsCommon.RemoveLastChar(Controller_tooltip, 1);

                // Standalone
                foreach (KeyValuePair<string, string> entry in _dStandAlone)
                {
                    string key = entry.Key;
                    string keySaved = key;
                    Stand_tooltip += keySaved + ",";
                }

                Stand_tooltip = clsCommon.RemoveLastChar(Stand_tooltip, 1);
            }

            Event_Controller = Controller_txt + ";" + Stand_txt + ";" + Controller_tooltip + ";" + Stand_tooltip;
                        
            // "True" stands for all doors; otherwise the field is the ControllerID of each
            // selected door row, comma-joined. For example, rows with ControllerID 3 and 8 give
            // "3,8".
            if (DoorSel.bAllDoor)
            {
                Door_txt = "True";
            }
            else
            {
                foreach (DataRow row in DoorSel.dtDoor.Rows)
                {
                    string iControllerID = row["ControllerID"].ToString();
                    string iControllerChannel = row["ControllerChannel"].ToString();
                    string IntercomID = row["IntercomID"].ToString();

                    string tagTwo = (iControllerID) as string;
                    string keyToChange = tagTwo;
                    Door_txt += keyToChange + ",";
                }
                Door_txt = clsCommon.RemoveLastChar(Door_txt, 1);
            }

            // "True" stands for all users; otherwise the field is the selected UserID values,
            // comma-joined.
            if (UserSel.bAllUser)
            {
                allUser = "True";
            }
            else
            {
                foreach (DataRow row in UserSel.dtUser.Rows)
                {
                    string userid = row["UserID"].ToString();
                    string value = row["UserKeyID"].ToString();
                    string wiegandNumber = row["WiegandNumber"].ToString();

                    string tagTwo = @"" + userid + @"";
                    string keyToChange = tagTwo;
                    allUser += keyToChange + ",";
                }
                allUser = clsCommon.RemoveLastChar(allUser, 1);
            }
            
            string sSetting = dateIndex + "<@>" +
                                dateStart.ToString(clsCommon.All_DateTime_Format()) + "<@>" +
                                dateEnd.ToString(clsCommon.All_DateTime_Format()) + "<@>" +
                                Event_Controller + "<@>" +
                                Door_txt + "<@>" +
                                allUser + "<@>" +
                                cboOrderbySelectedIndex + "<@>" +
                                cboDirectionSelectedIndex + "<@>" +
                                cboOrderbySelectedIndex;

            // The same report key "AccessControlEvent" decides whether the user's existing row is
            // updated or a new one is inserted.
            if (Function.CheckReportExisted(_iUserID, "AccessControlEvent")) //  Exists - Update
            {
                Function.SaveReportSettingsSelectedField(_iUserID, sSetting, "AccessControlEvent");
            }
            else // No Exists - Insert
            {
                Function.InsertReportSettingSelectedField(_iUserID, sSetting, "AccessControlEvent");
            }

        }
        #endregion

        #endregion

        #region "Events"
        /// <summary>
        /// Opens the event-type dialog with the current flags and dictionaries. Its results replace
        /// the shared event state only when the dialog returns true, and the box text is then
        /// rebuilt the same way as on load.
        /// </summary>
        private void openwEventType(object sender, RoutedEventArgs e)
        {
            wEventType wType = new wEventType(_dIngressus,
                                              _dStandAlone,
                                              _bAllEvent_Ingressus,
                                              _bAllEvent_Stand,
                                              true, 0);

            if (wType.ShowDialog() == true)
            {
                _bAllEvent_Stand = wType.AllEvent_Stand;
                _bAllEvent_Ingressus = wType.AllEvent_Ingressus;
                _dIngressus = wType.ListIngressus;
                _dStandAlone = wType.ListStandAlone;

                if (_bAllEvent_Ingressus && _bAllEvent_Stand)
                {
                    txtEvent.Text = _sAll;
                    txtEvent.ToolTip = null;
                }
                else
                {
                    string sDisplayText = string.Empty;
                    string sListIngressus = string.Empty;

                    List<string> ingressus = new List<string>(_dIngressus.Values);
                    List<string> standalone = new List<string>(_dStandAlone.Values);
                    List<string> list = new List<string>();

                    list = ingressus.Union(standalone).ToList();

                    sDisplayText = Function.Report_tbDisplayFormat_Text(list);
                    sListIngressus = Function.Report_tbDisplayFormat_List(list);

                    txtEvent.Text = sDisplayText;
                    txtEvent.ToolTip = sListIngressus;
                }
            }
        }

        /// <summary>
        /// Copies every filter into fields, validates the dates, shows progress, locks the buttons
        /// and starts the worker. Validation failures return before anything is locked, so there is
        /// nothing to undo.
        /// </summary>
        private void Btn_GenerateReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing any animation on Value first lets the reset to 0 take effect in WPF.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;

                _dtStartDate = DateSel.DateFrom_DateTime;
                _dtEndDate = DateSel.DateTo_DateTime;

                // Query strings are taken from the DateTime values, while the display strings
                // below come from DateSel separately.
                _str_StartDate = clsCommon.ToDate(_dtStartDate);
                _str_EndDate   = clsCommon.ToDate(_dtEndDate);

                _sampleDateStart = DateSel.StartDate_String;
                _sampleDateEnd   = DateSel.EndDate_String;
                _iSortBy         = SortOrderSel.cboOrderBy.SelectedIndex;
                _iDirection      = SortOrderSel.cboDirection.SelectedIndex;
                _iGroupType      = cboGroupBy.SelectedIndex;
                _bHasData        = true;

                // An empty display date from DateSel counts as invalid input.
                if (string.IsNullOrEmpty(_sampleDateStart) || string.IsNullOrEmpty(_sampleDateEnd))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.InputtedInvalid),
                                    SystemSettings.SoftwareName,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Information);
                    return;
                }

                // A start later than the end is rejected before the worker starts.
                if (_dtStartDate > _dtEndDate)
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate,
                                    SystemSettings.SoftwareName,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Information);
                    return;
                }

                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                Function.SetPercentPrgBar(prgBarGenerate, 10.0, 1);
                BlockButton(true);
                Function.SetPercentPrgBar(prgBarGenerate, 20.0, 1);

                // Removing before adding keeps a single subscription per handler. Without the
                // removal, each click would add another handler and one start would run the query
                // and the report build more than once.
                this.bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                this.bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                this.bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                this.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // If a previous run is still busy, no new run starts; the buttons are already
                // locked and are unlocked when that earlier run completes.
                if (!(this.bw.IsBusy))
                {
                    this.bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Any exception before the worker starts is reported and the buttons are unlocked,
                // so the panel stays usable.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound,
                                            SystemSettings.SoftwareName,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(clsLanguage.Msg_Error,
                                    clsFuncs.GetCaptionColon(LanguageCaption.CAPTION_VALIDATION_ERROR_MODULE),
                                    clsFuncs.GetCaptionColon(LanguageCaption.CAPTION_VALIDATION_ERROR_MODULE),
                                    ex.ToString());

                BlockButton(false);
            }
        }

        /// <summary>
        /// Runs on a worker thread, so all progress bar and message box access is marshalled
        /// through the dispatcher.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Fixing the culture to en-US makes number and date formatting on this thread
            // independent of the user's regional settings.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

            try
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    Function.SetPercentPrgBar(prgBarGenerate, 80, 2);
                }));

                // Event filters follow the GetAllEvent_* convention: "" for all, "-1" for
                // restricted with nothing chosen, and otherwise comma-joined keys. Sort and
                // direction come from the copies taken at click time.
                DataTable dtEvent = Function.Report_GetEventLog(
                                                                _str_StartDate,
                                                                _str_EndDate,
                                                                DoorSel.GetDoor(),
                                                                GetAllEvent_Controller(),
                                                                GetAllEvent_Stand(),
                                                                UserSel.GetUser(),
                                                                SystemSettings.UserRoleDepartment,
                                                                SystemSettings.UserRoleDoorGroup,
                                                                SystemSettings.LanguageCode,
                                                                _iSortBy,
                                                                _iDirection.ToString(), true);

                // With no rows, the progress row is hidden and a message is shown, but the empty
                // table is still returned below. The completion handler therefore builds a report
                // with HasData set to false.
                if (!(dtEvent.Rows.Count > 0))
                {
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    }));

                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound,
                                                    SystemSettings.SoftwareName,
                                                    MessageBoxButton.OK,
                                                    MessageBoxImage.Information);
                    }));

                    _bHasData = false;
                }

                if (dtEvent != null)
                {
                    e.Result = dtEvent;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and logged on the UI thread.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound,
                                                SystemSettings.SoftwareName,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog(clsLanguage.Msg_Error,
                                        clsFuncs.GetCaptionColon(LanguageCaption.CAPTION_VALIDATION_ERROR_MODULE),
                                        clsFuncs.GetCaptionColon(LanguageCaption.CAPTION_VALIDATION_ERROR_MODULE),
                                        ex.ToString());

                }));

                // Setting Cancel makes the completion handler see Cancelled; reading Result would
                // then throw, which is why that handler returns early.
                e.Cancel = true;
            }
        }        

        /// <summary>
        /// Runs back on the UI thread. A cancelled run only unlocks the buttons.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled)
                {
                    BlockButton(false);
                    return;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                DataTable dtEvent = (DataTable)e.Result;

                // The report layout defaults to left-to-right and is switched to right-to-left for
                // right-to-left languages.
                DevExpress.XtraReports.UI.RightToLeft l = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout ll = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                if (clsFuncs.IsRightToLeftLanguage())
                {
                    l = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    ll = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                // The report model gets the display dates, group type, direction and data flag.
                // Sorting itself was done by the query through _iSortBy.
                AppLib.Data.reports.rEventLog rpt = new AppLib.Data.reports.rEventLog(new AppLib.model.Report()
                {
                    iGroupType   = _iGroupType,
                    sStartDate   = _sampleDateStart,
                    sEndDate     = _sampleDateEnd,
                    sLanguageCode = SystemSettings.LanguageCode,
                    sUserName    = SystemSettings.SystemUserName,
                    iDirection   = _iDirection,                    
                    HasData      = _bHasData
                });

                rpt.DataSource = dtEvent;
                // Binds the report to the "tblEventLog" table inside the returned data.
                rpt.DataMember = "tblEventLog";
                rpt.RightToLeft = l;
                rpt.RightToLeftLayout = ll;

                // The viewer receives the report before CreateDocument(true) builds its pages in
                // the background, so pages can appear while they are being generated.
                pnl.LoadUI(rpt, "");

                rpt.CreateDocument(true);

                // Settings are saved only after the report was built without an exception, so a
                // failed run keeps the previous saved filters.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound,
                                            SystemSettings.SoftwareName,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(clsLanguage.Msg_Error,
                                       clsFuncs.GetCaptionColon(LanguageCaption.CAPTION_VALIDATION_ERROR_MODULE),
                                       clsFuncs.GetCaptionColon(LanguageCaption.CAPTION_VALIDATION_ERROR_MODULE),
                                       ex.ToString());

            }

            // Runs after both success and caught failure: hides the progress row and unlocks the
            // buttons.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            BlockButton(false);
        }

        /// <summary>
        /// Fills the first row of the scheduler template with the current filters and opens the
        /// report options dialog. The encodings differ from SaveSettings: the event and door
        /// columns use "" for all, and users are written as "DeptID= &lt;UserID&gt;" entries.
        /// </summary>
        private void Btn_GenerateReportAddSchedule_Click(object sender, RoutedEventArgs e)
        {
            string departmentName = string.Empty;
            string doorLocationName = string.Empty;
            string userName = string.Empty;
            string userAccessLevel = string.Empty;
            // The wait cursor stays until the template row is filled; it is reset before the
            // dialog opens so the dialog is not shown with a busy cursor.
            this.Cursor = Cursors.Wait;
            try
            {
                DataTable data = Function.GetAddReportScheduler();
                data.Rows[0]["ReportGenerator"] = "AccessControlEvent";

                // Both columns are blank only when both kinds are set to all; otherwise both
                // dictionaries' key lists are written.
                if (_bAllEvent_Ingressus && _bAllEvent_Stand)
                {
                    data.Rows[0]["Event_Ingressus"] = "";
                    data.Rows[0]["Event_DI_Board"] = "";
                }
                else
                {
                    // Controller
                    foreach (KeyValuePair<string, string> entry in _dIngressus)
                    {
                        string key = entry.Key;
                        string keySaved = key;
                        departmentName += keySaved + ",";
                    }

                    departmentName = clsCommon.RemoveLastChar(departmentName, 1);

                    // DI Board
                    foreach (KeyValuePair<string, string> entry in _dStandAlone)
                    {
                        string key = entry.Key;
                        string keySaved = key;
                        doorLocationName += keySaved + ",";
                    }

                    doorLocationName = clsCommon.RemoveLastChar(doorLocationName, 1);

                    // An empty key list becomes "-1", matching the query's meaning of restricted
                    // with nothing chosen.
                    if (departmentName == "")
                    {
                        departmentName = "-1";
                    }
                    if (doorLocationName == "")
                    {
                        doorLocationName = "-1";
                    }

                    data.Rows[0]["Event_Ingressus"] = departmentName;
                    data.Rows[0]["Event_DI_Board"] = doorLocationName;
                }

                if (DoorSel.bAllDoor)
                {
                    data.Rows[0]["Door"] = "";
                }
                else
                {
                    foreach (DataRow row in DoorSel.dtDoor.Rows)
                    {
                        string iControllerID = row["ControllerID"].ToString();
                        string iControllerChannel = row["ControllerChannel"].ToString();
                        string IntercomID = row["IntercomID"].ToString();

                        // Each ControllerID already carries its comma, so the trailing one is
                        // trimmed afterwards. For example, 3 and 8 give "3,8".
                        string tagTwo = @"" + iControllerID + @",";

                        userName += tagTwo;
                    }
                    userName = clsCommon.RemoveLastChar(userName, 1);
                    data.Rows[0]["Door"] = userName;
                }

                if (UserSel.bAllUser)
                {
                    data.Rows[0]["UserName"] = "";
                }
                else
                {
                    foreach (DataRow row in UserSel.dtUser.Rows)
                    {
                        string tagOne = row["UserID"].ToString();
                        string tagTwo = row["UserKeyID"].ToString();
                        string tagThree = row["WiegandNumber"].ToString();

                        // For example, users 12 and 40 give "DeptID= 12,DeptID= 40".
                        string dept = @"DeptID= " + tagOne + @"";

                        userAccessLevel += dept + ",";
                    }
                    userAccessLevel = clsCommon.RemoveLastChar(userAccessLevel, 1);
                    data.Rows[0]["UserName"] = userAccessLevel;
                }

                // Combo indices are stored as strings; the group-by index goes into the
                // DateGroupBy column.
                data.Rows[0]["OrderBy"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                data.Rows[0]["DateGroupBy"] = cboGroupBy.SelectedIndex.ToString();
                data.Rows[0]["Direction"] = SortOrderSel.cboDirection.SelectedIndex.ToString();

                wReportOptions w = new wReportOptions();
                w.LoadAddFromReport(data);
                w.LoadUI("");

                this.Cursor = Cursors.Arrow;

                if (w.ShowDialog() == true)
                {
                    // The confirmation is shown only when the dialog both returns true and reports
                    // that data should be reloaded.
                    if (w.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Report has been successfully added to the scheduler."),
                                                     MessageBoxImage.Information);
                    }
                }
            }
            catch { }
        }

        #region "Custom Function Event"
        /// <summary>
        /// Returns "" when all controller events are included, "-1" when restricted with no keys or
        /// when an exception occurs, and otherwise comma-joined keys. For example, keys "3" and "9"
        /// give "3,9".
        /// </summary>
        protected string GetAllEvent_Controller()
        {
            try
            {
                if (_bAllEvent_Ingressus)
                {
                    return "";
                }
                else
                {
                    if (_dIngressus.Count == 0) return "-1";

                    string allCon = string.Empty;

                    foreach (KeyValuePair<string, string> entry in _dIngressus)
                    {
                        allCon += entry.Key + ",";
                    }

                    return clsCommon.RemoveLastChar(allCon, 1);
                }
            }
            catch { }
            return "-1";
        }

        /// <summary>
        /// Same three outcomes as GetAllEvent_Controller, applied to the standalone dictionary and
        /// flag.
        /// </summary>
        protected string GetAllEvent_Stand()
        {
            try
            {
                if (_bAllEvent_Stand)
                {
                    return "";
                }
                else
                {
                    if (_dStandAlone.Count == 0) return "-1";

                    string allCon = string.Empty;

                    foreach (KeyValuePair<string, string> entry in _dStandAlone)
                    {
                        allCon += entry.Key + ",";
                    }

                    return clsCommon.RemoveLastChar(allCon, 1);
                }
            }
            catch { }
            return "-1";
        }

        /// <summary>
        /// Sets or clears the global IsGenerateReport flag, switches the parent window's cursor,
        /// and disables or enables both action buttons together. It is called from the UI thread on
        /// start, on completion and on start failure.
        /// </summary>
        private void BlockButton(bool isProcessing)
        {
            Window parentWindow = Window.GetWindow(this);

            if (isProcessing)
            {
                SystemSettings.IsGenerateReport = true;
                parentWindow.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                parentWindow.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
        #endregion
        #endregion

    }
}

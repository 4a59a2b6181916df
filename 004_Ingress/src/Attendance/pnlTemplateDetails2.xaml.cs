/*
 * Edits an attendance export template in one of two modes, "Details" or "Summary", chosen by
 * sStatus. ShowPanel or ShowPanelByDoubleClick sets the template ID and mode. LoadTemplate then
 * builds the candidate column list and a parallel array of selected flags, reads the stored
 * options into the controls, and fills dtSelectedFields, the ordered columns shown in
 * gridControl3. Columns move between the available list and that grid through buttons, double
 * clicks and drag and drop, mostly only while the panel is in edit state. The button and
 * double-click paths update the flags, then RefreshAvailableColumns rebuilds the available list
 * from them. The output kind and file extension decide which format options can be edited.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlTemplateDetails2.xaml
    /// </summary>
    public partial class pnlTemplateDetails2 : UserControl
    {
        /// <summary>
        /// Candidate export columns for the current mode, in fixed order. An index from the
        /// clsFuncs GetArrayNumber helpers selects an entry here and the flag at the same position
        /// in _selectedFlags, so the order here must match those helpers. LoadDetailsColumns or
        /// LoadSummaryColumns rebuilds it on each load.
        /// </summary>
        List<DefaultColumnName> _availableColumns = new List<DefaultColumnName>();
        /// <summary>
        /// Items shown in listBoxEdit1, one for each candidate whose flag is false.
        /// RefreshAvailableColumns clears and refills this same instance, and the drop handler adds
        /// to or removes from it directly.
        /// </summary>
        public ObservableCollection<DefaultColumnName> _collection = new ObservableCollection<DefaultColumnName>();
        public ObservableCollection<DefaultColumnName> _collectionSelected = new ObservableCollection<DefaultColumnName>();
        /// <summary>
        /// Rows shown in gridControl3, one per chosen column in export order, with columns No,
        /// Header (shown caption), ActualHeader (key) and Size. Several handlers replace this
        /// reference with a rebuilt table, so a caller must read the field after an edit rather
        /// than keep an earlier reference.
        /// </summary>
        public DataTable dtSelectedFields = new DataTable();
        /// <summary>
        /// Set by a left press over a list item while editing. The next mouse move with the button
        /// still down starts the drag and clears it.
        /// </summary>
        bool _isDragStarted = false;
        /// <summary>
        /// Language code in effect when the captions and combo lists were last filled. LoadTemplate
        /// compares it with SystemSettings.LanguageCode and refills them only when the two differ.
        /// </summary>
        string _languageCode = string.Empty;
        /// <summary>
        /// True while the panel is in edit state, and most handlers return at once when it is
        /// false. EnabledController sets it together with SystemSettings.IsEditState.
        /// </summary>
        bool _isEditing = false;
        bool _isExportPathEmpty = false;
        /// <summary>
        /// One flag per candidate column, true while that column has a row in dtSelectedFields. It
        /// is allocated on each load with a length that depends on the mode, and SetColumnSelected
        /// ignores indexes at or past its end.
        /// </summary>
        bool[] _selectedFlags;

        /// <summary>
        /// Holds "Details" or "Summary". In every handler it selects the column set, the option
        /// loader, and the size and index helpers.
        /// </summary>
        public string sStatus = string.Empty;
        /// <summary>
        /// Built in LoadTemplate as TargetID, a pipe, TargetType and a trailing pipe. For example,
        /// TargetID 7 and TargetType 2 give "7|2|".
        /// </summary>
        public string sTargetID = string.Empty;
        public int lstrTemplateID = 0;
        /// <summary>
        /// Template name as loaded from the database. It is kept apart from txtName, which the user
        /// may edit.
        /// </summary>
        public string oldname = string.Empty;
        public ExportAttnOptions objExportOptions = new ExportAttnOptions();
        public winSelectOdbc winodbc;
        /// <summary>
        /// Guards rdOutput_Checked. Checked events raised while InitializeComponent applies the
        /// XAML values arrive while this is still true and are ignored; the constructor clears it
        /// afterwards.
        /// </summary>
        bool _isInitializing = true;

        public pnlTemplateDetails2()
        {
            InitializeComponent();
            _isInitializing = false;
        }

        /// <summary>
        /// Gets the template ID from winTemplate's current selection: the first element of the
        /// object array stored in the selected item's Tag, converted with clsCommon.ToInt.
        /// </summary>
        public void ShowPanel(string status)
        {
            lstrTemplateID = clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);
            sStatus = status;
            
            LoadTemplate();
        }

        /// <summary>
        /// Same as ShowPanel, except that the caller supplies the template ID directly.
        /// </summary>
        public void ShowPanelByDoubleClick(int idTemplate, string status)
        {
            lstrTemplateID = idTemplate;
            sStatus = status;

            LoadTemplate();
        }

        /// <summary>
        /// Rebuilds all panel state for lstrTemplateID and sStatus. Order matters here. The
        /// selected-field table is recreated first, because the option loaders append to it.
        /// Captions and combo items are filled before the loaders set combo EditValues. The
        /// candidate list and flag array are built before the loaders index into them.
        /// </summary>
        void LoadTemplate()
        {
            string strEmpID = string.Empty;
            dtSelectedFields = new DataTable();
            dtSelectedFields.Columns.Add("No", typeof(int));
            dtSelectedFields.Columns.Add("Header", typeof(string));
            dtSelectedFields.Columns.Add("ActualHeader", typeof(string));
            dtSelectedFields.Columns.Add("Size", typeof(int));
            // Captions and combo items are refilled only when the language has changed since the
            // last load. The combos must hold their items before LoadDetailsOptions or
            // LoadSummaryOptions sets their EditValue.
            if (_languageCode != SystemSettings.LanguageCode)
            {
                ApplyLanguage();
                LoadComboLists();
                _languageCode = SystemSettings.LanguageCode;
            }

            _collection = new ObservableCollection<DefaultColumnName>();
            _collectionSelected = new ObservableCollection<DefaultColumnName>();

            _availableColumns = new List<DefaultColumnName>();

            this.listBoxEdit1.AllowDrop = true;
            // The handler is removed before it is added again because LoadTemplate runs on every
            // show; otherwise each load would add another subscription and one click would call it
            // several times. Passing true as the last argument makes it run even after the list
            // box has marked the mouse-down as handled.
            this.listBoxEdit1.RemoveHandler(UIElement.MouseLeftButtonDownEvent,
                new MouseButtonEventHandler(listBoxEdit1_MouseLeftButtonDown));
            this.listBoxEdit1.AddHandler(UIElement.MouseLeftButtonDownEvent,
                new MouseButtonEventHandler(listBoxEdit1_MouseLeftButtonDown), true);
            // The same remove-then-add pattern keeps one subscription per drag event across
            // repeated loads.
            this.listBoxEdit1.PreviewMouseMove -= listBoxEdit1_PreviewMouseMove;
            this.listBoxEdit1.PreviewMouseMove += listBoxEdit1_PreviewMouseMove;
            this.listBoxEdit1.DragOver -= listBoxEdit1_DragOver;
            this.listBoxEdit1.DragOver += listBoxEdit1_DragOver;
            this.listBoxEdit1.Drop -= listBoxEdit1_Drop;
            this.listBoxEdit1.Drop += listBoxEdit1_Drop;

            switch (sStatus)
            {
                case "Details":
                    strEmpID = "Details";
                    // The length 33 matches the number of entries LoadDetailsColumns adds, so
                    // every Details candidate has a flag.
                    _selectedFlags = new bool[33];
                    LoadDetailsColumns();
                    LoadDetailsOptions();
                    this.tabOccurrence.Visibility = Visibility.Hidden;

                    // Option rows are shown or hidden through grid row heights: 35 shows a row and
                    // 0 collapses it. Details shows the group-by, date format, job costing and
                    // terminal ID rows and collapses the leave-hour row.
                    this.rdfGroupBy.Height = new GridLength(35);
                    this.rdfDateFormat.Height = new GridLength(35);
                    this.rdfJobCosting.Height = new GridLength(35);
                    this.rdfTerIDBefore.Height = new GridLength(35);
                    this.rdfTerIDAfter.Height = new GridLength(35);
                    this.rdfTerIDSplit.Height = new GridLength(35);
                    this.rdfLeaveHour.Height = new GridLength(0);
                    this.chkHourFormat.Visibility = Visibility.Visible;
                    break;
                case "Summary":
                    strEmpID = "Summary";
                    // The Summary flag array is 53 long plus the count returned by
                    // clsSQL.LeaveType_GetTotalCount. LoadSummaryColumns adds its 53 fixed columns
                    // before the per-leave-type columns, so the leave columns start at index 53.
                    int totalCount = 53 + clsSQL.LeaveType_GetTotalCount();
                    _selectedFlags = new bool[totalCount];
                    LoadSummaryColumns();
                    LoadSummaryOptions();
                    this.tabOccurrence.Visibility = Visibility.Hidden;

                    // Summary collapses every Details-only row, including the terminal ID length
                    // row, and shows only the leave-hour row.
                    this.rdfGroupBy.Height = new GridLength(0);
                    this.rdfDateFormat.Height = new GridLength(0);
                    this.rdfJobCosting.Height = new GridLength(0);
                    this.rdfTerIDBefore.Height = new GridLength(0);
                    this.rdfTerIDAfter.Height = new GridLength(0);
                    this.rdfTerIDSplit.Height = new GridLength(0);
                    this.rdfTerminalIDLength.Height = new GridLength(0);

                    this.rdfLeaveHour.Height = new GridLength(35);

					this.chkHourFormat.Visibility = Visibility.Hidden;
					break;
            }

            // Loads the template header, passing the mode name in strEmpID. If several rows come
            // back the last one wins; if none come back, the name, date and target fields keep
            // their previous values.
            using (DataTable dt = clsSQL.ExportAttn_Template_Get(lstrTemplateID.ToString(), strEmpID))
            {
                foreach (DataRow row in dt.Rows)
                {
                    this.txtName.Text = row["Name"].ToString();
                    oldname = row["Name"].ToString();
                    // clsFuncs.Process_DateTime combines the update time and the update user into
                    // one display string.
                    this.txtLastUpdate.Text = clsFuncs.Process_DateTime(clsCommon.ToDateTime(row["UpdateDate"].ToString()), row["UpdateUser"].ToString(), true, true);
                    sTargetID = row["TargetID"].ToString() + "|" + row["TargetType"].ToString() + "|";
                }
            }

           
            // Restores the tab the user last viewed. tabControl1_SelectionChanged writes the index
            // back into winTemplate.mySelectedTabIndex, so the choice carries over from one
            // template to the next.
            this.tabControl1.SelectedIndex = winTemplate.mySelectedTabIndex;
        }

        /// <summary>
        /// Localises all static captions through clsFuncs.PopulateMultilangual. LoadTemplate calls
        /// it only when the language changes.
        /// </summary>
        void ApplyLanguage()
        {
            this.groupBox.Header = clsFuncs.PopulateMultilangual("Template");

            // Five spaces pad each side of the group box captions.
            this.groupBox1.Header = "     " + clsFuncs.PopulateMultilangual("Fields Available") + "     ";
            this.groupBox2.Header = "     " + clsFuncs.PopulateMultilangual("Fields Selected") + "     ";

            this.tabFields.Header = clsFuncs.PopulateMultilangual("Fields").ToTitleCase();
            this.tabFormat.Header = clsFuncs.PopulateMultilangual("Format").ToTitleCase();
            this.tabOptions.Header = clsFuncs.PopulateMultilangual("Options").ToTitleCase();
            this.tabOccurrence.Header = clsFuncs.PopulateMultilangual("Occurrence").ToTitleCase();

            this.grcNo3.Header = clsFuncs.PopulateMultilangual("No");
            this.grcField.Header = clsFuncs.PopulateMultilangual("Field");
            this.grcSize.Header = clsFuncs.PopulateMultilangual("Size");

            this.lblName.Text = clsFuncs.PopulateMultilangual("Name");
            this.lblLastUpdate.Text = clsFuncs.PopulateMultilangual("LastUpdate");
            this.btnPath.Content = clsFuncs.PopulateMultilangual("Browse...");

            this.tblSeparated.Text = clsFuncs.PopulateMultilangual("Separated By");
            this.tblHourFormat.Text = clsFuncs.PopulateMultilangual("Hour Format");
            this.tblDateFormat.Text = clsFuncs.PopulateMultilangual("Date Format");
            this.tblDelimited.Text = clsFuncs.PopulateMultilangual("Delimited ? (when export to .txt file)");
            this.tblHundredth.Text = clsFuncs.PopulateMultilangual("Hide value ':00'");
            this.tblAppend.Text = clsFuncs.PopulateMultilangual("Append data to existing file");
            this.tblHeader.Text = clsFuncs.PopulateMultilangual("Column headers");
            this.tblJobCosting.Text = clsFuncs.PopulateMultilangual("Job Costing (Alternate ID)");
            this.tblTerIDBefore.Text = clsFuncs.PopulateMultilangual("Show Terminal ID in Second Cycle In");
            this.tblTerIDAfter.Text = clsFuncs.PopulateMultilangual("Show Terminal ID in Second Cycle Out");
            this.tblTerIDSplit.Text = clsFuncs.PopulateMultilangual("Split Terminal ID into 2 colomns");
            this.tblLeaveHour.Text = clsFuncs.PopulateMultilangual("Export Leave Hour (When no leave code)");
            this.tblTerminalIDLength.Text = clsFuncs.PopulateMultilangual("Type the length of Terminal ID");
            this.tblGroupBy.Text = clsFuncs.PopulateMultilangual("Group Column By");

            // The hint text depends on the system hour format. The "separator" placeholder becomes
            // "." for decimal or ":" for standard, and the bracketed example is replaced by
            // another one. LoadDetailsOptions and cboHourFormat_EditValueChanged later overwrite
            // this text to match the hour format chosen in the combo.
            if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in decimal format ? (ex: 8:30 = 8.5)").Replace("separator", ".").Replace("(ex: 8:30 = 8.5)", "(ex: 8:30 = 0:30)");
            else
                this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in standard format ? (ex: 8.5 = 8:30)").Replace("separator", ":").Replace("(ex: 8.5 = 8:30)", "(ex: 8.5 = 0:510)");

            this.rdTextFile.Content = clsFuncs.PopulateMultilangual("Text File") + "   " + clsFuncs.PopulateMultilangual("(.txt)");
            this.rdOdbc.Content = "   " + clsFuncs.PopulateMultilangual("MS Office Access Database File (.mdb)");
            this.btnPathOdbc.Content = clsFuncs.PopulateMultilangual("Browse...");

            this.grcNo.Header = clsFuncs.PopulateMultilangual("No");
            this.grcCode.Header = clsFuncs.PopulateMultilangual("Column Code");
            this.grcDescription.Header = clsFuncs.PopulateMultilangual("Column Description");
            this.grcRule.Header = clsFuncs.PopulateMultilangual("Rule");

            this.btnRight.ToolTip = clsFuncs.PopulateMultilangual("Add Columns");
            this.btnLeft.ToolTip = clsFuncs.PopulateMultilangual("Remove Columns");

            this.btnRightArrow.ToolTip = clsFuncs.PopulateMultilangual("Add all Columns");
            this.btnLeftArrow.ToolTip = clsFuncs.PopulateMultilangual("Clear all Columns");
        }

        /// <summary>
        /// Fills the four format combos. Each one stores ActualHeader as its value and shows
        /// Header, so EditValue reads and writes codes such as the defaults "D", "DMY" and "Day"
        /// that the option loaders assign.
        /// </summary>
        void LoadComboLists()
        {
            List<DefaultColumnName> _myList = clsFuncs.List_GetSeparated();
            this.cboSeparated.ItemsSource = _myList;
            this.cboSeparated.ValueMember = "ActualHeader";
            this.cboSeparated.DisplayMember = "Header";

            List<DefaultColumnName> _myList1 = clsFuncs.List_GetHourFormat();
            this.cboHourFormat.ItemsSource = _myList1;
            this.cboHourFormat.ValueMember = "ActualHeader";
            this.cboHourFormat.DisplayMember = "Header";

            List<DefaultColumnName> _myList2 = Function.List_GetDateFormat();
            this.cboDateFormat.ItemsSource = _myList2;
            this.cboDateFormat.ValueMember = "ActualHeader";
            this.cboDateFormat.DisplayMember = "Header";

            List<DefaultColumnName> _myList3 = Function.List_GetGroupBy();
            this.cboGroupBy.ItemsSource = _myList3;
            this.cboGroupBy.ValueMember = "ActualHeader";
            this.cboGroupBy.DisplayMember = "Header";
        }

        /// <summary>
        /// Builds the 33 Details candidates. Header is the caption shown to the user and
        /// ActualHeader is the key stored and passed to the clsFuncs helpers. Positions must agree
        /// with clsFuncs.export_attdetails_GetArrayNumber, because its result indexes this list and
        /// _selectedFlags alike.
        /// </summary>
        void LoadDetailsColumns()
        {
            _availableColumns = new List<DefaultColumnName>();

            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Company Code"), ActualHeader = "GroupCode" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Company Name"), ActualHeader = "GroupName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Department Code"), ActualHeader = "DepartmentCode" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Department Description"), ActualHeader = "DepartmentName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Section Code"), ActualHeader = "SectionCode" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Section Description"), ActualHeader = "SectionName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Branch Code"), ActualHeader = "BranchCode" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Branch Name"), ActualHeader = "BranchName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Position Code"), ActualHeader = "PositionCode" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Position Description"), ActualHeader = "PositionName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Employee ID"), ActualHeader = "EmployeeID" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Employee Name"), ActualHeader = "EmployeeName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Ins"), ActualHeader = "ScheduleIn" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Outs"), ActualHeader = "ScheduleOut" });
            // The six content columns take their captions from MainWindow rather than from
            // PopulateMultilangual.
            _availableColumns.Add(new DefaultColumnName() { Header = MainWindow.gContentInName, ActualHeader = "ContentIn" });
            _availableColumns.Add(new DefaultColumnName() { Header = MainWindow.gContentBreakName, ActualHeader = "ContentBreak" });
            _availableColumns.Add(new DefaultColumnName() { Header = MainWindow.gContentResumeName, ActualHeader = "ContentResume" });
            _availableColumns.Add(new DefaultColumnName() { Header = MainWindow.gContentOutName, ActualHeader = "ContentOut" });
            _availableColumns.Add(new DefaultColumnName() { Header = MainWindow.gContentOTName, ActualHeader = "ContentOT" });
            _availableColumns.Add(new DefaultColumnName() { Header = MainWindow.gContentDoneName, ActualHeader = "ContentDone" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Job Costing"), ActualHeader = "JobCostingID" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Terminal In ID"), ActualHeader = "TerminalInID" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Terminal Out ID"), ActualHeader = "TerminalOutID" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Terminal ID"), ActualHeader = "TerminalID" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Terminal In"), ActualHeader = "TerminalIn" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Terminal Out"), ActualHeader = "TerminalOut" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Normal Day"), ActualHeader = "NormalDay" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Holiday"), ActualHeader = "Holiday" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("IsMissPunch"), ActualHeader = "IsMissPunch" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("IsMissPunchIn"), ActualHeader = "IsMissPunchIn" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("IsMissPunchOut"), ActualHeader = "IsMissPunchOut" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Manual In"), ActualHeader = "ManualIn" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Manual Out"), ActualHeader = "ManualOut" });
        }

        /// <summary>
        /// Builds the Summary candidates in three parts: 53 fixed columns, then one column per
        /// leave type read from the database, then 16 more fixed columns with untranslated
        /// captions. Positions must agree with clsFuncs.export_attsummary_GetArrayNumber.
        /// </summary>
        void LoadSummaryColumns()
        {
            _availableColumns = new List<DefaultColumnName>();

            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Company Code"), ActualHeader = "GroupCode" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Company Name"), ActualHeader = "GroupName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Department Code"), ActualHeader = "DepartmentCode" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Department Description"), ActualHeader = "DepartmentName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Section Code"), ActualHeader = "SectionCode" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Section Description"), ActualHeader = "SectionName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Branch Code"), ActualHeader = "BranchCode" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Branch Name"), ActualHeader = "BranchName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Position Code"), ActualHeader = "PositionCode" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Position Description"), ActualHeader = "PositionName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Employee ID"), ActualHeader = "EmployeeID" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Employee Name"), ActualHeader = "EmployeeName" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Ins"), ActualHeader = "TotalScheduleIn" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Outs"), ActualHeader = "TotalScheduleOut" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Payable Hour"), ActualHeader = "TotalPayableHour" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Leave Hour"), ActualHeader = "TotalLeaveHour" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Allowance Hour"), ActualHeader = "TotalAllowanceHour" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Excessive Hour"), ActualHeader = "TotalExcessiveHour" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total OT Hour"), ActualHeader = "TotalOTHour" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Manual OT Hour"), ActualHeader = "TotalManualOverHour" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Paid Hour"), ActualHeader = "TotalPaidHour" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Break Hour"), ActualHeader = "TotalBreakHour" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Absent Day"), ActualHeader = "TotalAbsentDay" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Present Day"), ActualHeader = "TotalPresentDay" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Present Day(PD)"), ActualHeader = "TotalPresentPD" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Present Day(NY)"), ActualHeader = "TotalPresentNY" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Weekend Day(DD)"), ActualHeader = "TotalWeekendDayDD" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Holiday Day(HD)"), ActualHeader = "TotalHolidayDayHD" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Weekend Holiday Day(WD & HD)"), ActualHeader = "TotalDDHD" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total NY Day(NY)"), ActualHeader = "TotalDayNY" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total NY Hour(NY)"), ActualHeader = "TotalHourNY" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Abnormal Day"), ActualHeader = "TotalAbnormalDay" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Leave Day"), ActualHeader = "TotalLeaveDay" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Job Costing Used"), ActualHeader = "TotalJobCostingUsed" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Miss Punch"), ActualHeader = "TotalMissPunch" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Late Hour"), ActualHeader = "TotalLate" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Under Hour"), ActualHeader = "TotalUnder" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Early Leave"), ActualHeader = "TotalEarlyLeave" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Early In"), ActualHeader = "TotalEarlyIn" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Over Hour"), ActualHeader = "TotalOver" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Not Yet Calculate"), ActualHeader = "TotalNotYetCalculate" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Transfered"), ActualHeader = "TotalTransfered" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Absent Day(UC)"), ActualHeader = "TotalAbsentDayUC" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total Not Yet Calculate(AA)"), ActualHeader = "TotalNotYetCalculateAA" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total DI"), ActualHeader = "TotalDI" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Is Rotate"), ActualHeader = "IsRotate" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total EX"), ActualHeader = "TotalEX" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total NY"), ActualHeader = "TotalNY" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total ABS"), ActualHeader = "TotalABS" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total MA"), ActualHeader = "TotalMA" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total UC"), ActualHeader = "TotalUC" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total RH"), ActualHeader = "TotalRH" });
            _availableColumns.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Total NP"), ActualHeader = "TotalNP" });

            // Leave-type columns are numbered from 1 in table order. The number goes to
            // clsFuncs.export_attsummary_GetDynamicHeader to build the ActualHeader, and the leave
            // name becomes the caption. A null or empty table adds no leave columns.
            int lcounter = 1;
            using (DataTable dt = clsSQL.LeaveType_Get())
            {
                if(dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        _availableColumns.Add(new DefaultColumnName() { Header = dr["LeaveName"].ToString(), ActualHeader = clsFuncs.export_attsummary_GetDynamicHeader(lcounter.ToString()) });
                        lcounter++;
                    }
                }
            }

            // These entries follow the leave-type columns, so each one's index moves with the
            // number of leave types. With 4 leave types, "TotalUA" sits at index 57.
            _availableColumns.Add(new DefaultColumnName() { Header = "UA", ActualHeader = "TotalUA" });
            _availableColumns.Add(new DefaultColumnName() { Header = "Total DD", ActualHeader = "TotalDD" });
            _availableColumns.Add(new DefaultColumnName() { Header = "Total PS", ActualHeader = "TotalPS" });
            _availableColumns.Add(new DefaultColumnName() { Header = "Total HD", ActualHeader = "TotalHD" });
            _availableColumns.Add(new DefaultColumnName() { Header = "Total AL(Full Day)", ActualHeader = "TotalAL" });
            _availableColumns.Add(new DefaultColumnName() { Header = "Total AL(Half Day)", ActualHeader = "TotalALHalfDay" });
            _availableColumns.Add(new DefaultColumnName() { Header = "Total PD", ActualHeader = "TotalPD" });
            _availableColumns.Add(new DefaultColumnName() { Header = "Total Normal Day", ActualHeader = "TotalNormalDay" });
            _availableColumns.Add(new DefaultColumnName() { Header = "Total LT", ActualHeader = "TotalLT" });
            _availableColumns.Add(new DefaultColumnName() { Header = "Total LA", ActualHeader = "TotalLA" });
            _availableColumns.Add(new DefaultColumnName() { Header = "IsRotate*", ActualHeader = "IsRotateCount" });
            _availableColumns.Add(new DefaultColumnName() { Header = "LT", ActualHeader = "TotalLTNumber" });
            _availableColumns.Add(new DefaultColumnName() { Header = "AL", ActualHeader = "TotalALDays" });
            _availableColumns.Add(new DefaultColumnName() { Header = "AA", ActualHeader = "TotalAADays" });
            _availableColumns.Add(new DefaultColumnName() { Header = "EN", ActualHeader = "TotalEN" });
            _availableColumns.Add(new DefaultColumnName() { Header = "Training", ActualHeader = "TotalTrng" });
        }

        /// <summary>
        /// Reads the Details options for the template into objExportOptions and pushes them into
        /// the controls. It then rebuilds dtSelectedFields and the flags from the stored field
        /// list. Any exception ends the method where it occurs, without a message, and the
        /// remaining steps are skipped.
        /// </summary>
        void LoadDetailsOptions()
        {
            int no = 1;

            try
            {
                using (DataTable dt = clsSQL.ExportAttn_Details_Get(lstrTemplateID.ToString()))
                {
                    // Only the first row is read. When no row comes back, objExportOptions keeps
                    // the values left from the previous load.
                    if (dt.Rows.Count > 0)
                    {
                        objExportOptions.SelectedFields = dt.Rows[0]["SelectedFields"].ToString();
                        objExportOptions.ExportPath = dt.Rows[0]["ExportPath"].ToString();
                        objExportOptions.Delimited = dt.Rows[0]["Delimited"].ToString();
                        objExportOptions.Hundredth = dt.Rows[0]["Hundredth"].ToString();
                        objExportOptions.Append = dt.Rows[0]["Append"].ToString();
                        objExportOptions.JobCosting = dt.Rows[0]["JobCosting"].ToString();
                        objExportOptions.TerminalID = dt.Rows[0]["TerminalID"].ToString();
                        objExportOptions.Separated = dt.Rows[0]["Separated"].ToString();
                        objExportOptions.SplitTerminalID = dt.Rows[0]["SplitTerminalID"].ToString();
                        objExportOptions.MDB = dt.Rows[0]["MDB"].ToString();

                        objExportOptions.ODBC_Username = dt.Rows[0]["ODBC_Username"].ToString();
                        objExportOptions.ODBC_Password = dt.Rows[0]["ODBC_Password"].ToString();
                        objExportOptions.ODBC_Table = dt.Rows[0]["ODBC_Table"].ToString();

                        objExportOptions.HourFormat = dt.Rows[0]["HourFormat"].ToString();
                        objExportOptions.DateFormat = dt.Rows[0]["DateFormat"].ToString();
                        objExportOptions.TerminalIDLength = dt.Rows[0]["TerminalIDLength"].ToString();
                        objExportOptions.ColumnHeader = dt.Rows[0]["ColumnHeader"].ToString();
                        objExportOptions.HourLength = dt.Rows[0]["HourLength"].ToString();
                        objExportOptions.GroupBy = dt.Rows[0]["GroupBy"].ToString();
                    }
                }

                // MDB "True" selects the text-file radio and puts the path in txtPath. Any other
                // value selects the ODBC radio and puts the path in txtPathOdbc.
                if (objExportOptions.MDB.Equals("True"))
                {
                    txtPath.Text = objExportOptions.ExportPath;
                    txtPathOdbc.Text = "";
                    rdTextFile.IsChecked = true;
                }
                else
                {
                    txtPathOdbc.Text = objExportOptions.ExportPath;
                    txtPath.Text = "";
                    rdOdbc.IsChecked = true;
                }

                // These checkboxes are checked for any stored value other than exactly "False".
                chkDelimited.IsChecked = (objExportOptions.Delimited == "False" ? false : true);
                chkHundredth.IsChecked = (objExportOptions.Hundredth == "False" ? false : true);
                chkAppend.IsChecked = (objExportOptions.Append == "False" ? false : true);

                chkHeader.IsChecked = (objExportOptions.ColumnHeader == "False" ? false : true);
                chkJobCosting.IsChecked = (objExportOptions.JobCosting == "False" ? false : true);
                // TerminalID is compared with "Before" and "After". Each checkbox is checked only
                // for its exact word, so at most one of them ends up checked.
                chkTerIDBefore.IsChecked = (objExportOptions.TerminalID == "Before" ? true : false);
                chkTerIDAfter.IsChecked = (objExportOptions.TerminalID == "After" ? true : false);
                cboSeparated.EditValue = objExportOptions.Separated;
                // Unlike the flags above, SplitTerminalID must be exactly "True" to check the box.
                chkTerIDSplit.IsChecked = (objExportOptions.SplitTerminalID != "True" ? false : true);
                // A missing hour format falls back to "D", a missing date format to "DMY" and,
                // below, a missing group-by to "Day".
                cboHourFormat.EditValue = (string.IsNullOrEmpty(objExportOptions.HourFormat) == true ? "D" : objExportOptions.HourFormat);
                cboDateFormat.EditValue = (string.IsNullOrEmpty(objExportOptions.DateFormat) == true ? "DMY" : objExportOptions.DateFormat);
                txtTerminalLength.Text = objExportOptions.TerminalIDLength;
                // HourLength "1" checks the hour-format box; any other value clears it.
                chkHourFormat.IsChecked = (objExportOptions.HourLength == "1" ? true : false);
                cboGroupBy.EditValue = (string.IsNullOrEmpty(objExportOptions.GroupBy) == true ? "Day" : objExportOptions.GroupBy);

                // The hint is set here directly because cboHourFormat_EditValueChanged returns
                // early when not editing, and the panel is normally not in edit state during a
                // load. The three cases follow the item position in cboHourFormat, as filled from
                // clsFuncs.List_GetHourFormat.
                switch (cboHourFormat.SelectedIndex)
                {
                    case 0:
                        if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in decimal format ? (ex: 8:30 = 8.5)").Replace("separator", ".").Replace("(ex: 8:30 = 8.5)", "(ex: 8:30 = 0:30)");
                        else
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in standard format ? (ex: 8.5 = 8:30)").Replace("separator", ":").Replace("(ex: 8.5 = 8:30)", "(ex: 8.5 = 0:510)");
                        break;
                    case 1:
                        if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in decimal format ? (ex: 8.5 = 8:30)").Replace("separator", ".").Replace("(ex: 8.5 = 8:30)", "(ex: 8.5 = 8:30)");
                        else
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in standard format ? (ex: 8:30 = 8.5)").Replace("separator", ":").Replace("(ex: 8:30 = 8.5)", "(ex: 8:30 = 0:510)");
                        break;
                    case 2:
                        if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in decimal format ? (ex: 510 = 8:30)").Replace("separator", ".").Replace("(ex: 510 = 8:30)", "(ex: 510 = 8:30)");
                        else
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in standard format ? (ex: 8:30 = 510)").Replace("separator", ":").Replace("(ex: 8:30 = 510)", "(ex: 8:30 = 510)");
                        break;
                }

                // The terminal ID length row is visible only when the split option is stored as
                // "True".
                if (objExportOptions.SplitTerminalID == "True")
                {
                    this.rdfTerminalIDLength.Height = new GridLength(35);
                }
                else
                {
                    this.rdfTerminalIDLength.Height = new GridLength(0);
                }

                // SelectedFields is a comma list of "code:size" entries, and the size part is
                // optional. For "3:12,7", the first entry gives index
                // export_attdetails_GetArrayNumber("3") with size 12; the second takes its size
                // from export_attdetails_GetSize("7"). Each entry sets its flag and appends a grid
                // row, numbered from 1 in stored order. No check for repeats is made here.
                if (!string.IsNullOrEmpty(objExportOptions.SelectedFields))
                {
                    string[] lstrSelectedFields = objExportOptions.SelectedFields.Split(',');
                    foreach (string item in lstrSelectedFields)
                    {
                        string[] lstrTemp = item.Split(':');
                        int idx = clsFuncs.export_attdetails_GetArrayNumber(lstrTemp[0]);

                        SetColumnSelected(idx, true);

                        DataRow rowData = dtSelectedFields.NewRow();
                        rowData["No"] = no;
                        // idx must be a valid position in _availableColumns. An out-of-range value
                        // throws, and the surrounding catch then ends the load.
                        rowData["Header"] = _availableColumns[idx].Header;
                        rowData["ActualHeader"] = _availableColumns[idx].ActualHeader;
                        rowData["Size"] = (lstrTemp.Length > 1 ? clsCommon.ToInt(lstrTemp[1]) : clsFuncs.export_attdetails_GetSize(lstrTemp[0]));
                        dtSelectedFields.Rows.Add(rowData);

                        no++;
                    }
                }

                // Clearing ItemsSource first makes the grid rebind even when it receives the same
                // table instance again.
                this.gridControl3.ItemsSource = null;
                this.gridControl3.ItemsSource = dtSelectedFields;

                // This call must come after the flag updates, so the available list leaves out
                // every column just placed in the grid.
                RefreshAvailableColumns();

                // Selecting the first available item lets btnRight_Click act at once without a
                // click in the list.
                if (_collection.Count > 0) this.listBoxEdit1.SelectedIndex = 0;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Summary counterpart of LoadDetailsOptions. It reads fewer options, skips stored codes
        /// whose leave type is no longer present, avoids duplicate grid rows, and finally loads the
        /// occurrence rules. As in the Details loader, an exception stops the remaining steps
        /// silently.
        /// </summary>
        void LoadSummaryOptions()
        {
            int no = 1;

            try
            {
                using (DataTable dt = clsSQL.ExportAttn_Summary_Get(lstrTemplateID.ToString()))
                {
                    if (dt.Rows.Count > 0)
                    {
                        objExportOptions.SelectedFields = dt.Rows[0]["SelectedFields"].ToString();
                        objExportOptions.ExportPath = dt.Rows[0]["ExportPath"].ToString();
                        objExportOptions.Delimited = dt.Rows[0]["Delimited"].ToString();
                        objExportOptions.Hundredth = dt.Rows[0]["Hundredth"].ToString();
                        objExportOptions.Append = dt.Rows[0]["Append"].ToString();
                        objExportOptions.Separated = dt.Rows[0]["Separated"].ToString();
                        objExportOptions.LeaveHour = dt.Rows[0]["LeaveHour"].ToString();
                        objExportOptions.MDB = dt.Rows[0]["MDB"].ToString();
                        objExportOptions.ODBC_Username = dt.Rows[0]["ODBC_Username"].ToString();
                        objExportOptions.ODBC_Password = dt.Rows[0]["ODBC_Password"].ToString();
                        objExportOptions.ODBC_Table = dt.Rows[0]["ODBC_Table"].ToString();
                        objExportOptions.HourFormat = dt.Rows[0]["HourFormat"].ToString();
                        objExportOptions.Occurrence = dt.Rows[0]["Occurrence"].ToString();
                        objExportOptions.ColumnHeader = dt.Rows[0]["ColumnHeader"].ToString();
                    }
                }

                // _isExportPathEmpty records that the stored path was empty. The MDB branch below
                // rewrites txtPath in both cases.
                if (string.IsNullOrEmpty(objExportOptions.ExportPath)) _isExportPathEmpty = true;
                else txtPath.Text = objExportOptions.ExportPath;

                // Same MDB rule as the Details loader: only "True" means text-file output.
                if (!objExportOptions.MDB.Equals("True"))
                {
                    txtPathOdbc.Text = objExportOptions.ExportPath;
                    txtPath.Text = "";
                    rdOdbc.IsChecked = true;
                }
                else
                {
                    txtPath.Text = objExportOptions.ExportPath;
                    txtPathOdbc.Text = "";
                    rdTextFile.IsChecked = true;
                }

                chkDelimited.IsChecked = (objExportOptions.Delimited == "False" ? false : true);
                chkHundredth.IsChecked = (objExportOptions.Hundredth == "False" ? false : true);
                chkAppend.IsChecked = (objExportOptions.Append == "False" ? false : true);
                chkHeader.IsChecked = (objExportOptions.ColumnHeader == "False" ? false : true);
                cboSeparated.EditValue = objExportOptions.Separated;
                // The leave-hour box follows the same rule: checked for anything except "False".
                chkLeaveHour.IsChecked = (objExportOptions.LeaveHour == "False" ? false : true);
                cboHourFormat.EditValue = (string.IsNullOrEmpty(objExportOptions.HourFormat) == true ? "D" : objExportOptions.HourFormat);

                if (!string.IsNullOrEmpty(objExportOptions.SelectedFields))
                {
                    // Leave types are fetched once for the whole loop. The finally block disposes
                    // the table even when parsing throws.
                    DataTable dtLeaveType = clsSQL.LeaveType_Get();

                    try
                    {
                        string[] lstrSelectedFields = objExportOptions.SelectedFields.Split(',');
                        foreach (string item in lstrSelectedFields)
                        {
                            string[] lstrTemp = item.Split(':');
                            int idx = clsFuncs.export_attsummary_GetArrayNumber(lstrTemp[0]);

                            // Codes 32 to 51 map to leave slots 1 to 20 by subtracting 31, and
                            // codes 60 to 69 map to slots 1 to 10 by subtracting 59. Such a code
                            // is kept only when the leave table has at least that many rows: code
                            // "35" gives slot 4 and needs four or more leave types. Codes outside
                            // both ranges are always kept.
                            if (clsCommon.ToInt(lstrTemp[0]) > 31 && clsCommon.ToInt(lstrTemp[0]) < 52)
                            {
                                int inInt = clsCommon.ToInt(lstrTemp[0]) - 31;
                                if (dtLeaveType.Rows.Count >= inInt)
                                {
                                    SetColumnSelected(idx, true);

                                    // The Select filter on ActualHeader skips a column that
                                    // already has a row, so a code repeated in the stored list
                                    // adds only one row. The counter no advances only when a row
                                    // is added.
                                    DataRow[] result = dtSelectedFields.Select("ActualHeader = '" + _availableColumns[idx].ActualHeader + "'");
                                    if (result.Length == 0)
                                    {
                                        DataRow rowData = dtSelectedFields.NewRow();
                                        rowData["No"] = no;
                                        rowData["Header"] = _availableColumns[idx].Header;
                                        rowData["ActualHeader"] = _availableColumns[idx].ActualHeader;
                                        rowData["Size"] = (lstrTemp.Length > 1 ? clsCommon.ToInt(lstrTemp[1]) : clsFuncs.export_attsummary_GetSize(lstrTemp[0]));
                                        dtSelectedFields.Rows.Add(rowData);

                                        no++;
                                    }
                                }
                            }
                            else if (clsCommon.ToInt(lstrTemp[0]) > 59 && clsCommon.ToInt(lstrTemp[0]) < 70)
                            {
                                // Second leave range: code "62" gives slot 3 and is kept when at
                                // least three leave types exist.
                                int inInt = clsCommon.ToInt(lstrTemp[0]) - 59;
                                if (dtLeaveType.Rows.Count >= inInt)
                                {
                                    SetColumnSelected(idx, true);

                                    DataRow[] result = dtSelectedFields.Select("ActualHeader = '" + _availableColumns[idx].ActualHeader + "'");
                                    if (result.Length == 0)
                                    {
                                        DataRow rowData = dtSelectedFields.NewRow();
                                        rowData["No"] = no;
                                        rowData["Header"] = _availableColumns[idx].Header;
                                        rowData["ActualHeader"] = _availableColumns[idx].ActualHeader;
                                        rowData["Size"] = (lstrTemp.Length > 1 ? clsCommon.ToInt(lstrTemp[1]) : clsFuncs.export_attsummary_GetSize(lstrTemp[0]));
                                        dtSelectedFields.Rows.Add(rowData);
                                        no++;
                                    }
                                }
                            }
                            else
                            {
                                // Ordinary columns are flagged and added without a leave-count
                                // check, but still pass through the duplicate filter.
                                SetColumnSelected(idx, true);

                                DataRow[] result = dtSelectedFields.Select("ActualHeader = '" + _availableColumns[idx].ActualHeader + "'");
                                if (result.Length == 0)
                                {
                                    DataRow rowData = dtSelectedFields.NewRow();
                                    rowData["No"] = no;
                                    rowData["Header"] = _availableColumns[idx].Header;
                                    rowData["ActualHeader"] = _availableColumns[idx].ActualHeader;
                                    rowData["Size"] = (lstrTemp.Length > 1 ? clsCommon.ToInt(lstrTemp[1]) : clsFuncs.export_attsummary_GetSize(lstrTemp[0]));
                                    dtSelectedFields.Rows.Add(rowData);
                                    no++;
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (dtLeaveType != null) dtLeaveType.Dispose();
                    }
                           
                }

                this.gridControl3.ItemsSource = null;
                this.gridControl3.ItemsSource = dtSelectedFields;

                RefreshAvailableColumns();

                if (_collection.Count > 0) this.listBoxEdit1.SelectedIndex = 0;

                // The occurrence rules are stored as a separate string and fill gridControl1 on
                // the Occurrence tab.
                LoadOccurrence(objExportOptions.Occurrence);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Rebuilds the available list from the flags. Each index whose flag is false adds the
        /// _availableColumns entry at that index, in candidate order. The same _collection instance
        /// is cleared and refilled, then bound again with Header shown and ActualHeader as the
        /// value. Errors are written to the error log instead of propagating.
        /// </summary>
        void RefreshAvailableColumns()
        {
            int i = 0;
            try
            {
                _collection.Clear();
                switch (sStatus)
                {
                    case "Details":
                        
                        foreach (bool col in _selectedFlags)
                        {
                            // In Details mode only the first 33 flags are read.
                            if (i < 33)
                            {
                                if (!col) _collection.Add(_availableColumns[i]);
                            }
                            i++;
                        }

                        break;
                    case "Summary":
                        // In Summary mode every flag is read, so each flag index must also exist
                        // in _availableColumns.
                        foreach (bool col in _selectedFlags)
                        {
                            if (!col) _collection.Add(_availableColumns[i]);
                            i++;
                        }

                        break;
                }

                this.listBoxEdit1.ItemsSource = _collection;
                this.listBoxEdit1.DisplayMember = "Header";
                this.listBoxEdit1.ValueMember = "ActualHeader";
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTemplateDetails2", "RefreshAvailableColumns", ex.ToString());
            }
        }

        /// <summary>
        /// Parses the stored occurrence string into a temporary table, then builds the rows of
        /// gridControl1. Entries are separated by commas, and each has the form "Column:Rule|Type",
        /// with rule and type optional. "CI_Late:2|A" gives Column "CI_Late", Rule "2" and Type
        /// "A". An empty string yields one empty entry that matches no code.
        /// </summary>
        void LoadOccurrence(string value)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Type");
            dt.Columns.Add("Column");
            dt.Columns.Add("Rule");

            DataRow dr;

            DataTable dt1 = new DataTable();
            dt1.Columns.Add("No");
            dt1.Columns.Add("Code");
            dt1.Columns.Add("Description");
            dt1.Columns.Add("Value");
            dt1.Columns.Add("Rule");

            try
            {
                string[] occ = value.Split(',');
                for (int i = 0; i < occ.Length; i++)
                {
                    dr = dt.NewRow();

                    string[] type = occ[i].Split('|');
                    dr["Type"] = (type.Length > 1 ? type[1] : "");

                    string[] column = type[0].Split(':');
                    dr["Column"] = column[0];
                    dr["Rule"] = (column.Length > 1 ? column[1] : "");

                    dt.Rows.Add(dr);
                }

                // The grid gets these 18 rows in this order whatever the stored string holds.
                // Stored entries supply only the Rule for a matching code, and codes not listed
                // here are dropped.
                Function_Replace(dt1, dt, "16", "CI_Late", 0);
                Function_Replace(dt1, dt, "17", "BR_Out_Late", 1);
                Function_Replace(dt1, dt, "18", "BR_In_Under", 2);
                Function_Replace(dt1, dt, "19", "RI_Late", 3);
                Function_Replace(dt1, dt, "20", "RI_Under", 4);
                Function_Replace(dt1, dt, "21", "CO_Under", 5);
                Function_Replace(dt1, dt, "22", "CI_Early", 6);
                Function_Replace(dt1, dt, "23", "BR_Out_Early", 7);
                Function_Replace(dt1, dt, "24", "BR_In_Over", 8);
                Function_Replace(dt1, dt, "25", "RI_Early", 9);
                Function_Replace(dt1, dt, "26", "RI_Over", 10);
                Function_Replace(dt1, dt, "27", "CO_Over", 11);
                Function_Replace(dt1, dt, "28", "Early_Leave", 12);
                Function_Replace(dt1, dt, "29", "Early_In", 13);
                Function_Replace(dt1, dt, "30", "Over_Time", 14);
                Function_Replace(dt1, dt, "31", "Manual_Over", 15);
                Function_Replace(dt1, dt, "32", "SH_Date1", 16);
                Function_Replace(dt1, dt, "33", "DH_Date1", 17);

                this.gridControl1.ItemsSource = dt1;
            }
            catch(Exception error)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTemplateDetails2", "ExportDetails_DisplayData", error.ToString());
            }
        }

        /// <summary>
        /// Appends one row to dt1 with position i, code value1 and the translated text for no1 as
        /// its description. Rule comes from the first row of dt whose Column equals value1, and
        /// stays empty when there is none. Any error skips the row without a message.
        /// </summary>
        void Function_Replace(DataTable dt1, DataTable dt, string no1, string value1, int i)
        {
            try
            {
                DataRow dr = dt1.NewRow();
                dr["No"] = i;
                dr["Code"] = value1;
                dr["Description"] = clsFuncs.PopulateMultilangual(no1);

                DataRow[] result = dt.Select("Column = '" + value1 + "'");
                if (result.Length != 0)
                    dr["Rule"] = result[0]["Rule"];

                dt1.Rows.Add(dr);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Toggles edit state by calling the bool overload with the opposite of _isEditing. It then
        /// mirrors the new state into the shared SystemSettings.IsEditState.
        /// </summary>
        public void EnabledController()
        {
            if (_isEditing)
            {
                EnabledController(false);
                _isEditing = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                _isEditing = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Enables or disables every editable control and sets _isEditing. It then applies the
        /// dependent rules: the split option needs Before or After to be checked, the length box
        /// needs the split option, and the text-format controls depend on the output kind and the
        /// file extension.
        /// </summary>
        public void EnabledController(bool isEnabled)
        {
            this.txtName.IsEnabled = isEnabled;
            btnLeft.IsEnabled = isEnabled;
            btnRight.IsEnabled = isEnabled;
            btnLeftArrow.IsEnabled = isEnabled;
            btnRightArrow.IsEnabled = isEnabled;
            btnUpArrow.IsEnabled = isEnabled;
            btnDownArrow.IsEnabled = isEnabled;
            btnPath.IsEnabled = isEnabled;

            _isEditing = isEnabled;

            // format tab
            this.cboSeparated.IsEnabled = isEnabled;
            this.cboHourFormat.IsEnabled = isEnabled;
            this.cboDateFormat.IsEnabled = isEnabled;

            // options tab
            this.chkJobCosting.IsEnabled = isEnabled;
            this.chkTerIDBefore.IsEnabled = isEnabled;
            this.chkTerIDAfter.IsEnabled = isEnabled;
            this.chkLeaveHour.IsEnabled = isEnabled;
            this.chkHeader.IsEnabled = isEnabled;
            this.chkHourFormat.IsEnabled = isEnabled;
            this.cboGroupBy.IsEnabled = isEnabled;

            this.rdOdbc.IsEnabled = isEnabled;
            this.rdTextFile.IsEnabled = isEnabled;

            if (isEnabled)
            {
                // chkTerIDSplit is enabled only in edit state and only while Before or After is
                // checked.
                if (chkTerIDBefore.IsChecked == true || chkTerIDAfter.IsChecked == true)
                    this.chkTerIDSplit.IsEnabled = true;
                else
                    this.chkTerIDSplit.IsEnabled = false;
            }
            else
                this.chkTerIDSplit.IsEnabled = false;

            if (isEnabled)
            {
                // The terminal length box is enabled only in edit state and only while the split
                // option is checked.
                if (this.chkTerIDSplit.IsChecked == true)
                    this.txtTerminalLength.IsEnabled = true;
                else
                    this.txtTerminalLength.IsEnabled = false;
            }
            else
                this.txtTerminalLength.IsEnabled = false;

            // Size cells in the field grid can be edited only in edit state.
            this.grcSize.AllowEditing = (isEnabled == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False);
            // For text output the file extension picks the controls. Only .txt and .asc enable the
            // delimiter, hundredth, append and separator options; .xls, .xlsx, .csv, .prn, .html
            // and .htm disable them. For "C:\out\att.csv", the last path part "att.csv" splits to
            // "csv", so rdText1(false) runs. The comparison is case-sensitive, and an unlisted
            // extension leaves these controls unchanged.
            if (rdTextFile.IsChecked.Value)
            {
                string[] lstrPath = this.txtPath.Text.Split('\\');
                string[] lstrfName = lstrPath[lstrPath.Length - 1].Split('.');

                if (lstrfName.Length <= 0) { }
                else if (lstrfName[(lstrfName.Length - 1)] == "txt" || lstrfName[(lstrfName.Length - 1)] == "asc")
                {
                    rdText1(isEnabled);
                }
                else if (lstrfName[(lstrfName.Length - 1)] == "xls" || lstrfName[(lstrfName.Length - 1)] == "xlsx")
                {
                    rdText1(false);
                }
                else if (lstrfName[(lstrfName.Length - 1)] == "csv" || lstrfName[(lstrfName.Length - 1)] == "prn")
                {
                    rdText1(false);
                }
                else if (lstrfName[(lstrfName.Length - 1)] == "html" || lstrfName[(lstrfName.Length - 1)] == "htm")
                {
                    rdText1(false);
                }
            }
            else
            {
                rdOdbc1(isEnabled);
            }
        }

        /// <summary>
        /// Enables or disables the text-only options together. When enabling, it also resets the
        /// checkboxes from objExportOptions, so ticks the user changed earlier are replaced by the
        /// loaded values.
        /// </summary>
        void rdText1(bool enabled)
        {
            if (enabled)
            {
                this.chkDelimited.IsEnabled = enabled;
                this.chkHundredth.IsEnabled = enabled;
                this.chkAppend.IsEnabled = enabled;
                this.cboSeparated.IsEnabled = enabled;

                chkDelimited.IsChecked = (objExportOptions.Delimited == "False" ? false : true);
                chkHundredth.IsChecked = (objExportOptions.Hundredth == "False" ? false : true);
                chkAppend.IsChecked = (objExportOptions.Append == "False" ? false : true);
            }
            else
            {
                this.cboSeparated.IsEnabled = enabled;
                this.chkDelimited.IsEnabled = enabled;
                this.chkHundredth.IsEnabled = enabled;
                this.chkAppend.IsEnabled = enabled;
            }
        }

        /// <summary>
        /// rdOdbc1 always disables the delimiter, hundredth and separator controls. When enabling,
        /// it clears the delimiter and hundredth boxes, restores append from objExportOptions, and
        /// enables only the ODBC browse button. When disabling, it turns off both browse buttons as
        /// well.
        /// </summary>
        void rdOdbc1(bool enabled)
        {
            this.chkDelimited.IsEnabled = false;
            this.chkHundredth.IsEnabled = false;
            this.cboSeparated.IsEnabled = false;

            if (enabled)
            {
                this.chkAppend.IsEnabled = enabled;

                chkDelimited.IsChecked = false;
                chkHundredth.IsChecked = false;
                chkAppend.IsChecked = (objExportOptions.Append == "False" ? false : true);

                btnPath.IsEnabled = false;
                btnPathOdbc.IsEnabled = enabled;
            }
            else
            {
                this.cboSeparated.IsEnabled = enabled;
                this.chkDelimited.IsEnabled = enabled;
                this.chkHundredth.IsEnabled = enabled;
                this.chkAppend.IsEnabled = enabled;
                btnPath.IsEnabled = enabled;
                btnPathOdbc.IsEnabled = enabled;
            }
        }

        /// <summary>
        /// Indexes at or past the end of the flag array are ignored, so an index the array does not
        /// cover changes nothing.
        /// </summary>
        void SetColumnSelected(int col, bool value)
        {
            if (_selectedFlags.Length > col) _selectedFlags[col] = value;
        }

        /// <summary>
        /// Drop handler for the available list. Without Ctrl it moves the item: the item is removed
        /// from the source list box passed in the drag data under "Sender", and a new copy is
        /// appended here. With Ctrl it only appends a copy. Dropping, without Ctrl, an item this
        /// list already holds does nothing. The flags and dtSelectedFields are not changed here.
        /// </summary>
        void listBoxEdit1_Drop(object sender, DragEventArgs e)
        {
            DefaultColumnName data = (DefaultColumnName)e.Data.GetData(typeof(DefaultColumnName));
            var items = (ObservableCollection<DefaultColumnName>)((ListBoxEdit)sender).ItemsSource;
            if (!items.Contains(data) || IsKeyPressed(e))
            {
                if (!IsKeyPressed(e))
                {
                    ListBoxEdit lb = (ListBoxEdit)e.Data.GetData("Sender");
                    var itemsSource = (ObservableCollection<DefaultColumnName>)lb.ItemsSource;
                    itemsSource.Remove(data);
                }

                DefaultColumnName newData = new DefaultColumnName()
                {
                    Header = data.Header,
                    ActualHeader = data.ActualHeader
                };

                items.Add(newData);
            }
        }

        /// <summary>
        /// Sets the drag cursor. Ctrl always shows Copy. Without Ctrl, a list that already holds
        /// the item shows None and any other list shows Move. Handled stops further processing of
        /// the event.
        /// </summary>
        void listBoxEdit1_DragOver(object sender, DragEventArgs e)
        {
            DefaultColumnName data = (DefaultColumnName)e.Data.GetData(typeof(DefaultColumnName));
            var items = (ObservableCollection<DefaultColumnName>)((ListBoxEdit)sender).ItemsSource;
            if (items.Contains(data))
            {
                e.Effects = IsKeyPressed(e) ? DragDropEffects.Copy : DragDropEffects.None;
            }
            else
            {
                e.Effects = IsKeyPressed(e) ? DragDropEffects.Copy : DragDropEffects.Move;
            }

            e.Handled = true;
        }

        bool IsKeyPressed(DragEventArgs e)
        {
            // True when Ctrl is held during the drag.
            return (e.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey;
        }

        /// <summary>
        /// Starts a drag once a press over an item, recorded by listBoxEdit1_MouseLeftButtonDown,
        /// is followed by a move with the left button still down. DoDragDrop blocks until the drop
        /// ends, and the flag is then cleared, so each drag needs a new press.
        /// </summary>
        void listBoxEdit1_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (_isDragStarted)
                {
                    ListBoxEdit listBox = (ListBoxEdit)sender;
                    DefaultColumnName objData = (DefaultColumnName)listBox.SelectedItem;

                    if (objData != null)
                    {
                        var dragData = GetDragDataObject(objData);
                        // Storing the source list box lets the drop handler remove the item from
                        // wherever it came from.
                        dragData.SetData("Sender", listBox);

                        DragDrop.DoDragDrop((DependencyObject)listBox, dragData, DragDropEffects.Copy | DragDropEffects.Move);

                        _isDragStarted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only presses that land on a ListBoxEditItem, found by walking up from the element under
        /// the cursor, arm a drag. Presses on empty space, or while not editing, do nothing.
        /// </summary>
        void listBoxEdit1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_isEditing == false) return;

            ListBoxEdit listBox = (ListBoxEdit)sender;
            var hitObject = listBox.InputHitTest(e.GetPosition(listBox)) as DependencyObject;
            var item = LayoutHelper.FindParentObject<ListBoxEditItem>(hitObject);
            if (item != null)
            {
                _isDragStarted = true;
            }
        }

        /// <summary>
        /// Stores the item under its type key so the drop and drag-over handlers can read it back
        /// with GetData(typeof(DefaultColumnName)).
        /// </summary>
        DataObject GetDragDataObject(DefaultColumnName data)
        {
            DataObject dataObject = new DataObject();
            dataObject.SetData(typeof(DefaultColumnName), data);
            return dataObject;
        }

        /// <summary>
        /// Swaps two items in place and does nothing if either is missing or both share an index.
        /// The indices are sorted and the higher one is removed first, so the lower index stays
        /// valid. With items at 2 and 5, index 5 is removed, then index 2. The old item from 5 is
        /// inserted at 2, and the old item from 2 is inserted at 5.
        /// </summary>
        public static void Swap<T>(ObservableCollection<T> collection, T obj1, T obj2)
        {
            if (!collection.Contains(obj1) || !collection.Contains(obj2))
                return;
            List<int> indices = new List<int> { collection.IndexOf(obj1), collection.IndexOf(obj2) };
            if (indices[0] == indices[1]) return;
            indices.Sort();
            List<T> objs = new List<T> { collection[indices[0]], collection[indices[1]] };
            collection.RemoveAt(indices[1]);
            collection.RemoveAt(indices[0]);
            collection.Insert(indices[0], objs[1]);
            collection.Insert(indices[1], objs[0]);
        }

        /// <summary>
        /// A double click on an available column appends it to the grid, as btnRight_Click does.
        /// Unlike that button, it does not reselect the first list item afterwards.
        /// </summary>
        void listBoxEdit1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_isEditing == false) return;

            try
            {
                if (this.listBoxEdit1.SelectedItem != null)
                {
                    DefaultColumnName objData = (DefaultColumnName)this.listBoxEdit1.SelectedItem;

                    DataRow rowData = dtSelectedFields.NewRow();
                    // No is one more than the current row count. The grid shows the row position
                    // anyway, through gridControl3_CustomColumnDisplayText.
                    rowData["No"] = (dtSelectedFields.Rows.Count + 1);
                    rowData["Header"] = objData.Header;
                    rowData["ActualHeader"] = objData.ActualHeader;
                    // The default size comes from the mode's size helper, keyed by ActualHeader.
                    rowData["Size"] = (sStatus == "Details" ? clsFuncs.export_attdetails_GetSize(objData.ActualHeader) : clsFuncs.export_attsummary_GetSize(objData.ActualHeader));
                    dtSelectedFields.Rows.Add(rowData);

                    if (sStatus == "Details")
                        SetColumnSelected(clsFuncs.export_attdetails_GetArrayNumber(objData.ActualHeader), true);
                    else
                        SetColumnSelected(clsFuncs.export_attsummary_GetArrayNumber(objData.ActualHeader), true);
                }

                this.gridControl3.ItemsSource = null;
                this.gridControl3.ItemsSource = dtSelectedFields;

                RefreshAvailableColumns();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Removes the focused grid row. A new table is built from every row whose ActualHeader
        /// differs, renumbered from 1, and each matching row clears its flag. Swapping in that
        /// table, rebinding and calling RefreshAvailableColumns returns the column to the available
        /// list. With rows A, B, C and B focused, the result is A as 1 and C as 2.
        /// </summary>
        void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            if (_isEditing == false) return;

            DataTable dt1 = new DataTable();
            dt1.Columns.Add("No", typeof(int));
            dt1.Columns.Add("Header");
            dt1.Columns.Add("ActualHeader");
            dt1.Columns.Add("Size", typeof(int));

            DataRow row1;
            int inInt = 1;

            try
            {
                if (this.gridControl3.SelectedItem != null)
                {
                    // Focus and selection can differ. The column removed is the one in the focused
                    // row, read by field name.
                    string strHeader = this.gridControl3.GetFocusedRowCellValue("ActualHeader").ToString();

                    foreach (DataRow row in dtSelectedFields.Rows)
                    {
                        if (strHeader == row["ActualHeader"].ToString())
                        {
                            if (sStatus == "Details")
                                SetColumnSelected(clsFuncs.export_attdetails_GetArrayNumber(strHeader), false);
                            else
                                SetColumnSelected(clsFuncs.export_attsummary_GetArrayNumber(strHeader), false);
                        }
                        else
                        {
                            row1 = dt1.NewRow();
                            row1["No"] = inInt;
                            row1["Header"] = row["Header"];
                            row1["ActualHeader"] = row["ActualHeader"];
                            row1["Size"] = row["Size"];
                            dt1.Rows.Add(row1);
                            inInt++;
                        }
                    }

                    dtSelectedFields = dt1;
                    this.gridControl3.ItemsSource = null;
                    this.gridControl3.ItemsSource = dtSelectedFields;

                    RefreshAvailableColumns();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Appends the selected available column to the grid with its default size and sets its
        /// flag. It then rebinds, rebuilds the available list and reselects its first item, so
        /// repeated presses keep adding columns in list order.
        /// </summary>
        void btnRight_Click(object sender, RoutedEventArgs e)
        {
            if (_isEditing == false) return;

            try
            {
                if (this.listBoxEdit1.SelectedItem != null)
                {
                    DefaultColumnName objData = (DefaultColumnName)this.listBoxEdit1.SelectedItem;

                    DataRow rowData = dtSelectedFields.NewRow();
                    rowData["No"] = (dtSelectedFields.Rows.Count + 1);
                    rowData["Header"] = objData.Header;
                    rowData["ActualHeader"] = objData.ActualHeader;
                    rowData["Size"] = (sStatus == "Details" ? clsFuncs.export_attdetails_GetSize(objData.ActualHeader) : clsFuncs.export_attsummary_GetSize(objData.ActualHeader));
                    dtSelectedFields.Rows.Add(rowData);

                    if (sStatus == "Details")
                        SetColumnSelected(clsFuncs.export_attdetails_GetArrayNumber(objData.ActualHeader), true);
                    else
                        SetColumnSelected(clsFuncs.export_attsummary_GetArrayNumber(objData.ActualHeader), true);

                    this.gridControl3.ItemsSource = null;
                    this.gridControl3.ItemsSource = dtSelectedFields;

                    RefreshAvailableColumns();

                    if (_collection.Count > 0) this.listBoxEdit1.SelectedIndex = 0;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Clears every selected column. Flags are cleared row by row, then an empty table replaces
        /// dtSelectedFields. BeginDataUpdate and EndDataUpdate bracket the rebind of the grid.
        /// </summary>
        void btnLeftArrow_Click(object sender, RoutedEventArgs e)
        {
            if (_isEditing == false) return;

            DataTable dt1 = new DataTable();
            dt1.Columns.Add("No", typeof(int));
            dt1.Columns.Add("Header");
            dt1.Columns.Add("ActualHeader");
            dt1.Columns.Add("Size", typeof(int));

            try
            {
                foreach (DataRow row in dtSelectedFields.Rows)
                {
                    if (sStatus == "Details")
                        SetColumnSelected(clsFuncs.export_attdetails_GetArrayNumber(row["ActualHeader"].ToString()), false);
                    else
                        SetColumnSelected(clsFuncs.export_attsummary_GetArrayNumber(row["ActualHeader"].ToString()), false);
                }

                dtSelectedFields = dt1;
                this.gridControl3.BeginDataUpdate();
                this.gridControl3.ItemsSource = null;
                this.gridControl3.ItemsSource = dtSelectedFields;
                this.gridControl3.EndDataUpdate();

                RefreshAvailableColumns();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Adds every available column in list order. The loop only reads _collection;
        /// RefreshAvailableColumns, which changes it, runs after the loop, so the collection is not
        /// modified while it is being enumerated. No starts at 0 here, but the grid shows the row
        /// position plus one.
        /// </summary>
        void btnRightArrow_Click(object sender, RoutedEventArgs e)
        {
            if (_isEditing == false) return;
            int no = 0;

            try
            {
                foreach (DefaultColumnName objData in _collection)
                {
                    DataRow rowData = dtSelectedFields.NewRow();
                    rowData["No"] = no;
                    rowData["Header"] = objData.Header;
                    rowData["ActualHeader"] = objData.ActualHeader;
                    rowData["Size"] = (sStatus == "Details" ? clsFuncs.export_attdetails_GetSize(objData.ActualHeader) : clsFuncs.export_attsummary_GetSize(objData.ActualHeader));
                    dtSelectedFields.Rows.Add(rowData);

                    if (sStatus == "Details")
                        SetColumnSelected(clsFuncs.export_attdetails_GetArrayNumber(objData.ActualHeader), true);
                    else
                        SetColumnSelected(clsFuncs.export_attsummary_GetArrayNumber(objData.ActualHeader), true);

                    no++;
                }

                this.gridControl3.BeginDataUpdate();
                this.gridControl3.ItemsSource = null;
                this.gridControl3.ItemsSource = dtSelectedFields;
                this.gridControl3.EndDataUpdate();

                RefreshAvailableColumns();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Moves the focused row up one place, using the row handle as the table index; the two
        /// agree while the grid shows rows in table order. A DataTable discards a row's values when
        /// the row is removed, so they are copied into a new row first. With focus on 3, the copy
        /// goes to index 2 and focus follows it. Row 0 stays put.
        /// </summary>
        void btnUpArrow_Click(object sender, RoutedEventArgs e)
        {
            if (_isEditing == false) return;

            try
            {
                int newIndex = this.gridControl3.View.FocusedRowHandle;
                if (newIndex - 1 >= 0)
                {
                    DataRow oldData = dtSelectedFields.Rows[newIndex];
                    DataRow Data = dtSelectedFields.NewRow();
                    Data.ItemArray = oldData.ItemArray;

                    dtSelectedFields.Rows.Remove(oldData);
                    dtSelectedFields.Rows.InsertAt(Data, newIndex - 1);

                    this.gridControl3.View.FocusedRowHandle = newIndex - 1;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Mirror of the up move; the last row cannot move down. With 4 rows and focus on 1, the
        /// row moves to index 2 and focus follows it.
        /// </summary>
        void btnDownArrow_Click(object sender, RoutedEventArgs e)
        {
            if (_isEditing == false) return;

            try
            {
                int newIndex = this.gridControl3.View.FocusedRowHandle;
                if (newIndex + 1 <= dtSelectedFields.Rows.Count - 1)
                {
                    DataRow oldData = dtSelectedFields.Rows[newIndex];
                    DataRow Data = dtSelectedFields.NewRow();
                    Data.ItemArray = oldData.ItemArray;

                    dtSelectedFields.Rows.Remove(oldData);
                    dtSelectedFields.Rows.InsertAt(Data, newIndex + 1);

                    this.gridControl3.View.FocusedRowHandle = newIndex + 1;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Chooses the output location. For text output, a save dialog sets txtPath and its
        /// tooltip; the overwrite prompt is off, so an existing file is accepted at once. For ODBC,
        /// the current connection values go to winSelectOdbc. On OK, the path, user name, password
        /// and table are copied back; cancelling changes nothing.
        /// </summary>
        void btnPath_Click(object sender, RoutedEventArgs e)
        {
            if (this.rdTextFile.IsChecked.Value)
            {
                #region Open File Dialog

                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Title = clsFuncs.PopulateMultilangual("Text file (*.txt)|*.txt|Excel file (*.xls) |*.xls|Excel file (*.xlsx) |*.xlsx|CSV file (*.csv) | *.csv|Asc file (*.asc) | *.asc|Prn file (*.prn) | *.prn|HTML (*.html) | *.html|HTML (*.htm) | *.htm");
                saveFileDialog1.Filter = "Text file (*.txt)|*.txt|Excel file (*.xls) |*.xls|Excel file (*.xlsx) |*.xlsx|CSV file (*.csv) | *.csv|Asc file (*.asc) | *.asc|Prn file (*.prn) | *.prn|HTML (*.html) | *.html|HTML (*.htm) | *.htm";
                saveFileDialog1.RestoreDirectory = true;
                saveFileDialog1.OverwritePrompt = false; //No prompt, selected file is immediately save to given location
                if (saveFileDialog1.ShowDialog() == true)
                {
                    txtPath.Text = saveFileDialog1.FileName;
                    this.txtPath.ToolTip = saveFileDialog1.FileName;
                }

                #endregion
            }
            else
            {
                ODBCSystemDataSource objODBC = new ODBCSystemDataSource();
                objODBC.id = lstrTemplateID;
                objODBC.path = this.txtPathOdbc.Text.Trim();
                objODBC.username = objExportOptions.ODBC_Username;
                objODBC.password = objExportOptions.ODBC_Password;
                objODBC.mdb = clsCommon.ToInt(objExportOptions.MDB);
                objODBC.table = objExportOptions.ODBC_Table;
                winodbc = new winSelectOdbc(objODBC, sStatus);
                if (winodbc.ShowDialog() == true)
                {
                    txtPathOdbc.Text = winodbc.objODBC.path;

                    objExportOptions.ODBC_Username = winodbc.objODBC.username;
                    objExportOptions.ODBC_Password = winodbc.objODBC.password;
                    objExportOptions.ODBC_Table = winodbc.objODBC.table;
                }
            }
        }

        /// <summary>
        /// While editing, a typed or browsed path re-applies the extension rule from
        /// EnabledController: .txt or .asc enable the text options, and the other listed extensions
        /// disable them. Errors are logged rather than shown.
        /// </summary>
        void txtPath_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                if (_isEditing == false) return;

                if (!string.IsNullOrEmpty(this.txtPath.Text.Trim()))
                {
                    string[] lstrPath = this.txtPath.Text.Split('\\');
                    string[] lstrfName = lstrPath[lstrPath.Length - 1].Split('.');

                    if (lstrfName[(lstrfName.Length - 1)] == "txt" || lstrfName[(lstrfName.Length - 1)] == "asc")
                    {
                        rdText1(true);
                    }
                    else if (lstrfName[(lstrfName.Length - 1)] == "xls" || lstrfName[(lstrfName.Length - 1)] == "xlsx")
                    {
                        rdText1(false);
                    }
                    else if (lstrfName[(lstrfName.Length - 1)] == "csv" || lstrfName[(lstrfName.Length - 1)] == "prn")
                    {
                        rdText1(false);
                    }
                    else if (lstrfName[(lstrfName.Length - 1)] == "html" || lstrfName[(lstrfName.Length - 1)] == "htm")
                    {
                        rdText1(false);
                    }
                }
            }
            catch (Exception error)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTemplateDetails2", "cboFileType_SelectedIndexChanged", error.ToString());
            }
        }

        /// <summary>
        /// Handles both output radios, branching on the name of the event source. For text output,
        /// rdText1 is re-applied with the control's IsEnabled when a path is present, and the text
        /// browse button is enabled only in edit state. For ODBC output, rdOdbc1 runs with the edit
        /// state, and the ODBC browse button is active only while editing.
        /// </summary>
        void rdOutput_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdo = e.Source as RadioButton;
            // Skips events raised while the constructor is still inside InitializeComponent.
            if (_isInitializing) return;

            if (rdo.Name.Equals("rdTextFile"))
            {
                if (!string.IsNullOrEmpty(this.txtPath.Text.Trim())) rdText1(this.IsEnabled);

                if (_isEditing)
                {
                    btnPathOdbc.IsEnabled = false;
                    btnPath.IsEnabled = true;
                }
                else
                {
                    btnPathOdbc.IsEnabled = false;
                    btnPath.IsEnabled = false;
                }
            }
            else
            {
                if (_isEditing)
                {
                    rdOdbc1(true);
                    btnPathOdbc.IsEnabled = true;
                    btnPath.IsEnabled = false;
                }
                else
                {
                    rdOdbc1(false);
                    btnPathOdbc.IsEnabled = false;
                    btnPath.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Shows No as the row position plus one, so the numbers read 1 to n after reordering or
        /// removal, whatever value the No column stores.
        /// </summary>
        private void gridControl3_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// A double click on a grid row removes it, as btnLeft_Click does, and returns the column
        /// to the available list. A click outside any data row gives a negative handle and is
        /// ignored. The column removed is taken from the focused row; errors are written to the
        /// error log.
        /// </summary>
        void gridControl3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_isEditing == false) return;

            int inInt = this.gridControl3.View.GetRowHandleByMouseEventArgs(e);
            if (inInt < 0) return;

            DataTable dt1 = new DataTable();
            dt1.Columns.Add("No", typeof(int));
            dt1.Columns.Add("Header");
            dt1.Columns.Add("ActualHeader");
            dt1.Columns.Add("Size", typeof(int));

            DataRow row1;
            int r = 1;

            try
            {
                string strHeader = this.gridControl3.GetFocusedRowCellValue("ActualHeader").ToString();

                foreach (DataRow row in dtSelectedFields.Rows)
                {
                    if (strHeader == row["ActualHeader"].ToString())
                    {
                        if (sStatus == "Details")
                            SetColumnSelected(clsFuncs.export_attdetails_GetArrayNumber(strHeader), false);
                        else
                            SetColumnSelected(clsFuncs.export_attsummary_GetArrayNumber(strHeader), false);
                    }
                    else
                    {
                        row1 = dt1.NewRow();
                        row1["No"] = r;
                        row1["Header"] = row["Header"];
                        row1["ActualHeader"] = row["ActualHeader"];
                        row1["Size"] = row["Size"];
                        dt1.Rows.Add(row1);
                        r++;
                    }
                }

                dtSelectedFields = dt1;
                this.gridControl3.ItemsSource = null;
                this.gridControl3.ItemsSource = dtSelectedFields;

                RefreshAvailableColumns();
            }
            catch (Exception error)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTemplateDetails2", "gridControl3_MouseDoubleClick", error.ToString());
            }
        }

        /// <summary>
        /// Before and After exclude each other: checking one unchecks the other, which raises that
        /// box's Unchecked handler. The split option becomes enabled only in edit state.
        /// </summary>
        void chkTerIDBefore_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.chkTerIDAfter.IsChecked == true)
                    this.chkTerIDAfter.IsChecked = false;

                if (this._isEditing)
                {
                    this.chkTerIDSplit.IsEnabled = true;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Mirror of chkTerIDBefore_Checked. Because this box is already checked when it clears
        /// Before, chkTerIDBefore_Unchecked keeps the split option available.
        /// </summary>
        void chkTerIDAfter_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.chkTerIDBefore.IsChecked == true)
                    this.chkTerIDBefore.IsChecked = false;

                if (this._isEditing)
                {
                    this.chkTerIDSplit.IsEnabled = true;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Checking split shows the length row at height 35. The length box is enabled only in edit
        /// state.
        /// </summary>
        void chkTerIDSplit_Checked(object sender, RoutedEventArgs e)
        {
            this.rdfTerminalIDLength.Height = new GridLength(35);

            if (this._isEditing)
            {
                this.txtTerminalLength.IsEnabled = true;
            }
        }

        /// <summary>
        /// Unchecking split collapses the length row, and disables the box while editing.
        /// </summary>
        void chkTerIDSplit_Unchecked(object sender, RoutedEventArgs e)
        {
            this.rdfTerminalIDLength.Height = new GridLength(0);

            if (this._isEditing)
            {
                this.txtTerminalLength.IsEnabled = false;
            }
        }

        /// <summary>
        /// Shows positions 1 to 18 on the occurrence grid, although Function_Replace stores 0 to 17
        /// in No.
        /// </summary>
        void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// When After is not checked either, the split option is disabled and unchecked, which
        /// collapses the length row through chkTerIDSplit_Unchecked. When After is checked, as it
        /// is during a switch from Before to After, split stays enabled in edit state.
        /// </summary>
        void chkTerIDBefore_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.chkTerIDAfter.IsChecked == false)
                {
                    this.chkTerIDSplit.IsEnabled = false;
                    this.chkTerIDSplit.IsChecked = false;
                }
                else
                {
                    if (this._isEditing)
                        this.chkTerIDSplit.IsEnabled = true;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Mirror of chkTerIDBefore_Unchecked: split is turned off only when neither terminal ID
        /// position remains checked.
        /// </summary>
        void chkTerIDAfter_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.chkTerIDBefore.IsChecked == false)
            {
                this.chkTerIDSplit.IsEnabled = false;
                this.chkTerIDSplit.IsChecked = false;
            }
            else
            {
                if (this._isEditing)
                    this.chkTerIDSplit.IsEnabled = true;
            }
        }

        /// <summary>
        /// Records the current tab in winTemplate's shared index, which LoadTemplate restores on
        /// the next load.
        /// </summary>
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                winTemplate.mySelectedTabIndex = tabControl1.SelectedIndex;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Updates the hour-format hint when the user changes the combo in edit state. It uses the
        /// same three cases as LoadDetailsOptions, keyed by item position and the system hour
        /// format.
        /// </summary>
        private void cboHourFormat_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (_isEditing == false) return;

            try
            {
                switch (cboHourFormat.SelectedIndex)
                {
                    case 0:
                        if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in decimal format ? (ex: 8:30 = 8.5)").Replace("separator", ".").Replace("(ex: 8:30 = 8.5)", "(ex: 8:30 = 0:30)");
                        else
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in standard format ? (ex: 8.5 = 8:30)").Replace("separator", ":").Replace("(ex: 8.5 = 8:30)", "(ex: 8.5 = 0:510)");
                        break;
                    case 1:
                        if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in decimal format ? (ex: 8.5 = 8:30)").Replace("separator", ".").Replace("(ex: 8.5 = 8:30)", "(ex: 8.5 = 8:30)");
                        else
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in standard format ? (ex: 8:30 = 8.5)").Replace("separator", ":").Replace("(ex: 8:30 = 8.5)", "(ex: 8:30 = 0:510)");
                        break;
                    case 2:
                        if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in decimal format ? (ex: 510 = 8:30)").Replace("separator", ".").Replace("(ex: 510 = 8:30)", "(ex: 510 = 8:30)");
                        else
                            this.tblShowHourFormat.Text = clsFuncs.PopulateMultilangual("Show in standard format ? (ex: 8:30 = 510)").Replace("separator", ":").Replace("(ex: 8:30 = 510)", "(ex: 8:30 = 510)");
                        break;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// ODBC user name as loaded from the template or as returned by winSelectOdbc.
        /// </summary>
        public string DSNusername
        {
            get
            {
                return objExportOptions.ODBC_Username;
            }
        }

        /// <summary>
        /// ODBC password, taken from the same source as DSNusername.
        /// </summary>
        public string DSNpassword
        {
            get
            {
                return objExportOptions.ODBC_Password;
            }
        }

        /// <summary>
        /// Trimmed path for the active output kind: txtPath for a text file, otherwise txtPathOdbc.
        /// </summary>
        public string OutputPath
        {
            get
            {
                if (rdTextFile.IsChecked.Value)
                {
                    return this.txtPath.Text.Trim();
                }
                else
                {
                    return this.txtPathOdbc.Text.Trim();
                }
            }
        }
    }
}

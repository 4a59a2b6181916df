/*
 * Sets up a DevExpress options dialog: it declares the state that holds report option choices,
 * filter selections and output settings, and prepares that state in the constructor. The
 * constructor loads the XAML controls, binds the window to the main window instance and sets the
 * Enter and Escape buttons. It then gives five DataTables their generic column layouts. Last, it
 * gathers related check boxes into four lists so they can be handled as groups. Every field starts
 * empty, false, null or true as declared here, and the constructor changes only the tables and the
 * lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using AppLib;
using AppLib.Data.model;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using Ingress.Resources;
using objEmail = Ingress.systemsetting.objActivityEmail;

namespace Ingress.reports
{
    public partial class wReportOptions : DXWindow
    {
        #region Data Member

        #region Datatables
        /// <summary>
        /// The five tables created here start with no columns; the constructor gives each of them
        /// generic positional columns named Column1 upward.
        /// </summary>
        private DataTable dtCustomField = new DataTable();
        private DataTable dtEmailSMSList = new DataTable();
        private DataTable dtExportOutput = new DataTable();
        private DataTable dtMonthly = new DataTable();
        private DataTable dtReportOption = new DataTable();
        /// <summary>
        /// Unlike the other tables this one starts as null, and the constructor neither creates it
        /// nor adds columns, so it has to be built before anything reads it.
        /// </summary>
        private DataTable dtWeekly = null;
        #endregion

        #region Dictionay
        /// <summary>
        /// These four string-to-string maps start empty and are not filled by the constructor.
        /// </summary>
        private Dictionary<string, string> dicCol = new Dictionary<string, string>();
        private Dictionary<string, string> dicCustomField = new Dictionary<string, string>();
        private Dictionary<string, string> dicModule = new Dictionary<string, string>();
        private Dictionary<string, string> dicPayrollField = new Dictionary<string, string>();
        #endregion

        #region Option Caption
        /// <summary>
        /// These load flags start true, so each option group counts as still to be loaded until
        /// some other code clears its flag.
        /// </summary>
        private bool fIsLoadGroupBy = true;
        private bool fIsLoadVisitorReportOption = true;
        private bool fIsLoadTardinessGroup = true;
        private bool fIsLoadAttendanceGroup = true;
        private bool fIsLoadHealthScreeningGroup = true;
        private bool fIsLoadRecordStatus = true;
        private bool fIsRecordStatusVisible = true;
        private bool fIsLoadOrderBy = true;
        private bool fIsLoadLanguage = true;
        /// <summary>
        /// Starts false, the opposite default to the load flags above.
        /// </summary>
        private bool formCheck = false;

        #region Filter selection
        /// <summary>
        /// Each filter kind gets the same set of members: an ID string, a name string, a string
        /// suffixed Old, and a list of strings, all starting empty.
        /// </summary>
        private string fEventID = string.Empty;
        private string fEventName = string.Empty;
        private string fEventOld = string.Empty;
        private List<string> lstEvent = new List<string>();
        private string fDeviceID = string.Empty;
        private string fDeviceName = string.Empty;
        private string fDeviceOld = string.Empty;
        private List<string> lstDevice = new List<string>();
        private string fUserID = string.Empty;
        private string fUserName = string.Empty;
        private string fUserOld = string.Empty;
        private List<string> lstUser = new List<string>();
        private string fUserDeptID = string.Empty;
        private string fUserDeptName = string.Empty;
        private string fUserDeptOld = string.Empty;
        private List<string> lstUserDept = new List<string>();
        private string fDoorID = string.Empty;
        private string fDoorName = string.Empty;
        private string fDoorOld = string.Empty;
        private List<string> lstDoor = new List<string>();
        private string fGroupDutyRosterID = string.Empty;
        private string fGroupDutyRosterName = string.Empty;
        private string fGroupDutyRosterOld = string.Empty;
        private List<string> lstGroupDutyRoster = new List<string>();
        private string fScheduleID = string.Empty;
        private string fScheduleName = string.Empty;
        private string fScheduleOld = string.Empty;
        private List<string> lstSchedule = new List<string>();
        private string fLeaveTypeID = string.Empty;
        private string fLeaveTypeName = string.Empty;
        private string fLeaveTypeOld = string.Empty;
        private List<string> lstLeaveType = new List<string>();
        private string fZoneTypeID = string.Empty;
        private string fZoneTypeName = string.Empty;
        private string fZoneTypeOld = string.Empty;
        private List<string> lstZoneType = new List<string>();
        private string fDesignationID = string.Empty;
        private string fDesignationName = string.Empty;
        private string fDesignationOld = string.Empty;
        private List<string> lstDesignation = new List<string>();
        #endregion

        #region txt option
        /// <summary>
        /// These caption strings for the tardiness options start empty; the separate groups below
        /// do the same for visitor, attendance and health screening options.
        /// </summary>
        private string fOptionAbsent = string.Empty;
        private string fOptionEarlyOut = string.Empty;
        private string fOptionExtendedBreak = string.Empty;
        private string fOptionLateIn = string.Empty;
        private string fOptionMissPunch = string.Empty;
        private string fOptionOnLeave = string.Empty;
        private string fOptionOvertime = string.Empty;
        private string fOptionScheduleCount = string.Empty;
        private string fOptionWorkDone = string.Empty;
        private string fOptionZeroOT = string.Empty;
        #endregion

        #region txt option for Visitor Report
        private string fOptionVCompanyName = string.Empty;
        private string fOptionVEmail = string.Empty;
        private string fOptionVIDCardLicense = string.Empty;
        private string fOptionVMobile = string.Empty;
        private string fOptionVName = string.Empty;
        #endregion

        #region Attendance Group
        private string fOptionAbsentAtt = string.Empty;
        private string fOptionEarlyOutAtt = string.Empty;
        private string fOptionHolidayOT = string.Empty;
        private string fOptionLateInAtt = string.Empty;
        private string fOptionLeaveTaken = string.Empty;
        private string fOptionMissPunchAtt = string.Empty;
        private string fOptionOffDay = string.Empty;
        private string fOptionOffDayOT = string.Empty;
        private string fOptionPresent = string.Empty;
        private string fOptionRestDayOT = string.Empty;
        private string fOptionRestOTDay = string.Empty;
        private string fOptionScheAtt = string.Empty;
        private string fOptionTotal = string.Empty;
        private string fOptionWorkDayOT = string.Empty;
        private string fOptionWorkDayPresent = string.Empty;
        private string fOptionWorkRate = string.Empty;
        #endregion

        #region Health Screening
        private string fOptionMask = string.Empty;
        private string fOptionTemperature = string.Empty;
        #endregion
        #endregion
        private string fOldOperator = string.Empty;
        private string fOldTotal = string.Empty;
        /// <summary>
        /// These four lists are filled in the constructor once the XAML controls exist, so the
        /// option check boxes can be handled as groups.
        /// </summary>
        private List<DevExpress.Xpf.Editors.CheckEdit> groupByChkList = new List<DevExpress.Xpf.Editors.CheckEdit>();
        private List<DevExpress.Xpf.Editors.CheckEdit> tardinessChkList = new List<DevExpress.Xpf.Editors.CheckEdit>();
        private List<DevExpress.Xpf.Editors.CheckEdit> healthScreeningChkList = new List<DevExpress.Xpf.Editors.CheckEdit>();
        private List<DevExpress.Xpf.Editors.CheckEdit> attendanceChkList = new List<DevExpress.Xpf.Editors.CheckEdit>();
        /// <summary>
        /// Starts null, not as an empty list, so reading it needs a null check until it is
        /// assigned.
        /// </summary>
        private List<ReportModel> lstCombo = null;
        private objReportOptions objReportOptions = new objReportOptions();
        /// <summary>
        /// Both collections are declared as ObservableCollection but hold the DevExpress
        /// ObservableCollectionCore subtype, so they can be used anywhere the base type is
        /// expected.
        /// </summary>
        private ObservableCollection<objEmail> objSendEmailList = new ObservableCollectionCore<objEmail>();
        private ObservableCollection<objEmail> objSendSMSList = new ObservableCollectionCore<objEmail>();
        private string oldRunTime = string.Empty;
        private string optionRadio = string.Empty;
        private string optionRadioH = string.Empty;
        private string promptOptionRadio = string.Empty;
        private string promptOptionRadioH = string.Empty;
        /// <summary>
        /// Starts false; the radio option strings above all start empty.
        /// </summary>
        private bool radioClick = false;
        private objExportOptions vobjExportOption = new objExportOptions();
        #endregion Data Member

        public wReportOptions()
        {
            // This has to run first, because the named controls used below (btnOK, txtStartRun,
            // the check boxes) are only created by InitializeComponent and are null before it.
            InitializeComponent();
            InitializeWindowIconAndTheme();
            // The XAML bindings on this window resolve against the shared main window object, not
            // against the dialog itself.
            DataContext = MainWindow.objMainWindow;

            // Enter activates OK and Escape activates Cancel, without either button needing focus.
            btnOK.IsDefault = true;
            btnCancel.IsCancel = true;
            // Lets the start-run field be left empty without failing its mask validation.
            txtStartRun.IgnoreBlank = true;

            #region Datatable columns
            // DataColumnCollection.Add throws on a duplicate name, so clearing first keeps the
            // setup repeatable; the table is new here, so afterwards it has exactly three columns.
            dtCustomField.Columns.Clear();
            dtCustomField.Columns.Add("Column1");
            dtCustomField.Columns.Add("Column2");
            dtCustomField.Columns.Add("Column3");

            // Two columns, the same layout dtMonthly and dtReportOption get below.
            dtEmailSMSList.Columns.Clear();
            dtEmailSMSList.Columns.Add("Column1");
            dtEmailSMSList.Columns.Add("Column2");

            // Three columns, the same layout as dtCustomField.
            dtExportOutput.Columns.Clear();
            dtExportOutput.Columns.Add("Column1");
            dtExportOutput.Columns.Add("Column2");
            dtExportOutput.Columns.Add("Column3");

            dtMonthly.Columns.Clear();
            dtMonthly.Columns.Add("Column1");
            dtMonthly.Columns.Add("Column2");

            dtReportOption.Columns.Clear();
            dtReportOption.Columns.Add("Column1");
            dtReportOption.Columns.Add("Column2");
            #endregion

            #region Option check lists
            // Clearing first means the list holds exactly these 21 check boxes, in the order
            // written, even if this setup were to run again.
            groupByChkList.Clear();
            groupByChkList.AddRange(new DevExpress.Xpf.Editors.CheckEdit[]
            {
                chkGroupBy, chkGroupByRoster, chkWorkOTTotal, chkRateHr, chkClockingCount,
                chkInOutClocking, chkRemark, chkOriClocking, chkWorkDoneInDays, chkShowDevice,
                chkUser, chkScheduleCount, chkShowZeroHour, chkLeaveInHours, chkJobCost,
                chkIncompletePair, chkDetailedShort, chkGroupByDoor, chkShowAllUsers,
                chkDisablePageBreak, chkShowSummary
            });

            // Seven tardiness check boxes, each matching one of the tardiness caption strings
            // declared among the fields.
            tardinessChkList.Clear();
            tardinessChkList.AddRange(new DevExpress.Xpf.Editors.CheckEdit[]
            {
                chkAbsent, chkEarlyOut, chkExtendedBreak, chkLateIn, chkMissPunch, chkOnLeave, chkOvertime
            });

            // Sixteen attendance check boxes; the chkHolidatOTAtt spelling comes from the control
            // name in the XAML and must stay as it is.
            attendanceChkList.Clear();
            attendanceChkList.AddRange(new DevExpress.Xpf.Editors.CheckEdit[]
            {
                chkWorkrateAtt, chkTotalDaysAtt, chkPresentAtt, chkWorkdayPresentAtt,
                chkRestdayAtt, chkOffdayAtt, chkAbsentAtt, chkLeaveTaken,
                chkLateInAtt, chkEarlyOutAtt, chkMissPunchAtt, chkScheAtt,
                chkWorkdayOTAtt, chkHolidatOTAtt, chkRestdayOTAtt, chkOffdayOTAtt
            });

            // Only two health screening check boxes, matching the fOptionTemperature and
            // fOptionMask caption fields.
            healthScreeningChkList.Clear();
            healthScreeningChkList.AddRange(new DevExpress.Xpf.Editors.CheckEdit[]
            {
                chkTemperature, chkMask
            });
            #endregion
        }
    }
}

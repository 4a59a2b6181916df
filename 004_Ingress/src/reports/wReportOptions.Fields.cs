/*
 * Declares the report-options window's shared fields in one place, and many of them are aliases.
 * Properties such as schedulerId, emailList, chkCC, all_dept and deviceIDs read and write another
 * field, so both names always show the same value and a change through either reaches the other.
 * The e-mail subject and body are not stored here at all: they pass straight through to
 * emailSetting. Assigning a leave-type or zone table also rebuilds its ID-to-name dictionary,
 * which keeps each table and its lookup in step. Fields with no initializer start as null, not
 * empty; the rest start as empty strings, empty collections or false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using AppLib.Data.model;
using DevExpress.Xpf.Editors;
using objEmail = Ingress.systemsetting.objActivityEmail;

namespace Ingress.reports
{
    // The state that wReportOptions' pieces use and declare nowhere, declared once.
    public partial class wReportOptions
    {
        // The schedule being edited ("" for a new one), the template it copies, the row a report hands over.
        private string schedulerId { get => sSchedulerID; set => sSchedulerID = value; }
        /// <summary>
        /// Read-only twin of schedulerId, and both use sSchedulerID. A value set through
        /// schedulerId is what this returns, and a new schedule reads as the empty string that
        /// sSchedulerID starts with.
        /// </summary>
        private string reportSchedulerID => sSchedulerID;
        /// <summary>
        /// Starts empty and, unlike the scheduler ID, has no alias.
        /// </summary>
        private string iReportID = string.Empty;
        /// <summary>
        /// Has no setter, so the template is changed by assigning dtData. Until then it returns
        /// null, so code reading its rows must allow for null.
        /// </summary>
        private DataTable dtReportTemplate => dtData;
        private DataTable dtData = null;
        /// <summary>
        /// Starts as an empty list rather than null, so counting or looping over it before any load
        /// gives zero items.
        /// </summary>
        private List<ReportModel> objAllReports = new List<ReportModel>();

        // E-mail of the schedule.
        private objReportOptions emailSetting = new objReportOptions();
        /// <summary>
        /// emailList and chkRecipient return the same collection, and otherEmailList and chkCC
        /// return the other one. An address added through one name is seen through its twin, and
        /// bindings to either name get the same change notices.
        /// </summary>
        private ObservableCollection<objEmail> emailList => _listEmail;
        private ObservableCollection<objEmail> otherEmailList => _listEmail_CC;
        private ObservableCollection<objEmail> chkRecipient => _listEmail;
        private ObservableCollection<objEmail> chkCC => _listEmail_CC;
        private ObservableCollection<objEmail> _listEmail = new ObservableCollection<objEmail>();
        private ObservableCollection<objEmail> _listEmail_CC = new ObservableCollection<objEmail>();
        /// <summary>
        /// These write through to emailSetting, so emailSetting always holds the latest subject and
        /// body with no separate copy step.
        /// </summary>
        private string sEmailSubject { get => emailSetting.email_subject; set => emailSetting.email_subject = value; }
        private string sEmailMessage { get => emailSetting.email_body; set => emailSetting.email_body = value; }

        // Export.
        private objExportOptions exportOptions = new objExportOptions();
        /// <summary>
        /// A second instance, separate from exportOptions, so changing one leaves the other as it
        /// was.
        /// </summary>
        private objExportOptions _oExportOptions = new objExportOptions();
        private string sExportOptions = string.Empty;

        // Loaded language and theme; the window's hidden-instance marker.
        private string sLoadedLanguage = string.Empty;
        /// <summary>
        /// Starts empty, so a first comparison with the current theme always counts as a change.
        /// </summary>
        private string sLoadedTheme = string.Empty;
        private string sSchedulerID = string.Empty;
        private string userLanguage = string.Empty;
        private object ULG14rwKglj = null;
        private bool bReloadData = false;
        /// <summary>
        /// Plain instance fields that hold their own names as text; English is "English" and
        /// Chinese is "Chinese".
        /// </summary>
        private string English = "English";
        private string Chinese = "Chinese";

        // Filters: selections, their lists, texts and tooltips.
        private bool isUserSelection { get => IsUserSelection; set => IsUserSelection = value; }
        /// <summary>
        /// isUserSelection above is only another name for this bool, so setting either one sets
        /// both.
        /// </summary>
        private bool IsUserSelection = false;
        private bool IsAllUser = false;
        private bool IsAllDevice = false;
        private bool IsAllDoor = false;
        private bool IsAllEvent_Ingressus = false;
        private bool IsAllEvent_StandAlone = false;
        /// <summary>
        /// The only filter flag here with no alias; it starts false.
        /// </summary>
        private bool include_subdept;
        private bool all_leavetype { get => bAllLeaveType; set => bAllLeaveType = value; }
        private bool all_zone { get => bAllZone; set => bAllZone = value; }
        /// <summary>
        /// Each of these two aliases reads and writes the IsAllEvent field named on its own line,
        /// so setting all_systemEvents_query changes IsAllEvent_Ingressus.
        /// </summary>
        private bool all_ingressusEvents_query { get => IsAllEvent_StandAlone; set => IsAllEvent_StandAlone = value; }
        private bool all_systemEvents_query { get => IsAllEvent_Ingressus; set => IsAllEvent_Ingressus = value; }
        /// <summary>
        /// all_dept shares IsAllUser, while all_device and all_door share IsAllDevice and
        /// IsAllDoor.
        /// </summary>
        private bool all_dept { get => IsAllUser; set => IsAllUser = value; }
        private bool all_device { get => IsAllDevice; set => IsAllDevice = value; }
        private bool all_door { get => IsAllDoor; set => IsAllDoor = value; }
        /// <summary>
        /// The roster, schedule, leave-type and zone flags are kept in the bAll fields declared
        /// further down, which start false.
        /// </summary>
        private bool all_roster { get => bAllRoster; set => bAllRoster = value; }
        private bool all_schedule { get => bAllSchedule; set => bAllSchedule = value; }
        private DataTable dtUser = new DataTable();
        private DataTable dtUserDept = new DataTable();
        private DataTable dtDepartment { get => dtUserDept; set => dtUserDept = value; }
        /// <summary>
        /// Starts with three columns, so door rows can be added before any table is loaded.
        /// Assigning dt_Door replaces the whole table, columns included.
        /// </summary>
        private DataTable dtDoor = new DataTable { Columns = { "DoorID", "DoorName", "DoorGroup" } };
        // A loaded schedule's leave types and zone types: their rows (ID, name) are also the pickers' choices that GetLeaveType / GetZone save.
        private DataTable dt_LeaveType { get => dtLoadedLeaveType; set => dictLeaveType = IdsAndNames(dtLoadedLeaveType = value); }
        /// <summary>
        /// Each setter stores the table first and then rebuilds the dictionary from it, all in one
        /// expression. Until a table is assigned, the getter returns null while the dictionary
        /// stays the empty one it starts as.
        /// </summary>
        private DataTable dt_Zone { get => dtLoadedZone; set => dictZoneType = IdsAndNames(dtLoadedZone = value); }
        private DataTable dtLoadedLeaveType, dtLoadedZone;
        /// <summary>
        /// Reads column 0 as the key and column 1 as the name, by position, so the first two
        /// columns must be ID then name. For example, rows ("1","Annual") and ("2","Sick") give
        /// {"1":"Annual","2":"Sick"}. A DBNull cell becomes an empty string. A repeated ID makes
        /// ToDictionary throw ArgumentException, and a null table makes AsEnumerable throw
        /// ArgumentNullException. After a throw, the table field already holds the new table but
        /// the dictionary keeps its old contents.
        /// </summary>
        private static Dictionary<string, string> IdsAndNames(DataTable rows) => rows.AsEnumerable().ToDictionary(r => r[0].ToString(), r => r[1].ToString());
        private DataTable dt_Door { get => dtDoor; set => dtDoor = value; }
        private DataTable dt_Roster { get => dtRoster; set => dtRoster = value; }
        private DataTable dt_Schedule { get => dtSchedule; set => dtSchedule = value; }
        private DataTable dtRoster = new DataTable();
        private DataTable dtSchedule = new DataTable();
        private Dictionary<string, string> dictLeaveType = new Dictionary<string, string>();
        private Dictionary<string, string> dictZoneType = new Dictionary<string, string>();
        /// <summary>
        /// dictEvent and dictEvent2 below are aliases of these two dictionaries, so assigning
        /// through either name replaces the dictionary that both names see.
        /// </summary>
        private Dictionary<string, string> dicivtDevice = new Dictionary<string, string>();
        private Dictionary<string, string> dicisaDevice = new Dictionary<string, string>();
        private Dictionary<string, string> dictEvent { get => dicivtDevice; set => dicivtDevice = value; }
        private Dictionary<string, string> dictEvent2 { get => dicisaDevice; set => dicisaDevice = value; }
        private bool bAllRoster, bAllSchedule, bAllLeaveType, bAllZone;
        private string SelectedDevice = string.Empty;
        private string SelectedEvent = string.Empty;
        /// <summary>
        /// deviceIDs shares sIVTDevice_SN, so it starts as the empty string.
        /// </summary>
        private string deviceIDs { get => sIVTDevice_SN; set => sIVTDevice_SN = value; }
        private string device_filters = string.Empty;
        private string lookup_txtAll_Text = string.Empty;
        private string rDataDoor = string.Empty, rDataLeaveType = string.Empty, rDataRoster = string.Empty, rDataSchedule = string.Empty, rDataZone = string.Empty;
        /// <summary>
        /// These lists have no initializer and stay null until assigned, so code that reads them
        /// before a load must check for null.
        /// </summary>
        private List<string> list_user, departmentList, deviceList, doorList, eventList, leaveTypeList, rosterList, scheduleList, zoneList;
        /// <summary>
        /// Unlike the sDevice-style fields below, these texts and tooltips start as null, not as
        /// empty strings.
        /// </summary>
        private string userText, userTooltip, departmentText, departmentTooltip, deviceText, deviceTooltip, doorText, doorTooltip, eventText, eventTooltip;
        private string leaveTypeText, leaveTypeTooltip, rosterText, rosterTooltip, scheduleText, scheduleTooltip, zoneText, zoneTooltip;
        private List<string> _lstDoors, _lstEventType, _lstFullName, _lstUserDepts, _lstUserName, _lstivtDevice;
        private List<string> lstLeaveTypeName, lstZoneTypeName, lstRosterName, lstScheduleName;
        private string sDevice = string.Empty, sDevice_hint = string.Empty, sISADevice = string.Empty, sIVTDevice = string.Empty, sIVTDevice_SN = string.Empty;
        private string sDoorName = string.Empty, sDoorName_hint = string.Empty, sDoorText = string.Empty;
        private string sEventType = string.Empty, sEventTypeIndex = string.Empty, sEventType_All = string.Empty, sEventType_hint = string.Empty;
        private string sFullName = string.Empty, sFullName_hint = string.Empty, sUserIDList = string.Empty, sUserListName = string.Empty;
        private string sUserDeptList = string.Empty, sUserDeptName = string.Empty, sUserDeptName_hint = string.Empty;
        /// <summary>
        /// These texts and hints start as null as well.
        /// </summary>
        private string sLeaveTypeText, sRosterText, sScheduleText, sScheduleName_hint, sAllText, sZoneTypeName_hint, sRosterName_hint, sZoneTypeName, sLeaveTypeName, sLeaveTypeName_hint, sZoneTypeText, sRosterName, sScheduleName;
        private string advancedFilter1 = string.Empty, advancedFilter2 = string.Empty;

        // Options.
        private string defaultOptionText = string.Empty, optionValue = string.Empty, lastOptionValue = string.Empty;
        /// <summary>
        /// These option flags have no initializer, so every option starts unchecked.
        /// </summary>
        private bool absentOption1, absentOption2, absentOption3, earlyOutOption1, earlyOutOption2, earlyOutOption3, extendedBreakOption1, extendedBreakOption2, extendedBreakOption3;
        /// <summary>
        /// The check-box groups start as empty lists; each window instance gets its own lists.
        /// </summary>
        private List<CheckEdit> mFirstCheckGroup = new List<CheckEdit>(), mSecondCheckGroup = new List<CheckEdit>(), mThirdCheckGroup = new List<CheckEdit>();
        private List<CheckEdit> chkAttSummaryOption = new List<CheckEdit>(), chkRosterSummaryOption = new List<CheckEdit>(), chkHealthOption = new List<CheckEdit>();
        private List<CheckEdit> extraCheckEdits = new List<CheckEdit>(), healthCheckEdits = new List<CheckEdit>(), optionCheckEdits = new List<CheckEdit>(), tardinessCheckEdits = new List<CheckEdit>();
        private List<CheckEdit> attSummaryCheckEdits = new List<CheckEdit>(), tardinessOptionCheckEdits = new List<CheckEdit>(), healthOptionCheckEdits = new List<CheckEdit>();
        /// <summary>
        /// Header and recurrence selections start empty, as do the six recurrence sets below.
        /// </summary>
        private List<string> headerSelections = new List<string>(), recurrenceSelections = new List<string>();
        private List<string> recurrenceSet1 = new List<string>(), recurrenceSet2 = new List<string>(), recurrenceSet3 = new List<string>(), recurrenceSet4 = new List<string>(), recurrenceSet5 = new List<string>(), recurrenceSet6 = new List<string>();

        // Captions.
        private string mCaptionWorkDoneInDays, mCaptionWorkDoneAlternate, mCaptionByShift, mCaptionByRule, mCaptionByShiftOption, mCaptionByRuleOption;
        private string mCaptionIncludeAbsentWithoutShift, mCaptionIncludeOnLeaveWithoutShift, mCaptionIncludeHolidayWithoutShift, mCaptionIncludeScheduleWithoutShift;
        private string mCaptionIncludeAbsentWithoutRule, mCaptionIncludeOnLeaveWithoutRule, mCaptionIncludeHolidayWithoutRule, mCaptionIncludeScheduleWithoutRule;
        private string mCaptionEmployeeClockingLogs, mCaptionShowDormantFace, mCaptionEmployeeDetailed, mCaptionAppendPdf, mCaptionShowCoord, mCaptionDData, mCaptionFailAttStatus;
        private string mCaptionExtra01, mCaptionExtra02, mCaptionExtra03, mCaptionExtra04, mCaptionExtra05, mCaptionExtra06, mCaptionExtra07, mCaptionExtra08, mCaptionExtra09, mCaptionExtra10, mCaptionExtra11;
        /// <summary>
        /// Both hold their own names as text.
        /// </summary>
        private string strWorkDoneInDaysByRoster = "WorkDoneInDaysByRoster", strWorkDoneInDaysByRosterDay = "WorkDoneInDaysByRosterDay";

        // The sort keys offered per report, each its own name as text.
        private string strOrderByAccessGroup = "AccessGroup", strOrderByCode = "Code", strOrderByDepartment = "Department", strOrderByDevice = "Device";
        private string strOrderByDeviceDoor = "DeviceDoor", strOrderByDeviceName = "DeviceName", strOrderByDoor = "Door", strOrderByDoorStatus = "DoorStatus";
        private string strOrderByDutyGroup = "DutyGroup", strOrderByDutyGroupName = "DutyGroupName", strOrderByEvent = "Event", strOrderByGroup = "Group";
        private string strOrderByHoliday = "Holiday", strOrderByLeaveCode = "LeaveCode", strOrderByModule = "Module", strOrderByName = "Name";
        private string strOrderByPlateNo = "PlateNo", strOrderByRoster = "Roster", strOrderBySchedule = "Schedule", strOrderBySortNo = "SortNo";
        private string strOrderByTime = "Time", strOrderByTimeSlot = "TimeSlot", strOrderByTimeSlotSortNo = "TimeSlotSortNo", strOrderByUser = "User";
        private string strOrderByZone = "Zone", strOrderByZoneType = "ZoneType";
    }
}

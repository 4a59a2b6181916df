/*
 * Swaps the report parameter panel shown in the main window to match currentScreenName, which must
 * be set before LoadUI_Report is called. The method first refuses to run while
 * IsServerConfigurationChange() returns true or while SystemSettings.IsEditState or
 * SystemSettings.IsGenerateReport is set. Otherwise it shows the wait cursor and the toolbar,
 * clears the selected parameter panel and report GUID, and applies a privilege redirect away from
 * the scheduler. It then records the name as gCurrentSelectedReportType and runs the one switch
 * case whose label equals that name. Most cases build their panel once into a MainWindow field,
 * call LoadUI on it each time, sometimes with a mode argument, and place it in Tool or, for export
 * and scheduling, in Tool1. Exceptions are logged, and the cursor returns to the arrow at the end.
 */
using AppLib.lib;
using Microsoft.Win32;

using System;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using VideoOS.Platform;
using Rectangle = System.Windows.Shapes.Rectangle;
using System.Windows.Interop;
using AppLib.Data;
using Media = System.Windows.Media;
using Ingress.reports;
using AppLib.IngressLib;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Docking;
using Item = VideoOS.Platform.Item;
using System.Data.SqlClient;
using System.Windows.Threading;
using VideoOS.Platform.UI;
using System.ServiceModel;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DevExpress.Xpf.Ribbon.DXRibbonWindow
    {
        #region REPORT -----------------------------------------

        /// <summary>
        /// NoInlining keeps this method as its own frame, so the JIT never folds it into a caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LoadUI_Report()
        {
            // Everything from the guards to the end of the switch runs inside this try. An
            // exception thrown by any panel constructor or LoadUI call therefore ends the switch
            // early and goes to the logging catch rather than to the caller.
            try
            {
                // The three guards return before the cursor or any selection state changes. A
                // blocked request therefore leaves the current panel, parameters and cursor as
                // they were.
                if (IsServerConfigurationChange())
                {
                    // Returning here also skips the arrow cursor reset at the end of the method.
                    // This matches the guard order, because the wait cursor has not been set yet
                    // on this path.
                    return;
                }

                // While SystemSettings.IsEditState is true, the request is dropped without any
                // message from this method. The caller gets no sign that the panel did not change.
                if (SystemSettings.IsEditState)
                {
                    // Like the other guard returns, this leaves currentScreenName as the caller
                    // set it. gCurrentSelectedReportType therefore still names the previous
                    // report, so the two can differ after a blocked call.
                    return;
                }

                // The third guard checks SystemSettings.IsGenerateReport. As long as it is true,
                // no panel is swapped out and no LoadUI call is made.
                if (SystemSettings.IsGenerateReport)
                {
                    // The guards are tested in a fixed order, but each one simply returns, so the
                    // order only decides which check is evaluated first.
                    return;
                }

                // The wait cursor is set only after the guards pass. The reset below runs after
                // the try/catch, so it is reached after a success, an unmatched name or a caught
                // exception.
                this.Cursor = System.Windows.Input.Cursors.Wait;

                {
                    // The toolbar is turned on by default here. Only the export and scheduler
                    // cases turn it back off.
                    ShowToolBar(true);
                }

                //----------------mark parameter status to empty
                g_currentSelectedReportParameterPanelControl = null;
                // Nothing later in this method assigns either field again. After it returns, even
                // when a cached panel is shown again, the selected parameter panel is null and the
                // report GUID is 0 until other code sets them.
                currentSelectedReportGUID = 0;
                //------------------------

                //------------------------
                if (currentScreenName == "Report_Schedular" && (!AppLib.IngressLib.UserPrivilege.Report.ReportSchedular && !AppLib.IngressLib.UserPrivilege.Report.RunScheduledReportJob))
                {
                    // Users who can neither manage schedules nor run scheduled jobs are sent to
                    // the device activity report. This name matches the "Device_Activity_Report"
                    // case, not the "Device.Activity_Report" case.
                    currentScreenName = "Device_Activity_Report";
                }

                // This runs after the privilege redirect, so the stored report type is the name
                // actually shown, not the one first picked.
                gCurrentSelectedReportType = currentScreenName; //sets the report type string

                // Only one case runs for the selected name. A name with no matching case changes
                // nothing in the switch, so Tool and Tool1 keep the panel they already showed. The
                // parameter reset above still applies.
                switch (currentScreenName)
                {
                    // Labels are compared with currentScreenName by exact, case-sensitive string
                    // equality. The dots, underscores, spaces, hyphens and parentheses in each
                    // label must match the caller's name character for character.
                    case "Device.Activity_Report":
                        {
                            // Most panels are created on first use and kept in their field. Later
                            // selections call LoadUI again on the same instance rather than
                            // building a new one.
                            if (objReport_Device == null)
                            {
                                // The new panel is stored in a MainWindow field, so it lives as
                                // long as the window does and is reused by every later call that
                                // picks this name.
                                objReport_Device = new Ingress.reports.pnlReport_Device();
                            }

                            // LoadUI runs on every selection, including the first. A cached panel
                            // therefore gets its LoadUI call each time it is picked, not only when
                            // it is built.
                            objReport_Device.LoadUI();

                            // Assigning Content replaces whatever Tool showed before. The panel
                            // that was displaced is still referenced by its own field and can be
                            // shown again without being rebuilt.
                            Tool.Content = objReport_Device;

                            break;
                        }

                    // This case follows the same pattern as the device case: create if null, call
                    // LoadUI, then show in Tool. Only the field and the panel type differ.
                    case "User.Listing_Report":
                        {
                            if (objReport_User == null)
                            {
                                objReport_User = new Ingress.reports.pnlReport_User();
                            }

                            objReport_User.LoadUI();

                            Tool.Content = objReport_User;

                            break;
                        }

                    // The label differs from the field and class names:
                    // "Key_Card.Listing_(Personnel)" is served by objReport_QRUser and
                    // pnlReport_QRUser, so search by the label when tracing this report.
                    case "Key_Card.Listing_(Personnel)":
                        {
                            if (objReport_QRUser == null)
                            {
                                objReport_QRUser = new Ingress.reports.pnlReport_QRUser();
                            }

                            objReport_QRUser.LoadUI();

                            Tool.Content = objReport_QRUser;

                            break;
                        }

                    // The door, zone, access level, holiday and timeset listings that follow each
                    // own a separate cached field and panel type and share no state with each
                    // other.
                    case "Door.Listing_Report":
                        {
                            if (objReport_Door == null)
                            {
                                objReport_Door = new Ingress.reports.pnlReport_Door();
                            }

                            objReport_Door.LoadUI();

                            Tool.Content = objReport_Door;

                            break;
                        }

                    case "Zone.Listing_Report":
                        {
                            if (objReport_Zone == null)
                            {
                                objReport_Zone = new Ingress.reports.pnlReport_Zone();
                            }

                            objReport_Zone.LoadUI();

                            Tool.Content = objReport_Zone;

                            break;
                        }

                    // The access level panel is cached in objReport_AccessLevel. Once built, it is
                    // reused for the rest of the window's life.
                    case "Access_Level.Listing_Report":
                        {
                            if (objReport_AccessLevel == null)
                            {
                                objReport_AccessLevel = new Ingress.reports.pnlReport_AccessLevel();
                            }

                            objReport_AccessLevel.LoadUI();

                            Tool.Content = objReport_AccessLevel;

                            break;
                        }

                    case "Holiday.Listing_Report":
                        {
                            if (objReport_Holiday == null)
                            {
                                objReport_Holiday = new Ingress.reports.pnlReport_Holiday();
                            }

                            objReport_Holiday.LoadUI();

                            Tool.Content = objReport_Holiday;

                            break;
                        }

                    // The timeset listing follows the same lazy create, reload and show steps, and
                    // places its panel in Tool.
                    case "Timeset.Listing_Report":
                        {
                            if (objReport_Timeset == null)
                            {
                                objReport_Timeset = new Ingress.reports.pnlReport_Timeset();
                            }

                            objReport_Timeset.LoadUI();

                            Tool.Content = objReport_Timeset;

                            break;
                        }

                    // This label contains spaces around a hyphen, unlike the dotted and
                    // underscored labels above. A caller passing the name without those spaces
                    // would hit no case.
                    case "Access Control - Event.Report":
                        {
                            if (objReport_AccessControlEvent == null)
                            {
                                objReport_AccessControlEvent = new Ingress.reports.pnlReport_AccessControl_Event();
                            }

                            objReport_AccessControlEvent.LoadUI();

                            Tool.Content = objReport_AccessControlEvent;

                            break;
                        }

                    // The user movement label uses the same spaced hyphen form as the access
                    // control event label above and must be matched exactly.
                    case "User - Movement.Report":
                        {
                            if (objReport_UserMovement == null)
                            {
                                objReport_UserMovement = new Ingress.reports.pnlReport_UserMovement();
                            }

                            objReport_UserMovement.LoadUI();

                            Tool.Content = objReport_UserMovement;

                            break;
                        }

                    // This is the target of the privilege redirect before the switch. When the
                    // redirect fires, this case builds or reloads objReport_DeviceActivity, and
                    // gCurrentSelectedReportType already holds this name.
                    case "Device_Activity_Report":
                        {
                            if (objReport_DeviceActivity == null)
                            {
                                objReport_DeviceActivity = new Ingress.reports.pnlReport_DeviceActivity();
                            }

                            objReport_DeviceActivity.LoadUI();

                            Tool.Content = objReport_DeviceActivity;

                            break;
                        }

                    // The transaction listing panel is held in objReport_TransactionListing and
                    // shown in Tool. Like most panels here, it is constructed at most once.
                    case "Transaction_Listing":
                        {
                            if (objReport_TransactionListing == null)
                            {
                                objReport_TransactionListing = new Ingress.reports.pnlReport_TransactionListing();
                            }

                            objReport_TransactionListing.LoadUI();

                            Tool.Content = objReport_TransactionListing;

                            break;
                        }

                    // The device user listing keeps its own cached panel, separate from the device
                    // and user listing panels above.
                    case "Device_User_Listing":
                        {
                            if (objReport_DeviceUserListing == null)
                            {
                                objReport_DeviceUserListing = new Ingress.reports.pnlReport_DeviceUserListing();
                            }

                            objReport_DeviceUserListing.LoadUI();

                            Tool.Content = objReport_DeviceUserListing;

                            break;
                        }

                    // "Entry_Exit" is served by a field named objReport_DeviceEntryExit that holds
                    // a pnlReport_EntryExit.
                    case "Entry_Exit":
                        {
                            if (objReport_DeviceEntryExit == null)
                            {
                                objReport_DeviceEntryExit = new Ingress.reports.pnlReport_EntryExit();
                            }

                            objReport_DeviceEntryExit.LoadUI();

                            Tool.Content = objReport_DeviceEntryExit;

                            break;
                        }

                    // The device connectivity status panel is cached in
                    // objReport_DeviceConnectivity and reloaded on every selection.
                    case "Device_Connectivity_Status":
                        {
                            if (objReport_DeviceConnectivity == null)
                            {
                                objReport_DeviceConnectivity = new Ingress.reports.pnlReport_DeviceConnectivity();
                            }

                            objReport_DeviceConnectivity.LoadUI();

                            Tool.Content = objReport_DeviceConnectivity;

                            break;
                        }

                    case "Daily_Attendance_Sheet":
                        {
                            if (objReport_AttendanceSheet == null)
                            {
                                objReport_AttendanceSheet = new Ingress.reports.pnlReport_AttendanceSheet();
                            }

                            // One attendance sheet panel is shared by the daily, weekly, monthly
                            // and tabular cases. The mode string passed to LoadUI is the only
                            // difference, so each selection reloads the same instance in a new
                            // mode.
                            objReport_AttendanceSheet.LoadUI("DAILY");
                            // Whichever attendance sheet case runs first creates the shared panel.
                            // All four test the same field, so the order in which users pick them
                            // does not matter.
                            Tool.Content = objReport_AttendanceSheet;
                            break;
                        }

                    // Example: picking Daily_Attendance_Sheet and then Weekly_Attendance_Sheet
                    // creates the panel once, on Daily. Weekly finds the field set, calls
                    // LoadUI("WEEKLY") on that same instance, and assigns the same object to
                    // Tool.Content again.
                    case "Weekly_Attendance_Sheet":
                        {
                            if (objReport_AttendanceSheet == null)
                            {
                                objReport_AttendanceSheet = new Ingress.reports.pnlReport_AttendanceSheet();
                            }

                            objReport_AttendanceSheet.LoadUI("WEEKLY");
                            Tool.Content = objReport_AttendanceSheet;
                            break;
                        }

                    case "Monthly_Attendance_Sheet":
                        {
                            if (objReport_AttendanceSheet == null)
                            {
                                objReport_AttendanceSheet = new Ingress.reports.pnlReport_AttendanceSheet();
                            }

                            // The monthly sheet reuses the shared attendance sheet instance with
                            // the "MONTHLY" mode string.
                            objReport_AttendanceSheet.LoadUI("MONTHLY");
                            Tool.Content = objReport_AttendanceSheet;
                            break;
                        }
                    // The tabular sheet is the fourth mode on the same panel and passes "TABULAR"
                    // to LoadUI.
                    case "Tabular_Attendance_Sheet":
                        {
                            if (objReport_AttendanceSheet == null)
                            {
                                objReport_AttendanceSheet = new Ingress.reports.pnlReport_AttendanceSheet();
                            }

                            objReport_AttendanceSheet.LoadUI("TABULAR");
                            Tool.Content = objReport_AttendanceSheet;
                            break;
                        }

                    // "Clocking_Chronology" is served by the objReport_Tardiness field and a
                    // pnlReport_Tardiness panel. The label and the type names differ.
                    case "Clocking_Chronology":
                        {
                            if (objReport_Tardiness == null)
                            {
                                objReport_Tardiness = new Ingress.reports.pnlReport_Tardiness();
                            }

                            objReport_Tardiness.LoadUI();

                            Tool.Content = objReport_Tardiness;

                            break;
                        }

                    // The on-leave listing panel is cached in objReport_OnLeaveListing and shown
                    // in Tool.
                    case "On_Leave_Listing":
                        {
                            if (objReport_OnLeaveListing == null)
                            {
                                objReport_OnLeaveListing = new Ingress.reports.pnlReport_OnLeaveListing();
                            }

                            objReport_OnLeaveListing.LoadUI();

                            Tool.Content = objReport_OnLeaveListing;

                            break;
                        }

                    // The error log and client log listings use two separate panel types and
                    // fields, so each keeps its own instance.
                    case "Error_Log.Listing_Report":
                        {
                            if (objReport_Log_Error == null)
                            {
                                objReport_Log_Error = new Ingress.reports.pnlReport_Log_Error();
                            }

                            objReport_Log_Error.LoadUI();

                            Tool.Content = objReport_Log_Error;

                            break;
                        }

                    // The client log panel is created on first selection and reloaded on each
                    // later one, like the error log panel above.
                    case "Client_Log.Listing_Report":
                        {
                            if (objReport_Log_Client == null)
                            {
                                objReport_Log_Client = new Ingress.reports.pnlReport_Log_Client();
                            }

                            objReport_Log_Client.LoadUI();

                            Tool.Content = objReport_Log_Client;

                            break;
                        }

                    case "Clocking_Schedule":
                        {
                            if (objReport_ClockingSchedule == null)
                            {
                                objReport_ClockingSchedule = new Ingress.reports.pnlReport_ClockingSchedule();
                            }

                            // The clocking schedule panel's LoadUI takes a string argument, and
                            // this call passes an empty string.
                            objReport_ClockingSchedule.LoadUI("");
                            Tool.Content = objReport_ClockingSchedule;

                            break;
                        }

                    // The duty calendar follows the plain pattern: lazy creation, a parameterless
                    // LoadUI, then display in Tool.
                    case "Duty_Calendar":
                        {
                            if (objReport_DutyCalendar == null)
                            {
                                objReport_DutyCalendar = new Ingress.reports.pnlReport_DutyCalendar();
                            }

                            objReport_DutyCalendar.LoadUI();

                            Tool.Content = objReport_DutyCalendar;

                            break;
                        }

                    case "Daily_Attendance_Summary":
                        {
                            if (objReport_AttendanceSummary == null)
                            {
                                objReport_AttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            // One summary panel is shared by six cases. The DAILY, WEEKLY,
                            // MONTHLY, PERIOD, DAILY_COMPACT and WEEKLY_COMPACT strings pick the
                            // layout on the same instance.
                            objReport_AttendanceSummary.LoadUI("DAILY");
                            // The same instance is shown for every summary mode. After LoadUI,
                            // Tool.Content may already hold this exact object when switching
                            // between two summary reports.
                            Tool.Content = objReport_AttendanceSummary;

                            break;
                        }

                    case "Weekly_Attendance_Summary":
                        {
                            if (objReport_AttendanceSummary == null)
                            {
                                objReport_AttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            // Example: choosing Monthly_Attendance_Summary and then
                            // Weekly_Attendance_Summary_(Compact) builds the summary panel once.
                            // The second pick calls LoadUI("WEEKLY_COMPACT") on that existing
                            // instance.
                            objReport_AttendanceSummary.LoadUI("WEEKLY");
                            Tool.Content = objReport_AttendanceSummary;

                            break;
                        }

                    case "Monthly_Attendance_Summary":
                        {
                            if (objReport_AttendanceSummary == null)
                            {
                                objReport_AttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            objReport_AttendanceSummary.LoadUI("MONTHLY");
                            Tool.Content = objReport_AttendanceSummary;

                            break;
                        }

                    case "Period_Attendance_Summary":
                        {
                            if (objReport_AttendanceSummary == null)
                            {
                                objReport_AttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            // The period summary passes "PERIOD" to the shared summary panel. It
                            // is the only summary mode whose name has no daily, weekly or monthly
                            // prefix.
                            objReport_AttendanceSummary.LoadUI("PERIOD");
                            Tool.Content = objReport_AttendanceSummary;

                            break;
                        }

                    case "Daily_Attendance_Summary_(Compact)":
                        {
                            if (objReport_AttendanceSummary == null)
                            {
                                objReport_AttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            // Compact variants reuse objReport_AttendanceSummary too. Compact and
                            // non-compact selections run on one object rather than on two separate
                            // panels.
                            objReport_AttendanceSummary.LoadUI("DAILY_COMPACT");
                            Tool.Content = objReport_AttendanceSummary;

                            break;
                        }

                    case "Weekly_Attendance_Summary_(Compact)":
                        {
                            if (objReport_AttendanceSummary == null)
                            {
                                objReport_AttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            objReport_AttendanceSummary.LoadUI("WEEKLY_COMPACT");
                            Tool.Content = objReport_AttendanceSummary;

                            break;
                        }

                    case "Gross_Wages_(Overall)":
                        {
                            if (objReport_GrossWages == null)
                            {
                                objReport_GrossWages = new Ingress.reports.pnlReport_GrossWages();
                            }

                            // The overall and compact gross wage cases share one panel. False is
                            // passed for the overall report and true for the compact one.
                            objReport_GrossWages.LoadUI(false);
                            Tool.Content = objReport_GrossWages;

                            break;
                        }

                    case "Gross_Wages_(Compact)":
                        {
                            if (objReport_GrossWages == null)
                            {
                                objReport_GrossWages = new Ingress.reports.pnlReport_GrossWages();
                            }

                            // The compact gross wage case passes true to the shared instance.
                            // Switching between the overall and compact labels therefore reloads
                            // one panel with a different flag.
                            objReport_GrossWages.LoadUI(true);
                            Tool.Content = objReport_GrossWages;

                            break;
                        }

                    // The department listing panel is cached in objReport_DepartmentListing and
                    // shown in Tool.
                    case "Department_Listing":
                        {
                            if (objReport_DepartmentListing == null)
                            {
                                objReport_DepartmentListing = new Ingress.reports.pnlReport_DepartmentListing();
                            }

                            objReport_DepartmentListing.LoadUI();

                            Tool.Content = objReport_DepartmentListing;

                            break;
                        }

                    // The remark listing keeps its own cached panel, reloaded on every selection.
                    case "Remark_Listing":
                        {
                            if (objReport_RemarkListing == null)
                            {
                                objReport_RemarkListing = new Ingress.reports.pnlReport_RemarkListing();
                            }

                            objReport_RemarkListing.LoadUI();

                            Tool.Content = objReport_RemarkListing;

                            break;
                        }
                    // The job cost analysis panel is built on first use and reused afterwards.
                    case "Job_Cost_Analysis":
                        {
                            if (objReport_JobCostAnalysis == null)
                            {
                                objReport_JobCostAnalysis = new Ingress.reports.pnlReport_JobCostAnalysis();
                            }

                            objReport_JobCostAnalysis.LoadUI();

                            Tool.Content = objReport_JobCostAnalysis;

                            break;
                        }

                    // The detailed ETC report panel is held in objReport_DetailedETC and follows
                    // the usual create, load and show steps.
                    case "Detailed_ETC_Report":
                        {
                            if (objReport_DetailedETC == null)
                            {
                                objReport_DetailedETC = new Ingress.reports.pnlReport_DetailedETC();
                            }

                            objReport_DetailedETC.LoadUI();

                            Tool.Content = objReport_DetailedETC;

                            break;
                        }

                    // The weekly and monthly staff rosters use two separate panel classes and
                    // fields, unlike the attendance reports, which share one panel across modes.
                    case "Weekly_Staff_Roster":
                        {
                            if (objReport_WeeklyStaffRoster == null)
                            {
                                objReport_WeeklyStaffRoster = new Ingress.reports.pnlReport_WeeklyStaffRoster();
                            }

                            objReport_WeeklyStaffRoster.LoadUI();

                            Tool.Content = objReport_WeeklyStaffRoster;

                            break;
                        }

                    case "Monthly_Staff_Roster":
                        {
                            if (objReport_MonthlyStaffRoster == null)
                            {
                                objReport_MonthlyStaffRoster = new Ingress.reports.pnlReport_MonthlyStaffRoster();
                            }

                            objReport_MonthlyStaffRoster.LoadUI();

                            Tool.Content = objReport_MonthlyStaffRoster;

                            break;
                        }

                    // This label mixes a camel case prefix with the dotted ".Listing_Report"
                    // suffix used by the earlier listing labels.
                    case "MonthlyPayClass.Listing_Report":
                        {
                            if (objReport_MonthlyPayClass == null)
                            {
                                objReport_MonthlyPayClass = new Ingress.reports.pnlReport_MonthlyPayClass();
                            }

                            objReport_MonthlyPayClass.LoadUI();

                            Tool.Content = objReport_MonthlyPayClass;

                            break;
                        }

                    // The label "FireRollCall" has no separators, so it must be passed exactly in
                    // this form.
                    case "FireRollCall": 
                        {
                            if (objReport_FireRollCall == null)
                            {
                                objReport_FireRollCall = new Ingress.reports.pnlReport_FireRollCall();
                            }

                            objReport_FireRollCall.LoadUI();

                            Tool.Content = objReport_FireRollCall;

                            break;
                        }

                    // Unlike the other cases, the VMS panel is built new on every selection. The
                    // four VMS cases share one field, and each passes its own number to LoadUI.
                    case "VMS_LPR_Report":
                        {
                            // Because a new instance replaces the field each time, any state the
                            // previous VMS panel held is not carried over.
                            objReport_VMS = new Ingress.reports.pnlReport_VMS();
                            // LoadUI receives a different integer in each VMS case: 1 goes with
                            // VMS_LPR_Report, and 2, 3 and 4 go with the three cases below.
                            objReport_VMS.LoadUI(1);

                            Tool.Content = objReport_VMS;

                            break;
                        }

                    case "VMS_Carpark_Parking_Count":
                        {
                            // Example: picking VMS_LPR_Report and then VMS_Carpark_Parking_Count
                            // builds two separate pnlReport_VMS objects. The field and
                            // Tool.Content end up pointing to the second one, and this method
                            // holds no reference to the first.
                            objReport_VMS = new Ingress.reports.pnlReport_VMS();
                            objReport_VMS.LoadUI(2);

                            Tool.Content = objReport_VMS;

                            break;
                        }

                    case "VMS_Report_3":
                        {
                            // The third numbered VMS report also replaces objReport_VMS with a
                            // fresh instance before calling LoadUI(3).
                            objReport_VMS = new Ingress.reports.pnlReport_VMS();
                            objReport_VMS.LoadUI(3);

                            Tool.Content = objReport_VMS;

                            break;
                        }

                    case "VMS_Report_4":
                        {
                            // The fourth numbered VMS report builds a new instance and passes 4.
                            objReport_VMS = new Ingress.reports.pnlReport_VMS();
                            objReport_VMS.LoadUI(4);

                            Tool.Content = objReport_VMS;

                            break;
                        }

                    case "VMS_Statistical_Report":
                        {
                            // The statistical VMS panel uses its own field and is cached like the
                            // other panels, unlike the four numbered VMS cases above.
                            if (objReport_VMS_Statistical == null)
                            {
                                objReport_VMS_Statistical = new Ingress.reports.pnlReport_VMS_Statistical();
                            }

                            objReport_VMS_Statistical.LoadUI();

                            Tool.Content = objReport_VMS_Statistical;

                            break;
                        }

                    // The export and scheduler panels hide the toolbar shown above and go into
                    // Tool1 instead of Tool. Every other case leaves the toolbar visible and fills
                    // Tool.
                    case "Export_Report":
                        {
                            // The export scheduler panel is cached in objExportScheduler,
                            // separately from the report scheduler panel.
                            if (objExportScheduler == null)
                            {
                                objExportScheduler = new Ingress.reports.pnlExportScheduler();
                            }

                            // The toolbar is hidden before LoadUI, so the scheduler panel loads
                            // with the toolbar already off.
                            ShowToolBar(false);

                            objExportScheduler.LoadUI();

                            // Tool1 is a separate content host from Tool. After the export or
                            // scheduler panel is chosen, Tool still holds whatever report panel it
                            // showed before.
                            Tool1.Content = objExportScheduler;

                            break;
                        }

                    // Only users with ReportSchedular or RunScheduledReportJob reach this case,
                    // because everyone else was redirected to the device activity report before
                    // the switch.
                    case "Report_Schedular":
                        {
                            if (objReport_Scheduller == null)
                            {
                                objReport_Scheduller = new Ingress.reports.pnlReportScheduler();
                            }

                            ShowToolBar(false);

                            objReport_Scheduller.LoadUI();

                            // The scheduler panel replaces whatever Tool1 held, such as the export
                            // panel, while both stay cached in their own fields.
                            Tool1.Content = objReport_Scheduller;

                            break;
                        }

                    // The three health screen reports each own a cached panel and appear in Tool
                    // with the toolbar left visible.
                    case "HealthScreenListing":
                        {
                            if (objReport_HealthScreenListing == null)
                            {
                                objReport_HealthScreenListing = new Ingress.reports.pnlReport_HealthScreenListing();
                            }

                            objReport_HealthScreenListing.LoadUI();

                            Tool.Content = objReport_HealthScreenListing;

                            break;
                        }

                    case "HealthScreenSummary":
                        {
                            if (objReport_HealthScreenSummary == null)
                            {
                                objReport_HealthScreenSummary = new Ingress.reports.pnlReport_HealthScreenSummary();
                            }

                            objReport_HealthScreenSummary.LoadUI();

                            Tool.Content = objReport_HealthScreenSummary;

                            break;
                        }

                    // The health screen visitor panel is the last case. A name matching none of
                    // the labels falls through the switch and goes straight to the cursor reset.
                    case "HealthScreenVisitor":
                        {
                            if (objReport_HealthScreenVisitor == null)
                            {
                                objReport_HealthScreenVisitor = new Ingress.reports.pnlReport_HealthScreenVisitor();
                            }

                            objReport_HealthScreenVisitor.LoadUI();

                            Tool.Content = objReport_HealthScreenVisitor;

                            // After any case breaks, control leaves the try normally, skips the
                            // catch, and reaches the arrow cursor reset.
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the exception is not rethrown. The
                // user sees no error, and the content area keeps whatever was last assigned to it.
                clsFuncs.WriteErrorLog("Report", "LoadUI_Report", "Failed to load report panel", ex.Message);
            }

            // This runs on every path that set the wait cursor, because all exceptions inside the
            // try are caught above.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        #endregion
    }
}

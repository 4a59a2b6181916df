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
using DevExpress.XtraReports.Parameters;
using DevExpress.Xpf.Map;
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
            try
            {
                // The three guards return before the cursor or any selection state changes. A
                // blocked request therefore leaves the current panel, parameters and cursor as
                // they were.
                if (IsServerConfigurationChange())
                {
                    return;
                }

                if (SystemSettings.IsEditState)
                {
                    return;
                }

                if (SystemSettings.IsGenerateReport)
                {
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
                currentSelectedReportGUID = 0;
                //------------------------

                //------------------------
                if (gSelectedReportName == "Report_Schedular" && (!AppLib.IngressLib.UserPrivilege.Report.ReportSchedular && !AppLib.IngressLib.UserPrivilege.Report.RunScheduledReportJob))
                {
                    // Users who can neither manage schedules nor run scheduled jobs are sent to
                    // the device activity report. This name matches the "Device_Activity_Report"
                    // case, not the "Device.Activity_Report" case.
                    gSelectedReportName = "Device_Activity_Report";
                }

                // This runs after the privilege redirect, so the stored report type is the name
                // actually shown, not the one first picked.
                gCurrentSelectedReportType = gSelectedReportName; //sets the report type string

                // Only one case runs for the selected name. A name with no matching case changes
                // nothing in the switch, so Tool and Tool1 keep the panel they already showed. The
                // parameter reset above still applies.
                switch (gSelectedReportName)
                {
                    case "Device.Activity_Report":
                        {
                            // Most panels are created on first use and kept in their field. Later
                            // selections call LoadUI again on the same instance rather than
                            // building a new one.
                            if (_pnlReportDevice == null)
                            {
                                _pnlReportDevice = new Ingress.reports.pnlReport_Device();
                            }

                            _pnlReportDevice.LoadUI();

                            Tool.Content = _pnlReportDevice;

                            break;
                        }

                    case "User.Listing_Report":
                        {
                            if (_pnlReportUser == null)
                            {
                                _pnlReportUser = new Ingress.reports.pnlReport_User();
                            }

                            _pnlReportUser.LoadUI();

                            Tool.Content = _pnlReportUser;

                            break;
                        }

                    case "Key_Card.Listing_(Personnel)":
                        {
                            if (_pnlReportQRUser == null)
                            {
                                _pnlReportQRUser = new Ingress.reports.pnlReport_QRUser();
                            }

                            _pnlReportQRUser.LoadUI();

                            Tool.Content = _pnlReportQRUser;

                            break;
                        }

                    case "Door.Listing_Report":
                        {
                            if (_pnlReportDoor == null)
                            {
                                _pnlReportDoor = new Ingress.reports.pnlReport_Door();
                            }

                            _pnlReportDoor.LoadUI();

                            Tool.Content = _pnlReportDoor;

                            break;
                        }

                    case "Zone.Listing_Report":
                        {
                            if (_pnlReportZone == null)
                            {
                                _pnlReportZone = new Ingress.reports.pnlReport_Zone();
                            }

                            _pnlReportZone.LoadUI();

                            Tool.Content = _pnlReportZone;

                            break;
                        }

                    case "Access_Level.Listing_Report":
                        {
                            if (_pnlReportAccessLevel == null)
                            {
                                _pnlReportAccessLevel = new Ingress.reports.pnlReport_AccessLevel();
                            }

                            _pnlReportAccessLevel.LoadUI();

                            Tool.Content = _pnlReportAccessLevel;

                            break;
                        }

                    case "Holiday.Listing_Report":
                        {
                            if (_pnlReportHoliday == null)
                            {
                                _pnlReportHoliday = new Ingress.reports.pnlReport_Holiday();
                            }

                            _pnlReportHoliday.LoadUI();

                            Tool.Content = _pnlReportHoliday;

                            break;
                        }

                    case "Timeset.Listing_Report":
                        {
                            if (_pnlReportTimeset == null)
                            {
                                _pnlReportTimeset = new Ingress.reports.pnlReport_Timeset();
                            }

                            _pnlReportTimeset.LoadUI();

                            Tool.Content = _pnlReportTimeset;

                            break;
                        }

                    case "Access Control - Event.Report":
                        {
                            if (_pnlReportAccessControlEvent == null)
                            {
                                _pnlReportAccessControlEvent = new Ingress.reports.pnlReport_AccessControl_Event();
                            }

                            _pnlReportAccessControlEvent.LoadUI();

                            Tool.Content = _pnlReportAccessControlEvent;

                            break;
                        }

                    case "User - Movement.Report":
                        {
                            if (_pnlReportUserMovement == null)
                            {
                                _pnlReportUserMovement = new Ingress.reports.pnlReport_UserMovement();
                            }

                            _pnlReportUserMovement.LoadUI();

                            Tool.Content = _pnlReportUserMovement;

                            break;
                        }

                    case "Device_Activity_Report":
                        {
                            if (_pnlReportDeviceActivity == null)
                            {
                                _pnlReportDeviceActivity = new Ingress.reports.pnlReport_DeviceActivity();
                            }

                            _pnlReportDeviceActivity.LoadUI();

                            Tool.Content = _pnlReportDeviceActivity;

                            break;
                        }

                    case "Transaction_Listing":
                        {
                            if (_pnlReportTransactionListing == null)
                            {
                                _pnlReportTransactionListing = new Ingress.reports.pnlReport_TransactionListing();
                            }

                            _pnlReportTransactionListing.LoadUI();

                            Tool.Content = _pnlReportTransactionListing;

                            break;
                        }

                    case "Device_User_Listing":
                        {
                            if (_pnlReportDeviceUserListing == null)
                            {
                                _pnlReportDeviceUserListing = new Ingress.reports.pnlReport_DeviceUserListing();
                            }

                            _pnlReportDeviceUserListing.LoadUI();

                            Tool.Content = _pnlReportDeviceUserListing;

                            break;
                        }

                    case "Entry_Exit":
                        {
                            if (_pnlReportEntryExit == null)
                            {
                                _pnlReportEntryExit = new Ingress.reports.pnlReport_EntryExit();
                            }

                            _pnlReportEntryExit.LoadUI();

                            Tool.Content = _pnlReportEntryExit;

                            break;
                        }

                    case "Device_Connectivity_Status":
                        {
                            if (_pnlReportDeviceConnectivity == null)
                            {
                                _pnlReportDeviceConnectivity = new Ingress.reports.pnlReport_DeviceConnectivity();
                            }

                            _pnlReportDeviceConnectivity.LoadUI();

                            Tool.Content = _pnlReportDeviceConnectivity;

                            break;
                        }

                    case "Daily_Attendance_Sheet":
                        {
                            if (_pnlReportAttendanceSheet == null)
                            {
                                _pnlReportAttendanceSheet = new Ingress.reports.pnlReport_AttendanceSheet();
                            }

                            // One attendance sheet panel is shared by the daily, weekly, monthly
                            // and tabular cases. The mode string passed to LoadUI is the only
                            // difference, so each selection reloads the same instance in a new
                            // mode.
                            _pnlReportAttendanceSheet.LoadUI("DAILY");
                            Tool.Content = _pnlReportAttendanceSheet;
                            break;
                        }

                    case "Weekly_Attendance_Sheet":
                        {
                            if (_pnlReportAttendanceSheet == null)
                            {
                                _pnlReportAttendanceSheet = new Ingress.reports.pnlReport_AttendanceSheet();
                            }

                            _pnlReportAttendanceSheet.LoadUI("WEEKLY");
                            Tool.Content = _pnlReportAttendanceSheet;
                            break;
                        }

                    case "Monthly_Attendance_Sheet":
                        {
                            if (_pnlReportAttendanceSheet == null)
                            {
                                _pnlReportAttendanceSheet = new Ingress.reports.pnlReport_AttendanceSheet();
                            }

                            _pnlReportAttendanceSheet.LoadUI("MONTHLY");
                            Tool.Content = _pnlReportAttendanceSheet;
                            break;
                        }
                    case "Tabular_Attendance_Sheet":
                        {
                            if (_pnlReportAttendanceSheet == null)
                            {
                                _pnlReportAttendanceSheet = new Ingress.reports.pnlReport_AttendanceSheet();
                            }

                            _pnlReportAttendanceSheet.LoadUI("TABULAR");
                            Tool.Content = _pnlReportAttendanceSheet;
                            break;
                        }

                    case "Clocking_Chronology":
                        {
                            if (_pnlReportTardiness == null)
                            {
                                _pnlReportTardiness = new Ingress.reports.pnlReport_Tardiness();
                            }

                            _pnlReportTardiness.LoadUI();

                            Tool.Content = _pnlReportTardiness;

                            break;
                        }

                    case "On_Leave_Listing":
                        {
                            if (_pnlReportOnLeaveListing == null)
                            {
                                _pnlReportOnLeaveListing = new Ingress.reports.pnlReport_OnLeaveListing();
                            }

                            _pnlReportOnLeaveListing.LoadUI();

                            Tool.Content = _pnlReportOnLeaveListing;

                            break;
                        }

                    case "Error_Log.Listing_Report":
                        {
                            if (_pnlReportLogError == null)
                            {
                                _pnlReportLogError = new Ingress.reports.pnlReport_Log_Error();
                            }

                            _pnlReportLogError.LoadUI();

                            Tool.Content = _pnlReportLogError;

                            break;
                        }

                    case "Client_Log.Listing_Report":
                        {
                            if (_pnlReportLogClient == null)
                            {
                                _pnlReportLogClient = new Ingress.reports.pnlReport_Log_Client();
                            }

                            _pnlReportLogClient.LoadUI();

                            Tool.Content = _pnlReportLogClient;

                            break;
                        }

                    case "Clocking_Schedule":
                        {
                            if (_pnlReportClockingSchedule == null)
                            {
                                _pnlReportClockingSchedule = new Ingress.reports.pnlReport_ClockingSchedule();
                            }

                            _pnlReportClockingSchedule.LoadUI("");
                            Tool.Content = _pnlReportClockingSchedule;

                            break;
                        }

                    case "Duty_Calendar":
                        {
                            if (_pnlReportDutyCalendar == null)
                            {
                                _pnlReportDutyCalendar = new Ingress.reports.pnlReport_DutyCalendar();
                            }

                            _pnlReportDutyCalendar.LoadUI();

                            Tool.Content = _pnlReportDutyCalendar;

                            break;
                        }

                    case "Daily_Attendance_Summary":
                        {
                            if (_pnlReportAttendanceSummary == null)
                            {
                                _pnlReportAttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            // One summary panel is shared by six cases. The DAILY, WEEKLY,
                            // MONTHLY, PERIOD, DAILY_COMPACT and WEEKLY_COMPACT strings pick the
                            // layout on the same instance.
                            _pnlReportAttendanceSummary.LoadUI("DAILY");
                            Tool.Content = _pnlReportAttendanceSummary;

                            break;
                        }

                    case "Weekly_Attendance_Summary":
                        {
                            if (_pnlReportAttendanceSummary == null)
                            {
                                _pnlReportAttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            _pnlReportAttendanceSummary.LoadUI("WEEKLY");
                            Tool.Content = _pnlReportAttendanceSummary;

                            break;
                        }

                    case "Monthly_Attendance_Summary":
                        {
                            if (_pnlReportAttendanceSummary == null)
                            {
                                _pnlReportAttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            _pnlReportAttendanceSummary.LoadUI("MONTHLY");
                            Tool.Content = _pnlReportAttendanceSummary;

                            break;
                        }

                    case "Period_Attendance_Summary":
                        {
                            if (_pnlReportAttendanceSummary == null)
                            {
                                _pnlReportAttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            _pnlReportAttendanceSummary.LoadUI("PERIOD");
                            Tool.Content = _pnlReportAttendanceSummary;

                            break;
                        }

                    case "Daily_Attendance_Summary_(Compact)":
                        {
                            if (_pnlReportAttendanceSummary == null)
                            {
                                _pnlReportAttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            _pnlReportAttendanceSummary.LoadUI("DAILY_COMPACT");
                            Tool.Content = _pnlReportAttendanceSummary;

                            break;
                        }

                    case "Weekly_Attendance_Summary_(Compact)":
                        {
                            if (_pnlReportAttendanceSummary == null)
                            {
                                _pnlReportAttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
                            }

                            _pnlReportAttendanceSummary.LoadUI("WEEKLY_COMPACT");
                            Tool.Content = _pnlReportAttendanceSummary;

                            break;
                        }

                    case "Gross_Wages_(Overall)":
                        {
                            if (_pnlReportGrossWages == null)
                            {
                                _pnlReportGrossWages = new Ingress.reports.pnlReport_GrossWages();
                            }

                            // The overall and compact gross wage cases share one panel. False is
                            // passed for the overall report and true for the compact one.
                            _pnlReportGrossWages.LoadUI(false);
                            Tool.Content = _pnlReportGrossWages;

                            break;
                        }

                    case "Gross_Wages_(Compact)":
                        {
                            if (_pnlReportGrossWages == null)
                            {
                                _pnlReportGrossWages = new Ingress.reports.pnlReport_GrossWages();
                            }

                            _pnlReportGrossWages.LoadUI(true);
                            Tool.Content = _pnlReportGrossWages;

                            break;
                        }

                    case "Department_Listing":
                        {
                            if (_pnlReportDepartmentListing == null)
                            {
                                _pnlReportDepartmentListing = new Ingress.reports.pnlReport_DepartmentListing();
                            }

                            _pnlReportDepartmentListing.LoadUI();

                            Tool.Content = _pnlReportDepartmentListing;

                            break;
                        }

                    case "Remark_Listing":
                        {
                            if (_pnlReportRemarkListing == null)
                            {
                                _pnlReportRemarkListing = new Ingress.reports.pnlReport_RemarkListing();
                            }

                            _pnlReportRemarkListing.LoadUI();

                            Tool.Content = _pnlReportRemarkListing;

                            break;
                        }
                    case "Job_Cost_Analysis":
                        {
                            if (_pnlReportJobCostAnalysis == null)
                            {
                                _pnlReportJobCostAnalysis = new Ingress.reports.pnlReport_JobCostAnalysis();
                            }

                            _pnlReportJobCostAnalysis.LoadUI();

                            Tool.Content = _pnlReportJobCostAnalysis;

                            break;
                        }

                    case "Detailed_ETC_Report":
                        {
                            if (_pnlReportDetailedETC == null)
                            {
                                _pnlReportDetailedETC = new Ingress.reports.pnlReport_DetailedETC();
                            }

                            _pnlReportDetailedETC.LoadUI();

                            Tool.Content = _pnlReportDetailedETC;

                            break;
                        }

                    case "Weekly_Staff_Roster":
                        {
                            if (_pnlReportWeeklyStaffRoster == null)
                            {
                                _pnlReportWeeklyStaffRoster = new Ingress.reports.pnlReport_WeeklyStaffRoster();
                            }

                            _pnlReportWeeklyStaffRoster.LoadUI();

                            Tool.Content = _pnlReportWeeklyStaffRoster;

                            break;
                        }

                    case "Monthly_Staff_Roster":
                        {
                            if (_pnlReportMonthlyStaffRoster == null)
                            {
                                _pnlReportMonthlyStaffRoster = new Ingress.reports.pnlReport_MonthlyStaffRoster();
                            }

                            _pnlReportMonthlyStaffRoster.LoadUI();

                            Tool.Content = _pnlReportMonthlyStaffRoster;

                            break;
                        }

                    case "MonthlyPayClass.Listing_Report":
                        {
                            if (_pnlReportMonthlyPayClass == null)
                            {
                                _pnlReportMonthlyPayClass = new Ingress.reports.pnlReport_MonthlyPayClass();
                            }

                            _pnlReportMonthlyPayClass.LoadUI();

                            Tool.Content = _pnlReportMonthlyPayClass;

                            break;
                        }

                    case "FireRollCall": 
                        {
                            if (_pnlReportFireRollCall == null)
                            {
                                _pnlReportFireRollCall = new Ingress.reports.pnlReport_FireRollCall();
                            }

                            _pnlReportFireRollCall.LoadUI();

                            Tool.Content = _pnlReportFireRollCall;

                            break;
                        }

                    // Unlike the other cases, the VMS panel is built new on every selection. The
                    // four VMS cases share one field, and each passes its own number to LoadUI.
                    case "VMS_LPR_Report":
                        {
                            // Because a new instance replaces the field each time, any state the
                            // previous VMS panel held is not carried over.
                            _pnlReportVMS = new Ingress.reports.pnlReport_VMS();
                            _pnlReportVMS.LoadUI(1);

                            Tool.Content = _pnlReportVMS;

                            break;
                        }

                    case "VMS_Carpark_Parking_Count":
                        {
                            _pnlReportVMS = new Ingress.reports.pnlReport_VMS();
                            _pnlReportVMS.LoadUI(2);

                            Tool.Content = _pnlReportVMS;

                            break;
                        }

                    case "VMS_Report_3":
                        {
                            _pnlReportVMS = new Ingress.reports.pnlReport_VMS();
                            _pnlReportVMS.LoadUI(3);

                            Tool.Content = _pnlReportVMS;

                            break;
                        }

                    case "VMS_Report_4":
                        {
                            _pnlReportVMS = new Ingress.reports.pnlReport_VMS();
                            _pnlReportVMS.LoadUI(4);

                            Tool.Content = _pnlReportVMS;

                            break;
                        }

                    case "VMS_Statistical_Report":
                        {
                            if (_pnlReportVMSStatistical == null)
                            {
                                _pnlReportVMSStatistical = new Ingress.reports.pnlReport_VMS_Statistical();
                            }

                            _pnlReportVMSStatistical.LoadUI();

                            Tool.Content = _pnlReportVMSStatistical;

                            break;
                        }

                    // The export and scheduler panels hide the toolbar shown above and go into
                    // Tool1 instead of Tool. Every other case leaves the toolbar visible and fills
                    // Tool.
                    case "Export_Report":
                        {
                            if (_pnlExportScheduler == null)
                            {
                                _pnlExportScheduler = new Ingress.reports.pnlExportScheduler();
                            }

                            // The toolbar is hidden before LoadUI, so the scheduler panel loads
                            // with the toolbar already off.
                            ShowToolBar(false);

                            _pnlExportScheduler.LoadUI();

                            Tool1.Content = _pnlExportScheduler;

                            break;
                        }

                    case "Report_Schedular":
                        {
                            if (_pnlReportScheduler == null)
                            {
                                _pnlReportScheduler = new Ingress.reports.pnlReportScheduler();
                            }

                            ShowToolBar(false);

                            _pnlReportScheduler.LoadUI();

                            Tool1.Content = _pnlReportScheduler;

                            break;
                        }

                    case "HealthScreenListing":
                        {
                            if (_pnlReportHealthScreenListing == null)
                            {
                                _pnlReportHealthScreenListing = new Ingress.reports.pnlReport_HealthScreenListing();
                            }

                            _pnlReportHealthScreenListing.LoadUI();

                            Tool.Content = _pnlReportHealthScreenListing;

                            break;
                        }

                    case "HealthScreenSummary":
                        {
                            if (_pnlReportHealthScreenSummary == null)
                            {
                                _pnlReportHealthScreenSummary = new Ingress.reports.pnlReport_HealthScreenSummary();
                            }

                            _pnlReportHealthScreenSummary.LoadUI();

                            Tool.Content = _pnlReportHealthScreenSummary;

                            break;
                        }

                    case "HealthScreenVisitor":
                        {
                            if (_pnlReportHealthScreenVisitor == null)
                            {
                                _pnlReportHealthScreenVisitor = new Ingress.reports.pnlReport_HealthScreenVisitor();
                            }

                            _pnlReportHealthScreenVisitor.LoadUI();

                            Tool.Content = _pnlReportHealthScreenVisitor;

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

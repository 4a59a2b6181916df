/*
 * Ribbon click handlers for the main window, one part of the partial MainWindow class. Panel
 * buttons send a fixed number to objSystemManagement.ShowPanelDetails. Report buttons write a
 * report name into the shared field currentScreenName and then call LoadUI_Report with no
 * argument, so that field is the only way the chosen report reaches it. The services button starts
 * either a web address or an executable, depending on the configured software type. No handler
 * reads its sender or event arguments, so one handler can be wired to several items without
 * changing its behaviour.
 */
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using Ingress.systemsetting;
using System.Diagnostics;
using System.Windows;
namespace Ingress
{
    public partial class MainWindow : DXRibbonWindow
    {
        /// <summary>
        /// Each panel handler passes one fixed number to objSystemManagement.ShowPanelDetails. The numbers
        /// are not consecutive, and several values between 3 and 23 have no button here. Adding a
        /// button means choosing the number that ShowPanelDetails expects for that panel.
        /// </summary>
        private void OnShowPanel10Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(10);
        }
        /// <summary>
        /// The handlers are declared in the order 10, 3, 7, 6, 14 and so on, not in numeric order.
        /// In each one, the number in the method name is the argument it passes, so keep the two in
        /// step when copying a handler.
        /// </summary>
        private void OnShowPanel3Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(3);
        }
        private void OnShowPanel7Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(7);
        }
        private void OnShowPanel6Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(6);
        }
        private void OnShowPanel14Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(14);
        }
        private void OnShowPanel15Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(15);
        }
        private void OnShowPanel17Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(17);
        }
        private void OnShowPanel18Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(18);
        }
        private void OnShowPanel19Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(19);
        }
        private void OnShowPanel20Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(20);
        }
        private void OnShowPanel22Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(22);
        }
        private void OnShowPanel23Click(object a, ItemClickEventArgs b)
        {
            objSystemManagement.ShowPanelDetails(23);
        }
        private void OnActiveLogReportClick(object a, ItemClickEventArgs b)
        {
            // Every report handler below follows this order: set currentScreenName to the report's name,
            // then call LoadUI_Report. The field must be set first, because each handler passes no
            // argument to LoadUI_Report, and LoadUI_Report runs right after the field is set.
            currentScreenName = "ActiveLog";
            LoadUI_Report();
        }
        /// <summary>
        /// Report handlers differ only in the name string they store. To add a report, copy one of
        /// these pairs and give it a new, distinct string.
        /// </summary>
        private void OnActNotFinishedReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "ActNotFinished";
            LoadUI_Report();
        }
        private void OnAccessStatisticalReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "AccessStatistical";
            LoadUI_Report();
        }
        /// <summary>
        /// Some names stored here end in Report, such as ActivityReport, and most do not. The
        /// string is passed exactly as written, whatever the handler is called.
        /// </summary>
        private void OnActivityReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "ActivityReport";
            LoadUI_Report();
        }
        private void OnAttendanceStatusesReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "AttendanceStatuses";
            LoadUI_Report();
        }
        private void OnTimesReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "Times";
            LoadUI_Report();
        }
        private void OnItemsRequestReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "ItemsRequest";
            LoadUI_Report();
        }
        private void OnMonthRequestReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "MonthRequest";
            LoadUI_Report();
        }
        private void OnRemRequestReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "RemRequest";
            LoadUI_Report();
        }
        private void OnWorkBreakReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "WorkBreak";
            LoadUI_Report();
        }
        private void OnAllPresentReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "AllPresent";
            LoadUI_Report();
        }
        private void OnFinalReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "Final";
            LoadUI_Report();
        }
        private void OnActualStatementReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "ActualStatement";
            LoadUI_Report();
        }
        private void OnAttendanceDeputyReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "AttendanceDeputy";
            LoadUI_Report();
        }
        private void OnFingerprintReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "Fingerprint";
            LoadUI_Report();
        }
        private void OnIntegratedStatementReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "IntegratedStatement";
            LoadUI_Report();
        }
        private void OnListUsersReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "ListUsers";
            LoadUI_Report();
        }
        private void OnLateReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "Late";
            LoadUI_Report();
        }
        private void OnMonthsListsReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "MonthsLists";
            LoadUI_Report();
        }
        private void OnLeaveObligationReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "LeaveObligation";
            LoadUI_Report();
        }
        private void OnMonthlyTotalReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "MonthlyTotal";
            LoadUI_Report();
        }
        private void OnPrtOverTimeReportClick(object a, ItemClickEventArgs b)
        {
            // This name starts with a lowercase prt prefix that the method name capitalises.
            // Renaming the handler does not change the value LoadUI_Report receives, and editing
            // the string does.
            currentScreenName = "prtOverTime";
            LoadUI_Report();
        }
        private void OnLeaveStatisticsReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "LeaveStatistics";
            LoadUI_Report();
        }
        private void OnWeekOfferingsReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "WeekOfferings";
            LoadUI_Report();
        }
        private void OnSummaryWeeklyReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "SummaryWeekly";
            LoadUI_Report();
        }
        private void OnEmployeeAttendanceReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "EmployeeAttendance";
            LoadUI_Report();
        }
        private void OnOverWorkingReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "OverWorking";
            LoadUI_Report();
        }
        private void OnLateSheetReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "LateSheet";
            LoadUI_Report();
        }
        private void OnMobilityReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "MobilityReport";
            LoadUI_Report();
        }
        private void OnWeeklyReportsClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "WeeklyReports";
            LoadUI_Report();
        }
        private void OnMonthlySummaryReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "MonthlySummary";
            LoadUI_Report();
        }
        private void OnOverTimeReportClick(object a, ItemClickEventArgs b)
        {
            // OverTime and prtOverTime are separate strings set by separate buttons, so the two
            // handlers select different values of currentScreenName.
            currentScreenName = "OverTime";
            LoadUI_Report();
        }
        /// <summary>
        /// Starts the service program; which target is started depends only on
        /// AppLib.IngressLib.SystemSettings.SoftwareType, and any failure to start it is reported to the user
        /// instead of being thrown.
        /// </summary>
        private void OnOpenServicesClick(object a, ItemClickEventArgs b)
        {
            // One try block wraps both branches, so a failure to start either target ends at the
            // same message box below.
            try
            {
                // Only WebSo takes the web branch. Every other TypeOfSoftware value, including any
                // added to the enum later, falls through to starting the executable.
                if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.WebSo)
                {
                    // Process.Start gets a web address rather than a file path here, so opening it
                    // depends on the system passing it to a handler for http. If it throws, the
                    // user sees the same not-installed message as for the executable.
                    Process.Start("http://Ingress");
                }
                else
                {
                    // The executable is named without a directory. Which file starts therefore
                    // depends on how Process.Start resolves a bare name, not on anything set in
                    // this method.
                    Process.Start("IngressServices.exe");
                }
            }
            catch
            {
                // The catch has no exception variable, so every exception type lands here and its
                // details are dropped. The text is clsConst.Application_Name joined directly to a
                // fixed message, the caption is SoftwareName, and the result of ShowMessageBox is
                // not used.
                ShowMessageBox(AppLib.lib.clsConst.Application_Name + "نسخه سرویس این نرم افزار بر روی سیستم شما نصب نمی باشد", AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        /// <summary>
        /// Report handlers resume after the services handler with the same set-then-load order.
        /// Their position in the file has no effect on behaviour.
        /// </summary>
        private void OnWageHourlyFactoryReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "WageHourlyFactory";
            LoadUI_Report();
        }
        private void OnMonthSwitchReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "MonthSwitch";
            LoadUI_Report();
        }
        private void OnOverTantiemanReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "OverTantieman";
            LoadUI_Report();
        }
        private void OnSummaryReportClick(object a, ItemClickEventArgs b)
        {
            // SummaryReport and SummaryWeekly are different strings. Only the exact text of
            // currentScreenName tells LoadUI_Report which of them was clicked.
            currentScreenName = "SummaryReport";
            LoadUI_Report();
        }
        private void OnEmployeeExListReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "EmployeeExList";
            LoadUI_Report();
        }
        private void OnListOngoingReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "ListOngoing";
            LoadUI_Report();
        }
        private void OnNotLateReportClick(object a, ItemClickEventArgs b)
        {
            // The stored name is Notlate with a lowercase l, while the handler is
            // OnNotLateReportClick. The value passed on is this exact spelling.
            currentScreenName = "Notlate";
            LoadUI_Report();
        }
        private void OnCashNachozirReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "CashNachozir";
            LoadUI_Report();
        }
        private void OnAbsenceOfficialReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "AbsenceOfficial";
            LoadUI_Report();
        }
        private void OnExecutiveTimeReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "ExecutiveTime";
            LoadUI_Report();
        }
        private void OnSalCashNaReportClick(object a, ItemClickEventArgs b)
        {
            // SalCashNa and CashNachozir are separate report names set by separate buttons.
            // Neither handler derives its string from the other.
            currentScreenName = "SalCashNa";
            LoadUI_Report();
        }
        private void OnFulltimeOvertimeSummaryReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "FulltimeOvertimeSummary";
            LoadUI_Report();
        }
        private void OnLastRegisterAccessReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "LastRegisterAccess";
            LoadUI_Report();
        }
        private void OnCountOfAttendanceReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "CountOfAttendance";
            LoadUI_Report();
        }
        private void OnModerateWorkReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "ModerateWork";
            LoadUI_Report();
        }
        private void OnClassificationLogReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "ClassificationLog";
            LoadUI_Report();
        }
        private void OnPeriodicalReportClick(object a, ItemClickEventArgs b)
        {
            // PeriodicalReport keeps the Report suffix, like ActivityReport, MobilityReport and
            // SummaryReport, unlike most names in this file.
            currentScreenName = "PeriodicalReport";
            LoadUI_Report();
        }
        private void OnWagesReviewReportClick(object a, ItemClickEventArgs b)
        {
            // Wages_review contains an underscore and a lowercase second word, unlike the handler
            // name. Use this form, not the method name, when matching the value.
            currentScreenName = "Wages_review";
            LoadUI_Report();
        }
        private void OnHistoryStatusReportClick(object a, ItemClickEventArgs b)
        {
            currentScreenName = "HistoryStatus";
            // This handler, like all the report handlers here, relies on LoadUI_Report reading
            // currentScreenName at the moment it is called. Moving the call before the assignment
            // would load whatever name was stored by the previous click.
            LoadUI_Report();
        }
    }
}

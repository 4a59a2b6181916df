/*
 * Names the columns of the report scheduler's table as constants, so the detailed attendance
 * report writes and reads its settings by meaning.
 */
namespace Ingress.reports
{
    // The detailed attendance report's scheduler columns, as GetAddReportScheduler's table names them.
    internal static class ConstantReport
    {
        public const string REPORT_NAME = "ReportName";
        public const string USER_ID = "UserIDList";
        public const string SORT_BY = "cboOrderByIndex";
        public const string SORT_DIRECTION = "cboDirectionIndex";
        /// <summary>
        /// Three options share generic columns: WORKOT_SUMMARY is Setting1, SHOW_CLOCKING is
        /// Setting2 and DETAILED_SHORT is Setting3.
        /// </summary>
        public const string WORKOT_SUMMARY = "Setting1";
        public const string GROUP_BY_DEPARTMENT = "IsGroup";
        public const string SHOW_CLOCKING = "Setting2";
        public const string SHOW_ZERO_HOUR = "IsShowZeroHourEmployees";
        public const string SHOW_RATE_PER_HOUR = "IsShowWagesRate";
        public const string DETAILED_SHORT = "Setting3";
    }
}

using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>True when the system user has saved options for the report.</summary>
        public static bool CheckReportExisted(int systemUserID, string reportName)
        {
            return clsCommon.SQLGetSingleRecord(
                "SELECT COUNT(*) FROM reportsetting WHERE SystemUserID = @user AND ReportName = @report",
                P("@user", systemUserID, "@report", reportName)).ToInt() > 0;
        }

        /// <summary>
        /// Replaces the system user's saved options of the report. The visitor reports pass the name
        /// quoted here ('VisitorProfile') and plain to CheckReportExisted: it is kept without the quotes.
        /// </summary>
        public static bool SaveReportSettingsSelectedField(int systemUserID, string selectedField, string reportName)
        {
            return clsCommon.SQLUpdateCommand(
                "UPDATE reportsetting SET SelectedField = @field WHERE SystemUserID = @user AND ReportName = @report",
                P("@field", selectedField, "@user", systemUserID, "@report", reportName.Trim('\'')));
        }

        /// <summary>Stores the system user's first options of the report.</summary>
        public static bool InsertReportSettingSelectedField(int systemUserID, string selectedField, string reportName)
        {
            return clsCommon.SQLUpdateCommand(
                "INSERT INTO reportsetting (SystemUserID, ReportName, SelectedField) VALUES (@user, @report, @field)",
                P("@user", systemUserID, "@report", reportName.Trim('\''), "@field", selectedField));
        }

        /// <summary>The system user's saved options of the report; empty when none are saved.</summary>
        internal static string GetReportSettingsSelectedField(int systemUserID, string reportName)
        {
            return clsCommon.SQLGetSingleRecord(
                "SELECT SelectedField FROM reportsetting WHERE SystemUserID = @user AND ReportName = @report",
                P("@user", systemUserID, "@report", reportName.Trim('\'')));
        }

        // The options a report screen hands to the scheduler when it adds itself as a scheduled report.
        private static readonly string[] ReportSchedulerColumns =
        {
            "AccessLevel", "AddSchedulerType", "CompanyName", "DateGroupBy", "Description", "Direction", "Door",
            "EMPLOYEE", "Event_DI_Board", "Event_Ingressus", "Extra3", "Extra4", "Extra5", "FormType", "GroupDutyID",
            "IsAllUser", "IsGroup", "IsShowJobCost", "IsShowWagesRate", "IsShowZeroHourEmployees", "MDesignation",
            "MRoster_ID", "OU", "OrderBy", "Output", "Param1", "Param2", "Report", "ReportGenerator", "ReportGroup",
            "ReportId", "ReportName", "ReportOption", "ReportType", "SerialNo", "Setting1", "Setting2", "Setting3",
            "ShowEmployeeID", "SortBy", "SortField", "SortOrderBy", "SortOrderIndex", "SortType", "TYPE", "User",
            "UserIDList", "UserName", "access_module", "bHasOther", "bOnOff", "basic_search", "cboDirectionIndex",
            "cboModuleIndex", "cboOrderByIndex", "company_name", "email_address", "extend_decode1", "full_name",
            "id_passport_number", "mobile_no", "report_name", "report_param_column", "report_param_sort",
            "report_type", "sDirection", "sOrderBy", "sReportCode", "selected_fields"
        };

        /// <summary>
        /// A one-row table for a report screen to fill with its options (report, sort, users,
        /// ...) before it opens the scheduler window to schedule that report.
        /// </summary>
        public static DataTable GetAddReportScheduler()
        {
            DataTable dt = new DataTable("AddReportScheduler");
            foreach (string column in ReportSchedulerColumns)
                dt.Columns.Add(column, typeof(string));
            dt.Rows.Add(dt.NewRow());
            return dt;
        }
    }
}

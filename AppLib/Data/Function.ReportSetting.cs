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

        /// <summary>Replaces the system user's saved options of the report.</summary>
        public static bool SaveReportSettingsSelectedField(int systemUserID, string selectedField, string reportName)
        {
            return clsCommon.SQLUpdateCommand(
                "UPDATE reportsetting SET SelectedField = @field WHERE SystemUserID = @user AND ReportName = @report",
                P("@field", selectedField, "@user", systemUserID, "@report", reportName));
        }

        /// <summary>Stores the system user's first options of the report.</summary>
        public static bool InsertReportSettingSelectedField(int systemUserID, string selectedField, string reportName)
        {
            return clsCommon.SQLUpdateCommand(
                "INSERT INTO reportsetting (SystemUserID, ReportName, SelectedField) VALUES (@user, @report, @field)",
                P("@user", systemUserID, "@report", reportName, "@field", selectedField));
        }

        /// <summary>The system user's saved options of the report; empty when none are saved.</summary>
        internal static string GetReportSettingsSelectedField(int systemUserID, string reportName)
        {
            return clsCommon.SQLGetSingleRecord(
                "SELECT SelectedField FROM reportsetting WHERE SystemUserID = @user AND ReportName = @report",
                P("@user", systemUserID, "@report", reportName));
        }
    }
}

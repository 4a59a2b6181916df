using System.Collections.Generic;
using System.Data;
using AppLib.Data.model;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The reports the program makes, with their type (group), sorted by type and number.</summary>
        public static List<ReportModel> GetAllReportObject()
        {
            List<ReportModel> reports = new List<ReportModel>();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT ReportID, ReportName, ReportTypeID, ReportType FROM reportlist ORDER BY ReportTypeID, ReportID"))
                foreach (DataRow row in dt.Rows)
                    reports.Add(new ReportModel { ReportID = clsCommon.ToInt(row["ReportID"]), ReportName = row["ReportName"].ToString(), ReportTypeID = row["ReportTypeID"].ToString(), ReportType = row["ReportType"].ToString() });
            return reports;
        }

        /// <summary>The name of a scheduled report (its stored name or number); the stored value when it is not listed.</summary>
        public static string GetSchedulerReportTypeName(string report)
        {
            string name = clsCommon.SQLGetSingleRecord("SELECT ReportName FROM reportlist WHERE CAST(ReportID AS CHAR) = @r OR ReportName = @r", P("@r", report ?? string.Empty));
            return clsFuncs.PopulateMultilangual(string.IsNullOrEmpty(name) ? report : name);
        }

        /// <summary>Whether the report (its name or number) is made for chosen users or departments.</summary>
        public static bool Report_HasUserDeptSelection(string report)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM reportlist WHERE (CAST(ReportID AS CHAR) = @r OR ReportName = @r) AND HasUserDept = 1",
                P("@r", report ?? string.Empty))) > 0;
        }
    }
}

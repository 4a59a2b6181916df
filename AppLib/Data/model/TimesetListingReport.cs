using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>The time set listing options a system user saved ("order,direction,group by"); zeros when none are saved.</summary>
    public class TimesetListingReport
    {
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }
        public int CboGroupBy { get; set; }

        public TimesetListingReport(int systemUserID)
        {
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "TimeSetList").Split(',');
            if (f.Length < 3) return;
            CboOrderBy = clsCommon.ToInt(f[0]);
            CboDirection = clsCommon.ToInt(f[1]);
            CboGroupBy = clsCommon.ToInt(f[2]);
        }
    }
}

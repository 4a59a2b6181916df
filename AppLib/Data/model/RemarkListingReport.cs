using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>The remark listing options a system user saved ("order,direction"); zeros when none are saved.</summary>
    public class RemarkListingReport
    {
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }

        public RemarkListingReport(int systemUserID)
        {
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "RemarkListing").Split(',');
            if (f.Length < 2) return;
            CboOrderBy = clsCommon.ToInt(f[0]);
            CboDirection = clsCommon.ToInt(f[1]);
        }
    }
}

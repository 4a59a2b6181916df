using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>The access level listing options a system user saved ("access level;order;direction", report key "302"); zeros when none are saved.</summary>
    public class AccessLevelListtingReport
    {
        public int CboAccessLevel { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }

        public AccessLevelListtingReport(int systemUserID)
        {
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "302").Split(';');
            if (f.Length < 3) return;
            CboAccessLevel = clsCommon.ToInt(f[0]);
            CboOrderBy = clsCommon.ToInt(f[1]);
            CboDirection = clsCommon.ToInt(f[2]);
        }
    }
}

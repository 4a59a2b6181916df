namespace AppLib.Data.model
{
    /// <summary>The WeeklyWagesReport options a system user saved: the gross wages layout without its four flags (GrossWagesReport).</summary>
    public class WeeklyWagesReport : GrossWagesReport
    {
        public WeeklyWagesReport(int systemUserID) : base(systemUserID, "WeeklyWagesReport") { }
    }
}

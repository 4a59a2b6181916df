namespace AppLib.Data.model
{
    /// <summary>One row of a user's RptWeekly_objWeekly report detail; the export of one user's report picks the rows by UserID.</summary>
    public class RptWeekly_objWeekly
    {
        public string UserID { get; set; }
    }
}

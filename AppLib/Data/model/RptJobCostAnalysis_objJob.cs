namespace AppLib.Data.model
{
    /// <summary>One row of a user's RptJobCostAnalysis_objJob report detail; the export of one user's report picks the rows by UserID.</summary>
    public class RptJobCostAnalysis_objJob
    {
        public string UserID { get; set; }
    }
}

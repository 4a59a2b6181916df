namespace AppLib.Data.model
{
    /// <summary>One row of a user's RptETC_objETC report detail; the export of one user's report picks the rows by UserID.</summary>
    public class RptETC_objETC
    {
        public string UserID { get; set; }
    }
}

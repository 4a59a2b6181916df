/*
 * A plain record of one report: its ID, its name, and its type ID and type name.
 */
namespace AppLib.Data.model
{
    public class ReportModel
    {
        public int ReportID { get; set; }
        public string ReportName { get; set; }
        public string ReportTypeID { get; set; }
        public string ReportType { get; set; }
    }
}

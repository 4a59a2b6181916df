/*
 * Holds one set of attendance-export options as settable string properties, with no validation and
 * no defaults beyond null. Every option, including HourLength, TerminalIDLength and Append, is a
 * string, so whoever reads them must parse and check the values.
 */
namespace AppLib.Data.model
{
    public class ExportAttnOptions
    {
        public string Append { get; set; }
        public string ColumnHeader { get; set; }
        public string DateFormat { get; set; }
        public string Delimited { get; set; }
        public string ExportPath { get; set; }
        public string GroupBy { get; set; }
        public string HourFormat { get; set; }
        public string HourLength { get; set; }
        public string Hundredth { get; set; }
        public string JobCosting { get; set; }
        public string LeaveHour { get; set; }
        public string MDB { get; set; }
        public string Occurrence { get; set; }
        public string ODBC_Password { get; set; }
        public string ODBC_Table { get; set; }
        public string ODBC_Username { get; set; }
        public string SelectedFields { get; set; }
        public string Separated { get; set; }
        public string SplitTerminalID { get; set; }
        public string TerminalID { get; set; }
        public string TerminalIDLength { get; set; }
    }
}

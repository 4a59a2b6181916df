namespace AppLib.Data.model
{
    /// <summary>The ODBC target of an export template, as the template screen hands it to the ODBC window and back.</summary>
    public class ODBCSystemDataSource
    {
        public int id { get; set; }
        public string name { get; set; }
        public string drive { get; set; }
        public string path { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string table { get; set; }
        public int mdb { get; set; }
        public string server { get; set; }
        public string database { get; set; }
    }
}

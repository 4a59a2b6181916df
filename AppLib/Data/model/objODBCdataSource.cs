namespace AppLib.Data.model
{
    /// <summary>A system ODBC data source as the ODBC screens list it.</summary>
    public class objODBCdataSource
    {
        public string DSNname { get; set; }
        public string Driver { get; set; }
        public string Username { get; set; }
        public string Server { get; set; }
    }
}

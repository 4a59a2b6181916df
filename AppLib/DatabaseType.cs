namespace AppLib
{
    /// <summary>
    /// The database engine that SystemSettings.Database names; AppLib picks its ADO.NET provider
    /// from it. The names are also passed as text between the programs (Enum.Parse).
    /// </summary>
    public enum DatabaseType
    {
        None,
        MSSQLServer,
        MySQL,
        MDB,
        SQLite,
        OLEDB,
        ODBC,
        PostgreSQL,
        Oracle
    }
}

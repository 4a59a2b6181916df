namespace AppLib.IngressLib
{
    public static partial class SystemSettings
    {
        /// <summary>True when the data lies in a local file database (MDB, SQLite) rather than on a database server.</summary>
        public static bool IsOfflineServer()
        {
            return Database == DatabaseType.MDB || Database == DatabaseType.SQLite;
        }
    }
}

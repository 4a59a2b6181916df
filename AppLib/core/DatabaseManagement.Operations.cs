namespace AppLib.core
{
    /// <summary>
    /// The database operation that the backup window runs: its callers pass one of these and
    /// compare against them.
    /// </summary>
    public partial class DatabaseManagement
    {
        public static readonly DatabaseManagement DatabaseBackup = new DatabaseManagement();
        public static readonly DatabaseManagement DatabaseRestore = new DatabaseManagement();
        public static readonly DatabaseManagement DatabaseUpload = new DatabaseManagement();

        private DatabaseManagement()
        {
        }
    }
}

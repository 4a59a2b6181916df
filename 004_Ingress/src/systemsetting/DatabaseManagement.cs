namespace Ingress.systemsetting
{
    /// <summary>
    /// The operation that the database window (wDatabaseManagement) runs.
    /// </summary>
    public enum DatabaseManagement
    {
        DatabaseBackup,
        DatabaseRestore,
        DatabaseUpload
    }
}

namespace Ingress.systemsetting
{
    /// <summary>
    /// The system settings that the database panel stores the automatic backup in
    /// (clsFuncs.UpdateSystemSettings and Function.UpdateSystemSetting_Company take each under its name).
    /// </summary>
    internal static class clsSystemSetting
    {
        public static class SettingDataName
        {
            public const string BackupMDBDay = "BackupMDBDay";
            public const string BackupMDBTimeDay2 = "BackupMDBTimeDay2";
            public const string BackupMDBTimeDay3 = "BackupMDBTimeDay3";
            public const string BackupServer_BackupDate = "BackupServer_BackupDate";
            public const string BackupServer_BackupDateDay = "BackupServer_BackupDateDay";
            public const string BackupServer_BackupPath = "BackupServer_BackupPath";
            public const string BackupServer_BackupTime = "BackupServer_BackupTime";
            public const string BackupServer_BackupTime1 = "BackupServer_BackupTime1";
        }
    }
}

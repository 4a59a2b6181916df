namespace Ingress.systemsetting
{
    /// <summary>
    /// The system settings that the database panel stores the automatic backup in
    /// (clsFuncs.UpdateSystemSettings and Function.UpdateSystemSetting_Company take each under its name),
    /// under the names the panel's load reads them back (an emptied box clears the same setting).
    /// </summary>
    internal static class clsSystemSetting
    {
        public static class SettingDataName
        {
            public const string BackupMDBDay = "SystemSettings_TriggerInDays";
            public const string BackupMDBTimeDay2 = "SystemSettings_TriggerInTimer";
            public const string BackupMDBTimeDay3 = "SystemSettings_TriggerInTimer1";
            public const string BackupServer_BackupDate = "SystemSettings_ActivationTriggerDate";
            public const string BackupServer_BackupDateDay = "SystemSettings_TriggerInDays";
            public const string BackupServer_BackupPath = "SystemSettings_DefaultDBPath";
            public const string BackupServer_BackupTime = "SystemSettings_TriggerInTimer";
            public const string BackupServer_BackupTime1 = "SystemSettings_TriggerInTimer1";
        }
    }
}

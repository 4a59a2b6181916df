/*
 * Maps each device-tab option to the name its setting is stored under, so code can refer to the
 * option while the stored key stays short. The value, not the constant's name, is what is saved
 * and looked up, so changing a value makes the panel look for a different stored setting.
 */
namespace Ingress.systemsetting
{
    /// <summary>The names of the system settings that the device tab stores, as pnlSettingsVer2 loads them (fdSettingName).</summary>
    public static class ParamSetting
    {
        /// <summary>
        /// These are stored names, not option texts; for example, the start and end dates of a data
        /// transaction are kept as "SpecifyTimeFirst" and "SpecifyTimeSecond".
        /// </summary>
        public const string UpdateDeleteDataDownloadedFromEquipmentAfterCopyToDatabase = "DeleteAttendanceFromDevice";
        public const string UpdateDownloadCardHolderPhotosFromEquipment = "DownloadPhotoWithAttendance";
        public const string UpdateAutoDownloadDataFromEquipmentEvery = "AutoDownloadTimingStart";
        public const string UpdateSpecifyStartDateForDataTransaction = "SpecifyTimeFirst";
        public const string UpdateSpecifyEndDateForDataTransaction = "SpecifyTimeSecond";
        public const string UpdateSpecifyStartEndDateForDataTransaction = "SpecifyTime";
        public const string UpdateGenerateCardholderIDAfterRegistration = "GenerateAfterComplete";
        public const string UpdateDeleteCardHolderPhotosAfterDownload = "DeletePhotoFromDevice";
        public const string UpdateCreateCardholderAfterRegistration = "CreateUserOnDevice";
        public const string UpdateAutoGenerateAuditDataFromLogsEvery = "AutoDownloadTimingEnd";
        public const string AutoUpServer = "AutoUpdate";
    }
}

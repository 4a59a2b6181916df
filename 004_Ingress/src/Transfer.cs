/*
 * Holds each transfer text key as a constant whose value equals its own identifier, so the value,
 * not the identifier, is what must match the language file entry.
 */
namespace Ingress
{
    /// <summary>The keys in the language file of the texts of the transfer to the cloud server (wSyncAdms); each its own name.</summary>
    internal static class Transfer
    {
        /// <summary>
        /// Keys run in alphabetical order by name, so a new key has one place to go and none
        /// depends on its position.
        /// </summary>
        public const string AccessGroup = "AccessGroup";
        public const string Area = "Area";
        public const string Clearing = "Clearing";
        public const string ClearingAccessLevel = "ClearingAccessLevel";
        public const string Close = "Close";
        public const string CollectingDevice = "CollectingDevice";
        public const string Completed = "Completed";
        /// <summary>
        /// This value is matched exactly as written, so editing its spelling here means editing the
        /// language file's key too.
        /// </summary>
        public const string DataTobeTransfers = "DataTobeTransfers";
        public const string DeviceSettings = "DeviceSettings";
        public const string Door = "Door";
        public const string DoorGroupTimeSegments = "DoorGroupTimeSegments";
        public const string DoorSettings = "DoorSettings";
        public const string FailedTo = "FailedTo";
        public const string Holidays = "Holidays";
        public const string LoggingInToAPI = "LoggingInToAPI";
        public const string LoginSuccessfully = "LoginSuccessfully";
        public const string Personnel = "Personnel";
        public const string PlsEnterAdmsCorrectCredentials = "PlsEnterAdmsCorrectCredentials";
        public const string SyncData = "SyncData";
        public const string TransferCompleted = "TransferCompleted";
        public const string UserInfo = "UserInfo";
        public const string Workcode = "Workcode";
        public const string Zone = "Zone";
    }
}

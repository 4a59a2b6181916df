namespace Ingress
{
    /// <summary>
    /// The text keys of the door module's CCTV messages, each named by itself.
    /// </summary>
    public static class DoorLib
    {
        public const string sMsg_ErrorLinkingCCTVToDoor = "sMsg_ErrorLinkingCCTVToDoor";
        public const string sMsg_ConfirmRemoveCameraFromDoor = "sMsg_ConfirmRemoveCameraFromDoor";
        public const string sMsg_CameraRemoveFromDoor = "sMsg_CameraRemoveFromDoor";
        public const string sMsg_CameraRemoveFromDoorFailed = "sMsg_CameraRemoveFromDoorFailed";
        public const string sMsg_ErrorRemoveCameraFromDoor = "sMsg_ErrorRemoveCameraFromDoor";
    }
}

namespace Ingress
{
    /// <summary>
    /// The node types of DeviceManagement's tree: Device as the device nodes are tagged; the others named by themselves.
    /// </summary>
    public static class clsMapping
    {
        public const string NodeType_SubGroup = "NodeType_SubGroup";
        public const string NodeType_All = "NodeType_All";
        public const string NodeType_Device = "Device";
        public const string NodeType_DoorZone = "NodeType_DoorZone";
        public const string NodeType_AddCombinationForMultiCard = "NodeType_AddCombinationForMultiCard";
        public const string NodeType_AddUserGroupForMultiCard = "NodeType_AddUserGroupForMultiCard";
        public const string NodeType_EventToDeviceZone = "NodeType_EventToDeviceZone";
        public const string NodeType_EventToDeviceDoor = "NodeType_EventToDeviceDoor";
        public const string NodeType_MultimediaMgt = "NodeType_MultimediaMgt";
        public const string NodeType_SMS = "NodeType_SMS";
        public const string NodeType_CapturedVideo = "NodeType_CapturedVideo";
        public const string NodeType_SnapshotImage = "NodeType_SnapshotImage";
        public const string NodeType_VideoMgt = "NodeType_VideoMgt";
        public const string NodeType_AudioMgt = "NodeType_AudioMgt";
        public const string NodeType_ImageMgt = "NodeType_ImageMgt";
        public const string NodeType_UserSetting = "NodeType_UserSetting";
        public const string NodeType_NoPassbackZone = "NodeType_NoPassbackZone";
        public const string DeviceManagement = "DeviceManagement";
        public const string Method_DisplayTreeNodeDetails = "Method_DisplayTreeNodeDetails";
        public const string NodeCode_Root = "NodeCode_Root";
        public const string NodeModify_Device = "NodeModify_Device";
        public const string DeviceManagement_Method_SetRenameNodeEditable = "DeviceManagement_Method_SetRenameNodeEditable";
    }
}

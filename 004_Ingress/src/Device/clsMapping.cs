namespace Ingress
{
    /// <summary>
    /// The node types of DeviceManagement's tree, as GenerateTreeView tags its nodes (element 3): the
    /// root, under which devices are added (SubGroup), a top-level group (All), a device, and the two
    /// management nodes (SMS, MultimediaMgt); the root's code (element 0) is "0". The zone branch's
    /// zone, zone device and multi-card group nodes carry AppLib's zone tree types
    /// (DeviceManagement.ZoneNodes). The others are named by themselves.
    /// </summary>
    public static class clsMapping
    {
        public const string NodeType_SubGroup = "4502";
        public const string NodeType_All = "123314";
        public const string NodeType_Device = "Device";
        public const string NodeType_DoorZone = AppLib.lib.clsConst.TREE_NODE_TYPE_ZONE;
        public const string NodeType_AddCombinationForMultiCard = AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_COMBINATION;
        public const string NodeType_AddUserGroupForMultiCard = AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_USERGROUP;
        public const string NodeType_EventToDeviceZone = AppLib.lib.clsConst.TREE_NODE_TYPE_DEVICEZONEDEVICE;
        public const string NodeType_EventToDeviceDoor = "NodeType_EventToDeviceDoor";
        public const string NodeType_MultimediaMgt = "125334";
        public const string NodeType_SMS = "124656";
        public const string NodeType_CapturedVideo = "NodeType_CapturedVideo";
        public const string NodeType_SnapshotImage = "NodeType_SnapshotImage";
        public const string NodeType_VideoMgt = "NodeType_VideoMgt";
        public const string NodeType_AudioMgt = "NodeType_AudioMgt";
        public const string NodeType_ImageMgt = "NodeType_ImageMgt";
        public const string NodeType_UserSetting = "NodeType_UserSetting";
        public const string NodeType_NoPassbackZone = "NodeType_NoPassbackZone";
        public const string DeviceManagement = "DeviceManagement";
        public const string Method_DisplayTreeNodeDetails = "Method_DisplayTreeNodeDetails";
        public const string NodeCode_Root = "0";
        public const string NodeModify_Device = "NodeModify_Device";
        public const string DeviceManagement_Method_SetRenameNodeEditable = "DeviceManagement_Method_SetRenameNodeEditable";
    }
}

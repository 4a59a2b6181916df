namespace Ingress
{
    /// <summary>
    /// The zone node types of DeviceManagement's tree: a zone node, a zone device node and a multi-card
    /// user group node and the first-card zone type as the tree carries them (Tag[3], Tag[4]), the
    /// others each named by itself.
    /// </summary>
    public static class ConstantVariable
    {
        public const string NODETYPEZONE = AppLib.lib.clsConst.TREE_NODE_TYPE_ZONE;
        public const string FIRSTDOORGRANTGROUP = AppLib.lib.clsConst.Zone_Type_ID.FirstCardUnlock;
        public const string MULTICARDDOORCOMBINATIONZONE = "MULTICARDDOORCOMBINATIONZONE";
        public const string MULTICARDZONEUSERGROUP = AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_USERGROUP;
        public const string DOORCONTROLGROUP = "DOORCONTROLGROUP";
        public const string MULTICARDDOORGRANTGROUP = "MULTICARDDOORGRANTGROUP";
        public const string PERSONALVERifyGROUP = "PERSONALVERifyGROUP";
        public const string DEVICE = AppLib.lib.clsConst.TREE_NODE_TYPE_DEVICEZONEDEVICE;
        public const string DEVICEREMOVED = "DEVICEREMOVED";
        public const string ZONENAME_FIREALARM = AppLib.lib.clsConst.Zone_Type_ID.FireAlarm;
        public const string IMAGEZONE = "IMAGEZONE";
        public const string ZONE = "ZONE";
        public const string ADDMUTLICARDDOORCOMBINATIONZONE = "ADDMUTLICARDDOORCOMBINATIONZONE";
    }
}

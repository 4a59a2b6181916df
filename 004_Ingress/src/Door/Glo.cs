namespace Ingress
{
    /// <summary>
    /// The row types of DoorManagement's tree: the values its handlers compare a node's Tag[3] to,
    /// the same as clsConst.Rtree_* and the tree's loaders write.
    /// </summary>
    public static class Glo
    {
        public static class RowType
        {
            public const string DOORGROUP = AppLib.lib.clsConst.Rtree_DoorGroup;
            public const string DOOR = AppLib.lib.clsConst.Rtree_Door;
            public const string TIMEZONEGROUP = "TimezoneGroup";
            public const string TIMEZONEHOLIDAY = AppLib.lib.clsConst.Rtree_DoorTimezone_2;
            public const string CAMERA = AppLib.lib.clsConst.Rtree_CCTV;
            public const string DOORDEVICE = AppLib.lib.clsConst.Rtree_SlaveUnit;
            public const string DOORCYCLE = AppLib.lib.clsConst.Rtree_DoorTimezone;
            public const string KEYLOCK = "KEYLOCK";
            public const string MANAGEMENTSERVER = "MANAGEMENTSERVER";
            public const string ICO_DOORGROUPROW = "ICO_DOORGROUPROW";
        }
    }
}

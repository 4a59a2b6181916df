namespace Ingress
{
    /// <summary>
    /// The row types of DoorManagement's tree, each named by itself.
    /// </summary>
    public static class Glo
    {
        public static class RowType
        {
            public const string DOORGROUP = "DOORGROUP";
            public const string DOOR = "DOOR";
            public const string TIMEZONEGROUP = "TIMEZONEGROUP";
            public const string TIMEZONEHOLIDAY = "TIMEZONEHOLIDAY";
            public const string CAMERA = "CAMERA";
            public const string DOORDEVICE = "DOORDEVICE";
            public const string DOORCYCLE = "DOORCYCLE";
            public const string KEYLOCK = "KEYLOCK";
            public const string MANAGEMENTSERVER = "MANAGEMENTSERVER";
            public const string ICO_DOORGROUPROW = "ICO_DOORGROUPROW";
        }
    }
}

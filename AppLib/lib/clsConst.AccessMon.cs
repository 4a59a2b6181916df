namespace AppLib.lib
{
    public static partial class clsConst
    {
        // Columns of the device rows that the door's device tree reads.
        public const string Field_DeviceID = "DeviceID";
        public const string Field_DeviceName = "DeviceName";
        public const string Field_IsFace = "IsFace";
        public const string Field_IsIDLink = "IsIDLink";

        // Images of the device tree's nodes (names under Images/).
        public const string RES_DEVICE_ICON_EN = "Device";
        public const string RES_ENROLLMENT_STATION_ICON_EN = "EnrollmentStation";

        /// <summary>Names the access transfer reads the users to send by.</summary>
        public static class cls_TransferAccess_AllowUser
        {
            public const string Col_CardNumber = "CardNo";
            public const string Col_DOOR_GROUPIDX = "Col_DOOR_GROUPIDX";
            public const string SystemLog_UpdateUserData = "SystemLog_UpdateUserData";
            public const string SystemLog_classmethod = "SystemLog_classmethod";
            public const string proc_ClientCmd_TransferAccess = "proc_ClientCmd_TransferAccess";
        }

        /// <summary>Names the access transfer reads the access groups by.</summary>
        public static class cls_TransferAccess_Group
        {
            public const string Col_GROUPIDX = "Col_GROUPIDX";
        }

        /// <summary>The columns of a time zone row: its day spans and its number.</summary>
        public static class cls_Table_Timezone
        {
            public const string Col_TimezoneDay = "TimeSpans";
            public const string Col_TimezoneNumber = "TimeZoneID";
        }

        /// <summary>The columns of the users' list that the access transfer filters.</summary>
        public enum Client_UserInfo_Column
        {
            CUI_CardNumber
        }
    }
}

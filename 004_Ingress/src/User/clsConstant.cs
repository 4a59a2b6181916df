namespace Ingress
{
    /// <summary>
    /// Column names, option names and values that the user import screens share.
    /// </summary>
    public static partial class clsConstant
    {
        // Columns of the selected-user table (ImportFromDevice.GetSelectedUsers).
        public const string lclUserID = "UserID";
        public const string lclSSR_Name = "UserFirstName";
        public const string lclSSR_UserCardNo = "CardNo";

        /// <summary>Card number a terminal reports for a user without a card.</summary>
        public const string DefaultCardNo = "0";
        /// <summary>Department ID meaning that none is chosen.</summary>
        public const string sZero = "0";
        /// <summary>Date format without a time part.</summary>
        public const string sDFormatWOTime = "yyyy-MM-dd";

        // Terminal options read through GetSysOption, and the value meaning "supported".
        public const string SettingLockSupport = "LockFunOn";
        public const string SettingDoorSensorSupport = "DoorSensorFunOn";
        public const string SettingSupport = "1";
    }
}

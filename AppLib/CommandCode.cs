namespace AppLib
{
    /// <summary>Names and values used when removing users from a terminal: the user column of the
    /// removal table, the terminal options read first, and the enrol-data kinds to delete.</summary>
    public static class CommandCode
    {
        /// <summary>Column of the removal table (the users picked from the terminal) that holds the user's ID.</summary>
        public const string ColumnUserID = "EnrollNumber";

        // Terminal options read through GetSysOption.
        public const string PIN2MIS = "PIN2MIS";
        public const string IP = "IPAddress";
        public const string MAC = "MAC";
        public const string SN = "~SerialNumber";
        public const string DoorInterval = "DoorInterval";
        public const string EnableCardLength = "EnableCardLength";
        public const string PostPone = "PostPone";

        /// <summary>PIN2MIS value of a terminal that takes the plain delete call.</summary>
        public const string ValueIClock = "ValueIClock";
        /// <summary>Option value meaning "off".</summary>
        public const string ValueZero = "0";

        /// <summary>Backup numbers given to SSR_DeleteEnrollData(Ext).</summary>
        public static class ActionType
        {
            /// <summary>The user with all templates, card and password.</summary>
            public const int DelUserInfo = 12;
            /// <summary>The user's face template.</summary>
            public const int DelUserFace = 50;
            /// <summary>The user's password (access) data.</summary>
            public const int DelUserAccess = 10;
        }
    }
}

/*
 * Maps the user fields that the device sync reads to the column names the values show, plus a
 * Result column that is shared by every table.
 */
namespace AppLib.lib
{
    public static partial class clsConst
    {
        /// <summary>The columns of the tables that the device sync reads.</summary>
        public static class TableField
        {
            public static class UserInfo
            {
                public const string UserID = "UserID";
                public const string UserName = "Name";
                public const string Password = "Password";
                public const string UserLevel = "Privilege";
                public const string IsEnabled = "Enabled";
                public const string CardNo = "CardNo";
                /// <summary>
                /// Holds the same "UserID" text as UserID, so both names read one column.
                /// </summary>
                public const string FieldAccessTimezone = "UserID";
            }

            public static class All
            {
                public const string Result = "Result";
            }
        }
    }
}

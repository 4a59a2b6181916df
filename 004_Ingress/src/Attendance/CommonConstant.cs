namespace Ingress.Attendance
{
    /// <summary>
    /// The column names of the pay class screens' user tables: the user's ID column of the
    /// user tables, else each its own name as text.
    /// </summary>
    public static class CommonConstant
    {
        public const string sDescription = "sDescription";
        public const string sDoublePunch = "sDoublePunch";
        public const string sFlag = "sFlag";
        public const string sInOut = "sInOut";
        public const string sLastOut = "sLastOut";
        public const string sMaxWorkHour = "sMaxWorkHour";
        public const string sPayClassID = "sPayClassID";
        public const string sRoundOvertime = "sRoundOvertime";
        public const string sRoundShort = "sRoundShort";
        public const string sRoundWork = "sRoundWork";
        public const string sSelectColumnFieldName = "sSelectColumnFieldName";
        public const string sSeparationHour = "sSeparationHour";
        public const string sTitle = "sTitle";
        public const string sUserGroupName = "sUserGroupName";
        public const string sUserID = "UserID";
    }
}

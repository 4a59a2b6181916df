namespace AppLib.lib
{
    /// <summary>Names the user module reads with department rows.</summary>
    public static class clsuserrole
    {
        /// <summary>The department row's ID column.</summary>
        public const string const_UserRoleColIdx_Level = "DepartmentID";

        /// <summary>Between the levels of a department's hierarchy name (SystemSettings.DefaultDepartmentDelimiter).</summary>
        public const string const_SeperatorTxt = "/";
    }
}

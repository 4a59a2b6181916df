namespace AppLib.lib
{
    /// <summary>
    /// Names the pay class screen compares and records: the departments value of a role that sees
    /// every department (an administrator's), the schedule nodes' kind in the left tree and the
    /// save error's log text (each its own name as text).
    /// </summary>
    public static class Program
    {
        public const string const_User_Administrator = "0";
        public const string const_Left_TreeView_Schedule = "const_Left_TreeView_Schedule";
        public const string const_Error_Save_Record_To_DB = "const_Error_Save_Record_To_DB";
    }
}

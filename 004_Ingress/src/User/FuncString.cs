namespace Ingress.User
{
    /// <summary>
    /// Names DeleteFromDevice writes to the error log, the folder of its error report, and the
    /// language keys of its prompts.
    /// </summary>
    internal static class FuncString
    {
        public const string strClassName = "DeleteFromDevice";
        public const string strFunction_chkAllData_bool = "chkAllData_bool";
        public const string strFunction_btnSelectAll_Click = "btnSelectAll_Click";
        public const string strFunction_btnSelectNone_Click = "btnSelectNone_Click";
        public const string strFunction__TreeView_AddUser_MouseDown = "TreeView_AddUser_MouseDown";

        /// <summary>Folder under the start-up path that takes the error report.</summary>
        public const string strLogError = @"\ErrorLog\";

        public const string strPopulateInitial_devices = "strPopulateInitial_devices";
        public const string strQuestion_want_to_continue = "strQuestion_want_to_continue";
        public const string strSelectUser = "strSelectUser";
        public const string strSelectDevice = "strSelectDevice";
        public const string strSelectData = "strSelectData";
        public const string strCheckLog = "strCheckLog";
    }
}

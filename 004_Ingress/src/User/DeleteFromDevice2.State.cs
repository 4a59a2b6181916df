using System.Data;

namespace Ingress.User
{
    /// <summary>
    /// State that DeleteFromDevice2's pieces read and write and that none of them declares.
    /// </summary>
    public partial class DeleteFromDevice2
    {
        // Columns of the device-user tables (dtBefore, dtAfter) that the loaders fill.
        private const string rTICK = "Select";

        // A role limited to door groups only (the department role is not "RD", the door group role is "RDG").
        private const string DEF_ROLE_DEPARTMENT = "RD";
        private const string DEF_ROLE_DOORGROUP = "RDG";

        // Target shown before the cloud server's status lines, and names written to the error log.
        private const string strAdmsStatusTag = "ADMS";
        private const string strErrLogUserList = "strErrLogUserList";
        private const string strErrLogRemoveUser = "strErrLogRemoveUser";
        private const string strErrLogRemoveBio = "strErrLogRemoveBio";

        // Users read from the device: all of them, those found in the database, those to delete.
        private DataTable dtBefore = new DataTable();
        private DataTable dtAfter = new DataTable();
        private DataTable dtDeviceUser = new DataTable();
        private DataTable dtUserDel = new DataTable();
        private DataTable dtControllerUser = new DataTable();

        // Key held over the grid, and the text of the user filter.
        private string pressedKey = "";
        private string filterText = "";

        // Set while "All" is changed from code, so its handlers leave the single options alone.
        private bool checkAll;
        // Set by timer_Elapsed when a server command has been waited on too long.
        private bool timerElapsed;
        private bool isWarningHasDateFormatiInvalid;
        private bool IsInvalidFormat_users;

        private int iFailCount;
        private int _errorCount;
        private int iProgressCount;
        private bool isError;

        /// <summary>Locks the window's inputs while a device is read or users are deleted, and frees them after.</summary>
        private void EnableControls(bool blnEnable)
        {
            GridLHS.IsEnabled = blnEnable;
            GridRHS.IsEnabled = blnEnable;
            GridBottom.IsEnabled = blnEnable;
        }
    }
}

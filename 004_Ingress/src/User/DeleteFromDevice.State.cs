namespace Ingress.User
{
    /// <summary>
    /// State that DeleteFromDevice's pieces read and write and that none of them declares.
    /// </summary>
    public partial class DeleteFromDevice
    {
        // The kinds of data chosen for removal.
        private bool IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, IsChecked_access;
        // Set while chkSelectData is cleared from code, so its handler leaves the options alone.
        private bool suppressSelectDataEvents;
        // Key held over the grid.
        private string pressedKey = "";
        private int deleteFailCount;
        private int failedCount;
        // Count handed to DoDelete when a run ends.
        private int deletedCount;
    }
}

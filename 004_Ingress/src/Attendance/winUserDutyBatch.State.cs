using System.Data;
using System.Windows;

namespace Ingress.Attendance
{
    public partial class winUserDutyBatch
    {
        // Set while the window loads its lists; the radio, hour and leave handlers do nothing then.
        private bool isLoading = true;
        // The users the background load fills, and the value and display columns of the lists.
        private DataTable dtUsers = NewUsersTable();
        private string valueMember = string.Empty;
        private string displayMember = string.Empty;
        // The last key pressed in the user grid.
        private string sKeyDown = string.Empty;

        /// <summary>Sets the duties of the chosen users and keeps the window open for the next batch.</summary>
        private void btnSetCont_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            Set();
        }
    }
}

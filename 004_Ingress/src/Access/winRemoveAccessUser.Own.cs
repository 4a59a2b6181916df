using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.Access
{
    /// <summary>
    /// The members of winRemoveAccessUser that its pieces call and that no piece holds: the log's
    /// line count, the key held on the grid, and the doors and users ticked.
    /// </summary>
    public partial class winRemoveAccessUser
    {
        // Lines written to the log so far (the first is appended, the others go on top).
        private int f35HvU5hTDX;
        // The key last pressed on the user grid (empty once released).
        private string DFwHv6MFNvG = string.Empty;

        // Whether the removal also goes to the cloud service (all three of its settings given).
        private bool isADMS => MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty && MainWindow.gAdmsDomainUrl != string.Empty;

        // Ends the pause after a removal early when cancelled.
        private CancellationTokenSource gCancellationTokenSource = new CancellationTokenSource();

        // The users of the access control as they stand, and the access controls, for the main window's view.
        private DataTable userLevels => clsSQL.Access_GetAccess_User(m_iAccessID.ToString());
        private DataTable groups => clsSQL.Access_Get();

        /// <summary>Waits the seconds given, unless cancelled first.</summary>
        private static void PauseHere(int iSeconds, CancellationTokenSource cancellation)
        {
            cancellation.Token.WaitHandle.WaitOne(iSeconds * 1000);
        }

        /// <summary>Takes the doors' access levels from the users in the cloud service; the number of users it failed for.</summary>
        private Task<int> RemoveAuthorizeAccess(DataTable dtTimeSet, string sDoorList, string sUserList, bool isUploadNew, bool isDoNotUploadOthers)
        {
            return clsApi.DeletePersonsAccLevels(sDoorList, sUserList);
        }

        /// <summary>The newest log line (on top) comes into view and is drawn at once.</summary>
        private void UpdateStatusViewer()
        {
            rtbStatus.ScrollToHome();
            DoEvents();
        }

        /// <summary>The ticked doors under the item, each followed by a comma.</summary>
        private void SetDevice(TreeViewItem item, ref string sDoorList)
        {
            object[] tag = item.Tag as object[];
            if (tag != null && tag.Length > 3 && tag[3]?.ToString() == "DOOR" && clsFuncs.Tree_GetCheckbox(item)?.IsChecked == true)
                sDoorList += tag[0] + ",";
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>())
                SetDevice(child, ref sDoorList);
        }

        /// <summary>The users ticked in the grid, comma-separated (empty when none).</summary>
        private string GetSelectedUsersAccessIds()
        {
            return string.Join(",", GridUsers().Where(r => clsCommon.ToBoolean(r["selItem"])).Select(r => r["UserID"].ToString()));
        }

        private string GetSelectedUser()
        {
            return GetSelectedUsersAccessIds();
        }

        /// <summary>Every user of the grid, comma-separated.</summary>
        private string GetListOfUser()
        {
            return string.Join(",", GridUsers().Select(r => r["UserID"].ToString()));
        }

        private IEnumerable<DataRow> GridUsers()
        {
            DataTable dtUsers = gridControl1.ItemsSource as DataTable;
            return dtUsers == null ? Enumerable.Empty<DataRow>() : dtUsers.Rows.Cast<DataRow>();
        }
    }
}

using System.Collections.Generic;
using System.Data;
using AppLib.model;
using zkemkeeper;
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
        private int iLogLineCount;
        // The key last pressed on the user grid (empty once released).
        private string sKeyPressed = string.Empty;

        // Whether the removal also goes to the cloud service (all three of its settings given).
        private bool isADMS => MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty && MainWindow.gAdmsDomainUrl != string.Empty;

        // What InsertUserTZIntoTerminal sets for its worker (AttachRemoveUserWork) to read.
        private int iPercentCount, iFailed;
        private string sDoorList, sDeviceList, sUserList, sUserListSelected;
        private List<bool> _BoolList;
        private List<Task> _task;
        private UpdateProgressBarDelegate updatePbDelegate;

        // The user group of the devices that the users are set in: the access group's.
        private int AccessTimeZone1 => m_iUserGroup;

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

        /// <summary>One device's removal, as one of the configured number of devices contacted at once.</summary>
        private void process_Access_Device_for_RemoveUser(SemaphoreSlim semaphore, DeviceInfo objDevice, AccessDetails objAccess, DataTable dtUser, DataTable dtFP9, DataTable dtFP10, DataTable dtFace,
            DataTable dtTS, DataTable dtTZ, DataTable dtHoliday, List<bool> options, int failed)
        {
            semaphore.Wait();
            try
            {
                int iDeviceFailed = 0;
                UpdateAccessDeviceUser(objDevice, objAccess, dtUser, dtFP9, dtFP10, dtFace, dtTS, dtTZ, dtHoliday, options, ref iDeviceFailed);
                Interlocked.Add(ref iFailed, iDeviceFailed);
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>Writes the card numbers of the table's users (UserID, CardNo) to the device.</summary>
        private void UpdateUserUnRegisteredCards(DataTable dtUserCard, CZKEMClass axCZKEM1, int machineNo, ref bool result)
        {
            if (!dtUserCard.Columns.Contains("UserID") || !dtUserCard.Columns.Contains("CardNo")) return;
            foreach (DataRow dr in dtUserCard.Rows)
                if (axCZKEM1.SSR_GetUserInfo(machineNo, dr["UserID"].ToString(), out string sName, out string sPassword, out int privilege, out bool enabled))
                    result = axCZKEM1.SetStrCardNumber(dr["CardNo"].ToString()) && axCZKEM1.SSR_SetUserInfo(machineNo, dr["UserID"].ToString(), sName, sPassword, privilege, enabled);
        }

        /// <summary>Clears the card number of every user the device holds.</summary>
        private void RemoveCards(CZKEMClass axCZKEM1, int machineNo, ref bool result)
        {
            if (!axCZKEM1.ReadAllUserID(machineNo)) return;
            List<object[]> users = new List<object[]>();
            while (axCZKEM1.SSR_GetAllUserInfo(machineNo, out string sEnrollNo, out string sName, out string sPassword, out int privilege, out bool enabled))
                users.Add(new object[] { sEnrollNo, sName, sPassword, privilege, enabled });
            foreach (object[] u in users)
                result = axCZKEM1.SetStrCardNumber("0") && axCZKEM1.SSR_SetUserInfo(machineNo, (string)u[0], (string)u[1], (string)u[2], (int)u[3], (bool)u[4]);
        }

        /// <summary>The controller the batch upload works on, with the user groups of its doors.</summary>
        private class CS
        {
            public static CS getInstance { get; } = new CS();
            public int DeviceID { get; set; }
            public string DeviceName { get; set; } = string.Empty;
            public DoorGroups UDP1 { get; } = new DoorGroups();

            public class DoorGroups
            {
                public Group Normal { get; } = new Group();
                public Group Sub { get; } = new Group();
                public Group Third { get; } = new Group();
                public Group Fourth { get; } = new Group();
            }

            public class Group
            {
                public int Major { get; set; }
                public int Minor { get; set; }
            }
        }
    }
}

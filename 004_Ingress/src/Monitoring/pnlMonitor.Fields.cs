using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Ingress.Monitoring
{
    /// <summary>
    /// The fields of pnlMonitor that its pieces use and that no piece declares.
    /// </summary>
    public partial class pnlMonitor
    {
        // In-memory tables: the log grid, the door, event and user filters, the door list, the
        // real-time and health monitors.
        private DataTable dtLog = new DataTable();
        private DataTable dtLogDoor = new DataTable();
        private DataTable dtHistoryDoor = new DataTable();
        private DataTable dtRealTimeDoor = new DataTable();
        private DataTable dtHealthDoor = new DataTable();
        private DataTable dtLogUser = new DataTable();
        private DataTable dtDoorAlarm = new DataTable();
        private DataTable dtVerifiedUser = VerifiedUserSlots();
        private DataTable dtHealthMonitor = new DataTable();
        private DataTable dtRealTimeMonitor = new DataTable();
        private DataTable dtRealTimeFiltered = new DataTable();

        // "All selected" flags of the filter dialogs and check boxes, and one-time flags.
        private bool bHealthCheckBusy;
        private bool bAllLogDoor = true;
        private bool bAllRealTimeDoor = true;
        private bool bAllEventIngressus = true;
        private bool bAllHistoryDoor = true;
        private bool bHealthAllChecked = true;
        private bool bAllHealthDoor = true;
        private bool bAllLogUser = true;
        private bool bDoorZoneStyleLoaded;
        private bool bLoadingDateRange;
        private bool bHistoryAllChecked = true;
        private bool bAllEventStandAlone = true;
        private bool bRealTimeAllChecked = true;

        // Filter conditions and translated captions.
        private string sDoorFilter = string.Empty;
        private string sAllCaption = string.Empty;
        private string sStatusStarted = string.Empty;
        private string sHealthDoorFilter = string.Empty;
        private string sRealTimeStatusFilter = string.Empty;
        private string sRealTimeDoorFilter = string.Empty;
        private string YDk1KbxiVX9 = string.Empty;
        private string sLanguageCode = string.Empty;
        private string eLP1K63xVtu = string.Empty;
        private string fHW1KQ3gG2p = string.Empty;
        private string sStatusPaused = string.Empty;
        private string sHealthCheckFilter = string.Empty;
        private string sStatusFilter = string.Empty;
        private string vm71KRJ8t5i = string.Empty;

        // Event types chosen in the event filter dialog (code, name).
        private Dictionary<string, string> dictEventIngressus = new Dictionary<string, string>();
        private Dictionary<string, string> dictEventStandAlone = new Dictionary<string, string>();

        private List<objLastVeriedUserInfo> Monitoring_LastVerifiedUserInfo = new List<objLastVeriedUserInfo>();

        // The health-check timer and the highest health log ID already shown.
        private System.Timers.Timer HealthCheck_MonitorTimer;
        private long lMaxHealthLogID;

        // Locks of the shared tables.
        private readonly object Lock_VerifiedUser = new object();
        private readonly object Lock_RealTimeMonitor = new object();
        private readonly object Lock_LastVerifiedUserInfo = new object();
        internal readonly object Lock_HealthMonitor = new object();

        /// <summary>The verified-user table's four slots per row, the columns LoadVerifiedUser fills (UserID1 to UserID4, ...).</summary>
        private static DataTable VerifiedUserSlots()
        {
            DataTable table = new DataTable();
            for (int slot = 1; slot <= 4; slot++)
            {
                foreach (string name in new[] { "UserID", "UserName", "UserDepartment", "UserVerifiedDate", "UserAccessControl", "BlackList" })
                    table.Columns.Add(name + slot, typeof(string));
                table.Columns.Add("UserImage" + slot, typeof(BitmapImage));
            }
            return table;
        }

        // The door context menus: plain and camera, by door state (PopulateContextMenu).
        private ContextMenu cmDoor = new ContextMenu();
        private ContextMenu cmDoorRemote = new ContextMenu();
        private ContextMenu cmDoorAlarm = new ContextMenu();
        private ContextMenu cmDoorCamera = new ContextMenu();
        private ContextMenu cmDoorCameraRemote = new ContextMenu();
        private ContextMenu cmDoorCameraAlarm = new ContextMenu();
    }
}

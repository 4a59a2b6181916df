using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AppLib.lib;
using DevExpress.Xpf.Bars;

namespace Ingress
{
    /// <summary>
    /// Members of the main window that its pieces and the modules use and whose own piece is not
    /// in the first commit, written from their callers.
    /// </summary>
    public partial class MainWindow
    {
        // The caption the tree screens write their error log entries under.
        internal const string TREE_TITLE = "TREE_TITLE";

        // The attendance payroll report item, shown for Malaysia only (ShowPayrollControl).
        private static BarButtonItem payrollReportItem;

        // The columns of the doors in alarm (clsFuncs.GetAllAlarmVisualMapAndDoor).
        private const string ColDoorId = "DoorID";
        private const string ColVisualMapId = "VisualMapID";
        private const string ColSerEventType = "EventType";

        // The page type of the map module's screen ("Monitoring" while the live map shows).
        private string _pageType = string.Empty;

        // The tab of the device/door tree that is selected: 0 devices, 1 doors.
        private int bSelectedDeviceDoorIndex;

        // Reconnect attempts since the server connection was last made.
        private int reconnectAttempts;

        // The warning shown when a door has no device.
        private static string som14TabFormCtrl => clsFuncs.PopulateMultilangual("som14TabFormCtrl");

        /// <summary>The master code of the terminals, from the system settings (UpdateSettings).</summary>
        internal static string MasterCode { get; private set; } = string.Empty;

        /// <summary>The background colour of each event type in the event grids, by event type ID.</summary>
        internal static Dictionary<string, SolidColorBrush> BackgroundColor = new Dictionary<string, SolidColorBrush>();

        /// <summary>
        /// The idle time after which the user is logged off, and the idle time counted so far
        /// (seconds), as the settings screen restarts them.
        /// </summary>
        internal static int _gminuteCounter
        {
            get { return Current.icLogoffTime; }
            set { Current.icLogoffTime = value; }
        }

        internal static int _gsecondCounter
        {
            get { return Current.iClientIdleSec; }
            set { Current.iClientIdleSec = value; }
        }

        /// <summary>
        /// The real-time poll of the readers: whether its thread runs and the events it read
        /// last. Nothing in this program starts it, so it stays off.
        /// </summary>
        private static class clsWphyPoll
        {
            public static bool RTThreadStarted;
            public static List<AppLib.model.EventLog> Result_RT_Latest;
        }

        /// <summary>The database side of the real-time poll: its connection and the clearing of the server's cached results.</summary>
        private static class clsMLTADatabase
        {
            public static DbConnection GetValidOpenedSqlCon()
            {
                return clsCommon.OpenConnection();
            }

            /// <summary>
            /// Drops the results the MySQL server has cached and the events the poll read, so
            /// what is read next comes fresh from the tables; closes the connection.
            /// </summary>
            public static async Task MySql_Buffer_Clear(DbConnection connection)
            {
                using (connection)
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = "RESET QUERY CACHE";
                    await command.ExecuteNonQueryAsync();
                }
                clsWphyPoll.Result_RT_Latest?.Clear();
            }
        }

        private static void SetMasterCode(string masterCode)
        {
            MasterCode = masterCode ?? string.Empty;
        }

        // The Apply calls of UpdateSettings: each loads what its part of the program shows from
        // the settings just read.
        private static void ApplyDisplaySettings()
        {
            DTCLIB.clsCommon.PopulateContentAndColorWorkdayRestdayOffdayHoliday();
        }

        private static void ApplyDeviceSettings()
        {
            DTCLIB.clsCommon.ConcurrentConnectSDK();
        }

        private static void ApplyPayrollSettings()
        {
            DTCLIB.clsCommon.SystemExportFormat();
        }

        private static void ApplyUserSettings()
        {
            UpdateStatusBarItemDetails();
        }

        /// <summary>The values the status bar items show, loaded once the screens are up.</summary>
        private void LoadAllBadgeButtonValue()
        {
            SetStatusBarItemDetails();
        }

        /// <summary>The server item of the status bar is disabled while the connection is being made again.</summary>
        private void CreateServerImageButton(bool isReconnecting)
        {
            bbiIngressServer.IsEnabled = !isReconnecting;
        }

        /// <summary>The login item of the status bar shows the program's icon beside the user's name.</summary>
        private void PopulateUserPictureAndRightTrayIconUserPicture()
        {
            if (bbiLoginInfo.Glyph != null)
                return;
            try
            {
                bbiLoginInfo.Glyph = new IconBitmapDecoder(new Uri("pack://application:,,,/Ingress;Component//Icons/MainIcon.ico", UriKind.RelativeOrAbsolute),
                    BitmapCreateOptions.None, BitmapCacheOption.Default).Frames[0];
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs once a minute: the minute counts as idle time, which the next activity checks
        /// against the log-off time (IsClientLogOff).
        /// </summary>
        private void UpdateMinuteTickCount_CheckSavedGPSMapNotification()
        {
            iClientIdleSec += 60;
        }
    }
}

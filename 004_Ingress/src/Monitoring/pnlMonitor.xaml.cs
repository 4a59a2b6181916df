/*
 * Drives a WPF monitoring panel that holds its data in DataTables and checks health on a repeating
 * background timer. The constructor sets up the column layout of each table, wires the tab and
 * date-range change handlers, and creates the health-check timer in a stopped state. LoadUI
 * refreshes the language-dependent text only when the language setting has changed, then rebuilds
 * the menu, defaults and the grid of the current tab. It ends by recording a starting log ID and
 * starting the timer. ExitPage stops the timer, so LoadUI and ExitPage are meant to be called in
 * pairs as the panel is shown and left.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Net;
using System.Security.AccessControl;
using System.Threading;
using System.Timers;
using AppLib.IngressLib;
using DevExpress.Data;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Ingress.Monitoring;
using System.Timers;
using static System.Net.WebRequestMethods;
using System.Windows.Controls.Primitives;
using System.Web.UI.WebControls;
using System.Windows.Media.Effects;

namespace Ingress.Monitoring
{
    /// <summary>
    /// Interaction logic for pnlMonitor.xaml
    /// </summary>
    public partial class pnlMonitor : UserControl
    {
        /// <summary>
        /// All setup runs inside one try with an empty catch, so an exception partway through
        /// leaves the later steps undone and no error reaches the caller. LoadUI and ExitPage both
        /// allow for a null timer.
        /// </summary>
        public pnlMonitor()
        {
            try
            {
                InitializeComponent();

                // Rows and columns are cleared first so the layout is always built from empty.
                // Columns added by name alone get the string type by default.
                dtLog.Clear();
                dtLog.Columns.Clear();
                dtLog.Columns.Add("ID");
                dtLog.Columns.Add("M_Type_ID");
                dtLog.Columns.Add("MonitorDeviceID");
                dtLog.Columns.Add("SerialNumber");
                dtLog.Columns.Add("Name");
                dtLog.Columns.Add("Is_Monitoring");
                dtLog.Columns.Add("Advanced");
                dtLog.Columns.Add("Warning_Count");
                dtLog.Columns.Add("Error_Count");
                dtLog.Columns.Add("OK_Count");
                dtLog.Columns.Add("Check_Time");
                dtLog.Columns.Add("Column12");

                // Clearing the columns before adding them stops a second setup from throwing
                // DuplicateNameException on a name that already exists.
                dtLogDoor.Columns.Clear();
                dtLogDoor.Columns.Add("ControllerID");
                dtLogDoor.Columns.Add("Status");
                dtLogDoor.Columns.Add("TimeStamp");

                dtHistoryDoor.Columns.Clear();
                dtHistoryDoor.Columns.Add("ControllerID");
                dtHistoryDoor.Columns.Add("DeviceTypeID");
                dtHistoryDoor.Columns.Add("MonitorDeviceID");

                dtRealTimeDoor.Columns.Clear();
                dtRealTimeDoor.Columns.Add("ControllerID");
                dtRealTimeDoor.Columns.Add("DeviceTypeID");
                dtRealTimeDoor.Columns.Add("MonitorDeviceID");

                dtHealthDoor.Columns.Clear();
                dtHealthDoor.Columns.Add("C_name");
                dtHealthDoor.Columns.Add("Status");
                dtHealthDoor.Columns.Add("TimeStamp");

                dtLogUser.Columns.Clear();
                dtLogUser.Columns.Add("C_name");
                dtLogUser.Columns.Add("Status");
                dtLogUser.Columns.Add("Time");

                dtDoorAlarm.Columns.Clear();
                dtDoorAlarm.Columns.Add("ControllerID");
                dtDoorAlarm.Columns.Add("Status");
                dtDoorAlarm.Columns.Add("TimeStamp");
                dtDoorAlarm.Columns.Add("TimeCheck");
                dtDoorAlarm.Columns.Add("CheckMessage");
                dtDoorAlarm.Columns.Add("Column6");

                // Each column is given the string type explicitly. The four image columns below
                // hold BitmapImage objects, so rows can carry their icons directly.
                dtVerifiedUser.Columns.Add("M_Type_ID",typeof(string));
                dtVerifiedUser.Columns.Add("ID", typeof(string));
                dtVerifiedUser.Columns.Add("Reader_ID", typeof(string));
                dtVerifiedUser.Columns.Add("Controller_ID", typeof(string));
                dtVerifiedUser.Columns.Add("Reader_Name", typeof(string));
                dtVerifiedUser.Columns.Add("Entry_ID", typeof(string));
                dtVerifiedUser.Columns.Add("Entry_Type_Name", typeof(string));
                dtVerifiedUser.Columns.Add("Exit_ID", typeof(string));
                dtVerifiedUser.Columns.Add("Exit_Type_Name", typeof(string));
                dtVerifiedUser.Columns.Add("Door_ID", typeof(string));
                dtVerifiedUser.Columns.Add("Door_Name", typeof(string));
                dtVerifiedUser.Columns.Add("Serial_Number", typeof(string));
                dtVerifiedUser.Columns.Add("Door_Guid", typeof(string));
                dtVerifiedUser.Columns.Add("Reader_Type_ID", typeof(string));
                dtVerifiedUser.Columns.Add("Check_Message_Error", typeof(string));
                dtVerifiedUser.Columns.Add("Check_Message_Warning", typeof(string));
                dtVerifiedUser.Columns.Add("Check_Message_OK", typeof(string));
                dtVerifiedUser.Columns.Add("Check_Time", typeof(string));
                dtVerifiedUser.Columns.Add("Check_Message", typeof(string));
                dtVerifiedUser.Columns.Add("Reply_Message", typeof(string));
                dtVerifiedUser.Columns.Add("imgIconURI", typeof(BitmapImage));
                dtVerifiedUser.Columns.Add("imgIconCheckURI", typeof(BitmapImage));
                dtVerifiedUser.Columns.Add("imgIconCheckMessageURI", typeof(BitmapImage));
                dtVerifiedUser.Columns.Add("imgIconTamperURI", typeof(BitmapImage));
                dtVerifiedUser.Columns.Add("Is_Monitoring", typeof(string));
                dtVerifiedUser.Columns.Add("Advanced", typeof(string));
                dtVerifiedUser.Columns.Add("Warning_Count", typeof(string));
                dtVerifiedUser.Columns.Add("Error_Count", typeof(string));
                dtVerifiedUser.Columns.Add("OK_Count", typeof(string));
                dtVerifiedUser.Columns.Add("ControllerName", typeof(string));
                dtVerifiedUser.Columns.Add("SystemType", typeof(string));
                dtVerifiedUser.Columns.Add("LastVerified_UserName", typeof(string));


                // Only "sensor" (double) and "verification" (int) get a type, so those cells hold
                // numbers. Every other column here stores strings.
                dtHealthMonitor.Columns.Clear();
                dtHealthMonitor.Columns.Add("id");
                dtHealthMonitor.Columns.Add("checkin");
                dtHealthMonitor.Columns.Add("doorid");
                dtHealthMonitor.Columns.Add("doorname");
                dtHealthMonitor.Columns.Add("userid");
                dtHealthMonitor.Columns.Add("username");
                dtHealthMonitor.Columns.Add("temperature");
                dtHealthMonitor.Columns.Add("sensor", typeof(double));
                dtHealthMonitor.Columns.Add("mask");
                dtHealthMonitor.Columns.Add("verification", typeof(int));
                dtHealthMonitor.Columns.Add("LOGPHOTOA15877BF4D4DAG5D02EG485BGA79E1B0F78");

                CreateDataTableRealTimeMonitor();

                // System.Timers.Timer raises Elapsed on a thread-pool thread and not on the UI
                // thread. This static DevExpress switch turns off the grid controller's check for
                // data access from other threads.
                DXGridDataController.DisableThreadingProblemsDetection = true;


                // The handler is removed and then added again, so it is attached exactly once even
                // if this line runs more than once.
                tabUC.SelectionChanged -= tabUC_SelectionChanged; 
                tabUC.SelectionChanged += tabUC_SelectionChanged;


                // Both date editors share one handler, so editing either end of the range runs the
                // same code.
                txtDateFrom.textEdit1.EditValueChanged += txtDateFrom_SelectedIndexChanged;
                txtDateTo.textEdit1.EditValueChanged += txtDateFrom_SelectedIndexChanged;

                // With AutoReset true the timer fires again and again, once per Interval in
                // milliseconds. For example, a delay setting of 5000 gives a tick every five
                // seconds. Setting Interval to zero or a negative value throws ArgumentException,
                // and the empty catch swallows it. The timer starts disabled, so nothing ticks
                // until LoadUI enables it.
                HealthCheck_MonitorTimer = new System.Timers.Timer();
                HealthCheck_MonitorTimer.AutoReset = true;
                HealthCheck_MonitorTimer.Elapsed += _HealthCheck_MonitorTimer_Elapsed;
                HealthCheck_MonitorTimer.Interval = AppLib.IngressLib.SystemSettings.MonitoringCheckDelay;
                HealthCheck_MonitorTimer.Enabled = false;
            }
            catch
            {

            }

        }
        #region User LoadUI/ExitPage Procedures
        /// <summary>
        /// Prepares the panel each time it is shown and starts health checking if it is not already
        /// running.
        /// </summary>
        public void LoadUI()
        {
            // sLanguageCode keeps the last language that was applied, so the translated text and
            // the date combo box are rebuilt only when the setting has changed.
            if (sLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                this.PopulateMultilangual();
                this.LoadDateComboBox();
                sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
            }

            // These three steps run on every call, whatever the language.
            PopulateContextMenu();
            LoadDefault();
            LoadCurrentTabGrid();

            try
            {
                // The timer starts only if it is stopped. The baseline log ID is read before
                // Enabled is set, so it is in place before the first tick. Calling LoadUI again
                // without ExitPage leaves the existing baseline as it is.
                if (HealthCheck_MonitorTimer != null)
                    if (!HealthCheck_MonitorTimer.Enabled)
                    {
                        lMaxHealthLogID = AppLib.lib.clsFuncs.GetMaxHealthMonitoringLogID();
                        HealthCheck_MonitorTimer.Enabled = true;
                    }
                        

            }
            catch
            {

            }


        }

        /// <summary>
        /// Stops health checking. Setting Enabled to false works the same as Stop(), but an Elapsed
        /// call already handed to a pool thread can still run afterward. A later LoadUI takes a new
        /// baseline and starts the timer again.
        /// </summary>
        public void ExitPage()
        {
            //stop all timers
            
            try
            {
                if (HealthCheck_MonitorTimer != null)
                    HealthCheck_MonitorTimer.Enabled = false;
            }
            catch
            {
                
            }
        }

        #endregion


        


    }
}

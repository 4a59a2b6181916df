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
        /// Sets up the screen's in-memory tables, event hooks and health-check timer. Any exception
        /// here is swallowed, so a failure part-way leaves the remaining tables, handlers or the
        /// timer unset; LoadUI and ExitPage test the timer for null for this reason.
        /// </summary>
        public pnlMonitor()
        {
            try
            {
                InitializeComponent();

                wLO19S9KZ8o.Clear();
                wLO19S9KZ8o.Columns.Clear();
                wLO19S9KZ8o.Columns.Add("ID");
                wLO19S9KZ8o.Columns.Add("M_Type_ID");
                wLO19S9KZ8o.Columns.Add("MonitorDeviceID");
                wLO19S9KZ8o.Columns.Add("SerialNumber");
                wLO19S9KZ8o.Columns.Add("Name");
                wLO19S9KZ8o.Columns.Add("Is_Monitoring");
                wLO19S9KZ8o.Columns.Add("Advanced");
                wLO19S9KZ8o.Columns.Add("Warning_Count");
                wLO19S9KZ8o.Columns.Add("Error_Count");
                wLO19S9KZ8o.Columns.Add("OK_Count");
                wLO19S9KZ8o.Columns.Add("Check_Time");
                wLO19S9KZ8o.Columns.Add("Column12");

                cAK19qqtNtp.Columns.Clear();
                cAK19qqtNtp.Columns.Add("ControllerID");
                cAK19qqtNtp.Columns.Add("Status");
                cAK19qqtNtp.Columns.Add("TimeStamp");

                di519ub29p5.Columns.Clear();
                di519ub29p5.Columns.Add("ControllerID");
                di519ub29p5.Columns.Add("DeviceTypeID");
                di519ub29p5.Columns.Add("MonitorDeviceID");

                niJ195CP8hK.Columns.Clear();
                niJ195CP8hK.Columns.Add("ControllerID");
                niJ195CP8hK.Columns.Add("DeviceTypeID");
                niJ195CP8hK.Columns.Add("MonitorDeviceID");

                ibx19I4iEa5.Columns.Clear();
                ibx19I4iEa5.Columns.Add("C_name");
                ibx19I4iEa5.Columns.Add("Status");
                ibx19I4iEa5.Columns.Add("TimeStamp");

                Vi119MRxVd0.Columns.Clear();
                Vi119MRxVd0.Columns.Add("C_name");
                Vi119MRxVd0.Columns.Add("Status");
                Vi119MRxVd0.Columns.Add("Time");

                SkC19rgm59A.Columns.Clear();
                SkC19rgm59A.Columns.Add("ControllerID");
                SkC19rgm59A.Columns.Add("Status");
                SkC19rgm59A.Columns.Add("TimeStamp");
                SkC19rgm59A.Columns.Add("TimeCheck");
                SkC19rgm59A.Columns.Add("CheckMessage");
                SkC19rgm59A.Columns.Add("Column6");

                XQV19lte5vj.Columns.Add("M_Type_ID",typeof(string));
                XQV19lte5vj.Columns.Add("ID", typeof(string));
                XQV19lte5vj.Columns.Add("Reader_ID", typeof(string));
                XQV19lte5vj.Columns.Add("Controller_ID", typeof(string));
                XQV19lte5vj.Columns.Add("Reader_Name", typeof(string));
                XQV19lte5vj.Columns.Add("Entry_ID", typeof(string));
                XQV19lte5vj.Columns.Add("Entry_Type_Name", typeof(string));
                XQV19lte5vj.Columns.Add("Exit_ID", typeof(string));
                XQV19lte5vj.Columns.Add("Exit_Type_Name", typeof(string));
                XQV19lte5vj.Columns.Add("Door_ID", typeof(string));
                XQV19lte5vj.Columns.Add("Door_Name", typeof(string));
                XQV19lte5vj.Columns.Add("Serial_Number", typeof(string));
                XQV19lte5vj.Columns.Add("Door_Guid", typeof(string));
                XQV19lte5vj.Columns.Add("Reader_Type_ID", typeof(string));
                XQV19lte5vj.Columns.Add("Check_Message_Error", typeof(string));
                XQV19lte5vj.Columns.Add("Check_Message_Warning", typeof(string));
                XQV19lte5vj.Columns.Add("Check_Message_OK", typeof(string));
                XQV19lte5vj.Columns.Add("Check_Time", typeof(string));
                XQV19lte5vj.Columns.Add("Check_Message", typeof(string));
                XQV19lte5vj.Columns.Add("Reply_Message", typeof(string));
                XQV19lte5vj.Columns.Add("imgIconURI", typeof(BitmapImage));
                XQV19lte5vj.Columns.Add("imgIconCheckURI", typeof(BitmapImage));
                XQV19lte5vj.Columns.Add("imgIconCheckMessageURI", typeof(BitmapImage));
                XQV19lte5vj.Columns.Add("imgIconTamperURI", typeof(BitmapImage));
                XQV19lte5vj.Columns.Add("Is_Monitoring", typeof(string));
                XQV19lte5vj.Columns.Add("Advanced", typeof(string));
                XQV19lte5vj.Columns.Add("Warning_Count", typeof(string));
                XQV19lte5vj.Columns.Add("Error_Count", typeof(string));
                XQV19lte5vj.Columns.Add("OK_Count", typeof(string));
                XQV19lte5vj.Columns.Add("ControllerName", typeof(string));
                XQV19lte5vj.Columns.Add("SystemType", typeof(string));
                XQV19lte5vj.Columns.Add("LastVerified_UserName", typeof(string));


                Wql19AkPoL0.Columns.Clear();
                Wql19AkPoL0.Columns.Add("id");
                Wql19AkPoL0.Columns.Add("checkin");
                Wql19AkPoL0.Columns.Add("doorid");
                Wql19AkPoL0.Columns.Add("doorname");
                Wql19AkPoL0.Columns.Add("userid");
                Wql19AkPoL0.Columns.Add("username");
                Wql19AkPoL0.Columns.Add("temperature");
                Wql19AkPoL0.Columns.Add("sensor", typeof(double));
                Wql19AkPoL0.Columns.Add("mask");
                Wql19AkPoL0.Columns.Add("verification", typeof(int));
                Wql19AkPoL0.Columns.Add("LOGPHOTOA15877BF4D4DAG5D02EG485BGA79E1B0F78");

                CreateDataTableRealTimeMonitor();

                // Grid data is expected to be touched from the timer's thread pool callback, not
                // only the UI thread, so the grid's cross-thread detection is turned off here;
                // without it such updates would be reported as threading errors.
                DXGridDataController.DisableThreadingProblemsDetection = true;


                // Removing before adding keeps a single subscription, so a tab switch never runs
                // the handler twice.
                tabUC.SelectionChanged -= tabUC_SelectionChanged; 
                tabUC.SelectionChanged += tabUC_SelectionChanged;


                // Both date editors share one handler, so an edit to either end of the range
                // triggers the same reload.
                txtDateFrom.textEdit1.EditValueChanged += txtDateFrom_SelectedIndexChanged;
                txtDateTo.textEdit1.EditValueChanged += txtDateFrom_SelectedIndexChanged;

                // Created disabled: it only starts in LoadUI and stops in ExitPage, so checks run
                // only while the screen is open. AutoReset makes it fire repeatedly at the
                // configured delay rather than once.
                Kux1KnKuUHM = new System.Timers.Timer();
                Kux1KnKuUHM.AutoReset = true;
                Kux1KnKuUHM.Elapsed += _HealthCheck_MonitorTimer_Elapsed;
                // The interval comes from the monitoring delay in system settings, read once here;
                // a later change to that setting does not affect this timer until the control is
                // rebuilt.
                Kux1KnKuUHM.Interval = AppLib.IngressLib.SystemSettings.MonitoringCheckDelay;
                Kux1KnKuUHM.Enabled = false;
            }
            catch
            {

            }

        }
        #region User LoadUI/ExitPage Procedures
        /// <summary>
        /// Called each time the screen is shown. Text and the date combo are rebuilt only when the
        /// language code differs from the one last applied, so repeated visits in the same language
        /// skip that work.
        /// </summary>
        public void LoadUI()
        {
            if (e4a1KJjSfnc != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                this.PopulateMultilangual();
                this.LoadDateComboBox();
                // Stored after the reload so a failure in either call leaves the old code and the
                // reload is retried next time.
                e4a1KJjSfnc = AppLib.IngressLib.SystemSettings.LanguageCode;
            }

            PopulateContextMenu();
            LoadDefault();
            LoadCurrentTabGrid();

            try
            {
                // Only an idle timer is started, so calling LoadUI again while it runs keeps the
                // current baseline instead of resetting it.
                if (Kux1KnKuUHM != null)
                    if (!Kux1KnKuUHM.Enabled)
                    {
                        // The highest health-monitoring log ID is captured before the timer
                        // starts, giving the periodic checks a starting point so log entries
                        // already present when the screen opens are taken as the baseline.
                        jHy1KwPm19F = (long)(AppLib.lib.clsFuncs.GetMaxHealthMonitoringLogID());
                        Kux1KnKuUHM.Enabled = true;
                    }
                        

            }
            catch
            {

            }


        }

        /// <summary>
        /// Called when the screen is left; disabling the timer stops further checks. An Elapsed
        /// callback already in progress on another thread may still finish after this returns.
        /// </summary>
        public void ExitPage()
        {
            //stop all timers
            
            try
            {
                if (Kux1KnKuUHM != null)
                    Kux1KnKuUHM.Enabled = false;
            }
            catch
            {
                
            }
        }

        #endregion


        


    }
}

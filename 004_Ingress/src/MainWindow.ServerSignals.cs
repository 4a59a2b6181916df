/*
 * Toggles ribbon items from system settings and runs the client end of the server TCP link.
 * ListenForServerSignal blocks on networkStream and passes each chunk it reads to its own task.
 * ListenForServerSignal_TaskStart splits the text on '-' and dispatches on the numeric command.
 * Most handlers load an EventLog by id and push it to the monitoring panel, the main map window,
 * every open popup visual map, door status refresh and sound. Handlers can run at the same time,
 * so gTempListOfVisualMapForm and gTempThreadListOfFloatingWindow are locked whenever they are
 * walked. InitializeTerminalEvent separately wires two timers that share one interval.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using AppLib;
using AppLib.lib;
using AppLib.model;
using Ingress.Monitoring;
using System.Media;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using AppLib.IngressLib;
using System.Security.Policy;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DXRibbonWindow
    {
        #region Events

        public static void ShowPayClassControl()
        {
            // Only the exact text "1" shows both pay class items; any other value, including null
            // or " 1", hides them.
            if(SystemSettings.ShowPayClass == "1")
            {
                barReports_MonthlyPayClasss.IsVisible = true;
                _bbiAttendanceAddPayClass.IsVisible = true;
            }
            else
            {
                barReports_MonthlyPayClasss.IsVisible = false;
                _bbiAttendanceAddPayClass.IsVisible = false;
            }
        }
        public static void ShowPayrollControl()
        {
            // Upper-casing and trimming make the match case-insensitive and ignore surrounding
            // spaces, so " Malaysia " becomes "MALAYSIA" and matches below.
            var country = SystemSettings.CountryName.ToUpper().Trim();

            // Seven country names qualify; for example "JAPAN" falls to the else branch and hides
            // both items.
            if (country == "MALAYSIA" || country == "INDONESIA" || country == "PHILIPPINES" || country == "SINGAPORE" || country == "HONGKONG" || country == "THAILAND" || country == "TAIWAN")
            {
                // Inside this country list, payrollReportItem is shown only for Malaysia, while
                // Q5XGafeSNZ is shown for every listed country.
                payrollReportItem.IsVisible = (country == "MALAYSIA") ? true : false;
                _bbiAttendanceExportPayroll.IsVisible = true;
            }
            else
            {
                // Outside the list, both payroll items are hidden together, including
                // payrollReportItem even when it was shown earlier.
                payrollReportItem.IsVisible = false;
                _bbiAttendanceExportPayroll.IsVisible = false;
            }
        }

        /// <summary>
        /// Sets the monitoring centre ribbon item directly; the parameterless overload below
        /// decides the value from settings.
        /// </summary>
        public static void ShowMonitoringCentreControl(bool show)
        {
            _bbiMonitorMonitoringCentre.IsVisible = show;
        }

        /// <summary>
        /// Only the setting value "E" shows the item; any other value, or an empty one, hides it.
        /// </summary>
        public static void ShowMonitoringCentreControl()
        {
            if (clsFuncs.GetSystemSettingsValue("MONITORINGCENTRE") == "E")
            {
                ShowMonitoringCentreControl(true);
            }
            else
            {
                ShowMonitoringCentreControl(false);
            }
        }
       
        #endregion


        #region Ingress Server Communication

        /// <summary>
        /// Runs a blocking read loop on networkStream. It stops when the server closes the stream,
        /// when a read throws, or when a server config or database change flag is seen. After the
        /// loop it calls ReconnectIngressServer unless it stopped for a config or database change.
        /// That case closes the stream and client itself and leaves reconnecting to whatever set
        /// the flag.
        /// </summary>
        private void ListenForServerSignal()
        {
            var isMustBreak = false;
            try
            {
                while (true)
                {
                    var returndata = "";


                    // Each Read returns whatever bytes have arrived, up to 8192, and that chunk is
                    // treated as one message. No framing is applied, so the dispatcher sees
                    // exactly the text that arrived together.
                    Byte[] bytesFrom = new Byte[8192];
                    int bytesRead = networkStream.Read(bytesFrom, 0, (int)bytesFrom.Length);
                    // Read returning 0 means the remote side closed the connection. The break
                    // leaves isMustBreak false, so the method reconnects.
                    if (bytesRead == 0)
                    {
                        break;
                    }
                    // The payload is decoded as ASCII, so any byte above 127 becomes '?'.
                    returndata = Encoding.ASCII.GetString(bytesFrom, 0, bytesRead);

                    // The flags are checked only after a read completes, so a config or database
                    // change is acted on when the next message arrives. Setting isMustBreak here
                    // is what suppresses the reconnect at the end.
                    if (SystemSettings.IsServerConfigChange || SystemSettings.IsServerDBChange)
                    {
                        isMustBreak = true;
                        networkStream.Close();
                        tcpClient.Close();
                        break;
                    }
                    // Each message is handled on its own task, so slow handlers do not hold up the
                    // read loop; for example, Client_TurnOnAlarm sleeps for one second. Handlers
                    // may also finish in a different order from their messages. returndata is
                    // declared inside the loop, so each task captures its own string.
                    Task.Factory.StartNew(() => ListenForServerSignal_TaskStart(returndata));
                }

            }
            catch (ObjectDisposedException exx)
            {
                // Every exception path sets IsServerConfigChange and logs the message. isMustBreak
                // stays false on these paths, so the reconnect below still runs.
                SystemSettings.IsServerConfigChange = true;
                clsFuncs.WriteErrorLog("ListenForServerSignal", System.Reflection.MethodBase.GetCurrentMethod().Name, "SystemUserID=" + SystemSettings.SystemUserID.ToString(), exx.Message);
            }
            catch (System.Net.Sockets.SocketException exs)
            {
                SystemSettings.IsServerConfigChange = true;
                clsFuncs.WriteErrorLog("ListenForServerSignal", System.Reflection.MethodBase.GetCurrentMethod().Name, "SystemUserID=" + SystemSettings.SystemUserID.ToString(), exs.Message);
            }
            catch (Exception ex)
            {
                SystemSettings.IsServerConfigChange = true;
                
                clsFuncs.WriteErrorLog("ListenForServerSignal", System.Reflection.MethodBase.GetCurrentMethod().Name, "SystemUserID=" + SystemSettings.SystemUserID.ToString(), ex.Message);
            }
            // Reached after a zero-byte read or any caught exception. It is skipped only when the
            // loop ended for a config or database change.
            if (!isMustBreak)
            {
                ReconnectIngressServer();
            }
        }
        /// <summary>
        /// Expects text of the form command-argument. For example, "7-345" splits into "7" and
        /// "345". The first part goes through clsCommon.ToInt and is matched against ServerCommand
        /// values, and the second part is passed on. Parts after a second '-' are ignored, and
        /// command ids that match no case do nothing.
        /// </summary>
        protected void ListenForServerSignal_TaskStart(string returndata)
        {
            try
            {
                
                // If a command that takes an argument arrives without a '-', actstr[1] throws
                // IndexOutOfRangeException, and the catch below logs it.
                string[] actstr = returndata.Split('-');
                int clientCommandID = clsCommon.ToInt(actstr[0]);
                switch (clientCommandID)
                {
                    case (int)ServerCommand.TurnOffAlarm:
                        Client_TurnOffAlarm(actstr[1]);
                        break;

                    case (int)ServerCommand.TurnOnAlarm:
                        Client_TurnOnAlarm(actstr[1]);
                        break;

                    case (int)ServerCommand.UserVerify:
                        Client_UserVerify(actstr[1]);
                        break;

                    case (int)ServerCommand.ChangeServerConfig:
                        Client_ChangeServerConfig();
                        break;

                    case (int)ServerCommand.ChangeDB:
                        Client_ChangeDB();
                        break;
                    case (int)ServerCommand.RemoteEvent:
                        Client_ProcessRemoteOpeningClosingEventLog(actstr[1]);
                        break;
                    case (int)ServerCommand.RefreshDoorStatus:
                        Client_RefreshDoorStatus(actstr[1]);
                        break;
                    case (int)ServerCommand.DoorEvent:
                        Client_DoorEventLog(actstr[1]);
                        break;
                    case (int)ServerCommand.DoorEvent2Email:
                        Client_DoorEventLog_NoRefreshDoor(actstr[1]);
                        break;
                    case (int)ServerCommand.DeviceEvent:
                        Client_ShowDeviceAlert(actstr[1]);
                        break;
                    case (int)ServerCommand.RefreshControllerDoor:
                        Client_RefreshControllerDoor(actstr[1]);
                        break;
                    // ServerReady sets the same flag that InitializeTerminalEvent initialises from
                    // IsIngressusEnabled.
                    case ((int)ServerCommand.ServerReady):
                        ingressusTimerReady = true;
                        break;
                    // A ping is answered at once over the same link through SendCommandToServer.
                    case (int)ServerCommand.Ping:
                        SendCommandToServer(AppLib.core.Client.Client_PingReply());
                        break;
                    // These five commands are recognised but take no action here.
                    case (int)ServerCommand.EventLogCountdown:
                        break;
                    case (int)ServerCommand.GapPeriodAlarm_Stop:
                        break;
                    case (int)ServerCommand.DatabaseConnectionError:
                        break;
                    case (int)ServerCommand.DatabaseConnectOK:
                        break;
                    case (int)ServerCommand.FailedSendEmail:
                        break;
                }
            }
            catch (Exception ex)
            {
                // CR/LF pairs are removed so the logged data stays on one line.
                returndata = returndata.Replace("\r\n", string.Empty);
                
                clsFuncs.WriteErrorLog("ListenForServerSignal", System.Reflection.MethodBase.GetCurrentMethod().Name, "Data=" + returndata, ex.Message);
            }
        }

        /// <summary>
        /// The argument is an event log id, loaded through GetEventLog_DoorRemote. When a record is
        /// found, the door is shown as NotResponding and its alarm thread and map alarms are
        /// stopped. The alert sound is stopped when no alarm threads remain, and a sound is then
        /// played for the event.
        /// </summary>
        protected void Client_TurnOffAlarm(string returndata)
        {
            // Nothing is done until the monitoring panel exists; the same guard opens each handler
            // that uses pnlMonitoring.
            if (pnlMonitoring == null) return;

            try
            {
                int idEvenEventLog = clsCommon.ToInt(returndata);

                EventLog log = new EventLog();
                if (clsFuncs.GetEventLog_DoorRemote(idEvenEventLog, log))
                {

                    AppLib.lib.clsCommon.AddLogFile(log.eventType, "EventTypeTurnOff");

                    pnlMonitoring.RealTimeRefreshGrid(log, (int)MonitorType.NotResponding);
                    Client_StopAlarm_KillThread(log, true);
                    // The count is read after Client_StopAlarm_KillThread removed this door's
                    // thread, so it reaches zero only when this was the last open alarm.
                    if (gTempThreadListOfFloatingWindow.Count == 0)
                    {
                        SystemSettings.SoundPriority = 0;
                        gAlertSound_Current.Stop();
                    }
                    // The first argument of SystemEvents_PlaySound is 1 for a controller door and
                    // 0 otherwise; Client_ProcessRemoteOpeningClosingEventLog uses the same rule.
                    if(clsFuncs.IsControllerDoor(log.iddoor))
                    {
                        SystemEvents_PlaySound(1, log.eventType);
                    }
                    else
                    {
                        SystemEvents_PlaySound(0, log.eventType);
                    }
                }
            }
            catch (Exception ex)
            {
                
                clsFuncs.WriteErrorLog("Client_TurnOffAlarm", System.Reflection.MethodBase.GetCurrentMethod().Name, "Data=", ex.Message);
            }
        }

        /// <summary>
        /// Loads a door event by id. When the event names a door, it refreshes that door's status
        /// and adds the event to the grid as EventIn. It then shows the door on its visual map, or
        /// starts a monitoring door thread if the door has no map. The sound plays for any loaded
        /// event, even one with no door.
        /// </summary>
        protected void Client_TurnOnAlarm(string returndata)
        {
            if (pnlMonitoring == null) return;

            try
            {
                int idEvenEventLog = clsCommon.ToInt(returndata);
                EventLog log = new EventLog();
                if (clsFuncs.GetEventLog_DoorEvent(idEvenEventLog, log))
                {
                    AppLib.lib.clsCommon.AddLogFile(log.eventType, "EventTypeTurnOn");
                    if (log.iddoor != "")
                    {
                        RefreshAllDoorsStatus(log.iddoor);

                        pnlMonitoring.RealTimeRefreshGrid(log, (int)MonitorType.EventIn);

                        // to check any controller door
                        int idVisualMap = clsFuncs.GetVisualMapIDByDoorID(log.iddoor);

                        if (idVisualMap != 0)
                        {

                            ShowMap(
                                idVisualMap.ToString(),
                                log.iddoor
                            );
                            // Pauses this task thread for one second before the event is pushed to
                            // the maps. The read loop keeps running because each message has its
                            // own task.
                            Thread.Sleep(1000);
                            ShowMapRealtimeEvent(log, (int)MonitorType.EventIn, true, idVisualMap);
                        }
                        else
                        {
                            // A visual map id of 0 means the door is on no map, so a monitoring
                            // door thread is created for it instead.
                            CreateMonitoringDoorThread(log.iddoor);
                        }
                    }

                    SystemEvents_PlaySound(0, log.eventType);

                }
            }
            catch (Exception ex)
            {
                
                clsFuncs.WriteErrorLog("Client_TurnOnAlarm", System.Reflection.MethodBase.GetCurrentMethod().Name, "Data=", ex.Message);
            }
        }

        /// <summary>
        /// Runs only while monitoring is on. The transaction is logged to file before the
        /// visibility check, so an event filtered out by IsTranctionValidToView still appears in
        /// the log file. It gets no grid row, map update or sound.
        /// </summary>
        protected void Client_UserVerify(string returndata)
        {
            if (pnlMonitoring == null) return;

            try
            {
                if (SystemSettings.IsMonitoring)
                {
                    int idEvenEventLog = clsCommon.ToInt(returndata);
                    EventLog log = new EventLog();
                    if (clsFuncs.GetEventLog_Transaction(idEvenEventLog, log))
                    {
                        AppLib.lib.clsCommon.AddLogFile(log.eventType, "EventTypeVerify");
                        if (!clsFuncs.IsTranctionValidToView(log.userid))
                        {
                            return;
                        }
                        pnlMonitoring.RealTimeRefreshGrid(log, (int)MonitorType.Transaction);

                        ShowMapRealtimeEvent(log, (int)MonitorType.Transaction, false, 0);

                        SystemEvents_PlaySound(0, log.eventType);
                    }
                }

            }
            catch (Exception ex)
            {
                
                clsFuncs.WriteErrorLog("Client_UserVerify", System.Reflection.MethodBase.GetCurrentMethod().Name, "Data=", ex.Message);
            }
        }

        /// <summary>
        /// Unlike Client_TurnOffAlarm, this ignores the result of GetEventLog_DoorRemote. The grid,
        /// maps and sound are updated with whatever the EventLog holds after the call, even when no
        /// record was found.
        /// </summary>
        protected void Client_ProcessRemoteOpeningClosingEventLog(string idRow)
        {
            try
            {
                if (pnlMonitoring == null)
                {
                    return;
                }

                if (SystemSettings.IsMonitoring)
                {
                    int idEvenEventLog = clsCommon.ToInt(idRow);
                    EventLog log = new EventLog();
                    clsFuncs.GetEventLog_DoorRemote(idEvenEventLog, log);

                    AppLib.lib.clsCommon.AddLogFile(log.eventType, "EventTypeRemote");

                    pnlMonitoring.RealTimeRefreshGrid(log, (int)MonitorType.RemoteOpenClose);
                    ShowMapRealtimeEvent(log, (int)MonitorType.RemoteOpenClose, false, 0);
                    if(clsFuncs.IsControllerDoor(log.iddoor))
                    {
                        SystemEvents_PlaySound(1, log.eventType);
                    }
                    else
                    {
                        SystemEvents_PlaySound(0, log.eventType);
                    }
                
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Client_ProcessRemoteOpeningClosingEventLog", System.Reflection.MethodBase.GetCurrentMethod().Name, "Data=", ex.Message);
            }

        }

        /// <summary>
        /// The argument is a controller id. A value of 0 passes an empty door id to
        /// RefreshAllDoorsStatus. Any other value refreshes each door under that controller, taking
        /// the door id from the first column of each row. This method has no try block, so failures
        /// reach the dispatcher's catch and are logged there.
        /// </summary>
        protected void Client_RefreshDoorStatus(string idDevice)
        {

            if (pnlMonitoring == null) return;

            if (SystemSettings.IsMonitoring)
            {
                int controllerID = clsCommon.ToInt(idDevice);
                if (controllerID == 0)
                {
                    RefreshAllDoorsStatus("");
                }
                else
                {
                    using (DataTable doorTable = clsFuncs.GetAllDoorUnderController(controllerID.ToString()))
                    {
                        foreach (DataRow row in doorTable.Rows)
                        {
                            string dId = row[0].ToString();
                            RefreshAllDoorsStatus(dId);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Handles a door event that carries a door id by updating the grid, the maps and that
        /// door's status, in that order. The sound plays for any loaded event, even one with an
        /// empty door id.
        /// </summary>
        protected void Client_DoorEventLog(string returndata)
        {
            if (pnlMonitoring == null) return;

            try
            {
                if (SystemSettings.IsMonitoring)
                {
                    int idEvenEventLog = clsCommon.ToInt(returndata);
                    EventLog log = new EventLog();
                    if (clsFuncs.GetEventLog_DoorEvent(idEvenEventLog, log))
                    {
                        AppLib.lib.clsCommon.AddLogFile(log.eventType, "EventTypeDoorEvent");
                        if (log.iddoor != "")
                        {
                            // refresh realtime grid 
                            pnlMonitoring.RealTimeRefreshGrid(log, (int)MonitorType.DoorEvent);
                            ShowMapRealtimeEvent(log, (int)MonitorType.DoorEvent, false, 0);
                            RefreshAllDoorsStatus(log.iddoor);
                        }
                        SystemEvents_PlaySound(0, log.eventType);
                    }
                }
            }
            catch (Exception ex)
            {
                
                clsFuncs.WriteErrorLog("Client_DoorEventLog", System.Reflection.MethodBase.GetCurrentMethod().Name, "Database related error", ex.Message);
            }
        }

        /// <summary>
        /// Same flow as Client_DoorEventLog, but the door status is not refreshed, and the result
        /// of GetEventLog_DoorEvent is ignored, so the update goes ahead even when no record was
        /// found.
        /// </summary>
        protected void Client_DoorEventLog_NoRefreshDoor(string returndata)
        {
            try
            {
                if (pnlMonitoring == null)
                {
                    return;
                }

                if (SystemSettings.IsMonitoring)
                {
                    int idEvenEventLog = clsCommon.ToInt(returndata);
                    EventLog log = new EventLog();
                    clsFuncs.GetEventLog_DoorEvent(idEvenEventLog, log);
                    AppLib.lib.clsCommon.AddLogFile(log.eventType, "EventTypeDoorEvent");
                    if (log.iddoor != "")
                    {

                        // refresh realtime grid 
                        pnlMonitoring.RealTimeRefreshGrid(log, (int)MonitorType.DoorEvent);

                        ShowMapRealtimeEvent(log, (int)MonitorType.DoorEvent, false, 0);
                    }
                    SystemEvents_PlaySound(0, log.eventType);
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Client_DoorEventLog_NoRefreshDoor", System.Reflection.MethodBase.GetCurrentMethod().Name, "Data=", ex.Message);
            }

        }

        protected void Client_ShowDeviceAlert(string returndata)
        {
            // The empty catch at the end swallows every failure without logging. One example is
            // Rows[0] on an empty device table.
            try
            {
                if (pnlMonitoring == null) return;

                if (SystemSettings.IsMonitoring)
                {
                    int idEvenEventLog = clsCommon.ToInt(returndata);
                    // The argument is a terminal log id; 0 stops here, and so does an empty device
                    // id from the lookup below.
                    if (idEvenEventLog == 0) return;
                    string controllerid = clsFuncs.GetDeviceIDByTerminalLogID(idEvenEventLog.ToString());
                    if (controllerid.Trim() == "") return;

                    string deviceName = string.Empty;
                    string serialNum = string.Empty;
                    using (DataTable deviceInfoTable = clsFuncs.GetSerialNoAndDeviceNameByDeviceID(controllerid))
                    {
                        deviceName = deviceInfoTable.Rows[0]["DeviceName"].ToString();
                        serialNum = deviceInfoTable.Rows[0]["serialno"].ToString();
                    }
                    // The remark is kept raw as langCode and translated through
                    // PopulateMultilangual as the description of each built entry.
                    var remark = clsFuncs.GetRemarkFromServerDeviceLog(idEvenEventLog);

                    using (DataTable doorTable = clsFuncs.GetAllDoorUnderController(controllerid))
                    {
                        // Both time values are taken once, so every door entry built below shares
                        // the same timestamp.
                        string strEventTime = clsCommon.ToDateTimeFormatByCalendarType(DateTime.Now);
                        var time = clsCommon.GetCurrentDateTime();

                        if (doorTable.Rows.Count > 0)
                        {

                            // One entry is built and shown per door under the controller; a
                            // controller with three doors produces three grid rows, three map
                            // updates, three status refreshes and three sounds.
                            for (int i = 0; i <= doorTable.Rows.Count - 1; i++)
                            {
                                var log = new EventLog
                                {
                                    ori_eventtime = time,
                                    eventtime = strEventTime,
                                    devicename = deviceName,
                                    serialno = serialNum,
                                    inoutstate = "",
                                    bit6 = "",
                                    verifycode = "",
                                    doorno = "",
                                    userid = "",
                                    username = "",
                                    cardnum = "",
                                    langCode = remark,
                                    description = clsFuncs.PopulateMultilangual(remark),
                                    controllerflag = 0,
                                    eventType = "",
                                    doorname = clsFuncs.GetDoorNameByDoorId(doorTable.Rows[i][0].ToString()),
                                    iddoor = doorTable.Rows[i][0].ToString(),
                                };
                                // -1 is passed as the monitor type for device alerts here and
                                // below instead of a MonitorType value.
                                pnlMonitoring.RealTimeRefreshGrid(log, -1);
                                // The main map window is updated only in module "IN-MM-F01" with
                                // the "MON" view. selectedNodeID 0 chooses mapGp, any other value
                                // chooses map.
                                if (SystemSettings.ModuleName == "IN-MM-F01" && currentMonitorView == "MON")
                                {
                                    if (selectedNodeID == 0)
                                    {
                                        if (objMonitorManagement.mapGp != null) objMonitorManagement.mapGp.RealTimeRefreshGrid(log, -1);
                                    }
                                    else
                                    {
                                        if (objMonitorManagement.map != null) objMonitorManagement.map.RealTimeRefreshGrid(log, -1);
                                    }
                                }

                                // The popup list is locked because other message tasks may walk it
                                // at the same time.
                                lock (gTempListOfVisualMapForm)
                                {
                                    foreach (Door.PopupVisualMap dr in gTempListOfVisualMapForm)
                                    {
                                        dr.RealTimeRefreshGrid(log, -1);
                                    }
                                }

                                RefreshAllDoorsStatus(doorTable.Rows[i][0].ToString());

                                // eventType is left empty on these built entries, so the sound is
                                // chosen for an empty event type.
                                SystemEvents_PlaySound(0, log.eventType);
                            }
                        }
                        else
                        {
                            // With no doors, one entry with empty door fields goes to the grid
                            // only; the maps and door status are not touched.
                            var log = new EventLog
                            {
                                ori_eventtime = time,
                                eventtime = strEventTime,
                                devicename = deviceName,
                                serialno = serialNum,
                                inoutstate = "",
                                bit6 = "",
                                verifycode = "",
                                doorno = "",
                                userid = "",
                                username = "",
                                cardnum = "",
                                langCode = remark,
                                description = clsFuncs.PopulateMultilangual(remark),
                                controllerflag = 0,
                                eventType = "",
                                doorname = "",
                                iddoor = ""
                            };
                            pnlMonitoring.RealTimeRefreshGrid(log, -1);

                            SystemEvents_PlaySound(0, log.eventType);
                        }
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends one event to the main map window when module "IN-MM-F01" shows the "MON" view.
        /// mapGp gets it when selectedNodeID is 0, and map gets it otherwise. Every open popup
        /// visual map then gets the event under the list lock.
        /// </summary>
        protected void ShowMapRealtimeEvent(EventLog log, int type, bool mustShowPopupEvent, int idVisualMap = 0)
        {
            if (SystemSettings.ModuleName == "IN-MM-F01" && currentMonitorView == "MON")
            {
                if (selectedNodeID == 0)
                {
                    if (objMonitorManagement.mapGp != null)
                    {
                        objMonitorManagement.mapGp.RealTimeRefreshGrid(log, type);
                    }
                }
                else
                {
                    if (objMonitorManagement.map != null)
                    {
                        objMonitorManagement.map.RealTimeRefreshGrid(log, type);
                    }
                }
            }

            lock (gTempListOfVisualMapForm)
            {
                foreach (Ingress.Door.PopupVisualMap frm in gTempListOfVisualMapForm)
                {
                    frm.RealTimeRefreshGrid(log, type);
                }
            }
        }

        /// <summary>
        /// List overload with the same routing as the single-event version, passing the whole list
        /// to each map's RealTimeRefreshGrid.
        /// </summary>
        protected void ShowMapRealtimeEvent(List<EventLog> listLog, int type, bool mustShowPopupEvent, int idVisualMap = 0)
        {
            if (SystemSettings.ModuleName == "IN-MM-F01" && currentMonitorView == "MON")
            {
                if (selectedNodeID == 0)
                {
                    if (objMonitorManagement.mapGp != null)
                    {
                        objMonitorManagement.mapGp.RealTimeRefreshGrid(listLog, type);
                    }
                }
                else
                {
                    if (objMonitorManagement.map != null)
                    {
                        objMonitorManagement.map.RealTimeRefreshGrid(listLog, type);
                    }
                }
            }

            lock (gTempListOfVisualMapForm)
            {
                foreach (Ingress.Door.PopupVisualMap frm in gTempListOfVisualMapForm)
                {
                    frm.RealTimeRefreshGrid(listLog, type);
                }
            }
        }

        #region stop alarm

        /// <summary>
        /// Alarm threads are named by door id. The first thread whose Name equals log.iddoor is
        /// aborted and removed, and the break keeps the index valid after RemoveAt. The door status
        /// is always refreshed at the end, whether or not a thread or a visual map was found.
        /// </summary>
        protected void Client_StopAlarm_KillThread(EventLog log, bool showMapEvent)
        {
            // kill thread
            lock (gTempThreadListOfFloatingWindow)
            {
                for (int i = 0; i <= gTempThreadListOfFloatingWindow.Count - 1; i++)
                {
                    if (gTempThreadListOfFloatingWindow[i].Name == log.iddoor)
                    {
                        gTempThreadListOfFloatingWindow[i].Abort();
                        gTempThreadListOfFloatingWindow.RemoveAt(i);
                        break;
                    }
                }
            }

            // check any controller door
            int idVisualMap = clsFuncs.GetVisualMapIDByDoorID(log.iddoor);

            // The map-related alarm clearing happens only when the door belongs to a visual map; a
            // result of 0 skips it.
            if (idVisualMap != 0)
            {
                // controller door
                if (showMapEvent)
                {
                    ShowMapRealtimeEvent(log, (int)MonitorType.NotResponding, false, 0);
                }

                lock (gTempListOfVisualMapForm)
                {
                    foreach (Ingress.Door.PopupVisualMap frm in gTempListOfVisualMapForm)
                    {
                        // IdVisualMap goes through clsCommon.ToInt before comparison, and only the
                        // first popup showing this map is told to stop the alarm.
                        if (clsCommon.ToInt(frm.IdVisualMap) == idVisualMap)
                        {
                            frm.StopAlarm(log.iddoor);
                            break;
                        }
                    }
                }
                if (SystemSettings.ModuleName == "IN-MM-F01" && currentMonitorView == "MON")
                {
                    // mapGp, the view used when no node is selected, gets both the map id and the
                    // door id. The single map is cleared only when the selected node is this
                    // door's map.
                    if (selectedNodeID == 0)
                    {
                        if (objMonitorManagement.mapGp != null)
                        {
                            objMonitorManagement.mapGp.StopAlarm(idVisualMap.ToString(), log.iddoor);
                        }
                    }
                    else if (selectedNodeID == idVisualMap)
                    {
                        if (objMonitorManagement.map != null)
                        {
                            objMonitorManagement.map.StopAlarm(log.iddoor);
                        }
                    }
                }
            }

            RefreshAllDoorsStatus(log.iddoor);
        }

        #endregion

        /// <summary>
        /// With the Monitoring view privilege and a positive interval, it creates the two timers if
        /// missing, sets ingressusTimerReady, and restarts both timers with the same interval.
        /// Without the privilege, it stops both timers and detaches their handlers. An interval of
        /// 0 or less leaves the timers as they were. All exceptions are swallowed.
        /// </summary>
        protected void InitializeTerminalEvent()
        {
            try
            {

                if (UserPrivilege.Monitoring.View)
                {
                    int interval = DTCLIB.clsCommon.UpdateTimerInterval();
                    if (interval > 0)
                    {
                        if (ingressusTimer == null) ingressusTimer = new System.Timers.Timer();

                        if (standAloneTimer == null) standAloneTimer = new System.Timers.Timer();

                        // refresh ingressus notification
                        ingressusTimerReady = clsFuncs.IsIngressusEnabled();
                        // The timer is disabled while it is reconfigured and enabled only after
                        // the interval is set, so it restarts its countdown from the new value in
                        // milliseconds.
                        ingressusTimer.Enabled = false;
                        ingressusTimer.AutoReset = true;
                        // Removing the handler before adding it keeps exactly one subscription
                        // when this method runs again. A new delegate for the same target and
                        // method compares equal, so -= removes the earlier one.
                        ingressusTimer.Elapsed -= new System.Timers.ElapsedEventHandler(ingressusTimer_Elapsed);
                        ingressusTimer.Elapsed += new System.Timers.ElapsedEventHandler(ingressusTimer_Elapsed);
                        ingressusTimer.Interval = interval;
                        ingressusTimer.Enabled = true;

                        // refresh notification
                        standAloneTimer.Enabled = false;
                        standAloneTimer.AutoReset = true;
                        // The same remove-then-add pattern keeps StandAloneTimer_Elapsed attached
                        // once across repeated calls.
                        standAloneTimer.Elapsed -= new System.Timers.ElapsedEventHandler(StandAloneTimer_Elapsed);
                        standAloneTimer.Elapsed += new System.Timers.ElapsedEventHandler(StandAloneTimer_Elapsed);
                        standAloneTimer.Interval = interval;
                        standAloneTimer.Enabled = true;
                    }
                }
                else
                {
                    // A timer that was never created is skipped, because this branch does not
                    // create timers.
                    if (ingressusTimer != null)
                    {
                        ingressusTimer.Enabled = false;
                        ingressusTimer.Elapsed -= new System.Timers.ElapsedEventHandler(ingressusTimer_Elapsed);
                    }

                    if (standAloneTimer != null)
                    {
                        standAloneTimer.Enabled = false;
                        standAloneTimer.Elapsed -= new System.Timers.ElapsedEventHandler(StandAloneTimer_Elapsed);
                    }
                }
            }
            catch
            {

            }
        }

        #endregion
    }
}

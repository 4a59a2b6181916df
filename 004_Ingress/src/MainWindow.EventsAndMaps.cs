/*
 * Polls two kinds of new event logs on timers, controller events and stand-alone transactions.
 * Each event is dropped if the viewer may not see it; otherwise it goes to the monitoring grid,
 * the map views, the popup map windows and the alarm sounds. Remote refresh commands are read back
 * from the database by ID and turned into door status refreshes, map or door alarm views, or an
 * alarm stop. Alarm and refresh work runs on background STA threads. Door alarm threads are named
 * after their door and kept in gTempThreadListOfFloatingWindow, and popup windows are kept in
 * gTempListOfVisualMapForm; both lists are only scanned under their own lock. Commands go to the
 * server as ASCII on the shared static networkStream. When there is no stream, the command IDs are
 * marked as not connected instead.
 */
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Ribbon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using AppLib;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Ingress.Door;
using System.Threading;
using System.Windows.Controls;
using Ingress.Monitoring;
using VideoOS.Platform;
using System.Net.Sockets;
using System.Text;
using System.Windows.Threading;
using EventLog = AppLib.model.EventLog;

namespace Ingress
{
    public partial class MainWindow
    {
        /// <summary>
        /// Runs on each tick of the controller event timer. The _mapwait flag, together with the
        /// monitoring and ready checks, stops a tick from starting while another is still fetching.
        /// The catch clears the flag, so one failure does not stop polling for good.
        /// </summary>
        protected void ingressusTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (!_mapwait && SystemSettings.IsMonitoring && ingressusTimerReady)
                {
                    // Set before the fetch, so a tick that fires meanwhile on another pool thread
                    // sees it and skips.
                    _mapwait = true;

                    // Passed by ref, so whatever value the callee leaves in
                    // lastIngressusEventLogID is where the next tick starts.
                    var listEvent = clsFuncs.GetListEventLog_IngressusEvent(ref lastIngressusEventLogID);

                    if (listEvent.Count > 0)
                    {
                        foreach (EventLog tLog in listEvent)
                        {
                            // Each event gets its own task, so events from one batch can reach the
                            // grid and the maps in any order. tLog is the foreach variable, which
                            // C# captures fresh for each pass.
                            Task.Factory.StartNew(() =>
                            {
                                SystemSettings.runBackgroundWorker.ReportProgress(11);
                                clsFuncs.PlayRelatedSound(tLog.eventType);

                                ProcessingControllerReturnEvent(tLog);
                            });
                        }
                    }

                    // Cleared as soon as the tasks are queued, not when they finish, so the next
                    // tick may fetch while earlier events are still being drawn.
                    _mapwait = false;
                }
            }
            catch { _mapwait = false; }
        }

        /// <summary>
        /// Handles one controller event. Events from users the viewer may not see are dropped. The
        /// grid is refreshed first, then the event is sent to the map for its door, and last the
        /// sound is played in mode 1. Any exception is logged, not thrown.
        /// </summary>
        protected void ProcessingControllerReturnEvent(EventLog log)
        {
            if (log == null)
            {
                return;
            }

            try
            {
                if (!clsFuncs.IsTranctionValidToView(log.userid))
                {
                    return;
                }
                pnlMonitoring.RealTimeRefreshGrid(log, (int)SystemSettings.GridRefreshMode.INGRESSUS);

                // A door ID of "5000" or "" is treated here as controller-wide, so the
                // controller's doors are looked up by serial number.
                if (log.iddoor == "5000" || log.iddoor == "")
                {
                    using (DataTable dtDoor = clsFuncs.GetAllControllerDoorIDBySerialNo(log.serialno))
                    {
                        // When all of the controller's doors sit on one visual map, only the first
                        // door is shown, so that map gets one event and not one per door.
                        if (clsFuncs.IsControllerAddedToSameVisualMap(dtDoor))
                        {
                            if (dtDoor.Rows.Count > 0)
                            {
                                log.iddoor = dtDoor.Rows[0][0].ToString();
                                ShowMapRealtimeEvent(log, (int)SystemSettings.ShowMapMode.INGRESSUS_EVENT, false); 
                            }
                            else
                            {
                                // An empty door table leaves iddoor as "5000" or "", and the map
                                // is asked to show it unchanged.
                                ShowMapRealtimeEvent(log, (int)SystemSettings.ShowMapMode.INGRESSUS_EVENT, false);
                            }
                        }
                        else
                        {
                            // The doors are on different maps, so the same log object is shown
                            // once per door with its iddoor overwritten each time. For doors 12
                            // and 13 the map gets 12 and then 13, and the log ends with iddoor 13.
                            foreach (DataRow doorRow in dtDoor.Rows) 
                            {
                                log.iddoor = doorRow[0].ToString();
                                ShowMapRealtimeEvent(log, (int)SystemSettings.ShowMapMode.INGRESSUS_EVENT, false);
                            }
                        }
                    }
                }
                else
                {
                    ShowMapRealtimeEvent(log, (int)SystemSettings.ShowMapMode.INGRESSUS_EVENT, false);                    
                }
                SystemEvents_PlaySound(1, log.eventType);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(frmName, "ProcessingControllerReturnEvent", "Fail Refresh Ingrusus Event Log Grid", ex.Message);
            }
        }
        /// <summary>
        /// Handles a refresh notice whose payload is the ID of a remote event row. Column 0 of that
        /// row is the door or controller ID, and column 1 is the command tag. Tags 500, 501 and 502
        /// are acted on and any other tag is ignored. All exceptions are swallowed.
        /// </summary>
        protected void Client_RefreshControllerDoor(string returnData)
        {
            try
            {
                if (pnlMonitoring == null)
                {
                    return;
                }

                if (SystemSettings.IsMonitoring)
                {
                    int id = clsCommon.ToInt(returnData);

                    using (DataTable dt = clsFuncs.GetEventLog_IngressusRemoteEvent(id))
                    {
                        if (dt.Rows.Count > 0)
                        {
                            // Refresh Controller - All Doors
                            string idDoorControllerType = dt.Rows[0][0].ToString();

                            int commandTag = clsCommon.ToInt(dt.Rows[0][1].ToString());
                            switch (commandTag)
                            {
                                //500
                                case 500:
                                    // Tag 500 only refreshes the door status in every open view.
                                    RefreshAllDoorsStatus(idDoorControllerType);
                                    break;

                                //501
                                case 501:
                                    // Tag 501 needs a door ID. It refreshes the status, then
                                    // brings up the door's map, or the door monitor when the door
                                    // is on no map.
                                    if (idDoorControllerType != "")
                                    {
                                        RefreshAllDoorsStatus(idDoorControllerType);

                                        int idVisualMap = clsFuncs.GetVisualMapIDByDoorID(idDoorControllerType);
                                        // A result of 0 means no visual map holds this door.
                                        if (idVisualMap != 0)
                                        {
                                            ShowMap(idVisualMap.ToString(), idDoorControllerType);
                                            // Holds this handler for one second after the map
                                            // request, before it returns.
                                            System.Threading.Thread.Sleep(1000);
                                        }
                                        else
                                        {
                                            CreateMonitoringDoorThread(idDoorControllerType);
                                        }
                                    }
                                    break;

                                //502
                                case 502:
                                    // Tag 502 stops the alarm. Only iddoor is filled in, so the
                                    // stop call sees defaults in every other field.
                                    EventLog tLog = new EventLog
                                    {
                                        iddoor = idDoorControllerType
                                    };
                                    Client_StopAlarm_KillThread(tLog, false);
                                    break;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same guard pattern as the controller timer, but it also skips while real-time events are
        /// disabled. The whole batch is handled synchronously, so _standalonewait stays set until
        /// the grid, the maps and the sounds are done.
        /// </summary>
        protected void StandAloneTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (!_standalonewait && SystemSettings.IsMonitoring && !SystemSettings.DisableRealTimeEvents)
                {
                    _standalonewait = true;

                    var listEvent = clsFuncs.GetListEventLog_StandAloneTranasctionLogEvent(ref lastStandAloneTransactionLogID);

                    if (listEvent.Count > 0)
                    {
                        ProcessingStandAloneReturnEvent(listEvent); 
                    }
                    _standalonewait = false;
                }
            }
            catch { _standalonewait = false; }
        }

        /// <summary>
        /// Refreshes the monitoring grid, the maps and the sounds for new stand alone transactions
        /// </summary>
        /// <param name="listLog">Card Transaction Logs</param>
        protected void ProcessingStandAloneReturnEvent(List<EventLog> listLog)
        {
            if (pnlMonitoring == null) return;
            if (listLog == null) return;

            try
            {
                // Keeps only the logs this user may view. Everything below works on this filtered
                // list.
                var listNewLog = new List<EventLog>();

                foreach (var log in listLog)
                {
                    if (clsFuncs.IsTranctionValidToView(log.userid))
                    {
                        listNewLog.Add(log);
                    }
                }

                // Records which event types already had their related sound. For types A, A, B,
                // the related sound plays for A once and then for B.
                List<string> listPlaysound = new List<string>();

                foreach (var log in listNewLog)
                {
                    if (log == null) { continue; };
                    if (string.IsNullOrEmpty(log.eventType)) { continue; }
                    if (listPlaysound.Contains(log.eventType)) { continue; }

                    listPlaysound.Add(log.eventType);

                    // Sound related to the event will only play once.
                    clsFuncs.PlayRelatedSound(log.eventType);
                }

                //Monitoring Mode
                pnlMonitoring.RealTimeRefreshGrid(listNewLog, (int)SystemSettings.GridRefreshMode.STANDALONE);

                //Show Map relavent doors and sound event
                ShowMapRealtimeEvent(listNewLog, (int)SystemSettings.ShowMapMode.STANDALONE_TRANSACTION_EVENT, false);                    
                // Unlike the related sounds above, this call runs once per log in mode 0, with no
                // removal of repeated types.
                foreach (EventLog log in listNewLog)
                {
                    SystemEvents_PlaySound(0, log.eventType);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(frmName, "ProcessingStandAloneReturnEvent", "Fail Refresh Stand Alone Transaction Grid", ex.Message);
            }
        }

        /// <summary>
        /// Chooses which main view gets the door alarm, then always runs the popup logic. In the
        /// Map module on the Monitoring page, node 0 uses the mini map. A selected node equal to
        /// this map, with no edit in progress, uses the full map and marks isSameMap. A different
        /// node skips the main view. Other pages in the Map module use the door monitor. Outside
        /// the Map module the mini map is used. Errors are logged.
        /// </summary>
        protected void ShowMap(string idVisualMap, string idDoor)
        {
            try
            {
                bool isSameMap = false;

                if (SystemSettings.ModuleName == "Map")
                {
                    if (_pageType == "Monitoring")
                    {
                        if (selectedNodeID == 0)
                        {
                            CreateMainUIMapThread(idDoor, selectedNodeID);
                        }
                        else
                        {
                            if (selectedNodeID.ToString() == idVisualMap)
                            {
                                if (!SystemSettings.IsEditState) 
                                {
                                    isSameMap = true;
                                    CreateMainUIMapThread(idDoor, selectedNodeID);
                                }
                            }
                        }
                    }
                    else
                    {
                        CreateMonitoringDoorThread(idDoor);
                    }
                }
                else
                {
                    CreateMainUIMapThread(idDoor, 0);
                }

                ShowPopupMap(idVisualMap, idDoor, isSameMap);                
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(frmName, "ShowMap", "General Error", ex.Message);
            }
        }

        /// <summary>
        /// Brings up a popup for the visual map, or reuses one that is already open. isSameMap says
        /// whether the main window already shows this map.
        /// </summary>
        protected void ShowPopupMap(string idVisualMap, string idDoor, bool isSameMap)
        {
            if (IsWinMapAlreadyPopup(idVisualMap))
            {
                // More than a check: for the first open popup with this map ID, IsMapInAlarmState
                // starts the door's alarm thread on that window and returns true.
                if (IsMapInAlarmState(idVisualMap, idDoor))
                {
                }
                else
                {
                    CreatePopupWindowMapThread(idDoor, idVisualMap);
                }
            }
            else
            {
                //if the map is the same as main map, then send new pop up map to the front
                if (isSameMap)
                {
                    // The main view already shows this map, so a window is brought to the front
                    // instead of opening a duplicate popup.
                    SendWindowToFront();
                }
                else
                {
                    CreatePopupWindowMapThread(idDoor, idVisualMap);
                }
            }
        }

        /// <summary>
        /// Starts a door monitor alarm thread for the door, unless a thread with that name is
        /// already listed.
        /// </summary>
        protected void CreateMonitoringDoorThread(string idDoor)
        {
            try
            {
                // The lock covers both the existence check and the Add, so two callers cannot both
                // start a thread for one door. IsDoorThreadExist takes the same lock again, which
                // a Monitor allows on the same thread.
                lock (gTempThreadListOfFloatingWindow)
                if (!IsDoorThreadExist(idDoor))
                {
                    var entryPoint = new ParameterizedThreadStart(OpenMonitorDoorThread);
                    var t = new Thread(entryPoint.Invoke);
                    // STA is required for threads that touch WPF objects. Making the thread a
                    // background thread stops it from keeping the process alive.
                    t.SetApartmentState(ApartmentState.STA);
                    t.IsBackground = true;
                    // The door ID as thread name is the only key IsDoorThreadExist matches on.
                    // Mini map, full map and door monitor threads share this list, so any one of
                    // them blocks the others for the same door.
                    t.Name = idDoor;
                    gTempThreadListOfFloatingWindow.Add(t);
                    t.Start(idDoor);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(frmName, "CreateMonitoringDoorThread", "General Error", ex.Message);
            }
        }

        /// <summary>
        /// Same guarded start as CreateMonitoringDoorThread. SelectedNodeId 0 picks the mini map
        /// (mapGp), and any other value picks the full map.
        /// </summary>
        protected void CreateMainUIMapThread(string idDoor, int SelectedNodeId)
        {
            try
            {
                lock (gTempThreadListOfFloatingWindow)
                if (!IsDoorThreadExist(idDoor))
                {
                    ParameterizedThreadStart entryPoint;

                    if (SelectedNodeId == 0)
                    {
                        entryPoint = new ParameterizedThreadStart(OpenMiniMapThread);
                    }
                    else
                    {
                        entryPoint = new ParameterizedThreadStart(OpenMapThread);
                    }

                    var t = new Thread(entryPoint.Invoke);
                    t.SetApartmentState(ApartmentState.STA);
                    t.IsBackground = true;
                    t.Name = idDoor;
                    gTempThreadListOfFloatingWindow.Add(t);
                    t.Start(idDoor);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(frmName, "CreateMainUIMapThread", "General Error", ex.Message);
            }
        }

        protected void CreatePopupWindowMapThread(string idDoor, string idVisualMap)
        {
            try
            {
                // NewWindowThread moves its work to the dispatcher, so this thread mostly waits on
                // that Invoke.
                ThreadStart entryPoint = delegate ()
                {
                    NewWindowThread(idDoor, idVisualMap);
                };
                // Popup threads are not added to gTempThreadListOfFloatingWindow, so the same door can open several
                // popups.
                Thread t = new Thread(entryPoint);
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(frmName, "CreatePopupWindowMapThread", "General Error", ex.Message);
            }
        }

        /// <summary>
        /// Thread body for mini map alarms. Exceptions are swallowed, because an unhandled
        /// exception on any thread ends a .NET process.
        /// </summary>
        protected void OpenMiniMapThread(object iddoor)
        {
            try
            {
                if (objMonitorManagement.mapGp != null)
                {
                    objMonitorManagement.mapGp.AlarmControl(iddoor);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Full map counterpart of OpenMiniMapThread, with the same null check and swallowed
        /// exceptions.
        /// </summary>
        protected void OpenMapThread(object iddoor)
        {
            try
            {
                if (objMonitorManagement.map != null)
                {
                    objMonitorManagement.map.AlarmControl(iddoor);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Thread body for the door monitor panel. Exceptions are swallowed so the background
        /// thread ends quietly.
        /// </summary>
        protected void OpenMonitorDoorThread(object iddoor)
        {
            try
            {
                pnlMonitoring.AlarmControl(iddoor);
            }
            catch
            {
            }
        }

        /// <summary>
        /// When called off the UI thread, it calls itself again through Dispatcher.Invoke and waits
        /// until that call ends. iddoor and idVisualMap are passed as the delegate's two arguments,
        /// so the window is always built on the dispatcher thread.
        /// </summary>
        protected void NewWindowThread(string iddoor, string idVisualMap)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal,
                    new DoorMapDelegate(NewWindowThread), iddoor, new object[] { idVisualMap });
            }
            else
            {
                try
                {
                    Ingress.Door.PopupVisualMap NewTempWin = new Ingress.Door.PopupVisualMap(idVisualMap, iddoor);
                    // The window is listed before Show, so lookups by map ID find it from then on.
                    lock (gTempListOfVisualMapForm)
                    {
                        gTempListOfVisualMapForm.Add(NewTempWin);
                    }
                    NewTempWin.Show();

                    NewTempWin.SendWindowToFront(); // bring the newly opened popup to the front so it is not hidden behind other windows
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(frmName, "NewWindowThread", "General Error", ex.Message);
                }
            }
        }

        /// <summary>
        /// A linear search by thread name. A thread's liveness is not checked, so any entry still
        /// in the list counts as existing.
        /// </summary>
        protected bool IsDoorThreadExist(string idDoor)
        {
            lock (gTempThreadListOfFloatingWindow)
            {
                foreach (Thread tTemp in gTempThreadListOfFloatingWindow)
                {
                    if (tTemp.Name == idDoor)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true for the first popup with this map ID, after starting the door thread on it.
        /// This runs while the popup list lock is held.
        /// </summary>
        protected bool IsMapInAlarmState(string idVisualMap, string idDoor)
        {
            lock (gTempListOfVisualMapForm)
            {
                foreach (PopupVisualMap tempWin in gTempListOfVisualMapForm)
                {
                    if (tempWin.IdVisualMap == idVisualMap)
                    {
                        tempWin.CreateThreadDoor(idDoor);
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Pure lookup: true when any listed popup has this map ID.
        /// </summary>
        protected bool IsWinMapAlreadyPopup(string idVisualMap)
        {
            lock (gTempListOfVisualMapForm)
            {
                foreach (PopupVisualMap tempWin in gTempListOfVisualMapForm)
                {
                    if (tempWin.IdVisualMap == idVisualMap)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Loads the current alarm rows and shows them, but only for users with the Monitoring view
        /// right. Each row starts a door monitor thread. listVisualMapID makes sure each map gets
        /// only one popup, opened with an empty door ID. Rows of type DOOR_FORCED play four alarm
        /// sounds in mode 0. Rows of type DOOR_LEFT_OPEN play only the left-open sound in mode 1.
        /// Other types are ignored. Example: rows for door 7 forced on map 3 and door 8 left open
        /// on map 3 start two door threads but open one popup.
        /// </summary>
        protected void GetAlarmVisualMapAndDoor()
        {
            if (!UserPrivilege.Monitoring.View)
            {
                return;
            }

            using (var myResult = clsFuncs.GetAllAlarmVisualMapAndDoor())
            {
                if (myResult != null) 
                {
                    string idDoor;
                    int idVisualMap;
                    List<int> listVisualMapID = new List<int>();

                    foreach (DataRow row in myResult.Rows)
                    {
                        idDoor = row[ColDoorId].ToString();
                        idVisualMap = clsCommon.ToInt(row[ColVisualMapId].ToString());

                        if (row[ColSerEventType].ToString() == EventDB.EventCategories.DOOR_FORCED)
                        {
                            CreateMonitoringDoorThread(idDoor);
                            if (idVisualMap != 0)
                            {
                                if (!listVisualMapID.Exists(x => x == idVisualMap))
                                {
                                    listVisualMapID.Add(idVisualMap);
                                    ShowPopupMap(idVisualMap.ToString(), "", false);
                                }
                            }
                            SystemEvents_PlaySound(0, EventDB.EventCategories.DOOR_FORCED);
                            SystemEvents_PlaySound(0, EventDB.EventCategories.DOOR_LEFT_OPEN);
                            SystemEvents_PlaySound(0, EventDB.EventCategories.ALARM_ZONE_START);
                            SystemEvents_PlaySound(0, EventDB.EventCategories.MANUAL_ALARM);
                        }
                        else
                            if (row[ColSerEventType].ToString() == EventDB.EventCategories.DOOR_LEFT_OPEN)
                        {
                            CreateMonitoringDoorThread(idDoor);
                            if (idVisualMap != 0)
                            {
                                if (!listVisualMapID.Exists(x => x == idVisualMap))
                                {
                                    listVisualMapID.Add(idVisualMap);
                                    ShowPopupMap(idVisualMap.ToString(), "", false);
                                }
                            }
                            SystemEvents_PlaySound(1, EventDB.EventCategories.DOOR_LEFT_OPEN);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same view choice as ShowMap, but to refresh door status. Outside the Map module
        /// no main view is refreshed, only the popups. Each refresh gets a new untracked STA
        /// thread, so repeated calls can overlap.
        /// </summary>
        protected void RefreshAllDoorsStatus(string idDoor)
        {
            #region Monitoring

            if (SystemSettings.ModuleName == "Map")
            {
                if (_pageType == "Monitoring")
                {
                    if (selectedNodeID == 0)
                    {
                        ThreadStart entryPointMini = delegate ()
                        {
                            ThreadRefreshMiniMapDoor(idDoor);
                        };
                        Thread tmini = new Thread(entryPointMini);
                        tmini.SetApartmentState(ApartmentState.STA);
                        tmini.IsBackground = true;
                        tmini.Start();
                    }
                    else
                    {
                        ThreadStart entryPointMap = delegate ()
                        {
                            ThreadRefreshMapDoor(idDoor);
                        };
                        Thread tMap = new Thread(entryPointMap);
                        tMap.SetApartmentState(ApartmentState.STA);
                        tMap.IsBackground = true;
                        tMap.Start();
                    }
                }
                else
                {
                    ThreadStart entryPointMon = delegate ()
                    {
                        ThreadRefreshMonitoringDoor(idDoor);
                    };
                    Thread tMon = new Thread(entryPointMon);
                    tMon.SetApartmentState(ApartmentState.STA);
                    tMon.IsBackground = true;
                    tMon.Start();
                }
            }

            ThreadStart entryPointPop = delegate ()
            {
                ThreadRefreshPopupMapDoor(idDoor);
            };
            Thread tPop = new Thread(entryPointPop);
            tPop.SetApartmentState(ApartmentState.STA);
            tPop.IsBackground = true;
            tPop.Start();

            #endregion
        }

        /// <summary>
        /// Holds the popup list lock while every popup refreshes, so popup lookups and new popups
        /// wait until it ends.
        /// </summary>
        protected void ThreadRefreshPopupMapDoor(string idDoor)
        {
            try
            {
                lock (gTempListOfVisualMapForm)
                {
                    foreach (PopupVisualMap tPopUpMap in gTempListOfVisualMapForm)
                    {
                        tPopUpMap.RefreshDoorStatus(idDoor);
                    }
                }
            }
            catch { }
        }

        protected void ThreadRefreshMiniMapDoor(string idDoor)
        {
            try
            {
                if (objMonitorManagement.mapGp != null)
                {
                    objMonitorManagement.mapGp.RefreshDoorStatus(idDoor);
                }
            }
            catch { }
        }

        protected void ThreadRefreshMapDoor(string idDoor)
        {
            try
            {
                if (objMonitorManagement.map != null)
                {
                    objMonitorManagement.map.RefreshDoorStatus(idDoor);
                }
            }
            catch { }
        }

        protected void ThreadRefreshMonitoringDoor(string idDoor)
        {
            try
            {
                pnlMonitoring.RefreshDoorStatus(idDoor);
            }
            catch { }
        }

        /// <summary>
        /// Sends one command line to the server: "123" is written as the bytes of "123\r\n". With
        /// no stream, the command is instead marked through UpdateClientCommandByServerStatus. It
        /// returns 0 on success, on null or empty input, and on that fallback. It returns -1 only
        /// when an exception was logged.
        /// </summary>
        public static int SendCommandToServer(string msg)
        {
            try
            {
                if (msg != null)
                {
                    if (msg != "")
                    {
                        if (networkStream != null)
                        {
                            ASCIIEncoding encoder = new ASCIIEncoding();
                            byte[] mybytearray = encoder.GetBytes(msg + "\r\n");
                            networkStream.Write(mybytearray, 0, mybytearray.Length);
                            networkStream.Flush();
                        }
                        else
                        {
                            UpdateClientCommandByServerStatus(msg);
                        }
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(frmName, "SendCommandToServer", "Fail to send command to server , Message : " + msg, ex.Message);

                return -1;
            }
        }

        /// <summary>
        /// Writes msg with no line ending, then blocks the calling thread while it polls for
        /// completion, using msg itself read as the command ID. It checks six times with sleeps of
        /// 2000 ms and then 1500 ms, about 9.5 s in all. It returns -1 after the sixth failed check
        /// with no final check, and 0 on completion.
        /// </summary>
        public static int SendCommandToServer_BlockClientUI(string msg)
        {

            try
            {
                if (msg != null)
                {
                    if (msg != "")
                    {
                        if (networkStream != null)
                        {
                            ASCIIEncoding encoder = new ASCIIEncoding();
                            byte[] mybytearray = encoder.GetBytes(msg);
                            networkStream.Write(mybytearray, 0, mybytearray.Length);
                            networkStream.Flush();

                            int cnt = 0;
                            int iWait_mSec = 2000;
                            while (true)
                            {
                                // The command ID is read from msg itself, so msg must be just the
                                // numeric ID for this check to match.
                                if (clsFuncs.CheckClientCommandIsCompleted(clsCommon.ToInt(msg)))
                                {
                                    break;
                                }

                                // The first wait is 2000 ms and every later one is 1500 ms.
                                Thread.Sleep(iWait_mSec);
                                iWait_mSec = 1500;

                                cnt++;
                                if (cnt > 5) // It takes time for GetSmartCardDataAndPhoto
                                {
                                    return -1;
                                }
                            }
                        }
                        else
                        {
                            UpdateClientCommandByServerStatus(msg);
                        }
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(frmName, "SendCommandToServer", "Fail to send command to server , Message : " + msg, ex.Message);

                return -1;

            }
        }

        /// <summary>
        /// Same send and polling as the single-argument overload, but completion is checked for
        /// idCommand, and idCommand, not msg, is what the fallback marks.
        /// </summary>
        public static int SendCommandToServer_BlockClientUI(string msg, string idCommand)
        {
            try
            {
                if (msg != null)
                {
                    if (msg != "")
                    {
                        if (networkStream != null)
                        {
                            ASCIIEncoding encoder = new ASCIIEncoding();
                            byte[] mybytearray = encoder.GetBytes(msg);
                            networkStream.Write(mybytearray, 0, mybytearray.Length);
                            networkStream.Flush();

                            int cnt = 0;
                            int iWait_mSec = 2000;
                            while (true)
                            {
                                if (clsFuncs.CheckClientCommandIsCompleted(clsCommon.ToInt(idCommand))) 
                                {
                                    break;
                                }

                                Thread.Sleep(iWait_mSec);
                                iWait_mSec = 1500;

                                cnt++;
                                if (cnt > 5) // It takes time for GetSmartCardDataAndPhoto
                                {
                                    return -1;
                                }
                            }
                        }
                        else
                        {
                            UpdateClientCommandByServerStatus(idCommand);
                        }
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(frmName, "SendCommandToServer", "Fail to send command to server , Message : " + msg, ex.Message);

                return -1;

            }
        }

        /// <summary>
        /// Does something only while no stream exists. msg is split on commas and each piece is
        /// marked as sent while the server was not connected, so "4,9" marks commands 4 and 9.
        /// </summary>
        protected static void UpdateClientCommandByServerStatus(string msg) 
        {
            //For Client close but workstation still alive 
            //No Show, No Notification pop up window
            if (networkStream == null)
            {
                var msgsplit = msg.Split(',');// for Clear all area info

                foreach (var item in msgsplit)
                {
                    clsFuncs.UpdateClientCommandServerNotConnected(clsCommon.ToInt(item));
                }
            }
        }
    }
}

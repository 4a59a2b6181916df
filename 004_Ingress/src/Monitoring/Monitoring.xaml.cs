/*
 * Builds rows for monitored door events and pushes them into the window's real-time grid, and
 * tracks device connection status and per-door alarm threads. Each Insert method fills an EventLog
 * with formatted times and a localized description, and sets a camera only when the user may play
 * back CCTV. It then hands the row to RealTimeRefreshGrid with a numeric code, and some methods
 * also persist the event through clsFuncs. UpdateDeviceStatus merges the status of the devices
 * that share a door under Lock_OnTreeNodeSelected, then writes the combined door status under
 * Lock_MonitoringDoor. Alarm threads live in DoorMonitorThread and are found by their Name, which
 * is the door ID. They are started by CreateDoorAlarmThread and aborted by the stop-alarm path or
 * by closing the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;

#pragma warning disable CS1591

namespace Ingress.Monitoring
{
    public partial class winMonitor : DXWindow
    {
        #region Public Methods

        /// <summary>
        /// Records an event raised for a door on a device, stamped with the local time of the call
        /// rather than a device time. The device name and serial come from the drDevice row. The
        /// row is shown in the grid, an alarm thread is started when requested, and the event is
        /// then stored against the device's iddevice.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertDoorEventLog(DataRow drDevice, string sDoorID, string sDoorName, string sDoorCamera, int sEventType, bool isTurnOnAlarm)
        {
            // The time is captured once so that the 24-hour string and the calendar-formatted
            // string describe the same instant.
            DateTime capturetime = DateTime.Now;
            EventLog NewEvent = new EventLog();
            NewEvent.ori_eventtime = AppLib.lib.clsCommon.ToDateFormat_24Hour(capturetime);
            NewEvent.eventtime = AppLib.lib.clsCommon.ToDateTimeFormatByCalendarType(capturetime, SystemSettings.DateTimeFormat);
            NewEvent.devicename = drDevice["devicename"].ToString();
            NewEvent.serialno = drDevice["serialno"].ToString();
            NewEvent.doorname = sDoorName;
            NewEvent.langCode = sEventType.ToString();
            NewEvent.description = GetEventTypeDescription(sEventType);
            NewEvent.userid = "";
            NewEvent.username = "";
            NewEvent.cardnum = "";
            NewEvent.iddoor = sDoorID;
            NewEvent.controllerflag = 0;
            NewEvent.eventType = sEventType.ToString();
            NewEvent.inoutstate = "";
            NewEvent.bit6 = "";
            NewEvent.verifycode = "";
            NewEvent.doorno = "";

            // Without the PlaybackCCTV privilege the camera is blanked, so the grid row carries no
            // camera reference.
            if (UserPrivilege.Monitoring.PlaybackCCTV)
                NewEvent.accamera = sDoorCamera;
            else
                NewEvent.accamera = "";
            // The second argument is a code passed to RealTimeRefreshGrid. Across these methods,
            // device events use 9, remote logs 7, stop-alarm 2, transactions 3 and remote failures
            // 0.
            RealTimeRefreshGrid(NewEvent, 9);
            if (isTurnOnAlarm)
            {
                // CreateDoorAlarmThread does nothing if a thread named for this door already
                // exists, so repeated alarm events do not stack threads.
                CreateDoorAlarmThread(sDoorID);
            }
            // Only the event type, the device id and 0 are persisted here; the description shown
            // in the grid is not stored by this call.
            clsFuncs.InsertDoorEventLog(sEventType, drDevice["iddevice"].ToString(), 0);
        }

        /// <summary>
        /// Records a remote command on a door. Device name and serial stay empty, and the event is
        /// persisted by door ID through InsertDoorRemoteEventLog rather than by device.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertDoorRemoteLog(DataRow drDevice, string sDoorID, string sDoorName, string sDoorCamera, int sEventType)
        {
            DateTime capturetime = DateTime.Now;
            EventLog NewEvent = new EventLog();
            NewEvent.ori_eventtime = AppLib.lib.clsCommon.ToDateFormat_24Hour(capturetime);
            NewEvent.eventtime = AppLib.lib.clsCommon.ToDateTimeFormatByCalendarType(capturetime, SystemSettings.DateTimeFormat);
            NewEvent.devicename = "";
            NewEvent.serialno = "";
            NewEvent.doorname = sDoorName;
            NewEvent.langCode = sEventType.ToString();
            NewEvent.description = GetEventTypeDescription(sEventType);
            NewEvent.userid = "";
            NewEvent.username = "";
            NewEvent.cardnum = "";
            NewEvent.iddoor = sDoorID;
            NewEvent.controllerflag = 0;
            NewEvent.eventType = sEventType.ToString();
            NewEvent.inoutstate = "";
            NewEvent.bit6 = "";
            NewEvent.verifycode = "";
            NewEvent.doorno = "";

            if (UserPrivilege.Monitoring.PlaybackCCTV)
                NewEvent.accamera = sDoorCamera;
            else
                NewEvent.accamera = "";
            RealTimeRefreshGrid(NewEvent, 7);
            clsFuncs.InsertDoorRemoteEventLog(sEventType, sDoorID);
        }

        /// <summary>
        /// Stops a door's alarm. The row uses the fixed event type 7, so its description comes from
        /// case 7 of GetEventTypeDescription. The door's alarm thread is aborted and removed, then
        /// the grid and door status are refreshed, and type 7 is stored for the door.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertDoorRemoteLog_StopAlarm(DataRow drDevice, string sDoorID, string sDoorName, string sDoorCamera)
        {
            DateTime capturetime = DateTime.Now;
            EventLog NewEvent = new EventLog();
            NewEvent.ori_eventtime = AppLib.lib.clsCommon.ToDateFormat_24Hour(capturetime);
            NewEvent.eventtime = AppLib.lib.clsCommon.ToDateTimeFormatByCalendarType(capturetime, SystemSettings.DateTimeFormat);
            NewEvent.devicename = "";
            NewEvent.serialno = "";
            NewEvent.doorname = sDoorName;
            NewEvent.langCode = 7.ToString();
            NewEvent.description = GetEventTypeDescription(7);
            NewEvent.userid = "";
            NewEvent.username = "";
            NewEvent.cardnum = "";
            NewEvent.iddoor = sDoorID;
            NewEvent.controllerflag = 0;
            NewEvent.eventType = 7.ToString();
            NewEvent.inoutstate = "";
            NewEvent.bit6 = "";
            NewEvent.verifycode = "";
            NewEvent.doorno = "";

            if (UserPrivilege.Monitoring.PlaybackCCTV)
                NewEvent.accamera = sDoorCamera;
            else
                NewEvent.accamera = "";

            // The search, abort and RemoveAt all happen under the lock, so the index stays valid
            // and no other thread adds or removes entries meanwhile.
            lock (Lock_DoorMonitorThread)
            {
                for (int i = 0; i <= DoorMonitorThread.Count - 1; i++)
                {
                    // Threads are named by door ID when created, so the name is the lookup key.
                    // The loop breaks on the first match because creation allows at most one
                    // thread per door.
                    if (DoorMonitorThread[i].Name == sDoorID)
                    {
                        DoorMonitorThread[i].Abort();
                        DoorMonitorThread.RemoveAt(i);
                        break;
                    }
                }
            }
            RealTimeRefreshGrid(NewEvent, 2);
            // The door status is refreshed only after the thread is gone, so the display reflects
            // the stopped alarm.
            RefreshDoorStatus(sDoorID);

            clsFuncs.InsertDoorRemoteEventLog(7, sDoorID);
        }

        /// <summary>
        /// Shows a user transaction in the grid only; nothing is persisted here. Both times use the
        /// caller's dtCheckTime, not the current time. The in/out state is derived from the door,
        /// device name and verify code, and the username is looked up from sUserID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertTransactionLog(DataRow drDevice, string sDoorID, string sDoorName, string sDoorCamera, int sEventType, DateTime dtCheckTime, string sUserID, string sUsername, string sVerifyCode, string sCardNum)
        {
            EventLog Newevent = new EventLog();
            string sInOut = clsFuncs.GetDeviceInOutState(sDoorID, string.Empty, drDevice["devicename"].ToString(), sVerifyCode);
            Newevent.ori_eventtime = AppLib.lib.clsCommon.ToDateFormat_24Hour(dtCheckTime);
            Newevent.eventtime = AppLib.lib.clsCommon.ToDateTimeFormatByCalendarType(dtCheckTime, SystemSettings.DateTimeFormat);
            Newevent.devicename = drDevice["devicename"].ToString();
            Newevent.serialno = drDevice["serialno"].ToString();
            Newevent.doorname = sDoorName;
            Newevent.langCode = sEventType.ToString();
            Newevent.description = GetEventTypeDescription(sEventType);
            Newevent.userid = sUserID;
            Newevent.username = clsFuncs.GetUserNameByUserID(sUserID);
            Newevent.cardnum = sCardNum;
            Newevent.iddoor = sDoorID;
            Newevent.controllerflag = 0;
            Newevent.eventType = sEventType.ToString();
            Newevent.inoutstate = sInOut;
            Newevent.bit6 = "";
            Newevent.verifycode = sVerifyCode;
            Newevent.doorno = "";


            if (UserPrivilege.Monitoring.PlaybackCCTV)
                Newevent.accamera = sDoorCamera;
            else
                Newevent.accamera = "";
            RealTimeRefreshGrid(Newevent, 3);
        }

        /// <summary>
        /// Reports a failed remote open. The caller's text serves as both langCode and description,
        /// the event type is "0" and no camera is set. The door name is looked up from the ID, and
        /// the failure is also written to the error log with the door ID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertDoorRemoteFail(string sDoorID, string description)
        {
            EventLog Newevent = new EventLog();

            // These timestamps come from GetCurrentDateTime and the single-argument
            // ToDateTimeFormatByCalendarType. The two values are therefore taken by separate calls
            // rather than from one captured DateTime.
            Newevent.ori_eventtime = AppLib.lib.clsCommon.GetCurrentDateTime();
            Newevent.eventtime = AppLib.lib.clsCommon.ToDateTimeFormatByCalendarType(System.DateTime.Now);
            Newevent.devicename = "";
            Newevent.serialno = "";
            Newevent.doorname = clsFuncs.GetDoorNameByDoorId(sDoorID);
            Newevent.langCode = description;
            Newevent.description = description;
            Newevent.userid = "";
            Newevent.username = "";
            Newevent.cardnum = "";
            Newevent.iddoor = sDoorID;
            Newevent.controllerflag = 0;
            Newevent.eventType = 0.ToString();
            Newevent.inoutstate = "";
            Newevent.bit6 = "";
            Newevent.verifycode = "";
            Newevent.doorno = "";
            RealTimeRefreshGrid(Newevent, 0);

            clsFuncs.WriteErrorLog_(MODULE.MODULE_COMMON, SubModule.EVENT_LOG, Functionality.NOTIFY, "Failed to perform Remote open from Monitoring - " + sDoorID);
        }

        /// <summary>
        /// Maps a numeric event code to localized text by passing a multilingual token to
        /// PopulateMultilangual. Codes without a case fall through to their decimal string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetEventTypeDescription(int type)
        {
            switch (type)
            {
                case 1:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeStart[/l]");

                case 4:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeGreetings[/l]");

                case 5:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeButtonOpen[/l]");

                case 7:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeRemoteOpenDoor[/l]");

                case 8:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeRemoteCloseDoor[/l]");

                case 9:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeLinkageTriggerOpen[/l]");

                case 10:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeLinkageTriggerClose[/l]");

                case 11:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeLinkageFirstCardOpen[/l]");

                case 22:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeOpenByCard[/l]");

                case 23:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeOpenByFuncCode[/l]");

                case 34:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeFacepassOpen[/l]");

                case 53:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeOpenByVerifycode[/l]");

                case 55:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeElevatorOperationNormalArrival[/l]");

                case 58:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeElevatorOperationNormalDispatch[/l]");

                case 100:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeDoorNotClosed[/l]");

                case 101:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeDuress[/l]");

                case 300:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeAlarmStart[/l]");

                case 301:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeAlarmStopped[/l]");

                case 302:
                    return clsFuncs.PopulateMultilangual("[l]$EventTypeAlarmStoppedLocally[/l]");
            }
            // Concatenating with an empty string turns the code into text, e.g. an unmapped 6
            // becomes "6".
            return type + "";
        }

        /// <summary>
        /// Applies a new connection state to one device, then recomputes its door's status from
        /// that device plus at most one other device on the same door. If the device ID is not in
        /// the tree selection, sDoorID stays empty, and UpdateDoorStatusByDoorID returns the
        /// loading token for an empty ID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateDeviceStatus(int sDeviceID, bool isConnecting, bool isConnected, int deviceStatus)
        {
            string sDoorID = string.Empty;
            int iDeviceStatus2 = 0;
            bool isConnected2 = false;
            bool isConnecting2 = false;
            bool isFound = false;

            lock (Lock_OnTreeNodeSelected)
            {
                foreach (KeyValuePair<string, TreeViewSelectedDeviceModel> item in objTreeViewSelectedDevice)
                {
                    // Keys are device IDs as strings, so the int is converted for the comparison.
                    if (item.Key == sDeviceID.ToString())
                    {
                        // The checkbox is re-enabled only on the change from connecting to not
                        // connecting, detected before the stored flag is overwritten.
                        if (item.Value.Connecting && !isConnecting)
                        {
                            EnableTreeViewCheckBox(item.Value.Item);
                        }
                        item.Value.DeviceStatus = deviceStatus;
                        item.Value.Connected = isConnected;
                        item.Value.Connecting = isConnecting;
                        sDoorID = item.Value.DoorID;
                        break;
                    }
                }

                // Looks for a different device bound to the same door. Only the first one found is
                // merged; isFound records whether there was one.
                foreach (KeyValuePair<string, TreeViewSelectedDeviceModel> item in objTreeViewSelectedDevice)
                {
                    if (item.Value.DoorID == sDoorID && item.Key != sDeviceID.ToString())
                    {
                        iDeviceStatus2 = item.Value.DeviceStatus;
                        isConnected2 = item.Value.Connected;
                        isConnecting2 = item.Value.Connecting;
                        isFound = true;
                        break;
                    }
                }
            }

            // The door list uses its own lock, taken after the tree lock has been released, so the
            // two locks are never held together here.
            lock (Lock_MonitoringDoor)
            {
                MonitoringDoorModel dev1 = objMonitoringDoor.Find(x => x.DoorID == sDoorID);
                if (dev1 != null)
                {
                    // The merged status string is stored on the door model before
                    // RefreshDoorStatus reads it.
                    dev1.DoorStatus = UpdateDoorStatusByDoorID(sDoorID, isFound, isConnected, isConnected2, isConnecting, isConnecting2, deviceStatus, iDeviceStatus2);
                    RefreshDoorStatus(sDoorID);
                }
            }
        }

        /// <summary>
        /// Returns the last status stored for a device by UpdateDeviceStatus, or 0 when the device
        /// is not in the selection. A stored status of 0 looks the same as not found.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDeviceStatusByID(int sDeviceID)
        {
            lock (Lock_OnTreeNodeSelected)
            {
                foreach (KeyValuePair<string, TreeViewSelectedDeviceModel> item in objTreeViewSelectedDevice)
                {
                    if (item.Key == sDeviceID.ToString())
                    {
                        return item.Value.DeviceStatus;
                    }
                }
            }

            return 0;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Merges two device statuses into one door status by priority: 4 beats 0, 0 beats 3, 3
        /// beats 2, and anything else gives 1. For example, 3 and 0 give 0, 2 and 4 give 4, and 1
        /// and 2 give 2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        protected string UpdateDoorStatusByDoorID(string doorID, bool isFound, bool isConnected, bool isConnected2, bool isConnecting, bool isConnecting2, int iDeviceStatus, int iDeviceStatus2)
        {
            try
            {
                if (string.IsNullOrEmpty(doorID)) return "[l]$Common_Loading[/l]";

                // With no second device, the first device's status is described directly. The
                // default iDeviceStatus2 of 0 therefore never forces the door to status 0.
                if (!isFound)
                {
                    return clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, iDeviceStatus);
                }

                int iStatus = 0;

                if (iDeviceStatus == 4 || iDeviceStatus2 == 4)
                    iStatus = 4;
                else if (iDeviceStatus == 0 || iDeviceStatus2 == 0)
                    iStatus = 0;
                else if (iDeviceStatus == 3 || iDeviceStatus2 == 3)
                    iStatus = 3;
                else if (iDeviceStatus == 2 || iDeviceStatus2 == 2)
                    iStatus = 2;
                else
                    iStatus = 1;

                return clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, iStatus);
            }
            catch { return "[l]$Common_Loading[/l]"; }
        }

        /// <summary>
        /// Reads the status string last stored on the door model, or the loading token if the door
        /// is not in objMonitoringDoor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetDoorStatusByDoorID(string sDoorID)
        {
            MonitoringDoorModel dev = objMonitoringDoor.Find(x => x.DoorID == sDoorID);
            if (dev != null)
            {
                return dev.DoorStatus;
            }

            return "[l]$Common_Loading[/l]";
        }

        /// <summary>
        /// Re-enables a tree item's checkbox. Off the UI thread it queues itself with BeginInvoke
        /// and returns without waiting. On the UI thread it gets the checkbox via
        /// TwoHeadersDecorate, and errors are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        protected void EnableTreeViewCheckBox(TreeViewItem item)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new EnableCheckBoxCallback(EnableTreeViewCheckBox), item);
            }
            else
            {
                try
                {
                    CheckBox checkbox = TreeViewHelpers.ControlInvoker.TwoHeadersDecorate(item);
                    checkbox.IsEnabled = true;
                }
                catch { }
            }
        }

        /// <summary>
        /// Starts one alarm thread per door. The outer lock spans both the existence check and the
        /// Add, so two alarms for the same door cannot both pass the check. The nested lock on the
        /// same object is allowed because Monitor is re-entrant.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        protected void CreateDoorAlarmThread(string idDoor)
        {
            try
            {
                lock (Lock_DoorMonitorThread)
                if (!IsDoorThreadExist(idDoor))
                {
                    ParameterizedThreadStart ts1 = new ParameterizedThreadStart(OpenMonitorDoorThread);
                    Thread thThreadLogs = new Thread(ts1.Invoke);
                    // The thread is STA and background, so it does not keep the process alive
                    // after the window closes. Its Name is the door ID that the lookups match on.
                    thThreadLogs.SetApartmentState(ApartmentState.STA);
                    thThreadLogs.IsBackground = true;
                    thThreadLogs.Name = idDoor;
                    lock (Lock_DoorMonitorThread)
                    {
                        DoorMonitorThread.Add(thThreadLogs);
                    }
                    // The door ID is passed as the object argument that OpenMonitorDoorThread
                    // forwards to AlarmControl.
                    thThreadLogs.Start(idDoor);
                }
            }
            catch (Exception ex)
            {
                // Failures to create or start the thread are logged, not rethrown.
                clsFuncs.WriteErrorLog(MODULE.MODULE_MONITORING, SubModule.ACCESS_MONITORING, Functionality.LOAD, ex.Message);
            }
        }

        /// <summary>
        /// Thread body for an alarm. The empty catch stops AlarmControl exceptions from escaping
        /// the thread, where an unhandled one would end the process. A ThreadAbortException from
        /// the stop-alarm path is still re-raised by the runtime after the catch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        protected void OpenMonitorDoorThread(object iddoor)
        {
            try
            {
                AlarmControl(iddoor);
            }
            catch { }
        }

        /// <summary>
        /// Reports whether a thread named for the door is registered. Callers that already hold
        /// Lock_DoorMonitorThread can call it because the lock is re-entrant.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        protected bool IsDoorThreadExist(string idDoor)
        {
            lock (Lock_DoorMonitorThread)
            {
                foreach (Thread item in DoorMonitorThread)
                {
                    if (item.Name == idDoor)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Asks for confirmation with No as the default, and any answer other than Yes cancels the
        /// close. On Yes it raises the closing flag, aborts all alarm threads and disconnects every
        /// connected device. Each stage has its own try, so a failure in one still lets the other
        /// run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("[l]$Confirmation_Message_Close_Monitoring[/l]"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
            {
                e.Cancel = true;
            }
            else
            {
                MainWindow.bIsClosingWinMonitoringCentre = true;
                try
                {
                    // Aborted threads are not removed from DoorMonitorThread here.
                    foreach (Thread alarmthread in DoorMonitorThread)
                    {
                        alarmthread.Abort();
                    }
                }
                catch { }
                try
                {
                    foreach (KeyValuePair<string, MonitorDevice> item in deviceConnections)
                    {
                        if (item.Value.Connected)
                        {
                            item.Value.Disconnect(true);
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Brings the window to the front. Unlike EnableTreeViewCheckBox, it marshals with a
        /// synchronous Invoke, so a caller on another thread waits until it finishes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void SendWindowToFront()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new CleanupHandler(SendWindowToFront));
            }
            else
            {
                try
                {
                    if (WindowState == System.Windows.WindowState.Minimized) WindowState = System.Windows.WindowState.Normal;
                    // Setting Topmost true and then false lifts the window above other windows
                    // without leaving it pinned on top. Focus then gives it keyboard input.
                    Activate(); Topmost = true; Topmost = false; Focus();
                }
                catch { }
            }
        }

        #endregion Private Methods
    }
}

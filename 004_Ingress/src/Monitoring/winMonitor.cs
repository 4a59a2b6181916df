/*
 * Keeps the door monitoring view in step with live access events. Incoming event logs are inserted
 * at the top of the history DataTable, which is trimmed once it passes a size limit, and door
 * icons, tooltips, context menus and command buttons are repainted from each door's current
 * status. Status strings such as "Open", "Closed" and "AlarmState" feed parallel switches that
 * pick an icon, a context menu and the enabled buttons, with a camera flag choosing between
 * variants. Background tasks and threads share the history table under
 * Lock_Monitoring_DeviceIDSelected and the door thread list under Lock_DoorMonitorThread, and UI
 * changes are marshalled onto the Dispatcher. Door grids in pnlDoor carry an object[] Tag whose
 * index 0 is compared with door IDs and index 2 with "True"; Get_ObjByIndex is called with the
 * same indexes, plus index 3 for the door type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using AppLib;
using AppLib.lib;
using AppLib.model;
using AppLib.IngressLib;
using VideoOS.Platform;
using System.Threading.Tasks;
using System.Data;

namespace Ingress.Monitoring
{
    public partial class winMonitor
    {
        /// <summary>
        /// Maps a door's status and camera flag to one of the form's context menus. A door of type
        /// "Event" ignores its status and gets the same pair as "Unknown". Opening, Open and
        /// OpenTooLong share cmDoorNodeSubGroup or cmDoorNodeChild_InActive2, and AlarmState gets
        /// cmDoorNodeChild_Active or cmDoorNodeChild_FD. Any other string, including null, falls to
        /// the default pair. Example: ("Open", false, "Door") returns cmDoorNodeChild_InActive2.
        /// </summary>
        protected ContextMenu GetContextMenuByDoorStatus(string doorStatus, bool hasCamera, string doorType)
        {
            try
            {
                // Exact, case-sensitive comparison, so "event" would still go through the status
                // switch.
                if (doorType == "Event")
                {
                    if (hasCamera) return cmDoorNode;
                    return cmDoorNodeChild_InActive1;
                }
                switch (doorStatus)
                {
                    case "Unknown":
                        if (hasCamera) return cmDoorNode;
                        return cmDoorNodeChild_InActive1;
                    case "Opening":
                        if (hasCamera) return cmDoorNodeSubGroup;
                        return cmDoorNodeChild_InActive2;
                    case "Open":
                        if (hasCamera) return cmDoorNodeSubGroup;
                        return cmDoorNodeChild_InActive2;
                    case "OpenTooLong":
                        if (hasCamera) return cmDoorNodeSubGroup;
                        return cmDoorNodeChild_InActive2;
                    case "Closing":
                        if (hasCamera) return cmDoorNode;
                        return cmDoorNodeChild_InActive1;
                    case "Closed":
                        if (hasCamera) return cmDoorNode;
                        return cmDoorNodeChild_InActive1;
                    case "AlarmState":
                        if (hasCamera) return cmDoorNodeChild_Active;
                        return cmDoorNodeChild_FD;
                    default:
                        if (hasCamera) return cmDoorNode;
                        return cmDoorNodeChild_InActive1;
                }
            }
            catch
            {
                // The fallback matches the default branch, so a failure yields the plain door
                // menu.
                if (hasCamera) return cmDoorNode;
                return cmDoorNodeChild_InActive1;
            }
        }

        /// <summary>
        /// Queues the insert on the thread pool and returns at once, so the row appears some time
        /// after the call. The table is only touched while holding
        /// Lock_Monitoring_DeviceIDSelected, the lock shared with the batch overload and
        /// CheckNeedDeleteRow. The type argument is not read.
        /// </summary>
        public void RealTimeRefreshGrid(EventLog log, int type)
        {
            Task.Factory.StartNew(() =>
            {
                lock (Lock_Monitoring_DeviceIDSelected)
                {
                    // Whether the "No" column exists decides which branch builds the row.
                    if (m_tblDoorHistoryData.Columns.Contains("No"))
                    {
                        DataRow dr = m_tblDoorHistoryData.NewRow();
                        dr.BeginEdit();
                        // Placeholder only; the renumbering loop below overwrites it.
                        dr["No"] = 0;
                        dr["Time"] = log.Time;
                        dr["StateName"] = log.Name;
                        dr["DoorName"] = log.DoorName;
                        // The cell stores the cached image stream, not the path: the first
                        // ImagesList entry with this door icon path whose type is Building or
                        // Room.
                        dr["DoorIconPath"] = SystemSettings.ImagesList.Find(x => x.ImagePath == log.DoorIconPath && (x.ImageType == ImageType.Building || x.ImageType == ImageType.Room)).ImageStream;
                        dr["Location"] = log.Location;
                        dr["Cardholder"] = log.CardHolder;
                        // Same lookup for the cardholder photo, restricted to images of type ID.
                        dr["UserPicPath"] = SystemSettings.ImagesList.Find(x => x.ImagePath == log.PersonImagePath && x.ImageType == ImageType.ID).ImageStream;
                        dr["CredentialSerialNumber"] = log.CardNumber;
                        dr["DoorID"] = log.DoorId;
                        dr["TypeID"] = log.TypeId;
                        // Stores 1 when GetEventState returns true for the log and 3 otherwise.
                        dr["GrantedDenied"] = AppLib.lib.clsFuncs.GetEventState(log) ? 1 : 3;
                        // Row count before the insert plus one, so the newest row carries the
                        // highest priority; with 5 rows the new one gets 6.
                        dr["Priority"] = m_tblDoorHistoryData.Rows.Count + 1;

                        dr.EndEdit();
                        // Index 0 puts the newest event at the top of the grid.
                        m_tblDoorHistoryData.Rows.InsertAt(dr, 0);
                        // Renumbers top to bottom: inserting into 3 rows gives the new row No 1
                        // and shifts the old rows to 2, 3 and 4.
                        for (int i = 0; i < m_tblDoorHistoryData.Rows.Count; i++)
                            m_tblDoorHistoryData.Rows[i]["No"] = i + 1;

                        dr = null;

                        AppLib.clsLoger.LoggerInstance.WriteLate(clsLogEnum.DEBUG,"No1@RealTimeRefreshGrid(EventLog log, int type)", "not Exist");

                        // Called while this thread still holds the lock; CheckNeedDeleteRow takes
                        // the same lock again, which a C# lock permits on the owning thread.
                        CheckNeedDeleteRow();
                    }
                    else
                    {
                        AppLib.clsLoger.LoggerInstance.WriteLate(clsLogEnum.DEBUG, "No2@RealTimeRefreshGrid(EventLog log, int type)", "not Exist");
                        // An empty filter makes Select return every row, so Length is the full row
                        // count.
                        DataRow[] myTempArray = (DataRow[])m_tblDoorHistoryData.Select("");
                        // On this branch a row is added only once the table already holds more
                        // than 9000 rows.
                        if (myTempArray.Length > 9000)
                        {
                            AppLib.clsLoger.LoggerInstance.WriteLate(clsLogEnum.DEBUG, "No3@RealTimeRefreshGrid(EventLog log, int type)", myTempArray.Length.ToString());
                            DataRow dr = m_tblDoorHistoryData.NewRow();
                            dr.BeginEdit();
                            dr["No"] = 0;
                            dr["Time"] = log.Time;
                            dr["StateName"] = log.Name;
                            dr["DoorName"] = log.DoorName;
                            dr["DoorIconPath"] = SystemSettings.ImagesList.Find(x => x.ImagePath == log.DoorIconPath && (x.ImageType == ImageType.Building || x.ImageType == ImageType.Room)).ImageStream;
                            dr["Location"] = log.Location;
                            dr["Cardholder"] = log.CardHolder;
                            dr["UserPicPath"] = SystemSettings.ImagesList.Find(x => x.ImagePath == log.PersonImagePath && x.ImageType == ImageType.ID).ImageStream;
                            dr["CredentialSerialNumber"] = log.CardNumber;
                            dr["DoorID"] = log.DoorId;
                            dr["TypeID"] = log.TypeId;
                            dr["GrantedDenied"] = AppLib.lib.clsFuncs.GetEventState(log) ? 1 : 3;
                            dr["Priority"] = m_tblDoorHistoryData.Rows.Count + 1;

                            dr.EndEdit();
                            m_tblDoorHistoryData.Rows.InsertAt(dr, 0);
                            for (int i = 0; i < m_tblDoorHistoryData.Rows.Count; i++)
                                m_tblDoorHistoryData.Rows[i]["No"] = i + 1;

                            dr = null;

                            CheckNeedDeleteRow();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Adds a batch of logs on the thread pool by filling a copy of the history table and then
        /// swapping the field to that copy, all under Lock_Monitoring_DeviceIDSelected. Each log is
        /// inserted at index 0 in list order, so the last item in the list ends up on top.
        /// </summary>
        public void RealTimeRefreshGrid(List<EventLog> list, int type)
        {
            Task.Factory.StartNew(() =>
            {
                lock (Lock_Monitoring_DeviceIDSelected)
                {
                    DataTable tempTable = m_tblDoorHistoryData.Copy();

                    if (m_tblDoorHistoryData.Columns.Contains("No"))
                    {
                        for (int num = 0; num < list.Count; num++)
                        {
                            DataRow dr = tempTable.NewRow();                            
                            dr.BeginEdit();
                            // Provisional value, replaced by the renumbering loop after the swap.
                            dr["No"] = m_tblDoorHistoryData.Rows.Count + num + 1;
                            dr["Time"] = list[num].Time;
                            dr["StateName"] = list[num].Name;
                            dr["DoorName"] = list[num].DoorName;
                            dr["DoorIconPath"] = SystemSettings.ImagesList.Find(x => x.ImagePath == list[num].DoorIconPath && (x.ImageType == ImageType.Building || x.ImageType == ImageType.Room)).ImageStream;
                            dr["Location"] = list[num].Location;
                            dr["Cardholder"] = list[num].CardHolder;
                            dr["UserPicPath"] = SystemSettings.ImagesList.Find(x => x.ImagePath == list[num].PersonImagePath && x.ImageType == ImageType.ID).ImageStream;
                            dr["CredentialSerialNumber"] = list[num].CardNumber;
                            dr["DoorID"] = list[num].DoorId;
                            dr["TypeID"] = list[num].TypeId;
                            dr["GrantedDenied"] = AppLib.lib.clsFuncs.GetEventState(list[num]) ? 1 : 3;
                            // Counts rows of the growing copy, so with 10 existing rows and two
                            // logs the priorities are 11 and 12.
                            dr["Priority"] = tempTable.Rows.Count + 1;
                            dr.EndEdit();
                            tempTable.Rows.InsertAt(dr, 0);
                            dr = null;
                        }
                        m_tblDoorHistoryData.BeginLoadData();
                        // From here on the field refers to the filled copy.
                        m_tblDoorHistoryData = tempTable;
                        m_tblDoorHistoryData.EndLoadData();
                        // AcceptChanges marks every row Unchanged, so the inserts are not left as
                        // pending Added rows.
                        m_tblDoorHistoryData.AcceptChanges();

                        for (int i = 0; i < m_tblDoorHistoryData.Rows.Count; i++)
                            m_tblDoorHistoryData.Rows[i]["No"] = i + 1;

                        CheckNeedDeleteRow();
                    }
                    else
                    {
                        // With no batch insert on this path, only the existing rows are
                        // renumbered.
                        for (int i = 0; i < m_tblDoorHistoryData.Rows.Count; i++)
                            m_tblDoorHistoryData.Rows[i]["No"] = i + 1;
                    }
                }
            });
        }

        /// <summary>
        /// Trims the oldest history once the table grows past SystemSettings.TotalRowDeleteCount.
        /// Since new rows go in at index 0, the oldest sit at the end, and RowDeleteCount rows are
        /// removed from there on a copy that then replaces the field. Example: limit 1000, delete
        /// count 100 and 1001 rows removes indexes 1000 down to 901, leaving 901 rows. Any
        /// exception, such as a delete count larger than the row count, is swallowed and the field
        /// is left as it was.
        /// </summary>
        protected void CheckNeedDeleteRow()
        {
            try
            {
                if (m_tblDoorHistoryData.Rows.Count > SystemSettings.TotalRowDeleteCount)
                {
                    lock (Lock_Monitoring_DeviceIDSelected)
                    {
                        using (DataTable table = m_tblDoorHistoryData.Copy())
                        {
                            int rowcount = table.Rows.Count;
                            for (int i = 1; i <= SystemSettings.RowDeleteCount; i++)
                            {
                                // rowcount is captured before the loop, so each pass removes the
                                // current last row: rowcount-1, then rowcount-2, and so on.
                                table.Rows.RemoveAt(rowcount - i);
                                table.AcceptChanges();
                            }
                            m_tblDoorHistoryData.BeginLoadData();
                            m_tblDoorHistoryData = table;
                            m_tblDoorHistoryData.EndLoadData();
                            m_tblDoorHistoryData.AcceptChanges();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Opens camera playback for the history row under the mouse. Nothing happens while the
        /// server configuration is changing, without the PlaybackCCTV privilege, or when the click
        /// is on a group row or outside any row.
        /// </summary>
        private void grdListMonitor_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            try
            {
                if (!AppLib.IngressLib.UserPrivilege.Monitoring.PlaybackCCTV) return;

                // Clicking empty space yields InvalidRowHandle, which ends the handler before any
                // cell is read.
                int rowHandle = grdListMonitor.View.GetRowHandleByMouseEventArgs(e);
                if (rowHandle == DevExpress.Xpf.Grid.DataControlBase.InvalidRowHandle) return;
                if (grdListMonitor.IsGroupRowHandle(rowHandle)) return;

                // Time and DoorID are passed on as text; a null cell makes ToString throw, and the
                // empty catch then ends the handler.
                var eventtime = grdListMonitor.GetCellValue(rowHandle, "Time").ToString();
                var doorid = grdListMonitor.GetCellValue(rowHandle, "DoorID").ToString();
                CameraPlayback(doorid, eventtime);
            }
            catch { }
        }

        /// <summary>
        /// Opens playback only when the door's first camera is found.
        /// </summary>
        protected void CameraPlayback(string doorID, string eventtime)
        {
            Camera obj = null;
            if (AppLib.lib.clsFuncs.GetDoorFirstCameraInfo(doorID, ref obj))
            {
                // obj is filled by GetDoorFirstCameraInfo through ref. The window is created
                // through the application Dispatcher so this method can be called from any thread;
                // it is owned by the monitor window and kept out of the taskbar.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    wCamera_Playback winplayback = new wCamera_Playback(eventtime, obj);
                    winplayback.Owner = this;
                    winplayback.ShowInTaskbar = false;
                    winplayback.Show();
                }));
            }
        }

        /// <summary>
        /// An empty ID repaints every door, any other value repaints just that door, and the
        /// selection is then reapplied to m_gDoorDevice. Off the UI thread the repaint is only
        /// queued, so SetDoorSelected can run before it.
        /// </summary>
        public void RefreshDoorStatus(string idDoor)
        {
            if (idDoor == "") RefreshDoor_Image();
            else RefreshSingleDoor_Image(idDoor);
            SetDoorSelected(m_gDoorDevice);
        }

        protected void RefreshDoor_Image()
        {
            // Called off the UI thread, the method posts itself to the Dispatcher and returns
            // without waiting.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new RefreshHandler(RefreshDoor_Image));
            }
            else
            {
                try
                {
                    // Each door grid gets its status recomputed, then its icon, context menu and
                    // tooltip reset from that status. A child that is not a Grid makes grd null,
                    // and the resulting exception ends the loop for the remaining doors.
                    foreach (object child in pnlDoor.Children)
                    {
                        string sDoorID;
                        Grid grd = child as Grid;
                        Image imgDoor = grd.Get_DoorImage();
                        sDoorID = grd.Get_ObjByIndex(0);
                        bool hasCamera = clsCommon.ToBoolean(grd.Get_ObjByIndex(2));

                        string doorStatus = GetDoorStatusByDoorID(sDoorID);
                        imgDoor.Source = GetDoorImageByDoorStatus(doorStatus, hasCamera);
                        grd.ContextMenu = GetContextMenuByDoorStatus(doorStatus, hasCamera, grd.Get_ObjByIndex(3));
                        // The tooltip is rebuilt only when the door has an entry in
                        // objMonitoringDoor.
                        MonitoringDoorModel model = objMonitoringDoor.Find(x => x.DoorID == sDoorID);                        
                        if (model != null)
                        {
                            BuildDoorToolTip(grd, model);
                        }
                    }
                    // Button states follow the selected door; with no selection they are reset.
                    if (m_gDoorDevice != null)
                    {
                        UpdateDoorEventButtonAndBarItem(((object[])m_gDoorDevice.Tag)[0].ToString(), clsCommon.ToBoolean(((object[])m_gDoorDevice.Tag)[2].ToString()), m_gDoorDevice.Get_ObjByIndex(3));
                    }
                    else
                    {
                        // Passes Language.Normal as the status with no camera, so live view is
                        // disabled; the door buttons change only if that text equals one of the
                        // status cases.
                        UpdateDoorEventButton(global::Language.Normal, false, "");
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Single-door version of RefreshDoor_Image: it finds the grid whose Tag index 0 equals
        /// idDoor and refreshes only that grid. It stops at the first match.
        /// </summary>
        protected void RefreshSingleDoor_Image(string idDoor)
        {
            if (!Dispatcher.CheckAccess())
            {
                // The door ID travels with the posted call as the delegate argument.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DoorIdHandler(RefreshSingleDoor_Image), idDoor);
            }
            else
            {
                try
                {
                    foreach (object child in pnlDoor.Children)
                    {
                        Grid grd = child as Grid;
                        string grdID = ((object[])grd.Tag)[0].ToString();
                        if (grdID == idDoor)
                        {
                            Image imgDoor = grd.Get_DoorImage();
                            string doorStatus = GetDoorStatusByDoorID(grdID);
                            bool hasCamera = clsCommon.ToBoolean(grd.Get_ObjByIndex(2));
                            imgDoor.Source = GetDoorImageByDoorStatus(doorStatus, hasCamera);
                            grd.ContextMenu = GetContextMenuByDoorStatus(doorStatus, hasCamera, grd.Get_ObjByIndex(3));
                            MonitoringDoorModel model = objMonitoringDoor.Find(x => x.DoorID == grdID);
                            if (model != null)
                            {
                                BuildDoorToolTip(grd, model);
                            }
                            if (m_gDoorDevice != null)
                            {
                                // Buttons are refreshed only when the repainted door is also the
                                // selected one; a change to another door leaves them alone.
                                if (((object[])m_gDoorDevice.Tag)[0].ToString() == idDoor)
                                {
                                    UpdateDoorEventButtonAndBarItem(m_gDoorDevice.Get_ObjByIndex(0), clsCommon.ToBoolean(m_gDoorDevice.Get_ObjByIndex(2)), m_gDoorDevice.Get_ObjByIndex(3));
                                }
                            }
                            else
                            {
                                UpdateDoorEventButton(global::Language.Normal, false, "");
                            }
                            // IDs are assumed unique, so later grids are not checked.
                            break;
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Picks the packed application icon for a status, with a _noCamera variant when the door
        /// has no camera. Opening maps to OpenBoth, Open to OpenOneway, Closing to CloseBoth and
        /// Closed to CloseOneway, while unmatched strings get the closeOneway2 pair. Example:
        /// ("Closed", false) gives online_CloseOneway_noCamera.png. If building the image throws,
        /// offline.png is returned instead.
        /// </summary>
        protected BitmapImage GetDoorImageByDoorStatus(string doorStatus, bool hasCamera)
        {
            try
            {
                switch (doorStatus)
                {
                    case "Unknown":
                        if (hasCamera) return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_Unknown.png"));
                        return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_Unknown_noCamera.png"));
                    case "Opening":
                        if (hasCamera) return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_OpenBoth.png"));
                        return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_OpenBoth_noCamera.png"));
                    case "Open":
                        if (hasCamera) return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_OpenOneway.png"));
                        return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_OpenOneway_noCamera.png"));
                    case "OpenTooLong":
                        if (hasCamera) return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_OpenTooLong.png"));
                        return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_OpenTooLong_noCamera.png"));
                    case "Closing":
                        if (hasCamera) return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_CloseBoth.png"));
                        return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_CloseBoth_noCamera.png"));
                    case "Closed":
                        if (hasCamera) return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_CloseOneway.png"));
                        return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_CloseOneway_noCamera.png"));
                    case "AlarmState":
                        if (hasCamera) return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_Alarm.png"));
                        return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_Alarm_noCamera.png"));
                    default:
                        if (hasCamera) return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_closeOneway2.png"));
                        return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_closeOneway2_noCamera.png"));
                }
            }
            catch
            {
                return new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/offline.png"));
            }
        }

        /// <summary>
        /// Restarts the blinking thread of each door that has an entry in objMonitoringDoor. The
        /// list is walked under Lock_DoorMonitorThread so no other caller can change it meanwhile.
        /// Each replacement keeps the door ID as its thread name and receives it as the
        /// AlarmControl argument, which lets later passes match threads to doors again. Threads are
        /// background threads, so they do not keep the process alive.
        /// </summary>
        protected void CheckMapAlarmStatus()
        {
            try
            {
                lock (Lock_DoorMonitorThread)
                {
                    for (int i = 0; i <= DoorMonitorThread.Count - 1; i++)
                    {
                        string iddoor;
                        iddoor = DoorMonitorThread[i].Name;
                        // Only the count is used, as an existence check.
                        List<MonitoringDoorModel> model = objMonitoringDoor.FindAll(x => x.DoorID == iddoor);
                        if (model.Count > 0)
                        {
                            DoorMonitorThread[i].Abort();
                            DoorMonitorThread[i] = new Thread(new ParameterizedThreadStart(AlarmControl));
                            DoorMonitorThread[i].SetApartmentState(ApartmentState.MTA);
                            DoorMonitorThread[i].IsBackground = true;
                            DoorMonitorThread[i].Name = iddoor;
                            DoorMonitorThread[i].Start(iddoor);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Looks the door grid up once, then alternates the closed icon and the alarm icon every
        /// second, a two-second blink that runs until the thread is aborted or an exception
        /// escapes. When no grid matches, the method returns and the thread ends at once.
        /// </summary>
        public void AlarmControl(object iddoor)
        {
            Grid grd = GetDoorByDoorID(iddoor as string);
            if (grd != null)
            {
                while (true)
                {
                    DoorSetAlarm(grd, false);
                    Thread.Sleep(1000);
                    DoorSetAlarm(grd, true);
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Returns the pnlDoor grid whose Tag index 0 equals idDoor, or null when none matches or
        /// the search throws. Off the UI thread it uses the synchronous Dispatcher.Invoke, so the
        /// grid found on the UI thread is handed back to the calling thread.
        /// </summary>
        protected Grid GetDoorByDoorID(string idDoor)
        {
            if (!Dispatcher.CheckAccess())
            {
                return (Grid)Dispatcher.Invoke(DispatcherPriority.Normal, new DoorGridProvider(GetDoorByDoorID), idDoor);
            }
            else
            {
                try
                {
                    foreach (object child in pnlDoor.Children)
                    {
                        Grid grd = child as Grid;
                        if (((object[])grd.Tag)[0].ToString() == idDoor) return grd;
                    }
                    return null;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Sets the door icon to the alarm image when border is true and to the closed image when
        /// it is false, choosing the camera variant when Tag index 2 reads "True"; a bool true
        /// converts to that text. Dispatcher.Invoke waits until the icon is set, so each sleep in
        /// AlarmControl starts after the change is made.
        /// </summary>
        protected void DoorSetAlarm(Grid grd, bool border)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new GridBorderHandler(DoorSetAlarm), grd, border);
            }
            else
            {
                try
                {
                    if (grd != null)
                    {
                        Image image = grd.Get_DoorImage();
                        if (image != null)
                        {
                            if (border)
                            {

                                if (((object[])grd.Tag)[2].ToString() == "True")
                                {
                                    image.Source = new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_Alarm.png"));
                                }
                                else
                                {
                                    image.Source = new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_Alarm_noCamera.png"));
                                }
                            }
                            else
                            {
                                if (((object[])grd.Tag)[2].ToString() == "True")
                                {
                                    image.Source = new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_CloseOneway.png"));
                                }
                                else
                                {
                                    image.Source = new BitmapImage(new System.Uri("pack://application:,,,/Icones/Door/online_CloseOneway_noCamera.png"));
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Looks up the door's current status and passes it on, so the buttons reflect the status
        /// at call time rather than a cached one.
        /// </summary>
        public void UpdateDoorEventButtonAndBarItem(string idDoor, bool hasCamera, string doorType)
        {
            string DoorStatus = GetDoorStatusByDoorID(idDoor);
            UpdateDoorEventButton(DoorStatus, hasCamera, doorType);
        }

        /// <summary>
        /// Enables the door command buttons from the status, the door type and the user's
        /// monitoring privileges. Live view needs both a camera and the ShowLiveView privilege.
        /// Event-type doors disable close, open and release whatever their status. Opening, Open
        /// and OpenTooLong allow remote open and close as privileges permit, and AlarmState allows
        /// only alarm release. Example: ("AlarmState", false, "Door") with DoorAlarmReset granted
        /// disables live view, open and close and enables release.
        /// </summary>
        protected void UpdateDoorEventButton(string CurrentStatus, bool hasCamera, string doorType)
        {
            try
            {
                if (hasCamera)
                {
                    btnShowLiveView.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.ShowLiveView;
                }
                else
                {
                    btnShowLiveView.IsEnabled = false;
                }
                if (doorType == "Event")
                {
                    btnCloseDoor.IsEnabled = false;
                    btnOpenDoor.IsEnabled = false;
                    btnReleaseAlarm.IsEnabled = false;
                    // Returning here skips the status switch, so an event door never enables these
                    // buttons.
                    return;
                }
                switch (CurrentStatus)
                {
                    case "Unknown":
                        {
                            btnCloseDoor.IsEnabled = false;
                            btnOpenDoor.IsEnabled = false;
                            btnReleaseAlarm.IsEnabled = false;
                            break;
                        }
                    case "Opening":
                        {
                            btnCloseDoor.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.RemoteCloseDoor;
                            btnOpenDoor.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.RemoteOpenDoor;
                            btnReleaseAlarm.IsEnabled = false;
                            break;
                        }
                    case "Open":
                        {
                            btnCloseDoor.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.RemoteCloseDoor;
                            btnOpenDoor.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.RemoteOpenDoor;
                            btnReleaseAlarm.IsEnabled = false;
                            break;
                        }
                    case "OpenTooLong":
                        {
                            btnCloseDoor.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.RemoteCloseDoor;
                            btnOpenDoor.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.RemoteOpenDoor;
                            btnReleaseAlarm.IsEnabled = false;
                            break;
                        }
                    case "Closing":
                        {
                            btnCloseDoor.IsEnabled = false;
                            btnOpenDoor.IsEnabled = false;
                            btnReleaseAlarm.IsEnabled = false;
                            break;
                        }
                    case "Closed":
                        {
                            btnCloseDoor.IsEnabled = false;
                            btnOpenDoor.IsEnabled = false;
                            btnReleaseAlarm.IsEnabled = false;
                            break;
                        }
                    case "AlarmState":
                        {
                            btnCloseDoor.IsEnabled = false;
                            btnOpenDoor.IsEnabled = false;
                            btnReleaseAlarm.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.DoorAlarmReset;
                            break;
                        }
                    // An unrecognised status leaves the door buttons as they were from the
                    // previous call.
                    default:
                        {
                            break;
                        }
                }
            }
            catch { }
        }
    }
}

/*
 * Drives door behaviour on the monitoring panel: blinking alarm pictures, context-menu and toolbar
 * commands, and playback from the event grids. Each door on the map is a Grid in pnlDoor whose Tag
 * is an object array holding the door ID at index 0, its name at index 1 and a type code at index
 * 2; every handler here reads the door from that array. Alarm display runs in a chain:
 * CheckMapAlarmStatus restarts the per-door thread stored in MainWindow.lstThreadListGroup, that
 * thread runs AlarmControl, and AlarmControl calls GetDoorByDoorID and DoorSetAlarm. Those two
 * marshal themselves onto the UI dispatcher. Menu and button state is chosen from the door's
 * current status string, its type code and whether it has a camera.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Ingress.Monitoring
{
    /// <summary>
    /// Interaction logic for pnlMonitor.xaml
    /// </summary>
    public partial class pnlMonitor : UserControl
    {
        /// <summary>
        /// Scans every door thread in the shared list and, for each door with an 'Alarm' row in
        /// dtDoorAlarm, swaps its thread for a new one running AlarmControl. Doors without an alarm
        /// row keep their existing thread untouched.
        /// </summary>
        protected void CheckMapAlarmStatus()
        {
            try
            {
                // The list is locked because slots are replaced in place while other code may read
                // or add to it.
                lock (MainWindow.lstThreadListGroup)
                {
                    for (int i = 0; i < MainWindow.lstThreadListGroup.Count; i++)
                    {
                        //加入判斷 Door Event 是否為 警報發生，如有，則 Start Thread (啟用警燈動畫)
                        string DoorID = MainWindow.lstThreadListGroup[i].Name;
                        // The thread's Name doubles as the door ID, so the lookup key comes from
                        // the list entry itself.
                        DataRow[] watches = dtDoorAlarm.Select("TERMINALID='" + DoorID + "'  AND EVENT_TYPE='Alarm'");
                        if (watches.Length > 0)
                        {
                            //Alarm start
                            MainWindow.lstThreadListGroup[i].Abort();
                            MainWindow.lstThreadListGroup[i] = new Thread(AlarmControl);
                            MainWindow.lstThreadListGroup[i].SetApartmentState(ApartmentState.MTA);
                            MainWindow.lstThreadListGroup[i].IsBackground = true;
                            // The new thread gets the door ID as its Name again, so later scans of
                            // the list can still find this door.
                            MainWindow.lstThreadListGroup[i].Name = DoorID;
                            MainWindow.lstThreadListGroup[i].Start(DoorID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the whole scan, so doors after the failing entry are not
                // checked on that pass.
                clsFuncs.WriteErrorLog("CheckMapAlarmStatus", "pnlMonitorMap", "01", ex.Message);
            }
        }

        /// <summary>
        /// Thread body: finds the door once, then toggles it between the normal picture and the
        /// locked picture, one second each, so one full blink takes two seconds. If the door is not
        /// on the panel, the thread ends at once.
        /// </summary>
        public void AlarmControl(object iddoor)
        {
            Grid objDoor = GetDoorByDoorID(iddoor as string);
            if (objDoor != null)
            {
                // There is no exit condition; the loop ends only when the thread itself is stopped
                // from outside.
                while (true)
                {
                    DoorSetAlarm(objDoor, false);
                    Thread.Sleep(1000);
                    DoorSetAlarm(objDoor, true);
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Returns the door Grid in pnlDoor whose Tag[0] text equals idDoor exactly (no trimming),
        /// or null.
        /// </summary>
        protected Grid GetDoorByDoorID(string idDoor)
        {
            // When called from a worker thread such as AlarmControl, the method re-invokes itself
            // synchronously on the UI dispatcher and returns that result, because pnlDoor may only
            // be read on the UI thread.
            if (!Dispatcher.CheckAccess())
            {
                return (Grid)Dispatcher.Invoke(DispatcherPriority.Normal, new GetDoorGridDelegate(GetDoorByDoorID), idDoor);
            }
            else
            {
                try
                {
                    foreach (UIElement ui in pnlDoor.Children)
                    {
                        Grid objTemp = ui as Grid;
                        // A child that is not a Grid, or whose Tag is not an array, throws here;
                        // the catch then returns null, so the search stops at that child instead
                        // of skipping it.
                        if (((object[])objTemp.Tag)[0].ToString() == idDoor) return objTemp;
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
        /// Sets the door's picture: the locked image when border is true, otherwise the normal
        /// image. The type code in Tag[2] chooses the staff or the guest variant of each picture.
        /// </summary>
        protected void DoorSetAlarm(Grid grd, bool border)
        {
            if (!Dispatcher.CheckAccess())
            {
                // Like GetDoorByDoorID, this re-enters itself on the UI thread, because the image
                // control can only be changed there. Invoke blocks the caller until the change is
                // done, which keeps AlarmControl's one-second timing in step with the display.
                Dispatcher.Invoke(DispatcherPriority.Normal, new GridBorderDelegate(DoorSetAlarm), grd, border);
            }
            else
            {
                try
                {
                    if (grd != null)
                    {
                        // The image is found through a shared helper. A door Grid with no image is
                        // skipped silently.
                        Image temp = clsFuncs.GetDoorImageForDockManager(grd);
                        if (temp != null)
                        {
                            if (border)
                            {
                                if (((object[])grd.Tag)[2].ToString() == "5")
                                {
                                    temp.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Img/StaffDoorLocked.png", UriKind.Relative));
                                }
                                else
                                {
                                    temp.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Img/GuestDoorLocked.png", UriKind.Relative));
                                }
                            }
                            else
                            {
                                if (((object[])grd.Tag)[2].ToString() == "6")
                                {
                                    temp.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Img/StaffDoorNormal.png", UriKind.Relative));
                                }
                                else
                                {
                                    temp.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Img/GuestDoorNormal.png", UriKind.Relative));
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Context-menu handler: resolves the door Grid the menu was opened on and passes its
        /// trimmed ID to the main window's remote open command.
        /// </summary>
        protected void RemoteOpenDoor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem obj = sender as MenuItem;
                Grid objDoor = null;

                if (obj != null)
                {
                    // The menu item's parent is the ContextMenu, and its PlacementTarget is the
                    // door Grid that was right-clicked.
                    objDoor = (((ContextMenu)obj.Parent).PlacementTarget) as Grid;

                    if (objDoor != null)
                    {
                        this.Cursor = Cursors.Wait;

                        string DoorID = ((object[])objDoor.Tag)[0].ToString().Trim();

                        MainWindow.RemoteOpenDoor(DoorID);
                    }
                }
            }
            catch { }

            // The cursor is reset after the try block, so it returns to an arrow even if the
            // command throws.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Same pattern as RemoteOpenDoor_Click, but sends the remote close command for the clicked
        /// door.
        /// </summary>
        protected void RemoteCloseDoor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem obj = sender as MenuItem;
                Grid objDoor = null;

                if (obj != null)
                {
                    objDoor = (((ContextMenu)obj.Parent).PlacementTarget) as Grid;

                    if (objDoor != null)
                    {
                        this.Cursor = Cursors.Wait;

                        string DoorID = ((object[])objDoor.Tag)[0].ToString().Trim();

                        MainWindow.RemoteCloseDoor(DoorID);
                    }
                }
            }
            catch { }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Same pattern as the other door commands, but sends the alarm stop command for the
        /// clicked door.
        /// </summary>
        protected void RemoteStopAlarm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem obj = sender as MenuItem;
                Grid objDoor = null;

                if (obj != null)
                {
                    objDoor = (((ContextMenu)obj.Parent).PlacementTarget) as Grid;

                    if (objDoor != null)
                    {
                        this.Cursor = Cursors.Wait;

                        string DoorID = ((object[])objDoor.Tag)[0].ToString().Trim();

                        MainWindow.RemoteStopAlarm(DoorID);
                    }
                }
            }
            catch { }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Opens the live camera view for the right-clicked door. The door ID comes from the same
        /// Tag slot as the remote commands.
        /// </summary>
        protected void ShowLiveView_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem obj = sender as MenuItem;
                Grid objDoor = null;

                if (obj != null)
                {
                    objDoor = (((ContextMenu)obj.Parent).PlacementTarget) as Grid;

                    if (objDoor != null)
                    {
                        this.Cursor = Cursors.Wait;

                        string DoorID = ((object[])objDoor.Tag)[0].ToString().Trim();

                        ShowLiveView(DoorID);
                    }
                }
            }
            catch { }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Limits the history grid to the right-clicked door: the history door table is left with a
        /// single row, the all-doors flag is cleared, the door name is shown in the filter box, and
        /// the realtime grid is reloaded.
        /// </summary>
        protected void SelectDoor_Click(object sender, RoutedEventArgs e)
        {
            string DoorID = string.Empty;
            string doorName = string.Empty;
            try
            {
                MenuItem obj = sender as MenuItem;
                Grid objDoor = null;

                if (obj != null)
                {
                    objDoor = (((ContextMenu)obj.Parent).PlacementTarget) as Grid;

                    if (objDoor != null)
                    {
                        this.Cursor = Cursors.Wait;

                        DoorID = ((object[])objDoor.Tag)[0].ToString().Trim();
                        doorName = ((object[])objDoor.Tag)[1].ToString().Trim();
                    }
                }

                // If the sender or its placement target was not what is expected, DoorID and
                // doorName stay empty. A row of empty strings is still added, and the grid is
                // reloaded with it.
                dtHistoryDoor.Rows.Clear();
                dtHistoryDoor.Rows.Add(new string[] { DoorID, doorName, "" });
                bAllHistoryDoor = false;
                txtDeviceID_2.Text = doorName;
                LoadGridRealtime();
            }
            catch { }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Picks which context menu a door shows. Doors with type code "2" get only the basic menu
        /// (with or without the camera variant), whatever their status. For other doors, the status
        /// decides the menu: the three closed or locked states get the remote menu, ExitRequestOpen
        /// gets the alarm menu, and any other status gets the basic menu. Example: status
        /// ClosedSecMode with a camera returns cmDoorCameraRemote; the same status without a camera
        /// returns cmDoorRemote.
        /// </summary>
        protected ContextMenu GetContextMenuByDoorStatus(string doorStatus, bool hasCamera, string doorType)
        {
            try
            {
                if (doorType == "2")
                {
                    if (hasCamera) return cmDoorCamera;
                    return cmDoor;
                }
                else
                {
                    #region [ 取得CCTV類型 ]

                    if (hasCamera)
                    {
                        switch (doorStatus)
                        {
                            // The cons values serve as case labels, so they are compile-time
                            // string constants compared by value.
                            case cons.FullReadySecMode:
                                return cmDoorCamera;

                            case cons.ClosedSecMode:
                                return cmDoorCameraRemote;

                            case cons.DoorLock:
                                return cmDoorCameraRemote;

                            case cons.DoorClose:
                                return cmDoorCameraRemote;

                            case cons.AlarmOpen:
                                return cmDoorCamera;

                            case cons.NormalOpen:
                                return cmDoorCamera;

                            case cons.ExitRequestOpen:
                                return cmDoorCameraAlarm;

                            default:
                                return cmDoorCamera;
                        }
                    }

                    #endregion [ 取得CCTV類型 ]

                    #region [ 取得Request To Exit類型 ]

                    // Reached only when there is no camera, because the camera switch above
                    // returns on every path.
                    switch (doorStatus)
                    {
                        case cons.FullReadySecMode:
                            return cmDoor;

                        case cons.ClosedSecMode:
                            return cmDoorRemote;

                        case cons.DoorLock:
                            return cmDoorRemote;

                        case cons.DoorClose:
                            return cmDoorRemote;

                        case cons.AlarmOpen:
                            return cmDoor;

                        case cons.NormalOpen:
                            return cmDoor;

                        case cons.ExitRequestOpen:
                            return cmDoorAlarm;

                        default:
                            return cmDoor;
                    }

                    #endregion [ 取得Request To Exit類型 ]
                }
            }
            catch
            {
                // On any error, the basic menu for the camera case is returned, so the door always
                // gets some menu.
                if (hasCamera) return cmDoorCamera;
                return cmDoor;
            }
        }

        /// <summary>
        /// Resets dtRealTimeMonitor to an empty table with a fixed schema where every column is a
        /// string. ORI_DATETIME keeps the raw event time, and DATETIME holds the text shown to the
        /// user. The double-click handlers read ORI_DATETIME and TERMINALID by these names.
        /// </summary>
        protected void CreateDataTableRealTimeMonitor()
        {
            // Rows are cleared before columns, so the table can be rebuilt even if it already
            // holds data.
            dtRealTimeMonitor.Clear();
            dtRealTimeMonitor.Columns.Clear();
            dtRealTimeMonitor.Columns.Add("ROW_ID", typeof(string));
            dtRealTimeMonitor.Columns.Add("RECORD_MESSAGE", typeof(string));
            dtRealTimeMonitor.Columns.Add("RECORD_DOOR", typeof(string));
            dtRealTimeMonitor.Columns.Add("ORI_DATETIME", typeof(string));
            dtRealTimeMonitor.Columns.Add("DATETIME", typeof(string));
            dtRealTimeMonitor.Columns.Add("EMPLOYEENO", typeof(string));
            dtRealTimeMonitor.Columns.Add("USER_CNAME", typeof(string));
            dtRealTimeMonitor.Columns.Add("INOUT", typeof(string));
            dtRealTimeMonitor.Columns.Add("TERMINALID", typeof(string));
            dtRealTimeMonitor.Columns.Add("CARDNO", typeof(string));
            dtRealTimeMonitor.Columns.Add("EVENT_TYPE", typeof(string));
            dtRealTimeMonitor.Columns.Add("GUID_ID", typeof(string));
        }

        /// <summary>
        /// Re-renders display dates after the date format setting changes. Each DATETIME is rebuilt
        /// from its ORI_DATETIME, and each last-verified user's DisplayDate from its Ori_DateTime,
        /// so repeated refreshes never format an already formatted string.
        /// </summary>
        public void RefreshGridDateTimeFormat()
        {
            try
            {
                // The two locks are taken one after the other, never nested, so this method holds
                // only one of them at a time. An exception in the first block skips the second
                // block.
                lock (Lock_RealTimeMonitor)
                {
                    foreach (DataRow dr in dtRealTimeMonitor.Rows)
                    {
                        dr["DATETIME"] = clsCommon.ToDateTimeFormatByCalendarType(dr["ORI_DATETIME"].ToString(), SystemSettings.DateTimeFormat);
                    }
                }

                lock (Lock_LastVerifiedUserInfo)
                {
                    foreach (objLastVeriedUserInfo objLastVeriedUserInfo in Monitoring_LastVerifiedUserInfo)
                    {
                        objLastVeriedUserInfo.DisplayDate = clsCommon.ToDateTimeFormatByCalendarType(objLastVeriedUserInfo.Ori_DateTime, SystemSettings.DateTimeFormat);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the door's status once and passes that same value both to this panel's buttons and
        /// to the main window's bar items, so the two always agree.
        /// </summary>
        public void UpdateDoorEventButtonAndBarItem(string idDoor, bool hasCamera, string doorType)
        {
            string Status = clsFuncs.GetDoorStatusByDoorID(idDoor);
            UpdateDoorEventButton(Status, hasCamera, doorType);
            MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings(Status, hasCamera, doorType);
        }

        /// <summary>
        /// Enables or disables the toolbar buttons for the selected door. Each enabled state also
        /// requires the matching user privilege. For doors with type code "2", all three door
        /// commands are disabled.
        /// </summary>
        protected void UpdateDoorEventButton(string CurrentStatus, bool hasCamera, string doorType)
        {
            try
            {
                if (hasCamera)
                {
                    // Live view needs both a camera and the ShowLiveView privilege.
                    btnShowLiveView.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.ShowLiveView;
                }
                else
                {
                    btnShowLiveView.IsEnabled = false;
                }

                if (doorType == "2")
                {
                    btnCloseDoor.IsEnabled = false;
                    btnOpenDoor.IsEnabled = false;
                    btnReleaseAlarm.IsEnabled = false;
                }
                else
                {
                    // Remote open and close are offered only in the three closed or locked states,
                    // and alarm release only for ExitRequestOpen; every other listed status
                    // disables all three.
                    switch (CurrentStatus)
                    {
                        case cons.FullReadySecMode:
                            btnCloseDoor.IsEnabled = false;
                            btnOpenDoor.IsEnabled = false;
                            btnReleaseAlarm.IsEnabled = false;
                            break;

                        case cons.ClosedSecMode:
                            btnCloseDoor.IsEnabled = UserPrivilege.Monitoring.RemoteCloseDoor;
                            btnOpenDoor.IsEnabled = UserPrivilege.Monitoring.RemoteOpenDoor;
                            btnReleaseAlarm.IsEnabled = false;
                            break;

                        case cons.DoorLock:
                            btnCloseDoor.IsEnabled = UserPrivilege.Monitoring.RemoteCloseDoor;
                            btnOpenDoor.IsEnabled = UserPrivilege.Monitoring.RemoteOpenDoor;
                            btnReleaseAlarm.IsEnabled = false;
                            break;

                        case cons.DoorClose:
                            btnCloseDoor.IsEnabled = UserPrivilege.Monitoring.RemoteCloseDoor;
                            btnOpenDoor.IsEnabled = UserPrivilege.Monitoring.RemoteOpenDoor;
                            btnReleaseAlarm.IsEnabled = false;
                            break;

                        case cons.AlarmOpen:
                            btnCloseDoor.IsEnabled = false;
                            btnOpenDoor.IsEnabled = false;
                            btnReleaseAlarm.IsEnabled = false;
                            break;

                        case cons.NormalOpen:
                            btnCloseDoor.IsEnabled = false;
                            btnOpenDoor.IsEnabled = false;
                            btnReleaseAlarm.IsEnabled = false;
                            break;

                        case cons.ExitRequestOpen:
                            btnCloseDoor.IsEnabled = false;
                            btnOpenDoor.IsEnabled = false;
                            btnReleaseAlarm.IsEnabled = UserPrivilege.Monitoring.DoorAlarmReset;
                            break;

                        // An unknown status changes nothing, so the buttons keep whatever state
                        // the previous door left them in.
                        default:
                            break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Allows vertical scrolling of the details area when status is true, and turns scrolling
        /// off otherwise.
        /// </summary>
        protected void ShowPanelDetailsScrollViewer(bool status)
        {
            if (status)
            {
                scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
            else
            {
                scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
        }

        /// <summary>
        /// Double-clicking an event row in the list grid starts camera playback for that row's door
        /// at its raw event time.
        /// </summary>
        private void grdListMonitor_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            #region ------檢查是否資料庫正在更換，如果是，就跳出------

            // Returns at once while the main window reports a server configuration change.
            if (MainWindow.IsServerConfigurationChange()) { return; }

            #endregion ------檢查是否資料庫正在更換，如果是，就跳出------

            try
            {
                // Users without the playback privilege get no response and no message.
                if (!UserPrivilege.Monitoring.PlaybackCCTV) return;

                int rowHandle = this.grdListMonitor.View.GetRowHandleByMouseEventArgs(e);
                // Clicks outside any row give an invalid handle, and group header rows carry no
                // event data, so both are skipped.
                if (rowHandle != GridControl.InvalidRowHandle)
                {
                    if (!this.grdListMonitor.IsGroupRowHandle(rowHandle))
                    {
                        string idDoor = ((this.grdListMonitor.GetCellValue(rowHandle, "TERMINALID")).ToString());
                        // The raw ORI_DATETIME is passed rather than the formatted DATETIME, so
                        // playback does not depend on the display format.
                        string eventTime = ((this.grdListMonitor.GetCellValue(rowHandle, "ORI_DATETIME")).ToString());

                        CameraPlayback(eventTime, idDoor);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("grdListMonitor_MouseDoubleClick", "pnlViewer", "1", ex.Message);
            }
        }

        /// <summary>
        /// Does the same as grdListMonitor_MouseDoubleClick, but for the grdMonitor grid: checks
        /// the configuration state and privilege, then plays back the clicked row's door at its raw
        /// event time.
        /// </summary>
        private void grdMonitor_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            #region ------檢查是否資料庫正在更換，如果是，就跳出------

            if (MainWindow.IsServerConfigurationChange()) { return; }

            #endregion ------檢查是否資料庫正在更換，如果是，就跳出------

            try
            {
                if (!UserPrivilege.Monitoring.PlaybackCCTV) return;

                int rowHandle = this.grdMonitor.View.GetRowHandleByMouseEventArgs(e);
                if (rowHandle != GridControl.InvalidRowHandle)
                {
                    if (!this.grdMonitor.IsGroupRowHandle(rowHandle))
                    {
                        string idDoor = ((this.grdMonitor.GetCellValue(rowHandle, "TERMINALID")).ToString());
                        string eventTime = ((this.grdMonitor.GetCellValue(rowHandle, "ORI_DATETIME")).ToString());

                        CameraPlayback(eventTime, idDoor);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("grdListMonitor_MouseDoubleClick", "pnlViewer", "1", ex.Message);
            }
        }
    }
}

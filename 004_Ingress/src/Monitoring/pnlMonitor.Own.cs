using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.Monitoring
{
    /// <summary>
    /// The members of pnlMonitor that its pieces and its markup call and that no piece holds: the
    /// door buttons, the door tiles and their menus, the door list of the first tab.
    /// </summary>
    public partial class pnlMonitor
    {
        /// <summary>The work of one health-event batch: the panel and the events to insert.</summary>
        private sealed partial class HealthRowsClosure
        {
            internal pnlMonitor owner;
            internal List<AppLib.model.EventLog> list;
        }

        private const int DoorTilesPerRow = 8;

        private void btnOpenDoor_Click(object sender, RoutedEventArgs e)
        {
            string idDoor = GetSelectedDoorID();
            if (idDoor != "") MainWindow.RemoteOpenDoor(idDoor);
        }

        private void btnCloseDoor_Click(object sender, RoutedEventArgs e)
        {
            string idDoor = GetSelectedDoorID();
            if (idDoor != "") MainWindow.RemoteCloseDoor(idDoor);
        }

        private void btnReleaseAlarm_Click(object sender, RoutedEventArgs e)
        {
            string idDoor = GetSelectedDoorID();
            if (idDoor != "") MainWindow.RemoteStopAlarm(idDoor);
        }

        private void btnShowLiveView_Click(object sender, RoutedEventArgs e)
        {
            string idDoor = GetSelectedDoorID();
            if (idDoor != "") ShowLiveView(idDoor);
        }

        /// <summary>
        /// No door is selected when the screen opens, so the door buttons wait for a selection.
        /// </summary>
        protected void LoadDefault()
        {
            SetDoorSelected(null);
            gCurrentSelectedDoor = null;
            btnOpenDoor.IsEnabled = false;
            btnCloseDoor.IsEnabled = false;
            btnReleaseAlarm.IsEnabled = false;
            btnShowLiveView.IsEnabled = false;
        }

        /// <summary>
        /// Builds the door menus that GetContextMenuByDoorStatus hands out: for doors without and
        /// with a camera, one each for a door that is open or normal, closed or locked, and open
        /// by an exit request. Each state enables the actions the door buttons allow in it.
        /// </summary>
        protected void PopulateContextMenu()
        {
            FillDoorMenu(cmDoor, false, false, false, false);
            FillDoorMenu(cmDoorRemote, false, UserPrivilege.Monitoring.RemoteOpenDoor, UserPrivilege.Monitoring.RemoteCloseDoor, false);
            FillDoorMenu(cmDoorAlarm, false, false, false, UserPrivilege.Monitoring.DoorAlarmReset);
            FillDoorMenu(cmDoorCamera, true, false, false, false);
            FillDoorMenu(cmDoorCameraRemote, true, UserPrivilege.Monitoring.RemoteOpenDoor, UserPrivilege.Monitoring.RemoteCloseDoor, false);
            FillDoorMenu(cmDoorCameraAlarm, true, false, false, UserPrivilege.Monitoring.DoorAlarmReset);
        }

        private void FillDoorMenu(ContextMenu menu, bool hasCamera, bool open, bool close, bool stopAlarm)
        {
            menu.Items.Clear();
            menu.Items.Add(DoorMenuItem(clsFuncs.PopulateMultilangual("&&Select Door;"), SelectDoor_Click, true));
            menu.Items.Add(DoorMenuItem(clsFuncs.PopulateMultilangual("&&Open Door;"), RemoteOpenDoor_Click, open));
            menu.Items.Add(DoorMenuItem(clsFuncs.PopulateMultilangual("&&Close Door;"), RemoteCloseDoor_Click, close));
            menu.Items.Add(DoorMenuItem(clsFuncs.PopulateMultilangual("&&Stop Alarm;"), RemoteStopAlarm_Click, stopAlarm));
            if (hasCamera)
                menu.Items.Add(DoorMenuItem(clsFuncs.PopulateMultilangual("&&Live View;"), ShowLiveView_Click, UserPrivilege.Monitoring.ShowLiveView));
        }

        private static MenuItem DoorMenuItem(string header, RoutedEventHandler click, bool isEnabled)
        {
            MenuItem item = new MenuItem();
            item.Header = header;
            item.Click += click;
            item.IsEnabled = isEnabled;
            return item;
        }

        /// <summary>
        /// Lays the doors out as tiles on pnlDoor, once: each tile's Tag holds the door ID, name,
        /// whether it has a camera and its door type, as the tile handlers read them.
        /// </summary>
        protected void LoadDoorZoneListStyle()
        {
            pnlDoor.Children.Clear();
            using (DataTable doors = clsFuncs.GetAllDoor(false))
            {
                int i = 0;
                foreach (DataRow row in doors.Rows)
                {
                    Grid door = new Grid();
                    door.Width = 80;
                    door.Height = 90;
                    door.Background = Brushes.Transparent;
                    door.RenderTransformOrigin = new Point(0.5, 0.5);
                    door.RenderTransform = new ScaleTransform();
                    door.Tag = new object[] { row["id"].ToString(), row["name"].ToString(), row["hascamera"].ToString(), row["doortype"].ToString() };
                    door.Children.Add(new Image { Width = 64, Height = 64, VerticalAlignment = VerticalAlignment.Top });
                    door.Children.Add(new TextBlock { Text = row["name"].ToString(), VerticalAlignment = VerticalAlignment.Bottom, HorizontalAlignment = HorizontalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis });
                    door.MouseLeftButtonDown += grd_MouseLeftButtonDown;
                    door.MouseRightButtonDown += grd_MouseRightButtonDown;
                    door.MouseEnter += grd_MouseEnter;
                    door.MouseLeave += grd_MouseLeave;
                    Canvas.SetLeft(door, (i % DoorTilesPerRow) * 90);
                    Canvas.SetTop(door, (i / DoorTilesPerRow) * 100);
                    pnlDoor.Children.Add(door);
                    i++;
                }
                pnlDoor.Width = DoorTilesPerRow * 90;
                pnlDoor.Height = ((i + DoorTilesPerRow - 1) / DoorTilesPerRow) * 100;
            }
        }

        /// <summary>
        /// Shows the doors that pass the status filter (sStatusFilter) and the door filter
        /// (sDoorFilter): their tiles stay visible and the list lists them; then the tile images
        /// follow each door's state.
        /// </summary>
        protected void LoadGridDoorZone()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(LoadGridDoorZone));
                return;
            }

            try
            {
                using (DataTable doors = clsFuncs.GetAllDoor(false))
                {
                    string statusFilter = string.IsNullOrEmpty(sStatusFilter) || checkAll.IsChecked == true ? " (1=1) " : sStatusFilter;
                    string doorFilter = string.IsNullOrEmpty(sDoorFilter) ? " (1=1) " : sDoorFilter;
                    DataRow[] rows = doors.Select("(" + statusFilter + ") AND (" + doorFilter + ")");
                    HashSet<string> shown = new HashSet<string>(rows.Select(r => r["id"].ToString()));

                    foreach (UIElement item in pnlDoor.Children)
                    {
                        Grid door = item as Grid;
                        if (door != null)
                            door.Visibility = shown.Contains(((object[])door.Tag)[0].ToString()) ? Visibility.Visible : Visibility.Collapsed;
                    }
                    grdListMonitor.ItemsSource = rows.Length > 0 ? rows.CopyToDataTable().DefaultView : null;
                }
                RefreshDoor_Image();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlMonitor", "LoadGridDoorZone", "Exception", ex.Message);
            }
        }

        /// <summary>The image of a door tile (its first Image child), or null.</summary>
        protected Image FindImage(Grid door)
        {
            return door.Children.OfType<Image>().FirstOrDefault();
        }

        /// <summary>The tile's tool tip: the door's name and its current state.</summary>
        protected void BuildDoorToolTip(Grid door, string idDoor, string doorName, string doorStatus)
        {
            door.ToolTip = doorName + Environment.NewLine + clsFuncs.PopulateMultilangual(doorStatus);
        }

        /// <summary>
        /// Copies a file of the application server's FTP folder (e.g. a user's photo in /UserImg/)
        /// to the temporary folder and returns the local path.
        /// </summary>
        protected string GetFileFromFtp(string folder, string fileName)
        {
            string localPath = Path.Combine(Path.GetTempPath(), Path.GetFileName(fileName));
            using (WebClient client = new WebClient())
            {
                client.DownloadFile("ftp://" + SystemSettings.LogonServerAddress + folder + fileName, localPath);
            }
            return localPath;
        }

        /// <summary>
        /// The notice colours of one live event: the background set for its event type in the
        /// system's event colours (MainWindow.BackgroundColor, as the grids use them), else white.
        /// </summary>
        protected void RealTime_GetSingleDoorEventColor(string flag, string eventType, string verifyCode, out Brush background, out Brush foreground)
        {
            SolidColorBrush scb;
            if (MainWindow.BackgroundColor != null && MainWindow.BackgroundColor.TryGetValue(eventType, out scb))
                background = scb;
            else
                background = Brushes.White;
            foreground = Brushes.Black;
        }
    }
}

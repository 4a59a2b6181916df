/*
 * Shows one visual map in a popup: a background image read from the database as base64, with door
 * icons placed on the pnlVisualMap canvas. Each door is a Grid holding an image, a label and a
 * border, and its Tag object array carries the door id and flags that every lookup and refresh
 * reads back. An alarmed door gets its own background STA thread, named by the door id and kept in
 * threadAlarmDoor. That thread loops forever, swapping two red images through the dispatcher until
 * a stop path or DisposeObject aborts it. Refresh methods query the door status again and swap the
 * icon and context menu, and real-time event logs reach the event grid only for doors drawn on
 * this canvas. Most methods that touch controls call themselves again through Dispatcher.Invoke
 * with a private delegate, so worker threads may call them.
 */
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using Ingress.Monitoring;
using Ingress.reports.popup;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for PopupVisualMap.xaml
    /// </summary>
    public partial class PopupVisualMap : DXWindow
    {
        /// <summary>
        /// Blink threads owned by this window, at most one per door id, because
        /// CreateThreadAlarmDoor checks CheckPopupThreadExist by thread Name before adding. The
        /// stop paths match entries by Name, abort them and remove them; DisposeObject aborts them
        /// but leaves the list as it is.
        /// </summary>
        private List<Thread> threadAlarmDoor = new List<System.Threading.Thread>();

        /// <summary>
        /// Six menus shared by all doors: each door Grid holds a reference to one of them, chosen
        /// by GetContextMenuByDoorStatus, so a change to a menu item shows on every door using that
        /// menu. Items are always added in the order open, close, stop alarm, live view.
        /// </summary>
        private System.Windows.Controls.ContextMenu ctmDoor = new System.Windows.Controls.ContextMenu();
        private System.Windows.Controls.ContextMenu ctmDoorCamera = new System.Windows.Controls.ContextMenu();
        private System.Windows.Controls.ContextMenu ctmDoorCameraAlarm = new System.Windows.Controls.ContextMenu();
        private System.Windows.Controls.ContextMenu ctmDoorAlarm = new System.Windows.Controls.ContextMenu();
        private System.Windows.Controls.ContextMenu ctmQR = new System.Windows.Controls.ContextMenu();
        private System.Windows.Controls.ContextMenu ctmQRAlarm = new System.Windows.Controls.ContextMenu();

        /// <summary>
        /// The highlighted door, set only through SetDoorSelected. GetSelectedDoorID, ShowLiveView
        /// and the refresh methods read it to decide which door a command or the main window's door
        /// bar items refer to. It stays null until the first click on a door.
        /// </summary>
        public System.Windows.Controls.Grid gCurrentSelectedDoor = null;

        /// <summary>
        /// Key used to find and remove this window in MainWindow.gTempListOfVisualMapForm. It is also
        /// compared with MainWindow.CurrentGicComboPanelID.
        /// </summary>
        private string idVisualMap = "";

        /// <summary>
        /// Localized tooltip captions filled by PopulateMultilangual. BuildDoorToolTip copies them
        /// into labels when each door is built, so they must be set before LoadVisualMapDetails
        /// runs.
        /// </summary>
        private string strName = "";
        private string strIPAddress = "";
        private string strLocation = "";
        private string strStatus = "";

        /// <summary>
        /// Scale factors applied to stored door positions, door sizes and the map size in LoadDoor
        /// and DownloadImageFromServer. Both are 1 here, so a stored location_x of 120 puts the
        /// door at 120 pixels.
        /// </summary>
        private double radioX = 1;
        private double radioY = 1;

        /// <summary>
        /// isAllChecked records whether the door dialog chose all doors, and makes GetSelectDoor
        /// return "ID='-1'". isAll follows checkAll and is passed as the first GridFilter argument.
        /// </summary>
        private bool isAllChecked = true;
        Boolean isAll = true;

        /// <summary>
        /// dtFilteredDoor gets its columns in PopulateContextMenu and is replaced by the dialog's
        /// DoorInfo, then handed back to the next dialog. idFilteredDoor caches the state filter
        /// from GetCheckFilter and idFilteredDevice caches the door filter from GetSelectDoor, so
        /// each handler can apply both again after changing only one.
        /// </summary>
        private DataTable dtDoor = new DataTable();
        private DataTable dtFilteredDoor = new DataTable();
        private string idFilteredDoor = "";
        private string idFilteredDevice = "";

        /// <summary>
        /// Delegate types for Dispatcher.Invoke. Each lets a UI method re-enter itself on the UI
        /// thread with the same arguments, and the return-value ones carry the result back to the
        /// calling thread.
        /// </summary>
        private delegate void DoorSetAlarmHandler(Grid grd, bool border);
        private delegate bool IsDoorUnderMonitoringHandler(string idDoor);
        private delegate void SendWindowToFrontHandler();
        private delegate void SetDoorSelectedHandler(Grid door);
        private delegate Grid GetDoorByIdHandler(string idDoor);
        private delegate void ShowControlEnableStateHandler(bool status);
        private delegate void RefreshSingleDoorImageHandler(string idDoor);
        private delegate void RefreshDoorImageHandler();
        private delegate void LoadDoorHandler(string iddoor, string doorName, int height, int width, int location_x, int location_y, string doorType);
        private delegate void ServerTurnOffAlarmHandler(string idDoor);

        /// <summary>
        /// Builds the popup for one visual map. If iddoor is non-empty, only that door starts
        /// blinking. Otherwise every door of this map that has a thread in MainWindow.lstThreadAlarm
        /// starts blinking. Any exception during construction is swallowed, so the window can open
        /// partly filled.
        /// </summary>
        public PopupVisualMap(string idVisualMap, string iddoor)
        {
            // Any exception here ends the setup early without a message, so later steps, such as
            // starting alarm threads, may not run.
            try
            {
                InitializeComponent();
                this.idVisualMap = idVisualMap;
                Title = clsFuncs.GetVisualMapNameByID(idVisualMap);

                TreeViewHelpers.ControlInvoker.SetOwner(this);

                checkAlarm.IsEnabled = true;
                checkNormal.IsEnabled = true;
                checkFail.IsEnabled = true;

                // Captions and context menus are prepared before the doors are loaded, because
                // LoadDoor copies the tooltip captions and assigns these menus to each door as it
                // builds it.
                PopulateMultilangual();
                PopulateContextMenu();
                
                // Doors must be on the canvas before any alarm thread starts: AlarmControl and
                // IsDoorUnderMonitoringByDoorID find doors only among pnlVisualMap's children.
                LoadVisualMapDetails();

                //if have alarm then only load relate alarm door
                if (iddoor != "")
                    CreateThreadDoor(iddoor);
                else
                    CheckVisualMapAlarmStatus();

                if (UserPrivilege.Monitoring.DoorAlarmReset == true)
                    btnStopAlarm.IsEnabled = false;

                // Raised last, so the window comes forward already filled.
                SendWindowToFront();
            }
            catch
            {
            }
        }

        #region (load door detail on visual map)

        /// <summary>
        /// Builds the four-item menus. Each menu differs only in the third CreateMenuItem argument,
        /// which is either false or the matching UserPrivilege.Monitoring flag. Items.Clear lets a
        /// second call rebuild the menus without duplicate entries.
        /// </summary>
        protected void PopulateContextMenu()
        {
            //right click menu list

            string strOpenDoor = clsFuncs.PopulateMultilangual("CMS_OpenDoor");
            string strCloseDoor = clsFuncs.PopulateMultilangual("CMS_CloseDoor");
            string strStopAlarm = clsFuncs.PopulateMultilangual("CMS_StopAlarm");
            string strShowLive = clsFuncs.PopulateMultilangual("CMS_ShowLiveView");

            /* Door Menu List   */
            ctmDoor.Items.Clear();
            ctmDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strOpenDoor, this.RemoteOpenDoor_Click, false));
            ctmDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strCloseDoor, this.RemoteCloseDoor_Click, false));
            ctmDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strStopAlarm, this.RemoteStopAlarm_Click, false));
            ctmDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strShowLive, this.ShowLiveView_Click, UserPrivilege.Monitoring.ShowLiveView));

            /* Door with Camera Icon Menu List   */
            ctmDoorCamera.Items.Clear();
            ctmDoorCamera.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strOpenDoor, this.RemoteOpenDoor_Click, UserPrivilege.Monitoring.RemoteOpenDoor));
            ctmDoorCamera.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strCloseDoor, this.RemoteCloseDoor_Click, UserPrivilege.Monitoring.RemoteCloseDoor));
            ctmDoorCamera.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strStopAlarm, this.RemoteStopAlarm_Click, false));
            ctmDoorCamera.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strShowLive, this.ShowLiveView_Click, UserPrivilege.Monitoring.ShowLiveView));

            /* Door with Camera Icon (Alarm State) Menu List   */
            ctmDoorCameraAlarm.Items.Clear();
            ctmDoorCameraAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strOpenDoor, this.RemoteOpenDoor_Click, false));
            ctmDoorCameraAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strCloseDoor, this.RemoteCloseDoor_Click, false));
            ctmDoorCameraAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strStopAlarm, this.RemoteStopAlarm_Click, UserPrivilege.Monitoring.DoorAlarmReset));
            ctmDoorCameraAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strShowLive, this.ShowLiveView_Click, UserPrivilege.Monitoring.ShowLiveView));

            /* Door Alarm Menu List   */
            ctmDoorAlarm.Items.Clear();
            ctmDoorAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strOpenDoor, this.RemoteOpenDoor_Click, false));
            ctmDoorAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strCloseDoor, this.RemoteCloseDoor_Click, false));
            ctmDoorAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strStopAlarm, this.RemoteStopAlarm_Click, false));
            ctmDoorAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strShowLive, this.ShowLiveView_Click, false));

            /* QR Menu List */
            ctmQR.Items.Clear();
            ctmQR.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strOpenDoor, this.RemoteOpenDoor_Click, UserPrivilege.Monitoring.RemoteOpenDoor));
            ctmQR.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strCloseDoor, this.RemoteCloseDoor_Click, UserPrivilege.Monitoring.RemoteCloseDoor));
            ctmQR.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strStopAlarm, this.RemoteStopAlarm_Click, false));
            ctmQR.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strShowLive, this.ShowLiveView_Click, false));

            /* QR With Alarm Menu List */
            ctmQRAlarm.Items.Clear();
            ctmQRAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strOpenDoor, this.RemoteOpenDoor_Click, false));
            ctmQRAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strCloseDoor, this.RemoteCloseDoor_Click, false));
            ctmQRAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strStopAlarm, this.RemoteStopAlarm_Click, UserPrivilege.Monitoring.DoorAlarmReset));
            ctmQRAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(strShowLive, this.ShowLiveView_Click, false));

            /* Filter ComboBox Door */
            dtFilteredDoor.Columns.Clear();
            dtFilteredDoor.Columns.Add("ID");
            dtFilteredDoor.Columns.Add("Code");
            dtFilteredDoor.Columns.Add("DoorName");
        }

        /// <summary>
        /// Starts the blink thread for one door, unless this window already has one for that id,
        /// then raises the window.
        /// </summary>
        public void CreateThreadDoor(string idDoor)
        {
            // thread for alarm door state
            CreateThreadAlarmDoor(idDoor);

            SendWindowToFront();
        }

        /// <summary>
        /// Global alarm threads are named by door id. Only those whose door is drawn on this canvas
        /// get a local blink thread. The list stays locked while it is read, and
        /// IsDoorUnderMonitoringByDoorID runs inside the lock; from the constructor it runs
        /// directly, since that is already on the UI thread.
        /// </summary>
        protected void CheckVisualMapAlarmStatus()
        {
            lock (MainWindow.lstThreadAlarm)
            {
                foreach (Thread th in MainWindow.lstThreadAlarm)
                {
                    string id = th.Name;

                    if (IsDoorUnderMonitoringByDoorID(id))
                    {
                        CreateThreadAlarmDoor(id);
                    }
                }
            }
        }

        /// <summary>
        /// A duplicate id does nothing. The thread is named with the door id so the stop paths can
        /// match it, runs in an STA apartment, and is a background thread so it does not keep the
        /// process alive at exit. It is listed before Start, so a second call for the same id sees
        /// it at once.
        /// </summary>
        protected void CreateThreadAlarmDoor(string idDoor)
        {
            if (!CheckPopupThreadExist(idDoor))
            {
                Thread th = new Thread(AlarmControl);
                th.SetApartmentState(ApartmentState.STA);
                th.IsBackground = true;
                th.Name = idDoor;
                threadAlarmDoor.Add(th);
                th.Start(idDoor);
            }
        }

        /// <summary>
        /// Threads are aborted before this window leaves MainWindow.gTempListOfVisualMapForm. The break
        /// is required because removing from a List inside foreach invalidates the enumerator.
        /// </summary>
        private void PopupVisualMap_Closing(object sender, CancelEventArgs e)
        {
            // Aborting the threads in DisposeObject stops the blink loops, which would otherwise
            // keep invoking onto this window's dispatcher after it closes.
            try
            {
                DisposeObject();

                // Matches by map id and removes only the first window found.
                foreach (PopupVisualMap visualMap in MainWindow.gTempListOfVisualMapForm)
                {
                    if (visualMap.IdVisualMap == idVisualMap)
                    {
                        MainWindow.gTempListOfVisualMapForm.Remove(visualMap);
                        break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets every localized caption and grid header. txtDeviceID gets a localized default text,
        /// which GetSelectDoor does not read while isAllChecked is true.
        /// </summary>
        protected void PopulateMultilangual()
        {
            btnStopAlarm.Content = clsFuncs.PopulateMultilangual("VisualMap_btnStopAlarm");
            strName = clsFuncs.PopulateMultilangual("VisualMap_strName");
            strIPAddress = clsFuncs.PopulateMultilangual("VisualMap_strIPAddress");
            strLocation = clsFuncs.PopulateMultilangual("VisualMap_strLocation");
            strStatus = clsFuncs.PopulateMultilangual("VisualMap_strStatus");

            this.grdControl.MonitorDate.Header = clsFuncs.PopulateMultilangual("VisualMap_grdControl_MonitorDate");
            this.grdControl.MonitorDeviceID.Header = clsFuncs.PopulateMultilangual("VisualMap_grdControl_MonitorDeviceID");
            this.grdControl.MonitorDoor.Header = clsFuncs.PopulateMultilangual("VisualMap_grdControl_MonitorDoor");
            this.grdControl.MonitorInOut.Header = clsFuncs.PopulateMultilangual("VisualMap_grdControl_MonitorInOut");
            this.grdControl.MonitorEvent.Header = clsFuncs.PopulateMultilangual("VisualMap_grdControl_MonitorEvent");
            this.grdControl.MonitorUserID.Header = clsFuncs.PopulateMultilangual("VisualMap_grdControl_MonitorUserID");
            this.grdControl.MonitorUser.Header = clsFuncs.PopulateMultilangual("VisualMap_grdControl_MonitorUser");
            this.grdControl.MonitorCardNum.Header = clsFuncs.PopulateMultilangual("VisualMap_grdControl_MonitorCardNum");

            checkAlarm.Content = clsFuncs.PopulateMultilangual("Door_Alarm");
            checkAll.Content = clsFuncs.PopulateMultilangual("DoorDashBoard_chken");
            checkNormal.Content = clsFuncs.PopulateMultilangual("Workforce_Contract_Status_Normal");
            checkFail.Content = clsFuncs.PopulateMultilangual("Door_Error");
            btnSelDoor.Content = clsFuncs.PopulateMultilangual("Workforce_TransactionExceptions_btndoorSelect");
            lblDeviceID.Content = clsFuncs.PopulateMultilangual("Workforce_TransactionExceptions_dgcDeviceID");
            txtDeviceID.Text = clsFuncs.PopulateMultilangual("DoorDashBoard_s0");
        }

        /// <summary>
        /// DownloadImageFromServer catches its own errors and returns false, and that result is
        /// ignored here. A map without a row or with bad image data still gets its doors, on an
        /// unsized panel with no background.
        /// </summary>
        protected void LoadVisualMapDetails()
        {
            try
            {
                DownloadImageFromServer(idVisualMap);

                LoadVisualMapDoor();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("VisualMap", Environment.StackTrace, "LoadVisualMapDetails()", ex.Message);
            }
        }
        #endregion

        #region (load door)

        /// <summary>
        /// One database row per door. Numeric columns come back as text and pass through
        /// clsCommon.ToInt before LoadDoor scales them.
        /// </summary>
        protected void LoadVisualMapDoor()
        {
            using (DataTable dt = clsFuncs.GetAllDoorDetailsUnderVisualMap(idVisualMap))
            {
                foreach (DataRow rr in dt.Rows)
                {
                    // door
                    LoadDoor(rr["iddoor"].ToString(), rr["doorname"].ToString(), clsCommon.ToInt(rr["height"].ToString()), clsCommon.ToInt(rr["width"].ToString()), clsCommon.ToInt(rr["location_x"].ToString()), clsCommon.ToInt(rr["location_y"].ToString()), rr["door_type"].ToString());
                }
            }
        }

        /// <summary>
        /// Builds one door Grid and adds it to the canvas. When called from another thread, it runs
        /// again on the UI thread through Dispatcher.Invoke and blocks until done. Errors for one
        /// door are logged and that door is skipped, so the other doors still load.
        /// </summary>
        protected void LoadDoor(string iddoor, string doorName, int height, int width, int location_x, int location_y, string doorType)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new LoadDoorHandler(LoadDoor), iddoor, doorName, height, width, location_x, location_y, doorType);
            }
            else
            {
                try
                {
                    //define location
                    int locationX = (int)(location_x * radioX);
                    int locationY = (int)(location_y * radioY);
                    int dWidth = (int)(width * radioX);
                    int dHeight = (int)(height * radioY);
                    // Two database lookups per door: camera presence picks the icon folder and
                    // menu set, and the status string picks the icon and menu.
                    bool hasCamera = clsFuncs.IsDoorHasCCTV(iddoor);
                    string doorStatus = clsFuncs.GetDoorStatusByDoorID(iddoor);

                    // create door icon
                    System.Windows.Controls.Image imgDoor = new System.Windows.Controls.Image();
                    // Children are added as image, label, border, so the transparent border is
                    // drawn on top and receives the mouse over the whole icon.
                    imgDoor.Name = "image";
                    imgDoor.Source = GetDoorImageByDoorStatus(doorStatus, hasCamera);
                    imgDoor.Stretch = System.Windows.Media.Stretch.Fill;

                    // define door label
                    System.Windows.Controls.TextBlock doorLabel = new System.Windows.Controls.TextBlock();
                    doorLabel.Name = "label";
                    doorLabel.Text = doorName;
                    doorLabel.TextAlignment = TextAlignment.Center;
                    doorLabel.VerticalAlignment = VerticalAlignment.Center;

                    // define image border
                    System.Windows.Shapes.Rectangle imgDoorBorder = new System.Windows.Shapes.Rectangle();
                    imgDoorBorder.Name = "border";
                    imgDoorBorder.Stretch = System.Windows.Media.Stretch.Fill;
                    imgDoorBorder.Fill = System.Windows.Media.Brushes.Transparent;
                    // create new grid
                    System.Windows.Controls.Grid grd = new System.Windows.Controls.Grid();
                    // The Tag object array is read back by index elsewhere: index 0 as the door
                    // id, index 2 compared with "camera" in DoorSetAlarm and converted with
                    // ToBoolean in the refresh methods, and index 3 passed on as the door type.
                    grd.Tag = clsFuncs.GetDoorIconTag(iddoor, doorName, hasCamera, doorType);
                    grd.Width = dWidth;
                    grd.Height = dHeight;
                    // The 30-pixel minimums keep a small door clickable. A stored size of 20 × 20
                    // still renders as 30 × 30.
                    grd.MinHeight = 30;
                    grd.MinWidth = 30;
                    grd.Children.Add(imgDoor);
                    grd.Children.Add(doorLabel);
                    grd.Children.Add(imgDoorBorder);

                    //set context menu
                    grd.ContextMenu = GetContextMenuByDoorStatus(doorStatus, hasCamera, doorType);
                    // Left click selects the door and a double click opens live view. Right click
                    // selects it before its menu opens, so menu commands act on the door under the
                    // mouse.
                    grd.MouseLeftButtonDown += new MouseButtonEventHandler(grd_MouseLeftButtonDown);
                    grd.MouseEnter += new MouseEventHandler(grd_MouseEnter);
                    grd.MouseLeave += new MouseEventHandler(grd_MouseLeave);
                    grd.MouseRightButtonDown += new MouseButtonEventHandler(grd_MouseRightButtonDown);

                    // create tooltip
                    BuildDoorToolTip(grd, iddoor, doorName, doorStatus);

                    // Every child added to pnlVisualMap is such a Grid with an object[] Tag.
                    // GetDoorByDoorID, IsDoorUnderMonitoringByDoorID and the refresh loops cast
                    // each child that way.
                    System.Windows.Controls.Canvas.SetLeft(grd, locationX);
                    System.Windows.Controls.Canvas.SetTop(grd, locationY);
                    pnlVisualMap.Children.Add(grd);
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog("PopupVisualMap", Environment.StackTrace, "LoadDoor()", ex.Message);
                }
            }
        }
        #endregion

        #region (tool tip)

        /// <summary>
        /// Builds a 300 × 100 tooltip grid with four 25-pixel rows (location, IP address, name,
        /// status) and three columns: caption, a 5-pixel ":" column, and value. It is built once at
        /// load. The refresh methods swap icons and menus but do not rebuild it, so the status text
        /// keeps its load-time value. Any error leaves the door without a tooltip.
        /// </summary>
        protected void BuildDoorToolTip(Grid grd, string idDoor, string doorName, string doorStatus)
        {
            try
            {

                Grid gridToolTip = new Grid();
                gridToolTip.RowDefinitions.Clear();
                gridToolTip.ColumnDefinitions.Clear();
                gridToolTip.RowDefinitions.Add(GetRowDefination());
                gridToolTip.RowDefinitions.Add(GetRowDefination());
                gridToolTip.RowDefinitions.Add(GetRowDefination());
                gridToolTip.RowDefinitions.Add(GetRowDefination());
                gridToolTip.ColumnDefinitions.Add(GetColumnDefination(false));
                gridToolTip.ColumnDefinitions.Add(GetColumnDefination(true));
                gridToolTip.ColumnDefinitions.Add(GetColumnDefination(false));
                gridToolTip.Width = 300;
                gridToolTip.Height = 100;

                string ipAddress = string.Empty;
                string doorIconName = string.Empty;
                // Both values are filled through ref parameters and stay empty strings if the
                // lookup does not set them.
                clsFuncs.GetDoorIconNameIPAddressByDoorID(idDoor, ref doorIconName, ref ipAddress);

                /* write data to each label and bind to grid   */
                BindToolTip(strLocation, doorIconName, 0, gridToolTip);
                BindToolTip(strIPAddress, ipAddress, 1, gridToolTip);
                BindToolTip(strName, doorName, 2, gridToolTip);
                BindToolTip(strStatus, clsFuncs.ConvertDoorStatusToMultilangual(doorStatus), 3, gridToolTip);
                grd.ToolTip = gridToolTip;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds one row's three labels to columns 0, 1 and 2 of the given row.
        /// </summary>
        protected void BindToolTip(string label, string text, int row, Grid gridToolTip)
        {
            gridToolTip.Children.Add(GetToolTipLabel(label, row, 0));
            gridToolTip.Children.Add(GetToolTipLabel(":", row, 1));
            gridToolTip.Children.Add(GetToolTipLabel(text, row, 2));
        }

        /// <summary>
        /// Column 1 holds only ":", so its label is 5 wide to match the 5-pixel column. The caption
        /// and value labels are 150 wide each, which together with the separator matches the
        /// 300-pixel tooltip width.
        /// </summary>
        protected Label GetToolTipLabel(string text, int row, int col)
        {
            Label lblToolTip = new Label();
            lblToolTip.SetValue(Grid.RowProperty, row);
            lblToolTip.SetValue(Grid.ColumnProperty, col);
            lblToolTip.Content = text;
            if (col == 1)
            {
                lblToolTip.Width = 5;
            }
            else
            {
                lblToolTip.Width = 150;
            }

            return lblToolTip;
        }

        /// <summary>
        /// A fixed 25-pixel row. Four of them make up the tooltip's 100-pixel height.
        /// </summary>
        protected RowDefinition GetRowDefination()
        {
            RowDefinition rowToopTip = new RowDefinition();
            rowToopTip.Height = new GridLength(25, GridUnitType.Pixel);
            return rowToopTip;
        }

        /// <summary>
        /// symCol true gives the 5-pixel separator column. Otherwise a star column takes an equal
        /// share of the remaining width.
        /// </summary>
        protected ColumnDefinition GetColumnDefination(bool symCol)
        {
            ColumnDefinition colToolTip = new ColumnDefinition();
            if (symCol)
            {
                colToolTip.Width = new GridLength(5, GridUnitType.Pixel);
            }
            else
            {
                colToolTip.Width = new GridLength(1, GridUnitType.Star);
            }

            return colToolTip;
        }

        #endregion

        #region (door click and show live view)

        /// <summary>
        /// SetDoorSelected runs first, so the double-click branch reads the id from the door just
        /// clicked. ClickCount 2 opens the first camera of that door. The window is queued with
        /// BeginInvoke, so this handler returns before the window is created. A door without a
        /// camera does nothing.
        /// </summary>
        protected void grd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Controls.Grid grd = sender as System.Windows.Controls.Grid;
                if (grd != null)
                {
                    SetDoorSelected(grd);

                    if (e.ClickCount == 2)
                    {
                        AppLib.model.Camera obj = null;
                        if (clsFuncs.GetDoorFirstCameraInfo(((object[])gCurrentSelectedDoor.Tag)[0].ToString(), ref obj))
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                NewCameraWinThread(obj);
                            }));
                        }
                    }
                }
            }
            catch
            {
            }
        }
     
        /// <summary>
        /// Selecting on right-button down makes SetSelectedDoorID and GetSelectedDoorID agree with
        /// the door whose menu then opens.
        /// </summary>
        protected void grd_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Controls.Grid grd = sender as System.Windows.Controls.Grid;
                if (grd != null)
                {
                    SetDoorSelected(grd);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes the glow from the previous door and gives the new one a LightSkyBlue drop shadow
        /// with depth 0. A shadow with no offset shows as an even halo around the icon. Passing
        /// null removes the old glow but leaves gCurrentSelectedDoor unchanged.
        /// </summary>
        protected void SetDoorSelected(Grid door)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new SetDoorSelectedHandler(SetDoorSelected), door);
            }
            else
            {
                try
                {
                    if (gCurrentSelectedDoor != null)
                    {
                        /* remove highlight from previous click item   */
                        gCurrentSelectedDoor.Effect = null;
                    }

                    if (door != null)
                    {
                        var dropShadowEffect = new DropShadowEffect();
                        dropShadowEffect.ShadowDepth = 0;
                        dropShadowEffect.Color = System.Windows.Media.Colors.LightSkyBlue;
                        dropShadowEffect.Opacity = 1;
                        dropShadowEffect.BlurRadius = 12;
                        door.Effect = dropShadowEffect;
                        gCurrentSelectedDoor = door;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Hand cursor while over a door; grd_MouseLeave sets it back to the arrow.
        /// </summary>
        protected void grd_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Input.Cursors.Hand;
            }
            catch
            {
            }
        }

        protected void grd_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Linear search of the canvas children by Tag index 0. The result is null when no door
        /// matches, or when any child's cast throws. From another thread, the result comes back as
        /// the object returned by Dispatcher.Invoke.
        /// </summary>
        protected Grid GetDoorByDoorID(String idDoor)
        {
            if (!Dispatcher.CheckAccess())
            {
                return (Grid)Dispatcher.Invoke(DispatcherPriority.Normal, new GetDoorByIdHandler(GetDoorByDoorID), idDoor);
            }
            else
            {
                try
                {
                    foreach (UIElement ui in pnlVisualMap.Children)
                    {
                        Grid grd = ui as Grid;
                        if (((object[])grd.Tag)[0].ToString() == idDoor) return grd;
                    }
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Chooses the icon from the status string. The "door" image folder is used when the door
        /// has a camera, and the "lock" folder otherwise. Green lock: Door Normal, Break In Normal
        /// and any unknown status. Green unlock: Door Open and Exit Button. Red lock: Break In. Red
        /// unlock: Door Broken and Forced Open. If loading an image throws, the green lock from the
        /// camera folder is returned instead.
        /// </summary>
        protected BitmapImage GetDoorImageByDoorStatus(string doorStatus, bool hasCamera)
        {
            try
            {
                //set image icon
                switch (doorStatus)
                {
                    case "Door Normal": /* door is locked */
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/door/greenKeyLock.png"));
                            else
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/lock/greenKeyLock.png"));
                        }
                    case "Door Open": /* door is unlocked */
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/door/greenKeyUnlock.png"));
                            else
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/lock/greenKeyUnlock.png"));
                        }
                    case "Exit Button": /* press exit button */
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/door/greenKeyUnlock.png"));
                            else
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/lock/greenKeyUnlock.png"));
                        }
                    case "Break In": /* break in alarm, when no exit button pressed */
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/door/redKeyLock.png"));
                            else
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/lock/redKeyLock.png"));
                        }
                    case "Break In Normal": /* break in alarm, when no exit button pressed, but the door is locked back */
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/door/greenKeyLock.png"));
                            else
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/lock/greenKeyLock.png"));
                        }
                    case "Door Broken": /* door open too long, longer than the door open too long duration */
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/door/redKeyUnlock.png"));
                            else
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/lock/redKeyUnlock.png"));
                        }
                    case "Forced Open":  /* door is forced open, but not within 60 seconds */
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/door/redKeyUnlock.png"));
                            else
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/lock/redKeyUnlock.png"));
                        }
                    default:
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/door/greenKeyLock.png"));
                            else
                                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/lock/greenKeyLock.png"));
                        }
                }
            }
            catch
            {
                return new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/door/greenKeyLock.png"));
            }
        }

        /// <summary>
        /// Reads the map row from the database rather than downloading a file. The image column is
        /// base64 text, turned into bytes, then a MemoryStream, then a BitmapImage, which becomes a
        /// stretched ImageBrush background. It returns false when there is no row or when anything
        /// throws, such as invalid base64, and in that case the panel keeps its previous background
        /// and size.
        /// </summary>
        protected bool DownloadImageFromServer(string idVisualMap)
        {
            try
            {
                using (DataTable dt = clsFuncs.GetVisualMapInfoFromDB(idVisualMap))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // get image data
                        Byte[] byte1 = System.Convert.FromBase64String(dt.Rows[0]["image"].ToString().Trim());
                        MemoryStream ms = new MemoryStream();

                        // writing to ms
                        ms.Write(byte1, 0, byte1.Length);
                        // Write leaves the stream position at the end. BitmapImage reads from the
                        // current position, so the position must go back to 0 or the image would
                        // have no data to decode.
                        ms.Position = 0;

                        // load it to a bitmap image
                        BitmapImage bi = new BitmapImage();
                        bi.BeginInit();
                        bi.StreamSource = ms;
                        bi.EndInit();

                        // push it in the contructed image brush
                        System.Windows.Media.ImageBrush bg = new System.Windows.Media.ImageBrush();
                        bg.Stretch = System.Windows.Media.Stretch.Fill;
                        bg.ImageSource = bi;
                        pnlVisualMap.Background = bg;

                        int width = clsCommon.ToInt(dt.Rows[0]["width"].ToString());
                        int height = clsCommon.ToInt(dt.Rows[0]["height"].ToString());

                        // The minimum size equals the size, so the panel cannot shrink below the
                        // image. A stored width of 800 with radioX 1 gives a panel 800 pixels
                        // wide.
                        pnlVisualMap.MinHeight = height * radioY;
                        pnlVisualMap.MinWidth = width * radioX;
                        pnlVisualMap.Width = width * radioX;
                        pnlVisualMap.Height = height * radioY;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// An empty id means every door blinking in this window.
        /// </summary>
        private void btnStopAlarm_Click(object sender, RoutedEventArgs e)
        {
            ClientStopAlarm("");
        }

        /// <summary>
        /// Stops blinking locally and reports the stop to the server. It returns at once if
        /// MainWindow reports a server configuration change. For each affected thread it sets the
        /// door to the plain red image, aborts the thread and appends one stop message. Each
        /// message ends with ServerSplitChar, and RemoveLastChar(…, 1) drops the final one, so two
        /// doors give "msgA&lt;split&gt;msgB" when the separator is one character.
        /// </summary>
        protected void ClientStopAlarm(string idDoor)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                /* String message   */
                string strSendServerMessage = string.Empty;

                if (!string.IsNullOrEmpty(idDoor))
                {
                    foreach (Thread th in threadAlarmDoor)
                    {
                        if (th.Name == idDoor)
                        {
                            Grid grd = GetDoorByDoorID(th.Name);
                            DoorSetAlarm(grd, false);

                            th.Abort();

                            strSendServerMessage += GetSendServerMsg(th.Name);
                            // Removing from a List inside foreach invalidates the enumerator, so
                            // the loop must break straight after Remove.
                            threadAlarmDoor.Remove(th);
                            break;
                        }
                    }

                    MainWindow.SendCommandToServer(clsCommon.RemoveLastChar(strSendServerMessage, 1));
                }
                else
                {
                    // This loop does not remove items while enumerating. The list is cleared once
                    // after the loop.
                    foreach (Thread th in threadAlarmDoor)
                    {
                        Grid grd = GetDoorByDoorID(th.Name);
                        DoorSetAlarm(grd, false);

                        th.Abort();

                        strSendServerMessage += GetSendServerMsg(th.Name);
                    }

                    threadAlarmDoor.Clear();

                    MainWindow.SendCommandToServer(clsCommon.RemoveLastChar(strSendServerMessage, 1));
                }

                // In the ESSEMS module, with an ESS or ESS Plus role taken from index 3 of the
                // selected tree node's Tag, the open monitoring page is told too. Its single map
                // is told if this popup's id matches the selected map, and its group map (mapGp)
                // otherwise. In any other module, the global alarm threads of doors on this map
                // are aborted and removed instead.
                if (SystemSettings.ModuleName == MainWindow.ESSEMSModuleName)
                {
                    string role = ((object[])MainWindow.selectedNode.Tag)[3].ToString();
                    if (role == MainWindow.ESSRoleName || role == MainWindow.ESSPLUSUserRole)
                    {
                        if (MainWindow.selectedVisualMapID == clsCommon.ToInt(idVisualMap))
                        {
                            if (((DevExpress.Xpf.Docking.ContentItem)MainWindow.ActiveContentItem).Content is Ingress.Monitoring.MonitoringManagement)
                            {
                                Ingress.Monitoring.MonitoringManagement a = ((DevExpress.Xpf.Docking.ContentItem)MainWindow.ActiveContentItem).Content as Ingress.Monitoring.MonitoringManagement;
                                a.map.StopAlarm(idDoor);
                            }
                        }
                        else
                        {
                            if (((DevExpress.Xpf.Docking.ContentItem)MainWindow.ActiveContentItem).Content is Ingress.Monitoring.MonitoringManagement)
                            {
                                Ingress.Monitoring.MonitoringManagement a = ((DevExpress.Xpf.Docking.ContentItem)MainWindow.ActiveContentItem).Content as Ingress.Monitoring.MonitoringManagement;
                                a.mapGp.StopAlarm(idVisualMap, idDoor);
                            }
                        }
                    }
                }
                else
                {
                    using (DataTable dt = clsFuncs.GetAllDoorUnderVisualMap(idVisualMap))
                    {
                        // After RemoveAt, i-- makes the next pass check again the item that
                        // shifted into slot i. With matching ids [A, B], A is removed at i = 0, i
                        // becomes -1 and then 0, and B is checked next.
                        for (int i = 0; i <= MainWindow.lstThreadAlarm.Count - 1; i++)
                        {
                            if (CheckDoorUnderVisualMap(dt, MainWindow.lstThreadAlarm[i].Name))
                            {
                                MainWindow.lstThreadAlarm[i].Abort();
                                MainWindow.lstThreadAlarm.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                }

                // Sound and the stop button are reset only when no local blink thread is left.
                // After stopping one door while others still blink, the alert keeps playing.
                if (threadAlarmDoor.Count <= 0)
                {
                    SystemSettings.SoundPriority = 0;
                    MainWindow.gAlertSound_Current.Stop();
                    btnStopAlarm.IsEnabled = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Entry point that stops blinking without sending any server message; only ClientStopAlarm
        /// sends one.
        /// </summary>
        public void StopAlarm(string idDoor)
        {
            ServerTurnOffAlarm(idDoor);
        }

        /// <summary>
        /// The sound and button reset is checked before any thread is removed, so it runs only when
        /// the list is already empty on entry. The all-doors branch disables the button itself
        /// after clearing. A null grid is skipped, but its thread is still aborted.
        /// </summary>
        protected void ServerTurnOffAlarm(string idDoor)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new ServerTurnOffAlarmHandler(ServerTurnOffAlarm), idDoor);
            }
            else
            {
                /* stop alarm */
                if (threadAlarmDoor.Count <= 0)
                {
                    SystemSettings.SoundPriority = 0;
                    MainWindow.gAlertSound_Current.Stop();
                    btnStopAlarm.IsEnabled = false;
                }

                if (string.IsNullOrEmpty(idDoor))
                {
                    foreach (Thread th in threadAlarmDoor)
                    {
                        Grid grd = GetDoorByDoorID(th.Name);

                        if (grd != null)
                        {
                            DoorSetAlarm(grd, false);
                        }
                        th.Abort();
                    }

                    threadAlarmDoor.Clear();

                    btnStopAlarm.IsEnabled = false;
                }
                else
                {
                    foreach (Thread th in threadAlarmDoor)
                    {
                        if (th.Name == idDoor)
                        {
                            Grid grd = GetDoorByDoorID(idDoor);

                            if (grd != null)
                            {
                                DoorSetAlarm(grd, false);
                            }
                            th.Abort();

                            threadAlarmDoor.Remove(th);
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region (door alarm)
        /// <summary>
        /// Body of each blink thread; the argument is the door id. The stop button is enabled first
        /// through the dispatcher. If the door is not on the canvas, the thread ends at once but
        /// stays in threadAlarmDoor, so CheckPopupThreadExist still reports it. Otherwise each
        /// two-second cycle shows the plain red image for one second, then the glowing one for one
        /// second. Only Thread.Abort, from a stop path or DisposeObject, ends the loop.
        /// </summary>
        public void AlarmControl(object iddoor)
        {
            /* enable disable the stop alarm button   */
            ShowControlEnableState_OnAlarm(true);

            Grid grd = GetDoorByDoorID(iddoor as string);

            if (grd != null)
            {
                while (true)
                {
                    this.DisplaySignal(grd);
                    Thread.Sleep(1000);
                    this.DisplaySignal_Border(grd);
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// The button can be enabled only when the user has the DoorAlarmReset privilege; without
        /// it the button is always disabled.
        /// </summary>
        protected void ShowControlEnableState_OnAlarm(bool status)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new ShowControlEnableStateHandler(ShowControlEnableState_OnAlarm), status);
            }
            else
            {
                try
                {
                    if (UserPrivilege.Monitoring.DoorAlarmReset)
                    {
                        btnStopAlarm.IsEnabled = status;
                    }
                    else
                    {
                        btnStopAlarm.IsEnabled = false; //button always disabled
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// First half of the blink cycle: the plain red image.
        /// </summary>
        protected void DisplaySignal(Grid grd)
        {
            DoorSetAlarm(grd, false);
        }

        /// <summary>
        /// Second half of the blink cycle: the glowing red image.
        /// </summary>
        protected void DisplaySignal_Border(Grid grd)
        {
            DoorSetAlarm(grd, true);
        }

        /// <summary>
        /// Tag index 2 equal to "camera" picks the images from the door folder, and any other value
        /// picks the lock folder. border true shows the glowing image and false the plain red one.
        /// A false call therefore leaves the door red, not in its status icon; RefreshDoorStatus is
        /// what restores the status image. A null grid or a grid without an image changes nothing.
        /// </summary>
        protected void DoorSetAlarm(Grid grd, bool border)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new DoorSetAlarmHandler(DoorSetAlarm), grd, border);
            }
            else
            {
                try
                {
                    if (grd != null)
                    {
                        System.Windows.Controls.Image imgDoor = TreeViewHelpers.ControlInvoker.FindDoorImage(grd);
                        if (imgDoor != null)
                        {
                            /* turn on border   */
                            if (border)
                            {
                                if (((object[])grd.Tag)[2].ToString() == "camera")
                                {
                                    imgDoor.Source = new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/door/doorredalarm.png"));
                                }
                                else
                                {
                                    imgDoor.Source = new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/lock/redKeyGlow.png"));
                                }
                            }
                            else
                            {
                                if (((object[])grd.Tag)[2].ToString() == "camera")
                                {
                                    imgDoor.Source = new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/door/doorred.png"));
                                }
                                else
                                {
                                    imgDoor.Source = new BitmapImage(new Uri(@"pack://application:,,,/Ingress ESS;component/Images/Map/lock/redKeyLock.png"));
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Compares column 0 of each row with the door id. It returns false when nothing matches or
        /// when reading the table throws.
        /// </summary>
        protected Boolean CheckDoorUnderVisualMap(DataTable dtDoor, string iddoor)
        {
            try
            {
                for (int i = 0; i <= dtDoor.Rows.Count - 1; i++)
                {
                    if (dtDoor.Rows[i][0].ToString() == iddoor)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Clears the background between BeginInit and EndInit so the change is applied as one
        /// batch, then aborts every blink thread. The thread list itself is not cleared.
        /// </summary>
        public void DisposeObject()
        {
            try
            {
                if (pnlVisualMap.Background != null)
                {
                    pnlVisualMap.BeginInit();
                    pnlVisualMap.Background = null;
                    pnlVisualMap.EndInit();
                }

                foreach (Thread th in threadAlarmDoor)
                {
                    th.Abort();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// One stop command for a door, always followed by ServerSplitChar so several can be
        /// joined; the caller strips the last separator.
        /// </summary>
        protected string GetSendServerMsg(String idDoor)
        {
            return Client.Client_StopAlarm(SystemSettings.SystemUserID, idDoor) + MainWindow.ServerSplitChar;
        }

        /// <summary>
        /// Searches the application-wide alarm thread list by thread name, without taking a lock.
        /// </summary>
        protected Boolean CheckThreadExist(String idDoor)
        {
            foreach (Thread th in MainWindow.lstThreadAlarm)
            {
                if (th.Name == idDoor)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Searches only this window's blink threads, which CreateThreadAlarmDoor uses to allow one
        /// thread per door id.
        /// </summary>
        protected Boolean CheckPopupThreadExist(String idDoor)
        {
            foreach (Thread th in threadAlarmDoor)
            {
                if (th.Name == idDoor)
                {
                    return true;
                }
            }

            return false;
        }
        
        #endregion

        #region (refresh)
        /// <summary>
        /// An empty id refreshes every door; any other id refreshes that door only.
        /// </summary>
        public void RefreshDoorStatus(String idDoor)
        {
            if (idDoor == "")
                RefreshDoor_Image();
            else
                RefreshSingleDoor_Image(idDoor);
        }

        /// <summary>
        /// For each door on the canvas, it queries the status again, replaces the icon and menu,
        /// and updates the main window's door bar items. The bar items are set for the selected
        /// door only; with no selected door, every pass resets them to "DefaultDoor". A door that
        /// is blinking gets its status icon here until its thread writes a red image again within a
        /// second. Errors are logged and end the loop.
        /// </summary>
        protected void RefreshDoor_Image()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new RefreshDoorImageHandler(RefreshDoor_Image));
            }
            else
            {
                try
                {
                    foreach (UIElement ui in pnlVisualMap.Children)
                    {
                        Grid grd = ui as Grid;

                        // get door
                        Image img = TreeViewHelpers.ControlInvoker.FindDoorImage(grd);
                        string doorStatus = clsFuncs.GetDoorStatusByDoorID(TreeViewHelpers.ControlInvoker.GetTagValue(grd, 0));
                        bool isCamera = clsCommon.ToBoolean((object)TreeViewHelpers.ControlInvoker.GetTagValue(grd, 2));
                        img.Source = GetDoorImageByDoorStatus(doorStatus, isCamera);

                        //set door context menu
                        grd.ContextMenu = GetContextMenuByDoorStatus(doorStatus, isCamera, TreeViewHelpers.ControlInvoker.GetTagValue(grd, 3));

                        if (gCurrentSelectedDoor != null)
                        {
                            if (((object[])gCurrentSelectedDoor.Tag)[0].ToString() == TreeViewHelpers.ControlInvoker.GetTagValue(grd, 0))
                            {
                                MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings(doorStatus, isCamera, TreeViewHelpers.ControlInvoker.GetTagValue(grd, 3));
                            }
                        }
                        else
                        {
                            MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings("DefaultDoor", false, "");
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog("VisualMap", Environment.StackTrace, "RefreshDoor_Image()", ex.Message);
                }
            }
        }

        /// <summary>
        /// Same work as RefreshDoor_Image for the single door whose Tag index 0 equals idDoor. The
        /// loop breaks after the first match, and an unknown id changes nothing.
        /// </summary>
        protected void RefreshSingleDoor_Image(String idDoor)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new RefreshSingleDoorImageHandler(RefreshSingleDoor_Image), idDoor);
            }
            else
            {
                try
                {
                    foreach (UIElement ui in pnlVisualMap.Children)
                    {
                        Grid grd = ui as Grid;

                        // get door
                        string id = TreeViewHelpers.ControlInvoker.GetTagValue(grd, 0);

                        if (id == idDoor)
                        {
                            Image img = TreeViewHelpers.ControlInvoker.FindDoorImage(grd);
                            string doorStatus = clsFuncs.GetDoorStatusByDoorID(id);
                            bool isCamera = clsCommon.ToBoolean((object)TreeViewHelpers.ControlInvoker.GetTagValue(grd, 2));
                            img.Source = GetDoorImageByDoorStatus(doorStatus, isCamera);

                            //set door context menu
                            grd.ContextMenu = GetContextMenuByDoorStatus(doorStatus, isCamera, TreeViewHelpers.ControlInvoker.GetTagValue(grd, 3));

                            if (gCurrentSelectedDoor != null)
                            {
                                if (TreeViewHelpers.ControlInvoker.GetTagValue(gCurrentSelectedDoor, 0) == TreeViewHelpers.ControlInvoker.GetTagValue(grd, 0))
                                {
                                    MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings(doorStatus, isCamera, TreeViewHelpers.ControlInvoker.GetTagValue(gCurrentSelectedDoor, 3));
                                }
                            }
                            else
                            {
                                MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings("DefaultDoor", false, "");
                            }

                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog("VisualMap", Environment.StackTrace, "RefreshSingleDoor_Image()", ex.Message);
                }
            }
        }
        #endregion

        #region (grid)

        /// <summary>
        /// Hands the check to a thread-pool task, so the caller does not wait for the UI-thread
        /// check.
        /// </summary>
        public void RealTimeRefreshGrid(EventLog log, int type)
        {
            Task.Factory.StartNew(() =>
            {
                Task_ProcessRealTimeEventLog(log, type);
            });
        }

        /// <summary>
        /// IsDoorUnderMonitoringByDoorID blocks this task on Dispatcher.Invoke while the canvas is
        /// searched. Only events for doors on this map reach the grid. Errors are dropped without
        /// logging.
        /// </summary>
        protected void Task_ProcessRealTimeEventLog(EventLog log, int type)
        {
            try
            {
                if (IsDoorUnderMonitoringByDoorID(log.iddoor))
                {
                    grdControl.ProcessIncomingNewEvent(log);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on the caller's thread. Events whose door is not on this canvas are dropped, and
        /// the filtered list is passed on even when it is empty.
        /// </summary>
        public void RealTimeRefreshGrid(List<EventLog> list, int type)
        {
            try
            {
                List<EventLog> filter_list = new List<EventLog>();

                foreach (EventLog log in list)
                {
                    if (IsDoorUnderMonitoringByDoorID(log.iddoor))
                    {
                        filter_list.Add(log);
                    }
                }

                grdControl.ProcessIncomingNewEvent(filter_list);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Dispatcher.Invoke returns object, hence the cast to Boolean. On the UI thread it returns
        /// true when any canvas door's Tag index 0 equals the id. It returns false when none
        /// matches or when a cast throws.
        /// </summary>
        protected Boolean IsDoorUnderMonitoringByDoorID(string idDoor)
        {
            if (!Dispatcher.CheckAccess())
            {
                return (Boolean)Dispatcher.Invoke(DispatcherPriority.Normal, new IsDoorUnderMonitoringHandler(IsDoorUnderMonitoringByDoorID), idDoor);
            }
            else
            {
                try
                {
                    foreach (UIElement ui in pnlVisualMap.Children)
                    {
                        Grid grd = ui as Grid;
                        if (((object[])grd.Tag)[0].ToString() == idDoor)
                        {
                            return true;
                        }
                    }

                    return false;
                }
                catch
                {
                    return false;
                }
            }
        }

        #endregion

        #region (general operation)

        /// <summary>
        /// Restores a minimized window and activates it. Turning Topmost on and straight off lifts
        /// the window above others without keeping it always on top.
        /// </summary>
        public void SendWindowToFront()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new SendWindowToFrontHandler(SendWindowToFront));
            }
            else
            {
                try
                {
                    if (this.WindowState == WindowState.Minimized) this.WindowState = WindowState.Normal;

                    this.Activate();
                    this.Topmost = true;
                    this.Topmost = false;
                    this.Focus();
                }
                catch
                {
                }
            }
        }

        #region (door) - right click context menu

        /// <summary>
        /// The door is taken from the menu's placement target, so the command acts on the door that
        /// was right-clicked.
        /// </summary>
        protected void RemoteOpenDoor_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            SetSelectedDoorID(sender);

            RemoteOpenDoor();
        }

        protected void RemoteCloseDoor_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            SetSelectedDoorID(sender);

            RemoteCloseDoor();
        }

        /// <summary>
        /// Stops the alarm for the right-clicked door only. If no door ends up selected,
        /// GetSelectedDoorID returns "" and ClientStopAlarm treats that as all doors.
        /// </summary>
        protected void RemoteStopAlarm_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            SetSelectedDoorID(sender);

            string doorID = GetSelectedDoorID();
            ClientStopAlarm(doorID);
        }

        /// <summary>
        /// The door id comes from the menu's placement target, not from gCurrentSelectedDoor. The
        /// cursor goes back to the arrow whether or not live view opened.
        /// </summary>
        protected void ShowLiveView_Click(object sender, RoutedEventArgs e)
        {
            SetSelectedDoorID(sender);
            try
            {
                System.Windows.Controls.MenuItem item = sender as System.Windows.Controls.MenuItem;

                Grid grd = null;

                if (item != null)
                {
                    grd = ((ContextMenu)item.Parent).PlacementTarget as Grid;

                    if (grd != null)
                    {
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        string doorID = ((object[])grd.Tag)[0].ToString().Trim();
                        ShowLiveView(doorID);
                    }
                }
            }
            catch
            {
            }

            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// A QR door type ignores the status: with a camera it gets ctmDoor, without one
        /// ctmDoorAlarm. For other types with a camera, Exit Button, Break In and Door Open give
        /// ctmDoorCamera, Forced Open gives ctmDoorCameraAlarm, and anything else gives ctmDoor.
        /// Without a camera, the same three give ctmQR, Forced Open gives ctmQRAlarm, and anything
        /// else gives ctmDoorAlarm.
        /// </summary>
        protected System.Windows.Controls.ContextMenu GetContextMenuByDoorStatus(string doorStatus, bool hasCamera, string doorType)
        {
            try
            {
                if (doorType == "QR")
                {
                    return hasCamera ? ctmDoor : ctmDoorAlarm;
                }
                else
                {
                    if (hasCamera)
                    {
                        switch (doorStatus)
                        {
                            case "Door Normal": return ctmDoor;
                            case "Exit Button": return ctmDoorCamera;
                            case "Break In": return ctmDoorCamera;
                            case "Door Broken": return ctmDoor;
                            case "Forced Open": return ctmDoorCameraAlarm;
                            case "Door Open": return ctmDoorCamera;
                            case "Break In Normal": return ctmDoor;
                            default: return ctmDoor;
                        }
                    }
                    else
                    {
                        switch (doorStatus)
                        {
                            case "Door Normal": return ctmDoorAlarm;
                            case "Exit Button": return ctmQR;
                            case "Break In": return ctmQR;
                            case "Door Broken": return ctmDoorAlarm;
                            case "Forced Open": return ctmQRAlarm;
                            case "Door Open": return ctmQR;
                            case "Break In Normal": return ctmDoorAlarm;
                            default: return ctmDoorAlarm;
                        }
                    }
                }
            }
            catch
            {
                return hasCamera ? ctmDoor : ctmDoorAlarm;
            }
        }

        /// <summary>
        /// Acts on the selected door. An empty id is passed on unchanged if none is selected. The
        /// wait cursor is reset even when the call throws, because the exception is swallowed.
        /// </summary>
        public void RemoteOpenDoor()
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                String doorID = GetSelectedDoorID();
                MainWindow.RemoteOpenDoor(doorID);
            }
            catch
            {
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Unlike RemoteOpenDoor, this checks for a server configuration change itself, so calling
        /// it directly still respects that check.
        /// </summary>
        public void RemoteCloseDoor()
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                string doorID = GetSelectedDoorID();
                MainWindow.RemoteCloseDoor(doorID);
            }
            catch
            {
            }

            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// A menu item's Parent is the shared ContextMenu, and its PlacementTarget is the door Grid
        /// it opened on. The cast throws for any other parent, and the catch leaves the selection
        /// unchanged.
        /// </summary>
        protected void SetSelectedDoorID(Object sender)
        {
            try
            {
                System.Windows.Controls.MenuItem item = sender as System.Windows.Controls.MenuItem;

                Grid grd = null;

                if (item != null)
                {
                    grd = ((ContextMenu)item.Parent).PlacementTarget as Grid;

                    if (grd != null)
                    {
                        SetDoorSelected(grd);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Tag index 0 of the highlighted door, or "" when none is selected.
        /// </summary>
        public string GetSelectedDoorID()
        {
            String doorID = "";
            /* get the door id   */
            if (gCurrentSelectedDoor != null)
            {
                doorID = ((object[])gCurrentSelectedDoor.Tag)[0].ToString();
            }

            return doorID;
        }

        /// <summary>
        /// Read by PopupVisualMap_Closing to find this window in
        /// MainWindow.gTempListOfVisualMapForm.
        /// </summary>
        public string IdVisualMap
        {
            get { return idVisualMap; }
        }

        #endregion

        /// <summary>
        /// The window is added to MainWindow.gTempListOfFloatingWindow before it is shown. Errors are written to
        /// the error log.
        /// </summary>
        protected void NewCameraWinThread(AppLib.model.Camera obj)
        {
            try
            {
                wCamera_live w = new wCamera_live(obj);
                MainWindow.gTempListOfFloatingWindow.Add(w);

                w.Show();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("PopupVisualMap", Environment.StackTrace, "NewCameraWinThread()", ex.Message);
            }
        }

        /// <summary>
        /// An empty id returns at once. Only the door's first camera is opened, and nothing happens
        /// if the lookup finds none. Opening is queued on the application dispatcher.
        /// </summary>
        public void ShowLiveView(string doorID)
        {
            try
            {
                if (string.IsNullOrEmpty(doorID))
                    return;

                AppLib.model.Camera obj = null;
                if (clsFuncs.GetDoorFirstCameraInfo(doorID, ref obj))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NewCameraWinThread(obj);
                    }));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Live view for the highlighted door, or nothing when none is selected.
        /// </summary>
        public void ShowLiveView()
        {
            try
            {
                if (gCurrentSelectedDoor == null)
                    return;

                ShowLiveView(((object[])gCurrentSelectedDoor.Tag)[0].ToString());
            }
            catch
            {
            }
        }
        #endregion

        #region Right Filter Panel (this filter integrated with Event Grid)
        /// <summary>
        /// Forwards to the event grid so it formats dates again.
        /// </summary>
        public void RefreshGridDateTimeFormat()
        {
            grdControl.RefreshGridDateTimeFormat();
        }

        /// <summary>
        /// Builds a filter on STATE from the check boxes. The normal group excludes every code
        /// listed in the alarm and fail groups, so the three groups never overlap. checkAll gives
        /// "", which applies no state filter. Otherwise each checked group is appended after a
        /// leading " or " and followed by " or ", and both 4-character ends are cut. With alarm and
        /// fail checked, " or A or F or " becomes "A or F". With none checked, " or " is cut to "",
        /// the second Remove throws, and null is returned.
        /// </summary>
        public string GetCheckFilter()
        {
            try
            {
                String strAlarm = "(STATE IN(14,8,19,20,21,15,12,10,11,16,17))";
                String strNormal = "(STATE <>8 AND STATE <>19 AND STATE <>20 AND STATE <>21 AND STATE <>14 AND STATE <>15 AND STATE <>12 AND STATE <>10 AND STATE <>11 AND STATE <>16 AND STATE <>17 AND STATE <>6 AND STATE <>7 AND STATE <> 9)";
                String strFail = "(STATE IN(6,7,9))";
                String Filter = " or ";

                if (checkAll.IsChecked == true)
                {
                    Filter = "";
                }
                else
                {
                    if (checkAlarm.IsChecked == true)
                    {
                        Filter = Filter + strAlarm + " or ";
                    }
                    if (checkFail.IsChecked == true)
                    {
                        Filter = Filter + strFail + " or ";
                    }
                    if (checkNormal.IsChecked == true)
                    {
                        Filter = Filter + strNormal + " or ";
                    }
                    Filter = Filter.Remove(0, 4);
                    Filter = Filter.Remove(Filter.Length - 4, 4);
                }

                return Filter;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// "ID='-1'", the grid's value for no door filter, stands for all devices when the door
        /// dialog chose all. Otherwise txtDeviceID is split on "; " and each part is quoted. Any
        /// error returns null.
        /// </summary>
        public string GetSelectDoor()
        {
            try
            {
                //if not select or choose all - allow all
                if (isAllChecked == true)
                {
                    return "ID='-1'";
                }

                string selectDeviceID = "";
                string strBetween = " ,";
                string[] checkDeviceID = System.Text.RegularExpressions.Regex.Split(this.txtDeviceID.Text.Trim(), "; ");

                string deviceID = string.Empty;
                int count = 0;
                foreach (string l in checkDeviceID)
                {
                    if (count != 0)
                    {
                        deviceID = l.Remove(0, 1);
                    }
                    else
                    {
                        deviceID = l;
                    }
                    selectDeviceID = selectDeviceID + strBetween + "'" + deviceID + "'";
                    count++;
                }

                selectDeviceID = selectDeviceID.Remove(0, 3);

                return selectDeviceID;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// If isAll is true, checkAll is unchecked and enabled. If all three state boxes end up
        /// unchecked, checkAll is checked and disabled. The state filter is then built again and
        /// applied together with the cached door filter.
        /// </summary>
        private void checkFail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //only check all disabled, then stop
                if (isAll == true)
                {
                    checkAll.IsChecked = false;
                    checkAll.IsEnabled = true;
                }
                //if all conditions have unchecked - change all checkbox to false
                if (checkAlarm.IsChecked == false && checkNormal.IsChecked == false && checkFail.IsChecked == false)
                {
                    checkAll.IsChecked = true;
                    checkAll.IsEnabled = false;
                }

                idFilteredDoor = GetCheckFilter();
                grdControl.GridFilter(isAll, idFilteredDoor, idFilteredDevice);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the door dialog with the current table, text and all-doors flag so it shows the
        /// previous choice. Results are stored only when the dialog returns true. This handler does
        /// not filter the grid itself.
        /// </summary>
        private void btnDoorSetting_Click(object sender, RoutedEventArgs e)
        {
            wDoor w = new wDoor(dtFilteredDoor, txtDeviceID.Text.Trim(), isAllChecked, true, 0);

            if (w.ShowDialog() == true)
            {
                dtFilteredDoor = w.DoorInfo;
                isAllChecked = w.AllSelected;
                txtDeviceID.Text = w.DoorName;
            }
        }

        /// <summary>
        /// Checking "all" clears the three state boxes and disables checkAll so it cannot be
        /// unchecked directly. It then filters with an empty state filter and the current door
        /// filter. Unchecking only re-enables the state boxes and sets isAll false, without
        /// filtering again.
        /// </summary>
        private void checkAll_Click(object sender, RoutedEventArgs e)
        {
            if (checkAll.IsChecked == true)
            {
                checkFail.IsChecked = false;
                checkNormal.IsChecked = false;
                checkAlarm.IsChecked = false;
                checkAll.IsEnabled = false;
                this.isAll = true;

                if (grdControl != null)
                {
                    grdControl.GridFilter(isAll, GetCheckFilter(), GetSelectDoor());
                }
            }
            else
            {
                if (checkFail.IsEnabled == false)
                {
                    checkFail.IsEnabled = true;
                }

                if (checkNormal.IsEnabled == false)
                {
                    checkNormal.IsEnabled = true;
                }

                if (checkAlarm.IsEnabled == false)
                {
                    checkAlarm.IsEnabled = true;
                }

                checkAll.IsEnabled = true;
                this.isAll = false;
            }
        }

        /// <summary>
        /// Builds the door filter again from the editor text and applies it with the cached state
        /// filter.
        /// </summary>
        private void txtDeviceID_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            //trigger select filter event function
            idFilteredDevice = GetSelectDoor();
            grdControl.GridFilter(isAll, idFilteredDoor, idFilteredDevice);
        }
        #endregion
    }
}

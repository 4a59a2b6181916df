/*
 * Shows a visual map as a background on the pnlVisualMap canvas with a Grid icon per door, and
 * feeds a live event grid with those doors' events. LoadUI builds captions and six shared context
 * menus, then loads the map; in edit mode canvas mouse handlers drag icons, and StoreMap saves by
 * diffing the canvas against the loaded rows. An alarming door gets a background thread in
 * MainWindow.lstThreadAlarm, named by its door id, that flashes its icon until a StopAlarm method
 * aborts it. Calls from other threads go through Dispatcher.Invoke, and element 0 of an icon's Tag
 * array is its door id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.ServiceModel;
using AppLib;
using AppLib.lib;
using AppLib.core;
using AppLib.model;
using AppLib.Data;
using System.Data;
using System.Runtime.Remoting.Proxies;
using System.CodeDom;
using System.CodeDom.Compiler;
using DevExpress.Xpf.Editors;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlMap.xaml
    /// </summary>
    public partial class pnlMap : UserControl
    {
        /// <summary>
        /// A local DataTable of the same name in LoadVisualMapDoor and in the alarm methods hides
        /// this field inside those methods.
        /// </summary>
        private DataTable dtDoor = new DataTable();
        /// <summary>
        /// Door picker state. LoadUI resets its schema to id, doorName and deviceID.
        /// btnSelDoor_Click hands it to the wDoor dialog and keeps whatever table the dialog
        /// returns, so the previous choice is passed in again the next time the picker opens.
        /// </summary>
        private DataTable dtSearch = new DataTable();
        /// <summary>
        /// Six prebuilt menus shared by all door icons. Each holds the same four entries in the
        /// same order: remote open, remote close, reset alarm and live view. They differ only in
        /// the bool each entry is created with, and GetContextMenuByDoorStatus picks one per door
        /// from status, camera and door type. Because one instance serves many icons, the handlers
        /// find the clicked door through the menu's PlacementTarget.
        /// </summary>
        private ContextMenu cmnuOpenDoor = new ContextMenu();
        private ContextMenu cmnuOpenDoor_NoVideo = new ContextMenu();
        private ContextMenu cmnuOpenDoor_StopAlarm = new ContextMenu();
        private ContextMenu cmnuOpenDoor_StopAlarm_NoVideo = new ContextMenu();
        private ContextMenu cmnuOpenDoor_CloseDoor_StopAlarm = new ContextMenu();
        private ContextMenu cmnuOpenDoor_CloseDoor_StopAlarm_NoVideo = new ContextMenu();
        /// <summary>
        /// The map's own row from GetVisualMapDetailsByID. UpdateMapBasicInfo and
        /// UpdateMap_DoorBackground read row 0 of it, so saving needs a map that loaded with at
        /// least one row.
        /// </summary>
        private DataTable dtDoorMap = new DataTable();
        /// <summary>
        /// Door rows as last read from the database for this map. UpdateMap_DoorBackground compares
        /// the canvas with this baseline to decide which door links to delete, insert or update. It
        /// is cleared when the map has no background.
        /// </summary>
        private DataTable dtDoorMapLocal = new DataTable();
        /// <summary>
        /// Path of a background picked in this edit session. Only a non-empty value makes
        /// UploadImageToServer re-encode and upload an image. LoadVisualMapDetails and a successful
        /// save reset it, so cancelling drops the choice.
        /// </summary>
        private string strSourcefileName = "";
        /// <summary>
        /// Language the captions were last built for. LoadUI calls PopulateMultilangual only when
        /// the system language differs from it, so after a language switch the texts are rebuilt
        /// once on the next load.
        /// </summary>
        private string strAppLanguageCode = "";
        /// <summary>
        /// Translated captions cached by PopulateMultilangual. strDoorName, strStatus,
        /// strControllerName and strLastTransactionTime label the door tooltips. strDoorName is
        /// also inserted into the message about a door that belongs to another map.
        /// </summary>
        private string strDoorName = "";
        /// <summary>
        /// True while no door filter is chosen, and GetSelectDoor then returns ID='-1'. The wDoor
        /// picker sets it, and LoadUI resets it to true.
        /// </summary>
        private bool showAllDoor = true;
        /// <summary>
        /// Follows checkAll2: true when that box becomes checked and false when it is unchecked. It
        /// is passed to GridFilter as the first argument.
        /// </summary>
        private bool showAllLabel = true;
        /// <summary>
        /// Icon that currently carries the selection glow. GetSelectedDoorID and the remote
        /// commands read its Tag, and SetMouseEvent sets it back to null.
        /// </summary>
        public Grid gCurrentSelectedDoor = null;
        private string strStatus = "";
        private string strControllerName = "";
        private string strLastTransactionTime = "";
        /// <summary>
        /// Edit-mode selection and drag state shared by the mouse handlers. It holds the adorner
        /// layer and element of the selected icon, the press point, and the icon's Canvas left/top
        /// at press time, which Map_MouseMove uses to keep the grab offset.
        /// </summary>
        private AdornerLayer myAdornerLayer;
        private UIElement originalElement;
        private Point startingClickPosition;
        private double originalLeft;
        private double originalTop;
        /// <summary>
        /// isInDrag means the left button went down on an icon, and isInDrag2 turns on once the
        /// pointer has moved past the system drag distance; StopDragging clears both.
        /// isElementSelected means a ResizingAdorner is attached to originalElement.
        /// </summary>
        private bool isInDrag = false;
        private bool isInDrag2 = false;
        private bool isElementSelected = false;
        /// <summary>
        /// Bitmap loaded from the chosen file and re-encoded to JPEG during the upload.
        /// </summary>
        private System.Drawing.Image imgBackground;
        /// <summary>
        /// Event filter clause passed to GridFilter. Its starting value is the clause
        /// GetCheckFilter returns with the all box checked, and checkAll_Click replaces it.
        /// </summary>
        string CheckFilter = "AND (ActionName LIKE '%Door Open/Close%' OR ActionName LIKE '%IN%' OR ActionName LIKE '%OUT%' OR ActionName LIKE '%Accessed%' OR ActionName LIKE '%Invalid Access%' OR ActionName LIKE '%Alarm%')";
        /// <summary>
        /// Door filter passed to GridFilter. ID='-1' is what GetSelectDoor returns for all doors,
        /// and txtDeviceID_EditValueChanged replaces it.
        /// </summary>
        string SelectDoor = "ID='-1'";

        public pnlMap()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the six shared menus; clearing each one first keeps repeated LoadUI calls from
        /// adding the entries twice. The third CreateMenuItem argument is either false or a
        /// monitoring privilege. cmnuOpenDoor passes only ShowLiveView, and _NoVideo passes
        /// RemoteOpenDoor, RemoteCloseDoor and ShowLiveView. _StopAlarm passes DoorAlarmReset and
        /// ShowLiveView, and _StopAlarm_NoVideo passes false for all four. _CloseDoor_StopAlarm
        /// passes RemoteOpenDoor and RemoteCloseDoor, and _CloseDoor_StopAlarm_NoVideo passes only
        /// DoorAlarmReset.
        /// </summary>
        protected void PopulateContextMenu()
        {
            string strOpenDoor = "";
            string strCloseDoor = "";
            string strStopAlarm = "";
            string strDoorStream = "";
            strOpenDoor = clsFuncs.PopulateMultilangual("RemoteOpen");
            strCloseDoor = clsFuncs.PopulateMultilangual("RemoteClose");
            strStopAlarm = clsFuncs.PopulateMultilangual("ResetAlarm");
            strDoorStream = clsFuncs.PopulateMultilangual("LiveView");
            checkAlarm2.IsEnabled = true;
            checkNormal2.IsEnabled = true;
            checkFail2.IsEnabled = true;
            cmnuOpenDoor.Items.Clear();
            // Each handler attached here first calls SetSelectedDoorID, so the command acts on the
            // icon the menu was opened on, not on an earlier selection.
            cmnuOpenDoor.Items.Add(clsFuncs.CreateMenuItem(strOpenDoor, new RoutedEventHandler(RemoteOpenDoor_Click), false));
            cmnuOpenDoor.Items.Add(clsFuncs.CreateMenuItem(strCloseDoor, new RoutedEventHandler(RemoteCloseDoor_Click), false));
            cmnuOpenDoor.Items.Add(clsFuncs.CreateMenuItem(strStopAlarm, new RoutedEventHandler(RemoteStopAlarm_Click), false));
            cmnuOpenDoor.Items.Add(clsFuncs.CreateMenuItem(strDoorStream, new RoutedEventHandler(ShowLiveView_Click), IngressLib.UserPrivilege.Monitoring.ShowLiveView));

            cmnuOpenDoor_NoVideo.Items.Clear();
            cmnuOpenDoor_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strOpenDoor, new RoutedEventHandler(RemoteOpenDoor_Click), IngressLib.UserPrivilege.Monitoring.RemoteOpenDoor));
            cmnuOpenDoor_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strCloseDoor, new RoutedEventHandler(RemoteCloseDoor_Click), IngressLib.UserPrivilege.Monitoring.RemoteCloseDoor));
            cmnuOpenDoor_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strStopAlarm, new RoutedEventHandler(RemoteStopAlarm_Click), false));
            cmnuOpenDoor_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strDoorStream, new RoutedEventHandler(ShowLiveView_Click), IngressLib.UserPrivilege.Monitoring.ShowLiveView));

            cmnuOpenDoor_StopAlarm.Items.Clear();
            cmnuOpenDoor_StopAlarm.Items.Add(clsFuncs.CreateMenuItem(strOpenDoor, new RoutedEventHandler(RemoteOpenDoor_Click), false));
            cmnuOpenDoor_StopAlarm.Items.Add(clsFuncs.CreateMenuItem(strCloseDoor, new RoutedEventHandler(RemoteCloseDoor_Click), false));
            cmnuOpenDoor_StopAlarm.Items.Add(clsFuncs.CreateMenuItem(strStopAlarm, new RoutedEventHandler(RemoteStopAlarm_Click), IngressLib.UserPrivilege.Monitoring.DoorAlarmReset));
            cmnuOpenDoor_StopAlarm.Items.Add(clsFuncs.CreateMenuItem(strDoorStream, new RoutedEventHandler(ShowLiveView_Click), IngressLib.UserPrivilege.Monitoring.ShowLiveView));

            cmnuOpenDoor_StopAlarm_NoVideo.Items.Clear();
            cmnuOpenDoor_StopAlarm_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strOpenDoor, new RoutedEventHandler(RemoteOpenDoor_Click), false));
            cmnuOpenDoor_StopAlarm_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strCloseDoor, new RoutedEventHandler(RemoteCloseDoor_Click), false));
            cmnuOpenDoor_StopAlarm_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strStopAlarm, new RoutedEventHandler(RemoteStopAlarm_Click), false));
            cmnuOpenDoor_StopAlarm_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strDoorStream, new RoutedEventHandler(ShowLiveView_Click), false));

            cmnuOpenDoor_CloseDoor_StopAlarm.Items.Clear();
            cmnuOpenDoor_CloseDoor_StopAlarm.Items.Add(clsFuncs.CreateMenuItem(strOpenDoor, new RoutedEventHandler(RemoteOpenDoor_Click), IngressLib.UserPrivilege.Monitoring.RemoteOpenDoor));
            cmnuOpenDoor_CloseDoor_StopAlarm.Items.Add(clsFuncs.CreateMenuItem(strCloseDoor, new RoutedEventHandler(RemoteCloseDoor_Click), IngressLib.UserPrivilege.Monitoring.RemoteCloseDoor));
            cmnuOpenDoor_CloseDoor_StopAlarm.Items.Add(clsFuncs.CreateMenuItem(strStopAlarm, new RoutedEventHandler(RemoteStopAlarm_Click), false));
            cmnuOpenDoor_CloseDoor_StopAlarm.Items.Add(clsFuncs.CreateMenuItem(strDoorStream, new RoutedEventHandler(ShowLiveView_Click), false));

            cmnuOpenDoor_CloseDoor_StopAlarm_NoVideo.Items.Clear();
            cmnuOpenDoor_CloseDoor_StopAlarm_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strOpenDoor, new RoutedEventHandler(RemoteOpenDoor_Click), false));
            cmnuOpenDoor_CloseDoor_StopAlarm_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strCloseDoor, new RoutedEventHandler(RemoteCloseDoor_Click), false));
            cmnuOpenDoor_CloseDoor_StopAlarm_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strStopAlarm, new RoutedEventHandler(RemoteStopAlarm_Click), IngressLib.UserPrivilege.Monitoring.DoorAlarmReset));
            cmnuOpenDoor_CloseDoor_StopAlarm_NoVideo.Items.Add(clsFuncs.CreateMenuItem(strDoorStream, new RoutedEventHandler(ShowLiveView_Click), false));
        }

        /// <summary>
        /// Applies translated texts to the buttons, labels, filter boxes and event grid column
        /// headers, and caches the tooltip captions. An exception stops at the failing caption and
        /// leaves the remaining ones as they were. It is logged under the name pnlVisualMap_Load.
        /// </summary>
        protected void PopulateMultilangual()
        {
            try
            {
                gbBasicInfo.Header = clsFuncs.PopulateMultilangual("MapsBasicInfo");

                btnAddDoor.Content = clsFuncs.PopulateMultilangual("MapsAddDoor");
                btnBackground.Content = clsFuncs.PopulateMultilangual("MapsBackgroup");
                btnRemoveDoor.Content = clsFuncs.PopulateMultilangual("RemoveMapDevice");
                btnSave.Content = clsFuncs.PopulateMultilangual("MapsSave");
                btnEdit.Content = clsLanguage.Label_Edit;
                btnCancel.Content = clsLanguage.Label_Cancel;
                tblCheckAlarm2.Text = clsFuncs.PopulateMultilangual("Tbl_Check_Alams");
                tblCheckAll2.Text = clsFuncs.PopulateMultilangual("Tbl_Check_All");
                tblCheckNormal2.Text = clsFuncs.PopulateMultilangual("Tbl_Check_Normals");
                tblCheckFail2.Text = clsFuncs.PopulateMultilangual("Tbl_Check_Fails");
                btnSelDoor.Content = clsFuncs.PopulateMultilangual("Tbl_SelDoor");
                lblDeviceID.Content = clsFuncs.PopulateMultilangual("Recent_Activities_Device_ID");
                btnStopAlarm.Content = clsFuncs.PopulateMultilangual("Map_Stop_Door_Alarm");
                lblDescription.Text = clsLanguage.Label_Description;
                lblName.Text = clsLanguage.Label_Name;
                btnNewWindow.Content = clsFuncs.PopulateMultilangual("MapsNewWindow");
                strDoorName = clsFuncs.PopulateMultilangual("MapsDoorName");
                strStatus = clsFuncs.PopulateMultilangual("tooltipStatus");
                strControllerName = clsFuncs.PopulateMultilangual("tooltipControllerName");
                strLastTransactionTime = clsFuncs.PopulateMultilangual("tooltipLastTransactionTime");

                grdControl.MonitorDate.Header = clsFuncs.PopulateMultilangual("ResultDetails_Datetimescan");
                grdControl.MonitorDeviceID.Header = clsFuncs.PopulateMultilangual("ResultDetails_DeviceID");
                grdControl.MonitorDoor.Header = clsFuncs.PopulateMultilangual("ResultDetails_Door");
                grdControl.MonitorInOut.Header = clsFuncs.PopulateMultilangual("ResultDetails_InOut");
                grdControl.MonitorEvent.Header = clsFuncs.PopulateMultilangual("ResultDetails_Event");
                grdControl.MonitorUserID.Header = clsFuncs.PopulateMultilangual("ResultDetails_UserID");
                grdControl.MonitorUser.Header = clsFuncs.PopulateMultilangual("ResultDetails_User");
                grdControl.MonitorCardNum.Header = clsFuncs.PopulateMultilangual("ResultDetails_CardID");
                // The door box starts out with the PopupSelected caption, and LoadUI sets it again
                // on every call.
                txtDeviceID.Text = clsFuncs.PopulateMultilangual("PopupSelected");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("1-76"), "Ingress.Door", "pnlVisualMap_Load", ex.Message);
            }
        }

        /// <summary>
        /// Prepares the panel for the map in MainWindow.selectedVisualMapID and shows it in view
        /// mode, and the order of steps matters. The menus must exist before LoadDoor attaches
        /// them. IsEditState must be false before loading so icons get menus, tooltips and the 0.75
        /// height ratio. SetMouseEvent can only wire icons already on the canvas.
        /// CheckMapAlarmStatus comes last because it restarts flashing threads, which look up their
        /// icon once when they start.
        /// </summary>
        public void LoadUI()
        {
            try
            {
                if (strAppLanguageCode != IngressLib.SystemSettings.LanguageCode)
                {
                    PopulateMultilangual();
                    strAppLanguageCode = IngressLib.SystemSettings.LanguageCode;
                }
                // Resets the door picker table to three text columns.
                dtSearch.Columns.Clear();
                dtSearch.Columns.Add("id");
                dtSearch.Columns.Add("doorName");
                dtSearch.Columns.Add("deviceID");

                PopulateContextMenu();
                // Stop Alarm starts enabled only for users with the DoorAlarmReset privilege.
                // ShowControlEnableState_OnAlarm changes it later as alarms start and stop.
                btnStopAlarm.IsEnabled = IngressLib.UserPrivilege.Monitoring.DoorAlarmReset;
                IngressLib.SystemSettings.IsEditState = false;
                ShowControlVisibility(false);
                grdControl.ClearLog();
                LoadVisualMapDetails();
                SetMouseEvent(false);
                CheckMapAlarmStatus();
                // Edit stays enabled when the user holds at least one of EditVisualMap,
                // SetBackground or AddRemoveDoor. ShowControlVisibility then enables each edit
                // action by its own privilege.
                if ((IngressLib.UserPrivilege.Monitoring.EditVisualMap == false) && (IngressLib.UserPrivilege.Monitoring.SetBackground == false)
                    && (IngressLib.UserPrivilege.Monitoring.AddRemoveDoor == false))
                {
                    btnEdit.IsEnabled = false;
                }
                else
                {
                    btnEdit.IsEnabled = true;
                }
                // Resets the door filter to all doors and restores the PopupSelected caption in
                // the door box.
                showAllDoor = true;
                txtDeviceID.Text = clsFuncs.PopulateMultilangual("PopupSelected");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("1-77"), "Ingress.Door", "LoadUI", ex.Message);
            }
        }

        /// <summary>
        /// Reads the selected map's row and fills the name and description. Doors are loaded only
        /// when the row names a background location. Otherwise the door baseline is cleared and
        /// DisposeObject removes any background and icons. An empty result changes nothing on
        /// screen but still replaces dtDoorMap. strSourcefileName is cleared first, so a background
        /// that was picked but not saved is forgotten.
        /// </summary>
        protected void LoadVisualMapDetails()
        {
            try
            {
                strSourcefileName = "";
                using (DataTable dt = clsFuncs.GetVisualMapDetailsByID(MainWindow.selectedVisualMapID.ToString()))
                {
                    // dtDoorMap keeps this table after the using block ends, and the save methods
                    // read its row 0 later.
                    dtDoorMap = dt;
                    if (dt.Rows.Count > 0)
                    {
                        txtName.Text = dt.Rows[0]["VisualMapName"].ToString();
                        txtDescription.Text = dt.Rows[0]["VisualMapDescription"].ToString();
                        string backgroundLocation = dt.Rows[0]["VisualMapBackgroundLocation"].ToString();
                        if (backgroundLocation != "")
                        {
                            // The image is loaded before the doors because its stored size sets
                            // the panel dimensions that the scaled icon positions are drawn
                            // against.
                            DownloadImageFromServer(MainWindow.selectedVisualMapID.ToString());
                            LoadVisualMapDoor();
                        }
                        else
                        {
                            if (dtDoorMapLocal != null)
                                dtDoorMapLocal.Clear();
                            DisposeObject();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("1-87"), "Ingress.Door", "LoadVisualMapDetails", ex.Message);
            }
        }

        /// <summary>
        /// Places one icon per door row of the selected map. In view mode, heights and vertical
        /// positions are scaled by 0.75 to match the panel, which DownloadImageFromServer sizes at
        /// 0.75 of the image height. In edit mode both ratios are 1, which is also the scale the
        /// save writes back. Example: a stored location_y of 200 and height of 40 give Y 150 and H
        /// 30 in view mode, and 200 and 40 in edit mode.
        /// </summary>
        protected void LoadVisualMapDoor()
        {
            try
            {
                double visualMapHeightRatio = 0.75, visualMapWidthRatio = 1;
                if (IngressLib.SystemSettings.IsEditState)
                    visualMapHeightRatio = 1;

                using (DataTable dtDoor = clsFuncs.GetAllDoorDetailsUnderVisualMap(MainWindow.selectedVisualMapID.ToString()))
                {
                    // This table becomes the baseline for the next save's diff.
                    dtDoorMapLocal = dtDoor;
                    foreach (DataRow dr in dtDoor.Rows)
                    {
                        LoadDoor(dr["idDoor"].ToString(), dr["doorName"].ToString(), clsCommon.ToInt(dr["height"].ToString()), clsCommon.ToInt(dr["width"].ToString()), clsCommon.ToInt(dr["location_x"].ToString()), clsCommon.ToInt(dr["location_y"].ToString()), visualMapHeightRatio, visualMapWidthRatio, dr["doorType"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("1-98"), "Ingress.Door", "LoadVisualMapDoor", ex.Message);
            }
        }



        /// <summary>
        /// Adds a door picked in DoorTree to the canvas only; it reaches the database when the map
        /// is saved. A background must exist first. Any icon already showing the same door is
        /// removed, so a door appears once. The new icon starts at 40 by 40 near the top-left with
        /// unscaled ratios. Icons added here get no per-icon mouse handlers, which edit mode does
        /// not use; dragging works through the canvas preview handlers. Exceptions are swallowed.
        /// </summary>
        private void btnNewDoor_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            if (pnlVisualMap.Background == null)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MapsSelectVisualMapFirst"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                return;
            }
            try
            {
                DoorTree wTree = new DoorTree();
                if (wTree.ShowDialog() == true)
                {
                    RemoveDoor(wTree.DoorID);
                    LoadDoor(wTree.DoorID, wTree.DoorName, 40, 40, 0, 1, 1, 1, wTree.DoorType);
                    // A door that is already alarming gets a flashing thread for the new icon at
                    // once.
                    String str_status = clsFuncs.GetDoorStatusByDoorID(wTree.DoorID);
                    if (str_status == "DoorAlarm")
                    {
                        CreateThreadAlarmDoor(wTree.DoorID);
                    }
                }
            }            
            catch { }
        }

        #region Door
        /// <summary>
        /// Starts one flashing thread per door. The thread is named with the door id, which is how
        /// CheckDoorThreadExist, CheckMapAlarmStatus and the StopAlarm methods find it. It runs as
        /// a background thread so it does not keep the process alive, and it is listed before it
        /// starts. When a thread for the door already exists, that thread is still bound to the
        /// icon it found at start, so CheckMapAlarmStatus restarts the map's threads to pick up the
        /// new icon.
        /// </summary>
        protected void CreateThreadAlarmDoor(string idDoor)
        {
            if (!CheckDoorThreadExist(idDoor))
            {
                Thread thrd;
                thrd = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(AlarmControl));
                thrd.SetApartmentState(ApartmentState.STA);
                thrd.IsBackground = true;
                thrd.Name = idDoor;
                MainWindow.lstThreadAlarm.Add(thrd);
                thrd.Start(idDoor);
            }
            else
            {
                CheckMapAlarmStatus();
            }
        }

        /// <summary>
        /// Linear search of the shared alarm list by thread name. Returns true for the first thread
        /// named with the door id.
        /// </summary>
        protected bool CheckDoorThreadExist(string idDoor)
        {
            foreach (Thread t in MainWindow.lstThreadAlarm)
            {
                if (t.Name == idDoor)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds one door icon: a Grid holding the status image, the name text and a transparent
        /// Rectangle on top, placed on the canvas at the scaled position. When called from another
        /// thread it re-invokes itself on the UI thread and waits. The Tag array from
        /// GetDoorIconTag carries the door id at element 0 and the door name at element 1, which
        /// the rest of the panel reads. The context menu and tooltip are attached only outside edit
        /// mode.
        /// </summary>
        protected void LoadDoor(string iddoor, string doorName, int height, int width, int location_x, int location_y, double visualMapHeightRatio, double visualMapWidthRatio, string doorType)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<string, string, int, int, int, int, double, double, string>(LoadDoor), iddoor, new object[] { doorName, height, width, location_x, location_y, visualMapHeightRatio, visualMapWidthRatio, doorType });
            }
            else
            {
                try
                {
                    // The int cast truncates toward zero. Example: y 201 × 0.75 = 150.75 gives
                    // 150.
                    int X = (int)(location_x * visualMapWidthRatio);
                    int Y = (int)(location_y * visualMapHeightRatio);
                    int W = (int)(width * visualMapWidthRatio);
                    int H = (int)(height * visualMapHeightRatio);
                    bool isHasCCTV = clsFuncs.IsDoorHasCCTV(iddoor);
                    string str_status = clsFuncs.GetDoorStatusByDoorID(iddoor);

                    Image img = new System.Windows.Controls.Image();
                    img.Name = "img";
                    img.Source = GetDoorImageByDoorStatus(str_status, isHasCCTV);
                    img.Stretch = Stretch.Fill;

                    TextBlock tblDoorName = new TextBlock();
                    tblDoorName.Name = "lblName";
                    tblDoorName.Text = doorName;
                    tblDoorName.TextAlignment = TextAlignment.Center;
                    tblDoorName.VerticalAlignment = VerticalAlignment.Center;
                  
                    Rectangle rect = new System.Windows.Shapes.Rectangle();
                    rect.Name = "rect";
                    rect.Stretch = Stretch.Fill;
                    // A transparent fill, unlike a null fill, makes the rectangle hit-testable, so
                    // clicks over the icon land on it. pnlVisualMap_PreviewMouseLeftButtonDown
                    // maps a Rectangle source back to its parent Grid.
                    rect.Fill = System.Windows.Media.Brushes.Transparent;

                    Grid grd = new Grid();
                    grd.Tag = (object[])clsFuncs.GetDoorIconTag(iddoor, doorName, isHasCCTV, doorType);
                    grd.Width = W;
                    grd.Height = H;
                    // The 30-pixel minimum overrides smaller stored or scaled sizes. A stored 40
                    // in view mode scales to exactly 30, and a stored 20 would still show as 30.
                    // The save reads ActualHeight and ActualWidth, so after an edit the minimum is
                    // what gets written.
                    grd.MinHeight = 30;
                    grd.MinWidth = 30;
                    grd.Children.Add(img);
                    grd.Children.Add(tblDoorName);
                    grd.Children.Add(rect);
                    if (!IngressLib.SystemSettings.IsEditState)
                    {
                        grd.ContextMenu = GetContextMenuByDoorStatus(str_status, isHasCCTV, doorType);
                        BuildDoorToolTip(grd, iddoor, doorName, str_status);
                    }
                    // The save reads these attached properties back with Canvas.GetLeft and
                    // Canvas.GetTop.
                    Canvas.SetLeft(grd, X);
                    Canvas.SetTop(grd, Y);

                    pnlVisualMap.Children.Add(grd);
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("1-99"), "Ingress.Door", "LoadDoor", ex.Message);
                }
            }
        }

        // Get Door Selected Container By IDDoor
        protected Grid GetDoorByDoorID(string idDoor)
        {
            // Finds the icon Grid whose Tag element 0 equals the door id, marshalling to the UI
            // thread for callers such as the flashing threads. Returns null when no icon matches
            // or when any exception occurs, for example on a child that is not a Grid.
            if (!this.Dispatcher.CheckAccess())
            {
                return (Grid)this.Dispatcher.Invoke(DispatcherPriority.Normal, new Func<string, Grid>(this.GetDoorByDoorID), idDoor);
            }
            else
            {
                try
                {
                    foreach (UIElement element in pnlVisualMap.Children)
                    {
                        Grid grd = element as Grid;
                        if (((object[])grd.Tag)[0].ToString() == idDoor)
                            return grd;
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
        /// Switches mouse handling between edit and view mode, and clears the selection and the
        /// door settings bar item. Each handler is removed before it is added; removing an absent
        /// handler does nothing, so repeated calls never stack duplicates. Edit mode hooks the drag
        /// handlers on the control and canvas and strips the per-icon handlers, so clicks select
        /// and drag instead of opening live view. View mode drops the drag handlers and hooks
        /// click, right-click and hover on each icon present now. Icons added later get no handlers
        /// until the next call.
        /// </summary>
        private void SetMouseEvent(bool editMode)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action<bool>)this.SetMouseEvent, editMode);
            }
            else
            {
                try
                {
                    gCurrentSelectedDoor = null;
                    MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings("", false, "");
                    if (editMode)
                    {
                        this.MouseLeftButtonDown -= new MouseButtonEventHandler(Map_MouseLeftButtonDown);
                        this.MouseLeftButtonUp -= new MouseButtonEventHandler(Map_MouseLeftButtonUp);
                        this.MouseMove -= new MouseEventHandler(Map_MouseMove);
                        this.MouseLeave -= new MouseEventHandler(Map_MouseLeave);
                        pnlVisualMap.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(pnlVisualMap_PreviewMouseLeftButtonDown);
                        // Hooking button-up on the canvas preview route ends a drag even when a
                        // child marks the bubbling event handled.
                        pnlVisualMap.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(Map_MouseLeftButtonUp);
                        this.MouseLeftButtonDown += new MouseButtonEventHandler(Map_MouseLeftButtonDown);
                        this.MouseLeftButtonUp += new MouseButtonEventHandler(Map_MouseLeftButtonUp);
                        this.MouseMove += new MouseEventHandler(Map_MouseMove);
                        this.MouseLeave += new MouseEventHandler(Map_MouseLeave);
                        pnlVisualMap.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(pnlVisualMap_PreviewMouseLeftButtonDown);
                        pnlVisualMap.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Map_MouseLeftButtonUp);
                        foreach (Grid grd in pnlVisualMap.Children)
                        {
                            grd.MouseLeftButtonDown -= new MouseButtonEventHandler(grd_MouseLeftButtonDown);
                            grd.MouseRightButtonDown -= new MouseButtonEventHandler(grd_MouseRightButtonDown);
                            grd.MouseEnter -= new MouseEventHandler(grd_MouseEnter);
                            grd.MouseLeave -= new MouseEventHandler(grd_MouseLeave);
                        }
                    }
                    else
                    {
                        this.MouseLeftButtonDown -= new MouseButtonEventHandler(Map_MouseLeftButtonDown);
                        this.MouseLeftButtonUp -= new MouseButtonEventHandler(Map_MouseLeftButtonUp);
                        this.MouseMove -= new MouseEventHandler(Map_MouseMove);
                        this.MouseLeave -= new MouseEventHandler(Map_MouseLeave);
                        pnlVisualMap.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(pnlVisualMap_PreviewMouseLeftButtonDown);
                        pnlVisualMap.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(Map_MouseLeftButtonUp);
                        foreach (Grid grd in pnlVisualMap.Children)
                        {
                            grd.MouseLeftButtonDown -= new MouseButtonEventHandler(grd_MouseLeftButtonDown);
                            grd.MouseRightButtonDown -= new MouseButtonEventHandler(grd_MouseRightButtonDown);
                            grd.MouseEnter -= new MouseEventHandler(grd_MouseEnter);
                            grd.MouseLeave -= new MouseEventHandler(grd_MouseLeave);
                            grd.MouseLeftButtonDown += new MouseButtonEventHandler(grd_MouseLeftButtonDown);
                            grd.MouseRightButtonDown += new MouseButtonEventHandler(grd_MouseRightButtonDown);
                            grd.MouseEnter += new MouseEventHandler(grd_MouseEnter);
                            grd.MouseLeave += new MouseEventHandler(grd_MouseLeave);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Leaving the control ends the drag, since a button released outside it would not reach
        /// Map_MouseLeftButtonUp.
        /// </summary>
        private void Map_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                StopDragging();
                e.Handled = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ends a drag on button release. The selection and its adorner stay, so the released icon
        /// can still be removed.
        /// </summary>
        private void Map_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                StopDragging();
                e.Handled = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears both drag flags, but only when a press started a drag. originalElement and its
        /// adorner are kept.
        /// </summary>
        private void StopDragging()
        {
            try
            {
                if (isInDrag)
                {
                    isInDrag = false;
                    isInDrag2 = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves the pressed icon with the pointer once the move exceeds the system minimum drag
        /// distance on either axis, so a plain click does not nudge it. The grab offset is kept.
        /// Example: an icon at left 100, pressed at x 110, with the pointer now at 150, gives
        /// newLeft 150 − (110 − 100) = 140. A position is applied only when the icon stays fully
        /// inside the canvas with left and top above 0; otherwise it stays at the last accepted
        /// spot.
        /// </summary>
        private void Map_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (isInDrag)
                {
                    if (!isInDrag2 && (Math.Abs(e.GetPosition(pnlVisualMap).X - startingClickPosition.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(e.GetPosition(pnlVisualMap).Y - startingClickPosition.Y) > SystemParameters.MinimumVerticalDragDistance))
                        isInDrag2 = true;
                    if (isInDrag2)
                    {
                        Point currentPosition = Mouse.GetPosition(pnlVisualMap);
                        Grid grd = originalElement as Grid;
                        double newLeft = currentPosition.X - (startingClickPosition.X - originalLeft);
                        double newTop = currentPosition.Y - (startingClickPosition.Y - originalTop);
                        if (newLeft > 0 && newLeft <= pnlVisualMap.ActualWidth - grd.ActualWidth && newTop > 0 && newTop <= pnlVisualMap.ActualHeight - grd.ActualHeight)
                        {
                            Canvas.SetTop(originalElement, newTop);
                            Canvas.SetLeft(originalElement, newLeft);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs for presses that reach the control unhandled. The canvas preview handler marks
        /// presses on an icon as handled, so this clears the selection for clicks elsewhere.
        /// </summary>
        private void Map_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RemoveElementSelection();
        }

        /// <summary>
        /// Drops the current selection: it disables Remove Door, removes the first adorner on the
        /// element (the single ResizingAdorner added on press) and forgets the element. Does
        /// nothing when no element is selected.
        /// </summary>
        protected void RemoveElementSelection()
        {
            try
            {
                if (isElementSelected)
                {
                    isElementSelected = false;
                    btnRemoveDoor.IsEnabled = false;
                    if (originalElement != null)
                    {
                        myAdornerLayer.Remove(myAdornerLayer.GetAdorners(originalElement)[0]);
                        originalElement = null;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Edit-mode press on the canvas. Any previous selection is dropped first, so only one
        /// adorner exists at a time. A press on the canvas background does nothing more. A press on
        /// part of an icon starts a drag and selects that icon.
        /// </summary>
        private void pnlVisualMap_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (isElementSelected)
                {
                    isElementSelected = false;
                    btnRemoveDoor.IsEnabled = false;
                    if (originalElement != null)
                    {
                        myAdornerLayer.Remove(myAdornerLayer.GetAdorners(originalElement)[0]);
                        originalElement = null;
                    }
                }
                if (e.Source != pnlVisualMap)
                {
                    isInDrag = true;
                    startingClickPosition = e.GetPosition(pnlVisualMap);
                    // Image, TextBlock and Rectangle are the icon's children, so their parent is
                    // the icon Grid; any other source is taken to be the icon itself. Types are
                    // compared by their full name strings.
                    string sourceType = e.Source.GetType().ToString();
                    if (sourceType == typeof(Image).ToString() || sourceType == typeof(TextBlock).ToString() || sourceType == typeof(Rectangle).ToString())
                    {
                        FrameworkElement element = e.Source as FrameworkElement;
                        originalElement = element.Parent as UIElement;
                    }
                    else
                    {
                        originalElement = e.Source as UIElement;
                    }
                    // Map_MouseMove uses the press point and the icon's Canvas position recorded
                    // here to keep the grab offset.
                    originalLeft = Canvas.GetLeft(originalElement);
                    originalTop = Canvas.GetTop(originalElement);
                    myAdornerLayer = AdornerLayer.GetAdornerLayer(originalElement);
                    myAdornerLayer.Add(new ResizingAdorner(originalElement));
                    isElementSelected = true;
                    btnRemoveDoor.IsEnabled = IngressLib.UserPrivilege.Monitoring.AddRemoveDoor;
                    // Marking the press handled keeps it from bubbling to the control's
                    // Map_MouseLeftButtonDown, which would remove the selection just made.
                    e.Handled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the hover tooltip as a fixed 300 by 100 grid of four 25-pixel rows, each holding
        /// a caption, a colon and a value. The controller's icon name and IP address are fetched by
        /// door id through ref parameters. The tooltip is built once when the icon is created, so
        /// it keeps the status text from load time; the refresh methods change the image and menu
        /// but not the tooltip. An exception leaves the icon without a tooltip.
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
                string iconName = string.Empty;
                clsFuncs.GetDoorIconNameIPAddressByDoorID(idDoor, ref iconName, ref ipAddress);
                BindToolTip(strControllerName, iconName, 0, gridToolTip);
                BindToolTip(strStatus, ipAddress, 1, gridToolTip);
                BindToolTip(strDoorName, doorName, 2, gridToolTip);
                BindToolTip(strLastTransactionTime, clsFuncs.ConvertDoorStatusToMultilangual(doorStatus), 3, gridToolTip);
                grd.ToolTip = gridToolTip;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills one tooltip row: caption in column 0, a colon in the narrow column 1 and the value
        /// in column 2.
        /// </summary>
        protected void BindToolTip(string label, string text, int row, Grid gridToolTip)
        {
            gridToolTip.Children.Add(GetToolTipLabel(label, row, 0));
            gridToolTip.Children.Add(GetToolTipLabel(":", row, 1));
            gridToolTip.Children.Add(GetToolTipLabel(text, row, 2));
        }

        /// <summary>
        /// Label widths follow the column layout: 5 pixels for the colon column and 150 for the
        /// caption and value.
        /// </summary>
        protected Label GetToolTipLabel(string text, int row, int col)
        {
            Label lbl = new Label();
            lbl.SetValue(Grid.RowProperty, row);
            lbl.SetValue(Grid.ColumnProperty, col);
            lbl.Content = text;
            if (col == 1)
                lbl.Width = 5;
            else
                lbl.Width = 150;
            return lbl;
        }

        protected RowDefinition GetRowDefination()
        {
            RowDefinition rowDef = new RowDefinition();
            rowDef.Height = new GridLength(25, GridUnitType.Pixel);
            return rowDef;
        }

        /// <summary>
        /// symCol gives the fixed 5-pixel colon column. The other columns share the remaining width
        /// equally as star columns.
        /// </summary>
        protected ColumnDefinition GetColumnDefination(bool symCol)
        {
            ColumnDefinition colDef = new ColumnDefinition();
            if (symCol)
                colDef.Width = new GridLength(5, GridUnitType.Pixel);
            else
                colDef.Width = new GridLength(1, GridUnitType.Star);
            return colDef;
        }

        /// <summary>
        /// View-mode left click. It highlights the icon, re-reads the door's status, and updates
        /// the door settings bar item with that status and Tag values 2 and 3. The refresh methods
        /// pass those same values as the camera flag and door type. A double click, seen as
        /// ClickCount 2 on the second press, also opens live view for the door.
        /// </summary>
        protected void grd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid grd = sender as Grid;
                if (grd != null)
                {
                    SetDoorSelected(grd);
                    if (gCurrentSelectedDoor != null)
                    {
                        string doorStatus = clsFuncs.GetDoorStatusByDoorID(((object[])gCurrentSelectedDoor.Tag)[0].ToString());
                        MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings(doorStatus, clsCommon.ToBoolean(clsGeneralFunction.GetChildControlTagOfGrid(gCurrentSelectedDoor, 2)), clsGeneralFunction.GetChildControlTagOfGrid(gCurrentSelectedDoor, 3));
                        if (e.ClickCount == 2)
                        {
                            ShowLiveView(((object[])gCurrentSelectedDoor.Tag)[0].ToString());
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Right click selects and highlights the door before its context menu opens and updates
        /// the settings bar item. It does not open live view.
        /// </summary>
        protected void grd_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid grd = sender as Grid;
                if (grd != null)
                {
                    SetDoorSelected(grd);
                    if (gCurrentSelectedDoor != null)
                    {
                        string doorStatus = clsFuncs.GetDoorStatusByDoorID(((object[])gCurrentSelectedDoor.Tag)[0].ToString());
                        MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings(doorStatus, clsCommon.ToBoolean(clsGeneralFunction.GetChildControlTagOfGrid(gCurrentSelectedDoor, 2)), clsGeneralFunction.GetChildControlTagOfGrid(gCurrentSelectedDoor, 3));
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves the highlight: it clears the glow on the previous icon and gives the new one a
        /// light-sky-blue glow (shadow depth 0, blur radius 12). Passing the current icon again
        /// re-applies the glow, which RefreshDoorStatus relies on. A null argument only clears the
        /// glow and leaves gCurrentSelectedDoor unchanged.
        /// </summary>
        protected void SetDoorSelected(Grid door)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action<Grid>)this.SetDoorSelected, door);
            }
            else
            {
                try
                {
                    if (gCurrentSelectedDoor != null)
                    {
                        gCurrentSelectedDoor.Effect = null;
                    }
                    if (door != null)
                    {
                        System.Windows.Media.Effects.DropShadowEffect effect = new System.Windows.Media.Effects.DropShadowEffect();
                        effect.ShadowDepth = 0;
                        effect.Color = Colors.LightSkyBlue;
                        effect.Opacity = 1;
                        effect.BlurRadius = 12;
                        door.Effect = effect;
                        gCurrentSelectedDoor = door;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shows the hand cursor over an icon in view mode; grd_MouseLeave restores the arrow.
        /// </summary>
        protected void grd_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Hand;
            }
            catch
            {
            }
        }

        protected void grd_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Arrow;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes the selected icon from the canvas only. The save deletes the door's database
        /// link when UpdateMap_DoorBackground no longer finds the door among the canvas children.
        /// With nothing selected, a warning is shown.
        /// </summary>
        private void btnRemoveDoor_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                if (originalElement == null)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MapsSelectDoorToRemove"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                }
                else
                {
                    Grid grd = originalElement as Grid;
                    RemoveDoor(((object[])grd.Tag)[0].ToString());
                }
            }
            catch
            {
                MainWindow.ShowMessageBox("Failed to remove the door from the map.", IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
            }
        }

        /// <summary>
        /// Shows a picked image as the map background right away and remembers its path for the
        /// save, which does the upload. Size is checked in whole kilobytes by integer division:
        /// 1,500,000 bytes gives 1464, which is accepted only if it is below
        /// SystemSettings.FileSize. The panel is set to 960 by 365 for editing. Any exception shows
        /// the load-failed message.
        /// </summary>
        private void btnBackground_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                ofd.Filter = "Image|*.jpg;*.png;*.gif;*.bmp";
                ofd.CheckFileExists = true;
                ofd.CheckPathExists = true;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.IO.FileInfo fileInfo = new FileInfo(ofd.FileName);
                    long filesize = fileInfo.Length;
                    if (((filesize / 1024)) < IngressLib.SystemSettings.FileSize)
                    {
                        if (pnlVisualMap.Background != null)
                        {
                            pnlVisualMap.Background = null;
                        }
                        strSourcefileName = ofd.FileName;
                        ImageBrush image = new ImageBrush();
                        image.Stretch = Stretch.Fill;
                        image.ImageSource = new BitmapImage(new Uri(strSourcefileName));
                        pnlVisualMap.Background = image;
                        pnlVisualMap.Width = 960;
                        pnlVisualMap.Height = 365;
                        image = null;
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsCommon.ShowStringMessage_AddItemName_NoBorder(clsFuncs.PopulateMultilangual(IngressLib.SystemSettings.LanguageCode, "MapsLoadSizeLimit"), IngressLib.SystemSettings.FileSize.ToString()), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                    }
                }
            }
            catch
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MapsLoadFileFailed"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
            }
        }

        #region General doors 

        /// <summary>
        /// Saves and reloads the map, then shows the filter controls that btnEdit_Click hid.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            StoreMap(true);
            checkAlarm2.Visibility = Visibility.Visible;
            checkAll2.Visibility = Visibility.Visible;
            checkFail2.Visibility = Visibility.Visible;
            checkNormal2.Visibility = Visibility.Visible;
            txtDeviceID.Visibility = Visibility.Visible;
            btnSelDoor.Visibility = Visibility.Visible;
            lblDeviceID.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Validates the name before saving. A blank name, or one that CheckTreeNodeExistAlready
        /// reports under the selected tree node, shows a warning, focuses the name box and returns
        /// false. loadMap chooses whether the map is reloaded in view mode after a successful save.
        /// StoreMapsDetails resets the wait cursor set here on each of its paths.
        /// </summary>
        public bool StoreMap(bool loadMap)
        {
            if (MainWindow.IsServerConfigurationChange())
                return false;

            try
            {
                if (txtName.Text.Trim() != "")
                {
                    if (clsGeneralFunction.CheckTreeNodeExistAlready(MainWindow.selectedNode, txtName.Text.Trim()) == false)
                    {
                        ShowWaitCursor();
                        return StoreMapsDetails(loadMap);
                    }
                    else
                    {
                        ShowArrowCursor();
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.TreeNode_DuplicateName, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Window);
                        txtName.Focus();
                    }
                }
                else
                {
                    ShowArrowCursor();
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.TreeNode_BlankName, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Window);
                    txtName.Focus();
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Runs the save in a fixed order. Clearing the selection first removes the adorner before
        /// the canvas may be cleared. Doors linked to another map stop the save. The three writes
        /// are chained with &amp;&amp;, so a failed name or description update skips the door and
        /// image writes, while writes already done stay. On success, edit mode ends and
        /// strSourcefileName is cleared so the image is not uploaded again. With loadMap, the map
        /// is rebuilt from the database in view mode and its alarm threads are restarted.
        /// </summary>
        protected bool StoreMapsDetails(bool loadMap)
        {
            try
            {
                RemoveElementSelection();
                if (!CheckDoorIsAddedToAnotherMap())
                {
                    if (UpdateMapBasicInfo() && UpdateMap_DoorBackground() && UploadImageToServer())
                    {
                        IngressLib.SystemSettings.IsEditState = false;
                        strSourcefileName = "";
                        if (loadMap)
                        {
                            RemoveAllDoorAndLabel();
                            LoadVisualMapDetails();
                            SetMouseEvent(false);
                            ShowControlVisibility(false);
                            CheckMapAlarmStatus();
                        }
                        ReloadSelectedItem();
                        ShowArrowCursor();
                        return true;
                    }
                    else
                    {
                        ShowArrowCursor();
                        MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                        return false;
                    }
                }
                else
                {
                    ShowArrowCursor();
                    MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                    return false;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("1-88"), "Ingress.Door", "StoreMapsDetails", ex.Message);
                ShowArrowCursor();
                MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
                return false;
            }
        }

        /// <summary>
        /// Writes the name and description only when the trimmed text differs from row 0 of
        /// dtDoorMap, and adds an audit entry holding the old and new values. A renamed map also
        /// gets its new name in element 1 of the selected tree node's Tag. Returns false at the
        /// first update the database call rejects.
        /// </summary>
        protected bool UpdateMapBasicInfo()
        {
            string visualMapNameOld = dtDoorMap.Rows[0]["VisualMapName"].ToString();
            string visualMapDescriptionOld = dtDoorMap.Rows[0]["VisualMapDescription"].ToString();

            if (!visualMapNameOld.Equals(txtName.Text.Trim()))
            {
                if (clsFuncs.UpdateVisualMapNameByID(MainWindow.selectedVisualMapID.ToString(), txtName.Text.Trim()))
                {
                    ((object[])MainWindow.selectedNode.Tag)[1] = txtName.Text.Trim();

                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.VisualsMap.ToString(), "VisualMap_name", MainWindow.selectedVisualMapID.ToString(), visualMapNameOld, "", visualMapNameOld, txtName.Text.Trim(), clsConst.ResourceKey_Updated);
                }
                else
                {
                    return false;
                }
            }
            if (!visualMapDescriptionOld.Equals(txtDescription.Text.Trim()))
            {
                if (clsFuncs.UpdateVisualMapDescriptionByID(MainWindow.selectedVisualMapID.ToString(), txtDescription.Text.Trim()))
                {
                    // The description audit entry is keyed by the map's old name, as read before
                    // any rename.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.VisualsMap.ToString(), "VisualMap_description", MainWindow.selectedVisualMapID.ToString(), visualMapNameOld, "", visualMapDescriptionOld, txtDescription.Text.Trim(), clsConst.ResourceKey_Updated);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Saves door links by diffing the canvas against dtDoorMapLocal. First it snapshots each
        /// icon's id, name, Canvas left/top and actual height/width as strings. It then deletes
        /// links for loaded doors no longer on the canvas and inserts doors missing from the
        /// baseline. For the remaining doors it updates location and size separately when their
        /// text differs. A database call that returns false gets no audit entry and does not stop
        /// the loop. The method returns true unless an exception escapes to StoreMapsDetails.
        /// </summary>
        protected bool UpdateMap_DoorBackground()
        {
            string strVisualMapName = dtDoorMap.Rows[0]["VisualMapName"].ToString();
            using (DataTable dtDoorNew = new DataTable())
            {
                dtDoorNew.Clear();
                dtDoorNew.Columns.Add("iddoor");
                dtDoorNew.Columns.Add("doorName");
                dtDoorNew.Columns.Add("location_x");
                dtDoorNew.Columns.Add("location_y");
                dtDoorNew.Columns.Add("height");
                dtDoorNew.Columns.Add("width");

                foreach (UIElement element in pnlVisualMap.Children)
                {
                    Grid grd = element as Grid;
                    string iddoor = ((object[])grd.Tag)[0].ToString();
                    string doorName = ((object[])grd.Tag)[1].ToString();
                    // Values are compared as text later. A baseline of "150" matches a left of
                    // 150, but a dragged left of 140.5 gives "140.5" and causes an update.
                    string intLeft = Canvas.GetLeft(element).ToString();
                    string intTop = Canvas.GetTop(element).ToString();
                    string grdHeight = grd.ActualHeight.ToString();
                    string grdWidth = grd.ActualWidth.ToString();
                    dtDoorNew.Rows.Add(iddoor, doorName, intLeft, intTop, grdHeight, grdWidth);
                }

                // Deletion pass: a loaded door whose id is absent from the snapshot was removed
                // from the canvas.
                foreach (DataRow drOld in dtDoorMapLocal.Rows)
                {
                    bool doorExist = false;
                    foreach (DataRow drNew in dtDoorNew.Rows)
                    {
                        if (drOld["idDoor"].ToString() == drNew["iddoor"].ToString())
                        {
                            doorExist = true;
                            break;
                        }
                    }

                    if (!doorExist)
                    {
                        if (clsFuncs.RemoveDoorFromVisualMap(drOld["idDoor"].ToString()))
                        {
                            clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.VisualsMap.ToString(), clsConst.ResourceKey_Door, MainWindow.selectedVisualMapID.ToString(), strVisualMapName, clsConst.ResourceKey_Updated, drOld["doorName"].ToString(), drOld["idDoor"].ToString(), clsConst.ResourceKey_Deleted, drOld["doorName"].ToString() + "," + drOld["idDoor"].ToString(), "", clsConst.ResourceKey_Deleted);
                        }
                    }
                }

                // Insert and update pass: the baseline row with the same id supplies the old
                // location and size for the comparison and the audit text.
                foreach (DataRow dr in dtDoorNew.Rows)
                {
                    bool doorExist = false;
                    string oldLoc_X = "";
                    string oldLoc_Y = "";
                    string oldHeight = "";
                    string oldWidth = "";
                    foreach (DataRow drOld in dtDoorMapLocal.Rows)
                    {
                        if (dr["iddoor"].ToString() == drOld["idDoor"].ToString())
                        {
                            oldLoc_X = drOld["location_x"].ToString();
                            oldLoc_Y = drOld["location_y"].ToString();
                            oldHeight = drOld["height"].ToString();
                            oldWidth = drOld["width"].ToString();
                            doorExist = true;
                            break;
                        }
                    }
                    if (!doorExist)
                    {
                        if (clsFuncs.InsertDoorToVisualMap(MainWindow.selectedVisualMapID.ToString(), dr["iddoor"].ToString(), dr["location_x"].ToString(), dr["location_y"].ToString(), dr["height"].ToString(), dr["width"].ToString()))
                        {
                            clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.VisualsMap.ToString(), clsConst.ResourceKey_Door, MainWindow.selectedVisualMapID.ToString(), strVisualMapName, clsConst.ResourceKey_Added, dr["doorName"].ToString(), dr["iddoor"].ToString(), clsConst.ResourceKey_Location, "", dr["location_x"].ToString() + "," + dr["location_y"].ToString(), clsConst.ResourceKey_Added);
                        }
                    }
                    else
                    {
                        if ((dr["location_x"].ToString() != oldLoc_X) || (dr["location_y"].ToString() != oldLoc_Y))
                        {
                            if (clsFuncs.UpdateDoorLocationInVisualMap(dr["iddoor"].ToString(), dr["location_x"].ToString(), dr["location_y"].ToString()))
                            {
                                clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.VisualsMap.ToString(), clsConst.ResourceKey_Door, MainWindow.selectedVisualMapID.ToString(), strVisualMapName, clsConst.ResourceKey_Updated, dr["doorName"].ToString(), dr["iddoor"].ToString(), clsConst.ResourceKey_Location, oldLoc_X + "," + oldLoc_Y, dr["location_x"].ToString() + "," + dr["location_y"].ToString(), clsConst.ResourceKey_Updated);
                            }
                        }
                        if ((dr["height"].ToString() != oldHeight) || (dr["width"].ToString() != oldWidth))
                        {
                            if (clsFuncs.UpdateDoorSizeInVisualMap(dr["iddoor"].ToString(), dr["height"].ToString(), dr["width"].ToString()))
                            {
                                clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.VisualsMap.ToString(), clsConst.ResourceKey_Door, MainWindow.selectedVisualMapID.ToString(), strVisualMapName, clsConst.ResourceKey_Updated, dr["doorName"].ToString(), dr["iddoor"].ToString(), clsConst.ResourceKey_Sizes, oldHeight + " x " + oldWidth, dr["height"].ToString() + " x " + dr["width"].ToString(), clsConst.ResourceKey_Updated);
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Refreshes the selected tree node with the saved name. The header is set through
        /// FormatHeaderName, and the Tag becomes a new array of map id, name and "VisualMap" twice.
        /// </summary>
        protected void ReloadSelectedItem()
        {
            try
            {
                string visualMapName = txtName.Text.Trim();
                TreeViewItem tvi = MainWindow.selectedNode;
                tvi.Header = clsGeneralFunction.FormatHeaderName("VisualMap", visualMapName);
                tvi.Tag = (object[])new object[] { MainWindow.selectedVisualMapID.ToString(), visualMapName, "VisualMap", "VisualMap" };
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true and shows an error naming the door when any icon's door is linked to a
        /// different map. A map id of 0 or the current map's id passes. Any exception also returns
        /// true, which blocks the save.
        /// </summary>
        protected bool CheckDoorIsAddedToAnotherMap()
        {
            try
            {
                foreach (UIElement element in pnlVisualMap.Children)
                {
                    Grid grd = element as Grid;
                    string idDoor = ((object[])grd.Tag)[0].ToString();
                    int visualMapID = clsFuncs.GetVisualMapIDByDoorID(idDoor);
                    if (visualMapID == 0 || visualMapID == MainWindow.selectedVisualMapID)
                    {
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msg_DoorAlreadyAddedDestinationMap1") + " " + strDoorName + clsFuncs.PopulateMultilangual("msg_DoorAlreadyAddedDestinationMap2") + ((object[])grd.Tag)[1].ToString(), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return true;
            }
        }
        #endregion

        #region visual map image
        /// <summary>
        /// Runs only when a new background was picked. The file is loaded through
        /// Function.LoadBitmapUnlocked, saved as a JPEG at quality 80 to VisualMapTemp.jpg in the
        /// working directory, read back as bytes and uploaded with the .jpg extension. An audit
        /// entry is written only when the upload call succeeds. The same bytes then become the
        /// canvas background. strSourcefileName points at the temp file until StoreMapsDetails
        /// clears it. Any exception returns false, which StoreMapsDetails reports as a failed
        /// update.
        /// </summary>
        protected bool UploadImageToServer()
        {
            try
            {
                if (strSourcefileName != "")
                {
                    if (pnlVisualMap.Background != null)
                    {
                        pnlVisualMap.Background = null;
                    }
                    long quality = 80;
                    string visualMapFilePath = "VisualMapTemp.jpg";
                    imgBackground = Function.LoadBitmapUnlocked(strSourcefileName);
                    Function.SaveJpg(imgBackground, visualMapFilePath, quality);
                    strSourcefileName = visualMapFilePath;
                    using (FileStream fs = new FileStream(strSourcefileName, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader br = new BinaryReader(fs))
                        {
                            byte[] imageData = br.ReadBytes((int)fs.Length);
                            if (clsFuncs.UploadVisualImageToDB(MainWindow.selectedVisualMapID, imageData, System.IO.Path.GetExtension(strSourcefileName)))
                            {
                                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.VisualsMap.ToString(), clsConst.ResourceKey_VisualMapImage, MainWindow.selectedVisualMapID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsConst.ResourceKey_Updated, "", "", clsConst.ResourceKey_Updated);
                            }
                            fs.Close();
                            br.Close();

                            using (System.IO.MemoryStream mStream = new System.IO.MemoryStream())
                            {
                                mStream.Write(imageData, 0, imageData.Length);
                                mStream.Position = 0;
                                BitmapImage bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                bitmapImage.StreamSource = mStream;
                                bitmapImage.EndInit();
                                ImageBrush image = new ImageBrush();
                                image.Stretch = Stretch.Fill;
                                image.ImageSource = bitmapImage;
                                pnlVisualMap.BeginInit();
                                pnlVisualMap.Background = image;
                                pnlVisualMap.EndInit();
                                image = null;
                                bitmapImage = null;
                            }
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Decodes the map's stored base64 image into the canvas background and sizes the panel
        /// from the stored image width and height. View mode uses 0.75 of the height for both
        /// Height and MinHeight. Edit mode sets MinHeight to the full height, and because WPF lets
        /// MinHeight win over Height, the panel is then full height. Example: a 960 by 480 image
        /// gives a 960 by 360 panel in view mode and 960 by 480 in edit mode. Returns false on any
        /// exception; LoadVisualMapDetails ignores the result.
        /// </summary>
        protected bool DownloadImageFromServer(string idVisualMap)
        {
            try
            {
                using (DataTable dt = clsFuncs.GetVisualMapInfoFromDB(idVisualMap))
                {
                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            string strbase64 = dt.Rows[0]["visualMapBackgroundBase64"].ToString().Trim();
                            byte[] bytes = System.Convert.FromBase64String(strbase64);
                            System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                            mStream.Write(bytes, 0, bytes.Length);
                            mStream.Position = 0;
                            BitmapImage bitmapImage = new BitmapImage();
                            bitmapImage.BeginInit();
                            bitmapImage.StreamSource = mStream;
                            bitmapImage.EndInit();
                            ImageBrush image = new ImageBrush();
                            image.Stretch = Stretch.Fill;
                            image.ImageSource = bitmapImage;
                            pnlVisualMap.Background = image;
                            int width = clsCommon.ToInt(dt.Rows[0]["visualMapImageWidth"].ToString());
                            int height = clsCommon.ToInt(dt.Rows[0]["visualMapImageHeight"].ToString());
                            if (IngressLib.SystemSettings.IsEditState)
                            {
                                pnlVisualMap.MinWidth = width;
                                pnlVisualMap.MinHeight = height;
                                pnlVisualMap.Height = height * 0.75;
                                pnlVisualMap.Width = width;
                            }
                            else
                            {
                                pnlVisualMap.MinWidth = width;
                                pnlVisualMap.MinHeight = height * 0.75;
                                pnlVisualMap.Height = height * 0.75;
                                pnlVisualMap.Width = width;
                            }
                            image = null;
                        }
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Removes the first icon with the door id. The break matters, because changing Children
        /// inside the foreach would make the next iteration throw. Exceptions are swallowed.
        /// </summary>
        protected void RemoveDoor(string idDoor)
        {
            try
            {
                foreach (UIElement element in pnlVisualMap.Children)
                {
                    Grid grd = element as Grid;
                    if (((object[])grd.Tag)[0].ToString() == idDoor)
                    {
                        pnlVisualMap.Children.Remove(element);
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region update local function
        /// <summary>
        /// Clears the background and all icons, but only when a background is set; with no
        /// background, the icons are left as they are.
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
                    pnlVisualMap.Children.Clear();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Body of a flashing thread; the parameter is the door id. Through the dispatcher, it puts
        /// mouse handling in view mode and switches the toolbar to the alarm state: Edit off, and
        /// Stop Alarm on for users with the reset privilege. The icon is looked up once. If the
        /// door has no icon, the thread ends at once, but its entry remains in the list. Otherwise
        /// it alternates the blue and yellow image every second until the thread is aborted. It
        /// keeps using the Grid it found even after the canvas is rebuilt.
        /// </summary>
        public void AlarmControl(object iddoor)
        {
            SetMouseEvent(false);
            ShowControlEnableState_OnAlarm(true);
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
        /// True when column 0 of any row equals the door id. False when nothing matches or an
        /// exception occurs.
        /// </summary>
        protected bool CheckDoorUnderVisualMap(DataTable dtDoor, string iddoor)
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
        /// Under the list lock, restarts in place every flashing thread whose door belongs to the
        /// selected map. The old thread is aborted, and a new one with the same name takes its slot
        /// and starts. The new thread looks up the icon again. This is needed after the canvas is
        /// rebuilt, because the old thread still holds the removed Grid. Threads of other maps keep
        /// running.
        /// </summary>
        protected void CheckMapAlarmStatus()
        {
            try
            {
                lock (MainWindow.lstThreadAlarm)
                {
                    int intVisualMapID = MainWindow.selectedVisualMapID;
                    for (int i = 0; i <= MainWindow.lstThreadAlarm.Count - 1; i++)
                    {
                        string strDoorID = MainWindow.lstThreadAlarm[i].Name;
                        if (clsFuncs.GetVisualMapIDByDoorID(strDoorID) == intVisualMapID)
                        {
                            MainWindow.lstThreadAlarm[i].Abort();
                            MainWindow.lstThreadAlarm[i] = new Thread(new ParameterizedThreadStart(AlarmControl));
                            MainWindow.lstThreadAlarm[i].SetApartmentState(System.Threading.ApartmentState.MTA);
                            MainWindow.lstThreadAlarm[i].IsBackground = true;
                            MainWindow.lstThreadAlarm[i].Name = strDoorID;
                            MainWindow.lstThreadAlarm[i].Start(strDoorID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("2-63"), "Ingress.Door", "CheckMapAlarmStatus", ex.Message);
            }
        }

        /// <summary>
        /// One stop-alarm command for the door, as returned by Client.Client_StopAlarm, with CRLF
        /// appended so several commands can be joined into one send.
        /// </summary>
        protected string GetSendServerMsg(string idDoor)
        {
            return Client.Client_StopAlarm(IngressLib.SystemSettings.SystemUserID, idDoor) + "\r\n";
        }

        /// <summary>
        /// Stop Alarm
        /// </summary>
        public void StopAlarm(string idDoor)
        {
            // Stops alarm flashing without sending anything to the server. An empty or null id
            // handles every thread of the selected map. Each icon returns to the blue image, each
            // thread is aborted, and the threads are collected and removed from the list after the
            // loop, since removing during the foreach would break the enumeration. A specific id
            // handles only that door's thread, breaking right after Remove for the same reason. It
            // then ends the alarm state only if no thread remains for any door of that door's map.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action<string>)this.StopAlarm, idDoor);
            }
            else
            {
                try
                {
                    if (string.IsNullOrEmpty(idDoor))
                    {
                        List<Thread> removeList = new List<Thread>();
                        using (DataTable dtDoor = clsFuncs.GetAllDoorUnderVisualMap(MainWindow.selectedVisualMapID.ToString()))
                        {
                            foreach (Thread thr in MainWindow.lstThreadAlarm)
                            {
                                string strDoorID = thr.Name;
                                if (CheckDoorUnderVisualMap(dtDoor, strDoorID))
                                {
                                    Grid grd = GetDoorByDoorID(strDoorID);
                                    if (grd != null)
                                    {
                                        DoorSetAlarm(grd, false);
                                    }
                                    thr.Abort();
                                    removeList.Add(thr);
                                }
                            }
                            lock (MainWindow.lstThreadAlarm)
                            {
                                foreach (Thread thr in removeList)
                                {
                                    MainWindow.lstThreadAlarm.Remove(thr);
                                }

                            }
                        }
                        // Resets the sound priority and stops the alert sound, then restores
                        // view-mode mouse handling and the non-alarm toolbar state.
                        IngressLib.SystemSettings.SoundPriority = 0;
                        MainWindow.gAlertSound_Current.Stop();
                        SetMouseEvent(false);
                        ShowControlEnableState_OnAlarm(false);
                    }
                    else
                    {
                        lock (MainWindow.lstThreadAlarm)
                        {
                            foreach (Thread thr in MainWindow.lstThreadAlarm)
                            {
                                if (idDoor == thr.Name)
                                {
                                    Grid grd = GetDoorByDoorID(idDoor);
                                    if (grd != null)
                                    {
                                        DoorSetAlarm(grd, false);
                                    }
                                    thr.Abort();
                                    MainWindow.lstThreadAlarm.Remove(thr);
                                    break;
                                }
                            }
                        }
                        // Uses the map the door belongs to, which need not be the one on screen.
                        string strVisualMapID = clsFuncs.GetVisualMapIDByDoorID(idDoor).ToString();
                        using (DataTable dtDoor = clsFuncs.GetAllDoorUnderVisualMap(strVisualMapID))
                        {
                            if (CheckIsThisVisualMapStillAlarming(dtDoor) == false)
                            {
                                IngressLib.SystemSettings.SoundPriority = 0;
                                MainWindow.gAlertSound_Current.Stop();
                                SetMouseEvent(false);
                                ShowControlEnableState_OnAlarm(false);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("2-64"), "Ingress.Door", "StopAlarm(string)", ex.Message);
                }
            }
        }

        /// <summary>
        /// An empty id means all alarming doors of the selected map.
        /// </summary>
        private void btnStopAlarm_Click(object sender, RoutedEventArgs e)
        {
            StopAlarm_Self("");
        }

        /// <summary>
        /// Stops alarms from this panel and tells the server. It works like StopAlarm, but also
        /// collects one stop-alarm command per stopped door. The commands are passed through
        /// clsCommon.RemoveLastChar(ret, 1) and sent with MainWindow.SendCommandToServer. The door
        /// list is that of the selected map, and threads are only examined when that list has rows.
        /// Finally, the first popup window showing the same map gets StopAlarm with the same id, so
        /// its icons stop flashing too.
        /// </summary>
        public void StopAlarm_Self(string idDoor)
        {
            try
            {
                string ret = "";
                string strVisualMapID = MainWindow.selectedVisualMapID.ToString();
                if (idDoor == "")
                {
                    List<Thread> removeList = new List<Thread>();
                    DataTable dtDoor = clsFuncs.GetAllDoorUnderVisualMap(strVisualMapID);
                    if (dtDoor.Rows.Count > 0)
                    {
                        foreach (Thread thr in MainWindow.lstThreadAlarm)
                        {
                            string strDoorID = thr.Name;
                            if (CheckDoorUnderVisualMap(dtDoor, strDoorID))
                            {
                                Grid grd = GetDoorByDoorID(strDoorID);
                                if (grd != null)
                                {
                                    DoorSetAlarm(grd, false);
                                }
                                thr.Abort();
                                removeList.Add(thr);
                                ret += GetSendServerMsg(strDoorID);
                            }
                        }
                    }
                    lock (MainWindow.lstThreadAlarm)
                    {
                        foreach (Thread thr in removeList)
                        {
                            MainWindow.lstThreadAlarm.Remove(thr);
                        }

                    }
                    MainWindow.SendCommandToServer(clsCommon.RemoveLastChar(ret, 1));
                    IngressLib.SystemSettings.SoundPriority = 0;
                    MainWindow.gAlertSound_Current.Stop();
                    SetMouseEvent(false);
                    ShowControlEnableState_OnAlarm(false);
                }
                else
                {
                    using (DataTable dtDoor = clsFuncs.GetAllDoorUnderVisualMap(strVisualMapID))
                    {
                        if (dtDoor.Rows.Count > 0)
                        {
                            foreach (Thread thr in MainWindow.lstThreadAlarm)
                            {
                                if (thr.Name == idDoor)
                                {
                                    Grid grd = GetDoorByDoorID(idDoor);
                                    if (grd != null)
                                    {
                                        DoorSetAlarm(grd, false);
                                    }
                                    thr.Abort();
                                    ret = GetSendServerMsg(idDoor);
                                    // Removing inside the foreach is followed at once by break, so
                                    // the enumerator is not advanced after the change.
                                    MainWindow.lstThreadAlarm.Remove(thr);
                                    break;
                                }
                            }
                        }
                        MainWindow.SendCommandToServer(clsCommon.RemoveLastChar(ret, 1));
                        if (CheckIsThisVisualMapStillAlarming(dtDoor) == false)
                        {
                            IngressLib.SystemSettings.SoundPriority = 0;
                            MainWindow.gAlertSound_Current.Stop();
                            SetMouseEvent(false);
                            ShowControlEnableState_OnAlarm(false);
                        }
                    }
                }
                // Locks the shared popup list while searching it, as NewWindowThread does while
                // adding to it.
                lock (MainWindow.gTempListOfVisualMapForm)
                {
                    foreach (PopupVisualMap w in MainWindow.gTempListOfVisualMapForm)
                    {
                        if (w.IdVisualMap == strVisualMapID)
                        {
                            w.StopAlarm(idDoor);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("2-64"), "Ingress.Door", "StopAlarm_Self(string)", ex.Message);
            }
        }

        /// <summary>
        /// True when any door row of the table has a thread in the alarm list, matching column 0
        /// against thread names. An exception also returns true, so an error leaves the sound and
        /// toolbar in the alarm state.
        /// </summary>
        protected bool CheckIsThisVisualMapStillAlarming(DataTable dtDoor)
        {
            try
            {
                foreach (DataRow dr in dtDoor.Rows)
                {
                    string strDoorID = dr[0].ToString();
                    foreach (Thread thr in MainWindow.lstThreadAlarm)
                    {
                        if (thr.Name == strDoorID)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Sets the flashing icon's image: border true shows the yellow image and false the blue
        /// one. Tag element 2 equal to "Door" selects the door images, and any other value selects
        /// the intercom images. When called from a flashing thread, it waits on the UI thread. A
        /// stopped alarm keeps the blue image set here until a status refresh picks the image by
        /// status.
        /// </summary>
        protected void DoorSetAlarm(Grid grd, bool border)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action<Grid, bool>)this.DoorSetAlarm, grd, border);
            }
            else
            {
                try
                {
                    if (grd != null)
                    {
                        Image imgDoor = clsGeneralFunction.GetChildControlOfGridByControlTag(grd) as Image;
                        if (imgDoor != null)
                        {
                            if (border)
                            {
                                if (((object[])grd.Tag)[2].ToString() == "Door")
                                {
                                    imgDoor.Source = new BitmapImage(new Uri(clsConst.DoorYellowLink));
                                }
                                else
                                {
                                    imgDoor.Source = new BitmapImage(new Uri(clsConst.IntercomYellowLink));
                                }
                            }
                            else
                            {
                                if (((object[])grd.Tag)[2].ToString() == "Door")
                                {
                                    imgDoor.Source = new BitmapImage(new Uri(clsConst.DoorBlueLink));
                                }
                                else
                                {
                                    imgDoor.Source = new BitmapImage(new Uri(clsConst.InterComBlueLink));
                                }
                            }
                        }
                    }
                }
                catch
                {
                    return;
                }
            }
        }

        #region Show Door Status

        /// <summary>
        /// Refresh Door Status in Map
        /// </summary>
        public void RefreshDoorStatus(string idDoor)
        {
            // An empty id refreshes every icon, otherwise only that one door; the current
            // highlight is then re-applied.
            if (idDoor == "")
                RefreshDoor_Image();
            else
                RefreshSingleDoor_Image(idDoor);

            if (gCurrentSelectedDoor != null)
                SetDoorSelected(gCurrentSelectedDoor);
        }

        /// <summary>
        /// Re-reads each icon's status and sets its image and context menu from it. It uses the
        /// helper's Tag values 0 as door id, 2 as camera flag and 3 as door type. The settings bar
        /// item is updated for the selected door, and cleared when nothing is selected. An
        /// exception stops the loop for the remaining icons and is logged.
        /// </summary>
        protected void RefreshDoor_Image()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)this.RefreshDoor_Image);
            }
            else
            {
                try
                {
                    foreach (UIElement element in pnlVisualMap.Children)
                    {
                        Grid grd = element as Grid;
                        Image imgDoor = clsGeneralFunction.GetChildControlOfGridByControlTag(grd) as Image;
                        string strStatus = clsFuncs.GetDoorStatusByDoorID(clsGeneralFunction.GetChildControlTagOfGrid(grd, 0));
                        bool hasCamera = clsCommon.ToBoolean(clsGeneralFunction.GetChildControlTagOfGrid(grd, 2));
                        imgDoor.Source = GetDoorImageByDoorStatus(strStatus, hasCamera);
                        grd.ContextMenu = GetContextMenuByDoorStatus(strStatus, hasCamera, clsGeneralFunction.GetChildControlTagOfGrid(grd, 3));
                        if (gCurrentSelectedDoor != null)
                        {
                            if (((object[])gCurrentSelectedDoor.Tag)[0].ToString() == ((object[])grd.Tag)[0].ToString())
                                MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings(strStatus, hasCamera, clsGeneralFunction.GetChildControlTagOfGrid(gCurrentSelectedDoor,3));
                        }
                        else
                        {
                            MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings("", false, "");
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("2-98"), "Ingress.Door", "RefreshDoor_Image", ex.Message);
                }
            }
        }

        /// <summary>
        /// Same as RefreshDoor_Image, but only for the first icon whose door id matches; other
        /// icons are untouched.
        /// </summary>
        protected void RefreshSingleDoor_Image(string idDoor)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // marshal the method call to the thread that owns the dispatcher, and then exit  
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action<String>)this.RefreshSingleDoor_Image, idDoor);
            }
            else
            {
                try
                {
                    foreach (UIElement element in pnlVisualMap.Children)
                    {
                        Grid grd = element as Grid;
                        string iddoor = clsGeneralFunction.GetChildControlTagOfGrid(grd, 0);
                        if (iddoor == idDoor)
                        {
                            Image imgDoor = clsGeneralFunction.GetChildControlOfGridByControlTag(grd) as Image;
                            string strStatus = clsFuncs.GetDoorStatusByDoorID(iddoor);
                            bool hasCamera = clsCommon.ToBoolean(clsGeneralFunction.GetChildControlTagOfGrid(grd, 2));
                            imgDoor.Source = GetDoorImageByDoorStatus(strStatus, hasCamera);
                            grd.ContextMenu = GetContextMenuByDoorStatus(strStatus, hasCamera, clsGeneralFunction.GetChildControlTagOfGrid(grd, 3));
                            if (gCurrentSelectedDoor != null)
                            {
                                if (((object[])gCurrentSelectedDoor.Tag)[0].ToString() == idDoor)
                                {
                                    MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings(strStatus, clsCommon.ToBoolean(clsGeneralFunction.GetChildControlTagOfGrid(gCurrentSelectedDoor,2)), clsGeneralFunction.GetChildControlTagOfGrid(gCurrentSelectedDoor,3));
                                }
                            }
                            else
                            {
                                MainWindow.ShowTreeNodeBarItem_MonitorDoorSettings("", false, "");
                            }
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("2-99"), "Ingress.Door", "RefreshSingleDoor_Image", ex.Message);
                }
            }
        }

        /// <summary>
        /// Fetches the door's status by id and maps it to an image.
        /// </summary>
        protected BitmapImage GetDoorImageByDoorID(string doorID, bool hasCamera)
        {
            string doorStatus = clsFuncs.GetDoorStatusByDoorID(doorID);
            return GetDoorImageByDoorStatus(doorStatus, hasCamera);
        }

        /// <summary>
        /// Maps a status to a coloured icon, with or without a camera. Blue is for NoAlarm,
        /// DoorForcedClose and DoorClosed; green for DoorHeldOpen and GrantAccess; orange for
        /// DoorForcedOpen and AuthFail. Red is for DoorAlarm, grey for DeviceOffline and black for
        /// NoConnection. Example: DoorAlarm with a camera gives DoorRedHaveCam. Unknown statuses
        /// and exceptions fall back to DoorBlueNoCam.
        /// </summary>
        protected BitmapImage GetDoorImageByDoorStatus(string doorStatus, bool hasCamera)
        {
            try
            {
                switch (doorStatus)
                {
                    case "NoAlarm":
                    case "DoorForcedClose":
                    case "DoorClosed":
                        if (hasCamera)
                            return new BitmapImage(new Uri(clsConst.DoorBlueHaveCam));
                        else
                            return new BitmapImage(new Uri(clsConst.DoorBlueNoCam));
                    case "DoorHeldOpen":
                    case "GrantAccess":
                        if (hasCamera)
                            return new BitmapImage(new Uri(clsConst.DoorGreenHaveCam));
                        else
                            return new BitmapImage(new Uri(clsConst.DoorGreenNoCam));
                    case "DoorForcedOpen":
                    case "AuthFail":
                        if (hasCamera)
                            return new BitmapImage(new Uri(clsConst.DoorOrangeHaveCam));
                        else
                            return new BitmapImage(new Uri(clsConst.DoorOrangeNoCam));
                    case "DoorAlarm":
                        if (hasCamera)
                            return new BitmapImage(new Uri(clsConst.DoorRedHaveCam));
                        else
                            return new BitmapImage(new Uri(clsConst.DoorRedNoCam));
                    case "DeviceOffline":
                        if (hasCamera)
                            return new BitmapImage(new Uri(clsConst.DoorGreyHaveCam));
                        else
                            return new BitmapImage(new Uri(clsConst.DoorGreyNoCam));
                    case "NoConnection":
                        if (hasCamera)
                            return new BitmapImage(new Uri(clsConst.DoorBlackHaveCam));
                        else
                            return new BitmapImage(new Uri(clsConst.DoorBlackNoCam));
                    default:
                        if (hasCamera)
                            return new BitmapImage(new Uri(clsConst.DoorBlueNoCam));
                        else
                            return new BitmapImage(new Uri(clsConst.DoorBlueNoCam));
                }
            }
            catch
            {
                return new BitmapImage(new Uri(clsConst.DoorBlueNoCam));
            }

        }
        #endregion

        #region Monitoring
        /// <summary>
        /// Filters one incoming event on a thread-pool task so the caller does not wait. The task
        /// reaches the canvas through the dispatcher call inside IsDoorUnderMonitoringByDoorID.
        /// </summary>
        public void RealTimeRefreshGrid(EventLog log, int type)
        {
            Task.Factory.StartNew(() =>
            {
                Task_ProcessRealTimeEventLog(log, type);
            });
        }

        /// <summary>
        /// Only events for doors with an icon on this map reach the grid. Exceptions are dropped.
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
            catch { }
        }

        /// <summary>
        /// Batch version that runs on the caller's thread. It keeps the events for doors on this
        /// map and passes the kept list, possibly empty, to the grid in one call.
        /// </summary>
        public void RealTimeRefreshGrid(List<EventLog> list, int type)
        {
            try
            {
                List<EventLog> listLog = new List<EventLog>();
                foreach (EventLog log in list)
                {
                    if (IsDoorUnderMonitoringByDoorID(log.iddoor))
                    {
                        listLog.Add(log);
                    }
                }
                grdControl.ProcessIncomingNewEvent(listLog);
            }
            catch { }
        }
        /// <summary>
        /// True when an icon's Tag element 0 equals the door id. It invokes itself on the UI thread
        /// when called from a task, since the canvas children belong to that thread.
        /// </summary>
        protected bool IsDoorUnderMonitoringByDoorID(string idDoor)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                return (bool)this.Dispatcher.Invoke(DispatcherPriority.Normal, (Func<string, bool>)this.IsDoorUnderMonitoringByDoorID, idDoor);
            }
            else
            {
                foreach (UIElement element in pnlVisualMap.Children)
                {
                    Grid grd = element as Grid;
                    if (((object[])grd.Tag)[0].ToString() == idDoor)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion
        #endregion

        #region update

        /// <summary>
        /// Empties the canvas before a reload, so LoadDoor does not add a second icon per door, and
        /// forgets the selected element.
        /// </summary>
        protected void RemoveAllDoorAndLabel()
        {
            pnlVisualMap.Children.Clear();
            if (originalElement != null)
            {
                isElementSelected = false;
                originalElement = null;
            }
        }

        private void btnNewWindow_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            ShowNewWindow();
        }

        /// <summary>
        /// Brings an existing popup for the selected map to the front. Otherwise it queues creation
        /// of a new popup on the application dispatcher, which runs after the current handler
        /// returns, so this path opens at most one popup per map.
        /// </summary>
        protected void ShowNewWindow()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)this.ShowNewWindow);
            }
            else
            {
                try
                {
                    foreach (PopupVisualMap w in MainWindow.gTempListOfVisualMapForm)
                    {
                        if (clsCommon.ToInt(w.IdVisualMap) == MainWindow.selectedVisualMapID)
                        {
                            w.SendWindowToFront();
                            return;
                        }
                    }
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NewWindowThread("");
                    }));

                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("2-98"), "Ingress.Door", "ShowNewWindow()", ex.Message);
                }
            }
        }

        /// <summary>
        /// Creates the popup, registers it in the shared list so alarm resets reach it, then shows
        /// it.
        /// </summary>
        protected void NewWindowThread(object idDoor)
        {
            try
            {
                // ShowNewWindow passes an empty door id. Show is non-modal, so the popup stays
                // open beside the main window.
                PopupVisualMap windowDoorNew = new PopupVisualMap(MainWindow.selectedVisualMapID.ToString(), idDoor.ToString());
                lock (MainWindow.gTempListOfVisualMapForm)
                {
                    MainWindow.gTempListOfVisualMapForm.Add(windowDoorNew);
                }
                windowDoorNew.Show();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("2-97"), "Ingress.Door", "NewWindowThread(object)", ex.Message);
            }
        }

        /// <summary>
        /// Enters edit mode. IsEditState is set before the reload so icons load at ratio 1 without
        /// menus or tooltips and the panel takes the full image height. SetMouseEvent(true) then
        /// runs on the fresh icons. Alarm threads are not restarted here, so they keep the Grids
        /// removed by the reload, and the new icons do not flash while editing. The event filter
        /// controls are hidden.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            IngressLib.SystemSettings.IsEditState = true;
            RemoveAllDoorAndLabel();
            LoadVisualMapDetails();
            SetMouseEvent(true);
            ShowControlVisibility(true);
            checkAlarm2.Visibility = Visibility.Hidden;
            checkAll2.Visibility = Visibility.Hidden;
            checkFail2.Visibility = Visibility.Hidden;
            checkNormal2.Visibility = Visibility.Hidden;
            txtDeviceID.Visibility = Visibility.Hidden;
            btnSelDoor.Visibility = Visibility.Hidden;
            lblDeviceID.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Drops unsaved edits by reloading from the database in view mode; LoadVisualMapDetails
        /// also forgets a picked background. Alarm threads are restarted so they flash the new
        /// icons.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            IngressLib.SystemSettings.IsEditState = false;
            RemoveAllDoorAndLabel();
            LoadVisualMapDetails();
            SetMouseEvent(false);
            ShowControlVisibility(false);
            CheckMapAlarmStatus();
            checkAlarm2.Visibility = Visibility.Visible;
            checkAll2.Visibility = Visibility.Visible;
            checkFail2.Visibility = Visibility.Visible;
            checkNormal2.Visibility = Visibility.Visible;
            txtDeviceID.Visibility = Visibility.Visible;
            btnSelDoor.Visibility = Visibility.Visible;
            lblDeviceID.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Toggles the toolbar between two modes. Edit mode shows Cancel, Save, Add, Remove and
        /// Background, each enabled by its privilege. It makes the name and description editable
        /// with EditVisualMap and collapses the monitor row to 0 pixels. View mode shows Edit, Stop
        /// Alarm and New Window, makes the fields read-only and gives the monitor row the remaining
        /// height.
        /// </summary>
        protected void ShowControlVisibility(bool status)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action<bool>)this.ShowControlVisibility, status);
            }
            else
            {
                if (status)
                {
                    txtDescription.IsEnabled = IngressLib.UserPrivilege.Monitoring.EditVisualMap;
                    txtName.IsEnabled = IngressLib.UserPrivilege.Monitoring.EditVisualMap;
                }
                else
                {
                    txtDescription.IsEnabled = false;
                    txtName.IsEnabled = false;
                }

                if (status)
                {
                    btnEdit.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Visible;
                    btnSave.Visibility = Visibility.Visible;
                    btnAddDoor.Visibility = Visibility.Visible;
                    btnRemoveDoor.Visibility = Visibility.Visible;
                    btnBackground.Visibility = Visibility.Visible;
                    btnRemoveDoor.IsEnabled = false;
                    btnAddDoor.IsEnabled = IngressLib.UserPrivilege.Monitoring.AddRemoveDoor;
                    btnRemoveDoor.IsEnabled = IngressLib.UserPrivilege.Monitoring.AddRemoveDoor;
                    btnBackground.IsEnabled = IngressLib.UserPrivilege.Monitoring.SetBackground;
                    btnStopAlarm.Visibility = Visibility.Hidden;
                    btnNewWindow.Visibility = Visibility.Hidden;
                    grdMonitor.Visibility = Visibility.Hidden;
                    rowGrd.Height = new GridLength(0, GridUnitType.Pixel);
                }
                else
                {
                    btnEdit.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Hidden;
                    btnSave.Visibility = Visibility.Hidden;
                    btnAddDoor.Visibility = Visibility.Hidden;
                    btnRemoveDoor.Visibility = Visibility.Hidden;
                    btnBackground.Visibility = Visibility.Hidden;
                    btnStopAlarm.Visibility = Visibility.Visible;
                    btnNewWindow.Visibility = Visibility.Visible;
                    grdMonitor.Visibility = Visibility.Visible;
                    rowGrd.Height = new GridLength(1, GridUnitType.Star);
                }
            }
        }

        /// <summary>
        /// With the alarm state on, Edit is disabled and Stop Alarm is enabled if the user has
        /// DoorAlarmReset. With it off, Edit is enabled and Stop Alarm disabled. It is called from
        /// flashing threads, so it marshals to the UI thread.
        /// </summary>
        protected void ShowControlEnableState_OnAlarm(bool status)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action<bool>)this.ShowControlEnableState_OnAlarm, status);
            }
            else
            {
                try
                {
                    btnEdit.IsEnabled = !status;
                    if (IngressLib.UserPrivilege.Monitoring.DoorAlarmReset)
                    {
                        btnStopAlarm.IsEnabled = status;
                    }
                    else
                    {
                        btnStopAlarm.IsEnabled = false;
                    }

                }
                catch
                {

                }
            }
        }

        #endregion

        #region context menu

        protected void RemoteOpenDoor_Click(object sender, RoutedEventArgs e)
        {
            // The selection is taken from the menu's target first, so the command goes to the door
            // whose menu was used.
            SetSelectedDoorID(sender);
            RemoteOpenDoor();
        }

        protected void RemoteCloseDoor_Click(object sender, RoutedEventArgs e)
        {
            SetSelectedDoorID(sender);
            RemoteCloseDoor();
        }

        /// <summary>
        /// Stops the alarm of the door whose menu was used and tells the server.
        /// </summary>
        protected void RemoteStopAlarm_Click(object sender, RoutedEventArgs e)
        {
            SetSelectedDoorID(sender);
            string iddoor = GetSelectedDoorID();
            StopAlarm_Self(iddoor);
        }

        /// <summary>
        /// Opens live view for the door the menu was opened on, showing the wait cursor until the
        /// window has been queued.
        /// </summary>
        protected void ShowLiveView_Click(object sender, RoutedEventArgs e)
        {
            SetSelectedDoorID(sender);
            try
            {
                MenuItem elem = sender as MenuItem;
                Grid grd = null;
                if (elem != null)
                {
                    grd = ((sender as MenuItem).Parent as ContextMenu).PlacementTarget as Grid;
                    if (grd != null)
                    {
                        this.Cursor = Cursors.Wait;
                        string idDoor = ((object[])grd.Tag)[0].ToString().Trim();
                        ShowLiveView(idDoor);
                    }
                }
            }
            catch { }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Chooses one of the six shared menus. Intercoms get cmnuOpenDoor with a camera and
        /// cmnuOpenDoor_StopAlarm_NoVideo without one. Other doors with a camera get
        /// cmnuOpenDoor_NoVideo for DoorHeldOpen, GrantAccess, DoorForcedOpen and AuthFail.
        /// DoorAlarm gives them cmnuOpenDoor_StopAlarm, and anything else cmnuOpenDoor. Without a
        /// camera, those four statuses give cmnuOpenDoor_CloseDoor_StopAlarm, DoorAlarm gives
        /// cmnuOpenDoor_CloseDoor_StopAlarm_NoVideo, and anything else
        /// cmnuOpenDoor_StopAlarm_NoVideo. Exceptions fall back to the intercom choice.
        /// </summary>
        protected ContextMenu GetContextMenuByDoorStatus(string doorStatus, bool hasCamera, string doorType)
        {
            try
            {
                if (doorType == "Intercom")
                {
                    if (hasCamera)
                        return cmnuOpenDoor;
                    else
                        return cmnuOpenDoor_StopAlarm_NoVideo;
                }
                else
                {
                    if (hasCamera)
                    {
                        switch (doorStatus)
                        {
                            case "NoAlarm":
                            case "DoorClosed":
                                return cmnuOpenDoor;
                            case "DoorHeldOpen":
                            case "GrantAccess":
                                return cmnuOpenDoor_NoVideo;
                            case "DoorForcedOpen":
                            case "AuthFail":
                                return cmnuOpenDoor_NoVideo;
                            case "DeviceOffline":
                            case "NoConnection":
                                return cmnuOpenDoor;
                            case "DoorForcedClose":
                                return cmnuOpenDoor;
                            case "DoorAlarm":
                                return cmnuOpenDoor_StopAlarm;
                            default:
                                return cmnuOpenDoor;
                        }
                    }
                    else
                    {
                        switch (doorStatus)
                        {
                            case "NoAlarm":
                            case "DoorClosed":
                                return cmnuOpenDoor_StopAlarm_NoVideo;
                            case "DoorHeldOpen":
                            case "GrantAccess":
                                return cmnuOpenDoor_CloseDoor_StopAlarm;
                            case "DoorForcedOpen":
                            case "AuthFail":
                                return cmnuOpenDoor_CloseDoor_StopAlarm;
                            case "DeviceOffline":
                            case "NoConnection":
                                return cmnuOpenDoor_StopAlarm_NoVideo;
                            case "DoorForcedClose":
                                return cmnuOpenDoor_StopAlarm_NoVideo;
                            case "DoorAlarm":
                                return cmnuOpenDoor_CloseDoor_StopAlarm_NoVideo;
                            default:
                                return cmnuOpenDoor_StopAlarm_NoVideo;
                        }
                    }
                }
            }
            catch
            {
                if (hasCamera)
                    return cmnuOpenDoor;
                else
                    return cmnuOpenDoor_StopAlarm_NoVideo;
            }
        }

        /// <summary>
        /// Remote Open Door
        /// </summary>
        public void RemoteOpenDoor()
        {
            // Sends a remote open for the selected door through MainWindow; with no selection, an
            // empty id is passed. The cursor is reset even when the call throws.
            this.Cursor = Cursors.Wait;
            try
            {
                string idDoor = GetSelectedDoorID();
                MainWindow.RemoteOpenDoor(idDoor);
            }
            catch
            {
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Remote Close Door
        /// </summary>
        public void RemoteCloseDoor()
        {
            // Like RemoteOpenDoor, but for a remote close, and it first returns if the server
            // configuration changed.
            if (MainWindow.IsServerConfigurationChange())
                return;

            this.Cursor = Cursors.Wait;
            try
            {
                string idDoor = GetSelectedDoorID();
                MainWindow.RemoteCloseDoor(idDoor);
            }
            catch
            {
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Selects the Grid the context menu was opened on: the MenuItem's Parent is the
        /// ContextMenu, and its PlacementTarget is the icon. Because the menus are shared, this is
        /// where the clicked door becomes known. Any other kind of sender leaves the selection
        /// unchanged.
        /// </summary>
        protected void SetSelectedDoorID(object sender)
        {
            try
            {
                MenuItem elem = sender as MenuItem;
                Grid grd = null;
                if (elem != null)
                {
                    grd = ((sender as MenuItem).Parent as ContextMenu).PlacementTarget as Grid;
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
        /// Get Selected Door ID
        /// </summary>
        public string GetSelectedDoorID()
        {
            // Door id of the highlighted icon, or an empty string when none is highlighted.
            string doorID = "";
            if (gCurrentSelectedDoor != null)
            {
                doorID = ((object[])gCurrentSelectedDoor.Tag)[0].ToString();
            }
            return doorID;
        }
        #endregion

        #region Cursor
        /// <summary>
        /// Sets the cursor and lets the dispatcher process pending work, so the change appears
        /// before the save continues on the UI thread.
        /// </summary>
        protected void ShowArrowCursor()
        {
            this.Cursor = Cursors.Arrow;
            FunctionShowCursorWithDoEvent();
        }

        protected void ShowWaitCursor()
        {
            this.Cursor = Cursors.Wait;
            FunctionShowCursorWithDoEvent();
        }

        /// <summary>
        /// Pumps the dispatcher. A nested frame runs until a Background-priority callback, queued
        /// behind higher-priority rendering and input work, sets Continue to false. That pending
        /// work, including the cursor change, is processed before this returns.
        /// </summary>
        private void FunctionShowCursorWithDoEvent()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(object arg) { DispatcherFrame f = arg as DispatcherFrame; f.Continue = false; }), frame);
            Dispatcher.PushFrame(frame);
        }
        #endregion

        /// <summary>
        /// Creates a live camera window, lists it in MainWindow.gTempListOfFloatingWindow and shows
        /// it non-modally. Failures are logged.
        /// </summary>
        protected void NewCameraWinThread(Camera obj)
        {
            try
            {
                Ingress.Monitoring.wCamera_live windowDoorNew = new Ingress.Monitoring.wCamera_live(obj);
                MainWindow.gTempListOfFloatingWindow.Add(windowDoorNew);
                windowDoorNew.Show();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ReturnErrorCode("2-97"), "Ingress.Intelli", "NewCameraWinThread", ex.Message);
            }
        }

        /// <summary>
        /// Returns quietly for an empty id or for a user without the ShowLiveView privilege.
        /// GetDoorFirstCameraInfo fills obj through ref, and only a true result leads to a window.
        /// The window is created from a queued dispatcher call, so this returns before it appears.
        /// </summary>
        public void ShowLiveView(string doorID)
        {
            try
            {
                if (string.IsNullOrEmpty(doorID)) return;
                if (!IngressLib.UserPrivilege.Monitoring.ShowLiveView) return;
                Camera obj = null;
                if (clsFuncs.GetDoorFirstCameraInfo(doorID, ref obj))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NewCameraWinThread(obj);
                    }));
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Opens live view for the highlighted door, or does nothing when no door is highlighted.
        /// </summary>
        public void ShowLiveView()
        {
            try
            {
                if (gCurrentSelectedDoor == null) return;

                ShowLiveView(((object[])gCurrentSelectedDoor.Tag)[0].ToString());
            }
            catch { }
        }

        #region other function
        // refresh grid date time format
        public void RefreshGridDateTimeFormat()
        {
            // Passes the date and time format refresh on to the event grid.
            grdControl.RefreshGridDateTimeFormat();
        }

        /// <summary>
        /// Builds the ActionName clause for the event grid from the three category boxes. With
        /// "all" checked, the full six-pattern clause is returned, the same one the CheckFilter
        /// field starts with. Otherwise each checked box appends its own pattern plus one of the
        /// IN/OUT/Door Open-Close patterns. The first four characters, "AND ", are then cut off and
        /// the parenthesis is closed. Any exception gives null, and that null is passed straight to
        /// GridFilter.
        /// </summary>
        public string GetCheckFilter()
        {
            try
            {
                string alarm, normal, fail;
                alarm = " OR ActionName LIKE '%Alarm%'";
                normal = " OR ActionName LIKE '%Accessed%'";
                fail = " OR ActionName LIKE '%Invalid Access%'";
                string filter = "AND (ActionName LIKE '%Door Open/Close%' OR ActionName LIKE '%IN%' OR ActionName LIKE '%OUT%'";

                if (checkAll2.IsChecked == true)
                {
                    filter = " AND (ActionName LIKE '%Door Open/Close%' OR ActionName LIKE '%IN%' OR ActionName LIKE '%OUT%' OR ActionName LIKE '%Accessed%' OR ActionName LIKE '%Invalid Access%' OR ActionName LIKE '%Alarm%') ";
                }
                else
                {
                    // Example with only the alarm box checked: the base clause gets the Alarm and
                    // OUT patterns appended, loses its leading "AND " and gets ")" added. This
                    // gives "(ActionName LIKE '%Door Open/Close%' OR ActionName LIKE '%IN%' OR
                    // ActionName LIKE '%OUT%' OR ActionName LIKE '%Alarm%' OR ActionName LIKE
                    // '%OUT%')". With no category checked, the result is just the three base
                    // patterns in parentheses.
                    if (checkAlarm2.IsChecked == true)
                    {
                        filter = filter + alarm + " OR ActionName LIKE '%OUT%'";
                    }
                    if (checkFail2.IsChecked == true)
                    {
                        filter = filter + fail + " OR ActionName LIKE '%IN%'";
                    }
                    if (checkNormal2.IsChecked == true)
                    {
                        filter = filter + normal + " OR ActionName LIKE '%Door Open/Close%'";
                    }
                   
                    filter = filter.Remove(0, 4); 
                    filter = filter + ")";
                }

                return filter;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Turns the door selection text into a DoorName condition list. When all doors are
        /// selected it returns "ID='-1'", the grid's value for no door filter. The text is split on
        /// "&gt;&lt;". Every segment after the first loses its first character, and each one is
        /// wrapped as "&gt;OR DoorName ='name'&lt;". Single quotes are doubled so a name like
        /// O'Neil becomes 'O''Neil'. The leading "&gt;OR" of the first entry is then removed. Two
        /// segments "A" and "xB" give " DoorName ='A'&lt;&gt;OR DoorName ='B'&lt;".
        /// </summary>
        public string GetSelectDoor()
        {
            try
            {
                if (showAllDoor)
                {
                    return "ID='-1'";
                }

                string doorList = string.Empty;
                string s = ">OR DoorName =";
                // Regex.Split treats "><" literally here, since neither character is special in a
                // pattern.
                string[] outF = System.Text.RegularExpressions.Regex.Split(txtDeviceID.Text.Trim(), "><");
                string door = string.Empty;
                int a = 0;
                foreach (string aa in outF)
                {
                    if (a != 0)
                    {
                        // Example: the text "A><" splits into "A" and an empty segment. Removing a
                        // character from the empty segment throws, so the method returns null.
                        door = aa.Remove(0, 1);
                    }
                    else
                    {
                        door = aa;
                    }
                    doorList = doorList + s + "'" + door.Replace("'", "''") + "'<" ;
                    a++;
                }
                doorList = doorList.Remove(0, 3);

                return doorList;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Handles a category box click. Leaving all-mode unchecks the all box. If no category
        /// remains checked, the all box is checked again and disabled, so unchecking the last
        /// category returns to all-mode. CheckFilter is then rebuilt and applied together with the
        /// stored SelectDoor.
        /// </summary>
        private void checkAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (showAllLabel)
                {
                    checkAll2.IsChecked = false;
                    checkAll2.IsEnabled = true;
                }

                if (checkAlarm2.IsChecked == false && checkNormal2.IsChecked == false && checkFail2.IsChecked == false)
                {
                    checkAll2.IsChecked = true;
                    checkAll2.IsEnabled = false;
                }

                CheckFilter = GetCheckFilter();

                grdControl.GridFilter(showAllLabel, CheckFilter, SelectDoor);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Opens the wDoor picker with the current table, text and all-doors flag. On OK it keeps
        /// the returned table, flag and door names for the next filter.
        /// </summary>
        private void btnSelDoor_Click(object sender, RoutedEventArgs e)
        {
            Ingress.reports.popup.wDoor wTree = new Ingress.reports.popup.wDoor(dtSearch, this.txtDeviceID.Text.Trim(), showAllDoor, true, 0);
            if (wTree.ShowDialog() == true)
            {
                dtSearch = wTree.DoorInfo;
                showAllDoor = wTree.AllSelected;
                txtDeviceID.Text = wTree.DoorName;
            }
        }

        /// <summary>
        /// Handles changes to the all box. Checking it clears the three categories, disables the
        /// all box so only checkAll_Click unchecks it, and applies the filter at once. The null
        /// check lets this run before grdControl has been assigned. Unchecking it re-enables all
        /// four boxes and leaves the filter to the next category click.
        /// </summary>
        private void checkAll_Checked(object sender, RoutedEventArgs e)
        {
            if (checkAll2.IsChecked == true)
            {
                checkFail2.IsChecked = false;
                checkNormal2.IsChecked = false;
                checkAlarm2.IsChecked = false;
                checkAll2.IsEnabled = false;
                showAllLabel = true;
                if (grdControl != null)
                {
                    grdControl.GridFilter(showAllLabel, GetCheckFilter(), GetSelectDoor());
                }
            }
            else
            {
                if (checkFail2.IsEnabled == false)
                {
                    checkFail2.IsEnabled = true;
                }
                if (checkNormal2.IsEnabled == false)
                {
                    checkNormal2.IsEnabled = true;
                }
                if (checkAlarm2.IsEnabled == false)
                {
                    checkAlarm2.IsEnabled = true;
                }
                checkAll2.IsEnabled = true;
                showAllLabel = false;
            }
        }

        private void txtDeviceID_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Rebuilds the door filter from the edited text and applies it with the current
            // category filter.
            SelectDoor = GetSelectDoor();
            grdControl.GridFilter(showAllLabel, CheckFilter, SelectDoor);
        }
        #endregion
    }
}

/*
 * Builds the door tiles shown in the monitor window and handles selecting them, their tooltips and
 * the door commands sent from them. GetMonitorDoorList fills the shared objMonitoringDoor list
 * from tree nodes, and GetDoorIcons turns one of those entries into a Grid tile whose Tag object
 * array is later read by index. The selected tile lives in the shared field m_gDoorDevice:
 * SetDoorSelected moves the glow and scale onto a new tile, and the click, toolbar and
 * context-menu handlers read the door ID at Tag index 0 before calling RemoteAction or
 * ShowLiveView. The two LoadCurrentTabGrid methods reload the tile grid and fill the
 * last-verified-user panel, first writing the user's base64 photo to a temp file.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using AppLib.lib;
using AppLib.IngressLib;
using System.IO;

namespace Ingress.Monitoring
{
    public partial class winMonitor : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Get the door of that selected node in the form
        /// </summary>
        /// <param name="parent">selected node</param>
        protected bool GetMonitorDoorList(TreeViewItem parent, string sName, string sIP)
        {
            // Returns true only when a new entry is added. It returns false when the node's index
            // 3 is not "Yes", when the door is already listed (whether or not a second device was
            // recorded), or when any exception is swallowed, such as a null Tag or a Tag array
            // with fewer than eight items.
            try
            {
                // The lookup and the add run under Lock_MonitoringDoor, so any other code holding
                // the same lock can't change objMonitoringDoor between them.
                lock (Lock_MonitoringDoor)
                {
                    // This Tag is the tree node's array, not a tile's: index 0 is the door ID, 1
                    // the name, 3 the "Yes" flag, 4 the door type and 7 the camera value. The
                    // as-cast gives null for any other Tag type, and the resulting exception is
                    // caught below.
                    object[] selContact = parent.Tag as object[];

                    if (selContact[3].ToString() == "Yes")
                    {
                        List<MonitoringDoorModel> lst = objMonitoringDoor.FindAll(
                             delegate (MonitoringDoorModel drDoor)
                             {
                                 return (drDoor.DoorID == selContact[0].ToString());
                             });

                        // Only the first entry with a matching DoorID counts, so a duplicate entry
                        // would never be examined.
                        if (lst.Count > 0)
                        {
                            // A second device reporting the same door is stored as device 2, and
                            // it replaces any earlier device 2. For example, door D1 is first
                            // added from "A". A call from "B" sets DeviceName2 to "B" and returns
                            // false. A later call from "C" overwrites that with "C". A repeat call
                            // from "A" changes nothing.
                            if (!lst[0].DeviceName.Equals(sName))
                            {
                                lst[0].DeviceName2 = sName;
                                lst[0].DeviceIP2 = sIP;
                                return false;
                            }
                        }
                        else
                        {
                            // DeviceName2 starts empty because BuildDoorToolTip picks the
                            // single-device layout from an empty DeviceName2.
                            objMonitoringDoor.Add(new MonitoringDoorModel
                            {
                                DoorID = selContact[0].ToString(),
                                DoorName = selContact[1].ToString(),
                                DoorType = selContact[4].ToString(),
                                DeviceName = sName,
                                DeviceIP = sIP,
                                Camera = selContact[7].ToString(),
                                DeviceName2 = "",
                                DeviceIP2 = ""
                            });
                            return true;
                        }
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
        /// Builds one clickable door tile from a model entry, with the icon in a 50-pixel row and
        /// the name in a 20-pixel row. Any exception makes it return null, so callers must check
        /// the result before adding it to a panel.
        /// </summary>
        protected Grid GetDoorIcons(MonitoringDoorModel drDoor, int height, int width, string sDoorStatus)
        {
            try
            {
                string doorID = string.Empty;
                string doorName = string.Empty;
                string doorType = string.Empty;
                bool hasCamera = false;

                doorID = drDoor.DoorID;
                doorName = drDoor.DoorName;
                doorType = drDoor.DoorType;
                // The comparison is case-sensitive, so only the exact string "Yes" marks a camera
                // door. Null or any other text means no camera.
                hasCamera = (drDoor.Camera == "Yes") ? true : false;

                Grid grdDoor = new Grid();
                // The click handlers, GetSelectedDoorID and the context-menu handlers read this
                // array by index, with index 0 always treated as the door ID.
                grdDoor.Tag = clsFuncs.GetDoorIconTag(doorID, doorName, hasCamera, doorType);
                grdDoor.Width = width;
                grdDoor.Height = height;
                // The caller's width and height set the tile size, but neither dimension can
                // shrink below 30 pixels.
                grdDoor.MinHeight = 30;
                grdDoor.MinWidth = 30;
                grdDoor.RowDefinitions.Add(GetRowDefination(50));
                grdDoor.RowDefinitions.Add(GetRowDefination(20));

                Image imgDoor = new Image();
                imgDoor.Width = 40;
                imgDoor.Height = 40;
                imgDoor.Name = "imgDoor";
                imgDoor.Source = GetDoorImageByDoorStatus(sDoorStatus, hasCamera);
                imgDoor.Stretch = Stretch.Fill;
                imgDoor.SetValue(Grid.RowProperty, 0);

                TextBlock txtDoorName = new TextBlock();
                txtDoorName.Name = "txtDoorName";
                txtDoorName.FontSize = 10;
                txtDoorName.Text = doorName;
                txtDoorName.TextAlignment = TextAlignment.Center;
                txtDoorName.TextWrapping = TextWrapping.Wrap;
                // The negative top margin pulls the name 8 pixels up toward the icon.
                txtDoorName.Margin = new Thickness(0, -8, 0, 0);
                txtDoorName.VerticalAlignment = VerticalAlignment.Top;
                txtDoorName.HorizontalAlignment = HorizontalAlignment.Center;
                txtDoorName.SetValue(Grid.RowProperty, 1);

                // Every tile starts with an identity scale so the selection code can replace it
                // with a 1.1 scale and back. RenderTransformOrigin is left at its default top-left
                // corner, so an enlarged tile grows rightward and downward.
                ScaleTransform scaleTransform = new ScaleTransform();
                scaleTransform.ScaleX = 1;
                scaleTransform.ScaleY = 1;
                grdDoor.RenderTransform = scaleTransform;

                grdDoor.Children.Add(imgDoor);
                grdDoor.Children.Add(txtDoorName);

                // The tooltip is a snapshot of the model at this moment. RefreshDoorToolTip must
                // be called to show later status or device changes.
                BuildDoorToolTip(grdDoor, drDoor);

                // The menu items depend on the status, camera flag and door type given here. A
                // tile built with an old status keeps that menu until it is rebuilt.
                grdDoor.ContextMenu = GetContextMenuByDoorStatus(sDoorStatus, hasCamera, doorType);
                grdDoor.MouseLeftButtonDown += new MouseButtonEventHandler(grd_MouseLeftButtonDown);
                grdDoor.MouseRightButtonDown += new MouseButtonEventHandler(grd_MouseRightButtonDown);
                grdDoor.MouseEnter += new MouseEventHandler(grd_MouseEnter);
                grdDoor.MouseLeave += new MouseEventHandler(grd_MouseLeave);

                return grdDoor;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Unlike the parameterless overload, which always gives 25 pixels, this overload takes the
        /// row height from the caller.
        /// </summary>
        protected RowDefinition GetRowDefination(double height)
        {
            RowDefinition rd = new RowDefinition();
            rd.Height = new GridLength(height, GridUnitType.Pixel);
            return rd;
        }

        /// <summary>
        /// Replaces the tile's tooltip with a grid of caption, colon and value columns. The caption
        /// column is star-sized at 150, the colon column a fixed 15 pixels, and the value column
        /// auto-sized.
        /// </summary>
        protected void BuildDoorToolTip(Grid grd, MonitoringDoorModel obj)
        {
            try
            {
                Grid grdToolTip = new Grid();
                grdToolTip.RowDefinitions.Clear();
                grdToolTip.ColumnDefinitions.Clear();
                grdToolTip.ColumnDefinitions.Add(GetColumnDefination(GridUnitType.Star, 150));
                grdToolTip.ColumnDefinitions.Add(GetColumnDefination(GridUnitType.Pixel, 15));
                grdToolTip.ColumnDefinitions.Add(GetColumnDefination(GridUnitType.Auto, 1));

                // A null or empty DeviceName2 means only one device reports this door. That case
                // uses three 25-pixel rows (75 high). Otherwise four rows (100 high) list the
                // devices with captions suffixed " 1" and " 2".
                if (string.IsNullOrEmpty(obj.DeviceName2))
                {
                    grdToolTip.RowDefinitions.Add(GetRowDefination());
                    grdToolTip.RowDefinitions.Add(GetRowDefination());
                    grdToolTip.RowDefinitions.Add(GetRowDefination());
                    grdToolTip.Height = 75;

                    BindToolTip(m_sToolCaption_Name, obj.DoorName, 0, grdToolTip);
                    BindToolTip(m_sToolCaption_SelectedDevice, obj.DeviceName + " (" + obj.DeviceIP + ")", 1, grdToolTip);
                    // DoorStatus is passed through clsFuncs.ConvertDoorStatusToMultilangual rather
                    // than shown raw.
                    BindToolTip(m_sToolCaption_Door, clsFuncs.ConvertDoorStatusToMultilangual(obj.DoorStatus), 2, grdToolTip);
                }
                else
                {
                    grdToolTip.RowDefinitions.Add(GetRowDefination());
                    grdToolTip.RowDefinitions.Add(GetRowDefination());
                    grdToolTip.RowDefinitions.Add(GetRowDefination());
                    grdToolTip.RowDefinitions.Add(GetRowDefination());
                    grdToolTip.Height = 100;

                    BindToolTip(m_sToolCaption_Name, obj.DoorName, 0, grdToolTip);
                    BindToolTip(m_sToolCaption_SelectedDevice + " 1", obj.DeviceName + " (" + obj.DeviceIP + ")", 1, grdToolTip);
                    BindToolTip(m_sToolCaption_SelectedDevice + " 2", obj.DeviceName2 + " (" + obj.DeviceIP2 + ")", 2, grdToolTip);
                    BindToolTip(m_sToolCaption_Door, clsFuncs.ConvertDoorStatusToMultilangual(obj.DoorStatus), 3, grdToolTip);
                }
                // A new grid is assigned each time, so repeated rebuilds don't pile up rows. If
                // anything above throws, the catch leaves the previous tooltip in place.
                grd.ToolTip = grdToolTip;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks up the door by ID and rebuilds the tooltip from the first match. An unknown ID
        /// leaves the current tooltip untouched.
        /// </summary>
        protected void RefreshDoorToolTip(Grid grd, string idDoor)
        {
            List<MonitoringDoorModel> lst = objMonitoringDoor.FindAll(
                             delegate (MonitoringDoorModel drDoor)
                             {
                                 return (drDoor.DoorID == idDoor);
                             });

            if (lst.Count > 0)
            {
                BuildDoorToolTip(grd, lst[0]);
            }
        }

        /// <summary>
        /// Fills one tooltip row with three labels, placed in columns 0, 1 and 2 of the given row.
        /// </summary>
        protected void BindToolTip(string label, string text, int row, Grid gridToolTip)
        {
            gridToolTip.Children.Add(GetToolTipLabel(label, row, 0));
            gridToolTip.Children.Add(GetToolTipLabel(" : ", row, 1));
            gridToolTip.Children.Add(GetToolTipLabel(text, row, 2));
        }

        protected Label GetToolTipLabel(string text, int row, int col)
        {
            Label lblToolTip = new Label();
            lblToolTip.SetValue(Grid.RowProperty, row);
            lblToolTip.SetValue(Grid.ColumnProperty, col);
            lblToolTip.Content = text;
            lblToolTip.HorizontalContentAlignment = HorizontalAlignment.Left;
            lblToolTip.HorizontalAlignment = HorizontalAlignment.Left;
            // Only caption labels get an explicit width: the measured text width plus 10 pixels. A
            // caption measuring 62.4 pixels, for example, becomes 72.4 wide. Colon and value
            // labels size themselves.
            if (col == 0)
            {
                Size size = new Size();
                size = GetControlSize(text, lblToolTip);
                lblToolTip.Width = size.Width + 10;
            }
            return lblToolTip;
        }

        /// <summary>
        /// Three of these 25-pixel rows make the 75-pixel tooltip, and four make the 100-pixel one.
        /// The tooltip heights must change if this value changes.
        /// </summary>
        protected RowDefinition GetRowDefination()
        {
            RowDefinition rd = new RowDefinition();
            rd.Height = new GridLength(25, GridUnitType.Pixel);

            return rd;
        }

        protected ColumnDefinition GetColumnDefination(GridUnitType ty, double val)
        {
            ColumnDefinition cd = new ColumnDefinition();
            cd.Width = new GridLength(val, ty);
            return cd;
        }

        /// <summary>
        /// Measures the text with the label's own typeface and size, the current UI culture and
        /// this window's PixelsPerDip, so the width matches rendering at the monitor's DPI. The
        /// brush has no effect on the size.
        /// </summary>
        Size GetControlSize(string text, Label objLabel)
        {
            var formattedText = new FormattedText(
                text,
                System.Globalization.CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(objLabel.FontFamily, objLabel.FontStyle, objLabel.FontWeight, objLabel.FontStretch),
                objLabel.FontSize,
                Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
           
            return new Size(formattedText.Width, formattedText.Height);
        }

        protected void grd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid grd = sender as Grid;
                if (grd != null)
                {
                    SetDoorSelected(grd);
                    // m_gDoorDevice has already been replaced by SetDoorSelected, so the tag read
                    // here belongs to the clicked door.
                    UpdateDoorEventButtonAndBarItem(((object[])m_gDoorDevice.Tag)[0].ToString(), AppLib.lib.clsCommon.ToBoolean(((object[])m_gDoorDevice.Tag)[2].ToString()), ((object[])m_gDoorDevice.Tag)[3].ToString());

                    // The enlargement must come after SetDoorSelected, because that call resets
                    // the tile's scale to 1 while moving the selection.
                    ScaleTransform scaleTransform = new ScaleTransform();
                    scaleTransform.ScaleX = 1.1;
                    scaleTransform.ScaleY = 1.1;
                    m_gDoorDevice.RenderTransform = scaleTransform;

                    // The first click of a double-click has already run the selection steps above.
                    // The second click runs them again and then opens live view for the
                    // now-selected door.
                    if (e.ClickCount == 2)
                    {
                        ShowLiveView(((object[])m_gDoorDevice.Tag)[0].ToString());
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Selecting on right-click means the toolbar state and m_gDoorDevice match the tile whose
        /// context menu opens. Unlike the left-click handler, it never opens live view.
        /// </summary>
        protected void grd_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid grd = sender as Grid;
                if (grd != null)
                {
                    SetDoorSelected(grd);
                    UpdateDoorEventButtonAndBarItem(((object[])m_gDoorDevice.Tag)[0].ToString(), AppLib.lib.clsCommon.ToBoolean(((object[])m_gDoorDevice.Tag)[2].ToString()), ((object[])m_gDoorDevice.Tag)[3].ToString());

                    ScaleTransform scaleTransform = new ScaleTransform();
                    scaleTransform.ScaleX = 1.1;
                    scaleTransform.ScaleY = 1.1;
                    m_gDoorDevice.RenderTransform = scaleTransform;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// When called from a background thread, the change is queued to the UI thread and the
        /// method returns before it happens. Passing null only removes the glow and scale from the
        /// current tile, and m_gDoorDevice keeps pointing at it.
        /// </summary>
        protected void SetDoorSelected(Grid door)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action<Grid>)SetDoorSelected, door);
                return;
            }

            try
            {
                if (m_gDoorDevice != null)
                {
                    m_gDoorDevice.Effect = null;

                    ScaleTransform scaleTransform = new ScaleTransform();
                    scaleTransform.ScaleX = 1;
                    scaleTransform.ScaleY = 1;
                    m_gDoorDevice.RenderTransform = scaleTransform;

                }

                if (door != null)
                {
                    System.Windows.Media.Effects.DropShadowEffect shadow = new System.Windows.Media.Effects.DropShadowEffect();
                    // A zero shadow depth puts the blur evenly around the tile, so it reads as a
                    // light-blue glow rather than a drop shadow.
                    shadow.ShadowDepth = 0;
                    shadow.Color = Colors.LightSkyBlue;
                    shadow.Opacity = 1;
                    shadow.BlurRadius = 12;

                    door.Effect = shadow;

                    m_gDoorDevice = door;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts the window resource named "Storyboard" on the hovered tile. FindResource throws
        /// when that key is missing, and a non-Grid sender causes a null reference; the catch below
        /// swallows both.
        /// </summary>
        protected void grd_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Hand;
                Storyboard story = (Storyboard)this.FindResource("Storyboard");
                Grid grd = sender as Grid;
                grd.BeginStoryboard(story);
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

                Grid grd = sender as Grid;
                // The selected tile skips the "BACKStoryboard" animation, so it keeps its hover
                // state after the pointer leaves.
                if (grd != m_gDoorDevice)
                {
                    Storyboard story = (Storyboard)this.FindResource("BACKStoryboard");
                    grd.BeginStoryboard(story);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// With OnLoad, the whole image is read into memory at EndInit, so the source file is not
        /// held open afterwards.
        /// </summary>
        BitmapImage CreateBitmapImage(Uri ab)
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = ab;
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
            return bitmapImage;
        }

        /// <summary>
        /// Decodes the base64 string and writes it to Temp\&lt;fileName&gt;.jpg under the
        /// application's startup folder, replacing any file already there. It returns the full
        /// path. The .jpg extension is added whatever the bytes contain. A missing Temp folder or
        /// an invalid base64 string throws to the caller.
        /// </summary>
        string CreateTempFileForMultimedia(string fileName, string value)
        {
            string startUpPath = System.Windows.Forms.Application.StartupPath;
            string imgFileExtension = ".jpg";
            FileStream file = new FileStream(startUpPath + "\\Temp\\" + fileName + imgFileExtension, FileMode.Create);
            byte[] binaryData;
            binaryData = Convert.FromBase64String(value);
            file.Write(binaryData, 0, binaryData.Length);
            string res = file.Name;
            file.Close();
            file = null;
            return res;
        }

        /// <summary>
        /// Load the Door Icons in the Grid according to door Zone selected
        /// </summary>
        protected void LoadCurrentTabGrid()
        {
            // Reloading from any other thread is queued onto the UI thread, because the tiles and
            // panel controls belong to it.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)LoadCurrentTabGrid);
                return;
            }

            try
            {
                // Passes an empty door ID and false, so the door buttons and bar items reflect no
                // selected door while the tiles reload.
                UpdateDoorEventButtonAndBarItem("", false, "");

                LoadDoorZoneIconList();

                // Only the first entry of Monitoring_LastVerifiedUserInfo is shown. With an empty
                // list the panel keeps whatever it showed before.
                objLastVeriedUserInfo lastUserInfo = Monitoring_LastVerifiedUserInfo.Count > 0 ? Monitoring_LastVerifiedUserInfo[0] : null;
                bool load_image = true;
                string filePath = string.Empty;
                BitmapImage bitmapImage = null;
                if (load_image && lastUserInfo != null)
                {
                    if (!string.IsNullOrEmpty(lastUserInfo.UserImage))
                    {
                        // The fixed name means every reload overwrites the same file.
                        // IgnoreImageCache makes WPF decode the new contents instead of reusing a
                        // cached image for the unchanged URI.
                        filePath = CreateTempFileForMultimedia("currentUserImg", lastUserInfo.UserImage);
                        bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                        bitmapImage.UriSource = new Uri(filePath);
                        bitmapImage.EndInit();
                        imgUser.Source = bitmapImage;
                    }
                    else
                    {
                        imgUser.Clear();
                    }
                    txtLastVerified_DateTime.Text = lastUserInfo.DisplayDate;
                    txtLastVerified_Department.Text = lastUserInfo.Department;
                    txtLastVerified_DoorName.Text = lastUserInfo.DoorName;
                    txtLastVerified_Name.Text = lastUserInfo.UserName;
                    txtLastVerified_UserID.Text = lastUserInfo.UserID;
                    grpLastVerifiedUser.Visibility = Visibility.Visible;
                }

                // The grid reloads only after the panel, so an exception in the photo step skips
                // LoadGridDoorZone entirely.
                LoadGridDoorZone();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Background variant: the caller supplies the user to show. It neither rebuilds the icon
        /// list nor resets the door buttons. The grid reloads first, so an exception there leaves
        /// the panel untouched.
        /// </summary>
        protected void LoadCurrentTabGrid_Background(bool showUserImage, objLastVeriedUserInfo lastUserInfo)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action<bool, objLastVeriedUserInfo>)LoadCurrentTabGrid_Background, showUserImage, lastUserInfo);
                return;
            }

            string filePath = string.Empty;
            BitmapImage bitmapImage = null;

            try
            {
                LoadGridDoorZone();

                // When showUserImage is false, none of the panel fields are touched, not even the
                // text.
                if (showUserImage && lastUserInfo != null)
                {
                    if (!string.IsNullOrEmpty(lastUserInfo.UserImage))
                    {
                        // This uses a different file name from LoadCurrentTabGrid
                        // ("ApprovedUserImg" rather than "currentUserImg"), so the two paths never
                        // overwrite each other's photo.
                        filePath = CreateTempFileForMultimedia("ApprovedUserImg", lastUserInfo.UserImage);
                        bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                        bitmapImage.UriSource = new Uri(filePath);
                        bitmapImage.EndInit();
                        imgUser.Source = bitmapImage;
                    }
                    else
                    {
                        imgUser.Clear();
                    }

                    txtLastVerified_DateTime.Text = lastUserInfo.DisplayDate;
                    txtLastVerified_Department.Text = lastUserInfo.Department;
                    txtLastVerified_DoorName.Text = lastUserInfo.DoorName;
                    txtLastVerified_Name.Text = lastUserInfo.UserName;
                    txtLastVerified_UserID.Text = lastUserInfo.UserID;
                    grpLastVerifiedUser.Visibility = Visibility.Visible;
                }
            }
            catch
            {
            }
        }

        
        /// <summary>
        /// The toolbar buttons act on the selected tile and do nothing when none is selected.
        /// Across this window, the open handlers send RemoteAction code 0, the close handlers 1 and
        /// the stop-alarm handlers 2.
        /// </summary>
        private void BtnRemoteOpen_Click(object sender, RoutedEventArgs e)
        {
            string doorID=GetSelectedDoorID();
            if (!string.IsNullOrEmpty(doorID)) RemoteAction(doorID, 0);
        }

        private void BtnRemoteClose_Click(object sender, RoutedEventArgs e)
        {
            string doorID = GetSelectedDoorID();
            if (!string.IsNullOrEmpty(doorID)) RemoteAction(doorID, 1);
        }

        private void BtnStopAlarm_Click(object sender, RoutedEventArgs e)
        {
            string doorID = GetSelectedDoorID();
            if (!string.IsNullOrEmpty(doorID)) RemoteAction(doorID, 2);
        }

        private void BtnRemoteOpenAll_Click(object sender, RoutedEventArgs e)
        {
            // The prompt's default answer is No, so anything but an explicit Yes returns before
            // any command is sent.
            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("txtMonitorMsgDoYouWantToOpenAllOpendoor"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes) return;
            this.Cursor = Cursors.Wait;
            try
            {
                // Each RemoteAction call runs while Lock_DoorMonitorThread is held, so other code
                // waiting on that lock is blocked until every door in DoorMonitorThread has been
                // handled. Each entry's Name is used as its door ID, and empty names are skipped.
                lock (Lock_DoorMonitorThread)
                {
                    for(int i = 0; i < DoorMonitorThread.Count; i++)
                    {
                        string doorID = DoorMonitorThread[i].Name;
                        if (!string.IsNullOrEmpty(doorID)) RemoteAction(doorID, 2);
                    }
                }
            }
            catch
            {
            }
            // The cursor is reset outside the try, so it returns to the arrow even when a command
            // throws.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// get the selected door id in the grid according to the selection
        /// </summary>
        public string GetSelectedDoorID()
        {
            // Returns an empty string when no tile is selected, and callers test for that to skip
            // the command.
            string doorID = "";
            if (m_gDoorDevice != null)
            {
                doorID = ((object[])m_gDoorDevice.Tag)[0].ToString();
            }
            return doorID;
        }

        /// <summary>
        /// Returns the shared selection field itself, which is null until a tile has been selected.
        /// </summary>
        public Grid GetSelectedDoor()
        {
            return m_gDoorDevice;
        }

        /// <summary>
        /// Narrows the monitor to the one door whose context menu was used. The menu item's Parent
        /// is the ContextMenu, and its PlacementTarget is the tile it opened on. The device filter
        /// table is emptied and given one row, the all-doors flag is cleared, the door name is
        /// shown in the filter box, and the grid reloads.
        /// </summary>
        protected void SelectDoor_Click(object sender, RoutedEventArgs e)
        {
            string doorId = string.Empty;
            string doorNm = string.Empty;
            try
            {
                MenuItem mnuTT = (sender as MenuItem);
                Grid grd = null;
                if (mnuTT != null)
                {
                    grd = (((ContextMenu)mnuTT.Parent).PlacementTarget as Grid);
                    if (grd != null)
                    {
                        this.Cursor = Cursors.Wait;
                        // The ID and name are trimmed before going into the filter table, so
                        // padded Tag values still match.
                        doorId = ((object[])grd.Tag)[0].ToString().Trim();
                        doorNm = ((object[])grd.Tag)[1].ToString().Trim();
                    }
                }

                m_tblDevice.Rows.Clear();
                m_tblDevice.Rows.Add(new string[] { doorId, doorNm, "" });
                m_bAllDoor = false;
                txtDeviceIDFilter.Text = doorNm;

                LoadGridDoorZone();
            }
            catch
            {

            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Sends the open code for the tile the context menu was opened on. This can differ from
        /// the selected tile when the menu is opened without a right-click.
        /// </summary>
        protected void RemoteOpenDoor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mnuTT = (sender as MenuItem);
                Grid grd = null;
                if (mnuTT != null)
                {
                    grd = (((ContextMenu)mnuTT.Parent).PlacementTarget as Grid);
                    if (grd != null)
                    {
                        this.Cursor = Cursors.Wait;
                        string doorID = ((object[])grd.Tag)[0].ToString().Trim();
                        RemoteAction(doorID, 0);
                    }
                }
            }
            catch
            {
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Sends the close code for the door whose tile the context menu belongs to. The wait
        /// cursor is reset after the try in every case.
        /// </summary>
        protected void RemoteCloseDoor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mnuTT = (sender as MenuItem);
                Grid grd = null;
                if (mnuTT != null)
                {
                    grd = (((ContextMenu)mnuTT.Parent).PlacementTarget as Grid);
                    if (grd != null)
                    {
                        this.Cursor = Cursors.Wait;
                        string doorID = ((object[])grd.Tag)[0].ToString().Trim();
                        RemoteAction(doorID, 1);
                    }
                }
            }
            catch
            {
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Sends the stop-alarm code for the context menu's tile. A failed cast or a missing Tag is
        /// swallowed and sends nothing.
        /// </summary>
        protected void RemoteStopAlarm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mnuTT = (sender as MenuItem);
                Grid grd = null;
                if (mnuTT != null)
                {
                    grd = (((ContextMenu)mnuTT.Parent).PlacementTarget as Grid);
                    if (grd != null)
                    {
                        this.Cursor = Cursors.Wait;
                        string doorID = ((object[])grd.Tag)[0].ToString().Trim();
                        RemoteAction(doorID, 2);
                    }
                }
            }
            catch
            {
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Opens live view for the context menu's door, the same call a double-click on a tile
        /// makes.
        /// </summary>
        protected void ShowLiveView_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mnuTT = (sender as MenuItem);
                Grid grd = null;
                if (mnuTT != null)
                {
                    grd = (((ContextMenu)mnuTT.Parent).PlacementTarget as Grid);
                    if (grd != null)
                    {
                        this.Cursor = Cursors.Wait;
                        string doorID = ((object[])grd.Tag)[0].ToString().Trim();
                        ShowLiveView(doorID);
                    }
                }
            }
            catch
            {
            }
            this.Cursor = Cursors.Arrow;
        }
    }
}

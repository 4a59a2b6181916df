/*
 * Plays back recorded footage for one camera over a chosen time window, taking one of two paths by
 * camera type. For Milestone cameras a background worker logs in once and finds the camera item
 * and a playback controller; the UI thread then hosts a WinForms image viewer bound to that
 * controller. The buttons send speed, pause and step commands, the seek bar maps seconds from
 * _startTime to goto commands, and frame-time messages move the seek bar back. Other cameras get a
 * list of photo URLs for the window and show it in a carousel. Export of the shown image is
 * offered on both paths; video export, polled by a timer, only on the Milestone path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using AppLib;
using AppLib.lib;
using AppLib.model;
using Message = VideoOS.Platform.Messaging.Message;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Media;
using System.Windows.Shapes;
using AppLib.IngressLib;

namespace Ingress.Monitoring
{
    public partial class wCamera_Playback: DevExpress.Xpf.Core.DXWindow
    {
        #region Constructor

        /// <summary>
        /// Set by the load worker on a background thread and read on the UI thread in the completed
        /// handler; null means the camera lookup failed or threw.
        /// </summary>
        private VideoOS.Platform.Item _cameraItem;
        private VideoOS.Platform.Client.ImageViewerControl _imageViewer;
        /// <summary>
        /// Playback controller created on each load; every playback, goto and pause command is sent
        /// to it, and incoming frame messages are matched against its ObjectId.
        /// </summary>
        private VideoOS.Platform.FQID _playbackController;
        private VideoOS.Platform.Data.IExporter _exporter;
        /// <summary>
        /// WinForms timer that polls the running export every 100 ms; it is started only when
        /// StartExport succeeds and stopped when progress reaches 100.
        /// </summary>
        private System.Windows.Forms.Timer _exportTimer = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// Context menu attached to the hosted WinForms viewer; its single item toggles digital
        /// zoom.
        /// </summary>
        private System.Windows.Forms.ContextMenu _viewerMenu = new System.Windows.Forms.ContextMenu();
        private System.Windows.Forms.MenuItem _zoomMenuItem = new System.Windows.Forms.MenuItem();
        /// <summary>
        /// Photos from the latest photo search whose download is still pending; the search's
        /// completed handler empties it before it enables the playback controls.
        /// </summary>
        private List<BitmapImage> _loadingImages = new List<BitmapImage>();
        /// <summary>
        /// Local time of the frame last reported for this controller, already adjusted by the
        /// camera offset; it names the exported image file.
        /// </summary>
        private DateTime _currentTime = DateTime.Now;
        /// <summary>
        /// Local time that seek bar value 0 stands for; GotoIntialTime_Milestone sets it to the
        /// From date and time, and seek values are whole seconds after it.
        /// </summary>
        private DateTime _startTime = DateTime.Now;

        /// <summary>
        /// Makes server init, login and receiver registration run only on the first camera load, so
        /// a camera switch does not register a second receiver.
        /// </summary>
        private bool _firstLoad = true;
        private bool _digitalZoom = false;
        /// <summary>
        /// Signed playback rate: 0 is paused, positive is forward and negative is backward; the
        /// shown value is the rate followed by X, such as 4X or -2X.
        /// </summary>
        private int _speed = 0;
        /// <summary>
        /// Bound for the forward and reverse buttons: the rate moves by doubling or halving between
        /// 16 and -16 and stops at either bound.
        /// </summary>
        private int _maxSpeed = 16;
        private int _photoCount = 0;

        private Camera _camera = null;
        private string _exportName = String.Empty;
        private string _windowTitle = String.Empty;
        /// <summary>
        /// True only between the seek bar's drag start and drag end, so value changes that come
        /// from frame messages do not trigger seeks.
        /// </summary>
        private bool _isDragging = false;

		/// <summary>
		/// Initial Camera Windows
		/// </summary>
		public wCamera_Playback(string eventTime, Camera camera)
        {
            InitializeComponent();
            // Window settings are applied before the cursor and DataContext are set, and before
            // any control text is filled in.
            WindowHelper.ApplyWindowSettings(this);

            // The wait cursor stays until a load or search handler sets it back to Arrow.
            Cursor = System.Windows.Input.Cursors.Wait;
            DataContext = MainWindow.objMainWindow;
            _zoomMenuItem.Click += this.ZoomMenuItem_Click;
            _viewerMenu.MenuItems.Add(_zoomMenuItem);

            // The search window defaults to five minutes either side of the event time. Both date
            // boxes show the event date and only the time boxes differ, so an event at 10:00:00
            // gives 09:55:00 to 10:05:00.
            DateTime dtCuurentEventReceive = clsCommon.ToDateTime(eventTime);
            txtDateFromDate.DisplayDate(dtCuurentEventReceive);
            txtDateToDate.DisplayDate(dtCuurentEventReceive);
            WindowHelper.SetTimeText(txtDateFromTime, dtCuurentEventReceive.AddMinutes(-5));
            WindowHelper.SetTimeText(txtDateToTime, dtCuurentEventReceive.AddMinutes(5));

            // The Camera object passed in is kept, not copied; a camera switch later writes new
            // values into it, so the caller's reference changes as well.
            _camera = camera;
            txtCamera.Text = _camera.name;
            _firstLoad = true;
            // Order matters: labels and combo items must exist before ShowCameraUI picks a panel
            // and LoadCamera starts the first load.
            this.PopulateMultilangual();
            this.LoadDropdownlist();
            this.ShowCameraUI();
            this.LoadCamera();
        }

        #endregion

        #region Method

        /// <summary>
        /// Resets playback state before a different camera is loaded: clears zoom and speed, hides
        /// the progress bar and returns the carousel to its first page.
        /// </summary>
        protected void LoadDefault()
        {
            _currentTime = DateTime.Now;
            _startTime = DateTime.Now;
            _digitalZoom = false;
            _exportName = string.Empty;
            _speed = 0;
            progressBar.Visibility = Visibility.Collapsed;
            this.StopCarousel();
            carousel.MoveFirstPage();
        }

        /// <summary>
        /// Shows exactly one of the two player panels: the Milestone viewer grid for
        /// eCameraType.Camera, the photo carousel grid for any other type.
        /// </summary>
        protected void ShowCameraUI()
        {
            if (_camera.cameratype == eCameraType.Camera)
            {
                grdMilestone.Visibility = Visibility.Visible;
                grdEpiCamera.Visibility = Visibility.Collapsed;
            }
            else
            {
                grdEpiCamera.Visibility = Visibility.Visible;
                grdMilestone.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Fills both image-format lists with the same five formats, default JPG, and the video
        /// list with AVI and MKV, default MKV. The export handlers compare these strings (image
        /// ones lowercased), so changing the item text changes which branch is taken.
        /// </summary>
        protected void LoadDropdownlist()
        {
            cboImage.Items.Clear();
            cboImage.Items.Add("BMP");
            cboImage.Items.Add("JPG");
            cboImage.Items.Add("GIF");
            cboImage.Items.Add("PNG");
            cboImage.Items.Add("TIFF");
            cboImage.Text = "JPG";
            cboImage.SelectedItem = "JPG";

            cboImage1.Items.Clear();
            cboImage1.Items.Add("BMP");
            cboImage1.Items.Add("JPG");
            cboImage1.Items.Add("GIF");
            cboImage1.Items.Add("PNG");
            cboImage1.Items.Add("TIFF");
            cboImage1.Text = "JPG";
            cboImage1.SelectedItem = "JPG";

            cboVideo.Items.Clear();
            cboVideo.Items.Add("AVI");
            cboVideo.Items.Add("MKV");
            cboVideo.Text = "MKV";
            cboVideo.SelectedItem = "MKV";
        }

		/// <summary>
		/// Looks up each caption and tooltip by text key. The controls ending in 1 belong to the
		/// photo panel and copy the main panel's text, so both panels stay the same.
		/// </summary>
		protected void PopulateMultilangual()
        {
            btnCamera.Content = clsFuncs.PopulateMultilangual("txtMonitoring_SubCamera");
            btnExportImage.Content = clsFuncs.PopulateMultilangual("btnMonitoring_ExportImage");
            btnExportVideo.Content = clsFuncs.PopulateMultilangual("btnMonitoring_ExportVideo");
            lblCameraName.Text = clsFuncs.PopulateMultilangual("lblMonitoring_Camera");
            btnGoto.Content = clsFuncs.PopulateMultilangual("btnReport_Goto");
            lblVideo.Content = clsFuncs.PopulateMultilangual("lblMonitoring_Video");
            lblFrom.Text = clsFuncs.PopulateMultilangual("lblMonitoring_From");
            lblIamge.Content = clsFuncs.PopulateMultilangual("lblMonitoring_Image");

            btnPlay.ToolTip = clsFuncs.PopulateMultilangual("btnMonitoring_Play");
            btnPause.ToolTip = clsFuncs.PopulateMultilangual("btnMonitoring_Pause");
            btnStop.ToolTip = clsFuncs.PopulateMultilangual("btnMonitoring_Stop");
            btnForward.ToolTip = clsFuncs.PopulateMultilangual("btnMonitoring_Forwards");

            btnReverse.ToolTip = clsFuncs.PopulateMultilangual("btnMonitoring_Backwards");
            btnPrevious.ToolTip = clsFuncs.PopulateMultilangual("btnMonitoring_Play_Frame");
            btnNext.ToolTip = clsFuncs.PopulateMultilangual("btnMonitoring_Play_Slide");


            btnNext.Content = clsFuncs.PopulateMultilangual("btnMonitoring_Play_Slide");
            btnPrevious.Content = clsFuncs.PopulateMultilangual("btnMonitoring_Play_Frame");


            btnPlay1.ToolTip = btnPlay.ToolTip;
            btnPause1.ToolTip = btnPause.ToolTip;
            btnStop1.ToolTip = btnStop.ToolTip;
            // The photo panel's forward and back buttons step one photo, so they take the slide
            // and frame texts, not the fast forward and reverse texts.
            btnForward1.ToolTip = btnNext.Content;
            btnReverse1.ToolTip = btnPrevious.Content;

            lblIamge1.Content = lblIamge.Content;
            btnExportImage1.Content = btnExportImage.Content;

            // The zoom menu item is a WinForms control, so its caption is set through Text, not
            // Content.
            _zoomMenuItem.Text = clsFuncs.PopulateMultilangual("txtMonitoring_Context_Zoom");

            this.loadingscreen.SetLoadingText();

            _windowTitle = clsFuncs.PopulateMultilangual("wCamera_Playback_title");
			this.Title = _windowTitle;

		}

        /// <summary>
        /// Starts loading the current camera. Any existing viewer is disconnected first; search
        /// controls stay disabled until a completed handler or the search path enables them again.
        /// </summary>
        protected void LoadCamera()
        {
            this.DisposeObject();
            loadingscreen.Visibility = Visibility.Visible;
            groupBox2.Header = _camera.name;
            this.EnableControl(false);
            try
            {
                // Milestone cameras are loaded on a worker thread because login and camera lookup
                // can block; other cameras go straight to the photo search on the UI thread.
                if (_camera.cameratype == eCameraType.Camera)
                {
                    using (var backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += this.LoadCameraWorker_DoWork;
                        backgroundWorker.RunWorkerCompleted += this.LoadCameraWorker_RunWorkerCompleted;
                        backgroundWorker.WorkerReportsProgress = true;
                        backgroundWorker.RunWorkerAsync();
                    }
                } else
                {
                    Title = _windowTitle + "window_name_loading" + _camera.name;
                    this.SearchVideo();
                }
            }
            catch
            {
                Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// Runs on a worker thread, so it only fills fields; all control work waits for
        /// RunWorkerCompleted on the UI thread.
        /// </summary>
        private void LoadCameraWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _cameraItem = null;
            try
            {
                if (_firstLoad)
                {
                    // Init, login and receiver registration run in this order, and only once per
                    // window thanks to _firstLoad; the receiver takes frame messages for every
                    // controller and OnPlaybackTimeMessage filters by sender.
                    Milestone.Init();
                    Milestone.LoginServer();
                    VideoOS.Platform.EnvironmentManager.Instance.RegisterReceiver(new VideoOS.Platform.MessageReceiver(OnPlaybackTimeMessage), new VideoOS.Platform.Messaging.MessageIdFilter("VideoOS.Platform.VideoFrame"));
                    _firstLoad = false;
                }
                // The exception is swallowed, so if the lookup throws _cameraItem stays null
                // and the playback controller stays as it was. The completed handler decides what
                // to do based only on whether _cameraItem is null.
                _cameraItem = Milestone.GetCameraFromServer(_camera.name);
                _playbackController = VideoOS.Platform.ClientControl.Instance.GeneratePlaybackController();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the viewer only when the lookup found the camera. The controller FQID is set
        /// before the control is hosted, and CameraFQID before Initialize and Connect; the mode is
        /// then switched to playback and the viewer seeks to the From time.
        /// </summary>
        private void LoadCameraWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_cameraItem != null)
            {
                _imageViewer = VideoOS.Platform.ClientControl.Instance.GenerateImageViewerControl();
                _imageViewer.PlaybackControllerFQID = _playbackController;
                _imageViewer.Dock = System.Windows.Forms.DockStyle.Fill;
                hostPlayer.Child = _imageViewer;
                _imageViewer.CameraFQID = _cameraItem.FQID;
                _imageViewer.Initialize();
                _imageViewer.Connect();
                _imageViewer.Selected = true;
                _imageViewer.EnableVisibleHeader = false;
                _imageViewer.EnableMouseControlledPtz = true;
                _imageViewer.EnableMousePtzEmbeddedHandler = true;
                // Restores the zoom state kept across loads so that the viewer and the menu check
                // mark agree.
                _imageViewer.EnableDigitalZoom = _digitalZoom;
                _zoomMenuItem.Checked = _digitalZoom;
                _imageViewer.ContextMenu = _viewerMenu;
                Milestone.VideoModeChangeCommand(_playbackController, VideoOS.Platform.Mode.ClientPlayback);
                GotoIntialTime_Milestone();
                loadingscreen.Visibility = Visibility.Collapsed;
                Title = _windowTitle + "window_name_loading" + _camera.name;
            }
            else
            {
                 // When the camera is not found the loading screen stays visible and no viewer is
                 // hosted; the search controls are still enabled so another camera can be picked.
                 Title = _windowTitle;
            }
            this.EnableControl(true);
            Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Flips digital zoom and applies it to both the menu check mark and the viewer; this
        /// requires a hosted viewer, which exists only when the camera load succeeded.
        /// </summary>
        private void ZoomMenuItem_Click(object a, EventArgs b)
        {
            if (_digitalZoom)
            {
                _digitalZoom = false;
            }
            else
            {
                _digitalZoom = true;
            }
            _zoomMenuItem.Checked = _digitalZoom;
            _imageViewer.EnableDigitalZoom = _digitalZoom;
        }

        /// <summary>
        /// Handles frame time messages. The end bound is the To time plus the camera offset plus
        /// one second. With To at 10:05:00 and zero offset, a frame at 10:05:01 updates the display
        /// and 10:05:02 pauses playback and zeroes _speed. Only messages whose sender matches this
        /// window's controller move the seek bar.
        /// </summary>
        private object OnPlaybackTimeMessage(VideoOS.Platform.Messaging.Message a, VideoOS.Platform.FQID b, VideoOS.Platform.FQID c)
        {

            DateTime n = (DateTime)a.Data;
            DateTime t = n;
            DateTime s = Convert.ToDateTime(this.GetGotoDateTo());
            s = s.Add(MainWindow.cameraSettings.gCurrentOffset);
            if (t <= s.AddSeconds(1))
            {
                if (c != null)
                {
                    if (_playbackController != null && c.ObjectId == _playbackController.ObjectId)
                    {
                        // Subtracting the offset turns the reported time back into the local scale
                        // of the date boxes; the seek value is whole seconds since _startTime, so
                        // 10:01:30 against a 10:00:00 start gives 90.
                        _currentTime = n.Subtract(MainWindow.cameraSettings.gCurrentOffset);
                        txtCurrentShowingTime.Content = (_currentTime.ToString(SystemSettings.DateTimeFormat));
                        seekBar.Value = (int)_currentTime.Subtract(_startTime).TotalSeconds;
                    }
                }
            }
            else
            {
                // The pause is sent even when the sender is another controller, since the bound
                // check runs before the sender check.
                Milestone.VideoPlaybackCommand(_playbackController, "pause");
                _speed = 0;
            }
            return null;
        }

        /// <summary>
        /// From a paused state Play starts at 1X; otherwise it sends again the current rate, which
        /// a Pause leaves in place, so Play resumes at the rate used before the pause.
        /// </summary>
        private void btnPlay_Click(object a, RoutedEventArgs b)
        {
            if (_speed == 0)
            {
                _speed = 1;
                Milestone.VideoPlaybackCommand(_playbackController, "speed", _speed);
                ShowSpeed();
            }
            else
            {
                this.SpeedPlaybackVideo();
            }
        }

        private void btnStop_Click(object a, RoutedEventArgs b)
        {
            // Sends the start command with the current rate and then seeks back to the From time,
            // which also resets the seek bar to 0.
            Milestone.VideoPlaybackCommand(_playbackController, "start", _speed);
            this.GotoIntialTime_Milestone();
            ShowSpeed();
        }

        /// <summary>
        /// Steps the rate toward -16. Traced: 0 or 1 goes to -2; 4 goes to 2, then 1; -2 goes to
        /// -4, -8, -16; at -16 the check fails and nothing is sent. A rate of 2 halves to 1.
        /// </summary>
        private void btnReverse_Click(object a, RoutedEventArgs b)
        {
            if (_speed > _maxSpeed * -1)
            {
                if (_speed == 0)
                {
                    _speed = -2;
                }
                else if (_speed == 1)
                {
                    _speed = -2;
                }
                else
                {
                    if (_speed > 0)
                        _speed /= 2;
                    else
                        _speed *= 2;
                }
                this.SpeedPlaybackVideo();
            }
        }

        private void btnPause_Click(object a, RoutedEventArgs b)
        {
            // The rate is saved around the pause command and put back, so the label still shows it
            // and Play can resume at it.
            int currentSpeed = _speed;
            Milestone.VideoPlaybackCommand(_playbackController, "pause");
            _speed = currentSpeed;
            ShowSpeed();
        }

        /// <summary>
        /// Steps the rate toward 16. Traced: 0 or -2 goes to 1; -16 halves to -8, -4, then -2; 1
        /// goes to 2, 4, 8, 16; at 16 the check fails and nothing is sent.
        /// </summary>
        private void btnForward_Click(object a, RoutedEventArgs b)
        {
            if (_speed < _maxSpeed)
            {
                if (_speed == 0)
                {
                    _speed = 1;
                }
                else if (_speed == -2)
                {
                    _speed = 1;
                }
                else
                {
                    if (_speed < 0)
                        _speed /= 2;
                    else
                        _speed *= 2;
                }

                this.SpeedPlaybackVideo();
            }
        }

        private void btnPrevious_Click(object a, RoutedEventArgs b)
        {
            Milestone.VideoPlaybackCommand(_playbackController, "single_backward");
        }

        private void btnNext_Click(object a, RoutedEventArgs b)
        {
            Milestone.VideoPlaybackCommand(_playbackController, "single_forward");
        }

        /// <summary>
        /// A negative rate picks the backward speed command; a positive or zero one picks the
        /// forward one. The signed value is passed both ways.
        /// </summary>
        protected void SpeedPlaybackVideo()
        {
            Milestone.VideoPlaybackCommand(_playbackController, _speed < 0 ? "speed_backward" : "speed", _speed);
            ShowSpeed();
        }

        protected void ShowSpeed()
        {
            if (_speed < 0)
            {
                // The minus sign is written before the absolute value, which gives the same text
                // as printing the negative number.
                txtSpeed.Content = ("-" + Math.Abs(_speed).ToString() + "X");
            }
            else
            {
                txtSpeed.Content = (_speed.ToString() + "X");
            }
        }

        /// <summary>
        /// Fires for every value change, including ones made by frame messages; ShowDragging turns
        /// it into a seek only during a drag.
        /// </summary>
        private void seekBar_EditValueChanging(object a, DevExpress.Xpf.Editors.EditValueChangingEventArgs b)
        {
            this.ShowDragging();
        }

        protected void ShowDragging()
        {
            if (_isDragging)
            {
                this.ShowTime();
            }
        }

        /// <summary>
        /// Seeks the viewer to the seek bar position. The playback mode is sent again first, then
        /// negative values are clamped to 0. The time is _startTime plus the seek seconds, moved by
        /// the camera offset and converted to UTC, since the goto command takes server time; the
        /// label shows the unshifted local time.
        /// </summary>
        protected void ShowTime()
        {
            VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.System.ModeChangeCommand, VideoOS.Platform.Mode.ClientPlayback), _playbackController);

            if (seekBar.Value < 0)
                seekBar.Value = 0;
            DateTime n = _startTime.AddSeconds(seekBar.Value);
            DateTime manager = n.Add(MainWindow.cameraSettings.gCurrentOffset).ToUniversalTime();
            Milestone.VideoGotoCommand(_playbackController, manager);
            txtCurrentShowingTime.Content = (n.ToString(SystemSettings.DateTimeFormat));
        }

        /// <summary>
        /// The drag flag is set before the vplay command so that value changes during the drag
        /// become seeks.
        /// </summary>
        private void seekBar_DragStarted(object a, DragStartedEventArgs b)
        {
            _isDragging = true;
            Milestone.VideoPlaybackCommand(_playbackController, "vplay");
        }

        private void seekBar_DragCompleted(object a, DragCompletedEventArgs b)
        {
            _isDragging = false;
        }

        /// <summary>
        /// A click on the bar seeks right away, without waiting for a drag to start.
        /// </summary>
        private void seekBar_PreviewMouseLeftButtonDown(object a, MouseButtonEventArgs b)
        {
            Milestone.VideoPlaybackCommand(_playbackController, "vplay");
            this.ShowTime();
        }

        /// <summary>
        /// Saves the frame the viewer shows now. A folder is asked for only when a frame and a
        /// format are there. The file name is the camera text plus _currentTime with a 12-hour
        /// clock and AM/PM, so 14:05:09 ends in 02_05_09_PM. Any other format name falls back to
        /// BMP. The window is blocked during the save and unblocked on both success and exception.
        /// </summary>
        private void btnExportImage_Click(object a, RoutedEventArgs b)
        {
            try
            {
                BlockWindow(true);
                System.Drawing.Bitmap bitmap = _imageViewer.GetCurrentDisplayedImageAsBitmap();

                System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                fbd.ShowNewFolderButton = true;
                bool saved = false;
                if (bitmap != null && cboImage.SelectedItem != null)
                {
                    if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string path = fbd.SelectedPath + "\\" + txtCamera.Text.Trim() + "_" + _currentTime.ToString("dd_MM_yyyy_hh_mm_ss_tt");

                        switch (cboImage.SelectedItem.ToString().ToLower())
                        {
                            case "bmp":
                                bitmap.Save(path + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
                                break;
                            case "jpg":
                                bitmap.Save(path + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                                break;
                            case "gif":
                                bitmap.Save(path + ".gif", System.Drawing.Imaging.ImageFormat.Gif);
                                break;
                            case "png":
                                bitmap.Save(path + ".png", System.Drawing.Imaging.ImageFormat.Png);
                                break;
                            case "tiff":
                                bitmap.Save(path + ".tiff", System.Drawing.Imaging.ImageFormat.Tiff);
                                break;
                            default:
                                bitmap.Save(path + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
                                break;
                        }
                        saved = true;
                    }
                    // The bitmap is disposed even when the folder dialog is cancelled; the success
                    // message shows only after a save.
                    bitmap.Dispose();
                }

                BlockWindow(false);
                if (saved)
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Export_CompletedSuccessfully"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch
            {
                BlockWindow(false);
            }
        }

        /// <summary>
        /// Exports the From to To range as video. It needs both dates, and it uses _cameraItem,
        /// which is set only after a successful Milestone load; an exception shows the platform
        /// exception dialog and unblocks the window.
        /// </summary>
        private void btnExportVideo_Click(object a, RoutedEventArgs b)
        {
            if (String.IsNullOrEmpty(txtDateFromDate.DisplayDateTime) || String.IsNullOrEmpty(txtDateToDate.DisplayDateTime))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("window_search_Msg_NoDate"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                try
                {
                    List<VideoOS.Platform.Item> list = new List<VideoOS.Platform.Item>();
                    DateTime dateFrom = this.GetGotoDateFrom();
                    DateTime dateTo = this.GetGotoDateTo();
                    // File names use day_month_year_hour_minute_second with a 12-hour clock and
                    // AM/PM for both ends of the range, and the extension is added per format.
                    string filename = txtCamera.Text.Trim() + "_" + dateFrom.ToString("dd_MM_yyyy_hh_mm_ss_tt") + "_" + dateTo.ToString("dd_MM_yyyy_hh_mm_ss_tt");
                    list = _cameraItem.GetRelated();



                    // On an Enterprise master site, related items that are not microphones are
                    // dropped, so only microphones go to AudioList. ToList iterates over a copy so
                    // that removing from list during the loop is allowed.
                    if (VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId.ServerType == "Enterprise")
                    {
                        foreach (VideoOS.Platform.Item x in list.ToList())
                        {
                            if (x.FQID.Kind != VideoOS.Platform.Kind.Microphone)
                            {
                                list.Remove(x);
                            }
                        }
                    }

                    switch (cboVideo.SelectedItem.ToString())
                    {
                        case "AVI":
                            // AVI export is fixed at 320x240 with the wmv3 codec; MKV takes no
                            // size or codec, and any other selection falls back to MKV.
                            _exporter = new VideoOS.Platform.Data.AVIExporter { Width = 320, Height = 240, Filename = filename + ".avi", Codec = "wmv3" };
                            break;
                        case "MKV":
                            _exporter = new VideoOS.Platform.Data.MKVExporter { Filename = filename + ".mkv" };
                            break;
                        default:
                            _exporter = new VideoOS.Platform.Data.MKVExporter { Filename = filename + ".mkv" };
                            break;
                    }

                    System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                    fbd.ShowNewFolderButton = true;
                    if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Init runs before Path and the camera and audio lists are set, all before
                        // StartExport.
                        _exporter.Init();
                        _exporter.Path = fbd.SelectedPath;
                        _exporter.CameraList = new List<VideoOS.Platform.Item> { _cameraItem };
                        _exporter.AudioList = list;

                        // Both ends are converted to UTC and moved by the camera offset, the same
                        // shift the goto commands use, so the export range matches what was
                        // played.
                        bool flag3 = _exporter.StartExport(dateFrom.ToUniversalTime().Add(MainWindow.cameraSettings.gCurrentOffset), dateTo.ToUniversalTime().Add(MainWindow.cameraSettings.gCurrentOffset));
                        if (flag3)
                        {
                            BlockWindow(true);
                            progressBar.Visibility = Visibility.Visible;
                            // On success the window stays blocked and the progress bar shown until
                            // the timer sees 100 or an error; the Tick handler is attached at this
                            // point, not in the constructor.
                            this._exportTimer.Tick += this.ExportTimer_Tick;
                            this._exportTimer.Start();
                        }
                        else
                        {
                            // When StartExport fails, the exporter's error text and code are
                            // shown, such as "text (5)", and the export is ended.
                            int y = _exporter.LastError;
                            string z = _exporter.LastErrorString;
                            MainWindow.ShowMessageBox(Window.GetWindow(this), z + " (" + y.ToString() + ")", SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Stop);
                            _exporter.EndExport();
                        }
                    }
                }
                catch (Exception ex)
                {
                    BlockWindow(false);
                    VideoOS.Platform.EnvironmentManager.Instance.ExceptionDialog("Failed", ex);


                }
            }

        }

        /// <summary>
        /// Polls the exporter each 100 ms tick. A negative progress value skips the progress
        /// update. At exactly 100 it stops the timer, reports success, ends and releases the
        /// exporter and unblocks the window. A positive LastError, read before that step, resets
        /// the bar and shows the error; the exporter is ended only if it is still set.
        /// </summary>
        private void ExportTimer_Tick(object a, EventArgs b)
        {
            if (_exporter != null)
            {
                int num = _exporter.Progress;
                int lastError = _exporter.LastError;
                string lastErrorString = _exporter.LastErrorString;
                if (!(num < 0))
                {
                    progressBar.Value = (double)num;
                    if (num == 100)
                    {
                        this._exportTimer.Stop();

                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("wCamera_PlaybackmessageBoxExportCompletedSuccesfullyText"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        _exporter.EndExport();
                        _exporter = null;
                        BlockWindow(false);
                    }
                }
                if (lastError > 0)
                {
                    progressBar.Value = 0.0;

                    MainWindow.ShowMessageBox(Window.GetWindow(this), lastErrorString + " (" + lastError.ToString() + ")", SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    if (_exporter != null)
                    {
                        _exporter.EndExport();
                        _exporter = null;
                        BlockWindow(false);
                    }
                }
            }
        }

        /// <summary>
        /// Blocking disables the whole window and shows the wait cursor; every path that blocks
        /// must call this again with false, or the window stays disabled.
        /// </summary>
        protected void BlockWindow(bool block)
        {
            if (block)
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;
                this.IsEnabled = false;
            }
            else
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                this.IsEnabled = true;
            }
        }

        /// <summary>
        /// Moves the viewer to the From time if it is inside the storage window.
        /// Milestone_VideoStorage is negated and added as days to now: with 30, the start must be
        /// at most 30 days back and before now. The seek bar then spans the From to To range in
        /// seconds, so a ten-minute range gives a maximum of 600. Outside that window the viewer is
        /// hidden and playback controls are disabled.
        /// </summary>
        protected void GotoIntialTime_Milestone()
        {

            int monthsBack = MainWindow.cameraSettings.Milestone_VideoStorage * -1;

            DateTime dtStart = this.GetGotoDateFrom();

            DateTime dtEnd = this.GetGotoDateTo();

            DateTime VideoStorage = DateTime.Now.AddDays(monthsBack);

            if (dtStart >= VideoStorage && dtStart < DateTime.Now)
            {
                _imageViewer.Visible = true;

                DateTime manager = dtStart.Add(MainWindow.cameraSettings.gCurrentOffset);
                // The offset is added first and the result converted to UTC, the same order
                // ShowTime uses.
                manager = manager.ToUniversalTime();
                Milestone.VideoGotoCommand(_playbackController, manager);
                TimeSpan timeSpan2 = dtEnd.Subtract(dtStart);
                // _startTime must be set together with the seek bar range, because ShowTime and
                // frame messages both measure seek values from it.
                _startTime = dtStart;
                seekBar.Minimum = 0;
                seekBar.Maximum = timeSpan2.TotalSeconds;
                seekBar.Value = 0;
                txtCurrentShowingTime.Content = (_startTime.ToString(SystemSettings.DateTimeFormat));
                this.EnableControl_PlaybackControl(true);
            }
            else
            {
                Cursor = Cursors.Arrow;
                EnableControl_PlaybackControl(false);
                _imageViewer.Visible = false;

                MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            // Search controls are enabled on both branches, so a new range can be tried after a
            // no-record message.
            this.EnableControl(true);
        }

        /// <summary>
        /// Starts automatic paging only if it is not already running.
        /// </summary>
        private void btnPlay1_Click(object a, RoutedEventArgs b)
        {
            if (!carousel.IsRunning)
            {
                carousel.Run();
            }
        }

        private void btnPause1_Click(object a, RoutedEventArgs b)
        {
            StopCarousel();
        }

        private void btnStop1_Click(object a, RoutedEventArgs b)
        {
            StopCarousel();
            carousel.MoveFirstPage();
        }

        /// <summary>
        /// Manual stepping stops automatic paging first so the two do not move the carousel at the
        /// same time.
        /// </summary>
        private void btnReverse1_Click(object a, RoutedEventArgs b)
        {
            StopCarousel();
            carousel.MovePrev();
        }

        private void btnForward1_Click(object a, RoutedEventArgs b)
        {
            StopCarousel();
            carousel.MoveNext();
        }

        /// <summary>
        /// Stops paging only if it is running, so it can be called from any state.
        /// </summary>
        protected void StopCarousel()
        {
            if (carousel.IsRunning)
            {
                carousel.Stop();
            }
        }

        /// <summary>
        /// Saves the photo shown in the photo panel. The file name gets a new GUID rather than a
        /// time, so repeated exports never overwrite each other; unknown formats fall back to BMP.
        /// The image is encoded as one frame into a new file stream that is closed after saving.
        /// </summary>
        private void btnExportImage1_Click(object a, RoutedEventArgs b)
        {
            try
            {
                BitmapImage bitmap = imgPlayer.Source as BitmapImage;
                if (bitmap != null)
                {
                    System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                    fbd.ShowNewFolderButton = true;
                    if (cboImage1.SelectedItem != null)
                    {
                        if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            Guid guid = Guid.NewGuid();
                            string path = fbd.SelectedPath + "\\" + txtCamera.Text.Trim() + "_" + guid;
                            BitmapEncoder ben;
                            switch (cboImage1.SelectedItem.ToString().ToLower())
                            {
                                case "bmp":
                                    path += ".bmp";
                                    ben = new BmpBitmapEncoder();
                                    break;
                                case "jpg":
                                    path += ".jpg";
                                    ben = new JpegBitmapEncoder();
                                    break;
                                case "gif":
                                    path += ".gif";
                                    ben = new GifBitmapEncoder();
                                    break;
                                case "png":
                                    path += ".png";
                                    ben = new PngBitmapEncoder();
                                    break;
                                case "tiff":
                                    path += ".tiff";
                                    ben = new TiffBitmapEncoder();
                                    break;
                                default:
                                    path += ".bmp";
                                    ben = new BmpBitmapEncoder();
                                    break;
                            }

                            ben.Frames.Add(BitmapFrame.Create(bitmap));
                            using (Stream fs = new FileStream(path, FileMode.Create))
                            {
                                ben.Save(fs);
                            }
                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Export_CompletedSuccessfully"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
            }
            catch
            {
                BlockWindow(false);
            }
        }

        /// <summary>
        /// Fetches the photo list off the UI thread, then builds the carousel in the completed
        /// handler on the UI thread. The range is sent as dd/MM/yyyy HH:mm:ss with a 24-hour clock.
        /// </summary>
        protected void GotoIntialTime_EpiCamera(DateTime dtStart, DateTime dtEnd)
        {
            using (var backgroundWorker = new BackgroundWorker())
            {
                backgroundWorker.DoWork += (s, e) =>
                {
                    EpiCamera.Login();
                    e.Result = EpiCamera.GetPhotosList(_camera.camid, dtStart.ToString("dd/MM/yyyy HH:mm:ss"), dtEnd.ToString("dd/MM/yyyy HH:mm:ss"));
                };

                backgroundWorker.RunWorkerCompleted += (s, e) =>
                {
                    // The photo count and carousel are reset before filling, so a new search
                    // replaces the previous photos.
                    _photoCount = 0;
                    carousel.Children.Clear();
                    List<EpicPhotoURL>  empTypes = (List<EpicPhotoURL>)e.Result;
                    if (empTypes != null && empTypes.Count > 0)
                    {
                        foreach (EpicPhotoURL item in empTypes)
                        {
                            // Each URL becomes a BitmapImage that downloads on its own; it is
                            // tracked in _loadingImages and used as the DataContext of a templated
                            // carousel item.
                            BitmapImage itm = new BitmapImage(new Uri(item.photo));
                            _loadingImages.Add(itm);

                            ContentControl contCon = new ContentControl();
                            contCon.Template = carousel.Resources["controlTemplate1"] as ControlTemplate;
                            contCon.Style = carousel.Resources["contentControlStyle1"] as Style;
                            contCon.DataContext = itm;
                            carousel.Children.Add(contCon);
                            _photoCount++;
                        }

                        // Waits on the UI thread until every photo has finished downloading,
                        // sleeping 100 ms and pumping messages while one is still loading. Each
                        // pass removes the first finished image and then breaks, because removing
                        // from a list while a foreach walks it would throw.
                        while (_loadingImages.Count > 0)
                        {
                            foreach (var im in _loadingImages)
                            {
                                if (im.IsDownloading)
                                {
                                    System.Threading.Thread.Sleep(100);
                                    System.Windows.Forms.Application.DoEvents();
                                }
                                else
                                {
                                    _loadingImages.Remove(im);
                                    break;
                                }
                            }
                        }
                        // Playback controls are enabled only when at least one photo came back;
                        // the no-record branch leaves them disabled.
                        EnableControl_PlaybackControl(true);
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    this.EnableControl(true);
                    // TotalItem is set on both branches, so an empty result sets it to 0.
                    carousel.TotalItem = _photoCount;
                    carousel.Focus();
                    Cursor = System.Windows.Input.Cursors.Arrow;
                };
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Opens the camera picker and reloads only when a different, non-empty camera id is
        /// chosen. The chosen values are written into the shared _camera object, and ID changes
        /// with them. Controls are disabled and state reset before the panel is switched and the
        /// new camera loaded.
        /// </summary>
        private void btnCamera_Click(object a, RoutedEventArgs b)
        {

            if (String.IsNullOrEmpty(txtDateFromDate.DisplayDateTime) || String.IsNullOrEmpty(txtDateToDate.DisplayDateTime))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("window_search_Msg_NoDate"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                wDoorCamera camerasearch = new wDoorCamera(txtCamera.Text.Trim());
                bool? result = camerasearch.ShowDialog();
                if (result == true)
                {
                    if (camerasearch.Camera.id != string.Empty && camerasearch.Camera.id != _camera.id)
                    {
                        Cursor = System.Windows.Input.Cursors.Wait;
                        txtCamera.Text = camerasearch.Camera.name;
                        _camera.id = camerasearch.Camera.id;
                        _camera.name = camerasearch.Camera.name;
                        _camera.cameratype = camerasearch.Camera.cameratype;
                        _camera.camid = camerasearch.Camera.camid;
                        EnableControl_PlaybackControl(false);
                        LoadDefault();
                        this.ShowCameraUI();
                        LoadCamera();
                    }
                }
            }
        }

        private void btnGoto_Click(object a, RoutedEventArgs b)
        {
            if (String.IsNullOrEmpty(txtDateFromDate.DisplayDateTime) || String.IsNullOrEmpty(txtDateToDate.DisplayDateTime))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("window_search_Msg_NoDate"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                this.SearchVideo();
            }
        }

        /// <summary>
        /// Checks the range and starts the matching load. Playback controls stay disabled until a
        /// load succeeds. A From later than To is rejected; an equal pair passes.
        /// </summary>
        protected void SearchVideo()
        {
            this.EnableControl_PlaybackControl(false);
            this.EnableControl(false);
            _speed = 0;
            try
            {
                DateTime dt1 = this.GetGotoDateFrom();
                DateTime dt2 = this.GetGotoDateTo();

                if (dt1 > dt2)
                {
                    Cursor = System.Windows.Input.Cursors.Arrow;
                    this.EnableControl(true);
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                if (_camera.cameratype == eCameraType.Camera)
                    this.GotoIntialTime_Milestone();
                else
                {
                    // Photo searches must be under 60 minutes: 10:00:00 to 10:59:59 passes and
                    // 10:00:00 to 11:00:00 is rejected.
                    if (dt2.Subtract(dt1).TotalMinutes < 60)
                    {
                        GotoIntialTime_EpiCamera(dt1, dt2);
                    }
                    else
                    {
                        Cursor = System.Windows.Input.Cursors.Arrow;
                        this.EnableControl(true);
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("ddMaximum_60_minute"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }

            }
            catch
            {
                // Any exception from parsing the dates or starting the load is shown as no record
                // found, and the search controls are enabled again.
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                Cursor = System.Windows.Input.Cursors.Arrow;
                this.EnableControl(true);
            }
        }

        /// <summary>
        /// Joins the From date and the From time text, with seconds worked out by
        /// ProcessDateTimeFormat_Second, into one string and parses it as a local DateTime.
        /// </summary>
        protected DateTime GetGotoDateFrom()
        {
            return clsCommon.ToDateTime(clsCommon.ToDate(txtDateFromDate.DateTime) + " " + clsFuncs.ProcessDateTimeFormat_Second(txtDateFromTime.Text.Trim(), true));
        }

        /// <summary>
        /// Same as GetGotoDateFrom but for the To date and time boxes.
        /// </summary>
        protected DateTime GetGotoDateTo()
        {
            return clsCommon.ToDateTime(clsCommon.ToDate(txtDateToDate.DateTime) + " " + clsFuncs.ProcessDateTimeFormat_Second(txtDateToTime.Text.Trim(), true));
        }

		/// <summary>
		/// Can be called from any thread. Off the UI thread it runs itself again through the
		/// Dispatcher and returns, so the window calls below always run on the UI thread.
		/// </summary>
		public void SendWindowToFront()
		{

			if (!Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
			{
				// Invoke waits until the call on the UI thread has finished before this call
				// returns.
				Dispatcher.Invoke(
					DispatcherPriority.Normal,
					new BringToFrontDelegate(this.SendWindowToFront));
				return;
			}

			try
			{
				if (WindowState == WindowState.Minimized) WindowState = WindowState.Normal;
				Activate();
				// Setting Topmost on and then straight off raises the window above others without
				// leaving it always on top.
				Topmost = true;  // important
				Topmost = false; // important
				Focus();         // important
			}
			catch
			{
				// ignored
			}
		}


		/// <summary>
		/// Disconnects the viewer and drops the reference; LoadCamera and the window closing both
		/// call it, and the null check makes repeated calls harmless.
		/// </summary>
		public void DisposeObject()
		{
			if (_imageViewer != null)
			{
				_imageViewer.Disconnect();
				_imageViewer = null;
			}
		}

		/// <summary>
		/// Reads through to the shared camera object, so it reflects the last camera chosen in the
		/// picker.
		/// </summary>
		public string ID => _camera.id;

		/// <summary>
		/// The viewer is released before the window leaves the shared list of floating windows; the
		/// lock guards that list against other threads that take the same lock.
		/// </summary>
		private void Window_Closing(object a, CancelEventArgs b)
		{
			this.DisposeObject();
			lock (MainWindow.gTempListOfFloatingWindow_CP)
			{
				MainWindow.gTempListOfFloatingWindow_CP.Remove(this);
			}
		}

		/// <summary>
		/// Passing true enables the search area, camera picker and Go button; false disables them.
		/// </summary>
		protected void EnableControl(bool disable)
		{
			groupBox2.IsEnabled = disable;
			btnCamera.IsEnabled = disable;
			btnGoto.IsEnabled = disable;
		}

		protected void DoEvents()
		{
			System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// Switches all playback, seek and export controls of both panels together, so the idle
		/// panel's controls follow as well.
		/// </summary>
		protected void EnableControl_PlaybackControl(bool enable)
		{
			seekBar.IsEnabled = enable;
			btnPlay.IsEnabled = enable;
			btnPause.IsEnabled = enable;
			btnStop.IsEnabled = enable;
			btnReverse.IsEnabled = enable;
			btnForward.IsEnabled = enable;

			btnPrevious.IsEnabled = enable;
			btnNext.IsEnabled = enable;

			cboImage.IsEnabled = enable;
			btnExportImage.IsEnabled = enable;

			cboVideo.IsEnabled = enable;
			btnExportVideo.IsEnabled = enable;

			btnPlay1.IsEnabled = enable;
			btnPause1.IsEnabled = enable;
			btnStop1.IsEnabled = enable;
			btnReverse1.IsEnabled = enable;
			btnForward1.IsEnabled = enable;
			cboImage1.IsEnabled = enable;
			btnExportImage1.IsEnabled = enable;
		}
		#endregion

		/// <summary>
		/// Parameterless delegate through which SendWindowToFront sends itself to the Dispatcher.
		/// </summary>
		private delegate void BringToFrontDelegate();
	}
}

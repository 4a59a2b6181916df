/*
 * Shows one camera live in a window, picking one of three sources: a Milestone viewer hosted in
 * hostPlayer, an MJPEG stream drawn into imgPlayer, or still pictures polled on a timer.
 * LoadCamera is the single entry point. It stops any earlier source, shows the loading screen,
 * disables the controls and starts one path. Each path hides the loading screen and re-enables the
 * controls on its first picture, on completion or on error. Picking another camera rewrites the
 * fields of the shared cam object and calls LoadCamera again. Closing the window stops everything
 * and removes the window from MainWindow's floating-window list.
 */
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using MjpegProcessor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace Ingress.Monitoring
{
    /// <summary>
    /// Interaction logic for wCamera_live.xaml
    /// </summary>
    public partial class wCamera_live : DXWindow
    {
        /// <summary>
        /// Set by worker_DoWork on a pool thread and read by worker_RunWorkerCompleted; null there
        /// means the server lookup failed or threw.
        /// </summary>
        private Item firstCamera;
        private ImageViewerControl viewer;
        /// <summary>
        /// Playback controller created alongside the camera lookup and given to the viewer so that
        /// the viewer has its own controller rather than the shared one.
        /// </summary>
        private FQID playbackController;
        private MjpegDecoder md = null;
        private System.Windows.Forms.Timer timer = null;
        private System.Windows.Forms.ContextMenu contextMenu1 = new System.Windows.Forms.ContextMenu();
        private System.Windows.Forms.MenuItem menuItem1 = new System.Windows.Forms.MenuItem();
        /// <summary>
        /// True until Milestone.Init and LoginServer both return, so later Milestone loads reuse
        /// the connection; if either throws it stays true and the next load retries both.
        /// </summary>
        private bool _reinitializeConnection = true;
        private bool _DigitalZoomEnabled = false;
        /// <summary>
        /// Re-entry guard for snapshot loading: set when SnapShotImage starts and cleared when the
        /// direct download finishes or when worker2_RunWorkerCompleted runs; timer ticks are
        /// skipped while it is set.
        /// </summary>
        private bool _IsLoadingPhoto = false;
        /// <summary>
        /// Address of the last photo returned by the EpiCamera lookup; an identical address is not
        /// downloaded again, and LoadCamera clears it so the first result of each load is always
        /// drawn.
        /// </summary>
        private string _CurrentImageUrl1 = string.Empty;
        /// <summary>
        /// Base window title; the load paths append " - " and the camera name to it.
        /// </summary>
        private string multilang = string.Empty;
        private AppLib.model.Camera cam = null;

        /// <summary>
        /// PopulateMultilangual must run before LoadCamera because LoadCamera builds the title from
        /// multilang; the wait cursor set here is reset by whichever load path finishes first.
        /// </summary>
        public wCamera_live(AppLib.model.Camera cam)
        {
            InitializeComponent();
            Ingress.Helpers.AppHelper.ApplyTheme(this);
            this.Cursor = Cursors.Wait;
            txtCamera.Text = cam.name;
            this.cam = cam;
            _reinitializeConnection = true;
            menuItem1.Click += new EventHandler(this.OnDigitalZoomChange);
            contextMenu1.MenuItems.Add(menuItem1);
            PopulateMultilangual();
            LoadCamera();
        }
        protected void PopulateMultilangual()
        {
            multilang = clsFuncs.PopulateMultilangual("قرائت لحظه ای آثار");
            btnCamera.Content = clsFuncs.PopulateMultilangual("تغییر");
            lblCameraName.Text = clsFuncs.PopulateMultilangual("نام دوربین:");
            menuItem1.Text = clsFuncs.PopulateMultilangual("بزرگنمایی دیجیتالی");
            loadingscreen.SetLoadingText();
            this.Title = multilang;
        }

        protected void LoadCamera()
        {
            // Stops the previous viewer, timer or decoder first, so switching cameras never leaves
            // two sources drawing at once.
            this.DisposeObject();
            loadingscreen.Visibility = Visibility.Visible;
            EnableControl(false);
            _CurrentImageUrl1 = string.Empty;
            groupBox2.Header = cam.name;
            try
            {
                // Only the exact type string "MILESTONE" uses the hosted viewer; every other type
                // uses the WPF image control.
                if (cam.cameratype == "MILESTONE")
                {
                    hostPlayer.Visibility = Visibility.Visible;
                    imgPlayer.Visibility = Visibility.Collapsed;
                    // The Milestone login and camera lookup run in DoWork off the UI thread; the
                    // viewer itself is built in the completed handler.
                    using (var worker = new System.ComponentModel.BackgroundWorker())
                    {
                        worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
                        worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                        worker.WorkerReportsProgress = true;
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    hostPlayer.Visibility = Visibility.Collapsed;
                    imgPlayer.Visibility = Visibility.Visible;
                    this.Title = multilang + " - " + cam.name;
                    // A non-empty video address selects the MJPEG stream; otherwise still pictures
                    // are polled.
                    if (!String.IsNullOrEmpty(cam.videourl))
                    {
                        md = new MjpegDecoder();
                        md.FrameReady += new EventHandler<FrameReadyEventArgs>(mjpeg_FrameReady);
                        md.ParseStream(new Uri(cam.videourl), cam.cameralogin, cam.camerapassword);
                        md.Error += new EventHandler<MjpegProcessor.ErrorEventArgs>(md_Error);
                    }
                    else
                    {
                        this.timer = new System.Windows.Forms.Timer();
                        // Without a snapshot address, the EpiCamera lookup is polled every
                        // EpiCamera_Interval seconds (for example, 5 gives 5000 ms); with a
                        // snapshot address, the poll runs every 1000 ms.
                        this.timer.Interval = string.IsNullOrEmpty(cam.snapshoturl) ? MainWindow.cameraSettings.EpiCamera_Interval * 1000 : 1000;
                        this.timer.Tick += new EventHandler(this.timer_Tick1);
                        EpiCamera.Login();
                        // Fetches the first picture at once instead of waiting one timer interval.
                        SnapShotImage();
                        this.timer.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the MJPEG and snapshot setup; errors on the Milestone path
                // happen inside the worker and do not reach this block.
                loadingscreen.Visibility = Visibility.Collapsed;
                EnableControl(true);
                this.Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(Window.GetWindow(this), ex.Message, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
            }
        }

        private void timer_Tick1(object s, EventArgs e)
        {
            // SnapShotImage pumps messages while it waits, so a tick can arrive mid-load; this
            // check stops a second load from starting on top of the first.
            if (_IsLoadingPhoto) return;
            SnapShotImage();
        }

        private void SnapShotImage()
        {
            _IsLoadingPhoto = true;
            if (!String.IsNullOrEmpty(cam.snapshoturl))
            {
                string Url = cam.snapshoturl;
                // Adds a changing query value so the address differs between requests.
                if (cam.snapshoturl.Contains('?'))
                {
                    // An address that already has a query string, such as snap.jpg?a=1, gets
                    // &q=<ticks>; otherwise ?q=<ticks> is added.
                    Url = cam.snapshoturl + "&q=" + DateTime.Now.Ticks.ToString();
                }
                else
                {
                    Url = cam.snapshoturl + "?q=" + DateTime.Now.Ticks.ToString();
                }
                BitmapImage BMP = new BitmapImage(new Uri(Url));
                // Blocks on the UI thread, sleeping 100 ms and pumping messages until the download
                // ends; events such as timer ticks or button clicks can run inside this loop.
                while (BMP.IsDownloading)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }
                imgPlayer.Source = BMP;
                // Only the first picture of a load hides the loading screen and re-enables the
                // controls.
                if (loadingscreen.Visibility != Visibility.Collapsed)
                {
                    loadingscreen.Visibility = Visibility.Collapsed;
                    EnableControl(true);
                }
                DoEvents();
                _IsLoadingPhoto = false;
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                // With no snapshot address, the latest photo for cam.camid is fetched in the
                // background; _IsLoadingPhoto stays set until worker2_RunWorkerCompleted clears
                // it.
                using (var worker = new System.ComponentModel.BackgroundWorker())
                {
                    worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker2_DoWork);
                    worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(worker2_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Shows the decoder's error, blanks the picture and hands the controls back to the user.
        /// </summary>
        private void md_Error(object sender, MjpegProcessor.ErrorEventArgs e)
        {
            MainWindow.ShowMessageBox(Window.GetWindow(this), e.Message, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
            imgPlayer.Source = null;
            EnableControl(true);
            this.Cursor = Cursors.Arrow;
        }

        private void mjpeg_FrameReady(object sender, FrameReadyEventArgs e)
        {
            // Each decoded frame replaces the displayed image.
            imgPlayer.Source = e.BitmapImage;
            if (loadingscreen.Visibility != Visibility.Collapsed)
            {
                loadingscreen.Visibility = Visibility.Collapsed;
                EnableControl(true);
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// The context menu is attached only to the Milestone viewer, so this handler runs only
        /// after a viewer has been created.
        /// </summary>
        private void OnDigitalZoomChange(object sender, EventArgs e)
        {
            if (_DigitalZoomEnabled)
            {
                _DigitalZoomEnabled = false;
            }
            else
            {
                _DigitalZoomEnabled = true;
            }
            menuItem1.Checked = _DigitalZoomEnabled;
            viewer.EnableDigitalZoom = _DigitalZoomEnabled;
        }

        protected void DoEvents()
        {
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Used by SendWindowToFront to re-enter itself on the window's dispatcher thread.
        /// </summary>
        private delegate void SendWindowToFrontCloseDelegate();

        private void ViewButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the camera picker with the current name, then reloads only if the dialog
            // returns true and a non-empty id different from the current one was chosen.
            wDoorCamera wDoorCamera = new wDoorCamera(txtCamera.Text.Trim());
            bool? dr = wDoorCamera.ShowDialog();
            if(dr == true)
            {
                if (wDoorCamera.Camera.id != string.Empty && wDoorCamera.Camera.id != cam.id)
                {
                    this.Cursor = Cursors.Wait;
                    txtCamera.Text = wDoorCamera.Camera.name;
                    // Overwrites the fields of the Camera instance passed to the constructor, so
                    // the caller's object and the ID property both reflect the new camera.
                    cam.id = wDoorCamera.Camera.id;
                    cam.name = wDoorCamera.Camera.name;
                    cam.cameratype = wDoorCamera.Camera.cameratype;
                    cam.camid = wDoorCamera.Camera.camid;
                    cam.videourl = wDoorCamera.Camera.videourl;
                    cam.snapshoturl = wDoorCamera.Camera.snapshoturl;
                    cam.cameralogin = wDoorCamera.Camera.cameralogin;
                    cam.camerapassword = wDoorCamera.Camera.camerapassword;
                    LoadCamera();
                }
            }
        }
        public void SendWindowToFront()
        {
            // Callable from any thread; calls from other threads are sent to the UI thread
            // synchronously.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new SendWindowToFrontCloseDelegate(this.SendWindowToFront));
            }
            else
            {
                try
                {
                    // bring to foreground
                    if (WindowState == System.Windows.WindowState.Minimized) WindowState = System.Windows.WindowState.Normal;
                    Activate();
                    // Setting Topmost on and then off raises the window above the others without
                    // leaving it pinned on top.
                    Topmost = true;  // important
                    Topmost = false; // important
                    Focus();         // important
                }
                catch { }
            }
        }

        /// <summary>
        /// Disconnects the Milestone viewer, then stops the timer and the stream; each part is
        /// null-checked, so it can run when no source is active.
        /// </summary>
        public void DisposeObject()
        {
            if (viewer != null)
            {
                viewer.Disconnect();
                viewer = null;
            }
            DisposeEpiObject();
        }
        /// <summary>
        /// Identifies the window by the current camera id, which changes when another camera is
        /// picked.
        /// </summary>
        public String ID
        {
            get { return cam.id; }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DisposeObject();
            // The removal is made while holding the lock on the shared list object itself.
            lock (MainWindow.gTempListOfFloatingWindow)
            {
                MainWindow.gTempListOfFloatingWindow.Remove(this);
            }
        }
        /// <summary>
        /// Passing true enables the video group box and the change-camera button; passing false
        /// disables them.
        /// </summary>
        protected void EnableControl(bool disable)
        {
            groupBox2.IsEnabled = disable;
            btnCamera.IsEnabled = disable;
        }
        public void DisposeEpiObject()
        {
            if (this.timer != null)
            {
                this.timer.Enabled = false;
                this.timer.Dispose();
            }
            if (md != null)
            {
                // Unsubscribes before stopping the stream so that a late frame does not redraw
                // imgPlayer after it is cleared.
                md.FrameReady -= mjpeg_FrameReady;
                md.StopStream();
                md = null;
            }
            imgPlayer.Source = null;
        }

        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Cleared first so a failed lookup cannot leave a camera from an earlier load in
            // place.
            firstCamera = null;
            try
            {
                // A failed lookup is swallowed, so firstCamera stays null and the completed
                // handler shows only the base title and re-enables the controls.
                if (_reinitializeConnection)
                {
                    Milestone.Init();
                    Milestone.LoginServer();
                    _reinitializeConnection = false;
                }
                firstCamera = Milestone.GetCameraFromServer(cam.name);
                playbackController = ClientControl.Instance.GeneratePlaybackController();
            }
            catch { }
        }

        private void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (firstCamera != null)
            {
                _DigitalZoomEnabled = false;

                // The viewer gets its controller and camera ids before Initialize and Connect are
                // called; digital zoom starts off on every load and the menu check mark is kept in
                // step with it.
                viewer = ClientControl.Instance.GenerateImageViewerControl();
                // disconnect playback control from live view
                viewer.PlaybackControllerFQID = playbackController; 
                viewer.Dock = System.Windows.Forms.DockStyle.Fill;
                hostPlayer.Child = viewer;
                viewer.CameraFQID = this.firstCamera.FQID;
                viewer.Initialize();
                viewer.Connect();
                viewer.Selected = true;
                viewer.EnableVisibleHeader = false;
                viewer.EnableMouseControlledPtz = true;
                viewer.EnableMousePtzEmbeddedHandler = true;
                viewer.EnableDigitalZoom = _DigitalZoomEnabled;
                menuItem1.Checked = (_DigitalZoomEnabled);
                viewer.ContextMenu = contextMenu1;

                // Switches the viewer's own playback controller to client playback.
                Milestone.VideoModeChangeCommand(playbackController, Mode.ClientPlayback);

                loadingscreen.Visibility = Visibility.Collapsed;
                EnableControl(true);
                this.Title = multilang + " - " + firstCamera.Name;
            }
            else
            {
                this.Title = multilang;
                loadingscreen.Visibility = Visibility.Collapsed;
                EnableControl(true);
            }
            this.Cursor = Cursors.Arrow;
        }

        private void worker2_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The lookup result is the photo's address as a string, handed to the completed
            // handler through e.Result.
            e.Result = EpiCamera.GetLastedPhotoOfCamera(cam.camid);
        }
        private void worker2_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // If DoWork threw, reading e.Result throws here; the empty catch then still falls
            // through to clear _IsLoadingPhoto, so the next tick can try again.
            try
            {
                string _strImage = (string)e.Result;
                if (!string.IsNullOrEmpty(_strImage))
                {
                    if (_strImage != _CurrentImageUrl1)
                    {
                        _CurrentImageUrl1 = _strImage;

                        BitmapImage BMP = new BitmapImage(new Uri(_strImage));
                        while (BMP.IsDownloading)
                        {
                            System.Threading.Thread.Sleep(100);
                            System.Windows.Forms.Application.DoEvents();
                        }
                        imgPlayer.Source = BMP;
                        if (loadingscreen.Visibility != Visibility.Collapsed)
                        {
                            loadingscreen.Visibility = Visibility.Collapsed;
                            EnableControl(true);
                        }
                    }
                }
                else
                {
                    // An empty result stops polling and shows an error only if nothing has been
                    // shown yet; once a photo is on screen, it stays there and polling continues.
                    if (imgPlayer.Source == null || String.IsNullOrEmpty(_CurrentImageUrl1))
                    {
                        imgPlayer.Source = null;
                        this.timer.Enabled = false;
                        EnableControl(true);
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("خطائی در ثبت و دریافت عکس رخ داده است!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                    }
                }
            }
            catch { }
            _IsLoadingPhoto = false;
            this.Cursor = Cursors.Arrow;
        }
    }
}

/*
 * Shows one door's camera inside a WPF panel: basic details the user can edit, a live view and
 * playback of recorded video. LoadUI is the entry point. It refreshes the translated labels, tears
 * down any previous viewers and then reads the selected node's camera row into l_Camera. From that
 * point l_Camera.cameratype picks one of two paths for both tabs. One path hosts VideoOS
 * ImageViewerControl objects driven through the Milestone helper; the other uses an MJPEG stream,
 * timed snapshots or a photo carousel fed by EpiCamera. Server calls run in BackgroundWorker
 * DoWork, and the UI is built in RunWorkerCompleted.
 */
#region using ...
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using Ingress.Monitoring;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using MjpegProcessor;            
#endregion

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlCamera.xaml
    /// </summary>
    public partial class pnlCamera : UserControl
    {
        #region Variables
        //== live
        private Item _oCamera_Live = null;
        /// <summary>
        /// Live viewer placed in hostPlayer_Live. It is created in the live worker's completion
        /// handler and disconnected and released in DisposeObject_Live.
        /// </summary>
        private ImageViewerControl viewerControl;
        /// <summary>
        /// Playback controller created for the live viewer. The live-mode command is sent to this
        /// controller once the viewer is connected.
        /// </summary>
        private FQID _oFQID;
        /// <summary>
        /// Decoder used only when the camera row has a video URL. Each decoded frame is pushed into
        /// imgPlayer_Live through mjpeg_FrameReady.
        /// </summary>
        private MjpegDecoder _mjpeg = null;
        /// <summary>
        /// URL of the photo last shown by polling. A repeated URL is not downloaded again.
        /// LoadDefaultCameraDetails resets it to empty for each camera.
        /// </summary>
        private string currentImageName_Live = string.Empty;
        /// <summary>
        /// Set while GetSnapShot is fetching, so timer ticks that arrive in the meantime are
        /// skipped instead of starting a second fetch.
        /// </summary>
        private bool isCallingGetSnapShot = false;
        /// <summary>
        /// Polling timer for live snapshots. LoadCamera_Live creates a new one on each call, and
        /// DisposeEpiObject_Live stops it.
        /// </summary>
        private System.Windows.Forms.Timer _TimerGetCameraSnapshotLive = null;

        //== epicamera
        private Item _Playback_Camera = null;
        /// <summary>
        /// Playback viewer placed in hostPlayer_Playback. GotoIntialTime_Milestone requires it to
        /// exist, because it sets Visible on it.
        /// </summary>
        private ImageViewerControl _oImageViewerControl;
        /// <summary>
        /// Playback controller for recorded video. MessageReceived compares a message sender's
        /// ObjectId with this one so it only reacts to its own time reports.
        /// </summary>
        private FQID _Playback_FQID;
        private System.Windows.Forms.Timer _TimerGetCameraSnapshot = new System.Windows.Forms.Timer() { Interval = 100 };
        /// <summary>
        /// Bitmaps still downloading for the photo carousel. GotoIntialTime_EpiCamera drains it,
        /// and DisposeEpiObject_Playback clears it.
        /// </summary>
        private List<BitmapImage> JpgList = new List<BitmapImage>();
        /// <summary>
        /// Local time of the frame last reported by playback, with the camera offset already
        /// removed.
        /// </summary>
        private DateTime CurrentShowingTime = DateTime.Now;
        /// <summary>
        /// Start of the chosen playback range. The seek bar value is counted in seconds from this
        /// time.
        /// </summary>
        private DateTime TimeStart = DateTime.Now;
        /// <summary>
        /// Stays true until the first playback Goto. Server init, login and registration of the
        /// time-message receiver therefore happen once per control, which keeps MessageReceived
        /// from being registered more than once.
        /// </summary>
        private bool b_LoginFirst_MilestoneCommand = true;
        /// <summary>
        /// Signed playback speed: 0 means stopped or not yet started, and a negative value means
        /// reverse. The speed buttons keep it within plus or minus m_MaxSpeed.
        /// </summary>
        private int m_CurrentSpeed = 0;
        /// <summary>
        /// Largest speed in either direction, so the speeds reachable by doubling are 1, 2, 4, 8
        /// and 16.
        /// </summary>
        private int m_MaxSpeed = 16;
        /// <summary>
        /// Number of photos added to the carousel on the last load. It is copied to
        /// carousel.TotalItem.
        /// </summary>
        int l_ImageCounter = 0;
        string currentImageName_Epi = string.Empty;

        // == common purpose
        private Camera l_Camera = null;
        private string l_ErrMsg_LoopWhenViewingPlaybackOfEpicamera = string.Empty;
        /// <summary>
        /// Time format last applied to the time boxes. LoadUI refills the From and To times only
        /// when SystemSettings.TimeFormat differs from this value.
        /// </summary>
        private DateTimeFormat_TimeFormat l_TimeFormatCurrent = DateTimeFormat_TimeFormat.Hour24;
        /// <summary>
        /// Language last used to fill the labels, so PopulateMultilangual runs again only after the
        /// language setting changes.
        /// </summary>
        private string currentLanguageCode = "";
        /// <summary>
        /// Translated text shown in lblHostPlayer each time a camera is loaded.
        /// </summary>
        private string l_NoSnapshotImage = string.Empty;
        /// <summary>
        /// Translated text shown when polling returns no photo URL and no photo has been shown yet.
        /// </summary>
        private string l_SnapshotFailed = string.Empty;
        /// <summary>
        /// Description as read from the camera row. UpdateDoorBasicInfo compares the edited text
        /// with it to skip unchanged saves, and records it as the old value in the audit trail.
        /// </summary>
        private string l_Description_Orig = string.Empty;
        /// <summary>
        /// Translated warning shown when the chosen range for the photo carousel is too long.
        /// </summary>
        private string l_Msg_VideoIntervalLessOrEqual_1Hour = string.Empty;
        /// <summary>
        /// True between the start and end of a seek bar drag. While it is set, each value change
        /// seeks the playback.
        /// </summary>
        private bool isDraggingThumb = false;
        #endregion End Variables

        /// <summary>
        /// l_Camera is created before InitializeComponent, so it is never null when any handler
        /// reads it.
        /// </summary>
        public pnlCamera()
        {
            l_Camera = new Camera();
            InitializeComponent();
        }

        #region Button Click Event
        /// <summary>
        /// Editing is refused while MainWindow reports a server configuration change.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            SetControlEditable(true);
        }

        /// <summary>
        /// Leaves edit mode and reloads the description from storage, so the typed text is
        /// discarded. The name box is not reloaded.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            SetControlEditable(false);
            LoadCameraDescription();
        }

        /// <summary>
        /// Leaves edit mode only after a successful save. After a failure the boxes stay editable,
        /// which lets the user retry or cancel.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (StoreCameraDetails())
            {
                LoadCameraDescription();
                SetControlEditable(false);
            }
        }
        #endregion
        
        #region Custom Methods
        /// <summary>
        /// Prepares the panel for MainWindow.selectedNodeID. Labels are filled first, so
        /// l_NoSnapshotImage holds its text before LoadDefaultCameraDetails copies it into
        /// lblHostPlayer.
        /// </summary>
        public void LoadUI()
        {
            if (currentLanguageCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                currentLanguageCode = SystemSettings.LanguageCode;
            }

            // Both date boxes go back to today on every call, whatever the user picked before.
            this.txtDateFromDate.DisplayDate_Today();
            this.txtDateToDate.DisplayDate_Today();

            // The time boxes are filled only when the format changes. They get five minutes either
            // side of now, so at 10:00 From becomes 09:55 and To becomes 10:05.
            if (SystemSettings.TimeFormat != l_TimeFormatCurrent)
            {
                l_TimeFormatCurrent = SystemSettings.TimeFormat;
                DateTime dtCurrent = DateTime.Now;
                DateTime dtBefore = dtCurrent.AddMinutes(-5);
                DateTime dtAfter = dtCurrent.AddMinutes(+5);
                txtDateFromTime.ProcessDateTime(dtBefore);
                txtDateToTime.ProcessDateTime(dtAfter);
            }

            // Need to dispose camera live and playback first.
            DisposeObject();

            // Live and playback viewers have already been torn down, so reloading the camera
            // cannot leave an old stream attached to the new camera.
            LoadDefaultCameraDetails();
            SetControlEditable(false);

            // These lines run after LoadDefaultCameraDetails, so the user's privilege decides the
            // final enabled state of btnShowLive.
            btnShowLive.IsEnabled = UserPrivilege.Door.ShowLiveView;
            btnGoto.IsEnabled = UserPrivilege.Door.PlaybackCCTV;
            btnEdit.IsEnabled = UserPrivilege.Door.EditDoorSetting;
        }

        /// <summary>
        /// Fills headers, button texts and tooltips from translated strings. It also stores message
        /// texts in fields that the live and playback code show later.
        /// </summary>
        protected void PopulateMultilangual()
        {
            // For basic info
            gbBasicInformation.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Basic Info");

            // For playback tab
            tabPlayback.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Playback").CropString(100);

            // For live tab
            tabLive.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Live View").CropString(100);

            // For button
            this.btnApply.Content = AppLib.lib.clsLanguage.Label_Apply;
            this.btnEdit.Content = AppLib.lib.clsLanguage.Label_Edit;
            this.btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;

            // Show live
            btnShowLive.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Show Live");

            // For basic info
            lblDescription.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Camera Description");
            lblName.Content = AppLib.lib.clsLanguage.Label_Name;

            // For live tab 
            l_NoSnapshotImage = AppLib.lib.clsFuncs.PopulateMultilangual("Snapshot unavailable");

            // Init msg
            l_Msg_VideoIntervalLessOrEqual_1Hour = AppLib.lib.clsFuncs.PopulateMultilangual("Please select interval maximum 1 hour");

            // For playback - CCTV
            l_SnapshotFailed = AppLib.lib.clsFuncs.PopulateMultilangual("Unable to get snapshot");
            btnGoto.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Goto");
            lblFrom.Content = AppLib.lib.clsFuncs.PopulateMultilangual("From");
            
            // For playback - Epi
            btnPlay.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual("Play");
            btnPause.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual("Pause");
            btnStop.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual("Stop");
            btnForward.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual("Advanced forward");
            btnReverse.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual("Rewind");
            btnPrevious.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual("Previous photo");
            btnNext.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual("Next photo");
            btnNext.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Next Photo");
            btnPrevious.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Previous Photo");

            // Carousel buttons reuse the playback tooltips. Their forward and reverse buttons step
            // one photo, so they take the Next Photo and Previous Photo texts.
            btnPlay1.ToolTip = btnPlay.ToolTip;
            btnPause1.ToolTip = btnPause.ToolTip;
            btnStop1.ToolTip = btnStop.ToolTip;
            btnForward1.ToolTip = btnNext.Content;
            btnReverse1.ToolTip = btnPrevious.Content;
        }

        /// <summary>
        /// Loads the selected node's camera row into l_Camera and the text boxes, then shows the
        /// viewer and controls that fit the camera type. It also resets every live and playback
        /// display.
        /// </summary>
        protected void LoadDefaultCameraDetails()
        {
            try
            {
                currentImageName_Live = string.Empty;
                isCallingGetSnapShot = false;

                // Only the first returned row is used, even when the node has several.
                DataTable dt2 = AppLib.lib.clsFuncs.GetAllCameraInfo(MainWindow.selectedNodeID.ToString());

                if (dt2.Rows.Count > 0)
                {
                    // The camera name used for the server lookup and the group headers is taken
                    // from this box, which shows the stored name. Only the first row is read.
                    txtName.Text = dt2.Rows[0]["Name"].ToString();
                    txtDescription.Text = dt2.Rows[0]["Description"].ToString();

                    l_Camera.cameratype = dt2.Rows[0]["Type"].ToString();
                    l_Camera.name = txtName.Text.Trim();
                    l_Camera.camid = dt2.Rows[0]["CamID"].ToString();
                    l_Camera.videourl = dt2.Rows[0]["VideoURL"].ToString();
                    l_Camera.snapshoturl = dt2.Rows[0]["SnapshotURL"].ToString();
                    l_Camera.cameralogin = dt2.Rows[0]["CameraLogin"].ToString();
                    l_Camera.camerapassword = dt2.Rows[0]["CameraPassword"].ToString();
                    l_Description_Orig = dt2.Rows[0][clsConst.TableDoorCamera_Description].ToString();

                    btnShowLive.IsEnabled = true;
                    tabControl1.IsEnabled = true;

                    // This type uses the Windows Forms hosts for ImageViewerControl and the
                    // seek-bar grid. Any other type uses the WPF image elements and the carousel
                    // grid.
                    if (l_Camera.cameratype == clsConst.CamerType_Epicamera) // Milestone
                    {
                        hostPlayer_Live.Visibility = Visibility.Visible;
                        imgPlayer_Live.Visibility = Visibility.Collapsed;
                        hostPlayer_Playback.Visibility = Visibility.Visible;
                        imgPlayer_Playback.Visibility = Visibility.Collapsed;
                        grdMilestone.Visibility = Visibility.Visible;
                        grdEpiCamera.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        hostPlayer_Live.Visibility = Visibility.Collapsed;
                        imgPlayer_Live.Visibility = Visibility.Visible;
                        hostPlayer_Playback.Visibility = Visibility.Collapsed;
                        imgPlayer_Playback.Visibility = Visibility.Visible;
                        grdMilestone.Visibility = Visibility.Collapsed;
                        grdEpiCamera.Visibility = Visibility.Visible;
                    }
                }
                else // If camera not exist in staff table, prevent user from using the camera.
                {
                    // Every l_Camera field is blanked, so a later live or playback call works with
                    // an empty name and empty URLs. The tab control is also disabled so the user
                    // cannot reach them.
                    l_Camera.cameratype = string.Empty;
                    l_Camera.name = string.Empty;
                    l_Camera.camid = string.Empty;
                    l_Camera.videourl = string.Empty;
                    l_Camera.snapshoturl = string.Empty;
                    l_Camera.cameralogin = string.Empty;
                    l_Camera.camerapassword = string.Empty;
                    l_Description_Orig = string.Empty;

                    txtName.Text = string.Empty;
                    txtDescription.Text = string.Empty;

                    btnShowLive.IsEnabled = false;
                    tabControl1.IsEnabled = false;
                    
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Camera related details in Door > Camera tab is empty."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                }

                // Both group headers show the camera name, which is empty when no row was found.
                gbLive.Header = l_Camera.name;
                gbPlayback.Header = l_Camera.name;

                // The viewers and carousel are emptied, and the playback buttons stay disabled
                // until a Goto loads something new.
                lblHostPlayer.Text = l_NoSnapshotImage;
                hostPlayer_Live.Child = null;
                imgPlayer_Live.Source = null;
                hostPlayer_Playback.Child = null;

                carousel.Children.Clear();
                EnableControl_PlaybackControl(false);
            }

            catch (Exception ex)
            {
                // On failure the error is logged and Show Live is disabled. Any fields already set
                // before the exception keep their values.
                AppLib.lib.clsFuncs.WriteErrorLog("pnlCamera", "LoadDefaultCameraDetails", "Load camera info fail", ex.Message);
                btnShowLive.IsEnabled = false;
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Camera details unavailable"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Reads only the description again. The name box and l_Description_Orig keep their current
        /// values.
        /// </summary>
        protected void LoadCameraDescription()
        {
            txtDescription.Text = AppLib.lib.clsFuncs.GetCameraDescription(MainWindow.selectedNodeID.ToString());
        }

        //Method to control the editing of controls
        protected void SetControlEditable(bool status)
        {
            //set edit state value
            SystemSettings.IsEditState = status;

            // Name and description boxes accept input only in edit mode, and
            // SystemSettings.IsEditState shares that mode with the rest of the program.
            txtName.IsEnabled = status;
            txtDescription.IsEnabled = status;
            //show cancel and apply button
            if (status)
            {
                // Edit is swapped for Apply and Cancel. Hidden keeps each button's layout space,
                // so the row does not shift.
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
                btnEdit.Visibility = Visibility.Hidden;
            }
            //hide cancel and apply button
            else
            {
                btnApply.Visibility = Visibility.Hidden;
                btnEdit.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// Saves the edited details and returns true on success. It returns false without a message
        /// when a server configuration change is pending, and shows a failure message when the save
        /// fails.
        /// </summary>
        public bool StoreCameraDetails()
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return false;
            }

            // The wait cursor is set and rendered before the database call, and it is set back to
            // the arrow on both outcomes.
            ShowWaitCursor();

            if (UpdateDoorBasicInfo())
            {
                ShowArrowCursor();
                return true;
            }
            else
            {
                ShowArrowCursor();
                MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, SystemSettings.SoftwareName,
                    MessageBoxButton.OK, MessageBoxImage.Information,
                    MessageBoxResult.OK, MessageBoxOptions.None);
                return false;
            }
        }

        //method to update head level info
        protected bool UpdateDoorBasicInfo()
        {
            // The trimmed text is compared, so "Gate " against a stored "Gate" counts as unchanged
            // and nothing is written. The update call gets the untrimmed text, while the audit
            // trail records the trimmed text.
            if (!l_Description_Orig.Equals(txtDescription.Text.Trim()))
            {
                if (AppLib.lib.clsFuncs.UpdateCameraDescription(MainWindow.selectedNodeID.ToString(), txtDescription.Text))
                {
                    // The audit entry is written only after the update succeeds, with the stored
                    // description as the old value.
                    AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Door.ToString(), "frmMain", MainWindow.selectedNodeID.ToString(), "1", "Description", l_Description_Orig, txtDescription.Text.Trim(), clsConst.AuditTrail_ModifyRecord);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Let the dispatcher process pending work so the new cursor is shown
        /// </summary>
        private void DoEvents()
        {
            // Pushes a nested dispatcher frame. The frame ends in a Background-priority callback,
            // so queued work of higher priority, such as rendering the new cursor, runs before
            // control returns.
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate (object arg) {
                DispatcherFrame f = arg as DispatcherFrame;
                f.Continue = false;
            }), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Set cursor back to arrow state manually
        /// </summary>
        protected void ShowArrowCursor()
        {
            this.Cursor = Cursors.Arrow;
            DoEvents();
        }

        /// <summary>
        /// Set cursor to wait state in manually (to give loading process)
        /// </summary>
        protected void ShowWaitCursor()
        {
            this.Cursor = Cursors.Wait;
            DoEvents();
        }
        #endregion

        #region Live View
        /// <summary>
        /// The button is disabled so a second click cannot start another live session. LoadUI
        /// enables it again according to privilege.
        /// </summary>
        private void btnShowLive_Click(object sender, RoutedEventArgs e)
        {
            btnShowLive.IsEnabled = false;
            LoadCamera_Live();
        }

        /// <summary>
        /// Starts live view along one of three paths: a VideoOS viewer for the matching type, an
        /// MJPEG stream when a video URL exists, or else snapshot polling.
        /// </summary>
        protected void LoadCamera_Live()
        {
            try
            {
                Cursor = Cursors.Wait; 
                // Any earlier live viewer, stream or timer is released before a new one is built.
                DisposeObject_Live();

                if (l_Camera.cameratype == clsConst.CamerType_Epicamera)
                {
                    // Login and camera lookup run off the UI thread. The completion handler, which
                    // runs on the UI thread, creates and hosts the viewer.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(delegate (object s, DoWorkEventArgs e)
                    {
                        Milestone.Init();
                        Milestone.LoginServer();
                        // The camera is found by its stored name. When none is found, the
                        // completion handler only resets the cursor and the live host stays empty.
                        _oCamera_Live = Milestone.GetCameraFromServer(l_Camera.name);
                        _oFQID = ClientControl.Instance.GeneratePlaybackController();
                    });
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object s, RunWorkerCompletedEventArgs e)
                    {
                        if (_oCamera_Live != null)
                        {
                            // The viewer gets its controller and is hosted before the camera is
                            // set, then Initialize and Connect are called in that order.
                            viewerControl = ClientControl.Instance.GenerateImageViewerControl();
                            viewerControl.PlaybackControllerFQID = _oFQID;
                            viewerControl.Dock = System.Windows.Forms.DockStyle.Fill;
                            hostPlayer_Live.Child = viewerControl;

                            viewerControl.CameraFQID = _oCamera_Live.FQID;
                            viewerControl.Initialize();
                            viewerControl.Connect();
                            viewerControl.Selected = true;
                            viewerControl.EnableVisibleHeader = false;
                            viewerControl.EnableMouseControlledPtz = true;
                            viewerControl.EnableMousePtzEmbeddedHandler = true;
                            // Switches the live controller to live mode once the viewer is
                            // connected.
                            Milestone.VideoModeChangeCommand(_oFQID, VideoOS.Platform.Mode.ClientLive); 
                        }

                        Cursor = Cursors.Arrow;
                    });
                    worker.RunWorkerAsync();
                }
                else
                {
                    if (!string.IsNullOrEmpty(l_Camera.videourl))
                    {
                        // FrameReady is subscribed before ParseStream starts, so frames reach the
                        // image from the start. The Error handler is attached after ParseStream.
                        _mjpeg = new MjpegDecoder();
                        _mjpeg.FrameReady += mjpeg_FrameReady;

                        _mjpeg.ParseStream(new Uri(l_Camera.videourl), l_Camera.cameralogin, l_Camera.camerapassword);
                        _mjpeg.Error += new EventHandler<MjpegProcessor.ErrorEventArgs>(delegate (object sender, MjpegProcessor.ErrorEventArgs e)
                        {
                            lblHostPlayer.Text = e.Message;
                            Cursor = Cursors.Arrow;
                        });
                    }
                    else
                    {
                        // Polling runs every second for a camera with its own snapshot URL.
                        // Otherwise it runs every EpiCamera_Interval seconds, so a setting of 5
                        // gives 5000 ms.
                        _TimerGetCameraSnapshotLive = new System.Windows.Forms.Timer();

                        // Note : sometimes success capture but actually not capture success, so need to wait delay for a while to check..
                        _TimerGetCameraSnapshotLive.Interval = string.IsNullOrEmpty(l_Camera.snapshoturl) ? (MainWindow.cameraSettings.EpiCamera_Interval * 1000) : 1000;
                        _TimerGetCameraSnapshotLive.Tick += new EventHandler(_TimerGetCameraSnapshotLive_Tick);

                        // After login, one snapshot is fetched right away so the view fills
                        // without waiting for the first tick.
                        EpiCamera.Login();
                        GetSnapShot();
                        _TimerGetCameraSnapshotLive.Enabled = true;
                    }
                }
            }

            catch (Exception)
            {
                // Any failure while starting live view only resets the cursor. No message is
                // shown.
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Skips the tick while a previous fetch has not finished.
        /// </summary>
        private void _TimerGetCameraSnapshotLive_Tick(object sender, EventArgs e)
        {
            if (isCallingGetSnapShot == true) return;

            GetSnapShot();
        }

        /// <summary>
        /// Shows one live snapshot. With a snapshot URL the image is downloaded directly on the UI
        /// thread. Otherwise a worker asks EpiCamera for the latest photo's URL, and that photo is
        /// loaded in the completion handler.
        /// </summary>
        private void GetSnapShot()
        {
            isCallingGetSnapShot = true;
            if (!string.IsNullOrEmpty(l_Camera.snapshoturl)) // Camera with its own snapshot URL
            {
                string url = l_Camera.snapshoturl;

                // The cache-busting parameter is joined with '&' when the URL already has a query,
                // otherwise with '?'. For example, "snap.jpg?x=1" becomes
                // "snap.jpg?x=1&NoCache=" and the current time in ticks.
                if (l_Camera.snapshoturl.Contains('?')) // IP address camera, include question mark -> parameter
                {
                    url = l_Camera.snapshoturl + "&NoCache=" + System.DateTime.Now.Ticks.ToString(); // Add random tick sting in order to refresh image
                }
                else
                {
                    url = l_Camera.snapshoturl + "?NoCache=" + System.DateTime.Now.Ticks.ToString(); // Add random tick sting in order to refresh image
                }

                // The download is waited for in 100 ms steps while Windows Forms messages are
                // pumped, so the method returns only after the image has finished downloading.
                BitmapImage bi = new BitmapImage(new Uri(url));
                while (bi.IsDownloading)
                {
                    Thread.Sleep(100); // Pause 100 ms
                    System.Windows.Forms.Application.DoEvents();
                }
                imgPlayer_Live.Source = bi;

                // The flag is cleared only after the image is assigned and rendered, so ticks stay
                // blocked for the whole fetch.
                DoEvents();
                isCallingGetSnapShot = false;
                Cursor = Cursors.Arrow;
            }
            else // Get the latest photo of the camera
            {
                // Only the server query runs on the worker. The bitmap is created on the UI thread
                // in the completion handler.
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(delegate (object s, DoWorkEventArgs e)
                {
                    e.Result = EpiCamera.GetLastedPhotoOfCamera(l_Camera.camid);
                });

                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object s, RunWorkerCompletedEventArgs e)
                {
                    try
                    {
                        string url = (string)e.Result;
                        if (!string.IsNullOrEmpty(url))
                        {
                            // A URL equal to the last one shown means no new photo, so nothing is
                            // downloaded.
                            if (url != currentImageName_Live) // If new image, then only show..
                            {
                                currentImageName_Live = url;
                                BitmapImage bi = new BitmapImage(new Uri(url));
                                while (bi.IsDownloading)
                                {
                                    Thread.Sleep(100); // Pause 100 ms
                                    System.Windows.Forms.Application.DoEvents();
                                }
                                imgPlayer_Live.Source = bi;
                            }
                        }

                        else // If url is null or empty
                        {
                            // If an image was shown before, keep the latest image; otherwise stop loading
                            if (imgPlayer_Live.Source == null || string.IsNullOrEmpty(currentImageName_Live))
                            {
                                imgPlayer_Live.Source = null;
                                // Polling stops only when nothing has been shown yet. After one
                                // photo has appeared, an empty result just keeps that photo.
                                _TimerGetCameraSnapshotLive.Enabled = false;
                                lblHostPlayer.Text = l_SnapshotFailed;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // The flag and cursor are reset after every outcome. Exceptions in the handler
                    // are caught and ignored.
                    isCallingGetSnapShot = false;
                    Cursor = Cursors.Arrow;
                });
                worker.RunWorkerAsync();
            }
            
        }

        /// <summary>
        /// Each decoded frame replaces the shown image. The first frame also clears the wait cursor
        /// set in LoadCamera_Live.
        /// </summary>
        private void mjpeg_FrameReady(object sender, FrameReadyEventArgs e)
        {
            imgPlayer_Live.Source = e.BitmapImage;
            Cursor = Cursors.Arrow;
        }
        #endregion

        #region Playback
        /// <summary>
        /// Checks the date boxes and their order, disables the controls, releases the old playback
        /// and resets the speed. It then loads recorded video through the VideoOS viewer or a photo
        /// list for the carousel.
        /// </summary>
        private void btnGoto_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtDateFromDate.DisplayDateTime) || string.IsNullOrEmpty(txtDateToDate.DisplayDateTime))
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please input date and time before action."),
                                                       SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            try
            {
                DateTime dtDateFrom = GetGotoDateFrom();
                DateTime dtDateTo = GetGotoDateTo();

                // Only a start after the end is refused. Equal start and end times pass.
                if (dtDateFrom > dtDateTo)
                {
                    Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName,
                           MessageBoxButton.OK, MessageBoxImage.Warning,
                           MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                    return;
                }

                EnableControl_PlaybackControl(false);
                EnableControl(false); 

                // Need to dispose camera live and playback first before navigate to new camera screen.
                DisposeObject_Playback(); 

                // Speed goes back to 0, so the first Play after a Goto starts at 1X.
                m_CurrentSpeed = 0;

                if (l_Camera.cameratype == clsConst.CamerType_Epicamera) // Milestone
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(delegate (object s, DoWorkEventArgs e)
                    {
                        try
                        {
                            // Runs once per control and also registers MessageReceived for the
                            // playback time messages.
                            if (b_LoginFirst_MilestoneCommand)
                            {
                                Milestone.Init();
                                Milestone.LoginServer();
                                EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(MessageReceived),
                                                                             new MessageIdFilter(Milestone.MilestoneMessage.MilestoneMessage_Time));
                                b_LoginFirst_MilestoneCommand = false;
                            }

                            // Errors in the worker are ignored. The camera then stays null, no
                            // viewer is built and the controls are enabled again.
                            _Playback_Camera = Milestone.GetCameraFromServer(l_Camera.name);
                            _Playback_FQID = ClientControl.Instance.GeneratePlaybackController();
                        }
                        catch
                        { }
                    });
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object s, RunWorkerCompletedEventArgs e)
                    {
                        if (_Playback_Camera != null)
                        {
                            _oImageViewerControl = ClientControl.Instance.GenerateImageViewerControl();
                            _oImageViewerControl.PlaybackControllerFQID = _Playback_FQID;
                            _oImageViewerControl.Dock = System.Windows.Forms.DockStyle.Fill;
                            hostPlayer_Playback.Child = _oImageViewerControl;

                            _oImageViewerControl.CameraFQID = _Playback_Camera.FQID;
                            _oImageViewerControl.Initialize();
                            _oImageViewerControl.Connect();
                            _oImageViewerControl.Selected = true;
                            _oImageViewerControl.EnableVisibleHeader = false;
                            _oImageViewerControl.EnableMouseControlledPtz = true;
                            _oImageViewerControl.EnableMousePtzEmbeddedHandler = true;
                            _oImageViewerControl.EnableDigitalZoom = false;
                            // The controller is put into playback mode before
                            // GotoIntialTime_Milestone seeks to the start time.
                            Milestone.VideoModeChangeCommand(_Playback_FQID, VideoOS.Platform.Mode.ClientPlayback); 
       
                            GotoIntialTime_Milestone();
                        }
                        EnableControl(true);
                        Cursor = Cursors.Arrow;
                    });
                    worker.WorkerReportsProgress = true;
                    worker.RunWorkerAsync();
                }
                else // Epi camera
                {
                    // The range must be under 60 minutes. 10:00 to 10:59:59 loads, but 10:00 to
                    // 11:00 is exactly 60 minutes and shows the warning.
                    if ((dtDateTo.Subtract(dtDateFrom).TotalMinutes) < 60)
                    {
                        GotoIntialTime_EpiCamera(dtDateFrom, dtDateTo);
                    }
                    else
                    {
                        Cursor = Cursors.Arrow;
                        EnableControl(true);
                        MainWindow.ShowMessageBox(Window.GetWindow(this), l_Msg_VideoIntervalLessOrEqual_1Hour, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner );
                        return;
                    }
                }
            }
            catch
            {
                // Any exception, such as date text that does not parse, shows the no-record
                // message and enables the controls again.
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName,
                      MessageBoxButton.OK, MessageBoxImage.Warning,
                      MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                Cursor = Cursors.Arrow;
                EnableControl(true); 
            }
        }

        /// <summary>
        /// Joins the date part of the date box with the time text, which
        /// ProcessDateTimeFormat_Second normalises, and parses the result. The boxes are read on
        /// every call, so later callers see their current contents.
        /// </summary>
        protected DateTime GetGotoDateFrom()
        {
            return clsCommon.ToDateTime(clsCommon.ToDate(txtDateFromDate.DateTime) + " " + clsFuncs.ProcessDateTimeFormat_Second(txtDateFromTime.Text.Trim(), true));
        }

        protected DateTime GetGotoDateTo()
        {
            return clsCommon.ToDateTime(clsCommon.ToDate(txtDateToDate.DateTime) + " " + clsFuncs.ProcessDateTimeFormat_Second(txtDateToTime.Text.Trim(), true));
        }

        #region Playback - Milestone
        /// <summary>
        /// Handles playback time reports, which include gCurrentOffset. A time up to one second
        /// past the offset end of the range updates the label and seek bar, but only for this
        /// control's controller. A later time stops playback and resets the speed. With offset zero
        /// and end 10:05:00, 10:05:01 is still shown.
        /// </summary>
        private object MessageReceived(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            DateTime receivedTime = (DateTime)message.Data;
            DateTime receivedTime_Orig = receivedTime;
            DateTime dateEndPlayback = Convert.ToDateTime(GetGotoDateTo());
            dateEndPlayback = dateEndPlayback.Add(MainWindow.cameraSettings.gCurrentOffset);

            if (receivedTime_Orig <= dateEndPlayback.AddSeconds(+1))
            {
                if (sender != null && _Playback_FQID != null && sender.ObjectId == _Playback_FQID.ObjectId)
                {
                    CurrentShowingTime = receivedTime.Subtract(MainWindow.cameraSettings.gCurrentOffset);
                    txtCurrentShowingTime.Content = CurrentShowingTime.ToString(SystemSettings.DateTimeFormat);
                    // The seek bar counts seconds from TimeStart: TimeStart 10:00:00 and a frame
                    // at 10:02:30 give 150.
                    seekBar.Value = (int)(CurrentShowingTime.Subtract(TimeStart)).TotalSeconds;
                }
            }
            else // If over end time, then stop it
            {
                Milestone.VideoPlaybackCommand(_Playback_FQID, "Stop");
                m_CurrentSpeed = 0;
            }

            return null;
        }

        /// <summary>
        /// From a stop, Play starts at 1X. Otherwise it resends the stored speed, which resumes
        /// after a pause at the same speed and direction.
        /// </summary>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (m_CurrentSpeed == 0)
            {
                m_CurrentSpeed = 1;
                Milestone.VideoPlaybackCommand(_Playback_FQID, "Play", m_CurrentSpeed);
                ShowSpeed();
            }
            else
            {
                SpeedPlaybackVideo();
            }
        }

        /// <summary>
        /// Stops and returns to the range start. m_CurrentSpeed is not changed, so the speed label
        /// keeps its last value.
        /// </summary>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            // If there's error then can't perform any action(s), so at least allow user to return to start point.
            Milestone.VideoPlaybackCommand(_Playback_FQID, "Stop", m_CurrentSpeed);
            GotoIntialTime_Milestone();
            ShowSpeed();
        }

        /// <summary>
        /// Moves the speed one step toward reverse. 0 and 1 go to -2, speeds above 1 halve (8, 4,
        /// 2, 1) and negative speeds double (-2, -4, -8, -16). At -16 the condition fails and
        /// nothing happens.
        /// </summary>
        private void btnReverse_Click(object sender, RoutedEventArgs e)
        {
            if (m_CurrentSpeed > m_MaxSpeed * -1)
            {
                if (m_CurrentSpeed == 0)
                { m_CurrentSpeed = -2; }
                else if (m_CurrentSpeed == 1)
                { m_CurrentSpeed = -2; }
                else
                {
                    if (m_CurrentSpeed > 0)
                        m_CurrentSpeed = m_CurrentSpeed / 2;
                    else
                        m_CurrentSpeed = m_CurrentSpeed * 2;
                }
                SpeedPlaybackVideo();
            }
        }

        /// <summary>
        /// Pause keeps the stored speed, so the next Play resumes at that speed.
        /// </summary>
        private void btnPause_Click(object sender, RoutedEventArgs e)
        {
            int OldSpeed = m_CurrentSpeed;
            Milestone.VideoPlaybackCommand(_Playback_FQID, "Pause", m_CurrentSpeed);
            m_CurrentSpeed = OldSpeed;
            ShowSpeed();
        }

        /// <summary>
        /// Moves the speed one step toward forward. 0 and -2 go to 1, other negative speeds halve
        /// (-16, -8, -4, -2) and positive speeds double (1, 2, 4, 8, 16). At 16 the condition fails
        /// and nothing happens.
        /// </summary>
        private void btnForward_Click(object sender, RoutedEventArgs e)
        {
            if (m_CurrentSpeed < m_MaxSpeed)
            {
                if (m_CurrentSpeed == 0)
                {
                    m_CurrentSpeed = 1;
                }
                else if (m_CurrentSpeed == -2)
                {
                    m_CurrentSpeed = 1;
                }
                else
                {
                    if (m_CurrentSpeed < 0)
                        m_CurrentSpeed = m_CurrentSpeed / 2;
                    else
                        m_CurrentSpeed = m_CurrentSpeed * 2;
                }
                SpeedPlaybackVideo();
            }
        }

        /// <summary>
        /// Steps one frame back on the playback controller.
        /// </summary>
        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            Milestone.VideoPlaybackCommand(_Playback_FQID, "StepBackwards");
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            Milestone.VideoPlaybackCommand(_Playback_FQID, "StepForwards");
        }

        /// <summary>
        /// The sign chooses Play or PlayReverse, and the signed speed is passed with it.
        /// </summary>
        protected void SpeedPlaybackVideo()
        {
            Milestone.VideoPlaybackCommand(_Playback_FQID, (m_CurrentSpeed >= 0) ? "Play" : "PlayReverse", m_CurrentSpeed);
            ShowSpeed();
        }

        /// <summary>
        /// Formats the speed for display: 4 shows as "4X", -4 as "-4X" and 0 as "0X".
        /// </summary>
        protected void ShowSpeed()
        {
            if (m_CurrentSpeed >= 0)
            {
                txtSpeed.Content = m_CurrentSpeed.ToString() + "X";
            }
            else
            {
                txtSpeed.Content = "-" + Math.Abs(m_CurrentSpeed).ToString() + "X";
            }
        }

        /// <summary>
        /// A changing value seeks only during a thumb drag. Values set by MessageReceived do not
        /// trigger a seek.
        /// </summary>
        private void seekBar_EditValueChanging(object sender, DevExpress.Xpf.Editors.EditValueChangingEventArgs e)
        {
            ShowDragging();
        }

        protected void ShowDragging()
        {
            if (isDraggingThumb)
            {
                ShowTime();
            }
        }

        /// <summary>
        /// Seeks to the seek bar position. Negative values are clamped to 0. The seconds are added
        /// to TimeStart, the camera offset is applied and the result goes to the viewer as UTC. The
        /// label shows the time without the offset.
        /// </summary>
        protected void ShowTime()
        {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.System.ModeChangeCommand, VideoOS.Platform.Mode.ClientPlayback), _Playback_FQID);

            if (seekBar.Value < 0) seekBar.Value = 0;
            DateTime selectTime = TimeStart.AddSeconds(seekBar.Value);
            DateTime newTime = selectTime.Add(MainWindow.cameraSettings.gCurrentOffset);
            newTime = newTime.ToUniversalTime();
            Milestone.VideoGotoCommand(_Playback_FQID,newTime);
            txtCurrentShowingTime.Content = selectTime.ToString(SystemSettings.DateTimeFormat);
        }

        /// <summary>
        /// Playback is paused when a drag starts, so reported times do not move the thumb under the
        /// user.
        /// </summary>
        private void seekBar_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            isDraggingThumb = true;
            Milestone.VideoPlaybackCommand(_Playback_FQID, "Pause");
        }

        private void seekBar_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            isDraggingThumb = false;
        }

        /// <summary>
        /// As a preview handler this runs before the seek bar processes the click, so it pauses and
        /// seeks to the value held at that moment.
        /// </summary>
        private void seekBar_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Milestone.VideoPlaybackCommand(_Playback_FQID, "Pause");
            ShowTime();
        }

        /// <summary>
        /// Seeks the playback viewer to the chosen start and sizes the seek bar to the range. The
        /// start must fall within the last Milestone_VideoStorage days and before now. Otherwise
        /// the viewer is hidden and the no-record message is shown.
        /// </summary>
        protected void GotoIntialTime_Milestone()
        {
            // Storage days are cast to int, so a fractional setting is cut, for example 7.9
            // becomes 7 days back from now.
            int StorageDay = (int)MainWindow.cameraSettings.Milestone_VideoStorage * -1;
            DateTime dtGotoStart = GetGotoDateFrom();
            DateTime dtGotoEnd = GetGotoDateTo();
            DateTime dtMinimum = DateTime.Now.AddDays(StorageDay);

            if (dtGotoStart >= dtMinimum && dtGotoStart < DateTime.Now) // Compare date time
            {
                _oImageViewerControl.Visible = true;
                DateTime dtTimeStart = dtGotoStart.Add(MainWindow.cameraSettings.gCurrentOffset);
                dtTimeStart = dtTimeStart.ToUniversalTime();
                Milestone.VideoGotoCommand(_Playback_FQID, dtTimeStart);
                TimeSpan timeSpan = dtGotoEnd.Subtract(dtGotoStart);

                TimeStart = dtGotoStart;
                seekBar.Minimum = 0;
                // The range length sets the seek bar end: 10:00:00 to 10:05:00 gives a maximum of
                // 300.
                seekBar.Maximum = timeSpan.TotalSeconds;
                seekBar.Value = 0;
                txtCurrentShowingTime.Content = TimeStart.ToString(SystemSettings.DateTimeFormat);
                EnableControl_PlaybackControl(true);
            }
            else
            {
                Cursor = Cursors.Arrow;
                EnableControl_PlaybackControl(false);
                _oImageViewerControl.Visible = false;
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName,
                    MessageBoxButton.OK, MessageBoxImage.Warning,
                     MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
            }
            EnableControl(true);
        }
        #endregion

        #region Playback - EpiCamera
        /// <summary>
        /// Starts the automatic photo run only when it is not already running.
        /// </summary>
        private void btnPlay1_Click(object sender, RoutedEventArgs e)
        {
            if (!(carousel.IsRunning))
            {
                carousel.Run();
            }
        }

        private void btnPause1_Click(object sender, RoutedEventArgs e)
        {
            StopCarousel();
        }

        /// <summary>
        /// Stops the run and goes back to the first photo.
        /// </summary>
        private void btnStop1_Click(object sender, RoutedEventArgs e)
        {
            StopCarousel();
            carousel.MoveFirstPage();
        }

        /// <summary>
        /// A manual step first stops any automatic run, so the carousel does not move on by itself.
        /// </summary>
        private void btnReverse1_Click(object sender, RoutedEventArgs e)
        {
            StopCarousel();
            carousel.MovePrev();
        }

        private void btnForward1_Click(object sender, RoutedEventArgs e)
        {
            StopCarousel();
            carousel.MoveNext();
        }

        protected void StopCarousel()
        {
            if (carousel.IsRunning)
            {
                carousel.Stop();
            }
        }

        /// <summary>
        /// Fetches the photo list for the range on a worker, then fills the carousel on the UI
        /// thread. Times go to the server as yyyyMMddHHmmss, so 14:05:09 ends in 140509.
        /// </summary>
        protected void GotoIntialTime_EpiCamera(DateTime dtStart, DateTime dtEnd)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate (object s, DoWorkEventArgs e)
            {
                EpiCamera.Login();
                e.Result = EpiCamera.GetPhotosList(l_Camera.camid, dtStart.ToString("yyyyMMddHHmmss"), dtEnd.ToString("yyyyMMddHHmmss"));
            };
            worker.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e)
            {
                try
                {
                    // The carousel and counter start empty on every load. JpgList was already
                    // cleared by DisposeObject_Playback in btnGoto_Click.
                    l_ImageCounter = 0;
                    carousel.Children.Clear();
                    List<EpicPhotoURL> lstEpicPhotoURL = (List<EpicPhotoURL>)e.Result;

                    if (lstEpicPhotoURL != null && lstEpicPhotoURL.Count > 0)
                    {
                        foreach (EpicPhotoURL item in lstEpicPhotoURL)
                        {
                            // Each photo becomes a bitmap shown through the carousel's
                            // ItemTemplate and StaffPhotoStyle resources, with the bitmap as its
                            // DataContext.
                            BitmapImage bi = new BitmapImage(new Uri(item.photo));
                            JpgList.Add(bi);

                            ContentControl cc = new ContentControl();
                            cc.Template = carousel.Resources["ItemTemplate"] as ControlTemplate;
                            cc.Style = carousel.Resources["StaffPhotoStyle"] as Style;
                            cc.DataContext = bi;
                            carousel.Children.Add(cc);

                            l_ImageCounter++;
                        }

                        // Waits until every bitmap has finished downloading. Each pass sleeps 100
                        // ms per item still downloading and removes the first finished item. The
                        // break leaves the foreach right after a removal, because the list it
                        // walks has just changed.
                        while (JpgList.Count > 0)
                        {
                            foreach (BitmapImage bi in JpgList)
                            {
                                if (bi.IsDownloading)
                                {
                                    Thread.Sleep(100); // Pause 100 ms
                                    System.Windows.Forms.Application.DoEvents();
                                }
                                else
                                {
                                    JpgList.Remove(bi);
                                    break; // Exit foreach loop
                                }
                            }
                        }

                        // Carousel buttons are enabled only when at least one photo was loaded.
                        EnableControl_PlaybackControl(true);
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName,
                              MessageBoxButton.OK, MessageBoxImage.Warning,
                              MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                    }

                    // The Goto controls come back after either outcome, and the carousel gets the
                    // photo count.
                    EnableControl(true);
                    carousel.TotalItem = l_ImageCounter;
                    carousel.Focus();

                    imgPlayer_Playback.Visibility = Visibility.Visible;
                }
                catch
                { }
                // Errors in the completion handler are ignored, and the cursor is reset in every
                // case.
                Cursor = Cursors.Arrow;
            };
            worker.WorkerReportsProgress = true;
            worker.RunWorkerAsync();
        }
        #endregion Playback - EpiCamera
        #endregion

        #region Control
        /// <summary>
        /// Passing true enables the playback group box and the Goto button; false disables both.
        /// </summary>
        protected void EnableControl(bool disable)
        {
            gbPlayback.IsEnabled = disable;
            btnGoto.IsEnabled = disable;
        }

        /// <summary>
        /// Enables or disables both sets of playback buttons together. The set that does not match
        /// the camera type sits in a collapsed grid.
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

            btnPlay1.IsEnabled = enable;
            btnPause1.IsEnabled = enable;
            btnStop1.IsEnabled = enable;
            btnReverse1.IsEnabled = enable;
            btnForward1.IsEnabled = enable;
        }
        #endregion

        #region dispose object
        /// <summary>
        /// Releases live and playback together. LoadUI calls it before it loads a camera.
        /// </summary>
        public void DisposeObject()
        {
            DisposeObject_Live();
            DisposeObject_Playback();
        }

        /// <summary>
        /// Stops the stream and timer first, then disconnects the viewer and empties its host.
        /// </summary>
        public void DisposeObject_Live()
        {
            DisposeEpiObject_Live();

            if (viewerControl != null)
            {
                viewerControl.Disconnect();
                viewerControl = null;
            }

            if (_oCamera_Live != null)
            {
                _oCamera_Live = null;
            }

            hostPlayer_Live.Child = null;
        }

        public void DisposeObject_Playback()
        {
            DisposeEpiObject_Playback();

            if (_oImageViewerControl != null)
            {
                _oImageViewerControl.Disconnect();
                _oImageViewerControl = null;
            }

            if (_Playback_Camera != null)
            {
                _Playback_Camera = null;
            }

            hostPlayer_Playback.Child = null;
        }

        /// <summary>
        /// The timer is stopped before it is disposed. The decoder is unsubscribed before
        /// StopStream, so no later frame reaches imgPlayer_Live.
        /// </summary>
        public void DisposeEpiObject_Live()
        {
            if (_TimerGetCameraSnapshotLive != null)
            {
                _TimerGetCameraSnapshotLive.Enabled = false;
                _TimerGetCameraSnapshotLive.Dispose();
            }

            if (_mjpeg != null)
            {
                _mjpeg.FrameReady -= mjpeg_FrameReady;
                _mjpeg.StopStream();
                _mjpeg = null;
            }

            imgPlayer_Live.Source = null;
        }

        /// <summary>
        /// Stops the playback timer and drops any bitmaps still waiting for download.
        /// </summary>
        public void DisposeEpiObject_Playback()
        {
            if (_TimerGetCameraSnapshot != null)
            {
                _TimerGetCameraSnapshot.Enabled = false;
                _TimerGetCameraSnapshot.Dispose();
            }

            JpgList.Clear();
        }
        #endregion
    }
}

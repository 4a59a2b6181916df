/*
 * Wraps the VideoOS Platform SDK for the rest of the program: it starts the SDK environments, logs
 * in to one video server, finds cameras in its configuration tree and sends playback and mode
 * messages to a playback controller. All state lives in static fields of Milestone, so every
 * caller in the process shares one login flag, one last-error text and one list of open cameras.
 * Init must run before LoginServer, and the camera lookups return null until LoginServer has
 * succeeded. The Epic classes are plain property holders that nothing here uses.
 */
using System;
using System.Collections.Generic;
using System.Net;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.UI;

namespace Ingress
{
    /// <summary>
    /// Property holder pairing a list of EpicPhotoURL entries with a message text.
    /// </summary>
    public class EpicPhoto
    {
        public List<EpicPhotoURL> data { get; set; }
        public string message { get; set; }
    }
    /// <summary>
    /// Every value is kept as a string, including serverport and pay, so any numeric use needs
    /// parsing by the caller.
    /// </summary>
    public class EpicSettingInfo
    {
        public string companyid { get; set; }
        public string ftplogin { get; set; }
        public string ftppassword { get; set; }
        public string serverip { get; set; }
        public string serverport { get; set; }
        public string servername { get; set; }
        public string pay { get; set; }
    }

    /// <summary>
    /// Property holder pairing a list of EpicSettingInfo entries with a message text.
    /// </summary>
    public class EpicSetting
    {
        public List<EpicSettingInfo> data { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Static, so login state and lists are shared process-wide; only _objMilestoneCameras is
    /// guarded by a lock.
    /// </summary>
    public static class Milestone
    {
        /// <summary>
        /// Open-camera entries; every read and write below takes a lock on this list itself.
        /// </summary>
        private static List<objMilestoneCamera> _objMilestoneCameras = new List<objMilestoneCamera>();
        /// <summary>
        /// Set true only after both AddServer and Login return without throwing; LoginServer skips
        /// all work while it is true, and Logout clears it.
        /// </summary>
        private static Boolean _serverLogined;
        /// <summary>
        /// Overwritten by login failures and by both camera searches; read through GetLastError.
        /// </summary>
        private static string _serverLastError = string.Empty;
        private static Boolean _envInitialized;
        /// <summary>
        /// One list reused by every GetCameraList call, which clears and refills it, so a list
        /// returned earlier changes under its holder.
        /// </summary>
        private static List<string> _cameraList = new List<string>();
        /// <summary>
        /// Result slot written by the recursive camera search, since the recursion returns nothing.
        /// </summary>
        private static Item _camera;

        // The ids of the video server's messages that the playback panels listen for.
        public static class MilestoneMessage
        {
            // The playback controller's current-time message (its Data is the shown DateTime).
            public const string MilestoneMessage_Time = "SmartClient.PlaybackCurrentTimeIndication";
        }

        /// <summary>
        /// The flag makes repeat calls do nothing, so the three SDK environments are initialized
        /// once; the check is not locked.
        /// </summary>
        public static void Init()
        {
            if (!_envInitialized)
            {
                VideoOS.Platform.SDK.Environment.Initialize();
                VideoOS.Platform.SDK.UI.Environment.Initialize();
                VideoOS.Platform.SDK.Export.Environment.Initialize();
                _envInitialized = true;
            }
        }

        /// <summary>
        /// Reads the server address and credentials from MainWindow.cameraSettings. An empty
        /// username or IP returns false without setting _serverLastError; a null value does not
        /// equal String.Empty and so passes this check.
        /// </summary>
        public static Boolean LoginServer()
        {
            if (_serverLogined)
            {
                return true;
            }
            if (MainWindow.cameraSettings.Milestone_Username == String.Empty || MainWindow.cameraSettings.Milestone_ServerIP == String.Empty)
            {
                return false;
            }
            Uri uri = null;
            try
            {
                uri = new Uri("http://" + MainWindow.cameraSettings.Milestone_ServerIP + ":" + MainWindow.cameraSettings.Milestone_ServerPort.ToString());//required.
                NetworkCredential networkCredential = new NetworkCredential(MainWindow.cameraSettings.Milestone_Username, MainWindow.cameraSettings.Milestone_Password);//optional.
                // Create server level (top level in tree)
                VideoOS.Platform.SDK.Environment.AddServer(uri, networkCredential, false);
                // Login (authenticate)
                VideoOS.Platform.SDK.Environment.Login(uri, false);
                // Reached only if neither SDK call threw; each catch below leaves the flag false.
                _serverLogined = true;
            }
            catch (ServerNotFoundMIPException snfe)
            {
                _serverLastError = "ServerNotFoundMIPException" + snfe.Message;
                _serverLogined = false;
            }
            catch (InvalidCredentialsMIPException icme)
            {
                _serverLastError = "InvalidCredentialsMIPException" + icme.Message;
                _serverLogined = false;
            }
            catch (Exception exc)
            {
                // If the Uri was already built the text names its host instead of the exception
                // message; if the Uri constructor itself threw, uri is still null and the
                // exception message is kept.
                _serverLastError = uri != null ? ("Connect to server " + uri.DnsSafeHost) : exc.Message;
                _serverLogined = false;
            }

            return _serverLogined;
        }

        /// <summary>
        /// Runs the same add-and-login steps with the given values but never touches
        /// _serverLogined, so a passing test does not enable GetCameraList or GetCameraFromServer.
        /// On success _serverLastError keeps its old text.
        /// </summary>
        public static Boolean TestLoginServer(string url, int port, string username, string password)
        {
            Uri uri = null;
            try
            {
                uri = new Uri("http://" + url + ":" + port.ToString());//required.
                NetworkCredential networkCredential = new NetworkCredential(username, password);//optional.
                // Create server level (top level in tree)
                VideoOS.Platform.SDK.Environment.AddServer(uri, networkCredential, false);
                // Login (authenticate)
                VideoOS.Platform.SDK.Environment.Login(uri, false);
            }
            catch (ServerNotFoundMIPException snfe)
            {
                _serverLastError = "ServerNotFoundMIPException" + snfe.Message;
                return false;
            }
            catch (InvalidCredentialsMIPException icme)
            {
                _serverLastError = "InvalidCredentialsMIPException" + icme.Message;
                return false;
            }
            catch (Exception exc)
            {
                _serverLastError = uri != null ? ("Connect to server " + uri.DnsSafeHost) : exc.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Logs out, then drops all servers; any exception from either call is caught and
        /// discarded, so callers cannot tell whether it worked.
        /// </summary>
        public static void RemoveAllServers()
        {
            try
            {
                VideoOS.Platform.SDK.Environment.Logout();
                VideoOS.Platform.SDK.Environment.RemoveAllServers();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Returns null, not an empty list, when not logged in; otherwise walks every top-level
        /// configuration item and collects camera names in depth-first order.
        /// </summary>
        public static List<string> GetCameraList()
        {
            if (!_serverLogined)
            {
                return null;
            }

            _cameraList.Clear();
            List<Item> items = Configuration.Instance.GetItems();
            foreach (VideoOS.Platform.Item rootItem in items)
            {
                _readItemList(rootItem);
            }
            if (_camera != null)
            {
                _serverLastError = string.Format("Get Camera [{0}] Failed!", _camera.Name);
            }
            else
            {
                _serverLastError = "Camera not found or not logged in!!!";
            }
            return _cameraList;
        }

        /// <summary>
        /// Depth-first walk: a child counts as a camera only when its Kind is Camera and it is not
        /// a folder, and cameras are never descended into. Any other child with children is
        /// searched recursively. Names are appended without a duplicate check, so two cameras with
        /// the same name appear twice.
        /// </summary>
        private static void _readItemList(Item _rootItem)
        {
            List<Item> items = _rootItem.GetChildren();
            if (items != null)
            {
                foreach (VideoOS.Platform.Item _childItem in items)
                {
                    if ((_childItem.FQID.Kind == Kind.Camera) && (_childItem.FQID.FolderType == FolderType.No))
                    {
                        _cameraList.Add(_childItem.Name);
                    }
                    else
                    {
                        if (_childItem.HasChildren != HasChildren.No)
                        {

                            _readItemList(_childItem);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Clears _camera first, so a camera found by a previous call cannot leak into this result;
        /// returns null when not logged in or when no camera matches.
        /// </summary>
        public static Item GetCameraFromServer(string cameraName)
        {
            if (!_serverLogined)
            {
                return null;
            }
            _camera = null;
            List<Item> items = Configuration.Instance.GetItems();
            foreach (VideoOS.Platform.Item rootItem in items)
            {
                _getCameraFromItemList(rootItem, cameraName);
            }
            if (_camera != null)
            {
                _serverLastError = string.Format("Get Camera [{0}] Failed!", _camera.Name);
            }
            else
            {
                _serverLastError = "Camera not found or not logged in!!!";
            }
            return _camera;
        }

        /// <summary>
        /// Names match case-insensitively with invariant culture, so "gate" finds "Gate". The break
        /// only ends the loop at the current level: parent levels and later root items keep
        /// searching, and each further match overwrites _camera. With two cameras named "Gate" in
        /// different folders, the one reached last is returned.
        /// </summary>
        private static void _getCameraFromItemList(Item _rootItem, string cameraName)
        {
            List<Item> items = _rootItem.GetChildren();
            if (items != null)
            {
                foreach (VideoOS.Platform.Item _childItem in items)
                {
                    if ((_childItem.FQID.Kind == Kind.Camera) && (_childItem.FQID.FolderType == FolderType.No))
                    {
                        if (_childItem.Name.Equals(cameraName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            _camera = _childItem;
                            break;
                        }
                    }
                    else
                    {
                        if (_childItem.HasChildren != HasChildren.No)
                        {
                            _getCameraFromItemList(_childItem, cameraName);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Math.Abs drops the sign of speed, so -2 and 2 both send Speed 2; only playbackData
        /// differs between such commands.
        /// </summary>
        public static void VideoPlaybackCommand(FQID playbackControllerFQID, string playbackData, int speed)
        {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("PlaybackForwardBwdCommand",
                (object)new PlaybackCommandData()
                {
                    Command = playbackData,
                    Speed = Math.Abs(speed)
                }), playbackControllerFQID);
        }

        /// <summary>
        /// Same target as the speed overload but a different message id and no Speed value.
        /// </summary>
        public static void VideoPlaybackCommand(FQID playbackControllerFQID, string playbackData)
        {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("PlaybackViewActionCommand",
                (object)new PlaybackCommandData()
                {
                    Command = playbackData
                }), playbackControllerFQID);
        }

        /// <summary>
        /// Uses the SDK's standard mode-change message id with the Mode boxed as its data.
        /// </summary>
        public static void VideoModeChangeCommand(FQID playbackControllerFQID, Mode mode)
        {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.System.ModeChangeCommand, (object)mode), playbackControllerFQID);
        }

        /// <summary>
        /// The command text is fixed to "GoToBefore"; only the time comes from the caller.
        /// </summary>
        public static void VideoGotoCommand(FQID playbackControllerFQID, DateTime gotoTime)
        {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("PlaybackGotoCommand",
                (object)new PlaybackCommandData()
                {
                    Command = "GoToBefore",
                    DateTime = gotoTime
                }), playbackControllerFQID);
        }

        /// <summary>
        /// Empty until some login or lookup writes an error text.
        /// </summary>
        public static string GetLastError()
        {
            return _serverLastError;
        }

        public static Mode GetCameraModeByFQID(FQID fqid)
        {
            // Locked, like add and remove, so it cannot run while another thread changes the
            // list. FQIDs are compared with ==, and with no match ClientSetup is returned as the
            // fallback mode.
            lock (_objMilestoneCameras)
            {
                foreach (objMilestoneCamera obj in _objMilestoneCameras)
                {
                    if (obj.FQID == fqid)
                    {
                        return obj.Mode;
                    }
                }
            }
            return VideoOS.Platform.Mode.ClientSetup;
        }

        /// <summary>
        /// No check for an existing id or FQID, so duplicates are appended; GetCameraModeByFQID
        /// then returns the mode of the first entry added.
        /// </summary>
        public static void ListAddCamera(int id, string name, VideoOS.Platform.Item camera, VideoOS.Platform.FQID fqid, Mode mode, double speed)
        {
            lock (_objMilestoneCameras)
            {
                _objMilestoneCameras.Add(new objMilestoneCamera()
                {
                    ID = id,
                    Mode = mode,
                    FQID = fqid,
                    Camera = camera,
                    Name = name,
                    Speed = speed,
                });
            }
        }

        /// <summary>
        /// Removes only the first entry with this id. The break is required: continuing a foreach
        /// after Remove would throw because the list changed during enumeration.
        /// </summary>
        public static void ListRemoveCamera(int id)
        {
            lock (_objMilestoneCameras)
            {
                foreach (objMilestoneCamera obj in _objMilestoneCameras)
                {
                    if (obj.ID == id)
                    {
                        _objMilestoneCameras.Remove(obj);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shows a modal picker limited to camera items from the current configuration; AutoAccept
        /// is off, so the user must confirm. It returns the chosen item's name, or an empty string
        /// for any result other than OK.
        /// </summary>
        public static string ShowCameraDialog()
        {
            var form = new ItemPickerForm();
            form.KindFilter = Kind.Camera;
            form.AutoAccept = false;
            form.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            form.Init(VideoOS.Platform.Configuration.Instance.GetItems());
            return form.ShowDialog() == System.Windows.Forms.DialogResult.OK ? form.SelectedItem.Name : (String.Empty);
        }

        /// <summary>
        /// Clears the login flag before removing servers and returns true even if the removal
        /// failed, since RemoveAllServers swallows its exceptions.
        /// </summary>
        public static bool Logout()
        {
            _serverLogined = false;
            RemoveAllServers();
            return true;
        }
    }

    /// <summary>
    /// One open camera as kept in Milestone's locked list: the caller's id, the SDK item, its FQID,
    /// the current playback mode and speed.
    /// </summary>
    public class objMilestoneCamera
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public Item Camera { get; set; }
        public FQID FQID { get; set; }
        public Mode Mode { get; set; }
        public double Speed { get; set; }
    }

}

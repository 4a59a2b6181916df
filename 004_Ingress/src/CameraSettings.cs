using System;

namespace Ingress
{
    /// <summary>
    /// The video settings that MainWindow reads at start (InitCameraSettings): the video
    /// management server, the camera account, the snapshot interval (seconds) and this PC's UTC
    /// offset, by which the video server's times are shifted.
    /// </summary>
    internal class CameraSettings
    {
        public TimeSpan gCurrentOffset;
        public string Milestone_ServerIP = string.Empty;
        public int Milestone_ServerPort;
        public string Milestone_Username = string.Empty;
        public string Milestone_Password = string.Empty;
        public int Milestone_VideoStorage;
        public string EpiCamera_Username = string.Empty;
        public string EpiCamera_Password = string.Empty;
        public int EpiCamera_Interval;
    }
}

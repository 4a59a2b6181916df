namespace Ingress.Monitoring
{
    /// <summary>The kinds of camera a playback window shows (the camera's cameratype): a video management server's camera.</summary>
    public static class eCameraType
    {
        public const string Camera = AppLib.lib.clsConst.CamerType_Epicamera;
    }
}

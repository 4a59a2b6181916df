namespace Ingress.MonitoringEpiX
{
    /// <summary>
    /// The program's one manager of the Epi cameras: on start (MainWindow.InitApplicationSettingsAsync)
    /// it signs in to the camera portal when a camera user is set.
    /// </summary>
    public class EpiHardwareManager
    {
        private static readonly EpiHardwareManager instance = new EpiHardwareManager();

        public static EpiHardwareManager GetInstance()
        {
            return instance;
        }

        public void Initialize()
        {
            if (MainWindow.cameraSettings.EpiCamera_Username != string.Empty)
                EpiCamera.Login();
        }
    }
}

using AppLib.IngressLib;
using AppLib.lib;
using System.Windows;
using ZKFPEngXControl;

namespace Ingress.User
{
    public partial class winOFISVerify
    {
        /// <summary>
        /// Starts the PC fingerprint reader's engine for the verification and wires its events
        /// (the image shown when a finger is read, the template matched when it is made); with no
        /// reader bIsNotConnected is set and the operator is told.
        /// </summary>
        private void ZKFPEngX_Init()
        {
            axZKFPEngX1 = new ZKFPEngX();
            axZKFPEngX1.OnImageReceived += OnFeatureInfo;
            axZKFPEngX1.OnEnroll += OnEnroll;
            if (axZKFPEngX1.InitEngine() != 0)
            {
                bIsNotConnected = true;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Fingerprint reader not connected"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}

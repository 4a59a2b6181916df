using AppLib.IngressLib;
using AppLib.lib;
using System.Windows;
using ZKFPEngXControl;

namespace Ingress.User
{
    public partial class winOFIS
    {
        /// <summary>
        /// Starts the PC fingerprint reader's engine and wires its events; with no reader (the
        /// engine does not start) bIsNotConnected is set and the operator is told.
        /// </summary>
        private void InitializeFingerprintEngine()
        {
            objZKFPEngX = new ZKFPEngX();
            objZKFPEngX.OnFeatureInfo += q => objZKFPEngX_OnFeatureInfo();
            objZKFPEngX.OnImageReceived += objZKFPEngX_OnImageReceived;
            objZKFPEngX.OnEnroll += objZKFPEngX_OnEnroll;
            if (objZKFPEngX.InitEngine() != 0)
            {
                bIsNotConnected = true;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Fingerprint reader not connected"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}

// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.ThemedWindow): the themed window; a plain Window here.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class ThemedWindow : Window
    {
        // The stand-in shows no splash screen, so there is none to close.
        public static void CloseSplashScreenWindow()
        {
        }
    }
}

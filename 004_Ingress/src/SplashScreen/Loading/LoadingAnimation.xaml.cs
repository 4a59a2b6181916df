/*
 * Code-behind for a loading indicator control whose one piece of logic fills its text label from a
 * shared static string.
 */
using AppLib.lib;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Ingress.SplashScreen.Loading
{
    public partial class LoadingAnimation : UserControl
    {
        public LoadingAnimation()
        {
            InitializeComponent();
        }

        public void SetLoadingText()
        {
            // The static value is read at each call, so a text of X shows as "X...".
            txtLoading.Text = MainWindow.strLoading + "...";
        }
    }
}

/*
 * Window that hosts the loading control and passes calls through to it. One call refreshes the
 * control's text from the shared loading string; the other sets whether the control is visible.
 */
using AppLib.lib;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Ingress.SplashScreen
{
    /// <summary>
    /// Interaction logic for LoadingSplash.xaml
    /// </summary>
    public partial class LoadingSplash : Window
    {
        public LoadingSplash()
        {
            InitializeComponent();
        }



        public void SetLoadingText()
        {
            controlLoading.SetLoadingText();
        }
        public void ShowLoadingControl(Visibility vi)
        {
            // Collapsed also frees the control's layout space, while Hidden keeps it.
            controlLoading.Visibility = vi;
        }

    }
}

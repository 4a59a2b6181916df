/*
 * Window that reports server reconnection attempts, with its texts taken from the multilingual
 * text lookup. Callers update it through Status, which fills an attempt-count template and pumps
 * the dispatcher so the text redraws during their own work. The first close request is turned into
 * a one-second fade to zero opacity, and the real close follows when the fade ends. The close
 * button sets a static flag on MainWindow before closing.
 */
using AppLib.lib;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace Ingress.SplashScreen
{
    public partial class wReconnectServer : Window
    {
        string strMainMessage;

        public wReconnectServer()
        {
            // The template's {0} slot takes the current attempt and its {1} slot the total, both
            // filled by Status.
            strMainMessage = clsFuncs.PopulateMultilangual("txtAttemptReconnectServer");
            InitializeComponent();

            lblStatus.Content = clsFuncs.PopulateMultilangual("txtWaitReconnectStart");
        }

        public void Status(int iTotal, int iCurrentAttempt)
        {
            string strTotal = iTotal.ToString();
            string strAttempt = iCurrentAttempt.ToString();
            // For example, Status(5, 2) puts "2" in place of {0} and "5" in place of {1}.
            txtAttempt.Content = strMainMessage.Replace("{0}", strAttempt).Replace("{1}", strTotal);
            DoEvents();
        }

        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action<DispatcherFrame>(frame1 =>
            {
                frame.Continue = false;
            }), DispatcherPriority.Background, frame);
            Dispatcher.PushFrame(frame);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Unsubscribing first means the Close from animation_Completed finishes instead of
                // starting the fade again.
                this.Closing -= Window_Closing;
                e.Cancel = true;
                DoubleAnimation animation = new DoubleAnimation(0, TimeSpan.FromSeconds(1));
                animation.Completed += new EventHandler(animation_Completed);
                this.BeginAnimation(Window.OpacityProperty, animation);
            }
            catch
            {
                this.Close();
            }
        }

        private void animation_Completed(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The flag is set before Close, so it is already set when the closing fade starts.
            MainWindow.isCloseReconnectServerWindow = true;
            this.Close();
        }
    }
}

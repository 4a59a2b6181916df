using AppLib.lib;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Media.Animation;


namespace Ingress.SplashScreen
{
    /// <summary>
    /// Interaction logic for StartupSplash.xaml
    /// </summary>
    public partial class StartupSplash : Window
    {
        public StartupSplash()
        {
            InitializeComponent();
            lblCopyright.Content = clsFuncs.GetCopyright(); 
        }

        public void Status(string str)
        {
            lblStatus.Content = str;
            DoEvents();
        }
        private void DoEvents()
        {
            // The nested frame ends once queued work above Background priority, such as rendering,
            // has run.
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
                // Removing the handler first lets the later Close go through instead of starting
                // another fade.
                this.Closing -= Window_Closing;
                e.Cancel = true;
                DoubleAnimation animation = new DoubleAnimation(0, TimeSpan.FromSeconds(1));
                animation.Completed += new EventHandler(animation_Completed);
                this.BeginAnimation(Window.OpacityProperty, animation);
            }
            catch
            {
                // The handler is already removed here, so this Close is not cancelled again.
                this.Close();
            }
        }

        private void animation_Completed(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}

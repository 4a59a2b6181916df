/*
 * Handles the WPF application lifecycle: at startup it subscribes to unhandled exceptions from any
 * thread and updates the theme name. Both exception handlers pass the exception to the main window
 * for logging, and user settings are saved on exit.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using Ingress.Properties;

namespace Ingress
{
    /// <summary>
    ///     Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void app_Exit(object sender, ExitEventArgs e)
        {
            Settings.Default.Save();
        }
        
        private void app_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            MainWindow main = System.Windows.Application.Current.MainWindow as MainWindow;
            // e.Handled stays false, so WPF still treats the exception as unhandled after it is
            // logged.
            main.SetupExceptionHandler_SetLogFileContent(e.Exception);
        }
        private void app_Startup(object sender, StartupEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(SetupExceptionHandler);
            ApplicationThemeHelper.UpdateApplicationThemeName();
        }
        private void SetupExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            // This event can fire on a non-UI thread, so the main window is reached through the
            // dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow main = System.Windows.Application.Current.MainWindow as MainWindow;
                main.SetupExceptionHandler_SetLogFileContent(ex);
            }));
          }
        
    }
}

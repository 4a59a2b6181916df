/*
 * Provides the main window's shared UI helpers: a loading overlay with a wait cursor, ways to
 * block input to a window, and modal message dialogs. ShowLoadingScreen keeps the current overlay
 * in the static loadingSplash field, so show and hide calls from anywhere act on that one overlay.
 * The static isStartingUp flag turns the overlay off entirely. Every ShowMessageBox overload ends
 * by showing a wMessageBox modally, either directly or through another overload, and returns its
 * Result. The shorter forms take their title from SystemSettings.SoftwareName.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DXRibbonWindow
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowLoadingScreen(Window win, bool show)
        {
            // Any exception while showing or hiding is swallowed. The catch closes and clears the
            // overlay and restores the arrow cursor, so the window is not left looking busy.
            try
            {
                // When isStartingUp is true the call does nothing, so neither the overlay nor the
                // cursor changes.
                if (isStartingUp)
                {
                    return;
                }

                // A null window is ignored rather than thrown on, so callers need no null check.
                if (win == null)
                {
                    return;
                }

                if (show)
                {
                    win.Cursor = System.Windows.Input.Cursors.Wait;
                    // The overlay is sized to the window's rendered size and centred on it, so it
                    // covers the whole window. Each show call closes the overlay it replaces, so a
                    // later hide leaves none open.
                    if (loadingSplash != null)
                    {
                        loadingSplash.Close();
                    }
                    // Setting Owner to win keeps the overlay above its window and minimises it
                    // along with that window.
                    loadingSplash = new SplashScreen.LoadingSplash() { Owner = win, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner, Height = win.ActualHeight, Width = win.ActualWidth };
                    loadingSplash.SetLoadingText();
                    // Show is not modal, so this returns at once and the caller's work runs while
                    // the overlay is up.
                    loadingSplash.Show();
                }
                else
                {
                    // Hiding restores the arrow cursor even when no overlay is open.
                    win.Cursor = System.Windows.Input.Cursors.Arrow;
                    if (loadingSplash != null)
                    {
                        loadingSplash.Close();
                    }
                }
            }
            catch 
            {
                if (loadingSplash != null)
                {
                    loadingSplash.Close();
                }

                // Clearing the field means the next show call finds no overlay to close.
                loadingSplash = null;
                win.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetWindowEnabled(bool show)
        {
            // Invoke runs the lambda synchronously on the window's UI thread. It can therefore be
            // called from a worker thread, and IsEnabled is already set when the method returns.
            this.Dispatcher.Invoke( () =>
            {
                // True enables the window. False disables it and every control inside it.
                this.IsEnabled = show;
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DisableWindow(DependencyObject obj, bool disable)
        {
            if (obj == null)
            {
                return;
            }
            try
            {
                // GetWindow walks up from any element to the window that hosts it. For an element
                // that is not in a window it gives null, and nothing is changed.
                Window win = Window.GetWindow(obj);
                if (win != null)
                {
                    // Only hit testing is switched off, so mouse input no longer reaches the
                    // window's elements. Unlike SetWindowEnabled, the window keeps its enabled
                    // look.
                    win.IsHitTestVisible = !disable;
                }
            }
            catch 
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static  MessageBoxResult ShowMessageBox(string message, MessageBoxImage icon)
        {
            // ShowDialog blocks until the user closes the box. Result then holds the chosen
            // button, with OK passed as the default result.
            wMessageBox wMessageBox = new wMessageBox(message, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, icon, MessageBoxResult.OK);
            wMessageBox.ShowDialog();
            return wMessageBox.Result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static  MessageBoxResult ShowMessageBox(string message, string title, MessageBoxButton button, MessageBoxImage icon)
        {
            wMessageBox wMessageBox = new wMessageBox(message, title, button, icon, MessageBoxResult.OK);
            wMessageBox.ShowDialog();
            return wMessageBox.Result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static  MessageBoxResult ShowMessageBox(string message, string title, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            wMessageBox wMessageBox = new wMessageBox(message, title, button, icon, defaultResult);
            wMessageBox.ShowDialog();
            return wMessageBox.Result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static  MessageBoxResult ShowMessageBox(string message, string title, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            wMessageBox wMessageBox = new wMessageBox(message, title, button, icon, defaultResult);
            wMessageBox.ShowDialog();
            return wMessageBox.Result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static  MessageBoxResult ShowMessageBox(FrameworkElement owner, string message, string title, MessageBoxButton button, MessageBoxImage icon)
        {
            wMessageBox wMessageBox = new wMessageBox(message, title, button, icon, MessageBoxResult.OK);
            wMessageBox.ShowDialog();
            return wMessageBox.Result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static  MessageBoxResult ShowMessageBox(FrameworkElement owner, string message, string title, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options, FloatingMode mode)
        {
            wMessageBox wMessageBox = new wMessageBox(message, title, button, icon, defaultResult);
            wMessageBox.ShowDialog();
            return wMessageBox.Result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MessageBoxResult ShowMessageBox(FrameworkElement owner, string message, MessageBoxImage icon, FloatingMode mode)
        {
            // Fills in the product name as the title, a single OK button and an OK default, then
            // passes everything to the full overload.
            return ShowMessageBox(owner, message, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, icon, MessageBoxResult.OK, MessageBoxOptions.None, mode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MessageBoxResult ShowMessageBox(string message)
        {
            // A plain information message with the Asterisk icon and only an OK button.
            wMessageBox wMessageBox = new wMessageBox(message, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
            wMessageBox.ShowDialog();
            return wMessageBox.Result;
        }

    }
}

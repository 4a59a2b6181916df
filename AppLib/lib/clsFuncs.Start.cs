using System.Collections.Generic;
using System.Windows;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Closes the fingerprint windows (winOFIS) still open, as the main window does on leaving.</summary>
        public static void KillWinOFIS()
        {
            if (Application.Current == null)
                return;
            List<Window> windows = new List<Window>();
            foreach (Window window in Application.Current.Windows)
                if (window.GetType().Name == "winOFIS")
                    windows.Add(window);
            foreach (Window window in windows)
                window.Close();
        }
    }
}

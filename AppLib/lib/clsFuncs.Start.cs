using System.Linq;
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
            // A loop rather than a lambda: a lambda over Window would put WPF into the class's shared
            // lambda cache, which every other lambda of clsFuncs then needs loaded (as under Mono).
            foreach (Window window in Application.Current.Windows.Cast<Window>().ToList())
                if (window.GetType().Name == "winOFIS")
                    window.Close();
        }
    }
}

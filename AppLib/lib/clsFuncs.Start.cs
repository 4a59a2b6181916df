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
            foreach (Window window in Application.Current.Windows.Cast<Window>().Where(w => w.GetType().Name == "winOFIS").ToList())
                window.Close();
        }
    }
}

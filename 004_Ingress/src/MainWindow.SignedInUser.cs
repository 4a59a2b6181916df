using System.Windows;

namespace Ingress
{
    public partial class MainWindow
    {
        /// <summary>The program's main window (the user screens read its Tag).</summary>
        public static MainWindow Instance => Application.Current?.MainWindow as MainWindow;

        /// <summary>The signed-in system user, as the user import records it.</summary>
        internal static readonly SignedInUser signedInUser = new SignedInUser();
    }

    /// <summary>The signed-in system user: its number is the system user ID of the settings.</summary>
    internal sealed class SignedInUser
    {
        public int UserNo => AppLib.IngressLib.SystemSettings.SystemUserID;
    }
}

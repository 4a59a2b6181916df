using System.Drawing;
using System.IO;

namespace BRASARIX.Properties
{
    /// <summary>
    /// The pictures and sounds of the terminal, embedded from the Resources folder.
    /// </summary>
    internal static class Resources
    {
        private static Stream Get(string name)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream("BRASARIX.Resources." + name);
        }

        internal static Bitmap login => new Bitmap(Get("login.png"));

        internal static Bitmap opt_ofislogin => new Bitmap(Get("opt_ofislogin.png"));

        internal static Bitmap profile_male => new Bitmap(Get("profile_male.png"));

        internal static Stream verified => Get("verified.wav");

        internal static Stream invalid_id => Get("invalid_id.wav");

        internal static Stream try_again_please => Get("try_again_please.wav");
    }
}

using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Media.Imaging;

namespace Ingress
{
    internal partial class MainWindow_Events
    {
        // The pass phrase and salt of Encrypt/Decrypt (their piece is not in the first commit):
        // their own names.
        private static readonly string jWQ1yUy6Eym = nameof(jWQ1yUy6Eym);
        private static readonly byte[] Uuk1yNUcuRi = Encoding.ASCII.GetBytes(nameof(Uuk1yNUcuRi));

        /// <summary>An icon file beside the program (MainIcon.ico), when there is one, replaces the built-in icon.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetMainIconStream(DevExpress.Xpf.Core.DXWindow sender)
        {
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MainIcon.ico");
                if (!File.Exists(path))
                    return;
                using (FileStream stream = File.OpenRead(path))
                {
                    sender.Icon = new IconBitmapDecoder(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad).Frames[0];
                }
            }
            catch (Exception) { }
        }
    }
}

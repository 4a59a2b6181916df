using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace TreeViewHelpers
{
    /// <summary>
    /// Screen helpers that the modules call through ControlInvoker; each module's file holds the
    /// ones it calls. These are Monitoring's.
    /// </summary>
    public static partial class ControlInvoker
    {
        /// <summary>
        /// The image held in a base-64 text (a photo column of a log), or null when the text is no
        /// image.
        /// </summary>
        public static BitmapImage ImageFromBase64(string base64)
        {
            try
            {
                BitmapImage image = new BitmapImage();
                using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(base64)))
                {
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                }
                image.Freeze();
                return image;
            }
            catch
            {
                return null;
            }
        }
    }
}

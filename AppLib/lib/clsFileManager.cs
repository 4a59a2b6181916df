using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace AppLib.lib
{
    /// <summary>Turns the files and photos the database keeps as text into what the screens show.</summary>
    public static class clsFileManager
    {
        /// <summary>A photo kept as Base64 text, as an image; null when the text holds no image.</summary>
        public static BitmapImage Byte2Image(string base64)
        {
            if (string.IsNullOrEmpty(base64)) return null;
            try
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = new MemoryStream(Convert.FromBase64String(base64));
                image.EndInit();
                image.Freeze();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

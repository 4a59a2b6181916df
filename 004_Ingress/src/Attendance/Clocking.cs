/*
 * Plain data holder with two strings, two flags and a BitmapImage, with no logic or validation.
 */
using AppLib;
using DevExpress.Xpf.Carousel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Platform;
using Drawing = System.Drawing.Image;

namespace Ingress.Attendance
{
    public class Clocking
    {
        public string sClocking { get; set; }
        /// <summary>
        /// A string rather than a DateTime, so any text is stored unparsed.
        /// </summary>
        public string dtClocking { get; set; }
        public bool bIsChecked { get; set; }
        public BitmapImage image { get; set; }
        public bool imageShow { get; set; }
    }
}

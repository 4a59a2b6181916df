// Stand-in for VideoOS.Platform.Client.ImageViewerControl: the Windows Forms control that shows a
// camera's images. With no server reachable it connects to nothing and shows no image.
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Platform.Client
{
    public class ImageViewerControl : UserControl
    {
        public FQID PlaybackControllerFQID { get; set; }

        public FQID CameraFQID { get; set; }

        public bool Selected { get; set; }

        public bool EnableVisibleHeader { get; set; } = true;

        public bool EnableDigitalZoom { get; set; }

        public bool EnableMouseControlledPtz { get; set; }

        public bool EnableMousePtzEmbeddedHandler { get; set; }

        public void Initialize()
        {
        }

        public void Connect()
        {
        }

        public void Disconnect()
        {
        }

        /// <summary>The image on show; none without a server.</summary>
        public Bitmap GetCurrentDisplayedImageAsBitmap() => null;
    }
}

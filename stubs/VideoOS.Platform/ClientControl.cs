// Stand-in for VideoOS.Platform.ClientControl: makes playback controllers and image viewers.
using VideoOS.Platform.Client;

namespace VideoOS.Platform
{
    public class ClientControl
    {
        public static ClientControl Instance { get; } = new ClientControl();

        public FQID GeneratePlaybackController() => new FQID();

        public ImageViewerControl GenerateImageViewerControl() => new ImageViewerControl();
    }
}

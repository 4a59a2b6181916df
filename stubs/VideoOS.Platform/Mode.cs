// Stand-in for VideoOS.Platform.Mode: the mode a playback controller runs in.
namespace VideoOS.Platform
{
    public enum Mode
    {
        ClientLive,
        ClientPlayback,
        ClientSetup
    }
}

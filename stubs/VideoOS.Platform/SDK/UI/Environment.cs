// Stand-in for VideoOS.Platform.SDK.UI.Environment: readies the SDK's user interface parts.
namespace VideoOS.Platform.SDK.UI
{
    public static class Environment
    {
        public static void Initialize()
        {
        }
    }
}

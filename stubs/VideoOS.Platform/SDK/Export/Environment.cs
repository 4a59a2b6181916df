// Stand-in for VideoOS.Platform.SDK.Export.Environment: readies the SDK's export parts.
namespace VideoOS.Platform.SDK.Export
{
    public static class Environment
    {
        public static void Initialize()
        {
        }
    }
}

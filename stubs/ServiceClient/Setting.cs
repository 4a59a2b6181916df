// Stand-in for ServiceClient.Setting (the video service client): the client's settings, one instance.
namespace ServiceClient
{
    public class Setting
    {
        private static readonly Setting instance = new Setting();

        public static Setting GetInstance()
        {
            return instance;
        }

        public string HLSBaseUrl { get; set; }
    }
}

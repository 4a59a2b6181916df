// Stand-in for ServiceClient.IHLSConfig (the video service client): the HLS configuration that the
// service answers, with the call's status.
namespace ServiceClient
{
    public class IHLSConfig
    {
        public ServiceStatus status { get; set; }
        public string Baseurl { get; set; }
    }
}

// Stand-in for the status of a ServiceClient call (the video service client): its outcome and description.
namespace ServiceClient
{
    public class ServiceStatus
    {
        public AppLib.StatusCode StatusCode { get; set; }
        public string Description { get; set; }
    }
}

namespace Ingress.Device
{
    /// <summary>
    /// A terminal as Win_UploadTADevice sends it to the cloud server, ten to a request.
    /// </summary>
    public class TerminalModel
    {
        public string location { get; set; }
        public string serialNo { get; set; }
        public string timezone { get; set; }
        public string status { get; set; }
    }
}

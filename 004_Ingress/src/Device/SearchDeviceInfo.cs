namespace Ingress.Device
{
    /// <summary>
    /// One terminal found by wSearchDevice, as a row of its grid (the grid's columns bind these
    /// fields by name).
    /// </summary>
    public class SearchDeviceInfo
    {
        public bool chkSelect { get; set; }
        public string DeviceName { get; set; }
        public string IpAddress { get; set; }
        public string Port { get; set; }
        public string Subnet { get; set; }
        public string Gateway { get; set; }
        public string SN { get; set; }
        public string Type { get; set; }
        public string status { get; set; }
        public string MAC { get; set; }
        public string Dstatus { get; set; }
        public string CommMode { get; set; }
    }
}

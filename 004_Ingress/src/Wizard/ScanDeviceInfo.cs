namespace Ingress.Wizard
{
    /// <summary>A terminal found by the wizard's network scan (a row of its device grid).</summary>
    public class ScanDeviceInfo
    {
        public bool chkSelect { get; set; }
        public string DeviceName { get; set; }
        public string IpAddress { get; set; }
        public string Port { get; set; }
        public string Subnet { get; set; }
        public string Gateway { get; set; }
        public string SN { get; set; }
        public string Model { get; set; }
        public string Type { get; set; }
        public string status { get; set; }
        public string MAC { get; set; }
        public string Dstatus { get; set; }
    }
}

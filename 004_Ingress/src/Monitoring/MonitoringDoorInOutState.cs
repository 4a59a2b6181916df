namespace Ingress.Monitoring
{
    /// <summary>
    /// The in/out state of one door or reader, kept while a log range is built so that each door
    /// is looked up once (pnlMonitor.BuildGridLog).
    /// </summary>
    public class MonitoringDoorInOutState
    {
        public string ControllerFlag { get; set; }
        public string DoorID { get; set; }
        public string Bit5 { get; set; }
        public string InOut { get; set; }
        public string SerialNo { get; set; }
        public string VerifyMode { get; set; }
    }
}

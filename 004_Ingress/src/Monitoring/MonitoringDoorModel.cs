/*
 * Carries a door's monitoring display data as independent settable strings, including a second
 * device name and IP pair; nothing here checks or links them.
 */
namespace Ingress.Monitoring
{
    public class MonitoringDoorModel
    {
        public string DoorID { get; set; }
        public string DoorName { get; set; }
        public string DoorType { get; set; }
        public string DeviceName { get; set; }
        public string DeviceIP { get; set; }
        public string DeviceName2 { get; set; }
        public string DeviceIP2 { get; set; }
        public string Camera { get; set; }
        public string DoorStatus { get; set; }
        public string DoorStatusDesc { get; set; }
        public string CameraID { get; set; }
        public string DoorStatusImgUrl { get; set; }
        public string CommTime { get; set; }

        public MonitoringDoorModel()
        {
            // Gives a new door a fixed status code instead of null before anything assigns one.
            DoorStatus = "4096";
        }
    }
}

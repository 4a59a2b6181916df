/*
 * A door record from the GetAccDoor list. Every setting is kept as text, while the create type
 * AdmsAccDoorCreate carries the same settings as numbers and a flag.
 */
namespace AppLib.Data.api
{
    public class AdmsAccDoor
    {
        public string deviceId { get; set; }
        public string doorSensorStatus { get; set; }
        public string forcePwd { get; set; }
        public string id { get; set; }
        public string isDisableAudio { get; set; }
        public string lockDelay { get; set; }
        public string sensorDelay { get; set; }
        public string supperPwd { get; set; }
        public string verifyMode { get; set; }
    }
}

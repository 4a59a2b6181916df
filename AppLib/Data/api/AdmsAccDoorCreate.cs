/*
 * The body posted by AddAccDoor. The numeric settings are int and isDisableAudio is bool, so any
 * not set by the caller hold 0 or false, and the answer gives only a success flag.
 */
namespace AppLib.Data.api
{
    public class AdmsAccDoorCreate
    {
        public string activeTimeSegId { get; set; }
        public int doorSensorStatus { get; set; }
        public string forcePwd { get; set; }
        public string id { get; set; }
        public bool isDisableAudio { get; set; }
        public int lockDelay { get; set; }
        public string name { get; set; }
        public string passModeTimeSegId { get; set; }
        public int sensorDelay { get; set; }
        public string supperPwd { get; set; }
        public int verifyMode { get; set; }
    }
}

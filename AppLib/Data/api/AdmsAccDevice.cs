/*
 * An access device record, read as a list by GetAccDevice and singly by GetAccDeviceBySN, which
 * looks it up by serial number.
 */
namespace AppLib.Data.api
{
    public class AdmsAccDevice
    {
        public string id { get; set; }
        public string module { get; set; }
        public string name { get; set; }
        public string sn { get; set; }
        public string type { get; set; }
    }
}

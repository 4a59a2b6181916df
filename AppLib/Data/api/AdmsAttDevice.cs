/*
 * An attendance device returned by GetAttDeviceBySn, null when the call fails.
 */
namespace AppLib.Data.api
{
    public class AdmsAttDevice
    {
        public string id { get; set; }
        public string name { get; set; }
        public string sn { get; set; }
    }
}

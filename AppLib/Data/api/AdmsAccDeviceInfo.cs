/*
 * The list item of GetAccDeviceInfo: a record id and a device serial number.
 */
namespace AppLib.Data.api
{
    public class AdmsAccDeviceInfo
    {
        public string id { get; set; }
        public string sn { get; set; }
    }
}

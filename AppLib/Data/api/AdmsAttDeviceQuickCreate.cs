/*
 * The body of AddQuickAttDevice, which answers only with a success flag; isRegDevice stays false
 * unless the caller sets it.
 */
namespace AppLib.Data.api
{
    public class AdmsAttDeviceQuickCreate
    {
        public string areaId { get; set; }
        public string devName { get; set; }
        public string devSn { get; set; }
        public string id { get; set; }
        public string ipAddress { get; set; }
        public bool isRegDevice { get; set; }
        public string timeZone { get; set; }
    }
}

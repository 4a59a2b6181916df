/*
 * The body of AddQuickAccDevice, whose answer is only a success flag, with no new ID.
 */
namespace AppLib.Data.api
{
    public class AdmsAccDeviceQuickCreate
    {
        public string companyId { get; set; }
        public string devName { get; set; }
        public string sn { get; set; }
        public string type { get; set; }
    }
}

/*
 * The body WDMSapi.AddUserPhoto posts to api/user/photo; company, filename, pic_body and pin are
 * all strings.
 */
namespace AppLib.Data.api
{
    public class WDMS_User_Photo_Model
    {
        public string company { get; set; }
        public string filename { get; set; }
        public string pic_body { get; set; }
        public string pin { get; set; }
    }
}

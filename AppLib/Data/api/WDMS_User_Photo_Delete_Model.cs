/*
 * The body WDMSapi.DeleteUserPhoto posts to api/user/photo/delete, naming company and pin.
 */
namespace AppLib.Data.api
{
    public class WDMS_User_Photo_Delete_Model
    {
        public string company { get; set; }
        public string pin { get; set; }
    }
}

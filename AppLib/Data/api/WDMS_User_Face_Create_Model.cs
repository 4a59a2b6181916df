/*
 * The body WDMSapi.AddUserFace posts to api/face: strings for employee, size and template, ints
 * for template_id and valid.
 */
namespace AppLib.Data.api
{
    public class WDMS_User_Face_Create_Model
    {
        public string employee { get; set; }
        public string size { get; set; }
        public string template { get; set; }
        public int template_id { get; set; }
        public int valid { get; set; }
    }
}

/*
 * The body WDMSapi.AddUserFp posts to api/fingerprint. valid as a string and Valid as an int are
 * separate properties differing only in case, and FpTmp sits beside template.
 */
namespace AppLib.Data.api
{
    public class WDMS_User_FP_Create_Model
    {
        public int Duress { get; set; }
        public string employee { get; set; }
        public int FingerId { get; set; }
        public string FpTmp { get; set; }
        public string size { get; set; }
        public string template { get; set; }
        public string template_id { get; set; }
        public string UserId { get; set; }
        public string valid { get; set; }
        public int Valid { get; set; }
    }
}

/*
 * The body WDMSapi.SetUserInfo posts to api/user/{id}. The id travels in the path and is separate
 * from the int UserId property here.
 */
using System.Collections.Generic;

namespace AppLib.Data.api
{
    public class WDMS_User_Update_Model
    {
        public List<int> area { get; set; }
        public string card { get; set; }
        public string CardNo { get; set; }
        public string Devices_Sn { get; set; }
        public string emp_name { get; set; }
        public int IsActivated { get; set; }
        public int IsDeleted { get; set; }
        public string ObjectCategory { get; set; }
        /// <summary>
        /// password and Password are two properties that differ only in case, and card sits beside
        /// CardNo; each is set independently.
        /// </summary>
        public string password { get; set; }
        public string Password { get; set; }
        public string privilege { get; set; }
        public string TimeZoneInfo { get; set; }
        public int UserId { get; set; }
        public string VerificationMethod { get; set; }
        public string verify { get; set; }
    }
}

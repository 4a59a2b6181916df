/*
 * The body WDMSapi.AddUser posts to api/user; area is a list of int IDs and every other field is a
 * string.
 */
using System.Collections.Generic;

namespace AppLib.Data.api
{
    public class WDMS_User_Create_Model
    {
        /// <summary>
        /// Starts as null; nothing here creates the list.
        /// </summary>
        public List<int> area { get; set; }
        public string card { get; set; }
        public string department { get; set; }
        public string emp_name { get; set; }
        public string password { get; set; }
        public string pin { get; set; }
        public string privilege { get; set; }
        public string verify { get; set; }
    }
}

/*
 * One user record as WDMSapi.GetUserInfoAsync_list builds it with JArray.ToObject from the JSON
 * reply. Each property takes the JSON field of matching name, and fields with no matching property
 * are dropped.
 */
using System.Collections.Generic;

namespace AppLib.Data.api
{
    public class WDMS_User_Info_Model
    {
        /// <summary>
        /// Stays null when the reply has no area field, because nothing here initialises the list.
        /// </summary>
        public List<int> area { get; set; }
        public int AuthorityShareID { get; set; }
        public int BioCondition { get; set; }
        public string card { get; set; }
        public string DisplayName { get; set; }
        public int DONOTSYNC { get; set; }
        public string emp_name { get; set; }
        public string EmpIdentityCode { get; set; }
        public string Gender_Id { get; set; }
        public string GrpName { get; set; }
        public int GrpNameID { get; set; }
        public string id { get; set; }
        public string Institution_Id { get; set; }
        public string Memo_Info { get; set; }
        public string ObjectType { get; set; }
        public string OwnerPass { get; set; }
        /// <summary>
        /// password, Password and Password1 are three separate properties; the first two differ
        /// only in case.
        /// </summary>
        public string password { get; set; }
        public string Password { get; set; }
        public string Password1 { get; set; }
        public string privilege { get; set; }
        public string UserCode { get; set; }
        public string UserGroup { get; set; }
        public string UserId { get; set; }
        public string verify { get; set; }
        public int WarningType { get; set; }
        /// <summary>
        /// GetUserInfoAsync_list queries with pin= set to its userID argument, so a returned record
        /// carries the pin it was asked for in this field.
        /// </summary>
        public string pin { get; set; }
    }
}

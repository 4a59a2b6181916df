/*
 * A person record read by GetAllPerson and GetPerson, and sent by AddPerson, which returns the new
 * ID.
 */
namespace AppLib.Data.api
{
    public class AdmsPerson
    {
        public string accgroup { get; set; }
        public string accLevelIds { get; set; }
        public string apiID { get; set; }
        public string birthday { get; set; }
        /// <summary>
        /// cardno and cardNo are distinct properties, as are personpwd and personPwd; when an
        /// answer is read, each key fills the property whose name matches it exactly, so a value
        /// may sit in either one.
        /// </summary>
        public string cardno { get; set; }
        public string cardNo { get; set; }
        public string companyId { get; set; }
        public string email { get; set; }
        public string FirstName { get; set; }
        public string gender { get; set; }
        public string id { get; set; }
        /// <summary>
        /// isSendMail is the only field that is not text, and it defaults to false.
        /// </summary>
        public bool isSendMail { get; set; }
        public string lastName { get; set; }
        public string mobilePhone { get; set; }
        public string name { get; set; }
        public string password { get; set; }
        public string personaccessright { get; set; }
        public string PersonHandle { get; set; }
        public string personname { get; set; }
        public string personPhoto { get; set; }
        public string personpwd { get; set; }
        public string personPwd { get; set; }
        public string pin { get; set; }
        public string privilege { get; set; }
        public string subconveyhandle { get; set; }
        public string timezone { get; set; }
        public string userprivilege { get; set; }
        public string validend { get; set; }
        public string validstart { get; set; }
        public string verifystyle { get; set; }
    }
}

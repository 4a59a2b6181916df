/*
 * A biometric template read by GetPersonBioTemplate and GetBioTemplate, and sent by
 * AddPersonBioTemplate and AddBioTemplate; SaveTemplateV2 posts a similar shape of its own.
 */
using System.Collections.Generic;

namespace AppLib.Data.api
{
    public class AdmsBioTemplate
    {
        public bool algVer { get; set; }
        public int backup1 { get; set; }
        public int backup2 { get; set; }
        public string companyId { get; set; }
        /// <summary>
        /// duressFlag, majorVer and minorVer are nullable, so an answer without them leaves null
        /// rather than 0, while backup1 and backup2 fall back to 0.
        /// </summary>
        public int? duressFlag { get; set; }
        public List<AdmsTemplateInfo> fpList { get; set; }
        public int? majorVer { get; set; }
        public int? minorVer { get; set; }
        public string personId { get; set; }
        public string personIdAdms { get; set; }
        public string pin { get; set; }
        public string templateNo { get; set; }
        public string templates { get; set; }
        public string templateValue { get; set; }
        public string type { get; set; }
        public string welbetorTemplate { get; set; }
    }
}

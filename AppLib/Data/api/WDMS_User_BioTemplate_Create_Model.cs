/*
 * The body WDMSapi.AddUserBiotemplate posts to api/biotemplate. The index, type, flag and ID
 * fields are ints, while employee, majorver, minorver, size and template are carried as strings,
 * so callers format those themselves.
 */
namespace AppLib.Data.api
{
    public class WDMS_User_BioTemplate_Create_Model
    {
        public int bio_format { get; set; }
        public int bio_index { get; set; }
        public int bio_no { get; set; }
        public int bio_type { get; set; }
        public int del_tag { get; set; }
        public int duress { get; set; }
        public string employee { get; set; }
        public string majorver { get; set; }
        public string minorver { get; set; }
        public string size { get; set; }
        public string template { get; set; }
        public int template_id { get; set; }
        public int valid { get; set; }
    }
}

namespace AppLib.Data.api
{
    public class WDMS_User_BioTemplate_Create_Model
    {
        public string bio_format { get; set; }
        public string bio_index { get; set; }
        public string bio_no { get; set; }
        public string bio_type { get; set; }
        public string del_tag { get; set; }
        public string duress { get; set; }
        public string employee { get; set; }
        public string majorver { get; set; }
        public string minorver { get; set; }
        public string size { get; set; }
        public string template { get; set; }
        public int template_id { get; set; }
        public int valid { get; set; }
    }
}

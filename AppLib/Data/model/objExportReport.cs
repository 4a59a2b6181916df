/*
 * A plain record of one export job's settings: template and export type, paths, run times, e-mail
 * text, and the user, device and department options. Every member is text, including Enabled,
 * Every and Runtime, so callers parse them; the class has no logic.
 */
namespace AppLib.Data.model
{
    public class objExportReport
    {
        public string Append { get; set; }
        public string AuditListID { get; set; }
        public string Batch { get; set; }
        public string CompanyName { get; set; }
        public string Data { get; set; }
        public string Description { get; set; }
        public string Email_body { get; set; }
        public string Email_subject { get; set; }
        public string Enabled { get; set; }
        public string Every { get; set; }
        public string Export_Path { get; set; }
        public string ExportType { get; set; }
        public string FalseLog { get; set; }
        public string FileMode { get; set; }
        public string Opt_department { get; set; }
        public string Opt_device { get; set; }
        public string Opt_user { get; set; }
        public string Runtime { get; set; }
        public string StartRun { get; set; }
        public string TemplateType { get; set; }
    }
}

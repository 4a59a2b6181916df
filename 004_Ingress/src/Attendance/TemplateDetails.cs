/*
 * Holds one string and one integer as public get/set properties.
 */
namespace Ingress.Attendance
{
    public class TemplateDetails
    {
       
        public string sTemplateDetails { get; set; }
        public int iTemplateDetails { get; set; }
    }
}

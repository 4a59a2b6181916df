/*
 * Plain data holder that pairs two string values for a report remark.
 */
namespace Ingress.reports
{
    public class Remark{
        public string sRemark { get; set; }
        public string iRemark { get; set; }
    }
}

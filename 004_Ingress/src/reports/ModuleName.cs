/*
 * Plain data holder that pairs two string values for a report module name.
 */
namespace Ingress.reports
{
    public class ModuleName
    {
        public string sModuleName { get; set; }
        public string iModuleName { get; set; }
    }
}

/*
 * The answer of GetLicenseInfo; ToObject fills only company and ignores any other keys.
 */
namespace AppLib.Data.api
{
    public class AdmsLicenseInfo
    {
        public AdmsLicenseCompany company { get; set; }
    }
}

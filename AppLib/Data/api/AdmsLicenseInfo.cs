namespace AppLib.Data.api
{
    public class AdmsLicenseInfo
    {
        public string company { get; set; }
    }
}

namespace AppLib.Data.api
{
    /// <summary>The company a licence of the ADMS server is issued to.</summary>
    public class AdmsLicenseCompany
    {
        public string name { get; set; }
    }
}

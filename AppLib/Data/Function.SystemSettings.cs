namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Stores the API key of the reporting service (the PowerBI login's licence key, read back as licence_key).</summary>
        public static bool UpdateApiKey(string sApiKey)
        {
            return UpdateCloudLoginField(WelbeRixCloudSolutions.PowerBI.ToString(), "licenseKey", sApiKey);
        }
    }
}

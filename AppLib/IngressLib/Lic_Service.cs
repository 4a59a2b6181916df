using System.Collections.Generic;

namespace AppLib.IngressLib
{
    /// <summary>
    /// The client of the licence server for the live-face licences of the terminals. No licence
    /// server answers this program: it holds no licence keys and every licence it is asked to
    /// check is refused.
    /// </summary>
    public static class Lic_Service
    {
        /// <summary>The licence keys the server issued (key name, key); none.</summary>
        public static Dictionary<string, string> LoadLicense()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>Sends the keys to the server to check the licence and its trial; refused (false).</summary>
        public static bool CheckLicenseTrialAndSend(string keys)
        {
            return false;
        }
    }
}

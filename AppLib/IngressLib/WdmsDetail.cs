using AppLib.Data.api;

namespace AppLib.IngressLib
{
    /// <summary>The WDMS server sign-in that the user upload checks before it sends templates.</summary>
    public static class WdmsDetail
    {
        /// <summary>The token of the current WDMS sign-in.</summary>
        public static string App_Token_Wdms_Detail { get { return WDMSapi.Token; } }

        /// <summary>The WDMS server's address (ends with '/').</summary>
        public static string AppWDMSApiURL
        {
            get
            {
                string url = WDMSapi.WDMSdomainUrl ?? string.Empty;
                return url.Length == 0 || url.EndsWith("/") ? url : url + "/";
            }
        }

        /// <summary>The request that answers only while the token is valid.</summary>
        public const string Check_WDMSTokenValidity = "api/user?page_size=1";
    }
}

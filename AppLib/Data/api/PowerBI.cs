using System.Data;
using System.Threading.Tasks;
using AppLib.lib;
using Newtonsoft.Json.Linq;

namespace AppLib.Data.api
{
    /// <summary>The client of the reporting (PowerBI) cloud service, at the server of its stored sign-in.</summary>
    public static class PowerBI
    {
        /// <summary>Asks the server whether it accepts the API key; the text to show the user.</summary>
        public static async Task<string> VerifyAPIKey(string apiKey, DataRow login)
        {
            JsonApi api = new JsonApi { BaseUrl = login.Table.Columns.Contains("sServer") ? login["sServer"].ToString() : string.Empty, ApiKey = apiKey };
            JToken data = await api.Get("api/verify").ConfigureAwait(false);
            return data == null
                ? clsFuncs.PopulateMultilangual("API key not verified") + " (" + api.LastError + ")"
                : clsFuncs.PopulateMultilangual("API key verified");
        }
    }
}

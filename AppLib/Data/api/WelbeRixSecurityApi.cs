using System.Data;
using Newtonsoft.Json.Linq;

namespace AppLib.Data.api
{
    /// <summary>
    /// The client of the WelbeRix security cloud, at the server address of the stored
    /// WelbeRix sign-in. The list calls return the server's JSON (empty text on failure),
    /// which <see cref="ConvertToDataTable"/> turns into rows.
    /// </summary>
    public static class WelbeRixSecurityApi
    {
        private static readonly JsonApi Api = new JsonApi();

        /// <summary>Signs in with the stored server address; true when the server accepts.</summary>
        public static bool Login(string loginId, string password)
        {
            using (DataTable login = Function.GetWelbeRixLogin())
                Api.BaseUrl = login.Rows.Count > 0 ? login.Rows[0]["sServer"].ToString() : string.Empty;
            Api.Token = string.Empty;
            JToken data = Api.Post("api/login", new { loginId, password }).GetAwaiter().GetResult();
            if (!(data is JObject)) return false;
            Api.Token = (string)data["token"] ?? string.Empty;
            return true;
        }

        /// <summary>Ends the session (the token is dropped even when the server cannot be told).</summary>
        public static void Logout()
        {
            if (!string.IsNullOrEmpty(Api.Token)) Api.Post("api/logout", null).GetAwaiter().GetResult();
            Api.Token = string.Empty;
        }

        public static string GetUserList() { return Json(Api.Get("api/user").GetAwaiter().GetResult()); }
        public static string GetDeviceList() { return Json(Api.Get("api/device").GetAwaiter().GetResult()); }

        /// <summary>The transactions between two times, or those after a transaction ID.</summary>
        public static string GetTransactionList(string startTime, string endTime, string lastTransactionID)
        {
            return Json(Api.Get("api/transaction?start=" + JsonApi.Q(startTime) + "&end=" + JsonApi.Q(endTime) + "&after=" + JsonApi.Q(lastTransactionID)).GetAwaiter().GetResult());
        }

        /// <summary>A JSON list of records as a table; an empty table for empty or other text.</summary>
        public static DataTable ConvertToDataTable(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return new DataTable();
            try
            {
                return JsonApi.ToTable(JToken.Parse(json));
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return new DataTable();
            }
        }

        private static string Json(JToken data) { return data == null ? string.Empty : data.ToString(Newtonsoft.Json.Formatting.None); }
    }
}
